using UnityEngine;

/// <summary>
/// Side a road piece is entered from. The values start at 1, so 0 matches no member.
/// </summary>
public enum RoadEndPointEnum
{
    // 从左侧驶入
    Lift = 1,

    // 从右侧驶入
    Right = 2,
}

public struct RoadModelDesc
{
    public int ID;

    /// <summary>
    /// 资源描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 预制体名
    /// </summary>
    public string name;
    /// <summary>
    /// 出入口
    /// </summary>
    public RoadEndPointEnum type;
}
