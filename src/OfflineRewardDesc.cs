using UnityEngine;

/// <summary>
/// 离线奖励描述
/// </summary>
public struct OfflineRewardDesc
{
    /// <summary>
    /// 最小离线时间
    /// </summary>
    public int min_time;
    /// <summary>
    /// 最大离线时间
    /// </summary>
    public int max_time;
    /// <summary>
    /// 离线收益百分比
    /// </summary>
    public float revenue_multiple;
}
