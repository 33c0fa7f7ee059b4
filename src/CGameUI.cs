using UnityEngine;
using System;
using System.Collections.Generic;

public class CGameUI : CGameUIBase
{
    public enum eIAPFromUI
    {
        SelectLevel,
        SelectChar,
        Start,
        Previous,
    }

    public static void TryOpenIAP(eIAPFromUI uitype, bool bPopUp)
    {
        if (CIAP.Inst.canMakePayments)
        {
            if (!bPopUp)
            {
                CGameApp.App.SetStage(CGameApp.Stage.IAP, new CUIIAPArgument());
            }
            else
            {
                CGameApp.App.SetStage(CGameApp.Stage.IAPPOPUP, null);
            }
        }
        else
        {
            CDialogSet dlgset = new CDialogSet(CDialogSet.eType.OK);
            dlgset.Text = CGlobal.GetStringValue("noiap");
            CGameApp.App.OpenDialog(dlgset);
        }
    }

    public Action<eUIAttrComponentType> m_NotifyUpdateUIAttr;
    public Action<bool> m_EnableFBPublishBtn;

    public void EnableFBPublishBtn(bool enable)
    {
        if (m_EnableFBPublishBtn != null)
        {
            m_EnableFBPublishBtn(enable);
        }
    }

    public void NotifyUpdateUIAttr(eUIAttrComponentType type)
    {
        if (m_NotifyUpdateUIAttr != null)
        {
            m_NotifyUpdateUIAttr(type);
        }
    }

    public static void GoComment(Action OnCloseWindow = null)
    {
		if (!CGameApp.App.gameinfo.GiveComment)
		{
		    CDialogSet dlgset = new CDialogSet(CDialogSet.eType.OKCancel);
		    dlgset.OnOK = _OnCommentOK;
		    dlgset.OnCancel = _OnCommentCancel;
		    dlgset.Text = CGlobal.GetStringValue("comment");
		    CGameApp.App.OpenDialog(dlgset);
            m_CommentWindowClose = OnCloseWindow;
		}
		else
		{
#if UNITY_IPHONE
			string url = CGlobal.ConfigTable.URL_Comment_iOS;
#else
			string url = CGlobal.ConfigTable.URL_Comment_Android;
#endif
			Application.OpenURL(url);
            if (OnCloseWindow != null)
            {
                OnCloseWindow();
            }
		}
	}

    static Action m_FacebookWindowClose = null;
    static Action m_CommentWindowClose = null;

	static void _OnCommentOK(CDialogHandler handler)
	{
#if UNITY_IPHONE
		string url = CGlobal.ConfigTable.URL_Comment_iOS;
#else
		string url = CGlobal.ConfigTable.URL_Comment_Android;
#endif
		Application.OpenURL(url);
		CGameApp.App.gameinfo.GiveComment = true;

		if (CGlobal.ConfigTable.GiveReward4Comment)
		{
            CGameApp.App.gameinfo.Weapons.Add(CGlobal.GameInfoTable.m_CommentRewardWeapon);
			string msg = CGlobal.GetStringValue("comment_reward");

			object[] param = new object[3];
            param[0] = CGlobal.GameInfoTable.m_CommentRewardWeapon;
			param[1] = msg;
            param[2] = m_CommentWindowClose;
			CGameApp.App.StartCoroutine("ShowCommentRewardMsg", param);
		}
        else if (m_CommentWindowClose != null)
        {
            m_CommentWindowClose();
        }

        CGameApp.App.gameinfo.Save();
		
        Dictionary<string, string> flurryParam = new Dictionary<string, string>();
        flurryParam["bt"] = "1";
        CFlurry.logEvent("GoComment", flurryParam, false);
	}

	static void _OnCommentCancel(CDialogHandler handler)
	{
        if (m_CommentWindowClose != null)
        {
            m_CommentWindowClose();
        }

        Dictionary<string, string> flurryParam = new Dictionary<string, string>();
        flurryParam["bt"] = "0";
        CFlurry.logEvent("GoComment", flurryParam, false);
	}

    static void OpenFacebook()
    {
        CUtil.OpenFacebook(CGlobal.ConfigTable.URL_Facebook, CGlobal.ConfigTable.URL_FacebookID);
    }

    // Go to facebook to join fans pages 
    public static void GoFacebook(Action OnCloseWindow = null)
    {
        if (!CGameApp.App.gameinfo.GoFacebook)
        {
            CDialogSet dlgset = new CDialogSet(CDialogSet.eType.OKCancel);
            dlgset.OnOK = _OnFacebookOK;
            dlgset.OnCancel = _OnFacebookCancel;
            dlgset.Text = CGlobal.GetStringValue("gofacebookmsg");
            CGameApp.App.OpenDialog(dlgset);
            m_FacebookWindowClose = OnCloseWindow;
        }
        else
        {
            OpenFacebook();
            if (OnCloseWindow != null)
            {
                OnCloseWindow();
            }
        }
    }

	static void _OnFacebookOK(CDialogHandler handler)
	{
        OpenFacebook();
		CGameApp.App.gameinfo.GoFacebook = true;
		CGameApp.App.gameinfo.Save();
        if (m_FacebookWindowClose != null)
        {
            m_FacebookWindowClose();
        }

        Dictionary<string, string> flurryParam = new Dictionary<string, string>();
        flurryParam["bt"] = "1";
        CFlurry.logEvent("GoFacebook", flurryParam, false);
	}

    static void _OnFacebookCancel(CDialogHandler handler)
    {
        if (m_FacebookWindowClose != null)
        {
            m_FacebookWindowClose();
        }

        Dictionary<string, string> flurryParam = new Dictionary<string, string>();
        flurryParam["bt"] = "0";
        CFlurry.logEvent("GoFacebook", flurryParam, false);
	}
}
