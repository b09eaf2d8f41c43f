/*
 * Keeps one lazily created TaskMgr whose Init clears the saved daily task progress whenever the
 * stored task day is not today's local date, then stamps the current time as the new task day.
 */
using System;

/// <summary>
/// 每日任务
/// </summary>
public class TaskMgr
{
    private static TaskMgr g_Instance = null;

    public static TaskMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new TaskMgr();
        }

        return g_Instance;
    }

    /// <summary>
    /// 新的一天开始当天的任务：清掉前一天的进度
    /// </summary>
    public void Init()
    {
        PlayerData data = Global.gPlayerData;
        // Only the date parts are compared, so a stamp from earlier today keeps the progress,
        // while any other day, earlier or later, resets it.
        if (data.everyDayTask.Date != DateTime.Now.Date)
        {
            data.TaskInfoDic.Clear();
            data.everyDayTask = DateTime.Now;
        }
    }
}
