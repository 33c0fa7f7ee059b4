/*
 * Implements IFlurry with empty method bodies, so initialising or logging through an instance of
 * it has no effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFlurryiOS : IFlurry
{
    public void init(string key, GameObject target)
    {
        
    }

    public void logEvent(string eventName, bool isTimed = false)
    {
        
    }

    public void logEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters, bool isTimed)
    {
        
    }

    public void endTimedEvent(string eventName)
    {
        
    }
}
