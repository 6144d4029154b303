/*
 * Runs a timed match in which the local player and a computer-controlled opponent shoot at the
 * same, possibly moving, target until a shared countdown expires. Awake builds the scene and UI,
 * Start schedules the ready delay, and each frame advances the countdown, moves the opponent's
 * arrow with the target, then hands control to rushStateMachine unless the game UI is being
 * clicked. Phase changes come from timed Invoke calls on NoticeNextStatus and from hit and miss
 * callbacks, which score the shot and move straight to the next round or wait for the camera. The
 * opponent's shots and the wind refresh run as self-rescheduling coroutines that stop once
 * isCutDown is cleared, after which FinishGame pays out rewards and ends the match.
 */
using UnityEngine;
using System.Collections;

public class RushControl : GameControl {
	public bool isTurnPrepare;

    //ui
    public RushUiManager rushUiManager;

	//other shooter in multi mode
	protected float otherTotalAimTime;
	protected float otherAimInterval;
	protected Vector3 otherTargetPoint;
	protected Vector3 otherHitPos;

	/// <summary>
	/// True only while the match clock runs; GameCutDown clears it at time-out, which also ends the
	/// opponent shooting loop, the opponent reset and the wind refresh.
	/// </summary>
	public bool isCutDown;
	/// <summary>
	/// Set while the opponent's arrow is in flight, so that each frame it is moved with the target
	/// and checked against the far limit; cleared on a hit, on passing outBridleZ, or once the
	/// arrow is gone.
	/// </summary>
	public bool isAiShooting;
	
	public RushStateMachine rushStateMachine;

	//对方
	GameObject otherArrow;
	/// <summary>
	/// Target centre (x, y) when the opponent's arrow was last moved, so that only the change since
	/// then is applied to it.
	/// </summary>
	Vector2 bridleLast = new Vector2 (0, 0);
	/// <summary>
	/// Grows by one on each wind refresh and is passed to the environment manager as the refresh
	/// index.
	/// </summary>
	int windChangeCount;

	/// <summary>
	/// Impulse given to the opponent's arrow, worked out in CalArrowImplus from the current target
	/// distance.
	/// </summary>
	float otherArrowImplus;

    Vector3 bridleRestoreTargetPos;
    Vector3 bridleRestoreStartPos;
    float bridelRestotreLastTime;

	#region start & update
	void Awake(){
		// init has to run first, because the flags below and the shooter and camera setup use the
		// scene initializer and camera manager that it finds.
		init();

		aimTime = 0;
		isTimeCritical = false;
		isTurnPrepare = false;
		isBowInRange = true;

		isCutDown = false;
		isAiShooting = false;

		addTimeArrowAndSight = 0;

		windChangeCount = 0;

		shootResult = ShootResult.outBridle;

		// Shooter 0 gets the true flag; shooterManager, the local player's shooter used everywhere
		// below, is also taken from index 0 in InitSence.
		senceInitor.shooters [0].transform.GetComponent<ShooterManager> ().Init (0, true);
		senceInitor.shooters [1].transform.GetComponent<ShooterManager> ().Init (1, false);

		cameraManager.Init ();

		if (GameConfig.aimViewMode == 1) {
			cameraManager.ResetShootCameraStartRatation (true);
		}

	}

	void Start () {
		StartProc ();
	}

	// Update is called once per frame
	void Update () {
		GameCutDown ();

		CheckOtherShooting ();

		if (rushUiManager.isGameUiClick) {
			return;
		}

		rushStateMachine.StateUpdate ();
	}
	#endregion

	#region init
	protected override void init(){
		// Order matters: InitSence needs senceInitor, and InitGameObjAndParam looks up GameInfo
		// under the UI that InitGameUi creates, then finds the environment manager that AwakeProc
		// uses.
		ReadConfData ();
        RushDataManager.InitRushData();

		senceInitor = GameObject.Find ("SenceInit").GetComponent<GameSenceInitor> ();

		InitSence ();
		InitGameUi ();
		InitGameObjAndParam ();

		senceInitor.CreateBridleForRush ();
		environmentManager.AwakeProc ();
	}

	protected override void ReadConfData(){
		base.ReadConfData ();
	}

	public override void InitGameUi(){
        string path = ResourceManager.pathGameCorePref;
        path += "RushUiController";
        rushUiManager = ResourceManager.CreateGameObjFullPath(path).GetComponent<RushUiManager>();
	}
	
	protected override void InitSence(){
		InitShooter ();

		senceInitor.gameController = this.gameObject;

		shooterManager = senceInitor.shooters [0].GetComponent<ShooterManager> ();
	}

