using System;
using Xunit;

/// <summary>
/// One game started in this process, as the host starts it, on a new save folder: for the screens that no route
/// opens (shown through PageMgr as a caller would) and for rules that need the game's tables and scene.
/// </summary>
public class GameWorld
{
    public GameWorld()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", HostRun.NewSaveDir());
        Program.Start();
        Program.Wait(6);
    }

    /// <summary>
    /// Taps a button and fails the test when the tap is refused.
    /// </summary>
    public static void Tap(string path)
    {
        Assert.Null(Program.Tap(path));
        UnityEngine.EngineLoop.RunFrame(1f / 30f);
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameWorld>
{
}
