/*
 * Runs the ufo sprite. Init creates its GameObject, loads the animation, plays the wait clip and
 * moves the object to the configured UFO position. Eat starts the eat clip unless one is already
 * playing, and the completion callback returns the sprite to wait. Restart clears the eating
 * state, and Destory removes the GameObject, after which transform returns null.
 */
using UnityEngine;


public class CUFOSystem
{
	private		tk2dAnimatedSprite		m_Sprite;
	private		GameObject				m_GameObject;


	private		bool					m_bEating				= false;
	private		int						m_EatCount				= 0;


	/// <summary>
	/// Returns null before Init and after Destory.
	/// </summary>
	public		Transform				transform
	{
		get
		{
			if(null != m_GameObject)
			{
				return m_GameObject.transform;
			}
			
			return null;
		}
	}


	public		void					Init()
	{
		m_GameObject				= new GameObject("ufo");
		
		m_Sprite					= m_GameObject.AddComponent<tk2dAnimatedSprite>();
		m_Sprite.anim				= Resources.Load("Char/SA_ufo", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;

		// The sprite collection comes from the first frame of the first clip, so the animation
		// asset needs at least one clip with a frame.
		if(null != m_Sprite.anim)
		{
			m_Sprite.Collection		= m_Sprite.anim.clips[0].frames[0].spriteCollection;
			m_Sprite.Build();
		}

		m_Sprite.Play("wait", 0.0f);
		m_Sprite.animationCompleteDelegate	= OnAnimationComplete;
		
		// Translating by the difference from the current position places the object at the
		// absolute target; z comes from CGlobal rather than from the info table.
		transform.Translate(CGlobal.GameInfoTable.m_UFOX - transform.position.x, CGlobal.GameInfoTable.m_UFOY - transform.position.y, CGlobal.m_UFOZ - transform.position.z);
	}


	/// <summary>
	/// Calls made while eating only raise m_EatCount and do not restart the clip.
	/// </summary>
	public		void					Eat()
	{
		++m_EatCount;


		if(false == m_bEating)
		{
			m_bEating				= true;
			m_Sprite.Play("eat");
		}
	}


	/// <summary>
	/// Fires for any clip that finishes; only an eat in progress lowers the count and switches back
	/// to wait.
	/// </summary>
	protected	virtual void			OnAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
	{
		if(m_bEating)
		{
			--m_EatCount;


			m_Sprite.Play("wait", 0.0f);
			m_bEating				= false;
		}
	}


	public		void					Destory()
	{
		Object.Destroy(m_GameObject);
		m_GameObject				= null;
	}

	public		void					Restart()
	{
		m_bEating					= false;
		m_EatCount					= 0;

		m_Sprite.Play("wait", 0.0f);
	}
}
