/*
 * Holds three static lists of special-target settings, one each for balloon, gift and bottle
 * targets, filled by InitData from JsonUtil. GetSpecialData routes a target type to the matching
 * list and looks up a 1-based id, returning null for unknown types or out-of-range ids. The
 * remaining methods map gift and bottle colour enums to prefab paths for instantiation or to
 * resource name strings. InitData must run before any lookup, because the lists start null and the
 * range checks read their Count.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecicalTargetsData {

	// 气球特效

	private static List<SpecicalTargetData> ballonDatas;

	// 礼盒特效

	private static List<SpecicalTargetData> giftTargetDatas;

	// 瓶子特效

	private static List<SpecicalTargetData> bottleTargetDatas;

	public SpecicalTargetsData()
	{
	}

	/// <summary>
	/// Replaces all three lists on each call; bottleMXN has no list of its own and shares the
	/// bottlePlat data.
	/// </summary>
	public static void InitData()
	{
		ballonDatas = JsonUtil.ParseSpecicalTargetDatas(TargetType.baloon);
		giftTargetDatas = JsonUtil.ParseSpecicalTargetDatas(TargetType.gift);
		bottleTargetDatas = JsonUtil.ParseSpecicalTargetDatas(TargetType.bottlePlat);
	}

	public static SpecicalTargetData GetSpecialData(TargetType targetType,int id){
		if (targetType == TargetType.baloon) {
			return GetBallonData(id);
		} else if(targetType == TargetType.gift){
			return GetGiftTargetData(id);
		}else if (targetType == TargetType.bottlePlat || targetType == TargetType.bottleMXN) {
			return GetBottleTargetData(id);
		}
	return null;
		}

	private static SpecicalTargetData GetBallonData(int id){
		// Ids are 1-based: id 1 returns element 0, and with three entries id 3 returns element 2
		// while 0 or 4 returns null.
		if (id > 0 && id <= ballonDatas.Count) {
			return ballonDatas [id - 1];
		} else {
			return null;
		}
	}

	private static SpecicalTargetData GetGiftTargetData(int id){
		if (id > 0 && id <= giftTargetDatas.Count) {
			return giftTargetDatas [id - 1];
		} else {
			return null;
		}
	}

	private static SpecicalTargetData GetBottleTargetData(int id){
		if (id > 0 && id <= bottleTargetDatas.Count) {
			return bottleTargetDatas [id - 1];
		} else {
			return null;
		}
	}

	public static GameObject CreateNewGift(GiftTargetType type){
		if (type == GiftTargetType.blue) {
			return ResourceManager.CreateGameObj ("target/blueGiftbox");
		} else if(type == GiftTargetType.purple){
			return ResourceManager.CreateGameObj ("target/purpleGiftBox");
		}else if(type == GiftTargetType.redGiftBox){
			return ResourceManager.CreateGameObj ("target/redGiftBox");
		}else{
			return null;
		}
	}
	/// <summary>
	/// Unmatched types yield string.Empty rather than null, unlike CreateNewGift.
	/// </summary>
	public static string GetGiftName(GiftTargetType type){
		if (type == GiftTargetType.blue) {
			return "public/lp_003";
		} else if(type == GiftTargetType.purple){
			return "public/lp_002";
		}else if(type == GiftTargetType.redGiftBox){
			return "public/lp_001";
		}else{
			return string.Empty;
		}
	}

	public static string GetBottleName(BottleTargetType type){
		if (type == BottleTargetType.red) {
			return "public/pz02";
		} else if(type == BottleTargetType.green){
			return "public/pz01";
		}else if(type == BottleTargetType.blue){
			return "public/pz03";
		}else{
			return string.Empty;
		}
	}

	public static GameObject CreateNewBottle(BottleTargetType type){
		if (type == BottleTargetType.red) {
			return ResourceManager.CreateGameObj ("target/bottle_red");
		} else if(type == BottleTargetType.green){
			return ResourceManager.CreateGameObj ("target/bottle_green");
		}else if(type == BottleTargetType.blue){
			return ResourceManager.CreateGameObj ("target/bottle_blue");
		}else{
			return null;
		}
	}
}
