/*
 * Title menu stage that wires the menu buttons to handlers on the HUD and picks a new-game or
 * continue layout from saved progress. It shows the weapon picker only when more than one weapon
 * is owned and prints build information. It also resets the world scene and announces a diamond
 * reward once. The back key quits the application.
 */
using UnityEngine;

public class CUIStageStart : CUIStage
{
	StartComponent m_Comp;
	
	protected override string _GetPrefabName()
	{
		return "UIStart";
	}
	
	protected override void _OnEnter()
	{	
	}
	
	protected override void _OnCreate(GameObject hud,CUIArgument argu)
	{
		m_Comp = hud.GetComponent<StartComponent>();
		if (m_Comp == null)
		{
			return;
		}
		
		// A continue level above 1 means saved progress. In that case the second start button and
		// the continue button are used, and the first start button, its text and the Word object
		// are hidden.
		if ( CGameApp.App.gameinfo.ContinueLevel > 1 )
		{
			SetButtonMessage( m_Comp.StartBt2 , hud , "OnStoryBt" );
			SetButtonMessage( m_Comp.ContinueBt , hud , "OnContinueBt" );
			
			m_Comp.StartBt1.gameObject.SetActive(false);
			m_Comp.StartBtText1.gameObject.SetActive(false);
			m_Comp.Word.gameObject.SetActive(false);
		}
		else
		{
			SetButtonMessage( m_Comp.StartBt1 , hud , "OnStoryBt" );
			
			m_Comp.StartBt2.gameObject.SetActive(false);
			m_Comp.StartBtText2.gameObject.SetActive(false);
			m_Comp.ContinueBt.gameObject.SetActive(false);
			m_Comp.ContinueBtText.gameObject.SetActive(false);
		}
		
		SetButtonMessage( m_Comp.OptionBt , hud , "OnOptionBt" );
		SetButtonMessage( m_Comp.InfoBt , hud , "OnInfoBt" );
		
		SetButtonMessage( m_Comp.ChangeWeaponBt , hud , "OnChangeWeaponBt" );
		SetButtonMessage( m_Comp.LeftSheepBt , hud , "OnLeftSheepBt" );
		SetButtonMessage( m_Comp.MeatBt , hud , "OnMeatBt" );
		SetButtonMessage( m_Comp.BuildNo.gameObject.GetComponent<UIButtonMessage>() , hud , "OnBuildNoBt" );
		
		SetButtonMessage( m_Comp.IAPBt , hud , "OnIAPBt" );
		// With only one weapon there is nothing to choose, so the picker is hidden.
		if ( CGameApp.App.gameinfo.Weapons.Count > 1 )
		{
			m_Comp.ShowWeaponSelect(true);
			m_Comp.SetWeapon( CGameApp.App.gameinfo.DefaultWeapon );
		}
		else
		{
			m_Comp.ShowWeaponSelect(false);
		}
		
		CGameInfo gameinfo = CGameApp.App.gameinfo;
		// The first line shows the bundle data and major.build.sub, and the second line shows the
		// build date.
		m_Comp.BuildNo.text =
string.Format("{0} {1}.{2}.{3}\n{4}",
			 CGlobal.BuildBundleData,
			 gameinfo.BuildNo.MajorBuildNo,
			 gameinfo.BuildNo.BuildNo,
			 gameinfo.BuildNo.SubBuildNo,
			 CGlobal.BuildDate);
		
		//Clean scene.
		CUniverse.Inst.InitScene("99" , "99" , string.Empty );

		// The flag is cleared after the dialog opens, so the message appears only once.
		if ( CGameApp.App.RemoveWeapon3AndGiveRewardDone )
		{
			CDialogSet ds = new CDialogSet( CDialogSet.eType.OK );
			ds.Text = CGlobal.GetStringValue("give10diamonds");
			CGameApp.App.OpenDialog( ds );
			CGameApp.App.RemoveWeapon3AndGiveRewardDone = false;
		}
		
	}
	
	protected override void _OnLeave()
	{
	}
	
	
	protected override void _Update()
	{
	}
	
	public override void RestoreStatus()
	{
		CGameApp.App.ShowAD( true , 1 );
	}
	
	void _OnExit( CDialogHandler handler )
	{
		Application.Quit();
	}

	
	protected override void _OnEscape()
	{
		Application.Quit();
	}
}
