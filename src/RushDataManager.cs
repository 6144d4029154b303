	/*
	 * Holds the rush (level) mode state in static fields: level configuration loaded once from
	 * JSON, the selected 1-based level, both players' scores, the result and the win and lose
	 * streak counters. LoadRushData must run before the level lookups, and it also initializes
	 * RushWelromexMatch, which reads these levels back. During a match, scores accumulate through
	 * RecordScore and CalRushResult compares them, while the finish and select screens read the
	 * same static fields. The AI helpers draw random shot scores and intervals from the AI match
	 * parameters at index curAiLev - 1.
	 */
	using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Rush数据管理器(过关模式)
/// </summary>
public class RushDataManager {

	/// <summary>
	/// Set by LoadRushData after the first load, so later calls neither reparse the levels nor
	/// reinitialize the AI matcher.
	/// </summary>
	public static bool isRushDataLoaded = false;
	private static List<RushData> rushDatas = new List<RushData>(); // 关卡配置数据
    /// <summary>
    /// 1-based: GetCurRushData and GeneneralPlayOrder index rushDatas at curLevel - 1, so it must
    /// stay between 1 and the level count.
    /// </summary>
    public static int curLevel = 1; // 当前关卡
    public static int arrowCount = 0; // 箭数量
    public static int selfScore = 0; // 玩家得分
    public static int otherScore = 0; //对手得分
    public static GameResult gameResult = GameResult.fail; // 游戏结果
    public static float rushLastTime = 0f; // 比赛持续的时间
    /// <summary>
    /// Level the player last chose, saved under the key LastRushGameLev; the select screen reads it
    /// to scroll back to that level.
    /// </summary>
    public static int lastGameLev = 1;

    private static List<GameAiMatch> rushAiMatchDatas = new List<GameAiMatch>(); // Ai匹配参数
    /// <summary>
    /// 1-based index into rushAiMatchDatas, used by every AI helper below.
    /// </summary>
    private static int curAiLev;// 当前ai匹配等级

    /// <summary>
    /// After AddContinuityClassicCount runs, at most one of the two streaks is non-zero, because
    /// each call resets the other.
    /// </summary>
    public static int continuityRushWin = 0; // 连续闯关胜利的次数
    public static int continuityRushLose = 0; // 连续闯关失败的次数

    // 加载本地数据
    public static void LoadLocalData()
    {
        // Defaults to 1 when nothing was saved, matching the field's initial value.
        lastGameLev = PlayerPrefs.GetInt("LastRushGameLev", 1);
    }

    // 测试各种胜负情况
    public static void TestRoundData(GameResult result)
    {
        // Forces a fixed result with matching scores (a 50 to 45 margin or a 50 to 50 tie) and
        // fixed ids for both players, so the finish screens can be shown without a real match.
        gameResult = result;

        GameDataManager.userId = 123;
        GameDataManager.showUserId = "palyer123";
        GameDataManager.otherId = 456;
        GameDataManager.otherShowUserId = "player456";

        if (result == GameResult.win)
        {
            selfScore = 50;
            otherScore = 45;
        }
        else if (result == GameResult.fail)
        {
            selfScore = 45;
            otherScore = 50;
        }
        else
        {
            selfScore = 50;
            otherScore = 50;
        }
    }

    // 初始化数据
    public static void InitRushData()
    {
        // Resets the per-match values before a new match; arrowCount and the streak counters are
        // left as they are.
        gameResult = GameResult.fail;
        selfScore = 0;
        otherScore = 0;
        rushLastTime = 0;
    }

    // 加载数据
    public static void LoadRushData()
    {
        if (false == isRushDataLoaded)
        {
            // The levels must be assigned before InitData runs, because its CalAiEvaluate reads
            // each level back through GetRushData.
            rushDatas = JsonUtil.parseRushSoloDatas();
			RushWelromexMatch.GetInstance().InitData();
            isRushDataLoaded = true;
        }
    }

    // 读取数据的条数
    public static int GetRushDataCount()
    {
        return rushDatas.Count;
    }

    // 获取当前关卡配置信息
    public static RushData GetCurRushData()
    {
        // Returns null when no levels are loaded, so the finish and match screens need
        // LoadRushData to have run first.
        if (0 == rushDatas.Count)
        {
            return null;
        }
        return RushDataManager.rushDatas[curLevel - 1];
    }

    public static RushData GetRushData(int id)
    {
        // id is 1-based; an id above the count, or any id on an empty list, gives null instead of
        // an index error.
        if (0 == rushDatas.Count || id > rushDatas.Count)
        {
            return null;
        }
        return RushDataManager.rushDatas[id - 1];
    }

    // 记录获得的分数
    public static void RecordScore(bool isSelf, int score)
    {
        // Scores only accumulate here; InitRushData is what sets them back to zero.
        if (true == isSelf)
        {
            selfScore += score;
        }
        else
        {
            otherScore += score;
        }
    }

    // 获得分数
    public static int GetScore(bool isSlef)
    {
        if (true == isSlef)
        {
            return selfScore;
        }
        return otherScore;
    }

    // 计算比赛结果
    public static GameResult CalRushResult()
    {
        // Equal scores, including 0 to 0, give a draw.
        if (selfScore > otherScore)
        {
            return GameResult.win;
        }
        else if (selfScore < otherScore)
        {
            return GameResult.fail;
        }
        return GameResult.draw;
    }

    public static List<RushData> GetRushDatas()
    {
        return RushDataManager.rushDatas;
    }

