/*
 * Shows a unit's status: an HP bar plus boss and angry markers. Start hides all of them. Each
 * UpdateHPRate call with bShow set reveals the bar, and Update counts a timer down and hides the
 * bar again when it runs out.
 */
using UnityEngine;

public class CStatusBoard : MonoBehaviour
{
    public CProgressBar m_ProgressBar;
    public UIFilledSprite m_ChangeForeground;
    public UIFilledSprite m_Foreground;

    public GameObject m_AngrySymbol;
    public GameObject m_BossSymbol;

    bool m_bAngry = false;

    float m_HPBarDisplayCount = 0;
    /// <summary>
    /// The number of seconds the HP bar stays visible after a shown update.
    /// </summary>
    readonly float m_HPBarDisplayPeriod = 1;
    bool m_hpNormalType = true;
    
    public bool boss
    {
        get { return m_BossSymbol.activeSelf; }
        set { m_BossSymbol.SetActive(value); }
    }

    public bool angry
    {
        get { return m_bAngry; }
        set
        {
            m_bAngry = value;
            if (m_bAngry)
            {
                // The boss marker takes priority. While boss is set, the angry symbol stays
                // hidden, but the angry flag is still stored.
                if (!boss)
                {
                    m_AngrySymbol.SetActive(true);
                }
            }
            else
            {
                m_AngrySymbol.SetActive(false);
            }
        }
    }

    public bool hpNormalType
    {
        get { return m_hpNormalType; }
        set
        {            
            m_hpNormalType = value;
            if(m_hpNormalType)
            {
                m_ProgressBar.Target.spriteName = "ui_p091";
            }
            else
            {
                m_ProgressBar.Target.spriteName = "ui_p092";
            }
        }
    }

    // 更新血量，總血量數值範圍從 0 ~ 1 (0% ~ 100%)
	public void UpdateHPRate(float value, bool bShow = true)
	{
        if (bShow)
        {
            // Each shown update restarts the full period rather than adding to the time that is
            // left.
            m_HPBarDisplayCount = m_HPBarDisplayPeriod;
            m_ProgressBar.gameObject.SetActive(true);
        }

        // The slider is written even when bShow is false, so a hidden bar already holds the latest
        // rate when it next appears.
        UISlider uiSlider = m_ProgressBar.GetComponent<UISlider>();
        uiSlider.sliderValue = value;
	}

    void Start()
    {
        m_BossSymbol.SetActive(false);
        m_AngrySymbol.SetActive(false);
        m_ProgressBar.Source.spriteName = string.Empty;
        m_ProgressBar.Source.gameObject.SetActive(false);
		m_ProgressBar.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_HPBarDisplayCount > 0)
        {
            m_HPBarDisplayCount -= Time.deltaTime;
            if (m_HPBarDisplayCount <= 0)
            {
				m_ProgressBar.gameObject.SetActive(false);
            }
        }
    }

    public void Reset()
    {
        // Setting the counter to zero stops Update from counting down, so it cannot hide the bar
        // again later.
        m_HPBarDisplayCount = 0;
        m_ProgressBar.gameObject.SetActive(false);
    }
}
