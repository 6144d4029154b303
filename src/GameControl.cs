/*
 * Runs a bow-and-arrow shooting session. Awake finds the scene initializer, UI, camera,
 * environment and counter components, and a ShootStatus value then moves through drawing, aiming,
 * shooting, showing the result and the next round until the level finishes. That status is written
 * by input checks, by Invoke timers and coroutines, and by hit callbacks such as
 * SelfHitBridlePorc. Each frame, Update hands control to gameStateMachine.StateUpdate. At release,
 * the arrow velocity is built from arrowImplus, the sight offset and wind, and a predicted ring
 * score chooses slow motion and camera speed. Finishing pays rewards, unlocks levels and releases
 * a scene load that StartProc began and held back.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour
{
	public GameObject bridle;
	public GameObject cameraController;
	public GameSenceInitor senceInitor;
	public ShooterManager shooterManager;
	public float timeWhenMoveCnt;
	/// <summary>
	/// Sampled by TimeScaleChange to set Time.timeScale during slow-motion shots, using the time
	/// since startTime as input.
	/// </summary>
	public AnimationCurve curve;
	public float startTime;
	public GameObject gameInfo;
	public Vector3 offsetArrowAndSight;
	public float addTimeArrowAndSight;
	public Vector3 curOffsetArrowAndSight;
	public bool isBowInRange;
	/// <summary>
	/// Ring score predicted at release by PreCalRingsWithOutRay. IsHitBridle and
	/// IsShootWithSlowCamera read it.
	/// </summary>
	public float preRings;
	public AIManager aiManager;
	/// <summary>
	/// World z beyond which an arrow counts as past the bridle: the bridle z plus the arrow
	/// collider height times its z scale. CheckArrowOutBridle adds a buffer to it.
	/// </summary>
	protected float outBridleZ;
	public GameUiManger gameUiManager;
	public CameraManager cameraManager;
	public BridleManager bridleManager;
	public EnvironmentManager environmentManager;
	protected AimTimeManager aimTimeManager;
	public ArrowCountManager arrowCountManager;
	protected bool isPreCalRings;
	/// <summary>
	/// Set the first time WaitForContinue runs, so the extra-arrow offer in
	/// JudegeFinishOrGoNextRound is made at most once.
	/// </summary>
	protected bool isAddShootTime = false;
	/// <summary>
	/// Seconds spent in the wait-for-AI state. ChallengeModeFinish resets it and WaitAiGameOver
	/// adds to it.
	/// </summary>
	protected float waitTimeForAi = 0;
	public bool isEnterBridle = false;
	public float aimTime = 0;
	public bool isTimeCritical = false;
	public bool isHitBridle = false;
	/// <summary>
	/// Time accumulated in the shootForecast state, clamped to GameConfig.shootForestTime.
	/// </summary>
	public float shootForestLastTime = 0;
	protected AsyncOperation async;
	/// <summary>
	/// Guards GoToFinishUi so only one async scene load is started.
	/// </summary>
	protected bool isDoAsync = false;
	public Vector3 arrowHitTargetPositon;
	public GameStateMachine gameStateMachine;
	public float cutDownTime = 0;
	public bool isAfterFinish = false;
	public GameDrawPrize gameDrawPrize = null;
	public bool isBullEye = false;
	public bool isNoWind = false;
	public bool isBoomin = false;
	public int bullEyeUsingCount;
	public int nowindUsingCount;
	public int boominUsingCount;
	/// <summary>
	/// Set by CheckStopTarget after a qualifying hit. DrawPrepare consumes it to skip resuming the
	/// target's movement for one shot.
	/// </summary>
	protected bool isStopTarget;
	/// <summary>
	/// Counts arrow-characteristic bonuses granted. CheckExtralArrow stops granting once it reaches
	/// 2.
	/// </summary>
	protected int extralArrow;
	//配置数据内部成员
	protected float outRangeImpulse = 15.0f;
	//弓箭初始速度(默认10)，单位m/s
	public float arrowImplus = 10;
	//默认的轮次切换时间
	public float timeBtwRound = 1.5f;
	public ShootResult shootResult = ShootResult.outBridle;
	//射击完成后到匹配完成的时间
	public float timeWhenshowResult = 1.0f;                           
	protected ShootStatus status = ShootStatus.idle;
	protected ShootStatus statusBefPause = ShootStatus.idle;//暂停之前的状态，在恢复时，返回至暂停之前的状态

	private void Awake()
	{
		// Subclasses override AwakeProc rather than Awake.
		AwakeProc();
	}
    protected virtual void AwakeProc()
    {
        // init must run first because it assigns shooterManager and cameraManager, which the next
        // lines call Init on.
        init();
        status = ShootStatus.idle;
        shootResult = ShootResult.outBridle;
        isPreCalRings = false;
        isBowInRange = true;
        isDoAsync = false;
		shooterManager.Init(0,true);
		cameraManager.Init();
		// View mode 1 needs the shoot camera's start rotation reset once at load.
		if(GameConfig.aimViewMode == 1)
		{
			cameraManager.ResetShootCameraStartRatation(true);
		}

    }

	private void Start()
	{
		StartProc();
	}

    private void Update()
    {
		// Turns the shooter toward the bridle every frame while the bull's-eye prop is active,
		// even when the UI consumed the click.
		if (isBullEye)
		{
			MoveToBullEyePos();
		}
		// A click taken by the game UI blocks the state machine for that frame, so UI taps do not
		// count as shots.
		if(gameUiManager.isGameUiClick)
		{
			return;
		}
		gameStateMachine.StateUpdate();
    }
    protected virtual void ReadConfData()
    {
        timeBtwRound = GameConfig.timeBtwRound;
        timeWhenMoveCnt = GameConfig.timeWhenMoveCnt;
        timeWhenshowResult = GameConfig.timeWhenshowResult;
    }
	/// <summary>
	/// The order matters. InitSence needs senceInitor. InitGameUi must run before
	/// InitGameObjAndParam, which looks up "GameInfo" under the created UI.
	/// environmentManager.AwakeProc can only run after InitGameObjAndParam has found
	/// environmentManager.
	/// </summary>
	protected virtual void init()
	{
        ReadConfData();
		senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
		InitSence();
		InitGameUi();
		InitGameObjAndParam();
		senceInitor.CreateBridle();
		environmentManager.AwakeProc();
	}
	public virtual void InitGameUi()
	{
		string uiPath = ResourceManager.pathGamePref + "core/TrainUiController";
		gameUiManager = ResourceManager.CreateGameObjFullPath(uiPath).GetComponent<GameUiManger>(); 
	}
	protected virtual void InitGameObjAndParam()
	{
		// Every child lookup below goes through the GameInfo node of the UI prefab, so the prefab
		// must contain EnvmController and GameUiShow children.
		senceInitor.gameInfo = this.GetGameUi().transform.Find("GameInfo").gameObject;
		cameraManager  = GameObject.Find("CameraController").GetComponent<CameraManager>();
		environmentManager = senceInitor.gameInfo.transform.Find("EnvmController").GetComponent<EnvironmentManager>();
		aimTimeManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<AimTimeManager>();
		arrowCountManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<ArrowCountManager>();
	}
	protected void InitShooter()
	{
		// Adds every direct child named "ShootPlayer" to senceInitor.shooters. InitSence then uses
		// the first entry.
		for(int i=0;i<transform.childCount;i++)
		{
			if(transform.GetChild(i).gameObject.name == "ShootPlayer")
			{
				senceInitor.shooters.Add(transform.GetChild(i).gameObject);
			}
		}
	}
	protected virtual void InitSence()
	{
		InitShooter();
		senceInitor.gameController = transform.gameObject;                               
		shooterManager = (senceInitor.shooters[0]).GetComponent<ShooterManager>();
	}


	//计算箭初始速度
	protected virtual void CalArrowImplus(float distBridle)
	{
		EquipData curBow = EquipDataManager.GetCurEquipData(EquipType.bow);
		float bowStrenth = EquipDataManager.GetEquipPropData(curBow,PropType.strength);
		if(bowStrenth < 0.0f)
		{
			bowStrenth = 0.0f;
		}
		float maxStrenth = 10;
		float basePower = 10;
		float arrowFlyTime = GameConfig.arrowFlyTime;
		float timeShoot = arrowFlyTime + (distBridle - basePower) / basePower * arrowFlyTime;
		float minTimeLimit = 0.2f;
		// Special bridle types get a longer minimum flight time, 0.5 instead of 0.2, which caps
		// the speed against them.
		if(TargetMovement.IsSpecialTarget(GameDataManager.GetBridleType()))
		{
			minTimeLimit = 0.5f;
		}
		timeShoot = timeShoot / (1.0f + bowStrenth);
		timeShoot = (timeShoot >= minTimeLimit)?timeShoot:minTimeLimit;
		arrowImplus = maxStrenth * (distBridle / basePower) / timeShoot;
	}
	
	/// <summary>
	/// Same formula as CalArrowImplus, except the distance term uses
	/// GameConfig.arrowFlyAddTimeWithDist rather than arrowFlyTime, and the floor is always 0.2.
	/// </summary>
	protected virtual void CalArrowImplus1(float distBridle)
	{
		EquipData curBow = EquipDataManager.GetCurEquipData(EquipType.bow);
		float bowStrenth = EquipDataManager.GetEquipPropData(curBow,PropType.strength);
		if(bowStrenth < 0.0f)
		{
			bowStrenth = 0.0f;
		}
		float maxStrenth = 10;
		float basePower = 10;
		float arrowFlyTime = GameConfig.arrowFlyTime;
		float timeShoot = arrowFlyTime;
		timeShoot += (distBridle - basePower) / basePower * GameConfig.arrowFlyAddTimeWithDist;
		timeShoot = timeShoot / (1.0f + bowStrenth);
		timeShoot = (timeShoot >= 0.2f)?timeShoot:0.2f;
		arrowImplus = maxStrenth * (distBridle / basePower) / timeShoot;
	}
	/// <summary>
	/// Picks up the current bridle and recomputes the arrow speed for its design distance. It needs
	/// shooterManager.arrow to exist, because outBridleZ is measured from the arrow's collider.
	/// </summary>
	protected virtual void ResetCurBridle()
	{
		bridle = senceInitor.GetCurBridle();
		bridleManager = bridle.GetComponent<BridleManager>();
		CalArrowImplus(this.GetBridleDesignDistance());
		this.GetGameUi().ResetDistanceShow(this.GetBridleDesignDistance());
		outBridleZ = bridle.transform.position.z;
		outBridleZ += shooterManager.arrow.GetComponent<CapsuleCollider>().height * shooterManager.arrow.transform.localScale.z;
	}
	/// <summary>
	/// Distance grows with the bridle index. For example, distBridle 10, bridleDistAdd 2 and index
	/// 3 give 16.
	/// </summary>
	public virtual float GetBridleDesignDistance()
	{
		GameLevData curData = GameDataManager.GetGameLevData();
		return curData.distBridle + curData.bridleDistAdd * senceInitor.bridleIndex;
	}
	protected virtual void ResetCurBridleCourse()
	{
		bridle = senceInitor.GetCurBridle();
		bridleManager = bridle.GetComponent<BridleManager>();
		// The course variant always uses distance 10, which gives timeShoot = arrowFlyTime/(1 +
		// strength) and arrowImplus = 10/timeShoot.
		float distBridle = 10.0f;
		CalArrowImplus(distBridle);
		outBridleZ = bridle.transform.position.z;
		outBridleZ += shooterManager.arrow.GetComponent<CapsuleCollider>().height * shooterManager.arrow.transform.localScale.z;
	}

	protected virtual void SetGameStatuSProcs()
	{
		
	}
	protected virtual void GotoNexProc()
	{
		
	}

    void CheckBowInRange()
	{
		EquipData curBow = EquipDataManager.GetCurEquipData(EquipType.bow);
		float bowStrenth = EquipDataManager.GetEquipPropData(curBow,PropType.strength);
		// The bow is in range only when its strength value is at least the bridle's distBridle.
		if(bowStrenth >= bridleManager.distBridle)
		{
			isBowInRange  = true;
		}
		else
		{
			isBowInRange = false;
		}

	}

	//开始界面的逻辑处理
	protected virtual void StartProc()
	{
		// Called from Start, after Awake has found shooterManager. Status moves to showSence, and
		// the "cvsTrainSelect" scene starts loading in the background. GoToFinishUi holds that
		// load until the status reaches gameOver.
		ResetCurBridle();
		GameDataManager.isTrainNewPass = false;
		gameUiManager.BeginGame();
		status = ShootStatus.showSence;
		StartCoroutine(GoToFinishUi("cvsTrainSelect"));
		UmengTrack.Track(UmengTrack.TRACK_ID.Level,1,GameDataManager.GetGameLevData().umengID,string.Empty,0,0);
	}


	//游戏插进程逻辑
	protected virtual void UpdateProc()
	{
		if(gameUiManager.isGameUiClick)
		{
			return;
		}
		if(status == ShootStatus.idle)
		{
			if(Input.GetMouseButtonDown(0)|| Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				beginShoot();
			}
		}
		else if(status == ShootStatus.showSence)
		{
			ShowPlayerTurn();
		}
		else if(status == ShootStatus.nextDrawPrepare)
		{
			DrawPrepare();
		}
		else if(status == ShootStatus.drawArrow)
		{
			shooterManager.DrawArrow();
		}
		else if(status == ShootStatus.aiming)
		{
			aimBeforeShoot();
		}
		else if(status == ShootStatus.shootForecast)
		{
			ShootForecast();
		}
		else if(status == ShootStatus.shooting)
		{
			ShootingProc();
		}
		else if(status == ShootStatus.showResult)
		{
			ShowResultProc();
		}
		else if(status == ShootStatus.waitContinue)
		{
			WaitForContinue();
		}
		else if(status == ShootStatus.finish)
		{
			FinishGame();
		}
		else if(status == ShootStatus.nextRound)
		{
			GotoNextRound();
		}

	}
	//抽出开始时点击一次屏幕处理
	public virtual void beginShoot()
	{
		status = ShootStatus.drawArrow;
	}	
	//检查当前Bridle是否超时了
	public void CheckTargetLife()
	{
		if(senceInitor.CheckOverBridleLife())
		{
			ResetCurBridle();
			OtherColliderManager.ResetBridleManager();
		}
	}
    //发射准备阶段处理逻辑
    public virtual void DrawPrepare()
	{
		cameraManager.ResetShootCamera();
		cameraManager.isCameraBackStart = false;
		cameraManager.isCameraGoAhead = false;
		isHitBridle = false;
		addTimeArrowAndSight = 0.0f;
		RingsManager.curRing = 0;
		environmentManager.resetWindForce(false);
		GameObject PauseGameObj = GetGameUi().btnPauseGame.gameObject;
		PauseGameObj.SetActive(true);
		isEnterBridle = false;
		GetGameUi().ShowPropPal();
		if(GameDataManager.gameMode == GameMode.challenge)
		{
			gameUiManager.StartCoroutine("RefreshRankDetal");
		}
		{
			// A stop-target bonus from the last hit leaves the target still for this shot and is
			// cleared. Otherwise the movement paused by ShootParamPrepare is resumed.
			if(isStopTarget)
			{
				isStopTarget = false;
			}
			else
			{
				bridleManager.movement.GetComponent<TargetMovement>().ResumeMove();
			}
		}
		status = ShootStatus.drawArrow;
	}
	///<此方法用于供其他模块获取当前射击单元的状态
	public ShootStatus getShootStatus()
	{
		return status;
	} 
	///<此方法供外部模块设置当前射击单元的状态
	public void setShootStatus(ShootStatus curStatus)
	{
		status = curStatus;
	} 
	///<此方法供暂停是保存当前的射击状态
	public void saveBefStatus()
	{
		statusBefPause = status; 	
	}
	///<此方法用供其暂停之后恢复之前的状态
	public void resumeStatus()
	{
		status = statusBefPause;
	}
	/// <summary>
	/// Starts the aim timer and hides the prop panel once per aim. The shot fires when the press is
	/// released or when the aim duration reaches GameConfig.maxAimTime.
	/// </summary>
	public virtual void aimBeforeShoot()
	{
		if(!aimTimeManager.isTiming)
		{
			aimTimeManager.isTiming = true;
			GetGameUi().HidePropPal();
		}
		{
			if(Input.GetMouseButtonUp(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				shoot();
			}
			else if(aimTimeManager.duration >= GameConfig.maxAimTime)
			{
				shoot();
			}
		}
	}

	//射出后的处理逻辑
	public virtual void shoot()
	{
		// ShootParamPrepare pauses the target and takes one arrow from the counter before the
		// velocity is computed.
		ShootParamPrepare();

		MusicManager.PlaySound("sound/ArrowShoot");
        //记录箭离开弓瞬间的朝向
        shooterManager.arrow.GetComponent<ArrowObj>().RecordEulerAngle(shooterManager.arrow.transform.eulerAngles);
        // This sets shootResult and status, which the perfect-shot branch and PlayArrowShootSound
        // read later.
        AddVelocityAndCalResultEvaluate();
		shooterManager.arrow.transform.SetParent(null);
		if(shootResult == ShootResult.perfecet)
		{
			shooterManager.arrow.transform.GetComponent<ArrowObj>().StartRotaion();
		}
		GetGameUi().RefreshArrowCountUi();
		HideBowAndShooter();
		// The bow and shooter model are hidden and restored 0.12 s later by name through Invoke,
		// so ResetBowAndShooter must keep that name.
		Invoke("ResetBowAndShooter",0.12f);
        StartCoroutine(shooterManager.ShowArrowEffectDelay(0));
		cameraManager.ResetViewField();
		StartCoroutine(PlayArrowShotingSoundDelay(0f));
		// Prop flags are cleared last because CalWindOffsetAdd, called during the velocity step,
		// reads isBullEye.
		FinishPropEffectAfterShoot();
	}
	protected void FinishPropEffectAfterShoot()
	{
		isBullEye = false;
		isNoWind = false;
		isBoomin = false;
	}


	//射击时的处理逻辑，处理速度，统计评估结果
	protected void AddVelocityAndCalResultEvaluate()
	{
		Rigidbody arrowRigidbody = shooterManager.arrow.GetComponent<Rigidbody>();
		Vector3 veloctiyShoot = CalShootVelocityToArrow(arrowRigidbody);
		cameraManager.ReadConfData();
		cameraManager.CalShootingTime(veloctiyShoot);
	
		Vector3 veloctiyExtral = CalExtralVelocityToArrow(arrowRigidbody,cameraManager.timeShooting);
        Vector3 resultVelocity = veloctiyShoot + veloctiyExtral;

        CalResultEvaluate(resultVelocity);
        resultVelocity = AdjustPerfVelocity(resultVelocity);
		arrowRigidbody.AddForce(resultVelocity,ForceMode.VelocityChange);
	}
	//射击前做一些处理 
	protected virtual void ShootParamPrepare()
	{
		bridleManager.movement.GetComponent<TargetMovement>().PauseMove();
		shootForestLastTime = 0;
		isPreCalRings = false;
		shooterManager.isArrowNew = false;
		arrowCountManager.arrowCount--;
		aimTimeManager.isTiming = false;
		
	}

	/// <summary>
	/// Applies the launch and the extra velocity to the rigidbody straight away, instead of only
	/// computing them like CalShootVelocityToArrow and CalExtralVelocityToArrow. It returns their
	/// sum.
	/// </summary>
	protected Vector3 CalAndArrowAddVelocity()
	{
		Rigidbody arrowRig = shooterManager.arrow.GetComponent<Rigidbody>();
		Vector3 addVelocity = AddShootVelocityToArrow(arrowRig);
		cameraManager.ReadConfData();
		cameraManager.CalShootingTime(addVelocity);
		Vector3 extralVelocity = AddExtralVelocityToArrow(arrowRig);

		return addVelocity + extralVelocity;
	}

	protected Vector3 AddShootVelocityToArrow(Rigidbody rb)
	{
		Vector3 shootVelocity = shooterManager.transform.forward * arrowImplus;
		rb.AddForce(shootVelocity,ForceMode.VelocityChange);
		return shootVelocity;
	}

	protected Vector3 CalShootVelocityToArrow(Rigidbody rb)
	{
		return shooterManager.transform.forward * arrowImplus;
	}

	protected Vector3 AddExtralVelocityToArrow(Rigidbody rb)
	{
		offsetArrowAndSight = shooterManager.sight.transform.position - shooterManager.arrow.transform.position;
		offsetArrowAndSight.z = 0;
		// Dividing the sight-to-arrow offset by the flight time gives the sideways velocity that
		// moves the arrow onto the sight in that time. For example, an offset of (0.3, -0.1, 0)
		// over 0.5 s gives (0.6, -0.2, 0).
		Vector3 velocityOffsetSight = offsetArrowAndSight/cameraManager.timeShooting;
		Vector3 velocityWindOffset = CalWindOffsetAdd(cameraManager.timeShooting);
		Vector3 extralVelocity = velocityWindOffset + velocityOffsetSight;
		rb.AddForce(extralVelocity,ForceMode.VelocityChange);
		return extralVelocity;
	}

	/// <summary>
	/// Returns zero while the bull's-eye prop is active. Otherwise it converts the environment's
	/// wind offset into a velocity over timeFly. It uses a fixed 10 when the bow has power enough
	/// for the design distance, and otherwise the distance plus 2.
	/// </summary>
	protected Vector3 CalWindOffsetAdd(float timeFly)
	{
		Vector3 velocityWindOffset;
		velocityWindOffset = new Vector3();
		if(!isBullEye)
		{
			float distBridle = GetBridleDesignDistance();
			if(EquipDataManager.IsPowerEnough(distBridle))
			{
				velocityWindOffset = environmentManager.AddWindOffset(shooterManager.arrow,10.0f)/timeFly;
			}
			else
			{
				float windLevel = 2.0f;
				velocityWindOffset = environmentManager.AddWindOffset(shooterManager.arrow,distBridle + windLevel)/timeFly;
			}
		}
		return velocityWindOffset;
	}
	protected Vector3 CalExtralVelocityToArrow(Rigidbody rb,float timeFly)
	{
		offsetArrowAndSight = shooterManager.sight.transform.position - shooterManager.arrow.transform.position;
		offsetArrowAndSight.z = 0;
		Vector3 velocityOffsetSight = offsetArrowAndSight/timeFly;
		Vector3 velocityWindOffset = CalWindOffsetAdd(timeFly);
		Vector3 extralVelocity = velocityWindOffset + velocityOffsetSight;
		return extralVelocity;
	}
	/// <summary>
	/// Special targets skip the ring prediction. The last arrow is treated as perfect and goes
	/// straight to shooting. Any other arrow counts as a hit and goes through the forecast state.
	/// It returns true when it has set the result.
	/// </summary>
	protected bool CheckShootSpecialTartgret()
	{
		if(bridleManager.movement.GetComponent<TargetMovement>().IsSpecialTarget())
		{
			if(arrowCountManager.arrowCount <= 0)
			{
				shootResult = ShootResult.perfecet;
				status = ShootStatus.shooting;
			}
			else
			{
				shootResult = ShootResult.hitBridle;
				status = ShootStatus.shootForecast;
			}
			return true;
		}
		return false;
	}
    //射击评估，根据预测的环数设置射击结果
    //velocityShoot:箭的出手速度
    protected virtual void CalResultEvaluate(Vector3 velocityShoot = default(Vector3))
    {
		if(CheckShootSpecialTartgret())
		{
			return ;
		}
        
        // The prediction uses the full velocity, including sight and wind terms, so it matches the
        // path that will be applied.
        preRings = PreCalRingsWithOutRay(velocityShoot);
		if(IsShootWithSlowCamera(preRings))
		{
			shootResult = ShootResult.perfecet;
			status = ShootStatus.shooting;
			// Status is set to shooting now and again one frame later, so any other status written
			// in between is overwritten.
			StartCoroutine(ChangeStatueNextFps(ShootStatus.shooting));
		}
		else
		{
			// A prediction of zero or below counts as a miss, and anything above counts as a hit
			// on the bridle.
			if(preRings <= 0)
			{
				shootResult = ShootResult.outBridle;
			}
			else
			{
				shootResult = ShootResult.hitBridle;
			}
			status = ShootStatus.shootForecast;
		}
    }

	private IEnumerator ChangeStatueNextFps(ShootStatus newStatus)
	{
		yield return null;
		status = newStatus;
	}
	//完美射击后调整速度，解决命中后相机追踪速度异常的问题
	protected virtual Vector3 AdjustPerfVelocity(Vector3 arrowVelocity)
	{
		if(shootResult == ShootResult.perfecet)
		{
			float preriod = cameraManager.timeShooting;
			cameraManager.SetShootingTimeWhenPerfect();
			float ratio  = preriod/cameraManager.timeShooting;
			Vector3 finalVelocity = arrowVelocity * ratio;
			cameraManager.CalCameraToBridlePerfSpeed();
			return finalVelocity;
		}
		else
		{
			cameraManager.CalCameraToBridleSpeed();
            return arrowVelocity;
		}
	}

  //射击评估，预测命中的环数，根据环数来设置不同的结果状态
    protected virtual void ShootResultEvaluate(Vector3 velocityShoot = default(Vector3))
    {
		preRings = PreCalRingsWithOutRay(velocityShoot);
		if(IsShootWithSlowCamera(preRings))
		{
			shootResult = ShootResult.perfecet;
			cameraManager.CalCameraToBridlePerfSpeed();
			status = ShootStatus.shooting;
		}
		else
		{
			if(preRings <= 0)
			{
				shootResult = ShootResult.outBridle;
			}
			else
			{
				shootResult = ShootResult.hitBridle;
			}
			cameraManager.CalCameraToBridleSpeed();
			status = ShootStatus.shootForecast;
		}
    }
	protected void ShootProcDelay()
	{

	}
    /// <summary>
    /// Turns srcObj toward targetPoint by at most maxDegressDetal degrees per second, scaled by
    /// Time.deltaTime, so repeated calls ease the rotation over several frames.
    /// </summary>
    public void LookatPoint(GameObject srcObj,Vector3 targetPoint, float maxDegressDetal = 10)
    {
        Vector3 pos = srcObj.transform.position;
        Quaternion rotage =srcObj.transform.rotation;
        Vector3 dist = (targetPoint - pos).normalized;
        Quaternion destRotage = Quaternion.LookRotation(dist);
        srcObj.transform.rotation = Quaternion.RotateTowards(rotage,destRotage,maxDegressDetal * Time.deltaTime);                
    }
	//射击预测中逻辑处理
	public virtual void ShootForecast()
	{
		// Stays in the forecast state for GameConfig.shootForestTime seconds, then switches to
		// shooting. The camera forecast step still runs on the frame of the switch.
		shootForestLastTime += Time.deltaTime;
		
		if(shootForestLastTime >= GameConfig.shootForestTime)
		{
			shootForestLastTime = GameConfig.shootForestTime;
			status = ShootStatus.shooting;
		}
		cameraManager.CamerShootForestProc();
	}
	protected IEnumerator PlayArrowShotingSoundDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayArrowShootSound();
	}

	protected float PreCalRingsWithOutRay(Vector3 velocityShoot = default(Vector3))
    {
		float distCenter = Getppredictionmagnitude(velocityShoot);
		return bridleManager.CalPrecisionScore(distCenter);
    }
    /// <summary>
    /// Moves the arrow in a straight line along velocityShoot for the camera's flight time, stores
    /// that point in arrowHitTargetPositon, and returns its distance from the bridle centre in the
    /// x-y plane, with the z difference dropped.
    /// </summary>
    virtual protected float Getppredictionmagnitude(Vector3 velocityShoot = default(Vector3))
    {
		Vector3 hitPoint = new Vector3(0,0,0);
		float time = GetShootTime();
		hitPoint = shooterManager.arrow.transform.position + velocityShoot*time;
		arrowHitTargetPositon = hitPoint;
		Vector3 bridlePos = new Vector3(0,0,0);
		bridlePos = bridle.transform.position;
        Vector3 bridAndHit = hitPoint -bridlePos;
        bridAndHit.z = 0;       
        return bridAndHit.magnitude;
    }
	//处理可击中当关卡模式特定载体的模式
	protected void SpecialInLevMoveProc()
	{
		if(GameDataManager.GetGameLevData().bridleMoveType == TargetType.baloon)
		{
			ScoreProcWithLevModeBallon();
		}
		else if(GameDataManager.GetGameLevData().bridleMoveType == TargetType.gift)
		{
			ScoreProcWithLevModeGift();
		}
		else if(GameDataManager.GetGameLevData().bridleMoveType == TargetType.bottlePlat)
		{
			ScoreProcWithLevModeBottle();
		}
		else if(GameDataManager.GetGameLevData().bridleMoveType == TargetType.bottleMXN)
		{
			ScoreProcWithLevModeBottleMxN();
		}
	}
	
	//击中特殊载体后的逻辑
	protected virtual void SpecialOverTargetPorc()
	{
		// Bottle layouts use a 5-unit margin past outBridleZ and other special types use 15. Past
		// that margin the accumulated special hits are scored and the arrow is destroyed after a
		// delay.
		float buffDist = GetSpecilOverBuff();
		float arrowPosZ = shooterManager.arrow.transform.position.z;
		if(arrowPosZ >= outBridleZ + buffDist)
		{
			SpecialInLevMoveProc();
			setShootStatus(ShootStatus.showResult);
			Destroy(shooterManager.arrow,GameConfig.timeDestoyOutArrow);
			cameraManager.NoticeArrowOver();
		}
	}
	protected float GetSpecilOverBuff()
	{
		if(GameDataManager.GetGameLevData().bridleMoveType == TargetType.bottleMXN 
		   || GameDataManager.GetGameLevData().bridleMoveType == TargetType.bottlePlat)
		{
			return 5.0f;
		}
		return 15.0f;
	}
	protected bool CheckSpecialOutTarget()
	{
		if(bridleManager.movement.GetComponent<TargetMovement>().IsSpecialTarget())
		{
			SpecialOverTargetPorc();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Non-special bridles count a miss once the arrow passes outBridleZ plus
	/// GameConfig.outTargetBuffer. showPoint(-1, false) then shows the miss.
	/// </summary>
	protected virtual void CheckArrowOutBridle()
	{
		if(CheckSpecialOutTarget())
		{
			return;
		}
		float arrowPosZ = shooterManager.arrow.transform.position.z;
		if(arrowPosZ >= outBridleZ + GameConfig.outTargetBuffer)
		{
			MusicManager.PlaySoundWithEvent(SoundEvent.missTarget,-1);
			GameLevTargetManager.CheckChangeTargetRecOutObj();
			isHitBridle = false;
			setShootStatus(ShootStatus.showResult);
			bridleManager.movement.GetComponent<TargetMovement>().PauseMove();
			Destroy(shooterManager.arrow,GameConfig.timeDestoyOutArrow);
			cameraManager.NoticeArrowOver();
			
			GetGameUi().showPoint(-1,false);
		}
		
	}
	public IEnumerator ChangeStateDelay(float delay,ShootStatus status)
	{
		yield return new WaitForSeconds(delay);
		setShootStatus(status);
	}
    /// <summary>
    /// Uses half the curve's time per second of flight. With timeShooting 0.5, speedRatio is 1, so
    /// 0.5 s after startTime the curve is sampled at 0.5. fixedDeltaTime is scaled by the same
    /// value so physics steps shrink with game time.
    /// </summary>
    protected void TimeScaleChange()
    {
        float speedRatio = 1.0f / (cameraManager.timeShooting * 2.0f);
        Time.timeScale = curve.Evaluate((Time.time - startTime) * speedRatio);
        Time.fixedDeltaTime = GameDataManager.fixedDeltaTime * curve.Evaluate((Time.time - startTime) * speedRatio);
    }
	//游戏转入结束时逻辑
	public virtual void FinishGame()
	{
		EquipDataManager.CheckIsTryOnce();
		// Challenge mode has its own ending path and skips the training rewards below.
		if(GameDataManager.gameMode == GameMode.challenge)
		{
			ChallengeModeFinish();
			return;
		}
		// PassTargetModeFinish sets status to Sucess or Fail, and the branch below reads that
		// value, so the call must come first.
		PassTargetModeFinish();
		if(status == ShootStatus.Sucess)
		{
			MusicManager.PlaySoundWithEvent(SoundEvent.finish,-1);
			UmengTrack.Track(UmengTrack.TRACK_ID.Level,2,GameDataManager.GetGameLevData().umengID,string.Empty,0,0);
		}
		else
		{
			MusicManager.PlaySoundWithEvent(SoundEvent.failfinish,-1);
			UmengTrack.Track(UmengTrack.TRACK_ID.Level,3,GameDataManager.GetGameLevData().umengID,string.Empty,0,0);
			GameDataManager.gameFailedTime ++;
		}
		DailyDataManager.AddCompPercetCount(TaskType.completeTraining,1);
		// An extra score event is tracked every fifth training level, for example levels 5 and 10.
		if(GameDataManager.curTrainLevel % 5 == 0)
		{
			string record = "training_" + GameDataManager.curTrainLevel ;
			UmengTrack.Track(UmengTrack.TRACK_ID.gameScore,0,record,RingsManager.totalScore.ToString(),0,0);
		}

		isAfterFinish = true;
	}
	public float GetShootTime()
	{
		return cameraManager.timeShooting;
	}

	/// <summary>
	/// Saves the arrows left and the total rings. The challenge settles when no arrows remain or
	/// when this was the last round index. Settling pays the reward, checks for a record, uploads
	/// the score when GameConfig.isUseSDK is set, and moves to waiting for the AI. Otherwise the
	/// round index advances and the next-round UI opens.
	/// </summary>
	private void ChallengeModeFinish()
	{
		status = ShootStatus.Sucess;
		ChallengeDataManager.surplusArrowCount = arrowCountManager.arrowCount;
		ChallengeDataManager.curRings = RingsManager.totalScore;
		if(ChallengeDataManager.surplusArrowCount <= 0 || ChallengeDataManager.curIndex >= ChallengeDataManager.GetRoundDataCount() - 1)
		{
			int reward = ChallengeDataManager.BalanceReward();
			GameDataManager.ChangeGold(reward);
			ChallengeDataManager.CheckBreakRecord();
			if(GameConfig.isUseSDK)
			{
				GameSDKManager.s_instance.googleUploadLB(RingsManager.totalScore,0);
			}
			aiManager.ContinueAiPlay();
			status = ShootStatus.waitAiGame;
			waitTimeForAi = 0;
			gameUiManager.ShowWaitAiPal();
		}
		else
		{
			ChallengeDataManager.curIndex ++;
			ShowFinishUI(false);
		}
	}
	//显示通关物体界面
	protected void ShowFinishUI(bool isFinish = true)
	{
		if(!isFinish)
		{
			gameUiManager.FinishChallengeNextRound();
			return;
		}
		GetGameUi().FinishPassTargetGame();
		
	}
	//通关培训模式
	private void PassTrainLev()
	{
		GameDataManager.ChangeStrenth(1);
		int unlockedLev = GameDataManager.GetUnlockTrainLev();
		if(GameDataManager.curTrainLevel >= unlockedLev)
		{
			if(unlockedLev < GameDataManager.totalTrainLevel)
			{
				unlockedLev ++;
				GameDataManager.SetUnlockTrainLev(unlockedLev);
				GameDataManager.SetNewTrainingFlag(true);
				EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.passTraining);
			}
		}
		int curStar = GameDataManager.GetTrainStar(GameDataManager.curTrainLevel);
		// A level with no stars before this pass is a new pass, which doubles experience in
		// AwardForThisLev.
		if(curStar == 0)
		{
			GameDataManager.isTrainNewPass = true;
		}
		else
		{
			GameDataManager.isTrainNewPass = false;
		}
		int tmpStar = GameLevTargetManager.GetFinishStar(true);
		GameLevTargetManager.starCount = tmpStar;
		GameLevTargetManager.BalanceAwardWhenFinish(true);
		if(tmpStar > curStar)
		{
			GameDataManager.SetTrainStar(GameDataManager.curTrainLevel,tmpStar);
			if(tmpStar == 3)
			{
				EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.passTrainingPerfect);
			}
		}
		GameDataManager.SetTrainHisRcd(GameDataManager.curTrainLevel,RingsManager.totalScore);
	}
	private void UnPassThisLev()
	{
		GameLevTargetManager.BalanceAwardWhenFinish(false);
		status = ShootStatus.Fail;
		GameLevTargetManager.result = false;
	}
	//达到通关条件后逻辑
	protected virtual void PassThisLev()
	{
		status = ShootStatus.Sucess;
		PassTrainLev();
		GameLevTargetManager.result = true;
	}
	/// 游戏结束时发奖
	protected virtual void AwardForThisLev()
	{
		int allAward = GameLevTargetManager.award;
		GameDataManager.ChangeGold(allAward);
		if(GameDataManager.isTrainNewPass)
		{
			// Experience is expTrain times the skill bonus, floored, and doubled for a new pass.
			// For example, expTrain 10 and bonus 1.5 give 30 for a new pass and 15 otherwise.
			GameDataManager.ChangeExp(Mathf.FloorToInt(GameConfig.expTrain *2 * EquipDataManager.GetPropAdd(PropType.skill)));
		}
		else
		{
			GameDataManager.ChangeExp(Mathf.FloorToInt(GameConfig.expTrain * EquipDataManager.GetPropAdd(PropType.skill)));
		}
		UmengTrack.Track(UmengTrack.TRACK_ID.Bonus,3,string.Empty,string.Empty,allAward,0);
	}
	protected virtual void OverGameDelay()
	{

		if(PassTargetShow(true))
		{
			StartCoroutine(OverTrainGameDelay());
		}
		else
		{
			StartCoroutine(OverTrainGameDelay());
		}
	}
	protected void PassTargetModeFinish()
	{
		if(GameLevTargetManager.IsPassThisLev(true))
		{
			PassThisLev();
		}
		else
		{
			UnPassThisLev();
		}
		AwardForThisLev();
		OverGameDelay();
	}

    /// <summary>
    /// Each target that is met now and was not shown before is displayed in sequence and marked
    /// passed, so it never shows twice. The completion sound plays once when any target was shown.
    /// </summary>
    public bool PassTargetShow(bool isFinish)
	{
		bool isPassTarget = false;
		int targetIndex = 0;
		for(int pass = 0; pass < GameLevTargetManager.GetTargetCount();pass ++ )
		{
			if(!GameLevTargetManager.IsPassed(pass)
			   && GameLevTargetManager.IsPassTarget(pass,isFinish))
			{
				GetGameUi().ShowPassTarget(pass,targetIndex);
				targetIndex ++;
				GameLevTargetManager.SetPassed(pass,true);
				isPassTarget = true;
			}
		}
		if(isPassTarget)
		{
			MusicManager.PlaySoundWithEvent(SoundEvent.compeleteAllMissions,-1);
		}
		return isPassTarget;
	}

	/// <summary>
	/// Shows the finish screen. A draw from Random.Range(1, 5) gives 1 to 4, and when it is 3, a 1
	/// in 4 chance, the Android_Unity_Ads calls run. After 2 s, gameOver is set, which lets
	/// GoToFinishUi activate the preloaded scene.
	/// </summary>
	IEnumerator OverTrainGameDelay(bool isFinish = true)
	{
		GetGameUi().ShowFinishTrainProc();
		UIBaseManager.PushUiName("cvsTrainFinish");
		int rd = UnityEngine.Random.Range(1,5);
		if(rd == 3)
		{
			Android_Unity_Ads.ChaPing_Id = 1000;
			Android_Unity_Ads.ChaPingShow();
		}
		yield return new WaitForSeconds(2.0f);
		GameSDKManager.s_instance.HideBanner();
		OverTrainGame();
	}

	protected IEnumerator ShowFinishUIDelay(bool isFinish = true)
	{
		yield return new WaitForSeconds(1.5f);
		ShowFinishUI();
	}

	private void OverTrainGame()
	{
		MusicManager.StopMusic();
		MusicManager.PlayBGM(0);
		status = ShootStatus.gameOver;
	}

	/// <summary>
	/// Waits until the AI game reports it is over and at least 2 s have passed since
	/// ChallengeModeFinish reset the timer. Then it computes the rank and marks success. Until then
	/// it keeps the waiting UI updated.
	/// </summary>
	private void WaitAiGameOver()
	{
		waitTimeForAi += Time.deltaTime;
		float waitTime = 2.0f;
		if(AIChallegeDataManager.isGameOver)
		{
			if(waitTimeForAi >= waitTime)
			{
				gameUiManager.WaitingForAiEnd();
				status = ShootStatus.Sucess;
				ChallengeDataManager.rank = aiManager.CalRank(RingsManager.totalScore);
				gameUiManager.NoticeWaitAiOk();
			}
			else
			{
				gameUiManager.WaitingForAi();
			}
		}
		else
		{
			gameUiManager.WaitingForAi();
		}
	}

	/// <summary>
	/// Checks every frame whether the arrow has passed the bridle. Slow motion runs only while the
	/// camera follows the arrow, and only for a perfect shot or for a hit with the last arrow.
	/// </summary>
	public virtual void ShootingProc()
	{
		CheckArrowOutBridle();
		if(cameraManager.isFollowArrow)
		{
			if(shootResult == ShootResult.perfecet)
			{
				TimeScaleChange();
			}
			else if(arrowCountManager.arrowCount <= 0)
			{
				if(shootResult == ShootResult.hitBridle)
				{
					TimeScaleChange();
				}
			}
		}
	}

	public virtual void OtherShootingProc()
	{
		CheckArrowOutBridle();
	}
	/// <summary>
	/// Restores normal game speed and the physics step left changed by TimeScaleChange.
	/// </summary>
	public void ShowResultProc()
	{
		if(Time.timeScale != 1.0f)
		{
			Time.timeScale = 1.0f;
		}
		if(Time.fixedDeltaTime != GameDataManager.fixedDeltaTime)
		{
			Time.fixedDeltaTime = GameDataManager.fixedDeltaTime;
		}
	}
	/// <summary>
	/// Unlike LookatPoint, the step here is in degrees per call and is not scaled by frame time.
	/// </summary>
	private void LookatTarget(GameObject srcObj,GameObject targetObj,float maxDegressDetal = 0.5f)
	{
		Vector3 pos = srcObj.transform.position;
		Quaternion rotage =srcObj.transform.rotation;
		Vector3 dist = (targetObj.transform.position - pos).normalized;
		Quaternion destRotage = Quaternion.LookRotation(dist);
		srcObj.transform.rotation = Quaternion.RotateTowards(rotage,destRotage,maxDegressDetal);
	}
	/// <summary>
	/// Wind speed is impulse divided by arrow mass, and the x offset is that speed times the flight
	/// time. It is positive for left wind and negative for any other direction.
	/// </summary>
	private Vector3 CalOffsetWithWind()
	{
		Vector3 windOffset = new Vector3(0,0,0);
		Rigidbody rd = shooterManager.arrow.GetComponent<Rigidbody>();
		float  shootTime = GetShootTime();
		float windSpeed = environmentManager.windImpulse/rd.mass;
		if(environmentManager.windDirection == WindDirection.left)
		{
			windOffset.x = windSpeed * shootTime;
		}
		else
		{
			windOffset.x = -windSpeed * shootTime;
		}

		return windOffset;
	}
	protected void HideBowAndShooter()
	{
		shooterManager.bow.gameObject.SetActive(false);
		// The shooter model is found by its child name, so renaming that child breaks both hide
		// and reset.
		shooterManager.transform.Find("wolfarms_skin_new").gameObject.SetActive(false);
	}
	protected virtual void ResetBowAndShooter()
	{
		shooterManager.bow.gameObject.SetActive(true);
		shooterManager.transform.Find("wolfarms_skin_new").gameObject.SetActive(true);
		shooterManager.rightElbow.transform.localRotation =
            Quaternion.Euler(shooterManager.inityRightElbowArmEuler);
		ResetShooter();
		ResetBowStringDelay();
	}
	/// <summary>
	/// Moving targets and static targets each have their own reset rotation.
	/// </summary>
	protected virtual void ResetShooter()
	{
		if(bridleManager.movement.GetComponent<TargetMovement>().IsMoveTarget())
		{

			shooterManager.ResetMoveShootRotation();
		}
		else
		{
			shooterManager.ResetShootRotation();

		}
	}
	private void ResetBowStringDelay()
	{
		shooterManager.ResetBowString();
	}
	/// <summary>
	/// Advances one step when a delay from ChangeShootStatutsDelay expires. showResult goes to
	/// moveToBridleCenter, that goes to the finish-or-next-round decision, and nextRound goes to
	/// nextDrawPrepare.
	/// </summary>
	protected virtual void NoticeNextStatus()
	{
		if(status == ShootStatus.showResult)
		{
			status = ShootStatus.moveToBridleCenter;
		}
		else if(status == ShootStatus.moveToBridleCenter)
		{
			JudegeFinishOrGoNextRound();
		}
		else if(status == ShootStatus.nextRound)
		{
			status  = ShootStatus.nextDrawPrepare;
		}
	}
	public virtual void JudegeFinishOrGoNextRound()
	{
		bool isRoundOver = false;
		if(GameDataManager.gameMode == GameMode.challenge)
		{
			aiManager.BeginAiPlayRound();
			ChallengeDataManager.totalArrowCounts ++;
			// The postfix increment compares the old count and then adds one. With the level's
			// arrowCount 3 and curRoundArrowCount 3, the round is over and the count becomes 4.
			isRoundOver = arrowCountManager.curRoundArrowCount ++ >= GameDataManager.GetGameLevData().arrowCount;
		}
		if(arrowCountManager.arrowCount <= 0 || isRoundOver)
		{
			status = ShootStatus.finish;
			// Instead of finishing, the player is offered to continue when they are on the highest
			// unlocked level, have not been offered yet this game, have not passed the level, and
			// can pay GameConfig.castForExtralArrow.
			if((GameDataManager.GetUnlockTrainLev() == GameDataManager.curTrainLevel)
			   && !isAddShootTime && !GameLevTargetManager.IsPassThisLev(true)
			   && GameDataManager.gold >= GameConfig.castForExtralArrow )
			{
				status = ShootStatus.waitContinue;
				if(!cameraManager.isCameraToBridleMoving)
				{
					cameraManager.isCameraToBridleMoving = true;
				}
			}
		}
		else
		{

			// Training ends early once all targets are met by the total score, even with arrows
			// left.
			if(GameDataManager.gameMode == GameMode.train && GameLevTargetManager.CheckFinishTrainAllTarget(RingsManager.totalScore))
			{
				status = ShootStatus.finish;
				return;
			}
			if(!cameraManager.isCameraToBridleMoving)
			{
				cameraManager.isCameraToBridleMoving = true;
			}
			status = ShootStatus.nextRound;
		}
	}
    /// <summary>
    /// Schedules NoticeNextStatus with a delay chosen by state. A hit waits timeWhenshowResult and
    /// a miss waits GameConfig.timeWaitWhenOutBridle. Other states use their own times, and any
    /// unlisted state schedules nothing.
    /// </summary>
    public virtual void ChangeShootStatutsDelay()
    {
        if (status == ShootStatus.showResult)
        {
            if (isHitBridle)
            {
                Invoke("NoticeNextStatus", timeWhenshowResult);
            }
            else
            {
                Invoke("NoticeNextStatus", GameConfig.timeWaitWhenOutBridle);
            }
        }
        else if (status == ShootStatus.otherShowResult)
        {
            Invoke("NoticeNextStatus", timeWhenshowResult);
        }
        else if (status == ShootStatus.moveToBridleCenter)
        {
            Invoke("NoticeNextStatus", timeWhenMoveCnt);
        }
        else if (status == ShootStatus.otherMoveToBridleCenter)
        {
            Invoke("NoticeNextStatus", timeWhenMoveCnt);
        }
        else if (status == ShootStatus.nextRound)
        {
            Invoke("NoticeNextStatus", timeBtwRound);
        }
    }

	public virtual void gotoNextRound()
	{
		aimTimeManager.reset();
		shooterManager.NewRoundPrepare(0);
		CheckTargetLife();
	}
	void DestroyCurArrow()
	{
		Destroy(shooterManager.arrow);
		shooterManager.arrow = null;
	}
	public virtual GameUiBaseManager GetGameUi()
	{
		return gameUiManager;
	}
   public virtual void PlayArrowShootSound()
    {
		if(shootResult == ShootResult.perfecet)
		{
			StartCoroutine(MusicManager.PlaySoundWithEvent(0.065f,SoundEvent.arrowShotPerf,-1));
		}
		else
		{
			MusicManager.PlaySoundWithEvent(SoundEvent.arrowShot,-1);
		}
    }

	public void CheckHasAsync(string finishUiNmae)
	{
		if(!isDoAsync)
		{
			StartCoroutine(GoToFinishUi(finishUiNmae));
		}
	}

	/// <summary>
	/// Starts the scene load with activation held off, then checks every frame. Once the status is
	/// gameOver and the load is not done, activation is allowed and the coroutine waits on the
	/// load.
	/// </summary>
	protected IEnumerator GoToFinishUi(string finishUiNmae)
	{
		if(isDoAsync)
			yield break;
       	isDoAsync = true;
		async = UIBaseManager.PushCvsAndLoadSenceAsync(finishUiNmae);
		async.allowSceneActivation = false;
		while(true)
		{
			if(!async.isDone && (getShootStatus() == ShootStatus.gameOver))
			{
				async.allowSceneActivation = true;
				yield return async;
			}
			else
			{
				yield return null;
			}
		}
	}
	public virtual bool IsSelf(int playerIndex)
	{
		return true;
	}
	///击中靶心回调函数
	public virtual void SelfHitBridlePorc(int score,int realScore,float distWithCenter = 0,float precisionScore = 0)
	{
		PlayScoreSound(score,precisionScore);
		ScoreProcWithLevMode(score,realScore);
		setShootStatus(ShootStatus.showResult);
		cameraManager.NoticeArrowOver();
	}
	///击中气球回调函数
	public virtual void HitBallonTargetProc(int score)
	{
		RecordOneSpecialTargetHit(score);
	}
	public virtual void HitBottleTargetProc(int score)
	{
		RecordOneSpecialTargetHit(score);
	}
	public virtual void HitGiftTargetProc(int score)
	{
		RecordOneSpecialTargetHit(score);
	}
	//抽奖
    public virtual void DrawPrizeForSpecic()
    {
        int gotPrizeOrNot;
        if (GameDataManager.isSinglePrize == 0)
        {
            gotPrizeOrNot = 1;
            GameDataManager.FinishSinglePrize();
        }
        else if (GameDataManager.curTrainLevel == GameDataManager.GetUnlockTrainLev())
        {
            gotPrizeOrNot = UnityEngine.Random.Range(0, GameConfig.specialPrizeProb);
        }
        else
        {
            gotPrizeOrNot = UnityEngine.Random.Range(0, GameConfig.specialPrizeProb * 3);
        }
        if (gotPrizeOrNot != 1)
            return;
        PrizeInfo prizeOnce = new PrizeInfo();
        int goldOrCash = UnityEngine.Random.Range(0, 4);
        if (goldOrCash == 1)
        {
            prizeOnce.awardType = AwardType.diamond;
            prizeOnce.count = GameConfig.specialPrizecash;
            GameDataManager.ChangeDiamond(prizeOnce.count);
        }
        else
        {
            prizeOnce.awardType = AwardType.gold;
            prizeOnce.count = GameConfig.specialPrizeGold;
            GameDataManager.ChangeGold(prizeOnce.count);
        }
		GetGameUi().ShowPrize(prizeOnce);
    }

	/// <summary>
	/// Sound depends on the precision score. From 1 up to 6 it plays the points sound. From 6 up to
	/// GameConfig.minBullEye it adds applause after 0.5 s. At minBullEye and above it plays
	/// niceShoot and then huanhu. Below 1 it plays the miss sound.
	/// </summary>
	protected virtual void PlayScoreSound(int score,float precisionScore = 0)
	{
		if((precisionScore >= 1)&&(precisionScore < 6))
		{
			StartCoroutine(MusicManager.PlaySoundWithEvent(0,SoundEvent.getArrowPoints,score));
		}
		else if((precisionScore >= 6)&&(precisionScore < GameConfig.minBullEye))
		{
			StartCoroutine(MusicManager.PlaySoundWithEvent(0,SoundEvent.getArrowPoints,score));
			StartCoroutine(MusicManager.PlaySoundWithEvent(0.50f,SoundEvent.applause,-1));
		}
		else if(precisionScore >= GameConfig.minBullEye)
		{
            StartCoroutine(MusicManager.PlaySoundWithEvent(0, SoundEvent.niceShoot, -1));
			StartCoroutine(MusicManager.PlaySoundWithEvent(0.50f,SoundEvent.huanhu,-1));
		}
		else
		{
			StartCoroutine(MusicManager.PlaySoundWithEvent(0,SoundEvent.missTarget,-1));
		}
	}

	protected virtual void PlayOtherScoreSound(int score,float precisionScore = 0)
	{
		PlayScoreSound(score,precisionScore);
	}
	///对方击中靶心回调函数
	public virtual void OtherHitBridlePorc(int score,int realScore,float distWithCenter = 0,float precisionScore = 0)
	{
		PlayOtherScoreSound(score,precisionScore);
		cameraManager.NoticeArrowOver();
	}

    /// <summary>
    /// 对方游戏：判断是否射出脱靶
    /// </summary>
    /// <param name="isSelf"></param>
    /// <returns></returns>
    public virtual bool IsShootingAndOutTarget(bool isSelf = true)
    {
        // True while the arrow is in flight or in the forecast state.
        return (getShootStatus() == ShootStatus.shooting
				|| getShootStatus() == ShootStatus.shootForecast);
    }
    //判断是否射中靶心
    public virtual bool IsHitBridle()
    {
        return preRings > 1;
    }
    public virtual void SelfHitCollision()
    {
		GameLevTargetManager.CheckChangeTargetRecOutObj();
		setShootStatus(ShootStatus.showResult);
    }
	public virtual void SelfHitCollisionAfterHitSpecial()
	{
		SpecialInLevMoveProc();
		setShootStatus(ShootStatus.showResult);
		cameraManager.NoticeArrowOver();
	}
    public virtual void OtherHitCollision()
    {
    }
	//记录击中靶心
	protected void RecordOneSpecialTargetHit(int score)
	{
		RingsManager.curRing += score;
		bridleManager.hitCount ++;
	}
	///击中游戏模式中需要击中物体时得分方式
	protected void ScoreProcWithLevModeBallon()
	{
		RingsManager ringManager = senceInitor.gameInfo.transform.Find("GameUiShow").
			GetComponent<RingsManager>();
		GameUiManger gameUiManager = (GameUiManger)GetGameUi();
		gameUiManager.showPoint(RingsManager.curRing,true);
		ringManager.AddScore(RingsManager.curRing);
		gameUiManager.RefreshScoreUi();
		// A positive accumulated score counts as a hit for the level targets and may draw a prize.
		// Zero counts as a miss.
		if(RingsManager.curRing > 0)
		{
			//击中气球
			GameLevTargetManager.CheckChangeTargetRecWithRing(RingsManager.curRing);
			DrawPrizeForSpecic();
		}
		else
		{
			GameLevTargetManager.CheckChangeTargetRecOutObj();
		}
		PassTargetShow(false);
	}

	protected virtual void ScoreProcWithLevModeGift()
	{
		GameUiManger gameUiManager = (GameUiManger)GetGameUi();
		gameUiManager.showPoint(RingsManager.curRing,true);
		RingsManager ringManager = senceInitor.gameInfo.transform.Find("GameUiShow").
			GetComponent<RingsManager>();
		ringManager.AddScore(RingsManager.curRing);
		gameUiManager.RefreshScoreUi();
		if(RingsManager.curRing > 0)
		{
			GameLevTargetManager.CheckChangeTargetRecWithRing(RingsManager.curRing);
			DrawPrizeForSpecic();
		}
		else
		{
			GameLevTargetManager.CheckChangeTargetRecOutObj();
		}
		// This requires bridleManager to be a GiftTargetGroup. Otherwise the cast throws.
		GameLevTargetManager.CheckGiftLeft(((GiftTargetGroup)bridleManager).GetGiftCountOnTheTable());
		PassTargetShow(false);
	}
	protected void ScoreProcWithLevModeBottle()
	{
		GameUiManger gameUiManager = (GameUiManger)GetGameUi();
		gameUiManager.showPoint(RingsManager.curRing,true);
		RingsManager ringManager = senceInitor.gameInfo.transform.Find("GameUiShow").
			GetComponent<RingsManager>();
		ringManager.AddScore(RingsManager.curRing);
		gameUiManager.RefreshScoreUi();
		if(RingsManager.curRing > 0)
		{
			GameLevTargetManager.CheckChangeTargetRecWithRing(RingsManager.curRing);
			DrawPrizeForSpecic();
		}
		else
		{
			GameLevTargetManager.CheckChangeTargetRecOutObj();
		}
		PassTargetShow(false);
	}

	protected virtual void ScoreProcWithLevModeBottleMxN()
	{
		GameUiManger gameUiManager = (GameUiManger)GetGameUi();
		gameUiManager.showPoint(RingsManager.curRing,true);
		RingsManager ringManager = senceInitor.gameInfo.transform.Find("GameUiShow").
			GetComponent<RingsManager>();
		ringManager.AddScore(RingsManager.curRing);
		gameUiManager.RefreshScoreUi();
		if(RingsManager.curRing > 0)
		{
			GameLevTargetManager.CheckChangeTargetRecWithRing(RingsManager.curRing);
			DrawPrizeForSpecic();
		}
		else
		{
			GameLevTargetManager.CheckChangeTargetRecOutObj();
		}
		// This requires bridleManager to be a BottleTargetGroup. The bottle indicator is switched
		// after 0.5 s unless it already indicates self.
		GameLevTargetManager.CheckGiftLeft(((BottleTargetGroup)bridleManager).GetGiftCountOnTheTable());
		PassTargetShow(false);
		if(!GetGameUi().bottleChange.IsIndicateChangeSelf())
		{
			StartCoroutine(GetGameUi().bottleChange.ChangeBottleIndicateDelay(0.5f,false));
		}
	}

	protected int GetExttalScore(int realScore)
	{
		EquipData curBow = EquipDataManager.GetCurEquipData(EquipType.bow);
		// A bow with the addPoint characteristic adds chrctEffect points when the real score
		// reaches chrctCond.
		if(curBow.chrct == EquipCharacteristic.addPoint && realScore >= curBow.chrctCond)
		{
			return curBow.chrctEffect;
		}
		return 0;
	}

	protected void CheckExtralArrow(int realScore)
	{
		EquipData curArrow = EquipDataManager.GetCurEquipData(EquipType.arrow);
		// An arrow with the addArrow characteristic adds chrctEffect arrows on a qualifying score,
		// only while extralArrow is below 2.
		if(curArrow.chrct == EquipCharacteristic.addArrow && extralArrow < 2
		   && realScore >= curArrow.chrctCond)
		{
			arrowCountManager.arrowCount += curArrow.chrctEffect;
			extralArrow ++;
			gameUiManager.AddExtralArrowAndRefresh(curArrow.chrctEffect);
		}
	}

	protected virtual void CheckEquipChrct(int realScore)
	{
		CheckExtralArrow(realScore);
		CheckStopTarget(realScore);
	}
	//箭矢特质，射靶停止移动
	protected void CheckStopTarget(int realScore)
	{
		EquipData curArrow = EquipDataManager.GetCurEquipData(EquipType.arrow);
		if(curArrow.chrct == EquipCharacteristic.stopTarget && realScore >= curArrow.chrctCond)
		{
			isStopTarget = true;
			return;
		}
		isStopTarget = false;
	}
	public bool CheckAddBullEye()
	{
		// Reads the bow's equipment data, despite the variable name.
		EquipData curArrow = EquipDataManager.GetCurEquipData(EquipType.bow);
		return (curArrow.chrct == EquipCharacteristic.moreBulleye);

	}
	///击中特定物体时的得分方式
	protected virtual void ScoreProcWithLevMode(int score,int realScore)
	{
		GameUiManger gameUiManager = (GameUiManger)GetGameUi();
		int extScore = GetExttalScore(realScore);
		int allScore = score + extScore;
		{
			gameUiManager.showPoint(realScore,false);
		}
		RingsManager.curRing = allScore;
		RingsManager ringManager = senceInitor.gameInfo.transform.Find("GameUiShow").
			GetComponent<RingsManager>();
		ringManager.AddScore(allScore);
		gameUiManager.RefreshScoreUi();
		if(extScore > 0)
		{
			gameUiManager.AddExtralPoint(extScore);
		}
		CheckEquipChrct(realScore);
		if(GameDataManager.gameMode == GameMode.challenge && realScore >= 9)
		{
			int addCount = (realScore == 11) ? GameConfig.addArrowWhenPerf : GameConfig.addArrowWhenGood;
			arrowCountManager.arrowCount += addCount;
			gameUiManager.AddExtralArrowAndRefresh(addCount);
		}
		if(score > 0)
		{
			GameLevTargetManager.CheckChangeTargetRecWithRing(allScore);
			bridleManager.hitCount ++;
			if(realScore == 11)
			{
//				当前射击point包含bulleye
				GameLevTargetManager.CheckChangeTargetRecHitSomeThing();
			}
		}
		else
		{
			GameLevTargetManager.CheckChangeTargetRecOutObj();
		}
		PassTargetShow(false);
	}

	public virtual ShooterManager GetShooterManager(bool isSelf)
	{
		return shooterManager;
	}
	public virtual void HideArrowEffect(bool isSelf,GameObject arrow = null)
	{
		GetShooterManager(isSelf).HideArrowEffectDlay();
	}

	//游戏逻辑
	///显示游戏等待界面
	public virtual void IdleProc()
	{
		if(Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			beginShoot();
		}
	}
	///显示换人界面
    public virtual void ShowPlayerTurn()
    {
		cameraManager.ShowSinglePalyerTurn();
    }
	///开始拉弓
	public virtual void DrawArrow()
	{
		shooterManager.DrawArrow();
	}
	///靶子移向镜头
	public virtual void MoveToBridleCenter()
	{
	}
	public virtual void WaitForContinue()
	{
		if(!isAddShootTime)
		{
			isAddShootTime = true;
			gameUiManager.RefershExtralArrowBorder();
			gameUiManager.ShowExtraArrowBorder();
		}
	}
	///游戏轮次切换
	public virtual void GotoNextRound()
	{
		cameraManager.GotoNextRound();
	}
	///游戏结束时（成功通关）
	public virtual void GameSuccessProc()
	{
	}
	///游戏结束时（通关数大于0，但未通关）
	public virtual void GameFailedProc()
	{
	}
	///游戏结束时（通关数为0）
	public virtual void GameOverProc()
	{
	}
	///进入玩家回合时
	public virtual void GotoPlayerTurn()
	{
	}
	///在拉弓时（收到击中靶心信号）
	public virtual void OtherDrawArrow()
	{
	}
	///在瞄准时
	public virtual void OtherAiming()
	{
	}
	///在等待（非主角回合）
	public virtual void OtherIdle()
	{
	}
	///射击结果演出
	public virtual void OtherShowResult()
	{
	}
	///靶子回位
	public virtual void OtherMoveToBridleCenter()
	{
	}
	///轮次结束，准备下一轮
	public virtual void NextArrowPrapre()
	{
	}
	///结算时刻，轮次结束
	public virtual void JudeWhoWin()
	{
	}
	///游戏暂停
	public virtual void PauseProc()
	{
	}
	public virtual void DoNothing()
	{
	}
	public virtual void WaitForOver()
	{
		WaitAiGameOver();
	}
	public virtual bool IsLastArrowHitTarget()
	{
		return arrowCountManager.arrowCount <= 0 && shootResult !=ShootResult.outBridle;
	}
    //判断是否需要慢动作
    public virtual bool IsShootWithSlowCamera(float preRings)
    {
		// Slow motion is used for a predicted bull's-eye, or for any hit with the last arrow. For
		// example, preRings 3 with no arrows left returns true.
		return ((preRings >= GameConfig.minBullEye) || (arrowCountManager.arrowCount <= 0 && preRings > 0));
	}

    //重置射击相机的的位置
    public virtual void ResetShootCameraPostion()
    {
		cameraManager.ResetAimOffset();
		cameraManager.shootCamera.transform.position = GameConfig.SingelModeStartPos;
	}

	public virtual void ResetShootCameraPostionForChangeTurn()
	{

	}
	public virtual void SkipGame()
	{
		
	}
	public void ShowParticle(GameObject obj)
	{
		StartCoroutine(ShowObjDelay(0,obj));	
	}
	/// <summary>
	/// Shows obj after delay and destroys it 1.5 s later.
	/// </summary>
	public IEnumerator ShowObjDelay(float delay,GameObject obj)
	{
		yield return new WaitForSeconds(delay);
		obj.SetActive(true);
		Destroy(obj,1.5f);
	}
	public virtual void HitErrorPrizeProz()
	{
		if(gameDrawPrize != null)
		{
			gameDrawPrize.PrizeDraw(false);
		}
	}
	public void MoveToBullEyePos()
	{
		Vector3 tarPos = bridleManager.transform.position;
		// 3600 degrees per second scaled by frame time is 60 degrees per frame at 60 fps, so the
		// shooter turns to face the bridle almost at once.
		float rotationDirection = 3600;
		LookatPoint(shooterManager.transform.gameObject
		            ,tarPos,rotationDirection);
	}
	public virtual void SetPlayerHitWrongTarget()
	{

	}
	public void BackToLoadingMenu()
    {
		// The flag is set before the Loading scene opens so that scene can read it.
		GameDataManager.isReLoadWithNetWorksProg = true;
		SceneOperator.GotoScene("Loading");
    }
}
