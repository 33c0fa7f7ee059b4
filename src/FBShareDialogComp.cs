/*
 * Forwards the share dialog's OK and Cancel button messages to the stage object set in its stage
 * property.
 */
using UnityEngine;

/// <summary>
/// The share offer (UIFBShareDialog).
/// </summary>
public class FBShareDialogComp : MonoBehaviour
{
	public UIButtonMessage m_OK;
	public UIButtonMessage m_Cancel;
	public UILabel m_MainText;
	public UILabel m_OKText;
	public UILabel m_CancelText;

	public CUIStageFBShareDialog stage { get; set; }

	void OnOK()
	{
		stage.OnOK();
	}

	void OnCancel()
	{
		stage.OnCancel();
	}
}
