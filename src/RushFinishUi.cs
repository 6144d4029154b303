/*
 * Rush variant of the classic finish UI: it supplies the result, scores, fee, reward and AI
 * matcher to the base class from RushDataManager and RushWelromexMatch. The award shown is twice
 * the level fee, the same figure the match screen shows. Buttons appear after a delay: rematch
 * needs enough gold for the fee, and play-again also needs the matcher to report the same
 * opponent.
 */
using UnityEngine;
using System.Collections;


public class RushFinishUi : ClassicFinishUi {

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
	
	protected override int GetAward()
	{
		return RushDataManager.GetCurRushData().fee * 2;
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
		Android_Unity_Ads.ChaPingShow ();
	}
	
	// 倒计时后可显示
	protected override IEnumerator ShowPlayAgainDelay(float delay)
	{
		yield return new WaitForSeconds(delay);


		if(RushDataManager.GetCurRushData().fee <= GameDataManager.gold)
		{
			btnRematch.gameObject.SetActive(true);
			if(GetAiMatch().isSameOppent)
			{
				btnPlayAgain.gameObject.SetActive(true);
			}
		}

		btnBack.gameObject.SetActive(true);
		isCanBack = true;
	}
	
	// AI匹配器
	protected override GameWelromexBase GetAiMatch()
    {
        return RushWelromexMatch.GetInstance();
    }
    protected override int GetReward()
    {
        return RushDataManager.GetCurRushData().reward;
    }

    // 每次比赛前设置先后手的顺序
    protected override void ReOrder()
    {
        // Sets self = 1 on the current level, so the next match keeps the same play order.
        RushDataManager.GeneneralPlayOrder();
    }

    protected override int GetFee()
    {
        return RushDataManager.GetCurRushData().fee;
    }
	
	// 判断能否解锁新装备
	protected override void CheckEquipPushWhenWin()
	{
		// The && short-circuits: if the first unlock check returns true, the second check does not
		// run. The level-up event is checked only when neither unlock check returns true.
		if (!equipUnlockEvent.CheckNewEquipUnlock(EquipUnlockCond.winMulti) && !equipUnlockEvent.CheckNewEquipUnlock(EquipUnlockCond.winTime))
		{
			GameEventManager.CheckHasEvent(GameEventType.levup, GetComponent<LevelUpSubscriber>());
		}
	}
}
