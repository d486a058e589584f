/*
 * Holds the per-player game progress that Account loads and saves: currency, hang-up level,
 * unlocked seeds, plant history, achievements, news and online reward logs. Methods that change
 * state save the record back through Account after each change. Online reward time builds up as a
 * log of finished segments plus one running timer, and the total is capped by a limit that grows
 * with HangLevel.
 */
using System;
using System.Collections.Generic;
using System.Game.Account;
using Framework;
using Framework.Save;
using Framework.Utils;
using System.AchieveSystem;
using System.OfflineSystem;
using Framework.Utils.SingletonTemplate;
using IcecreamView;
using MVP.Data;
using NewsEventSystem;
using Script.Core.Utils.Extend;
using UnityEngine;
using Object = UnityEngine.Object;
using SaveData = Framework.Save.SaveData;


public class AccountGameData
{
	//离线挂机等级计数
	public string OfflineMgrTime;

	public Dictionary<string, int> MvpStrategyLevels = new();

	public ENumber64 Currency;

	public PeriodicityNumber CurHangUpLevelCount;
	
	public List<int> UnlockSeedList;

	public MvpCropData MvpCropData;

	public Dictionary<string, List<PlantHistoryData>> PlantHistoryDataDict;
	
	/// <summary>
	/// 记录这个人生产了水果
	/// </summary>
	public int recordTimes;

	/// <summary>
	/// 已经通关的最高挂机等级
	/// </summary>
	public int HangLevel;

	//作物相关的内容

	/// <summary>
	/// 在线收菜Log
	/// </summary>
	public List<AwardOfflineDuration> OnlineAwardDurationList;

	/// <summary>
	/// 在线收菜时间
	/// </summary>
	public OfflineTimeHandler OnlineAwardDuration;

	/// <summary>
	/// 成就系统
	/// </summary>
	public AchievementData AchievementData;

	/// <summary>
	/// 用户培育数据
	/// </summary>
	public UserCultivateData CultivateData;

	/// <summary>
	/// 新闻系统数据
	/// </summary>
	public PlayerNewsData PlayerNewsData;


	#region 挂机作物奖励

	/// <summary>
	/// 在线最大结算时间
	/// </summary>
	public long GetMaxOnlineDuration
	{
		// The cap is in minutes: 10 per cleared level plus 10, so HangLevel 3 allows 40.
		get { return 10 * HangLevel + 10; }
	}

	/// <summary>
	/// 离线最大结算时间
	/// </summary>
	public long GetMaxOfflineDuration
	{
		// 60 per level plus 60, so HangLevel 3 allows 240.
		get { return 60 * HangLevel + 60; }
	}

	/// <summary>
	/// 所有作物的可用货币
	/// </summary>
	public long GoldCurrency
	{
		get { return Currency.Read; }
	}
	
	public void NullCheck()
	{
		// Only the fields that set this flag force an immediate save; the others are filled in
		// memory and written by the next save.
		bool resaveFlag = false;

		if (Currency == null)
		{
			Currency = new ENumber64();
		}

		if (MvpStrategyLevels == null)
		{
			MvpStrategyLevels = new Dictionary<string, int>();
			resaveFlag = true;
		}

		if (UnlockSeedList == null)
			UnlockSeedList = new List<int>(){0};

		if (PlantHistoryDataDict == null)
			PlantHistoryDataDict = new();

		if (AchievementData == null)
			AchievementData = new AchievementData();

		if (OnlineAwardDurationList == null)
			OnlineAwardDurationList = new();
		
		if (CurHangUpLevelCount == null)
		{
			CurHangUpLevelCount = new PeriodicityNumber(GameConstConfig.Instance.MaxHangUpLevelAdCount);
			resaveFlag = true;
		}

		if (PlayerNewsData == null)
		{
			
			PlayerNewsData = new ();
			resaveFlag = true;
		}
		
		if (resaveFlag)
			MgrBase<Account>.Instance.Save(SaveData.AccountGameData);
	}

