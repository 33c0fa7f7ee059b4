using UnityEngine;

/// <summary>
/// Blinks a sprite's alpha from dst down to src and back once every sec, count times (-1 without
/// end), and ends on dst.
/// </summary>
public class CTweenBlink<T> : CTween where T : tk2dBaseSprite
{
	T m_Target;

	float m_Period = 1.0f;
	float m_Time = 0.0f;
	float m_SrcAlpha = 0.0f;
	float m_DestAlpha = 1.0f;
	int m_Count = 1;

	public CTweenBlink( T Target )
	{
		m_Target = Target;
	}
	public void Init( float src, float dst, float sec, int count )
	{
		m_bStart = true;
		m_SrcAlpha = src;
		m_DestAlpha = dst;
		m_Period = sec;
		m_Time = 0.0f;
		m_Count = count;
	}
	public override void Update()
	{
		if (!m_bStart)
			return;
		m_Time += Time.deltaTime;
		if (m_Time >= m_Period)
		{
			m_Time -= m_Period;
			if (m_Count > 0)
				m_Count--;
			if (m_Count == 0)
			{
				Finish();
				return;
			}
		}
		// The first half of a period fades to src, the second half back to dst.
		float half = m_Period * 0.5f;
		float rate = m_Time < half ? m_Time / half : (m_Period - m_Time) / half;
		_SetAlpha( m_DestAlpha + (m_SrcAlpha - m_DestAlpha) * rate );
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
