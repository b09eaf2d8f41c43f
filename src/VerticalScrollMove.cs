/*
 * Builds a vertical list by cloning the child named "item" count times under this object, wrapping
 * each clone in a new T cell, then giving each cell its list index through updateItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竖直列表：按数量复制子物体 item 生成格子
/// </summary>
public class VerticalScrollMove : MonoBehaviour
{
    private List<ItemCell> cells = new List<ItemCell>();

    public void InitListData<T>(int count) where T : ItemCell, new()
    {
        // The template itself is never wrapped in a cell; clones are activated, so the template
        // can stay hidden.
        GameObject item = transform.Find("item").gameObject;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(item, transform);
            go.SetActive(true);
            T cell = new T();
            cell.Init(go);
            // Calling InitListData again appends to the existing cells, so their indexes continue
            // from the earlier count.
            cells.Add(cell);
        }
        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].updateItem(i);
        }
    }
}
