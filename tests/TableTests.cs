/*
 * Tests the data tables against the booted game: cars against sprites and models, weathers against
 * scene objects, roads against grids and assets, and the shop, item and config rules that read
 * them. They also cover the player data save round trip, TimerMgr, the countdowns and SpinMgr.
 * Both classes join the "game" collection and share one game. They change Global.gPlayerData in
 * place and put the old values back in finally blocks, so state does not leak between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Game;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tables against the scene and the rules that read them, in the game booted in this process.
/// </summary>
[Collection("game")]
public class TableTests
{
    static TableMgr Tables => TableMgr.GetInstance();

    /// <summary>
    /// xUnit injects the collection's GameWorld fixture. Asking for it is enough to have the game
    /// booted. Tests in the "game" collection do not run in parallel, which matters because they
    /// share global state.
    /// </summary>
    public TableTests(GameWorld world)
    {
    }

    [Fact]
    public void TablesReadEachColumnKindAlikeUnderACommaDecimalCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so a culture-dependent parse would break
        // the float and decimal columns.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // A fresh TableMgr is built here so its tables are read while de-DE is the current
            // culture, not the instance booted earlier.
            TableMgr tables = new TableMgr();
            CarDesc car = tables.GetCarDesc(12);
            Assert.Equal("car12", car.name);
            Assert.Equal(0.39f, car.control);
            Assert.Equal(17714700m, car.buy_gold);
            Assert.Equal(new List<int> { 1, 3, 5 }, tables.GetRoadDesc(2).blocks);
            Assert.Equal(18.4f, tables.GetRoadDesc(2).speedmax);
            Assert.Equal(AudioType.BuyCar, tables.GetSoundDescList()[0].eType);
            // Id 13 is past the twelve cars, and the expected result is a row with ID 0 rather
            // than an exception.
            Assert.Equal(0, tables.GetCarDesc(13).ID);
            Assert.Equal(0.8f, Excel_Conf.GetConfigFloatValue(Excel_Conf.money_move_time));
        }
        finally
        {
            // Restoring the culture keeps the switch from reaching other tests in this process.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EachDataMgrCarHasItsTableRowSpritesAndModel()
    {
        Assert.Equal(12, DataMgr.Ins.carAttributes.Count);
        foreach (CarAttribute car in DataMgr.Ins.carAttributes)
        {
            // Levels 1 to 4 are all expected to give the same sprite name, the car's atlas entry.
            for (int level = 1; level <= 4; level++)
            {
                Assert.Equal("UIAtlas/Cars/" + car.carId, car.GetSpriteByLevel(level).name);
            }
            // Goes from the car's default model id back to its table row, which must be the row
            // for the same car.
            CarDesc desc = Tables.GetCarDescByIconId(car.GetCarmodelDefaultId());
            Assert.Equal(car.carId, desc.ID);
            Assert.NotNull(Resources.Load<TextAsset>("Car/" + desc.model));
        }
    }

    [Fact]
    public void EachWeatherShowsOneCameraAndOneLightVariant()
    {
        try
        {
            foreach (WeatherDesc weather in Tables.GetWeatherDescList())
            {
                // After each switch, exactly one child under Camera and one under Light may be
                // active, and each must be named as in that weather's row.
                WeatherMgr.GetInstance().ChangeWeather(weather.ID);
                Assert.Equal(new[] { weather.CameraPrefab }, ActiveChildren("Camera"));
                Assert.Equal(new[] { weather.LightPrefab }, ActiveChildren("Light"));
            }
        }
        finally
        {
            // Puts back the weather of the road for the player's current map level.
            WeatherMgr.GetInstance().ChangeWeather(Tables.GetRoadDesc(Global.gPlayerData.iMapLevel).weatherID);
        }
    }

    /// <summary>
    /// Returns the names of the children whose own active flag is on, in child order. A child of an
    /// inactive parent still counts.
    /// </summary>
    static string[] ActiveChildren(string root)
    {
        Transform parent = GameObject.Find(root).transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild)
            .Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    [Fact]
    public void EverySoundTypeIsInTheSoundTable()
    {
        List<AudioType> listed = Tables.GetSoundDescList().Select(d => d.eType).ToList();
        Assert.All((AudioType[])Enum.GetValues(typeof(AudioType)), t => Assert.Contains(t, listed));
    }

    [Fact]
    public void EveryLevelsRoadResolvesToGroupsGridsAndRoadTiles()
    {
        // A set, so a block group used by several levels is checked only once.
        HashSet<int> groups = new HashSet<int>();
        for (int level = 1; level <= GameDefine.RoadMax; level++)
        {
            RoadDesc road = Tables.GetRoadDesc(level);
            Assert.Equal(level, road.ID);
            // Each road's sceneColor, weatherID and block groups must resolve to rows.
            Assert.Equal(road.sceneColor, Tables.GetSceneColorDesc(road.sceneColor).ID);
            Assert.Contains(Tables.GetWeatherDescList(), w => w.ID == road.weatherID);
            groups.UnionWith(road.blocks);
        }
        foreach (int group in groups)
        {
            GridGroupDesc groupDesc = Tables.GetGridGroupDesc(group);
            Assert.Equal(group, groupDesc.ID);
            foreach (int grid in groupDesc.blocks)
            {
                GridDesc gridDesc = Tables.GetGridDesc(grid);
                Assert.Equal(grid, gridDesc.ID);
                string name = Tables.GetGridResDesc(gridDesc.resId).name;
                // A resource named "undefined" needs no asset. Every other name must load from
                // Road/.
                Assert.True(name == "undefined" || Resources.Load<TextAsset>("Road/" + name) != null, "grid " + grid + " res " + name);
            }
        }
    }

    [Theory]
    [InlineData(2, ShopLockEnum.Coin)]
    [InlineData(3, ShopLockEnum.Diamond)]
    [InlineData(4, ShopLockEnum.UnLock)]
    public void ShopLockFollowsTheHighestUnlockedCarsRow(int carId, ShopLockEnum expected)
    {
        int kept = Global.gPlayerData.iMaxLockedCarId;
        // With the highest locked car at 4, the test expects car 2 to be Coin, car 3 Diamond and
        // car 4 UnLock.
        Global.gPlayerData.iMaxLockedCarId = 4;
        try
        {
            Assert.Equal(expected, ShopMgr.GetInstance().isShopUnLock(carId));
        }
        finally
        {
            Global.gPlayerData.iMaxLockedCarId = kept;
        }
    }

    [Fact]
    public void ShopListsFirstCarOfEachGoldLevel()
    {
        // Cars 2 and 3 are left out of the list. Ids 1 and 4 to 12 remain.
        Assert.Equal(new[] { 1, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, ShopMgr.GetInstance().GetShopCarList().Select(c => c.ID));
    }

    [Theory]
    [InlineData(new int[0], "1CanBuy 3CanBuy 2UnLock 4UnLock")]
    [InlineData(new[] { 1 }, "2CanBuy 3CanBuy 4UnLock 1HaveBuy")]
    public void ItemListOffersTheNextOfEachTypeAndSorts(int[] bought, string expected)
    {
        // Each item is written as its ID followed by its state. With item 1 bought, it moves to
        // the end as HaveBuy and item 2 becomes CanBuy.
        WithItems(bought, () => Assert.Equal(expected,
            string.Join(" ", ItemMgr.GetInstance().GetItemList().Select(i => i.item.ID + i.curType.ToString()))));
    }

    static void WithItems(int[] bought, Action check)
    {
        // The original dictionary is held and swapped back afterwards. The test works on a new one
        // built from bought, each with a count of 1.
        Dictionary<int, int> kept = Global.gPlayerData.buyItemDic;
        Global.gPlayerData.buyItemDic = bought.ToDictionary(id => id, id => 1);
        try
        {
            check();
        }
        finally
        {
            Global.gPlayerData.buyItemDic = kept;
        }
    }

    [Fact]
    public void ConfAndTranslationReadTheirTables()
    {
        Assert.Equal(0.8f, Excel_Conf.GetConfigFloatValue(Excel_Conf.money_move_time));
        Assert.Equal(100, Excel_Conf.GetConfigIntValue(Excel_Conf.daibi_recycle));
        Assert.Equal("3", Excel_Conf.GetConfigStringValue(Excel_Conf.open_spin_level));
        Assert.Equal("Level 5", Util.GetTransLationText("Level", "5"));
        Text text = new GameObject("tdataText").AddComponent<Text>();
        // The key's text is filled in with the arguments 10 and 100.
        text.SetText("recycleDesc2", 10, 100);
        Assert.Equal("10 tokens = 100 coins", text.text);
        text.SetText("freeUpgrade");
        Assert.Equal("Free Upgrade", text.text);
        // The temporary GameObject is destroyed so it does not stay in the shared scene.
        UnityEngine.Object.Destroy(text.gameObject);
    }
}

/// <summary>
/// Save round trip, TimerMgr, GameInit's countdowns and SpinMgr's time away, in the game in this process.
/// </summary>
[Collection("game")]
public class PlayerTimeTests
{
    public PlayerTimeTests(GameWorld world)
    {
    }

    [Fact]
    public void PauseSavesPlayerDataThatLoadsBackWhole()
    {
        // Money and the spin stamp are kept so they can be restored. The other fields written
        // below are reset by hand or removed in finally.
        PlayerData data = Global.gPlayerData;
        decimal money = data.nOwnMoney;
        DateTime stamp = data.SpinTimeStamp;
        try
        {
            data.PlaySound = false;
            data.nOwnMoney = 1234.56m;
            data.buyItemDic[3] = 2;
            // The extra 7 ticks check that sub-second precision survives the save and load.
            data.SpinTimeStamp = new DateTime(2020, 1, 2, 3, 4, 5).AddTicks(7);
            // Pausing is what writes the player data. LoadClassFromLocal then reads it into a new
            // instance.
            Program.Run("pause");
            PlayerData loaded = new PlayerData();
            StorageTool.LoadClassFromLocal(ref loaded);
            Assert.False(loaded.PlaySound);
            // IsShake is never set here, so the saved value must come back as true.
            Assert.True(loaded.IsShake);
            Assert.Equal(1234.56m, loaded.nOwnMoney);
            Assert.Equal(2, loaded.buyItemDic[3]);
            Assert.Equal(data.SpinTimeStamp, loaded.SpinTimeStamp);
            Assert.Equal(data.LastOffLineTime, loaded.LastOffLineTime);
            Assert.Equal(data.iMapLevel, loaded.iMapLevel);
        }
        finally
        {
            data.PlaySound = true;
            data.nOwnMoney = money;
            data.buyItemDic.Remove(3);
            data.SpinTimeStamp = stamp;
            // Resume undoes the pause so later tests see a running game.
            Program.Run("resume");
        }
    }

    [Fact]
    public void TimerRepeatsUntilDestroyedAndIsReplacedByKey()
    {
        int first = 0, second = 0;
        TimerMgr.Instance.AddTimerRepeat("tdata", 0.5f, () => first++);
        // Ticks at 0.5, 1.0 and 1.5 s give 3 calls within 1.6 s.
        Program.Wait(1.6f);
        Assert.Equal(3, first);
        // Adding under the same key replaces the first timer, so first stays at 3. The second
        // fires once in 0.6 s and not after Destroy.
        TimerMgr.Instance.AddTimerRepeat("tdata", 0.5f, () => second++);
        Program.Wait(0.6f);
        TimerMgr.Instance.Destroy("tdata");
        Program.Wait(1f);
        Assert.Equal(3, first);
        Assert.Equal(1, second);
        Assert.False(TimerMgr.Instance.IsRunning("tdata"));
    }

    [Fact]
    public void GameInitCountdownsFireTheirEventOnceAtZero()
    {
        PlayerData data = Global.gPlayerData;
        string[] events = { EventEnum.RefreshShopRedPoint, EventEnum.FreeBonusTime, EventEnum.Refresh_5_SpeedUp,
            EventEnum.ShowFreeBonusTime, EventEnum.StopSpeedUp, EventEnum.SpinTimeComplete };
        Dictionary<string, int> fired = events.ToDictionary(e => e, e => 0);
        Dictionary<string, Action> handlers = events.ToDictionary(e => e, e => (Action)(() => fired[e]++));
        float bonus = data.FreeBonusTime, spin = data.SpinFreeTime;
        foreach (string e in events)
        {
            EventManager.Add(e, handlers[e]);
        }
        try
        {
            // Every countdown is set to 0.1 s. After 0.5 s each must have fired its event exactly
            // once.
            data.fFreeGetCarTime = data.FreeBonusTime = data.Money5Time = data.ShowFreeBonusTime = data.SpinFreeTime = 0.1f;
            data.speedUp.durationTime = 0.1f;
            Program.Wait(0.5f);
            Assert.All(events, e => Assert.Equal(1, fired[e]));
            Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f }, new[] { data.fFreeGetCarTime, data.FreeBonusTime, data.Money5Time, data.ShowFreeBonusTime, data.speedUp.durationTime });
            // SpinFreeTime is expected to run below zero, while the other countdowns stop at 0.
            Assert.True(data.SpinFreeTime < 0);
        }
        finally
        {
            foreach (string e in events)
            {
                EventManager.Remove(e, handlers[e]);
            }
            data.FreeBonusTime = bonus;
            data.SpinFreeTime = spin;
        }
    }

    [Theory]
    [InlineData(0, 0, 2 * 28800 + 300, 2, 28500)]
    [InlineData(1, 0, 3 * 28800 + 5, 3, 0)]
    [InlineData(2, 0, 100, 2, 28700)]
    [InlineData(2, 500, 100, 2, 400)]
    [InlineData(1, 50, 100, 2, 28800)]
    [InlineData(2, 50, 100, 3, 0)]
    [InlineData(3, 40, 100, 3, 40)]
    public void SpinsComeBackForTheTimeAway(int spins, float freeTime, int awaySeconds, int spinsAfter, float freeTimeAfter)
    {
        PlayerData data = Global.gPlayerData;
        int keptSpins = data.SpinRewardNum;
        float keptTime = data.SpinFreeTime;
        DateTime keptOff = data.LastOffLineTime;
        try
        {
            data.SpinRewardNum = spins;
            data.SpinFreeTime = freeTime;
            // Half a second beyond awaySeconds, so the measured time away is not a fraction short
            // of it.
            data.LastOffLineTime = DateTime.Now.AddSeconds(-awaySeconds - 0.5);
            SpinMgr.RefreshTime();
            Assert.Equal(spinsAfter, data.SpinRewardNum);
            Assert.Equal(freeTimeAfter, data.SpinFreeTime);
        }
        finally
        {
            data.SpinRewardNum = keptSpins;
            data.SpinFreeTime = keptTime;
            data.LastOffLineTime = keptOff;
        }
    }
}
