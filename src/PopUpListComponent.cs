using UnityEngine;

/// <summary>
/// The pop-up list (UIPopUpList). Item i sends "OnClick" + i.
/// </summary>
public class PopUpListComponent : MonoBehaviour
{
	public UIButtonMessage Background;
	public UIGrid m_Grid;

	public CUIStagePopUpList Stage { get; set; }

	public void ClickBackground()
	{
		Stage.OnClickBackground();
	}

	void OnClick0() { Stage.OnClickItem(0); }
	void OnClick1() { Stage.OnClickItem(1); }
	void OnClick2() { Stage.OnClickItem(2); }
	void OnClick3() { Stage.OnClickItem(3); }
	void OnClick4() { Stage.OnClickItem(4); }
}
