/*
 * Holds the game's equipment state in static fields. This covers the configuration parsed from
 * JSON, the owned equipment ids, the equipped id per type for each player, one daily
 * recommendation per type, special-equipment prop levels, and lists of newly unlocked and newly
 * obtained items. Most changes are saved at once through PlayerPrefs or PlayerPrefsX.
 * LoadEquipConf must run before anything else, because nearly every other method indexes the lists
 * it builds. Equipment ids map to position id-1 in the catalog, and equipment types and prop types
 * are 1-based, hence the recurring "- 1". Buying and unlocking go through ObtainEquip,
 * SetCurEquipId and the RefreshGrp methods, which keep each type's display list in the order:
 * recommended item, owned items, then unowned items.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipDataManager
{
	/// <summary>
	/// Sizes curEquipsIds, so curPlayerIndex must stay below this value.
	/// </summary>
	public const int playerCount = 1;
	/// <summary>
	/// One slot per EquipType value 1..4. The literal 4 in the loops of LoadEquipConf and
	/// AdjustRecomendStatus assumes the same count.
	/// </summary>
	public const int equipTypeCount = 4;

	/// <summary>
	/// Parsed catalog. Its equipDataList is looked up by id-1, so the list order defines the ids.
	/// </summary>
	private static EquipConfData equipConfData;
    /// <summary>
    /// Indexed by prop type - 1. The count of each entry's levelDataList is the highest level that
    /// prop can reach, and the code clamps to it.
    /// </summary>
    private static List<PropTypeData> propTypeDataList;
    
    /// <summary>
    /// curEquipsIds[player][type-1] holds the equipped id. The inner arrays are created in
    /// ReadLocalPlayerEquips.
    /// </summary>
    public static int[][] curEquipsIds = new int[playerCount][];
    /// <summary>
    /// Held only in memory and filled by SetOpponentEquipId. Every slot is 0 until it is set.
    /// </summary>
    public static int[] opponentEquipsIds = new int[equipTypeCount];
	/// <summary>
	/// Ids per type in catalog order. This list is never reordered after GroupEquipByType.
	/// </summary>
	public static List<List<int>> equipGrpByType;
	/// <summary>
	/// Starts as a copy of equipGrpByType, then is reordered for display by RefreshGrpShowData and
	/// the RefreshGrp methods.
	/// </summary>
	public static List<List<int>> equipGrpByTypeShow;
    public static int curPlayerIndex = 0;

    /// <summary>
    /// Distinct ids, because every add checks IndexOf first. Saved under "OwnedEquipIds".
    /// </summary>
    private static List<int> ownedEquips;
	/// <summary>
	/// One id per type at index type-1, with -1 meaning no recommendation for that type.
	/// </summary>
	private static List<int> recommendedEquips;
    /// <summary>
    /// Text of DateTime.Now from the last re-roll, given to CDManager.IsDayRefresh to decide on a
    /// new roll.
    /// </summary>
    private static string recommendedDate = string.Empty;
    private static List<EquipRecomStatus> equipRecomStatus;
    private static List<LevPushData> levPushDatas;
    /// <summary>
    /// Ids with isSpec == 1 in catalog order. A position in this list is also the slot in
    /// specEquipProp1 and specEquipProp2.
    /// </summary>
    private static List<int> SpecEquipList;
    /// <summary>
    /// Five lists, one for each star value from 1 to 5, at index star-1.
    /// </summary>
    private static List<List<int>> prizeEquipGrp;

    /// <summary>
    /// Levels of prop 0 and prop 1 of each special equipment, parallel to SpecEquipList. Saved as
    /// "localEquipProp1" and "localEquipProp2".
    /// </summary>
    private static List<int> specEquipProp1;
    private static List<int> specEquipProp2;

	
    /// <summary>
    /// Set by TryOnce and cleared by CheckIsTryOnce. While isTryOnce is true, tryOnceId must be a
    /// valid equipment id.
    /// </summary>
    public static bool isTryOnce = false;
    public static int tryOnceId = -1;

    public EquipDataManager()
    {
    }

	/// <summary>
	/// The order of these steps matters. The player's equipment needs the catalog's
	/// newPlayerEquipId. ReadLocalSpecEquipProc needs SpecEquipList from GroupEquipByType. The
	/// recommendation step needs the type groups and the owned list. RefreshGrpShowData needs
	/// recommendedEquips padded to four entries.
	/// </summary>
	public static void LoadEquipConf()
	{
        propTypeDataList = JsonUtil.parsePropTypeDatas();
		equipConfData = JsonUtil.parseEquipDatas(); 

		ReadLocalPlayerEquips();
		GroupEquipByType();
		LoadRecommendedEquip();
        ResetLevPushEquip();
        ReadLocalSpecEquipProc();

        LoadUnlockPercent();
        // Orders the display list of each of the four types once, using the recommendations just
        // loaded.
        for (int i = 1; i <= 4; ++i)
        {
            RefreshGrpShowData((EquipType)i);
        }
		
		Debug.Log("LoadEquipConf equip conf ok");
	}

    /// <summary>
    /// Writes the saved levels back into the shared catalog entries for prop 0 and prop 1 of each
    /// special item. An item with no saved value gets level 1. For example, a saved list [3] with
    /// two special items gives levels 3 and 1. The method rebuilds both spec lists so their length
    /// equals SpecEquipList.Count, which AddSpecEquipProp relies on. Each special item needs at
    /// least two levelDataList entries.
    /// </summary>
    private static void ReadLocalSpecEquipProc()
    {
        List<int> levList1 = PlayerPrefsX.GetIntList("localEquipProp1");
        List<int> levList2 = PlayerPrefsX.GetIntList("localEquipProp2");

        specEquipProp1 = new List<int>();
        specEquipProp2 = new List<int>();

        for (int i = 0; i < SpecEquipList.Count; ++i)
        {
            EquipData equipData = GetEquipData(SpecEquipList[i]);
            if (i < levList1.Count)
            {
                equipData.levelDataList[0].level = levList1[i];
            }
            else
            {
                equipData.levelDataList[0].level = 1;
            }

            specEquipProp1.Add(equipData.levelDataList[0].level);

            if (i < levList2.Count)
            {
                equipData.levelDataList[1].level = levList2[i];
            }
            else
            {
                equipData.levelDataList[1].level = 1;
            }
            specEquipProp2.Add(equipData.levelDataList[1].level);
        }
    }

    /// <summary>
    /// True once the prop at propIndex has reached the number of levels defined for its prop type.
    /// </summary>
    public static bool IsSpecLevupMax(int equipId, int propIndex, int lev)
    {
        EquipData equipData = GetEquipData(equipId);

        return equipData.levelDataList[propIndex].level >= propTypeDataList[equipData.levelDataList[propIndex].propType - 1].levelDataList.Count;
    }

    /// <summary>
    /// Raises the level and clamps it to the prop type's level count. For example, level 4 plus 3
    /// with five levels gives 5. The result is then mirrored into the spec list for prop 0 or prop
    /// 1, and only that list is saved.
    /// </summary>
    public static void AddSpecEquipProp(int equipId, int propIndex, int lev)
    {
        EquipData equipData = GetEquipData(equipId);
        // An id missing from SpecEquipList yields 0 here, so slot 0 of the spec list would be
        // written.
        int idx = GetSpecIndex(equipId);

        equipData.levelDataList[propIndex].level += lev;

        if (equipData.levelDataList[propIndex].level > propTypeDataList[equipData.levelDataList[propIndex].propType - 1].levelDataList.Count)
        {
            equipData.levelDataList[propIndex].level = propTypeDataList[equipData.levelDataList[propIndex].propType - 1].levelDataList.Count;
        }

        // Every propIndex other than 0 updates the second list.
        if (propIndex == 0)
        {
            specEquipProp1[idx] = equipData.levelDataList[propIndex].level;
            PlayerPrefsX.SetIntList("localEquipProp1", specEquipProp1);

        }
        else
        {
            specEquipProp2[idx] = equipData.levelDataList[propIndex].level;
            PlayerPrefsX.SetIntList("localEquipProp2", specEquipProp2);
        }
    }

    /// <summary>
    /// Returns the index of the first entry with the given prop type. It returns 0 when none
    /// matches, which cannot be told apart from a match at index 0.
    /// </summary>
    public static int GetPropIndex(EquipData equipData, int type)
    {
        int retIndex = 0;
       
        for (int i = 0; i < equipData.levelDataList.Count; ++i)
        {
            if (equipData.levelDataList[i].propType == type)
            {
                retIndex = i;
                break;
            }
        }

        return retIndex;
    }

    /// <summary>
    /// Position of the id in SpecEquipList, or 0 when absent, with the same ambiguity as
    /// GetPropIndex.
    /// </summary>
    public static int GetSpecIndex(int equipId)
    {
        int retIndex = 0;

        for (int i = 0; i < SpecEquipList.Count; ++i)
        {

            if (SpecEquipList[i] == equipId)
            {
                retIndex = i;
                break;
            }
        }

        return retIndex;
    }

	/// <summary>
	/// Starts from the catalog's starter ids, which are also added to the owned set. Saved owned
	/// ids are then merged in. Then a saved equipped array, if any, overrides the defaults for each
	/// player.
	/// </summary>
	private static void ReadLocalPlayerEquips()
	{
		ownedEquips = new List<int>();
		
		for (int i = 0; i < playerCount; ++i)
		{
            curEquipsIds[i] = new int[equipTypeCount];
			for (int j = 0; j < equipTypeCount; ++j)
			{ 
				curEquipsIds[i][j] = equipConfData.newPlayerEquipId[j];
				if (ownedEquips.IndexOf(equipConfData.newPlayerEquipId[j]) < 0)
				{
					ownedEquips.Add(equipConfData.newPlayerEquipId[j]);
				}
			}
		}

        
		string localEquipKey = "OwnedEquipIds";
		List<int> saveEquipIds = PlayerPrefsX.GetIntList(localEquipKey);
        // An empty saved list is treated as the first run, so the starter set is written out.
        if (saveEquipIds.Count != 0)
        {
            for (int i = 0; i < saveEquipIds.Count; ++i)
            {
                if (ownedEquips.IndexOf(saveEquipIds[i]) < 0)
                {
                    ownedEquips.Add(saveEquipIds[i]);
                }
            }
        }
        else
        {
            PlayerPrefsX.SetIntList(localEquipKey, ownedEquips);
        }

        // The loop runs from 1 so that the key suffix matches SetCurEquipId, which saves under
        // curPlayerIndex + 1.
        for (int i = 1; i <= playerCount; ++i)
        {
            string localPlayerEquipKey = "PlayerEquipIds" + i;
            int[] saveCurEquipIds = PlayerPrefsX.GetIntArray(localPlayerEquipKey);
            if (saveCurEquipIds.Length != 0)
            {
                // Copies every saved entry, so the saved array must not hold more than
                // equipTypeCount values.
                for (int j = 0; j < saveCurEquipIds.Length; ++j)
                {
                    curEquipsIds[i - 1][j] = saveCurEquipIds[j];
                }
            }
            else
            {
                PlayerPrefsX.SetIntArray(localPlayerEquipKey, curEquipsIds[i - 1]);
            }
        }

	}

	/// <summary>
	/// Builds every catalog grouping in one pass over equipDataList. Each item's type must be in
	/// 1..4.
	/// </summary>
	private static void GroupEquipByType()
	{
		equipGrpByType = new List<List<int>>();
		equipGrpByTypeShow = new List<List<int>>();

        SpecEquipList = new List<int>();

        prizeEquipGrp = new List<List<int>>();

		for (int i = 0; i < equipTypeCount; ++i)
		{
			List<int> equipIds = new List<int>();
			equipGrpByType.Add(equipIds);

			List<int> equipIdsShow = new List<int>();
			equipGrpByTypeShow.Add(equipIdsShow);
		}
        // Five star groups. Items with a star value of 0 or above 5 join no prize group.
        for (int i = 0, count = 5; i < count; ++i)
        {
            List<int> equipIds = new List<int>();
            prizeEquipGrp.Add(equipIds);
        }

		List<EquipData> allEquipDatas = equipConfData.equipDataList; 
		for (int i = 0; i < allEquipDatas.Count; ++i)
		{
			equipGrpByType[(int)allEquipDatas[i].type - 1].Add(allEquipDatas[i].id);
			equipGrpByTypeShow[(int)allEquipDatas[i].type - 1].Add(allEquipDatas[i].id);

            if (allEquipDatas[i].star > 0 && allEquipDatas[i].star <= 5)
            {
                prizeEquipGrp[allEquipDatas[i].star - 1].Add(allEquipDatas[i].id);
            }

            if (allEquipDatas[i].isSpec == 1)
            {
                SpecEquipList.Add(allEquipDatas[i].id);
            }
		}
	}

    /// <summary>
    /// Count of special items, which is also the length of both spec level lists.
    /// </summary>
    public static int GetSpecEquipCount()
    {
        return SpecEquipList.Count;
    }

    /// <summary>
    /// An out-of-range index returns 0, which GetEquipData cannot map to a catalog entry.
    /// </summary>
    public static int GetSpecEquip(int index)
    { 
        if (index < 0 || index > SpecEquipList.Count - 1)
        {
            return 0;
        }
        else
        {
            return SpecEquipList[index];
        }
    }

    public static int GetPrizeStarGrpCount()
    {
        return prizeEquipGrp.Count;
    }

    /// <summary>
    /// An invalid group index falls back to group 0's count.
    /// </summary>
    public static int GetPrizeStarEquipCount(int grpIndex)
    {
        if (grpIndex >= prizeEquipGrp.Count || grpIndex < 0)
        {
            return prizeEquipGrp[0].Count;
        }
        return prizeEquipGrp[grpIndex].Count;
    }

    /// <summary>
    /// An invalid group index falls back to item 0 of group 0. An invalid item index falls back to
    /// item 0 of the given group. For example, (7, 3) returns prizeEquipGrp[0][0].
    /// </summary>
    public static int GetPrizeEquip(int grpIndex, int index)
    {
        int retGrp = grpIndex;
        int retIndex = index;
        if (grpIndex >= prizeEquipGrp.Count || grpIndex < 0)
        {
            retGrp = 0;
            retIndex = 0;
        }

        if (retIndex < 0 || retIndex > prizeEquipGrp[retGrp].Count - 1)
        {
            retIndex = 0;
        }

        return prizeEquipGrp[retGrp][retIndex];
    }

	/// <summary>
	/// Loads the saved recommendation, pads the status and id lists to at least four entries
	/// (invalid and -1), re-rolls on a new day, and then applies trial expiry.
	/// </summary>
	private static void LoadRecommendedEquip()
	{
		recommendedDate = PlayerPrefs.GetString("recommendedDate", string.Empty);
		recommendedEquips = PlayerPrefsX.GetIntList("recommendedEquips");
        List<int> recomStatus = PlayerPrefsX.GetIntList("recommendedStatus");
        equipRecomStatus = new List<EquipRecomStatus>();
        for (int i = 0; i < equipTypeCount; ++i)
        {
            if (i > recomStatus.Count - 1)
            {
                equipRecomStatus.Add(EquipRecomStatus.invalid);
            }
            else
            {
                equipRecomStatus.Add((EquipRecomStatus)recomStatus[i]);
            }
			// The padding makes recommendedEquips[type-1] readable for every type, even before
			// anything has been saved.
			if (i > recommendedEquips.Count - 1)
			{
				recommendedEquips.Add(-1);
			}			
        }

		CheckRefreshRecommended();
        AdjustRecomendStatus();
	}

    /// <summary>
    /// For each type whose trial CDManager reports as due and expired, marks the recommendation
    /// expired and re-equips the best owned item of that type, with saving.
    /// </summary>
    private static void AdjustRecomendStatus()
    {
        for (int i = 1; i <= 4; ++i)
        {
            EquipType _equipType = (EquipType)i;
            if (CDManager.IsNeedRefreshEquipTryTime(_equipType)
                && CDManager.IsEquipTryExpire(_equipType))
            {
				ChangeRecommandStatus(_equipType, EquipRecomStatus.expired);
				int bestEquipId = GetBestOwnedEquip(_equipType).id;
				SetCurEquipId(_equipType, bestEquipId, true);
            }
        }
    }

	private static void CheckRefreshRecommended()
	{
		// A new day, as judged by CDManager, triggers a full re-roll and a save.
		bool isRefreh = CDManager.IsDayRefresh(recommendedDate);
		if (isRefreh)
		{
			RefreshRecommended();
		}
	}

    /// <summary>
    /// Only diamond-priced items above 200 qualify for a random recommendation.
    /// </summary>
    private static bool IsEquipCouldRecommended(EquipData curEquip)
    {
        return curEquip.currency == CurrencyType.diamond && curEquip.price > 200;
    }

	/// <summary>
	/// Appends exactly one entry to recommendedEquips: a candidate, or -1. It must be called in
	/// type order after the list is cleared, so the entry lands at index type-1. Candidates are not
	/// special, pass IsEquipCouldRecommended, and have an id above the best owned one. For example,
	/// best owned 12 with candidates 15 and 20 gives one of them at random.
	/// </summary>
	private static void RandomRecommendedByType(EquipType type)
	{
		List<int> allEquipIds = GetEquipsByGrpType(type);
		EquipData bestEquipData = GetBestOwnedEquip(type);

		if (bestEquipData == null)
		{
			Debug.LogWarning("not found best equip in type:" + type);
			recommendedEquips.Add(-1);
			return;
		}
		List<int> recommendedTmpIds = new List<int>();
		for (int i = 0; i < allEquipIds.Count; ++i)
		{
			EquipData curEquip = GetEquipData(allEquipIds[i]);
            // Comparing ids works as an "is better" test; higher ids are treated as stronger items
            // here and in GetBestOwnedEquip.
            if (curEquip.isSpec != 1 && IsEquipCouldRecommended(curEquip) && bestEquipData.id < curEquip.id)
			{
				recommendedTmpIds.Add(curEquip.id);
			}
		}

		if (recommendedTmpIds.Count > 0)
		{
			int curIndex = Random.Range(0, recommendedTmpIds.Count);
			int recommendedId = recommendedTmpIds[curIndex];
			recommendedEquips.Add(recommendedId);
		}
		else
		{
			recommendedEquips.Add(-1);
		}
	}

    /// <summary>
    /// Like RandomRecommendedByType, but takes the first threshold item, in catalog order, whose id
    /// is above the best owned one. It also appends exactly one entry.
    /// </summary>
    private static void SpecifyRecommendedByType(EquipType type)
    {
        List<int> allEquipIds = GetEquipsByGrpType(type);
        EquipData bestEquipData = GetBestOwnedEquip(type);

        if (bestEquipData == null)
        {
            Debug.LogWarning("not found best equip in type:" + type);
            recommendedEquips.Add(-1);
            return;
        }

        bool findRecomand = false;

        for (int i = 0; i < allEquipIds.Count; ++i)
        {
            EquipData curEquip = GetEquipData(allEquipIds[i]);

            if (curEquip.isThreshold == 1
                && bestEquipData.id < curEquip.id)
            {
                recommendedEquips.Add(curEquip.id);
                findRecomand = true;
                break;
            }
        }

        if (!findRecomand)
        {
            recommendedEquips.Add(-1);
        }
    }

	/// <summary>
	/// Gear and sight always get -1, while arrow and bow are rolled at random. Each branch appends
	/// one entry, which keeps the list positions aligned with the types.
	/// </summary>
	private static void RefreshRecommendedType(EquipType type)
	{
		if (type == EquipType.gear || type == EquipType.sight)
		{
			recommendedEquips.Add(-1);			
		}
		else if (type == EquipType.arrow)
		{
			RandomRecommendedByType(type);
		}
		else if (type == EquipType.bow)
		{
			RandomRecommendedByType(type);
		}
	}

	/// <summary>
	/// Re-rolls types 1 to 4 in order, so list position i belongs to type i+1. All statuses are
	/// reset to noUse. The ids, statuses and date are saved, and PlayerPrefs.Save flushes them.
	/// </summary>
	private static void RefreshRecommended()
	{
		recommendedEquips.Clear();
        equipRecomStatus.Clear();
        List<int> recomStatus = new List<int>();
		for (int i = 1; i <= equipTypeCount; ++i)
		{
			RefreshRecommendedType((EquipType)i);
            equipRecomStatus.Add(EquipRecomStatus.noUse);
            recomStatus.Add((int)EquipRecomStatus.noUse);
		}
		PlayerPrefsX.SetIntList("recommendedEquips", recommendedEquips);
        PlayerPrefsX.SetIntList("recommendedStatus", recomStatus);

		recommendedDate = System.DateTime.Now.ToString();
		PlayerPrefs.SetString("recommendedDate", recommendedDate);			
        PlayerPrefs.Save();
	}

    /// <summary>
    /// Builds one record for each catalog item with a levpush above 0, pairing that level with the
    /// item's id.
    /// </summary>
    private static void ResetLevPushEquip()
    {
        levPushDatas = new List<LevPushData>();
        for (int i = 0; i < equipConfData.equipDataList.Count; ++i)
        {
            if (equipConfData.equipDataList[i].levpush > 0)
            {
                LevPushData levPushData = new LevPushData();
                levPushData.lev = equipConfData.equipDataList[i].levpush;
                levPushData.equipId = equipConfData.equipDataList[i].id;
                levPushDatas.Add(levPushData);
            }
        }
    }

    /// <summary>
    /// First record for the given level, or null when no item is pushed at that level.
    /// </summary>
    public static LevPushData GetEquipLevPushData(int lev)
    {
        for (int i = 0; i < levPushDatas.Count; ++i)
        {
            if (levPushDatas[i].lev == lev)
            {
                return levPushDatas[i];
            }
        }

        return null;
    }


	/// <summary>
	/// The first owned item of the type becomes the best regardless of isSpec. A later one replaces
	/// it only if its id is higher and it is not special. For example, owned arrows [3, 9 special,
	/// 7] give 7. The result depends on the order of ownedEquips, and it is null when no item of
	/// the type is owned.
	/// </summary>
	public static EquipData GetBestOwnedEquip(EquipType type)
	{
		int bestEquipId = -1;
		EquipData bestEquipData = null;

		for (int i = 0; i < ownedEquips.Count; ++i)
		{
			EquipData curEquip = GetEquipData(ownedEquips[i]);
			if (curEquip.type == type)
			{
				if (bestEquipId == -1)
				{
					bestEquipId = curEquip.id;
					bestEquipData = curEquip;
				}
				else if (curEquip.id > bestEquipData.id && curEquip.isSpec == 0)
				{
					bestEquipId = curEquip.id;
					bestEquipData = curEquip;
				}
			}
		}

		return bestEquipData;
	}

	public static List<int> GetEquipsByGrpType(EquipType type)
	{
		return equipGrpByType[(int)type - 1];
	}

	/// <summary>
	/// Index id-1 in the catalog list, with no range check.
	/// </summary>
	public static EquipData GetEquipData(int id)
	{
		return equipConfData.equipDataList[id - 1];
	}

	public static int GetEquipTotalCount()
	{
		return equipConfData.equipDataList.Count;
	}

	public static string GetPropName(int type)
	{
        return propTypeDataList[type - 1].name;
	}

	public static PropTypeData GetPropTypeData(int type)
	{
        return propTypeDataList[type - 1];
	}

	public static bool IsOwnedEquip(int id)
	{
		return ownedEquips.IndexOf(id) >= 0;
	}

	/// <summary>
	/// A duplicate id has no effect. A new id is saved and also recorded in the new-equipment list.
	/// </summary>
	public static void ObtainEquip(int equipId)
	{
		if (ownedEquips.IndexOf(equipId) < 0)
		{
			ownedEquips.Add(equipId);
			PlayerPrefsX.SetIntList("OwnedEquipIds", ownedEquips);	
            AddNewEquips(equipId);
		}
	}

	public static int GetCurEquipId(EquipType equipType)
	{
		return curEquipsIds[curPlayerIndex][(int)equipType - 1];
	}

	/// <summary>
	/// With isSave false only memory changes. Otherwise the current player's whole array is saved
	/// under the key suffix curPlayerIndex + 1.
	/// </summary>
	public static void SetCurEquipId(EquipType equipType, int equipId, bool isSave = true)
	{
		curEquipsIds[curPlayerIndex][(int)equipType - 1] = equipId;
		if (isSave)
		{
			int playerIndex = curPlayerIndex + 1; 
			string localPlayerEquipKey = "PlayerEquipIds" + playerIndex;
			PlayerPrefsX.SetIntArray(localPlayerEquipKey, curEquipsIds[curPlayerIndex]);
		}
	}

    public static int GetOpponentEquipId(EquipType equipType)
    {
        return opponentEquipsIds[(int)equipType - 1];
    }

    /// <summary>
    /// Resolves the stored opponent id through the catalog, so the slot must have been set to a
    /// real id first.
    /// </summary>
    public static EquipData GetOpponentEquipData(EquipType equipType)
    {
        return equipConfData.equipDataList[opponentEquipsIds[(int)equipType - 1] - 1];
    }

	public static void SetOpponentEquipId(EquipType equipType, int equipId)
	{
		opponentEquipsIds[(int)equipType - 1] = equipId;
	}

	public static EquipData GetCurEquipData(EquipType equipType)
	{
		int curEquipId = curEquipsIds[curPlayerIndex][(int)equipType - 1];
		return equipConfData.equipDataList[curEquipId - 1];
	}

	/// <summary>
	/// Finds the item's level for the prop type. A missing prop or level 0 returns 0. Otherwise the
	/// value is read from row level-1 of the prop type's table, as effectData for index 0 or
	/// effectData2 for any other index. For example, strength at level 3 reads row 2.
	/// </summary>
	public static float GetEquipPropData(EquipData equipData, PropType propType, int index = 0)
	{
		int propLevel = 0;

        for (int i = 0; i < equipData.levelDataList.Count; ++i)
		{
            if ((int)propType == equipData.levelDataList[i].propType)
            {
                propLevel = equipData.levelDataList[i].level;
                break;
            }

		}

        if (propLevel == 0)
        {
            return 0;
        }
        if (index == 0)
        {
            return propTypeDataList[(int)propType - 1].levelDataList[propLevel - 1].effectData;
        }
        else
        {
            return propTypeDataList[(int)propType - 1].levelDataList[propLevel - 1].effectData2;
        }
	}

    /// <summary>
    /// Uses the same lookup as GetEquipPropData but clamps the level to the table size. The value
    /// is written into the shared prop-type table, so every item with this prop at this level sees
    /// the change.
    /// </summary>
    public static void SetEquipPropData(EquipData equipData, PropType propType, float data, int index = 0)
    {
		int propLevel = 0;

        for (int i = 0; i < equipData.levelDataList.Count; ++i)
		{
            if ((int)propType == equipData.levelDataList[i].propType)
            {
                propLevel = equipData.levelDataList[i].level;
                break;
            }

		}

        if (propLevel == 0)
        {
            return;
        }

        if (propLevel > propTypeDataList[(int)propType - 1].levelDataList.Count)
        {
            propLevel = propTypeDataList[(int)propType - 1].levelDataList.Count;
        }
        if (index == 0)
        {
            propTypeDataList[(int)propType - 1].levelDataList[propLevel - 1].effectData = data;
        }
        else
        {
            propTypeDataList[(int)propType - 1].levelDataList[propLevel - 1].effectData2 = data;
        }
    }

	/// <summary>
	/// Runs one step per element with a separate read cursor. A match with the recommended id moves
	/// it to the front and advances the cursor. An unowned id moves to the end without advancing,
	/// since the next element has shifted into place. Owned ids just advance. Trace: [1,2,3,4],
	/// recommended 3, owned {1} gives [3,1,2,4]. A value of -1 never matches.
	/// </summary>
	public static void RefreshGrpShowData(EquipType type)
	{
		List<int> equipGrpData = equipGrpByTypeShow[(int)type - 1];
		int curIndex = 0;
		int index = 0;
		int ArrLen = equipGrpData.Count;
		int recommendId = recommendedEquips[(int)type - 1];

		for (; curIndex < ArrLen; ++curIndex)
		{
			if (recommendId == equipGrpData[index])
			{
				int id = recommendId;
				equipGrpData.Remove(recommendId);
				equipGrpData.Insert(0, id);
				++index;
			}
			else if (!IsOwnedEquip(equipGrpData[index]))
			{
				int id = equipGrpData[index];
				equipGrpData.Remove(id);
				equipGrpData.Add(id);
			}
			else
			{
				++index;
			}
		}
	}

	/// <summary>
	/// Places the bought item first. The former recommendation is then re-inserted as an ordinary
	/// unowned item.
	/// </summary>
	public static void RefreshGrpAfteBetterRecommand(EquipData equipData, EquipData recommandData)
	{
		RefreshGrpAfterBuy(equipData);
		RefreshGrpWhenDisoRecommand(recommandData);
	}

	/// <summary>
	/// Removes the id and re-inserts it before the first unowned id greater than it, or at the end
	/// if there is none. For example, [2,5,8,11] with 8 and 11 unowned and id 9 gives [2,5,8,9,11].
	/// </summary>
	public static void RefreshGrpWhenDisoRecommand(EquipData recommandData)
	{
		List<int> equipGrpData = equipGrpByTypeShow[(int)recommandData.type - 1];
		equipGrpData.Remove(recommandData.id);
		int index = 0;

		for (int ArrLen = equipGrpData.Count; index < ArrLen; ++index)
		{
			int id = equipGrpData[index];
			if (!IsOwnedEquip(id) && id > recommandData.id)
			{
				break;
			}
		}

		equipGrpData.Insert(index, recommandData.id);

	}

	/// <summary>
	/// Removes the bought id and re-inserts it before the first unowned id or the first owned id
	/// greater than it. For example, [20 recommended,3,7,15 unowned], buying 10, gives
	/// [20,3,7,10,15].
	/// </summary>
	public static void RefreshGrpAfterBuy(EquipData equipData)
	{
		List<int> equipGrpData = equipGrpByTypeShow[(int)equipData.type - 1];
		int boughtId = equipData.id;
		int startIndex = 0;
		int recommendId = recommendedEquips[(int)equipData.type - 1];

		// For bow and arrow with an active recommendation, slot 0 holds the recommended item, so
		// the scan starts after it.
		if (equipData.type != EquipType.gear && equipData.type != EquipType.sight && recommendId != -1)
		{
			startIndex = 1;
		}

		equipGrpData.Remove(boughtId);

		// Buying the recommended item clears the recommendation, and slot 0 is then no longer
		// reserved.
		if (boughtId == recommendId)
		{
			DislodgeRecommended(equipData);
			startIndex = 0;
		}

		int index = startIndex;
		for (int ArrLen = equipGrpData.Count; index < ArrLen; ++index)
		{
			int id = equipGrpData[index];

			if (!IsOwnedEquip(id))
			{
				break;
			}
			else if (id > boughtId)
			{
				break;
			}
		}

		equipGrpData.Insert(index, boughtId);
	}

	/// <summary>
	/// Clears only the id for that type and saves it. The recommendation status is left as it was.
	/// </summary>
	public static void DislodgeRecommended(EquipData equipData)
	{
		recommendedEquips[(int)equipData.type - 1] = -1;
		PlayerPrefsX.SetIntList("recommendedEquips", recommendedEquips);	
	}

	public static List<int> GetEquipGrpShow(EquipType type)
	{
		return equipGrpByTypeShow[(int)type - 1];
	}

	/// <summary>
	/// Guards only against types above equipTypeCount, then saves all four statuses together.
	/// </summary>
	public static void ChangeRecommandStatus(EquipType type, EquipRecomStatus status)
	{
		if ((int)type > equipTypeCount)
		{
			Debug.LogError("ChangeRecommandStatus failed, type=" + type);
			return;
		}
		equipRecomStatus[(int)type - 1] = status;
		List<int> recomStatus = new List<int>();
		for (int i = 0; i < equipTypeCount; ++i)
		{
			recomStatus.Add((int)equipRecomStatus[i]);
		}
		PlayerPrefsX.SetIntList("recommendedStatus", recomStatus);
	}

	public static EquipRecomStatus GetRecommandStatus(EquipType type)
	{
		if ((int)type > equipTypeCount)
		{
			Debug.LogError("GetRecommandStatus failed, type=" + type);
			return EquipRecomStatus.invalid;
		}
		return equipRecomStatus[(int)type - 1];
	}

    /// <summary>
    /// Null when the slot holds -1.
    /// </summary>
    public static EquipData GetRecommendEquip(EquipType type)
    {
        int equipId = recommendedEquips[(int)type - 1];
        if (equipId == -1)
        {
            return null;
        }

        return GetEquipData(equipId);
    }

    /// <summary>
    /// Returns -1 when the id is not in the display list, as List.IndexOf does.
    /// </summary>
    public static int GetEquipShowIndex(EquipType type, int equipId)
    {
        List<int> showList = GetEquipGrpShow(type);

        return showList.IndexOf(equipId);
    }

    /// <summary>
    /// The recommendation is read before ObtainEquip. A higher id than the recommended one drops
    /// the recommendation first, so RefreshGrpAfterBuy sees -1 and starts at slot 0. Buying the
    /// recommended item itself takes the else branch, where RefreshGrpAfterBuy clears it.
    /// </summary>
    public static void ObtainNewEquip(EquipData equipData)
    {
        EquipData recommandEquipData = GetRecommendEquip(equipData.type);

        ObtainEquip(equipData.id);
        SetCurEquipId(equipData.type, equipData.id);

        if (recommandEquipData != null)
        {
            // 改推送
            if (equipData.id > recommandEquipData.id)
            {
                DislodgeRecommended(recommandEquipData);
                RefreshGrpAfteBetterRecommand(equipData, recommandEquipData);
            }
            else
            {
                RefreshGrpAfterBuy(equipData);
            }
        }
        else
        {
            RefreshGrpAfterBuy(equipData);
        }
    }

    /// <summary>
    /// Like ObtainNewEquip but leaves the equipped item unchanged, and a special item never
    /// displaces the recommendation.
    /// </summary>
    public static void ObtainNewEquipNoequip(EquipData equipData)
    {
        EquipData recommandEquipData = GetRecommendEquip(equipData.type);

        ObtainEquip(equipData.id);

        if (recommandEquipData != null)
        {
            // 改推送
            if (equipData.id > recommandEquipData.id && equipData.isSpec != 1)
            {
                DislodgeRecommended(recommandEquipData);
                RefreshGrpAfteBetterRecommand(equipData, recommandEquipData);
            }
            else
            {
                RefreshGrpAfterBuy(equipData);
            }
        }
        else
        {
            RefreshGrpAfterBuy(equipData);
        }
    }   

    /// <summary>
    /// Stability shows as an integer level. Wind resistance shows as a reduction, so 0.75 gives
    /// "-25%". Zoom adds 8 m per ceiled unit to 55, so 2 gives "+71m". Any other prop shows a
    /// truncated percent, so 0.25 gives "+25%".
    /// </summary>
    public static string GetPropDataDesc(PropType propType, float propAddtion)
    {
        if (propType == PropType.stability)
        {
            return "lev." + ((int)propAddtion).ToString();
        }
        else if (propType == PropType.windResistance)
        {
            return "-" + Mathf.CeilToInt((1 - propAddtion) * 100).ToString() +"%";
        }
        else if (propType == PropType.zoomin)
        {
            int meter = 55 + Mathf.CeilToInt(propAddtion) * 8;
            return "+" + meter + "m";
        }
        
        return "+" + ((int)(propAddtion * 100)).ToString() + "%";
    }

    /// <summary>
    /// Ends a trial by equipping, with saving, the best owned item of the trial item's type, then
    /// clears both flags.
    /// </summary>
    public static void CheckIsTryOnce()
    {
        if (isTryOnce)
        {
            EquipData curEquip = EquipDataManager.GetEquipData(tryOnceId);
            EquipDataManager.SetCurEquipId(curEquip.type, EquipDataManager.GetBestOwnedEquip(curEquip.type).id);
            isTryOnce = false;
            tryOnceId = -1;
        }
    }

    /// <summary>
    /// Only records the trial; it does not change the equipped item.
    /// </summary>
    public static void TryOnce(int equipId)
    {
        isTryOnce = true;
        tryOnceId = equipId;
    }

	/// <summary>
	/// Returns a multiplier: 1 plus the arrow's bounds effect, or 1 plus the sight's skill effect.
	/// For example, an effect of 0.2 gives 1.2. Every other prop type gives 1.
	/// </summary>
	public static float GetPropAdd(PropType type)
	{
		if (type == PropType.bounds)
		{
			return 1 + GetEquipPropData(GetCurEquipData(EquipType.arrow), PropType.bounds, 0);
		}

		if (type == PropType.skill)
		{
			return 1 + GetEquipPropData(GetCurEquipData(EquipType.sight), PropType.skill, 0);
		}

		return 1;
	}

    public static bool IsHidproperty(PropType type)
    {
        return type == PropType.stability;
    }

    /// <summary>
    /// Stepped by distance: 1, 1.75, 2.25, 2.75, 3.2, and 4 beyond 40. Each band adds its step to
    /// the band before.
    /// </summary>
    public static float GetPowerLimit(float distance)
    {
        if (distance <= 20)
        {
            return 1;
        }
        else if (distance <= 25)
        {
            return 1 + 0.75f;
        }
        else if (distance <= 30)
        {
            return 1.75f + 0.5f;
        }
        else if (distance <= 35)
        {
            return 2.25f + 0.5f;
        }
        else if (distance <= 40)
        {
            return 2.75f + 0.45f;
        }
        return 3.2f + 0.8f;
    }

	/// <summary>
	/// A bow with removePowerLimit always passes. Otherwise the bow's strength effect must reach
	/// GetPowerLimit(distance) minus 1 for the band: 0.75, 1.25, 1.75, 2.2 or 3. For example,
	/// distance 28 with strength 1.0 fails.
	/// </summary>
	public static bool IsPowerEnough(float distance)
	{
		EquipData bowEquip = GetCurEquipData(EquipType.bow);

		if (bowEquip.chrct == EquipCharacteristic.removePowerLimit)
		{
			return true;
		}

		float powerLimit = GetEquipPropData(bowEquip, PropType.strength);

		if (distance <= 20)
		{
			return true;
		}
		else if (distance <= 25)
		{
			if (powerLimit >= 0.75f)
			{
				return true;
			}
		}
		else if (distance <= 30)
		{
			if (powerLimit >= 1.25f)
			{
				return true;
			}
		}
		else if (distance <= 35)
		{
			if (powerLimit >= 1.75f)
			{
				return true;
			}
		}
		else if (distance <= 40)
		{
			if (powerLimit >= 2.2f)
			{
				return true;
			}
		}
		else
		{
			if (powerLimit >= 3f)
			{
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Same distance bands as GetPowerLimit, but returns integer values: 1, 6, 16, 18, 21 and 26.
    /// </summary>
    public static int GetEquipPowerLimit(float distance)
    {
        if (distance <= 20)
        {
            return 1;
        }
        else if (distance <= 25)
        {
            return 6;
        }
        else if (distance <= 30)
        {
            return 16;
        }
        else if (distance <= 35)
        {
            return 18;
        }
        else if (distance <= 40)
        {
            return 21;
        }
        return 26;
    }

	/// <summary>
	/// Returns the first threshold item in catalog order whose id is above the best owned one. When
	/// nothing of the type is owned, it also appends -1 to recommendedEquips.
	/// </summary>
	private static EquipData GeneralPushEquip1(EquipType type)
	{
        List<int> allEquipIds = GetEquipsByGrpType(type);
        EquipData bestEquipData = GetBestOwnedEquip(type);

		if (bestEquipData == null)
		{
			Debug.LogWarning("not found best equip in type:" + type);
			recommendedEquips.Add(-1);
			return null;
		}

        for (int i = 0; i < allEquipIds.Count; ++i)
        {
            EquipData curEquip = GetEquipData(allEquipIds[i]);

            if (curEquip.isThreshold == 1 && bestEquipData.id < curEquip.id)
            {
                return curEquip;
            }
        }

        return null;
	}

	/// <summary>
	/// Random pick among threshold items whose id is above the best owned one, or null if there are
	/// none. When nothing of the type is owned, it appends -1 to recommendedEquips, as
	/// GeneralPushEquip1 does.
	/// </summary>
	private static EquipData GeneralPushEquip(EquipType type)
	{
		List<int> allEquipIds = GetEquipsByGrpType(type);
		EquipData bestEquipData = GetBestOwnedEquip(type);

		if (bestEquipData == null)
		{
			Debug.LogWarning("not found best equip in type:" + type);
			recommendedEquips.Add(-1);
			return null;
		}
		List<EquipData> recommendedTmpIds = new List<EquipData>();
		for (int i = 0; i < allEquipIds.Count; ++i)
		{
			EquipData curEquip = GetEquipData(allEquipIds[i]);
			if (curEquip.isThreshold == 1
				&& bestEquipData.id < curEquip.id)
			{
				recommendedTmpIds.Add(curEquip);
			}
		}

		if (recommendedTmpIds.Count == 0)
		{
			return null;
		}

		int curIndex = Random.Range(0, recommendedTmpIds.Count);
		return recommendedTmpIds[curIndex];
	}

	/// <summary>
	/// Below level 10 the types are tried in a fixed order. From level 10 on, one random type is
	/// tried first, then the fixed order is used as a fallback.
	/// </summary>
	public static EquipData GeneralPushEquip()
	{
        if (GameDataManager.lev < 10)
        {
            return GeneralPushEquipBeforeLev20();
        }
        else
        {
            EquipData pushData = GeneralPushEquipAfterLev20();
            if (pushData != null)
            {
                return pushData;
            }

            return GeneralPushEquipBeforeLev20();
        }
	}

    /// <summary>
    /// Tries bow, arrow, gear and sight in that order and returns the first push found.
    /// </summary>
    public static EquipData GeneralPushEquipBeforeLev20()
    {
        EquipData pushData = GeneralPushEquip(EquipType.bow);

        if (pushData != null)
        {
            return pushData;
        }

        pushData = GeneralPushEquip(EquipType.arrow);

        if (pushData != null)
        {
            return pushData;
        }

        pushData = GeneralPushEquip(EquipType.gear);

        if (pushData != null)
        {
            return pushData;
        }

        pushData = GeneralPushEquip(EquipType.sight);

        if (pushData != null)
        {
            return pushData;
        }

        return null;
    }

    public static EquipData GeneralPushEquipAfterLev20()
    {
        // Random.Range with ints excludes the upper bound, giving 0, 1 or 2, so gear is never
        // picked here.
        int typeRandom = Random.Range(0, 3);
        if (typeRandom == 0)
        {
            EquipData pushData = GeneralPushEquip(EquipType.bow);

            if (pushData != null)
            {
                return pushData;
            }

        }
        else if (typeRandom == 1)
        {
            EquipData pushData = GeneralPushEquip(EquipType.arrow);

            if (pushData != null)
            {
                return pushData;
            }

        }
        else
        {
            EquipData pushData = GeneralPushEquip(EquipType.sight);

            if (pushData != null)
            {
                return pushData;
            }
        }

        return null;
    }

	public static bool IsOwnedThisEquip(int equipid)
	{
		return ownedEquips.IndexOf(equipid) >= 0;
	}

	public static bool IsRecommendedEquip(EquipType type, int equipId)
	{
		EquipData recommendData = GetRecommendEquip(type);
		if (recommendData == null)
		{
			return false;
		}

		return recommendData.id == equipId;
	}



#region 解锁装备

	/// <summary>
	/// Size of equipGrpByUnlock. Every EquipUnlockCond value, cast to int, must be below this
	/// count.
	/// </summary>
	public static int unlockCondCount = 12;

	private static  List<List<int>> equipGrpByUnlock;
	/// <summary>
	/// Groups catalog ids by unlock condition, then loads the saved new-unlock and new-equipment
	/// lists.
	/// </summary>
	private static void LoadUnlockPercent()
	{
		equipGrpByUnlock = new List<List<int>>();

		equipGrpByUnlock = new List<List<int>>();

		for (int i = 0; i < unlockCondCount; ++i)
		{
			equipGrpByUnlock.Add(new List<int>());
		}

		for (int i = 0; i < equipConfData.equipDataList.Count; ++i)
		{
			equipGrpByUnlock[(int)equipConfData.equipDataList[i].unlockCond].Add(equipConfData.equipDataList[i].id);
		}

		newUnlockEquips = new List<int>();
		newUnlockEquips = PlayerPrefsX.GetIntList("newUnlockEquips");

        newEquips = new List<int>();
        newEquips = PlayerPrefsX.GetIntList("newEquips");
	}

	/// <summary>
	/// True for every unlock condition except sale.
	/// </summary>
	public static bool IsFreeUnlock(int equipId)
	{
		EquipData equipData = GetEquipData(equipId);
		return !(equipData.unlockCond == EquipUnlockCond.sale);
	}

	/// <summary>
	/// Excludes the enum's zero value and miniGame.
	/// </summary>
	public static bool IsFreeTargetUnlock(int equipId)
	{
        EquipData equipData = GetEquipData(equipId);
        return equipData.unlockCond != default(EquipUnlockCond) && !(equipData.unlockCond == EquipUnlockCond.miniGame);
	}

	private static List<int> newUnlockEquips;


	/// <summary>
	/// Keeps the list free of duplicates and saves it after each add.
	/// </summary>
	public static void AddNewUnlockEquips(int equipId)
	{
		if (newUnlockEquips.IndexOf(equipId) >= 0)
		{
			return;
		}
		newUnlockEquips.Add(equipId);
		PlayerPrefsX.SetIntList("newUnlockEquips", newUnlockEquips);		
	}

	/// <summary>
	/// List.Remove drops only the first match and does nothing if the id is absent; the list is
	/// saved either way.
	/// </summary>
	public static void RemoveNewUnlockEquips(int equipId)
	{
		newUnlockEquips.Remove(equipId);
		PlayerPrefsX.SetIntList("newUnlockEquips", newUnlockEquips);		
	}

    private static List<int> newEquips;

    /// <summary>
    /// Keeps the new-equipment list free of duplicates; ObtainEquip calls this for each newly owned
    /// id.
    /// </summary>
    public static void AddNewEquips(int equipId)
    {
        if (newEquips.IndexOf(equipId) >= 0)
        {
            return;
        }
        newEquips.Add(equipId);
        PlayerPrefsX.SetIntList("newEquips", newEquips);		
    }

    public static void RemoveNewEquips(int equipId)
    {
        newEquips.Remove(equipId);
        PlayerPrefsX.SetIntList("newEquips", newEquips);		
    }

    public static int GetNewEquipCount()
    {
        return newEquips.Count;
    }

    public static EquipData GetNewEquipData(int idx)
    {
        return GetEquipData(newEquips[idx]);
    }

    public static bool IsInNewEquip(int equipId)
    {
        return newEquips.Count > 0 && newEquips.IndexOf(equipId) >= 0;
    }

    /// <summary>
    /// True if any newly obtained item has the given type.
    /// </summary>
    public static bool IsTypeInNewEquip(EquipType type)
    {
        for (int i = 0; i < newEquips.Count; ++i)
        {
            if (GetEquipData(newEquips[i]).type == type)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsInNewUnlockEquips(int equipId)
    {
        return newUnlockEquips.IndexOf(equipId) >= 0;
    }

    /// <summary>
    /// No range check; idx must be below GetNewUnlockEquipsCount().
    /// </summary>
    public static int GetNewUnlockEquipId(int idx)
    {
        return newUnlockEquips[idx];
    }

    public static EquipData GetNewUnlockEquip(int idx)
    {
        return GetEquipData(GetNewUnlockEquipId(idx));
    }

    public static int GetNewUnlockEquipsCount()
    {
        return newUnlockEquips.Count;
    }

	/// <summary>
	/// Judges only unowned items in the condition's group. An item whose condition is met but is
	/// not granted automatically stays unowned, so it is re-judged on every call;
	/// AddNewUnlockEquips prevents duplicates.
	/// </summary>
	public static void CheckHasUnlockedEquip(EquipUnlockCond cond)
	{
		List<int> grpData = equipGrpByUnlock[(int)cond];
		for (int i = 0; i < grpData.Count; ++i)
		{
			if (!IsOwnedEquip(grpData[i]))
			{
                JudgeEquipUnlock(grpData[i]);
			}
		}
	}

	/// <summary>
	/// Compares the matching counter with requied. Video, level, sign and multiplayer-gold
	/// conditions only mark the item as newly unlocked. The other listed conditions also grant it
	/// at once. Conditions without a case, such as sale or miniGame, never qualify here.
	/// </summary>
	private static void JudgeEquipUnlock(int equipId)
	{
		EquipData equipData = GetEquipData(equipId);
		bool isRequired = false;
        bool isAutoUnlock = true;
		switch (equipData.unlockCond)
		{
		case EquipUnlockCond.viewVedio:
			if (GameDataManager.videoCount >= equipData.requied)
			{
				isRequired = true;
                isAutoUnlock = false;
			}
			break;
		case EquipUnlockCond.passTraining:
			if (GameDataManager.GetPassTrainingCount() >= equipData.requied)
			{
				isRequired = true;
			}
			break;
		case EquipUnlockCond.passTrainingPerfect:
            if (GameDataManager.GetPerfectCount() >= equipData.requied)
			{
				isRequired = true;
			}
			break;
		case EquipUnlockCond.passChallenge:
			if (MissionDataManager.GetFinishChallengeCount() >= equipData.requied)
			{
				isRequired = true;
			}
			break;
		case EquipUnlockCond.winClassic:
			if (GameDataManager.classicWinCount >= equipData.requied)
			{
				isRequired = true;
			}
			break;
		case EquipUnlockCond.winTime:
			if (GameDataManager.rushWinCount >= equipData.requied)
			{
				isRequired = true;
			}
			break;
		case EquipUnlockCond.winMulti:
            if (GameDataManager.classicWinCount + GameDataManager.rushWinCount >= equipData.requied)
			{
				isRequired = true;
			}
			break;
		case EquipUnlockCond.levup:
			if (GameDataManager.lev >= equipData.requied)
			{
				isRequired = true;
                isAutoUnlock = false;
			}
			break;
		case EquipUnlockCond.sign:
			if (GameDataManager.signCount >= equipData.requied)
			{
				isRequired = true;
                isAutoUnlock = false;
			}
			break;
        case EquipUnlockCond.winMultiGold:
            if ((GameDataManager.timeWinGold + GameDataManager.classicWinGold) >= equipData.requied)
            {
                isRequired = true;
                isAutoUnlock = false;
            }
            break;
		}
		if (isRequired)
		{
            if (isAutoUnlock)
            {
                ReceiveNewEquip(equipId);
            }
			AddNewUnlockEquips(equipId);
		}
	}

    /// <summary>
    /// Adds the item to the owned set and equips it, with saving, only if its id is above the
    /// currently equipped id of that type.
    /// </summary>
    public static void ReceiveNewEquip(int equipId)
    {
        EquipData equipData = GetEquipData(equipId);
        ObtainEquip(equipId);
        if (GetCurEquipId(equipData.type) < equipId)
        {
            SetCurEquipId(equipData.type, equipId);
        }
    }

	/// <summary>
	/// First newly unlocked id whose condition is levup, or -1 if there is none.
	/// </summary>
	public static int GetLevUnlockEquipId()
	{
		for (int i = 0; i < newUnlockEquips.Count; ++i)
		{
			if (GetEquipData(newUnlockEquips[i]).unlockCond == EquipUnlockCond.levup)
			{
				return newUnlockEquips[i];
			}
		}
		return -1;
	} 

	/// <summary>
	/// Builds the display text from requied. isComplete changes the closing suffix, and a requied
	/// of exactly 1 swaps the text of timeFlag. passTrainingPerfect returns only the number, and
	/// any condition not listed returns an empty string.
	/// </summary>
	public static string GetDescForUnlock(EquipData equipData, bool isComplete = false)
	{
        string finishFlg = ".";
        if (isComplete)
        {
            finishFlg = " 完成.";
        }
        string timeFlag = " 次";
        string challenge = " 挑战";
        if (equipData.requied == 1)
        {
            timeFlag = " 时间";
            challenge = " 挑战";
        }
		switch (equipData.unlockCond)
		{
		case EquipUnlockCond.viewVedio:
			return "观看视频 " + equipData.requied + timeFlag + finishFlg;
		case EquipUnlockCond.passTraining:
            return "通过培训阶段 " + equipData.requied + finishFlg;
		case EquipUnlockCond.passTrainingPerfect:
            return equipData.requied.ToString();
		case EquipUnlockCond.passChallenge:
			return "完 " + equipData.requied + challenge + finishFlg;
		case EquipUnlockCond.winClassic:
            return "赢得经典模式 " + equipData.requied + timeFlag + finishFlg;
		case EquipUnlockCond.winTime:
			return "赢得时间模式 " + equipData.requied + timeFlag + finishFlg;
		case EquipUnlockCond.winMulti:
			return "赢了多人游戏 " + equipData.requied + timeFlag + finishFlg;
		case EquipUnlockCond.levup:
			return "将您的级别升级到 " + equipData.requied + finishFlg;
		case EquipUnlockCond.sign:
			return "标志 " + equipData.requied + " 天.";
		case EquipUnlockCond.miniGame:
			return "在迷你游戏中";
        case EquipUnlockCond.winMultiGold:
            return "赢了金牌 " + equipData.requied + " 在多人游戏中" + finishFlg;
		}
		return string.Empty;
	}

	/// <summary>
	/// Short labels without counts, except passTrainingPerfect, which returns the required number.
	/// </summary>
	public static string GetSmplDescForUnlock(EquipData equipData)
	{
		switch (equipData.unlockCond)
		{
		case EquipUnlockCond.viewVedio:
			return "观看视频";
		case EquipUnlockCond.passTraining:
			return "通过培训";
		case EquipUnlockCond.passTrainingPerfect:
			return equipData.requied.ToString();
		case EquipUnlockCond.passChallenge:
            return "完成挑战";
		case EquipUnlockCond.winClassic:
    		return "赢得经典模式";
		case EquipUnlockCond.winTime:
			return "赢得了时间模式";
		case EquipUnlockCond.winMulti:
			return "赢了多人游戏";
		case EquipUnlockCond.levup:
			return "升级级别";
		case EquipUnlockCond.sign:
			return "标志";
		case EquipUnlockCond.miniGame:
			return "在迷你游戏中";
        case EquipUnlockCond.winMultiGold:
            return "多重金牌";
		}
		return string.Empty;
	}
		
	/// <summary>
	/// Returns the raw counter that JudgeEquipUnlock compares with requied, not a ratio. Conditions
	/// not listed give 0.
	/// </summary>
	public static int GetUnlockPercent(EquipUnlockCond cond)
	{		
		switch (cond)
		{
		case EquipUnlockCond.viewVedio:
			return GameDataManager.videoCount;
		case EquipUnlockCond.passTraining:
			return GameDataManager.GetPassTrainingCount();
		case EquipUnlockCond.passTrainingPerfect:
			return GameDataManager.GetPerfectCount();
		case EquipUnlockCond.passChallenge:
			return MissionDataManager.GetFinishChallengeCount();
		case EquipUnlockCond.winClassic:
			return GameDataManager.classicWinCount;
		case EquipUnlockCond.winTime:
			return GameDataManager.rushWinCount;
		case EquipUnlockCond.winMulti:
			return GameDataManager.classicWinCount + GameDataManager.rushWinCount;
		case EquipUnlockCond.levup:
			return GameDataManager.lev;
		case EquipUnlockCond.sign:
			return GameDataManager.signCount;
        case EquipUnlockCond.winMultiGold:
            return GameDataManager.classicWinGold + GameDataManager.timeWinGold;
		}
		return 0;
	}

	/// <summary>
	/// Training, challenge, classic and time conditions map to DescManager text keys; others give
	/// an empty string.
	/// </summary>
	public static string GetUnlockPlayDesc(EquipUnlockCond cond)
	{
		switch (cond)
		{
        case EquipUnlockCond.passTraining:
        case EquipUnlockCond.passTrainingPerfect:
			return DescManager.ParseDescString("42", 0, 0);
		case EquipUnlockCond.passChallenge:
			return DescManager.ParseDescString("41", 0, 0);
		case EquipUnlockCond.winClassic:
			return DescManager.ParseDescString("43", 0, 0);
		case EquipUnlockCond.winTime:
			return DescManager.ParseDescString("44", 0, 0);
		}
		return string.Empty;
	}




	/// <summary>
	/// Any unowned item counts as buyable, whatever its unlock condition.
	/// </summary>
	public static bool IsEquipCanBuy(int equipId)
	{
		return !IsOwnedEquip(equipId);
	}

    /// <summary>
    /// Unowned and obtainable through any condition other than sale.
    /// </summary>
    public static bool IsEquipFree(int equipId)
    {
        if (IsOwnedEquip(equipId))
        {
            return false;
        }

        EquipData equipData = GetEquipData(equipId);
        return !(equipData.unlockCond == EquipUnlockCond.sale);
    }
    

    /// <summary>
    /// Resource path of the shop border for each group of conditions. Sale, miniGame and any
    /// condition not listed give an empty string.
    /// </summary>
    public static string GetFreeUnlockBorderName(EquipUnlockCond cond)
    {
        string name = string.Empty;
        switch (cond)
        {
            case EquipUnlockCond.viewVedio:
                name = "EquipShop/palEquipFreeForVedio";
                break;
            case EquipUnlockCond.passTraining:
            case EquipUnlockCond.passChallenge:
            case EquipUnlockCond.winClassic:
            case EquipUnlockCond.winTime:
                name = "EquipShop/palEquipFreeForOneMode";
                break;
            case EquipUnlockCond.passTrainingPerfect:
                name = "EquipShop/palEquipFreeForTraingCup";
                break;
            case EquipUnlockCond.winMulti:
            case EquipUnlockCond.winMultiGold:
                name = "EquipShop/palEquipFreeForMulti";
                break;
            case EquipUnlockCond.levup:
            case EquipUnlockCond.sign:
                name = "EquipShop/palEquipFreeForUpgrade";
                break;
        }

        return name;
    }
#endregion
    /// <summary>
    /// A chrctCond equal to 11 selects a separate sentence without a number. Any other value is
    /// written into the text together with chrctEffect. Characteristics not listed give an empty
    /// string.
    /// </summary>
    public static string GetChrctDesc(EquipData equipData)
    {
        switch (equipData.chrct)
        {
            case EquipCharacteristic.removePowerLimit:
                return "删除功率限制。";
            case EquipCharacteristic.addPoint:
                if (equipData.chrctCond == 11)
                {
                    return "加 " + equipData.chrctEffect + " 在训练模式中击中靶心的分数.";
                }
                return "加 " + equipData.chrctEffect + " 点击时点 " + equipData.chrctCond + " 或以上训练模式."; 
            case EquipCharacteristic.addArrow:
                if (equipData.chrctCond == 11)
                {
                    return "加 " + equipData.chrctEffect + " 在单人游戏中击中靶心的箭头.";
                }
                return "加 " + equipData.chrctEffect + " 点击时箭头 " + equipData.chrctCond + " 单人游戏中的或以上.";
            case EquipCharacteristic.addTime:
                if (equipData.chrctCond == 11)
                {
                    return "加 " + equipData.chrctEffect + " 在挑战中击中靶心的秒数.";
                }
                return "加 " + equipData.chrctEffect + " 击中秒数 " + equipData.chrctCond + " 在挑战中或以上.";
            case EquipCharacteristic.stopTarget:
                if (equipData.chrctCond == 11)
                {
                    return "在单人游戏中击中靶心时停止目标运动.";
                }
                return "点击时停止目标移动 " + equipData.chrctCond + " 或单人游戏以上.";
            case EquipCharacteristic.moreBulleye:
                return "在单场比赛中再次使用靶心支柱.";
            case EquipCharacteristic.improvedStability:
                return "提高弓的稳定性.";
        }

        return string.Empty;
    }

    public static EquipTryType shopTryType = EquipTryType.once;
}
