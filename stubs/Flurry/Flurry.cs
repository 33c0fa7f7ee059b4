// Stand-in for the Flurry analytics plug-in for Android (Prime31 names): the session and every
// event, with its parameters, are logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool initializeInAppBilling, bool enableTestAds)
    {
        Debug.Log("Flurry session started");
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("Flurry event " + eventName);
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        Debug.Log("Flurry event " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }

    public static void endTimedEvent(string eventName)
    {
        Debug.Log("Flurry end " + eventName);
    }
}

public class FlurryAndroidEventListener : MonoBehaviour
{
}
