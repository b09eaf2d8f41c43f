/*
 * Runs named repeating timers from this component's Update: each frame every timer gains
 * Time.deltaTime, and once it reaches its interval it gives back one interval and fires its
 * callback. Adding under an existing key replaces that timer and restarts its count from zero,
 * while Destroy and IsRunning work by key. Instance is assigned in Awake, so callers need the
 * component awake first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器：按 key 重复调用，挂在 LoadingMgr 上跨场景
/// </summary>
public class TimerMgr : MonoBehaviour
{
    public static TimerMgr Instance;

    private class Timer
    {
        public float interval;
        public float time;
        public Action callBack;
    }

    private Dictionary<string, Timer> m_TimerDic = new Dictionary<string, Timer>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 每 interval 秒调用一次 callBack；同一 key 的计时被替换
    /// </summary>
    public void AddTimerRepeat(string key, float interval, Action callBack)
    {
        m_TimerDic[key] = new Timer { interval = interval, callBack = callBack };
    }

    public void Destroy(string key)
    {
        m_TimerDic.Remove(key);
    }

    public bool IsRunning(string key)
    {
        return m_TimerDic.ContainsKey(key);
    }

    void Update()
    {
        // 回调里可能增删计时，所以遍历 key 的副本
        foreach (string key in new List<string>(m_TimerDic.Keys))
        {
            Timer timer;
            if (!m_TimerDic.TryGetValue(key, out timer))
            {
                continue;
            }

            timer.time += Time.deltaTime;
            if (timer.time >= timer.interval)
            {
                // Subtracting keeps the overshoot, e.g. interval 0.5 and time 0.6 leaves 0.1
                // toward the next call; a timer fires at most once per frame, and an interval of 0
                // fires every frame.
                timer.time -= timer.interval;
                timer.callBack();
            }
        }
    }
}
