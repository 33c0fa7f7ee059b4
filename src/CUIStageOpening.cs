/*
 * Opening stage that stays up for a configured time and then goes to the start stage; the back key
 * cuts the wait short.
 */
using UnityEngine;

public class CUIStageOpening : CUIStage
{
	OpeningComponent m_Comp;
	
	float m_TimeCount = 5.0f;
	
	protected override string _GetPrefabName()
	{
		return "UIOpening";
	}
	
	protected override void _OnEnter()
	{	
	}
	
	protected override void _OnCreate(GameObject hud,CUIArgument argu)
	{
		m_Comp = hud.GetComponent<OpeningComponent>();
		if (m_Comp == null)
		{
			return;
		}

		m_Comp.Stage = this;
		CUniverse.Inst.Camera.tk2dCamera.camera.backgroundColor = new Color(0,0,0,1);
		SetButtonMessage( m_Comp.m_Click, hud, "OnClick");

		// The configured opening time replaces the default of 5 seconds.
		m_TimeCount = CGlobal.GameInfoTable.m_OpeningTime;
	}
	
	
	protected override void _OnLeave()
	{
	}

	
	protected override void _Update()
	{
		if ( m_TimeCount >= 0.0f )
		{
			m_TimeCount -= Time.deltaTime;
			
			if ( m_TimeCount <= 0.0f )
			{
				CGameApp.App.SetStage( CGameApp.Stage.START , null );
			}
		}
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( false , 0 );
	}
	
	/// <summary>
	/// Setting the count to zero makes the next _Update subtract the frame time, cross zero and
	/// switch to START.
	/// </summary>
	public void ForceChangeStage()
	{
		m_TimeCount = 0.0f;
	}

	protected override void _OnEscape()
	{
		ForceChangeStage();
	}
}
