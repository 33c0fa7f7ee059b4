/*
 * Options screen that pauses the running game stage while shown and lifts that pause on leave,
 * routes its sound, music, back-to-menu and close buttons to handlers on the hud, and shows the
 * saved sound and music settings on those buttons.
 */
using UnityEngine;

public class CUIStageOption : CUIStage
{
	OptionComponent m_Comp;
	
	protected override string _GetPrefabName()
	{
		return "UIOption";
	}
	
	protected override void _OnEnter()
	{
		//Stop
		if ( CGameStage.Inst != null)
			CGameStage.Inst.Pause( (int)CGameStage.ePauseType.OPTION_UI , true );
	}
	
	protected override void _OnCreate(GameObject hud,CUIArgument argu)
	{
		if ( hud == null )
		{
			return;
		}
		
		m_Comp = hud.GetComponent<OptionComponent>();
		
		SetButtonMessage(m_Comp.m_SoundBt, hud, "OnSoundBt");
		SetButtonMessage(m_Comp.m_MusicBt, hud, "OnMusicBt");
		SetButtonMessage(m_Comp.m_BackMainMenuBt, hud, "OnBackMainMenuBt");
		SetButtonMessage(m_Comp.m_CloseBt, hud, "OnCloseBt");
		
		//fix fullscreen
		if ( CGameApp.App.gameui.basestage.Name == "UIFight" )
		{
			CGameUIBase.SetFullScreenSize( m_Comp.m_Black.gameObject );
		}
		else
		{
			// Only the fight screen shows the full-screen backdrop and the back-to-main-menu
			// button and label; on any other screen all three are hidden.
			m_Comp.m_Black.gameObject.SetActive( false );
			m_Comp.m_BackMainMenuBt.gameObject.SetActive( false );
			m_Comp.m_BackMainMenuLabel.gameObject.SetActive( false );
		}
		
		m_Comp.SyncSoundBtImage( CGameApp.App.gameinfo.SoundOn );
		m_Comp.SyncMusicBtImage( CGameApp.App.gameinfo.MusicOn );
	}
	
	protected override void _OnLeave()
	{
		// Passes the same OPTION_UI pause type as _OnEnter, so this releases that pause.
		if ( CGameStage.Inst != null)
			CGameStage.Inst.Pause( (int)CGameStage.ePauseType.OPTION_UI , false );
	}
	
	protected override void _Update()
	{
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( true , 1 );
	}
	
	protected override void _OnEscape()
	{
		m_Comp.OnCloseBt();
	}
}
