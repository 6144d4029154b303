using UnityEngine;
using Xunit;

// A classic match controller whose scene is made by hand: its own Awake, Start and Update do not run.
public class HandMadeClassic : ClassicControl
{
	void Awake() { }
	void Start() { }
	void Update() { }
}

public class CameraTests
{
	static CameraManager CreateCamera()
	{
		GameObject cameraObj = new GameObject("CameraController");
		new GameObject("ShootCamera", typeof(Camera)).transform.SetParent(cameraObj.transform, false);
		return cameraObj.AddComponent<CameraManager>();
	}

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

		cameraManager.CalShootingTime(new Vector3(0, 0, 60));
		Assert.Equal(0.5f, cameraManager.timeShooting, 3);

		cameraManager.CalCameraToBridleSpeed();
		Vector3 view = control.bridle.transform.position + GameConfig.offsetViewAfterHitBridle;
		Assert.Equal(view.magnitude / 0.5f, cameraManager.cameraToBridleSpeed, 2);
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			cameraManager.CamerShootForestProc();
		}
		Assert.True(Vector3.Distance(view, cameraManager.shootCamera.transform.position) < 0.01f);

		cameraManager.CalShootingTime(Vector3.zero);                     // no forward speed
		Assert.Equal(GameConfig.arrowFlyTime, cameraManager.timeShooting, 3);
	}

	[Fact]
	public void AfterAnArrowIsOverTheTurnPassesOnWithTheAimTimerStartedAgain()
	{
		World.Load();
		HandMadeClassic control = new GameObject("ClassicController").AddComponent<HandMadeClassic>();
		control.shooterManager = Shooter(true);
		control.comleteCount = 1;                                          // the player has shot, the AI has not
		control.aimTime = 12f;
		control.isTimeCritical = true;
		CameraManager cameraManager = CreateCamera();
		cameraManager.Init();
		control.cameraManager = cameraManager;

		control.setShootStatus(ShootStatus.showResult);
		cameraManager.NoticeArrowOver();
		World.Run(3f);
		Assert.Equal(ShootStatus.otherTurn, control.getShootStatus());

		control.shooterManager = Shooter(false);                           // as ChangePlayerPrepare swaps the shooter
		control.isTurnPrepare = true;
		for (int i = 0; i < 600 && control.getShootStatus() == ShootStatus.otherTurn; i++)
		{
			Engine.Frame();
			control.GotoPlayerTurn();
		}

		Assert.Equal(ShootStatus.otherIdle, control.getShootStatus());
		Assert.Equal(0f, control.aimTime);
		Assert.False(control.isTimeCritical);
		Assert.False(control.isTurnPrepare);                               // the next turn will swap again
	}
}
