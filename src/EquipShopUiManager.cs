/*
 * The equipment shop (canvas "cvsEquipShop", controller object "EQSUiControl"). It lists the
 * equipment of one type (bow, arrow, gear, sight) in EquipDataManager's show order, selects one, buys
 * it with its currency when there is enough, equips an owned one, starts the trial of the
 * recommended one after a video, and opens the free-unlock way of one that has an unlock condition.
 * Without enough of the currency, a buy opens that currency's shop (through the top bar), which calls
 * IapCallback after a purchase.
 * Its layout is found by name: palEquips (the list), txtName, txtPrice, txtGold, txtDiamond, btnBuy,
 * btnEquip, btnTry, btnFree and palSpec.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipShopUiManager : MonoBehaviour {

	/// <summary>
	/// Position in GetEquipGrpShow(curType), not an equipment id; GetSelectEquip reads that list at
	/// this position.
	/// </summary>
	public int index;                       //选中的装备在列表中的位置
	public EquipType curType = EquipType.bow;
	public GameObject equipItem;            //列表项模板（带 EquipItem）
	public ShopGuidSubscriber shopGuidSubscriber;
	public TresholdGuidSubscriber tresholdGuidSubscriber;
	public TopUiManager topUiManager;

	//界面用 SetActive 切换，每次进入都刷新
	void OnEnable()
	{
		// The list is rebuilt for curType on every enable. Each guide subscriber is given this
		// shop before the event manager checks for its event.
		ShowEquipType(curType);
		if (shopGuidSubscriber != null) {
			shopGuidSubscriber.equipShopUi = this;
			GameEventManager.CheckHasEvent(GameEventType.ShopGuid, shopGuidSubscriber);
		}
		if (tresholdGuidSubscriber != null) {
			tresholdGuidSubscriber.equipShopUi = this;
			GameEventManager.CheckHasEvent(GameEventType.ThresholdGuid, tresholdGuidSubscriber);
		}
	}

	//点击类型按钮：1 弓，2 箭，3 弓架，4 瞄准镜
	public void ClickBtnType(int type)
	{
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		// The button's parameter is cast straight to EquipType, so the buttons' values must match
		// the enum.
		ShowEquipType((EquipType)type);
	}

	public void ShowEquipType(EquipType type)
	{
		curType = type;
		List<int> equips = EquipDataManager.GetEquipGrpShow(type);
		Transform palEquips = transform.Find("palEquips");
		if (palEquips != null && equipItem != null) {
			// Destroy takes effect at the end of the frame, so the loop only counts the old
			// children. The new items get indexes 0 to n-1, matching the show list.
			for (int i = 0; i < palEquips.childCount; ++i) {
				Destroy(palEquips.GetChild(i).gameObject);
			}
			for (int i = 0; i < equips.Count; ++i) {
				GameObject item = Instantiate(equipItem, palEquips);
				item.GetComponent<EquipItem>().SetEquipShopUI(this);
				item.GetComponent<EquipItem>().index = i;
			}
		}
		// Selects the currently equipped item; a negative index from the lookup is clamped to the
		// first item.
		index = Mathf.Max(0, EquipDataManager.GetEquipShowIndex(type, EquipDataManager.GetCurEquipId(type)));
		SelectItem(index);
	}

	public EquipData GetSelectEquip()
	{
		// index must lie within the show list of curType, or the List indexer throws.
		return EquipDataManager.GetEquipData(EquipDataManager.GetEquipGrpShow(curType)[index]);
	}

	public void SelectItem(int idx)
	{
		index = idx;
		RefreshEquipInfo();
	}

	//特殊装备显示其说明
	public void ShowSpecEquip()
	{
		Transform palSpec = transform.Find("palSpec");
		if (palSpec != null) {
			palSpec.gameObject.SetActive(GetSelectEquip().isSpec == 1);
		}
	}

	public void RefreshEquipInfo()
	{
		// Button rules: Equip appears only for an owned item that is not current, Buy and Free are
		// exclusive through IsEquipFree, and Try appears only for an unowned recommended item
		// while CDManager allows it. For example, an owned, current, non-free item shows none of
		// the four buttons.
		EquipData equipData = GetSelectEquip();
		bool isOwned = EquipDataManager.IsOwnedEquip(equipData.id);
		bool isCur = EquipDataManager.GetCurEquipId(curType) == equipData.id;
		transform.Find("txtName").GetComponent<Text>().text = equipData.name;
		transform.Find("txtPrice").GetComponent<Text>().text = equipData.price.ToString();
		transform.Find("txtGold").GetComponent<Text>().text = GameDataManager.gold.ToString();
		transform.Find("txtDiamond").GetComponent<Text>().text = GameDataManager.diamond.ToString();
		transform.Find("btnEquip").gameObject.SetActive(isOwned && !isCur);
		transform.Find("btnBuy").gameObject.SetActive(!isOwned && !EquipDataManager.IsEquipFree(equipData.id));
		transform.Find("btnFree").gameObject.SetActive(EquipDataManager.IsEquipFree(equipData.id));
		transform.Find("btnTry").gameObject.SetActive(!isOwned && EquipDataManager.IsRecommendedEquip(curType, equipData.id)
			&& CDManager.IsNeedShowRecommendEquip(curType));
	}

	public void ClickBtnBuy()
	{
		EquipData equipData = GetSelectEquip();
		// A successful buy rebuilds the whole list so every item's state updates. A failed buy
		// opens the matching currency shop only when the item itself is buyable; otherwise nothing
		// happens.
		if (BuyEquip(equipData.id)) {
			MusicManager.PlaySoundWithEvent(SoundEvent.sale, -1);
			ShowEquipType(curType);
		} else if (EquipDataManager.IsEquipCanBuy(equipData.id)) {
			//钱不够：打开该货币的商店，买完后回调 IapCallback
			if (equipData.currency == CurrencyType.gold) {
				topUiManager.ClickCoinShop(this);
			} else {
				topUiManager.ClickDiamondShop(this);
			}
		}
	}

	//用装备的货币买下它：够钱才买，买下后拥有并装备上
	public static bool BuyEquip(int equipId)
	{
		// Shared with BuyEquipPush. The buyability check comes first, then the price is deducted
		// as a negative change whose result decides success. The equipment is obtained and the
		// purchase tracked only after payment.
		EquipData equipData = EquipDataManager.GetEquipData(equipId);
		if (!EquipDataManager.IsEquipCanBuy(equipId)) {
			return false;
		}
		bool isPaid = equipData.currency == CurrencyType.gold ? GameDataManager.ChangeGold(-equipData.price)
			: GameDataManager.ChangeDiamond(-equipData.price);
		if (!isPaid) {
			return false;
		}
		EquipDataManager.ObtainNewEquip(equipData);
		UmengTrack.Track(UmengTrack.TRACK_ID.BuyItem, 1, equipData.name, string.Empty, equipData.price, 0);
		return true;
	}

	public void ClickBtnEquip()
	{
		EquipData equipData = GetSelectEquip();
		if (EquipDataManager.IsOwnedEquip(equipData.id)) {
			MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
			EquipDataManager.SetCurEquipId(curType, equipData.id);
			RefreshEquipInfo();
		}
	}

	//试用推荐装备：先看视频
	public void ClickBtnTry()
	{
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		Android_Unity_Ads.ShiPin_Id = 8;
		Android_Unity_Ads.ShiPinShow();
	}

	//视频 8 播完
	public void clickTest()
	{
		// Choosing the timed trial here makes ViewVideoSuccessCallback take its timed branch.
		EquipDataManager.shopTryType = EquipTryType.time;
		int videoType = GameSDKManager.s_instance.CanShowVideo();
		GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTryEquip, this, videoType);
	}

	public void ViewVideoSuccessCallback()
	{
		EquipData equipData = GetSelectEquip();
		// A once-trial equips the item with a false flag and records the single try. A timed trial
		// starts the trial clock, equips the item and starts the expiry check.
		if (EquipDataManager.shopTryType == EquipTryType.once) {
			EquipDataManager.SetCurEquipId(equipData.type, equipData.id, false);
			EquipDataManager.TryOnce(equipData.id);
		} else {
			CDManager.BeginTryEquip(curType);
			EquipDataManager.SetCurEquipId(curType, equipData.id);
			// The coroutine runs on this component, so deactivating the shop's object stops the
			// expiry check.
			StartCoroutine(UIBaseManager.CheckTryTimeExpired(0.5f, curType, this));
		}
		RefreshEquipInfo();
	}

	public void ViewVideoFailedCallback()
	{
		UIBaseManager.PromptViewAdvFailed(transform.Find("btnTry").gameObject);
	}

	//免费获得：打开装备的解锁方式
	public void ClickBtnFree()
	{
		EquipData equipData = GetSelectEquip();
		// The border to open depends on the item's unlock condition. It is parented to the shop's
		// parent and must carry a FreeWayForEquip.
		string borderName = EquipDataManager.GetFreeUnlockBorderName(equipData.unlockCond);
		GameObject border = UIBaseManager.PushNewBorder(borderName, transform.parent, BorderShowMode.scaleUp, this);
		border.GetComponent<FreeWayForEquip>().InitEquipInfo(equipData.id, this);
	}

	//试用到期：换回最好的已有装备
	public void TryEquipExpiredCallback(EquipType type)
	{
		// Marks the recommendation expired and re-equips the best owned item of that type, then
		// rebuilds the list for curType, which may be a different type.
		EquipDataManager.ChangeRecommandStatus(type, EquipRecomStatus.expired);
		EquipDataManager.SetCurEquipId(type, EquipDataManager.GetBestOwnedEquip(type).id, true);
		ShowEquipType(curType);
	}

	public void TryEquipRefreshCallback()
	{
		// The countdown text lives under btnTry; without it, the refresh is skipped.
		Transform txtCutdown = transform.Find("btnTry/txtCutdown");
		if (txtCutdown != null) {
			txtCutdown.GetComponent<Text>().text = CDManager.TransToMSDataTime(CDManager.CalEquipTrySurplusTime(curType));
		}
	}

	//在金币商店买完后刷新
	public void IapCallback()
	{
		RefreshEquipInfo();
	}

	//引导：选中事件带来的装备
	public void EquipShopGuidEvent()
	{
		ShowGuidEquip(GameEventType.ShopGuid);
	}

	public void ThresholdGuidEvent()
	{
		ShowGuidEquip(GameEventType.ThresholdGuid);
	}

	void ShowGuidEquip(GameEventType type)
	{
		object data = GameEventManager.GetEventCondData(type);
		// The event data is a boxed equipment id; null or a value of zero or below is ignored.
		// ShowEquipType first selects the equipped item, and SelectItem then moves the selection
		// to the guided one.
		if (data == null || (int)data <= 0) {
			return;
		}
		EquipData equipData = EquipDataManager.GetEquipData((int)data);
		curType = equipData.type;
		ShowEquipType(curType);
		SelectItem(EquipDataManager.GetEquipShowIndex(curType, equipData.id));
		ShowSpecEquip();
	}
}
