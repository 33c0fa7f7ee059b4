/*
 * Announces a newly obtained weapon. The argument carries the weapon ID, the message and an OK
 * callback, and _OnCreate shows the message and the weapon's sprite. OK or the back key runs the
 * callback and returns to the previous stage.
 */
using UnityEngine;

public class CUIStageNewWeaponArgu : CUIArgument
{
	public int m_WeaponID;
	public string m_MainText;
	public System.Action m_OnOK;
	
	public CUIStageNewWeaponArgu( int weaponID , string MainText, System.Action onOK )
	{
		m_WeaponID = weaponID;
		m_MainText = MainText;
		m_OnOK = onOK;
	}
}

public class CUIStageNewWeapon : CUIStage
{
	NewWeaponComponent m_Comp;
	CUIStageNewWeaponArgu m_Argu;
	
	
	protected override string _GetPrefabName()
	{
		return "UINewWeapon";
	}
	
	protected override void _OnEnter()
	{	
	}
	
	protected override void _OnCreate(GameObject hud,CUIArgument argu)
	{
		m_Comp = hud.GetComponent<NewWeaponComponent>();
		if (m_Comp == null)
		{
			return;
		}
		
		m_Comp.stage = this;
		
		m_Argu = argu as CUIStageNewWeaponArgu;
		
		SetButtonMessage(m_Comp.m_OK , hud , "OnOK");
		
		m_Comp.m_MainText.text = m_Argu.m_MainText;
		m_Comp.m_OKText.text = CGlobal.GetStringValue("okbt");
		
		WeaponInfo info;
		if ( CGlobal.WeaponTable.TryGetValue( m_Argu.m_WeaponID , out info ) )
		{
			m_Comp.m_NewWeapon.spriteName = info.m_UIName;
			m_Comp.m_NewWeapon.MakePixelPerfect();
		}
		else
		{
			// A weapon ID missing from the table leaves the image without a sprite.
			m_Comp.m_NewWeapon.spriteName = string.Empty;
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
		CGameApp.App.ShowAD( true , 1);
	}
	
	public void OnOK()
	{
		// The callback is optional and runs before the stage switch.
		if ( m_Argu.m_OnOK != null )
		{
			m_Argu.m_OnOK();
		}
		
		CGameApp.App.SetStage(CGameApp.Stage.PREVIOUS, null);
	}

	protected override void _OnEscape()
	{
		OnOK();
	}
}
