/// <summary>
/// The platform's Facebook bridge that CFacebook polls: sign-in, the user's name and publishing.
/// UserName stays null until the name is known.
/// </summary>
public interface FacebookInterface
{
	void Init();
	bool isLogin();
	void Login();
	void getUserName();
	void publish(string message, string title, string caption, string description, string picture, string link, string unityPostID);

	string UserName { get; }
	bool isPublishDone { get; set; }
	bool isPublishErr { get; set; }
	string PublishDoneMessage { get; }
	string PublishErrMessage { get; }
}
