/*
 * Base for AI opponents: it turns the player's shooting record into an AI strength level for each
 * game level. Lists indexed by game level minus one hold the best and average evaluations, last AI
 * levels and match data, and nothing in this class creates them. ResetAiMatch picks curAiLev: a
 * fixed default on first play of a level, otherwise a level derived from the player's evaluations,
 * the inherited win rate and win streak, clamped and saved. RecordEvaluate scores each arrow with
 * CalOneArrowEvaluate, and CalAiOneShootResult rolls the AI's arrow score from the chosen level's
 * range. Several virtual hooks are left empty for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameWelromexBase : GameAiMatchBase
{
    //是否是一个对手
    public bool isSameOppent;

    //国家
    public int countryIndex;

    //评估记录
    protected List<int> evaluateRecord;

    //箭矢计数
    protected int arrowCount;

    //局历史评估值
    protected List<int> bestEvaluate;

    //实力序列
    protected List<int> bestLev;

    //平均评估值
    protected List<int> avgEvaluate;

    //平均评估计数
    protected List<int> avgEvaluateCount;
    //记录上局的实力值
    protected List<int> lastLev;

    //AI配置数据
    protected List<WelromexAiData> aiMatchDatas;

    //初始化数据
    public virtual void InitData()
    {
    }

    //重置AI数据
    public virtual void ResetAiData()
    {
    }

    //计算AI评估值
    protected virtual void CalAiEvaluate()
    {
    }

    //是否是遇到了新的对手
    public bool IsOppotentNew(string name)
    {
        // A name counts as new when it is not among the recently met names in the inherited
        // lastRematchNames.
        return lastRematchNames.IndexOf(name) < 0;
    }//是否是遇到了新的对手

    //产生对手形象：服装、武器、国家
    public virtual void GeneralCountry(string name)
    {
        if (IsOppotentNew(name))
        {
            // Only a new name gets a fresh random country; a repeat keeps the previous
            // countryIndex.
            countryIndex = UnityEngine.Random.Range(0, CountryManager.GetCountryCount());

            // The list holds the five most recent names, dropping the oldest when a sixth arrives.
            if (lastRematchNames.Count < 5)
            {
                lastRematchNames.Add(name);
            }
            else
            {
                lastRematchNames.RemoveAt(0);
                lastRematchNames.Add(name);
            }
        }
    }//产生对手形象：服装、武器、国家

    //-----------------------------------

    public WelromexAiData GetAiMatchData(int lev)
    {
        // lev is 1-based.
        return aiMatchDatas[lev - 1];
    }//获取AI配置数据

    public int GetAiMatchDataCount()
    {
        return aiMatchDatas.Count;
    }//获取AI数据条数

    protected virtual int CalAiLevEvaluate(float score, float wind, float distance, float move, float shootInterval = 0, float totoalTime = 0)
    {
        return 0;
    }//计算AI实力评估

    //============每一次计算评估值======
    protected virtual int CalOneArrowEvaluate(float score, float wind, float distance, float move)
    {
        // Multiplies the score by wind, distance and movement factors, then truncates. Example:
        // score 10, wind 2, distance 20, move 0 gives 10 × 1.2 × 2.0 × 1.0 = 24. A move of 30
        // gives a movement factor of 1 + 0.1 × 30 / 10 = 1.3, and any move above 50 uses 1.1.
        float windCoffi = 0.1f;
        float distCoffi = 0.3f;
        float moveCoffi = 0.1f;

        float basedist = 10.0f;
        float windAngle = 60.0f;
        float movedist = 10.0f;

        float total;
        float windParam;
        if (move > 50.0f)
        {
            windParam = 1.1f;
        }
        else if (move == 0)
        {
            windParam = 1.0f;
        }
        else
        {
            windParam = 1.0f + moveCoffi * (windAngle - move) / movedist;
        }

        total = score * (1.0f + windCoffi * wind) * (1.0f + distCoffi * (distance - basedist) / basedist) * windParam;

        return (int)total;
    }//============每一次计算评估值======

    //设置对手pk记录
    protected virtual void UpdateLastAiLev(int newLev, int id)
    {
    }//设置对手pk记录

    protected virtual int CalPlayPreBestLev(int gameLev)
    {
        int level = 1;
        WelromexAiData aimatchData = aiMatchDatas[gameLev - 1];
        // Counts thresholds met in order, starting from 1 and stopping at the first one missed.
        // With minEvaluate 0, 100, 200, 300, 400 and a best of 250, level becomes 4. The result is
        // then kept within 2 to Count − 1.
        for (int i = 0; i < aimatchData.matchData.Count; i++)
        {
            if (bestEvaluate[gameLev - 1] < aimatchData.matchData[i].minEvaluate)
            {
                break;
            }
            else
            {
                level++;
            }
        }
        //容错
        if (level > aimatchData.matchData.Count - 1)
        {
            level = aimatchData.matchData.Count - 1;
        }
        else if (level == 1)
        {
            level = 2;
        }

        return level;
    }//计算历史最高实力序列值


    //计算实力序列值 

    public virtual int CalPlayAvgLev(int gameLev)
    {
        // Same threshold walk as CalPlayPreBestLev, but over the average evaluation; the result is
        // at least 2, which CalPlayerWinRate relies on for its index.
        int level = 1;
        WelromexAiData aimatchData = aiMatchDatas[gameLev - 1];
        for (int i = 0; i < aimatchData.matchData.Count; i++)
        {
            if (avgEvaluate[gameLev - 1] < aimatchData.matchData[i].minEvaluate)
            {
                break;
            }
            else
            {
                level++;
            }
        }

        if (level > aimatchData.matchData.Count - 1)
        {
            level = aimatchData.matchData.Count - 1;
        }
        else if (level == 1)
        {
            level = 2;
        }

        return level;
    }//计算实力序列值

    protected bool CheckFirstPlayInThisLev()
    {
        // A best evaluation of 0 or less counts as first play of this level. Level 1 gets AI 1,
        // level 2 a random 2 to 4 (integer maximum excluded), and higher levels get 4;
        // ResetAiMatch then returns without the usual adjustment.
        if (bestEvaluate[curGameLev - 1] <= 0)
        {
           if (curGameLev == 1)
            {
                curAiLev = 1;
            }
            else if (curGameLev == 2)
            {
                curAiLev = Random.Range(2, 5);
            }
            else
            {
                curAiLev = 4;
            }
            UpdateLastAiLev(curAiLev, curGameLev);
            return true;
        }
        return false;
    }//检查第一次玩这个等级的游戏

    public virtual void ResetAiMatch()
    {
        if (CheckFirstPlayInThisLev()) return;

        // Both levels come from the player's evaluations; the average level also sets the win-rate
        // threshold.
        int prePlayBestLev = CalPlayPreBestLev(curGameLev);
        int avgPlayLev = CalPlayAvgLev(curGameLev);
        float winRateValve = CalPlayerWinRate(avgPlayLev);
        // For example, a threshold of 0.4 gives floor(2.5) + 1 = 3, which widens the losing streak
        // tolerated before the AI level drops.
        winRateAdjust = Mathf.FloorToInt(1f / winRateValve) + 1;
        // At or above the threshold the AI level tends upward; below it, the AI level is lowered.
        if (winRate[curGameLev - 1] >= winRateValve)
        {
            isWin = true;
            GeneralAiBehavio(true);
            GenerateAiLevOverExpectWinRate(prePlayBestLev, avgPlayLev);
        }
        else
        {
            isWin = false;
            GeneralAiBehavio(false);
            GenerateAiLevBellowExpectWinRate(prePlayBestLev, avgPlayLev);
        }
        // Clamping runs after either branch, before the save hook.
        CorrectLastAiLev();
        SaveLastLevs();
    }

    protected void CorrectLastAiLev()
    {
        WelromexAiData aimatchData = aiMatchDatas[curGameLev - 1];
        // The subtractions in the Generate methods can push the value below 1, so it is clamped to
        // 1 to Count before becoming curAiLev.
        if (lastLev[curGameLev - 1] < 1)
        {
            lastLev[curGameLev - 1] = 1;
        }
        else if (lastLev[curGameLev - 1] > aimatchData.matchData.Count)
        {
            lastLev[curGameLev - 1] = aimatchData.matchData.Count;
        }
        curAiLev = lastLev[curGameLev - 1];
    }

    //高于预期达标率时，产生AI实力值：传入的参数为最高历史评估值的实力序列、平均评估值的实力序列
    private void CalAiLevAfterWinOverExpect(int prePlayBestLev, int avgPlayLev)
    {
        if (curGameLev <= 2)
        {
            // On levels 1–2, for the first two plays, the AI is set 1 or 2 below the average level
            // rather than raised.
            if (playCount[curGameLev - 1] < 2)
            {
                int LevBounds = 3;
                lastLev[curGameLev - 1] = avgPlayLev - Random.Range(1, LevBounds);
            }
            else
            {
                CalCommonAiLevAfterWinOverExpect(prePlayBestLev);
            }
        }
        else
        {
            CalCommonAiLevAfterWinOverExpect(prePlayBestLev);
        }
    }

    private void CalCommonAiLevAfterWinOverExpect(int prePlayBestLev)
    {
        // Raises the AI to the best level, or by one if it is already at or above it.
        if (lastLev[curGameLev - 1] < prePlayBestLev)
        {
            lastLev[curGameLev - 1] = prePlayBestLev;
        }
        else
        {
            lastLev[curGameLev - 1] += 1;
        }
    }
    //高于预期达标率时，产生AI实力值-战败的时候：传入的参数为最高历史评估值的实力序列、平均评估值的实力序列

    private void CalAiLevAfterFailedOverExpect(int prePlayBestLev, int avgPlayLev)
    {
        // Streaks down to −winRateAdjust keep the level. Below that, the step is ≤ 0: adjust 3
        // with streak −5 gives −1, so the level is best − 1, or 1 to 2 under the average if that
        // is lower.
        if (winStreak[curGameLev - 1] >= -winRateAdjust)
        {
            lastLev[curGameLev - 1] = lastLev[curGameLev - 1];
        }
        else
        {
            int evaluateStep = winStreak[curGameLev - 1] + winRateAdjust + 1;
            lastLev[curGameLev - 1] = prePlayBestLev + evaluateStep;
            if (lastLev[curGameLev - 1] < avgPlayLev)
            {
                int LevBounds = 3;
                lastLev[curGameLev - 1] = avgPlayLev - Random.Range(1, LevBounds);
            }
        }
    }

    //高于预期达标率时，产生AI实力值
    protected void GenerateAiLevOverExpectWinRate(int prePlayBestLev, int avgPlayLev)//传入参数为最高历史评估值的实力序列、平均评估值的实力序列
    {
        // A positive streak takes the winning path; zero or negative takes the losing path.
        if (winStreak[curGameLev - 1] > 0)
        {
            CalAiLevAfterWinOverExpect(prePlayBestLev, avgPlayLev);
        }
        else
        {
            CalAiLevAfterFailedOverExpect(prePlayBestLev, avgPlayLev);
        }
    }
    //低于预期达标率时，产生AI实力值-连胜的时候：传入的参数为最高历史评估值的实力序列、平均评估值的实力序列

    private void CalAiLevAfterWinBellow(int prePlayBestLev, int avgPlayLev)
    {
        // A streak above 5 sets the best level. Otherwise the level is the average minus 1 to 3 on
        // levels 1–3, or minus 0 to 3 on later levels.
        if (winStreak[curGameLev - 1] > 5)//连胜超过5局
        {
            lastLev[curGameLev - 1] = prePlayBestLev;
        }
        else if (curGameLev >= 1 && curGameLev <= 3)//前3关
        {
            int LevBounds = 4;
            int randLev = Random.Range(1, LevBounds);
            lastLev[curGameLev - 1] = avgPlayLev - randLev;
        }
        else
        {
            int LevBounds = 4;
            int randLev = Random.Range(0, LevBounds);
            lastLev[curGameLev - 1] = avgPlayLev - randLev;
        }
    }

    //低于预期达标率时，产生AI实力值-战败的时候：传入的参数为最高历史评估值的实力序列、平均评估值的实力序列

    private void CalAiLevAfterFailBellow(int prePlayBestLev, int avgPlayLev)
    {
        // If the AI was above the player's average, it is reset to 1–3 below it (0–3 after level
        // 2); otherwise it drops by 1 to 3 from where it was.
        if (lastLev[curGameLev - 1] > avgPlayLev)
        {
            if (curGameLev >= 1 && curGameLev <= 2)//前2关
            {
                int LevBounds = 4;
                int randLev = Random.Range(1, LevBounds);
                lastLev[curGameLev - 1] = avgPlayLev - randLev;
            }
            else
            {
                int LevBounds = 4;
                int randLev = Random.Range(0, LevBounds);
                lastLev[curGameLev - 1] = avgPlayLev - randLev;
            }
        }
        else
        {
            int LevBounds = 4;
            int randLev = Random.Range(1, LevBounds);
            lastLev[curGameLev - 1] -= randLev;
        }
    }
    //低于预期达标率时，产生AI实力值

    protected void GenerateAiLevBellowExpectWinRate(int prePlayBestLev, int avgPlayLev)//传入参数为最高历史评估值的实力序列、平均评估值的实力序列
    {
        if (winStreak[curGameLev - 1] > 0)
        {
            CalAiLevAfterWinBellow(prePlayBestLev, avgPlayLev);
        }
        else
        {

            CalAiLevAfterFailBellow(prePlayBestLev, avgPlayLev);
        }
    }


    protected virtual void SaveLastLevs()
    {
    }

    //产生玩家的达标率
    private float CalPlayerWinRate(int avgPlayLev)
    {
        // The floor applies only when IsEquipOverThreshold is true, which the base version never
        // is. The result is the larger of the floor and the reWinRate of the average level's
        // entry.
        float winRateFloor = 0;
        if (IsEquipOverThreshold())
        {
            winRateFloor = GameConfig.winRateWhenOverThreshold;
        }

        WelromexAiData aimatchData = aiMatchDatas[curGameLev - 1];
        // avgPlayLev comes from CalPlayAvgLev, which returns at least 2, so this reads the second
        // entry or later.
        float reWinRate = aimatchData.matchData[avgPlayLev - 1].reWinRate;
        if (reWinRate >= winRateFloor)
        {
            return reWinRate;
        }
        else
        {
            return winRateFloor;
        }
    }//装备到达阈值时，达标率有下限



    //装备数值设置 是否装备到达最高阈值
    protected virtual bool IsEquipOverThreshold()
    {
        return false;
    }//装备数值设置 是否装备到达最高阈值

    public void RecordEvaluate(float score, float wind, float dist, float move)
    {
        evaluateRecord.Add(CalOneArrowEvaluate(score, wind, dist, move));
    }

    public virtual void BalanceEvaluate(bool result)
    {
    }

    //====================================
    //=======AI执行一箭实力值==============
    //====================================
    public virtual float CalAiOneShootResult()
    {
        // The AI's arrow score is random between minScore and maxScore of the entry for curAiLev,
        // which is 1-based.
        WelromexAiData aimatchData = aiMatchDatas[curGameLev - 1];
        GameAiMatch Ai = aimatchData.matchData[curAiLev - 1];
        return Random.Range(Ai.minScore, Ai.maxScore);
    }// AI执行一箭实力值
}
