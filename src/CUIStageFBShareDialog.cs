/*
 * Shows a two-button confirmation whose text and outcomes come from CUIStageFBShareDialogArgu.
 * Creation binds FBShareDialogComp, gives it a back-reference to this stage and fills the labels.
 * OK, cancel and escape each run the matching optional callback and then close the dialog through
 * CGameApp.
 */
using UnityEngine;

public class CUIStageFBShareDialogArgu : CUIArgument
{
    public string m_MainText;

    /// <summary>
    /// Either callback may be null; the stage then only closes the dialog.
    /// </summary>
    public System.Action m_OnOK;

    public System.Action m_OnCancel;


    public CUIStageFBShareDialogArgu( string MainText, System.Action onOK , System.Action onCancel)
    {
        m_MainText = MainText;
        m_OnOK = onOK;
        m_OnCancel = onCancel;
    }
}

public class CUIStageFBShareDialog : CUIStage
{
    FBShareDialogComp m_Comp = null;
    CUIStageFBShareDialogArgu m_Argu = null;

    protected override string _GetPrefabName()
    {
        return "UIFBShareDialog";
    }

    protected override void _OnEnter()
    {
    }

    protected override void _OnCreate(GameObject hud, CUIArgument argu)
    {
        m_Comp = hud.GetComponent<FBShareDialogComp>();

        if (m_Comp == null)
            return;

        m_Comp.stage = this;

        // as yields null for any other argument type, and the main-text assignment below then
        // throws.
        m_Argu = argu as CUIStageFBShareDialogArgu;

       
        SetButtonMessage(m_Comp.m_OK, hud, "OnOK");
        SetButtonMessage(m_Comp.m_Cancel, hud, "OnCancel");

        m_Comp.m_MainText.text = m_Argu.m_MainText;
        m_Comp.m_OKText.text = CGlobal.GetStringValue("okbt");
        m_Comp.m_CancelText.text = CGlobal.GetStringValue("cancelbt");
    }

    protected override void _OnLeave()
    {
    }

    protected override void _Update()
    {
    }

    public override void RestoreStatus()
    {
         CGameApp.App.ShowAD(true, 1);
    }

    public void OnOK()
    {
        // The callback runs before CloseDialog is called.
        if (m_Argu.m_OnOK != null)
            m_Argu.m_OnOK();

        CGameApp.App.CloseDialog();
    }

    public void OnCancel()
    {
        if(m_Argu.m_OnCancel != null)
            m_Argu.m_OnCancel();

        CGameApp.App.CloseDialog();
    }

    /// <summary>
    /// Escape behaves exactly like pressing cancel.
    /// </summary>
    protected override void _OnEscape()
    {
        OnCancel();
    }

}
