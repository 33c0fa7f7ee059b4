/*
 * Holds game-wide static layout constants and the data tables the game reads at runtime. LoadTable
 * fills the tables from Unity Resources in a fixed order: waypoints come before monsters, because
 * each monster is initialized against the waypoint table. Weapons, strings for LangInfo's
 * language, debug, game info, the level grid, shop items and config follow. LoadTable stops at the
 * first required table that is missing and returns a negative code. The wave table is parsed
 * separately, either directly by LoadWaveTable or on a worker thread started by
 * LoadWaveTableAsync, and WaveTableInited reports when that pass has ended.
 */
using UnityEngine;
using System.Collections.Generic;
using Pure.Util;

public class CGlobal
{
    // UI 的大小
    public static readonly float m_UIBtScale = 1.3f;

    // 角色 X 軸的移動範圍
    public static readonly float m_MoveRegionBoundX = 200f;

    // 角色旋轉的開始 X 座標
    public static readonly float m_RotateRegionStartX = 250f;

    // 世界座標的位移
    public static readonly float m_Offset = 30f;
    // 第二道地面的 Z Scale value
    private static float m_Line2ScaleValue = 0.9f;
    public static float Line2ScaleValue { get { return m_Line2ScaleValue; } }

// 飆速標記
    public static Vector2 m_HitSfxHeight = new Vector2(56+m_Offset, 50+m_Offset);

    // 第一道怪物地面的世界座標
    public static float m_FirstLinePosY = 90f;

    // 每道怪物地面排版的偏移 (排除QTE的部分)
    public static float m_LineOffset = 50f;

    // 總共有幾行戰鬥 Line
    public static int m_LineAmount = 10;

    // 地面往後移的單位
    public static float m_SecondLineZOffset = 70f;

    // 設定遠近的 Z 軸的順序
    public static float m_ShadowZ = m_SecondLineZOffset*m_LineAmount+5;
    public static float m_AngryLineZ = (m_ShadowZ+5);
    public static float m_SceneNearZ = (m_AngryLineZ+10);
    public static float m_UFOZ = (m_SceneNearZ+5);
    public static float m_SceneMediumZ = (m_SceneNearZ+10);
    public static float m_SceneFarZ = (m_SceneMediumZ+10);
    public static readonly Color m_YellowColor = new Color( 255f/255f, 233f/255f, 161f/255f);
    /// <summary>
    /// The object depths from here down run from 50 to the camera at -10, all below the scene layer
    /// depths of 720 to 740, so object and background depths stay in separate ranges.
    /// </summary>
    public static float m_TreasureBox = 50;
    public static float m_MonsterZ = 40;
    public static float m_PCZ = 30;
    public static float m_LASERTSFX2Z = 29;
    public static float m_LASERTSFX3Z = 28;
    public static float m_LASERTSFX1Z = 27;
    public static float m_PCWeaponZ = 25;
    public static float m_PCSymbolZ = 24;
    // 貨幣的Z值
    public static float m_DropItemZ = 10;

    public static float m_SfxZ = 1;

    // 前景結束的Z, 這支程式不會使用這個值
    private static readonly float m_SceneEffectEndZ = 4;
    public static readonly float m_SceneEffectZ = 0;

    // UI 的Z值
    public static float m_UIZ = -5;

    public static float m_CameraZ = -10;

    // 表情符號的座標和怪物的位移
    public static float m_EmotionOffsetX = 40;
    public static float m_EmotionOffsetY = 125;

    // 怪物移動的最大最小Y值
    public static float m_MobMoveYMax = 490;
    public static float m_MobMoveYMin = 90;

    #region Variable For Table
    #region Wave Table
    /// <summary>
    /// LoadWaveTable sets this to true when its pass ends, whether the parse succeeded or not, and
    /// LoadWaveTableAsync checks it before starting another thread.
    /// </summary>
    private static bool m_WaveTableInited = false;
    /// <summary>
    /// LoadWaveTableAsync reads the wave table text into this on the calling thread so
    /// LoadWaveTable can parse it later; no other method sets it, so it stays empty when
    /// LoadWaveTable is called on its own.
    /// </summary>
    private static string m_waveXmlText = string.Empty;
    /// <summary>
    /// Wave templates keyed by template ID, each collecting the spawn rows that share that ID; null
    /// until a parse succeeds.
    /// </summary>
    private static Dictionary<int, CWaveTemplate> m_WaveTable;
    #endregion

