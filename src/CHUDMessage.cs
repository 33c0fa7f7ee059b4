/*
 * Shows HUD messages one at a time on BaseLabel, each played with a three-second position and
 * colour tween. AddMessage either starts a message at once or queues it. When the position tween
 * ends it calls OnFinish, which frees the label, and Update then shows the next queued text.
 * ClearAllMessage empties everything; the FadeIn and FadeOut methods set the label directly and
 * bypass the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHUDMessage : MonoBehaviour
{
    public UILabel BaseLabel = null;
    TweenPosition m_TweenPos;
    TweenColor m_TweemColor;

    List<string> m_Data = new List<string>();
    bool m_bTweenEnable = false;
    // Use this for initialization
    void Start()
    {
        m_TweenPos = BaseLabel.gameObject.GetComponent<TweenPosition>();
        m_TweenPos.duration = 3;
        m_TweemColor = BaseLabel.gameObject.GetComponent<TweenColor>();
        m_TweemColor.duration = 3;

        // OnFinish is looked up by name on this object, so renaming it stops the queue from
        // advancing.
        m_TweenPos.callWhenFinished = "OnFinish";
        m_TweenPos.eventReceiver = this.gameObject;
        m_TweenPos.enabled = false;
        m_TweemColor.enabled = false;
        BaseLabel.text = string.Empty;
    }
	// Update is called once per frame
	void Update () 
    {
	    if ( !m_bTweenEnable && m_Data.Count > 0 )
        {
            m_bTweenEnable = true;
            _SetText( m_Data[0] );
            m_Data.RemoveAt(0);
        }
	}

    public void AddMessage( string msg )
    {
		// empty queue -> display
		if (!m_bTweenEnable && m_Data.Count == 0 )
        {
            m_bTweenEnable = true;
            _SetText( msg );
        }
        else if ( m_Data.Count > 0 )
        {	// not empty, append
            if ( m_Data[ m_Data.Count - 1 ] != msg )
            {
                m_Data.Add( msg );
            }
        }
        else if( m_bTweenEnable && BaseLabel.text != msg )
        {
            m_Data.Add( msg );
        }
    }
	public void ClearAllMessage()
	{
		m_Data.Clear();
		m_bTweenEnable = false;
		m_TweenPos.enabled = false;
		m_TweemColor.enabled = false;
		BaseLabel.text = string.Empty;
	}

    void OnFinish()
    {
        m_bTweenEnable = false;
    }

    /// <summary>
    /// Both tweens are reset before playing so each message starts its motion and colour from the
    /// beginning.
    /// </summary>
    void _SetText(string str)
    {
        m_TweenPos.Reset();
        m_TweemColor.Reset();
        m_TweenPos.Play(true);
        m_TweemColor.Play(true);
        BaseLabel.text = str;
        BaseLabel.enabled = true;
    }  


	public void MessageFadeIn(string str)
	{
		BaseLabel.text = str;
		BaseLabel.transform.localPosition = new Vector3(0, -81, 0);
		BaseLabel.enabled = true;
	}

	public void TouchHintFadeIn(string str)
	{
		BaseLabel.text = str;
		BaseLabel.enabled = true;
	}

	public void MessageFadeOut()
	{
		BaseLabel.enabled = false;
	}

}
