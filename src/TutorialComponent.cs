/*
 * Passes the tutorial's skip, left and right button messages to the CUIStageTutorial held in
 * Stage, which must be set before any button is pressed.
 */
using UnityEngine;

/// <summary>
/// The tutorial pages (UITutorial).
/// </summary>
public class TutorialComponent : MonoBehaviour
{
	public UIButtonMessage m_SkipBt;
	public UIButtonMessage m_RightBt;
	public UIButtonMessage m_LeftBt;
	public UISprite m_Black;
	public UISprite m_MainImage;

	public CUIStageTutorial Stage { get; set; }

	public void OnSkipBt()
	{
		Stage.OnSkipBt();
	}

	void OnRightBt()
	{
		Stage.OnRightBt();
	}

	void OnLeftBt()
	{
		Stage.OnLeftBt();
	}
}