	protected override void InitGameObjAndParam(){
		senceInitor.gameInfo = rushUiManager.transform.Find("GameInfo").gameObject;
		cameraManager = GameObject.Find("CameraController").GetComponent<CameraManager>();

		environmentManager = senceInitor.gameInfo.transform.Find("EnvmController").
												GetComponent<EnvironmentManager>();
	}
	#endregion

	#region process
	protected override void StartProc () {
		// Must run before the ready delay so that bridle, bridleManager, the arrow impulse and
		// outBridleZ are set before BeginGame uses them.
		ResetCurBridle ();

		isTimeCritical = false;

		status = ShootStatus.readyForGame;

		rushUiManager.ReadyForGame();

		// With status at readyForGame this schedules NoticeNextStatus after
		// GameConfig.rushReadyTime, which switches to idle and calls BeginGame.
		ChangeShootStatutsDelay();

        // Stores the play count plus one under the rushRecord statistic, so each start of a match
        // adds one play.
        GameDataManager.SetStaticData(GameStasticsType.rushRecord, GameDataManager.rushPlayCount + 1);
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 1, 
                         RushDataManager.GetCurRushData().umengID, string.Empty, 0, 0);

		StartCoroutine (GoToFinishUi ("cvsRushSelect"));
	}

	protected override void ResetCurBridle(){
		bridle =  senceInitor.GetCurBridle();
		bridleManager = bridle.GetComponent<BridleManager> ();

		// Passes the configured distance from the current RushData so that both the base impulse
		// and the opponent's impulse match this target.
		CalArrowImplus (GetBridleDesignDistance ());

		// Far limit for arrows: the target's z plus the arrow's length, its capsule height times
		// its z scale; for example a target at z 50 and an arrow of height 2 and scale 0.5 gives
		// 51.
		outBridleZ = bridle.transform.position.z;
		outBridleZ += shooterManager.arrow.transform.GetComponent<CapsuleCollider>().
						height * shooterManager.arrow.transform.localScale.z;
	}

	public override float GetBridleDesignDistance(){
        RushData data = RushDataManager.GetCurRushData();
        return data.distBridle;
	}

	/// <summary>
	/// Same per-frame order as Update, followed by a switch on status that sends each shot phase to
	/// its handler.
	/// </summary>
	protected override void UpdateProc () {
		GameCutDown ();

		CheckOtherShooting ();

		if (rushUiManager.isGameUiClick){
			return;
		}

		if (status == ShootStatus.idle) {
			IdleProc ();
		} else if(status == ShootStatus.nextDrawPrepare) {
			DrawPrepare ();
		} else if(status == ShootStatus.drawArrow) {
			DrawArrow ();
		} else if(status == ShootStatus.aiming) {
			aimBeforeShoot ();
		} else if(status == ShootStatus.shootForecast) {
			ShootForecast ();
		} else if(status == ShootStatus.shooting) {
			ShootingProc ();
		} else if(status == ShootStatus.finish) {
			FinishGame ();
		} else if(status == ShootStatus.nextRound) {
			GotoNextRound ();
		}
	}

	/// <summary>
	/// Schedules NoticeNextStatus by name with a delay that depends on the current status; a miss
	/// waits GameConfig.timeWaitWhenOutBridle instead of timeWhenshowResult.
	/// </summary>
	public override void ChangeShootStatutsDelay(){
		if (status == ShootStatus.readyForGame) {
			Invoke ("NoticeNextStatus", GameConfig.rushReadyTime);
		} else if (status == ShootStatus.showResult) {
			if (isHitBridle) {
				Invoke ("NoticeNextStatus", timeWhenshowResult);
			} else {
				Invoke ("NoticeNextStatus", GameConfig.timeWaitWhenOutBridle);
			}
		} else if (status == ShootStatus.otherShowResult) {
			Invoke ("NoticeNextStatus", timeWhenshowResult);
		}else if (status == ShootStatus.moveToBridleCenter) {
			Invoke ("NoticeNextStatus", timeWhenMoveCnt);
		}  else if (status == ShootStatus.otherMoveToBridleCenter) {
			Invoke ("NoticeNextStatus", timeWhenMoveCnt);
		}else if (status == ShootStatus.nextRound) {
			Invoke ("NoticeNextStatus", timeBtwRound);
		}
	}

	/// <summary>
	/// Reads status when the delayed call fires, not when it was scheduled, so a status changed
	/// meanwhile picks the branch; the chain runs showResult to moveToBridleCenter to nextRound to
	/// nextDrawPrepare.
	/// </summary>
	protected override void NoticeNextStatus() {
		if (status == ShootStatus.readyForGame) {
			status = ShootStatus.idle;

			BeginGame ();
		} else if (status == ShootStatus.showResult) {
			status = ShootStatus.moveToBridleCenter;
		} else if (status == ShootStatus.moveToBridleCenter) {
				ViewBridleOver ();
		} else if (status == ShootStatus.nextRound) {
			status = ShootStatus.nextDrawPrepare;
		}
	}

	/// <summary>
	/// Makes sure the camera is flagged as moving toward the target, then moves the shot cycle to
	/// nextRound.
	/// </summary>
	public override void JudegeFinishOrGoNextRound() {
        if (!cameraManager.isCameraToBridleMoving)
        {
            cameraManager.isCameraToBridleMoving = true;
        }
        
        status = ShootStatus.nextRound;

	}
	
    public override void ShootingProc()
    {
        CheckArrowOutBridle();
    }

	void ViewBridleOver(){
		status = ShootStatus.nextRound;
	}

	/// <summary>
	/// Starts the match proper: the target resumes moving, the UI clock starts, and isCutDown is
	/// set before the opponent and wind coroutines start, since both check it after their first
	/// delay.
	/// </summary>
	public void BeginGame(){
		bridle.GetComponent<BridleManager> ().movement.GetComponent<TargetMovement> ().ResumeMove ();

		rushUiManager.BeginRefreshLastTime ();
		isCutDown = true;

        GeneralFirstShootForOther();

        StartCoroutine(RefreshWind(0.1f));
	}

	/// <summary>
	/// Clears the per-shot flags and camera state left from the previous arrow before a new arrow
	/// is drawn.
	/// </summary>
	public override void DrawPrepare(){
		cameraManager.ResetShootCamera ();

		cameraManager.isCameraBackStart = false;
		cameraManager.isCameraGoAhead = false;
		isHitBridle = false;

		addTimeArrowAndSight = 0.0f;

		isEnterBridle = false;

		status = ShootStatus.drawArrow;
	}

	/// <summary>
	/// Fires when the mouse button is released or the first touch ends, so the shot is released on
	/// letting go.
	/// </summary>
	public override void aimBeforeShoot() {
		if(Input.GetMouseButtonUp(0) ||
		   (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)){
			shoot ();
		}
	}
	
	public override void ShootForecast() {
        // Counts up to GameConfig.shootForestTime, clamps there and moves on to shooting, so the
        // forecast phase lasts that long in total.
        shootForestLastTime += Time.deltaTime;
        if (shootForestLastTime >= GameConfig.shootForestTime) {
            shootForestLastTime = GameConfig.shootForestTime;
            status = ShootStatus.shooting;
        }

        cameraManager.CamerShootForestProc();
	}

	public override void gotoNextRound() {
		shooterManager.NewRoundPrepare (0);
	}


    /// <summary>
    /// Changing status to waitForOver right away keeps the finish state from running this again on
    /// later frames while the payout coroutine waits.
    /// </summary>
    public override void FinishGame() {

        MusicManager.PlaySoundWithEvent(SoundEvent.finish, -1);
		EquipDataManager.CheckIsTryOnce ();

		DailyDataManager.AddCompPercetCount (TaskType.completeRush, 1);

		bridleManager.movement.GetComponent<TargetMovement> ().PauseMove ();

		status = ShootStatus.waitForOver;

		StartCoroutine (OverRushGameDelay ());

	}

	/// <summary>
	/// Shows the finish UI, waits two seconds, then, only if CDManager allows score submission,
	/// settles win, loss or draw; in every case the banner is hidden and the game set to gameOver.
	/// </summary>
	IEnumerator OverRushGameDelay(){
        rushUiManager.ShowFinishProc();
        UIBaseManager.PushUiName("cvsRushFinish", false);

        yield return new WaitForSeconds(2f);

        if (CDManager.CanSumbitScore())
        {
            bool isSuccessRound = false;

            // For example expMuti 100 at level 3 with a skill factor of 1.2 gives floor((100 +
            // 100) * 1.2) = 240 experience for a win.
            int finalExp = Mathf.FloorToInt((GameConfig.expMuti + 50 * (RushDataManager.curLevel - 1)) * 
                                            EquipDataManager.GetPropAdd(PropType.skill));
            if (RushDataManager.selfScore > GameDataManager.bestRushScore)
            {
                GameDataManager.SetStaticData(GameStasticsType.rushBestScore, RushDataManager.selfScore);
            }

            if (RushDataManager.selfScore > RushDataManager.otherScore)
            {
                RushDataManager.gameResult = GameResult.win;

                EquipData ed = EquipDataManager.GetCurEquipData(EquipType.arrow);
                // For a win the fee is raised by the bounds bonus and floored: a fee of 100 with a
                // bonus of 0.2 gives 120 gold, and timeWinGold then grows by 120 / 2 = 60 in
                // integer division.
                float goldMuti = 1 + EquipDataManager.GetPropAdd(PropType.bounds);
                int fee = Mathf.FloorToInt(RushDataManager.GetCurRushData().fee * goldMuti);
                int reward = RushDataManager.GetCurRushData().reward;
                GameDataManager.ChangeDiamond(reward);
                GameDataManager.ChangeGold(fee);
                GameDataManager.ChangeExp(finalExp);

                //后台统计
                GameDataManager.SetStaticData(GameStasticsType.rushsWin, GameDataManager.rushWinCount + 1);
                GameDataManager.SetStaticData(GameStasticsType.winSteak, GameDataManager.winSteakCount + 1);
                GameDataManager.SetStaticData(GameStasticsType.timeWinGold, GameDataManager.timeWinGold + fee / 2);

                //上报最高积分
                int copyScore = 1;
                GameSDKManager.s_instance.BeginSumbitGGPScoreProc(GameDataManager.timeWinGold, copyScore);

                CDManager.SetLastSumbitScoreTime();

                //日常分享按照通关对战赛计算
                isSuccessRound = true;
                DailyDataManager.AddCompPercetCount(TaskType.winGameTimes, 1);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winTime);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winMulti);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winMultiGold);

                //友盟统计
                UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 6, string.Empty, string.Empty, 
                                 fee, 0);
                
            }
            else if (RushDataManager.selfScore < RushDataManager.otherScore)
            {
                // A loss gives half the experience, floored, and sets the win streak back to zero.
                RushDataManager.gameResult = GameResult.fail;
                GameDataManager.ChangeExp(Mathf.FloorToInt(finalExp * 0.5f));
                GameDataManager.SetStaticData(GameStasticsType.winSteak, 0);

                GameDataManager.gameFailedTime++;
            }
            else
            {
                // A draw pays the unscaled fee and the reward with three quarters of the
                // experience, and is counted in the win and streak statistics like a win.
                RushDataManager.gameResult = GameResult.draw;
                EquipData ed = EquipDataManager.GetCurEquipData(EquipType.arrow);
                int fee = Mathf.FloorToInt(RushDataManager.GetCurRushData().fee);
                int reward = RushDataManager.GetCurRushData().reward;
                GameDataManager.ChangeDiamond(reward);
                GameDataManager.ChangeGold(fee);
                GameDataManager.ChangeExp(Mathf.FloorToInt(finalExp * 0.75f));

                GameDataManager.SetStaticData(GameStasticsType.rushsWin, GameDataManager.rushWinCount + 1);
                GameDataManager.SetStaticData(GameStasticsType.winSteak, GameDataManager.winSteakCount + 1);

                isSuccessRound = true;
                DailyDataManager.AddCompPercetCount(TaskType.winGameTimes, 1);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winTime);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winMulti);

                UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 6, string.Empty, string.Empty,
                                 fee, 0);
            }

            // Draws count as successful here as well, so only a loss reports the failure level
            // event.
            if (isSuccessRound)
            {
                UmengTrack.Track(UmengTrack.TRACK_ID.Level, 2, 
                                 RushDataManager.GetCurRushData().umengID, string.Empty, 0, 0);
            }
            else
            {
                UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3,
                                 RushDataManager.GetCurRushData().umengID, string.Empty, 0, 0);
            }

            RushWelromexMatch.GetInstance().BalanceEvaluate(isSuccessRound);

            TrackRoundScore();
        }
        else
        {
            Debug.LogError("multidata is invalid");
        }

        GameSDKManager.s_instance.HideBanner();
        
		// Runs after the payout in both branches, which stops the music, restarts the background
		// track and sets status to gameOver.
		OverRushGame ();
        yield break;
	}

    void TrackRoundScore()
    {
        string achiveName = "time_score_" + RushDataManager.curLevel;
        int selfScore = RushDataManager.GetScore(true);
        UmengTrack.Track(UmengTrack.TRACK_ID.gameScore, selfScore, 
                         achiveName, selfScore.ToString(), 0, 0);
    }

	void OverRushGame(){
		MusicManager.StopMusic ();
		MusicManager.PlayBGM (0);
		status = ShootStatus.gameOver;
	}
	
	// shoot
	public override void shoot(){
		// Resets the forecast timer that ShootForecast counts up and drops any earlier ring
		// estimate before the new one is made.
		shootForestLastTime = 0;
		isPreCalRings = false;

        // Pauses the target in a state that GotoNextRound checks for and restores from at the next
        // round.
        bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().PauseMoveWaitRestore();

		MusicManager.PlaySound ("sound/ArrowShoot");

        // The angles are recorded before CalAndArrowAddVelocity runs.
        shooterManager.arrow.GetComponent<ArrowObj>().RecordEulerAngle(shooterManager.arrow.transform.eulerAngles);

        Vector3 shootForce = CalAndArrowAddVelocity();

		// Detaching lets the arrow fly on its own instead of moving with the bow.
		shooterManager.arrow.transform.SetParent (null);

		// Marks the player's arrow as spent; AiShoot keeps waiting in 0.1 s steps while this flag
		// is false.
		shooterManager.isArrowNew = false;

		HideBowAndShooter ();

		Invoke ("ResetBowAndShooter", 0.12f);

        StartCoroutine(shooterManager.ShowArrowEffectDelay(0));
		cameraManager.ResetViewField ();

		ShootResultEvaluate (shootForce);

		StartCoroutine (PlayArrowShotingSoundDelay (0));
	}

	/// <summary>
	/// Estimates the ring score from the launch velocity with PreCalRingsWithOutRay: zero or less
	/// is a miss, anything else a hit; then the camera speed toward the target is set and the
	/// forecast phase begins.
	/// </summary>
	protected override void ShootResultEvaluate(Vector3 velocityShoot = default(Vector3)) {
		preRings = PreCalRingsWithOutRay (velocityShoot);

		if (preRings <= 0) {
			shootResult = ShootResult.outBridle;
		} else {
			shootResult = ShootResult.hitBridle;
		}

        cameraManager.CalCameraToBridleSpeed();

		status = ShootStatus.shootForecast;
	}

	protected override void ResetShooter(){
		// On a moving target the exciting-mode rotation is used only when that UI exists and is in
		// its exciting state; otherwise the normal moving-target rotation, and a still target gets
		// the plain rotation.
		if (bridleManager.movement.GetComponent<TargetMovement> ().IsMoveTarget()) {
            if(rushUiManager.excetingUi == null)
            {
                shooterManager.ResetMoveShootRotation();
            }
            else if (rushUiManager.excetingUi.IsInExceting())
            {
                shooterManager.ResetMoveShootRotationExceting();
            }
            else
            {
                shooterManager.ResetMoveShootRotation();
            }


		} else {
			shooterManager.ResetShootRotation ();
		}
	}

	public override GameUiBaseManager GetGameUi(){
		return rushUiManager;
	}

	#endregion

	#region AI Shooting
    private void GeneralFirstShootForOther()
    {
        // The opponent's first shot comes between 2 and 3.5 seconds after the match begins.
        float delay = Random.Range(2.0f, 3.5f);
        StartCoroutine(AiShoot(delay));
    }

	/// <summary>
	/// Each later opponent shot waits the interval from the RushWelromexMatch instance, plus 0.3 to
	/// 0.6 s more when the target counts as a hard moving target.
	/// </summary>
	private void GeneralNewShootForOther () {
        float delay = RushWelromexMatch.GetInstance().CalAiShootInterval();

        if (bridleManager.movement.GetComponent<TargetMovement>().IsDiffcultMoveTarget())
        {
            float subDelay =  Random.Range(0.3f, 0.6f);
            delay += subDelay;
        }
     
		StartCoroutine(AiShoot(delay));
	}

	protected Vector3 CalOtherHitPos() {
		int result = RushDataManager.CalAiOneShootResult();

		Vector3 centerPos = bridle.GetComponent<BridleManager> ().GetBridleCenterPos ();
		Vector2 ranCircle = Random.insideUnitCircle.normalized * GameConfig.radiusPerRing;
		float ranbuffer = Random.Range (1, 10) / 10.0f;
		centerPos.x += ((10 - result + ranbuffer) * ranCircle).x;
		centerPos.y += ((10 - result + ranbuffer) * ranCircle).y;

		return centerPos;
	}

    /// <summary>
    /// Picks the opponent's aim point: a random direction from the target centre, at (11 - result)
    /// ring radii, so a result of 10 lands one ring radius out and 8 lands three ring radii out; z
    /// stays at the centre's.
    /// </summary>
    protected Vector3 CalOtherHitPosA()
    {
        float result = RushWelromexMatch.GetInstance().CalAiOneShootResult();

        Vector3 centerPos = bridle.GetComponent<BridleManager>().GetBridleCenterPos();
        Vector2 ranCircle = Random.insideUnitCircle.normalized * GameConfig.radiusPerRing;

        centerPos.x += ((11f - result) * ranCircle).x;
        centerPos.y += ((11f - result) * ranCircle).y;

        return centerPos;
    }

	/// <summary>
	/// After the delay, and only while the clock runs, fires the opponent's arrow; if the player's
	/// arrow is still marked as not new it tries again every 0.1 s instead.
	/// </summary>
	IEnumerator AiShoot(float delay) {
		yield return new WaitForSeconds (delay);

		if (isCutDown) {
			// The opponent's shooter index is 2 - self: with self 1 it is shooter 1, with self 2
			// it is shooter 0.
			ShooterManager manager = senceInitor.GetShooterManager (2 - RushDataManager.GetCurRushData().self);

			if (!shooterManager.isArrowNew) {
				StartCoroutine (AiShoot (0.1f));
			} else {
				MusicManager.PlaySoundWithEvent(SoundEvent.arrowShot, -1);

				otherArrow = manager.arrow;
				otherHitPos = CalOtherHitPosA();

				// Only the direction is kept; the strength comes from otherArrowImplus, so every
				// opponent shot has the same impulse.
				Vector3 shootForce = (otherHitPos - otherArrow.transform.position).normalized;

				isAiShooting = true;

				// Storing the centre at launch lets AdjustOtherArrowFollowBridle add only the
				// target's later movement to the arrow.
				Vector3 targetPos = bridle.GetComponent<BridleManager> ().GetBridleCenterPos ();
				bridleLast.x = targetPos.x;
				bridleLast.y = targetPos.y;

				Rigidbody rb = manager.arrow.GetComponent<Rigidbody> ();
				rb.AddForce (shootForce * otherArrowImplus, ForceMode.Impulse);

				manager.arrow.transform.SetParent (null);

				manager.isArrowNew = false;

				// ResetOtherShooter gives the opponent a new arrow and schedules its next shot,
				// which keeps the opponent's shooting loop going.
				Invoke ("ResetOtherShooter", 0.2f);

                manager.ShowOtherArrowEffect();
                MusicManager.PlaySoundWithEvent(SoundEvent.arrowShot, -1);

			}
		}
	}

	protected void ResetOtherShooter(){
		// Once the clock has stopped no new arrow is set up and the opponent's shooting loop ends.
		if (!isCutDown)
        {
			return;
		}

		ShooterManager manager = senceInitor.GetShooterManager (2 - RushDataManager.GetCurRushData().self);

		if (bridleManager.movement.GetComponent<TargetMovement> ().IsMoveTarget ()) {
			manager.ResetMoveShootRotation ();
		} else {
			manager.ResetShootRotation ();
		}

		senceInitor.ResetShooter (2 - RushDataManager.GetCurRushData().self);
		GeneralNewShootForOther ();
	}

	/// <summary>
	/// Adds the target centre's x and y change since the last call to the opponent's arrow, so the
	/// arrow stays aligned with a moving target during its flight; z is not touched.
	/// </summary>
	void AdjustOtherArrowFollowBridle () {
		Vector3 targetPos = bridle.GetComponent<BridleManager> ().GetBridleCenterPos ();
		float deltaX = targetPos.x - bridleLast.x;
		float deltaY = targetPos.y - bridleLast.y;

		Vector3 arrowPos = otherArrow.transform.position;
		arrowPos.x += deltaX;
		arrowPos.y += deltaY;

		otherArrow.transform.position = arrowPos;

		bridleLast.x = targetPos.x;
		bridleLast.y = targetPos.y;
	}

	void CheckOtherShooting() {
		if (isAiShooting) {
			OtherShooting ();
		}
	}

	protected void OtherShooting() {
		// A destroyed arrow compares equal to null in Unity, so this also ends tracking after a
		// delayed Destroy has run.
		if (otherArrow == null) {
			isAiShooting = false;
			return;
		} 

		//追随箭靶
		AdjustOtherArrowFollowBridle ();

		//判断是否超出靶场
		CheckOtherArrowOutBridle ();
	}

	protected void CheckOtherArrowOutBridle() {
		float deltaz = otherArrow.transform.position.z;

		// Unlike the player's check, no GameConfig.outTargetBuffer is added for the opponent's
		// arrow.
		if (deltaz >= outBridleZ) {
			isAiShooting = false;
			Destroy (otherArrow, GameConfig.timeDestoyOutArrow);
		}
	}

	void DestroyCurArrow(){
		if (otherArrow != null) {
			Destroy (otherArrow);
			otherArrow = null;
		}
	}

	/// <summary>
	/// The first refresh comes after the given delay and later ones every
	/// GameConfig.rushRefreshWindTime, each with the next windChangeCount, until the clock stops.
	/// </summary>
	IEnumerator RefreshWind(float delay){
		yield return new WaitForSeconds (delay);

		if (isCutDown)
        {
            environmentManager.ResetWindParam(windChangeCount);

            environmentManager.resetWindForce(false);

            windChangeCount++;

            StartCoroutine(RefreshWind(GameConfig.rushRefreshWindTime));
        
        }
	}

	#endregion

	#region Result
	/// <summary>
	/// A miss is detected when the player's arrow passes outBridleZ plus
	/// GameConfig.outTargetBuffer; the status changes and the delayed destroy apply to any arrow,
	/// while the sound, zero meter score, camera notice and miss display are only for the local
	/// player.
	/// </summary>
	protected override void CheckArrowOutBridle () {
        float deltaz = shooterManager.arrow.transform.position.z;

        if (deltaz >= outBridleZ + GameConfig.outTargetBuffer)
        {

			//ui
			isHitBridle = false;

			setShootStatus (ShootStatus.showResult);

            // Destroy is deferred, so the arrow can still be read for its shooter index just
            // below.
            Destroy(shooterManager.arrow, GameConfig.timeDestoyOutArrow);

			if (IsSelf (shooterManager.arrow.GetComponent<ArrowObj> ().shooterIdx)) {
				MusicManager.PlaySoundWithEvent(SoundEvent.missTarget, -1);
				if (rushUiManager.excetingUi != null) {
					rushUiManager.excetingUi.RefreshExcetingPercentWithScore (0, GameDifficult.low);
				}

				cameraManager.NoticeArrowOver ();

				GetGameUi ().showPoint (-1, false);
			}
		} 
	}

	protected override void CalArrowImplus (float distBridle) {
		base.CalArrowImplus (distBridle);

		float arrowWayWhole = 10;
		float flyTimeWhole = 10;
		float flyTime = GameConfig.otherArrowFlyTime;

		// Simplifies to distance divided by GameConfig.otherArrowFlyTime: a distance of 50 and a
		// fly time of 2 give 25, which for a rigidbody of mass 1 is a speed of 25 toward the aim
		// point.
		otherArrowImplus = arrowWayWhole * (distBridle / flyTimeWhole) / flyTime;
	}

	/// <summary>
	/// Player indices start at 0 and self starts at 1, so self 2 matches index 1.
	/// </summary>
	public override bool IsSelf (int playerIndex){
        return playerIndex == (RushDataManager.GetCurRushData().self - 1);
	}

	/// <summary>
	/// Scores the hit, then feeds its precision to the exciting meter, with difficulty low for
	/// levels 1 and 2, normal for 3 and 4, and hard after that.
	/// </summary>
	void HitBridleWithExcting(int score, int realScore, float distWithCenter = 0, float precisionScore = 0) {
		setShootStatus (ShootStatus.showResult);

		ScoreProc (score, true, precisionScore, realScore);

        if (RushDataManager.curLevel <= 2)
        {
            rushUiManager.excetingUi.RefreshExcetingPercentWithScore(precisionScore, GameDifficult.low);
        }
        else if (RushDataManager.curLevel <= 4)
        {
            rushUiManager.excetingUi.RefreshExcetingPercentWithScore(precisionScore, GameDifficult.normal);
        }
        else
        {
            rushUiManager.excetingUi.RefreshExcetingPercentWithScore(precisionScore, GameDifficult.hard);
        }
        

		// In exciting state the next round starts at once through ViewBridleOver instead of
		// waiting for the camera to finish showing the arrow.
		if(rushUiManager.excetingUi.IsInExceting()){
			MusicManager.PlaySoundWithEvent(SoundEvent.speedUp, -1);

			cameraManager.isCameraToBridleMoving = true;
			cameraManager.ResetRoundParam ();

			ViewBridleOver();
		} else {
			cameraManager.NoticeArrowOver ();
		}
	}


    void HitBridle(int score, int realScore, float distWithCenter = 0, float precisionScore = 0){
        setShootStatus(ShootStatus.showResult);

        ScoreProc(score, true, precisionScore, realScore);

        // A precision of 8 or more, or 9 or more on level 1, skips the camera view of the arrow
        // and starts the next round at once.
        float targetScore = 8.0f;
        if (RushDataManager.curLevel == 1) 
        {
            targetScore = 9.0f;
        }

        if (precisionScore >= targetScore)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.speedUp, -1);

            cameraManager.isCameraToBridleMoving = true;
            cameraManager.ResetRoundParam();

            ViewBridleOver();
        }
        else
        {
            cameraManager.NoticeArrowOver();
        }
    }

	protected override void PlayScoreSound(int score, float precisionScore = 0){
		// A precision from 1 up to GameConfig.minBullEye plays the points sound for the score,
		// minBullEye and above plays the bull's-eye sound, and below 1 the miss sound.
		if (precisionScore >= 1 && precisionScore < GameConfig.minBullEye) {
            StartCoroutine(MusicManager.PlaySoundWithEvent(0.0f, SoundEvent.getArrowPoints, score));
        } else  if (precisionScore >= GameConfig.minBullEye) {
            StartCoroutine(MusicManager.PlaySoundWithEvent(0.0f, SoundEvent.niceShoot, -1));
		} else {
            StartCoroutine(MusicManager.PlaySoundWithEvent(0.0f, SoundEvent.missTarget, -1));
		}
	}

	public override void SelfHitBridlePorc(int score, int realScore, float distWithCenter = 0, float precisionScore = 0) {
        PlayScoreSound(score, precisionScore);

        // Whether the exciting UI exists decides which hit handler and next-round rule apply.
        if (rushUiManager.excetingUi != null) {
			HitBridleWithExcting(score, realScore, distWithCenter, precisionScore);
		} else {
			HitBridle(score, realScore, distWithCenter, precisionScore);
		}
    }

	protected override void PlayOtherScoreSound(int score, float precisionScore = 0){
		if (precisionScore >= 1) {
            StartCoroutine(MusicManager.PlaySoundWithEvent(0.0f, SoundEvent.getArrowPoints, score));
		}
	}

	public override void OtherHitBridlePorc(int score, int realScore, float distWithCenter = 0, float precisionScore = 0){
		PlayOtherScoreSound (score, precisionScore);

		// Stops the per-frame following and out-of-range check for the opponent's arrow once it
		// has hit.
		isAiShooting = false;

		ScoreProc (score, false, precisionScore, realScore);
	}

	/// <summary>
	/// Both sides' points go into RushDataManager and the UI, and realScore is what is shown; only
	/// the local player's shots are also recorded with wind, distance and target cycle in the
	/// RushWelromexMatch instance.
	/// </summary>
	void ScoreProc (int score, bool isSelf, float precisionScore, int realScore){
        RushDataManager.RecordScore(isSelf, score);

		RushUiManager rushUi = (RushUiManager) GetGameUi ();

		rushUi.RecordScore (isSelf);

		rushUi.showPoint (realScore, false);

        if (isSelf)
        {
            RushData data = RushDataManager.GetCurRushData();
            float distBridle = data.distBridle;
            float bridleMoveCycle = data.bridleMoveCycle;
            RushWelromexMatch.GetInstance().RecordEvaluate(precisionScore, environmentManager.windForce,
                                                          distBridle, bridleMoveCycle);
        }

	}
	#endregion

    #region PartcileAndSound
    /// <summary>
    /// Uses the same mapping as IsSelf and AiShoot: index self - 1 for the local player and 2 -
    /// self for the opponent.
    /// </summary>
    public override ShooterManager GetShooterManager(bool isSelf){
        if (isSelf)
        {
            return senceInitor.GetShooterManager(RushDataManager.GetCurRushData().self - 1);
        }
        else
        {
            return senceInitor.GetShooterManager(2 - RushDataManager.GetCurRushData().self);
        }
	}

	public override void HideArrowEffect(bool isSelf, GameObject arrow = null){
		if (isSelf) {
			GetShooterManager(isSelf).HideArrowEffectDlay ();
		} else {
			GetShooterManager(isSelf).HideArrowEffect(arrow);
		}
	}

	#endregion

    #region CutDown
	/// <summary>
	/// Adds each frame's time to RushDataManager.rushLastTime; on reaching GameConfig.rushTotalTime
	/// the clock stops and status moves to finish, whatever shot is under way.
	/// </summary>
	void GameCutDown(){
		if (isCutDown) {
            RushDataManager.rushLastTime += Time.deltaTime;
            if (RushDataManager.rushLastTime >= GameConfig.rushTotalTime)
            {
				isCutDown = false;

				status = ShootStatus.finish;
			}
		}
	}

	#endregion

	public override void GotoNextRound() {
		// Restores a target that shoot paused, before the camera goes back for the next round.
		if (bridleManager.movement.GetComponent<TargetMovement> ().isPauseWaitRestore ()) {
			bridleManager.movement.GetComponent<TargetMovement> ().MoveBrildeToRestore();
		}

		cameraManager.GotoNextRound ();
	}

    public override void ResetShootCameraPostion()
    {
        cameraManager.ResetShootCameraPostionForCourseAndRush();
    }

    /// <summary>
    /// Counts a collision as a zero-score shot for the exciting meter and then moves on to the
    /// result phase.
    /// </summary>
    public override void SelfHitCollision()
    {
        if (rushUiManager.excetingUi != null)
        {
            rushUiManager.excetingUi.RefreshExcetingPercentWithScore(0, GameDifficult.low);
        }
        setShootStatus(ShootStatus.showResult);
    }

    /// <summary>
    /// True while the player's arrow is in the forecast or flight phase.
    /// </summary>
    public override bool IsShootingAndOutTarget(bool isSelf = true)
    {
        return (getShootStatus() == ShootStatus.shooting || getShootStatus() == ShootStatus.shootForecast);
    }
}
