using System;

/// <summary>
/// 缓存的车数据（PlayerData.CacheCarDataList）
/// </summary>
[Serializable]
public class CacheCarData
{
}
