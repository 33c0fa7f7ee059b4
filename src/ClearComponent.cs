using UnityEngine;

/// <summary>
/// The clear screen (UIClear) that counts up the run and offers restart, save, shop and share.
/// </summary>
public class ClearComponent : MonoBehaviour
{
	public GameObject m_Black;
	public UIButtonMessage m_MainMenu;
	public UIButtonMessage m_Share;
	public UIButtonMessage m_Restart;
	public UIButtonMessage m_Save;
	public UIButtonMessage m_IAP;
	public UILabel m_Score;
	public UILabel m_ScoreNum;
	public UILabel m_HisotryScoreNum;
	public UILabel m_LevelNum;
	public UILabel m_ComboNum;
	public UILabel m_NextRewardText;
	public UISprite m_NextRewadrWeapon;
	public GameObject m_NextRewardPanel;
	public GameObject m_BestScore;
	public GameObject m_BestScoreSFX;

	public CUIStageClear Stage { get; set; }

	public void ShowNextReward(bool bShow)
	{
		m_NextRewardPanel.SetActive(bShow);
	}

	public void ShowBestScore(bool bShow)
	{
		m_BestScore.SetActive(bShow);
	}

	public void OnMainMenu()
	{
		CGameApp.App.SetStage(CGameApp.Stage.START);
	}

	// A new run starts under the clear screen, which then closes.
	void OnRestartGame()
	{
		CGameStage.Inst.Restart();
		CGameApp.App.SetStage(CGameApp.Stage.PREVIOUS);
	}

	void OnFacebookShare()
	{
		Stage.OnFacebookShare();
	}

	void OnSave()
	{
		Stage.ShowSaveDialog();
	}

	void OnIAP()
	{
		Stage.OnIAP();
	}
}
