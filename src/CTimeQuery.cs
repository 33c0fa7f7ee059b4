/*
 * Fetches the current UTC time as a string in a coroutine and hands it to a callback. GetTime
 * starts the coroutine on this MonoBehaviour. QueryType picks a web time service returning plain
 * text, a JSON time service read through MiniJSON, or the local clock. Querying is true while a
 * query runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class CTimeQuery : MonoBehaviour
{
    public enum eQueryType
    {
        Local,
        TimeApi,
        JsonTime,
    }

    const string TimeApiURL = "http://www.timeapi.org:80/utc/now";
    const string JsonTimeURL = "http://json-time.appspot.com/time.json";

    private WWW m_QueryWWW;
    private bool m_Quering = false;

    void Start()
    {

    }

    private void Update()
    {
    }

    public eQueryType QueryType { get; set; }
    public bool Querying { get { return m_Quering; } }

    private IEnumerator GetTimeCorutine(Action<string> fun)
    {
        m_Quering = true;
        Debug.Log("GetTime Querying true");

        // Stays string.Empty when a web request reports an error or the JSON lacks datetime, and
        // the callback receives it as is.
        string result = string.Empty;
        
        if (QueryType == eQueryType.TimeApi)
        {
            m_QueryWWW = new WWW(TimeApiURL);
            yield return m_QueryWWW;

            if (m_QueryWWW.error == null)
            {
                result = m_QueryWWW.text;
            }
        }
        else if (QueryType == eQueryType.JsonTime)
        {
            m_QueryWWW = new WWW(JsonTimeURL);
            yield return m_QueryWWW;

            if (m_QueryWWW.error == null)
            {
                string queryString = m_QueryWWW.text;

                // The decoded root is cast to a Hashtable, and its datetime entry is cast to a
                // string.
                Hashtable table = (Hashtable)MiniJSON.jsonDecode(queryString);
                if (table != null && table.ContainsKey("datetime"))
                {
                    result = (string)table["datetime"];
                }
                else
                    Debug.LogWarning("CTimeQuery JsonTime query field datetime is invalid!!!");
            }
        }
        else
        {
            // Every query type yields at least once before answering, so the callback never runs
            // inside the GetTime call itself.
            yield return new WaitForSeconds(0.01f);
            System.DateTime now = System.DateTime.Now;
            now = now.ToUniversalTime();
            // Month/day/two-digit year, 24-hour time with no leading zero on the hour, and a
            // literal +00:00 offset, since the value was already converted to UTC.
            result = string.Format("{0:MM/dd/yy H:mm:ss +00:00}", now);
        }

        fun(result);

        m_Quering = false;
        Debug.Log("GetTime Querying false");
    }

    public void GetTime(Action<string> fun)
    {
        // Calls are not queued: each one starts its own coroutine, and all of them share
        // m_QueryWWW and the Querying flag.
        StartCoroutine(GetTimeCorutine(fun));
    }
}
