/*
 * Fades a colour target's alpha linearly from a start to an end value over a set time, for a
 * number of rounds. Init starts it, Update advances it by the frame time, and Finish sets the end
 * alpha and stops.
 */
using UnityEngine;

/// <summary>
/// Linear alpha from src to dst over sec, keeping the colour, run count times (-1 without end);
/// Finish snaps to dst.
/// </summary>
public class CTweenAlpha<T> : CTween where T : ITweenColorTarget
{
	T m_Target;

	float m_TotalTime = 0.0f;
	float m_RemainingTime = 0.0f;
	float m_SrcAlpha = 1.0f;
	float m_DestAlpha = 1.0f;
	int m_Count = 1;

	public CTweenAlpha( T Target )
	{
		m_Target = Target;
	}
	public void Init( float srcalpha, float dstalpha, float sec, int count )
	{
		m_bStart = true;
		m_SrcAlpha = srcalpha;
		m_DestAlpha = dstalpha;
		m_TotalTime = sec;
		m_RemainingTime = sec;
		m_Count = count;
		_SetAlpha( srcalpha );
	}
	public override void Update()
	{
		if (m_bStart)
		{
			m_RemainingTime -= Time.deltaTime;
			if (m_RemainingTime <= 0.0f)
			{
				if (m_Count > 0)
					m_Count--;
				if (m_Count == 0)
				{
					Finish();
					return;
				}
				// The overshoot carries into the next round: with 1 s rounds and -0.1 s left, the
				// next round starts with 0.9 s remaining.
				m_RemainingTime += m_TotalTime;
			}
			_SetAlpha( m_SrcAlpha + (m_TotalTime - m_RemainingTime) * (m_DestAlpha - m_SrcAlpha) / m_TotalTime );
		}
	}
	public override void Finish()
	{
		if (m_bStart)
		{
			_SetAlpha( m_DestAlpha );
			m_bStart = false;
		}
	}
	void _SetAlpha( float a )
	{
		Color c = m_Target.color;
		m_Target.color = new Color( c.r, c.g, c.b, a );
	}
}
