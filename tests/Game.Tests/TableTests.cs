/*
 * Calls CGlobal's static table loaders directly, without starting the player. It checks the
 * shipped rows they build: monsters linked to waypoints, weapons, levels, shop rows, strings and
 * wave templates.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TableTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the language info is loaded before every test,
    /// ahead of any table load.
    /// </summary>
    public TableTests()
    {
        CGlobal.LangInfo = Resources.Load("UI/Atlas/LanguageInfo", typeof(LanguageInfo)) as LanguageInfo;
    }

    [Fact]
    public void LoadTable_ReturnsZero_AndHoldsTheShippedRows()
    {
        // LoadTable returns 0 on success; monster 3's WayPoint must be the same object as
        // WayPointTable[1], so references are resolved, not copied.
        Assert.Equal(0, CGlobal.LoadTable());
        Assert.Equal(3, CGlobal.MonsterTable.Count);
        Assert.Same(CGlobal.WayPointTable[1], CGlobal.MonsterTable[3].WayPoint);
        Assert.True(CGlobal.WeaponTable.ContainsKey(CGlobal.GameInfoTable.InitialWeapon));
        Assert.True(CGlobal.WeaponTable.ContainsKey(42));
        Assert.NotNull(CGlobal.GameLevel[1, 0]);
        Assert.Equal("bgm_game1", CGlobal.GameInfoTable.m_BGMList[1].name);
        // The disabled row is left out; the product id comes from the string table.
        Assert.Equal(4, CGlobal.IAPData.DiamondList.Count);
        Assert.Equal(3, CGlobal.IAPData.WeaponList.Count);
        Assert.Equal(60, CGlobal.SellList.GetByIAPName("diamond_60").Amount);
        Assert.Equal(eSellUnitType.AdFree, CGlobal.IAPData.GetByIAPName("ad_free").m_Type);
        Assert.Equal(0, CGlobal.ConfigTable.TimeQueryType);
    }

    [Fact]
    public void GetStringValue_ReadsTheTable_AndBracketsAMissingKey()
    {
        // Strings need LoadTable first; a missing key comes back wrapped in brackets instead of
        // failing.
        CGlobal.LoadTable();
        Assert.Equal("OK", CGlobal.GetStringValue("okbt"));
        Assert.Equal("[no_such_key]", CGlobal.GetStringValue("no_such_key"));
    }

    [Fact]
    public void LoadWaveTable_FoldsTheRowsOfATemplateInFileOrder()
    {
        // Rows with the same template id join one CWaveTemplate in file order: template 1 gets
        // three rows, row 1 holds two positions, and position 9 of row 2 reads MobID 0.
        CGlobal.LoadWaveTable();
        CWaveTemplate first = CGlobal.WaveTable[1];
        Assert.Equal(3, first.RowNum);
        Assert.Equal(1, first.GetRow(0).GetPos(3).MobID);
        Assert.Equal(1, first.GetRow(0).GetPos(3).EnterMode);
        Assert.Equal(2, first.GetRow(1).Count);
        Assert.True(first.GetRow(1).GetPos(4).Random);
        Assert.Equal(150f, first.GetRow(2).GetPos(2).XOffset);
        Assert.Equal(0, first.GetRow(2).GetPos(9).MobID);
        Assert.Equal("WaveStart", CGlobal.WaveTable[2].GetRow(0).UIEffect);
    }
}
