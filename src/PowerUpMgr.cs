/*
 * Computes per-second earnings from the cars on the merge grid and adds them to the coins over
 * elapsed time. It also drops free cars into empty slots and prices shop cars with compound growth
 * per purchase.
 */
using System;
using Game;

/// <summary>
/// 车辆收益与商店价格（合成版）
/// </summary>
public static class PowerUpMgr
{
    /// <summary>
    /// 格子上所有车每秒的收益，5倍时间内乘5
    /// </summary>
    public static decimal getEarnings(CarItem[] items)
    {
        decimal earnings = 0;
        for (int i = 0; i < items.Length; i++)
        {
            // Empty slots (id 0 or below) are skipped; a car with output_gold 10 and gold_interval
            // 2 earns 5 a second.
            if (items[i].GunId > 0)
            {
                CarDesc desc = TableMgr.GetInstance().GetCarDesc(items[i].GunId);
                earnings += desc.output_gold / (decimal)desc.gold_interval;
            }
        }
        if (Global.gPlayerData.Money5Time > 0)
        {
            // For example, two such cars give 10, and while Money5Time is above 0 they give 50.
            earnings *= 5;
        }
        return earnings;
    }

    /// <summary>
    /// 按经过的时间把收益加到金币
    /// </summary>
    public static void RefreshAllCarEarnings(float dt)
    {
        // Earnings scale with the frame time: 50 a second over dt 0.5 adds 25. Zero earnings skip
        // ChangeMoney.
        decimal money = getEarnings(UIGameMain.Instance.m_MergeCarMgr._curArrItem) * (decimal)dt;
        if (money > 0)
        {
            Global.gPlayerData.ChangeMoney(money);
        }
    }

    /// <summary>
    /// 比赛开始时清掉加速
    /// </summary>
    public static void ResetShotBuff()
    {
        Global.gPlayerData.speedUp.Reset();
    }

    /// <summary>
    /// 在第一个空格子放一辆该等级的车；满了时 isTips 为真则提示
    /// </summary>
    public static void CreateFreeDropCar(int level, bool isTips)
    {
        int[] cars = Global.gPlayerData.curItemCarId;
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i] <= 0)
            {
                // The level is written into the saved slot array as the car id.
                cars[i] = level;
                return;
            }
        }
        if (isTips)
        {
            TipsMgr.GetInstance().ShowTips("GarageFull");
        }
    }

    /// <summary>
    /// 商店价格：buy_gold 每买一次涨 add_gold%
    /// </summary>
    public static decimal getShopPirce(int carId)
    {
        CarDesc desc = TableMgr.GetInstance().GetCarDesc(carId);
        // buyCarsNum is indexed by carId - 1, so ids start at 1. For buy_gold 100, add_gold 10 and
        // two purchases the price is 100 × 1.1² = 121.
        return desc.buy_gold * (decimal)Math.Pow(1 + desc.add_gold / 100f, Global.gPlayerData.buyCarsNum[carId - 1]);
    }

    /// <summary>
    /// 商店可用金币买的最高车
    /// </summary>
    public static int getShopLockCarId()
    {
        return ShopMgr.GetInstance().getShopLockgunid();
    }
}
