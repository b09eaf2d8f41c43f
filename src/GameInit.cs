/*
 * Boots the main game scene and then drives the per-frame timers. Awake closes the loading page
 * and publishes this instance. Start runs init, keeps the object across scene loads and then shows
 * the home page, so sound, map, car, tasks and spin time are ready before UIHome opens. Each
 * Update passes the frame time to UIHome and, when it exists, to UIGameMain or the car earnings
 * refresh. It then counts down the timer fields on Global.gPlayerData and fires an event when each
 * one reaches zero. The focus, pause and quit handlers either stamp LastOffLineTime and save, or
 * request an offline reward refresh.
 */
using Consolation;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class GameInit : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if a second GameInit wakes, it overwrites this reference.
    /// </summary>
    public static GameInit g_Init;
    public bool isTest;
    public bool IsPlay;

    // Use this for initialization
    void Awake()
    {
        PageMgr.ClosePage<UILoading>();

        gameObject.name = "GameInit";
        g_Init = this;

    }

    // Use this for initialization
    private void Start()
    {
        init();

        // Keeps this object, and with it the Update-driven countdowns, alive when scenes change.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);

        PageMgr.ShowPage<UIHome>();
    }

    #region Method
    private void init()
    {
        SoundMgr.GetInstance().Init(transform);

        // The map is built before any car, because the test path places its AI car at the map's
        // origin vector.
        NewMapRoad.Inst().CreateMap(0);

        if (isTest)
        {
            CarMgr.GetInstance().CreateAICar(NewMapRoad.Inst().GetOriginVector(), false, true);
        }
        else
        {
            CarMgr.GetInstance().CreateCar();
        }

        TaskMgr.GetInstance().Init();

        SpinMgr.RefreshTime();
    }
    #endregion

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
        }

        float dt = Time.deltaTime;

        // UIHome.Ins is used without a null check; Start shows UIHome before the first Update
        // runs.
        UIHome.Ins.OnUpdate(dt);

        if (UIGameMain.Instance != null)
        {
            // While the game page exists but is inactive, car earnings still accrue through
            // PowerUpMgr instead of the page's own update.
            if (UIGameMain.Instance.isActive)
            {
                UIGameMain.Instance.OnUpdate(dt);
            }
            else
            {
                PowerUpMgr.RefreshAllCarEarnings(dt);
            }
        }

        // 卡船是否免费
        if (Global.gPlayerData.fFreeGetCarTime > 0)
        {
            // Each countdown below follows the same rule: it only runs while positive, and in the
            // frame it crosses zero it is clamped to 0 and fires its event once. For example, with
            // 0.3 s left and dt 0.5, the value becomes -0.2 and is clamped to 0, and
            // RefreshShopRedPoint fires; later frames skip the block.
            Global.gPlayerData.fFreeGetCarTime -= dt;

            if (Global.gPlayerData.fFreeGetCarTime <= 0.0f)
            {
                // 免费车
                Global.gPlayerData.fFreeGetCarTime = 0.0f;
                EventManager.Trigger(EventEnum.RefreshShopRedPoint);
            }
        }

        // 免费钥匙倒计时
        if (Global.gPlayerData.FreeBonusTime > 0)
        {
            Global.gPlayerData.FreeBonusTime -= dt;

            if (Global.gPlayerData.FreeBonusTime <= 0.0f)
            {
                Global.gPlayerData.FreeBonusTime = 0;
                EventManager.Trigger(EventEnum.FreeBonusTime);
            }
        }

        // 5倍加速刷新
        if (Global.gPlayerData.Money5Time > 0)
        {
            Global.gPlayerData.Money5Time -= dt;

            if (Global.gPlayerData.Money5Time <= 0.0f)
            {
                Global.gPlayerData.Money5Time = 0;
                EventManager.Trigger(EventEnum.Refresh_5_SpeedUp);
            }
        }

        // 累计领取免费奖励倒计时
        if (Global.gPlayerData.ShowFreeBonusTime > 0)
        {
            Global.gPlayerData.ShowFreeBonusTime -= dt;

            if (Global.gPlayerData.ShowFreeBonusTime <= 0.0f)
            {
                Global.gPlayerData.ShowFreeBonusTime = 0;
                EventManager.Trigger(EventEnum.ShowFreeBonusTime);
            }
        }

        // 加速倒计时
        if (Global.gPlayerData.speedUp != null && Global.gPlayerData.speedUp.durationTime > 0)
        {
            if (Global.gPlayerData.speedUp.durationTime > 0)
            {
                Global.gPlayerData.speedUp.durationTime -= dt;
            }

            if (Global.gPlayerData.speedUp.durationTime <= 0.0f)
            {
                Global.gPlayerData.speedUp.durationTime = 0;
                EventManager.Trigger(EventEnum.StopSpeedUp);
            }
        }

        // 转盘倒计时
        if (Global.gPlayerData.SpinFreeTime > 0)
        {
            // Unlike the timers above, this one keeps the negative remainder instead of clamping
            // to 0. The outer positive check still stops further decrements, so SpinTimeComplete
            // fires once per countdown.
            Global.gPlayerData.SpinFreeTime -= dt;

            if (Global.gPlayerData.SpinFreeTime <= 0.0f)
            {
                EventManager.Trigger(EventEnum.SpinTimeComplete);
            }
        }
    }

    /// <summary>
    /// 获得或失去焦点时调用
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        // Regaining focus refreshes the offline reward and reports the resume. Losing focus stamps
        // the offline time and saves.
        if (isFocus)
        {
            // 计算离线奖励
            EventManager.Trigger(EventEnum.RefreshLineReward);

            AppLog.OnResume();
        }
        else
        {
            Global.gPlayerData.LastOffLineTime = System.DateTime.Now;
            Global.gPlayerData.SaveData();
        }
    }

    /// <summary>
    /// 游戏后台待机做了分开处理
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the app pauses, so the else branch is the pause path.
        if (!pauseStatus)
        {
            EventManager.Trigger(EventEnum.RefreshLineReward);

            if (UIGameMain.Instance != null)
            {
                UIGameMain.Instance.m_MergeCarMgr.ResetDrag();
            }
        }
        else
        {
            // The spin figure is computed before LastOffLineTime is stamped and the data saved.
            SendReportTurnTableLastTime();
            Global.gPlayerData.LastOffLineTime = System.DateTime.Now;
            Global.gPlayerData.SaveData();
        }
    }


    void OnApplicationQuit()
    {
        // Quitting stamps and saves exactly as losing focus and pausing do.
        Global.gPlayerData.LastOffLineTime = System.DateTime.Now;
        Global.gPlayerData.SaveData();
    }

    /// <summary>
    /// 发送转盘离线时间
    /// </summary>
    private void SendReportTurnTableLastTime()
    {
        // num is the number of spins still to come. For example, with SPIN_MaxTimes 3 and
        // SpinRewardNum 1, num is 2, so offLineTime = SpinFreeTime + 1 × 28800. With num 1 it is
        // just SpinFreeTime, and with num ≤ 0 it stays -1.
        int num = GameDefine.SPIN_MaxTimes - Global.gPlayerData.SpinRewardNum;
        float offLineTime = -1;
        if (num > 0)
        {
            if (num == 1)
            {
                offLineTime = Global.gPlayerData.SpinFreeTime;
            }
            else
            {
                offLineTime = Global.gPlayerData.SpinFreeTime + ((num - 1) * GameDefine.SPIN_MaxIntervalTimes);
            }
        }
    }

    /// <summary>
    /// 恢复完成
    /// </summary>
    /// <param name="arg1">支付类型</param>
    /// <param name="arg2">商品对象</param>
    private void onRestore(PayItemType arg1, UnityEngine.Purchasing.Product arg2)
    {
        // Only an OffAds restore changes state; every other product type is ignored.
        if (arg1 == PayItemType.OffAds)
        {
            Global.gPlayerData.IsShowAds = true;
        }
    }
}
