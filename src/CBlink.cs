/*
 * Blinks a GameObject by switching it active and inactive each time a Period-second countdown
 * expires in Update, which the owner calls every frame. BlinkEnable gates Update and also forces
 * the object on or off. A positive Duration ends blinking by deactivating the object, after which
 * Update does nothing until Duration is set positive again.
 */
using UnityEngine;

public class CBlink
{
	public float m_Period = 0.5f;
	private float m_Duration;
	private float m_RemainTime;

	protected GameObject m_Object;

	/// <summary>
	/// 持續時間.
	/// </summary>
	public float Duration
	{
		get{ return m_Duration; }
		set
		{
			m_Duration = value;
			if( value > 0 )
			{
				m_DurationCount = value;
			}
		}
	}
	float m_DurationCount;
	
	/// <summary>
	/// 閃爍頻率.
	/// </summary>
	public float Period
	{
		get{ return m_Period; }
		set{ m_Period = value; }
	}

	public CBlink(GameObject obj)
	{
		// Uses the 0.5 default because Period can only be changed after construction; a new Period
		// applies from the flip after the current one.
		m_RemainTime = m_Period;
		m_Object = obj;
		m_BlinkEnable = true;
	}

	/// <summary>
	/// 閃爍開啟.
	/// </summary>
	bool m_BlinkEnable;
	public bool BlinkEnable
	{
		get{ return m_BlinkEnable; }
		set
		{
			if( value )
			{
				m_Object.SetActive( true );
			}
			else
			{
				m_Object.SetActive( false );
			}
			m_BlinkEnable = value;
		}
	}

	// Update is called once per frame
	public void Update ()
	{
		if( m_BlinkEnable )
		{
			if( m_Duration > 0 )
			{// 在有時間限制就會進入不可開啟狀態.
				if( m_DurationCount > 0 )
				{
					m_DurationCount -= Time.deltaTime;
					if( m_DurationCount <= 0 )
					{
						_Active( m_Object, false );
						return;
					}
				}
				else
				{
					return;
				}
			}

			m_RemainTime -= Time.deltaTime;
			if( m_RemainTime <=0 )
			{
				m_bActive = !m_bActive;
				_Active( m_Object, m_bActive );
				m_RemainTime = m_Period;
			}
		}
	}

	bool m_bActive = true;
	void _Active( GameObject obj, bool bValue )
	{
		obj.SetActive( bValue );
	}
	
	void _Active( UISlicedSprite obj, bool bValue )
	{
		if( bValue )
			obj.color = new Color( obj.color.r, obj.color.g, obj.color.b, 1f );
		else
			obj.color = new Color( obj.color.r, obj.color.g, obj.color.b, 0f );
	}
}
