using UnityEngine;

/// <summary>
/// The new weapon dialog (UINewWeapon).
/// </summary>
public class NewWeaponComponent : MonoBehaviour
{
	public UIButtonMessage m_OK;
	public UILabel m_MainText;
	public UILabel m_OKText;
	public UISprite m_NewWeapon;

	public CUIStageNewWeapon stage { get; set; }

	void OnOK()
	{
		stage.OnOK();
	}
}
