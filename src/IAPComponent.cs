using UnityEngine;

/// <summary>
/// The shop (UIIAP): the diamond and weapon tabs, the item grid and the spinner shown while
/// billing starts.
/// </summary>
public class IAPComponent : MonoBehaviour
{
	public UISprite m_Black;
	public UIButtonMessage m_CloseBt;
	public UIButtonMessage m_WeaponBt;
	public UIButtonMessage m_DiamondBt;
	public UIButtonMessage m_RestoreBt;
	public UILabel m_DiamondNum;
	public UIGrid m_Grid;
	public UIPanel m_IAPItemPanel;
	public GameObject Loading;

	public CUIStageIAP Stage { get; set; }

	public void OnCloseBt()
	{
		CGameApp.App.SetStage(CGameApp.Stage.PREVIOUS);
	}

	void OnWeaponBt()
	{
		Stage.OnWeaponBt();
	}

	void OnDiamondBt()
	{
		Stage.OnDiamondBt();
	}
}
