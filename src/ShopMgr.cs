/*
 * Lazily created singleton that answers shop questions from the car and item tables: which buy
 * state a car is in, a list with one car per gold unlock level, and the strongest purchased buff
 * of a type.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

public class ShopMgr
{
	public ShopMgr()
	{
	}

	private static ShopMgr g_Instance = null;

	public static ShopMgr GetInstance()
	{
		if (g_Instance == null)
		{
			g_Instance = new ShopMgr();
		}

		return g_Instance;
	}


	/// <summary>
	/// 判断当前车辆属于何种类型
	/// </summary>
	/// <param name="carid"></param>
	/// <returns></returns>
	public ShopLockEnum isShopUnLock(int carid)
	{
		CarDesc unlockDesc = TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId);
		if (carid <= unlockDesc.unlock_buy_gold_level)
		{
			return ShopLockEnum.Coin;
		}
		else if (carid <= unlockDesc.unlock_buy_diamond_level)
		{
			return ShopLockEnum.Diamond;
		}

		return ShopLockEnum.UnLock;
	}

	public int getShopLockgunid()
	{
		return TableMgr.GetInstance().GetCarDesc(Global.gPlayerData.iMaxLockedCarId).unlock_buy_gold_level;
	}
	private List<CarDesc> ShopCarList;
	/// <summary>
	/// Keeps the first car of each run of equal unlock_buy_gold_level values; the list is built on
	/// the first call and cached, so later table changes are not seen.
	/// </summary>
	public List<CarDesc> GetShopCarList()
	{
		var pool = TableMgr.GetInstance().GetCarDescList();
		if (ShopCarList == null)
		{
			ShopCarList = new List<CarDesc>();
			int lastLevel = -1;
			for (int i = 0; i < pool.Count; i++)
			{
				if (lastLevel == -1)
				{
					ShopCarList.Add(pool[i]);
					lastLevel = pool[i].unlock_buy_gold_level;
				}
				else
				{
					if (pool[i].unlock_buy_gold_level != lastLevel)
					{
						lastLevel = pool[i].unlock_buy_gold_level;
						ShopCarList.Add(pool[i]);
					}
				}
			}
		}

		return ShopCarList;
	}

	private List<int> itemList;

	/// <summary>
	/// Among purchased items of this type, the highest ID wins; its value is a percent, so 20
	/// returns 0.2, and nothing bought returns 0.
	/// </summary>
	public float GetOtherShopBuff(ShopItemEffectType type)
	{
		float data = 0;
		if (itemList == null)
		{
			itemList = new List<int>();
		}
		else
		{
			itemList.Clear();
		}

		foreach (var item in Global.gPlayerData.buyItemDic)
		{
			if (TableMgr.GetInstance().GetItemDesc(item.Key).type == (int) type)
			{
				itemList.Add(item.Key);
			}
		}


		if (itemList.Count > 0)
		{
			itemList.Sort((a, b) => { return a - b; });
			data = TableMgr.GetInstance().GetItemDesc(itemList[itemList.Count - 1]).value;
		}

		return data / 100f;
	}
}