    /// <summary>
    /// 获得连续闯关的奖励
    /// </summary>
    /// <returns>The contunuity award.</returns>
    /// <param name="count">Count.</param>
    private static int GetContunuityAward(int count)
    {
        // Example: count 1 gives 0, count 4 gives (4 - 1) * 50 = 150, count 7 gives 300, and any
        // count above 7 gives 500.
        if (count < 2)
        {
            return 0;
        }
        if (count > 7)
        {
            return 500;
        }
        return (count - 1) * 50; // 2-100, 3-150, 4-200, 5-250, 6-300, 7-350
    }

    /// <summary>
    /// 添加闯关的胜利次数或者失败次数
    /// </summary>
    /// <param name="isWin">If set to <c>true</c> is win.</param>
    public static void AddContinuityClassicCount(bool isWin)
    {
        // A win clears the loss streak and a loss clears the win streak; then both values are
        // written to PlayerPrefs.
        if (true == isWin)
        {
            continuityRushWin++;
            continuityRushLose = 0;
        }
        else
        {
            continuityRushLose++;
            continuityRushWin = 0;
        }
        PlayerPrefs.SetInt("continuityRushWin", RushDataManager.continuityRushWin);
        PlayerPrefs.SetInt("continuityRushLose", RushDataManager.continuityRushLose);
    }

    // 计算射击一个靶子得分
    public static int CalAiOneShootResult()
    {
        // Each shot first rolls whether the AI hits normally; a normal hit uses the
        // difficulty-adjusted range, otherwise the score falls between 1 and minScore.
        if (true == RushDataManager.IsNormPlay())
        {
            return RushDataManager.CalNormPalyResult();
        }
        return RushDataManager.CalFaultPalyResult();
    }

    // 计算射击射到的目标是否正常,不是高靶就是低靶
    private static bool IsNormPlay()
    {
        GameAiMatch matchData = RushDataManager.rushAiMatchDatas[RushDataManager.curAiLev - 1];
        // The probability is truncated to a whole percent and raised to at least 9.
        int normPercen = (int)(matchData.normPlayProb * 100f);
        if (normPercen < 9)
        {
            normPercen = 9;
        }
        int randVar = UnityEngine.Random.Range(0, 100);
        // Range(0, 100) yields 0 to 99 and the test uses <=, so a value of 50 succeeds on 51 of
        // the 100 outcomes.
        if (randVar <= normPercen)
        {
            return true;
        }
        return false;
    }

    // 计算射中箭靶的分值
    private static int CalNormPalyResult()
    {
        RushData curData = RushDataManager.GetCurRushData();
        GameAiMatch matchData = RushDataManager.rushAiMatchDatas[RushDataManager.curAiLev - 1];

        float rushDiffcult = curData.diffcult;
        int curMinScoreAi = (int)matchData.minScore;
        int curMaxScore = (int)matchData.maxScore;
        // range1 and range2 set how many points per difficulty step the minimum and the maximum
        // drop; diffcultResistance scales that drop down.
        float range1 = 3f;
        float range2 = 1f;
        // Example: with minScore 8, maxScore 10, resistance 0.5 and diffcult 3, the minimum drops
        // by floor(0.5 * 3 * 2) = 3 to 5, and the maximum drops by floor(0.5 * 1 * 2) = 1 to 9.
        curMinScoreAi -= Mathf.FloorToInt((1-matchData.diffcultResistance)* range1 * (rushDiffcult - 1f));
        // The minimum is kept at 1 or more and the maximum at the minimum or more, so the range
        // never inverts.
        curMinScoreAi = (curMinScoreAi <= 1) ? 1 : curMinScoreAi;
        curMaxScore -= Mathf.FloorToInt((1 - matchData.diffcultResistance) * range2 * (rushDiffcult - 1f));
        curMaxScore = (curMaxScore < curMinScoreAi) ? curMinScoreAi : curMaxScore;

        // The integer Range excludes its upper bound, hence the + 1: the example above returns 5
        // to 9 inclusive.
        return Random.Range(curMinScoreAi, curMaxScore + 1);
    }

    // 计算AI射中箭的分值
    private static int CalFaultPalyResult()
    {
        GameAiMatch matchData = RushDataManager.rushAiMatchDatas[RushDataManager.curAiLev - 1];
        int minScore = (int)matchData.minScore;
        if (minScore < 1)
        {
            minScore = 1;
        }
        // Returns 1 to minScore inclusive; when minScore is below 1 the result is always 1.
        return UnityEngine.Random.Range(1, minScore + 1);
    }

    // 计算射击间隔时间
    public static float CalAiShootInterval()
    {
        float minInterval = RushDataManager.rushAiMatchDatas[RushDataManager.curAiLev - 1].minShootInterval;
        float maxInterval = RushDataManager.rushAiMatchDatas[RushDataManager.curAiLev - 1].maxShootInterval;
        // The float overload of Range can return either end of the interval.
        return UnityEngine.Random.Range(minInterval, maxInterval);
    }

    // 总是认为模拟器为先手
    public static void GeneneralPlayOrder()
    {
        // Writes self = 1 into the current level's config; the match and finish screens later read
        // it through GetSelf.
        RushDataManager.rushDatas[RushDataManager.curLevel - 1].self = 1;
    }

    // 保存玩家上次游戏的关卡
    public static void SetLastGameLev()
    {
        RushDataManager.lastGameLev = curLevel;
        PlayerPrefs.SetInt("LastRushGameLev", RushDataManager.curLevel);
        // Save writes this key and any other pending PlayerPrefs changes to storage immediately.
        PlayerPrefs.Save();
    }
}
