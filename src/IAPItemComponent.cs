/*
 * Holds one shop tile's widgets. When its button is clicked, it passes the tile's item and the
 * tile itself to the shop stage's OnClick.
 */
using UnityEngine;

/// <summary>
/// One tile of the shop (UI/Component/IAPItemObj).
/// </summary>
public class IAPItemComponent : MonoBehaviour
{
	public UIButtonMessage m_Bt;
	public UISprite m_MainImg;
	public UISprite m_BottomImg;
	public UILabel m_CenterStr1;
	public UILabel m_CenterStr2;
	public UILabel m_BtLabel1;
	public UILabel m_BtLabel2;
	public GameObject m_UISfxRoot;

	public ShopItem info { get; set; }
	public CUIStageIAP Stage { get; set; }

	void OnClickBt()
	{
		Stage.OnClick(info, this);
	}
}
