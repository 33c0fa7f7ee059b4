/*
 * Wraps the Facebook SDK to post to the user's feed. FB.Init, then FB.Login, then a GET of /me for
 * the name, each step started from the previous step's success callback, with m_Init recording how
 * far setup got. A Feed call made before the name arrives is stored and sent from OnGetNameResult;
 * later calls post at once. Login and name failures go to the callback given to SetErrorCallback,
 * and feed results go to the callback passed to Feed.
 */
using System;

using Facebook;
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;


public class CFacebookFeed
{
	private const bool m_Debug = true;
	enum eInitState
	{
		NONE,
		INIT,
		AUTH,
		LOGIN,
		GETNAME,
	}
	
	private eInitState m_Init = eInitState.NONE;
	private string m_MyName = "myname";
	private string m_Message;
	private string m_Caption;
	private string m_Desc;
	private string m_Picture;
	private string m_Link;
	private bool m_FeedQueue;
	
	private System.Action<bool> m_InitCallback;
	private System.Action<bool,string> m_FeedCallback;
	private System.Action<string> m_OtherErrorCallback;
	
	public string MyName
	{
		get { return m_MyName; }
	}
	
	public bool IsInitialed()
	{
		return m_Init == eInitState.GETNAME;
	}
	
	/// <summary>
	/// %u in the title, caption and description is replaced by the fetched user name; the title is
	/// sent as the post message and the caption as its name.
	/// </summary>
	private void PerformFeed(string title, string caption, string description, string picture, string link)
	{
		title = title.Replace("%u", m_MyName);
		caption = caption.Replace("%u", m_MyName);
		description = description.Replace("%u", m_MyName);
		
		Dictionary<string, string> feedData = new Dictionary<string, string> {
			{ "message", title },
			{ "name", caption },
			{ "description", description },
			{ "picture", picture},
			{ "link", link},
		};
		
		FB.API("/me/feed", HttpMethod.POST, OnFeedResult, feedData );
	}
	
	void PerformLogin()
	{
		FB.Login("email,publish_actions", OnLoginResult);
	}
	
	void PerformGetName()
	{
		FB.API("/me?fields=name", HttpMethod.GET, OnGetNameResult, (Dictionary<string, string>)null);
	}
	
	public void Feed(string msg, string caption, string description, string picture, string link, System.Action<bool,string> Callback)
	{
		Debug.Log(string.Format("state:{0}, msg:{1} caption:{2} description:{3}", m_Init.ToString(), msg, caption, description));
		
		m_FeedCallback = Callback;
		// Before setup finishes only one feed is held: a second call before the name arrives
		// overwrites the stored texts, and the result callback is replaced in every case.
		if(m_Init != eInitState.GETNAME)
		{
			_Init();
			m_Message = msg;
			m_Caption = caption;
			m_Desc = description;
			m_Picture = picture;
			m_Link = link;
			m_FeedQueue = true;
		}
		else
		{
			PerformFeed( msg, caption, description, picture, link);
		}
	}
	
	public void Init( System.Action<bool> callback = null )
	{
		m_InitCallback = callback;
		_Init();
	}
	
	void _Init()
	{
		// This resumes from the current state, so a step that failed earlier is retried from that
		// step; in GETNAME or AUTH nothing is sent.
		if(m_Init == eInitState.NONE)
		{
			// FB.Init를 하면 로그인 Delegate를 등록하고 실제 로그인은 하지 않는다.
			// 로그인은 바로 로그인을 해야 하는 시점에 로그인해야 하는 부분이다.
			Debug.Log("CFacebookFeed::Init go init");
			
			ShowInfo();
			
			FB.Init(OnInitComplete, FBSettings.AppId, false, true, true, false, true, null, null);
		}
		else if(m_Init == eInitState.INIT)
		{
			Debug.Log("CFacebookFeed::Init go login");
			
			ShowInfo();
			
			PerformLogin();
		}
		else if(m_Init == eInitState.LOGIN)
		{
			Debug.Log("CFacebookFeed::Init go getname");
			
			ShowInfo();
			
			PerformGetName();
		}
	}
	
	
	void OnInitComplete()
	{
		Debug.Log("FB.Init completed");
		
		ShowInfo();
		
		m_Init = eInitState.INIT;
		
		PerformLogin();
	}
	
	// 사실상 아래 함수는 사용되지 않는다.
	void OnAuthResultDone(FBResult result)
	{
		if( result.Error != null )
		{
			string errorMessage = "Error Auth Result: " + result.Error;
			Debug.LogWarning( errorMessage );
			m_OtherErrorCallback.Invoke(result.Error);
		}
		else
		{
			Debug.LogWarning( "Facebook Auth finished");
		}
	}
	
	void OnLoginResult(FBResult result)
	{
		if( result.Error != null )
		{
			string errorMessage = "Error Login Result: " + result.Error;
			Debug.LogWarning( errorMessage );
			m_OtherErrorCallback.Invoke(result.Error);
		}
		else
		{
			m_Init = eInitState.LOGIN;
			PerformGetName();

			Debug.Log( "Facebook login succeed" );
		}
	}
	
	/// <summary>
	/// The feed callback gets false and the error text, or true and the raw response text.
	/// </summary>
	void OnFeedResult(FBResult result)
	{
		if( result.Error != null )
		{
			m_FeedCallback.Invoke(false, result.Error);
		}
		else
		{
			m_FeedCallback.Invoke(true, result.Text);
		}
	}
	
	void OnGetNameResult(FBResult result)
	{
		if( result.Error != null )
		{
			string errorMessage = "Error Login Result: " + result.Error;
			Debug.LogWarning( errorMessage );
			m_OtherErrorCallback.Invoke(result.Error);
		}
		else
		{
			Debug.Log( string.Format("OnGetNameResult {0}",result.Text) );

			// The state moves to GETNAME only if the parsed JSON has a name key. Otherwise it
			// stays at LOGIN with no callback, and the queued feed keeps waiting.
			Dictionary<string, object> data = (Dictionary<string, object>) Facebook.MiniJSON.Json.Deserialize(result.Text);
			if(data.ContainsKey("name"))
			{
				m_MyName = (string)data["name"];
				m_Init = eInitState.GETNAME;
				if(m_InitCallback != null)
					m_InitCallback(true);
				
				if(m_FeedQueue)
				{
					m_FeedQueue = false;
					PerformFeed( m_Message, m_Caption, m_Desc, m_Picture, m_Link);
				}
			}
		}
	}
	

	/// <summary>
	/// The access token is logged only as **** or as none when it is empty.
	/// </summary>
	void ShowInfo()
	{
		string info = string.Format("AppID={0}, UserID={1}, AccessToken={2}, Login={3}, MyName={4}",
			FB.AppId, FB.UserId, string.IsNullOrEmpty(FB.AccessToken) ? "none" : "****", FB.IsLoggedIn, m_MyName);
		
		Debug.Log(info);
	}
	
	public void SetErrorCallback( System.Action<string> callback )
	{
		m_OtherErrorCallback = callback;
	}
}
