/*
 * Animates a picked-up item. OnTriggerEnter starts a 100-unit rise and a fade from alpha 1 to 0
 * over m_Duration, Update advances both tweens, and once m_Duration counts below zero the object
 * destroys itself.
 */
using UnityEngine;

public class ItemComponent : MonoBehaviour {
	CTweenTranslateY m_TweenTranslateY;
	CTweenAlpha< TweenColorTarget_tk2dSprite > m_TweenAlpha;
	public float m_Duration = 0.6f;
	bool m_isGet = false;
	// Use this for initialization
	void Start () 
	{
		// The tweens are only built here, so a trigger before Start sets m_isGet without
		// animating.
		if ( m_TweenTranslateY == null )
		{
			m_TweenTranslateY = new CTweenTranslateY( this.transform );
		}
		if ( m_TweenAlpha == null )
		{
			m_TweenAlpha = new CTweenAlpha<TweenColorTarget_tk2dSprite>( new TweenColorTarget_tk2dSprite( this.GetComponent<tk2dAnimatedSprite>() ) );
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_TweenTranslateY != null )
		{
			m_TweenTranslateY.Update( );
		}
		if ( m_TweenAlpha != null )
		{
			m_TweenAlpha.Update( );
		}
		if(m_isGet)	{
			// m_Duration is itself the countdown, so after pickup it no longer holds the original
			// length.
			this.m_Duration -= Time.deltaTime;
			if( m_Duration < 0f )
			{
				m_isGet = false;
				Destroy();
			}
		}
	}
	
	public void OnTriggerEnter()
	{
		if ( m_TweenTranslateY != null && m_TweenAlpha != null && this != null )
		{
			m_TweenTranslateY.Init(transform.position.y, transform.position.y + 100, m_Duration);
			m_TweenAlpha.Init ( 1.0f, 0.0f, m_Duration, 1 );
		}
		this.m_isGet = true;
	}
	
	/// <summary>
	/// The private Destroy hides the inherited one for this class; the call inside goes to
	/// Object.Destroy with a GameObject argument.
	/// </summary>
	private void Destroy()
	{
		Destroy( gameObject );
	}
}
