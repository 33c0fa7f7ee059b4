using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FightTests : PlayerFixture
{
    [Fact]
    public void NewGame_LoadsThenPagesTheTutorial_ThenTheFirstLevelRuns()
    {
        StartToMenu();
        Assert.Contains("LoadingObj", Run("click UIStart/StartBt1", "frames 30", "dump UIFight"));
        string tutorial = Run("frames 270", "click UITutorial/RightBt", "click UITutorial/RightBt", "click UITutorial/LeftBt", "dump UITutorial");
        Assert.Contains("MainImage [ui_teaching_02]", tutorial);
        Assert.Contains("MainImage [ui_teaching_04]", Run("click UITutorial/LeftBt", "click UITutorial/LeftBt", "dump UITutorial"));
        Run("frames 120");
        Assert.Empty(Mobs());
        Run("key Escape", "frames 90");
        Assert.DoesNotContain("UITutorial", Run("dump"));
        Assert.NotEmpty(Mobs());
        Assert.Equal("001", Label("UIFight/Stage"));
        Assert.Equal("10", Label("UIFight/HP"));
        Assert.Equal("20", Label("UIFight/Diamond"));
    }

    [Fact]
    public void Continue_StartsAtTheContinueLevel_WithItsScoreLevelCountAndDiamonds()
    {
        WriteSave(info => { info.ContinueLevel = 2; info.ContinueLevelCount = 5; info.ContinueScore = 700; info.LevelDiamond = 12; info.IAPDiamond = 3; });
        StartToMenu();
        Run("click UIStart/ContinueBt", "frames 300", "click UITutorial/SkipBt", "frames 2");
        Assert.Equal("005", Label("UIFight/Stage"));
        Assert.Equal("700", Label("UIFight/Score"));
        Assert.Equal("15", Label("UIFight/Diamond"));
        Assert.NotNull(GameObject.Find("GameApp/Scene/SceneSky2_1"));
    }

    [Fact]
    public void TheLeftFingerDragsThePlayerWithinItsBand_AndTheRightFingerAimsAndFires()
    {
        StartFight();
        Transform player = GameObject.Find("pc_01_1").transform;
        Run("touch 0 100 300", "frames 1", "touch 0 100 400", "frames 1");
        Assert.Equal(420, player.position.y, 1);
        Run("touch 0 100 600", "frames 1");
        Assert.Equal(500, player.position.y, 1);
        Run("touch 0 100 0", "frames 1", "lift 0", "frames 1");
        Assert.Equal(50, player.position.y, 1);

        Run("touch 1 700 600", "frames 30");
        Transform weapon = GameObject.Find("pc_01_1/weapon_root/SA_weapon_01").transform;
        Assert.InRange(weapon.eulerAngles.z, 1, 89);
        Assert.NotEmpty(GameObject.Find("GameApp/Bullet").GetComponentsInChildren<tk2dAnimatedSprite>());
        Run("lift 1", "frames 1");
        Assert.Equal(0, weapon.eulerAngles.z, 1);
        Run("frames 60");
        Assert.Empty(GameObject.Find("GameApp/Bullet").GetComponentsInChildren<tk2dAnimatedSprite>());
    }

    [Fact]
    public void OffAPhone_WAndSAndTheMouseDoTheSame()
    {
        StartFight();
        Application.platform = RuntimePlatform.WindowsPlayer;
        Transform player = GameObject.Find("pc_01_1").transform;
        float y = player.position.y;
        Input.SetKey(KeyCode.W, true);
        Run("frames 30");
        Input.SetKey(KeyCode.W, false);
        Assert.Equal(y + CGlobal.GameInfoTable.m_PCKeyboardMoveSpeed * 0.5f, player.position.y, 1);
        Input.SetKey(KeyCode.S, true);
        Run("frames 120");
        Input.SetKey(KeyCode.S, false);
        Assert.Equal(50, player.position.y, 1);

        Input.SetMouseButton(true, new Vector3(700, 600, 0));
        Run("frames 2");
        Assert.InRange(GameObject.Find("pc_01_1/weapon_root/SA_weapon_01").transform.eulerAngles.z, 1, 89);
        Input.SetMouseButton(false, new Vector3(700, 600, 0));
        Run("frames 2");
        Assert.Equal(0, GameObject.Find("pc_01_1/weapon_root/SA_weapon_01").transform.eulerAngles.z, 1);
    }

    /// <summary>The position where each monster was first seen, by its name, over the frames run.</summary>
    Dictionary<string, Vector3> Spawns(int frames)
    {
        Dictionary<string, Vector3> seen = new Dictionary<string, Vector3>();
        for (int i = 0; i < frames; i++)
        {
            Host.Frames(1);
            foreach (Transform mob in Mobs())
                if (!seen.ContainsKey(mob.name)) seen[mob.name] = mob.position;
        }
        return seen;
    }

    [Fact]
    public void TheWavesSpawnOnTheirLanes_WithEachEnterMode()
    {
        StartFight();
        Dictionary<string, Vector3> first = Spawns(1);
        Assert.Equal(2, first.Count);
        Assert.Contains(first.Values, p => p.x > 1000 && p.y < 120);
        Transform jumper = Mobs().Find(m => m.position.y > 200);
        Run("frames 40");
        Assert.InRange(jumper.position.x, 700, 915);

        Assert.Contains("WarningSymbol", Run("frames 140", "dump UIFight/BottomRightPanel"));
        Dictionary<string, Vector3> later = Spawns(60 * 8);
        Assert.Contains(later.Values, p => p.x > 1000 && Math.Abs(p.y - 140) <= 20);
        Assert.Contains(later.Values, p => Math.Abs(p.x - 810) < 1 && Math.Abs(p.y - 190) <= 20);
        foreach (Transform mob in Mobs()) Assert.True(mob.position.x < 1000);
    }

    [Fact]
    public void ALastWaveWithAGoto_ReplaysFromThatWave_WithAllItsRepeats()
    {
        StartToMenu();
        Wave twice = new Wave { m_WaveTemplateID = 2, m_Count = 2, RowDelayTime = 0.5f, NextWaveTime = 0.5f };
        Wave last = new Wave { m_WaveTemplateID = 1, m_GotoWaveNum = 1, RowDelayTime = 0.5f, NextWaveTime = 0.5f };
        // The level table lives as long as the process, so the level's own waves come back after.
        Wave[] waves = CGlobal.GameLevel[0, 0].m_SpawnInfo.m_Waves;
        CGlobal.GameLevel[0, 0].m_SpawnInfo.m_Waves = new Wave[] { twice, last };
        string played = string.Empty;
        try
        {
            Run("click UIStart/StartBt1", "frames 300", "click UITutorial/SkipBt", "frames 2");
            CGameApp.App.gameinfo.AutoFire = true;
            // Each template puts one monster on lane 0: type 3 in template 2 (W), type 1 in template 1 (T).
            HashSet<int> seen = new HashSet<int>();
            for (int i = 0; i < 60 * 30 && played.Length < 6; i++)
            {
                Host.Frames(1);
                foreach (KeyValuePair<int, CMonster> mob in CGameStage.Inst.MonsterSystem.Data)
                    if (seen.Add(mob.Key) && mob.Value.LineNum == 0)
                        played += mob.Value.FightAttr.TypeID == 3 ? "W" : "T";
            }
        }
        finally
        {
            CGlobal.GameLevel[0, 0].m_SpawnInfo.m_Waves = waves;
        }
        Assert.Equal("WWTWWT", played);
    }

    [Fact]
    public void HitMonstersTurnSafe_ThenDieForScoreComboAndPraise_AndShakingWeaponsShakeTheCamera()
    {
        WriteSave(info => { info.Weapons.Add(4); info.DefaultWeapon = 4; });
        StartFight();
        CGlobal.GameInfoTable.m_WordSetting[0].m_Count = 1;
        Transform camera = GameObject.Find("GameApp/tk2dCameraRoot/tk2dCamera").transform;
        bool shook = false, safe = false;
        Shoot(() =>
        {
            shook |= camera.localPosition != Vector3.zero;
            safe |= Run("dump UIFight/FollowBoardRoot").Contains("ui_p092");
            return Label("UIFight/Score") != "0";
        }, 60 * 20);
        Assert.True(shook);
        Assert.True(safe);
        Assert.Equal("100", Label("UIFight/Score"));
        Assert.Equal("1", Label("UIFight/Combo/ComboNum"));
        Assert.Contains("Words [ui_p021]", Run("dump UIFight"));
        Run("frames 200");
        Assert.Equal(Vector3.zero, camera.localPosition);
        Assert.DoesNotContain("Words", Run("dump UIFight"));
    }

    /// <summary>Every monster drops the reward; shoots until one lies on the ground, then taps it.</summary>
    int KillAndTake(CReward.eReward type)
    {
        foreach (Mob mob in CGlobal.MonsterTable.Values)
        {
            RewardRate rate = new RewardRate();
            rate.m_Type = (int)type;
            rate.m_Argu1 = 6;
            rate.m_Argu2 = 2;
            rate.m_Rate = 100;
            mob.m_RewardSetting = new RewardRate[] { rate };
            mob.Init(CGlobal.WayPointTable);
        }
        RunUntil(() => GameObject.Find("Reward") == null, 60 * 6);
        // Dead monsters stay in the system for a while, so the droppers are those that died in the
        // frame the reward appeared.
        HashSet<CMonster> dead = new HashSet<CMonster>();
        List<CMonster> dying = new List<CMonster>();
        Shoot(() =>
        {
            dying.Clear();
            foreach (CMonster mob in CGameStage.Inst.MonsterSystem.Data.Values)
                if (mob.FightAttr.HP <= 0 && dead.Add(mob)) dying.Add(mob);
            return GameObject.Find("Reward") != null;
        }, 60 * 20);
        // The reward lies at the depth of its dropper's line; of monsters that died together, its
        // dropper is the nearest.
        Transform dropped = GameObject.Find("Reward").transform;
        Func<CMonster, float> away = m => Math.Abs(m.transform.position.x - dropped.position.x) + Math.Abs(m.transform.position.y - dropped.position.y);
        dying.Sort((a, b) => away(a).CompareTo(away(b)));
        Assert.Equal(CGlobal.m_DropItemZ + dying[0].LineNum * CGlobal.m_SecondLineZOffset, dropped.position.z, 1);
        Run("frames 40");
        Vector3 reward = GameObject.Find("Reward").transform.position;
        int hp = int.Parse(Label("UIFight/HP"));
        Input.SetTouch(2, new Vector2(reward.x, reward.y));
        Run("frames 1", "lift 2", "frames 1");
        return hp;
    }

    [Fact]
    public void TappedRewards_GiveADiamond_HPUpToTheMaximum_AndATimedWeaponThatReverts()
    {
        StartFight();
        KillAndTake(CReward.eReward.Diamond);
        Assert.Equal("21", Label("UIFight/Diamond"));

        KillAndTake(CReward.eReward.Weapon);
        Assert.NotNull(GameObject.Find("pc_01_1/weapon_root/SA_weapon_06"));
        Assert.Equal(1, GameObject.Find("UIFight/WeaponTimeBar").GetComponent<UIFilledSprite>().fillAmount, 1);
        Run("frames 130");
        Assert.NotNull(GameObject.Find("pc_01_1/weapon_root/SA_weapon_01"));

        int hp = KillAndTake(CReward.eReward.HP);
        Assert.Equal(Math.Min(hp + 1, CGlobal.GameInfoTable.m_MaxHP).ToString(), Label("UIFight/HP"));
        RunUntil(() => int.Parse(Label("UIFight/HP")) <= 8, 60 * 60);
        hp = KillAndTake(CReward.eReward.HP);
        Assert.InRange(hp, 1, 9);
        Assert.Equal((hp + 1).ToString(), Label("UIFight/HP"));
    }

    [Fact]
    public void WhenAllWavesAreDone_TheNextLevelLoads_AndWrapsToTheFirst()
    {
        StartFight();
        CGameApp.App.gameinfo.AutoFire = true;
        RunUntil(() => Label("UIFight/Stage") == "003", 60 * 200);
        Assert.Contains("Flurry event PassLevel {level=1, levelcount=1", Output);
        Assert.Contains("Flurry event PassLevel {level=2, levelcount=2", Output);
        Assert.Equal("003", Label("UIFight/Stage"));
        Assert.NotNull(GameObject.Find("GameApp/Scene/SceneSky1_1"));
        Assert.Equal("10", Label("UIFight/HP"));
    }

    /// <summary>A run that scores, passes the first level without losing HP, then loses all HP.</summary>
    void PlayPastLevel1ToTheClearScreen()
    {
        StartFight();
        CGlobal.GameInfoTable.m_LevelReward[0].m_Level = 2;
        CGlobal.GameInfoTable.m_CommentHintLevel = CGlobal.GameInfoTable.m_FacebookHintLevel = 100;
        CGameApp.App.gameinfo.AutoFire = true;
        Shoot(() => Label("UIFight/Score") != "0", 60 * 20);
        RunUntil(() => Label("UIFight/Stage") == "002", 60 * 100);
        CGameApp.App.gameinfo.AutoFire = false;
        RunUntil(() => GameObject.Find("UIClear") != null, 60 * 200);
    }

    [Fact]
    public void AtZeroHP_TheClearScreenCountsTheRun_GrantsTheLevelReward_AndOffersAContinuePoint()
    {
        PlayPastLevel1ToTheClearScreen();
        string level = Label("UIFight/Stage");
        Vector3 frozen = Mobs()[0].position;
        RunUntil(() => GameObject.Find("UINewWeapon") != null, 60 * 10);
        string weapon = Run("dump UINewWeapon");
        Assert.Contains("reached level " + int.Parse(level) + " and got a new weapon", weapon);
        Assert.Contains("NewWeapon [ui_weapon_02]", weapon);
        Assert.Contains(2, ReadSave().Weapons);
        Assert.Equal(Mobs()[0].position, frozen);
        string clear = Run("dump UIClear");
        Assert.Contains("LevelNum \"" + level + "\"", clear);
        Assert.Contains("ScoreNum \"" + Label("UIFight/Score") + "\"", clear);
        Assert.Equal(Label("UIFight/Score"), ReadSave().TopScore.ToString());

        string save = Run("click UINewWeapon/OK", "frames 3", "dump UISaveDialog");
        Assert.Contains("for 10 diamonds", save);
        Run("click UISaveDialog/OK", "frames 3");
        CGameInfo saved = ReadSave();
        Assert.Equal(int.Parse(level), saved.ContinueLevelCount);
        Assert.InRange(saved.ContinueLevel, 1, 2);
        Assert.Equal(int.Parse(Label("UIFight/Diamond")) - 10, saved.LevelDiamond);

        Assert.Contains("Share your new best score", Run("frames 3", "dump UIFBShareDialog"));
        Run("click UIFBShareDialog/Cancel", "frames 3");
        CGlobal.GameInfoTable.ContinueDiamondCost = 1000;
        Assert.Contains("not have enough diamonds", Run("click UIClear/SaveBt", "frames 3", "click UISaveDialog/OK", "frames 3", "dump UIDialog"));
    }

    [Fact]
    public void TheClearScreensRestart_StartsANewRun_AndMainMenu_TearsTheFightDown()
    {
        StartFight();
        RunUntil(() => GameObject.Find("UIClear") != null, 60 * 200);
        // A wave's pausing UI effect that still runs at the restart ends with the old run.
        CGameStage.Inst.PlayUIEffect("WaveStart", 5, true);
        Run("frames 120");
        Assert.NotNull(GameObject.Find("UIFight/CenterPanel/WaveStart"));
        Run("click UIClear/RestartBt", "frames 3");
        Assert.Null(GameObject.Find("UIFight/CenterPanel/WaveStart"));
        Assert.Null(GameObject.Find("UIClear"));
        Assert.Equal("10", Label("UIFight/HP"));
        Assert.Equal("001", Label("UIFight/Stage"));
        Run("frames 60");
        Assert.NotEmpty(Mobs());

        RunUntil(() => GameObject.Find("UIClear") != null, 60 * 200);
        Run("frames 60", "click UIClear/MainMenuBt", "frames 3");
        Assert.NotNull(GameObject.Find("UIStart"));
        Assert.Null(GameObject.Find("UIFight"));
        Assert.Null(GameObject.Find("pc_01_1"));
        Assert.Empty(Mobs());
    }

    [Fact]
    public void ThePauseButtonAndBack_OpenOptionsOverTheFight_AndTheGameWaits()
    {
        StartFight();
        Run("frames 60");
        Vector3 before = Mobs()[0].position;
        string option = Run("click UIFight/PauseBt", "frames 3", "dump UIOption");
        Assert.Contains("BackMainMenuBt", option);
        Run("frames 120");
        Assert.Equal(before, Mobs()[0].position);
        Run("click UIOption/CloseBt", "frames 3");
        Assert.NotEqual(before, Mobs()[0].position);

        Assert.Contains("UIOption", Run("frames 30", "key Escape", "frames 3", "dump"));
        Run("click UIOption/BackMainMenuBt", "frames 3");
        Assert.NotNull(GameObject.Find("UIStart"));
        Assert.Null(GameObject.Find("UIFight"));
    }
}
