using UnityEngine;

/// <summary>
/// The fight's HUD (UIFight). The background takes the presses and releases that let the play
/// control read touches; the counters pop by a scale tween that calls back to reset their size.
/// </summary>
public class FightComponent : MonoBehaviour
{
	public UILabel m_ComboNum;
	public UILabel m_HP;
	public UILabel m_Diamond;
	public UILabel m_Score;
	public UILabel m_Stage;
	public UISprite m_Background;
	public UIButtonMessage m_PauseBt;
	public GameObject m_FollowBoardRoot;
	public GameObject m_BottomRightPanel;
	public GameObject m_CenterPanel;

	public GameObject m_Combo;
	public UISprite m_Words;
	public UIFilledSprite m_WeaponTimeBar;
	public CArrangement m_Arrangement;

	bool m_bArrangementDirty = false;

	public float WeaponTimeBarRate
	{
		set { m_WeaponTimeBar.fillAmount = value; }
	}

	public bool ArrangementDirty
	{
		set { m_bArrangementDirty = value; }
	}

	void Update()
	{
		if (m_bArrangementDirty)
		{
			m_Arrangement.SyncPos();
			m_bArrangementDirty = false;
		}
	}

	public void TweenShowCombo(bool bShow)
	{
		NGUITools.SetActive(m_Combo, bShow);
	}

	public void ShowWords(bool bShow, string spriteName)
	{
		m_Words.spriteName = spriteName;
		NGUITools.SetActive(m_Words.gameObject, bShow);
	}

	void OnPressScene()
	{
		CGameStage.Inst.Control.OnPress();
	}

	void OnReleaseScene()
	{
		CGameStage.Inst.Control.OnRelease();
	}

	public void OnOptionBt()
	{
		CGameApp.App.SetStage(CGameApp.Stage.OPTION);
	}

	void ResetHPSize()
	{
		_ResetSize(m_HP);
	}

	void ResetDiamondSize()
	{
		_ResetSize(m_Diamond);
	}

	void ResetComboSize()
	{
		_ResetSize(m_ComboNum);
	}

	// The pop tween grows the label from its size; when it ends the label gets its size back.
	void _ResetSize(UILabel label)
	{
		TweenScale tween = label.GetComponent<TweenScale>();
		label.transform.localScale = tween.from;
		tween.enabled = false;
	}
}
