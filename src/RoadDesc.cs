using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One road map; reward and diamonds are paid on completion of that map.
/// </summary>
public struct RoadDesc
{
    public int ID;

    public int reward;
    public int diamonds;

    /// <summary>
    /// Presumably an ID from the scene colour table.
    /// </summary>
    public int sceneColor;
    /// <summary>
    /// 地图最大速度
    /// </summary>
    public float speedmax;

    /// <summary>
    /// 地块列表
    /// </summary>
    public List<int> blocks;

    /// <summary>
    /// 地图天气
    /// </summary>
    public int weatherID;
}
