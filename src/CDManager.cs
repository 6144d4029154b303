/*
 * Keeps the game's cooldowns and timers in static state and saves most of them to PlayerPrefs as
 * DateTime strings. InitCD must run first: it loads every saved timer and creates the online-count
 * lists that the refresh code fills. The ad-gold cooldown counts with Unity's Time.time during a
 * session and with wall-clock DateTime across launches. Stamina, prize-wheel, equipment-trial and
 * challenge timers use wall-clock differences throughout. Push pop-ups and multiplayer score
 * submission only keep timestamps in memory, so those cooldowns restart from "allowed" on each
 * launch.
 */
using UnityEngine;
using System.Collections;
using System;

public class CDManager{

	/// <summary>
	/// Start of the ad-gold cooldown on the Time.time clock; it is only meaningful while
	/// isAdvGoldCd is true.
	/// </summary>
	public static float lastCDStartForAdvGold = 0f;

	public static bool isAdvGoldCd = false;

	/// <summary>
	/// Zero means "never refreshed this session", so the next CheckRefreshOnline call returns true
	/// at once.
	/// </summary>
	public static float lastRefreshOnlineTime = 0f;

	/// <summary>
	/// Entry i holds the simulated count for classic data id i + 1; the total field is kept equal
	/// to the sum of the list.
	/// </summary>
	public static ArrayList classicOnlineCount;
	public static int classicOnlineTotalCount;

	public static ArrayList rushOnlineCount;
	public static int rushOnlineTotalCount;

	public static string strengthRestoreStartTime;
	/// <summary>
	/// Seconds already built up toward the next stamina point, carried over from the last launch.
	/// </summary>
	public static float strengthRestoreLastTime;

	/// <summary>
	/// One start-time string per equipment slot, indexed by (int)EquipType - 1.
	/// </summary>
	public static string[] equipTryStartTime;

	/// <summary>
	/// These two push timestamps are never written to PlayerPrefs.
	/// </summary>
	public static string lastPushGiftTime = string.Empty;
	public static string lastEquipTryPushTime;


	public static string lastPrizeFreeTime = string.Empty;
	/// <summary>
	/// Free spins used since lastPrizeRefreshDay; GetFreeCount subtracts this from the daily
	/// maximum.
	/// </summary>
	public static int playPrizeCount = 0;
	public static string lastPrizeRefreshDay = string.Empty;

	/// <summary>
	/// Saved as an int flag, where any non-zero value means the challenge is cooling down.
	/// </summary>
	public static int isChallengeInCD = 0;
	public static string lastChallengeRefreshTime = string.Empty;


	public static string lastMultiScoreSumitTime = string.Empty;