    /// <summary>
    /// LoadTable rebuilds these three dictionaries keyed by record ID, keeping only IDs above zero
    /// and, for a repeated ID, only the first record.
    /// </summary>
    private static Dictionary<int, WayPointData> m_WayPointTable;
    private static Dictionary<int, Mob> m_MonsterTable;
    private static Dictionary<int, WeaponInfo> m_WeaponTable;
    /// <summary>
    /// String lookups for the current language, read through GetStringValue.
    /// </summary>
    private static CTable<string, CStringTableEntry<string>> m_StringTable;
    /// <summary>
    /// Build information asset; BuildDate and BuildBundleData fall back to an empty string while it
    /// is not loaded.
    /// </summary>
    private static DataTable m_DataTable;
    public static string BuildDate { get { return m_DataTable != null ? m_DataTable.m_Date : string.Empty; } }
    public static string BuildBundleData { get { return m_DataTable != null ? m_DataTable.m_BundleVersion : string.Empty; } }
    private static GameInfoTable m_GameInfoTable;
    private static DebugTable m_DebugTable;
    // The config table
    private static Config m_Config;

    // current language type
    private static LanguageInfo m_LangInfo;

    private static readonly int TotalLevelNum = 200;
    private static readonly int TotalSubLevelNum = 8;
    /// <summary>
    /// Level grid of 200 levels by 8 sub-levels. LoadTable stores a record with LevelID L and
    /// SubLevelID S at [L - 1, S - 1], so level 5, sub-level 3 lands at [4, 2]. Slots that no
    /// record fills stay null.
    /// </summary>
    private static GameLevel[,] m_GameLevelTable = new GameLevel[TotalLevelNum,TotalSubLevelNum];
    #endregion

    /// <summary>
    /// Equals the first dimension of the level grid, which is also the highest LevelID LoadTable
    /// accepts.
    /// </summary>
    public static int MaxLevel{get{return TotalLevelNum;}}

    public static int ScreenWidth{get{return Screen.width;}}
    public static int ScreenHeight{get{return Screen.height;}}

    /// <summary>
    /// These return the live collections, not copies, so a caller that modifies one changes the
    /// shared table. They are null until their loader has run: LoadWaveTable for WaveTable,
    /// LoadTable for the rest.
    /// </summary>
    public static Dictionary<int, WayPointData> WayPointTable{get{return m_WayPointTable;}}
    public static Dictionary<int, Mob> MonsterTable{get{return m_MonsterTable;}}
    public static Dictionary<int, CWaveTemplate> WaveTable{get{return m_WaveTable; }}
    public static Dictionary<int, WeaponInfo> WeaponTable { get { return m_WeaponTable; } }
    public static DebugTable DebugTable{get{return m_DebugTable;}}
    public static GameInfoTable GameInfoTable{get{return m_GameInfoTable;}}
    /// <summary>
    /// Unlike the tables above, the array exists from class initialization; an entry is null when
    /// no valid record filled it.
    /// </summary>
    public static GameLevel[,] GameLevel{get{ return m_GameLevelTable; }}

    // Shop item data built from the IAP table, split into diamond and weapon lists
    public static ShopItemData IAPData{ get; set; }

    // Temp data to register to IAP server, this data is built at IAPTable is initialized
    // including type, name, amount, price
    public static CIAPSellList SellList{get; set;}

    // Get the config table
    public static Config ConfigTable{get{ return m_Config; }}
    /// <summary>
    /// Returns the depth scale for a battle line, and 1 for a row outside 0..9; for example, row 3
    /// gives 0.92.
    /// </summary>
    public static float GetLineScale(int row)
    {
        if(row < 0 || row >= m_LineScaleData.Length)
            return 1;
        return m_LineScaleData[row];
    }

    /// <summary>
    /// Ten entries, one per battle line to match m_LineAmount; the scale drops by 0.04 after the
    /// first row and by 0.02 per row after that.
    /// </summary>
    private static readonly float[] m_LineScaleData = new float[]{
        1,0.96f,0.94f,0.92f,0.9f,
        0.88f,0.86f,0.84f,0.82f,0.8f,
    };

// check ui safe region enable or not
    public static bool IsUISafeRegionEnabled
    {
        get
        {
            // Without a debug table the safe region is treated as disabled.
            if(m_DebugTable == null)
                return false;
            return m_DebugTable.ShowUISafeRegion;
        }
    }

