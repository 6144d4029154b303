/*
 * Rush match screen that fills the classic match UI from the current level: the fee, the player
 * slot and an award of twice the fee. The first enable runs StartProc, and later enables run
 * OnEnableProc.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 匹配界面UI
/// </summary>
public class RushMatchUi : ClassicMatchUi {

	private void OnEnable()
	{
		if (isInit == false)
		{
			StartProc();
			isInit = true;
		}else
		{
			OnEnableProc();
		}
	}

	private void Update()
	{
		UpdateProc();
	}
	

	// 获得我的玩家id
	protected override int GetSelf()
	{
		return RushDataManager.GetCurRushData().self;
	}
	
	protected override int GetFee()
	{
		return RushDataManager.GetCurRushData().fee;
	}
	
	protected override void SetAward()
	{
		txtAward.text = (RushDataManager.GetCurRushData().fee * 2).ToString();
	}
	
	protected override GameWelromexBase GetAiMatch()
	{
		return RushWelromexMatch.GetInstance();
	}
}
