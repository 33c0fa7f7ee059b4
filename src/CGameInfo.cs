/*
 * Holds the player's persistent game state and stores it in game.dat under Unity's persistent data
 * path. That state covers settings, top score, owned weapons, continue data, diamonds and sharing
 * flags. Init calls Load when the file exists, or else runs FirstTimeEnterGameInit. _Save writes a
 * plain header carrying the build number, then the length and bytes of the encrypted content from
 * _SaveContent. _Load reads them back in the same order, and _LoadContent uses the header's build
 * number to decide which fields the stored data holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CGameInfo : CSaveFile
{
    private bool m_bMusicOn = true;
    private bool m_bSoundOn = true;

    private int m_TopScore;
    /// <summary>
    /// Ids of owned weapons. It is a set, so each id appears once, and its count is written by
    /// _SaveContent just before the ids.
    /// </summary>
    private HashSet<int> m_Weapons = new HashSet<int>();
    private int m_DefaultWeapon;

    private int m_ContinueScore;
    private int m_ContinueLevel;
    private int m_ContinueLevelCount;

    private int m_IAPDiamond;
    private int m_LevelDiamond;

    private bool m_bGiveComment;
    private bool m_bGoFacebook;

    private bool m_AdFree;
    /// <summary>
    /// Starts at the current UTC time in ticks when the object is built. It is replaced by the
    /// stored value only when the file's header passes the IsNewerThan(0, 0, 5) check.
    /// </summary>
    private long m_FBShareDate = DateTime.UtcNow.Ticks;

    /// <summary>
    /// Build number written into each save header. _LoadContent compares a file's build with fixed
    /// builds to know which fields are present, so a new saved field needs this number raised and
    /// its read guarded.
    /// </summary>
    private readonly CBuildNo m_BuildNo = new CBuildNo(0, 0, 6);

    private bool m_Continue;

    private int m_CurrentLevel = 1;
    private int m_CurrentSubLevel = 1;

    public CGameInfo()
    {
        this.AutoFire = false;
    }

    public override CBuildNo BuildNo
    {
        get { return m_BuildNo; }
    }

    public bool AutoFire { get; set; }
    public Action OnRemoveWeapon3AndGiveReward { get; set; }
    public Action<CGameInfo> OnFirstTimeEnterGameInit { get; set; }

    public bool MusicOn
    {
        get { return m_bMusicOn; }
        set { m_bMusicOn = value; }
    }

    public bool SoundOn
    {
        get { return m_bSoundOn; }
        set { m_bSoundOn = value; }
    }

    public bool AdFree
    {
        get { return m_AdFree; }
        set { m_AdFree = value; }
    }

    public int TopScore
    {
        get { return m_TopScore; }
        set { m_TopScore = value; }
    }
    public HashSet<int> Weapons
    {
        get { return m_Weapons; }
    }
    public int DefaultWeapon
    {
        get { return m_DefaultWeapon; }
        set { m_DefaultWeapon = value; }
    }
    public int ContinueScore
    {
        get { return m_ContinueScore; }
        set { m_ContinueScore = value; }
    }
    public int ContinueLevel
    {
        get { return m_ContinueLevel; }
        set { m_ContinueLevel = value; }
    }
    public int ContinueLevelCount
    {
        get { return m_ContinueLevelCount; }
        set { m_ContinueLevelCount = value; }
    }
    public int IAPDiamond
    {
        get { return m_IAPDiamond; }
        set { m_IAPDiamond = value; }
    }
    public int LevelDiamond
    {
        get { return m_LevelDiamond; }
        set { m_LevelDiamond = value; }
    }
    public bool GiveComment
    {
        get { return m_bGiveComment; }
        set { m_bGiveComment = value; }
    }

    public bool UseDiamond(int i)
    {
        // Spends level diamonds first and takes the rest from IAP diamonds. Example: with level 3,
        // IAP 10 and a cost of 5, level becomes 0 and IAP becomes 10 - (5 - 3) = 8. When the total
        // is below i, it returns false and nothing changes.
        if (Diamond < i)
            return false;
        if (m_LevelDiamond >= i)
            m_LevelDiamond -= i;
        else
        {
            m_IAPDiamond -= (i - m_LevelDiamond);
            m_LevelDiamond = 0;
        }
        return true;
    }

    public int Diamond
    {
        get { return m_IAPDiamond + m_LevelDiamond; }
    }

    public bool GoFacebook
    {
        get { return m_bGoFacebook; }
        set { m_bGoFacebook = value; }
    }

    public long FreeGetNextTime { get; set; }

    public long FBShareDate
    {
        get { return m_FBShareDate; }
        set { m_FBShareDate = value; }
    }

    public int FBShareCount { get; set; }

    public int CurrentLevel
    {
        get { return m_CurrentLevel; }
        set { m_CurrentLevel = value; }
    }

    public int CurrentSubLevel
    {
        get { return m_CurrentSubLevel; }
        set { m_CurrentSubLevel = value; }
    }

    public bool Continue
    {
        get { return m_Continue; }
        set { m_Continue = value; }
    }

    protected override bool _SaveContent(BinaryWriter bw)
    {
        bw.Write(m_bMusicOn);
        bw.Write(m_bSoundOn);
        bw.Write(m_TopScore);
        // The stream has no tags, so the write order here must match the reads in _LoadContent
        // exactly, and new fields belong at the end.
        bw.Write(m_Weapons.Count);
        foreach (int w in m_Weapons)
        {
            bw.Write(w);
        }
        bw.Write(m_DefaultWeapon);

        bw.Write(m_ContinueScore);
        bw.Write(m_ContinueLevel);
        bw.Write(m_ContinueLevelCount);

        bw.Write(m_IAPDiamond);
        bw.Write(m_LevelDiamond);

        bw.Write(m_bGiveComment);
        bw.Write(m_bGoFacebook);
        
        bw.Write(AdFree);

        bw.Write(FreeGetNextTime);

        bw.Write(FBShareDate);
        bw.Write(FBShareCount);

        return true;
    }

    protected override bool _LoadContent(BinaryReader br, CGameInfoHeader header)
    {
        m_bMusicOn = br.ReadBoolean();
        m_bSoundOn = br.ReadBoolean();
        m_TopScore = br.ReadInt32();
        int t = br.ReadInt32();
        for (int i = 0; i < t; ++i)
        {
            int w = br.ReadInt32();
            m_Weapons.Add(w);
        }
        m_DefaultWeapon = br.ReadInt32();
        // Each block is read only when the file's build passes its check, and older files leave
        // those fields at their defaults. The checks follow the order of the stream, not the order
        // of the builds, so the 0.0.2 block comes before the 0.0.1 block.
        if (header.m_BuildNo.IsNewerThan(0, 0, 2))
        {
            m_ContinueScore = br.ReadInt32();
            m_ContinueLevel = br.ReadInt32();
            m_ContinueLevelCount = br.ReadInt32();

            m_IAPDiamond = br.ReadInt32();
            m_LevelDiamond = br.ReadInt32();
        }
        if (header.m_BuildNo.IsNewerThan(0, 0, 1))
        {
            m_bGiveComment = br.ReadBoolean();
            m_bGoFacebook = br.ReadBoolean();
        }
        if (header.m_BuildNo.IsNewerThan(0, 0, 3))
        {
            AdFree = br.ReadBoolean();
            FreeGetNextTime = br.ReadInt64();
        }
        // Files whose build passes IsOlderThan(0, 0, 5) get the weapon-3 removal and reward while
        // loading. This step reads nothing from the stream.
        if (header.m_BuildNo.IsOlderThan(0, 0, 5))
        {
            _RemoveWeapon3AndGiveReward();
        }
        if (header.m_BuildNo.IsNewerThan(0, 0, 5))
        {
            FBShareDate = br.ReadInt64();
            FBShareCount = br.ReadInt32();
        }
        return true;
    }

    /// <summary>
    /// 刪除存檔
    /// </summary>
    /// <returns> 0 成功
    ///           1 檔案不存在
    ///          -1 刪除檔案失敗
    /// </returns>
    public static int DeleteSaveFile()
    {
        string sfilename = Application.persistentDataPath + "/" + "game.dat";
        if (File.Exists(sfilename))
        {
            try
            {
                File.Delete(sfilename);
                return 0;
            }
            catch (IOException e)
            {
                Console.WriteLine(e.Message);
                return -1;
            }
        }
        return 1;
    }

    /// <summary>
    /// 初始化遊戲狀態
    /// </summary>
    /// <returns> 0 = 第一次遊戲
    ///           1 = 已存在Save file</returns>
    public int Init()
    {
        string sfilename = Application.persistentDataPath + "/" + "game.dat";
        if (File.Exists(sfilename))
        {
            Load("game.dat");

            return 1;
        }
        else
        {
            FirstTimeEnterGameInit();

            return 0;
        }
    }
    
    public void FirstTimeEnterGameInit()
    {
        // A subscribed callback fully replaces the default setup, so it must add a weapon and set
        // DefaultWeapon itself.
        if (OnFirstTimeEnterGameInit != null)
            OnFirstTimeEnterGameInit(this);
        else
        {
            m_Weapons.Add(1); // add default weapon
            m_DefaultWeapon = 1;
        }
    }

    public void Save()
    {
        _Save("game.dat");
    }

    protected override bool _Save(string filename)
    {
        FileStream fs = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Create, FileAccess.Write);
        BinaryWriter bw = new BinaryWriter(fs);

        // header
        CGameInfoHeader header = new CGameInfoHeader();
        header.m_BuildNo.MajorBuildNo = BuildNo.MajorBuildNo;
        header.m_BuildNo.BuildNo = BuildNo.BuildNo;
        header.m_BuildNo.SubBuildNo = BuildNo.SubBuildNo;
        header.Save(bw);

        // The content is serialized to memory first so it can be encrypted as one block. Its
        // length is written ahead of the bytes so that _Load knows how many bytes to read back.
        MemoryStream ms = new MemoryStream();
        BinaryWriter bwms = new BinaryWriter(ms);
        _SaveContent(bwms);

        byte[] data = Encrypt.encrypt(ms.GetBuffer(), "SAVE_FILE_KEY_PLACEHOLDER");
        int l = data.Length;
        bw.Write(l);
        fs.Write(data, 0, data.Length);

        bw.Close();
        fs.Close();

        return true;
    }

    protected override bool _Load(string filename)
    {
        FileStream fs = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Open, FileAccess.Read);
        try
        {
            BinaryReader br = new BinaryReader(fs);

            // read header
            CGameInfoHeader gmInfoHeader = new CGameInfoHeader();
            gmInfoHeader.Load(br);

            // Reads the length prefix and then the encrypted block, matching the order in which
            // _Save wrote them after the header.
            int l = br.ReadInt32();
            byte[] data = new byte[l];
            int count = fs.Read(data, 0, l);
            byte[] decrypted = Encrypt.decrypt(data, "SAVE_FILE_KEY_PLACEHOLDER");
            MemoryStream ms = new MemoryStream(decrypted);
            BinaryReader brms = new BinaryReader(ms);

            if (gmInfoHeader.m_BuildNo.IsOlderThan(
                BuildNo.MajorBuildNo, BuildNo.BuildNo, BuildNo.SubBuildNo))
            {
                _LoadContent(brms, gmInfoHeader);
            }
            else if (gmInfoHeader.m_BuildNo.IsNewerThan(
                BuildNo.MajorBuildNo, BuildNo.BuildNo, BuildNo.SubBuildNo))
            {
                _LoadContent(brms, gmInfoHeader);
            }
            else
            {
                _LoadContent(brms, gmInfoHeader);
            }
        }
        finally
        {
            // A truncated or broken file throws on the way; the file is closed all the same.
            fs.Close();
        }

        return true;
    }

    /// <summary>
    /// Removes weapon 3 if it is owned, and moves the default weapon to 2 when that is owned,
    /// otherwise to 1. It then always adds 10 IAP diamonds, even when weapon 3 was not owned, and
    /// fires the callback.
    /// </summary>
    private void _RemoveWeapon3AndGiveReward()
    {
        if (Weapons.Contains(3))
        {
            Weapons.Remove(3);
            if (m_DefaultWeapon == 3)
            { // change default weapon
                if (Weapons.Contains(2))
                    m_DefaultWeapon = 2;
                else
                    m_DefaultWeapon = 1;
            }
        }
        IAPDiamond += 10;

        if (OnRemoveWeapon3AndGiveReward != null)
            OnRemoveWeapon3AndGiveReward();
    }
}
