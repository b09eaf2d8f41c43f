using UnityEngine;

/// <summary>
/// 每日领取描述
/// </summary>
public struct daysloginDesc
{
    /// <summary>
    /// 天数
    /// </summary>
    public int day;
    /// <summary>
    /// 金币(0)还是钻石(1)
    /// </summary>
    public int type;
    /// <summary>
    /// 普通奖励
    /// </summary>
    public int reward;
    /// <summary>
    /// 倍数奖励
    /// </summary>
    public int multiple_reward;
    /// <summary>
    /// 额外奖励
    /// </summary>
    public int extra_reward;
}
