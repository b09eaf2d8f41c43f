/*
 * These tests open each page in the shared game the way its callers do, with PageMgr.ShowPage.
 * They set Global.gPlayerData fields directly, tap buttons through GameWorld.Tap, and then compare
 * balances, timers and page text against the game's tables. All tests run in one game, so each one
 * clears the merge grid, closes the pages it opened and resets the counters it changed. Otherwise
 * grid income, open pages or leftover timers would shift the numbers the next test expects. The
 * helpers search from UIRoot, except Of, which reads cells instantiated outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Screens from another version, opened as their callers open them (PageMgr.ShowPage), and the rules they rest on.
/// </summary>
[Collection("game")]
public class OtherScreenTests
{
    /// <summary>
    /// Path prefix of the exchange page's controls.
    /// </summary>
    const string Ex = "UIExchange/centerNode/";
    static PlayerData P => Global.gPlayerData;
    static Game.TableMgr Tables => Game.TableMgr.GetInstance();
    static Transform Find(string path) => UIRoot.Instance.transform.Find(path);
    static string Txt(string path) => Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Unlike Find, this returns false for a missing object instead of throwing.
    /// </summary>
    static bool On(string path) => Find(path) != null && Find(path).gameObject.activeSelf;
    /// <summary>
    /// A button counts as usable only when it is active in the whole hierarchy and interactable.
    /// </summary>
    static bool Usable(string path) => Find(path).gameObject.activeInHierarchy && Find(path).GetComponent<Button>().interactable;
    static string Tr(string key) => Util.GetTransLationText(key);
    /// <summary>
    /// Each child is looked up again through Find, so the path must stay valid while the sequence
    /// is enumerated.
    /// </summary>
    static IEnumerable<Transform> Children(string path) => Enumerable.Range(0, Find(path).childCount).Select(i => Find(path).GetChild(i));
    /// <summary>
    /// Reads a Text under a given object, for prefab cells that are not under UIRoot.
    /// </summary>
    static string Of(GameObject go, string path) => go.transform.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// No cars on the merge grid, so no coins accrue each frame.
    /// </summary>
    static void ClearGrid()
    {
        // Twelve zero ids mean twelve empty grid slots. The twelve matches the cap used for box
        // prizes below.
        P.curItemCarId = new int[12];
        if (UIGameMain.Instance != null)
        {
            // The merge manager is told to reload, so it drops the cars it had cached. This only
            // happens while the main page exists.
            UIGameMain.Instance.m_MergeCarMgr.RefreshCacheData();
        }
    }

    /// <summary>
    /// Closing takes time, so the 0.3 s wait comes before any check that the page is gone.
    /// </summary>
    static void Close<T>() where T : UIPage
    {
        PageMgr.ClosePage<T>();
        Program.Wait(0.3f);
    }

    [Fact]
    public void WheelSpinsForDiamondsOntoWeightedPrizeItShowsAndPays()
    {
        List<PrizeDesc> prizes = Tables.GetPrizeDescList();
        // Each prize gets an equal slice of the wheel. With 8 prizes, for example, step is 45
        // degrees.
        int cost = int.Parse(Tables.GetConfDesc("wheelsurfCost").Value), step = 360 / prizes.Count;
        PageMgr.ShowPage<UIGameMain>();
        ClearGrid();
        PageMgr.ShowPage<UIWheelsurf>();
        Assert.Equal(cost.ToString(), Txt("UIWheelsurf/Button1/txt"));
        // One diamond short: the spin is refused, no diamonds are taken, and the not-enough tip
        // shows.
        P.iOwnDiamond = cost - 1;
        GameWorld.Tap("UIWheelsurf/Button1");
        Assert.Equal(cost - 1, P.iOwnDiamond);
        Assert.Equal(Tr("DiamondUnEnoug"), Txt("UITips/text"));

        const int spins = 500;
        // Exactly enough diamonds for 500 paid spins.
        P.iOwnDiamond = spins * cost;
        // Expected balances, updated after each spin and compared with the player data.
        int diamonds = P.iOwnDiamond, boxes = 0;
        decimal coins = P.nOwnMoney;
        int[] seen = new int[prizes.Count];
        int last = 0;
        Transform wheel = Find("UIWheelsurf/spinbase01/spinbase02");
        for (int i = 0; i < spins; i++)
        {
            // Spin and close are ignored while it turns.
            GameWorld.Tap("UIWheelsurf/Button1");
            GameWorld.Tap("UIWheelsurf/Button1");
            GameWorld.Tap("UIWheelsurf/CloseBtn");
            // Only one cost is taken, even though spin was tapped twice.
            diamonds -= cost;
            Assert.Equal(diamonds, P.iOwnDiamond);
            // The close tap during the spin was ignored, so the page is still open.
            Assert.True(On("UIWheelsurf"));
            // Waiting 1.5 s lets the spin stop and the reward page show.
            Program.Wait(1.5f);
            // C# % keeps the sign of the left side, so this moves any angle into 0..360. For
            // example, -90 gives (-90 + 360) % 360 = 270.
            float angle = (wheel.localEulerAngles.z % 360 + 360) % 360;
            // Picks the nearest slot. With step 45, an angle of 359.98 gives round(7.9996) = 8,
            // and 8 % 8 = 0 wraps back to the first slot.
            last = (int)Math.Round(angle / step) % prizes.Count;
            // The wheel must stop on a slot's centre, within one decimal place.
            Assert.Equal(last * step, angle, 1);
            Assert.Equal(Tr(prizes[last].text), Txt("UISpinReward/name"));
            Assert.Equal("x" + prizes[last].num, Txt("UISpinReward/num"));
            seen[last]++;
            SpinTypeEnum type = (SpinTypeEnum)prizes[last].type;
            // The prize type decides what grows: coins, diamonds, or boxes that put cars on the
            // grid.
            coins += type == SpinTypeEnum.Reward ? prizes[last].num : 0;
            diamonds += type == SpinTypeEnum.Diamond ? prizes[last].num : 0;
            boxes += type == SpinTypeEnum.Box ? prizes[last].num : 0;
            Assert.Equal((coins, diamonds), (P.nOwnMoney, P.iOwnDiamond));
            // Box cars fill grid slots but never more than the twelve slots. Filled slots are
            // those with a nonzero id.
            Assert.Equal(Math.Min(boxes, 12), P.curItemCarId.Count(id => id > 0));
        }
        int total = prizes.Sum(p => p.weight);
        for (int j = 0; j < prizes.Count; j++)
        {
            // Each prize count is binomial. Its mean is n*w/total and its spread is sqrt(mean*(1 -
            // mean/n)). With weight 10 of 100, for example, the mean is 50, the spread is about
            // 6.7, and the test allows roughly 20 to 80.
            double mean = spins * prizes[j].weight / (double)total, sd = Math.Sqrt(mean * (1 - mean / spins));
            Assert.InRange(seen[j], mean - 4.5 * sd, mean + 4.5 * sd);
        }

        GameWorld.Tap("UISpinReward/btnOk");
        GameWorld.Tap("UIWheelsurf/CloseBtn");
        Program.Wait(0.3f);
        Assert.False(On("UIWheelsurf"));
        // Closing the wheel lets the main page reload the grid again. The next test shows that
        // this is off while the wheel is open.
        Assert.True(UIGameMain.Instance.IsCanRefreshCacheData);
        // The hint comes from the hint table row with the index of the last prize.
        Assert.Equal(Tr(Tables.GetHintDescList()[last].text), Txt("UIScreenHint/text"));
        // The hint has gone by itself after 2.1 s.
        Program.Wait(2.1f);
        Assert.False(On("UIScreenHint"));
        // Clears the cars that box prizes placed before the main page closes.
        ClearGrid();
        Close<UIGameMain>();
    }

    [Fact]
    public void WheelFreeSpinUsesUpTheCountAndStartsTheRecoverTimer()
    {
        P.SpinRewardNum = 1;
        P.SpinFreeTime = 0;
        PageMgr.ShowPage<UIGameMain>();
        PageMgr.ShowPage<UIWheelsurf>();
        // While the wheel is open, the main page does not reload the grid.
        Assert.False(UIGameMain.Instance.IsCanRefreshCacheData);
        Assert.Equal("Free spins: 1", Txt("UIWheelsurf/num"));
        GameWorld.Tap("UIWheelsurf/Button2");
        Assert.Equal(0, P.SpinRewardNum);
        // Using the free spin starts the recover timer at its maximum, less at most one frame. The
        // text below shows that maximum as 08:00:00.
        Assert.InRange(P.SpinFreeTime, GameDefine.SPIN_MaxIntervalTimes - 0.1f, GameDefine.SPIN_MaxIntervalTimes);
        Assert.Equal("Free spins: 0", Txt("UIWheelsurf/num"));
        Assert.Equal("Next free spin in 08:00:00", Txt("UIWheelsurf/time"));
        // With no free spins left, the free button is disabled.
        Assert.False(Usable("UIWheelsurf/Button2"));
        Program.Wait(2.1f);
        Assert.True(On("UISpinReward"));
        // After 2.1 s the countdown has ticked into 07:59:5x.
        Assert.StartsWith("Next free spin in 07:59:5", Txt("UIWheelsurf/time"));

        // GameInit's countdown reaching zero refreshes the page.
        P.SpinRewardNum = 2;
        // 0.05 s is less than the 0.1 s wait that follows, so the countdown crosses zero during
        // the wait.
        P.SpinFreeTime = 0.05f;
        Program.Wait(0.1f);
        Assert.Equal("Free spins: 2", Txt("UIWheelsurf/num"));
        // The refresh shows the new count, and the free button is usable again.
        Assert.True(Usable("UIWheelsurf/Button2"));

        GameWorld.Tap("UIWheelsurf/infoBtn");
        // Each active row shows a prize name and its weight. These must match the prize table, in
        // table order, with the weight shown as a percent.
        IEnumerable<string> rows = Children("UIWheelInfo/items").Where(t => t.gameObject.activeSelf)
            .Select(t => Of(t.gameObject, "txt1") + " " + Of(t.gameObject, "txt2"));
        Assert.Equal(Tables.GetPrizeDescList().Select(p => Tr(p.text) + " " + p.weight + "%"), rows);
        GameWorld.Tap("UIWheelInfo/CloseBtn");
        GameWorld.Tap("UISpinReward/btnOk");
        GameWorld.Tap("UIWheelsurf/CloseBtn");
        Program.Wait(0.3f);
        Assert.False(On("UIWheelInfo") || On("UIWheelsurf") || On("UISpinReward"));
        // Both counters are set to fixed values, so no countdown carries into later tests.
        P.SpinRewardNum = 3;
        P.SpinFreeTime = 0;
        Close<UIGameMain>();
    }

    [Fact]
    public void FreeBonusPaysItsRolledRewardForDiamondsOrVideo()
    {
        int price = GameDefine.BuyFreeFounsDiamond;
        PageMgr.ShowPage<UIGameMain>();
        // One diamond short: the diamond button refuses, the page stays open, and the tip shows.
        P.iOwnDiamond = price - 1;
        PageMgr.ShowPage<UIFreeBonus>();
        Assert.Equal(price.ToString(), Txt("UIFreeBonus/DiamondButton/Text"));
        GameWorld.Tap("UIFreeBonus/DiamondButton");
        Assert.True(On("UIFreeBonus"));
        Assert.Equal(Tr("DiamondUnEnoug"), Txt("UITips/text"));
        Close<UIFreeBonus>();

        HashSet<int> types = new HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            // Even rounds pay by video and odd rounds by diamonds.
            bool video = i % 2 == 0;
            P.iOwnDiamond = price;
            // Zeroing the booster timer lets each round's timed reward be checked from scratch.
            P.Money5Time = 0;
            ClearGrid();
            PageMgr.ShowPage<UIFreeBonus>();
            // The rolled reward is not exposed, so it is found as the single table row whose
            // description matches the shown text.
            FreeFonusDesc desc = Tables.GetFreeFonusDescList().Single(d => Tr(d.desc) == Txt("UIFreeBonus/DescLabel"));
            Assert.Equal(desc.rate.ToString(), Txt("UIFreeBonus/Icon/bg/num"));
            GameWorld.Tap(video ? "UIFreeBonus/VideoButton" : "UIFreeBonus/DiamondButton");
            // A video claim keeps the diamonds, while a diamond claim spends all of them, ending
            // at 0.
            Assert.Equal(video ? price : 0, P.iOwnDiamond);
            // Type 1 sets the booster timer to that row's time. Any other type leaves the timer at
            // zero and puts car 4 in grid slot 0, which ClearGrid emptied.
            int time = desc.type == 1 ? desc.time : 0;
            Assert.InRange(P.Money5Time, time - 0.1f, time);
            Assert.Equal(desc.type == 1 ? 0 : 4, P.curItemCarId[0]);
            // Each claim starts the bonus cooldown at its full length, less at most one frame.
            Assert.InRange(P.FreeBonusTime, GameDefine.FreeBonusTime - 0.1f, GameDefine.FreeBonusTime);
            Assert.Equal(Tr(desc.hintText), Txt("UIScreenHint/text"));
            Program.Wait(0.3f);
            Assert.False(On("UIFreeBonus"));
            types.Add(desc.type);
        }
        // Across 40 rolls, exactly two reward types appear.
        Assert.Equal(2, types.Count);
        P.Money5Time = 0;
        ClearGrid();
        Close<UIGameMain>();
    }

    [Fact]
    public void FreeUpRaisesTheCarByTheGivenLevels()
    {
        int price = GameDefine.FreeUpGradeCarDiamond;
        PageMgr.ShowPage<UIGameMain>();
        CarItem item = UIGameMain.Instance.m_MergeCarMgr._curArrItem[0];
        foreach (string button in new[] { "DiamondButton", "VideoButton" })
        {
            P.iOwnDiamond = price - 1;
            // The slot-0 car and the saved grid are both set to id 2, so the upgrade can be
            // checked in both places.
            P.curItemCarId[0] = item.GunId = 2;
            P.LastFreeUpgrade = 0;
            // The argument list holds the number of levels to add and the car cell. The preview
            // reads Lv.4, which is 2 + 2.
            PageMgr.ShowPage<UIFreeUp>(new List<object> { 2, item });
            Assert.Equal("Falcon Lv.4 " + price, Txt("UIFreeUp/Icon/NameLabel") + " " + Txt("UIFreeUp/NextIcon/Lv") + " " + Txt("UIFreeUp/DiamondButton/Text"));
            GameWorld.Tap("UIFreeUp/DiamondButton");
            // One diamond short: the car stays at 2.
            Assert.Equal(2, item.GunId);
            Assert.Equal(Tr("DiamondUnEnoug"), Txt("UITips/text"));
            P.iOwnDiamond = price;
            GameWorld.Tap("UIFreeUp/" + button);
            // A diamond claim spends the whole price, while a video claim costs nothing.
            Assert.Equal(button == "VideoButton" ? price : 0, P.iOwnDiamond);
            Assert.Equal((4, 4), (item.GunId, P.curItemCarId[0]));
            // A successful upgrade stamps the last-upgrade time.
            Assert.True(P.LastFreeUpgrade > 0);
            Program.Wait(0.3f);
            Assert.False(On("UIFreeUp"));
        }
        ClearGrid();
        Close<UIGameMain>();
    }

    [Theory]
    [InlineData(1, 0, "100.00")]
    [InlineData(3, 0, "50.00")]
    [InlineData(5, 0, "30.00")]
    [InlineData(5, 1, "100.00")]
    public void FreeMoneyPaysLessAfterEachPairOfClaimsToday(int claims, int daysAgo, string shown)
    {
        // Top locked car 1 and no bought cars fix the base amount, so only the claim count and the
        // day change the shown coins.
        P.iMaxLockedCarId = 1;
        P.buyCarsNum = new int[50];
        P.FreeGetCoinNum = claims;
        // The claim day is stored as whole days since DateTime.MinValue. daysAgo 1 dates the
        // claims to yesterday.
        P.FreeGetCoinTime = (int)(DateTime.Today.AddDays(-daysAgo) - DateTime.MinValue).TotalDays;
        PageMgr.ShowPage<UIFreeMoney>();
        // Claims made today lower the amount: 1 gives 100.00, 3 gives 50.00, 5 gives 30.00. Claims
        // from yesterday no longer count, so 5 of them still show 100.00.
        Assert.Equal(shown, Txt("UIFreeMoney/num"));
        Close<UIFreeMoney>();
    }

    [Fact]
    public void FreeMoneyClaimByVideoAddsTheShownCoins()
    {
        P.iMaxLockedCarId = 1;
        P.buyCarsNum = new int[50];
        P.FreeGetCoinNum = 0;
        ClearGrid();
        PageMgr.ShowPage<UIFreeMoney>();
        decimal money = P.nOwnMoney;
        GameWorld.Tap("UIFreeMoney/Button");
        // From zero claims the shown 100 is paid.
        Assert.Equal(money + 100, P.nOwnMoney);
        // The claim count becomes 1, and the stamp becomes today's day number.
        Assert.Equal((1, (int)(DateTime.Today - DateTime.MinValue).TotalDays), (P.FreeGetCoinNum, P.FreeGetCoinTime));
        Program.Wait(0.3f);
        Assert.False(On("UIFreeMoney"));
    }

    [Fact]
    public void ExchangeTurnsMoneyIntoDaiBiWithinWhatIsAffordable()
    {
        ClearGrid();
        // 55000 covers five exchanges at 10,000 each, so the most that can be chosen is 5.
        P.nOwnMoney = 55000;
        P.iOwnDaiBi = 0;
        PageMgr.ShowPage<UIExchange>();
        InputField value = Find(Ex + "ValueText").GetComponent<InputField>();
        Assert.Equal("1 10,000.00", value.text + " " + Txt(Ex + "consumeImage/consumeText"));
        EventTriggerListener add = Find(Ex + "addBtn").GetComponent<EventTriggerListener>();
        // Pressing adds one at once. Holding for a second repeats up to the affordable 5 and stops
        // there.
        add.OnPointerDown(null);
        Assert.Equal("2", value.text);
        Program.Wait(1f);
        add.OnPointerUp(null);
        Assert.Equal("5", value.text);
        Find(Ex + "minusBtn").GetComponent<EventTriggerListener>().OnPointerDown(null);
        // Holding minus brings the amount down to 1 and no lower.
        Program.Wait(1f);
        Assert.Equal("1", value.text);
        GameWorld.Tap(Ex + "maxBtn");
        Assert.Equal("5", value.text);
        GameWorld.Tap(Ex + "exchangeBtn");
        // The first exchange leaves 55000 - 50000 = 5000, which is below 10,000, so the second tap
        // changes nothing.
        GameWorld.Tap(Ex + "exchangeBtn");
        Assert.Equal((5m, 5000m), (P.iOwnDaiBi, P.nOwnMoney));
        GameWorld.Tap(Ex + "minBtn");
        Assert.Equal("1", value.text);
        // With 5000 left, even one exchange cannot be afforded, so the button is disabled.
        Assert.False(Usable(Ex + "exchangeBtn"));
        GameWorld.Tap("UIExchange/CloseBtn");
        Program.Wait(0.3f);
        Assert.False(On("UIExchange"));
    }

    [Theory]
    [InlineData(25000, "1,2a3", "2 20,000.00")]
    [InlineData(25000, "0", "1 10,000.00")]
    [InlineData(5000, "3", "0 0.00")]
    public void ExchangeTypedAmountKeepsDigitsAndClampsToOneThenToMax(int money, string typed, string shown)
    {
        P.nOwnMoney = money;
        PageMgr.ShowPage<UIExchange>();
        InputField field = Find(Ex + "ValueText").GetComponent<InputField>();
        // The typed text arrives as it would when editing ends.
        field.onEndEdit.Invoke(typed);
        // "1,2a3" keeps its digits, 123, and is capped at the affordable 2 (25000 / 10000). "0" is
        // raised to 1. With 5000, nothing is affordable, so the amount shows 0.
        Assert.Equal(shown, field.text + " " + Txt(Ex + "consumeImage/consumeText"));
        Close<UIExchange>();
    }

    [Fact]
    public void FeedbackRecyclesAllDaiBiAtTheConfiguredRate()
    {
        ClearGrid();
        P.iOwnDaiBi = 12;
        decimal money = P.nOwnMoney;
        PageMgr.ShowPage<UIFeedback>();
        int rate = int.Parse(Tables.GetConfDesc("daibi_recycle").Value);
        // The expected text uses N0 with the invariant culture. A rate of 1000, for example, would
        // give "12,000".
        string coins = (12 * rate).ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        Assert.Equal("12 tokens = " + coins + " coins", Txt("UIFeedback/Desc2"));
        Assert.Equal(coins, Txt("UIFeedback/moneyNum"));
        GameWorld.Tap("UIFeedback/yesBtn");
        // All tokens are paid out at the configured rate, and the token balance ends at zero.
        Assert.Equal((0m, money + 12 * rate), (P.iOwnDaiBi, P.nOwnMoney));
        // Both buttons stay disabled for about a second after paying. The 1.1 s wait comes before
        // the close tap.
        Assert.False(Usable("UIFeedback/yesBtn") || Usable("UIFeedback/CloseBtn"));
        Program.Wait(1.1f);
        GameWorld.Tap("UIFeedback/CloseBtn");
        Program.Wait(0.3f);
        Assert.False(On("UIFeedback"));

        // Shown again, it offers and pays what is owned now.
        P.iOwnDaiBi = 3;
        PageMgr.ShowPage<UIFeedback>();
        Assert.Equal((3 * rate).ToString("N0", System.Globalization.CultureInfo.InvariantCulture), Txt("UIFeedback/moneyNum"));
        GameWorld.Tap("UIFeedback/yesBtn");
        // The second payout is 3 * rate, so the total gain is (12 + 3) * rate.
        Assert.Equal((0m, money + 15 * rate), (P.iOwnDaiBi, P.nOwnMoney));
        Program.Wait(1.1f);
        Close<UIFeedback>();
    }

    [Theory]
    [InlineData(true, "Group_V/RewardBtn", 1)]
    [InlineData(true, "Group_V/DoubleBtn", 3)]
    [InlineData(false, "Group_V/RewardBtn", 0)]
    public void EndFightPaysTheLevelDiamondsThenGoesHome(bool win, string button, int times)
    {
        // Map level 1 is set so the reward is read from road 1. isAppraise false makes the rating
        // page follow.
        P.iMapLevel = 1;
        P.iOwnDiamond = 0;
        P.isAppraise = false;
        // Claim pays once, double pays three times, and the failed page's button pays nothing.
        int reward = Tables.GetRoadDesc(1).diamonds * times;
        PageMgr.ShowPage<UIEndFight>(win);
        Assert.Equal(win ? "Level Complete" : "Level Failed", Txt("UIEndFight/TitleText"));
        Assert.Equal(win ? "Claim" : "Back Home", Txt("UIEndFight/Group_V/RewardBtn/Text"));
        Assert.Equal(win, On("UIEndFight/Group_V/DoubleBtn"));
        // A win moves the map level up as soon as the page is shown.
        Assert.Equal(win ? 2 : 1, P.iMapLevel);
        GameWorld.Tap("UIEndFight/" + button);
        Assert.Equal(reward, P.iOwnDiamond);
        Program.Wait(1.3f);
        Assert.False(On("UIEndFight"));
        // After 1.3 s the page is gone, and home opens with the rating page on top.
        Assert.True(On("UIHome") && On("UIAppraise"));
        GameWorld.Tap("UIAppraise/CloseBtn");
        // Closing the rating page pays no extra diamonds.
        Assert.Equal(reward, P.iOwnDiamond);
        P.iMapLevel = 1;
        // The map and cars are rebuilt so later tests find the first map.
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
    }

    /// <summary>
    /// Closing from the first panel clears the page's pay flag without paying.
    /// </summary>
    static void ResetAppraise()
    {
        PageMgr.ShowPage<UIAppraise>();
        GameWorld.Tap("UIAppraise/CloseBtn");
    }

    [Theory]
    [InlineData(false, "main/noBtn", 0)]
    [InlineData(false, "CloseBtn", 0)]
    [InlineData(true, "yes/yesBtn", 200)]
    [InlineData(true, "CloseBtn", 200)]
    public void AppraisePaysOnlyAfterTheSecondPanel(bool second, string button, int paid)
    {
        // Clears any pay state left by an earlier case before counting diamonds.
        ResetAppraise();
        P.iOwnDiamond = 0;
        P.isAppraise = false;
        PageMgr.ShowPage<UIAppraise>();
        Assert.Equal("200", Txt("UIAppraise/yes/icon/num"));
        // The second panel starts hidden, and the main panel's yes button switches to it.
        Assert.False(On("UIAppraise/yes"));
        if (second)
        {
            GameWorld.Tap("UIAppraise/main/yesBtn");
            Assert.False(On("UIAppraise/main"));
        }
        GameWorld.Tap("UIAppraise/" + button);
        Assert.False(On("UIAppraise"));
        // Only closing from the second panel, by either of its buttons, pays 200 and sets the
        // rated flag.
        Assert.Equal((paid, paid > 0), (P.iOwnDiamond, P.isAppraise));
        ResetAppraise();
    }

    [Fact]
    public void DiamondShopListsNothingWithoutAStore()
    {
        PageMgr.ShowPage<UIDiamondShop>();
        // Every entry in the list is inactive.
        Assert.DoesNotContain(Children("UIDiamondShop/ScrollView"), t => t.gameObject.activeSelf);
        GameWorld.Tap("UIDiamondShop/CloseBtn");
        Program.Wait(0.3f);
        Assert.False(On("UIDiamondShop"));
    }

    [Theory]
    [InlineData("GetBtn", 1)]
    [InlineData("ShareBtn", 1)]
    [InlineData("ClosBtn", 0)]
    public void UnlockCarRewardPaysTheTopCarsDiamonds(string button, int times)
    {
        // Top locked car 2 makes the reward that car's diamond value from the table.
        P.iMaxLockedCarId = 2;
        P.iOwnDiamond = 0;
        PageMgr.ShowPage<UIUnLockCarReward>();
        int diamond = Tables.GetCarDesc(2).diamond;
        Assert.Equal("x " + diamond, Txt("UIUnLockCarReward/num"));
        GameWorld.Tap("UIUnLockCarReward/" + button);
        // Get and share each pay once, and the close button pays nothing. The page closes in every
        // case.
        Assert.Equal(diamond * times, P.iOwnDiamond);
        Assert.False(On("UIUnLockCarReward"));
        P.iMaxLockedCarId = 1;
    }

    [Fact]
    public void UnlockNewCarClaimUnlocksTheCarAndShowsIt()
    {
        CarAttribute car = DataMgr.Ins.GetCarAttribute(7);
        car.isUnlock = false;
        PageMgr.ShowPage<UIUnlockNewCar>();
        GameWorld.Tap("UIUnlockNewCar/btnContinue");
        // Continue closes the page and leaves car 7 locked.
        Assert.False(On("UIUnlockNewCar") || car.isUnlock);
        PageMgr.ShowPage<UIUnlockNewCar>();
        // The car id is set after the page is shown, so this test decides which car is claimed.
        UIUnlockNewCar.Ins.carId = 7;
        GameWorld.Tap("UIUnlockNewCar/btnClaim");
        // Claiming unlocks the car and opens the new-car page in place of this one.
        Assert.True(car.isUnlock && On("UINewNewCar"));
        Assert.False(On("UIUnlockNewCar"));
        car.isUnlock = false;
        Close<UINewNewCar>();
    }

    [Fact]
    public void ShopOtherItemBuysAnItemAndShowsEachBuyState()
    {
        ClearGrid();
        // Emptying the purchase record makes cell 0 start at its first level.
        P.buyItemDic.Clear();
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefab/ShopOtherItem"));
        // The cell is driven on a copy of the prefab, not on an open page.
        ShopOtherItem cell = new ShopOtherItem();
        cell.Init(go);
        cell.updateItem(0);
        Assert.Equal("Coin Booster Lv.1 Earn 10% more coins 5,000.00", Of(go, "name") + " " + Of(go, "desc") + " " + Of(go, "ShopButton/priceText"));
        Button buy = go.transform.Find("ShopButton").GetComponent<Button>();
        int refreshed = 0;
        Action onRefresh = () => refreshed++;
        // Counts the list-refresh events that the purchase raises. The handler is removed right
        // after buying.
        EventManager.Add(EventEnum.RefreshShopOtherList, onRefresh);
        P.nOwnMoney = 4999;
        buy.onClick.Invoke();
        // 4999 is one coin short of 5000, so the purchase is refused with a tip.
        Assert.Equal("Not enough coins", Txt("UITips/text"));
        P.nOwnMoney = 6000;
        buy.onClick.Invoke();
        EventManager.Remove(EventEnum.RefreshShopOtherList, onRefresh);
        // From 6000, paying 5000 leaves 1000. Item 1 is recorded once, and the list is refreshed
        // once.
        Assert.Equal((1000m, 1, 1), (P.nOwnMoney, P.buyItemDic[1], refreshed));
        cell.updateItem(3);
        // Index 3 shows the bought look: the button is hidden and the bought text is shown.
        Assert.False(buy.gameObject.activeSelf);
        Assert.True(go.transform.Find("buyText").gameObject.activeSelf);
        cell.updateItem(2);
        // Index 2 shows the locked look: the button is not interactable and the text reads Locked.
        Assert.False(buy.interactable);
        Assert.Equal("Locked", Of(go, "descText"));
        P.buyItemDic.Clear();
        UnityEngine.Object.Destroy(go);
    }

    [Theory]
    [InlineData(3, true, true, false)]
    [InlineData(4, true, false, true)]
    [InlineData(4, false, false, false)]
    public void SignInItemMarksSignedDaysAndToday(int day, bool canSignIn, bool signed, bool today)
    {
        int days = P.signInDays;
        // With three days signed, day 3 counts as signed and day 4 is the next one.
        P.signInDays = 3;
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefab/SignInItem"));
        go.GetComponent<SignInItem>().Init(new daysloginDesc { day = day, reward = 50 });
        go.GetComponent<SignInItem>().Refresh(canSignIn);
        Assert.Equal("Day " + day + " x50", Of(go, "dayTxt") + " " + Of(go, "num"));
        // Day 3 is marked signed. Day 4 is marked as today only when signing in is allowed.
        Assert.Equal(signed, go.transform.Find("signedInFlag").gameObject.activeSelf);
        Assert.Equal(today, go.transform.Find("curDayImg").gameObject.activeSelf);
        P.signInDays = days;
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void PlayerDataBalancesFloorAtZeroAndReportTheirEvents()
    {
        // A fresh PlayerData starts with 20000 coins and 0 diamonds, as the first recorded events
        // show.
        PlayerData data = new PlayerData();
        List<string> seen = new List<string>();
        Action<decimal, decimal> onMoney = (old, add) => seen.Add("money " + old + " " + add);
        Action onDiamond = () => seen.Add("diamond " + data.iOwnDiamond);
        Action onDaiBi = () => seen.Add("daibi " + data.iOwnDaiBi);
        EventManager.Add(EventEnum.RefreshOwnMoneyText, onMoney);
        EventManager.Add(EventEnum.RefreshDiamondText, onDiamond);
        EventManager.Add(EventEnum.RefreshDaiBiText, onDaiBi);
        data.ChangeMoney(5);
        data.ConsumeMoney(30000);
        // Money is placed 2 below the decimal maximum to test the top limit.
        data.nOwnMoney = decimal.MaxValue - 2;
        data.ChangeMoney(10);
        data.ChangeMoney(1);
        data.ChangeDiamond(4);
        Assert.True(data.JudgeDiamondIsFull(4) && !data.JudgeDiamondIsFull(5));
        data.ConsumeDiamond(9);
        data.ChangeDaiBi(3);
        data.ConsumeDaiBi(5);
        EventManager.Remove(EventEnum.RefreshOwnMoneyText, onMoney);
        EventManager.Remove(EventEnum.RefreshDiamondText, onDiamond);
        EventManager.Remove(EventEnum.RefreshDaiBiText, onDaiBi);
        // Each event records the balance before the change and the change itself. ConsumeMoney
        // reports -30000. ChangeMoney(10) reports only the 2 that fit, and ChangeMoney(1) at the
        // maximum records nothing. Diamonds report their new balance, and taking 9 from 4 reports
        // 0. JudgeDiamondIsFull is true for 4 and false for 5, with 4 owned.
        Assert.Equal(new[] { "money 20000 5", "money 20005 -30000", "money " + (decimal.MaxValue - 2) + " 2",
            "diamond 4", "diamond 0", "daibi 3" }, seen);
        // Money is held at decimal.MaxValue. Taking 5 tokens from 3 leaves 0.
        Assert.Equal((decimal.MaxValue, 0m), (data.nOwnMoney, data.iOwnDaiBi));
    }
}
