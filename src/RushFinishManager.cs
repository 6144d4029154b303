/*
 * Finish screen for a rush match. Unity's enable, disable and update callbacks drive the base
 * class procedures, while the result, the local player's slot and both scores come from
 * RushDataManager's static state. After a delay the back button appears, and the play-again button
 * appears only if the player's gold still covers the current level's fee.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RushFinishManager : ClassicFinishManager {

	private void OnEnable()
	{
		StartProc();
	}
	
	private void OnDisable()
	{
		UIBaseManager.OnDisableProc();
	}
	
	private void Update()
	{
		UpdateProc();
	}
	
	// 比赛结果
	protected override GameResult GetResult()
	{
		return RushDataManager.gameResult;
	}
	
	// 获得玩家
	protected override int GetSelf()
	{
		return RushDataManager.GetCurRushData().self;
	}

	// 获得玩家的得分
	public override int GetPlayerScore(int index)
	{
		int score;
		// An index equal to the local player's slot gives the player's score; every other index
		// gives the opponent's score.
		if (self == index) // 是自己
		{
			score = RushDataManager.selfScore;
		} else { 
			score = RushDataManager.otherScore;
		}
		return score;
	}

	/// <summary>
	/// 点击按钮：再来一次
	/// </summary>
	public override void ClickBtnPlayAgain()
	{
		UIBaseManager.RemoveCurUI();
		UIBaseManager.PushAndGotoCvs("cvsRushMatch", true,false);

		Android_Unity_Ads.ChaPing_Id = 1002;
		Android_Unity_Ads.ChaPingShow();
	}
	
	// 倒计时后可显示
	protected override IEnumerator ShowPlayAgainDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		// 钱够了才能再来一次
		if(RushDataManager.GetCurRushData().fee <= GameDataManager.gold)
		{
			btnPlayAgain.gameObject.SetActive(true);
		}
		btnBack.gameObject.SetActive(true);
		isCanBack = true;
	}
}
