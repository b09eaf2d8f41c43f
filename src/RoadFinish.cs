using UnityEngine;

/// <summary>
/// 标记终点路面（地图最后一格）。
/// </summary>
public class RoadFinish : MonoBehaviour
{
}
