/*
 * Runs the in-game HUD, mirroring combo, HP, diamond, score, level and weapon-timer values into
 * FightComponent labels and timing their short-lived displays. Setters for combo, HP and diamonds
 * also replay a scale tween, and _OnCreate wires each tween's finish callback back to this stage.
 * Each frame, _Update counts down the combo, combo-word and weapon timers, hiding the combo and
 * word displays and draining the weapon bar as they run out. The setters go through Comp, so they
 * need _OnCreate to have found the FightComponent first.
 */
using UnityEngine;

public class CUIStageFight : CUIStage
{
    /// <summary>
    /// Seconds the combo count and any combo word stay visible after the last change.
    /// </summary>
    const float m_ComboShowPeriod = 3.0f;

    FightComponent m_Comp = null;
    int m_ComboCount = 0;
    float m_ComboShowCountDown = 0.0f;
    float m_WordsShowCountDown = 0.0f;
    CWarningSymbolList m_WarningSymbolList = new CWarningSymbolList();

    /// <summary>
    /// Weapon duration set by SetWeaponTime and the time left in it; their ratio fills the weapon
    /// bar.
    /// </summary>
    float m_WeaponTimePeriod = 0;
    float m_WeaponTimeCount = 0;

    /// <summary>
    /// While true the weapon timer stops draining; the combo and word countdowns keep running.
    /// </summary>
    bool m_GamePause = false;

    int m_Level = 1;

    int m_HP = 0;
    int m_Diamond = 0;
    int m_Score = 0;

    public FightComponent Comp
    {
        get
        {
            return m_Comp;
        }
    }

    public int ComboCount
    {
        get
        {
            return m_ComboCount;
        }
        set
        {
            // Setting the same value neither replays the tween nor refreshes the display timer or
            // the combo word.
            if (m_ComboCount == value)
                return;

            TweenScale tween = Comp.m_ComboNum.gameObject.GetComponent<TweenScale>();
            // A running tween is left alone rather than restarted, so rapid changes do not reset
            // the pop animation partway through.
            if (tween.enabled == false)
            {
                tween.Reset();
                tween.enabled = true;
            }

            m_ComboCount = value;
            Comp.m_ComboNum.text = m_ComboCount.ToString();
            // Each change restarts the visible period, so the combo hides 3 seconds after its last
            // change.
            m_ComboShowCountDown = m_ComboShowPeriod;

            m_Comp.TweenShowCombo(true);

            _OnComboNumUpdate(m_ComboCount);

            Comp.ArrangementDirty = true;
        }
    }

    public int HP
    {
        get
        {
            return m_HP;
        }
        set
        {
            // Negative values clamp to zero before the equality check, so setting -5 while HP is
            // already 0 changes nothing.
            if (value < 0)
                value = 0;

            if (m_HP == value)
                return;

            TweenScale tween = Comp.m_HP.gameObject.GetComponent<TweenScale>();
            if (tween.enabled == false)
            {
                tween.Reset();
                tween.enabled = true;
            }

            m_HP = value;
            Comp.m_HP .text = m_HP.ToString();
        }
    }

    public int Diamond
    {
        get
        {
            return m_Diamond;
        }
        set
        {
            // Clamped and compared the same way as HP.
            if (value < 0)
                value = 0;

            if (m_Diamond == value)
                return;

            TweenScale tween = Comp.m_Diamond.gameObject.GetComponent<TweenScale>();
            if (tween.enabled == false)
            {
                tween.Reset();
                tween.enabled = true;
            }

            m_Diamond = value;
            Comp.m_Diamond.text = m_Diamond.ToString();
        }
    }

    public int Score
    {
        get
        {
            return m_Score;
        }
        set
        {
            // Unlike HP and diamonds, every assignment rewrites the label and no tween plays.
            m_Score = value;
            Comp.m_Score.text = m_Score.ToString();
        }
    }

    public int Level
    {
        get
        {
            return m_Level;
        }
        set
        {
            m_Level = value;
            // Pads to three digits, so 7 shows as 007; from 1000 on the label is the fixed text
            // 999+, since that format string has no placeholder.
            if (m_Level <= 999)
                Comp.m_Stage.text = string.Format("{0:000}", m_Level);
            else
                Comp.m_Stage.text = string.Format("999+", m_Level);
        }
    }

    public void SetWeaponTime(float time)
    {
        // Any non-zero time shows a full bar and zero empties it; _Update drains only while the
        // time left is positive.
        m_WeaponTimePeriod = m_WeaponTimeCount = time;

        if (time == 0)
        {
            m_Comp.WeaponTimeBarRate = 0.0f;
        }
        else
        {
            m_Comp.WeaponTimeBarRate = 1.0f;
        }
    }

    public bool GamePause
    {
        get
        {
            return m_GamePause;
        }
        set
        {
            m_GamePause = value;
        }
    }

    protected override string _GetPrefabName()
    {
        return "UIFight";
    }

    protected override void _OnEnter()
    {
    }

    protected override void _OnLeave()
    {
    }

