/*
 * Cycles the UISprite on this object through the m_SpriteName names, one step every 0.1 seconds,
 * and snaps it to pixel size at each step.
 */
using UnityEngine;

public class CAniSprite : MonoBehaviour 
{
	UISprite m_Sprite;
	int m_Current = 0;
	static float m_Period = 0.1f;
	public string[] m_SpriteName = new string[3];
	float m_LeftTime = 0.1f;
	
	// Use this for initialization
	void Start () 
	{
		m_Sprite = GetComponent<UISprite>();
		m_LeftTime = m_Period;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_LeftTime -= Time.deltaTime;
		if( m_LeftTime <= 0.0f )
		{
			m_Current++;
			if ( m_Current >= m_SpriteName.Length )
			{
				m_Current = 0;
			}
			m_Sprite.spriteName = m_SpriteName[m_Current];
			m_Sprite.MakePixelPerfect();
			// The period is added rather than reset, so any overshoot carries into the next step.
			m_LeftTime += m_Period;
		}
	}
}
