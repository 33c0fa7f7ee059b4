using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An analytics back end behind CFlurry.
/// </summary>
public interface IFlurry
{
    void init(string key, GameObject target);
    void logEvent(string eventName, bool isTimed = false);
    void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed);
    void endTimedEvent(string eventName);
}
