/*
 * Builds the shop item list from the item table, marking each entry HaveBuy, CanBuy or UnLock
 * based on the player's purchases, and sorts it for display. Table order matters: an unbought item
 * is CanBuy when the item with the previous ID was bought or when it starts a new run of its type.
 * Other unbought items in the same run are UnLock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemMgr
{
    #region [=== Attribute ===]

    private static ItemMgr g_Instance = null;
    #endregion

    #region [=== Method ===]
    public static ItemMgr GetInstance()
    {
        if (g_Instance == null)
        {
            g_Instance = new ItemMgr();
        }

        return g_Instance;
    }

    /// <summary>
    ///  "IsLock": {"CanBuy","UnLock","HaveBuy"  },
    /// </summary>
    /// <returns></returns>
    public List<Item> GetItemList()
    {
        List<Item> item = new List<Item>();

        List<ItemDesc> itemDescs = Game.TableMgr.GetInstance().GetItemDescList();

        // Type of the current run in table order; -1 means no item has been seen yet.
        int curType = -1;

        for (int i = 0; i < itemDescs.Count; i++)
        {
            // Both fields of the struct are assigned before it is added, which satisfies definite
            // assignment without new.
            Item curItem;
            curItem.item = itemDescs[i];

            // Example with items 1A, 2A, 3A, 4B and purchases {1}: 1 is HaveBuy, 2 is CanBuy
            // because 1 was bought, 3 is UnLock in the same run, and 4 is CanBuy because its type
            // differs.
            if (Global.gPlayerData.buyItemDic.ContainsKey(itemDescs[i].ID))
            {
                curItem.curType = BuyTypeEnum.HaveBuy;

                curType = itemDescs[i].type;
            }
            else if (Global.gPlayerData.buyItemDic.ContainsKey(itemDescs[i].ID - 1))
            {
                curItem.curType = BuyTypeEnum.CanBuy;
                curType = itemDescs[i].type;
            }
            else if (curType == -1)
            {
                curItem.curType = BuyTypeEnum.CanBuy;
                curType = itemDescs[i].type;
            }
            else if (itemDescs[i].type != curType)
            {
                curItem.curType = BuyTypeEnum.CanBuy;
                curType = itemDescs[i].type;
            }
            else
            {
                curItem.curType = BuyTypeEnum.UnLock;
            }

            item.Add(curItem);
        }

        // Orders by enum value (CanBuy, UnLock, HaveBuy), then by ascending ID within each state.
        item.Sort((Item a, Item b) =>
        {
            if (a.curType == b.curType)
            {
                return a.item.ID - b.item.ID;
            }

            return (int)a.curType - (int)b.curType;

        });

        return item;
    }

    #endregion

    public enum BuyTypeEnum
    {
        CanBuy,
        UnLock,
        HaveBuy,
    }

    public struct Item
    {
        public BuyTypeEnum curType;
        public ItemDesc item;
    }

}
