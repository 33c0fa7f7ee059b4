/*
 * Runs one playing stage as a MonoBehaviour singleton. The constructor publishes the instance
 * through Inst. Init then waits for uistage, loads the level, scene, player and subsystems, and
 * sets Inited. From then on Update ticks each subsystem in a fixed order unless a pause flag is
 * set. Monster death and flee events change score, combo and HP. A finished wave moves the stage
 * to the next level through a coroutine. CGameStageInfo holds the run counters and pushes most
 * changes to CGameStage.Inst.uistage, so an instance and its uistage must exist before any Info is
 * built or assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
dynamic(MonoBehaviour) class
if this class be instantiated, mean current stage is playing
*/

class CGameStage : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside through the uistage setter; Init polls until this is non-null, and
    /// Pause and the CGameStageInfo setters write to it.
    /// </summary>
    private CUIStageFight m_uistage;
    private CPlayer m_MainPlayer;
    private CPlayControl m_Control;
    private CSfxSystem m_SfxSystem;
    private CFlyItemSystem m_FlyItemSystem;
    private CMonsterSystem m_MonsterSystem;
    private CUFOSystem m_UFOSystem;
    private CTextEmmiter m_TextEmmiter;
    private CRewardSystem m_RewardSystem;
    /// <summary>
    /// Created in Init only after m_uistage is non-null, because its constructor's Reset already
    /// writes to uistage.
    /// </summary>
    private CGameStageInfo m_Info;
    /// <summary>
    /// Gates Update, the lower-rate updates and the gizmos; set true at the end of Init and false
    /// in Destroy.
    /// </summary>
    private bool m_Inited = false;
    private CFollowBoardManager m_FollowBoardManager;
    private CGameLevelCamera m_Camera;
    /// <summary>
    /// Seconds left before the stage switches to CLEAR; 0 means no countdown is running.
    /// OnMonsterFlee sets it to 1.
    /// </summary>
    private float m_PlayerDeadTimeCount = 0;
    // The effects of the running LoadUIPrefab coroutines.
    private List<GameObject> m_UIEffects = new List<GameObject>();

    /// <summary>
    /// Ids passed to Pause so that each caller sets and releases its own flag; this class itself
    /// uses only LOAD_UI_PREFAB.
    /// </summary>
    public enum ePauseType
    {
        LOAD_UI_PREFAB = 1,
        SHOW_CLEAR_UI = 2,
        TUTORIAL_UI = 3,
        OPTION_UI = 4
    }

    /// <summary>
    /// Stored and exposed through gamestate; this class only starts it at Normal and never branches
    /// on it.
    /// </summary>
    public enum eGameState
    {
        Initial,
        BeginStory,
        StartWalkin,
        Walkin,
        Normal,
        Walkout,
        EndStory,
        Clear,
        None,
        Opening,
    }

    //runtime flag, used when some UI is log but battle still continues
    private CSmallFlag m_Pause = new CSmallFlag();
    private eGameState m_GameState = eGameState.Normal;

    //unique singleton instance
    private static CGameStage m_Stage = null;
    public CGameStageInfo Info
    {
        get
        {
            return m_Info;
        }
    }
    public CTextEmmiter TextEmmiter
    {
        get
        {
            return m_TextEmmiter;
        }
    }
    public CFollowBoardManager FollowBoardManager
    {
        get
        {
            return m_FollowBoardManager;
        }
    }

    /// <summary>
    /// Set by the constructor and cleared by Destroy; Preload and the CGameStageInfo setters reach
    /// the stage only through this.
    /// </summary>
    public static CGameStage Inst
    {
        get
        {
            return m_Stage;
        }
    }

    public CUIStageFight uistage
    {
        get
        {
            return m_uistage;
        }

        set
        {
            m_uistage = value;
        }
    }

    public CPlayer MainPlayer
    {
        get
        {
            return m_MainPlayer;
        }
    }

    public eGameState gamestate
    {
        get
        {
            return m_GameState;
        }

        set
        {
            m_GameState = value;
        }
    }

    public CMonsterSystem MonsterSystem
    {
        get
        {
            return m_MonsterSystem;
        }
    }

    public CPlayControl Control
    {
        get
        {
            return m_Control;
        }
    }

    public void InsertFlyItem(CFlyItem item, float delaytime = 0)
    {
        m_FlyItemSystem.Insert(item, delaytime);
    }

    /// <summary>
    /// Reports the combined flag, which may be set by any pause id.
    /// </summary>
    public bool pause
    {
        get
        {
            return m_Pause.IsEnabled();
        }
    }

    /// <summary>
    /// Sets one id, then mirrors the combined state to sprite animation and uistage on every call.
    /// Monster animation is toggled only when the combined state flips. For example, enabling id 1
    /// while id 4 is already on makes no PauseAnimation call.
    /// </summary>
    public void Pause(int i, bool bValue)
    {
        bool old = m_Pause.IsEnabled();
        m_Pause.Enable(i, bValue);
        tk2dAnimatedSprite.g_paused = m_Pause.IsEnabled();
        uistage.GamePause = m_Pause.IsEnabled();

        if (old != m_Pause.IsEnabled())
        {
            m_MonsterSystem.PauseAnimation(m_Pause.IsEnabled());
        }
    }

    public bool Inited
    {
        get
        {
            return m_Inited;
        }
    }

    /// <summary>
    /// When a second instance is built, the error is logged but m_Stage is still overwritten, so
    /// the newest instance becomes Inst.
    /// </summary>
    public CGameStage()
    {
        if (m_Stage != null)
        {
            Debug.LogError("m_Stage is not null");
        }

        m_Stage = this;
    }

    /// <summary>
    /// A coroutine that picks the start level, from the continue checkpoint or InitialLevel, with
    /// sublevel fixed at 1. It builds everything while the loading screen is shown, waits a fixed
    /// 2.5 s and then for the wave table, and finally hands over to the TUTORIAL stage.
    /// </summary>
    public IEnumerator Init()
    {
        int Level = 0;
        if (!CGameApp.App.gameinfo.Continue)
        {
            Level = CGlobal.GameInfoTable.InitialLevel;
        }
        else
        {
            Level = CGameApp.App.gameinfo.ContinueLevel;
        }
        int Sublevel = 1;

        // GameLevel is indexed from zero, so level 3 sublevel 1 reads [2, 0].
        GameLevel level = CGlobal.GameLevel[Level - 1, Sublevel - 1];

        if (level == null)
        {
            Debug.LogError(string.Format("{0}.{1} Level is invalid", Level, Sublevel));
            Debug.DebugBreak();
        }
        // The level's BGM, loading screen and Info all need uistage, so nothing proceeds until
        // another component assigns it; it is checked every 0.3 s.
        while (m_uistage == null)
        {
            yield return new WaitForSeconds(0.3f);
        }

        CGameApp.App.PlayBGM(level.m_BGMID);

        m_uistage.ShowLoading(true);
        CGameApp.App.ShowAD(true, 1);
        yield return new WaitForSeconds(0.5f);
        // Only started here; its completion is awaited through CGlobal.WaveTableInited near the
        // end of Init.
        CGlobal.LoadWaveTableAsync();

        Resources.UnloadUnusedAssets();

        CUniverse.Inst.InitScene(level.m_SceneSky, level.m_SceneGround, level.m_SceneEffect);

        float r = level.m_AngryRange;
        Vector2 scaledResolution = CUniverse.Inst.Camera.tk2dCamera.ScaledResolution;
        // Scales the range from a 960-wide reference to the camera's scaled width. For example, r
        // = 100 at width 1920 gives 200. The line is shown only when m_AngryRange is above 0.
        float angryrange = r * scaledResolution.x / 960.0f;
        CUniverse.Inst.Scene.EnableAngryLine(level.m_AngryRange > 0, angryrange);

        m_MainPlayer = new CPlayer();
        m_MainPlayer.InitPlayer(0.0f, 28.0f);
        // With AutoFire on, the weapon is fixed to 42 whatever DefaultWeapon holds.
        if (!CGameApp.App.gameinfo.AutoFire)
            m_MainPlayer.ChangeWeapon(CGameApp.App.gameinfo.DefaultWeapon);
        else
        {
            m_MainPlayer.ChangeWeapon(42);
        }

        m_Info = new CGameStageInfo();
        // A fresh run sets both Level and LevelCount to the start level. A continue restores the
        // checkpoint's level, level count, diamonds and score, and BeginLevelScore starts at that
        // score.
        if (!CGameApp.App.gameinfo.Continue)
        {
            m_Info.LevelDiamond = CGlobal.GameInfoTable.InitialDiamond;
            m_Info.LevelCount = m_Info.Level = Level;
        }
        else
        {
            m_Info.LevelDiamond = CGameApp.App.gameinfo.LevelDiamond;
            m_Info.Score = CGameApp.App.gameinfo.ContinueScore;
            m_Info.BeginLevelScore = CGameApp.App.gameinfo.ContinueScore;
            m_Info.Level = CGameApp.App.gameinfo.ContinueLevel;
            m_Info.LevelCount = CGameApp.App.gameinfo.ContinueLevelCount;
        }
        // Wraps m_MainPlayer, so it must follow the player's creation.
        m_Control = new CPlayControl(m_MainPlayer);

        m_SfxSystem = new CSfxSystem();
        m_SfxSystem.Init("GameApp/Sfx");

        m_FlyItemSystem = new CFlyItemSystem();
        m_FlyItemSystem.Init("GameApp/Bullet");

        m_MonsterSystem = new CMonsterSystem();
        m_MonsterSystem.Init(level);

        m_UFOSystem = new CUFOSystem();
        m_UFOSystem.Init();

        m_RewardSystem = new CRewardSystem();

        m_TextEmmiter = new CTextEmmiter();
        m_TextEmmiter.Init("GameApp/DynamicTextRoot");

        m_FollowBoardManager = new CFollowBoardManager();

        m_Camera = CUniverse.Inst.Camera;

        // Must follow m_SfxSystem.Init, since Preload plays through Inst.PlaySfx.
        Preload();

        yield return new WaitForSeconds(2.5f);

        while (!CGlobal.WaveTableInited)
        {
            yield return new WaitForSeconds(0.5f);
        }

        m_Inited = true;
        m_uistage.ShowLoading(false);
        CGameApp.App.ShowAD(false, 1);

        CGameApp.App.SetStage(CGameApp.Stage.TUTORIAL, null);
    }

    /// <summary>
    /// Resets the running stage in place. Existing systems are cleared or destroyed rather than
    /// rebuilt, except the monster system, which is recreated for the new level.
    /// </summary>
    public void Restart()
    {
        // This stops every coroutine on this object, including a pending OnNextLevel, SpawnMonster
        // or LoadUIPrefab. A LoadUIPrefab stopped this way leaves its effect and its pause bit, so
        // both are cleared here.
        StopAllCoroutines();
        foreach (GameObject effect in m_UIEffects)
            Destroy(effect);
        m_UIEffects.Clear();
        Pause((int)ePauseType.LOAD_UI_PREFAB, false);

        m_MonsterSystem.DespawnAll();
        CUniverse.Inst.Camera.StopShake();

        m_PlayerDeadTimeCount = 0;
        m_MainPlayer.RestoreStatus();

        // Puts HP back to the maximum, combo to 0 and score to 0 before the level fields are set
        // below.
        Info.Reset();

        int Level = 0;

        // A checkpoint counts only when ContinueLevelCount is above 1. At 0 or 1 the run restarts
        // from InitialLevel with score 0, and gameinfo.Continue is rewritten to match the chosen
        // branch.
        if (CGameApp.App.gameinfo.ContinueLevelCount <= 1)
        {
            CGameApp.App.gameinfo.Continue = false;
            m_Info.LevelCount = m_Info.Level = Level = CGlobal.GameInfoTable.InitialLevel;
            m_Info.LevelDiamond = CGlobal.GameInfoTable.InitialDiamond;
            Info.Score = 0;
        }
        else 
        {
            CGameApp.App.gameinfo.Continue = true;
            m_Info.Level = Level = CGameApp.App.gameinfo.ContinueLevel;
            m_Info.LevelCount = CGameApp.App.gameinfo.ContinueLevelCount;
            m_Info.LevelDiamond = CGameApp.App.gameinfo.LevelDiamond;
            m_Info.Score = CGameApp.App.gameinfo.ContinueScore;
            m_Info.BeginLevelScore = CGameApp.App.gameinfo.ContinueScore;
        }

        m_FlyItemSystem.Destroy();

        GameLevel level = CGlobal.GameLevel[Level - 1, 0];
        CUniverse.Inst.InitScene(level.m_SceneSky, level.m_SceneGround, level.m_SceneEffect);

        float r = level.m_AngryRange;
        Vector2 scaledResolution = CUniverse.Inst.Camera.tk2dCamera.ScaledResolution;
        float angryrange = r * scaledResolution.x / 960.0f;
        CUniverse.Inst.Scene.EnableAngryLine(level.m_AngryRange > 0, angryrange);

        // Recreated instead of reset because CMonsterSystem.Init takes the level.
        m_MonsterSystem.Destroy();
        m_MonsterSystem = new CMonsterSystem();
        m_MonsterSystem.Init(level);

        m_SfxSystem.Destroy();
        m_UFOSystem.Restart();
        m_RewardSystem.Clear();
        m_TextEmmiter.Clear();
        m_FollowBoardManager.Destroy();

        CGameApp.App.PlayBGM(level.m_BGMID);

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// After this Inst returns null, so no CGameStageInfo setter may run until a new stage is
    /// constructed.
    /// </summary>
    public void Destroy()
    {
        if (m_Stage == null)
        {
            Debug.LogError("m_Stage is null");
        }

        StopAllCoroutines();

        m_MainPlayer.Destroy();
        m_MainPlayer = null;

        m_FlyItemSystem.Destroy();

        m_MonsterSystem.Destroy();
        m_MonsterSystem = null;

        m_SfxSystem.Destroy();

        m_UFOSystem.Destory();

        m_RewardSystem.Clear();
        m_TextEmmiter.Clear();

        m_FollowBoardManager.Destroy();

        //unique singleton instance
        m_Stage = null;

        Resources.UnloadUnusedAssets();

        m_Inited = false;
    }

    /// <summary>
    /// Each frame ticks control, player, fly items, monsters, sfx, text, follow boards, rewards and
    /// camera in that order. Any pause freezes all of them, and the death countdown as well.
    /// </summary>
    public void Update()
    {
        if (!m_Inited || m_Pause.IsEnabled())
        {
            return;
        }

        m_Control.Update();
        m_MainPlayer.Update();
        m_FlyItemSystem.Update();
        m_MonsterSystem.Update();
        m_SfxSystem.Update();
        m_TextEmmiter.Update();
        m_FollowBoardManager.Update(CUniverse.Inst.Camera.tk2dCamera.camera);
        m_RewardSystem.Update();

        if(m_Camera != null)
            m_Camera.Update();

        // The countdown starts at 1.0 and loses deltaTime each frame. The frame that brings it to
        // 0 or below switches to CLEAR, and it then stays non-positive, so the switch happens
        // once.
        if (m_PlayerDeadTimeCount > 0)
        {
            m_PlayerDeadTimeCount -= Time.deltaTime;
            if (m_PlayerDeadTimeCount <= 0)
            {
                CGameApp.App.SetStage(CGameApp.Stage.CLEAR, null);
            }
        }
    }

    /// <summary>
    /// Has the same gating as Update and forwards only to the monster system's 1-per-second tick.
    /// </summary>
    public void Update1FPS()
    {
        if (!m_Inited || m_Pause.IsEnabled())
        {
            return;
        }

        m_MonsterSystem.Update1FPS();
    }

    public void Update3FPS()
    {
        if (!m_Inited || m_Pause.IsEnabled())
        {
            return;
        }

        m_MonsterSystem.Update3FPS();
    }

    /// <summary>
    /// Gated like the other updates but currently does nothing after the check.
    /// </summary>
    public void Update10FPS()
    {
        if (!m_Inited || m_Pause.IsEnabled())
        {
            return;
        }

    }

    public void OnDrawGizmos()
    {
        if (!m_Inited)
        {
            return;
        }

        m_FlyItemSystem.OnDrawGizmos();
        m_MonsterSystem.OnDrawGizmos();
        m_Control.OnDrawGizmos();

        // Draws cyan lines at y 95 and 565 across x 0 to 960.
        Gizmos.color = new Color(0, 1, 1, 1);
        float maxY = 565.0f;
        float minY = 95.0f;
        Gizmos.DrawLine(new Vector3(0.0f, maxY, 1.0f), new Vector3(960f, maxY, 1.0f));
        Gizmos.DrawLine(new Vector3(0.0f, minY, 1.0f), new Vector3(960f, minY, 1.0f));
    }

    /// <summary>
    /// Rolls a reward at the dead monster, extends the combo, and keeps MaxCombo at the highest
    /// combo seen. The monster's table score is added through the Score setter, which also updates
    /// the UI.
    /// </summary>
    public void OnMonsterDead(CMonster mob)
    {
        m_RewardSystem.RandCreateReward(mob);
        uistage.ComboCount++;
        if (Info.MaxCombo < uistage.ComboCount)
        {
            Info.MaxCombo = uistage.ComboCount;
        }
        Info.Score += mob.FightAttr.DataEntry.m_Score;
    }

    /// <summary>
    /// A fleeing monster feeds the UFO and breaks the combo. HP is lost only when AutoFire is off,
    /// so with AutoFire the death countdown never starts here.
    /// </summary>
    public void OnMonsterFlee(CMonster mob)
    {
        m_UFOSystem.Eat();
        uistage.ComboCount = 0;
        int hp = Info.HP;
		if(!CGameApp.App.gameinfo.AutoFire)
        	Info.HP -= 1;
        // The HP setter clamps at 0, so more flees after death keep HP at 0. Only the flee that
        // takes the last HP starts the one-second countdown.
        if (hp > 0 && Info.HP == 0)
        {
            m_PlayerDeadTimeCount = 1.0f;
        }
    }

    /// <summary>
    /// These overloads forward to m_SfxSystem and return whatever it returns.
    /// </summary>
    public int PlaySfx(string sName, float x, float y, int LineNum, bool bFaceRight = true)
    {
        return m_SfxSystem.PlaySfx(sName, x, y, LineNum, bFaceRight);
    }

    public int PlaySfx(string sName, float x, float y, int LineNum, float sec, bool bFaceRight = true)
    {
        return m_SfxSystem.PlaySfx(sName, x, y, LineNum, sec, bFaceRight);
    }

    public int PlaySfx(string sName, float x, float y, int LineNum, float sec, float fadeouttime, float scale = 1.0f)
    {
        return m_SfxSystem.PlaySfx(sName, x, y, LineNum, sec, fadeouttime, scale);
    }

    public void TryHit(float x, float y)
    {
        m_RewardSystem.TryHitReward(x, y);
    }

    /// <summary>
    /// parms must hold a boxed int type id, an int row, an eSpawnType and a float offset, in that
    /// order; unboxing fails on any other type, such as a double offset. The warning sits half the
    /// scaled monster height above the row's y. For example, height 100, scale 1 and line scale 0.8
    /// give +40. One second later the monster spawns at the same y. Restart's StopAllCoroutines
    /// cancels a pending spawn.
    /// </summary>
    public IEnumerator SpawnMonster(object[] parms)
    {
        int TypeID = (int)parms[0];
        int RowNum = (int)parms[1];
        CMonsterSystem.eSpawnType SpawnType = (CMonsterSystem.eSpawnType)parms[2];
        float XOffset = (float)parms[3];

        float y = m_MonsterSystem._GetRandomYPos(RowNum);
        float WarningPos = y;

        Mob mob;
        if (CGlobal.MonsterTable.TryGetValue(TypeID, out mob))
        {
            WarningPos += mob.Height * mob.m_Scale * CGlobal.GetLineScale(RowNum) * 0.5f;
        }

        CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_MobHintSound);
        uistage.PlayWarningBlink(WarningPos);
        yield return new WaitForSeconds(1);
        m_MonsterSystem._Spawn(TypeID, RowNum, SpawnType, XOffset, y);
    }

    /// <summary>
    /// parms must hold the parent GameObject, the prefab name, a float period and a bool pause
    /// flag. Periods below 1 s become 1 s, so 0.4 shows for 1 s. The effect is tracked in
    /// m_UIEffects so that Restart can destroy it if this coroutine is stopped early.
    /// </summary>
    public IEnumerator LoadUIPrefab(object[] parms)
    {
        GameObject root = (GameObject)parms[0];
        string fn = (string)parms[1];
        float period = (float)parms[2];
        if (period < 1)
        {
            period = 1.0f;
        }
        bool bPause = (bool)parms[3];
        if (bPause)
        {
            Pause((int)ePauseType.LOAD_UI_PREFAB, true);
        }

        Debug.Log(string.Format("LoadUIPrefab {0} {1}", fn, period));
        GameObject obj = CUIStage.LoadPrefab(root, "Effect", fn);
        m_UIEffects.Add(obj);

        yield return new WaitForSeconds(period);

        m_UIEffects.Remove(obj);
        if (obj != null)
        {
            Destroy(obj);
        }

        if (bPause)
        {
            Pause((int)ePauseType.LOAD_UI_PREFAB, false);
        }
    }

    /// <summary>
    /// Parents the effect under the UI center panel and starts LoadUIPrefab by name.
    /// </summary>
    public void PlayUIEffect(string UIEffect, float UIEffectPeriod, bool bPause)
    {
        object[] parms = new object[4]{
                m_uistage.Comp.m_CenterPanel,
                UIEffect,
                UIEffectPeriod,
                bPause
            };
        StartCoroutine("LoadUIPrefab", parms);
    }

    public void OnFinishMonsterWave()
    {
        StartCoroutine("OnNextLevel");
    }

    /// <summary>
    /// Shows the level-change effect for the fade-in plus fade-out time with the game paused, but
    /// only when an effect is named. After the fade-in it logs a PassLevel event and advances the
    /// level. Level m_LevelWrapFrom jumps to m_LevelWrapTo, and any other level goes up by one. For
    /// example, with 10 and 6, level 10 becomes 6 while LevelCount still grows by one.
    /// </summary>
    private IEnumerator OnNextLevel()
    {
        if (!string.IsNullOrEmpty(CGlobal.GameInfoTable.m_LevelChangeUISfx))
        {
            PlayUIEffect(CGlobal.GameInfoTable.m_LevelChangeUISfx, CGlobal.GameInfoTable.m_LevelFadeInPeriod + CGlobal.GameInfoTable.m_LevelFadeOutPeriod, true);
            CGameApp.App.PlaySound(CGlobal.GameInfoTable.m_ClearLevelSound);
        }
        yield return new WaitForSeconds(CGlobal.GameInfoTable.m_LevelFadeInPeriod);

        Dictionary<string, string> parms = new Dictionary<string, string>();
        parms["level"] = Info.Level.ToString();
        parms["levelcount"] = Info.LevelCount.ToString();
        parms["hp"] = Info.HP.ToString();
        parms["diamond"] = (Info.LevelDiamond + CGameApp.App.gameinfo.IAPDiamond).ToString();
		parms["beginweapon"] = CGameApp.App.gameinfo.DefaultWeapon.ToString();
        CFlurry.logEvent("PassLevel", parms, false);

        if (Info.Level == CGlobal.GameInfoTable.m_LevelWrapFrom)
        {
            Info.Level = CGlobal.GameInfoTable.m_LevelWrapTo;
        }
        else
        {
            Info.Level++;
        }
        Info.LevelCount++;
        // Snapshots the score at the start of the new level.
        Info.BeginLevelScore = Info.Score;
        GameLevel level = CGlobal.GameLevel[Info.Level - 1, 0];

        Debug.Log(string.Format("Level {0}", Info.Level));
        CUniverse.Inst.InitScene(level.m_SceneSky, level.m_SceneGround, level.m_SceneEffect);

        float r = level.m_AngryRange;
        Vector2 scaledResolution = CUniverse.Inst.Camera.tk2dCamera.ScaledResolution;
        float angryrange = r * scaledResolution.x / 960.0f;
        CUniverse.Inst.Scene.EnableAngryLine(level.m_AngryRange > 0, angryrange);

        yield return new WaitForSeconds(CGlobal.GameInfoTable.m_LevelFadeOutPeriod);

        // The old monster system is kept until after the fade-out and only then replaced with one
        // for the new level.
        m_MonsterSystem.Destroy();
        Resources.UnloadUnusedAssets();
        m_MonsterSystem = new CMonsterSystem();
        m_MonsterSystem.Init(level);

        CGameApp.App.PlayBGM(level.m_BGMID);
    }


    /// <summary>
    /// Plays two named effects at -1000, -1000, outside the 0 to 960 band drawn in OnDrawGizmos,
    /// while Init's loading screen is up. It needs Inst and its m_SfxSystem already set.
    /// </summary>
    public static void Preload()
    {
        Inst.PlaySfx("e_001", -1000, -1000, 0, 0, 0, 1);
        Inst.PlaySfx("e_w01", -1000, -1000, 0, 0.1f, 0, 1);
    }
}

