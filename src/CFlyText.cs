/*
 * Gives a GameObject a lifetime: the owner calls Init, then Update with elapsed seconds each
 * frame. At zero the object is deactivated, and setting Enabled back to true reactivates it with a
 * fresh lifetime.
 */
using UnityEngine;

public class CFlyText
{
	private GameObject m_Obj;
	private float m_LifeTime;
	private float m_TimeCount;
	private bool m_bEnabled = true;

	public CFlyText()
	{
	}

	public GameObject Obj
	{
		get { return m_Obj; }
	}

	public bool Enabled
	{
		get { return m_bEnabled; }
		set 
		{
			// Assigning the current value is ignored, so setting true on a visible text does not
			// restart its timer.
			if( value == m_bEnabled )
				return;
			
			m_bEnabled = value;
			if ( m_bEnabled )
			{
				m_Obj.SetActive( true );
				m_TimeCount = m_LifeTime;
			}
			else
			{
				m_Obj.SetActive(false);
			}
		}
	}

	public void Destroy()
	{
		if( m_Obj!=null )
			GameObject.Destroy(m_Obj);
	}

	public void Init( GameObject obj, float time )
	{
		m_Obj = obj;
		m_LifeTime = time;
		m_TimeCount = time;
	}

	public void Update( float deltaTime )
	{
		m_TimeCount -= deltaTime;
		if(m_TimeCount <= 0 && Enabled )
		{
			Enabled = false;
		}
	}
}
