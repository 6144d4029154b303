/*
 * Rewards the first level-up only when the event is checked: it grants equip 2, makes it the
 * current bow, shows the btmGiveAway border and closes the event.
 */
using UnityEngine;

// 可订阅此类
public class FirstLevupSubscriber : GameEventSubscriber
{

	public Canvas cvsParent;

	public FirstLevupSubscriber(){}
	
	// 事件通知时不处理
	public override void DealWithEventWhenNotice ()
	{
	}
	
	// 处理事件，获得 小手
	public override void DealWithEventWhenCheck ()
	{
		// 获得小手弓
		int equipId = 2;
		EquipDataManager.ObtainEquip(equipId);
		EquipDataManager.SetCurEquipId(EquipType.bow, equipId, true);
		UIBaseManager.PushNewBorder ("btmGiveAway", cvsParent.transform, BorderShowMode.scaleUp, null);

		GameEventManager.OverEvent (GameEventType.firstLevup);
	}
}
