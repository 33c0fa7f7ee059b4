using UnityEngine;

public class CUtil
{
	/// <summary>
	/// Opens the fan page. The page id is for the Facebook app, which is not on this device, so the
	/// web address is opened.
	/// </summary>
	public static void OpenFacebook(string url, string pageId)
	{
		Application.OpenURL(url);
	}
}
