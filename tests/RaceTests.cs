/*
 * Plays whole sessions through the host process as command scripts (tap, wait, hit, leave, down,
 * up, show, quit) and checks the printed screens and the sound lines in its error output. Scripts
 * are joined from Home, Race and Win, and Wins(n) chains n won races so a test begins at level n +
 * 1. Level14 plays 13 wins into one save directory once per run, and FromLevel14 copies that save
 * so each later test continues from the same player without replaying. Each test reads its nth
 * show back with Screen(n), and Count and Number pull counts and numbers out of the text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The race and its results played through the host as a player: start, drift, finish, fall, revive, unlock
/// progress and the special gift.
/// </summary>
public class RaceTests
{
    /// <summary>
    /// Gives the session six seconds to reach the home page before the first tap.
    /// </summary>
    const string Home = "wait 6\n";
    // Start past the trial page; 2 s covers the guided start (1 s) and the countdown (1.5 s).
    const string Race = "tap UIHome/btnGameStart\ntap UITrial/btnContinue\nwait 2\n";
    // A won race and whatever pages follow it (taps on pages not shown are refused and change nothing).
    const string Win = Race + "hit zhongdian\nwait 7\ntap UIGameEnd/btnContinue\nwait 3\ntap UIProgUnlock/btnContinue\nwait 0.5\n"
        + "tap UISpecialGift/layout/item1/btnOpen\ntap UISpecialGift/btnContinue\nwait 1\n";

    /// <summary>
    /// Home runs once, then n copies of Win; one win moves the player from level 1 to level 2.
    /// </summary>
    static string Wins(int n)
    {
        return Home + string.Concat(Enumerable.Repeat(Win, n));
    }

    // A player at level 14, saved once (13 wins); each test goes on from its own copy.
    static readonly Lazy<string> Level14 = new Lazy<string>(() =>
    {
        string dir = HostRun.NewSaveDir();
        HostRun.Play(Wins(13) + "quit\n", dir);
        return dir;
    });

    static HostRun FromLevel14(int wins, string commands)
    {
        string dir = HostRun.NewSaveDir();
        // Only top-level files are copied, so a save kept in subfolders would not carry over.
        foreach (string file in Directory.GetFiles(Level14.Value))
        {
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        }
        // With wins = 1 the copy plays level 14 and starts its race at level 15; with 0 the race
        // is level 14.
        return HostRun.Play(Wins(wins) + commands, dir);
    }

    static int Count(string text, string part)
    {
        // Counts non-overlapping occurrences: "x Sound/A y Sound/A" splits into three pieces,
        // giving 2.
        return text.Split(part).Length - 1;
    }

    static int Number(string screen, string pattern)
    {
        // Takes the first match's first group. If nothing matches, the group is empty and
        // int.Parse throws, so the test fails there.
        return int.Parse(Regex.Match(screen, pattern).Groups[1].Value);
    }

    [Theory]
    [InlineData("btnContinue")]
    [InlineData("layout/Item1/btnTrial")]
    public void TrialPageLeadsNewPlayerIntoTheGuidedRace(string button)
    {
        HostRun run = HostRun.Play(Home + "tap UIHome/btnGameStart\nshow\ntap UITrial/" + button + "\nshow\nwait 1.1\nshow\nwait 1\nshow\nquit\n");
        Assert.Contains("<layout/Item1/btnTrial>", run.Screen(0));
        Assert.Contains("<layout/Item2/btnTrial>", run.Screen(0));
        string guided = run.Screen(1);
        Assert.Contains("[UIGuideFight]", guided);
        Assert.Contains("[UIGuide]", guided);
        Assert.Contains("(UI input off)", guided);
        Assert.DoesNotContain("[UITrial]", guided);
        Assert.DoesNotContain("[UIHome]", guided);
        Assert.Contains("[UIFight]", run.Screen(2));
        Assert.DoesNotContain("[UIGuideFight]", run.Screen(2));
        // After two seconds of racing the progress bar must have moved off 0%.
        Assert.True(Number(run.Screen(3), @"bar/value: (\d+)%") > 0);
        Assert.Contains("[sound] Sound/Car01", run.Err);
    }

    [Fact]
    public void TrialBackStaysHome()
    {
        string screen = HostRun.Play(Home + "tap UIHome/btnGameStart\ntap UITrial/btnBack\nwait 2\nshow\nquit\n").Screen(0);
        Assert.Contains("[UIHome]", screen);
        Assert.DoesNotContain("[UITrial]", screen);
        Assert.DoesNotContain("[UIFight]", screen);
    }

    [Fact]
    public void LaterRaceCountsDownThreeTwoOne()
    {
        // The screens fall at 0, 0.6, 1.1 and 1.6 s after the start tap. Each number plays Start01
        // once, three in all.
        HostRun run = HostRun.Play(Wins(1) + "tap UIHome/btnGameStart\ntap UITrial/btnContinue\nshow\nwait 0.6\nshow\nwait 0.5\nshow\nwait 0.5\nshow\nquit\n");
        Assert.Contains("TimeText: 3", run.Screen(0));
        Assert.DoesNotContain("[UIGuideFight]", run.Screen(0));
        Assert.Contains("TimeText: 2", run.Screen(1));
        Assert.Contains("TimeText: 1", run.Screen(2));
        Assert.DoesNotContain("[UICountDown]", run.Screen(3));
        Assert.Contains("[UIProgress]", run.Screen(3));
        Assert.Contains("[UIFight]", run.Screen(3));
        Assert.Equal(3, Count(run.Err, "Sound/Start01"));
    }

    [Fact]
    public void DownAndUpDriftWithTheDriftSound()
    {
        HostRun run = HostRun.Play(Home + Race + "down\nwait 0.3\nup\nwait 0.3\nquit\n");
        Assert.Equal(2, Count(run.Err, "Sound/Drift01"));
    }

    [Fact]
    public void FinishPlaysEffectThenCountsHundredCoinsAndNextLevel()
    {
        // The effect page appears between 0.9 and 1.1 s after the finish, and the end page between
        // 3.3 and 3.6 s. A tap that early is refused, and 3.4 s later the 100 coin prize shows.
        HostRun run = HostRun.Play(Home + Race + "hit zhongdian\nwait 0.9\nshow\nwait 0.2\nshow\nwait 2.2\nshow\nwait 0.3\nshow\n"
            + "tap UIGameEnd/btnContinue\nwait 3.4\nshow\ntap UIGameEnd/btnContinue\nwait 3\nshow\nquit\n");
        Assert.DoesNotContain("[UIPlayEffect]", run.Screen(0));
        Assert.Contains("[UIPlayEffect]", run.Screen(1));
        Assert.DoesNotContain("[UIGameEnd]", run.Screen(2));
        Assert.Contains("[UIGameEnd]", run.Screen(3));
        Assert.Contains("tap UIGameEnd/btnContinue refused: not interactable", run.Out);
        Assert.Contains("btnContinue/value: 100", run.Screen(4));
        string home = run.Screen(5);
        Assert.Contains("level: 第 2 关", home);
        // 200 after the 100 coin prize means the new player began with 100.
        Assert.Contains("coinTop/value: 200", home);
        Assert.DoesNotContain("[UIGameEnd]", home);
        Assert.Contains("[sound] Sound/Victory01", run.Err);
    }

    [Fact]
    public void FinishedCarTakesNoMoreInputOrFalls()
    {
        // Leaving and hitting tiles after the finish causes no loss: Lose01 never plays, and the
        // win's 100 coins still show.
        HostRun run = HostRun.Play(Home + Race + "hit zhongdian\ndown\nleave zhongdian\nleave 3\nhit 3\nwait 7\nshow\nquit\n");
        Assert.Equal(1, Count(run.Err, "Sound/Drift01"));
        Assert.DoesNotContain("Sound/Lose01", run.Err);
        Assert.Contains("btnContinue/value: 100", run.Screen(0));
    }

    [Fact]
    public void FallInTheGuidedRaceDiesAfterASecondAndStartsItAgain()
    {
        // At 0.9 s after the fall the race page is still up; by 1.2 s the guided race has started
        // again without an end page.
        HostRun run = HostRun.Play(Home + Race + "leave 3\nwait 0.9\nshow\nwait 0.3\nshow\nquit\n");
        Assert.Contains("[UIFight]", run.Screen(0));
        Assert.Contains("[UIGuideFight]", run.Screen(1));
        Assert.DoesNotContain("[UIGameEnd]", run.Screen(1));
        Assert.Contains("[sound] Sound/Lose01", run.Err);
    }

    [Theory]
    [InlineData("", 0)]
    [InlineData("down\n", 1)]
    public void LandingWithinASecondResumesTheHeldDrift(string finger, int drifts)
    {
        // Heading -z: the right drift (finger up) has nothing to turn, the left one (finger down) turns.
        HostRun run = HostRun.Play(Home + Race + "leave 3\n" + finger + "wait 0.5\nhit 4\nwait 1\nshow\nquit\n");
        Assert.Contains("[UIFight]", run.Screen(0));
        Assert.DoesNotContain("Sound/Lose01", run.Err);
        Assert.Equal(drifts, Count(run.Err, "Sound/Drift01"));
    }

    [Fact]
    public void LaterFallLosesWithTenCoinsThenShowsProgressToTheNextCar()
    {
        HostRun run = HostRun.Play(Wins(1) + Race + "leave 3\nwait 1.2\nshow\nwait 3.4\nshow\ntap UIGameEnd/btnContinue\nwait 4\nshow\n"
            + "tap UIProgUnlock/btnContinue\nwait 1\nshow\nquit\n");
        Assert.Contains("[UIGameEnd]", run.Screen(0));
        Assert.Contains("btnContinue/value: 10", run.Screen(1));
        // Level 2 played, car 7 unlocks at 3 (host): 1 / 3.
        Assert.Contains("prog: 33%", run.Screen(2));
        string home = run.Screen(3);
        Assert.Contains("level: 第 2 关", home);
        // 200 from the first win plus 10 for the loss, while the level stays at 2.
        Assert.Contains("coinTop/value: 210", home);
        Assert.DoesNotContain("[UIProgUnlock]", home);
    }

    [Theory]
    [InlineData(1, 20, true)]
    [InlineData(1, 3, false)]
    [InlineData(0, 20, false)]
    public void FallOffersReviveOnlyFromLevel15WithProgress40(int wins, int drive, bool revive)
    {
        // Revive needs level 15 (one win on from the copy) and enough progress. Three seconds of
        // driving is too little, and level 14 never offers it, so exactly one of the two pages
        // shows.
        string screen = FromLevel14(wins, Race + "wait " + drive + "\nleave 14\nwait 1.2\nshow\nquit\n").Screen(0);
        Assert.Equal(revive, screen.Contains("[UIResurgence]"));
        Assert.Equal(!revive, screen.Contains("[UIGameEnd]"));
    }

    [Fact]
    public void ReviveRebuildsFromTheGroupBeforeAndCountsDownAgain()
    {
        // Reviving starts a new countdown from 3, and after 1.8 s the bar shows the rebuilt map's
        // progress.
        HostRun run = FromLevel14(1, Race + "wait 20\nleave 14\nwait 1.2\ntap UIResurgence/btnRevive\nshow\nwait 1.8\nshow\nquit\n");
        Assert.Contains("TimeText: 3", run.Screen(0));
        Assert.DoesNotContain("[UIResurgence]", run.Screen(0));
        // Level 15 rebuilt from group 3: 218 of its 826 are behind the new start.
        Assert.Contains("bar/value: 26%", run.Screen(1));
    }

    [Fact]
    public void GiveUpReviveEndsLostWithTenCoins()
    {
        // Giving up goes straight to a lost end page, and 3.4 s later its counter shows 10 coins.
        HostRun run = FromLevel14(1, Race + "wait 20\nleave 14\nwait 1.2\ntap UIResurgence/btnGiveUp\nshow\nwait 3.4\nshow\nquit\n");
        Assert.DoesNotContain("[UIResurgence]", run.Screen(0));
        Assert.Contains("[UIGameEnd]", run.Screen(0));
        Assert.Contains("btnContinue/value: 10", run.Screen(1));
    }

    [Fact]
    public void ThirdWinUnlocksCarThenSpecialGiftFirstBoxFreeOthersByVideo()
    {
        // Wins(2) plus this race make the third win, whose end and unlock pages lead on to the
        // special gift.
        HostRun run = HostRun.Play(Wins(2) + Race + "hit zhongdian\nwait 7\ntap UIGameEnd/btnContinue\nwait 5.5\nshow\n"
            + "tap UIProgUnlock/btnContinue\nshow\ntap UISpecialGift/layout/item2/btnOpen\nshow\n"
            + "tap UISpecialGift/layout/item1/btnOpenVideo\nshow\ntap UISpecialGift/btnContinue\nwait 1\nshow\nquit\n");
        Assert.Contains("prog: 100%", run.Screen(0));
        // Before any box is opened, only the free open buttons are offered, with no video buttons
        // and no continue.
        Assert.Contains("<layout/item2/btnOpen>", run.Screen(1));
        Assert.DoesNotContain("btnOpenVideo", run.Screen(1));
        Assert.DoesNotContain("<btnContinue>", run.Screen(1));
        string opened = run.Screen(2);
        // Once a box opens free, the others switch to video opening and continue appears.
        Assert.DoesNotContain("<layout/item2/btnOpen", opened);
        Assert.Contains("<layout/item1/btnOpenVideo>", opened);
        Assert.Contains("<layout/item3/btnOpenVideo>", opened);
        Assert.Contains("<btnContinue>", opened);
        Assert.DoesNotContain("<layout/item1/btnOpenVideo>", run.Screen(3));
        int first = Number(opened, @"text: 金币 \+(\d+)");
        int second = Number(run.Screen(3), @"text: 金币 \+(\d+)");
        Assert.Contains(first, new[] { 150, 3000, 200 });
        Assert.Contains(second, new[] { 150, 3000, 200 });
        Assert.Contains("[UIHome]", run.Screen(4));
        // 400 is the 100 the player began with plus 100 for each of three wins; the two boxes'
        // coins add to it.
        Assert.Equal(400 + first + second, Number(run.Screen(4), @"coinTop/value: (\d+)"));
    }
}
