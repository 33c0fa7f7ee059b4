/*
 * Four CTween subclasses move a Transform over time: by scale, by y, by world x, and by a gravity
 * arc on y. Each Init stores its parameters and sets m_bStart. The owner then calls Update every
 * frame, which works from Time.deltaTime and, when the time runs out, snaps to a final value and
 * clears m_bStart. Finish does that snap early and does nothing once the tween has stopped.
 */
using UnityEngine;


public class CTweenScale : CTween
{
	Transform m_Target;

	float m_TotalTime = 0.0f;       // total animation time
	float m_RemainingTime=0.0f;
	float m_CurrentScale=1.0f;
	float m_DestScale=1.0f;
	float m_SrcScale=1.0f;

	public CTweenScale( Transform Target )
	{
		m_Target = Target;
	}
	/// <summary>
	/// Applies the start scale immediately; the z scale is set to 1 throughout.
	/// </summary>
	public void Init( float srcscale, float dstscale, float sec )
	{
		m_bStart = true;
		m_Target.localScale = new Vector3( srcscale,srcscale,1 );
		m_CurrentScale = srcscale;
		m_SrcScale = srcscale;
		m_DestScale = dstscale;
		m_TotalTime = sec;
		m_RemainingTime = sec;
	}
	public override void Update()
	{
		if (m_bStart)
		{
			m_RemainingTime -= Time.deltaTime;
			// A sec of zero or less snaps on the first Update, so the division below never sees a
			// zero total.
			if (m_RemainingTime <= 0.0f)
			{
				m_Target.localScale = new Vector3(m_DestScale, m_DestScale,1);
				m_bStart = false;
			}
			else
			{
				// Linear interpolation. Example: 1 to 2 over 0.5 s with 0.2 s left gives 1 +
				// 0.3*1/0.5 = 1.6.
				m_CurrentScale = m_SrcScale + (m_TotalTime - m_RemainingTime) * (m_DestScale - m_SrcScale) / m_TotalTime;
				
				m_Target.localScale = new Vector3(m_CurrentScale, m_CurrentScale, 1); 
			}
		}
	}
	public override void Finish()
	{
		if (m_bStart)
		{
			m_Target.localScale = new Vector3(m_DestScale, m_DestScale, 1 ); 
			m_bStart = false;
		}
	}
}

public class CTweenTranslateY : CTween
{
	Transform m_Target;
	
	float m_TotalTime = 0.0f;       // total animation time
	float m_RemainingTime=0.0f;
	float m_DestY=1.0f;
	float m_SrcY=1.0f;
	
	public CTweenTranslateY( Transform Target )
	{
		m_Target = Target;
	}
	/// <summary>
	/// Does not move the target; the first Update jumps it to the interpolated value near src.
	/// </summary>
	public void Init( float src, float dst, float sec )
	{
		m_bStart = true;
		m_SrcY = src;
		m_DestY = dst;
		m_TotalTime = sec;
		m_RemainingTime = sec;
	}
	public override void Update()
	{
		if (m_bStart)
		{
			m_RemainingTime -= Time.deltaTime;
			if (m_RemainingTime <= 0.0f)
			{
				// The end goes through Finish, which writes m_DestY as the final y.
				Finish();
			}
			else
			{
				float amount = m_SrcY + (m_TotalTime - m_RemainingTime) * (m_DestY - m_SrcY) / m_TotalTime;
				// Translate shifts by the gap between the current localPosition.y and the
				// interpolated value, so each frame lands on that value instead of adding up
				// steps.
				m_Target.transform.Translate( 0, amount-m_Target.transform.localPosition.y, 0 );

			}
		}
	}
	public override void Finish()
	{
		if (m_bStart)
		{
			m_Target.position = new Vector3( m_Target.position.x, m_DestY, m_Target.position.z ); 
			m_bStart = false;
		}
	}
}

public class CTweenTranslateX : CTween
{
	Transform m_Target;
	
	float m_TotalTime = 0.0f;       // total animation time
	float m_RemainingTime=0.0f;
	float m_DestValue=1.0f;
	float m_SrcValue=1.0f;
	
	public CTweenTranslateX( Transform Target )
	{
		m_Target = Target;
	}
	public void Init( float src, float dst, float sec )
	{
		m_bStart = true;
		m_SrcValue = src;
		m_DestValue = dst;
		m_TotalTime = sec;
		m_RemainingTime = sec;
	}
	public override void Update()
	{
		if (m_bStart)
		{
			m_RemainingTime -= Time.deltaTime;
			if (m_RemainingTime <= 0.0f)
			{
				m_Target.position = new Vector3(m_DestValue, 
				                                m_Target.position.y,
				                                m_Target.transform.position.z);
				
				m_bStart = false;
			}
			else
			{
				// Same linear formula as the other tweens, written straight into world x while y
				// and z are kept.
				float amount = m_SrcValue + (m_TotalTime - m_RemainingTime) * (m_DestValue - m_SrcValue) / m_TotalTime;
				m_Target.position = new Vector3(amount,
				                                m_Target.position.y,
				                                m_Target.position.z);
			}
		}
	}
	public override void Finish()
	{
		if (m_bStart)
		{
			m_Target.position = new Vector3( m_DestValue, m_Target.position.y, m_Target.position.z); 
			m_bStart = false;
		}
	}
}


public class CTweenDropY : CTween
{
	Transform m_Target;
	
	float m_TotalTime = 0.0f;       // total animation time
	float m_RemainingTime=0.0f;
	float m_V; //瞬時速度
	float m_InitY; //自由落下
	float m_InitV;
	float m_G;
	float m_DestValue=1.0f;
	float m_SrcValue=1.0f;
	
	public CTweenDropY( Transform Target )
	{
		m_Target = Target;
	}
	/// <summary>
	/// Starts the velocity at -G*sec/2, so the arc returns to its start height after sec seconds.
	/// Example: G -1000 and sec 0.4 give v0 200 and a peak 20 units up.
	/// </summary>
	public void Init( float InitY, float G, float sec )
	{
		m_bStart = true;

		m_TotalTime = sec;
		m_RemainingTime = sec;
		m_V = m_InitV = -G*sec*0.5f;
		m_G = G;
		m_InitY = InitY;
	}

	/// <summary>
	/// The countdown runs stretchSec longer than the arc, so the motion continues under gravity for
	/// that time before the snap back to InitY.
	/// </summary>
	public void Init( float InitY, float G, float sec, float stretchSec )
	{
		m_bStart = true;
		
		m_TotalTime = sec;
		m_RemainingTime = sec + stretchSec;
		m_V = m_InitV = -G*sec*0.5f;
		m_G = G;
		m_InitY = InitY;
	}

	public override void Update()
	{
		if (m_bStart)
		{
			m_RemainingTime -= Time.deltaTime;
			if (m_RemainingTime <= 0.0f)
			{
				m_Target.position = new Vector3(m_Target.position.x, 
                                                m_InitY,
				                                m_Target.transform.position.z);
				
				m_bStart = false;
			}
			else
			{
				// Uses the exact constant-acceleration step, so the path depends on frame rate
				// only through where the last frame falls.
				float amount = m_V*Time.deltaTime + 0.5f*m_G*Time.deltaTime*Time.deltaTime;
				m_V = m_V + (m_G)*Time.deltaTime;
				m_Target.Translate(0, amount, 0);
			}
		}
	}
	public override void Finish()
	{
		if (m_bStart)
		{
			m_Target.position = new Vector3( m_Target.position.x, m_InitY, m_Target.position.z); 
			m_bStart = false;
		}
	}
}
