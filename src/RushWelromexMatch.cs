/*
 * Singleton AI matcher for rush mode that keeps per-level player statistics in PlayerPrefs lists
 * indexed by level id - 1. InitData parses the AI match data, derives the minimum evaluation for
 * each AI level and loads the saved lists. ResetAiData runs before each match. After the match,
 * BalanceEvaluate turns the recorded per-arrow values into an evaluation and updates the best,
 * average, best AI level and win statistics.
 */
using UnityEngine;
using System.Collections.Generic;

public class RushWelromexMatch : GameWelromexBase {
	
	/// <summary>
	/// Outside subclasses, GetInstance is the only way to get an instance; it creates one on the
	/// first call and returns that same object afterwards.
	/// </summary>
	protected RushWelromexMatch() {}
	
	private static RushWelromexMatch instance;
	
	public static RushWelromexMatch GetInstance()
	{
		if(instance == null)
		{
			instance = new RushWelromexMatch();
		}
		return instance;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public override void InitData()
	{
		aiMatchDatas = JsonUtil.ParseRushAiMatchADatas();
		// CalAiEvaluate reads each level from RushDataManager, so those levels must already be
		// loaded.
		CalAiEvaluate();
		
		bestEvaluate = new List<int>();
		bestEvaluate = PlayerPrefsX.GetIntList("bestRushEvaluates");
		
		bestLev = new List<int>();
		bestLev = PlayerPrefsX.GetIntList("bestRushLevs");
		
		avgEvaluate = new List<int>();
		avgEvaluate = PlayerPrefsX.GetIntList("avgRushEvaluates");

        avgEvaluateCount = new List<int>();
        avgEvaluateCount = PlayerPrefsX.GetIntList("avgRushEvaluateCount");
		
		winRate = new List<float>();
		winRate = PlayerPrefsX.GetFloatList("rushwinRates");
		
		playCount = new List<int>();
		playCount = PlayerPrefsX.GetIntList("RushLevPlayCounts");
		
		winCount = new List<int>();
		winCount = PlayerPrefsX.GetIntList("RushLevWinCounts");

		winStreak = new List<int>();
		winStreak = PlayerPrefsX.GetIntList("RushLevwinStreaks");

		lastLev = new List<int>();
		lastLev = PlayerPrefsX.GetIntList("RushLastLevs");

		lastRematchNames = new List<string>();

		// 当增添新关卡，初始化之前保存的记录都将被重置
		if (bestEvaluate.Count != aiMatchDatas.Count)
		{
			// Only the length of bestEvaluate is compared. When it differs from the AI data count,
			// every list is rebuilt with one default entry per level (1 for best level and last
			// level, 0 for the rest) and written back.
			bestEvaluate.Clear();
			bestLev.Clear();
			avgEvaluate.Clear();
            avgEvaluateCount.Clear();
			winRate.Clear();
			playCount.Clear();
			winCount.Clear();
			winStreak.Clear();
			lastLev.Clear();
			for (int i = 0; i < aiMatchDatas.Count; i++)
			{
				bestEvaluate.Add(0);
				bestLev.Add(1);
				avgEvaluate.Add(0);
                avgEvaluateCount.Add(0);
				winRate.Add(0f);
				playCount.Add(0);
				winCount.Add(0);
				winStreak.Add(0);
				lastLev.Add(1);
			}
			PlayerPrefsX.SetIntList("bestRushEvaluates", bestEvaluate);
			PlayerPrefsX.SetIntList("bestRushLevs", bestLev);
			PlayerPrefsX.SetIntList("avgRushEvaluates", avgEvaluate);
            PlayerPrefsX.SetIntList("avgRushEvaluateCount", avgEvaluateCount);
			PlayerPrefsX.SetFloatList("rushwinRates", winRate);
			PlayerPrefsX.SetIntList("RushLevPlayCounts", playCount);
			PlayerPrefsX.SetIntList("RushLevWinCounts", winCount);
			PlayerPrefsX.SetIntList("RushLevwinStreaks", winStreak);
			PlayerPrefsX.SetIntList("RushLastLevs", lastLev);
		}
	}
	
	/// <summary>
	/// 在开始一个新的比赛之前调用
	/// </summary>
	public override void ResetAiData()
	{
		// curGameLev must be set first, because AddPlayCount indexes playCount with it.
		this.curGameLev = RushDataManager.curLevel;
		ResetAiMatch();
		GetInstance().AddPlayCount();
		this.arrowCount = 0;
		this.evaluateRecord = new List<int>();
	}
	
	protected override void SaveLastLevs()
	{
		PlayerPrefsX.SetIntList("RushLastLevs", lastLev);
	}
	
	public void AddArrowCount()
	{
		this.arrowCount++;
	}
	
	
	public override void ResetAiMatch()
	{
		base.ResetAiMatch();

		PlayerPrefsX.SetIntList("RushLastLevs", lastLev);
	}

	public override void BalanceEvaluate(bool result)
	{
		int evaluateTotal = 0;
		for (int i = 0; i < evaluateRecord.Count; i++)
		{
			evaluateTotal += evaluateRecord[i];
		}
		// Example: a record of 3, 4 and 5 sums to 12, which gives an evaluation of 240.
		int newEvaluate = evaluateTotal * 20;
		
		CheckRushEvaluate(newEvaluate);
		UpdateAvgRushEvaluate(newEvaluate);
		// The best AI level can only rise after a win; the best and average evaluations update on
		// every result.
		if (result)
		{
			CheckBestRushLev(this.curAiLev, newEvaluate);
		}
		UpdatePlayWin(result);
	}
	
	protected override void UpdateLastAiLev(int newLev, int id)
	{
		lastLev[id - 1] = newLev;
		PlayerPrefsX.SetIntList("RushLastLevs", lastLev);
	}
	
	public bool CheckRushEvaluate(int newEvaluate)
	{
		if (newEvaluate > bestEvaluate[curGameLev - 1])
		{
			bestEvaluate[curGameLev - 1] = newEvaluate;
			PlayerPrefsX.SetIntList("bestRushEvaluates", bestEvaluate);
			return true;
		}
		return false;
	}
	
	public void UpdateAvgRushEvaluate(int newEvaluate)
	{

		// Once more than 3 results are counted, a result below 40% of the current average is
		// dropped as an outlier.
		if (newEvaluate < avgEvaluate[curGameLev - 1] * 0.4f && avgEvaluateCount[curGameLev - 1] > 3 )
		{
			return;
		}
		int num = avgEvaluateCount[curGameLev - 1];
        // The count is capped at avgEvaluateTotal - 1 before one is added, so the stored count
        // stops at avgEvaluateTotal and each new result keeps a weight of 1/avgEvaluateTotal.
        if (num >= GameConfig.avgEvaluateTotal)
        {
            num = GameConfig.avgEvaluateTotal - 1;
        }
        // Integer running average: an average of 200 over 4 results plus a new 300 gives (800 +
        // 300) / 5 = 220.
        avgEvaluate[curGameLev - 1] = (avgEvaluate[curGameLev - 1] * num + newEvaluate) / (num + 1);
        avgEvaluateCount[curGameLev - 1] = num + 1;
		PlayerPrefsX.SetIntList("avgRushEvaluates", avgEvaluate);
        PlayerPrefsX.SetIntList("avgRushEvaluateCount", avgEvaluateCount);
	}
	
	// 游玩次数＋1
	public void AddPlayCount()
	{
		this.playCount[this.curGameLev -1] += 1;
		PlayerPrefsX.SetIntList("RushLevPlayCounts", playCount);
	}
	
	// 更新游戏胜负记录
	public void UpdatePlayWin(bool result)
	{
		if (true == result)
		{
			// winStreak is positive for consecutive wins and negative for consecutive losses: a
			// win after -2 gives 1, and a loss after 3 gives -1.
			if (winStreak[curGameLev - 1] >= 0)
			{
				winStreak[curGameLev - 1] += 1;
			}
			else
			{
				winStreak[curGameLev - 1] = 1;
			}
			winCount[curGameLev - 1] += 1;
			PlayerPrefsX.SetIntList("RushLevWinCounts", winCount);
		}
		else
		{
			if (winStreak[curGameLev - 1] <= 0)
			{
				winStreak[curGameLev - 1] -= 1;
			}
			else
			{
				winStreak[curGameLev - 1] = -1;
			}
		}
		// Both counts are whole numbers, so the floors leave them unchanged; for example, 3 wins
		// in 4 plays gives a rate of 0.75.
		winRate[curGameLev - 1] = Mathf.Floor((float)(this.winCount[curGameLev - 1])) /Mathf.Floor( (float)(this.playCount[curGameLev - 1]));
		PlayerPrefsX.SetFloatList("rushwinRates", winRate);
		PlayerPrefsX.SetIntList("RushLevwinStreaks", winStreak);
	}
	
    // 更新实力等级
	public bool CheckBestRushLev(int newLev, int curEvaluate)
	{
		WelromexAiData matchData = aiMatchDatas[curGameLev - 1];
		// The new level must exceed the stored best, and the evaluation must reach the minEvaluate
		// of the entry at curAiLev - 1.
		if (newLev > this.bestLev[curGameLev - 1] && curEvaluate >= matchData.matchData[curAiLev - 1].minEvaluate)
		{
			bestLev[curGameLev - 1] = newLev;
			PlayerPrefsX.SetIntList("bestRushLevs", bestLev);
			return true;
		}
		return false;
	}
	
	// 计算1级ai难度，后面的参考1级来计算,分数后续需要根据难度做改变
	protected override int CalAiLevEvaluate(float score, float wind, float distance, float move, float shootInterval, float totoalTime)
	{
		float windOffset = 0.1f; 	// 偏离一个单位风向
		float distOffset = 0.3f; 	// 偏离一单位角弓到靶纸中心的距离
		float moveOffset = 0.1f; 	// 偏离一单位横向移动参数
		float initDist = 10f; 		// 角弓距离靶纸中心的初始值（10m）
		float initMove = 60f; 		// 角弓横向移动的初始值（60 mils/s）
		float moveUnitSize = 10f;
		
		// A distance of 20 gives 1 + 0.3 * 10 / 10 = 1.3, while the base distance of 10 gives 1.
		float distParm = 1f + distOffset * (distance - initDist) / initDist;
		float moveParm;
		// A move above 50 is fixed at 1.1 and a move of 0 gives 1; other values use the linear
		// formula, for example 40 gives 1 + 0.1 * 20 / 10 = 1.2.
		if (move > 50)
		{
			moveParm = 1.1f;
		}else if(move == 0)
		{
			moveParm = 1f;
		}
		else
		{
			moveParm = 1f + moveOffset * (initMove - move) / moveUnitSize;
		}
		// Counts the shots that fit in the total time, truncated: 45 seconds at 2 seconds each
		// gives 22.
		int arrowCount = (int)(totoalTime / shootInterval);
		
		// Example: score 8, wind 0, distance 10, move 0 and 22 arrows give 8 * 1 * 1 * 1 * 22 * 20
		// = 3520.
		float evaluate = score * (1 + windOffset * wind) * distParm * moveParm * arrowCount * 20f;
		return (int) evaluate;
	}

	// 计算每个ai难度的评估值,每一关要基于上一关计算
	protected override void CalAiEvaluate()
	{
		for (int i = 0; i < aiMatchDatas.Count; i++)
		{
			int lastLevEvaluate = 0;
			// AI data entry i pairs with rush level i + 1, whose wind, target distance and move
			// cycle feed the evaluation.
			RushData rushData = RushDataManager.GetRushData(i + 1);
			for (int j = 0; j < aiMatchDatas[i].matchData.Count; j++)
			{
				GameAiMatch matchData = aiMatchDatas[i].matchData[j];
				float averageTime = (matchData.maxShootInterval + matchData.minShootInterval) * 0.5f;
				float averageEvaluate = (matchData.minScore + matchData.maxScore) * 0.5f;
				
				int curLevEvaluate = CalAiLevEvaluate(averageEvaluate, rushData.minWind, rushData.distBridle, rushData.bridleMoveCycle, averageTime, GameConfig.rushTotalTime);
				
				// minEvaluate must rise within a level: if this AI level computes no more than the
				// previous value, it gets the previous value plus GameConfig.rushAiEvaAdjust, and
				// that assigned value becomes the next comparison base.
				if (lastLevEvaluate >= curLevEvaluate)
				{
					matchData.minEvaluate = lastLevEvaluate + GameConfig.rushAiEvaAdjust; // 解决同一关卡难度下，不同最小评估值导致的 "实力不成正比"问题
				}
				else
				{
					matchData.minEvaluate = curLevEvaluate;
				}
				lastLevEvaluate = matchData.minEvaluate;
			}
		}
	}

	// 计算ai每支箭的射击时间间隔，最小和最大时间间隔
	public float CalAiShootInterval()
	{
		// Reads the per-level AI data at curGameLev - 1 and curAiLev - 1.
		float minInterval = aiMatchDatas[curGameLev - 1].matchData[curAiLev - 1].minShootInterval;
		float maxInterval =  aiMatchDatas[curGameLev - 1].matchData[curAiLev - 1].maxShootInterval;
		return UnityEngine.Random.Range(minInterval, maxInterval);
	}
	
	// 装备是否满足条件(角弓满足条件)
	protected override bool IsEquipOverThreshold()
	{
		// Compares the id of the player's best owned bow with the level's threshold as plain
		// numbers.
		return EquipDataManager.GetBestOwnedEquip(EquipType.bow).id >= RushDataManager.GetCurRushData().threshold;
	}
}
