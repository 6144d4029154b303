/*
 * Drives the equipment shop and the buy offer through their public calls on hand-built objects.
 * CreateShop makes the named Text and Button children the shop looks up, adds the shop and runs
 * one frame. Select switches the shown type and then selects by show index. The tests cover
 * buying, refused buys, equipping with persistence, special upgrades, the offer after an expired
 * trial, a revisit and the coin-shop detour when gold runs short.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EquipmentTests
{
	// The shop's canvas objects, found by name as the shop finds them.
	static EquipShopUiManager CreateShop()
	{
		// These child names must match the names the shop searches for, or its lookups find
		// nothing.
		GameObject shopObj = new GameObject("EQSUiControl");
		foreach (string name in new[] { "txtName", "txtPrice", "txtGold", "txtDiamond" })
		{
			new GameObject(name, typeof(Text)).transform.SetParent(shopObj.transform, false);
		}
		foreach (string name in new[] { "btnBuy", "btnEquip", "btnTry", "btnFree" })
		{
			new GameObject(name, typeof(Image), typeof(Button)).transform.SetParent(shopObj.transform, false);
		}
		EquipShopUiManager shop = shopObj.AddComponent<EquipShopUiManager>();
		// One frame lets the added component run its start-up before the tests call into it.
		Engine.Frame();
		return shop;
	}

	static void SetGold(int gold)
	{
		// Changes gold by the difference, so the total lands exactly on the target. For example,
		// holding 300 and wanting 1200 adds 900.
		GameDataManager.ChangeGold(gold - GameDataManager.gold);
	}

	static void Select(EquipShopUiManager shop, EquipType type, int equipId)
	{
		shop.ShowEquipType(type);
		// The shop selects by show index, so the equipment id is first translated for the type now
		// shown.
		shop.SelectItem(EquipDataManager.GetEquipShowIndex(type, equipId));
	}

	[Fact]
	public void BuyingTakesThePriceAndMakesTheEquipmentOwnedAndCurrent()
	{
		World.Load();
		SetGold(1200);
		EquipShopUiManager shop = CreateShop();
		Select(shop, EquipType.bow, 2);
		Assert.True(shop.transform.Find("btnBuy").gameObject.activeSelf);

		shop.ClickBtnBuy();

		// 1200 minus bow 2's price of 500 leaves 700, and the shown gold text must update to the
		// same value.
		Assert.Equal(700, GameDataManager.gold);
		Assert.True(EquipDataManager.IsOwnedEquip(2));
		Assert.Equal(2, EquipDataManager.GetCurEquipId(EquipType.bow));
		Assert.Equal(2, shop.GetSelectEquip().id);
		Assert.False(shop.transform.Find("btnBuy").gameObject.activeSelf);
		Assert.Equal("700", shop.transform.Find("txtGold").GetComponent<Text>().text);
	}

	[Fact]
	public void BuyingWithoutEnoughOfItsCurrencyChangesNothing()
	{
		World.Load();
		// Plenty of gold shows the refusal is about the currency: equipment 6 is priced in
		// diamonds, and the fresh save does not hold enough of them.
		SetGold(100000);
		int diamond = GameDataManager.diamond;

		Assert.False(EquipShopUiManager.BuyEquip(6));   // 300 diamonds

		Assert.Equal(100000, GameDataManager.gold);
		Assert.Equal(diamond, GameDataManager.diamond);
		Assert.False(EquipDataManager.IsOwnedEquip(6));
		Assert.Equal(1, EquipDataManager.GetCurEquipId(EquipType.bow));
	}

	[Fact]
	public void AnOwnedEquipmentIsNotBoughtTwice()
	{
		World.Load();
		SetGold(5000);

		// A fresh save already owns and wears bow 1, so buying it is refused and no gold is spent.
		Assert.False(EquipShopUiManager.BuyEquip(1));

		Assert.Equal(5000, GameDataManager.gold);
	}

	[Fact]
	public void EquippingAnOwnedEquipmentMakesItCurrentAndIsKept()
	{
		World.Load();
		EquipDataManager.ObtainEquip(7);
		EquipShopUiManager shop = CreateShop();
		Select(shop, EquipType.arrow, 7);
		Assert.True(shop.transform.Find("btnEquip").gameObject.activeSelf);

		shop.ClickBtnEquip();

		Assert.Equal(7, EquipDataManager.GetCurEquipId(EquipType.arrow));
		Assert.False(shop.transform.Find("btnEquip").gameObject.activeSelf);
		// Saving, reloading prefs and restarting checks that the current arrow comes back from
		// saved data.
		PlayerPrefs.Save();
		PlayerPrefs.Reload();
		World.Restart();
		Assert.Equal(7, EquipDataManager.GetCurEquipId(EquipType.arrow));
	}

	[Fact]
	public void UpgradingASpecialEquipmentRaisesItsPropertyUpToTheTopLevel()
	{
		World.Load();
		EquipData spec = EquipDataManager.GetEquipData(11);
		float before = EquipDataManager.GetEquipPropData(spec, PropType.strength);

		// Adding 1 raises slot 0 from level 1 to 2. Adding 10 more stops at level 6, the top,
		// rather than reaching 12.
		EquipDataManager.AddSpecEquipProp(11, 0, 1);

		Assert.Equal(2, spec.levelDataList[0].level);
		Assert.True(EquipDataManager.GetEquipPropData(spec, PropType.strength) > before);
		EquipDataManager.AddSpecEquipProp(11, 0, 10);
		Assert.Equal(6, spec.levelDataList[0].level);
		Assert.True(EquipDataManager.IsSpecLevupMax(11, 0, 0));
	}

	// The offer's popup is a prefab; this one records what it would show.
	class RecordingBuyPush : BuyEquipPush
	{
		/// <summary>
		/// Stays null until PushEquip runs, so the test can tell whether an offer was pushed.
		/// </summary>
		public EquipType? pushed;
		/// <summary>
		/// Records the type instead of showing the popup prefab, and sets equipType and calls
		/// GetEquip so a later ClickBtnBuy acts on this type.
		/// </summary>
		protected override void PushEquip(EquipType type)
		{
			pushed = type;
			equipType = type;
			GetEquip(type);
		}
	}

	[Fact]
	public void TheBuyOfferIsPushedOnlyOnceTheTrialHasExpiredAndBuysTheRecommendedBow()
	{
		World.Load();
		EquipData recommended = EquipDataManager.GetRecommendEquip(EquipType.bow);
		Assert.NotNull(recommended);
		RecordingBuyPush push = new GameObject("palPushBuyEquip").AddComponent<RecordingBuyPush>();

		Assert.False(push.CheckPush());
		Assert.Null(push.pushed);

		// CheckPush pushes the offer only after the bow's trial is marked expired.
		EquipDataManager.ChangeRecommandStatus(EquipType.bow, EquipRecomStatus.expired);
		Assert.True(push.CheckPush());
		Assert.Equal(EquipType.bow, push.pushed);

		// Sets diamonds to exactly the price, so the purchase leaves 0.
		GameDataManager.ChangeDiamond(recommended.price - GameDataManager.diamond);
		push.ClickBtnBuy();
		Assert.True(EquipDataManager.IsOwnedEquip(recommended.id));
		Assert.Equal(recommended.id, EquipDataManager.GetCurEquipId(EquipType.bow));
		Assert.Equal(0, GameDataManager.diamond);
	}

	[Fact]
	public void ASecondVisitShowsTheCurrentGoldAndAPendingGuideEvent()
	{
		World.Load();
		EquipShopUiManager shop = CreateShop();                             // the first visit
		// Attaching the subscriber lets the shop take the ShopGuid event on its next enable. The
		// event then selects equipment 8 and is removed.
		shop.shopGuidSubscriber = shop.gameObject.AddComponent<ShopGuidSubscriber>();
		shop.gameObject.SetActive(false);                                   // UiCvsManager.GotoUi switches screens
		SetGold(4321);
		GameEventManager.NoticeTriggerEvent(GameEventType.ShopGuid, 8);    // as FreeWayForEquip does

		shop.gameObject.SetActive(true);

		Assert.Equal("4321", shop.transform.Find("txtGold").GetComponent<Text>().text);
		Assert.Equal(8, shop.GetSelectEquip().id);
		Assert.False(GameEventManager.IsEventExist(GameEventType.ShopGuid));
	}

	[Fact]
	public void ABuyWithoutEnoughGoldOpensTheCoinShopAndThePurchaseRefreshesTheShop()
	{
		World.Load();
		SetGold(100);
		// A top bar, its mask and a palCoins panel are the objects the coin-shop detour opens.
		HandMadeTopUi top = new GameObject("TopUi", typeof(Image)).AddComponent<HandMadeTopUi>();
		top.palMask = new GameObject("palMask");
		new GameObject("palCoins", typeof(Image));
		EquipShopUiManager shop = CreateShop();
		shop.topUiManager = top;
		Select(shop, EquipType.bow, 2);                                      // 500 gold

		shop.ClickBtnBuy();

		Assert.False(EquipDataManager.IsOwnedEquip(2));
		// With 100 gold, the 500-gold buy fails. It opens palCoins as the current border and
		// records the shop as the one waiting on the purchase.
		Assert.Equal("palCoins", UIBaseManager.GetCurBorderInfo().name);
		Assert.Same(shop, top.whoIsDoingIap);
		CoinsShopUi coinShop = new GameObject("CoinsShopUi").AddComponent<CoinsShopUi>();
		coinShop.palTopUi = top.GetComponent<Image>();
		coinShop.cvsCoinsShop = new GameObject("cvsCoinsShop");
		coinShop.imgAwardModel = new GameObject("imgAward", typeof(Image));

		coinShop.BuyCallback(true);                                         // the store's answer: paid

		// The first gold pack's coins are added to the 100 held. The shop's text follows the new
		// total, and the top bar drops its reference to the shop.
		int gold = 100 + RechargeDataManager.GetGoldData(0).coins;
		Assert.Equal(gold, GameDataManager.gold);
		Assert.Equal(gold.ToString(), shop.transform.Find("txtGold").GetComponent<Text>().text);
		Assert.Null(top.whoIsDoingIap);
	}
}
