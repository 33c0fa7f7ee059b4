/*
 * Tests CGameInfo's save file directly, with no game running. It covers loading with no file, a
 * save and load round trip, the migration of a sub-build 4 save, and CBuildNo ordering. Each
 * instance points Application.persistentDataPath at its own temporary folder, so a game.dat
 * written by one test never reaches another.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests : IDisposable
{
    /// <summary>
    /// A new GUID for each instance keeps the folders of separate tests apart.
    /// </summary>
    string m_Folder = Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));

    public SaveFileTests()
    {
        Directory.CreateDirectory(m_Folder);
        Application.persistentDataPath = m_Folder;
    }

    public void Dispose()
    {
        Directory.Delete(m_Folder, true);
    }

    [Fact]
    public void Init_WithNoFile_RunsTheFirstTimeHandler_AndReturnsZero()
    {
        CGameInfo info = new CGameInfo();
        bool first = false;
        info.OnFirstTimeEnterGameInit = gi => first = true;
        // With no file, Init returns 0 and calls the first-time handler instead of reading; it
        // writes no file itself.
        Assert.Equal(0, info.Init());
        Assert.True(first);
        Assert.False(File.Exists(Path.Combine(m_Folder, "game.dat")));
    }

    [Fact]
    public void Save_ThenInit_OfAFreshInfo_ReadsTheSameValues()
    {
        CGameInfo info = new CGameInfo();
        info.FirstTimeEnterGameInit();
        info.Weapons.Add(4);
        info.DefaultWeapon = 4;
        info.MusicOn = false;
        info.TopScore = 12345;
        info.ContinueLevel = 2;
        info.ContinueLevelCount = 7;
        info.ContinueScore = 900;
        info.IAPDiamond = 33;
        info.LevelDiamond = 4;
        info.GiveComment = true;
        info.AdFree = true;
        info.FreeGetNextTime = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc).ToBinary();
        info.FBShareDate = 777;
        info.FBShareCount = 2;
        info.Save();

        CGameInfo read = new CGameInfo();
        // The handler throws, so a load that took the first-time path fails the test.
        read.OnFirstTimeEnterGameInit = gi => throw new InvalidOperationException("not a first run");
        Assert.Equal(1, read.Init());
        // The read set is {1, 4}, so FirstTimeEnterGameInit gave weapon 1.
        Assert.Equal(new[] { 1, 4 }, read.Weapons.OrderBy());
        Assert.Equal(4, read.DefaultWeapon);
        Assert.False(read.MusicOn);
        // SoundOn and GoFacebook were never set here, so they come back at the starting values
        // true and false.
        Assert.True(read.SoundOn);
        Assert.Equal(12345, read.TopScore);
        Assert.Equal(2, read.ContinueLevel);
        Assert.Equal(7, read.ContinueLevelCount);
        Assert.Equal(900, read.ContinueScore);
        // Diamond is IAPDiamond plus LevelDiamond: 33 + 4 = 37.
        Assert.Equal(37, read.Diamond);
        Assert.True(read.GiveComment);
        Assert.False(read.GoFacebook);
        Assert.True(read.AdFree);
        Assert.Equal(info.FreeGetNextTime, read.FreeGetNextTime);
        Assert.Equal(777, read.FBShareDate);
        Assert.Equal(2, read.FBShareCount);
        // The content is encrypted: the top score does not stand in the file as written.
        string bytes = BitConverter.ToString(File.ReadAllBytes(Path.Combine(m_Folder, "game.dat")));
        Assert.DoesNotContain(BitConverter.ToString(BitConverter.GetBytes(12345)), bytes);
    }

    [Fact]
    public void ASaveOfBuild004_LosesWeapon3_Gains10Diamonds_AndFiresTheHandler()
    {
        CGameInfo old = new CGameInfo();
        old.BuildNo.SubBuildNo = 4;
        old.Weapons.Add(1);
        old.Weapons.Add(3);
        old.DefaultWeapon = 3;
        old.IAPDiamond = 5;
        old.Save();

        CGameInfo read = new CGameInfo();
        bool fired = false;
        read.OnRemoveWeapon3AndGiveReward += () => fired = true;
        // During the load, weapon 3 is removed, the default falls back to 1, IAPDiamond goes from
        // 5 to 15, and the handler is raised.
        Assert.Equal(1, read.Init());
        Assert.True(fired);
        Assert.Equal(new[] { 1 }, read.Weapons.OrderBy());
        Assert.Equal(1, read.DefaultWeapon);
        Assert.Equal(15, read.IAPDiamond);
    }

    [Fact]
    public void BuildNo_ComparesMajorThenBuildThenSub()
    {
        CBuildNo build = new CBuildNo(1, 0, 0);
        // Comparison goes part by part from the major number, so 1.0.0 is newer than 0.9.9, and an
        // equal build is neither newer nor older.
        Assert.True(build.IsNewerThan(0, 9, 9));
        Assert.True(build.IsOlderThan(1, 0, 1));
        Assert.False(build.IsNewerThan(1, 0, 0));
        Assert.False(build.IsOlderThan(1, 0, 0));
    }
}

static class SetExtensions
{
    /// <summary>
    /// Copies the set into a new array sorted ascending, because HashSet order is unspecified, so
    /// Assert.Equal can compare it with an array.
    /// </summary>
    public static int[] OrderBy(this System.Collections.Generic.HashSet<int> set)
    {
        int[] items = new int[set.Count];
        set.CopyTo(items);
        Array.Sort(items);
        return items;
    }
}
