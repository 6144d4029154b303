/*
 * Static store for prize mode. InitPrizeData loads the level configurations and the saved draw and
 * win totals, and it must run before the other methods, because prizesThisGame stays null until
 * then. ResetPrizeGameData starts a game: it counts a draw, picks the level configuration and
 * clears this game's prizes. Drawn prizes are then added with AddNewPrize and read back by index
 * or by type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 记录玩家获得的奖励道具数量
/// </summary>
public class PrizeDataManager : MonoBehaviour
{
    public static int drawPrizeCount = 0;
    public static int winPrizeCount = 0;

    private static List<GameLevData> prizeDatas = new List<GameLevData>();
    private static int curIndex = 0;   //当前等级配置 

    private static List<PrizeInfo> prizesThisGame;

    public static void InitPrizeData()
    {
        prizeDatas = JsonUtil.parseMissionDatas("Conf/PrizeLevData", "prizeLevData");
        drawPrizeCount = PlayerPrefs.GetInt("DrawPrizeCount", 0);
        winPrizeCount = PlayerPrefs.GetInt("winPrizeCount", 0);

        prizesThisGame = new List<PrizeInfo>();
    }

    /// <summary>
    /// 获取配置文件中的游戏数量
    /// </summary>
    public static int GetPrizeDataCount()
    {
        return prizeDatas.Count;
    }

    /// <summary>
    /// 获取指定的等级数据
    /// </summary>
    public static GameLevData GetPrizeData(int id)
    {
        // id is 1-based, so id 1 returns the first entry, and an id above the count returns null.
        if (prizeDatas.Count == 0 || id > prizeDatas.Count)
        {
            return null;
        }

        return prizeDatas[id - 1];
    }

    /// <summary>
    /// 增加抽取道具的总次数
    /// </summary>
    public static void AddPrizeCount()
    {
        drawPrizeCount++;
        PlayerPrefs.SetInt("DrawPrizeCount", drawPrizeCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 重置计数器
    /// </summary>
    public static void ResetPrizeGameData()
    {
        // AddPrizeCount runs first, so drawPrizeCount is at least 1 when the index is chosen
        // below.
        AddPrizeCount();
        
        // The first four draws take the configurations in order: draw 1 uses index 0, and draw 4
        // uses index 3. From the fifth draw on, the int Random.Range excludes its upper bound, so
        // any index from 0 to Count-1 can be chosen.
        if (drawPrizeCount < 5)
        {
            curIndex = (drawPrizeCount - 1);
        }
        else
        {
            curIndex = Random.Range(0, prizeDatas.Count);
        }

        GameLevTargetManager.ResetTargetData();

        prizesThisGame.Clear();

    }

    /// <summary>
    /// 获取当前的关卡数据
    /// </summary>
    public static GameLevData GetCurLevData()
    {
        return prizeDatas[curIndex];
    }

    /// <summary>
    /// 获取本关抽取道具的总数量
    /// </summary>
    public static int GetPrizeCount()
    {
        return prizesThisGame.Count;
    }

    /// <summary>
    /// 获取本关对应的道具
    /// </summary>
    public static PrizeInfo GetPrize(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index < 0 || index > (prizesThisGame.Count - 1))
        {
            return null;
        }

        return prizesThisGame[index];
    }

    /// <summary>
    /// 获取本关抽到的装备道具
    /// </summary>
    public static PrizeInfo GetEquipPrize()
    {
        // Returns the first equipment prize in draw order, or null when this game has none.
        for (int i = 0; i < prizesThisGame.Count; i++)
        {
            if (prizesThisGame[i].awardType == AwardType.equip)
            {
                return prizesThisGame[i];
            }
        }

        return null;
    }

    public static void AddNewPrize(PrizeInfo newPrize)
    {
        prizesThisGame.Add(newPrize);
    }

    /// <summary>
    /// 增加总体的获胜次数
    /// </summary>
    public static void AddWinCount()
    {
        // The win total is saved straight away, so it survives a restart like the draw count does.
        winPrizeCount++;
        PlayerPrefs.SetInt("winPrizeCount", winPrizeCount);
        PlayerPrefs.Save();
    }
}
