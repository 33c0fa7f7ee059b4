/*
 * Logo splash stage that paints the NGUI and tk2d camera backgrounds the same colour, then moves
 * to the opening stage after three seconds.
 */
using UnityEngine;

public class CUIStageLogo : CUIStage
{
	float m_TimeCount = 3.0f;
	
	protected override string _GetPrefabName()
	{
		return "UILogo";
	}
	
	protected override void _OnEnter()
	{
	}
	
	protected override void _OnCreate(GameObject hud,CUIArgument argu)
	{
		CGameApp.App.nguicamera.backgroundColor = new Color(255.0f/255.0f , 153.0f/255.0f , 52.0f/255.0f,1 );
		CUniverse.Inst.Camera.tk2dCamera.camera.backgroundColor = new Color(255.0f/255.0f , 153.0f/255.0f , 52.0f/255.0f,1 );
	}
	
	
	protected override void _OnLeave()
	{
	}
	
	protected override void _Update()
	{
		// Once the count goes negative, the countdown stops ticking.
		if ( m_TimeCount >= 0.0f )
		{
			m_TimeCount -= Time.deltaTime;
			
			if ( m_TimeCount <= 0.0f )
			{
				CGameApp.App.SetStage( CGameApp.Stage.OPENING , null );
			}
		}
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( false , 0 );
	}
}
