/*
 * Plays a two-round challenge end to end, and checks that a challenge started after a prize game
 * keeps none of the prize game's targets. CreateRound wires a controller, state machine, arrow and
 * ring counters, camera and game screen, then runs one frame. ClickPlay spends a ticket and runs
 * the Loading scene to get the venue name. Shoot spends one arrow and runs frames until the state
 * reaches nextRound or finish. Static data such as RingsManager.totalScore, ChallengeDataManager
 * and PlayerPrefs carries results across CreateRound calls, which the round 2 assertions rely on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The challenge's controller (the GameController prefab), its game screen and the challenge entry screen, their
// scene parts made by hand; the game screen's Awake and Start run as in the game and find its panels.
public class HandMadeChallenge : GameControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
}

public class HandMadeGameUi : GameUiManger { void Update() { } }

public class HandMadeRanking : ChallengeRankingManager { void Start() { } void Update() { } }

public class ChallengeTests
{
	/// <summary>
	/// The game screen starts inactive, so its Awake and Start run only when CreateRound activates
	/// it after every child below exists. It gets pause, next-round, waiting-for-AI and ten-row
	/// ranking panels, the finish board's texts, and three prefabs stored by name.
	/// </summary>
	static HandMadeGameUi CreateGameUi()
	{
		GameObject uiObj = new GameObject("TrainUiController");
		uiObj.SetActive(false);
		HandMadeGameUi ui = uiObj.AddComponent<HandMadeGameUi>();
		new GameObject("cvsGame");
		ui.panelMask = Ui.Make(uiObj, "panelMask", typeof(Image)).GetComponent<Image>();
		ui.btnPauseGame = Ui.Make(uiObj, "btnPauseGame", typeof(Image), typeof(Button)).GetComponent<Button>();
		ui.btnContinue = Ui.Make(uiObj, "btnContinue", typeof(Image), typeof(Button)).GetComponent<Button>();
		ui.btmGameData = Ui.Make(uiObj, "btmGameData", typeof(Image)).GetComponent<Image>();
		Ui.Make(uiObj, "btmGameData/imgArrow", typeof(Image));
		ui.tips = Ui.Make(uiObj, "tips");
		Ui.Make(ui.tips, "tip1", typeof(Text)).SetActive(false);
		ui.cvsPause = Ui.Make(uiObj, "cvsPause");
		Ui.Make(ui.cvsPause, "palPause", typeof(Image));
		Ui.Make(ui.cvsPause, "palFinish/btnRestart", typeof(Image), typeof(Button));
		GameObject nextRound = Ui.Make(ui.cvsPause, "palNextRound", typeof(Image));
		foreach (string text in new[] { "txtPrompt", "txtResult" }) Ui.Make(nextRound, text, typeof(Text));
		nextRound.SetActive(false);
		GameObject waiting = Ui.Make(ui.cvsPause, "palWaitingForAi", typeof(Image));
		Ui.Make(waiting, "txtPrompt", typeof(Text));
		Ui.Make(waiting, "btnFinishGame", typeof(Image), typeof(Button));
		Ui.Make(waiting, "imgLoadingBtm/imgLoding", typeof(Image));
		waiting.SetActive(false);
		for (int i = 1; i <= 10; i++)
		{
			// Rows palPlayerResult1 to palPlayerResult10; the main test reads row 10's arrow
			// result text.
			GameObject row = Ui.Make(ui.cvsPause, "palCurRank/palPlayerResult" + i);
			foreach (string text in new[] { "txtRank", "txtName", "btmArrowRslt/txtArrowRslt" }) Ui.Make(row, text, typeof(Text));
			foreach (string image in new[] { "imgHead", "imgRankBtm", "btmArrowRslt", "imgRise", "imgPlayerFlag" }) Ui.Make(row, image, typeof(Image));
		}
		ui.palTargetInFinish = Ui.Make(uiObj, "palTargetInFinish", typeof(Image)).GetComponent<Image>();
		foreach (string text in new[] { "txtRingsData", "txtAwardData", "txtRoundData", "txtArrowCount", "txtBestRingsData", "txtRankData", "palRank/txtRiseData", "txtBestRankData" })
		{
			Ui.Make(ui.palTargetInFinish.gameObject, text, typeof(Text));
		}
		Ui.Make(ui.palTargetInFinish.gameObject, "imgNewRecord", typeof(Image));
		Ui.Make(ui.palTargetInFinish.gameObject, "palRank", typeof(Image));
		foreach (string prefab in new[] { "imgPoint", "bulleye", "extralArrow" })
		{
			// Make returns the Text child, so its parent is the prefab root. That root gets an
			// Image, is made inactive and is stored.
			GameObject shown = Ui.Make(new GameObject(prefab), "Text", typeof(Text)).transform.parent.gameObject;
			shown.AddComponent<Image>();
			shown.SetActive(false);
			Resources.prefabs[ResourceManager.pathUiPref + prefab] = shown;
		}
		return ui;
	}

	/// <summary>A round's scene: its controller, game info, camera and game screen; a frame runs their Starts.</summary>
	static HandMadeChallenge CreateRound()
	{
		GameObject controllerObj = new GameObject("GameController");
		HandMadeChallenge control = controllerObj.AddComponent<HandMadeChallenge>();
		GameSenceInitor senceInit = new GameObject("SenceInit").AddComponent<HandMadeSenceInit>();
		senceInit.gameController = controllerObj;
		control.senceInitor = senceInit;
		control.aiManager = controllerObj.AddComponent<AIManager>();
		control.gameStateMachine = controllerObj.AddComponent<GameStateMachine>();
		control.gameStateMachine.gameControl = control;
		senceInit.gameInfo = new GameObject("GameInfo");
		GameObject show = Ui.Make(senceInit.gameInfo, "GameUiShow");
		control.arrowCountManager = show.AddComponent<ArrowCountManager>();
		control.arrowCountManager.text = Ui.Make(show, "txtArrow", typeof(Text)).GetComponent<Text>();
		control.arrowCountManager.txtRoundArrowCount = Ui.Make(show, "txtRound", typeof(Text)).GetComponent<Text>();
		show.AddComponent<RingsManager>().text = Ui.Make(show, "txtRings", typeof(Text)).GetComponent<Text>();
		control.cameraManager = new GameObject("CameraController").AddComponent<CameraManager>();
		control.bridleManager = Ui.Make(new GameObject("StandBridle"), "bridle").AddComponent<BridleManager>();
		HandMadeGameUi ui = CreateGameUi();
		ui.gameUiShow = show;
		control.gameUiManager = ui;
		ui.gameObject.SetActive(true);
		Engine.Frame();
		return control;
	}

	/// <summary>Spends a ticket with the challenge screen's play button and runs the Loading scene; returns the venue it opens.</summary>
	static string ClickPlay()
	{
		// Only the top bar is wired; the bottom bar is discarded. The ticket cost text prefab is
		// stored, inactive, before the play button is clicked.
		HandMadeRanking ranking = Ui.Screen<HandMadeRanking>("cvsChallenge", out HandMadeTopUi top, out _);
		ranking.topUiManager = top;
		ranking.cvsGame = new GameObject("cvsChallengeGame").AddComponent<Canvas>();
		GameObject cost = new GameObject("txtCastTicket", typeof(Text));
		cost.SetActive(false);
		Resources.prefabs[ResourceManager.pathUiPref + "txtCastTicket"] = cost;
		ranking.ClickBtnPlay();
		World.Run(2f);
		Program.CreateLoadingScene();
		return Program.RunLoading();
	}

	/// <summary>One arrow: it leaves the bow, hits the given ring, and the game's own delays run until the next arrow or the finish.</summary>
	static void Shoot(HandMadeChallenge control, int realScore)
	{
		control.arrowCountManager.arrowCount--;                                 // as ShootParamPrepare
		// The ring passed to SelfHitBridlePorc is capped at 10 while realScore keeps its value. In
		// round 1, the rings 11, 10, 9, 8, 8 therefore count as 10 + 10 + 9 + 8 + 8 = 45, the
		// total asserted in round 2.
		control.SelfHitBridlePorc(Mathf.Min(realScore, 10), realScore);
		// Capped at 600 frames. The loop stops early on nextRound or finish, and the callers'
		// status assertions then show whether either was reached.
		for (int frame = 0; frame < 600 && control.getShootStatus() != ShootStatus.nextRound && control.getShootStatus() != ShootStatus.finish; frame++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// Returns the text of the Text at the given path under panel.
	/// </summary>
	static string Text(GameObject panel, string text)
	{
		return panel.transform.Find(text).GetComponent<Text>().text;
	}

	[Fact]
	public void AChallengeCarriesItsArrowsAndRingsIntoTheNextRoundPaysItsRewardWhenTheArrowsAreGoneAndEndsWithARank()
	{
		World.Load();
		int gold = GameDataManager.gold, strength = GameDataManager.strenth, stars = GameDataManager.GetTrainStar(1);
		Assert.Equal("TrainCenterScene", ClickPlay());
		HandMadeChallenge control = CreateRound();
		Assert.Equal(GameConfig.challengeArrowCount, control.arrowCountManager.arrowCount);

		foreach (int ring in new[] { 11, 10, 9, 8, 8 }) Shoot(control, ring);   // round 1's five arrows
		// Round 1's arrows leave the starting count minus the five shot, plus one addArrowWhenPerf
		// and two addArrowWhenGood.
		int arrowsLeft = GameConfig.challengeArrowCount - 5 + GameConfig.addArrowWhenPerf + 2 * GameConfig.addArrowWhenGood;
		Assert.Equal(arrowsLeft, control.arrowCountManager.arrowCount);
		Assert.Equal(ShootStatus.finish, control.getShootStatus());
		// One StateUpdate on finish opens the next-round panel. No gold is paid while arrows
		// remain.
		control.gameStateMachine.StateUpdate();
		GameObject nextRound = control.gameUiManager.cvsPause.transform.Find("palNextRound").gameObject;
		Assert.True(nextRound.activeSelf);
		Assert.Equal("转到回合 2", Text(nextRound, "txtPrompt"));
		Assert.Equal("回合 2", Text(nextRound, "txtResult"));
		Assert.Equal(gold, GameDataManager.gold);

		control.gameUiManager.ClickBtnNextRound();
		Program.CreateLoadingScene();
		Assert.Equal("OlympicsCenter", Program.RunLoading());                 // round 2's venue
		// A new CreateRound builds round 2's scene. The arrow count, the 45 rings and ranking row
		// 10's text all come from data kept across rounds.
		control = CreateRound();
		Assert.Equal(arrowsLeft, control.arrowCountManager.arrowCount);
		Assert.Equal(45, RingsManager.totalScore);
		Assert.Equal("45", Text(control.gameUiManager.cvsPause, "palCurRank/palPlayerResult10/btmArrowRslt/txtArrowRslt"));

		for (int arrow = 0; arrow < arrowsLeft; arrow++) Shoot(control, 5);
		Assert.Equal(ShootStatus.finish, control.getShootStatus());
		// Waits up to 6000 frames for the AI players to finish. The first StateUpdate must move to
		// waitAiGame and show the waiting panel.
		for (int frame = 0; frame < 6000 && control.getShootStatus() != ShootStatus.Sucess; frame++)
		{
			control.gameStateMachine.StateUpdate();
			if (frame == 0)
			{
				Assert.Equal(ShootStatus.waitAiGame, control.getShootStatus());
				Assert.True(control.gameUiManager.cvsPause.transform.Find("palWaitingForAi").gameObject.activeSelf);
			}
			Engine.Frame();
		}
		Assert.True(AIChallegeDataManager.isGameOver);
		Assert.InRange(ChallengeDataManager.rank, 1, AIChallegeDataManager.playerCount + 1);
		control.gameUiManager.ClickBtnWaitForAi();                              // the waiting panel's button

		// Worked reward: rings are 45 plus 5 per round 2 arrow. With, for example, 10 arrows left
		// that is 95 rings, and a difficulty of 2 gives RoundToInt(95 * 2 / 2f) = 95 gold.
		int rings = 45 + 5 * arrowsLeft;
		int reward = Mathf.RoundToInt(rings * ChallengeDataManager.GetCurRoundData().degreeOfDifficulty / 2f);
		GameObject board = control.gameUiManager.palTargetInFinish.gameObject;
		Assert.Equal(gold + reward, GameDataManager.gold);
		Assert.Equal(reward.ToString(), Text(board, "txtAwardData"));
		Assert.Equal(rings.ToString(), Text(board, "txtRingsData"));
		Assert.Equal(rings, PlayerPrefs.GetInt("ChallengeBestRings"));
		Assert.Equal("2", Text(board, "txtRoundData"));
		Assert.Equal(2, PlayerPrefs.GetInt("ChallengeBestRound"));
		Assert.Equal((5 + arrowsLeft).ToString(), Text(board, "txtArrowCount"));
		Assert.Equal(ChallengeDataManager.rank.ToString(), Text(board, "txtRankData"));
		Assert.True(board.transform.Find("palRank").gameObject.activeSelf);          // better than the default rank
		// The rise text is + followed by defaultRank minus rank. For example, a default of 100 and
		// a rank of 3 give +97.
		Assert.Equal("+" + (GameConfig.defaultRank - ChallengeDataManager.rank), Text(board, "palRank/txtRiseData"));
		// The challenge must leave stamina and the training stars read with GetTrainStar(1)
		// unchanged.
		Assert.Equal(strength, GameDataManager.strenth);
		Assert.Equal(stars, GameDataManager.GetTrainStar(1));
	}

	/// <summary>
	/// The free prize game leaves targets set. After the challenge's first arrow, a 10, no targets
	/// may remain and the round must be at nextRound.
	/// </summary>
	[Fact]
	public void AChallengeAfterAPrizeGameChecksNoneOfThePrizeGamesTargets()
	{
		World.Load();
		new GameObject("MenuUiManager").AddComponent<HandMadeMenu>().ClickBtnPrize();    // the free prize game
		World.Run(2f);
		Assert.NotEqual(0, GameLevTargetManager.GetTargetCount());

		ClickPlay();
		HandMadeChallenge control = CreateRound();
		Shoot(control, 10);

		Assert.Equal(0, GameLevTargetManager.GetTargetCount());
		Assert.Equal(ShootStatus.nextRound, control.getShootStatus());
	}
}
