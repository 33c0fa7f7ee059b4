/*
 * Drives the running game through the fixture's command runner and checks the start menu, options,
 * dialogs, debug console and back key. A command can click, press a key, step frames or dump a UI
 * tree, and each test checks what the dumps print and the state left in CGameApp.App and the save
 * file. Every test reaches the menu through StartToMenu. Tests that need a prepared save call
 * WriteSave before that, because the game reads the save as it starts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so each test gets its own temporary save folder and
/// an empty output capture.
/// </summary>
public class MenuTests : PlayerFixture
{
    [Fact]
    public void StartMenu_WithAContinuePoint_ShowsNewGameAndContinue_AndChangeWeaponSavesTheNextOwned()
    {
        // WriteSave has already added weapon 1 and made it the default, so the owned weapons are
        // 1, 2 and 4 with 2 selected, and ContinueLevel 2 gives a continue point.
        WriteSave(info => { info.ContinueLevel = 2; info.Weapons.Add(2); info.Weapons.Add(4); info.DefaultWeapon = 2; });
        StartToMenu();
        string menu = Run("dump UIStart");
        Assert.Contains("StartBt2 [ui_start_bt] (button)", menu);
        Assert.Contains("ContinueBt [ui_start_bt] (button)", menu);
        // With a continue point, the new game button is listed as StartBt2 and StartBt1 is not
        // there at all.
        Assert.DoesNotContain("StartBt1", menu);
        Assert.Contains("Weapon [ui_weapon_02]", menu);

        // Change weapon steps from 2 to the next owned weapon, 4, and writes it to the save at
        // once, as ReadSave shows with no further action.
        Assert.Contains("Weapon [ui_weapon_04]", Run("click UIStart/WeaponSelect/ChangeWeaponBt", "dump UIStart"));
        Assert.Equal(4, ReadSave().DefaultWeapon);
        // From 4, the highest owned weapon, the choice wraps around to 1.
        Assert.Contains("Weapon [ui_weapon_01]", Run("click UIStart/WeaponSelect/ChangeWeaponBt", "dump UIStart"));
    }

    [Fact]
    public void StartMenu_AfterAnOldSavesMigration_ShowsGive10DiamondsOnce()
    {
        // A save marked sub-build 4 is migrated as it loads, and the migration adds 10 diamonds,
        // as SaveFileTests checks.
        WriteSave(info => info.BuildNo.SubBuildNo = 4);
        StartToMenu();
        Assert.Contains("Here are 10 diamonds", Run("dump UIDialog"));
        Assert.DoesNotContain("UIDialog", Run("click UIDialog/OK", "frames 2", "dump"));
        // The written save sets no diamonds, so all 10 come from the migration.
        Assert.Equal(10, CGameApp.App.gameinfo.IAPDiamond);
        // Going through options and back to the start menu does not raise the reward dialog again.
        Assert.DoesNotContain("UIDialog", Run("click UIStart/OptionBt", "frames 2", "click UIOption/CloseBt", "frames 2", "dump"));
    }

    [Fact]
    public void Options_SoundAndMusic_MuteTheirChannels_AndAStartedAgainPlayerComesUpMuted()
    {
        StartToMenu();
        // Opened from the start menu, options has no button back to the main menu.
        string option = Run("click UIStart/OptionBt", "frames 2", "dump UIOption");
        Assert.DoesNotContain("BackMainMenuBt", option);
        Assert.Contains("SoundBt [ui_option_sound_on]", option);
        option = Run("click UIOption/SoundBt", "click UIOption/MusicBt", "dump UIOption");
        Assert.Contains("SoundBt [ui_option_sound_off]", option);
        Assert.Contains("MusicBt [ui_option_music_off]", option);
        Assert.True(CGameApp.App.soundmute);
        Assert.True(CGameApp.App.musicmute);
        // The save's SoundOn follows the toggle at once.
        Assert.False(ReadSave().SoundOn);

        Assert.Contains("OptionBt [ui_option_bt] (button)", Run("key Escape", "frames 2", "dump UIStart"));
        Assert.DoesNotContain("UIOption", Run("dump"));

        // This restarts the game on the same save folder, and both channels come up muted after
        // one frame.
        StartGame();
        Run("frames 1");
        Assert.True(CGameApp.App.soundmute);
        Assert.True(CGameApp.App.musicmute);
    }

    [Fact]
    public void Dialogs_RunTheirCallbacks_CloseOnTheNextFrame_AndBackAnswersCancel()
    {
        StartToMenu();
        // The callbacks write into answers, so the order in which they run can be checked.
        List<string> answers = new List<string>();
        CDialogSet second = new CDialogSet(CDialogSet.eType.YesNo);
        second.Text = "second";
        second.OnOK = h => answers.Add("yes");
        second.OnCancel = h => answers.Add("no");
        CDialogSet first = new CDialogSet(CDialogSet.eType.OKCancel);
        first.Text = "first";
        first.ShowCheckBox = true;
        first.CheckInfo = new CCheckInfo(false, "tip");
        // OK on the first dialog opens the second from inside its callback, and the second then
        // shows in its place.
        first.OnOK = h => { answers.Add("ok"); CGameApp.App.OpenDialog(second); };
        CGameApp.App.OpenDialog(first);

        string dialog = Run("frames 2", "dump UIDialog");
        Assert.Contains("MainText \"first\"", dialog);
        Assert.Contains("CancelText \"Cancel\"", dialog);
        // Clicking the check box flips the CCheckInfo that was passed in, from false to true.
        Assert.Contains("Sprite [ui_check_on]", Run("click UIDialog/CheckBox", "dump UIDialog"));
        Assert.True(first.CheckInfo.Check);

        Run("click UIDialog/OK");
        // OnOK runs at the click itself, before any frame has passed.
        Assert.Equal(new[] { "ok" }, answers);
        dialog = Run("frames 2", "dump UIDialog");
        Assert.Contains("MainText \"second\"", dialog);
        Assert.Contains("OKText \"Yes\"", dialog);
        // Escape on a yes/no dialog runs OnCancel, which adds "no", and the dialog closes.
        Run("key Escape", "frames 2");
        Assert.Equal(new[] { "ok", "no" }, answers);
        Assert.DoesNotContain("UIDialog", Run("dump"));
    }

    [Fact]
    public void TheConsole_OpensWithZ_OrTheHiddenOrder_AndRunsTypedCommands()
    {
        StartToMenu();
        // Typed commands are refused while the console is closed.
        Assert.Contains("the console is closed", Run("type uuid"));
        Run("key Z");
        Assert.True(DebugConsole.IsOpen);
        Assert.Contains("> fps enable True", Run("type fps"));
        Assert.Contains("> save f ok", Run("type save f"));
        CGameApp.App.gameinfo.TopScore = 99;
        Assert.Contains("> load f ok", Run("type load f"));
        // load replaces the in-memory info with what save f wrote, so the score set after that
        // save goes back to 0.
        Assert.Equal(0, CGameApp.App.gameinfo.TopScore);
        Assert.Contains("Flurry event Test123 {Test123Argu1=Test123ArguValue1", Run("type testflurry"));
        Assert.Contains("> autofire True", Run("type autofire"));
        // Turning autofire on also sets Time.timeScale to 25.
        Assert.Equal(25, Time.timeScale);
        Assert.Contains("> set diamond 5", Run("type diamond 5"));
        Assert.Contains("> delete save file ok", Run("type delsave"));
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(SaveFolder, "game.dat")));
        Run("key Z");
        Assert.False(DebugConsole.IsOpen);

        // Clicking build number, option button, control text and sound text in that order opens
        // the console without pressing Z.
        Run("click UIStart/BuildNo", "click UIStart/OptionBt", "frames 2", "click UIOption/ControlText", "click UIOption/SoundText");
        Assert.True(DebugConsole.IsOpen);
    }

    [Fact]
    public void TheBackKey_WorksAtMostOnceIn30Frames()
    {
        StartToMenu();
        Run("click UIStart/OptionBt", "frames 2", "key Escape", "frames 2");
        Assert.DoesNotContain("UIOption", Run("dump"));
        // This Escape comes within 30 frames of the last one and is ignored, so options stays
        // open.
        Run("click UIStart/OptionBt", "frames 2", "key Escape", "frames 2");
        Assert.Contains("UIOption", Run("dump"));
        // After 30 more frames, Escape closes options again.
        Assert.DoesNotContain("UIOption", Run("frames 30", "key Escape", "frames 2", "dump"));
    }
}
