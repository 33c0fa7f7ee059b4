/*
 * Drives a Facebook high-score post as a per-frame state machine over the FacebookInterface that
 * Init takes from FacebookAndroidObj.Inst. ClickFBButton only arms a flag; Update then steps
 * through login, the user name fetch and the publish, sending each request at most once and
 * polling the interface's flags on later frames. A done flag opens an OK dialog. An error flag, or
 * 30 seconds without finishing, opens an error dialog and resets to STANDBY. Without Init every
 * interface call does nothing, and a run ends only by timeout.
 */
using System;
using UnityEngine;

/// <summary>
/// Facebook 사용하는 class
/// </summary>

public class CFacebook
{
	public enum eFacebookPublishState
	{
		STANDBY,
		LOGIN,
		GETNAME,
		PUBLISH,
		FINISH
	};
	
	public enum eFacebookRewardType
	{
		BUY,
		HIGHSCORE,
		STAGE,
	}

	private const float m_TimeOutTime = 30.0f;
	
	private bool m_ClickFacebookButton = false;

	private string message;
	private string title;
	private string caption;
	private string description;
	private string picture;
	private string link;
	private string unityPostID;
	private int m_BuyNum;
	private int m_ScoreNum;

	private float m_TimeOutCount;
	private bool m_TimeOut;
	private bool m_TimeOutCountEnable;
	
	/// <summary>
	/// Sub-step inside the current state: 0 means that state's request has not been sent yet, and 1
	/// means it was sent and Update is polling for the result. ChangeState resets it to 0.
	/// </summary>
	private int m_StateCount;
	private eFacebookPublishState	m_State = eFacebookPublishState.STANDBY;
	private eFacebookRewardType mRewardType = eFacebookRewardType.HIGHSCORE;

	private FacebookInterface		m_Data;
	private string					m_UserName = "player";

	public CFacebook()
	{	
		Debug.Log ("CFacebook created!");
	}
	
	public void Init()
	{
		m_Data = FacebookAndroidObj.Inst;
		if(m_Data != null)
		{
			m_Data.Init();
		}
	}
	
	// 성공 실패에 상관 없이 이 버튼을 누르면서 페이스북의 로그인/포스팅은 추가되어진다
	public void ClickFBButton(eFacebookRewardType type)
	{
		// Resetting to STANDBY restarts the flow even if a post is in progress; the next Update
		// sees the flag and starts from login or from the name step.
		m_State = eFacebookPublishState.STANDBY;
		m_ClickFacebookButton = true;
		mRewardType = type;
	}

	public void ClickFBButton(eFacebookRewardType type, int number)
	{
		m_State = eFacebookPublishState.STANDBY;
		m_ClickFacebookButton = true;
		this.mRewardType = type;
		// Only BUY and HIGHSCORE store the number; for STAGE it is dropped, and the other stored
		// number keeps its earlier value.
		if (type == eFacebookRewardType.BUY)
		{
			m_BuyNum = number;
		}
		if (type == eFacebookRewardType.HIGHSCORE)
		{
			m_ScoreNum = number;
		}
	}
	
	bool isLogin()
	{
		if(m_Data != null)
			return m_Data.isLogin();
		
		return false;
	}
	
	void FacebookLogin()
	{
		if(m_Data != null)
			m_Data.Login();
	}
	
	bool isGetName()
	{
		if(m_Data != null && m_Data.UserName != null)
		{
			m_UserName = m_Data.UserName;
			return true;
		}
		
		return false;
	}
	
	void getUserName()
	{
		if(m_Data != null)
			m_Data.getUserName();
	}
	
	// 실제 포스팅 함수
	void Publish(string message, string title, string caption, string description, string picture, string link, string unityPostID)
	{
		if(m_Data != null)
			m_Data.publish(message, title, caption, description, picture, link, unityPostID);
	}

	bool isPublishDone
	{
		get
		{
			if(m_Data != null)
			{
				return m_Data.isPublishDone;
			}
			
			return false;
		}
		
		set
		{
			if(m_Data != null)
				m_Data.isPublishDone = value;
		}
	}
	

	bool isPublishErr
	{
		get
		{
			if(m_Data != null)
				return m_Data.isPublishErr;
			
			return false;
		}
		
		set
		{
			if(m_Data != null)
				m_Data.isPublishErr = value;
		}
	}
	
	// 포스팅 완료 다이얼로그
	void PublishDoneDialog(string message)
	{
		CDialogSet set = new CDialogSet( CDialogSet.eType.OK );
		set.Text = message;
		CGameApp.App.OpenDialog(set);
	}
	
