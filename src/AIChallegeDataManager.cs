/*
 * Keeps the static state of the AI opponents in a challenge: the simulated players, a ranking of
 * their ids ordered by total rings, and the ids that can still shoot. Callers clear it with
 * InitAiData and build players with GeneralAiPlayerByLev. For each round they call
 * InitDataForNewRound, then RefreshRoundArrowData once per arrow. Each arrow moves the shooter up
 * the ranking, drops finished players and raises the round-complete and game-over flags. GetRank
 * and GetIdByRank read the ranking, where the last slot is first place.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIChallegeDataManager
{
	static List<AIPlayer> aiPlayerList = new List<AIPlayer>();
	public static int playerCount = 24;
	//for insert sort
	static List<int> sortResult = new List<int>();	
	public static GameLevData gameLevData;
	
	public static int curRoundArrows = 0;
	/// <summary>
	/// Ids of players that still have arrows; only these shoot, and each is removed when it
	/// finishes.
	/// </summary>
	static List<int> uncomplPlayers = new List<int>();
	public static bool isRoundArrowCompelete = false;
	public static bool isRoundCompelete = false;
	public static bool isGameOver = false;
	public static bool isChallengeAIReady = false;
	
	public static void InitAiData()
	{
		// Everything is cleared because GeneralAiPlayerByLev only appends; without this call the
		// lists would grow on every new challenge.
		aiPlayerList.Clear();
		
		sortResult.Clear();
		uncomplPlayers.Clear();


		isRoundArrowCompelete = false;
		isGameOver = false;
		isRoundCompelete = false;
		isChallengeAIReady = false;
		curRoundArrows = 0;
	}

	static void GeneralAiPlayer()
	{
		for(int i=0;i<playerCount;i++)
		{
			AIPlayer p = new AIPlayer();
			p.InitData(i);
			aiPlayerList.Add(p);			
			
			sortResult.Add(i);						
			uncomplPlayers.Add(i);						
		}		
	}

	/// <summary>
	/// With 24 players, topPercent is 2 and middlePercent is 10. Two distinct random ids get one
	/// level above the player's level and ten other ids get a lower level. The remaining twelve
	/// keep the player's level, or one below it when the player is in the last band. Example at
	/// level 5 of more than 5 bands: the top two get 6, the ten get 3 or 4, the rest get 5.
	/// </summary>
	public static void GeneralAiPlayerByLev(int ring)
	{		
		int topPercent = playerCount / 10;
		int bottomPercent = playerCount / 2;		
		int middlePercent = playerCount - topPercent - bottomPercent;

		int levOfPlayer = GetPlayerLev(ring);
		int maxLow = levOfPlayer - 2;
		int minUp = levOfPlayer + 1;
		// The last band has nothing above it, so the top players share the player's own band.
		if(levOfPlayer == GameConfig.challegeLevValue.Length)
		{
			minUp = levOfPlayer;
		}

		if(levOfPlayer <= 2)
		{
			maxLow = 1;
		}

		List<int> topIndexs = new List<int>();
		List<int> btmIndexs = new List<int>();

		int tempI = topPercent;
		while(tempI > 0)
		{
			// Draws repeat until the id is new, so each set holds distinct ids and the two sets
			// never overlap.
			int randomInt = Random.Range(0,playerCount);
			if(topIndexs.IndexOf(randomInt) < 0)
			{
				topIndexs.Add(randomInt);
				tempI --;
			}
		}

		tempI = middlePercent;
		while(tempI > 0)
		{
			int randomInt = Random.Range(0,playerCount);
			if(topIndexs.IndexOf(randomInt) < 0 && btmIndexs.IndexOf(randomInt) < 0)
			{
				btmIndexs.Add(randomInt);
				tempI --;
			}
		}

		for(int i=0;i<playerCount;i++)
		{
			AIPlayer p = new AIPlayer();
			p.InitData(i);
			aiPlayerList.Add(p);			
			
			sortResult.Add(i);						
			uncomplPlayers.Add(i);			
			int levOfPlaer = levOfPlayer;
			if(GameConfig.challegeLevValue.Length == levOfPlayer)
			{
				levOfPlaer = levOfPlayer - 1;
			}
			if(topIndexs.IndexOf(i) >= 0)
			{
				levOfPlaer = minUp;
			}
			else if(btmIndexs.IndexOf(i) >= 0)
			{
				if(maxLow < levOfPlayer -2)
				{
					levOfPlaer = maxLow;
				}
				else
				{
					// Unity's integer Random.Range excludes its upper bound, so this yields maxLow
					// up to levOfPlayer-1; at levels 1 and 2 maxLow is 1.
					levOfPlaer = Random.Range(maxLow, levOfPlayer);
				}
			}

			p.level = levOfPlaer;
			p.InitLevData();
		}		
		isChallengeAIReady = true;
	}
	/// <summary>
	/// Returns the 1-based band whose threshold first exceeds ring, or the last band once ring
	/// reaches every threshold. Example with thresholds 100, 200, 300: ring 150 gives 2 and ring
	/// 350 gives 3.
	/// </summary>
	static int GetPlayerLev(int ring)
	{
		for(int i=0;i<GameConfig.challegeLevValue.Length;i++)
		{
			if(ring < GameConfig.challegeLevValue[i])
			{
				return i+1;
			}
		}
		return GameConfig.challegeLevValue.Length;
	}

	public static void InitDataForNewRound()
	{	
		curRoundArrows = 0;

		isRoundCompelete = false;
		// Only unfinished players get their round counters reset; finished ones keep their last
		// round data.
		for(int i=0;i<uncomplPlayers.Count;i++)
		{
			aiPlayerList[uncomplPlayers[i]].RefreshAiRoundData();
		}
		gameLevData = GameDataManager.GetGameLevData();
	}

	public static void RerfeshRoundData()
	{
		gameLevData = GameDataManager.GetGameLevData();
		isRoundArrowCompelete = false;
	}
		
	public static AIPlayer GetAiPlayerData(int id)
	{
		return aiPlayerList[id];
	}

	public static  int GetAiPlayerCount()
	{
		return aiPlayerList.Count;
	}

	public static void RefreshRoundArrowData()
	{
		curRoundArrows ++;
		int i = 0;
		// i advances only when nothing is removed, because RemoveAt shifts the next id into slot
		// i.
		while(i < uncomplPlayers.Count)
		{
			int tempIndex = uncomplPlayers[i];
			aiPlayerList[tempIndex].SimulateOneShoot(gameLevData.degreeOfDifficulty);
			MerchOneRstToSortList(tempIndex);		
			
			if(aiPlayerList[tempIndex].aiChallengeData.isFinish)
			{
				uncomplPlayers.RemoveAt(i);
				aiPlayerList[tempIndex].aiChallengeData.curArrowRing = 0;
			}
			else
			{
				i++;
			}

		}
		isRoundArrowCompelete = true;
		// The round ends once its arrowCount arrows are shot, and the game ends if this was
		// ChallengeDataManager's last round. The game also ends when no AI player has arrows left.
		if(curRoundArrows >= gameLevData.arrowCount)
		{
			isRoundCompelete = true;
			if(ChallengeDataManager.curIndex >= ChallengeDataManager.GetRoundDataCount()-1)
			{
				isGameOver = true;
			}						
		}

		if(uncomplPlayers.Count == 0)
		{
			isGameOver = true;
		}
	}
	
	//同时将成绩排序
	public static void MerchOneRstToSortList(int index)
	{
		int rings = aiPlayerList[index].aiChallengeData.totalRings;
		int sortIndex = sortResult.IndexOf(index);	
		int i = sortIndex + 1;
		for(;i<aiPlayerList.Count;i++)
		{
			if(rings <= aiPlayerList[sortResult[i]].aiChallengeData.totalRings)
			{
				break;
			}
				
		}
		i --;
		for(int j=sortIndex;j<i;j++)
		{
			sortResult[j] = sortResult[j+1];
		}
		sortResult[i] = index;		
	}

	public static int GetRank(int rings)
	{
		// index is the lower slot of the adjacent pair that brackets rings. With 24 players, index
		// 23 gives rank 1 and -1 gives rank 25.
		int index = BinarySearchOrder(rings,0,sortResult.Count -1);
		int rank = sortResult.Count - index;
		
		return rank;
	}

	//二分查找法
	static int BinarySearchOrder(int rings,int low,int high)
	{
		int middle = (low + high)/2; 
		int ringMiddle = aiPlayerList[sortResult[middle]].aiChallengeData.totalRings;
		int ringMore = aiPlayerList[sortResult[middle+1]].aiChallengeData.totalRings;
		
		if(rings >= ringMiddle && rings <= ringMore)
		{			
			return middle ;
		}
		//同样成绩往下插
		if(rings > ringMore)
		{
			low = middle + 2;
			if(low >= sortResult.Count -1)
			{
				ringMiddle = aiPlayerList[sortResult[low]].aiChallengeData.totalRings;
				if(rings >= ringMiddle)
				{
					return sortResult.Count - 1;
				}
				else
				{
					return sortResult.Count -2;
				}
			}			
		}
		else
		{
			high = middle -1;
			if(high <= 0)
			{
				return -1;
			}
		}

		return BinarySearchOrder(rings, low, high);

	}

	public static int GetIdByRank(int rank)
	{
		// Rank 1 maps to the last slot, which holds the highest total.
		int index = sortResult.Count - rank;
		return sortResult[index];
	}
}