    protected override void _Update()
    {
        m_WarningSymbolList.Update();

        // The combo display hides once its countdown crosses zero; GamePause does not stop this
        // countdown.
        if (m_ComboShowCountDown > 0.0f)
        {
            m_ComboShowCountDown -= Time.deltaTime;
            if (m_ComboShowCountDown <= 0.0f)
            {
                m_Comp.TweenShowCombo(false);
            }
        }

        if (m_WordsShowCountDown > 0.0f)
        {
            m_WordsShowCountDown -= Time.deltaTime;
            if (m_WordsShowCountDown <= 0.0f)
            {
                m_Comp.ShowWords(false, string.Empty);
            }
        }

        // The bar shows time left over period; for example, a period of 10 after 2.5 seconds gives
        // 0.75.
        if (m_WeaponTimeCount > 0.0f && m_GamePause == false)
        {
            m_WeaponTimeCount -= Time.deltaTime;
            m_Comp.WeaponTimeBarRate = m_WeaponTimeCount / m_WeaponTimePeriod;
            // The last step can overshoot below zero, so the rate is pinned to exactly 0.
            if (m_WeaponTimeCount <= 0.0f)
            {
                m_Comp.WeaponTimeBarRate = 0.0f;
            }
        }

    }

    protected override void _OnCreate(GameObject hud, CUIArgument argu)
    {
        m_Comp = hud.GetComponent<FightComponent>();

        if (m_Comp)
        {
            // The background needs at least two UIButtonMessage components, the first for press
            // and the second for release; with fewer, the indexing throws.
            UIButtonMessage bm1 = m_Comp.m_Background.gameObject.GetComponents<UIButtonMessage>()[0];
            SetButtonMessage(bm1, hud, "OnPressScene");
            UIButtonMessage bm2 = m_Comp.m_Background.gameObject.GetComponents<UIButtonMessage>()[1];
            SetButtonMessage(bm2, hud, "OnReleaseScene");
            SetButtonMessage(m_Comp.m_PauseBt, hud, "OnOptionBt");
          
            CGameUIBase.SetFullScreenSize( m_Comp.m_Background.gameObject);

            // Each tween sends its finish message, under the given method name, to the stage's
            // gameObject.
            TweenScale tweenhp = m_Comp.m_HP.gameObject.GetComponent<TweenScale>();
            tweenhp.callWhenFinished = "ResetHPSize";
            tweenhp.eventReceiver = gameObject;

            TweenScale tweend = m_Comp.m_Diamond.gameObject.GetComponent<TweenScale>();
            tweend.callWhenFinished = "ResetDiamondSize";
            tweend.eventReceiver = gameObject;

            TweenScale tweenc = m_Comp.m_ComboNum.gameObject.GetComponent<TweenScale>();
            tweenc.callWhenFinished = "ResetComboSize";
            tweenc.eventReceiver = gameObject;
        }
    }

    public CStatusBoard CreateFollowBoard()
    {
        // Instantiates the status board prefab under the follow-board root; a z scale of 0
        // flattens it.
        GameObject board = NGUITools.AddChild(m_Comp.m_FollowBoardRoot, Resources.Load("UI/Component/StatusBoard") as GameObject);
        board.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);

        // Only direct children are moved to the board's layer; deeper descendants keep their own.
        foreach (Transform t in board.transform)
        {
            if (t != null && t.gameObject != null)
                NGUITools.SetLayer(t.gameObject, board.layer);
        }

        // Null if the prefab has no CStatusBoard.
        CStatusBoard sboard = board.GetComponent<CStatusBoard>();
        
        return sboard;
    }

    public void PlayWarningBlink(float y)
    {
        m_WarningSymbolList.Create(m_Comp.m_BottomRightPanel, y);
    }

    void _OnComboNumUpdate( int comboNum )
    {
        string uiWord = "ui_p021";
        bool bshow = false;
        // The scan expects word settings sorted by ascending count: it stops at the first larger
        // count and shows a word only on an exact match. With counts 5, 10 and 20, a combo of 10
        // picks the second name, while 7 stops at 10 and shows nothing.
        for (int i = 0; i < CGlobal.GameInfoTable.m_WordSetting.Length; ++i )
        {
            if (CGlobal.GameInfoTable.m_WordSetting[i].m_Count > comboNum)
                break;

            if (CGlobal.GameInfoTable.m_WordSetting[i].m_Count == comboNum)
            {
                uiWord = CGlobal.GameInfoTable.m_WordSetting[i].m_Name;
                bshow = true;
                break;
            }
        }

        if(bshow)
        {
            // The word reuses the combo's 3-second visible period and plays the shared good-word
            // sound.
            m_WordsShowCountDown = m_ComboShowPeriod;
            m_Comp.ShowWords(true, uiWord);
            CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_UIGoodWordSound);            
        }
    }

    public override void RestoreStatus()
    {
        CGameApp.App.ShowAD(true, 1);
    }

    protected override void _OnEscape()
    {
        // Escape opens the options as the pause button does, but only when not loading and once
        // the game stage has initialised.
        if(!base.loading && CGameStage.Inst.Inited)
            m_Comp.OnOptionBt();
    }
}
