/*
 * These tests check the garage in two ways. GarageTests starts a separate host process on a new
 * save for each test, sends it text commands and reads back the printed screens. GarageGameTests
 * runs inside the shared in-process game, where it can read which car marks are active and which
 * car model is shown. The in-process test changes unlock flags and the selected car, and its
 * finally block puts them back so later tests in the "game" collection start from car 1.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Garage and tips, played through the host.
/// </summary>
public class GarageTests
{
    /// <summary>
    /// Path prefix of the car cells. Each cell is named "Item" plus the car id.
    /// </summary>
    const string Items = "UIGarage/CarLayoutView/Viewport/Content/";

    static HostRun Garage(string commands)
    {
        // The 6-second wait lets the host reach the home page before the garage button is tapped.
        // The closing quit ends the host, so HostRun.Play returns.
        return HostRun.Play("wait 6\ntap UIHome/btnGarage\n" + commands + "quit\n");
    }

    [Fact]
    public void CoinCarNeedsCoinsThenUnlocksAndBackGoesHome()
    {
        // The first tap on car 2 finds too few coins and opens the no-coins page. Claiming coins
        // there and tapping car 2 again buys it.
        HostRun run = Garage("show\ntap " + Items + "Item2\nshow\ntap UINoCoins/btnGetCoins\n"
            + "tap " + Items + "Item2\nwait 0.3\nshow\ntap UINewNewCar/btnContinue\ntap UIGarage/btnBack\nwait 0.3\nshow\n");
        // A fresh save shows 100 coins. Car 2 costs 300, so the first tap cannot pay.
        string garage = run.Screen(0);
        Assert.DoesNotContain("[UIHome]", garage);
        Assert.Contains("coin/value: 100", garage);
        Assert.Contains("Item2/coinUnlock/textValue: 300", garage);
        Assert.Contains("Item4/coinUnlock/textValue: 1200", garage);
        Assert.Contains("Item7/levelUnlock/textValue: 通过关卡3解锁", garage);
        Assert.Contains("<CarLayoutView/Viewport/Content/Item12>", garage);
        // Screen 1 is printed after the first tap on Item2.
        Assert.Contains("[UINoCoins]", run.Screen(1));
        Assert.Contains("text: 金币不足!", run.Screen(1));
        string bought = run.Screen(2);
        // 100 + 1000 from the no-coins page = 1100, minus 300 for car 2 = 800.
        Assert.Contains("coin/value: 800", bought);
        Assert.Contains("[UINewNewCar]", bought);
        Assert.DoesNotContain("[UINoCoins]", bought);
        // Once car 2 is bought, its coin price is no longer printed, and car 3's price of 600
        // appears.
        Assert.DoesNotContain("Item2/coinUnlock", bought);
        Assert.Contains("Item3/coinUnlock/textValue: 600", bought);
        string home = run.Screen(3);
        Assert.DoesNotContain("[UIGarage]", home);
        // The home page shows the same 800 coins as the garage, so both pages read one balance.
        Assert.Contains("coinTop/value: 800", home);
    }

    [Theory]
    [InlineData("Item5", "[UINewNewCar]")]
    [InlineData("Item11", "text: 通过特殊礼包获取")]
    public void LockedCarTapFollowsItsUnlockType(string item, string shown)
    {
        // The car from InlineData is tapped on a new save without buying anything first.
        HostRun run = Garage("tap " + Items + item + "\nshow\n");
        Assert.Contains(shown, run.Screen(0));
        // Neither unlock path spends coins: the balance stays at the starting 100.
        Assert.Contains("coin/value: 100", run.Screen(0));
    }

    [Fact]
    public void TipShowsItsTextThenGoesAwayByItself()
    {
        // The tip is printed at once, again at 1.8 s, and a last time 0.4 s later, which is 2.2 s
        // after the tap.
        HostRun run = Garage("tap " + Items + "Item7\nshow\nwait 1.8\nshow\nwait 0.4\nshow\n");
        Assert.Contains("[UITips]\n  text: 通过关卡3解锁 !", run.Screen(0));
        Assert.Contains("[UITips]", run.Screen(1));
        // By 2.2 s the tip has closed by itself, and the garage underneath is still open.
        Assert.DoesNotContain("[UITips]", run.Screen(2));
        Assert.Contains("[UIGarage]", run.Screen(2));
    }
}

/// <summary>
/// Garage marks with no text (lock badges, the selected mark) and the shown car model, read in the shared game.
/// </summary>
[Collection("game")]
public class GarageGameTests
{
    /// <summary>
    /// Find returns null for a missing child, so a wrong mark name throws here instead of reading
    /// as false.
    /// </summary>
    static bool On(Transform content, int id, string mark)
    {
        return content.Find("Item" + id + "/" + mark).gameObject.activeSelf;
    }

    [Fact]
    public void BadgesFollowUnlockTypeAndSelectingAnUnlockedCarChangesTheModel()
    {
        // The attribute object is kept so the finally block can lock car 5 again.
        CarAttribute five = DataMgr.Ins.GetCarAttribute(5);
        GameWorld.Tap("UIHome/btnGarage");
        Transform content = UIGarage.Ins.transform.Find("CarLayoutView/Viewport/Content");
        try
        {
            // On the shared new save, car 1 is the only unlocked car and is the selected one.
            Assert.False(On(content, 1, "lock"));
            Assert.True(On(content, 1, "select"));
            // Each of these locked cars shows exactly one badge: 2 coin, 5 video, 7 level, 11
            // gift.
            foreach (int id in new int[] { 2, 5, 7, 11 })
            {
                Assert.True(On(content, id, "lock"));
                Assert.Equal(id == 2, On(content, id, "coinUnlock"));
                Assert.Equal(id == 5, On(content, id, "videoUnlock"));
                Assert.Equal(id == 7, On(content, id, "levelUnlock"));
                Assert.Equal(id == 11, On(content, id, "giftUnlock"));
            }
            // Car 5 is unlocked by hand. The refresh event makes the garage rebuild its marks from
            // the new flag.
            five.isUnlock = true;
            EventManager.Trigger(EventEnum.RefreshCarGarageContent);
            Assert.False(On(content, 5, "lock"));
            Assert.False(On(content, 5, "videoUnlock"));
            // Tapping an unlocked car selects it. The select mark moves from car 1 to car 5.
            GameWorld.Tap("UIGarage/CarLayoutView/Viewport/Content/Item5");
            Assert.Equal(5, DataMgr.Ins.curCarId);
            Assert.True(On(content, 5, "select"));
            Assert.False(On(content, 1, "select"));
            // The newest model is the last child under CarRoot, and its name starts with the
            // selected car's asset name.
            Transform model = UIGarage.Ins.transform.Find("CarRoot").GetChild(UIGarage.Ins.transform.Find("CarRoot").childCount - 1);
            Assert.StartsWith("car05", model.name);
        }
        finally
        {
            // Car 1 is selected again before car 5 is relocked, and the page goes back home. The
            // 0.3 s wait lets the garage finish closing.
            GameWorld.Tap("UIGarage/CarLayoutView/Viewport/Content/Item1");
            five.isUnlock = false;
            GameWorld.Tap("UIGarage/btnBack");
            Program.Wait(0.3f);
        }
    }
}
