/*
 * Static store of chest definitions and a saved bitmap of which chests have been received. init
 * must run before any other call, because it parses the chest list and loads a bitmap sized to
 * that list under the "ChestReceviedBitmap" key. Chest ids start at 1, while list and bitmap
 * indexes start at 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestDataManager
{
    static List<ChestData> chestDatas;

    static int[] chestRecevied;

    public static void init()
    {
        chestDatas = JsonUtil.ParseChestDatas();
        BitMapManager.LoadLoacalBitmap (chestDatas.Count, out chestRecevied, "ChestReceviedBitmap");
    }
    
    public static ChestData GetChest(int id)
    {
        // Chest ids start at 1, so GetChest(3) returns chestDatas[2].
        return chestDatas[id - 1];
    }

    public static bool GetChestReceiveBitMap(int index)
    {
        return BitMapManager.GetBitmap (chestRecevied, index);
    }

    public static void ReceiveChest(int id)
    {
        // Ids past the end of the list are ignored: with five chests, id 6 returns without
        // granting anything.
        if (id > chestDatas.Count) {
            return;
        }
        List<AwardType> tmpAwtype = chestDatas [id - 1].awtype;
        List<int> tmpAward = chestDatas [id - 1].award;
        GameDataManager.ReceiveAwards(tmpAwtype, tmpAward);
        // The chest is marked received under the same key that init loads, so the state survives
        // reloads.
        BitMapManager.SetBitmap (chestRecevied, id - 1, true, "ChestReceviedBitmap");

        // Only gold and diamond amounts are reported here; awards of other types are still granted
        // above.
        for (int awardCount = 0; awardCount < tmpAward.Count; awardCount++) {
			if (tmpAwtype [awardCount] == AwardType.gold) {
				UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 3, string.Empty, string.Empty, tmpAward [awardCount], 0f);
			} else if (tmpAwtype [awardCount] == AwardType.diamond) {
				UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 4, "diamond", string.Empty, tmpAward [awardCount], 1f);
			}
		}

    }
}
