using System.Linq;
using Xunit;

/// <summary>
/// Jobs 16, 18, 19 played through the host: save and load across quit, sounds on and off, the editor ads path.
/// </summary>
public class SaveTests
{
    const string Home = "wait 6\n";
    const string MusicOff = "tap UIHome/setting\ntap UISetting/layout/music\ntap UISetting/btnClose\n";
    const string Race = "tap UIHome/btnGameStart\ntap UITrial/btnContinue\nwait 1\n";

    static string[] Lines(string err, string part)
    {
        return err.Split('\n').Where(l => l.Contains(part)).ToArray();
    }

    [Fact]
    public void QuitSavesLevelCoinsCarsAndSettingsForTheNextStart()
    {
        string dir = HostRun.NewSaveDir();
        // 100 + 1000 by video - 300 for car 2, then a win: level 2 and +100 counted up.
        HostRun.Play(Home + "tap UIHome/btnFreeCoins\ntap UIHome/btnGarage\ntap UIGarage/CarLayoutView/Viewport/Content/Item2\n"
            + "tap UINewNewCar/btnContinue\ntap UIGarage/btnBack\n" + MusicOff + Race + "hit zhongdian\nwait 7\nquit\n", dir);

        HostRun next = HostRun.Play(Home + "show\ntap UIHome/btnGarage\nshow\ntap UIGarage/btnBack\n" + Race + "quit\n", dir);
        Assert.Contains("level: 第 2 关", next.Screen(0));
        Assert.Contains("coinTop/value: 900", next.Screen(0));
        Assert.DoesNotContain("Item2/coinUnlock", next.Screen(1));
        Assert.Contains("Item3/coinUnlock/textValue: 600", next.Screen(1));
        Assert.Empty(Lines(next.Err, "[sound]"));

        // The save belongs to its folder: another folder starts new.
        string fresh = HostRun.Play(Home + "show\nquit\n").Screen(0);
        Assert.Contains("level: 第 1 关", fresh);
        Assert.Contains("coinTop/value: 100", fresh);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RaceSoundsPlayOnlyWhileSoundIsOn(bool musicOff)
    {
        HostRun run = HostRun.Play(Home + (musicOff ? MusicOff : "") + Race + "down\nup\nhit zhongdian\nwait 1.5\nquit\n");
        string[] sounds = Lines(run.Err, "[sound]");
        if (musicOff)
        {
            Assert.Empty(sounds);
        }
        else
        {
            // Clips the loading page loaded: engine, drift, victory.
            Assert.Contains("[sound] Sound/Car01", sounds);
            Assert.Contains("[sound] Sound/Drift01", sounds);
            Assert.Contains("[sound] Sound/Victory01", sounds);
        }
        Assert.DoesNotContain(Lines(run.Err, "[error]"), l => !l.Contains("OnAdRequest"));
    }

    [Fact]
    public void EditorAdsGrantAtOnceRunCallbacksAndRefreshTheBanner()
    {
        // Home opens at 6 s; the banner re-shows every 10 s of AdsMgr's life, so twice by 20.5 s.
        HostRun run = HostRun.Play(Home + "tap UIHome/btnFreeCoins\nshow\ntap UIHome/setting\nwait 14.5\nquit\n");
        Assert.Contains("coinTop/value: 1100", run.Screen(0));
        Assert.Single(Lines(run.Err, "Type: ShowWaterFallPatch Param: 10001"));
        Assert.Equal(2, Lines(run.Err, "Type: ShowWaterFallBanner Param: 0").Length);
    }
}
