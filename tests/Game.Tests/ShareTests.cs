/*
 * Plays a continued run to the level clear screen and checks the offers that follow. These are the
 * share offer with its daily count of rewarded shares, the comment request and the fan-page
 * request. Each test also checks what these offers write to the save and log as analytics events.
 * ClearAt prepares the save and plays until the clear screen, and ProceedTo steps the clear
 * sequence to a chosen window, answering new-weapon and save dialogs on the way.
 */
using System;
using UnityEngine;
using Xunit;

public class ShareTests : PlayerFixture
{
    [Fact]
    public void ANewBest_OffersAShare_WhoseFeedPaysTheDaysReward()
    {
        // With no share saved, the offer pays 10 diamonds. One earlier share today lowers this to
        // 5 and the count shown by one, and four mean no offer.
        ClearAt(2, 300, info => info.Weapons.Add(2));
        ProceedTo("UIFBShareDialog");
        Assert.Contains("get 10 diamonds! (4 rewarded shares left today)", Run("dump UIFBShareDialog"));
        string shared = Run("click UIFBShareDialog/OK", "frames 8", "dump UIDialog");
        // The post goes to the feed with the current user name.
        Assert.Contains("FB post /me/feed {\"message\":\"" + Environment.UserName + " reached level ", shared);
        Assert.Contains("Your score was shared. You got 10 diamonds!", shared);
        Assert.Contains("Flurry event FacebookFeed {result=3, count=1, diamond=10}", shared);
        CGameInfo saved = ReadSave();
        Assert.Equal(10, saved.IAPDiamond);
        Assert.Equal(1, saved.FBShareCount);
        // FBShareDate holds the share's UTC ticks, and only the date part is compared.
        Assert.Equal(DateTime.UtcNow.Date, new DateTime(saved.FBShareDate).Date);

        // A second share from the clear screen on the same day is answered with "already shared".
        Assert.Contains("already shared", Run("click UIDialog/OK", "frames 2", "click UIClear/ShareBt", "frames 2", "dump UIDialog"));
    }

    [Fact]
    public void ACancelledOffer_GoesOn_AndTheShareButtonSharesTheSameWay()
    {
        // Today's ticks with count 1 make the day's count carry on from that earlier share.
        ClearAt(2, 300, info => { info.FBShareDate = DateTime.UtcNow.Ticks; info.FBShareCount = 1; });
        ProceedTo("UIFBShareDialog");
        Assert.Contains("get 5 diamonds! (3 rewarded shares left today)", Run("dump UIFBShareDialog"));
        Run("click UIFBShareDialog/Cancel", "frames 3");
        Assert.Null(GameObject.Find("UIFBShareDialog"));
        Assert.Contains("You got 5 diamonds!", Run("click UIClear/ShareBt", "frames 8", "dump UIDialog"));
        // A share through the button still pays and raises the count from 1 to 2.
        Assert.Equal(2, ReadSave().FBShareCount);
    }

    [Fact]
    public void PastTheDaysShares_NoOfferIsMade_AndAShareGivesNoReward()
    {
        ClearAt(2, 300, info => { info.FBShareDate = DateTime.UtcNow.Ticks; info.FBShareCount = 4; });
        ProceedTo("UIFBShareDialog");
        Assert.Null(GameObject.Find("UIFBShareDialog"));
        string shared = Run("click UIClear/ShareBt", "frames 8", "dump UIDialog");
        Assert.Contains("MainText \"Your score was shared.\"", shared);
        // Past the day's rewarded shares, the share still posts but logs result=1 and adds no
        // diamonds.
        Assert.Contains("Flurry event FacebookFeed {result=1}", shared);
        Assert.Equal(0, ReadSave().IAPDiamond);
    }

    [Fact]
    public void AtTheCommentLevel_OKOpensTheCommentPage_AndTheRewardWeaponFollows2sLater()
    {
        ClearAt(5, 300, info => info.Weapons.Add(2));
        ProceedTo("UIDialog");
        Assert.Contains("Please leave a comment!", Run("dump UIDialog"));
        // OK opens the comment page, and by the next check GiveComment and weapon 5 are already
        // saved.
        string ok = Run("click UIDialog/OK", "frames 2");
        Assert.Contains("Application.OpenURL https://example.com/game/comment", ok);
        Assert.Contains("Flurry event GoComment {bt=1}", ok);
        CGameInfo saved = ReadSave();
        Assert.True(saved.GiveComment);
        Assert.Contains(5, saved.Weapons);
        Assert.Null(GameObject.Find("UINewWeapon"));
        // The new weapon window stays hidden until 120 frames later.
        Assert.Contains("Thank you for your comment!", Run("frames 120", "dump UINewWeapon"));
        Assert.Contains("NewWeapon [ui_weapon_05]", Run("dump UINewWeapon"));
        Run("click UINewWeapon/OK");
        ProceedTo("UIFBShareDialog");
        Assert.NotNull(GameObject.Find("UIFBShareDialog"));
    }

    [Fact]
    public void AtTheFanPageLevel_OKOpensTheFanPage_AndCancelGoesOn()
    {
        ClearAt(10, 300, info => { info.Weapons.Add(2); info.Weapons.Add(3); info.GiveComment = true; });
        ProceedTo("UIDialog");
        Assert.Contains("Join our fan page", Run("dump UIDialog"));
        // Cancel logs bt=0, leaves GoFacebook false and lets the sequence go on.
        Assert.Contains("Flurry event GoFacebook {bt=0}", Run("click UIDialog/Cancel1", "frames 2"));
        Assert.False(ReadSave().GoFacebook);
        ProceedTo("UIFBShareDialog");
        Assert.NotNull(GameObject.Find("UIFBShareDialog"));

        // Calling GoFacebook directly raises the fan-page request again.
        CGameUI.GoFacebook();
        string ok = Run("frames 2", "click UIDialog/OK", "frames 2");
        Assert.Contains("Application.OpenURL https://example.com/game/fanpage", ok);
        Assert.True(ReadSave().GoFacebook);

        // Marks where the output of the calls below begins.
        int given = Output.Length;
        CGameUI.GoComment();
        CGameUI.GoFacebook();
        Run("frames 2");
        // GoComment and GoFacebook called one after the other open both pages in call order, and
        // no dialog is left open.
        Assert.Contains("Application.OpenURL https://example.com/game/comment\nApplication.OpenURL https://example.com/game/fanpage", Output.Substring(given));
        Assert.Null(GameObject.Find("UIDialog"));
    }
}
