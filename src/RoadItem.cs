using UnityEngine;

/// <summary>
/// 路面块（ResourceMgr.LoadRoad 返回它）。普通格的物体名是格子序号，终点为 zhongdian。
/// </summary>
public class RoadItem : MonoBehaviour
{
}
