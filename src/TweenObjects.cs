/*
 * Timed visual effects built on CTween, each counting down with Time.deltaTime in Update after
 * Init starts it. CTweenBlack turns the scene's blackcolor on for the given seconds. CTweenColor
 * switches a sprite between two colors and black. Finish ends either one early, and it does
 * nothing if the tween has already stopped.
 */
using UnityEngine;

public class CTweenBlack : CTween
{
	private CScene m_Target;

	private float m_TotalTime;
	private float m_RemainingTime;

	public CTweenBlack( CScene Target )
	{
		m_Target = Target;
	}
	
	public void Init(float sec)
	{
		m_bStart = true;
		m_TotalTime = sec;
		m_RemainingTime = sec;
		m_Target.blackcolor = true;
	}
	
	public override void Update ()
	{
		if( m_bStart )
		{
			m_RemainingTime -= Time.deltaTime;
			if(m_RemainingTime <= 0.0f)
			{
				m_Target.blackcolor = false;
				m_bStart = false;
			}
		}
	}

	public override void Finish ()
	{
		if( m_bStart )
		{
			m_Target.blackcolor = false;
			m_bStart = false;
		}
	}
}
public class CTweenColor : CTween
{
	private tk2dAnimatedSprite m_Target;

	private float m_TotalTime;
	private float m_RemainingTime;
	private float m_ChangePeriod;
	private float m_RemainingTimeToNextColor;
	private int	  m_CurrentColor;
	private Vector3 m_Color1;
	private Vector3 m_Color2;

	public CTweenColor( tk2dAnimatedSprite Target )
	{
		m_Target = Target;
	}

	public void Init(Vector3 color1, Vector3 color2, float changeperiod, float sec)
	{
		m_bStart = true;
		m_TotalTime = sec;
		m_RemainingTime = sec;
		m_ChangePeriod = changeperiod;
		m_RemainingTimeToNextColor = m_ChangePeriod;
		
		m_Color1 = new Vector3( color1.x, color1.y, color1.z );
		m_Color2 = new Vector3( color2.x, color2.y, color2.z );
		m_CurrentColor = 1;
		m_Target.color = new Color( color1.x, color1.y, color1.z, m_Target.color.a );
	}

	public override void Update ()
	{
		if( m_bStart )
		{
			m_RemainingTime -= Time.deltaTime;
			m_RemainingTimeToNextColor -= Time.deltaTime;
			if(m_RemainingTime <= 0.0f)
			{
				Finish();
			}
			else if(m_RemainingTimeToNextColor <= 0.0f)
			{
				// Adding the negative leftover keeps the period from drifting: with a 0.2 s period
				// and a frame that leaves -0.03, the next switch comes after 0.17 s.
				m_RemainingTimeToNextColor = m_ChangePeriod + m_RemainingTimeToNextColor;
				// Colors cycle color1, color2, black, then color1 again. For example, a 0.2 s
				// period over 1 s shows about color1, color2, black, color1, color2, and Finish
				// then ends on black with the alpha kept.
				m_CurrentColor++;
				if(m_CurrentColor > 2)
				{
					m_CurrentColor = 0;
				}
				_ChangeColor(m_CurrentColor);
			}
		}
	}

	public override void Finish ()
	{
		if( m_bStart )
		{
			_ChangeColor(0);
			m_bStart = false;
		}
	}

	public void _ChangeColor(int i)
	{
		if( i == 0 )
			m_Target.color = new Color(0.0f, 0.0f, 0.0f, m_Target.color.a);
		else if( i == 1 )
			m_Target.color = new Color(m_Color1.x, m_Color1.y, m_Color1.z, m_Target.color.a);
		else
			m_Target.color = new Color(m_Color2.x, m_Color2.y, m_Color2.z, m_Target.color.a);
	}
}
