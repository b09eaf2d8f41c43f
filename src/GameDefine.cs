/*
 * Holds the game's tuning values as static fields and constants: countdown lengths in seconds,
 * unlock levels, diamond prices, road and revive layout numbers, and a network check. Static
 * fields can be changed at run time, while const values are copied into the calling code at
 * compile time. SPIN_MaxIntervalTimes is computed once from SPIN_RECOVER_TIME when the class first
 * initializes, so changing SPIN_RECOVER_TIME afterwards leaves it at its old value.
 */
using UnityEngine;

public class GameDefine
{

    /// <summary>
    /// Re-evaluated on every read, so it reflects the current reachability rather than a cached
    /// one. It is true for either carrier data or local network reachability.
    /// </summary>
    public static bool isNetAvail
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    //随机终点时每个级别终点格的最小宽度
    public static float FinalGridMinWidth = 20;

    //随机终点时 随机终点阔度比较宽的概率
    public static float FinalGridWidthRate = 1.5f;

    //原点坐标
    public static float OriginLength = -14;

    public static int ShowAdvLevel = 10000;

    public static float FreeGetCarTime = 300;

    public static float FreeBonusTime = 300;

    //累计领取多少奖励 钥匙显示
    public static int ShowFreeFounsTime = 30;

    //花钻石加速价格
    public static int BuySpeedDiamond = 3;

    //每多少级解锁劵
    public static int ShowUpLevelPanelNeedLv = 1;

    public static int BuyFreeFounsDiamond = 3;

    //拖动中买车暂隐卡牌升级面板等级
    public static int ShowNewCarEffectLevel = 5;

    //拖动中买车暂隐卡牌升级面板时间
    public static int ShowNewCarEffectTime = 30;

    //限时免费升级价格
    public static int FreeUpGradeCarDiamond = 3;

    //免费武器升级时间
    public static float FreeUpGradeGunTime = 300;

    public static int FreeDropCarTime = 20;

    //点击瞬间获取加速收益
    public static float SpeedUpTime = 150;

    //离线奖励时免费升级车
    public static int OfflineFreeDropCarNum = 6;

    //最高等级
    public static int MaxCarLevel = 50;

    public static int SPIN_RECOVER_TIME = 8;

    /// <summary>
    /// Used by GameInit.SendReportTurnTableLastTime, which subtracts SpinRewardNum from it to get
    /// the spins still to come.
    /// </summary>
    public static int SPIN_MaxTimes = 3;
    /// <summary>
    /// SPIN_RECOVER_TIME hours, 28800. This is in seconds, like SpinFreeTime, which GameInit counts
    /// down by Time.deltaTime.
    /// </summary>
    public static int SPIN_MaxIntervalTimes = SPIN_RECOVER_TIME * 3600;
    public static int ShowVipCellLevel = 6;

    //道路格总数
    public static int RoadMax = 3000;

    //拖尾出现的偏移值
    public const float Drift_Effect_Enable_Sin = 0.05f;

    //复活偏移量
    public const int Resurgence_Offset = 1;

    //复活时的右边距离
    public const int Resurgence_Right_Length = 72;

    //复活时的右边格子的最小宽度
    public const int Resurgence_Right_Width_Min = 8;

    //复活时的左边的距离
    public const float Resurgence_Left_Length = 36.0f;

    //复活时出现的关卡
    public const int Resurgence_Start_Level = 15;

    //复活时出现概率
    public const int Resurgence_Start_Rate = 40;

    //普通公路名称
    public const string NormalGridName = "lu01";

    //正常的左边道路ID
    public const int Left_Normal_Grid_ResId = 1;

    //空道路ID
    public const int None_Grid_ResId = 0;

    // 显示计划的关卡
    public const int Show_Schedules_Level = 15;

    //是否使用计划的实时时间
    public const bool Use_Realtime_Schedules = true;

    public const float Victory_Ani_Duration = 1.4f;
    public const float Victory_Page_Duration = 2.4f;
    //编辑下车格子间距
    public static int Edit_Grid_Gap = 0;
}
