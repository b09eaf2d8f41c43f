/*
 * Static helpers for the free spin counter: spins refill one per SPIN_MaxIntervalTimes seconds up
 * to SPIN_MaxTimes, and SpinFreeTime counts down to the next one.
 */
using System;
using UnityEngine;

using Tools;

public class SpinMgr
{
	private static int maxLuckDrawNum = GameDefine.SPIN_MaxTimes; //最大转盘机会
	public SpinMgr()
	{
	}

	/// <summary>
	/// 获得最大倒计时 
	/// </summary>
	/// <returns></returns>
	public static float GetMaxFreeTime()
	{
		if (Global.gPlayerData.SpinRewardNum >= maxLuckDrawNum)
		{
			return -1;
		}

		int lastCount = maxLuckDrawNum - Global.gPlayerData.SpinRewardNum;
		if (lastCount > 1)
		{
			return Global.gPlayerData.SpinFreeTime + GameDefine.SPIN_MaxIntervalTimes * (lastCount - 1);
		}

		return Global.gPlayerData.SpinFreeTime;
	}

	/// <summary>
	/// 刷新时间
	/// </summary>
	public static void RefreshTime()
	{
		if (Global.gPlayerData.SpinRewardNum >= maxLuckDrawNum)
		{
			return;
		}

		long lastTime = Global.gPlayerData.LastOffLineTime.Ticks;
		long nowTicks = DateTime.Now.Ticks;
		// Whole seconds elapsed since the last recorded offline time.
		int count = (int)((nowTicks - lastTime) / TimeSpan.TicksPerSecond);
		long max = GameDefine.SPIN_MaxIntervalTimes;
		// A long absence grants floor(count / max) spins and sets the countdown from the
		// remainder: max 300 and count 700 give 2 spins with 200 seconds left.
		if (lastTime > 0 && Global.gPlayerData.SpinRewardNum < maxLuckDrawNum && count > max)
		{
			Global.gPlayerData.SpinRewardNum += (int)Math.Floor(count / (float)max);
			if (Global.gPlayerData.SpinRewardNum < maxLuckDrawNum)
			{
				Global.gPlayerData.SpinFreeTime = max - (count % max);
			}
			else
			{
				Global.gPlayerData.SpinRewardNum = maxLuckDrawNum;
				Global.gPlayerData.SpinFreeTime = 0;
			}

			EventManager.Trigger(EventEnum.RefreshSpinRedPoint);
		}
		else if (count < max)
		{
			if (Global.gPlayerData.SpinFreeTime <= 0)
			{
				Global.gPlayerData.SpinFreeTime = max - count;
			}
			else
			{
				if (Global.gPlayerData.SpinFreeTime > count)
				{
					Global.gPlayerData.SpinFreeTime -= count;
				}
				else
				{
					Global.gPlayerData.SpinRewardNum += 1;
					if (Global.gPlayerData.SpinRewardNum >= maxLuckDrawNum)
					{
						Global.gPlayerData.SpinRewardNum = maxLuckDrawNum;
						Global.gPlayerData.SpinFreeTime = 0;
					}
					else
					{
						Global.gPlayerData.SpinFreeTime = max;
					}

					EventManager.Trigger(EventEnum.RefreshSpinRedPoint);
				}
			}
		}
	}
}
