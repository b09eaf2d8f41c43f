/*
 * These tests check the home page in two ways. HomeTests runs a new host process per test and
 * checks the printed screens after each scripted tap. HomeGameTests works in the shared in-process
 * game: it calls button handlers directly, reads player data, and puts every changed value back.
 * The starting numbers all come from a new save: 100 coins and a first upgrade price of 60.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Home page: upgrades, gift timer, gift page, no-coins page, privacy/age, played through the host.
/// </summary>
public class HomeTests
{
    /// <summary>
    /// These commands tap the free upgrade button of one row. It replaces the coin button once
    /// coins fall below that row's price.
    /// </summary>
    const string Speed = "tap UIHome/layout/speed/btnUpgradeFree\n";
    const string Force = "tap UIHome/layout/force/btnUpgradeFree\n";
    const string Balance = "tap UIHome/layout/balance/btnUpgradeFree\n";

    static HostRun Home(string commands)
    {
        return HostRun.Play("wait 6\n" + commands + "quit\n");
    }

    /// <summary>
    /// Repeats a command block n times. For example, Times(Speed, 6) is six free speed taps.
    /// </summary>
    static string Times(string commands, int n)
    {
        return string.Concat(Enumerable.Repeat(commands, n));
    }

    [Fact]
    public void UpgradeCostsSixtyThenOffersVideoAndFreeCoinsAddThousand()
    {
        // From 100 coins, one upgrade at 60 leaves 40. That is below the next price, so the video
        // (free) button takes the coin button's place.
        HostRun run = Home("tap UIHome/layout/speed/btnUpgrade\nshow\ntap UIHome/btnFreeCoins\nshow\n");
        string spent = run.Screen(0);
        Assert.Contains("coinTop/value: 40", spent);
        Assert.Contains("<layout/speed/btnUpgradeFree>", spent);
        Assert.DoesNotContain("<layout/speed/btnUpgrade>", spent);
        string rich = run.Screen(1);
        // Claiming free coins gives 40 + 1000 = 1040.
        Assert.Contains("coinTop/value: 1040", rich);
        // The speed price rose to 110 after one upgrade, while the untouched force row still costs
        // 60.
        Assert.Contains("layout/speed/btnUpgrade/value: 110", rich);
        Assert.Contains("layout/force/btnUpgrade/value: 60", rich);
    }

    [Fact]
    public void EighteenPointsRaiseCarLevelResettingRowsOnlyBelowLevelFour()
    {
        // One round is eighteen free taps, six per row.
        string round = Times(Speed, 6) + Times(Force, 6) + Times(Balance, 6);
        // One coin tap plus 5 + 6 + 5 free taps makes 17 points, which is still level 1. A single
        // balance tap makes 18 and level 2.
        HostRun run = Home("tap UIHome/layout/speed/btnUpgrade\n" + Times(Speed, 5) + Times(Force, 6) + Times(Balance, 5)
            + "show\n" + Balance + "show\n" + round + round + "show\n");
        Assert.Contains("levelRoot/levelRoot/Text: 1", run.Screen(0));
        Assert.Contains("coinTop/value: 40", run.Screen(0));
        // At level 2 the rows have been reset: speed is back to offering its free button.
        Assert.Contains("levelRoot/levelRoot/Text: 2", run.Screen(1));
        Assert.Contains("<layout/speed/btnUpgradeFree>", run.Screen(1));
        // Two more 18-tap rounds reach level 4. From that level no upgrade rows are printed.
        Assert.Contains("levelRoot/levelRoot/Text: 4", run.Screen(2));
        Assert.DoesNotContain("<layout/", run.Screen(2));
    }

    [Fact]
    public void GiftTimerCountsDownFromFiveMinutesAndStartsAgain()
    {
        // The three shows fall at start, after 60 s more, and after a further 240 s.
        HostRun run = Home("show\nwait 60\nshow\nwait 240\nshow\n");
        Assert.Contains("btnGiftBox/time: 04:57", run.Screen(0));
        Assert.Contains("btnGiftBox/time: 03:57", run.Screen(1));
        // 60 + 240 = 300 s, a full five minutes, so the countdown has started over and reads as it
        // did at the start.
        Assert.Contains("btnGiftBox/time: 04:57", run.Screen(2));
    }

    [Fact]
    public void GiftPageShowsGiveUpAfterTwoSecondsAndClaimUnlocksTheCar()
    {
        // Each block: tap the box (opens on about half the taps), look at 0 s, 1.8 s and 2.1 s, claim.
        const int blocks = 30;
        HostRun run = Home(Times("tap UIHome/btnGiftBox\nshow\nwait 1.8\nshow\nwait 0.3\nshow\n"
            + "tap UIGift/btnClaim\nshow\ntap UINewNewCar/btnContinue\nwait 0.3\n", blocks) + "show\n");
        // Each block prints four screens, so block i starts at screen 4*i. The first block whose
        // opening screen has the gift page is the one checked.
        int first = Enumerable.Range(0, blocks).First(i => run.Screen(4 * i).Contains("[UIGift]"));
        Assert.DoesNotContain("<btnGiveUp>", run.Screen(4 * first));
        Assert.DoesNotContain("<btnGiveUp>", run.Screen(4 * first + 1));
        // The give-up button is hidden at 1.8 s and shown at 2.1 s.
        Assert.Contains("<btnGiveUp>", run.Screen(4 * first + 2));
        Assert.Contains("[UINewNewCar]", run.Screen(4 * first + 3));
        // Both gift cars claimed: no locked gift car is left, so the box is gone.
        Assert.DoesNotContain("<btnGiftBox>", run.Screen(4 * blocks));
    }

    [Fact]
    public void NoCoinsPageGivesUpOrGivesThousandByVideoWithTip()
    {
        // Tapping the coin counter opens the no-coins page. The first visit gives up and the
        // second claims by video.
        HostRun run = Home("tap UIHome/coinTop\nshow\ntap UINoCoins/btnGiveUp\nwait 0.3\nshow\n"
            + "tap UIHome/coinTop\ntap UINoCoins/btnGetCoins\nwait 0.3\nshow\n");
        Assert.Contains("<btnGetCoins>", run.Screen(0));
        Assert.DoesNotContain("[UINoCoins]", run.Screen(1));
        Assert.Contains("coinTop/value: 100", run.Screen(1));
        string paid = run.Screen(2);
        Assert.DoesNotContain("[UINoCoins]", paid);
        // 100 + 1000 = 1100, and a tip reports the thousand coins.
        Assert.Contains("coinTop/value: 1100", paid);
        Assert.Contains("text: 金币 +1000", paid);
    }

    [Fact]
    public void PrivacyAndAgePagesOpenFromHomeAndContinueCloses()
    {
        // Each page is closed with its continue button and a 0.3 s wait before the next page
        // opens.
        HostRun run = Home("tap UIHome/private\nshow\ntap UIPrivate/btnContinue\nwait 0.3\n"
            + "tap UIHome/age\nshow\ntap UIAge/btnContinue\nwait 0.3\nshow\n");
        Assert.Contains("[UIPrivate]", run.Screen(0));
        Assert.Contains("[UIAge]", run.Screen(1));
        Assert.DoesNotContain("[UIPrivate]", run.Screen(1));
        Assert.DoesNotContain("[UIAge]", run.Screen(2));
        Assert.Contains("[UIHome]", run.Screen(2));
    }
}

/// <summary>
/// Home rules with no text on screen, read in the shared game: settings marks, the coin check, the gift box chance.
/// </summary>
[Collection("game")]
public class HomeGameTests
{
    [Fact]
    public void SettingsToggleOffMarksAndFlagsAndClose()
    {
        // The original flags are saved so the test can toggle each flag twice and end where it
        // began. Other tests share this game.
        PlayerData data = Global.gPlayerData;
        bool sound = data.PlaySound, shake = data.IsShake;
        GameWorld.Tap("UIHome/setting");
        GameObject musicOff = UISetting.Ins.transform.Find("layout/music/off").gameObject;
        GameObject vibrateOff = UISetting.Ins.transform.Find("layout/vibrate/off").gameObject;
        // The off mark is active exactly when the setting is off.
        Assert.Equal(!sound, musicOff.activeSelf);
        // Toggling music flips only the sound flag and its mark. The vibrate flag is checked to be
        // unchanged.
        GameWorld.Tap("UISetting/layout/music");
        Assert.Equal(!sound, data.PlaySound);
        Assert.Equal(sound, musicOff.activeSelf);
        Assert.Equal(shake, data.IsShake);
        GameWorld.Tap("UISetting/layout/vibrate");
        Assert.Equal(!shake, data.IsShake);
        Assert.Equal(shake, vibrateOff.activeSelf);
        Assert.Equal(!sound, data.PlaySound);
        // The second taps toggle both settings back to their saved values.
        GameWorld.Tap("UISetting/layout/music");
        GameWorld.Tap("UISetting/layout/vibrate");
        Assert.Equal(sound, data.PlaySound);
        Assert.Equal(shake, data.IsShake);
        // The page closes over 0.3 s, so the screen is read after the wait.
        GameWorld.Tap("UISetting/btnClose");
        Program.Wait(0.3f);
        Assert.DoesNotContain("[UISetting]", Program.Show());
    }

    [Theory]
    [InlineData(59, 0)]
    [InlineData(60, 1)]
    public void UpgradeTakesCoinsOnlyWhenTheyCoverThePrice(int coins, int level)
    {
        // GetCarAttribute without an id returns the current car's attributes. The levels are saved
        // for the finally block.
        CarAttribute car = DataMgr.Ins.GetCarAttribute();
        int saved = DataMgr.Ins.coin, force = car.forceLevel, balance = car.balanceLevel;
        // All three rows start at zero, so speed costs 60, as on a new save.
        car.speedLevel = car.forceLevel = car.balanceLevel = 0;
        DataMgr.Ins.coin = coins;
        try
        {
            // The coin button is hidden below its price; its handler still checks the coins.
            UIHome.Ins.transform.Find("layout/speed/btnUpgrade").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(level, car.speedLevel);
            // With 59 coins nothing is taken. With 60 coins, 60 - 60*1 = 0 is left.
            Assert.Equal(coins - 60 * level, DataMgr.Ins.coin);
        }
        finally
        {
            car.speedLevel = 0;
            car.forceLevel = force;
            car.balanceLevel = balance;
            DataMgr.Ins.coin = saved;
            // These events redraw the coin text and the speed row from the restored values.
            EventManager.Trigger(EventEnum.RefreshCoinText);
            EventManager.Trigger<CarAttributeType>(EventEnum.RefreshCarAttribute, CarAttributeType.Speed);
        }
    }

    [Fact]
    public void GiftBoxOpensTheGiftPageOnSomeTapsNotAll()
    {
        int opened = 0;
        // The popup is called directly 100 times. Each opened gift page is closed again so the
        // next call starts from home.
        for (int i = 0; i < 100; i++)
        {
            UIHome.Ins.ShowGiftBoxPop("btnGiftBox");
            if (UIGift.Ins != null && UIGift.Ins.isActive)
            {
                opened++;
                PageMgr.ClosePage<UIGift>();
            }
        }
        Program.Wait(0.3f);
        // The test passes only when some calls open the page and some do not. With a chance near
        // one half, 0 or 100 openings would be very unlikely.
        Assert.InRange(opened, 1, 99);
    }
}
