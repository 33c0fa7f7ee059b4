/*
 * Gives an NGUI sprite button pressed feedback. OnPress switches between NORMAL and PRESS,
 * SetCurrentState picks the sprite name and flags a refresh, and Update applies the size, the
 * press scale and the downward shift of MoveObj. When PressSprite is empty at Sync the button
 * grows instead of swapping sprites. Each release plays the shared ClickSound unless NoClickSound
 * is set.
 */
using UnityEngine;

public class CGameButton : MonoBehaviour 
{
	enum eMode
	{
		Sprite = 0,	// switch sprite image
		Scale = 1,	// change sprite scale
	}

	public class SpriteState
	{
		public string Sprite;
		public float Scale = 1.0f;
	}
	
	enum State
	{
		NORMAL = 0,
		PRESS = 1,
	}

	State m_CurrentState = State.NORMAL;
	eMode m_Mode;
	/// <summary>
	/// Indexed by (int)State, so NORMAL and PRESS must stay 0 and 1.
	/// </summary>
	SpriteState[] m_Sprites = new[]{ new SpriteState(), new SpriteState() };
	
	public string NormalSprite = string.Empty;
	public string PressSprite = string.Empty;
	public bool NoClickSound = false;

	public float NormalScale = 1.0f;
	/// <summary>
	/// In scale mode this multiplies the pixel-perfect size while pressed.
	/// </summary>
	public float PresslScale = 1.3f;
	public bool KeepSize = false;
	/// <summary>
	/// While pressed, MoveObj drops by this rate times the button's own y scale.
	/// </summary>
	public float ShiftYRate = 0.2f;

	private static AudioClip m_ClickSound = null;
	/// <summary>
	/// Static, so one sound is shared by every button.
	/// </summary>
	public static AudioClip ClickSound
	{
		get { return m_ClickSound; }
		set { m_ClickSound = value; }
	}
	//-------------
	// moving object
	public GameObject MoveObj = null;
	private float m_MoveObjPosY;
	// moving object
	//-------------

	private bool m_bSelect = false;
	/// <summary>
	/// While selected, sprite mode shows PressSprite in both states; a change re-applies the
	/// current state at once.
	/// </summary>
	public bool Select 
	{
		get { return m_bSelect; }
		set 
		{ 
			if( m_bSelect != value )
			{
				m_bSelect = value;
				SetCurrentState( m_CurrentState );
			}

		}
	}
	bool m_bUpdate = false;
	private bool m_disableClick = false;
	/// <summary>
	/// Needs a BoxCollider on the object; turning the collider off keeps NGUI from delivering
	/// presses to this button.
	/// </summary>
	public bool disableClick
	{
		get { return m_disableClick; }
		set 
		{
			m_disableClick = value;
			GetComponent<BoxCollider>().enabled = !value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		Sync();
	}
	/// <summary>
	/// Copies the public inspector values into m_Sprites, so it must run again after those fields
	/// change at runtime.
	/// </summary>
	public void Sync()
	{
		m_Sprites[(int)State.NORMAL].Sprite = NormalSprite;
		m_Sprites[(int)State.PRESS].Sprite = PressSprite;
		// An empty PressSprite selects scale mode, which shows NormalSprite in both states and
		// tells them apart by size.
		if ( PressSprite == string.Empty )
		{
			m_Mode = eMode.Scale;
			m_Sprites[(int)State.NORMAL].Scale = NormalScale;
			m_Sprites[(int)State.PRESS].Scale = PresslScale;
		}
		//-------------
		// moving object
		if ( MoveObj != null && m_CurrentState == State.NORMAL )
		{
			// The resting y of MoveObj is captured here, while it is not pressed down, so Sync must
			// run again if it is moved by other code.
			m_MoveObjPosY = MoveObj.transform.localPosition.y;
		}
		// moving object
		//-------------
		SetCurrentState( m_CurrentState );
	}
	/// <summary>
	/// Re-runs Sync through Start.
	/// </summary>
	public void Reset()
	{
		Start();
	}

	/// <summary>
	/// Calls Update directly at the end, so a press is shown in the same frame. The m_bUpdate flag
	/// stops Unity's own Update call from redoing the resize.
	/// </summary>
	void SetCurrentState( State state )
	{
		// prevent null pointer exception during unity editor's preview 
		if ( m_Sprites == null || (int)state >= m_Sprites.Length )
		{
			return;
		}
		m_bUpdate = true;
		m_CurrentState = state;
		UISprite sp = GetComponent<UISprite>();
		if ( sp == null )
		{
			return;
		}
		SpriteState data = m_Sprites[(int)m_CurrentState];
		if ( m_Mode == eMode.Sprite )
		{
			if ( m_bSelect == false )
			{
				sp.spriteName = data.Sprite;
			}
			else
			{
				sp.spriteName = m_Sprites[(int)State.PRESS].Sprite;
			}
		}
		else
		{
			sp.spriteName = m_Sprites[(int)State.NORMAL].Sprite;
		}
		Update();
	}
	void Update()
	{
		if ( !m_bUpdate )
		{
			return;
		}
		UISprite sp = GetComponent<UISprite>();
		if ( sp == null )
		{
			return;
		}
		SpriteState data = m_Sprites[(int)m_CurrentState];
		// Cleared here so the resize and shift below run once per state change rather than every
		// frame.
		m_bUpdate = false;
		if ( m_Mode == eMode.Sprite )
		{
			if (KeepSize == false)
				sp.MakePixelPerfect();
		}
		else
		{
			// MakePixelPerfect first resets the scale to the sprite's pixel size, so the factor
			// does not stack. Example: a 64-pixel sprite pressed at 1.3 becomes 83.2.
			sp.MakePixelPerfect();
			sp.cachedTransform.transform.localScale = new Vector3( sp.cachedTransform.transform.localScale.x * data.Scale,
			                                                      sp.cachedTransform.transform.localScale.y * data.Scale, 1.0f );
		}

		if ( m_CurrentState == State.NORMAL )
		{
			if( MoveObj != null )
			{
				MoveObj.transform.localPosition = new Vector3( MoveObj.transform.localPosition.x, m_MoveObjPosY, MoveObj.transform.localPosition.z );
			}
		}
		else
		{
			if( MoveObj != null )
			{
				// Example: resting y 10, ShiftYRate 0.2 and button y scale 50 give a pressed y of
				// 10 - 0.2*50 = 0.
				MoveObj.transform.localPosition = 
					new Vector3( MoveObj.transform.localPosition.x, 
					             (m_MoveObjPosY-ShiftYRate*this.gameObject.transform.localScale.y), 
					             MoveObj.transform.localPosition.z );
			}
		}
	}
	/// <summary>
	/// NGUI sends this on touch down and touch up; the click sound plays on release.
	/// </summary>
	public void OnPress(bool isDown)
	{
		if ( isDown )
		{
			SetCurrentState( State.PRESS );
		}
		else
		{
			SetCurrentState( State.NORMAL );
			if ( NoClickSound == false )
			{
				CGameApp.App.PlaySound(ClickSound);
			}
		}
	}

	Color color
	{
		get 
		{
			UISprite sp = GetComponent<UISprite>();
			return sp.color;
		}
		set 
		{
			UISprite sp = GetComponent<UISprite>();
			sp.color = value;
		}
	}
}
