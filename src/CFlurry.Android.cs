/*
 * Android implementation of IFlurry that passes session start, event logging and timed-event ends
 * straight to the FlurryAndroid plugin.
 */
using UnityEngine;

public class CFlurryAndroid: IFlurry 
{
    FlurryAndroidEventListener m_flurryAndroidEventListener;

    public void init(string key, GameObject target)
    {
		// The listener component is added to the target object before the session is started with
		// the given key.
		m_flurryAndroidEventListener = target.AddComponent<FlurryAndroidEventListener>();
        FlurryAndroid.onStartSession (key, false, true);
        
        Debug.Log ("CFlurryAndroid init");
	}

    public void logEvent(string eventName, bool isTimed = false)
    {
        FlurryAndroid.logEvent(eventName, isTimed);
    }

    public void logEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters, bool isTimed)
    {
        FlurryAndroid.logEvent(eventName, parameters, isTimed);
    }
    
    public void endTimedEvent(string eventName)
    {
        FlurryAndroid.endTimedEvent(eventName);
    }
}
