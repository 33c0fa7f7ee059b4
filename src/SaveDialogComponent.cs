using UnityEngine;

/// <summary>
/// The save dialog (UISaveDialog): a continue point for diamonds.
/// </summary>
public class SaveDialogComponent : MonoBehaviour
{
	public UIButtonMessage m_OK;
	public UIButtonMessage m_Cancel1;
	public UIButtonMessage m_Cancel2;
	public UILabel m_MainText;
	public UILabel m_OKText;
	public UILabel m_CancelText1;
	public UILabel m_DiamondNum;

	public CUIStageSaveDialog stage { get; set; }

	void OnOK()
	{
		stage.OnOK();
	}

	void OnCancel()
	{
		stage.OnCancel();
	}
}
