/*
 * Accumulates play time in seconds from Unity's Time.time while enabled and formats it as
 * days:hours:minutes:seconds. Update must be called every frame to advance the total.
 */
using UnityEngine;

public class CPlayTime
{
    private bool m_Active;
    private bool m_bNeedUpdate;

    private float m_StartTime;
    private float m_TimeRecord;

    private string m_TimeText;

    public CPlayTime()
    {
    }

    public bool Enable
    {
        get { return m_Active; }
        set
        {
            // Enabling, or setting TimeRecord, marks a restart. The next Update then only takes a
            // fresh start time, so the gap before the change is not counted.
            m_bNeedUpdate = value;
            m_Active = value;
        }
    }

    public float TimeRecord
    {
        get { return m_TimeRecord; }
        set 
        {
            m_bNeedUpdate = true;
            m_TimeRecord = value;
        }
    }

    public string TimeText
    {
        get
        {
            // Example: 90061.5 seconds gives 1 s, 1501 % 60 = 1 min, 25 % 24 = 1 h and 1 day,
            // shown as 0001:01:01:01.
            int seconds = (int)m_TimeRecord % 60;
            int minutes = (int)(m_TimeRecord / 60) % 60;
            int hours = (int)(m_TimeRecord / 3600) % 24;
            int days = (int)(m_TimeRecord / 86400);
            m_TimeText = string.Format("{0:0000}:{1:00}:{2:00}:{3:00}",
                days, hours, minutes, seconds);

            return m_TimeText;
        }
    }

    public void Update()
    {
        if (m_Active)
        {
            if (m_bNeedUpdate)
            {
                m_StartTime = Time.time;
                m_bNeedUpdate = false;
            }
            else
            {
                m_TimeRecord += (Time.time - m_StartTime);
                m_StartTime = Time.time;
            }
        }
    }
}
