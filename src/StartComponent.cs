/*
 * Each start-menu button hands off to CGameApp: the story and continue buttons both enter the
 * fight stage and differ only in the gameinfo.Continue flag they set first, options opens the
 * option stage, and the build label only raises a flag on the app. The weapon selector shows the
 * default weapon's sprite, looked up in CGlobal.WeaponTable, and changing the weapon saves
 * gameinfo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start menu (UIStart): its buttons, the weapon selector and the build label.
/// </summary>
public class StartComponent : MonoBehaviour
{
	public UIButtonMessage StartBt1;
	public UIButtonMessage StartBt2;
	public UIButtonMessage ContinueBt;
	public UIButtonMessage OptionBt;
	public UIButtonMessage InfoBt;
	public UIButtonMessage ChangeWeaponBt;
	public UIButtonMessage LeftSheepBt;
	public UIButtonMessage MeatBt;
	public UIButtonMessage IAPBt;

	public UILabel StartBtText1;
	public UILabel StartBtText2;
	public UILabel ContinueBtText;
	public UISprite Word;
	public UILabel BuildNo;

	public GameObject m_WeaponSelect;
	public UISprite m_Weapon;

	public void ShowWeaponSelect(bool bShow)
	{
		m_WeaponSelect.SetActive(bShow);
	}

	public void SetWeapon(int weaponId)
	{
		WeaponInfo info;
		// A weapon id that is not in the table leaves the current sprite as it was.
		if (CGlobal.WeaponTable.TryGetValue(weaponId, out info))
		{
			m_Weapon.spriteName = info.m_UIName;
			m_Weapon.MakePixelPerfect();
		}
	}

	void OnStoryBt()
	{
		CGameApp.App.gameinfo.Continue = false;
		CGameApp.App.SetStage(CGameApp.Stage.FIGHT);
	}

	void OnContinueBt()
	{
		CGameApp.App.gameinfo.Continue = true;
		CGameApp.App.SetStage(CGameApp.Stage.FIGHT);
	}

	void OnOptionBt()
	{
		CGameApp.App.SetStage(CGameApp.Stage.OPTION);
	}

	void OnIAPBt()
	{
		CGameUI.TryOpenIAP(CGameUI.eIAPFromUI.Start, false);
	}

	void OnBuildNoBt()
	{
		CGameApp.App.BuildNoClicked = true;
	}

	// The default weapon moves to the next owned one, in id order, and wraps.
	void OnChangeWeaponBt()
	{
		CGameInfo gameinfo = CGameApp.App.gameinfo;
		List<int> weapons = new List<int>(gameinfo.Weapons);
		weapons.Sort();
		// With owned weapons 2, 5 and 9 and a default of 5, FindIndex gives index 2, so the
		// default becomes 9. From 9 it gives -1, so index 0 wraps back to 2. An empty Weapons list
		// leaves no index 0 to read.
		int next = weapons.FindIndex(id => id > gameinfo.DefaultWeapon);
		gameinfo.DefaultWeapon = weapons[next < 0 ? 0 : next];
		SetWeapon(gameinfo.DefaultWeapon);
		gameinfo.Save();
	}
}
