/*
 * Tests three things: how the camera times and follows an arrow's flight, how a classic match
 * hands the turn to the player after an arrow, and how the camera's field of view changes while
 * aiming. Each test builds its controller, shooter and camera objects by hand, then drives the
 * real CameraManager, state machine and turn code with explicit calls and Engine.Frame steps.
 * Every wait loop is capped by a frame count.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A classic match controller whose scene is made by hand: its own Awake, Start and Update do not run.
public class HandMadeClassic : ClassicControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
}

// The classic game screen with its scene messages off; its canvas is made by hand.
public class HandMadeClassicUi : ClassicUiManager
{
	void Awake() { }
	void Start() { }
	void Update() { }

	/// <summary>
	/// Builds a classic screen pointing at control, with an inactive aim-time slider and its fill
	/// image. It also builds two inactive turn banners, palTurn1 and palTurn2, each with head,
	/// country, name and arrow-count children.
	/// </summary>
	public static HandMadeClassicUi Create(GameControl control)
	{
		HandMadeClassicUi ui = new GameObject("ClassicUiController").AddComponent<HandMadeClassicUi>();
		ui.gameControl = control;
		// cvsGame is a root object, not a child of the screen, so the turn test can reach it with
		// GameObject.Find.
		ui.cvsGame = new GameObject("cvsGame");
		foreach (string pal in new[] { "palTurn1", "palTurn2" })
		{
			Ui.Make(ui.cvsGame, pal, typeof(Image)).SetActive(false);
			Ui.Make(ui.cvsGame, pal + "/imgHead", typeof(Image));
			Ui.Make(ui.cvsGame, pal + "/imgCountry", typeof(Image));
			Ui.Make(ui.cvsGame, pal + "/txtName", typeof(Text));
			Ui.Make(ui.cvsGame, pal + "/txtArrow", typeof(Text));
		}
		ui.sldAimTime = Ui.Make(ui.gameObject, "sldAimTime", typeof(Slider)).GetComponent<Slider>();
		Ui.Make(ui.gameObject, "sldAimTime/Fill Area/Fill", typeof(Image));
		ui.sldAimTime.gameObject.SetActive(false);
		return ui;
	}
}

public class HandMadeRush : RushControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
}

public class CameraTests
{
	/// <summary>
	/// The Camera sits on a ShootCamera child that exists before CameraManager is added; the tests
	/// read it back as shootCamera after Init.
	/// </summary>
	static CameraManager CreateCamera()
	{
		GameObject cameraObj = new GameObject("CameraController");
		new GameObject("ShootCamera", typeof(Camera)).transform.SetParent(cameraObj.transform, false);
		return cameraObj.AddComponent<CameraManager>();
	}

	/// <summary>
	/// The shooter object is inactive, so ShooterManager's Awake and OnEnable wait for activation,
	/// after isSelf and arrow are set.
	/// </summary>
	static ShooterManager Shooter(bool isSelf)
	{
		GameObject shooterObj = new GameObject("shooter");
		shooterObj.SetActive(false);
		ShooterManager shooter = shooterObj.AddComponent<ShooterManager>();
		shooter.isSelf = isSelf;
		shooter.arrow = new GameObject("arrow");
		return shooter;
	}

	[Fact]
	public void TheCameraTimesTheFlightAndReachesTheTargetWithTheArrow()
	{
		World.Load();
		GameControl control = new GameObject("GameController").AddComponent<RecordingControl>();
		control.shooterManager = Shooter(true);
		control.bridle = new GameObject("bridle");
		control.bridle.transform.position = new Vector3(0, 0, 30);
		CameraManager cameraManager = CreateCamera();
		cameraManager.Init();

		// The bridle is at z 30 and the given vector is (0, 0, 60), so the expected 0.5 equals 30
		// / 60. The third Assert.Equal argument is the number of decimal places compared.
		cameraManager.CalShootingTime(new Vector3(0, 0, 60));
		Assert.Equal(0.5f, cameraManager.timeShooting, 3);

		cameraManager.CalCameraToBridleSpeed();
		// The camera must end at the bridle position plus the configured view offset. The expected
		// speed is that point's length over the 0.5 flight time.
		Vector3 view = control.bridle.transform.position + GameConfig.offsetViewAfterHitBridle;
		Assert.Equal(view.magnitude / 0.5f, cameraManager.cameraToBridleSpeed, 2);
		// Thirty frames of CamerShootForestProc must bring the camera within 0.01 of view.
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			cameraManager.CamerShootForestProc();
		}
		Assert.True(Vector3.Distance(view, cameraManager.shootCamera.transform.position) < 0.01f);

		cameraManager.CalShootingTime(Vector3.zero);                     // no forward speed
		Assert.Equal(GameConfig.arrowFlyTime, cameraManager.timeShooting, 3);
	}

	/// <summary>
	/// The AI has shot and the player has not. Once the arrow is over and World.Run(3f) has run,
	/// the turn passes to the player. GotoPlayerTurn then runs frame by frame, up to 600 frames,
	/// until the state leaves otherTurn.
	/// </summary>
	[Fact]
	public void AfterAnArrowIsOverTheTurnPassesOnWithItsBannerAndTheAimTimerStartedAgain()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.classicsolo;
		ClassicDataManager.curLevel = 1;
		ClassicDataManager.InitRoundData();
		HandMadeClassic control = new GameObject("ClassicController").AddComponent<HandMadeClassic>();
		control.shooterManager = Shooter(false);
		control.classicUiManager = HandMadeClassicUi.Create(control);
		control.comleteCount = 1;                                          // the AI has shot, the player has not
		// aimTime and isTimeCritical start non-zero so the assertions at the end show that the
		// turn change resets them.
		control.aimTime = 12f;
		control.isTimeCritical = true;
		CameraManager cameraManager = CreateCamera();
		cameraManager.Init();
		control.cameraManager = cameraManager;

		control.setShootStatus(ShootStatus.showResult);
		cameraManager.NoticeArrowOver();
		World.Run(3f);
		Assert.Equal(ShootStatus.otherTurn, control.getShootStatus());

		control.shooterManager = Shooter(true);                            // as ChangePlayerPrepare swaps the shooter
		control.shooterManager.sight = new GameObject("sight");
		control.isTurnPrepare = true;
		GameObject banner = GameObject.Find("cvsGame").transform.Find("palTurn1").gameObject;
		Engine.Frame();
		control.GotoPlayerTurn();
		Assert.True(banner.activeSelf);                                    // the banner shows as the turn display begins
		Assert.Equal("轮到你了", banner.transform.Find("txtName").GetComponent<Text>().text);
		// Capped at 600 frames. The loop stops as soon as the state is no longer otherTurn, and
		// the assertions below then expect idle.
		for (int i = 0; i < 600 && control.getShootStatus() == ShootStatus.otherTurn; i++)
		{
			Engine.Frame();
			control.GotoPlayerTurn();
		}

		Assert.Equal(ShootStatus.idle, control.getShootStatus());
		Assert.Equal(0f, control.aimTime);
		Assert.False(control.isTimeCritical);
		Assert.False(control.isTurnPrepare);                               // the next turn will swap again
		Assert.True(control.classicUiManager.sldAimTime.gameObject.activeSelf);
		Assert.Equal(1f, control.classicUiManager.sldAimTime.value);
		World.Run(1f);
		Assert.False(banner.activeSelf);                                   // hidden after timeTurnToPlayer
	}

	/// <summary>
	/// Field of view steps through four values: viewOfShootCamare at rest, aimViewOfShootCamare
	/// while aiming, maxAimView with the zoom prop on, and viewOfShootCamare again after
	/// ResetViewField.
	/// </summary>
	[Fact]
	public void WhileAimingTheCameraNarrowsAndTheZoomPropNarrowsItFurther()
	{
		World.Load();
		HandMadeRush control = new GameObject("RushController").AddComponent<HandMadeRush>();
		control.cameraManager = CreateCamera();
		control.cameraManager.Init();
		RushStateMachine machine = control.gameObject.AddComponent<RushStateMachine>();
		machine.gameControl = control;
		Engine.Frame();
		Camera shootCamera = control.cameraManager.shootCamera;
		Assert.Equal(GameConfig.viewOfShootCamare, shootCamera.fieldOfView);

		control.setShootStatus(ShootStatus.aiming);
		machine.StateUpdate();
		Assert.Equal(GameConfig.aimViewOfShootCamare, shootCamera.fieldOfView);

		control.isBoomin = true;                                            // as ClickBtnBoomIn
		machine.StateUpdate();
		Assert.Equal(GameConfig.maxAimView, shootCamera.fieldOfView);
		control.cameraManager.ResetViewField();                             // as the shot does
		Assert.Equal(GameConfig.viewOfShootCamare, shootCamera.fieldOfView);
	}
}
