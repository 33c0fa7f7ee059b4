/*
 * Tutorial UI stage. Entering pauses the game under the TUTORIAL_UI pause type and leaving lifts
 * that pause; the left and right buttons page the main image through MAX_IMAGE_ID pictures.
 * _OnCreate binds the skip, left and right buttons by method name and stretches the black backdrop
 * to full screen.
 */
using UnityEngine;

public class CUIStageTutorial : CUIStage 
{
	const int MAX_IMAGE_ID = 4;
	TutorialComponent m_Comp;
	int m_MainImageID = 1;
	protected override string _GetPrefabName()
	{
		return "UITutorial";
	}
	protected override void _OnEnter ()
	{
		CGameStage.Inst.Pause( (int)CGameStage.ePauseType.TUTORIAL_UI, true );
	}
	protected override void _OnCreate(GameObject hud, CUIArgument argu)
	{
		m_Comp = hud.GetComponent< TutorialComponent >();
		if ( m_Comp == null )
		{
			return;
		}

		m_Comp.Stage = this;
		// The handlers are found by name, so OnSkipBt, OnRightBt and OnLeftBt must keep these
		// names.
		SetButtonMessage( m_Comp.m_SkipBt, hud, "OnSkipBt" );
		SetButtonMessage( m_Comp.m_RightBt, hud, "OnRightBt" );
		SetButtonMessage( m_Comp.m_LeftBt, hud, "OnLeftBt" );

		CGameUIBase.SetFullScreenSize( m_Comp.m_Black.gameObject );
	}

	protected override void _OnLeave ()
	{
		CGameStage.Inst.Pause( (int)CGameStage.ePauseType.TUTORIAL_UI, false );
	}

	protected override void _Update ()
	{

	}

	public override void RestoreStatus ()
	{
		CGameApp.App.ShowAD( true, 1 );
	}

	public void OnSkipBt( )
	{
		CGameApp.App.SetStage( CGameApp.Stage.PREVIOUS, null );
	}

	public void OnRightBt( )
	{
		// Wraps around: right from 4 goes to 1, and left from 1 goes to 4; the sprite name is
		// ui_teaching_0 followed by the id.
		m_MainImageID++;
		if ( m_MainImageID > MAX_IMAGE_ID )
		{
			m_MainImageID = 1;
		}
		m_Comp.m_MainImage.spriteName = string.Format( "ui_teaching_0{0}", m_MainImageID );
	}
	public void OnLeftBt( )
	{
		m_MainImageID--;
		if ( m_MainImageID < 1 )
		{
			m_MainImageID = MAX_IMAGE_ID;
		}
		m_Comp.m_MainImage.spriteName = string.Format( "ui_teaching_0{0}", m_MainImageID );
	}
	protected override void _OnEscape()
	{
		// Escape goes through the component's own skip handler rather than this stage's OnSkipBt.
		m_Comp.OnSkipBt();
	}
}
