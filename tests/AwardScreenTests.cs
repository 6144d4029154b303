/*
 * Checks that award screens pay the right currency and mark their rows as taken, and that billing,
 * video and social answers reach the screens and data that wait for them. Each test starts with
 * World.Load, builds with Ui.Make and Ui.Screen only the scene objects its screen needs, records
 * the values it expects to change, triggers one click or answer, and asserts on the static data
 * managers. Objects whose components would run Awake or OnEnable too early are built inactive and
 * switched on after their fields are wired. Other screens have those scene messages replaced by
 * empty methods. Two tests set GameConfig.isUseSDK to false and set it back to true in a finally
 * block, so later tests see true.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens' shared bars with their scene messages off: their canvases are made by hand here.
public class HandMadeTopUi : TopUiManager { void OnEnable() { } }
public class HandMadeGiftBox : GiftBoxUi { void OnEnable() { } void Update() { } void OnDisable() { } }

/// <summary>
/// Builds the small object trees that the screens under test are given.
/// </summary>
public static class Ui
{
	/// <summary>Makes (or finds) the object at path under parent, adding the components to its last part.</summary>
	public static GameObject Make(GameObject parent, string path, params Type[] components)
	{
		// Walks the path one '/'-separated part at a time from parent and reuses a child of that
		// name whenever Transform.Find returns one. So Make(top, "btnGold/imgGold") after
		// Make(top, "btnGold") adds imgGold under the existing btnGold rather than creating a
		// second btnGold.
		Transform at = parent.transform;
		foreach (string part in path.Split('/'))
		{
			Transform next = at.Find(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				// With worldPositionStays false, the new child keeps a zero local position and
				// sits at its parent's origin.
				next.SetParent(at, false);
			}
			at = next;
		}
		foreach (Type type in components)
		{
			// A component is added only when none of that type is present, so calling Make again
			// on an existing path with the same types adds nothing.
			if (at.gameObject.GetComponent(type) == null) at.gameObject.AddComponent(type);
		}
		return at.gameObject;
	}

	/// <summary>
	/// Builds the shared top bar, the bottom bar and then the screen object named name with a T on
	/// it; top and bottom go back to the caller to wire into the screen's fields. When active is
	/// false the screen object starts inactive, so T's Awake and OnEnable wait until the caller
	/// activates it after setting those fields.
	/// </summary>
	public static T Screen<T>(string name, out HandMadeTopUi top, out BottomManager bottom, bool active = true) where T : Component
	{
		top = new GameObject("TopUi").AddComponent<HandMadeTopUi>();
		// Each of the three top buttons is stored in its field and also gets an icon image and a
		// text child, created by the lines below under the same button paths.
		top.btnGold = Make(top.gameObject, "btnGold", typeof(Image), typeof(Button)).GetComponent<Button>();
		top.btndiam = Make(top.gameObject, "btndiam", typeof(Image), typeof(Button)).GetComponent<Button>();
		top.btnStrength = Make(top.gameObject, "btnStrength", typeof(Image), typeof(Button)).GetComponent<Button>();
		Make(top.gameObject, "btnGold/imgGold", typeof(Image));
		Make(top.gameObject, "btndiam/imgDiamond", typeof(Image));
		Make(top.gameObject, "btnStrength/imgStrength", typeof(Image));
		foreach (string text in new[] { "btnGold/txtGold", "btndiam/txtDiamond", "btnStrength/txtStrength" }) Make(top.gameObject, text, typeof(Text));
		GameObject bottomObj = new GameObject("Bottom");
		// Bottom stays inactive while its buttons are built and BottomManager is added.
		// BottomManager's Awake and OnEnable therefore run only when it is activated below, after
		// btnMusicInSet and btnSoundInSet are assigned.
		bottomObj.SetActive(false);
		foreach (string button in new[] { "btnPerson", "btnGiftBox", "btnMusicInSet", "btnSoundInSet" })
		{
			GameObject btn = Make(bottomObj, button, typeof(Image), typeof(Button));
			// All four bottom buttons get the same imgReceive/txtCount badge children.
			Make(btn, "imgReceive/txtCount", typeof(Text));
		}
		bottom = bottomObj.AddComponent<BottomManager>();
		bottom.btnMusicInSet = bottomObj.transform.Find("btnMusicInSet").GetComponent<Button>();
		bottom.btnSoundInSet = bottomObj.transform.Find("btnSoundInSet").GetComponent<Button>();
		bottomObj.SetActive(true);
		GameObject screen = new GameObject(name);
		screen.SetActive(active);
		return screen.AddComponent<T>();
	}
}

public class AwardScreenTests
{
	/// <summary>
	/// Brings the classic-play-count achievement to a play count of 5 after the daily order is
	/// reset. Clicking its row must add exactly 2 stamina, leave diamonds alone and mark the
	/// achievement received.
	/// </summary>
	[Fact]
	public void AnAchievementsStaminaAwardIsPaidAsStamina()
	{
		World.Load();
		AchieveUi achieveUi = Ui.Screen<AchieveUi>("AchieveUi", out HandMadeTopUi top, out BottomManager bottom);
		achieveUi.topUiManager = top;
		achieveUi.bottomManager = bottom;
		achieveUi.imgReceive = Ui.Make(achieveUi.gameObject, "imgReceive", typeof(Image)).GetComponent<Image>();
		Ui.Make(achieveUi.imgReceive.gameObject, "txtCount", typeof(Text));
		achieveUi.achieveContent = Ui.Make(achieveUi.gameObject, "content");
		GameDataManager.classicPlayCount = 5;
		AchievementDataManager.ResetDailyShowOrder();
		// Finds the position of classicPlayCount in the freshly reset order. The click below uses
		// that same position, so one row is built for every position up to and including it.
		int index = 0;
		while (AchievementDataManager.GetTypeInOrder(index) != AchievementType.classicPlayCount) index++;
		for (int i = 0; i <= index; i++)
		{
			// Every row item<i> holds an achieveItemShow with received and complete marks, a
			// receive button and an award image.
			GameObject show = Ui.Make(achieveUi.achieveContent, "item" + i + "/achieveItemShow", typeof(Image));
			Ui.Make(show, "btmReceived", typeof(Image));
			Ui.Make(show, "btnReceive", typeof(Image), typeof(Button));
			Ui.Make(show, "imgComplete", typeof(Image));
			Ui.Make(show, "award1/imgAward", typeof(Image));
		}
		// Stamina and diamonds are read just before the click and compared as deltas, so whatever
		// World.Load left in them does not matter.
		int strength = GameDataManager.strenth, diamond = GameDataManager.diamond;

		achieveUi.ClickBtnReceive(index);                                   // 2 stamina

		Assert.Equal(strength + 2, GameDataManager.strenth);
		Assert.Equal(diamond, GameDataManager.diamond);
		Assert.Equal(AchieveStatus.received, AchievementDataManager.GetAchieveStatus(AchievementType.classicPlayCount));
	}

	/// <summary>
	/// Lists three pending gifts: two level gifts, for levels 2 and 3, and one win gift. Three
	/// clicks, each on whatever row is first at that moment, must pay all of them and empty the
	/// list.
	/// </summary>
	[Fact]
	public void TheGiftBoxPaysEachRowOnceWithItsOwnAward()
	{
		World.Load();
		GameDataManager.lev = 3;                                            // two level gifts pending: levels 2 and 3
		GameDataManager.classicWinCount = 1;                                // one win gift
		// Row template: a description text and two award slots, btmaward1 and btmaward2, each with
		// an image and a data text.
		GameObject row = new GameObject("giftItem", typeof(Image), typeof(GiftBoxItem));
		row.SetActive(false);
		Ui.Make(row, "txtDesc", typeof(Text));
		foreach (string award in new[] { "btmaward1", "btmaward2" })
		{
			Ui.Make(row, award + "/imgAward", typeof(Image));
			Ui.Make(row, award + "/txtData", typeof(Text));
		}
		// Stored in Resources.prefabs under the UI prefab path plus the prefab name, the same key
		// scheme the other tests use for their prefabs.
		Resources.prefabs[ResourceManager.pathUiPref + "giftItem"] = row;
		// Uses the real GiftBoxUi created inactive, so its own scene messages wait until the
		// object is activated below, once content and canvas are in place. The next assertion
		// checks that a first row exists right after activation.
		GiftBoxUi giftBox = Ui.Screen<GiftBoxUi>("GiftBoxUi", out HandMadeTopUi top, out BottomManager bottom, false);
		giftBox.topUiManager = top;
		giftBox.bottomManager = bottom;
		giftBox.giftContent = Ui.Make(giftBox.gameObject, "content", typeof(VerticalLayoutGroup));
		giftBox.canvas = Ui.Make(giftBox.gameObject, "cvsGiftBox", typeof(Canvas)).GetComponent<Canvas>();
		Ui.Make(giftBox.canvas.gameObject, "txtNogift", typeof(Text));
		giftBox.gameObject.SetActive(true);
		// The expected text is the level 2 gift's description, so the lower level is listed first.
		Assert.Equal("达到等级 2", giftBox.giftContent.transform.GetChild(0).Find("txtDesc").GetComponent<Text>().text);
		int gold = GameDataManager.gold, diamond = GameDataManager.diamond, strength = GameDataManager.strenth;

		for (int click = 0; click < 3; click++)                             // the first row twice, then the one left
		{
			// Child 0 is looked up afresh on every pass, so each click acts on whichever row is
			// first after the previous click and World.Run(1.5f).
			giftBox.giftContent.transform.GetChild(0).GetComponent<GiftBoxItem>().ClickBtnReceive();
			World.Run(1.5f);
		}

		// Worked totals: each level gift adds 500 gold and 2 diamonds, so two of them add 1000 and
		// 4. The win gift adds 300 gold and 2 stamina.
		Assert.Equal(gold + 500 * 2 + 300, GameDataManager.gold);          // two level gifts, one win gift
		Assert.Equal(diamond + 2 * 2, GameDataManager.diamond);
		Assert.Equal(strength + 2, GameDataManager.strenth);                // the win gift's stamina
		Assert.Equal(0, GiftDataManager.GetReceiveGiftCount());
		Assert.Equal(0, giftBox.giftContent.transform.childCount);
	}

	/// <summary>
	/// Completes a daily task and clicks its row once. The currency named by the task's first award
	/// type must rise by its first award amount, the others must stay put, and the task must read
	/// as received.
	/// </summary>
	[Fact]
	public void ADailyTasksVideoRewardIsPaidOnce()
	{
		World.Load();
		new GameObject("Ads").AddComponent<Android_Unity_Ads>();
		DailyUi dailyUi = Ui.Screen<DailyUi>("DailyUi", out HandMadeTopUi top, out BottomManager bottom);
		dailyUi.topUiManager = top;
		dailyUi.bottomManager = bottom;
		dailyUi.imgReceive = Ui.Make(dailyUi.gameObject, "imgReceive", typeof(Image)).GetComponent<Image>();
		Ui.Make(dailyUi.imgReceive.gameObject, "txtCount", typeof(Text));
		dailyUi.comleteCond = Ui.Make(dailyUi.gameObject, "comleteCond", typeof(Image)).GetComponent<Image>();
		Ui.Make(dailyUi.comleteCond.gameObject, "btnReceive", typeof(Image), typeof(Button));
		// i runs from 0 to 6, so seven images, comeplete0 to comeplete6, sit under comleteCond.
		for (int i = 0; i <= 6; i++) Ui.Make(dailyUi.comleteCond.gameObject, "comeplete" + i, typeof(Image));
		dailyUi.dailyContent = Ui.Make(dailyUi.gameObject, "content");
		GameObject show = Ui.Make(dailyUi.dailyContent, "item0/dailyItemShow", typeof(Image));
		Ui.Make(show, "btmReceived", typeof(Image));
		Ui.Make(show, "btnReceive", typeof(Image), typeof(Button));
		Ui.Make(show, "imgComplete", typeof(Image));
		Ui.Make(show, "award1/imgAward", typeof(Image));
		// DailyItem goes on item0, the parent of dailyItemShow, and is pointed at the screen and
		// at index 0, the same index the task below is read from.
		DailyItem item = show.transform.parent.gameObject.AddComponent<DailyItem>();
		item.dailyUi = dailyUi;
		item.index = 0;
		DailyData task = DailyDataManager.GetDailyDataShow(0);
		// Adds the task's passdata as progress and then runs the completion check on that task,
		// which leaves task 0 ready to receive before the click.
		DailyDataManager.AddCompPercetCount(task.task, task.passdata);
		DailyDataManager.CheckCompleteTask(task.task);
		int gold = GameDataManager.gold, diamond = GameDataManager.diamond, strength = GameDataManager.strenth;

		item.click();

		// Only the matching currency changes. For example, with awtype[0] gold and award[0] 100,
		// gold rises by 100 while diamonds and stamina stay the same.
		int paid = task.award[0];
		Assert.Equal(gold + (task.awtype[0] == AwardType.gold ? paid : 0), GameDataManager.gold);
		Assert.Equal(diamond + (task.awtype[0] == AwardType.diamond ? paid : 0), GameDataManager.diamond);
		Assert.Equal(strength + (task.awtype[0] == AwardType.strength ? paid : 0), GameDataManager.strenth);
		Assert.Equal(TaskStatus.received, DailyDataManager.GetShowTaskStatus(0));
	}
}

// The mission select screen with its scene messages off.
public class HandMadeMissionUi : MissionUIManager { void OnEnable() { } void OnDisable() { } void Update() { } }
// A game screen that only notes which video answer reached it.
public class VideoAnswerGameUi : GameUiManger
{
	/// <summary>
	/// answer stays null until one of the two overrides runs, so a null answer means neither video
	/// answer reached this screen.
	/// </summary>
	public string answer;
	void Awake() { }
	void Start() { }
	void Update() { }
	public override void ViewAdvForExtralArrow() { answer = "watched"; }
	public override void ViewAdvForExtralArrowFailed() { answer = "failed"; }
}

public class BillingAndVideoAnswerTests
{
	/// <summary>
	/// Buying pack 0 through BuyGiftRequest must grant 2000 gold, 10 diamonds and equipment 7 and
	/// record the pack as bought. Buying pack 1 afterwards must also succeed, and with both packs
	/// bought the top bar's recharge gift button must be hidden.
	/// </summary>
	[Fact]
	public void ABoughtGiftPackIsGivenThroughTheBillingAnswer()
	{
		World.Load();
		RechargetGiftUi giftUi = Ui.Screen<RechargetGiftUi>("RechargetGiftUi", out HandMadeTopUi top, out BottomManager bottom);
		// btnRechargeGift is an extra top bar button that Ui.Screen does not make; the last
		// assertion reads its activeSelf.
		top.btnRechargeGift = Ui.Make(top.gameObject, "btnRechargeGift", typeof(Image), typeof(Button)).GetComponent<Button>();
		giftUi.topUiManager = top;
		giftUi.giftContent = Ui.Make(giftUi.gameObject, "content", typeof(VerticalLayoutGroup));
		giftUi.cvsUI = Ui.Make(giftUi.gameObject, "cvsUI", typeof(Canvas)).GetComponent<Canvas>();
		Ui.Make(giftUi.gameObject, "imgDown", typeof(Image));
		// Template for the purchase success panel: one Text child, inactive, stored as a prefab;
		// its contents are not asserted.
		GameObject success = new GameObject("palBuyGiftSuccess", typeof(Image));
		Ui.Make(success, "Text", typeof(Text));
		success.SetActive(false);
		Resources.prefabs[ResourceManager.pathUiPref + "palBuyGiftSuccess"] = success;
		int gold = GameDataManager.gold, diamond = GameDataManager.diamond;

		giftUi.BuyGiftRequest(0);                                          // the starter pack

		Assert.Equal(gold + 2000, GameDataManager.gold);
		Assert.Equal(diamond + 10, GameDataManager.diamond);
		Assert.True(EquipDataManager.IsOwnedEquip(7));
		Assert.True(GiftDataManager.IsRechargeGiftBuy(0));
		giftUi.BuyGiftRequest(1);                                          // not held back by the first purchase
		Assert.True(GiftDataManager.IsRechargeGiftBuy(1));
		Assert.False(top.btnRechargeGift.gameObject.activeSelf);
	}

	/// <summary>
	/// Logs in with the offline answers. The login flag must be set and the player's own score read
	/// as 100. top supplies the head image, country flag and Facebook background image passed to
	/// the login flow.
	/// </summary>
	[Fact]
	public void AFacebookLoginReadsThePlayersScore()
	{
		World.Load();
		HandMadeTopUi top = new GameObject("TopUi").AddComponent<HandMadeTopUi>();
		top.imgHead = Ui.Make(top.gameObject, "imgHead", typeof(Image)).GetComponent<Image>();
		Ui.Make(top.gameObject, "imgHead/imgContry", typeof(Image));
		top.imgFBbtm = Ui.Make(top.gameObject, "imgFBbtm", typeof(Image)).GetComponent<Image>();
		GameConfig.isUseSDK = false;                                        // the game's own offline answers (SDKTestCaseManager)
		// The finally block sets isUseSDK back to true even if the login call throws, so the
		// shared static is true for later tests.
		try
		{
			GameSDKManager.s_instance.BeginLoginWithUsrInfoProc(top);
		}
		finally
		{
			GameConfig.isUseSDK = true;
		}

		Assert.True(GameSDKManager.s_instance.GetFacebookLoginStatus());
		Assert.Equal(100, GameSDKManager.s_instance.selfInfo.score);
	}

	/// <summary>
	/// Submits a score of 100 with the offline answers. The shared static status must be idle
	/// afterwards, meaning the flow ended on the answer.
	/// </summary>
	[Fact]
	public void AScoreSentToFacebookEndsItsFlowOnTheAnswer()
	{
		World.Load();
		GameConfig.isUseSDK = false;
		try
		{
			GameSDKManager.s_instance.BeginSumbitFBScoreProc(100);
		}
		finally
		{
			GameConfig.isUseSDK = true;
		}

		Assert.Equal(SDKStatus.idle, GameSDKManager.status);
	}

	[Fact]
	public void AnExitedPrizeDrawVideoGivesNoExtraArrows()
	{
		World.Load();
		VideoAnswerGameUi gameUi = new GameObject("GameUi").AddComponent<VideoAnswerGameUi>();

		// The screen passed to ShowVideo is where the answer arrives, as the asserted answer field
		// shows. OnMessageVideoReward follows with no frame run between the two calls.
		GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForDrawPrize, gameUi, 1);
		GameSDKManager.s_instance.OnMessageVideoReward("0");               // the player left the video

		Assert.Equal("failed", gameUi.answer);
	}

	/// <summary>
	/// Shows a skip-mission video with CanShowVideo's result as the third argument. The watched
	/// answer must count one skip, leave four missions in the pool, replace the first mission and
	/// count one completion.
	/// </summary>
	[Fact]
	public void AWatchedSkipVideoSkipsTheMission()
	{
		World.Load();
		MissionDataManager.GenerateBitchMission();
		HandMadeMissionUi missionUi = new GameObject("MissionUiController").AddComponent<HandMadeMissionUi>();
		missionUi.contentMissions = Ui.Make(missionUi.gameObject, "content", typeof(VerticalLayoutGroup));
		// Five rows under content, each with its own MissionItemManager.
		for (int i = 0; i < 5; i++)
		{
			Ui.Make(missionUi.contentMissions, "mission" + i, typeof(Image), typeof(MissionItemManager));
		}
		missionUi.txtGold = Ui.Make(missionUi.gameObject, "txtGold", typeof(Text)).GetComponent<Text>();
		missionUi.palPayForSkip = Ui.Make(missionUi.gameObject, "palPayForSkip", typeof(Image)).GetComponent<Image>();
		missionUi.palMaskMission = Ui.Make(missionUi.gameObject, "palMaskMission", typeof(Image)).GetComponent<Image>();
		missionUi.btnSkipAdv = Ui.Make(missionUi.gameObject, "btnSkipAdv", typeof(Image), typeof(Button)).GetComponent<Button>();
		missionUi.curIndex = 0;
		// Id of the current first mission, compared after the skip to show that it was replaced.
		int skipped = MissionDataManager.GetCurMissionData(0).id;

		GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForSkipMission, missionUi, GameSDKManager.s_instance.CanShowVideo());

		Assert.Equal(1, MissionDataManager.skipMissionCount);
		Assert.Equal(4, MissionDataManager.GetCurMissionsPool().Count);
		Assert.NotEqual(skipped, MissionDataManager.GetCurMissionData(0).id);
		Assert.Equal(1, MissionDataManager.GetCompleteCount());
	}

	/// <summary>
	/// Starts the gold animation for mission index 4 and closes the screen straight away. After
	/// World.Run(1f), the reward from BalanceMissionReward(4) must still be in gold, and the pool
	/// must be down to four.
	/// </summary>
	[Fact]
	public void AMissionsGoldIsPaidWhenItsScreenClosesDuringTheGoldAnimation()
	{
		World.Load();
		MissionDataManager.GenerateBitchMission();
		HandMadeMissionUi missionUi = new GameObject("MissionUiController").AddComponent<HandMadeMissionUi>();
		missionUi.imgAwardModel = new GameObject("imgAward", typeof(Image));
		missionUi.cvsMission = Ui.Make(missionUi.gameObject, "cvsMission", typeof(Canvas)).GetComponent<Canvas>();
		foreach (string list in new[] { "listTween", "listImgAward" })       // as the screen's OnEnable makes them
		{
			// listTween and listImgAward are private instance fields of MissionUIManager, filled
			// here with new instances of their own field types because HandMadeMissionUi's empty
			// OnEnable does not create them. If a name matched no field, GetField would return
			// null and the next line would throw.
			FieldInfo field = typeof(MissionUIManager).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
			field.SetValue(missionUi, Activator.CreateInstance(field.FieldType));
		}
		int gold = GameDataManager.gold, reward = GameLevTargetManager.BalanceMissionReward(4);

		missionUi.AwardGoldEvent(4);                                       // the last of the five
		missionUi.gameObject.SetActive(false);
		World.Run(1f);

		Assert.Equal(gold + reward, GameDataManager.gold);
		Assert.Equal(4, MissionDataManager.GetCurMissionsPool().Count);
	}
}

// A timed mission's controller and screen, their scene parts made by hand.
public class HandMadeMission : MissionController
{
	void Awake() { }
	protected override void ResetCurBridle() { }
}
public class HandMadeMissionScreen : MissionUiControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
	public override void BeginGame() { }
}
public class HandMadeExceting : ExcetingUi { void Start() { } void Update() { } }

public class TimedMissionTests
{
	/// <summary>
	/// curIndex 4 picks the ten-second mission. After World.Run(5f) the countdown must be running
	/// and the shot not finished. After World.Run(6f) more, 11 in all, the shot must be finished,
	/// the countdown off and its text "0".
	/// </summary>
	[Fact]
	public void ATimedMissionRunsOutOfTime()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.mission;
		MissionDataManager.GenerateBitchMission();
		MissionDataManager.curIndex = 4;                                   // mission 5: ten seconds
		HandMadeMissionScreen screen = new GameObject("MissionUiController").AddComponent<HandMadeMissionScreen>();
		screen.isGameUiClick = true;                                        // no touch reaches the shooting steps
		screen.txtArrowCount = Ui.Make(screen.gameObject, "txtArrowCount", typeof(Text)).GetComponent<Text>();
		screen.imgCutdown = Ui.Make(screen.gameObject, "imgCutdown", typeof(Image)).GetComponent<Image>();
		Ui.Make(screen.imgCutdown.gameObject, "txtCutdown", typeof(Text));
		screen.imgTimeOutFade = Ui.Make(screen.gameObject, "imgTimeOutFade", typeof(Image)).GetComponent<Image>();
		// exceting is inactive before HandMadeExceting is added, so that component's Awake and
		// OnEnable wait until something activates it.
		GameObject exceting = Ui.Make(screen.gameObject, "exceting");
		exceting.SetActive(false);
		screen.excetingUi = exceting.AddComponent<HandMadeExceting>();
		HandMadeMission control = new GameObject("MissionController").AddComponent<HandMadeMission>();
		// One screen object serves as both missionUiManager and gameUiManager, and links back to
		// the controller through gameControl.
		control.missionUiManager = screen;
		control.gameUiManager = screen;
		screen.gameControl = control;

		World.Run(5f);
		Assert.True(control.isCutDown);
		Assert.NotEqual(ShootStatus.finish, control.getShootStatus());
		World.Run(6f);

		Assert.Equal(ShootStatus.finish, control.getShootStatus());
		Assert.False(control.isCutDown);
		Assert.Equal("0", screen.imgCutdown.transform.Find("txtCutdown").GetComponent<Text>().text);
	}
}
