/*
 * Drives the game through PlayedGame, one new instance per test, covering each action a player can
 * take from launch to exit. Each test sends a list of commands to Run and checks the printed
 * output, mostly through Screens, which yields one text per "show" in order. Some tests seed or
 * read the prefs file, and a later Run in the same test starts from what the earlier one saved.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static PlayedGame;

/// <summary>
/// One test for each thing a player can do, through play/ as the player runs it.
/// </summary>
public class JobTests : IDisposable
{
    private readonly PlayedGame game = new PlayedGame();

    public void Dispose()
    {
        game.Dispose();
    }

    [Fact]
    public void LaunchPlaysMusicOpensTheInfoPanelAndTurnsTheMountain()
    {
        string output = game.Run("show", "wait 1", "show");
        string[] screens = Screens(output);
        // The ^ anchors the music to the very first line of output, at a volume of 0.8.
        Assert.Matches(@"^sound: BGM_[0-2] at 0\.8\n", output);
        Assert.Contains("image Canvas/PanelContainer/Cnmb/Title: UI_Panel_Cnmb_Info_Eng", screens[0]);
        Assert.Contains("can't click Canvas/ButtonContainer/Continue", screens[0]);
        // The mountain turns one unit per second: 0.02 at launch and 1.02 after wait 1.
        Assert.Contains("mountain: turn 0.02,", screens[0]);
        Assert.Contains("mountain: turn 1.02,", screens[1]);
        // Depends on the machine's clock: December to February expects the winter texture with
        // snow on 4, any other month none and 0.
        bool winter = DateTime.Now.Month == 12 || DateTime.Now.Month <= 2;
        Assert.Contains(winter ? "texture Mountain_Albed_Winter, snow on 4" : "texture none, snow on 0", screens[0]);
    }

    [Fact]
    public void StartWithNoSavedGameLaysTheDisksOnAAndCountsDownBeforeTheTimer()
    {
        // The countdown runs 3, 2, 1 over the first three seconds, so after 1 + 1 + 3 = 5 seconds
        // the timer shows 2. Step 0/7 has 7 = 2^3 - 1, the fewest moves for three disks.
        string[] screens = Screens(game.Run(Start, "show", "wait 1", "show", "wait 1", "show", "wait 3", "show"));
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC, 1 DiskC\npillar B: \npillar C: \n", screens[0]);
        Assert.Contains("text Canvas/InfoBarContainer/Level/Text: 0/3/3\n", screens[0]);
        Assert.Contains("text Canvas/InfoBarContainer/Time/Text: 00:00:00\n", screens[0]);
        Assert.Contains("text Canvas/InfoBarContainer/Step/Text: 0/7\n", screens[0]);
        Assert.Contains("text Canvas/PanelContainer/CountDown/Title: 3\n", screens[0]);
        Assert.Contains("CountDown/Title: 2\n", screens[1]);
        Assert.Contains("CountDown/Title: 1\n", screens[2]);
        Assert.DoesNotContain("CountDown", screens[3]);
        Assert.Contains("Time/Text: 00:00:02\n", screens[3]);
    }

    [Fact]
    public void MovesCountStepsAndCompletedDisksAndABiggerDiskOnASmallerIsRefused()
    {
        string[] screens = Screens(game.Run([Start, "wait 4", .. Move("A", "C"), "show", .. Move("C", "C"), "show", .. Move("A", "C"), "show"]));
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC\npillar B: \npillar C: 1 DiskC\n", screens[0]);
        Assert.Contains("Level/Text: 1/3/3\n", screens[0]);
        Assert.Contains("Step/Text: 1/7\n", screens[0]);
        // The lift and drop sounds, both at 0.4, print just ahead of the scene line of the show
        // that follows.
        Assert.Contains("sound: DiskPopup at 0.4\nsound: DiskDropdown at 0.4\nscene: Main\n", screens[0]);
        // Dropping a disk back on the pillar it came from counts no step, so the count stays at
        // 1/7.
        Assert.Contains("pillar C: 1 DiskC\n", screens[1]);
        Assert.Contains("Level/Text: 1/3/3\n", screens[1]);
        Assert.Contains("Step/Text: 1/7\n", screens[1]);
        // Disk 2 onto disk 1 is refused: it stays held and StackPushError sounds.
        Assert.Contains("pillar A: 3 DiskC\nheld: 2 DiskC\n", screens[2]);
        Assert.Contains("sound: StackPushError at 0.8\n", screens[2]);
    }

    [Fact]
    public void ASolvedLevelOpensThePerfectDialogCountingStepsAndNextChallengeRaisesTheLevel()
    {
        // Right after the solve, the dialog counts up from 1 and its Next button can't be clicked.
        // A second later it reads 7 / 7, the button works and the third Level number has risen
        // from 3 to 4. Next then lays out four disks with 15 = 2^4 - 1 as the best.
        string[] screens = Screens(game.Run([.. SolveLevel3, "show", "wait 1", "show", "click Canvas/PanelContainer/CompletedDialog/NextChallengeBtn", "show"]));
        Assert.Contains("image Canvas/PanelContainer/CompletedDialog/Title_CompletedDialog: UI_CompletedDialog_Title_Perfect_Eng", screens[0]);
        Assert.Contains("text Canvas/PanelContainer/CompletedDialog/StepCounter/Counter: 1 / 7\n", screens[0]);
        Assert.Contains("can't click Canvas/PanelContainer/CompletedDialog/NextChallengeBtn\n", screens[0]);
        Assert.Contains("StepCounter/Counter: 7 / 7\n", screens[1]);
        Assert.Contains("Level/Text: 3/3/4\n", screens[1]);
        Assert.DoesNotContain("can't click Canvas/PanelContainer/CompletedDialog/NextChallengeBtn", screens[1]);
        Assert.Contains("pillar A: 4 DiskC, 3 DiskC, 2 DiskC, 1 DiskC\n", screens[2]);
        Assert.Contains("Level/Text: 0/4/4\n", screens[2]);
        Assert.Contains("Step/Text: 0/15\n", screens[2]);
    }

    [Fact]
    public void BackToMenuSavesTheGameWhichContinueRestoresAndStartAsksBeforeANewOne()
    {
        // Tapping A's DiskCollect lifts disk 2, which is still held when Cancel closes the dialog,
        // and after Ok and Continue it is back on A. With a save on hand, Start asks first: Cancel
        // keeps the save, Ok lays out a new level.
        string output = game.Run([Start, "wait 4", .. Move("A", "C"), "tap Hanoi/Plates/AZone/DiskCollect",
            "click Canvas/ButtonContainer/BackMainMenu/Button", "show", "click Canvas/PanelContainer/BackToMenu/Btn_Cancel", "show",
            "click Canvas/ButtonContainer/BackMainMenu/Button", "click Canvas/PanelContainer/BackToMenu/Btn_Ok", "show",
            "click Canvas/ButtonContainer/Continue", "show",
            "click Canvas/ButtonContainer/BackMainMenu/Button", "click Canvas/PanelContainer/BackToMenu/Btn_Ok",
            Start, "show", "click Canvas/PanelContainer/NewGame/Btn_Cancel", Start, "click Canvas/PanelContainer/NewGame/Btn_Ok", "show"]);
        string[] screens = Screens(output);
        Assert.Contains("image Canvas/PanelContainer/BackToMenu/Title_BackToMenu: UI_QuestionDialog_Title_BackToMenu_Eng", screens[0]);
        Assert.Contains("scene: Main\n", screens[1]);
        Assert.DoesNotContain("BackToMenu", screens[1]);
        Assert.Contains("held: 2 DiskC\n", screens[1]);
        Assert.Contains("scene: Start\n", screens[2]);
        Assert.DoesNotContain("can't click Canvas/ButtonContainer/Continue", screens[2]);
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC\npillar B: \npillar C: 1 DiskC\n", screens[3]);
        Assert.Contains("Step/Text: 1/7\n", screens[3]);
        Assert.Contains("image Canvas/PanelContainer/NewGame/Title: UI_QuestionDialog_Title_NewGame_Eng", screens[4]);
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC, 1 DiskC\npillar B: \npillar C: \n", screens[5]);
        // Music starts once in the whole run, however often the scene changes.
        Assert.Single(Regex.Matches(output, "sound: BGM_"));
    }

    [Fact]
    public void ResetGameAsksThenStartsTheLevelAfresh()
    {
        string[] screens = Screens(game.Run([Start, "wait 4", .. Move("A", "C"), "click Canvas/ButtonContainer/ResetGame/Button", "show", "click Canvas/PanelContainer/ResetGame/Btn_Ok", "show"]));
        Assert.Contains("image Canvas/PanelContainer/ResetGame/Title_ResetGame: UI_QuestionDialog_Title_ResetGame_Eng", screens[0]);
        Assert.Contains("pillar C: 1 DiskC\n", screens[0]);
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC, 1 DiskC\npillar B: \npillar C: \n", screens[1]);
        Assert.Contains("Step/Text: 0/7\n", screens[1]);
        Assert.Contains("CountDown/Title: 3\n", screens[1]);
    }

    [Fact]
    public void OptionsOkSavesVolumesLanguageAndAnUnlockedLevelAndCancelDrops()
    {
        const string options = "click Canvas/PanelContainer/Options/";
        // Each arrow moves its setting one step, so sound goes from 0.8 to 0.7 and music from 0.8
        // to 0.9. Level 4 and the next difficulty show as locked before they are unlocked, and the
        // reopened panel has level 3 and Normal. Cancel drops the sound change made just before
        // it.
        string[] screens = Screens(game.Run("click Canvas/ButtonContainer/Options", options + "ItemSound/BtnLeft", options + "ItemMusic/BtnRight",
            options + "ItemLanguage/BtnRight", options + "ItemLevel/BtnRight", options + "ItemDifficulty/BtnRight", "show", options + "Btn_Ok", "show",
            "click Canvas/ButtonContainer/Options", options + "ItemSound/BtnLeft", options + "Btn_Cancel", "click Canvas/ButtonContainer/Options", "show"));
        Assert.Contains("image Canvas/PanelContainer/Options/ItemSound/SoundVolume: none, fill 0.7\n", screens[0]);
        Assert.Contains("image Canvas/PanelContainer/Options/ItemMusic/MusicVolume: none, fill 0.9\n", screens[0]);
        Assert.Contains("image Canvas/PanelContainer/Options/ItemLanguage/LanguageType: UI_Options_Language_E_Chinese", screens[0]);
        Assert.Contains("text Canvas/PanelContainer/Options/ItemLevel/LevelNumber: 4\n", screens[0]);
        Assert.Contains("image Canvas/PanelContainer/Options/ItemLevel/LevelLocked", screens[0]);
        Assert.Contains("image Canvas/PanelContainer/Options/ItemDifficulty/DifficultyLocked", screens[0]);
        Assert.Contains("image Canvas/ButtonContainer/Start: UI_MainMenu_Chs_Start", screens[1]);
        Assert.Contains("SoundVolume: none, fill 0.7\n", screens[2]);
        Assert.Contains("LevelNumber: 3\n", screens[2]);
        Assert.Contains("DifficultyType: UI_Options_Difficulty_C_Normal", screens[2]);
        Assert.Contains("Title_Sound: UI_Options_Title_Chs_Sound", screens[2]);
        // Solving level 3 unlocks level 4, so this time Ok keeps the raised level and play
        // restarts with four disks.
        screens = Screens(game.Run([.. SolveLevel3, "wait 1", "click Canvas/ButtonContainer/Options/Button", options + "ItemLevel/BtnRight", options + "Btn_Ok", "show"]));
        // A Run with no commands shows that launch uses the saved music volume of 0.9.
        Assert.Matches(@"^sound: BGM_[0-2] at 0\.9\n", game.Run());
        Assert.Contains("pillar A: 4 DiskC, 3 DiskC, 2 DiskC, 1 DiskC\n", screens[0]);
        Assert.Contains("Level/Text: 0/4/4\n", screens[0]);
    }

    [Fact]
    public void AchievementsCountUpToTheirValuesAgainstTheirNextTargets()
    {
        // The panel counts up: MoveTimes shows 4 on opening and 7 a second later, the moves of the
        // solve, with a fill of 7 / 100 = 0.07.
        string[] screens = Screens(game.Run([.. SolveLevel3, "wait 1", "click Canvas/ButtonContainer/Achievement/Button", "show", "wait 1", "show"]));
        Assert.Contains("text Canvas/PanelContainer/Achievement/MoveTimes/Level: 4 / 100\n", screens[0]);
        Assert.Contains("image Canvas/PanelContainer/Achievement/MoveTimes/Title: UI_Achievement_Title_MoveTimes_Eng", screens[1]);
        Assert.Contains("text Canvas/PanelContainer/Achievement/FirstCompleted/Level: 1 / 5\n", screens[1]);
        Assert.Contains("text Canvas/PanelContainer/Achievement/PerfectCompleted/Level: 1 / 5\n", screens[1]);
        Assert.Contains("text Canvas/PanelContainer/Achievement/MoveTimes/Level: 7 / 100\n", screens[1]);
        Assert.Contains("image Canvas/PanelContainer/Achievement/MoveTimes/Fill: none, fill 0.07\n", screens[1]);
        Assert.Contains("text Canvas/PanelContainer/Achievement/UnlockTimes/Level: 0 / 100\n", screens[1]);
        Assert.Contains("text Canvas/PanelContainer/Achievement/WasteStep/Level: 0 / 50\n", screens[1]);
        Assert.Contains("text Canvas/PanelContainer/Achievement/WasteTime/Level: 0 / 30\n", screens[1]);
    }

    [Fact]
    public void RankingDonateAndInfoPanelsOpenAndExitAsksThenQuitsAndSaves()
    {
        // Once Exit's Ok quits, the final show prints no screen, so five shows give four screens.
        // Quitting also writes MoveTimes to the prefs file.
        string output = game.Run("click Canvas/ButtonContainer/Ranking", "show", "click Canvas/PanelContainer/Ranking/Btn_Ok",
            "click Canvas/ButtonContainer/Donate/BtnDonate", "show", "click Canvas/PanelContainer/Donate/Btn_Ok",
            "click Canvas/ButtonContainer/CNMB", "show", "click Canvas/PanelContainer/Cnmb/Btn_Ok", "click Canvas/ButtonContainer/Achievement",
            "click Canvas/ButtonContainer/Exit", "show", "click Canvas/PanelContainer/ExitConfirm/Btn_Cancel", "click Canvas/ButtonContainer/Exit",
            "click Canvas/PanelContainer/ExitConfirm/Btn_Ok", "show");
        string[] screens = Screens(output);
        Assert.Contains("image Canvas/PanelContainer/Ranking/Title: UI_Panel_RankingNotice_Eng", screens[0]);
        Assert.Contains("image Canvas/PanelContainer/Donate/Btn_Ok", screens[1]);
        Assert.Contains("image Canvas/PanelContainer/Cnmb/Title: UI_Panel_Cnmb_Info_Eng", screens[2]);
        Assert.Contains("image Canvas/PanelContainer/ExitConfirm/Title: UI_QuestionDialog_Title_ExitGame_Eng", screens[3]);
        Assert.Equal(4, screens.Length);
        Assert.Contains("MoveTimes\tint\t0", File.ReadAllText(game.PrefsFile));
    }

    [Fact]
    public void TheTimeBarCountsSecondsWhilePlayingAndStopsWhileAPanelIsOpen()
    {
        // 5 seconds less the 3-second countdown shows 2. The 5 seconds with Options open add
        // nothing, and 2 more after Cancel reach 4.
        string[] screens = Screens(game.Run(Start, "wait 5", "show", "click Canvas/ButtonContainer/Options/Button", "wait 5", "show", "click Canvas/PanelContainer/Options/Btn_Cancel", "wait 2", "show"));
        Assert.Contains("Time/Text: 00:00:02\n", screens[0]);
        Assert.Contains("Time/Text: 00:00:02\n", screens[1]);
        Assert.Contains("Time/Text: 00:00:04\n", screens[2]);
    }

    [Fact]
    public void HardModeDrainsTheEnergyAndLocksADiskAtAThird()
    {
        // Fill starts at 0.99 and reads 0.35 after 116 seconds with no lock yet; within 4 more
        // seconds the Warning sound, the lock and an arrow over B or C all appear.
        string[] screens = Screens(game.Run([.. HardMode, "show", "wait 116", "show", "wait 4", "show"]));
        Assert.Contains("image Canvas/ButtonContainer/Energy/Value: none, fill 0.99\n", screens[0]);
        Assert.Contains("Energy/Value: none, fill 0.35\n", screens[1]);
        Assert.DoesNotContain("DiskLock", screens[1]);
        Assert.DoesNotContain("Warning", screens[1]);
        Assert.Contains("sound: Warning at 0.8\n", screens[2]);
        Assert.Contains("DiskLock", screens[2]);
        Assert.Matches("unlock arrow over [BC]\n", screens[2]);
    }

    [Fact]
    public void TheRollButtonLocksAndFreesTheCamera()
    {
        // Locked, a drag of 100 leaves the plates at 0; freed, the same drag turns them by -50,
        // half the drag with its sign turned.
        string[] screens = Screens(game.Run(Start, "wait 4", "click Canvas/ButtonContainer/Roll/Button", "drag 100 0", "show", "click Canvas/ButtonContainer/Roll/Button", "drag 100 0", "show"));
        Assert.Contains("image Canvas/ButtonContainer/Roll/Button: UI_Btn_RollLocked,", screens[0]);
        Assert.Contains("plates turn 0\n", screens[0]);
        Assert.Contains("image Canvas/ButtonContainer/Roll/Button: UI_Btn_Roll,", screens[1]);
        Assert.Contains("plates turn -50\n", screens[1]);
    }

    [Fact]
    public void DragTurnsThePlatesAndMovesTheCameraAndWheelAndPinchZoomWithinBounds()
    {
        // The camera height stops at 15 going up and at 1 coming down. The wheel moves z one unit
        // per step, from -10 by 5 to -5. The zoom stops at -3, and it reads -14 after scroll -30
        // and pinch 1000.
        string[] screens = Screens(game.Run(Start, "wait 4", "drag 100 -100", "show", "drag 0 -1000", "show", "drag 0 1000", "scroll 5", "show", "scroll 20", "show", "scroll -30", "pinch 1000", "show"));
        Assert.Contains("camera: (0.00, 7.00, -10.00), plates turn -50\n", screens[0]);
        Assert.Contains("camera: (0.00, 15.00, -10.00)", screens[1]);
        Assert.Contains("camera: (0.00, 1.00, -5.00)", screens[2]);
        Assert.Contains("camera: (0.00, 1.00, -3.00)", screens[3]);
        Assert.Contains("camera: (0.00, 1.00, -14.00)", screens[4]);
        // With level 40 saved, the highest camera height rises from 15 to 18.75.
        File.WriteAllText(game.PrefsFile, "CurrentLevel\tint\t40\nUnlockLevel\tint\t40\n");
        string[] reset = ["click Canvas/ButtonContainer/ResetGame/Button", "click Canvas/PanelContainer/ResetGame/Btn_Ok", "wait 4"];
        screens = Screens(game.Run([Start, "wait 4", .. reset, .. reset, "drag 0 -1000", "show"]));
        Assert.Contains("camera: (0.00, 18.75, -10.00)", screens[0]);
    }

    [Fact]
    public void HoveringAClickableButtonSoundsAndAHeldOptionArrowKeepsFiring()
    {
        // Only Start sounds on hover, since Continue can't be clicked without a saved game.
        // Holding BtnLeft for 0.5 seconds fires it repeatedly: at least two clicks beyond the one
        // on Options, and the volume falls from 0.8 to 0.5 or lower, three or more steps of 0.1.
        string output = game.Run("hover Canvas/ButtonContainer/Start", "hover Canvas/ButtonContainer/Continue", "click Canvas/ButtonContainer/Options",
            "press Canvas/PanelContainer/Options/ItemSound/BtnLeft 0.5", "show");
        Assert.Single(Regex.Matches(output, "sound: ButtonOver at 0.8\n"));
        Assert.True(Regex.Matches(output, "sound: ButtonClick").Count >= 3);
        Assert.Matches(@"SoundVolume: none, fill 0\.[0-5]\n", output);
    }
}
