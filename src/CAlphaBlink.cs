/*
 * Fades a UISprite back and forth between two alpha values, flipping it each time a Period-second
 * countdown runs out in Update, which the owner must call every frame. A positive Duration adds a
 * time limit. When that limit expires, m_Finish receives the sprite; if no handler is set, the
 * sprite is left at the second alpha. After that, Update calls do nothing.
 */
using UnityEngine;

public class CAlphaBlink
{
	/// <summary>
	/// Alpha1 顯示時候的 alpha1.
	/// </summary>
	private readonly float m_Alpha1;
	/// <summary>
	/// Alpha2 隱藏時候的 alpha2.
	/// </summary>
	private readonly float m_Alpha2;

	/// <summary>
	/// Period 閃爍頻率.
	/// </summary>
	private float m_Period = 0.5f;

	/// <summary>
	/// Duration 持續時間.
	/// </summary>
	private float m_Duration;
	private float m_RemainTime;

	protected UISprite m_Object;

	/// <summary>
	/// Gets or sets the duration.
	/// </summary>
	/// <value>The duration.</value>
	public float Duration
	{
		get
		{
			return m_Duration;
		}
		set
		{
			m_Duration = value;
			if (value > 0)
			{
				// Only a positive value restarts the countdown; 0 or less makes Update skip the
				// limit and blink forever.
				m_DurationCount = value;
			}
		}
	}

	public float Period
	{
		get
		{
			return m_Period;
		}
		set
		{
			m_Period = value;
		}
	}

	public bool Playing
	{
		get
		{
			// Reflects only the timed countdown, so it stays false while blinking without a
			// Duration.
			return m_DurationCount > 0;
		}
	}
	float m_DurationCount;

	public System.Action<UISprite> m_Finish;

	public CAlphaBlink(UISprite sprite, float a1 = 1f, float a2 = 0.4f, float period = 0.5f)
	{
		m_Period = period;
		m_RemainTime = m_Period;
		m_Alpha1 = a1;
		m_Alpha2 = a2;
		m_Object = sprite;
	}

	// Update is called once per frame
	public void Update()
	{
		if (m_Duration > 0)
		{
			if (m_DurationCount > 0)
			{
				m_DurationCount -= Time.deltaTime;
				if (m_DurationCount <= 0)
				{
					if (m_Finish != null)
					{
						m_Finish(m_Object);
					}
					else
					{
						_Active(m_Object, false);
					}
					return;
				}
			}
			else
			{
					return;
			}
		}

		m_RemainTime -= Time.deltaTime;
		if (m_RemainTime <= 0)
		{
			// m_bActive starts true, so the first flip, one Period after construction, applies
			// m_Alpha2.
			m_bActive = !m_bActive;
			_Active(m_Object, m_bActive);
			m_RemainTime = m_Period;
		}
	}

	bool m_bActive = true;

	void _Active(UISprite obj, bool bValue)
	{
		if (bValue)
			obj.color = new Color(obj.color.r, obj.color.g, obj.color.b, m_Alpha1);
		else
			obj.color = new Color(obj.color.r, obj.color.g, obj.color.b, m_Alpha2);
	}
}
