/*
 * Static front for analytics calls. init picks an IFlurry implementation by platform, and each
 * logging call forwards to it; only Android gets one here, so elsewhere m_Flurry stays null and
 * every call does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFlurry
{
    static IFlurry m_Flurry = null; 

	static public void init (string key, GameObject target) 
    {
        if ( Application.platform == RuntimePlatform.Android )
        {
            m_Flurry = new CFlurryAndroid();
        }
        // Calls made before init, or on platforms without an implementation, fall through these
        // null checks.
        if (m_Flurry != null )
        {
            m_Flurry.init(key, target);
        }
	}
	
	static public void logEvent (string eventName, bool isTimed = false) 
    {
        if ( m_Flurry != null )
        {
            m_Flurry.logEvent(eventName, isTimed);
        }
	}

	static public void logEvent (string eventName, Dictionary<string, string> parameters, bool isTimed = false) 
    {
        if ( m_Flurry != null )
        {
            m_Flurry.logEvent(eventName, parameters, isTimed);
        }
	}
	
	static public void endTimedEvent (string eventName) 
    {
        if ( m_Flurry != null )
        {
            m_Flurry.endTimedEvent(eventName);
        }
	}
}