	public static string TransToDataTime(float lastTime)
	{
		// Splits seconds into h:m:s, e.g. 3725 gives 01:02:05; hours are not capped at 24.
		int hour	=	(int)(lastTime / 3600);
		int minute = (int)((lastTime / 60) % 60);
		int seconds = (int)lastTime % 60;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, seconds);
	}

	public static string TransToMSDataTime(float lastTime)
	{
		// Minutes are not wrapped at 60, so 3725 seconds prints as 62:05.
		int minute = (int)(lastTime / 60);
		int seconds = (int)lastTime % 60;
		return string.Format("{0:D2}:{1:D2}",minute,seconds);
	}

	public static void SetAdvGoldCD()
	{
		isAdvGoldCd = true;
		// The Time.time start drives in-session checks, and the wall-clock string saved below lets
		// GetLocalAdvGoldCd rebuild the cooldown after a restart.
		lastCDStartForAdvGold = Time.time;
		string nowTime = DateTime.Now.ToString();
		PlayerPrefs.SetString("AdvGoldCD",nowTime);
		PlayerPrefs.Save();
	}

	public static void CancelAdvGoldCD()
	{
		// Only the in-memory flag is cleared; the saved "AdvGoldCD" string stays, and
		// GetLocalAdvGoldCd reads it again on the next InitCD.
		isAdvGoldCd = false;
	}

	public static float CalSurplusTimeForAdvTime()
	{
		if(isAdvGoldCd)
		{
			// This can go negative once the cooldown has run out, until CheckCDForAdvGold clears
			// the flag.
			float surplusTime = GameConfig.advCdTimeForGold - (Time.time - lastCDStartForAdvGold);
			return surplusTime;
		}
		return 0;
	}

	//获得广告CD状态
	public static bool IsAdvGoldInCD()
	{
		return isAdvGoldCd;
	}

	//检查广告CD状态，CD状态可能更改
	public static bool CheckCDForAdvGold()
	{
		//判断是否CD中
		if(isAdvGoldCd)
		{
			//获得CD剩余时间
			float surplusTime = GameConfig.advCdTimeForGold - (Time.time - lastCDStartForAdvGold);
			//判断CD是否到期
			if(surplusTime <= 0)
				isAdvGoldCd = false;
		}
		// Unlike IsAdvGoldInCD, this clears the flag once the time has passed, so callers that
		// poll it end the cooldown.
		return isAdvGoldCd;
	}

	//初始化CD算法
	public static void InitCD()
	{
		//金币广告CD
		GetLocalAdvGoldCd();
		// Stamina restore reads GameDataManager.strenth, so that value must already be loaded
		// before InitCD runs.
		GetLocalStrenthRestore();
		GetLocalEquipStartTime();
		//刷新在线数据
		lastRefreshOnlineTime = 0;
		GetLocalPrizeTime();
		GetLocalChallengeRefreshTime();

		// The lists are created last, so online-count calls made before InitCD find them null.
		classicOnlineCount = new ArrayList();
		rushOnlineCount = new ArrayList();
	}

	//初始化时获得金币广告上次CD时间
	static void GetLocalAdvGoldCd()
	{
		DateTime nowTime = DateTime.Now;
		string strTime = PlayerPrefs.GetString("AdvGoldCD",string.Empty);
		if(strTime == string.Empty)
		{
			isAdvGoldCd = false;
			return;
		}
		DateTime saveTime = Convert.ToDateTime(strTime);
		// Seconds elapsed since the saved start, despite the variable name.
		float surplusTime = (float)(nowTime - saveTime).TotalSeconds;
		if(surplusTime >= GameConfig.advCdTimeForGold)
		{
			isAdvGoldCd = false;
		}
		else
		{
			isAdvGoldCd = true;
			// Moves the session start back by the elapsed wall time. For example, with a 600 s
			// cooldown, 200 s elapsed and Time.time 5, the start becomes -195, and
			// CalSurplusTimeForAdvTime returns 600 - (5 + 195) = 400.
			lastCDStartForAdvGold = Time.time - surplusTime;
		}
	}

	//----------------------------------------------------------------在线逻辑
	public static bool CheckRefreshOnline()
	{
		if(lastRefreshOnlineTime == 0)
		{
			lastRefreshOnlineTime = Time.time;
			return true;
		}
		else
		{
			float surplusTime = Time.time - lastRefreshOnlineTime;
			// Strictly greater, so a refresh happens only after more than refreshOnlineTime
			// seconds.
			if(surplusTime > GameConfig.refreshOnlineTime)
			{
				lastRefreshOnlineTime = Time.time;
				return true;
			}
		}
		return false;
	}

	public static bool CheckRefreshOnlineCount()
	{
		if(CheckRefreshOnline())
		{
			// Totals are zeroed and lists cleared before refilling, so each refresh replaces the
			// previous numbers instead of adding to them.
			SetTotalOnlineCount(GameMode.classicsolo,0);
			SetTotalOnlineCount(GameMode.rush,0);
			
			//清空所有数据
			ClearOnlineCount(GameMode.classicsolo);
			ClearOnlineCount(GameMode.rush);

			//重新获得经典场数据
			for(int i = 0; i < ClassicDataManager.GetClassicSoloCount();i++)
			{
				ClassicSoloData soloData = ClassicDataManager.GetClassicData(i + 1);
				// The int overload of Random.Range excludes its max, so counts fall in [minOnline,
				// maxOnline - 1].
				int count= UnityEngine.Random.Range(soloData.minOnline,soloData.maxOnline);
				AddOnlineCount(GameMode.classicsolo,count);
				SetTotalOnlineCount(GameMode.classicsolo,GetTotalOnlineCount(GameMode.classicsolo) + count);
			}

			for (int i = 0;i < RushDataManager.GetRushDataCount(); i++)
			{
				RushData rushData = RushDataManager.GetRushData(i + 1);
				int count = UnityEngine.Random.Range(rushData.minOnline,rushData.maxOnline);
				AddOnlineCount(GameMode.rush,count);
				SetTotalOnlineCount(GameMode.rush,GetTotalOnlineCount(GameMode.rush) + count);
			}
			return true;
		}
		return false;
	}

	public static int GetOnlineCount(GameMode mode,int index)
	{
		if(mode == GameMode.classicsolo)
		{

			// The index is zero-based and matches the order the refresh loop added entries, i.e.
			// data id minus one.
			return Convert.ToInt32(classicOnlineCount[index]);
		}
		else if(mode == GameMode.rush)
		{
			return Convert.ToInt32(rushOnlineCount[index]);
		}
		return 0;
	}

	public static void ClearOnlineCount(GameMode mode)
	{
		if(mode == GameMode.classicsolo)
		{
			classicOnlineCount.Clear();
		}
		else if(mode == GameMode.rush)
		{
			rushOnlineCount.Clear();
		}
	}

	public static void AddOnlineCount(GameMode mode,int value)
	{
		if(mode == GameMode.classicsolo)
		{
			classicOnlineCount.Add(value);
		}
		else if(mode == GameMode.rush)
		{
			rushOnlineCount.Add(value);
		}
	}

	public static int GetTotalOnlineCount(GameMode mode)
	{
		if(mode == GameMode.classicsolo)
		{
			return classicOnlineTotalCount;
		}
		else if(mode == GameMode.rush)
		{
			return rushOnlineTotalCount;
		}
		return 0;
	}

	public static void SetTotalOnlineCount(GameMode mode,int count)
	{
		if(mode == GameMode.classicsolo)
		{
			classicOnlineTotalCount = count;
		}
		else if(mode == GameMode.rush)
		{
			rushOnlineTotalCount = count;
		}
	}

	//-------------------------------------------------------------------天数刷新逻辑
	public static bool IsDayRefresh(string dateTime)
	{
		if(dateTime == string.Empty)
		{
			return true;
		}
		// A true result means the saved date falls on an earlier calendar day than today, e.g. Dec
		// 31 against Jan 1 of the next year. An empty string also counts as a new day, and a saved
		// date later than now returns false.
		DateTime clastTime = Convert.ToDateTime(dateTime);
		DateTime now = DateTime.Now;
		return (clastTime.Year < now.Year) || (clastTime.Year == now.Year && clastTime.DayOfYear < now.DayOfYear);
	}
	//---------------------------------------------------------------------体力cd逻辑
	static void GetLocalStrenthRestore()
	{
		DateTime nowTime = DateTime.Now;
		strengthRestoreStartTime = PlayerPrefs.GetString("StrenthRstStrtTm",string.Empty);
		strengthRestoreLastTime = PlayerPrefs.GetFloat("StrenthRstLastTm",0);
		if(strengthRestoreStartTime == string.Empty)
		{
			strengthRestoreLastTime = 0f;
			return;
		}
		DateTime saveTime = Convert.ToDateTime(strengthRestoreStartTime);
		float surplusTime = (float)(nowTime - saveTime).TotalSeconds;
		// Offline stamina is credited only while below the restore threshold; at or above it, the
		// carried-over seconds are dropped.
		if(GameDataManager.strenth < GameConfig.maxStrenthRestroeThreshold)
		{
			// Seconds still missing for the first point, given what was carried over.
			float needTime = GameConfig.strengthRestroreTime - strengthRestoreLastTime;
			if(surplusTime >= needTime)
			{
				// Worked example: restore time 300, carried 100, elapsed 850. needTime is 200,
				// addCount is floor(650)/300 + 1 = 3, and if under the cap the leftover becomes
				// 850 - 200 - 2*300 = 50 s.
				int addCount = Mathf.FloorToInt(surplusTime - needTime) / Mathf.FloorToInt(GameConfig.strengthRestroreTime) + 1;
				int maxCount = GameConfig.maxStrenthRestroeThreshold - GameDataManager.strenth;
				if(addCount > maxCount)
				{
					// When the cap is hit, stamina fills to the threshold and the leftover is
					// discarded, because no timer is needed at full stamina.
					addCount = maxCount;
					strengthRestoreLastTime = 0f;
				}
				else
				{
					strengthRestoreLastTime = surplusTime - needTime - (addCount - 1) * GameConfig.strengthRestroreTime;
					
				}
				GameDataManager.ChangeStrenth(addCount);
				// The start is reset to now, and the leftover seconds in strengthRestoreLastTime
				// continue to count toward the next point.
				strengthRestoreStartTime = nowTime.ToString();
			}
			else
			{
				// Not enough for a point: the elapsed time is added to the carried value, and the
				// start moves to now.
				strengthRestoreLastTime += surplusTime;
				strengthRestoreStartTime = nowTime.ToString();
			}

			PlayerPrefs.SetString("StrenthRstStrtTm",strengthRestoreStartTime);
			PlayerPrefs.SetFloat("StrenthRstLastTm",strengthRestoreLastTime);
			PlayerPrefs.Save();
		}
		else
		{
			strengthRestoreLastTime = 0f;
		}
	}

	//算出距离添加体力的剩余时间
	public static float CalStrengthSurplusTime()
	{
		DateTime nowTime = DateTime.Now;
		TimeSpan span = nowTime - Convert.ToDateTime(strengthRestoreStartTime);
		// This counts both the time since the start and the carried strengthRestoreLastTime.
		return GameConfig.strengthRestroreTime - strengthRestoreLastTime - (float)span.TotalSeconds;
		
	}
	//检查是否需要体力恢复
	public static bool IsNeedRestoreStrength()
	{
		return GameDataManager.strenth < GameConfig.maxStrenthRestroeThreshold;
	}
	//检查是否可以体力恢复
	public static bool IsRestoreStrength()
	{
		float time = CalStrengthSurplusTime();
		return time <= 0;
	}
	//检查体力是否能恢复
	public static bool CheckRestoreStrength()
	{
		// Restoring also resets the start time, so each successful call grants at most one point.
		if(IsNeedRestoreStrength() && IsRestoreStrength())
		{
			RestoreOneStrength();
			return true;
		}
		return false;
	}

	//体力恢复
	public static void RestoreOneStrength()
	{
		DateTime nowTime = DateTime.Now;
		strengthRestoreLastTime = 0f;
		GameDataManager.ChangeStrenth(1);
		strengthRestoreStartTime = nowTime.ToString();
		
		PlayerPrefs.SetString("StrenthRstStrtTm",strengthRestoreStartTime);
		PlayerPrefs.SetFloat("StrenthRstLastTm",strengthRestoreLastTime);
		PlayerPrefs.Save();
	}

	//消耗体力
	public static bool CastOneStrenth()
	{

		if(GameDataManager.ChangeStrenth(-1))
		{
			if(GameDataManager.strenth < GameConfig.maxStrenthRestroeThreshold)
			{
				DateTime nowTime = DateTime.Now;
				// The timer starts fresh only when this drop takes stamina just below the
				// threshold; if stamina was already lower, the running timer keeps going.
				if(GameDataManager.strenth == GameConfig.maxStrenthRestroeThreshold - 1)
				{
					strengthRestoreLastTime = 0f;
					strengthRestoreStartTime = nowTime.ToString();

					PlayerPrefs.SetString("StrenthRstStrtTm",strengthRestoreStartTime);
					PlayerPrefs.SetFloat("StrenthRstLastTm",strengthRestoreLastTime);
					PlayerPrefs.Save();
				}
			}
			return true;
		}
		return false;
	}
	//---------------------------------------------------------------弓箭体验CD-----------------------------
	//获得弓箭体验的开始时间
	static void GetLocalEquipStartTime()
	{
		equipTryStartTime = PlayerPrefsX.GetStringArray("bowTryStartTime");
		// Anything other than a four-entry saved array is replaced with an empty array of four
		// slots.
		if(equipTryStartTime == null || equipTryStartTime.Length != 4)
		{
			equipTryStartTime = new string[4];
		}
		else
		{
			// A valid saved array also clears the push timestamp, which lets CanPushEquip succeed
			// on its next call.
			lastEquipTryPushTime = string.Empty;
		}
	}

	//-----------------------------------------------------------幸运大转盘CD
	public static void GetLocalPrizeTime()
	{
		lastPrizeRefreshDay = PlayerPrefs.GetString("lastPrizeRefreshDay",string.Empty);
		bool refreshProp = false;
		if(lastPrizeRefreshDay == string.Empty)
		{
			refreshProp = true;
		}
		else if(CDManager.IsDayRefresh(lastPrizeRefreshDay))
		{
			refreshProp = true;
		}

		if(refreshProp)
		{
			// A new calendar day, or no saved day, resets the spin count and the free-spin
			// timestamp; otherwise both are loaded from storage.
			RefreshPrizeDay();
		}
		else
		{
			lastPrizeFreeTime = PlayerPrefs.GetString("lastPrizeFreeTime",string.Empty);
			playPrizeCount = PlayerPrefs.GetInt("playPrizeCount",0);
		}
	}
	//查看幸运大转盘CD
	public static string GetPrizeCdTime()
	{
		DateTime nowTime = DateTime.Now;
		TimeSpan span = nowTime - Convert.ToDateTime(lastPrizeFreeTime);
		
		float surplusTime = GameConfig.freePrizeCD - (float)span.TotalSeconds;
		if(surplusTime < 0)
			surplusTime = 0;
		return TransToDataTime(surplusTime);
	}

	//检查是否可以免费大转盘
	public static bool CanPrizeFree()
	{
		// An empty timestamp allows a spin before the daily count is checked; RefreshPrizeDay sets
		// it that way each new day.
		if(lastPrizeFreeTime == string.Empty)
		{
			return true;
		}
		if(playPrizeCount >= GameConfig.maxFreePrizeTimeEveryDay)
		{
			return false;
		}
		
		DateTime nowTime = DateTime.Now;
		DateTime beforeTime = Convert.ToDateTime(lastPrizeFreeTime);
		// Strictly greater than freePrizeCD, so the spin becomes free the second after the
		// cooldown ends.
		return (nowTime - beforeTime).TotalSeconds > GameConfig.freePrizeCD;
	}

	public static void SetPrizeCD()
	{
		lastPrizeFreeTime = DateTime.Now.ToString();
		PlayerPrefs.SetString("lastPrizeFreeTime",lastPrizeFreeTime);
		PlayerPrefs.Save();
		// The counter is incremented after the timestamp is saved.
		playPrizeCount ++;
		PlayerPrefs.SetInt("playPrizeCount",playPrizeCount);
		PlayerPrefs.Save();


	}
	public static void RefreshPrizeDay()
	{
		lastPrizeFreeTime = string.Empty;
		PlayerPrefs.SetString("lastPrizeFreeTime",lastPrizeFreeTime);
		playPrizeCount = 0;
		PlayerPrefs.SetInt("playPrizeCount",playPrizeCount);
		lastPrizeRefreshDay = DateTime.Now.ToString();
		PlayerPrefs.SetString("lastPrizeRefreshDay",lastPrizeRefreshDay);
		PlayerPrefs.Save();
	}

	public static int GetFreeCount()
	{
		// For example, a daily maximum of 3 with 1 spin used gives 2.
		return GameConfig.maxFreePrizeTimeEveryDay - playPrizeCount;
	}
	//------------------------------------------------------------
	//算出试用弓箭剩余时间
	public static float CalEquipTrySurplusTime(EquipType type)
	{
		string key = equipTryStartTime[(int)type - 1];
		if(equipTryStartTime[(int)type - 1] == string.Empty)
		{
			return 0f;
		}
		DateTime nowTime = DateTime.Now;
		TimeSpan span = nowTime - Convert.ToDateTime(key);
		
		return GameConfig.equipTryTime - (float)span.TotalSeconds;
	}

	//检查是否需要弓箭CD时间刷新
	public static bool IsNeedRefreshEquipTryTime(EquipType type)
	{
		EquipData data = EquipDataManager.GetRecommendEquip(type);
		// True only while a trial is running, i.e. a recommended item with a positive id and
		// status inUse.
		return data != null && data.id > 0 && EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.inUse;
	}
	//检查是否需要显示推荐实用商品状态
	public static bool IsNeedShowRecommendEquip(EquipType type)
	{
		EquipData data = EquipDataManager.GetRecommendEquip(type);
		// The recommendation stays visible both before a trial (noUse) and during it (inUse);
		// expired is handled by IsNeedPushBuyEquip.
		return data != null && data.id > 0 && (EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.inUse || EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.noUse);
	}
	//检查是否需要推荐试用商品
	public static bool IsNeedPushTryEquip(EquipType type)
	{
		EquipData data = EquipDataManager.GetRecommendEquip(type);
		return data != null && data.id > 0 && EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.noUse;
	}
	//检查是否需要推荐购买商品
	public static bool IsNeedPushBuyEquip(EquipType type)
	{
		EquipData data = EquipDataManager.GetRecommendEquip(type);
		return data != null && data.id > 0 && EquipDataManager.GetRecommandStatus(type) == EquipRecomStatus.expired;
	}
	//试用已到时间
	public static bool IsEquipTryExpire(EquipType type)
	{
		float time = CalEquipTrySurplusTime(type);
		// An empty slot gives 0 here, so it counts as expired.
		return time <= 0;
	}
	//开始试用
	public static void BeginTryEquip(EquipType type)
	{
		// Marking the item inUse is what makes IsNeedRefreshEquipTryTime return true from here on.
		EquipDataManager.ChangeRecommandStatus(type,EquipRecomStatus.inUse);

		equipTryStartTime[(int)type - 1] = DateTime.Now.ToString();
		PlayerPrefsX.SetStringArray("bowTryStartTime",equipTryStartTime);
	}
	//检查是否可以推荐装备
	public static bool CanPushEquip()
	{
		return CanPushBorder(lastEquipTryPushTime);
	}

	//刷新推荐装备类型
	public static void RefreshPushEquipType()
	{
		lastEquipTryPushTime = DateTime.Now.ToString();
	}

	//检查是否可以推荐
	static bool CanPushBorder(string lastPushTime)
	{
		if(lastPushTime == string.Empty)
		{
			return true;
		}
		DateTime lastTime = Convert.ToDateTime(lastPushTime);
		DateTime nowTime = DateTime.Now;
		float surplusTime = (float)(nowTime - lastTime).TotalSeconds;
		// Shared by gift and equipment pushes; each passes its own timestamp, so the two intervals
		// run independently.
		return surplusTime >= GameConfig.pushBorderInterval;
	}

	public static bool CanPushGift()
	{
		return CanPushBorder(lastPushGiftTime);
	}

	public static void RefreshPushGift()
	{
		lastPushGiftTime = DateTime.Now.ToString();
	}
	//---------------------------------------------------挑战关卡CD
	//获得本地存储的挑战关卡Cd时间
	static void GetLocalChallengeRefreshTime()
	{
		lastChallengeRefreshTime = PlayerPrefs.GetString("lastChallengeRefreshTime",string.Empty);
		isChallengeInCD = PlayerPrefs.GetInt("isChallengeInCD",0);
	}

	//挑战关卡Cd
	public static void SetChallengeCd()
	{
		lastChallengeRefreshTime = DateTime.Now.ToString();
		PlayerPrefs.SetString("lastChallengeRefreshTime",lastChallengeRefreshTime);
		isChallengeInCD = 1;
		PlayerPrefs.SetInt("isChallengeInCD",isChallengeInCD);
		PlayerPrefs.Save();
	}

	//设置没有CD
	public static void SetChallengeNoCd()
	{
		isChallengeInCD = 0;
		PlayerPrefs.SetInt("isChallengeInCD",isChallengeInCD);
		PlayerPrefs.Save();
	}

	//挑战关卡是否CD中
	public static bool IsChallengeInCd()
	{
		// Any non-zero stored value counts as in CD, not only 1.
		return isChallengeInCD != 0;
	}

	//检查是否在挑战关卡CD中
	public static bool CheckChallengeInCD()
	{
		//如果不在挑战关卡CD必定可以挑战
		if(!IsChallengeInCd())
		{
			return false;
		}
		//如果在挑战关卡CD中，检查CD冷却时间是否足够
		if(!IsChallengeCDUnlock())
		{
			return true;
		}
		//则重置CD
		SetChallengeNoCd();
		return false;
	}

