using UnityEngine;

/// <summary>
/// The opening (UIOpening); a click anywhere skips it.
/// </summary>
public class OpeningComponent : MonoBehaviour
{
	public UIButtonMessage m_Click;

	public CUIStageOpening Stage { get; set; }

	void OnClick()
	{
		Stage.ForceChangeStage();
	}
}
