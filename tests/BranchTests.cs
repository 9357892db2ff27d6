/*
 * Plays the game through PlayedGame and checks the screens that each "show" command prints, with a
 * new PlayedGame per test that Dispose tears down, since xUnit builds a new class instance for
 * every test. Two helpers read numbers out of a screen's text. Some tests run the game more than
 * once, so a later run sees what an earlier one left in the prefs file. The branches covered are a
 * wasteful solve, a continued game, the hard-mode lock and its arrow, running out of energy, and
 * the Forzen and Recover balls.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static PlayedGame;

/// <summary>
/// The branches the jobs rest on that no job test takes, played through play/ as the player runs it.
/// </summary>
public class BranchTests : IDisposable
{
    private readonly PlayedGame game = new PlayedGame();

    public void Dispose()
    {
        game.Dispose();
    }

    /// <summary>
    /// Sums the counts shown after Forzen/Text and Recover/Text; if either label is absent from the
    /// screen, the empty group makes int.Parse throw and the test fails.
    /// </summary>
    private static int Balls(string screen)
    {
        return int.Parse(Regex.Match(screen, "Forzen/Text: (\\d+)").Groups[1].Value) + int.Parse(Regex.Match(screen, "Recover/Text: (\\d+)").Groups[1].Value);
    }

    /// <summary>
    /// The [^,]* part skips the sprite name, whether none or a named sprite, and reads the fill
    /// after it; the invariant culture keeps the dot as the decimal point.
    /// </summary>
    private static float Energy(string screen)
    {
        return float.Parse(Regex.Match(screen, "Energy/Value: [^,]*, fill ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void MoreStepsThanTheBestIsGoodAndReChallengeStartsAfresh()
    {
        // Start and wait 4 come first here, and [2..] leaves out the first two entries of
        // SolveLevel3, so the two wasted moves fall inside the level: 2 + 7 = 9 steps against a
        // best of 7 gives the Good title rather than Perfect.
        string[] screens = Screens(game.Run([Start, "wait 4", .. Move("A", "B"), .. Move("B", "A"), .. SolveLevel3[2..], "wait 1", "show", "click Canvas/PanelContainer/CompletedDialog/ReChallengeBtn", "show"]));
        Assert.Contains("Title_CompletedDialog: UI_CompletedDialog_Title_Good_Eng", screens[0]);
        Assert.Contains("StepCounter/Counter: 9 / 7\n", screens[0]);
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC, 1 DiskC\npillar B: \npillar C: \n", screens[1]);
        Assert.Contains("Level/Text: 0/3/4\n", screens[1]);
        Assert.Contains("Step/Text: 0/7\n", screens[1]);
    }

    [Fact]
    public void ContinueAfterARestartRestoresThePillarsAndTheTimePlayed()
    {
        // The countdown takes 3 of the first 4 seconds, so 1 + 4 = 5 seconds are played before
        // going back to the menu, and WasteTime stores them as 0,0,5.
        game.Run([Start, "wait 4", .. Move("A", "B"), "wait 4", "click Canvas/ButtonContainer/BackMainMenu/Button", "click Canvas/PanelContainer/BackToMenu/Btn_Ok"]);
        Assert.Contains("WasteTime\tstring\t0,0,5\n", File.ReadAllText(game.PrefsFile));
        string[] screens = Screens(game.Run("show", "click Canvas/ButtonContainer/Continue", "show"));
        Assert.DoesNotContain("can't click Canvas/ButtonContainer/Continue", screens[0]);
        Assert.DoesNotContain("Cnmb", screens[0]);
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC\npillar B: 1 DiskC\npillar C: \n", screens[1]);
        Assert.Contains("Time/Text: 00:00:05\n", screens[1]);
        Assert.Contains("Step/Text: 1/7\n", screens[1]);
    }

    [Fact]
    public void AchievementsOpenedInPlayAddTheTimePlayedToWasteTime()
    {
        // 8 seconds less the 3-second countdown leaves 5 played, and opening achievements during
        // play already stores them.
        game.Run(Start, "wait 8", "click Canvas/ButtonContainer/Achievement/Button");
        Assert.Contains("WasteTime\tstring\t0,0,5\n", File.ReadAllText(game.PrefsFile));
    }

    [Fact]
    public void MovingTheLockedDiskToTheArrowsPillarFreesItRefillsTheEnergyAndGivesABall()
    {
        // The lock falls on the top disk after 121 seconds. Moving it A to B and then B to C
        // passes it over both pillars, so it reaches the arrow whichever of B or C the arrow
        // marks, and the single Recover sound shows the freeing fires once.
        string[] screens = Screens(game.Run([.. HardMode, "wait 121", "show", .. Move("A", "B"), .. Move("B", "C"), "wait 2", "show"]));
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC, 1 DiskLock\n", screens[0]);
        Assert.Contains("Roll/HardMode/Text: 0\n", screens[0]);
        Assert.Single(Regex.Matches(screens[1], "sound: Recover at 0.8\n"));
        Assert.DoesNotContain("DiskLock", screens[1]);
        Assert.DoesNotContain("unlock arrow", screens[1]);
        Assert.Contains("Roll/HardMode/Text: 1\n", screens[1]);
        Assert.True(Energy(screens[1]) > 0.95f);
        Assert.Equal(Balls(screens[0]) + 1, Balls(screens[1]));
    }

    [Fact]
    public void ALockedGameSavedAndContinuedStillLocksTheLockedDisk()
    {
        string[] backToMenu = ["click Canvas/ButtonContainer/BackMainMenu/Button", "click Canvas/PanelContainer/BackToMenu/Btn_Ok"];
        game.Run([.. HardMode, "wait 121", .. backToMenu]);
        string[] screens = Screens(game.Run("click Canvas/ButtonContainer/Continue", "show"));
        Assert.Contains("pillar A: 3 DiskC, 2 DiskC, 1 DiskLock\n", screens[0]);
        Assert.Matches("unlock arrow over [BC]\n", screens[0]);
        Assert.Contains("Energy/Value: none, fill 0.32\n", screens[0]);
        string arrow = Regex.Match(screens[0], "unlock arrow over ([BC])").Groups[1].Value;
        string other = arrow == "B" ? "C" : "B";
        // The locked disk first goes to the pillar without the arrow and stays locked. Disk 2 then
        // lands on the arrow pillar without freeing anything, and a second save and continue shows
        // both.
        screens = Screens(game.Run(["click Canvas/ButtonContainer/Continue", "wait 4", .. Move("A", other), .. Move("A", arrow), .. backToMenu, "click Canvas/ButtonContainer/Continue", "show"]));
        Assert.Contains("pillar " + other + ": 1 DiskLock\n", screens[0]);
        Assert.Contains("pillar " + arrow + ": 2 DiskC\n", screens[0]);
    }

    [Fact]
    public void EmptyEnergyOpensTheAccidentPanelThatABackToMenuCancelReturnsTo()
    {
        // Running out of energy opens Accident with the timer at exactly three minutes. The
        // back-to-menu dialog replaces it, Cancel brings Accident back, and Accident's own button
        // then leaves for Start.
        string[] screens = Screens(game.Run([.. HardMode, "wait 182", "show", "click Canvas/ButtonContainer/BackMainMenu/Button", "show", "click Canvas/PanelContainer/BackToMenu/Btn_Cancel", "show",
            "click Canvas/PanelContainer/Accident/BackToMenuBtn", "show"]));
        Assert.Contains("image Canvas/PanelContainer/Accident/Title_Accident: UI_TipDialog_OutOfEnergy_Eng", screens[0]);
        Assert.Contains("Time/Text: 00:03:00\n", screens[0]);
        Assert.Contains("Title_BackToMenu", screens[1]);
        Assert.DoesNotContain("Title_Accident", screens[1]);
        Assert.Contains("Title_Accident", screens[2]);
        Assert.DoesNotContain("Title_BackToMenu", screens[2]);
        Assert.Contains("scene: Start\n", screens[3]);
    }

    [Fact]
    public void ForzenStopsTheDrainForAMinuteWithACoolDownAndRecoverRefillsAndNeitherOutlivesTheScene()
    {
        // Seeds two Forzen balls and one Recover ball as tab-separated key, type and value lines,
        // the form PlayerPrefs.Save writes.
        File.WriteAllText(game.PrefsFile, "ForzenBall\tint\t2\nRecoverBall\tint\t1\n");
        // Forzen clicked at 10 seconds holds the fill for 30 seconds while the cool-down reads
        // 0.75, and 61 seconds on the plain sprite and the drain are back. Recover fills to 1, and
        // the second Forzen, clicked just before leaving, no longer stops the drain after
        // Continue.
        string[] screens = Screens(game.Run([.. HardMode, "wait 10", "click Canvas/ButtonContainer/Forzen/Button", "show", "wait 30", "show", "wait 31", "show",
            "click Canvas/ButtonContainer/Recover/Button", "wait 1", "show", "click Canvas/ButtonContainer/Forzen/Button", "click Canvas/ButtonContainer/BackMainMenu/Button",
            "click Canvas/PanelContainer/BackToMenu/Btn_Ok", "click Canvas/ButtonContainer/Continue", "wait 4", "show", "wait 10", "show"]));
        Assert.Contains("Energy/Value: UI_Btn_Roll_Energy_Forzen,", screens[0]);
        Assert.Contains("sound: Forzen at 0.8\n", screens[0]);
        Assert.Contains("Energy/Value: UI_Btn_Roll_Energy_Forzen,", screens[1]);
        Assert.Equal(Energy(screens[0]), Energy(screens[1]));
        Assert.Contains("image Canvas/ButtonContainer/Forzen/CoolDown: none, fill 0.75\n", screens[1]);
        Assert.Contains("Energy/Value: UI_Btn_Roll_Energy,", screens[2]);
        Assert.True(Energy(screens[2]) < Energy(screens[1]));
        Assert.Contains("sound: Recover at 0.8\n", screens[3]);
        Assert.Contains("Energy/Value: UI_Btn_Roll_Energy, fill 1\n", screens[3]);
        Assert.True(Energy(screens[5]) < Energy(screens[4]));
    }
}
