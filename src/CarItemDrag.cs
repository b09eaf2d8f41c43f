/*
 * Records each draggable car's local position at Awake so ResetDrag can put it back. Also keeps a
 * static list of live cars, added on Awake and removed on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 格子上车的拖动，重置时回到格子
/// </summary>
public class CarItemDrag : MonoBehaviour
{
    /// <summary>
    /// 所有可拖动的车（新手引导用）
    /// </summary>
    public static List<GameObject> AllListGame = new List<GameObject>();

    private Vector3 startPos;

    void Awake()
    {
        startPos = transform.localPosition;
        AllListGame.Add(gameObject);
    }

    void OnDestroy()
    {
        AllListGame.Remove(gameObject);
    }

    public void ResetDrag()
    {
        transform.localPosition = startPos;
    }
}
