using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerData
{
	/// <summary>
	/// 智石 这个就是现在吗 钱
	/// </summary>
	public decimal nOwnMoney = new decimal(20000);

	/// <summary>
	/// 钻石 这个就是现在吗 钻石
	/// </summary>
	public int iOwnDiamond;
	/// <summary>
	/// 带币
	/// </summary>
	public decimal iOwnDaiBi;

	public int MapFailCount;

	/// <summary>
	/// 签到天数
	/// </summary>
	public int signInDays;

	/// <summary>
	/// 缓存的车数据，隔天后清除
	/// </summary>
	public List<CacheCarData> CacheCarDataList;

	/// <summary>
	/// 当前语言
	/// </summary>
	public E_language curLanguage;

	/// <summary>
	/// 当前装备车
	/// </summary>
	public int iCurUsedCarId = 1;

	/// <summary>
	/// 最大已解锁Id 关联buyCarsDic字段
	/// </summary>
	public int iMaxLockedCarId = 1;

	private int AdvScore;

	/// <summary>
	/// 当前地图难度等级
	/// </summary>
	public int iMapLevel = 1;


	/// <summary>
	/// 玩家达到最大关卡数
	/// </summary>
	public int MapLevelComplete;


	/// <summary>
	/// 新手表。
	/// </summary>
	public GuideEnum iGuideId = GuideEnum.Guide01;

	#region static flags

	/// <summary>
	/// 首次开始是否弹出广告的按钮
	/// </summary>
	private const byte FlagFirstStartLoading = 0x1;

	/// <summary>
	/// 首次进入游戏是否弹出广告
	/// </summary>
	private const byte FlagFirstEnterGame = 0x2;

	/// <summary>
	/// 已经付费用户，关闭广告
	/// </summary>
	private const byte m_IsShowAds = 4;

	/// <summary>
	/// 音效标记
	/// </summary>
	private const byte m_PlaySound = 8;

	/// <summary>
	/// 震动标记
	/// </summary>
	private const byte m_IsShake = 16;

	#endregion

	public float fFreeGetCarTime;

	public float Money5Time;

	public float ShowFreeBonusTime;

	public int FreeGetCoinTime;

	public int FreeGetCoinNum;

	public float LastFreeUpgrade;

	public int iPlayerExp;

	public bool isShowAirDrop;

	public bool isAppraise;

	/// <summary>
	/// 设置标记
	/// </summary>
	byte SettingFlag = m_PlaySound | m_IsShake;

	/// <summary>
	/// 当前持有车辆的等级列表（-1代表未购买）下标对应：carsTempDataDic 中的key
	/// </summary>
	public int[] curItemCarId = new int[12];

	/// <summary>
	/// 每辆车的购买次数
	/// </summary>
	public int[] buyCarsNum = new int[50];

	/// <summary>
	/// key=车辆id value=车等级,只记录已经解锁的车,代表玩家获得的车
	/// </summary>
	public Dictionary<int, int> buyItemDic = new Dictionary<int, int>();

	/// <summary>
	/// 每周签到
	/// </summary>
	public DateTime signInTime = DateTime.Now;

	/// <summary>
	/// 有时间限制的道具
	/// </summary>
	public Dictionary<int, TaskProgressInfo> TaskInfoDic = new Dictionary<int, TaskProgressInfo>();

	public DateTime everyDayTask = DateTime.Now;

	public int SpinRewardNum = 3;

	/// <summary>
	/// Spin轮盘倒计时免费时间 当前时间会一直变化的
	/// </summary>
	public float SpinFreeTime;

	/// <summary>
	/// Spin轮盘次数为0的去重置时间
	/// </summary>
	public DateTime SpinTimeStamp = DateTime.Now;

	/// <summary>
	/// 碰金币次数增加的금
	/// </summary>
	public SpeedUp speedUp = new SpeedUp(1,0);

	public float FreeBonusTime = -1f;

	public int iPlayerLv = 1;


	public float SpeedUpTime
	{
		get
		{
			if (speedUp != null)
			{
				return speedUp.durationTime;
			}
			else
			{
				return 0;
			}
		}
	}

    /// <summary>
    /// Builds a SpeedUp on first use, otherwise extends the current one. The event fires in both
    /// cases.
    /// </summary>
    public void ChangeSpeedUp(int time)
    {
        if(speedUp == null)
        {
            speedUp = new SpeedUp(2, time);
        }
        else
        {
            speedUp.Add(2, time);
        }
        EventManager.Trigger(EventEnum.StartSpeedUp);
    }

	/// <summary>
	/// SettingFlag starts at m_PlaySound | m_IsShake, so shake and sound default to on and the other
	/// three flags default to off.
	/// </summary>
	public bool IsShake
	{
		get { return (m_IsShake & SettingFlag) == m_IsShake; }
		set
		{
			if (value)
			{
				SettingFlag |= m_IsShake;
			}
			else
			{
				// ~ widens to a negative int, so the byte cast must be unchecked to compile. Only
				// this bit is cleared.
				SettingFlag &= unchecked((byte)~m_IsShake);
			}
		}
	}

	public bool PlaySound
	{
		get { return (m_PlaySound & SettingFlag) == m_PlaySound; }
		set
		{
			if (value)
			{
				SettingFlag |= m_PlaySound;
			}
			else
			{
				SettingFlag &= unchecked((byte)~m_PlaySound);
			}
		}
	}

	public bool FirstEnterGameOpen
	{
		get { return (FlagFirstEnterGame & SettingFlag) == FlagFirstEnterGame; }
		set
		{
			if (value)
			{
				SettingFlag |= FlagFirstEnterGame;
			}
			else
			{
				SettingFlag &= unchecked((byte)~FlagFirstEnterGame);
			}
		}
	}

	public bool FirstStartLoadingOpen
	{
		get { return (FlagFirstStartLoading & SettingFlag) == FlagFirstStartLoading; }
		set
		{
			if (value)
			{
				SettingFlag |= FlagFirstStartLoading;
			}
			else
			{
				SettingFlag &= unchecked((byte)~FlagFirstStartLoading);
			}
		}
	}

	public bool IsShowAds
	{
		get { return (m_IsShowAds & SettingFlag) == m_IsShowAds; }
		set
		{
			if (value)
			{
				SettingFlag |= m_IsShowAds;
			}
			else
			{
				SettingFlag &= unchecked((byte)~m_IsShowAds);
			}
		}
	}

	public DateTime _LastOffLineTime = System.DateTime.Now;

	/// <summary>
	/// 玩家退出游戏的时间（记录退出的时间，为了计算在线收益）
	/// </summary>
	public DateTime LastOffLineTime
	{
		get { return _LastOffLineTime; }
		set { _LastOffLineTime = value; }
	}

	public void ChangeMapLevelComplete()
	{
	}

	/// <summary>
	/// 玩家玩几局广告（用于插屏广告，玩几次弹出广告）
	/// </summary>
	/// <param name="score"></param>
	public void ChangeAdvScore(int score, System.Action onAdColse)
	{
		// Below ShowAdvLevel, in test mode, or when IsShowAds is set, nothing is counted and the
		// callback runs at once.
		if (iMapLevel < GameDefine.ShowAdvLevel || GameInit.g_Init.isTest || IsShowAds)
		{
			onAdColse.Invoke();
			return;
		}

		AdvScore += score;
		// When the total reaches 10, the counter resets and onAdColse runs once the interstitial
		// closes. Example: scores of 3 give 3, 6, 9, then 12, which resets to 0.
		if (AdvScore >= 10)
		{
			AdvScore = 0;
			AdsMgr.ins.RequestNativeInterstitialAd(onAdColse);
		}
		else
		{
			onAdColse.Invoke();
		}
	}

	#region 带币相关

	public bool JudgeDaiBiIsFull(decimal consumeDaiBi)
	{
		Debug.Log("ownDaiBi=" + this.iOwnDaiBi + "--consumeDB=" + consumeDaiBi);
		if (this.iOwnDaiBi >= consumeDaiBi)
			return true;
		else
		{
			return false;
		}
	}

	public void ChangeDaiBi(decimal daibi)
	{
		this.iOwnDaiBi += daibi;
		EventManager.Trigger(EventEnum.RefreshDaiBiText);
	}

	public void ConsumeDaiBi(decimal consumeDaiBi)
	{
		this.iOwnDaiBi -= consumeDaiBi;
		if (this.iOwnDaiBi <= 0)
		{
			this.iOwnDaiBi = 0;
		}
	}

	#endregion

	#region 钻石相关

	public bool JudgeDiamondIsFull(int consumeDiamond)
	{
		if (this.iOwnDiamond >= consumeDiamond)
			return true;
		else
		{
			return false;
		}
	}

	public void ChangeDiamond(int diamond)
	{
		this.iOwnDiamond += diamond;
		EventManager.Trigger(EventEnum.RefreshDiamondText);
	}

	public void ConsumeDiamond(int consumeDiamond)
	{
		// Overspending is not rejected. The balance is floored at zero, so callers check
		// JudgeDiamondIsFull first.
		this.iOwnDiamond -= consumeDiamond;
		if (this.iOwnDiamond <= 0)
		{
			this.iOwnDiamond = 0;
		}

		EventManager.Trigger(EventEnum.RefreshDiamondText);
	}

	#endregion

	#region 金币相关

	/// <summary>
	/// Set to construction time, so the first leaderboard report waits until 300 seconds after
	/// that.
	/// </summary>
	public long _RankScoreTime = DateTime.Now.Ticks;
	public bool JudgeMoneyIsFull(decimal consumeMoney)
	{
		return this.nOwnMoney >= consumeMoney ? true : false;
	}

	public void ChangeMoney(decimal c)
	{
        // Decimal addition throws on overflow, so the headroom is checked first and the balance is
        // capped at decimal.MaxValue.
        if (nOwnMoney >= decimal.MaxValue)
        {
            return;
        }

        var oldMoney = this.nOwnMoney;
        var cMoney = decimal.MaxValue - nOwnMoney;
        if(cMoney < c)
        {
            this.nOwnMoney = decimal.MaxValue;
        }
        else
        {
            // The event reports the amount actually added. When the cap is hit, that is the
            // headroom, not c.
            cMoney = c;
			this.nOwnMoney += c;
        }

        EventManager.Trigger<decimal, decimal>(EventEnum.RefreshOwnMoneyText, oldMoney, cMoney);

		var time = DateTime.Now.Ticks;

		// Ticks are 100 ns, so dividing by TicksPerSecond gives seconds. The score is reported at most
		// once per 300 seconds.
		var interval = (int)((time- _RankScoreTime) / TimeSpan.TicksPerSecond);
		if(interval > 300)
        {
			_RankScoreTime = DateTime.Now.Ticks;
			// The balance is clamped to long.MaxValue before the cast, because a decimal-to-long
			// conversion above that range throws.
			GameCenterManager.GetInstance().ReportScore("coin_tycoon", (long)Math.Min(nOwnMoney, long.MaxValue));
		}
		
    }

	public void ConsumeMoney(decimal c)
	{
        var oldMoney = this.nOwnMoney;
        // The event still reports -c even when the balance is floored at zero below.
        this.nOwnMoney -= c;

		if (this.nOwnMoney <= 0)
		{
			this.nOwnMoney = 0;
		}

        EventManager.Trigger<decimal, decimal>(EventEnum.RefreshOwnMoneyText, oldMoney, -c);
    }

	#endregion

	#region 其他

	public void InitData()
	{
		// On the first guide step, slot 0 is set to 0 before the guide starts.
		if (iGuideId == GuideEnum.Guide01)
		{
			curItemCarId[0] = 0;
		}

		GuideMgr.Inst.InitGuide(iGuideId);
	}

	public void SaveData()
	{
		Tools.StorageTool.SaveClassToLocal<PlayerData>(this);
	}

	#endregion
}
