/*
 * Rolls a UILabel's number from one integer to another. Init writes the start value and builds the
 * format, then the owner calls Update every frame; every 0.1 seconds it interpolates a new value,
 * and when the time is up Finish writes the exact destination.
 */
using UnityEngine;
using System;

internal class CUINumberRolling : CTween
{
	private static readonly float m_ChangePeriod = 0.1f;
	UILabel m_Target;

	float m_TotalTime = 0.0f;       // total animation time
	float m_RemainingTime=0.0f;
	int m_SrcNum;
	int m_DestNum;
	int m_CurrentNum;
	float m_ChangeCount=0.0f;

	int m_DigitNum=0;
	string m_Format ="{0}";
	public CUINumberRolling( UILabel target )
	{
		m_Target = target;
	}
	public void SetTarget(UILabel target)
	{
		m_Target = target;
	}
	public void Init( int srcnum, int dstnum, int dignum = 0, float sec = 1.0f)
	{
		m_bStart = true;
		m_CurrentNum = srcnum;
		m_SrcNum = srcnum;
		m_DestNum = dstnum;
		m_TotalTime = sec;
		m_RemainingTime = sec;
		m_ChangeCount = m_ChangePeriod;

		// dignum sets a minimum digit count. Example: 3 builds {0:000}, so 7 shows as 007.
		if (dignum > 0)
		{
			m_Format = "{0:";
			for( int i = 0 ; i < dignum ; i++ )
				m_Format += '0';
			m_Format += '}';
		}
		else
		{
			m_Format = "{0}";
		}

		m_Target.text = String.Format(m_Format, m_CurrentNum);
	}
	public override void Update()
	{
		m_ChangeCount -= Time.deltaTime;
		if( m_ChangeCount <= 0.0f )
		{
			// The period is added back so leftover time carries over; at most one step runs per
			// frame, even after a long frame.
			m_ChangeCount += m_ChangePeriod;
			_Update( m_ChangePeriod );
		}
	}
	// timepass = m_ChangePeriod in general
	private void _Update( float timepass )
	{
		if (m_bStart)
		{
			m_RemainingTime -= timepass;
			if (m_RemainingTime <= 0.0f)
			{
				Finish ();
			}
			else
			{
				// The cast truncates toward zero. Example: 0 to 100 over 1 s shows 30 after 0.3 s.
				m_CurrentNum = (int)(m_SrcNum + (m_TotalTime - m_RemainingTime) * (m_DestNum - m_SrcNum) / m_TotalTime);
				
				m_Target.text = String.Format (m_Format,m_CurrentNum);
				if( m_CurrentNum < 5 )
				{
					Debug.Log( string.Format( "m_Target={0}", m_Target.text ) );
				}
			}
		}
	}
	public override void Finish()
	{
		if (m_bStart)
		{
			m_Target.text = String.Format (m_Format,m_DestNum);
			m_bStart = false;
		}
	}
}
