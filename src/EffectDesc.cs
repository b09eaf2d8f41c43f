using UnityEngine;

/// <summary>
/// 特效描述
/// </summary>
public struct EffectDesc
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    /// <summary>
    /// 特效预制体
    /// </summary>
    public string Name;
    /// <summary>
    /// 特效描述
    /// </summary>
    public string Debug;
}
