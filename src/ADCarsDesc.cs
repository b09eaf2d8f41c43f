using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 广告生成汽车描述
/// </summary>
public struct ADCarsDesc
{
    /// <summary>
    /// 资源ID
    /// </summary>
    public int id;
    /// <summary>
    /// 随机等级列表
    /// </summary>
    public List<int> random_levelList;
    /// <summary>
    /// 随机权重列表
    /// </summary>
    public List<int> random_weightList;
}