    /// <summary>
    /// Looks the key up in the string table that LoadTable builds, so it must not be called before
    /// that load has run. A missing key comes back wrapped in brackets, so key ABC shows up as
    /// [ABC].
    /// </summary>
    public static string GetStringValue(string key)
    {
        CStringTableEntry<string> entry = m_StringTable.FindEntry(key);
        if(entry == null)
        {
            // return error string
            return "[" + key + "]";
        }
        return entry.m_sValue;
    }

    public static LanguageInfo LangInfo{get{return m_LangInfo;} set{ m_LangInfo = value; }}

    /// <summary>
    /// Returns 0 when every required table loaded. Otherwise it returns -1 for waypoints, -2 for
    /// monsters, -4 for weapons or the string table, and -5 for game info, and tables after the
    /// failing one are left as they were. LangInfo must be set first, because its type string picks
    /// the string table and config paths.
    /// </summary>
    public static int LoadTable()
    {
        string sLangType = LangInfo.GetTypeStr();
        CTimeCount timeCount = new CTimeCount();

        // ------------------------
        // Data
        m_DataTable = Resources.Load("Data", typeof(DataTable)) as DataTable;
        timeCount.Show("load table data");

        // ------------------------
        m_WayPointTable = new Dictionary<int, WayPointData>();
        // The dictionary is replaced before the asset is checked, so after a -1 return
        // WayPointTable is empty rather than null.
        WayPointTable way_table = Resources.Load("Table/WayPointTable", typeof(WayPointTable)) as WayPointTable;
        if(way_table == null)       return -1;
        foreach (WayPointData item in way_table.m_Data)
        {
            if (item.m_ID <= 0)
            {
                Debug.LogWarning(string.Format("WayPoint Table ID {0} is illegal", item.m_ID));
                continue;
            }
            WayPointData existItem;
            // For a repeated ID the first record stays and later ones are dropped without a log,
            // because the else branch is empty.
            if (m_WayPointTable.TryGetValue(item.m_ID, out existItem) == false)
            {
                 m_WayPointTable.Add(item.m_ID, item);
            }
            else
            {
            }
        }
        timeCount.Show("load table waypoint");
        Debug.Log(string.Format("WayPoint Table load {0} records", m_WayPointTable.Count));

        // ---------------------------
        m_MonsterTable = new Dictionary<int, Mob>();
        // As with waypoints, MonsterTable is already a new empty dictionary if this returns -2.
        MonsterTable mob_table = Resources.Load("Table/MonsterTable", typeof(MonsterTable)) as MonsterTable;
		if(mob_table == null)   return -2;
        foreach (Mob item in mob_table.m_Data)
        {
            if (item.m_ID <= 0)
            {
                Debug.LogWarning(string.Format("Monster Table ID {0} is illegal", item.m_ID));
                continue;
            }
            Mob existItem;
            if (m_MonsterTable.TryGetValue(item.m_ID, out existItem) == false)
            {
                // Only the first record for an ID is initialized, and it is given the waypoint
                // table, which is why waypoints must load first.
                m_MonsterTable.Add(item.m_ID, item);

                // init the data after table initial
                item.Init(m_WayPointTable);
            }
            else
            {
            }
        }
        timeCount.Show("load table monster");
        Debug.Log(string.Format("Monster Table load {0} records", m_MonsterTable.Count));

        // -----------------------------


        m_WeaponTable = new Dictionary<int, WeaponInfo>();
        WeaponTable weapon_table = Resources.Load("Table/WeaponTable", typeof(WeaponTable)) as WeaponTable;
        // This returns -4, the same code as a string table failure below, so the result alone does
        // not tell the two apart.
        if(weapon_table == null)    return -4;
        foreach (WeaponInfo item in weapon_table.m_Data)
        {
            if (item.m_ID <= 0)
            {
                Debug.LogWarning(string.Format("Weapon Table ID {0} is illegal", item.m_ID));
                continue;
            }
            WeaponInfo existItem;
            if (m_WeaponTable.TryGetValue(item.m_ID, out existItem) == false)
            {
                m_WeaponTable.Add(item.m_ID, item);

                // Init runs only for the record kept for each ID.
                item.Init();
            }
            else
            {
            }
        }
        timeCount.Show("load table weapon");
        Debug.Log(string.Format("Weapon Table load {0} records", m_WeaponTable.Count));


        // -----------------------------
        m_StringTable = new CTable<string, CStringTableEntry<string>>(false);
        int scale = 0;
        // Each language needs its own StringTable_ asset named after LangInfo's type string; a
        // failed load logs the path and returns -4.
        string path = string.Format("Table/StringTable_{0}", sLangType);
        if(m_StringTable.Load(path, scale) == false)
        {
            Debug.LogError(string.Format("fail to load the string table {0}", path));
            return -4;
        }
        timeCount.Show("load table string");

        Debug.Log(string.Format("String Table load {0} records", m_StringTable.GetSize()));

        // -----------------------------
        m_DebugTable = Resources.Load("Table/DebugTable", typeof(DebugTable)) as DebugTable;
        // The debug table is optional; without it IsUISafeRegionEnabled reads false.
        if(m_DebugTable == null)
        {
            Debug.Log(string.Format("Debug Table load fail but it's ok"));
        }
        else
        {
            Debug.Log(string.Format("Debug Table load ok"));
        }
        timeCount.Show("load table debug");
        // -----------------------------
        m_GameInfoTable = Resources.Load("Table/GameInfoTable", typeof(GameInfoTable)) as GameInfoTable;
        // Game info is required, and its Init runs only after a successful load.
        if(m_GameInfoTable == null)
        {
            return -5;
        }
        m_GameInfoTable.Init();
        Debug.Log(string.Format("GameInfo Table load ok"));
        timeCount.Show("load table game info");

        // -----------------------------
        GameLevelTable levelTable = Resources.Load("Table/GameLevelTable", typeof(GameLevelTable)) as GameLevelTable;
        // order is the 0-based position of each record in the asset, counting skipped ones, and
        // appears in the warnings; validcount counts only records placed in the grid.
        int order = -1;
        int validcount = 0;
        foreach(GameLevel item in levelTable.m_Data)
        {
            order++;
            // LevelID must be 1..200 and SubLevelID 1..8 so that both fit the grid once one is
            // subtracted.
            if(item.m_LevelID <= 0 || item.m_LevelID > TotalLevelNum)
            {
                Debug.LogWarning(string.Format("GameLevel table LevelID {0} is out of range, order {1}", item.m_LevelID, order));
                continue;
            }
            if(item.m_SubLevelID <= 0 || item.m_SubLevelID > TotalSubLevelNum)
            {
                Debug.LogWarning(string.Format("GameLevel table SubLevelID {0} is out of range, order {1}", item.m_SubLevelID, order));
                continue;
            }
            // A slot that is already taken means a repeated LevelID/SubLevelID pair; the first
            // record stays, and only that record is initialized.
            if(m_GameLevelTable[item.m_LevelID - 1, item.m_SubLevelID - 1] == null)
            {
                m_GameLevelTable[item.m_LevelID - 1, item.m_SubLevelID - 1] = item;
                item.Init();
                validcount ++;
            }
            else
            {
                Debug.LogWarning(string.Format("GameLevel table record {0}, {1} is overlapped order {2}", item.m_LevelID, item.m_SubLevelID ,order));
                continue;
            }
        }
        Debug.Log(string.Format("GameLevelTable {0} levels are loaded", validcount));
        timeCount.Show("load table game level");

        // -----------------------------
        IAPTable iap_table = Resources.Load("Table/IAPTable", typeof(IAPTable)) as IAPTable;
        IAPData = new ShopItemData();
        foreach(ShopTableItem item in iap_table.m_Data)
        {
            // Enabled items go to DiamondList when their UI category is diamond and to WeaponList
            // in every other case, keyed by m_Priority.
            if(item.m_Enabled == false)
                continue;
            if(item.m_UICategory == UIShopCategory.eUISC_DIAMOND)
            {
                // 把貨幣加入
                IAPData.DiamondList.Add(item.m_Priority, item);
            }
            else
            {
                // 彈藥的狀況把武器加入
                IAPData.WeaponList.Add(item.m_Priority, item);
            }
        }

        Debug.Log(string.Format("IAPTable diamond {0} records and weapon {1} records are loaded",
            IAPData.DiamondList.Count, IAPData.WeaponList.Count));
        timeCount.Show("load table IAP");
        // use temp SellList to register to IAP server
        SellList = new CIAPSellList();
        // Only diamond items with a non-empty IAP name are registered here, keyed by that name;
        // items in the weapon list never enter the sell list.
        string iapname;
        foreach(KeyValuePair<int, ShopItem> dict in IAPData.DiamondList)
        {
            iapname = dict.Value.IAPName;
            if(string.IsNullOrEmpty(iapname))
                continue;
            SellList.Data.Add(iapname, new CIAPSellUnit(dict.Value.m_Type, iapname, dict.Value.m_Amount, dict.Value.m_PriceValue));
        }
        timeCount.Show("load table selllist");
        // -----------------------------
        m_Config = Resources.Load(string.Format("Table/Config_{0}", sLangType), typeof(Config)) as Config;
        // Config is optional and per language, read from Table/Config_ plus the language type
        // string; ConfigTable is null when it is missing.
        if(m_Config == null)
        {
            Debug.Log(string.Format("Config load fail but it's ok"));
        }
        else
        {
            Debug.Log(string.Format("Config load ok"));
        }
        timeCount.Show("load table config");
        // -----------------------------
        return 0;
    }