/// <summary>
/// Run counters for one stage. The LevelCount, Score, HP and LevelDiamond setters also write to
/// CGameStage.Inst.uistage, while Level, MaxCombo and BeginLevelScore are plain values.
/// </summary>
public class CGameStageInfo
{
    private int m_MaxCombo;
    private int m_Score;
    private int m_HP;
    private int m_LevelDiamond;
    private int m_Level = 1;
    private int m_LevelCount = 1;

    public int Level
    {
        get
        {
            return m_Level;
        }

        set
        {
            m_Level = value;
        }
    }

    public int LevelCount
    {
        get
        {
            return m_LevelCount;
        }

        set
        {
            m_LevelCount = value;
            CGameStage.Inst.uistage.Level = value;
        }
    }

    public int MaxCombo
    {
        get
        {
            return m_MaxCombo;
        }

        set
        {
            m_MaxCombo = value;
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
            m_Score = value;
            CGameStage.Inst.uistage.Score = value;
        }
    }

    public int BeginLevelScore { get; set; }

    public int HP
    {
        get
        {
            return m_HP;
        }
        set
        {
            // The clamped value is both shown and stored. For example, with max HP 3, setting -1
            // gives 0 and setting 5 gives 3.
            value = CMath.Clamp(value, 0, CGlobal.GameInfoTable.m_MaxHP);
            CGameStage.Inst.uistage.HP = value;
            m_HP = value;
        }
    }

    public int LevelDiamond
    {
        get
        {
            return m_LevelDiamond;
        }

        set
        {
            // The UI shows level diamonds plus IAP diamonds, while only the level part is stored.
            CGameStage.Inst.uistage.Diamond = value + CGameApp.App.gameinfo.IAPDiamond;
            m_LevelDiamond = value;
        }
    }

    public CGameStageInfo()
    {
        Reset();
    }

    /// <summary>
    /// Leaves LevelDiamond and BeginLevelScore unchanged; callers set those themselves.
    /// </summary>
    public void Reset()
    {
        LevelCount = Level = 1;
        MaxCombo = 0;
        Score = 0;
        HP = CGlobal.GameInfoTable.m_MaxHP;
    }
}
