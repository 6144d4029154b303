/*
 * Runs the tutorial course of the archery game. Awake builds the scene, UI, target and environment
 * through init, then resets the shot state. Each frame, Update passes this controller to
 * courseStateMachine, which runs the handler for the current ShootStatus. The overrides here check
 * gameCourse.step to move the on-screen prompts along, so the course step and ShootStatus advance
 * together. Hits made during the counted steps raise arrowCount, and at finishArrowCount
 * NoticeNextStatus switches to finish. FinishGame then saves the course as passed, awards gold and
 * shows the award panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CourseControl : GameControl
{
	public CourseUiManager courseUiManager;
	public GameCourseManager gameCourse;
	public CourseStateMachine courseStateMachine;
    /// <summary>
    /// Counts only hits made while the course step is waitForFinish or waitForPropPromptStep. The
    /// pass markers and the wind setup in DrawPrepare read it.
    /// </summary>
    public int arrowCount = 0;
    /// <summary>
    /// Number of counted hits that ends the course, checked in NoticeNextStatus.
    /// </summary>
    int finishArrowCount = 3;
	
	void Awake()
	{
        arrowCount = 0;
        finishArrowCount = 3;
		// init must run before the calls below, because InitGameObjAndParam is where cameraManager
		// is assigned.
		init ();
		status = ShootStatus.idle;
		shootResult = ShootResult.outBridle;
		isPreCalRings = false;
		isBowInRange = true;
		shooterManager.Init (0, true);
		cameraManager.Init ();
        if (GameConfig.aimViewMode == 1)
        {
			cameraManager.ResetShootCameraStartRatation(true);
        }
	}

    public override void InitGameUi()
    {
        // The UI must exist before InitGameObjAndParam runs, since every lookup there starts from
        // the GameInfo child of this UI.
        string prefabPath = ResourceManager.pathGamePref + "core/CourseUiController";
        courseUiManager = ResourceManager.CreateGameObjFullPath(prefabPath).GetComponent<CourseUiManager>();
    }

	protected override void InitGameObjAndParam()
	{
		// Transform.Find returns null for a renamed child, so the chained .gameObject or
		// GetComponent call would throw here.
		senceInitor.gameInfo = courseUiManager.transform.Find("GameInfo").gameObject;
		cameraManager = GameObject.Find ("CameraController").GetComponent<CameraManager>();
		environmentManager = senceInitor.gameInfo.transform.Find("EnvmController").GetComponent<EnvironmentManager>();
		aimTimeManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<AimTimeManager>();
		arrowCountManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<ArrowCountManager>();
	}

    protected override void StartProc()
    {
		ResetCurBridleCourse ();
		// gameCourse is taken from the UI after ResetCurBridleCourse. The aim, draw and hit
		// handlers read its step every frame.
		gameCourse = courseUiManager.gameCourse;
        UmengTrack.Track(UmengTrack.TRACK_ID.tutorial, 0, "begin", string.Empty, 0.0f, 0.0f);

        status = ShootStatus.idle;
    }
	
	void Start ()
	{
		StartProc ();
	}

	void Update ()
	{
		// The bull's-eye move runs before the UI-click check, so it keeps going even on frames
		// where the state machine is skipped.
		if(isBullEye)
		{
			MoveToBullEyePos ();
		}
		// While a UI button press is in progress, the state machine is skipped so the tap is not
		// read as a draw or a release.
		if(courseUiManager.isGameUiClick == true)
		{
			return;
		}

		courseStateMachine.StateUpdate ();
	}

	protected override void init ()
	{
		// The order matters: config, scene initor, scene, UI, then the lookups that depend on the
		// UI hierarchy, then target creation and environment setup.
		ReadConfData ();
		senceInitor = GameObject.Find ("SenceInit").GetComponent<GameSenceInitor>();
		InitSence ();
		InitGameUi ();
		InitGameObjAndParam();
		senceInitor.CreateBridleForCourse();
		environmentManager.AwakeProc ();
	}

	protected override void UpdateProc()
	{
		// Statuses without a branch here (moveToBridleCenter, waitForOver, gameOver) do nothing in
		// this dispatcher.
		if (status == ShootStatus.idle) {
			IdleProc ();
		} else if (status == ShootStatus.nextDrawPrepare) {
			DrawPrepare ();
		} else if (status == ShootStatus.drawArrow) {
			DrawArrow ();
		} else if (status == ShootStatus.aiming) {
			aimBeforeShoot ();
		} else if (status == ShootStatus.shootForecast) {
			ShootForecast ();
		} else if (status == ShootStatus.shooting) {
			ShootingProc ();
		} else if (status == ShootStatus.showResult) {
			ShowResultProc ();
		} else if (status == ShootStatus.finish) {
			FinishGame ();
		} else if (status == ShootStatus.nextRound) {
			GotoNextRound ();
		}
	}
	
	public override void ShootingProc ()
	{
		CheckArrowOutBridle ();
		// The time-scale change is applied only while shootResult is still outBridle.
		if(shootResult == ShootResult.outBridle)
		{
			TimeScaleChange ();
		}
	}
	
	public override void aimBeforeShoot ()
	{
		// isTiming makes this block run once per aim: it starts the timer and moves the prompt
		// from waitForAimStep to waitForReleaseProm.
		if (aimTimeManager.isTiming == false) {
			if(gameCourse.step == CourseSteps.waitForAimStep)
			{
				gameCourse.HideTouchProm();
				gameCourse.NoticeCourseStep(CourseSteps.waitForReleaseProm);
			}
			aimTimeManager.isTiming = true;
		}
		// The shot fires on its own once the aim time reaches GameConfig.maxAimTime.
		if (aimTimeManager.duration >= GameConfig.maxAimTime) {
			shoot ();
		} else {
			if(gameCourse.step == CourseSteps.waitForReleaseProm)
			{
				gameCourse.NoticeCourseStep(CourseSteps.releaseToShoot);
			}
			// Releasing mouse button 0, or ending the first touch, shoots in every step. In
			// waitForReleaseShoot it also moves the course to waitForWindPrompt and hides the
			// prompt.
			if (Input.GetMouseButtonUp (0) || (Input.touchCount > 0 && (Input.GetTouch (0).phase == TouchPhase.Ended))) {
				if(gameCourse.step == CourseSteps.waitForReleaseShoot)
				{
					shoot ();
					gameCourse.NoticeCourseStep(CourseSteps.waitForWindPrompt);
					gameCourse.HideCoursePrompt();
				}
				else
				{
					shoot ();
				}
			}
		}
	}



	public override void DrawPrepare ()
	{
		// Clears the camera and the per-shot flags before the wind is chosen for the next arrow.
		cameraManager.ResetShootCamera ();
		cameraManager.isCameraBackStart = false;
		cameraManager.isCameraGoAhead = false;
        isHitBridle = false;
        addTimeArrowAndSight = 0.0f;
		isEnterBridle = false;
		// The wind index is arrowCount + 1 in the wind and prop steps; for example, after one
		// counted hit the index is 2. Other steps use index 0.
		if (gameCourse.step == CourseSteps.waitForWindPrompt) {
			environmentManager.ResetWindParam(arrowCount + 1);
            environmentManager.resetWindForceWithCourse();
			gameCourse.NoticeCourseStep(CourseSteps.windShoot);
		} else if (gameCourse.step == CourseSteps.waitForPropPromptStep) {
			environmentManager.ResetWindParam(arrowCount + 1);
            environmentManager.resetWindForce(false);
            // With finishArrowCount 3, the prop prompt appears once arrowCount reaches 2, which is
            // before the last counted arrow.
            if (arrowCount >= (finishArrowCount - 1))
            {
                gameCourse.PromUsinPropProc();
            }
		} else {
            environmentManager.ResetWindParam(0);
            environmentManager.resetWindForce(false);
        }
		
		status = ShootStatus.drawArrow;
	}

    protected override void NoticeNextStatus()
    {
        // The chain is showResult, then moveToBridleCenter, then finish (if arrowCount >=
        // finishArrowCount) or nextRound, then nextDrawPrepare. Any other status is left
        // unchanged.
        if (status == ShootStatus.showResult)
        {
            status = ShootStatus.moveToBridleCenter;
        }
        else if (status == ShootStatus.moveToBridleCenter)
        {
            if (arrowCount >= finishArrowCount)
            {
                status = ShootStatus.finish;
            }
            else
            {
                status = ShootStatus.nextRound;
            }
        }
        else if (status == ShootStatus.nextRound)
        {
            status = ShootStatus.nextDrawPrepare;
        }
    }

    public override void FinishGame()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.finish);

        GotoGame();
        GameDataManager.isPassCourse = 1;
        // The pass flag is written to PlayerPrefs and saved at once, so it is kept even if the app
        // closes before the menu loads.
        PlayerPrefs.SetInt("isPassCourse", GameDataManager.isPassCourse);
        PlayerPrefs.Save();
        // The course UI finishes 0.5 s later, while waitForOver maps to a do-nothing state.
        StartCoroutine(FinishCourse(0.5f));

        GameSDKManager.s_instance.HideBanner();
        status = ShootStatus.waitForOver;
        UmengTrack.Track(UmengTrack.TRACK_ID.tutorial, 0, "finish", string.Empty, 0.0f, 0.0f);
    }

    /// <summary>
    /// Saves the same pass flag as FinishGame but ends the course at once, gives no gold, and goes
    /// straight to gameOver.
    /// </summary>
    public override void SkipGame()
    {
        GotoGame();
        GameDataManager.isPassCourse = 1;
        PlayerPrefs.SetInt("isPassCourse", GameDataManager.isPassCourse);
        PlayerPrefs.Save();
        SkipCourse();

        GameSDKManager.s_instance.HideBanner();
        status = ShootStatus.gameOver;
        UmengTrack.Track(UmengTrack.TRACK_ID.tutorial, 0, "skip", string.Empty, 0.0f, 0.0f);
    }

    protected void GotoGame()
    {
        GameDataManager.gameMode = GameMode.train;
        StartCoroutine(GoToFinishUi("cvsMainMenu"));
    }

    IEnumerator FinishCourse(float delay)
    {
        yield return new WaitForSeconds(delay);
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);

        gameCourse.NoticeCourseStep(CourseSteps.finish);
        // Gold is given only on the finish path, never on skip.
        int awardForCourse = 500;
        GameDataManager.ChangeGold(awardForCourse);
        ((CourseUiManager)GetGameUi()).FinishCourse();
    }

    void FinishCourse()
    {
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);
        gameCourse.NoticeCourseStep(CourseSteps.finish);
    }

    void SkipCourse()
    {
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);
        gameCourse.NoticeCourseStep(CourseSteps.finish);
    }

	public override void shoot ()
	{
		shootForestLastTime = 0.0f;
		isPreCalRings = false;
			
		// Pauses the moving target, records the arrow angle, then sets the flight. shootResult
		// below is read after AddVelocityAndCalResultEvaluate has run.
		bridleManager.movement.GetComponent<TargetMovement> ().PauseMove ();
		MusicManager.PlaySound("sound/ArrowShoot");
		shooterManager.arrow.GetComponent<ArrowObj>().RecordEulerAngle(shooterManager.arrow.transform.eulerAngles);
		AddVelocityAndCalResultEvaluate ();
		// Detaching the arrow from the bow lets it fly in world space while the bow is hidden.
		shooterManager.arrow.transform.SetParent (null);
		shooterManager.isArrowNew = false;
		HideBowAndShooter();
		// Invoke finds ResetBowAndShooter by name, so renaming that method breaks this without a
		// compile error.
		Invoke ("ResetBowAndShooter", 0.2f);
		StartCoroutine (shooterManager.ShowArrowEffectDelay(0.0f));

		if (shootResult == ShootResult.outBridle) {
			shooterManager.arrow.transform.GetComponent<ArrowObj>().StartRotaion();
		}
        
        cameraManager.ResetViewField();
		
		StartCoroutine (PlayArrowShotingSoundDelay (0.0f));

		// On the last tutorial shot, gameCourse starts waiting for the finish.
		if (gameCourse.step == CourseSteps.waitForLastShoot) {
			gameCourse.WaitforFinishProc();
		}
	}
	
	protected override void ResetShooter()
    {
        shooterManager.ResetShootRotation();
    }
	
	public override GameUiBaseManager GetGameUi ()
	{
		return courseUiManager;
	}

    public override void SelfHitBridlePorc(int score, int realScore, float distWithCenter = 0.0f, float precisionScore = 0.0f)
    {
        // The sound uses the displayed score, while the course counting uses realScore. The status
        // then moves to showResult.
        PlayScoreSound(score, precisionScore);
        CourseHitBridleProc(realScore);
		setShootStatus (ShootStatus.showResult);
		cameraManager.NoticeArrowOver ();
    }

    void CourseHitBridleProc(int realScore)
    {
        CourseUiManager ui = (CourseUiManager)GetGameUi();
		ui.showPoint(realScore, false);

		// Hits in the earlier tutorial steps only show points and do not advance arrowCount.
		if (gameCourse.step == CourseSteps.waitForFinish || gameCourse.step == CourseSteps.waitForPropPromptStep)
		{
			arrowCount ++;
			ui.ShowPassTarget(arrowCount);
		}
	}
	
	public override void IdleProc ()
	{
        // The idle logic is held back while the course waits for the player to tap the target.
        if (gameCourse.step == CourseSteps.waitForTargetStep)
        {
            return;
        }
        base.IdleProc();
	}
	
	public override void DrawArrow ()
	{
        if (gameCourse.step == CourseSteps.waitForTargetStep)
        {
            // In waitForTargetStep, a release moves the course to targetStep, hides the wind
            // prompt and starts the environment's second course step.
            if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended)))
            {
                gameCourse.NoticeCourseStep(CourseSteps.targetStep);
                gameCourse.windProm.SetActive(false);
                environmentManager.PlayForceCourseStep2();
            }
        }
		// The arrow cannot be drawn while the course waits for the target tap or for prop use.
		if(gameCourse.step != CourseSteps.waitForTargetStep && gameCourse.step != CourseSteps.waitForPropUseStep)
		{
			shooterManager.DrawArrow ();
		}
	}

	public override void WaitForOver ()
	{
		// After the course reaches over, a fresh press or touch sets gameOver.
		if (gameCourse.step == CourseSteps.over) {
			if (Input.GetMouseButtonDown (0) || (Input.touchCount > 0 && (Input.GetTouch (0).phase == TouchPhase.Began))) {
                status = ShootStatus.gameOver;
            }
		}
    }

	public override bool IsShootWithSlowCamera (float preRings)
	{
		// The slow camera is used when the predicted rings reach GameConfig.minBullEye.
		return preRings >= GameConfig.minBullEye;
	}
    public override void JudegeFinishOrGoNextRound()
	{
		if(!cameraManager.isCameraToBridleMoving)
		{
			cameraManager.isCameraToBridleMoving = true;
		}
		// Always goes to nextRound. Ending the course is decided only in NoticeNextStatus.
		status = ShootStatus.nextRound;
	}
    public override float GetBridleDesignDistance()
    {
        return 10.0f;
    }

    public override void ResetShootCameraPostion()
    {
        cameraManager.ResetShootCameraPostionForCourseAndRush();
    }

    public override void SelfHitCollision()
	{
		// A collision shows the result without scoring or counting an arrow.
		setShootStatus (ShootStatus.showResult);
	}
}
