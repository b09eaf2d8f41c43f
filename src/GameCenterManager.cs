/*
 * Single lazily created instance that reports a score to a leaderboard through Unity's Social API.
 * When the callback arrives, it logs the board, the score and whether the platform reported
 * success.
 */
using UnityEngine;

/// <summary>
/// 排行榜：分数交给平台的 Social
/// </summary>
public class GameCenterManager
{
    private static GameCenterManager g_Instance = null;

    public static GameCenterManager GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new GameCenterManager();
        }

        return g_Instance;
    }

    public void ReportScore(string board, long score)
    {
        Social.ReportScore(score, board, (bool success) =>
        {
            Debug.Log("ReportScore " + board + "=" + score + " success=" + success);
        });
    }
}