//检查是否冷却完挑战关卡CD
	public static bool IsChallengeCDUnlock()
	{
		// With no timestamp this returns false, so a set flag without a time keeps
		// CheckChallengeInCD reporting a cooldown.
		if(lastChallengeRefreshTime != string.Empty)
		{
			//检查冷却时间是否够
			DateTime beforeTime = Convert.ToDateTime(lastChallengeRefreshTime);
			DateTime nowTime = DateTime.Now;
			if((float)(nowTime - beforeTime).TotalSeconds >= GameConfig.challengeCd)
			{
				return true;
			}
		}
		return false;
	}

	//挑战关卡获得Cd剩余时间
	public static string GetChanllengeCdTime()
	{
		DateTime beforeTime = Convert.ToDateTime(lastChallengeRefreshTime);
		DateTime nowTime = DateTime.Now;
		TimeSpan span = nowTime - beforeTime;
		// Formatted as mm:ss with unwrapped minutes, so cooldowns over an hour show minutes above
		// 59.
		float surplusTime = GameConfig.challengeCd - (float)span.TotalSeconds;
		return TransToMSDataTime(surplusTime);
	}

	//多人模式提交成绩
	public static void SetLastSumbitScoreTime()
	{
		// Kept only in memory, so the score interval starts fresh on each launch.
		lastMultiScoreSumitTime = DateTime.Now.ToString();
	}

	//多人模式判断是否可以提交成绩
	public static bool CanSumbitScore()
	{
		if(lastMultiScoreSumitTime == string.Empty)
		{
			return true;
		}
		DateTime timeNow = DateTime.Now;
		float time = (float)(timeNow - Convert.ToDateTime(lastMultiScoreSumitTime)).TotalSeconds;
		// Submission is allowed once at least minMultiInterval seconds have passed, inclusive.
		return time >= GameConfig.minMultiInterval;
	}
}
