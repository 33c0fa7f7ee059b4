/*
 * Drives the game through PlayerFixture's text commands (click, frames, dump, key, type) and
 * checks the shop, billing, ads and analytics. It reads the text those commands return, the Output
 * log, live objects and the save read back with ReadSave. Saves are seeded with WriteSave before
 * the game starts. GoogleIAB.PayNextPurchase marks the product that the next purchase pays for.
 * Shop tiles are reached by index under the Grid path prefix, as in IAPItemObj[1]/Bt.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests : PlayerFixture
{
    /// <summary>
    /// Tile paths are built as Grid plus IAPItemObj[n]/Bt, so a change to the panel hierarchy needs
    /// only this prefix changed.
    /// </summary>
    const string Grid = "UIIAP/Panel/Grid/";

    /// <summary>
    /// Reaches the start menu, then gives the shop five frames after the click to build before
    /// anything is dumped.
    /// </summary>
    void OpenShop()
    {
        StartToMenu();
        Run("click UIStart/IAPBt", "frames 5");
    }

    [Fact]
    public void TheShop_OpensFromTheStartMenu_WithATileForEachEnabledRow_AndItsTabs()
    {
        // The seeded 7 must appear as the header count, which shows that the shop reads the save.
        WriteSave(info => info.IAPDiamond = 7);
        OpenShop();
        string shop = Run("dump UIIAP");
        Assert.Contains("DiamondNum \"7\"", shop);
        // Counting by Split: four tiles give five pieces, so Length minus one is the number of
        // tiles.
        Assert.Equal(4, shop.Split("IAPItemObj").Length - 1);
        Assert.Contains("CenterStr1 \"60 diamonds\"", shop);
        Assert.Contains("BtLabel1 \"USD 0.99\"", shop);
        // The weapon tab replaces the tiles with its three rows, and one of its price labels reads
        // dx30.
        shop = Run("click UIIAP/WeaponBt", "dump UIIAP");
        Assert.Equal(3, shop.Split("IAPItemObj").Length - 1);
        Assert.Contains("BtLabel2 \"dx30\"", shop);
        Assert.Contains("MainImg [ui_weapon_03]", shop);
        Assert.Contains("CenterStr1 \"Free lottery\"", Run("click UIIAP/DiamondBt", "dump UIIAP"));
        Assert.Null(Run("click UIIAP/CloseBt", "frames 2", "key Escape") == null ? null : GameObject.Find("UIIAP"));
        // Reopens the shop and closes it with Escape instead of CloseBt; afterwards only the start
        // menu remains.
        Run("click UIStart/IAPBt", "frames 5", "frames 30", "key Escape", "frames 2");
        Assert.Null(GameObject.Find("UIIAP"));
        Assert.NotNull(GameObject.Find("UIStart"));
    }

    [Fact]
    public void Billing_ShowsTheSpinnerUntilTheInventory_CancelsUnpaidPurchases_AndCreditsAPaidOne()
    {
        StartToMenu();
        // One frame after opening, the loading spinner shows while the inventory is pending; three
        // frames later it is gone.
        Assert.Contains("Loading [ui_loading]", Run("click UIStart/IAPBt", "frames 1", "dump UIIAP"));
        Assert.DoesNotContain("Loading", Run("frames 3", "dump UIIAP"));

        // With no PayNextPurchase call, the purchase is cancelled and the diamond count stays 0.
        Assert.Contains("The purchase was cancelled.", Run("click " + Grid + "IAPItemObj[1]/Bt", "frames 3", "dump UIDialog"));
        Run("click UIDialog/OK", "frames 2");
        Assert.Equal(0, CGameApp.App.gameinfo.IAPDiamond);

        // Marks diamond_60 as paid, so the same tile click now credits 60 diamonds, updates the
        // header, writes the save and logs a Flurry Shop event.
        GoogleIAB.PayNextPurchase("diamond_60");
        string paid = Run("click " + Grid + "IAPItemObj[1]/Bt", "frames 3", "dump");
        Assert.Contains("Thank you for your purchase! You received 60 diamonds.", paid);
        Assert.Contains("DiamondNum \"60\"", paid);
        Assert.Equal(60, ReadSave().IAPDiamond);
        Assert.Contains("Flurry event Shop {type=Diamond, diamond_num=60}", Output);
        Run("click UIDialog/OK", "frames 2");

        GoogleIAB.PayNextPurchase("ad_free");
        // Tile 3 is the ad_free product; once paid, its bottom image changes, the save records
        // AdFree and IsADEnabled turns false.
        string adFree = Run("click " + Grid + "IAPItemObj[3]/Bt", "frames 3", "dump");
        Assert.Contains("AD removed", adFree);
        Assert.Contains("Ads are removed.", adFree);
        Assert.Contains("BottomImg [ui_shop_05]", Run("dump " + Grid + "IAPItemObj[3]"));
        Assert.True(ReadSave().AdFree);
        Assert.False(CGameApp.App.IsADEnabled());
    }

    [Fact]
    public void AWeaponForDiamonds_SpendsRunDiamondsFirst_AndNeedsEnoughDiamonds()
    {
        WriteSave(info => info.IAPDiamond = 40);
        StartFight();
        // Plays the fight until the clear screen appears, giving up after 60 * 200 = 12000 frames.
        RunUntil(() => GameObject.Find("UIClear") != null, 60 * 200);
        Run("frames 120", "click UIClear/IAPBt", "frames 5");
        // The seeded 40 plus what the fight earned shows as 60, so the run added 20 diamonds.
        Assert.Contains("DiamondNum \"60\"", Run("dump UIIAP"));
        // The first weapon costs 30: 60 minus 30 leaves 30, and the save then holds 30 with weapon
        // 4 added.
        string bought = Run("click UIIAP/WeaponBt", "click " + Grid + "IAPItemObj[0]/Bt", "frames 3", "dump");
        Assert.Contains("You bought a new weapon!", bought);
        Assert.Contains("NewWeapon [ui_weapon_04]", bought);
        Assert.Contains("DiamondNum \"30\"", bought);
        CGameInfo saved = ReadSave();
        Assert.Contains(4, saved.Weapons);
        Assert.Equal(30, saved.IAPDiamond);
        Run("click UINewWeapon/OK", "frames 2");
        // The weapon now owned can no longer be clicked, and the next one costs more than the 30
        // left.
        Assert.Contains("cannot click", Run("click " + Grid + "IAPItemObj[0]/Bt"));
        Assert.Contains("do not have enough diamonds", Run("click " + Grid + "IAPItemObj[1]/Bt", "frames 3", "dump UIDialog"));
        // Closing and reopening from the clear screen shows 30 again, so the spent diamonds stay
        // spent.
        Run("click UIDialog/OK", "frames 2", "click UIIAP/CloseBt", "frames 3", "click UIClear/IAPBt", "frames 5");
        Assert.Contains("DiamondNum \"30\"", Run("dump UIIAP"));
    }

    [Fact]
    public void TheFreeLottery_GivesDiamondsWhenDue_ThenCountsDownUntilTheNextTime()
    {
        OpenShop();
        // A fresh save has the lottery due, so the first tile pays out at once.
        string won = Run("click " + Grid + "IAPItemObj[0]/Bt", "frames 3", "dump UIDialog");
        int diamonds = CGameApp.App.gameinfo.IAPDiamond;
        Assert.Contains("You won " + diamonds + " diamonds!", won);
        Assert.Contains(diamonds, new[] { 5, 10, 20 });
        CGameInfo saved = ReadSave();
        Assert.Equal(diamonds, saved.IAPDiamond);
        // FreeGetNextTime is stored in DateTime.ToBinary form; the gap to now must be just under
        // 24 hours, with six minutes of slack for the test run.
        double hours = (DateTime.FromBinary(saved.FreeGetNextTime) - DateTime.UtcNow).TotalHours;
        Assert.InRange(hours, 23.9, 24);
        Run("click UIDialog/OK", "frames 70");
        // Seventy frames later the tile counts down and shows 23:59:5x.
        Assert.Contains("CenterStr2 \"23:59:5", Run("dump " + Grid + "IAPItemObj[0]"));
        Assert.Contains("not ready yet", Run("click " + Grid + "IAPItemObj[0]/Bt", "frames 3", "dump UIDialog"));
    }

    [Fact]
    public void Ads_StartOnTheFirstFrame_ScreensShowAndHideTheBanner_AndTheConsoleTogglesThem()
    {
        // The banner shows on the first frame and is hidden within five frames; it shows again
        // once the start menu is reached.
        StartGame();
        Assert.Contains("AD init ad-unit-key", Output);
        Assert.Contains("AD show type 1", Output);
        Assert.Contains("AD hide type 0", Run("frames 5"));
        Assert.Contains("AD show type 1", Run("frames 190", "click UIOpening/Click", "frames 40"));
        // Z opens the console; typing ad turns ads off and writes AdFree to the save.
        Run("key Z");
        Assert.Contains("> density=1", Run("type density"));
        Assert.Contains("> show ad False", Run("type ad"));
        Assert.True(ReadSave().AdFree);

        // Restarting from that save makes no ad object; toggling again turns ads back on and
        // clears AdFree.
        StartGame();
        Run("frames 5");
        Assert.Null(CGameApp.App.AD);
        Run("frames 230", "key Z");
        Assert.Contains("> show ad True", Run("type ad"));
        Assert.False(ReadSave().AdFree);
    }

    [Fact]
    public void OnAndroid_AnalyticsStartASession_AndLogTheFirstEnterOfANewSaveOnly()
    {
        StartToMenu();
        Assert.Contains("Flurry session started", Output);
        Assert.Contains("Flurry event FirstEnter", Output);
        // A second start reuses the save, so a session starts again but FirstEnter is not logged.
        StartGame();
        Assert.Contains("Flurry session started", Output);
        Assert.DoesNotContain("FirstEnter", Output);
    }

    [Fact]
    public void OffAndroid_NoAdIsMade_AndNoAnalyticsAreSent()
    {
        // The platform is set to Windows after Host.Start but before the first frame, so no ad is
        // created and nothing is sent to Flurry.
        NewProcessState();
        Host.Start(SaveFolder);
        Application.platform = RuntimePlatform.WindowsPlayer;
        string log = Run("frames 5");
        Assert.DoesNotContain("AD init", log);
        Assert.DoesNotContain("Flurry", log);
        Assert.Null(CGameApp.App.AD);
    }
}
