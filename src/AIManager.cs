/*
 * Drives the AI side of a challenge from a scene object. During play it simulates one AI arrow per
 * call, started a frame later. ContinueAiPlay then lets the AI play the remaining rounds alone,
 * using ChallengeDataManager.curIndex as its round counter. It restores the saved value once the
 * AI game is over.
 */
using UnityEngine;
using System.Collections;

public class AIManager : MonoBehaviour 
{	
	private int playerRoundIndex;	//玩家结束时的回合，AI 借用回合序号模拟余下的回合，结束后还给玩家

	// Use this for initialization
	void Start () 
	{
		AIChallegeDataManager.InitDataForNewRound();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	//每轮开始模拟
	public void BeginAiPlayRound()
	{							
		AIChallegeDataManager.isRoundArrowCompelete = false;
		StartCoroutine(AiPlayRound());
	}
	//协程时保证模拟AI放在对方动作完成之后才开始
	IEnumerator AiPlayRound()
	{		
		yield return null; 
		AIChallegeDataManager.RefreshRoundArrowData();
	}

	public void ContinueAiPlay()
	{
		playerRoundIndex = ChallengeDataManager.curIndex;
		StartCoroutine(ContinueAiRoundWhenGameOver());		
	}
	IEnumerator ContinueAiRoundWhenGameOver()
	{
		yield return null;
		AiPlayGame();
	}


	/// <summary>
	/// Calls itself after each arrow and each finished round, so the rest of the game runs in one
	/// pass while isRoundArrowCompelete is set. Only when that flag is clear does it poll again 0.1
	/// seconds later.
	/// </summary>
	public void AiPlayGame()
	{
		if(AIChallegeDataManager.isGameOver)
		{
			ChallengeDataManager.curIndex = playerRoundIndex;
			return;
		}
		if(AIChallegeDataManager.isRoundCompelete)//某一轮完成
		{						
			ChallengeDataManager.curIndex++;
			AIChallegeDataManager.InitDataForNewRound();
			AiPlayGame();
			return;
		}

		if(AIChallegeDataManager.isRoundArrowCompelete)
		{	
			AIChallegeDataManager.isRoundArrowCompelete = false;
			AIChallegeDataManager.RefreshRoundArrowData();
			AiPlayGame();
		}
		else
		{			
			Invoke("AiPlayGame",0.1f);//0.1秒轮询
		}
	}

	public int CalRank(int rings)
	{								
		int rank =  AIChallegeDataManager.GetRank(rings);
		return rank;
	}

}