    /**********************************************************************************
    * When to call:
    *       called when game start, just call once
    ***********************************************************************************/
    public static void LoadWaveTable()
    {
        // Returns at once when a template dictionary already exists, so a repeated call does not
        // parse again. After a failed parse the dictionary stays null, and a direct call would try
        // again.
        if(m_WaveTable != null)                return;
        const string path = "Table/WaveTable";
        CTable<int,CWaveTableEntry<int> > wave_table = new CTable<int, CWaveTableEntry<int> >(true);
        // The text read by LoadWaveTableAsync is passed in alongside the path.
        if(wave_table.Load(path, 0, m_waveXmlText))
        {
            m_WaveTable = new Dictionary<int, CWaveTemplate> ();
            CWaveTemplate waveTemplate;
            foreach (KeyValuePair<int, CWaveTableEntry<int>> item in wave_table.GetData())
            {
                // Rows that share a template ID are merged: the first creates the template, and
                // later rows are appended in the order GetData yields them.
                if(m_WaveTable.TryGetValue(item.Value.m_tID, out waveTemplate))
                {
                    waveTemplate.Add(new CSpawnRow(item.Value.m_Pos, item.Value.m_Count, item.Value.m_UIEffect, item.Value.m_UIEffectPeriod, item.Value.m_SoundID));
                }
                else
                {
                    CWaveTemplate newWaveTemplate = new CWaveTemplate(item.Value.m_tID,
                        new CSpawnRow(item.Value.m_Pos, item.Value.m_Count, item.Value.m_UIEffect, item.Value.m_UIEffectPeriod, item.Value.m_SoundID));
                    m_WaveTable[item.Value.m_tID] = newWaveTemplate;
                }
            }
        }
        else
        {
            Debug.LogError(string.Format("fail to load the wave table {0}", path));
        }

        // Set last, on the loading thread, so WaveTableInited turns true only after m_WaveTable
        // is filled or the load has failed.
        m_WaveTableInited = true;
    }

    /// <summary>
    /// Reads the text asset on the calling thread, because Unity's Resources API must be used from
    /// the main thread; only the parsing moves to the worker thread. Callers poll WaveTableInited
    /// to learn when it has finished.
    /// </summary>
    public static void LoadWaveTableAsync()
    {
        if(m_WaveTableInited == true)
            return;
        const string path = "Table/WaveTable";
        TextAsset loadobj = Resources.Load (path, typeof(TextAsset)) as TextAsset;
        m_waveXmlText = loadobj.text;
        System.Threading.Thread thread;
        thread = new System.Threading.Thread(
            new System.Threading.ThreadStart(LoadWaveTable)
        );
        // The thread is not joined, so this method returns right away.
        thread.Start();
    }

    /// <summary>
    /// Becomes true once LoadWaveTable has finished, including after a failure, so WaveTable should
    /// also be checked for null.
    /// </summary>
    public static bool WaveTableInited
    {
        get
        {
            return m_WaveTableInited;
        }
    }
}
