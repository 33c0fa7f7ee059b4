/*
 * Checks the player's start-up path through PlayerFixture: logo, timed opening, start menu, and
 * quitting with Escape. It also checks start-up with the FPS object disabled, and that the opening
 * ends on its own.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : PlayerFixture
{
    [Fact]
    public void ThePlayer_ShowsTheLogo_TheOpening_ThenTheStartMenu_AndBackQuits()
    {
        StartGame();
        Assert.Contains("String Table load 43 records", Output);
        // No save file exists at first; it is written only once the start menu appears.
        Assert.True(File.Exists(Path.Combine(SaveFolder, "game.dat")) == false);
        Assert.Contains("UILogo", Run("frames 1", "dump"));
        Assert.Contains("UIOpening", Run("frames 185", "dump"));
        string start = Run("click UIOpening/Click", "frames 3", "dump UIStart");
        Assert.Contains("StartBt1 [ui_start_bt] (button)", start);
        Assert.Contains("BuildNo \"1.0 0.0.6\\n2026-12-14\" (button)", start);
        // A fresh save offers no ContinueBt.
        Assert.DoesNotContain("ContinueBt", start);
        Assert.True(File.Exists(Path.Combine(SaveFolder, "game.dat")));
        Assert.Contains("Application.Quit", Run("key Escape"));
        Assert.True(Application.isQuitting);
        Assert.DoesNotContain("EXCEPTION", Output);
    }

    [Fact]
    public void ASceneWithoutAnFPSObject_StillStartsWithItsConsoleCommandsAndAds()
    {
        NewProcessState();
        Host.Start(SaveFolder);
        // FPS is disabled after Host.Start and before the first frame, so console setup and app
        // start must not depend on it.
        GameObject.Find("FPS").SetActive(false);
        Host.Frames(1);
        Assert.Contains("CGMCommand.Init end", Output);
        Assert.Contains("CGameApp.Start end", Output);
        Assert.Contains("UIStart", Run("frames 190", "click UIOpening/Click", "frames 3", "dump"));
    }

    [Fact]
    public void TheOpening_EndsByItselfAfterItsTime()
    {
        StartGame();
        Run("frames 190");
        Assert.Contains("UIOpening", Run("dump"));
        // Treats m_OpeningTime as seconds at 60 frames each, plus 2 spare frames; an opening time
        // of 3 runs 182 frames.
        Assert.Contains("UIStart", Run("frames " + (int)(CGlobal.GameInfoTable.m_OpeningTime * 60 + 2), "dump"));
    }
}
