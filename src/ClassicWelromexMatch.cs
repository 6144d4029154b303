/*
 * Keeps the classic mode's per-level player statistics and drives its AI opponent. InitData loads
 * the AI match tables, derives each match's minimum evaluate, and loads per-level lists from
 * PlayerPrefsX; each list is indexed by level minus one. ResetAiData starts a round: it picks up
 * the current level and counts a play. The arrow count and evaluate record it clears are then
 * filled during play, and BalanceEvaluate turns them into an evaluate and updates bests, averages,
 * streaks and win rate. Nearly every change is written straight back to PlayerPrefsX under the key
 * it was loaded from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClassicWelromexMatch : GameWelromexBase {
    // 私有静态实例
    // Private static instance
    private static ClassicWelromexMatch instance;
    
    // 受保护的构造函数，防止外部通过 new 实例化该类
    // Protected constructor to prevent instantiation via new
    protected ClassicWelromexMatch() { }

    // 获取单例实例的公开静态方法
    // Public static method to get the singleton instance
    public static ClassicWelromexMatch GetInstance() {
        if (instance == null) {
            // 如果实例为空，创建一个新的实例
            // If instance is null, create a new one
            instance = new ClassicWelromexMatch();
        }
        // 返回已创建或已存在的实例
        // Return the created or existing instance
        return instance;
    }
    public override void InitData() {
        // CalAiEvaluate must run after this load, because it writes minEvaluate into these match
        // entries.
        aiMatchDatas = JsonUtil.ParseClassicAiMatchADatas(); // 匹配ai
        CalAiEvaluate();
        bestEvaluate = new List<int>();
        bestEvaluate = PlayerPrefsX.GetIntList("bestClassicEvaluates");
        bestLev = new List<int>();
        bestLev = PlayerPrefsX.GetIntList("bestClassicLevs");
        avgEvaluate = new List<int>();
        avgEvaluate = PlayerPrefsX.GetIntList("avgClassicEvaluates");
        avgEvaluateCount = new List<int>();
        avgEvaluateCount = PlayerPrefsX.GetIntList("avgClassicEvaluateCount");
        winRate = new List<float>();
        winRate = PlayerPrefsX.GetFloatList("classicwinRates");
        playCount = new List<int>();
        playCount = PlayerPrefsX.GetIntList("ClassicLevPlayCounts");
        winCount = new List<int>();
        winCount = PlayerPrefsX.GetIntList("ClassicLevWinCounts");
        winStreak = new List<int>();
        winStreak = PlayerPrefsX.GetIntList("ClassicLevwinStreaks");
        lastLev = new List<int>();
        lastLev = PlayerPrefsX.GetIntList("ClassicLastLevs");
        lastRematchNames = new List<string>();

        // Only bestEvaluate's length is checked against the number of AI levels; on a mismatch,
        // every stored list except lastRematchNames is rebuilt with one default entry per level
        // and saved.
        if(bestEvaluate.Count != aiMatchDatas.Count) {
            bestEvaluate.Clear();bestLev.Clear();avgEvaluate.Clear();avgEvaluateCount.Clear();winRate.Clear();playCount.Clear();winCount.Clear();
            winStreak.Clear();
            lastLev.Clear();
            for (int i = 0; i < aiMatchDatas.Count;i++) {
                bestEvaluate.Add(0);
                // Levels start at 1, not 0, so a fresh best or last AI level points at the first
                // match entry.
                bestLev.Add(1);
                avgEvaluate.Add(0);
                avgEvaluateCount.Add(0);
                winRate.Add(0f);
                playCount.Add(0);
                winCount.Add(0);
                winStreak.Add(0);
                lastLev.Add(1);
            }
            PlayerPrefsX.SetIntList("bestClassicEvaluates",bestEvaluate);
            PlayerPrefsX.SetIntList("bestClassicLevs",bestLev);
            PlayerPrefsX.SetIntList("avgClassicEvaluates",avgEvaluate);
            PlayerPrefsX.SetIntList("avgClassicEvaluateCount",avgEvaluateCount);
            PlayerPrefsX.SetFloatList("classicwinRates",winRate);
            PlayerPrefsX.SetIntList("ClassicLevPlayCounts",playCount);
            PlayerPrefsX.SetIntList("ClassicLevWinCounts",winCount);
            PlayerPrefsX.SetIntList("ClassicLevwinStreaks",winStreak);
            PlayerPrefsX.SetIntList("ClassicLastLevs",lastLev);
        }
    }


    public override void ResetAiData() {
        //重置ai数据
        curGameLev = ClassicDataManager.curLevel;
        ResetAiMatch();
        GetInstance().AddPlayCount();
        arrowCount = 0;
        // Cleared so BalanceEvaluate averages only this round's shots.
        evaluateRecord = new List<int>();
    }
    protected override void SaveLastLevs() {
        PlayerPrefsX.SetIntList("ClassicLastLevs",lastLev);
    }
    public void AddArrowCount() {
        arrowCount++;
    }
    public override void ResetAiMatch() {
        base.ResetAiMatch();
        PlayerPrefsX.SetIntList("ClassicLastLevs", lastLev);
    }

    /// <summary>
    /// 85% of calls give normal behaviour; the remaining 15% depend on the outcome. With an AI win,
    /// values 0 and 3 of 0–7 give the two provocation variants, each about 1.9% overall. With an AI
    /// loss, half give loseGiveUp, 7.5% overall.
    /// </summary>
    protected override void GeneralAiBehavio(bool isAiWin) {
        int percent = UnityEngine.Random.Range(0, 100);
        if(percent < 85) {
            behavio = AiBehavior.normal;
        } else {
            if (isAiWin) {
                int per2 = UnityEngine.Random.Range(0, 8);
                if (per2 == 0) {
                    behavio = AiBehavior.winWithProvocation;
                } else if (per2 == 3) {
                    behavio = AiBehavior.winWithProvocationAhead;
                } else {
                    behavio = AiBehavior.normal;
                }
            } else {
                int per2 = UnityEngine.Random.Range(0, 2);
                if (per2 == 0) {
                    behavio = AiBehavior.loseGiveUp;
                } else {
                    behavio = AiBehavior.normal;
                }
            }
        }

    }
    public AiBehavior GetAiBehavior() {
        return behavio;
    }
    /// <summary>
    /// The evaluate is the integer mean of the recorded evaluates scaled by 100. For example,
    /// records summing to 45 over 5 arrows give 45*100/5 = 900. The best level is only considered
    /// on a win.
    /// </summary>
    public override void BalanceEvaluate(bool result) {
        int totalEvaluate = 0;
        for(int i = 0; i < evaluateRecord.Count; i++) {
            totalEvaluate += evaluateRecord[i];
        }
        int betterEvaluate = (totalEvaluate * 100) / arrowCount;
        CheckBestClassicEvaluate(betterEvaluate);
        UpdateAvgClassicEvaluate(betterEvaluate);
        if (result) {
            CheckBestClassicLev(curAiLev, betterEvaluate);
        }
        UpdatePlayWin(result);
    }
    /// <summary>
    /// id is 1-based, so it is shifted to index the list.
    /// </summary>
    protected override void UpdateLastAiLev(int newLev,int id) {
        lastLev[id-1] = newLev;
        PlayerPrefsX.SetIntList("ClassicLastLevs",lastLev);
    }
    protected override bool IsEquipOverThreshold() {
        // Compares the id of the best owned bow against the current classic level's threshold.
        return EquipDataManager.GetBestOwnedEquip(EquipType.bow).id >= ClassicDataManager.GetCurClassicData().threshold;
    }
    public bool CheckBestClassicEvaluate(int newEvaluate) {
        // Strictly greater, so tying the stored best leaves it and the save untouched.
        if (newEvaluate > bestEvaluate[curGameLev-1]) {
            bestEvaluate[curGameLev-1] = newEvaluate;
            PlayerPrefsX.SetIntList("bestClassicEvaluates",bestEvaluate);
            return true;
        } else {
            return false;
        }
    }
    public void UpdateAvgClassicEvaluate(int newEvaluate) {
        // Once more than 3 samples exist, a score below 40% of the current average is dropped as
        // an outlier and changes nothing.
        if (newEvaluate < (avgEvaluate[curGameLev-1] * 0.4f) && avgEvaluateCount[curGameLev-1] > 3) {
            return;
        }
        int count = avgEvaluateCount[curGameLev-1];
        // Capping the sample count at avgEvaluateTotal-1 turns the mean into a running average in
        // which each new score weighs 1/avgEvaluateTotal.
        if (count >= GameConfig.avgEvaluateTotal) {
            count = GameConfig.avgEvaluateTotal-1;
        }
        // Integer arithmetic truncates. For example, avg 1000 with count 2 and new 1300 gives
        // (2000+1300)/3 = 1100, and the count becomes 3.
        avgEvaluate[curGameLev-1] = (avgEvaluate[curGameLev-1] * count + newEvaluate )/ (count+1);
        avgEvaluateCount[curGameLev-1] = (count+1);
        PlayerPrefsX.SetIntList("avgClassicEvaluates",avgEvaluate);
        PlayerPrefsX.SetIntList("avgClassicEvaluateCount",avgEvaluateCount);
    }

    public void AddPlayCount() {
        playCount[curGameLev - 1]++;
        PlayerPrefsX.SetIntList("ClassicLevPlayCounts",playCount);
    }
    /// <summary>
    /// winStreak is signed: positive counts consecutive wins and negative counts consecutive
    /// losses. A result against the current run's sign restarts it at 1 or -1.
    /// </summary>
    public void UpdatePlayWin(bool result) {
        if (result) {
            if (winStreak[curGameLev - 1] >= 0) {
                winStreak[curGameLev - 1]++;
            } else {
                winStreak[curGameLev - 1] = 1;
            }
            winCount[curGameLev - 1]++;
            PlayerPrefsX.SetIntList("ClassicLevWinCounts", winCount);
        } else {
            if (winStreak[curGameLev - 1] <= 0) {
                winStreak[curGameLev - 1]--;
            } else {
                winStreak[curGameLev - 1] = -1;
            }
        }
        // Both counts are converted to float, so the rate is a true fraction. playCount already
        // includes this round, because ResetAiData counted it.
        winRate[curGameLev - 1] = Mathf.Floor(winCount[curGameLev - 1]) / Mathf.Floor(playCount[curGameLev - 1]);
        PlayerPrefsX.SetFloatList("classicwinRates",winRate);
        PlayerPrefsX.SetIntList("ClassicLevwinStreaks", winStreak);
    }

    public bool CheckBestClassicLev(int newLev, int curEvaluate) {
        WelromexAiData ai = aiMatchDatas[curGameLev - 1];
        // A higher AI level is recorded only if this round's evaluate reaches the minimum evaluate
        // of the match at curAiLev.
        if (newLev > bestLev[curGameLev - 1] && curEvaluate >= ai.matchData[curAiLev-1].minEvaluate) {
            bestLev[curGameLev - 1] = newLev;
            PlayerPrefsX.SetIntList("bestClassicLevs", bestLev);
            return true;
        } else {
            return false;
        }
    }

    protected override void CalAiEvaluate() {
        for (int i = 0; i < aiMatchDatas.Count; i++) {
            // Level i+1's classic data pairs with aiMatchDatas[i]. Its round at index 1 supplies
            // the average wind and distance used for every match of that level.
            ClassicSoloData classicData = ClassicDataManager.GetClassicData(i+1);
            ClassicRoundData roundData = classicData.roundDatas[1];
            for (int j = 0; j < aiMatchDatas[i].matchData.Count; j++) {
                GameAiMatch match = aiMatchDatas[i].matchData[j];
                // The expected AI score leans toward the low end: 70% of minScore plus 30% of
                // maxScore. Passing move 0 keeps the time factor at 1.
                float score = match.minScore * 0.7f + match.maxScore * 0.3f;
                match.minEvaluate = CalAiLevEvaluate(score,(roundData.minWind + roundData.maxWind) * 0.5f , roundData.distBridle, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Multiplies score by wind, distance and movement factors, then by 100. For example, score 9,
    /// wind 2, distance 30 and move 0 give 9*1.2*1.6*1*100 = 1728 after truncation.
    /// </summary>
    protected override int CalAiLevEvaluate(float score, float wind, float distance,float move, float shootInterval = 0, float totoalTime = 0) {
        float windWeightage = 0.1f;
        float distanceWeightage = 0.3f;
        float timeWeightage = 0.1f;
        float minDistance = 10f;
        float minSpeed = 60f;
        float speedPeriod = 10f;

        float interval;

        // Move above 50 is fixed at 1.1 and move 0 gives 1. Other values follow
        // 1+0.1*(60-move)/10, so move 40 gives 1.2 and move 10 gives 1.5.
        if(move > 50f) {
            interval = 1.1f;
        } else if (move == 0) {
            interval = 1f;
        } else {
            interval = 1f + timeWeightage * ( minSpeed - move ) / speedPeriod;
        }

        float result = score *
            (1 + windWeightage * wind) *
            (1 + distanceWeightage * (distance - minDistance) / minDistance) *
            interval * 100;
        return (int)result;
    }

    public override float CalAiOneShootResult() {
        WelromexAiData curData = aiMatchDatas[curGameLev-1];
        GameAiMatch match = curData.matchData[curAiLev - 1];
        float result;
        if (isWin) {
            // Draws within the match's score band. One draw in eight is then lowered by 0.5 to 1.
            result = UnityEngine.Random.Range(match.minScore, match.maxScore);
            int per = UnityEngine.Random.Range(0,8);
            if (per == 1) {
                result -= UnityEngine.Random.Range(0.5f, 1f);
            }
        } else {
            result = UnityEngine.Random.Range(match.minScore, match.maxScore);
            // Without isWin, a draw within 1 of maxScore is cut by 0.7 to 2 one time in four.
            if(result > match.maxScore - 1) {
                int per = UnityEngine.Random.Range(0,4);
                if(per == 1) {
                    float fix = UnityEngine.Random.Range(0.7f, 2f);
                    result -= fix;
                }
            }
        }
        return result;
    }
    public float CalAiDecvShootResult() {
        WelromexAiData curData = aiMatchDatas[curGameLev-1];
        GameAiMatch match = curData.matchData[curAiLev - 1];
        float result;
        if (isWin) {
            float minScore = match.minScore;
            // With isWin, the draw is lifted into a high band: its minimum is at least 10.2 and
            // its maximum is 10.95.
            if(minScore < 10.2f) {
                minScore = 10.2f;
            }
            result = UnityEngine.Random.Range(minScore, 10.95f);
        } else {
            result = UnityEngine.Random.Range(match.minScore, match.maxScore);
        }
        return result;
    }
}
