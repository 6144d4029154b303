/*
 * Holds the static state of one classic duel, from loaded level data through per-round scoring to
 * the saved last level. InitClassicData must load the level list before the round accessors are
 * used, since they index it by curLevel and gameRound. InitRoundData starts a match, and
 * ResetRoundData moves it to the next round. Scores and results for rounds 1 to 3 and the
 * tie-break round 4 are stored at index gameRound - 1. The computer opponent's shots are rolled
 * from the matching GameAiMatch entry, and win/lose streaks and the last level are written to
 * PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClassicDataManager
{
    public static bool isClassicDataLoaded = false;

    /// <summary>
    /// Level list in level order, so level n sits at index n - 1. curLevel is 1-based.
    /// </summary>
    private static List<ClassicSoloData> classicSoloDatas = new List<ClassicSoloData>();
    public static int curLevel = 1;

    public static int gameRound = 1;     //回合数，1-3普通回合，4为补射回合
    public static int arrowCount = 0;    //本回合当前箭的数量
    public static int totalArrowCount = 0; //当前回合总共射出的箭
    public static int[] selfScore = new int[4];
    public static int[] otherScore = new int[4];
    public static GameResult[] isWin = new GameResult[4];  //每个回合的胜负(玩家为自己)

    public static int curPlayerIndex = 0;
    public static int curRoundScore = 10;

    /// <summary>
    /// Tie-break distances by shooting order. Index 0 is whoever shoots first, and -1 means not
    /// shot yet.
    /// </summary>
    public static float[] extraDist = new float[2];   //如果进入了补射模式，记录其射箭的结果
    public static GameResult gameResult = GameResult.fail;


    /// <summary>
    /// Fills every round with sample values (9 against 8, all wins) and a fixed user id, skipping
    /// any loaded data.
    /// </summary>
    public static void TestRoundData()
    {
        gameRound = 1;
        arrowCount = 2;
        totalArrowCount = 0;
        gameResult = GameResult.fail;
        curPlayerIndex = 0;
        GameDataManager.userId = 10000001;

        for (int i = 0; i < isWin.Length; i++)
        {
            selfScore[i] = 9;
            otherScore[i] = 8;
            isWin[i] = GameResult.win;
        }

        for (int i = 0; i < extraDist.Length; i++)
        {
            extraDist[i] = -1f;
        }
    }

    public static void LoadLocalData()
    {
        // Falls back to level 1 when nothing has been saved under this key.
        lastGameLev = PlayerPrefs.GetInt("LastClassicGameLev", 1);
    }

    public static void InitRoundData()
    {
        gameRound = 1;     //回合数，1-3普通回合，4为补射回合
        // Fixed at 2 here, while ResetRoundData takes later rounds' counts from the level data.
        arrowCount = 2;    //本回合当前箭的数量
        totalArrowCount = 0; //当前回合总共射出的箭
        gameResult = GameResult.fail;

        curPlayerIndex = 0;

        for (int i = 0; i < isWin.Length; i++)
        {
            selfScore[i] = 0;
            otherScore[i] = 0;
            isWin[i] = GameResult.fail;
        }

        for (int i = 0; i < extraDist.Length; i++)
        {
            extraDist[i] = -1f;
        }
    }

    public static void ResetRoundData()
    {
        // Caps the round at 4, so a reset during the tie-break keeps gameRound at 4 and only
        // clears its shots.
        if (gameRound < 4)
        {
            gameRound++;
        }

        for (int i = 0; i < 2; i++)
        {
            extraDist[i] = -1f;
        }

        // Reads the new round's arrow count, so the level list must already be loaded.
        arrowCount = GetCurRoundClassicData().arrowCount;
        totalArrowCount = 0;
    }

    public static void InitClassicData()
    {
        classicSoloDatas = JsonUtil.parseClassicSoloDatas();
        ClassicWelromexMatch.GetInstance().InitData();
    }

    public static int GetClassicSoloCount()
    {
        return classicSoloDatas.Count;
    }

    public static void GeneneralPlayOrder()
    {
        // The player always shoots first in their first classic game. After that the order is
        // random.
        if (GameDataManager.classicPlayCount == 0)
        {
            GetCurClassicData().self = 1;
        }
        else
        {
            // The int overload excludes the upper bound, so self is 1 or 2.
            GetCurClassicData().self = UnityEngine.Random.Range(1, 3);   //随机玩家的先后手
        }
    }

    public static ClassicSoloData GetCurClassicData()
    {
        // Null only when nothing is loaded. A curLevel past the list still indexes it directly.
        if(classicSoloDatas.Count == 0)
        {
            return null;
        }

        return classicSoloDatas[curLevel - 1];
    }

    public static ClassicRoundData GetCurRoundClassicData()
    {
        if (classicSoloDatas.Count == 0 || gameRound <= 0)
            return null;

        return classicSoloDatas[curLevel - 1].roundDatas[gameRound - 1];
    }

    public static ClassicSoloData GetClassicData(int id)
    {
        // Ids are 1-based, and an id beyond the count gives null.
        if (classicSoloDatas.Count == 0 || id > classicSoloDatas.Count)
            return null;

        return classicSoloDatas[id - 1];
    }

    public static void RecordScore(bool isSelf, int score)
    {
        if (isSelf)
        {
            selfScore[gameRound - 1] += score;
        }
        else
        {
            otherScore[gameRound - 1] += score;
        }
    }

    public static int GetScore(bool isSlef)
    {
        if (isSlef)
        {
            return selfScore[gameRound - 1];
        }
        else
        {
            return otherScore[gameRound - 1];
        }
    }

    public static GameResult CalRoundResult()
    {
        if (gameRound < 4)
        {
            if (selfScore[gameRound - 1] > otherScore[gameRound - 1])
            {
                isWin[gameRound - 1] = GameResult.win;
            }
            else if (selfScore[gameRound - 1] == otherScore[gameRound - 1])
            {
                isWin[gameRound - 1] = GameResult.draw;
            }
            else
            {
                isWin[gameRound - 1] = GameResult.fail;
            }
        }
        else
        {
            // Lower distance wins the tie-break. For example, with self = 2 the player's distance
            // is extraDist[1], and 0.3 against the opponent's 0.5 at extraDist[0] is a win.
            int self = GetCurClassicData().self;
            if (extraDist[self - 1] < extraDist[2 - self])
            {
                isWin[gameRound - 1] = GameResult.win;
            }
            else if (extraDist[self - 1] > extraDist[2 - self])
            {
                isWin[gameRound - 1] = GameResult.fail;
            }
            else
            {
                isWin[gameRound - 1] = GameResult.draw;
            }
        }
        return isWin[gameRound - 1];
    }

    public static GameResult GetRoundResult()
    {
        return isWin[gameRound - 1];
    }

    public static void CalAiRoundScores()
    {
        if (gameRound == 4)
        {
            // The upper bound is exclusive, so this gives 1 to 10 in the tie-break and 2 to 20 in
            // normal rounds.
            curRoundScore = UnityEngine.Random.Range(1, 11);
        }
        else
        {
            curRoundScore = UnityEngine.Random.Range(2, 21);
        }

        Debug.LogWarning("curRoundScore=" + curRoundScore);
    }

    public static void SetExtalDist(bool isSelf, float extralDist)
    {
        int self = GetCurClassicData().self;
        if (isSelf)
        {
            // The player's slot follows shooting order. With self = 1 the player uses index 0 and
            // the opponent index 1, and with self = 2 the slots swap.
            extraDist[self - 1] = extralDist;
        }
        else
        {
            extraDist[2 - self] = extralDist;
        }
    }

    public static float GetExtalDist(bool isSelf)
    {
        int self = GetCurClassicData().self;
        if (isSelf)
        {
            return extraDist[self - 1];
        }
        else
        {
            return extraDist[2 - self];
        }
    }

    public static List<ClassicSoloData> GetClassicSoloDatas()
    {
        return classicSoloDatas;
    }

    private static List<GameAiMatch> classicAiMatchDatas = new List<GameAiMatch>();

    /// <summary>
    /// Streak bonus: below 2 gives 0, and 2 to 7 gives (count - 1) * 50, which is 50 up to 300.
    /// Anything above 7 jumps to 500.
    /// </summary>
    private static int GetContunuityAward(int count)
    {
        if (count < 2)
        {
            return 0;
        }

        if (count > 7)
        {
            return 500;
        }

        return (count - 1) * 50;
    }

    /// <summary>
    /// 添加收集玩法输赢记录
    /// </summary>
    public static int continuityClassicWin;
    public static int continuityClassicLose;

    /// <summary>
    /// A result in one direction resets the opposite streak, so only one of the two counters is
    /// ever non-zero after a call.
    /// </summary>
    public static void AddContinuityClassicCount(bool isWin)
    {
        if (isWin)
        {
            continuityClassicWin++;
            continuityClassicLose = 0;
        }
        else
        {
            continuityClassicLose++;
            continuityClassicWin = 0;
        }

        PlayerPrefs.SetInt("continuityClassicWin", continuityClassicWin);
        PlayerPrefs.SetInt("continuityClassicLose", continuityClassicLose);

    }

    /// <summary>
    /// 1-based level into classicAiMatchDatas, used by all AI shot rolls.
    /// </summary>
    private static int curAiLev;
    public static int CalAiOneShootResult()
    {
        if (IsNormPlay())
        {
            return CalNormPalyResult();
        }
        else
        {
            return CalFaultPalyResult();
        }
    }

    //判断是正常玩法还是错误玩法
    private static bool IsNormPlay()
    {
        GameAiMatch gameAiMatch = classicAiMatchDatas[curAiLev - 1];

        // Truncated to a whole percent and floored at 9. Because the roll is 0 to 99 and compared
        // with <=, the chance is (prob + 1)%. For example, 0.5 gives 51%, and anything under 0.09
        // gives 10%.
        int prob = (int)(gameAiMatch.normPlayProb * 100);

        if (prob < 9)
        {
            prob = 9;
        }
            

        int ranProb = UnityEngine.Random.Range(0,100);
        return ranProb <= prob;
    }

    //进行正常玩法
    private static int CalNormPalyResult()
    {
        ClassicRoundData classicRoundData = ClassicDataManager.GetCurRoundClassicData();
        GameAiMatch gameAiMatch = classicAiMatchDatas[curAiLev - 1];

        int minScore = (int)gameAiMatch.minScore;
        int maxScore = (int)gameAiMatch.maxScore;

        float weightMin = 3f;
        float weightMax = 1f;
        // Harder rounds lower the AI's range, and resistance damps the drop. The minimum drops
        // three times as fast as the maximum. Example: min 6, max 10, resistance 0.5, diffcult 3
        // gives diffMin = floor(0.5 * 3 * 2) = 3 and diffMax = floor(0.5 * 1 * 2) = 1, so the roll
        // is 3 to 9. A diffcult below 1 raises the range instead.
        int diffMinScore = Mathf.FloorToInt((1f - gameAiMatch.diffcultResistance) * weightMin * (classicRoundData.diffcult - 1f));
        minScore -= diffMinScore;
        minScore = minScore <= 1 ? 1 : minScore;

        int diffMaxScore = Mathf.FloorToInt((1f - gameAiMatch.diffcultResistance) * weightMax * (classicRoundData.diffcult - 1f));
        maxScore -= diffMaxScore;
        // Keeps the range valid when the maximum has dropped below the adjusted minimum.
        maxScore = maxScore < minScore ? minScore : maxScore;

        int score = UnityEngine.Random.Range(minScore, maxScore + 1);
        return score;
    }

    //进行错误玩法
    private static int CalFaultPalyResult()
    {
        GameAiMatch gameAiMatch = classicAiMatchDatas[curAiLev - 1];
        int minScore = (int)gameAiMatch.minScore;
        if (minScore < 1)
        {
            minScore = 1;
        }

        // A faulty shot scores from 1 up to the AI's normal minimum.
        int score = UnityEngine.Random.Range(1, minScore + 1);
        return score;
    }

    public static int lastGameLev = 1;
    public static void SetLastGameLev()
    {
        lastGameLev = curLevel;
        // Uses the same key that LoadLocalData reads back.
        PlayerPrefs.SetInt("LastClassicGameLev", curLevel);
    }

}
