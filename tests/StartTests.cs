/*
 * Boots a new player and samples three screens, at 1 s, 2.5 s and 6 s, expecting the attention
 * page, then loading, then home at level one with 100 coins.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void NewPlayerReachesHomeAtLevelOneWithHundredCoins()
    {
        HostRun run = HostRun.Play("wait 1\nshow\nwait 1.5\nshow\nwait 3.5\nshow\nquit\n");
        Assert.Contains("[UIAttention]", run.Screen(0));
        Assert.Contains("[UILoading]", run.Screen(1));
        string home = run.Screen(2);
        Assert.Contains("[UIHome]", home);
        Assert.Contains("level: 第 1 关", home);
        Assert.Contains("coinTop/value: 100", home);
        Assert.DoesNotContain("[UILoading]", home);
    }
}
