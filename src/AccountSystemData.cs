/*
 * Holds per-player settings and system state: audio and shake levels, guide and mission progress,
 * the ad counter and the account's creation day. Account treats a loaded record as empty when
 * AdShowCount is missing. NullCheck must run before UpdateCurrentTime, which reads AdShowCount.
 */
using System;
using System.Collections.Generic;
using System.Game;
using Framework;
using System.OfflineSystem;
using Framework.Save;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Script.Core.Utils.Extend;
using UnityEngine;

public class AccountSystemData
{
    //时间暂时还不考虑可修改
    public static DateTime StartTime = new(1970, 1, 1, 0, 0, 0);
    public static DateTime PointTime = new(2023, 1, 1, 0, 0, 0);

    /// <summary>
    /// 广告频次时间
    /// </summary>
    public PeriodicityNumber AdShowCount;

    public OfflineTimeHandler PowerAdTimeHandler;
    public float BGMValue = 0.5f;
    public float BSEValue = 0.5f;

    public long CreateTime;

    public List<string> CompleteGuideTable;

    public float SEValue = 0.8f;

    public float ShakeValue = 0.5f;

    public bool HasCompleteInitStory;
    
    //姓名设置
    public bool HasCompleteRename;
    
    public List<int> SystemMissionId;
 #region 坐标系问题

 
 
 public long CurrentTime => MgrMonoBase<GameManager>.Instance.CurrentTime;

 /// <summary>
 /// This is the time since the stored creation midnight, with both timestamps treated as
 /// milliseconds.
 /// </summary>
 public TimeSpan CreateTotalTimeSpan => TimeSpan.FromMilliseconds(CurrentTime - CreateTime); 
 public DateTime CurrentDateTime => TimeDateExp.GetDateTime13(CurrentTime);
	#endregion

	public void NullCheck()
	{
		if (AdShowCount == null)
			AdShowCount = new PeriodicityNumber(GameGlobalConfig.Instance.EveryDayAdLimit);
		if (CompleteGuideTable == null)
		{
			CompleteGuideTable = new List<string>();
		}

		if (SystemMissionId == null)
		{
			SystemMissionId = new List<int>();
		}
	}

	public bool IsNull()
	{
		return AdShowCount == null;
	}
	
	public void UpdateCurrentTime(long curTime = 0)
	{
		//修改成创建第几天
		CheckCreateTime(curTime);
		AdShowCount.CheckTime(CurrentDateTime, GameGlobalConfig.Instance.EveryDayAdLimit);
		MgrBase<Account>.Instance.Save(SaveData.AccountSystemData);
	}

	void NewDay()
	{
		
	}

	public void CheckCreateTime(long curTime = 0)
	{
		// Only a call made while CreateTime is 0 records a value; later calls return at once.
		if (CreateTime == 0)
			CreateTime = curTime;
		else
			return;

		// 将时间戳转换为本地时间
		var time = TimeDateExp.GetDateTime13(CreateTime);
		// The value is truncated to midnight of that day, so a creation at 15:30 stores that day's
		// 00:00.
		CreateTime = TimeDateExp.ToTimeStamp13(new DateTime(time.Year, time.Month, time.Day));

		Debug.Log("User Create Time：" + time.ToShortDateString());
		MgrBase<Account>.Instance.Save(SaveData.AccountSystemData);
	}

	public void AddVideoAdCount()
	{
		// Spends one from the remaining ad count and saves.
		AdShowCount.Write(AdShowCount.Read - 1);
		MgrBase<Account>.Instance.Save(SaveData.AccountSystemData);
	}
}
