/*
 * Keeps one global instance that owns the level camera and an optional scene. Init builds it once,
 * and the constructor registers itself and sets up the camera. InitScene creates the scene on
 * first use and loads sky, ground and effect ids; DestroyScene releases it.
 */
using UnityEngine;

public class CUniverse
{
	private static CUniverse m_Inst;

	private CGameLevelCamera m_Camera;
	private CSimpleScene m_Scene;

	private CUniverse()
	{
		if( m_Inst != null )
			Debug.LogError("CUniverse::m_Inst is not null");
		// Registers itself even after logging the error, so a second construction replaces the
		// first instance.
		m_Inst = this;

		m_Camera = new CGameLevelCamera();
		m_Camera.Init();
	}

	public static void Init()
	{
		if( m_Inst == null )
			new CUniverse();
	}

	public static void DeInit()
	{
		// Only drops the reference without calling DestroyScene, so a loaded scene has to be
		// destroyed first.
		m_Inst = null;
	}
	
	public static CUniverse Inst
	{
		get { return m_Inst; }
	}

	public CGameLevelCamera Camera
	{
		get { return m_Camera; }
	}

	public CSimpleScene Scene
	{
		get { return m_Scene; }
	}

	public int InitScene( string skyid, string groundid, string sceneeffect="" )
	{
		if( m_Scene == null )
		{
			m_Scene = new  CSimpleScene();
		}
		int hd = m_Scene.Load( skyid, groundid, sceneeffect );
		return hd;
	}

	public void DestroyScene()
	{
		if( m_Scene != null )
		{
			m_Scene.Destroy();
			m_Scene = null;
		}
	}
};
