/*
 * Static store for gift configuration and claim progress. LoadGiftData must run first: it parses
 * the gift and recharge gift lists, restores the claimed-level and claimed-win counters from
 * PlayerPrefs, and loads the bitmap of bought recharge gifts. Level and win gifts can be claimed
 * while the player's level, or the sum of classic and rush wins, is above the matching counter.
 * ReceiveGift adds one to a counter and saves it straight away.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GiftDataManager {

	private static List<GiftData> giftDatas;
	/// <summary>
	/// Starts at 1; a level gift can be claimed while GameDataManager.lev is above it, so reaching
	/// level 4 from 1 gives three claims.
	/// </summary>
	public static int levCounts;
	public static int winCounts;

	private static List<RechargeGiftData> rechargeGiftDatas;
	/// <summary>
	/// One bit for each recharge gift index, saved under RechargeBitmap; a set bit marks that gift
	/// as bought.
	/// </summary>
	private static int[] rechargeBitmap;

	public static void LoadGiftData()
	{
		giftDatas = JsonUtil.ParseGiftDatas ();
		LoadLevupGift ();
		winCounts = PlayerPrefs.GetInt ("giftWinCount", 0);
		LoadRechargeGiftData ();
	}

	private static void LoadLevupGift()
	{
		levCounts = PlayerPrefs.GetInt ("giftLevCounts", 1);

	}
		
	private static void LoadRechargeGiftData()
	{
		rechargeGiftDatas = JsonUtil.ParseRechargeGiftDatas ();
		BitMapManager.LoadLoacalBitmap (rechargeGiftDatas.Count, out rechargeBitmap, "RechargeBitmap"); 
	}

	public static int GetCanRechargeGiftCount()
	{
		int count = 0;
		for (int i = 0; i < rechargeGiftDatas.Count; i++) {
			if (!IsRechargeGiftBuy(i)) {
				count++;
			}
		}
		return count;
	}

	public static bool IsRechargeGiftBuy(int index)
	{
		return BitMapManager.GetBitmap (rechargeBitmap, index);
	}

	public static void SetRechargeGiftBuy(int index)
	{
		BitMapManager.SetBitmap (rechargeBitmap, index, true, "RechargeBitmap");
	}

	public static RechargeGiftData GetRechargetGiftData(int index)
	{
		if (index >= 0 && index < rechargeGiftDatas.Count) {
			return rechargeGiftDatas [index];
		}
		return null;
	}

	public static int GetRechargeGiftCount()
	{
		return rechargeGiftDatas.Count;
	}

	public static int GetReceiveGiftCount()
	{
		int count = 0;
		for (int i = 0; i < giftDatas.Count; i++) {
			if (CheckCanReceiveGift (giftDatas [i].type)) {
				count++;
			}
		}
		return count;
	}

	public static bool CheckCanReceiveGift(GiftType type)
	{
		if (type == GiftType.gradeLev) {
			return CheckHasNewGradeGift ();
		} else if (type == GiftType.winGame) {
			return CheckHasNewWinGift ();
		}
		// Any other gift type can never be claimed.
		return false;
	}

	private static bool CheckHasNewGradeGift()
	{
		return GameDataManager.lev > levCounts;
	}

	private static bool IsHasNewWinGift()
	{
		int multGameWin = GameDataManager.classicWinCount + GameDataManager.rushWinCount;
		// Win gifts stop once winCounts goes past GameConfig.maxAwardMultiplayWinCount, even if
		// there are more wins.
		if (multGameWin > winCounts && winCounts <= GameConfig.maxAwardMultiplayWinCount) {
			return true;
		}
		return false;
	}

	private static bool CheckHasNewWinGift()
	{
		return IsHasNewWinGift ();
	}

	public static GiftLevData GetGradeGiftLevData(GiftType type)
	{
		GiftData data = GetGiftData (type);
		// The tier is chosen by the next gift level; for example, levCounts 2 selects the tier
		// whose min..max contains 3, and with no match the first tier is used.
		int lev = levCounts + 1;
		GiftLevData levData = data.levDatas[0];
		for (int i = 0; i < data.levDatas.Count; i++) {
			if (lev >= data.levDatas [i].min && lev <= data.levDatas [i].max) {
				levData = data.levDatas [i];
				break;
			}
		}
		return levData;
	}
		
	
	private static bool NeedRefreshGift()
	{
		return false;
	}

	public static void ReceiveGift(GiftType type = GiftType.gradeLev)
	{
		if (type == GiftType.gradeLev) {
			levCounts++;
			PlayerPrefs.SetInt ("giftLevCounts", levCounts);
			PlayerPrefs.Save ();
		} else if (type == GiftType.winGame) {
			winCounts++;
			PlayerPrefs.SetInt ("giftWinCount", winCounts);
			PlayerPrefs.Save ();
		}
	}

	public static GiftData GetGiftData(GiftType type)
	{
		for (int i = 0; i < giftDatas.Count; i++) {
			if (giftDatas [i].type == type) {
				return giftDatas [i];
			}
		}
		// Returns null for a type that is not in the config.
		return null;
	}

	public static GiftData GetGiftData(int index)
	{
		return giftDatas [index];
	}

	public static int GetGiftDataCount()
	{
		return giftDatas.Count;
	}

	public static int GetCurGiftLevCount(GiftType type)
	{
		if (type == GiftType.gradeLev) {
			return levCounts + 1;
		}
		return winCounts + 1;
	}

}
