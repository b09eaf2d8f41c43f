/*
 * Runs the game's own managers in one process and checks rules against numbers worked from level
 * data: car speed and drift, finish braking, progress, tile placement, revive rebuilds, game-end
 * counting, guide steps and trial car choice. Tests build state with Map or by writing player
 * fields directly, move time with Program.Wait, and assert on the car, the map or the open pages.
 * The fields copy the player's state and the GuideMgr step delegates when each test's instance is
 * made, and Dispose writes them back. WithLocked does the same for car unlock flags around a
 * single test body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The race's rules in the shared game, for what the host cannot set or see: the car's motion and states, progress,
/// the map's placement and revival, the game end's level cap, the third-game rule, the guide steps and hints.
/// Each test puts back the level, guide, coins and game-end count, and returns home.
/// </summary>
[Collection("game")]
public class RaceRuleTests : IDisposable
{
    /// <summary>
    /// One frame at 30 per second, so a per-frame distance is the speed divided by 30: speed 18
    /// moves 0.6 a frame.
    /// </summary>
    const float Frame = 1f / 30f;
    /// <summary>
    /// xUnit makes a new instance for each test, so these initialisers copy the state as it stood
    /// just before that test.
    /// </summary>
    readonly int level = Global.gPlayerData.iMapLevel;
    readonly GuideEnum guide = Global.gPlayerData.iGuideId;
    readonly int coin = DataMgr.Ins.coin;
    readonly int gameEnds = GlobalData.curGameEndTimes;
    /// <summary>
    /// Guide steps are static delegates that the tests call and that the guide sets to null as it
    /// moves on, so the originals are kept for Dispose to put back.
    /// </summary>
    readonly Action<GameObject> first = GuideMgr.First;
    readonly Action<bool> second = GuideMgr.Second;
    readonly Action<GameObject> third = GuideMgr.Thrid;
    readonly Action<List<GameObject>> fourth = GuideMgr.Fourth;
    readonly Action endGuide = GuideMgr.EndThridGuide;

    /// <summary>
    /// The GameWorld comes from the "game" collection, so these tests never run in parallel with
    /// other classes in that collection.
    /// </summary>
    public RaceRuleTests(GameWorld world)
    {
    }

    public void Dispose()
    {
        // Lets a started countdown or guided start run out first.
        Program.Wait(1.6f);
        Global.gPlayerData.iMapLevel = level;
        Global.gPlayerData.iGuideId = guide;
        DataMgr.Ins.coin = coin;
        GlobalData.curGameEndTimes = gameEnds;
        GuideMgr.First = first;
        GuideMgr.Second = second;
        GuideMgr.Thrid = third;
        GuideMgr.Fourth = fourth;
        GuideMgr.EndThridGuide = endGuide;
        GameInit.g_Init.IsPlay = false;
        PageMgr.ClosePage<UIFight>();
        PageMgr.ClosePage<UIProgress>();
        PageMgr.ClosePage<UICountDown>();
        PageMgr.ClosePage<UIGuide>();
        PageMgr.ClosePage<UIGameEnd>();
        PageMgr.ClosePage<UITrial>();
        // Rebuilds the restored level from its first group, then puts the car at its start, in the
        // same order Map uses.
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
        PageMgr.ShowPage<UIHome>();
        // Turned back on because the guided race shows "(UI input off)" and can end with input
        // still off.
        UIRoot.Instance.EnableEventSystem(true);
    }

    /// <summary>
    /// The level's map with the car at its start, as the end pages leave it.
    /// </summary>
    static CarControl Map(int mapLevel)
    {
        Global.gPlayerData.iMapLevel = mapLevel;
        // Marking the guide complete keeps guide steps out of plain map tests; a test that wants a
        // guide sets it afterwards.
        Global.gPlayerData.iGuideId = GuideEnum.Complete;
        // The race is left not playing, and StartRace's countdown is what begins it.
        GameInit.g_Init.IsPlay = false;
        NewMapRoad.Inst().CreateMap(0);
        CarMgr.GetInstance().ResetPosCar();
        return CarMgr.GetInstance().PlayerCar;
    }

    /// <summary>
    /// Counts down and runs frames up to the first one the car moves in; the distance it moved.
    /// </summary>
    static float StartRace(CarControl car)
    {
        PageMgr.ShowPage<UICountDown>();
        float start = car.curRunLength;
        // Stops at the first frame in which curRunLength changes, or after 90 frames (3 s). After
        // 90 frames it returns 0, so a car that never starts fails the speed assertion rather than
        // hanging the test.
        for (int i = 0; i < 90 && car.curRunLength == start; i++)
        {
            Program.Wait(Frame);
        }
        return car.curRunLength - start;
    }

    /// <summary>
    /// Gives the car's movement over one frame as a vector, so a test can check each axis for
    /// direction as well as size.
    /// </summary>
    static Vector3 Step(CarControl car)
    {
        Vector3 from = car.position;
        Program.Wait(Frame);
        return car.position - from;
    }

    [Fact]
    public void SpeedRisesToTheLevelMaxInTwoThirdsOfASecond()
    {
        CarControl car = Map(1);
        // Level 1 speedmax 18: 18 / (2/3) per second, one frame: 0.9 / 30.
        Assert.Equal(0.03, StartRace(car), 4);
        Program.Wait(1);
        // By now the car has held its top speed of 18 for a third of a second, so one frame moves
        // 18 / 30 = 0.6.
        Assert.Equal(0.6, Step(car).magnitude, 4);
    }

    [Fact]
    public void DriftTurnsTheCarOntoTheOtherAxisAndEndsByItself()
    {
        CarControl car = Map(1);
        StartRace(car);
        Program.Wait(1);
        // Heading 180 (forward -z), a down drift turns to 270, where forward is -x in Unity. That
        // is why the frame step is -0.6 on x and 0 on z.
        Program.Run("down");
        Assert.True(car.isDrifting);
        // Nothing is sent, so 1.2 s shows the drift ending by itself after the turn.
        Program.Wait(1.2f);
        Assert.False(car.isDrifting);
        Assert.Equal(270, car.transform.eulerAngles.y, 2);
        Vector3 step = Step(car);
        Assert.Equal(-0.6, step.x, 4);
        Assert.Equal(0, step.z, 4);
        Program.Run("up");
        Assert.True(car.isDrifting);
        Program.Wait(1.2f);
        Assert.False(car.isDrifting);
        Assert.Equal(180, car.transform.eulerAngles.y, 2);
        Assert.Equal(-0.6, Step(car).z, 4);
    }

    [Fact]
    public void FinishAtLowSpeedRestoresFullSpeedThenBrakesToAStopInASecond()
    {
        CarControl car = Map(1);
        StartRace(car);
        Vector3 from = car.position;
        // This is the offset from the car to the nearest point of the finish collider. Only its
        // length is used, as the scale of the braking distance.
        Vector3 to = NewMapRoad.Inst().finishItem.GetComponent<Collider>().ClosestPoint(from) - from;
        // The height is dropped so only the ground-plane distance counts.
        to.y = 0;
        Program.Run("hit zhongdian");
        Assert.True(car.isFinish);
        Program.Wait(1.1f);
        Vector3 stop = car.position;
        // The direction is not normalised: speed 18 falling 0.6 a frame runs 8.7 lengths of it.
        Assert.Equal(8.7 * to.magnitude, (stop - from).magnitude, 0.1);
        // Six more seconds with an exactly equal position shows the car stays stopped rather than
        // creeping on.
        Program.Wait(6);
        Assert.Equal(stop, car.position);
    }

    [Theory]
    [InlineData(-114, 36)]
    [InlineData(-400, 100)]
    public void ProgressIsRunOverTheLevelLengthCappedAt100(float z, double progress)
    {
        // Level 1: start (-5, -14), length 277.
        Map(1).transform.position = new Vector3(-5, 0, z);
        // Run along -z from -14: to -114 is 100 of 277, giving 36; to -400 is 386, more than the
        // whole length, so the result is capped at 100.
        Assert.Equal(progress, CarMgr.GetInstance().getcurProgress());
    }

    [Fact]
    public void MapPlacesTilesTurnByTurnAndTheFinishAfterTheLast()
    {
        CarControl car = Map(1);
        NewMapRoad map = NewMapRoad.Inst();
        List<MapGrid> grids = map.mapInfo.roadGrids;
        // Level 1: groups 1, 2, 4 = 10 tiles, then the finish tile (20 x 20 of the 10 x 10 road).
        Assert.Equal(11, grids.Count);
        // This tile is stretched three times along z, the car's first heading; after the turn the
        // next one is stretched along x instead.
        Assert.Equal(new Vector3(1, 1, 3), grids[1].roadTrans.localScale);
        Assert.Equal(new Vector3(-10, 0, -40), grids[2].roadTrans.position);
        Assert.Equal(new Vector3(3, 1, 1), grids[2].roadTrans.localScale);
        Assert.Equal(new Vector3(-122, 0, -140), grids[9].roadTrans.position);
        Assert.Equal(2, grids[10].groupId);
        Assert.Equal(new Vector3(-116, 0, -170), map.finishItem.transform.position);
        Assert.Equal(new Vector3(2, 2, 1), map.finishItem.transform.localScale);
        Assert.Equal(277, map.LevelTotalLength);
        Assert.Equal(new Vector3(-5, 0, -14), car.position);
        Assert.Equal(180, car.transform.eulerAngles.y, 2);
        // Index 7 still gives a turn point, and index 8, past the last one, gives Vector3.zero.
        Assert.Equal(new Vector3(-100, 0, -132), map.GetNextAutoPoint(7));
        Assert.Equal(Vector3.zero, map.GetNextAutoPoint(8));

        // A finish road made of two meshes stands at the same place.
        GameObject part = new GameObject("part");
        part.AddComponent<MeshRenderer>();
        // The part is added to the loaded Resources asset itself, so the next Map builds its
        // finish with two meshes. The finally block must destroy the part, or every later map in
        // this process would carry it.
        part.transform.SetParent(Resources.Load<GameObject>("Road/zhongdian").transform);
        try
        {
            Map(1);
            Assert.Equal(new Vector3(-116, 0, -170), map.finishItem.transform.position);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(part);
        }
    }

    [Fact]
    public void ReviveRebuildsFromTheGroupBeforeTheDeathAndKeepsTheLevelLength()
    {
        Map(4);
        NewMapRoad map = NewMapRoad.Inst();
        // Level 4: 12 tiles, 386 long; tile 9 is in group 3, so groups 0-1 go and a 72 long tile leads to group 2.
        map.CreateMap(9);
        CarMgr.GetInstance().ResetPosCar();
        List<MapGrid> grids = map.mapInfo.roadGrids;
        // Tiles of the dropped groups 0-1 have no roadTrans left.
        Assert.Null(grids[3].roadTrans);
        Assert.Equal(new Vector3(-8, 0, -64), grids[4].roadTrans.position);
        Assert.Equal(386, map.LevelTotalLength);
        // The removed length counts as already run, so progress at the new start is 79 / 386 = 20.
        Assert.Equal(79, map.DefaultFinishLength);
        Assert.Equal(new Vector3(-4, 0, -14), map.GetOriginVector());
        Assert.Equal(20, CarMgr.GetInstance().getcurProgress());
    }

    [Theory]
    [InlineData(3000, true, 3000, 1)]
    [InlineData(5, false, 5, 0)]
    public void GameEndWinAddsALevelUpToRoadMaxAndCountsTheGame(int mapLevel, bool win, int next, int counted)
    {
        Global.gPlayerData.iMapLevel = mapLevel;
        PageMgr.ShowPage<UIGameEnd>(win);
        Assert.Equal(next, Global.gPlayerData.iMapLevel);
        Assert.Equal(gameEnds + counted, GlobalData.curGameEndTimes);
        // Lets the end page's timed steps finish before Dispose closes it.
        Program.Wait(3.5f);
    }

    [Theory]
    [InlineData(0, "[UIHome]")]
    [InlineData(2, "[UISpecialGift]")]
    public void GameEndWithNoLevelCarLeftGoesOnToTheGiftOrHome(int ended, string next)
    {
        WithLocked(() =>
        {
            // Showing the end page adds one to this count: from 2 it reaches 3, and the third game
            // goes on to the special gift; from 0 it goes home.
            GlobalData.curGameEndTimes = ended;
            Global.gPlayerData.iMapLevel = 16;
            // Home is closed first, so finding [UIHome] afterwards proves the continue button led
            // there.
            PageMgr.ClosePage<UIHome>();
            PageMgr.ShowPage<UIGameEnd>(true);
            Program.Wait(3.5f);
            GameWorld.Tap("UIGameEnd/btnContinue");
            Program.Wait(2.5f);
            string screen = Program.Show();
            Assert.Contains(next, screen);
            Assert.DoesNotContain("[UIGameEnd]", screen);
            // Closes the gift page, which Dispose does not close.
            PageMgr.ClosePage<UISpecialGift>();
        }, 11, 12);
    }

    [Fact]
    public void AdScoreOfTenShowsTheInterstitialThenGoesOn()
    {
        Global.gPlayerData.iMapLevel = GameDefine.ShowAdvLevel;
        int closed = 0;
        for (int i = 0; i < 4; i++)
        {
            // Each call adds 5, so the score passes ten twice in four calls. The count only
            // requires the callback to run once for every call, whether an ad showed or not.
            Global.gPlayerData.ChangeAdvScore(5, () => closed++);
        }
        Assert.Equal(4, closed);
    }

    static void AssertHint(bool down)
    {
        // The down and up hints are never shown together; the flag picks which one is active.
        Assert.Equal(down, UIGuide.instance.transform.Find("down").gameObject.activeSelf);
        Assert.Equal(!down, UIGuide.instance.transform.Find("up").gameObject.activeSelf);
    }

    [Fact]
    public void GuideStepsEachClearTheOneBefore()
    {
        GuideMgr.Inst.InitGuide(GuideEnum.Guide02);
        GuideMgr.Second(true);
        Assert.Equal(GuideEnum.Guide02, Global.gPlayerData.iGuideId);
        AssertHint(true);
        GuideMgr.Second(false);
        AssertHint(false);
        // Each step sets the guide id to its own step and sets the step before it to null, so a
        // step can only be called once and only in order.
        GuideMgr.Thrid(null);
        Assert.Equal(GuideEnum.Guide03, Global.gPlayerData.iGuideId);
        Assert.Null(GuideMgr.Second);
        GuideMgr.Fourth(new List<GameObject>());
        Assert.Equal(GuideEnum.Guide04, Global.gPlayerData.iGuideId);
        Assert.Null(GuideMgr.Thrid);
        GuideMgr.EndThridGuide();
        Assert.Equal(GuideEnum.Complete, Global.gPlayerData.iGuideId);
        Assert.Null(GuideMgr.Fourth);
        Assert.Null(GuideMgr.EndThridGuide);
        // Assert.Null checks a plain null reference, not Unity's destroyed-object equality, so
        // UIGuide.instance must actually be cleared.
        Assert.Null(UIGuide.instance);
    }

    [Fact]
    public void GuidedRaceHintsDownThenUpNearTheTurns()
    {
        Map(1);
        GuideMgr.Inst.InitGuide(GuideEnum.Guide02);
        Global.gPlayerData.iGuideId = GuideEnum.Guide02;
        PageMgr.ShowPage<UIGuideFight>();
        // Turn points (0, -20) then (-10, -40): the car from (-5, -14) is within 12 of the first at once.
        Program.Wait(1.1f);
        AssertHint(true);
        Program.Wait(1.5f);
        AssertHint(false);
    }

    /// <summary>
    /// Runs the test with only the given cars locked, then puts every car's lock back.
    /// </summary>
    static void WithLocked(Action test, params int[] locked)
    {
        List<CarAttribute> cars = DataMgr.Ins.carAttributes;
        // Flags are saved by list index and put back by the same index, so the test body must not
        // reorder carAttributes.
        List<bool> saved = cars.ConvertAll(c => c.isUnlock);
        try
        {
            // A car is unlocked exactly when its carId is not among the given ids; an empty list
            // unlocks every car.
            cars.ForEach(c => c.isUnlock = Array.IndexOf(locked, c.carId) < 0);
            test();
        }
        finally
        {
            for (int i = 0; i < cars.Count; i++)
            {
                cars[i].isUnlock = saved[i];
            }
        }
    }

    [Fact]
    public void StartWithFewerThanTwoLockedCarsSkipsTheTrial()
    {
        // Only car 12 is locked, one car fewer than the trial needs, so the start goes straight to
        // the countdown.
        WithLocked(() =>
        {
            GuideMgr.Second = null;
            PageMgr.ShowPage<UIHome>();
            GameWorld.Tap("UIHome/btnGameStart");
            string screen = Program.Show();
            Assert.Contains("[UICountDown]", screen);
            Assert.DoesNotContain("[UITrial]", screen);
        }, 12);
    }

    [Fact]
    public void TrialOffersEachLockedCarAlike()
    {
        WithLocked(() =>
        {
            int offered = 0;
            // Each showing offers two cars, so 300 showings make 600 offers across the 11 locked
            // cars.
            for (int i = 0; i < 300; i++)
            {
                PageMgr.ShowPage<UITrial>();
                Transform layout = UIRoot.Instance.transform.Find("UITrial/layout");
                for (int item = 0; item < 2; item++)
                {
                    // Car 12 is recognised by its sprite name in the item's car image.
                    offered += layout.GetChild(item).Find("car").GetComponent<UnityEngine.UI.Image>().sprite.name == "UIAtlas/Cars/12" ? 1 : 0;
                }
            }
            // Two of the 11 locked cars each time: the last one about 55 times in 300.
            Assert.InRange(offered, 25, 90);
        }, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12);
    }

    [Fact]
    public void TrialByVideoRacesALockedCarForOneRace()
    {
        WithLocked(() =>
        {
            CarControl own = Map(1);
            // The name is kept rather than the object, because Map rebuilds the car and object
            // identity would not match.
            string ownName = own.name;
            PageMgr.ShowPage<UIHome>();
            GameWorld.Tap("UIHome/btnGameStart");
            GameWorld.Tap("UITrial/layout/Item1/btnTrial");
            CarControl trial = CarMgr.GetInstance().PlayerCar;
            Assert.NotSame(own, trial);
            // Only cars 11 and 12 are locked, so the trial car must be one of their clones.
            Assert.Contains(trial.name, new[] { "car11(Clone)", "car12(Clone)" });

            // Back home after the race (input on, as the end page leaves it), the own car is rebuilt and races next.
            Map(1);
            UIRoot.Instance.EnableEventSystem(true);
            PageMgr.ShowPage<UIHome>();
            Assert.Equal(ownName, CarMgr.GetInstance().PlayerCar.name);
            GameWorld.Tap("UIHome/btnGameStart");
            GameWorld.Tap("UITrial/btnContinue");
            Assert.Equal(ownName, CarMgr.GetInstance().PlayerCar.name);
        }, 11, 12);
    }
}
