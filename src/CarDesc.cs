using UnityEngine;

/// <summary>
/// 汽车描述
/// </summary>
public struct CarDesc
{
    /// <summary>
    /// 汽车ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 汽车名称
    /// </summary>
    public string name;

    /// <summary>
    /// Name shown to the player, kept apart from the internal name.
    /// </summary>
    public string displayname;

    /// <summary>
    /// 车辆等级
    /// </summary>
    public int level;

    /// <summary>
    /// 控制力
    /// </summary>
    public float control;
    /// <summary>
    /// 自动转向持续时间
    /// </summary>
    public float turnFwdDuration;
    /// <summary>
    /// 自动转向的速度
    /// </summary>
    public float turnFwdAngleRate;
    /// <summary>
    /// 倾斜角度
    /// </summary>
    public float turnTiltAngle;
    /// <summary>
    /// 汽车图标
    /// </summary>
    public int icon;
    /// <summary>
    /// 模型文件
    /// </summary>
    public string model;
    /// <summary>
    /// 加载场景
    /// </summary>
    public int loadScene;
    /// <summary>
    /// 生产金币
    /// </summary>
    public decimal output_gold;
    /// <summary>
    /// 每个数据间隔时间
    /// </summary>
    public float gold_interval;
    /// <summary>
    /// 初始生成金币
    /// </summary>
    public decimal output_gold_second;
    /// <summary>
    /// 解锁购买金币
    /// </summary>
    public decimal gold;
    /// <summary>
    /// 金币解锁等级
    /// </summary>
    public int unlock_buy_gold_level;
    /// <summary>
    /// 可购买金币
    /// </summary>
    public decimal buy_gold;
    /// <summary>
    /// 限时购买增益百分比
    /// </summary>
    public float add_gold;
    /// <summary>
    /// 钻石购买
    /// </summary>
    public int diamond;
    /// <summary>
    /// 分享收益
    /// </summary>
    public int share_diamond;
    /// <summary>
    /// 钻石解锁等级
    /// </summary>
    public int unlock_buy_diamond_level;
    /// <summary>
    /// 可出售钻石次数
    /// </summary>
    public int buy_diamond;
    /// <summary>
    /// 钻石购买增益百分比
    /// </summary>
    public int add_diamond;
    /// <summary>
    /// 出售金额
    /// </summary>
    public decimal sell_gold;
    /// <summary>
    /// 速度
    /// </summary>
    public float speed;
    /// <summary>
    /// 弯道驾驶速度
    /// </summary>
    public float driftSpeed;
    /// <summary>
    /// 弯道驾驶速度百分比
    /// </summary>
    public float driftSpeed_percentage;
    /// <summary>
    /// 重量
    /// </summary>
    public float mass;
    /// <summary>
    /// 漂移时间，最大为2，小于这个数值表示进弯道会损失速度，大于这个数值表示会增加速度，可用于道具加成使用
    /// </summary>
    public float driftTime;

    /// <summary>
    /// 满品质等级
    /// </summary>
    public int bonusCar_level;

    /// <summary>
    /// 相当于一次漂移获得经验
    /// </summary>
    public float flyTime;

    /// <summary>
    /// 飞跃缩放值
    /// </summary>
    public float flyScale;

    /// <summary>
    /// 控制力即漂移描述
    /// </summary>
    public string desccontrol;

    /// <summary>
    /// 可投喂经验
    /// </summary>
    public int merge_exp;

    /// <summary>
    /// 界面缩放
    /// </summary>
    public float uiScale;

    /// <summary>
    /// 地图缩放
    /// </summary>
    public float mapScale;
}