	// 포스팅 에러 다이얼로그
	void PublishErrorDialog(string message)
	{
		m_State = eFacebookPublishState.STANDBY;
		m_TimeOutCountEnable = false;
			
		// Clearing the flag stops the check at the end of Update from reopening this dialog on
		// every frame.
		isPublishErr = false;

		string msg = string.Empty;
		// The OAuthException error text is replaced by the localized login error; any other text,
		// including "TimeOut", is shown as is under the localized heading.
		if(message == "OAuthException")
		{
			msg = CGlobal.GetStringValue("fbpublish_login_error");
		}
		else
		{
			msg = message;
		}
		
		CDialogSet set = new CDialogSet( CDialogSet.eType.OK );
		set.OnOK = new System.Action<CDialogHandler>(_OnErrorOK);
		set.Text = string.Format("{0}\n\n{1}", CGlobal.GetStringValue("fbpublish_error"), msg);
		CGameApp.App.OpenDialog(set);
	}

	public void _OnErrorOK(CDialogHandler handler)
	{
		CGameApp.App.gameui.EnableFBPublishBtn(true);
	}
	
	void ChangeState(eFacebookPublishState state)
	{
		Debug.Log(string.Format("CFaceBook::ChangeState {0}=>{1}",m_State.ToString(), state.ToString()));
		m_State = state;
		m_StateCount = 0;
	}
	
	public void Update()
	{
		// 버튼 누르고 false로 만들어줌
		switch(m_State)
		{
		case eFacebookPublishState.STANDBY:
			if(m_ClickFacebookButton)
			{
				if(isLogin())
				{
					ChangeState(eFacebookPublishState.GETNAME);
				}
				else
				{
					ChangeState(eFacebookPublishState.LOGIN);
				}
				
				isPublishDone = false;
				isPublishErr = false;
				m_TimeOutCount = 0.0f;
				m_TimeOut = false;
				m_TimeOutCountEnable = true;
				
				m_ClickFacebookButton = false;
			}
			break;
			
		case eFacebookPublishState.LOGIN:
			if(m_StateCount == 0)
			{
				FacebookLogin();
				m_StateCount++;					
			}
			// This is not an else: in the same frame the login request is sent, isLogin is already
			// checked, so a login that completes at once moves on without waiting a frame.
			if(m_StateCount == 1)
			{
				// 로그인이 끝나면 로그인한 상태이다
				if(isLogin())
				{
					ChangeState(eFacebookPublishState.GETNAME);
				}
			}
			break;
			
		case eFacebookPublishState.GETNAME:
			if(m_StateCount == 0)
			{
				if(isGetName())
				{
					ChangeState(eFacebookPublishState.PUBLISH);
				}
				else
				{
					getUserName();
					m_StateCount++;
				}
			}
			if(m_StateCount == 1)
			{
				if(isGetName())
				{
					ChangeState(eFacebookPublishState.PUBLISH);
				}
			}
			break;
			
		case eFacebookPublishState.PUBLISH:
			if(m_StateCount == 0)
			{
				// Post text is built only for HIGHSCORE. The user name is put in front of the
				// localized format strings; in the message {0} is the current level, and in the
				// description {0} is m_ScoreNum and {1} is the current level.
				if(this.mRewardType == eFacebookRewardType.HIGHSCORE)
				{
					message = string.Format(m_UserName + " " + CGlobal.GetStringValue("fbpublish_score_message"), CGameApp.App.gameinfo.CurrentLevel);
					title = CGlobal.GetStringValue("fbpublish_score_title");
					caption = CGlobal.GetStringValue("fbpublish_score_caption");
					description = string.Format(m_UserName + " " + CGlobal.GetStringValue("fbpublish_score_description"), m_ScoreNum, CGameApp.App.gameinfo.CurrentLevel);
					picture = CGlobal.ConfigTable.URL_FB_BestScore_Pic;
					link = CGlobal.ConfigTable.URL_FB_Link_Android;
					unityPostID = string.Format(CGlobal.GetStringValue("fbpublish_score_success"));
				}
				Publish(message, title, caption, description, picture, link, unityPostID);
				m_StateCount++;					
			}
			if(m_StateCount == 1)
			{
				// Publish 완료가 판정나면 OK다이얼로그를 띄우고 끝낸다.
				if(isPublishDone)
				{
					ChangeState(eFacebookPublishState.FINISH);
					if(m_Data != null)
						PublishDoneDialog(m_Data.PublishDoneMessage);
				}
			}
			break;
			
		case eFacebookPublishState.FINISH:
			if (this.mRewardType == eFacebookRewardType.HIGHSCORE)
			{
			}
			m_TimeOutCountEnable = false;
			ChangeState(eFacebookPublishState.STANDBY);
			break;
		}
		
	
		// This runs in every state after the switch, so an error the interface reports at any step
		// opens the error dialog and returns the flow to STANDBY.
		if (isPublishErr)
		{
			PublishErrorDialog(m_Data.PublishErrMessage);
		}
		
		// Publish 과정에서 시간 초과하였을 경우 에러난 Dialog를 띄운다
		if( m_TimeOutCountEnable && !m_TimeOut)
		{
			m_TimeOutCount += Time.deltaTime;
			if(m_TimeOutCount > m_TimeOutTime)
			{
				m_TimeOut = true;
				PublishErrorDialog("TimeOut");
			}
		}
	}
}
