using UnityEngine;

/// <summary>
/// 汽车等级概率描述
/// </summary>
public struct FreeCarsLevelUpDesc
{
    /// <summary>
    /// 减少汽车等级数
    /// </summary>
    public int minus_level;
    /// <summary>
    /// 汽车等级提升几率
    /// </summary>
    public int freelevelup_chance;
    /// <summary>
    /// 概率升级汽车等级数
    /// </summary>
    public int plus_level;
}
