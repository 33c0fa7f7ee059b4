/*
 * Implements the Facebook bridge over the Facebook SDK as a lazily created single instance. The
 * name query and publish return at once; their SDK callbacks later fill UserName or set the
 * publish flags and messages that the caller polls.
 */
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

/// <summary>
/// The Facebook bridge on Android, through the Facebook SDK.
/// </summary>
public class FacebookAndroidObj : FacebookInterface
{
	static FacebookAndroidObj m_Inst;
	public static FacebookInterface Inst
	{
		get
		{
			if (m_Inst == null)
				m_Inst = new FacebookAndroidObj();
			return m_Inst;
		}
	}

	/// <summary>
	/// Held for the publish callback, which reports it as the done message; a second publish before
	/// the first answer replaces it.
	/// </summary>
	string m_PostID;

	public string UserName { get; private set; }
	public bool isPublishDone { get; set; }
	public bool isPublishErr { get; set; }
	public string PublishDoneMessage { get; private set; }
	public string PublishErrMessage { get; private set; }

	public void Init()
	{
		FB.Init(delegate { }, FBSettings.AppId, false, true, true, false, true, null, null);
	}

	public bool isLogin()
	{
		return FB.IsLoggedIn;
	}

	public void Login()
	{
		FB.Login("email,publish_actions", delegate(FBResult result) { });
	}

	public void getUserName()
	{
		// The response text is parsed as JSON and its name entry is taken; on an error, UserName
		// keeps its value.
		FB.API("/me?fields=name", HttpMethod.GET, delegate(FBResult result)
		{
			if (result.Error == null)
				UserName = (string)((Dictionary<string, object>)Json.Deserialize(result.Text))["name"];
		}, (Dictionary<string, string>)null);
	}

	public void publish(string message, string title, string caption, string description, string picture, string link, string unityPostID)
	{
		m_PostID = unityPostID;
		Dictionary<string, string> feedData = new Dictionary<string, string> {
			{ "message", message }, { "name", title }, { "caption", caption },
			{ "description", description }, { "picture", picture }, { "link", link },
		};
		FB.API("/me/feed", HttpMethod.POST, delegate(FBResult result)
		{
			if (result.Error == null)
			{
				PublishDoneMessage = m_PostID;
				isPublishDone = true;
			}
			else
			{
				PublishErrMessage = result.Error;
				isPublishErr = true;
			}
		}, feedData);
	}
}
