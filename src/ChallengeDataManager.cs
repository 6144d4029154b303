/*
 * Keeps static state for one challenge run: round data from a config, counters for arrows, rings
 * and the round index, the player's rank among AI opponents, and best records saved in
 * PlayerPrefs. InitChallengeData must run before GetCurRoundData or BalanceReward, because both
 * index the loaded rounds with curIndex. ResetChallengeData starts a run and seeds a ten-row rank
 * window, and UpdateRank rebuilds that window after scoring. CheckBreakRecord compares the run
 * with the stored bests, and CheckRewardGold turns a better online rank into gold by level
 * thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeDataManager
{

    public static bool isChallengeDataLoaded = false;
    /// <summary>
    /// Zero-based index of the current round in the loaded round list; GetCurRoundData and
    /// BalanceReward read it.
    /// </summary>
    public static int curIndex = 0;
    static List<GameLevData> challengeDatas = new List<GameLevData>();

    public static int surplusArrowCount = 0;
    public static int curRings = 0;
    public static int totalArrowCounts = 0;
    /// <summary>
    /// The highest possible ring total, ten per arrow over all rounds, set by InitChallengeData.
    /// </summary>
    public static int fullRings = 0;
    public static int fullArrowCounts = 0;

    //历史纪录
    static int historyRingsRecord = 0;
    /// <summary>
    /// Best rings as of the last gold reward; CheckRewardGold pays only for levels gained above
    /// this value.
    /// </summary>
    static int historyOldRingsRecord = 0;
    /// <summary>
    /// Stored one-based, as a count of rounds reached, while curIndex is zero-based.
    /// </summary>
    static int historyRoundRecord = 0;
    static int historyRankRecord = 0;
    static bool isNewRecord = false;

    //玩家排名
    public static  int rank = 100;
    public static int lastRank = 100;
    public static List<CurRoundRankRst> curRankList = new List<CurRoundRankRst>();

    public static List<ChallengeRankData> challengeRankList = new List<ChallengeRankData>();

    public static List<GooglePlayScoreInfo> googleChallengeRankList = new List<GooglePlayScoreInfo>();
    public static int googleRank = -1;
    /// <summary>
    /// Holds -1 when no online rank has been saved.
    /// </summary>
    public static int googleHistRank = -1;
    public static void InitChallengeData()
    {
        //加载本地数据
        challengeDatas = JsonUtil.parseChallengeDatas("Conf/ChallengeData",
            "challengeDatas");
        //读取玩家本地挑战记录
        ReadLocalChallengeRecord();
        //计算总箭数和满环数
        for (int i = 0; i < challengeDatas.Count; i++)
        {
            // Adds up every round's arrows, and fullRings ends as ten times the total; for
            // example, rounds of 3 and 5 arrows give 8 arrows and 80 rings.
            fullArrowCounts += challengeDatas[i].arrowCount;
            fullRings = fullArrowCounts * 10;
        }
    }

    /// <summary>
    /// Missing keys fall back to 0 for the records and to -1 for the online rank.
    /// </summary>
    static void ReadLocalChallengeRecord()
    {
        string keystr = "ChallengeBestRings";
        historyRingsRecord = PlayerPrefs.GetInt(keystr, 0);
        keystr = "ChallengeOldBestRings";
        historyOldRingsRecord = PlayerPrefs.GetInt(keystr, 0);
        keystr = "ChallengeBestRound";
        historyRoundRecord = PlayerPrefs.GetInt(keystr, 0);
        keystr = "ChallengeBestRank";
        historyRankRecord = PlayerPrefs.GetInt(keystr, 0);
        keystr = "googleHistRank";
        googleHistRank = PlayerPrefs.GetInt(keystr, -1);
    }

    public static int GetGoogleHistRank()
    {
        return googleHistRank;
    }
    public static void SaveGoogleHistRank(int rank)
    {
        googleHistRank = rank;
        string keystr = "googleHistRank";
        PlayerPrefs.SetInt(keystr, googleHistRank);
        PlayerPrefs.Save();
    }

    public static int GetChallengeBestRings()
    {
        return historyRingsRecord;
    }
    /// <summary>
    /// Stores a ring count, not a rank: CheckRewardGold passes the current best rings here.
    /// </summary>
    public static void SaveGoogleOldRecord(int rank)
    {
        historyOldRingsRecord = rank;
        string keystr = "ChallengeOldBestRings";
        PlayerPrefs.SetInt(keystr, historyOldRingsRecord);
        PlayerPrefs.Save();
    }

    public static int GetChallengeOldRecord()
    {
        return historyOldRingsRecord;
    }

    public static void SaveChallengeBestRings(int rings)
    {
        historyRingsRecord = rings;
        string keystr = "ChallengeBestRings";
        PlayerPrefs.SetInt(keystr, historyRingsRecord);
        PlayerPrefs.Save();
    }

    public static int GetChallengeBestRank()
    {
        return historyRankRecord;
    }

    public static void SaveChallengeBestRank(int rank)
    {
        historyRankRecord = rank;
        string keystr = "ChallengeBestRank";
        PlayerPrefs.SetInt(keystr, historyRankRecord);
        PlayerPrefs.Save();
    }

    public static int GetChallengeBestRound()
    {
        return historyRoundRecord;
    }

    /// <summary>
    /// Turns the zero-based index into a count; for example, curIndex 2 (the third round) stores 3.
    /// </summary>
    public static void SaveChallengeBestRound(int round)
    {
        historyRoundRecord = round + 1;
        string keystr = "ChallengeBestRound";
        PlayerPrefs.SetInt(keystr, historyRoundRecord);
        PlayerPrefs.Save();
    }

    public static GameLevData GetCurRoundData()
    {
        return challengeDatas[curIndex];
    }

    public static int GetRoundDataCount()
    {
        return challengeDatas.Count;
    }
    /// <summary>
    /// Starts a run with full arrows and the player last, at playerCount + 1. The ten rows hold
    /// ranks 1 to 3, then the six ranks just above the player, then the player. With playerCount 99
    /// that gives 1, 2, 3, 94 to 99 and 100. The last row's id, rank - 1, equals playerCount, which
    /// is the id the rank methods give the player.
    /// </summary>
    public static void ResetChallengeData()
    {
        totalArrowCounts = 0;
        curIndex = 0;
        surplusArrowCount = GameConfig.challengeArrowCount;
        curRings = 0;

        rank = AIChallegeDataManager.playerCount + 1;
        lastRank = rank;

        curRankList.Clear();
        for (int i = 0; i < 10; i++)
        {
            CurRoundRankRst rstTmp = new CurRoundRankRst();
            rstTmp.isUpdate = false;
            if (i < 3)
            {
                rstTmp.id = i;
                rstTmp.rank = i + 1;
                curRankList.Add(rstTmp);
                continue;
            }
            else if (i == 9)
            {
                rstTmp.id = rank - 1;
                rstTmp.rank = rank;
                curRankList.Add(rstTmp);
                continue;
            }
            rstTmp.id = rank - (9 - i) - 1;
            rstTmp.rank = rank - (9 - i);
            curRankList.Add(rstTmp);
        }
    }

    /// <summary>
    /// 游戏结算奖
    /// </summary>
    public static int BalanceReward()
    {
        // Uses the difficulty of the round at curIndex; for example, 40 rings at difficulty 3
        // gives 60.
        return (int)Mathf.Round(curRings*challengeDatas[curIndex].degreeOfDifficulty/2f);
    }

    public static bool IsBreakRecord()
    {
        return isNewRecord;
    }
    /// <summary>
    /// The round record and the ring record are checked separately, and either one sets the flag.
    /// For example, a stored best of 3 rounds with curIndex 3 gives 3 &gt; 2, so 4 is saved.
    /// </summary>
    public static void CheckBreakRecord()
    {
        int challengeBestRound = GetChallengeBestRound();
        isNewRecord = false;
        if (curIndex > challengeBestRound - 1)
        {
            //历史新纪录
            isNewRecord = true;
            SaveChallengeBestRound(curIndex);
        }
        int challengebestRings = GetChallengeBestRings();
        if (curRings > challengebestRings)
        {
            isNewRecord = true;
            SaveChallengeBestRings(curRings);
        }
    }

    /// <summary>
    /// Builds ten rows: ranks 1 to 3 plus a window around the player. At rank 7 or better, the
    /// first nine places are listed in order. Otherwise the window ends two places below the
    /// player, capped at last place, and starts six places above that end. For example, rank 50 of
    /// 100 gives maxRank 52 and minRank 46, so the rows show 1, 2, 3 and 46 to 52, with the player
    /// at 50.
    /// </summary>
    public static void UpdateRank(int rings, AIManager aiManager)
    {
        curRankList.Clear();
        rank = aiManager.CalRank(RingsManager.totalScore);
        bool isFirstRank = false;
        int minRank;
        if (rank <= 7)
        {
            minRank = 1;
            isFirstRank = true;
        }
        else
        {
            int maxRank = rank + 2;
            if (maxRank > AIChallegeDataManager.playerCount + 1)
            {
                maxRank = AIChallegeDataManager.playerCount + 1;
            }
            minRank = maxRank - (10 - 1) + 3;
        }
        if (isFirstRank)
        {
            UpdateRankListWhenFirstSeven();
        }
        else
        {
            UpdateRankListWhenMiddle(minRank);
        }
        // The list is short of ten only when the player falls outside the window, as at last
        // place, where the window's AI ranks stop one place above; the player is then added at the
        // end.
        if (curRankList.Count == 9)
        {
            CurRoundRankRst rstTmp1 = new CurRoundRankRst();
            rstTmp1.id = AIChallegeDataManager.playerCount;
            rstTmp1.rank = rank;
            rstTmp1.isUpdate = false;
            curRankList.Add(rstTmp1);
        }
    }

    /// <summary>
    /// realRank counts only AI opponents, and each AI past the player is shown one place lower. For
    /// example, at rank 2 AI 1 shows 1, the player shows 2, AI 2 shows 3, and so on up to AI 9 at
    /// 10.
    /// </summary>
    private static void UpdateRankListWhenFirstSeven()
    {
        for (int i = 0; i < 9; i++)
        {
            int rankTmp = i + 1;

            if (rankTmp == rank)
            {
                CurRoundRankRst rstTmp = new CurRoundRankRst();
                rstTmp.id = AIChallegeDataManager.playerCount;
                rstTmp.rank = rank;
                rstTmp.isUpdate = false;
                curRankList.Add(rstTmp);
            }

            int realRank = rankTmp;
            if (rankTmp >= rank)
            {
                rankTmp++;
            }
            int idTmp = AIChallegeDataManager.GetIdByRank(realRank);
            CurRoundRankRst rstTmp2 = new CurRoundRankRst();
            rstTmp2.id = idTmp;
            rstTmp2.rank = rankTmp;
            rstTmp2.isUpdate = false;
            curRankList.Add(rstTmp2);

        }
    }

    /// <summary>
    /// Inserts the player the same way as the top-seven case, but after the three fixed top rows
    /// the six AI ranks run upward from minRank.
    /// </summary>
    private static void UpdateRankListWhenMiddle(int minRank)
    {
        for (int i = 0; i < 9; i++)
        {
            int rankTmp = i + 1;
            if (rankTmp <= 3)
            {
                int idTmp = AIChallegeDataManager.GetIdByRank(rankTmp);
                CurRoundRankRst rstTmp = new CurRoundRankRst();
                rstTmp.id = idTmp;
                rstTmp.rank = rankTmp;
                rstTmp.isUpdate = false;
                curRankList.Add(rstTmp);
                continue;
            }
            rankTmp = minRank + i - 3;
            if (rankTmp == rank)
            {
                CurRoundRankRst rstTmp = new CurRoundRankRst();
                rstTmp.id = AIChallegeDataManager.playerCount;
                rstTmp.rank = rank;
                rstTmp.isUpdate = false;
                curRankList.Add(rstTmp);
            }
            int realRank = rankTmp;
            if (rankTmp >= rank)
            {
                rankTmp++;
            }
            int idTmp2 = AIChallegeDataManager.GetIdByRank(realRank);
            CurRoundRankRst rstTmp2 = new CurRoundRankRst();
            rstTmp2.id = idTmp2;
            rstTmp2.rank = rankTmp;
            rstTmp2.isUpdate = false;
            curRankList.Add(rstTmp2);
        }
    }


    /// <summary>
    /// Replaces the online list with entries parsed from a fixed JSON sample, mapping the user id
    /// and name, head URI, score and rank.
    /// </summary>
    public static void TestLoadLB()
    {
        string result = "{\"data\":[{\"headUri\":\"content://com.google.android.gms.games.background/images/69d0b273/164\",\"score\":11,\"user\":{\"id\":\"g10000000000000000001\",\"name\":\"SamplePlayer00001\"},\"rank\":1}]}";

        SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(result);

        SimpleJSON.JSONNode jsonData = node["data"];
        googleChallengeRankList.Clear();
        for (int i = 0; i < jsonData.Count; i++)
        {
            GooglePlayScoreInfo info = new GooglePlayScoreInfo();
            info.id = (string)jsonData[i]["user"]["id"];
            info.name = (string)jsonData[i]["user"]["name"];
            info.headUri = (string)jsonData[i]["headUri"];
            info.score = jsonData[i]["score"].AsInt;
            info.rank = jsonData[i]["rank"].AsInt;

            googleChallengeRankList.Add(info);

        }
    }
    /// <summary>
    /// Pays only for a positive rank that beats the saved one, or when none is saved. It compares
    /// the level of the current best rings with the level of the last rewarded best, and each level
    /// crossed adds its reward; going from level 2 to level 4 adds entries 2 and 3. The old record
    /// is then replaced, so levels already paid for are not paid again.
    /// </summary>
    public static int CheckRewardGold(int newRank)
    {
        int result = 0;
        if (newRank > 0)
        {
            int temRecord = GetChallengeBestRings();
            if (newRank < googleHistRank || googleHistRank < 0)
            {
                int newLev = GetPlayerLev(temRecord);
                int oldLev = GetPlayerLev(GetChallengeOldRecord());
                if (newLev > oldLev)
                {
                    for (int i = oldLev; i < newLev ; i++)
                    {
                        result += GameConfig.challegeLevReward[i];
                    }
                }
                SaveGoogleOldRecord(temRecord);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns one more than the index of the first threshold above ring, or the number of
    /// thresholds when none is above it. With thresholds 10, 20 and 30, rings of 5, 15, 25 and 35
    /// give 1, 2, 3 and 3.
    /// </summary>
    public static int GetPlayerLev(int ring)
    {
        for (int i = 0; i < GameConfig.challegeLevValue.Length; i++)
        {
            if (ring < GameConfig.challegeLevValue[i])
            {
                return i+1;
            }
        }
        return GameConfig.challegeLevValue.Length;
    }
}
