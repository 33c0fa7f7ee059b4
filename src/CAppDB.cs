/*
 * Holds the game's data assets and the serializable records they embed: ScriptableObject tables
 * for app settings, game tuning, levels, shop items, language, monsters and waypoints. Most
 * members are plain fields filled in the editor. The few methods build values that Unity does not
 * serialize. GameInfoTable.Init runs CFreeRewardData.Init and GameLevel.Init runs SpawnInfo.Init,
 * and GetRewardValue, Mob.GetReward and WaveNum read what those Init calls wrote, so the Init
 * calls must come first. Both reward pickers turn per-entry rates into running totals, then walk
 * back from the last entry to find the slot a 1-based random roll lands in.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Config : ScriptableObject
{
    public string URL_Comment_Android;
    public string URL_Comment_iOS;

    public string URL_Facebook;
    public string URL_FacebookID;

    public string SupportEmail_Android;
    public string SupportEmail_iOS;

    public string URL_FB_Link_Android;
    public string URL_FB_Link_iOS;

    public string URL_FB_BestScore_Pic;

    public string IAPKey_Android;
    public string IAPKey_iOS;

    public string FlurryKey_Android;
    public string FlurryKey_iOS;
    public string FlurryKey { get { return FlurryKey_Android; } }

    public string ADKey_Android;

    public string ADKey_iPhone;
    public string ADKey_iPad;

    public string URL_PrivacyPolicy;       

    public bool ForceNoAD;
    public bool GiveReward4Comment;
    
    public int TimeQueryType;
}

public class DataTable : ScriptableObject
{
    public string m_Date;
    public string m_BundleVersion;
}

public class DebugTable : ScriptableObject
{
    public DateTime aaa;

    public bool ShowUISafeRegion = false;
    public bool TrialVersion = true;
    public string TrialTime = "10/08/2012";
}

[System.Serializable]
public class LevelRewardUnit
{
    public int m_Level;
    public int m_WeaponID;
}

[System.Serializable]
public class Word
{
    public string m_Name;
    public int m_Count;
}

[System.Serializable]
public class CTimeSetting
{
    public int Hour;
    public int Min;

    public CTimeSetting(int hour, int min)
    {
        Hour = hour;
        Min = min;
    }
}

[System.Serializable]
public class CFreeRewardSetting
{
    public int Diamond;
    public int Rate;

    public CFreeRewardSetting()
    {
    }
    public CFreeRewardSetting(int diamond, int rate)
    {
        Diamond = diamond;
        Rate = rate;
    }
}

[System.Serializable]
public class CFreeRewardData
{
    /// <summary>
    /// Each entry pairs a diamond amount with a weight; weights are relative to their sum, not
    /// percentages.
    /// </summary>
    public CFreeRewardSetting[] Setting;

    /// <summary>
    /// Init rebuilds this from Setting and it is never serialized, so it is null until Init runs,
    /// and GetRewardValue depends on it.
    /// </summary>
    [NonSerialized]
    List<CFreeRewardSetting> m_AccRateSetting;

    public void Init()
    {
        // A new list on each call, so calling Init again rebuilds the totals instead of appending
        // to them.
        m_AccRateSetting = new List<CFreeRewardSetting>();
        int acc = 0;
        foreach (var d in Setting)
        {
            // Running totals: weights 50, 30 and 20 store totals 50, 80 and 100 beside the same
            // diamond amounts.
            acc += d.Rate;
            m_AccRateSetting.Add(new CFreeRewardSetting(d.Diamond, acc));
        }
    }
    public int GetRewardValue()
    {
        if (m_AccRateSetting.Count == 0)
        {
            return 0;
        }
        // Random.Range with ints excludes the maximum, so adding 1 gives a roll from 1 up to and
        // including the last running total.
        int rate = UnityEngine.Random.Range(0, m_AccRateSetting[m_AccRateSetting.Count - 1].Rate) + 1;
        int index = m_AccRateSetting.Count - 1;
        // Walks from the end while the roll is not above the entry's total, ending at the first
        // entry whose total reaches the roll. With totals 50, 80 and 100 and a roll of 65, index
        // becomes 2 and then 1, and the check at entry 0 (65 > 50) stops the loop, so entry 1 is
        // picked.
        for (int i = m_AccRateSetting.Count - 1; i >= 0; i--)
        {
            if (rate > m_AccRateSetting[i].Rate) break;
            index = i;
        }
        return m_AccRateSetting[index].Diamond;
    }
}

public class GameInfoTable : ScriptableObject
{
    public string m_LevelChangeUISfx;
    public LevelRewardUnit[] m_LevelReward;
    public Word[] m_WordSetting;

    public int InitialLevel = 1;
    public int InitialWeapon = 1;
    public int InitialDiamond = 20;
    public int ContinueDiamondCost = 10;

    public int m_MaxHP = 10;
    public float m_InitPCPosX = 200;
    public float m_InitPCPosY = 320;
    public float m_MonsterHurtStunTime = 0.5f;

    public CFreeRewardData FreeReward;

    public int[] m_FBShareReward;

    public float m_UFOX = 410;
    public float m_UFOY = 552;

    public AudioClip[] m_BGMList;
    public AudioClip[] m_WaveSound;

    public AudioClip m_GetRewardSound;
    public AudioClip m_TopScoreUpdateSound;
    public AudioClip m_WeaponChangeSound;
    public AudioClip m_MobHintSound;

    public AudioClip m_MobSafeSound;
    public AudioClip m_MobPerfectSound;
    public AudioClip m_MobFleeSound;
    public AudioClip m_ClearLevelSound;
    public AudioClip m_GameFinishSound;

    public AudioClip m_UIClickSound;
    public AudioClip m_UIGoodWordSound;
    public AudioClip m_UIDialogSound;
    public AudioClip m_UIClearNumRollingSound;

    public float m_MobJumpMin = 50;
    public float m_MobJumpMax = 200;
    public float m_MobSpawnRangeY = 40f;
    public string m_MobTurnSafeSfx = "e_002";
    public string m_MobTurnPerfectSfx = "e_002";
    public string m_MobTurnAngrySfx = "e_002";
    public string m_MobTurnFleeSfx = "e_002";
    public string m_MobTurnFleeUpSfx = "m_120";

    public string m_WeaponChangeSfx = "e_002";
    public float m_WeaponChangePosY = 80f;

    public float m_PCKeyboardMoveSpeed = 300;
    public float m_PCDragMoveSpeedRatio = 1.0f;

    public int m_LevelWrapFrom = 2;
    public int m_LevelWrapTo = 1;

    public float m_MobAngryMoveSpeedRatio = 1.2f;
    public int m_MaxFBShareCount = 4;

    public float m_LevelFadeInPeriod = 1.5f;
    public float m_LevelFadeOutPeriod = 1.5f;

    public string m_HPRewardName = "hp";
    public string m_DiamondRewardName = "diamond";
    public float m_RewardLiveTime = 5.0f;

    public float m_OpeningTime = 5.0f;

    public int m_CommentRewardWeapon = 5;
    public int m_CommentHintLevel = 5;
    public int m_FacebookHintLevel = 10;

    /// <summary>
    /// Defaults to 24 hours and 0 minutes.
    /// </summary>
    public CTimeSetting FreeRewardPeriod = new CTimeSetting(24, 0);
    /// <summary>
    /// Must run before FreeReward.GetRewardValue, which reads the list this builds.
    /// </summary>
    public void Init()
    {
        FreeReward.Init();
    }
}

[System.Serializable]
public class GameLevel
{
    public int m_LevelID = 1;
    public int m_SubLevelID = 1;

    public SpawnInfo m_SpawnInfo;
    public string m_SceneSky = "1";
    public string m_SceneGround = "1";

    // for angry mob which moves to player by its HP
    public float m_AngryRange = 300f;

    public int m_BGMID = 2;
    public string m_SceneEffect;
    /// <summary>
    /// SpawnInfo.Init accumulates, so calling this a second time adds the wave counts again.
    /// </summary>
    public void Init()
    {
        m_SpawnInfo.Init();
    }
}

public class GameLevelTable : ScriptableObject
{
    public GameLevel[] m_Data;
}

public class ShopItemEx : ShopItem
{
    public override string IAPName
    {
        get
        {
            // An empty Android name gives an empty string without calling CGlobal.GetStringValue;
            // otherwise the stored Android name is passed through it.
            if (string.IsNullOrEmpty(m_IAPName_Android))
            {
                return string.Empty;
            }
            return CGlobal.GetStringValue(m_IAPName_Android);
        }
    }
}

[System.Serializable]
public class ShopTableItem : ShopItemEx
{
    public UIShopCategory m_UICategory;
    public bool m_Enabled = true;
}

public class IAPTable : ScriptableObject
{
    public ShopTableItem[] m_Data;     
}


public class LanguageInfo : ScriptableObject
{
    public string m_LangType = "eng";

    /// <summary>
    /// Matches m_LangType case-insensitively against each enum name before Num, so "JP" lowers to
    /// "jp" and gives Jp. A string that matches none of them, including "num", falls back to Eng.
    /// </summary>
    public LanguageType Type
    {
        get
        {
            string val = m_LangType.ToLower();
            for (int i = 0; i < (int)LanguageType.Num; i++)
            {
                if (val == ((LanguageType)i).ToString().ToLower())
                {
                    return (LanguageType)i;
                }
            }
            return LanguageType.Eng;
        }
    }

    public string GetTypeStr_Lower()
    {
        return m_LangType;
    }

    public string GetTypeStr()
    {
        return Type.ToString();
    }

    public enum LanguageType
    {
        Eng,
        Cht,
        Jp,
        /// <summary>
        /// Num is the loop bound in Type, so new languages go before it.
        /// </summary>
        Num,
    }
}

public class MonsterTable : ScriptableObject
{
    public Mob[] m_Data;
}

[System.Serializable]
public class RewardRate
{
    /// <summary>
    /// Mob treats m_Rate as a percent chance, and Mob.Init stores the running total in AccRate.
    /// </summary>
    public int m_Type;
    public int m_Argu1;
    public float m_Argu2;
    public int m_Rate;
    /// <summary>
    /// Not serialized, so AccRate is 0 after loading until Mob.Init fills it.
    /// </summary>
    [System.NonSerialized]
    int m_AccRate;
    public int AccRate
    {
        get { return m_AccRate; }
        set { m_AccRate = value; }
    }
}

[System.Serializable]
public class Mob
{
    public int m_ID;
    public string m_AnimationName;
    public float m_HalfWidth;
    public float m_HalfHeight;
    public float m_Scale = 1.0f;
    /// <summary>
    /// Private and not serialized; Init derives these from the half sizes.
    /// </summary>
    float m_Height;
    float m_Width;
    public int m_MaxHP;
    public int m_SafeHP = 100;
    public int m_Score = 100;
    public float m_MoveSpeed;

    public RewardRate[] m_RewardSetting;

    public int m_WayPointID;
    [System.NonSerialized]
    WayPointData m_WayPoint;

    public AudioClip m_HurtSound;
    public AudioClip m_DeadSound;

    public bool m_Boss = false;
    public int HP { get { return m_MaxHP; } }
    public int SafeHP { get { return m_SafeHP; } }
    public WayPointData WayPoint { get { return m_WayPoint; } }
    public float Width { get { return m_Width; } }
    public float HalfWidth { get { return m_HalfWidth; } }
    public float Height { get { return m_Height; } }
    public float HalfHeight { get { return m_HalfHeight; } }

    /// <summary>
    /// Links the waypoint, doubles the half sizes into full width and height, and stores running
    /// reward totals; GetReward and the Width, Height and WayPoint properties read these values.
    /// </summary>
    public void Init(Dictionary<int, WayPointData> waypointtable)
    {
        WayPointData waypoint;
        // An ID of 0 or less, or one missing from the table, leaves m_WayPoint unchanged, which is
        // null unless an earlier Init set it.
        if (m_WayPointID > 0 && waypointtable.TryGetValue(m_WayPointID, out waypoint))
        {
            m_WayPoint = waypoint;
        }

        m_Height = m_HalfHeight * 2f;
        m_Width = m_HalfWidth * 2f;

        // Example: rates 10 and 20 give AccRate values of 10 and 30.
        int acc = 0;
        for (int i = 0; i < m_RewardSetting.Length; i++)
        {
            acc += m_RewardSetting[i].m_Rate;
            m_RewardSetting[i].AccRate = acc;
        }
    }
    public RewardRate GetReward()
    {
        if (m_RewardSetting.Length == 0)
        {
            return null;
        }
        // The roll runs from 1 to 100, so the chance of any reward is the last running total out
        // of 100.
        int rate = UnityEngine.Random.Range(0, 100) + 1;
        // Rolls above the final total give no reward; with totals 10 and 30, rolls from 31 to 100
        // return null, a 70 percent chance.
        if (rate > m_RewardSetting[m_RewardSetting.Length - 1].AccRate)
        {
            return null;
        }
        int index = m_RewardSetting.Length - 1;
        // With totals 10 and 30 and a roll of 25, entry 1 matches, then entry 0 fails 25 <= 10 and
        // stops the loop, so entry 1 is returned. A roll of 7 matches both entries and returns
        // entry 0.
        for (int i = m_RewardSetting.Length - 1; i >= 0; i--)
        {
            if (rate <= m_RewardSetting[i].AccRate)
            {
                index = i;
            }
            else break;
        }
        return m_RewardSetting[index];
    }
}

[System.Serializable]
public class Wave
{
    public int m_WaveTemplateID;
    public int m_GotoWaveNum;
    /// <summary>
    /// Summed into SpawnInfo.WaveNum.
    /// </summary>
    public int m_Count = 1;
    [System.NonSerialized]
    bool m_TryGetWaveTemplate;
    [System.NonSerialized]
    CWaveTemplate m_WaveTemplate;

    public float RowDelayTime = 5;
    public float NextWaveTime = 5;

    public CWaveTemplate WaveTemplateData
    {
        get
        {
            // Later reads return the cached result, which is null if the ID was not found.
            if (m_TryGetWaveTemplate)
            {
                return m_WaveTemplate;
            }
            m_TryGetWaveTemplate = true;
            // An ID of 0 or less means no template and skips the lookup.
            if (m_WaveTemplateID <= 0)
            {
                return null;
            }
            CWaveTemplate template = null;
            if (CGlobal.WaveTable.TryGetValue(m_WaveTemplateID, out template))
            {
                m_WaveTemplate = template;
            }
            return m_WaveTemplate;
        }
        set
        {
            m_WaveTemplate = value;
        }
    }
}

[System.Serializable]
public class AppearUnit
{
    public int m_ID;
    public int m_AppearRate;
}

[System.Serializable]
public class SpawnInfo
{
    public AppearUnit[] m_RandomMob;

    public Wave[] m_Waves;

    /// <summary>
    /// Private and not serialized, so it starts at 0 and only Init adds to it.
    /// </summary>
    int m_WaveNum = 0;
    public int WaveNum { get { return m_WaveNum; } }

    /// <summary>
    /// Adds every wave's m_Count onto m_WaveNum without resetting it, so it should run once per
    /// instance; waves with counts 1, 3 and 2 give 6.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < m_Waves.Length; i++)
        {
            m_WaveNum += m_Waves[i].m_Count;
        }
    }
}

[System.Serializable]
public class MyPoint
{
    public float x;
    public float y;
}

[System.Serializable]
public class WayPointData
{
    public int m_ID;
    public Vector2[] m_PointList;
}

public class WayPointTable : ScriptableObject
{
    public WayPointData[] m_Data;
}

[System.Serializable]
public class CCost
{
    public int m_Diamond;
    public int m_Money;
}

[System.Serializable]
public class WeaponLevel
{
    public int m_Attack;
    public float m_FirePeriod;
    public float m_AccuracyAngle;
    public int m_CriticalRate;
    public CCost m_Cost;
}

[System.Serializable]
public class WeaponStage
{
    public int m_LowBound;
    public string m_BulletName;
    public string m_ResPcName;
    public string m_ResName;
}
