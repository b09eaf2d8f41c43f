using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Plays the game as a player would: starts the host (the built Host.dll beside the tests) in a process of its
/// own with a save folder, feeds it commands, and returns what it printed.
/// </summary>
public class HostRun
{
    public string Out;
    public string Err;

    public static string NewSaveDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Runs the commands (one a line) on a new save folder, or on `saveDir` to go on from an earlier run.
    /// </summary>
    public static HostRun Play(string commands, string saveDir = null)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"");
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        start.Environment["GAME_DATA_DIR"] = saveDir ?? NewSaveDir();
        using (Process process = Process.Start(start))
        {
            var err = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("\r", ""));
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException("the host did not end");
            }
            return new HostRun { Out = output.Result, Err = err.Result };
        }
    }

    /// <summary>
    /// What the n-th `show` printed (0 first).
    /// </summary>
    public string Screen(int n)
    {
        return Out.Split("== screen ==\n")[n + 1];
    }
}
