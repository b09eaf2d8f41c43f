/*
 * Runs xUnit checks on the game's shared helpers: EventManager dispatch and removal, MonoSingleton
 * lookup during another component's Awake, Util's string, time, encryption and parenting helpers,
 * language fallback, diamond pack amounts and the game-end counter. The class is in the "game"
 * collection, so xUnit does not run it in parallel with other classes of that collection while
 * these tests change static game state. Tests that change LoadingMgr's language, GlobalData's
 * counter or the culture save the old value and write it back at their end. Event tests use a
 * fresh Guid key, so their handlers never share an event with those of other tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared code other parts call: events, Util, language, car attributes, diamond packs and the game-end count.
/// </summary>
[Collection("game")]
public class CommonTests
{
    /// <summary>
    /// Static so the static handlers can append to it. Each entry is the handler's argument count,
    /// then its arguments joined, e.g. H3(1, "b", true) adds "3:1bTrue".
    /// </summary>
    static List<string> calls = new List<string>();

    static void H0() => calls.Add("0");
    static void H1(int a) => calls.Add("1:" + a);
    static void H2(int a, string b) => calls.Add("2:" + a + b);
    static void H3(int a, string b, bool c) => calls.Add("3:" + a + b + c);
    static void H4(int a, string b, bool c, char d) => calls.Add("4:" + a + b + c + d);

    /// <summary>
    /// Its Hit method group on two instances gives two delegates that Remove must tell apart.
    /// </summary>
    class Counter
    {
        public int hits;
        public void Hit() => hits++;
    }

    /// <summary>
    /// Expects each Trigger overload to reach only the handler added with the same number of type
    /// arguments. After removal, neither the five triggers nor a trigger on a never-used key adds
    /// an entry, so the count stays 5.
    /// </summary>
    [Fact]
    public void EventManagerCallsOnlyHandlersWithTheTriggeredArgumentCount()
    {
        string key = Guid.NewGuid().ToString();
        calls.Clear();
        EventManager.Add(key, H0);
        EventManager.Add<int>(key, H1);
        EventManager.Add<int, string>(key, H2);
        EventManager.Add<int, string, bool>(key, H3);
        EventManager.Add<int, string, bool, char>(key, H4);
        // Kept as one lambda so the same five triggers run before and after removal.
        Action fire = () =>
        {
            EventManager.Trigger(key);
            EventManager.Trigger(key, 1);
            EventManager.Trigger(key, 1, "b");
            EventManager.Trigger(key, 1, "b", true);
            EventManager.Trigger(key, 1, "b", true, 'd');
        };
        fire();
        Assert.Equal(new[] { "0", "1:1", "2:1b", "3:1bTrue", "4:1bTrued" }, calls);

        EventManager.Remove(key, H0);
        EventManager.Remove<int>(key, H1);
        EventManager.Remove<int, string>(key, H2);
        EventManager.Remove<int, string, bool>(key, H3);
        EventManager.Remove<int, string, bool, char>(key, H4);
        fire();
        EventManager.Trigger(Guid.NewGuid().ToString());
        Assert.Equal(5, calls.Count);
    }

    /// <summary>
    /// a.Hit added twice runs twice per trigger, giving (2, 1). One Remove takes both copies, so
    /// the second trigger raises only b, giving (2, 2).
    /// </summary>
    [Fact]
    public void EventManagerRemoveTakesEveryCopyOfThatObjectsHandlerOnly()
    {
        string key = Guid.NewGuid().ToString();
        Counter a = new Counter(), b = new Counter();
        EventManager.Add(key, a.Hit);
        EventManager.Add(key, a.Hit);
        EventManager.Add(key, b.Hit);
        EventManager.Trigger(key);
        Assert.Equal((2, 1), (a.hits, b.hits));
        EventManager.Remove(key, a.Hit);
        EventManager.Trigger(key);
        Assert.Equal((2, 2), (a.hits, b.hits));
        EventManager.Remove(key, b.Hit);
    }

    /// <summary>
    /// self starts as null so that the lambda can refer to itself. The first trigger gives once 1
    /// and other 1. The second trigger gives once still 1 and other 2, so removing a handler during
    /// the event neither skips other.Hit nor throws.
    /// </summary>
    [Fact]
    public void EventManagerHandlerMayRemoveItselfWhileTheEventRuns()
    {
        string key = Guid.NewGuid().ToString();
        Counter other = new Counter();
        int once = 0;
        Action self = null;
        self = () => { once++; EventManager.Remove(key, self); };
        EventManager.Add(key, self);
        EventManager.Add(key, other.Hit);
        EventManager.Trigger(key);
        EventManager.Trigger(key);
        Assert.Equal((1, 2), (once, other.hits));
        EventManager.Remove(key, other.Hit);
    }

    class Single : MonoSingleton<Single>
    {
    }

    class ReadsSingleInAwake : MonoBehaviour
    {
        void Awake() => _ = Single.Ins;
    }

    /// <summary>
    /// The object starts inactive, so both components are added before either Awake runs.
    /// Activating it then lets ReadsSingleInAwake read Single.Ins before Single has had its own
    /// Awake. The test expects the object to be alive and Ins to be the component added here.
    /// </summary>
    [Fact]
    public void MonoSingletonReadBeforeItsOwnAwakeKeepsItsObject()
    {
        GameObject go = new GameObject("scene object");
        go.SetActive(false);
        go.AddComponent<ReadsSingleInAwake>();
        Single single = go.AddComponent<Single>();
        go.SetActive(true);
        Assert.True(go);
        Assert.Same(single, Single.Ins);
        UnityEngine.Object.DestroyImmediate(go);
    }

    /// <summary>
    /// The invariant culture makes "1.5" and "12.5" parse with a dot. An empty string gives 0 and
    /// an empty array, but a list of one 0. A trailing empty part of "1.5|" gives 0f.
    /// </summary>
    [Fact]
    public void UtilConvertsStringsAndSecondsAsTheTablesUseThem()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(0, Util.Str2Int(""));
        Assert.Equal(new[] { 1, -2 }, Util.Str2IntArray("1,-2"));
        Assert.Empty(Util.Str2IntArray(""));
        Assert.Equal(new List<int> { 0 }, Util.Str2IntList(""));
        Assert.Equal(new List<int> { 3, 4 }, Util.Str2IntList("3;4", ';'));
        Assert.Equal(new[] { 1.5f, 0f }, Util.Str2FloatArray("1.5|", '|'));
        Assert.Empty(Util.Str2FloatArray(""));
        Assert.Equal(12.5m, Util.Str2Decimal("12.5"));
        CultureInfo.CurrentCulture = culture;

        // 125 s is 2 min 5 s, giving "02:05". 3725 s is 1 h 2 min 5 s, giving "01:02:05". These
        // checks come after the culture is restored.
        Assert.Equal("02:05", Util.ChageSecondsToMinutes(125));
        Assert.Equal("01:02:05", Util.ChageSecondsbyMinutes(3725));
        Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}$", Util.GetCurTimeStr());
    }

    [Fact]
    public void UtilDecryptsWhatItEncrypts()
    {
        string key = "0123456789abcdef";
        string plain = "{\"coin\":100,\"名\":\"车\"}";
        string secret = Util.Encrypt(plain, key);
        Assert.NotEqual(plain, secret);
        // Expects the Base64 text to decode to a whole number of 16-byte blocks. The non-ASCII
        // characters in plain check that the round trip keeps UTF-8 text.
        Assert.Equal(0, Convert.FromBase64String(secret).Length % 16);
        Assert.Equal(plain, Util.Decrypt(secret, key));
    }

    [Fact]
    public void UtilAddChildResetsLocalTransformUnlessToldToKeepIt()
    {
        // The parent sits at x = 10, so the assertions below check local values, not world ones.
        GameObject parent = new GameObject("parent");
        parent.transform.position = new Vector3(10, 0, 0);
        GameObject[] kids = Enumerable.Range(0, 3).Select(i => new GameObject("kid" + i)).ToArray();
        foreach (GameObject kid in kids)
        {
            kid.transform.localPosition = new Vector3(1, 2, 3);
            kid.transform.localScale = new Vector3(2, 2, 2);
            kid.transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        // kids[0] goes through the GameObject overload, which resets position and scale. kids[1]
        // goes through the Transform overload with false, false, which keeps them. kids[2] is
        // parented, then passed to AddChild with a null parent, which must leave it under parent
        // with a zero local position.
        Util.AddChild(parent, kids[0]);
        Util.AddChild(parent.transform, kids[1].transform, false, false);
        Util.SetParent(kids[2], parent);
        Util.AddChild((Component)null, kids[2]);
        foreach (GameObject kid in kids)
        {
            Assert.Same(parent.transform, kid.transform.parent);
            // The rotation is reset in all three cases.
            Assert.Equal(Vector3.zero, kid.transform.localEulerAngles);
        }
        Assert.Equal(Vector3.zero, kids[0].transform.localPosition);
        Assert.Equal(Vector3.one, kids[0].transform.localScale);
        Assert.Equal(new Vector3(1, 2, 3), kids[1].transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), kids[1].transform.localScale);
        Assert.Equal(Vector3.zero, kids[2].transform.localPosition);
        UnityEngine.Object.Destroy(parent);
    }

    /// <summary>
    /// InitLanguage is private and so is called by reflection. German falls back to English, and
    /// zh-TW becomes Chinese even though the stub's systemLanguage reports ChineseTraditional for
    /// it. An unknown key, or a known key under the Unknown language, gives null.
    /// </summary>
    [Theory]
    [InlineData("de-DE", SystemLanguage.English)]
    [InlineData("zh-TW", SystemLanguage.Chinese)]
    [InlineData("fr-FR", SystemLanguage.French)]
    [InlineData("ru-RU", SystemLanguage.Russian)]
    public void LanguageFallsBackToEnglish(string culture, SystemLanguage language)
    {
        CultureInfo ui = CultureInfo.CurrentUICulture;
        SystemLanguage old = LoadingMgr.Inst.CurLanguageType;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        typeof(LoadingMgr).GetMethod("InitLanguage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(LoadingMgr.Inst, null);
        CultureInfo.CurrentUICulture = ui;
        Assert.Equal(language, LoadingMgr.Inst.CurLanguageType);
        Assert.Null(Util.GetTransLationText("no such key"));
        LoadingMgr.Inst.CurLanguageType = SystemLanguage.Unknown;
        Assert.Null(Util.GetTranslationStr("freespin_title"));
        LoadingMgr.Inst.CurLanguageType = old;
    }

    /// <summary>
    /// The ad-removal pack gives no diamonds.
    /// </summary>
    [Theory]
    [InlineData(PayItemType.Coin30, 30)]
    [InlineData(PayItemType.Coin5700, 5700)]
    [InlineData(PayItemType.OffAds, 0)]
    public void DiamondShopPackGivesItsDiamonds(PayItemType type, int diamonds)
    {
        Assert.Equal(diamonds, UIDiamondShopMgr.GetInstance().GetDiamondByType(type));
    }

    /// <summary>
    /// Only a count of exactly 3 reports true and resets the counter to 0. Counts of 2 and 4 report
    /// false and are left as they were.
    /// </summary>
    [Theory]
    [InlineData(2, false, 2)]
    [InlineData(3, true, 0)]
    [InlineData(4, false, 4)]
    public void GameEndCountFiresOnlyOnExactlyThree(int count, bool fires, int after)
    {
        int old = GlobalData.curGameEndTimes;
        GlobalData.curGameEndTimes = count;
        Assert.Equal(fires, GlobalData.CheckGameEndTimes());
        Assert.Equal(after, GlobalData.curGameEndTimes);
        GlobalData.curGameEndTimes = old;
    }
}
