/*
 * Logs wall-clock time elapsed since a CTimeCount was built, and keeps named tweens in a
 * dictionary, forwarding Update and Finish to every stored tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CTimeCount
{
    DateTime m_Time;
    public CTimeCount()
    {
        m_Time = DateTime.Now;
    }
    public void Show(string str="")
    {
        var t = DateTime.Now.Subtract(m_Time);
        var s = t.Seconds + t.Milliseconds / 1000.0f;
        // Prints hours, minutes, then seconds with fraction, e.g. 1 min 2.5 s gives "00:01:2.5"
        // plus the label.
        Debug.Log(string.Format("{0:00}:{1:00}:{2} {3}",(int)t.TotalHours,t.Minutes, s,str));
    }
}

public abstract class CTween
{
    protected bool m_bStart;
    public bool Playing { get { return m_bStart; } }
    public abstract void Update();
    public abstract void Finish();
}

public class CTweenManager
{
    Dictionary<string, CTween> m_Data = new Dictionary<string, CTween>();
    public CTweenManager()
    { }
    /// <summary>
    /// A second tween under the same name replaces the first; nothing here removes entries.
    /// </summary>
    public void Add(string name, CTween obj)
    {
        CTween derived;
        if (!m_Data.TryGetValue(name, out derived))
        {
            m_Data.Add(name, obj);
        }
        else{
            m_Data[name] = obj;
        }
    }
    public void Finish()
    {
        foreach (var pair in m_Data)
        {
            pair.Value.Finish();
        }
    }
    public void Update()
    {
        foreach (var pair in m_Data)
        {
            pair.Value.Update();
        }
    }
}
