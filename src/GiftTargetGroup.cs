/*
 * The gift-box table of the prize and gift levels (prefab "target/lipinggroup"): a BridleManager like
 * BottleTargetGroup. It puts a gift box on each place of the table, asks for one colour at a time
 * (ChangeGift, shown by GiftChange) and hands a hit box to GameControl.HitGiftTargetProc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiftTargetGroup : BridleManager {

	public const int giftScore = 10;    //射中一个礼物的得分
	private List<int> giftsFlag;        //每个位置上礼物的颜色，0 为空
	public GiftTargetType curIndicateType = GiftTargetType.blue;

	protected override void Init()
	{
		base.Init();
		giftsFlag = new List<int>();
	}

	void Start()
	{
		// Places one gift on each child of the table. With random arrangement or no colour list,
		// the colour is 1 to 3, since the int Random.Range excludes its maximum. Otherwise the
		// colours cycle: a list [1,2] over 5 places gives 1,2,1,2,1.
		SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.gift, GameDataManager.GetGameLevData().specId);
		for (int i = 0; i < transform.childCount; ++i)
		{
			GiftTargetType type;
			if (targetData.arrayType == TargetArrayType.random || targetData.color.Count == 0)
			{
				type = (GiftTargetType)Random.Range(1, 4);
			}
			else
			{
				type = (GiftTargetType)targetData.color[i % targetData.color.Count];
			}
			CreateAGift(i, type);
		}
		// SetPrize acts only in draw-prize mode.
		SetPrize(transform.childCount);
	}

	void CreateAGift(int pos, GiftTargetType type)
	{
		// Adding 0 first keeps giftsFlag indexed by place, so places must be created in order from
		// 0. A gift that fails to create leaves its place empty.
		giftsFlag.Add(0);
		GameObject gift = SpecicalTargetsData.CreateNewGift(type);
		if (gift == null)
		{
			return;
		}
		gift.transform.SetParent(transform.GetChild(pos), false);
		gift.transform.localPosition = Vector3.zero;
		GiftTarget giftTarget = gift.AddComponent<GiftTarget>();
		giftTarget.group = this;
		giftTarget.pos = pos;
		giftsFlag[pos] = (int)type;
	}

	//换一个要射的礼物颜色，优先选桌上还有的
	public GiftTargetType ChangeGift()
	{
		// Picks uniformly among the boxes still on the table, so a colour with more boxes is
		// likelier: flags [1,1,2,0] give type 1 two times in three.
		List<int> onTable = giftsFlag.FindAll(flag => flag > 0);
		if (onTable.Count > 0)
		{
			curIndicateType = (GiftTargetType)onTable[Random.Range(0, onTable.Count)];
		}
		else
		{
			curIndicateType = (GiftTargetType)Random.Range(1, 4);
		}
		return curIndicateType;
	}

	//pos 位置上的礼物被射中
	public void HitGiftAtPos(int pos)
	{
		int type = giftsFlag[pos];
		// 0 means an empty or already-hit place, so a second hit there does nothing.
		if (type == 0)
		{
			return;
		}
		MusicManager.PlaySoundWithEvent(SoundEvent.hitBoli);
		SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.gift, GameDataManager.GetGameLevData().specId);
		// Scores when the level shows no indicator or the colour matches; otherwise the error hint
		// is shown. In both cases the place is emptied.
		if (targetData.indicate == IndicateType.noIndicate || type == (int)curIndicateType)
		{
			gameControl.HitGiftTargetProc(giftScore);
			GameLevTargetManager.CheckHitColorGift(type);
		}
		else
		{
			gameControl.GetGameUi().ShowHitErrorGift();
		}
		RemoveGiftAtPos(pos);
	}

	public void RemoveGiftAtPos(int pos)
	{
		giftsFlag[pos] = 0;
	}

	//获取桌上的礼物数量
	public int GetGiftCountOnTheTable()
	{
		return giftsFlag.FindAll(flag => flag > 0).Count;
	}
}

//桌上的一个礼物：被箭射中时告诉礼物桌
public class GiftTarget : MonoBehaviour
{
	public GiftTargetGroup group;
	public int pos;

	public void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag.CompareTo("Arrow") == 0)
		{
			group.HitGiftAtPos(pos);
			// Deactivating at once stops further triggers; the object is destroyed one second
			// later.
			gameObject.SetActive(false);
			Destroy(gameObject, 1);
		}
	}
}
