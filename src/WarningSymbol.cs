/*
 * CWarningSymbolList spawns warning sprites from the UI/Component/WarningSymbol resource under a
 * root and updates them every frame. Each CWarningSymbol runs a CAlphaBlink with a 1.0 duration,
 * and once Playing turns false the list destroys the sprite and removes its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CWarningSymbol
{
	UISprite m_Data;
	CAlphaBlink m_WarningBlink;
	public CWarningSymbol( UISprite obj,float y )
	{
		m_Data = obj;
		Play();
		// The x position is fixed at -30; only y comes from the caller.
		m_Data.transform.localPosition = new Vector3( -30.0f, y, m_Data.transform.localPosition.z );
	}
	void Play()
	{
		if ( m_WarningBlink == null )
		{	
			const float Period = 0.165f;
			m_WarningBlink = new CAlphaBlink( m_Data, 1.0f, 0.1f, Period );
			// When the blink ends, alpha is set to zero so the sprite stays hidden until the list
			// destroys it.
			m_WarningBlink.m_Finish += OnWarningFinish;
		}
		m_WarningBlink.Duration = 1.0f;
		
	}
	public void Update()
	{
		m_WarningBlink.Update();
	}
	public bool Playing
	{
		get 
		{
			return m_WarningBlink.Playing;
		}
	}
	public void Destroy()
	{
		GameObject.Destroy( m_Data.gameObject );
	}
	void OnWarningFinish( UISprite obj )
	{
		obj.color = new Color( obj.color.r, obj.color.g, obj.color.b, 0.0f );
	}
}
public class CWarningSymbolList
{
	List<CWarningSymbol> m_Data = new List< CWarningSymbol >();
	
	public CWarningSymbolList()
	{
		
	}
	public void Create( GameObject root, float y )
	{
		const string PATH = "UI/Component/WarningSymbol";
		GameObject applevel_warning = Resources.Load( PATH ) as GameObject;
		if ( applevel_warning == null )
		{
			Debug.LogError( string.Format( "CWarningSymbolList::Create create {0} fail", PATH ) );
			return;
		}
		GameObject p = NGUITools.AddChild(root, applevel_warning );
		UISprite sp = p.GetComponent<UISprite>();
		sp.MakePixelPerfect();
		CWarningSymbol data = new CWarningSymbol( sp, y );
		m_Data.Add( data );
	}
	public void Update()
	{
		for ( int i = 0; i < m_Data.Count; ++i )
		{
			m_Data[i].Update();
			if ( !m_Data[i].Playing )
			{
				m_Data[i].Destroy();
				m_Data.RemoveAt( i );
				// Steps the index back after removal so the entry that moved into slot i is not
				// skipped.
				i--;
			}
		}
	}
}
