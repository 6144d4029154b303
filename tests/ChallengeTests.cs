using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The challenge's controller (the GameController prefab) and its game screen, their scene parts made by hand;
// the screen's Awake runs as in the game and finds its panels.
public class HandMadeChallenge : GameControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
}

public class HandMadeGameUi : GameUiManger { void Start() { } void Update() { } }

public class ChallengeTests
{
	static HandMadeGameUi CreateGameUi()
	{
		GameObject uiObj = new GameObject("TrainUiController");
		uiObj.SetActive(false);
		HandMadeGameUi ui = uiObj.AddComponent<HandMadeGameUi>();
		new GameObject("cvsGame");
		ui.panelMask = Ui.Make(uiObj, "panelMask", typeof(Image)).GetComponent<Image>();
		ui.btnPauseGame = Ui.Make(uiObj, "btnPauseGame", typeof(Image), typeof(Button)).GetComponent<Button>();
		ui.btnContinue = Ui.Make(uiObj, "btnContinue", typeof(Image), typeof(Button)).GetComponent<Button>();
		ui.cvsPause = Ui.Make(uiObj, "cvsPause");
		Ui.Make(ui.cvsPause, "palPause", typeof(Image));
		Ui.Make(ui.cvsPause, "palFinish/btnRestart", typeof(Image), typeof(Button));
		GameObject waiting = Ui.Make(ui.cvsPause, "palWaitingForAi", typeof(Image));
		Ui.Make(waiting, "txtPrompt", typeof(Text));
		Ui.Make(waiting, "btnFinishGame", typeof(Image), typeof(Button));
		Ui.Make(waiting, "imgLoadingBtm/imgLoding", typeof(Image));
		waiting.SetActive(false);
		for (int i = 1; i <= 10; i++)
		{
			GameObject row = Ui.Make(ui.cvsPause, "palCurRank/palPlayerResult" + i);
			foreach (string text in new[] { "txtRank", "txtName", "btmArrowRslt/txtArrowRslt" }) Ui.Make(row, text, typeof(Text));
			foreach (string image in new[] { "imgHead", "btmArrowRslt", "imgRise", "imgPlayerFlag" }) Ui.Make(row, image, typeof(Image));
		}
		ui.palTargetInFinish = Ui.Make(uiObj, "palTargetInFinish", typeof(Image)).GetComponent<Image>();
		foreach (string text in new[] { "txtRingsData", "txtAwardData", "txtRoundData", "txtArrowCount", "txtBestRingsData", "txtRankData", "palRank/txtRiseData", "txtBestRankData" })
		{
			Ui.Make(ui.palTargetInFinish.gameObject, text, typeof(Text));
		}
		Ui.Make(ui.palTargetInFinish.gameObject, "imgNewRecord", typeof(Image));
		Ui.Make(ui.palTargetInFinish.gameObject, "palRank", typeof(Image));
		return ui;
	}

	static string Board(GameUiManger ui, string text)
	{
		return ui.palTargetInFinish.transform.Find(text).GetComponent<Text>().text;
	}

	[Fact]
	public void AChallengePlayedToItsLastArrowPaysItsRewardWaitsForTheAiAndEndsWithARank()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.challenge;                       // as ChallengeRankingManager.ClickBtnPlay
		ChallengeDataManager.ResetChallengeData();
		AIChallegeDataManager.InitAiData();
		AIChallegeDataManager.GeneralAiPlayerByLev(ChallengeDataManager.GetChallengeBestRings());
		int gold = GameDataManager.gold, strength = GameDataManager.strenth, stars = GameDataManager.GetTrainStar(1);
		int reward = Mathf.RoundToInt(40 * ChallengeDataManager.GetCurRoundData().degreeOfDifficulty / 2f);   // five arrows of 8 in round 1

		GameObject controllerObj = new GameObject("GameController");
		HandMadeChallenge control = controllerObj.AddComponent<HandMadeChallenge>();
		GameSenceInitor senceInit = new GameObject("SenceInit").AddComponent<HandMadeSenceInit>();
		senceInit.gameController = controllerObj;
		control.aiManager = controllerObj.AddComponent<AIManager>();
		control.gameStateMachine = controllerObj.AddComponent<GameStateMachine>();
		control.gameStateMachine.gameControl = control;
		control.arrowCountManager = new GameObject("GameUiShow").AddComponent<ArrowCountManager>();
		control.arrowCountManager.text = Ui.Make(control.arrowCountManager.gameObject, "txtArrow", typeof(Text)).GetComponent<Text>();
		control.arrowCountManager.txtRoundArrowCount = Ui.Make(control.arrowCountManager.gameObject, "txtRound", typeof(Text)).GetComponent<Text>();
		control.cameraManager = new GameObject("CameraController").AddComponent<CameraManager>();
		HandMadeGameUi ui = CreateGameUi();
		control.gameUiManager = ui;
		ui.gameObject.SetActive(true);
		Engine.Frame();
		Assert.Equal(GameConfig.challengeArrowCount, control.arrowCountManager.arrowCount);
		RingsManager.totalScore = 0;

		for (int arrow = 0; arrow < GameConfig.challengeArrowCount; arrow++)
		{
			control.arrowCountManager.arrowCount--;                             // as ShootParamPrepare
			RingsManager.totalScore += 8;                                       // as ScoreProcWithLevMode
			control.JudegeFinishOrGoNextRound();
			Engine.Frame();
		}
		Assert.Equal(ShootStatus.finish, control.getShootStatus());
		for (int frame = 0; frame < 6000 && control.getShootStatus() != ShootStatus.Sucess; frame++)
		{
			control.gameStateMachine.StateUpdate();
			if (frame == 0)
			{
				Assert.Equal(ShootStatus.waitAiGame, control.getShootStatus());
				Assert.True(ui.cvsPause.transform.Find("palWaitingForAi").gameObject.activeSelf);
			}
			Engine.Frame();
		}
		Assert.True(AIChallegeDataManager.isGameOver);
		Assert.Equal(ShootStatus.Sucess, control.getShootStatus());
		Assert.InRange(ChallengeDataManager.rank, 1, AIChallegeDataManager.playerCount + 1);

		ui.ClickBtnWaitForAi();                                                 // the waiting panel's button

		Assert.Equal(gold + reward, GameDataManager.gold);
		Assert.Equal(reward.ToString(), Board(ui, "txtAwardData"));
		Assert.Equal("40", Board(ui, "txtRingsData"));
		Assert.Equal("40", Board(ui, "txtBestRingsData"));
		Assert.Equal(ChallengeDataManager.rank.ToString(), Board(ui, "txtRankData"));
		Assert.Equal(40, PlayerPrefs.GetInt("ChallengeBestRings"));
		Assert.Equal(strength, GameDataManager.strenth);
		Assert.Equal(stars, GameDataManager.GetTrainStar(1));
	}
}
