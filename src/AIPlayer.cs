/*
 * Simulates one AI archer. InitLevData precomputes a whole sequence of arrow results whose total
 * falls in the ring band of the archer's level. SimulateOneShoot replays that sequence one arrow
 * per call, spending an arrow each time and adding arrows for good (9 or 10) and perfect (11,
 * scored as 10) results until none are left. InitData must run first because it creates
 * aiChallengeData. CalOneShootResult(float) is a separate model that derives one result from
 * difficulty and the random traits rolled in InitData.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPlayer 
{
	int id;
	int normPlayProb = 100;//百份比	
	/// <summary>
	/// Width of the random drop below 11 for a normal shot before difficulty widens it.
	/// </summary>
	int normFluctuateRange = 1;//正常
	/// <summary>
	/// At 100 the difficulty terms in IsNormPlayer and both result methods become zero.
	/// </summary>
	int diffcultResistance;//难度抵抗比率	

	/// <summary>
	/// Target total and arrow count chosen by InitLevData.
	/// </summary>
	public int preTotalRings = 0;
	public int preTotalArrowCount = 0;

	/// <summary>
	/// Values 0 to 8 are ordinary arrows (10 minus the rings lost), 9 and 10 are good, and 11 is
	/// perfect.
	/// </summary>
	public List<int> arrowRst;//每支箭序列
	public ChallegeAIData aiChallengeData;

	public int level = 1;
	public string playerName = string.Empty;
	/// <summary>
	/// Builds arrowRst in three steps. It picks a target total and arrow count, then splits the
	/// arrows into good, perfect and ordinary ones whose bonus arrows account for every arrow
	/// beyond challengeArrowCount. Finally it orders them so the archer never runs out of arrows
	/// before the sequence ends.
	/// </summary>
	public void InitLevData()
	{
				
		arrowRst = new List<int>();
		// Past the last band arrowRst stays empty, so every simulated shot scores 0.
		if(level > GameConfig.challegeLevValue.Length)
		{
			return;
		}

		int leftLev = 0;
		if (level > 1)
		{
			leftLev = GameConfig.challegeLevValue[level-2];
		}
		int rightLev = GameConfig.challegeLevValue[level-1];
		// The target lies in [lower threshold, upper threshold), with a lower bound of 0 for level
		// 1.
		preTotalRings = Random.Range(leftLev, rightLev);
		Debug.Log("preTotalRings=" + preTotalRings);

		// At least ceil(target/10) arrows are needed; 87 rings gives 9. Then 1 to 4 extra arrows
		// (0 to 2 near fullRings) are added and the count is clamped to [challengeArrowCount,
		// fullArrowCounts].
		int minArrowCount = preTotalRings / 10;
		if(preTotalRings % 10 > 0)
		{
			minArrowCount ++;
		}
		
		int addArrowMinNum;
		int addArrowMaxNum;
		if(preTotalRings >= ChallengeDataManager.fullRings - 3)
		{
			addArrowMinNum = 0;
			addArrowMaxNum = 2;
		}
		else
		{
			addArrowMinNum = 1;
			addArrowMaxNum = 4;
		}

		int addArrowNum = Random.Range(addArrowMinNum,addArrowMaxNum+1);		

		preTotalArrowCount = minArrowCount + addArrowNum;

		if(preTotalArrowCount > ChallengeDataManager.fullArrowCounts)
		{
			preTotalArrowCount = ChallengeDataManager.fullArrowCounts;
		}
		else if(preTotalArrowCount < GameConfig.challengeArrowCount)
		{
			preTotalArrowCount = GameConfig.challengeArrowCount;
		}


		// restArrowScore is how far the target falls short of 10 rings per arrow. leastDown is the
		// number of arrows beyond the base supply, which good and perfect shots must supply.
		int allArrowScore = preTotalArrowCount * 10;
		int restArrowScore = allArrowScore - preTotalRings;//二点桶的射箭数		
		int leastDown = preTotalArrowCount - GameConfig.challengeArrowCount;//每减10分需要增加一支箭
		
		//二点桶的相差个数限制 start		
		int minSucCount = (allArrowScore - preTotalRings)/2;
		int minAddCount  = leastDown / 2;
		if(leastDown % 2 > 0)
		{
			minAddCount ++;
		}

		if(minAddCount < preTotalArrowCount - minSucCount)
		{
			minAddCount = preTotalArrowCount - minSucCount;
		}
				
		int restTenCount = (allArrowScore - preTotalRings)/10;
		int maxAddCount = leastDown;


		if(preTotalArrowCount == ChallengeDataManager.fullArrowCounts)//从满分往下缩减
		{
			if(maxAddCount < preTotalArrowCount - restTenCount)
			{
				maxAddCount = preTotalArrowCount - restTenCount;
			}			
		}

		//二点桶的相差个数限制 end

		// 最后的模拟箭成绩有几支来自二点桶
		//保证PreTotalArrow 和PreArrow相符
		int realAddCount = -1;
		// realAddCount arrows will be good or perfect; the other notAddCount arrows are ordinary.
		if(minAddCount == maxAddCount)
		{
			realAddCount = minAddCount;
		}
		else
		{
			realAddCount = Random.Range(minAddCount, maxAddCount + 1);		
		}
		
		int notAddCount = preTotalArrowCount - realAddCount;//非二点桶的射箭数

		Debug.Log("realAddCount = :" + realAddCount);
		Debug.Log("notAddCount = :" + notAddCount);


		
		int allSeries = notAddCount * 10;

		int minAddTenCount = -1;
		int maxAddTenCount = -1; 
		int tempAddTenCount = -1;

		// Outside the full-count case this finds the smallest count t of good arrows with t +
		// 2*(realAddCount - t) == leastDown, since a good arrow earns one extra arrow and a
		// perfect one earns two. Example: realAddCount 3 and leastDown 4 give 6 for t=0, 5 for t=1
		// and 4 for t=2, so 2 good and 1 perfect.
		while(maxAddTenCount < realAddCount)
		{
			minAddTenCount ++;
			int minAddNineCount = realAddCount - minAddTenCount;

			if(preTotalArrowCount == ChallengeDataManager.fullArrowCounts)
			{
				if(minAddTenCount + minAddNineCount*2 < leastDown)
				{
					break;	
				}
				else
				{
					if(maxAddTenCount == -1)
					{
						maxAddTenCount = minAddTenCount;
					}
					if(tempAddTenCount >= realAddCount)
					{						
						break;//退出while循环
					}
					else
					{
						tempAddTenCount ++;
					}
				}
			}
			else
			{
				if(minAddTenCount + minAddNineCount*2 == leastDown)
				{
					if(maxAddTenCount == -1)
					{
						maxAddTenCount = minAddTenCount;
					}
					tempAddTenCount = maxAddTenCount;
					break;//退出while循环
				}				
			}						
		}
		
		int highMinAddTenCount;
		int highMaxAddTenCount;
		int addTenCount;

		// allSeries is the most rings the ordinary arrows can lose, so any shortfall beyond it
		// must come from 9s, which lose one ring each. highMaxAddTenCount is the number of good
		// arrows, highMinAddTenCount the 9s among them and addTenCount the 10s.
		if(allSeries < restArrowScore)//常态理论成绩小于目标成绩		
		{
			int totalMin = restArrowScore - allSeries;
			
			if(tempAddTenCount > totalMin)
			{
				highMinAddTenCount = totalMin;
				highMaxAddTenCount = Random.Range(highMinAddTenCount,tempAddTenCount + 1);
				addTenCount = highMaxAddTenCount - highMinAddTenCount;
				
			}
			else
			{
				highMaxAddTenCount = tempAddTenCount;
				highMinAddTenCount = highMaxAddTenCount;		
				addTenCount = 0;
			}			
		}
		else
		{
			int maxSuccCount = 2 * notAddCount;
			int highLimit = restArrowScore - maxSuccCount;
			if(tempAddTenCount <= highLimit)
			{
				highLimit = tempAddTenCount;
			}
			
			if(maxAddTenCount == tempAddTenCount)
			{
				highMaxAddTenCount = maxAddTenCount;
			}
			else
			{
				highMaxAddTenCount = Random.Range(maxAddTenCount,highLimit + 1);
			}
			highMinAddTenCount = Random.Range(0,highMaxAddTenCount+1);
			addTenCount = highMaxAddTenCount - highMinAddTenCount;
		}
						

	
		int addNineCount = realAddCount - highMaxAddTenCount;
		// Each 9 covers one ring of the shortfall, and the ordinary arrows must lose the rest.
		int preSeriesAdd = restArrowScore - highMinAddTenCount;	

		
		List<int> arrowRstNoOrder = new List<int>();		
		
		int notAddSeriesMaxMin = 2;		
		int seriesLeftCount = notAddCount;
		// Each ordinary arrow loses 2 to 10 rings. seriesMax is the least it may lose so the later
		// arrows can absorb the rest at 10 each. seriesMin is the most it may lose while leaving 2
		// for each later arrow. Example: 20 rings over 3 arrows gives 2 to 10; losing 6 scores 4
		// and leaves 14 for 2 arrows.
		for(int i=0;i<notAddCount;i++)
		{
			int seriesMax = preSeriesAdd - (seriesLeftCount -1)*10 ;

			if(seriesMax < notAddSeriesMaxMin)
			{
				seriesMax  = notAddSeriesMaxMin;
			}
			else if(seriesMax > 10)
			{
				seriesMax = 10;
			}

			int seriesMin = preSeriesAdd - notAddSeriesMaxMin * (seriesLeftCount - 1);
			seriesMin = (seriesMin<=10)?seriesMin:10;//每箭至少有两环生命值

			int series = -1;
			if(seriesMin <= seriesMax)
			{
				series = seriesMax;
			}
			else
			{
				series = Random.Range(seriesMax,seriesMin + 1);
			}

			int tempData = 10 - series;
			arrowRstNoOrder.Add(tempData);
			preSeriesAdd -= series;
			seriesLeftCount --;
		}
		for(int i=0;i<highMinAddTenCount;i++)
		{
			arrowRstNoOrder.Add(9);
		}
		for(int i=0;i<addTenCount;i++)
		{
			arrowRstNoOrder.Add(10);
		}
		for(int i=0;i<addNineCount;i++)
		{		
			arrowRstNoOrder.Add(11);
		}
		
		int totalRings = 0;
		int lastNine = highMinAddTenCount;
		int lastTen = addTenCount;
		int lastPerf = addNineCount;
		int lastFault = notAddCount;
		// Arrows left in hand while ordering: an ordinary arrow uses one, a 9 or 10 leaves the
		// count unchanged and an 11 adds one. When the count reaches 1, the next arrow must be
		// good or perfect while any remain.
		int tempIteCount = GameConfig.challengeArrowCount;
		if(preTotalArrowCount != arrowRstNoOrder.Count)
		{
			preTotalArrowCount = arrowRstNoOrder.Count;
		}
		if(lastNine < 0 || lastTen < 0 || lastPerf < 0 || lastFault < 0)
		{
			Debug.Log("error, lastNine or lastTen or lastPerf or lastFault is small than 0");
			
		}
		for(int i=0;i<preTotalArrowCount;i++)
		{
			int rstCount = arrowRstNoOrder.Count;
			int getType = -1;
			bool isFault = false;

			if(tempIteCount == 1)
			{
				if(lastNine > 0 || lastTen > 0 || lastPerf > 0)
				{
					isFault = false;
					getType = GetAddType(ref lastNine, ref lastTen, ref lastPerf);
				}
				else
				{
					isFault = true;
				}
			}
			
			else if(lastNine == 0 && lastTen == 0 && lastPerf == 0)
			{
				isFault = true;						
			}
			else
			{
				
				int getFaultProb = Random.Range(0,lastFault + lastNine + lastTen + lastPerf);
				if(getFaultProb < lastFault)
				{
					// seriesLeftCount is already 0 after the loop above, so a draw that lands on
					// an ordinary arrow becomes a good or perfect one. Every good and perfect
					// arrow is therefore placed before the ordinary ones.
					if(seriesLeftCount == 0)
					{
						isFault = false;
						getType = GetAddType(ref lastNine, ref lastTen, ref lastPerf);
					}
					else
					{
						isFault = true;
					}
				}
				else if(getFaultProb >= lastFault && getFaultProb < lastFault + lastNine)
				{
					getType = 0;			
					isFault = false;
					
				}
				else if(getFaultProb >= lastFault + lastNine && getFaultProb < lastFault + lastNine + lastTen)
				{				
					getType = 1;			
					isFault = false;
					
				}
				else
				{						
					getType = 2;	
					isFault = false;
					
				}
			}
			tempIteCount --;
			int rstIndex;
			if(isFault)
			{				
				// Ordinary values were added first and are removed only here, so the first
				// lastFault entries are all ordinary.
				rstIndex = Random.Range(0,lastFault);
				
				if(rstIndex < 0 || rstIndex >= arrowRstNoOrder.Count)
				{					
					Debug.Log("error, index " + rstIndex + " is out of arrowRstNoOrder fault");
				}
				
				int rst = arrowRstNoOrder[rstIndex];
				{
					arrowRst.Add(rst);
					totalRings += rst;
				}
				lastFault --;
				
			}
			else if(getType == 0)//9
			{				
				rstIndex = arrowRstNoOrder.IndexOf(9);
				
				if(rstIndex < 0 || rstIndex >= arrowRstNoOrder.Count)
				{
					Debug.Log("error, index " + rstIndex + " is out of arrowRstNoOrder 9");					
				}
				{
					arrowRst.Add(9);
					totalRings += 9;
				}
				lastNine --;
				tempIteCount ++;
			}
			else if(getType == 1)//10
			{
				rstIndex = arrowRstNoOrder.IndexOf(10);
				
				if(rstIndex < 0 || rstIndex >= arrowRstNoOrder.Count)
				{					
					Debug.Log("error, index " + rstIndex + " is out of arrowRstNoOrder 10");	
				}
				{
					arrowRst.Add(10);
					totalRings += 10;
				}
				lastTen --;
				tempIteCount ++;
			}
			else
			{				
				rstIndex = arrowRstNoOrder.IndexOf(11);
				
				if(rstIndex < 0 || rstIndex >= arrowRstNoOrder.Count)
				{					
					Debug.Log("error, index " + rstIndex + " is out of arrowRstNoOrder 11");	
				}
				{
					arrowRst.Add(11);
					// A perfect arrow is stored as 11 but counts as 10 rings.
					totalRings += 10;
				}
				lastPerf --;
				tempIteCount += 2;
			}

			if(rstIndex >= 0)
			{
				arrowRstNoOrder.RemoveAt(rstIndex);
			}
		}
												

		Debug.Log("id :" + id + " realTotalRings = :" + totalRings);
	}
	/// <summary>
	/// Picks 0 (a 9), 1 (a 10) or 2 (an 11) at random and falls back to a kind that still has
	/// arrows. At least one of the three counts must be above zero, or it returns 0.
	/// </summary>
	int GetAddType(ref int lastNine, ref int lastTen, ref int lastPerf)
	{
		int getType = Random.Range(0,3);

		if(getType == 0 && lastNine == 0)
		{
			if(lastTen > 0)
			{
				getType = 1;
			}
			else
			{
				getType = 2;
			}
		}
		if(getType == 1 && lastTen == 0)
		{
			if(lastNine > 0)
			{
				getType = 0;
			}
			else
			{
				getType = 2;
			}
		}
		if(getType == 2 && lastPerf == 0)
		{
			if(lastTen > 0)
			{
				getType = 1;
			}
			else
			{
				getType = 0;
			}
		}
		return getType;
	}

	/// <summary>
	/// Both overloads roll the three random traits and reset the challenge record with
	/// challengeArrowCount arrows. This one takes the display name; the other builds "Player n"
	/// from the 1-based index.
	/// </summary>
	public void InitData(int index, string name)
	{
		id = index;
		normPlayProb = Random.Range(GameConfig.minNormPlayProb,GameConfig.maxNormPlayProb);
		normFluctuateRange = Random.Range(GameConfig.minNormFluctuateRange,GameConfig.maxNormFluctuateRange);		
		diffcultResistance = Random.Range(GameConfig.minDiffcultResistance,GameConfig.maxDiffcultResistance);		
		playerName = name;		
		aiChallengeData = new ChallegeAIData();
		aiChallengeData.round = 0;
		aiChallengeData.surplusArrowCount = GameConfig.challengeArrowCount;
		aiChallengeData.curRoundArrows = 0;
		aiChallengeData.totalArrows = 0;
		aiChallengeData.totalRings = 0;
		aiChallengeData.curArrowRing = 0;
		aiChallengeData.isFinish = false;
	}

	public void InitData(int index)
	{
		id = index;
		normPlayProb = Random.Range(GameConfig.minNormPlayProb,GameConfig.maxNormPlayProb);
		normFluctuateRange = Random.Range(GameConfig.minNormFluctuateRange,GameConfig.maxNormFluctuateRange);		
		diffcultResistance = Random.Range(GameConfig.minDiffcultResistance,GameConfig.maxDiffcultResistance);		
		playerName = "Player " + (index+1).ToString() ;		
		aiChallengeData = new ChallegeAIData();
		aiChallengeData.round = 0;
		aiChallengeData.surplusArrowCount = GameConfig.challengeArrowCount;
		aiChallengeData.curRoundArrows = 0;
		aiChallengeData.totalArrows = 0;
		aiChallengeData.totalRings = 0;
		aiChallengeData.curArrowRing = 0;
		aiChallengeData.isFinish = false;
	}


	/// <summary>
	/// Only the round fields change, so totals carry over between rounds.
	/// </summary>
	public void RefreshAiRoundData()
	{
		aiChallengeData.round = ChallengeDataManager.curIndex;
		aiChallengeData.curRoundArrows = 0;
	}

	/// <summary>
	/// Each shot spends one arrow. A 9 or 10 adds addArrowWhenGood and an 11 adds addArrowWhenPerf
	/// and scores 10; anything lower adds nothing. The archer is finished when no arrows are left,
	/// after which calls do nothing.
	/// </summary>
	public void SimulateOneShoot(float difficulty)
	{
		if(aiChallengeData.isFinish)
		{
			return;
		}
		int threadValue = CalOneShootResult();
		aiChallengeData.surplusArrowCount --;
		int arrowAddCount = 0;								
		if(threadValue >= 9 && threadValue < 11)
		{
			arrowAddCount = GameConfig.addArrowWhenGood;
			aiChallengeData.isCurArrowPerf = false;
		}
		else if(threadValue == 11)
		{
			arrowAddCount = GameConfig.addArrowWhenPerf;
			threadValue = 10;
			aiChallengeData.isCurArrowPerf = true;
		}

		aiChallengeData.curArrowRing = threadValue;
		aiChallengeData.totalRings += threadValue;
		aiChallengeData.surplusArrowCount += arrowAddCount;
		aiChallengeData.round = ChallengeDataManager.curIndex;
		aiChallengeData.curRoundArrows ++;
		aiChallengeData.totalArrows ++;	
	
		
		if(aiChallengeData.surplusArrowCount <= 0)
		{
			aiChallengeData.isFinish = true;
		}
	}		

	//难度系数从1.0 开始
	public int CalOneShootResult(float difficulty)
	{		
		// Rolls IsNormPlayer, then draws either a normal result near 11 or a low one from
		// CalFaultPalyResult.
		if(IsNormPlayer(difficulty))
		{
			return CalNormPalyResult(difficulty);
		}
		return CalFaultPalyResult(difficulty);	
	}

	/// <summary>
	/// The chance drops by 10 per unit of difficulty above 1, scaled by the unresisted share, and
	/// never goes below 20. Example: 90, difficulty 2 and resistance 40 give 90-6=84, so a dice
	/// value of 0 to 84 counts as normal.
	/// </summary>
	bool IsNormPlayer(float difficulty)
	{
		int randomDice = Random.Range(0,100);

		if(difficulty < 1.0f)
		{
			difficulty = 1.0f;
		}
		int tempPlayProb = normPlayProb;
		float offSetProb = 10.0f;
		
		
		tempPlayProb -= Mathf.FloorToInt(offSetProb*(difficulty-1.0f) * (100 - diffcultResistance)/100);

		int downPlayProb = 20;
		if(tempPlayProb < downPlayProb)
		{
			tempPlayProb = downPlayProb;
		}
		return randomDice <= tempPlayProb;
	}

	/// <summary>
	/// The spread grows by 3 per unit of difficulty, scaled by the unresisted share, and is capped
	/// at 11. The result is 11 minus a draw in [0, spread), so a spread of 3 yields 9, 10 or 11.
	/// </summary>
	int CalNormPalyResult(float difficulty)
	{	
		if(difficulty < 1.0f)
		{
			difficulty = 1.0f;
		}
		int tempFlucRange = normFluctuateRange;
		float offSetFlucRange = 3.0f;

		tempFlucRange += Mathf.FloorToInt(offSetFlucRange*(difficulty-1.0f) * (100 - diffcultResistance)/100);

		if(tempFlucRange > 11)
		{
			tempFlucRange = 11;
		}
		int fluctuate = Random.Range(0,tempFlucRange);		

		return 11 - fluctuate; 
	}

	/// <summary>
	/// With spread s the result is drawn from 0 to 10-s, and at s=11 it is always 0. Example: s=3
	/// gives 0 to 7.
	/// </summary>
	int CalFaultPalyResult(float difficulty)
	{

		int tempFlucRange = normFluctuateRange;
		float offSetFlucRange = 3.0f;
		tempFlucRange += Mathf.FloorToInt(offSetFlucRange*(difficulty-1.0f) * (100 - diffcultResistance)/100);

		if(tempFlucRange > 11)
		{
			tempFlucRange = 11;
		}

		int ringLoss = 11 - tempFlucRange;
		if(ringLoss == 0)
		{
			return 0;
		}
		
		return Random.Range(0, ringLoss);		
	}

	/// <summary>
	/// Indexes by totalArrows, which SimulateOneShoot increments after each shot; it returns 0 once
	/// the sequence is used up.
	/// </summary>
	public int CalOneShootResult()
	{
		if(aiChallengeData.totalArrows < arrowRst.Count)
		{
			return arrowRst[aiChallengeData.totalArrows];
		}
		return 0;
	}
}
