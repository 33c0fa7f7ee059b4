using UnityEngine;

/// <summary>
/// The message box (UIDialog). A button runs its callback of the dialog set, then the dialog
/// closes on the next frame, so the callback may open the next dialog.
/// </summary>
public class DialogComponent : MonoBehaviour
{
	public UIButtonMessage m_OK;
	public UIButtonMessage m_Cancel1;
	public UIButtonMessage m_Cancel2;
	public UIButtonMessage m_CheckBox;
	public UILabel m_OKText;
	public UILabel m_CancelText;
	public UILabel m_CheckText;
	public UISprite m_CheckBoxSprite;
	public UILabel MainText;

	public CDialogSet DialogSet { get; set; }
	public bool FromStart { get; set; }

	public void SetText(string text)
	{
		MainText.text = text;
	}

	public void OnOK()
	{
		if (DialogSet.OnOK != null)
			DialogSet.OnOK(new CDialogHandler());
		CGameApp.App.CloseDialog();
	}

	public void OnCancel()
	{
		if (DialogSet.OnCancel != null)
			DialogSet.OnCancel(new CDialogHandler());
		CGameApp.App.CloseDialog();
	}

	void OnCheckBox()
	{
		DialogSet.CheckInfo.Check = !DialogSet.CheckInfo.Check;
		CGameButton button = m_CheckBoxSprite.GetComponent<CGameButton>();
		m_CheckBoxSprite.spriteName = DialogSet.CheckInfo.Check ? button.PressSprite : button.NormalSprite;
	}
}
