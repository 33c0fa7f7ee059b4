// Stand-in for the Facebook Unity SDK: FB.Init, a local sign-in, and the Graph calls the game makes
// (GET /me, POST /me/feed) answered from that local session on the next frame; the posts are
// logged. The signed-in user is the user of this machine.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return JsonTree.Parse(json, false);
        }
    }
}

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FBSettings
{
    /// <summary>
    /// Fixed in this stub; the SDK reads the app id from its Facebook settings.
    /// </summary>
    public static string AppId { get { return "local-app"; } }
}

public static class FB
{
    static int s_Posts;

    public static string AppId { get; private set; }
    public static string UserId { get; private set; }
    public static string AccessToken { get; private set; }
    public static bool IsLoggedIn { get; private set; }

    public static void Init(InitDelegate onInitComplete, string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests, HideUnityDelegate onHideUnity, string authResponse)
    {
        AppId = appId;
        EngineLoop.Post(delegate { onInitComplete(); });
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        // Signs in at once without the SDK's login dialog.
        UserId = "local-" + Environment.UserName;
        AccessToken = Guid.NewGuid().ToString("N");
        IsLoggedIn = true;
        string text = JsonSerializer.Serialize(new Dictionary<string, object> { { "user_id", UserId }, { "access_token", AccessToken }, { "granted", scope } });
        EngineLoop.Post(delegate { callback(new FBResult(text, null)); });
    }

    /// <summary>
    /// Sends no Graph API request, unlike the SDK: only GET queries starting with /me and POST to
    /// /me/feed get a result, and others return an error.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
    {
        FBResult result;
        if (!IsLoggedIn)
            result = new FBResult(string.Empty, "OAuthException");
        else if (method == HttpMethod.GET && query.StartsWith("/me"))
            result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId }, { "name", Environment.UserName } }), null);
        else if (method == HttpMethod.POST && query == "/me/feed")
        {
            s_Posts++;
            Debug.Log("FB post /me/feed " + JsonSerializer.Serialize(formData));
            result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId + "_" + s_Posts } }), null);
        }
        else
            result = new FBResult(string.Empty, "Unsupported request " + query);
        EngineLoop.Post(delegate { callback(result); });
    }
}