	/// <summary>
	/// 更新当前时间
	/// </summary>
	/// <param name="curTime"></param>
	public void UpdateCurrentTime(long curTime = 0)
	{
		// Replaces the running online timer with a fresh one from OfflineMgr.
		// RefreshOfflineAwardLog and the duration totals read this timer, and NullCheck does not
		// create it.
		OnlineAwardDuration = MgrBase<OfflineMgr>.Instance.CreateTimeHandler();
		
		var dateTime = TimeDateExp.GetDateTime13(curTime);
		
		CurHangUpLevelCount.CheckTime(dateTime, GameConstConfig.Instance.MaxHangUpLevelAdCount);
	}

	public bool IsNull()
	{
		return false;
	}

	#endregion
	#region

	/// <summary>
	/// 增加货币，按需通知界面刷新，并保存
	/// </summary>
	public void AddCurrency(long amount, bool hasShow = true)
	{
		Currency.Add(amount);
		if(hasShow)
			SingletonBase<IC_UIEventManager, System.EventManager>.Instance.SendEvent((int)GameEvent.UIEvent.FVisitItemEvent.RefreshMoney);
		// The record is saved even when hasShow is false; that flag only suppresses the money
		// refresh event.
		MgrBase<Account>.Instance.Save(SaveData.AccountGameData);
	}
	

	#endregion

	/// <summary>
	/// 刷新在线的收菜Log
	/// </summary>
	public void RefreshOfflineAwardLog()
	{
		var level = HangLevel;
		// Closes the running segment: its length divided by 60 is logged with the current level,
		// and then a new timer starts.
		double minutes = OnlineAwardDuration.CurDuration / 60;
		OnlineAwardDurationList.Add(new (level, minutes));
		
		OnlineAwardDuration = MgrBase<OfflineMgr>.Instance.CreateTimeHandler();
		MgrBase<Account>.Instance.Save(SaveData.AccountGameData);
	}

	
	public double GetCurTotalOnlineDuration()
	{
		double totalDuration = 0;
		foreach (var log in OnlineAwardDurationList)
		{
			totalDuration += log.Duration;
		}

		totalDuration += OnlineAwardDuration.CurDuration / 60;
		
		// For example, logs of 15 and 10 plus 8 running give 33, which is cut to 20 when HangLevel
		// is 1.
		return Math.Min(totalDuration, GetMaxOnlineDuration);
	}

	public double GetCurTotalOnlineAward()
	{
		// This is a budget in minutes that each log uses up by its duration. With a cap of 20 and
		// logs of 15 and 10, the first log pays for 15, the second for only 5, and the running
		// segment pays nothing.
		double resultDuration = GetMaxOnlineDuration;
		var curTotalDuration = 0.0;
		foreach (var log in OnlineAwardDurationList)
		{
			if (resultDuration <= 0)
			{
				break;
			}
			var duration = log.Duration;
			
			curTotalDuration += OnlineAward(log.GamePart, Math.Min(duration, resultDuration), log.ExtOffset);
			
			resultDuration = Math.Max(0, resultDuration - duration);
		}


		if (resultDuration > 0)
		{
			// Only whole minutes count here: the running time is truncated to long before it is
			// capped.
			var curDuration = (long)(OnlineAwardDuration.CurDuration / 60); 
			curTotalDuration += OnlineAward(HangLevel, Math.Min(curDuration, resultDuration));
		}

		return curTotalDuration;
	}
	
	/// <summary>
	/// 在线收菜的奖励
	/// </summary>
	/// <param name="level"></param>
	/// <param name="duration">分钟</param>
	/// <returns></returns>
	public long OnlineAward(float level, double duration, float extOffset = 0)
	{
		// The result truncates toward zero; an extOffset of 0.5 scales the award by 1.5.
		return (long)(OnlineAwardUnit(level) * duration * (1 + extOffset));
	}
	
	public double OnlineAwardUnit(float level)
	{
		return 0;
	}

	public double OfflineAwardUnit()
	{
		// The offline rate is a tenth of the online rate at the current level.
		return OnlineAwardUnit(HangLevel) * 0.1f;
	}


	public void UpdateUserGrowthData(int growthInfoCropId)
	{
		// Any previous cultivation data is discarded, not merged.
		CultivateData = new UserCultivateData();
		CultivateData.InitData(growthInfoCropId);
	}
}
