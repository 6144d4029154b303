/*
 * Rush version of the matching screen: it supplies the current level's fee and player slot plus
 * the rush AI matcher singleton, and it runs StartProc only on the first enable.
 */
using UnityEngine;


public class RushMatching : ClassicMatching
{
	private void Update()
	{
		UpdateProc();
	}
	
	private void OnEnable()
	{
		if (isInit == false)
		{
			StartProc();
			isInit = true;
		}
		else
		{
			OnEnableProc();
		}
	}
	
	private void OnDisable()
	{
		UIBaseManager.OnDisableProc();
	}
	
	// 获得我的玩家id
	protected override int GetSelf()
	{
		return RushDataManager.GetCurRushData().self;
	}
	
	// 获得报名费
	protected override int GetFee()
	{
		return RushDataManager.GetCurRushData().fee;
	}
	
	protected override GameWelromexBase GetAiMatch()
	{
		return RushWelromexMatch.GetInstance();
	}
}
