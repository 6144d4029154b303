/*
 * Runs a head-to-head classic archery match as a per-frame state machine keyed on `status`, in
 * which the player's turn and the computer opponent's turn alternate under a shared aim time
 * limit. The opponent picks a ring value and a hit point, moves its aim toward that point in timed
 * jitter steps, then fires with an impulse computed from the bridle distance and its bow strength.
 * Each arrow is finished once both sides have shot and `comleteCount` reaches 2. When a set's
 * arrows run out, the set result moves `winCount`, and NextRoundPrapre ends the match or opens an
 * overtime set 4 that repeats while it stays drawn. Timed transitions are scheduled through
 * ChangeShootStatutsDelay, which invokes NoticeNextStatus by name, and FinishGame grants rewards,
 * statistics and analytics.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// 经典比赛的控制
/// </summary>
public class ClassicControl : GameControl
{
    /// <summary>
    /// 是否开始下一回合的
    /// </summary>
    public bool isTurnPrepare;

    /// <summary>
    /// 比赛完成的回合数
    /// </summary>
    public int comleteCount;

    /// <summary>
    /// 胜利数
    /// </summary>
    private int winCount;

    /// <summary>
    /// 经典比赛UI的管理器
    /// </summary>
    public ClassicUiManager classicUiManager;

    /// <summary>
    /// 决定谁赢比赛的时间
    /// </summary>
    public float timeJudgeWhoWin;
    /// <summary>
    /// 对方瞄准的总时间
    /// </summary>
    protected float otherTotalAimTime;
    /// <summary>
    /// 是否开始瞄准
    /// </summary>
    protected bool isAimPrepare;

    /// <summary>
    /// 是否开始对方瞄准
    /// </summary>
    protected bool isOtherAimPrepare;

    /// <summary>
    /// 对方瞄准的时间间隔
    /// </summary>
    protected float otherAimInterval;

    /// <summary>
    /// 对方瞄准的目标点
    /// </summary>
    protected Vector3 otherTargetPoint;
    /// <summary>
    /// Point the AI arrow is actually fired at. It is chosen once per AI turn in OtherAiming via
    /// GetOtherShootPos, and otherTargetPoint jitters around it while aiming.
    /// </summary>
    protected Vector3 otherHitPos;

    /// <summary>
    /// 对方单次瞄准需要移动的次数
    /// </summary>
    protected int otherAimCount;

    /// <summary>
    /// 每个瞄准阶段的回合数
    /// </summary>
    protected int otherCurAimCount;

    /// <summary>
    /// 对方瞄准的距离
    /// </summary>
    protected float otherAimDist;

    /// <summary>
    /// 镞对方移动的速度
    /// </summary>
    protected float speedOtherMove;

    /// <summary>
    /// 对方瞄准每时间单位的差
    /// </summary>
    protected float otherAimdegressDetal;

    /// <summary>
    /// 对方瞄准每次移动的间隔
    /// </summary>
    protected float otherAimStepTime = 0f;

    /// <summary>
    /// 对方瞄准是否完成
    /// </summary>
    protected bool isOtherAimOver;

    /// <summary>
    /// Ai是否射了玩家的靶
    /// </summary>
    public bool isAiHitOtherBrilde;

    /// <summary>
    /// 玩家是否射了Ai的靶
    /// </summary>
    public bool isPlayerHitOtherBrilde;

    /// <summary>
    /// Target of the side not on turn. Its "ban" child is shown while the current bridle's "ban"
    /// child is hidden.
    /// </summary>
    protected GameObject otherBridle;

    /// <summary>
    /// Update drives this machine every frame unless a game UI click is pending.
    /// </summary>
    public ClassicStateMachine classicStateMachine;

    /// <summary>
    /// Set by IdleProc once the round number is past 3. It keeps PlayHeartBeatWhenOverTime
    /// re-arming itself every second, and the chain stops at its next tick after shoot clears it.
    /// </summary>
    public bool isPlayHeartBeat;
    /// <summary>
    /// Impulse magnitude applied to the AI arrow. It is 10 until CalOtherArrowImplus recomputes it
    /// from the set distance in StartProc.
    /// </summary>
    protected float otherArrowImplus = 10;

    #region unity default method
    /// <summary>
    /// init must run first because it builds the UI, scene objects and bridles that the rest of
    /// this method and Start rely on. The counters and flags below then start the match in
    /// showSence with no pending turn.
    /// </summary>
    void Awake()
    {
        init();

        winCount = 0;
        aimTime = 0;
        isTimeCritical = false;
        isTurnPrepare = false;
        isBowInRange = true;
        addTimeArrowAndSight = 0f;
        status = ShootStatus.showSence;
        shootResult = ShootResult.outBridle;
        isOtherAimPrepare = false;
        isAiHitOtherBrilde = false;
        isPlayerHitOtherBrilde = false;

        ClassicSoloData curData = ClassicDataManager.GetCurClassicData();

        // The shooter at index 0 is always initialised as the player and index 1 as the opponent.
        // When the player's side is 2, init has already mirrored their positions.
        for (int i = 0; i < 2; i++)
        {
            bool isSelf = false;
            if (i == 0)
            {
                isSelf = true;
            }
            senceInitor.shooters[i].transform.GetComponent<ShooterManager>().Init(i, isSelf);
          
        }
        cameraManager.Init();

        // The shoot camera's start rotation is reset only in aim view mode 1.
        if (GameConfig.aimViewMode == 1)
        {
            cameraManager.ResetShootCameraStartRatation(true);
        }
    }
    
    void Start()
    {
        StartProc();
    }

    /// <summary>
    /// With T = arrowFlyTime, the flight time is T + (d-10)/10*T, which equals T*d/10. It is
    /// divided by (1 + strength) and floored at 0.2 s, and the impulse is d/time. Example with T =
    /// 1, d = 30 and strength 0.5: the time is 3, becomes 2 after division, and the impulse is 15.
    /// Negative strength is clamped to 0 so it never lengthens the flight, and a zero or negative d
    /// falls to the 0.2 s floor.
    /// </summary>
    public virtual void CalOtherArrowImplus(float distBridle,EquipData equipData)
    {
        float strength = EquipDataManager.GetEquipPropData(equipData, PropType.strength, 0);
        if (strength < 0)
        {
            strength = 0;
        }
        
        float designArrowImplus = 10;
        float designDistBridle = 10;
        float designTime = GameConfig.arrowFlyTime;
        float calTime = designTime + (distBridle - designDistBridle)/designDistBridle * designTime;

        float minTime = 0.2f;
        calTime = calTime / (1.0f + strength);
        calTime = calTime >= minTime ? calTime : minTime;

        otherArrowImplus = designArrowImplus * (distBridle / designDistBridle)/calTime;
    }

    /// <summary>
    /// A pending UI click suspends the whole frame, so a button press is not also read as an aim or
    /// shot input.
    /// </summary>
    void Update()
    {
        if (classicUiManager.isGameUiClick)
        {
            return;
        }

        classicStateMachine.StateUpdate();
    }
    #endregion
  
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void init()
    {
        // Config and round data are prepared before the scene because InitSence reads
        // GetCurClassicData().self to pick the player's shooter.
        ReadConfData();
        ClassicDataManager.InitRoundData();

        senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        InitSence();
        InitGameUi();
        InitGameObjAndParam();

        //反向
        for (int i = 0; i < 2; i++)
        {
            // When the player takes side 2, both shooters' local x positions are negated so the
            // two sides swap places.
            if (ClassicDataManager.GetCurClassicData().self == 2)
            {
                Vector3 pos = senceInitor.shooters[i].transform.localPosition;
                pos.x = -pos.x;
                senceInitor.shooters[i].transform.localPosition = pos;
            }
        }
       

        // Bridles are created only after the shooters have their final, possibly mirrored,
        // positions.
        senceInitor.CreateBridleForClassic();

        // environmentManager is assigned in InitGameObjAndParam, so this call has to follow it.
        environmentManager.AwakeProc();
    }

    /// <summary>
    /// 初始化对象个参数
    /// </summary>
    protected override void InitGameObjAndParam()
    {
        // GameInfo is looked up under the UI object created in InitGameUi, so InitGameUi must run
        // before this method. The environment, aim time and arrow count managers are all found
        // beneath it.
        senceInitor.gameInfo = classicUiManager.transform.Find("GameInfo").gameObject;
        cameraManager = GameObject.Find("CameraController").GetComponent<CameraManager>();
        environmentManager = senceInitor.gameInfo.transform.Find("EnvmController").GetComponent<EnvironmentManager>();
        aimTimeManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<AimTimeManager>();
        arrowCountManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<ArrowCountManager>();
    }
   
    /// <summary>
    /// 初始化Ui
    /// </summary>
    public override void InitGameUi()
    {
        string path = ResourceManager.pathGameCorePref;
        path += "ClassicUiController";
        // Instantiates the classic UI prefab from the game core prefab path and keeps its
        // ClassicUiManager.
        classicUiManager = ResourceManager.CreateGameObjFullPath(path).GetComponent<ClassicUiManager>();
    }

    /// <summary>
    /// 初始化场景
    /// </summary>
    protected override void InitSence()
    {
        InitShooter();
        senceInitor.gameController = (this.transform).gameObject;
        // `self` is 1-based, so side 1 takes shooters[0] and side 2 takes shooters[1].
        shooterManager = (senceInitor.shooters[ClassicDataManager.GetCurClassicData().self - 1]).GetComponent<ShooterManager>();

    }

    protected override void ReadConfData()
    {
        base.ReadConfData();

        // These delays feed ChangeShootStatutsDelay: the pause between sets, after moving to the
        // bridle centre, after showing a result, and before judging a set.
        timeBtwRound = GameConfig.timeBtwRound;
        timeWhenMoveCnt = GameConfig.timeWhenMoveCnt;
        timeWhenshowResult = GameConfig.timeWhenshowResult;
        timeJudgeWhoWin = GameConfig.judgeWhoWinTime;
    }

    /// <summary>
    /// Points `bridle` at the current shooter's target and `otherBridle` at the other one, and
    /// shows the "ban" marker only on the target not to be shot.
    /// </summary>
    protected override  void ResetCurBridle()
    {
        bridle = senceInitor.GetCurBridle();
        bridleManager = bridle.GetComponent<BridleManager>();
        
        otherBridle = senceInitor.GetOtherBridle();

        bridle.transform.Find("ban").gameObject.SetActive(false);
        otherBridle.transform.Find("ban").gameObject.SetActive(true);

        // The player's arrow impulse is recalculated from the design distance of the current set.
        CalArrowImplus(GetBridleDesignDistance());
        // The miss plane is the bridle's z plus one arrow length, taken as the collider height
        // times the z scale. With bridle z = 30, height 1 and scale 0.8, outBridleZ = 30.8, and
        // CheckArrowOutBridle adds the configured buffer on top.
        outBridleZ = bridle.transform.position.z;
        outBridleZ += shooterManager.arrow.GetComponent<CapsuleCollider>().height*shooterManager.arrow.transform.localScale.z;
    }

    public override float GetBridleDesignDistance()
    {
        ClassicSoloData pvpData = ClassicDataManager.GetCurClassicData();
        // gameRound is 1-based, so set 1 reads roundDatas[0] and overtime set 4 reads
        // roundDatas[3]. roundDatas therefore needs an entry for every round reached.
        return pvpData.roundDatas[ClassicDataManager.gameRound - 1].distBridle;
    }

    private void CheckBowInRange()
    {
    }

    /// <summary>
    /// 开始游戏的处理
    /// </summary>
    protected override void StartProc()
    {
        // The current bridle is set before the UI starts the game. The opponent's impulse is
        // computed last, from the same set distance and the opponent's bow.
        ResetCurBridle();

        classicUiManager.BeginClassicGame();
        status = ShootStatus.showSence;

        // Increments the played-classic statistic, and analytics level event 1 marks the start of
        // this level.
        GameDataManager.SetStaticData(GameStasticsType.classicRecord, GameDataManager.classicPlayCount + 1);

        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 1,
                ClassicDataManager.GetCurClassicData().umengID, string.Empty, 0, 0);

        CheckHasAsync("cvsClassicSelect");

        InitOtherParam();
    }

    protected void InitOtherParam()
    {
        ShooterManager otherShooterManager = GetOtherShooter();
        // The opponent is always the shooter manager at index 1, and its bowData strength feeds
        // the impulse.
        CalOtherArrowImplus(GetBridleDesignDistance(), otherShooterManager.bowData);
    }

    public ShooterManager GetOtherShooter()
    {
        return senceInitor.GetShooterManager(1);
    }

    /// <summary>
    /// 状态循环处理
    /// </summary>
    protected override void UpdateProc()
    {
		//防止点击过后，点击到瞄准界面。
		if (classicUiManager.isGameUiClick)
		{
			return;
		}


        // Each status maps to one handler per frame. Statuses with no branch, such as aimTimeOut,
        // moveToBridleCenter, judgeWhoWin, otherShowResult, overTimePrepaer and gameOver, do
        // nothing here and only move on when NoticeNextStatus or another caller changes `status`.
        if (status == ShootStatus.idle)
        {
            IdleProc();
        }
        else if (status == ShootStatus.showSence)
        {
            ShowPlayerTurn();
        }
        else if (status == ShootStatus.nextDrawPrepare)
        {
            DrawPrepare();
        }
        else if (status == ShootStatus.drawArrow)
        {
            DrawArrow();
        }
        else if (status == ShootStatus.aiming)
        {
            aimBeforeShoot();
        }
        else if (status == ShootStatus.shootForecast)
        {
            ShootForecast();
        }
        else if (status == ShootStatus.shooting)
        {
            ShootingProc();
        }
        else if (status == ShootStatus.otherShooting)
        {
            OtherShootingProc();
        }
        else if (status == ShootStatus.showResult)
        {
            ShowResultProc();
        }
        else if (status == ShootStatus.finish)
        {
            FinishGame(); 
        }
        else if(status == ShootStatus.otherTurn || status == ShootStatus.selfTurn)
        {
            // Both turn statuses use the same handler, because GotoPlayerTurn swaps the active
            // player rather than choosing one.
            GotoPlayerTurn();
        }
        else if (status == ShootStatus.otherDrawArrow)
        {
            OtherDrawArrow();
        }
        else if (status == ShootStatus.otherAim)
        {
            OtherAiming();
        }
        else if(status == ShootStatus.nextArrow)
        {
            NextArrowPrapre();
        }
        else if(status == ShootStatus.nextRound)
        {
            NextRoundPrapre();
        }

    }

    /// <summary>
    /// 开始射箭的处理
    /// </summary>
    public override void beginShoot()
    {
        // Starting a shot moves straight to drawing, and DrawArrow runs from the next frame.
        status = ShootStatus.drawArrow;
    }



    /// <summary>
    /// 重置射手的旋转。
    /// </summary>
    protected override void ResetShooter()
    {
        // Moving targets use a separate reset rotation for the shooter.
        if (bridleManager.movement.GetComponent<TargetMovement>().IsMoveTarget())
        {
            shooterManager.ResetMoveShootRotation();
        }
        else
        {
            shooterManager.ResetShootRotation();
        }
    }


    /// <summary>
    /// 射箭处理
    /// </summary>
    public override void shoot()
    {
        // The forecast timer and ring pre-calculation are reset for this shot. comleteCount counts
        // it as one of the two shots that finish an arrow.
        shootForestLastTime = 0;
        isPreCalRings = false;
        comleteCount++;
        aimTimeManager.isTiming = false;
        MusicManager.PlaySound("sound/ArrowShoot");
        // The flight direction is recorded before the velocity is applied, and shootResult,
        // checked at the end of this method, is read after AddVelocityAndCalResultEvaluate has
        // run.
        shooterManager.arrow.GetComponent<ArrowObj>().RecordEulerAngle(shooterManager.arrow.transform.eulerAngles);
        AddVelocityAndCalResultEvaluate();

        classicUiManager.EndAimTime();
        // The target stops moving at release; DrawPrepare resumes it on the next draw.
        bridleManager.movement.GetComponent<TargetMovement>().PauseMove();

        // Detaching the arrow lets it fly in world space. isArrowNew = false marks that the
        // shooter no longer holds a fresh arrow.
        shooterManager.arrow.transform.SetParent(null); 
        shooterManager.isArrowNew = false;

        classicUiManager.RefreshClassicArrowCountUi();

        HideBowAndShooter();
        // Bow and shooter are hidden and restored 0.12 s later by a name-based Invoke; the AI path
        // waits 0.2 s.
        Invoke("ResetBowAndShooter", 0.12f);

        StartCoroutine(shooterManager.ShowArrowEffectDelay(0));

        ClassicWelromexMatch.GetInstance().AddArrowCount();

        cameraManager.ResetViewField();
        StartCoroutine(PlayArrowShotingSoundDelay(0));

   


        // Clearing the flag ends the overtime heartbeat chain at its next scheduled tick.
        if (isPlayHeartBeat)
        {
            isPlayHeartBeat = false;
        }

		if (shootResult == ShootResult.perfecet)
		{
			shooterManager.arrow.transform.GetComponent<ArrowObj>().StartRotaion();
		}
    }
    
    /// <summary>
    /// 结束游戏
    /// </summary>
    public override void FinishGame()
    {

        EquipDataManager.CheckIsTryOnce();


        // Rewards, statistics and analytics are granted only when CDManager allows a score
        // submission. Otherwise only an error is logged, and the teardown below still runs.
        if (CDManager.CanSumbitScore())
        {
            DailyDataManager.AddCompPercetCount(TaskType.completeClassic, 1);
            bool isSendSumbit = false;
            // Base experience is floor((expMuti + 50*(curLevel-1)) * skill bonus). Example:
            // expMuti 100, level 3 and bonus 1.2 give 240. A draw then gives floor(240*0.75) =
            // 180, and a loss gives 120.
            int expAdd = Mathf.FloorToInt((GameConfig.expMuti + 50*(ClassicDataManager.curLevel - 1)) * EquipDataManager.GetPropAdd(PropType.skill));
           
            if (ClassicDataManager.gameResult == GameResult.win)
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.finish, -1);

                // Gold is floor(fee * (1 + bonus)), so a fee of 200 with a bonus of 0.1 pays 220.
                // The diamond reward is added unscaled.
                int goldAdd = Mathf.FloorToInt(ClassicDataManager.GetCurClassicData().fee * (1.0f + EquipDataManager.GetPropAdd(PropType.bounds)));
                GameDataManager.ChangeGold(goldAdd);
                GameDataManager.ChangeDiamond(ClassicDataManager.GetCurClassicData().reward);

                GameDataManager.SetStaticData(GameStasticsType.classicWin, GameDataManager.classicWinCount + 1);
                GameDataManager.SetStaticData(GameStasticsType.winSteak, GameDataManager.winSteakCount + 1);
                // The win-gold statistic grows by half the gold with integer division, so 220 adds
                // 110 and 221 also adds 110.
                GameDataManager.SetStaticData(GameStasticsType.classicWinGold, GameDataManager.classicWinGold + goldAdd / 2);
                int driverOnOffMode = 0;
                // The cumulative win-gold statistic is submitted as the score, with the mode fixed
                // at 0. The submission time is recorded only on this win path.
                GameSDKManager.s_instance.BeginSumbitGGPScoreProc(GameDataManager.classicWinGold, driverOnOffMode);
                CDManager.SetLastSumbitScoreTime();
                isSendSumbit = true;
                DailyDataManager.AddCompPercetCount(TaskType.winGameTimes, 1);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winClassic);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winMulti);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winMultiGold);

                UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 5,
                        string.Empty, string.Empty, goldAdd, 0);
            }
            else if (ClassicDataManager.gameResult == GameResult.draw)
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.finish, -1);

                // A draw is counted like a win in the classic-win, win-streak and daily win
                // statistics and in the unlock checks, but it pays no gold or diamonds and gives
                // 75% experience.
                expAdd = Mathf.FloorToInt(expAdd * 0.75f);

                GameDataManager.SetStaticData(GameStasticsType.classicWin, GameDataManager.classicWinCount + 1);
                GameDataManager.SetStaticData(GameStasticsType.winSteak, GameDataManager.winSteakCount + 1);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winClassic);
                EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.winMulti);
                DailyDataManager.AddCompPercetCount(TaskType.winGameTimes, 1);
            }
            else
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.failfinish, -1);

                expAdd = Mathf.FloorToInt(expAdd * 0.5f);

                // A loss resets the win streak to 0, increments the failure counter and gives half
                // experience.
                GameDataManager.SetStaticData(GameStasticsType.winSteak, 0);
                GameDataManager.gameFailedTime++;
            }

            GameDataManager.ChangeExp(expAdd);
            // isSendSumbit is set only on a win, so level event 2 marks wins and level event 3
            // marks both draws and losses.
            if(isSendSumbit)
            {
                UmengTrack.Track(UmengTrack.TRACK_ID.Level, 2,
                    ClassicDataManager.GetCurClassicData().umengID, string.Empty, 0f, 0f);
            }
            else
            {
                UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3,
                   ClassicDataManager.GetCurClassicData().umengID, string.Empty, 0f, 0f);
            }

            ClassicWelromexMatch.GetInstance().BalanceEvaluate(isSendSumbit);
        }
        else
        {
            Debug.LogError("multidata is invalid");
        }
        // This teardown always runs. Setting gameOver stops all per-frame handling, because
        // UpdateProc has no branch for that status.
        GameSDKManager.s_instance.HideBanner();
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);

       
        classicUiManager.OverGame();

        status = ShootStatus.gameOver;
        
    }

    /// <summary>
    /// 发出状态转换的通知
    /// </summary>
    protected override void NoticeNextStatus()
    {
        // Runs through delayed Invoke calls, and the status current at that moment decides the
        // next step. After a result is shown, play moves to the centering step. Once the centering
        // finishes, both shots of the arrow being in (comleteCount == 2) leads to nextArrow;
        // otherwise the turn passes to the other side. Example: the player shoots first, so the
        // count is 1 and play goes to otherTurn; the AI shoots, so the count is 2 and play goes to
        // nextArrow.
        if (status == ShootStatus.showResult)
        {
            status = ShootStatus.moveToBridleCenter;
        }

        else if (status == ShootStatus.otherShowResult)
        {
            status = ShootStatus.otherMoveToBridleCenter;
        }

        else if(status == ShootStatus.otherMoveToBridleCenter)
        {
            if(comleteCount == 2)
            {
                status = ShootStatus.nextArrow;
            }
            else
            {
                status = ShootStatus.selfTurn; 
            }
        }
        
        else if (status == ShootStatus.moveToBridleCenter)
        {
            if(comleteCount == 2)
            {
                status = ShootStatus.nextArrow;
            }
            else
            {
                status = ShootStatus.otherTurn;
            }
        }

        else if (status == ShootStatus.aimTimeOut)
        {

            // A timed-out turn also increments comleteCount in AimTimeOutProc, so it follows the
            // same pairing rule. The side that timed out hands the turn over.
            if (comleteCount == 2)
            {
                status = ShootStatus.nextArrow;
            }
            else
            {
                if (shooterManager.isSelf)
                {
                    status = ShootStatus.otherTurn;
                }
                else
                {
                    status = ShootStatus.selfTurn; 
                }
               
            }
        }
        else if (status == ShootStatus.otherIdle)
        {
            OtherIdle();
        }
        else if (status == ShootStatus.judgeWhoWin)
        {
            // nextRound is picked up by UpdateProc, which calls NextRoundPrapre.
            status = ShootStatus.nextRound;
        }
    }

    /// <summary>
    /// Each run waits `delay`, plays the heartbeat and, while the flag is still set, starts another
    /// run one second later.
    /// </summary>
    IEnumerator PlayHeartBeatWhenOverTime(float delay)
    {
        yield return new WaitForSeconds(delay);
        if(isPlayHeartBeat)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.heartbeat, -1);
            StartCoroutine(PlayHeartBeatWhenOverTime(1));   
        }
        
    }
       
    /// <summary>
    /// 开始射击前的准备过程
    /// </summary>
    public override void DrawPrepare()
    {
        //判断哪个靶心
        senceInitor.ResetBridlesForClassic();

        // Resets the bridles and camera and shows the pause button, then resumes the target
        // movement paused when the last shot was released.
        cameraManager.ResetShootCamera();
        //重置相机转弯时间。
        cameraManager.isCameraBackStart = false;
        cameraManager.isCameraGoAhead = false;

        GameObject btnGo = classicUiManager.btnPauseGame.gameObject;
        btnGo.SetActive(true);

        isEnterBridle = false;
        bridleManager.movement.GetComponent<TargetMovement>().ResumeMove();
        status = ShootStatus.drawArrow; 
    }

    /// <summary>
    /// 前往玩家的回合
    /// </summary>
    public override void GotoPlayerTurn()
    {
        // Runs every frame while the status is otherTurn or selfTurn. The isTurnPrepare guard lets
        // the player swap and the hit flags reset only once, while the camera's turn display
        // updates every frame.
        if(isTurnPrepare == false)
        {
            ChangePlayerPrepare();
            isEnterBridle = false;
            addTimeArrowAndSight = 0.0f;
            isHitBridle = false;
        }

        cameraManager.ShowPlayerTurn();
    }

    /// <summary>
    /// 下一回合的准备
    /// </summary>
    protected virtual void ChangePlayerPrepare()
    {
        // curPlayerIndex toggles between 0 and 1, and everything below reads the new value.
        ClassicDataManager.curPlayerIndex = 1 - ClassicDataManager.curPlayerIndex;

        shooterManager = GetCurShooter();
     
        cameraManager.ResetShootCamera();

        //判断哪个靶心
        bridle = senceInitor.GetCurBridle();

        otherBridle = senceInitor.GetOtherBridle();
        bridle.transform.Find("ban").gameObject.SetActive(false);
        otherBridle.transform.Find("ban").gameObject.SetActive(true);

        // The camera position is reset for the turn change only after the bridles are switched.
        cameraManager.ResetShootCameraPosForChangeTurn();
      
        isTurnPrepare = true;
    }

    protected ShooterManager GetCurShooter()
    {
        // With side 1, curPlayerIndex is the shooter index directly. With side 2 the mapping is
        // mirrored, so index 0 takes shooters[1].
        if(ClassicDataManager.GetCurClassicData().self == 1)
        {
            return senceInitor.shooters[ClassicDataManager.curPlayerIndex].GetComponent<ShooterManager>();
        }
        else
        {
            return senceInitor.shooters[ 1 - ClassicDataManager.curPlayerIndex].GetComponent<ShooterManager>();
        }
    }

    public void OtherDrawIdleProc()
    {
        // A random pause of 0.2 to 0.6 s passes before the next transition, and the status current
        // when it fires decides the transition.
        float t = Random.Range(0.2f, 0.6f);
        Invoke("NoticeNextStatus", t);
    }


    /// <summary>
    /// 对方射击
    /// </summary>
    public virtual void OtherShoot()
    {
        // The shared shot state, including comleteCount, is updated before the velocity is
        // applied. The status then goes to shootForecast, which ShootForecast routes to the
        // opponent's forecast.
        OtherShootParamPrepare();
        MusicManager.PlaySound("sound/ArrowShoot");
        

        OtherCalAndArrowAddVelocity();

        shooterManager.arrow.transform.SetParent(null);
        shooterManager.isArrowNew = false;

        classicUiManager.RefreshClassicArrowCountUi();

        aimTimeManager.isTiming = false;

        HideBowAndShooter();
        Invoke("ResetBowAndShooter", 0.2f);
        shooterManager.ShowArrowEffect();
        cameraManager.ResetViewField();

      
        status = ShootStatus.shootForecast;

        MusicManager.PlaySoundWithEvent(SoundEvent.arrowShot, -1);

        // The wrong-target decision covers this one shot only.
        RestAiBehavio();

    }

    /// <summary>
    /// Clears both wrong-target flags, so the next AI aim starts with normal jitter and its target
    /// is chosen again.
    /// </summary>
    protected void RestAiBehavio()
    {
        if (isAiHitOtherBrilde)
        {
            isAiHitOtherBrilde = false;
        }

        if (isPlayerHitOtherBrilde)
        {
            isPlayerHitOtherBrilde = false;
        }
    }

    /// <summary>
    /// The direction runs from the arrow's current position to otherHitPos, and the euler angles of
    /// the rotation from forward to that direction are recorded as the flight orientation.
    /// </summary>
    protected void OtherCalAndArrowAddVelocity()
    {
        //Ai计算射的弧度
        Vector3 dir = (otherHitPos - (shooterManager.arrow.transform.position)).normalized;

        Vector3 eulerAngle = Quaternion.FromToRotation(Vector3.forward, dir).eulerAngles;
        shooterManager.arrow.GetComponent<ArrowObj>().RecordEulerAngle(eulerAngle);

        //箭添加速度
        Rigidbody rgbd = (shooterManager.arrow.GetComponent<Rigidbody>());
        Vector3 arrowVelocity = dir * otherArrowImplus;

        // ForceMode.Impulse changes the velocity by the impulse divided by the rigidbody's mass.
        // The camera's shooting time is computed from the impulse vector passed in.
        rgbd.AddForce(arrowVelocity, ForceMode.Impulse);
        cameraManager.ReadConfData();
        cameraManager.CalShootingTime(arrowVelocity);
        cameraManager.CalCameraToBridleSpeed();
    }

    private void OtherShootParamPrepare()
    {
         classicUiManager.EndAimTime();
        
        // Clearing isOtherAimOver lets DoAiAimAction run again on the next AI turn.
        isOtherAimOver = false;
        
        comleteCount++;
        
        bridleManager.movement.GetComponent<TargetMovement>().PauseMove();
       
        shootForestLastTime = 0;
       
        isPreCalRings = false;
    }
    
    /// <summary>
    /// 前往下一支箭
    /// </summary>
    public virtual void GotoNextArrow()
    {
        senceInitor.ResetShooters();
    }

    public override void NextArrowPrapre()
    {
        // Starts a fresh arrow pair: both sides' aim set-up flags are cleared and one arrow is
        // consumed from the set.
        comleteCount = 0;
        isEnterBridle = false;
        isOtherAimPrepare = false;
        isAimPrepare = false;

        ClassicDataManager.arrowCount--;

        GotoNextArrow();

        // The set ends when no arrows are left. A won set adds 1 to winCount, a lost set subtracts
        // 1, and a drawn set leaves it unchanged. Example: win, then loss leaves winCount at 0
        // after set 2.
        if(ClassicDataManager.arrowCount <= 0)
        {
          
            CheckHasAsync("cvsClassicFinish");
            
            GameResult roundResult = ClassicDataManager.CalRoundResult();

            if(roundResult == GameResult.win)
            {
                winCount++;
                roundResult = GameResult.win;
            }
            else if (roundResult == GameResult.fail)
            {
                winCount--;
                roundResult = GameResult.fail;
            }
            else
            {
                roundResult = GameResult.draw;
            }

            status = ShootStatus.judgeWhoWin;

            // In sets 1 to 3 the set result is shown and judgeWhoWin later leads to nextRound. In
            // overtime the match result is taken from the set result, and a drawn overtime skips
            // tracking and the judging delay, going straight to nextRound to replay.
            if(ClassicDataManager.gameRound < 4)
            {
                classicUiManager.ShowRoundResult(roundResult);
            }
            else
            {
                ClassicDataManager.gameResult = ClassicDataManager.CalRoundResult();
                if(ClassicDataManager.gameResult == GameResult.draw)
                {
                    status = ShootStatus.nextRound;
                    return;
                }
                else
                {
                    classicUiManager.ShowOverTimeResult(roundResult);
                }
            }
           
            // Tracking and the delayed judgeWhoWin transition happen only when the set was decided
            // or is a regular set.
            TrackRoundScore();

            ChangeShootStatutsDelay();
        }
        else
        {
            // With arrows left, the side that shot second in this pair hands the next arrow to the
            // other side.
            if (shooterManager.isSelf)
            {
                status = ShootStatus.otherTurn;
            }
            else
            {
                status = ShootStatus.selfTurn; 
            }
        }
    }

    private void TrackRoundScore()
    {
        // Example key: level 2, set 3 gives "classic_score_2_set3". In overtime the extra distance
        // is sent as floor(dist*100), so 0.237 is sent as 23; other sets send the set score.
        string sendKey = "classic_score_" + ClassicDataManager.curLevel + "_set" +ClassicDataManager.gameRound;
        string sendComplex = string.Empty;

        if (ClassicDataManager.gameRound == 4)
        {
            sendComplex = ClassicDataManager.GetExtalDist(true).ToString();
            int sendIntValue = Mathf.FloorToInt(((ClassicDataManager.GetExtalDist(true))* 100));
            UmengTrack.Track(UmengTrack.TRACK_ID.gameScore,sendIntValue,sendKey,sendComplex,0,0);

        }
        else
        {
            sendComplex = ClassicDataManager.GetScore(true).ToString();
            UmengTrack.Track(UmengTrack.TRACK_ID.gameScore, ClassicDataManager.GetScore(true), sendKey, sendComplex, 0, 0);
        }
       
    }

    public virtual void NextRoundPrapre()
    {
        // After set 2, only winCount ±2 (both sets won or lost) ends the match. After set 3, any
        // non-zero winCount ends it, so win, draw, draw (+1) is a win. Round 1 and undecided sets
        // fall through to set-up of the next set.
        if (ClassicDataManager.gameRound == 2)
        {
            if(winCount >= 2)
            {
                ClassicDataManager.gameResult = GameResult.win;
                status = ShootStatus.finish;
                
                return;
            }
            else if (winCount <= -2)
            {
                ClassicDataManager.gameResult = GameResult.fail;
                status = ShootStatus.finish;
                return; 
            }
          
        }
        else if (ClassicDataManager.gameRound == 3)
        {
            if (winCount > 0)
            {
                ClassicDataManager.gameResult = GameResult.win;
                status = ShootStatus.finish;
                return;
            }
            else if(winCount < 0)
            {
                ClassicDataManager.gameResult = GameResult.fail;
                status = ShootStatus.finish;
                return;
            }
           
        }
        else if (ClassicDataManager.gameRound == 4)
        {
            // In overtime a draw resets the round data, wind and score UI, without resetting the
            // bridles, and replays with the side that did not shoot last. Any other result
            // finishes the match.
            ClassicDataManager.gameResult = ClassicDataManager.CalRoundResult();
            if (ClassicDataManager.gameResult == GameResult.draw)
            {
                ClassicDataManager.ResetRoundData();
                environmentManager.ResetWindParam(0);
                classicUiManager.ResetScore();
                classicUiManager.SetRound();
                if (shooterManager.isSelf)
                {
                    status = ShootStatus.otherTurn;
                }
                else
                {
                    status = ShootStatus.selfTurn;
                }

                return;
            }
            else
            {
                status = ShootStatus.finish;
                return;
            }
        }

        // Prepares the next set: the round data is reset first, so that ResetCurBridle reads the
        // new set's distance, and then the wind is set to 0 and the score UI reset.
        ClassicDataManager.ResetRoundData();
        senceInitor.ResetBridlesForClassic();
        ResetCurBridle();
        InitOtherParam();
        environmentManager.ResetWindParam(0);
        classicUiManager.ResetScore();
        classicUiManager.SetRound();

        // If the round value is 4 after the reset, turns wait in overTimePrepaer until
        // OverTimeEndProc is called. Otherwise the side that shot last hands over.
        if (ClassicDataManager.gameRound == 4)
        {
            status = ShootStatus.overTimePrepaer;
            classicUiManager.OverTimePrepare();
        }
        else if (shooterManager.isSelf)
        {
            status = ShootStatus.otherTurn;
        }
        else
        {
            status = ShootStatus.selfTurn;
        }
    }

    /// <summary>
    /// Resumes play after the overtime preparation, giving the first turn to the side that did not
    /// shoot last.
    /// </summary>
    public void OverTimeEndProc()
    {
        if (shooterManager.isSelf)
        {
            status = ShootStatus.otherTurn;
        }
        else
        {
            status = ShootStatus.selfTurn;
        }

    }
    
    /// <summary>
    /// 更改状态的延迟处理
    /// </summary>
    public override void ChangeShootStatutsDelay()
    {
        // Schedules NoticeNextStatus with a delay chosen by the current status. A miss waits
        // timeWaitWhenOutBridle instead of the normal result time, and statuses with no branch
        // schedule nothing.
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
            Invoke("NoticeNextStatus", (timeWhenMoveCnt + GameConfig.timeAfterMoveCnt));
        }

        else if (status == ShootStatus.otherMoveToBridleCenter)
        {
            Invoke("NoticeNextStatus", (timeWhenMoveCnt + GameConfig.timeAfterMoveCnt));
        }
        else if(status == ShootStatus.judgeWhoWin)
        {
            float delayTime = timeJudgeWhoWin;
            // Overtime judging uses its own delay, judgeWhoWinOverTime.
            if(ClassicDataManager.gameRound >= 4)
            {
                delayTime = GameConfig.judgeWhoWinOverTime;
            }

            Invoke("NoticeNextStatus", delayTime);    
            
        }
        else if(status == ShootStatus.nextRound)
        {
            Invoke("NoticeNextStatus", timeBtwRound);
        }
        else if(status == ShootStatus.aimTimeOut)
        {
            Invoke("NoticeNextStatus",GameConfig.aimTimeOutPromptTime);
        }
    }


    /// <summary>
    /// 检查是否射到靶外面去了
    /// </summary>
    protected override void CheckArrowOutBridle()
    {
        float posz = shooterManager.arrow.transform.position.z;

        // The arrow counts as a miss once its z passes the bridle plane plus the buffer. The
        // status changes to a result state, so ShootingProc stops calling this for the arrow. The
        // point display shows -1, the target stops, and the arrow is destroyed after the
        // configured delay.
        if(posz >= outBridleZ + GameConfig.outTargetBuffer)
        {
            isHitBridle = false;
            //箭到达终点失败。 播放的声音。
            MusicManager.PlaySoundWithEvent(SoundEvent.missTarget, -1);
            if (shooterManager.isSelf)
            {
                setShootStatus(ShootStatus.showResult);
            }
            else
            {
                setShootStatus(ShootStatus.otherShowResult);
            }

            GetGameUi().showPoint(-1, false);
            cameraManager.NoticeArrowOver();
            bridleManager.movement.GetComponent<TargetMovement>().PauseMove();
            Object.Destroy(shooterManager.arrow, GameConfig.timeDestoyOutArrow);

        }
       
    }

    /// <summary>
    ///计算对方射击的点 
    /// </summary>
    protected Vector3 CalOtherHitPosA(Vector3 bridleCenterPos)
    {
        // Overtime asks the match for a separate AI ring value. Either value is stored in preRings
        // for the slow-camera check.
        float calRings = 0;
        if(ClassicDataManager.gameRound == 4)
        {
            calRings = ClassicWelromexMatch.GetInstance().CalAiDecvShootResult();
        }
        else
        {
           calRings = ClassicWelromexMatch.GetInstance().CalAiOneShootResult();
        }

        preRings = calRings;

        Vector3 pos = bridleCenterPos;

        // The offset from the centre is (11 - rings) ring radii in a random direction. Example: 9
        // rings with a radius of 0.1 land 0.2 from the centre, and 10.5 rings land 0.05 away. If
        // insideUnitCircle returns zero, normalizing it gives zero and the hit point is the
        // centre.
        Vector2 normalRand = Random.insideUnitCircle.normalized*GameConfig.radiusPerRing;
        pos.x += ((11-calRings) * normalRand).x;
        pos.y += ((11-calRings) * normalRand).y;
        return pos;
    }

    public Vector3 GetOtherShootPos()
    {
        // The wrong-target decision chooses which bridle's centre is used as the base point.
        if (IsAiShootOtherTarget())
        {
            return CalOtherHitPosA(otherBridle.GetComponent<BridleManager>().GetBridleCenterPos());
        }
        return CalOtherHitPosA(bridle.GetComponent<BridleManager>().GetBridleCenterPos());
    }

    public bool IsAiShootOtherTarget()
    {
        // The branch only applies after the player has hit the AI's target in set 1 or 2. If the
        // AI's set score is then ahead, it answers on the player's target with a 50% chance.
        if (isPlayerHitOtherBrilde)
        {
            if (ClassicDataManager.gameRound == 1 || ClassicDataManager.gameRound == 2)
            {
                if (ClassicDataManager.otherScore[ClassicDataManager.gameRound - 1] > ClassicDataManager.selfScore[ClassicDataManager.gameRound - 1])
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        isAiHitOtherBrilde = true;
                        return true;
                    }
                }
                else if (ClassicDataManager.otherScore[ClassicDataManager.gameRound - 1] == ClassicDataManager.selfScore[ClassicDataManager.gameRound - 1])
                {
                    if (Random.Range(0, 5) == 0)
                    {
                        isAiHitOtherBrilde = true;
                        return true;
                    }
                }

            }
        }

        // Without a scripted behaviour the AI always shoots its own target, unless the branch
        // above fired.
        if (ClassicWelromexMatch.GetInstance().GetAiBehavior() == AiBehavior.normal)
        {
            return false;
        }

        if (ClassicWelromexMatch.GetInstance().GetAiBehavior() == AiBehavior.winWithProvocation)
        {
            // Provocation scripts fire at a fixed point: in set 1 with 2 arrows left, or in set 2
            // with 2 arrows left but only if set 1 was lost.
            if (ClassicDataManager.gameRound == 1 && ClassicDataManager.arrowCount == 2)
            {
                isAiHitOtherBrilde = true;
                return true;
            }
        }
        else if (ClassicWelromexMatch.GetInstance().GetAiBehavior() == AiBehavior.winWithProvocationAhead)
        {
            if (ClassicDataManager.gameRound == 2 && ClassicDataManager.arrowCount == 2)
            {
                if (ClassicDataManager.isWin[0] == GameResult.fail)
                {
                    isAiHitOtherBrilde = true;
                    return true;
                }
            }
        }
        else if (ClassicWelromexMatch.GetInstance().GetAiBehavior() == AiBehavior.loseGiveUp)
        {
            // Giving up applies only when the player is on side 1, once per game, on the last
            // arrow of sets 1 to 3, and when the AI trails by more than 9. Example: player 25 and
            // AI 15 gives 15 + 9 = 24 < 25, so it applies.
            if (ClassicDataManager.GetCurClassicData().self == 1 && isAiHitOtherBrilde == false)
            {
                if (ClassicDataManager.gameRound >= 1 && ClassicDataManager.gameRound <= 3  && ClassicDataManager.arrowCount == 1)
                {
                    if (ClassicDataManager.otherScore[ClassicDataManager.gameRound - 1] + 9 <
                        ClassicDataManager.selfScore[ClassicDataManager.gameRound - 1])
                    {
                        isAiHitOtherBrilde = true;
                        return true;
                    }
                }
            }
        }
        
        return false;

    }

    /// <summary>
    /// 瞄准的过程
    /// </summary>
    public override void OtherAiming()
    {
        // A press during the AI's turn only shows the "not your turn" tip.
        CheckTouchWhenOtherTurn();

        // The first frame of the AI turn chooses the hit point, a total aim time and a number of
        // aim steps. Random.Range(0, 3) gives 0, 1 or 2, so two times in three the step count is 6
        // to 14, and otherwise 10 to 24 (the int upper bound is exclusive).
        if (isOtherAimPrepare == false)
        {
            isOtherAimPrepare = true;
            otherHitPos = GetOtherShootPos();

            otherTotalAimTime = Random.Range(GameConfig.otherMinAimTime, GameConfig.otherMaxAimTime);
            int fraqHigh = 10;
            int fraqLow = 25;
            //比较烦人的jj概率
            int factor = Random.Range(0, 3);
            if (factor > 0)
            {
                fraqHigh = 6;
                fraqLow = 15;
            }
         
            otherAimCount = Random.Range(fraqHigh, fraqLow);
            otherCurAimCount = 0;
        }
        // When the aim time runs out, CheckTimeOut hands the turn to AimTimeOutProc and no aim
        // step runs.
        if (!CheckTimeOut())
        {
            DoAiAimAction();
        }
         
    }

    /// <summary>
    /// 设置AI瞄准的行为
    /// </summary>
    /// <returns></returns>
    private bool SetAiAimAction()
    {
        // Returns true once the step counter passes otherAimCount, which ends the aim and stops
        // drawing. Otherwise it picks the next jitter target and returns false.
        otherCurAimCount++;
        if (otherCurAimCount > otherAimCount)
        {
         
            otherCurAimCount = 0;
            otherAimStepTime = 0;
            isOtherAimOver = true;
            if (shooterManager.isDrawing)
            {
                shooterManager.isDrawing = false;
            }

            return true;
        }
        else
        {
            otherAimStepTime = 0;
            int level = 0;
            // The first 3 steps always use the wide move. After that, Random.Range(1, 5) gives 1
            // to 4, so a wide move, a normal jitter and a fine move toward the hit point come with
            // chances 1/4, 1/4 and 1/2.
            if (otherCurAimCount <= 3)
            {
                level = 1;
            }
            else
            {
                level = Random.Range(1, 5);
            }

            if (level == 1)
            {
                //偶尔的长距离运动
                otherAimInterval = 0.5f;
                otherAimDist = Random.Range(
                                             0,
                                             GameConfig.radiusPerRing * 5);
                // When the AI is aiming at the wrong target, wide moves turn faster, 4.8 per unit
                // instead of 1.8.
                if (isAiHitOtherBrilde)
                {
                    otherAimdegressDetal = 20 * 0.24f;
                }
                else
                {
                    otherAimdegressDetal = 20 * 0.09f;
                }
               
            }
            else if (level == 2)
            {
                //常规的抖动。
                otherAimInterval = 0.5f;
                otherAimDist = Random.Range(
                                             0,
                                             GameConfig.radiusPerRing * 2);
                otherAimdegressDetal = 20 * 0.03f;
            }
            else
            {
                //偶尔的向靶心抖动。
                otherAimInterval = 0.5f;
                // Half the fine moves point exactly at the hit point, and the rest land within
                // half a ring radius of it.
                int midTargetFactor = Random.Range(0, 2);
                otherAimdegressDetal = 20 * 0.006f;
                if (midTargetFactor != 1)
                {
                    otherAimDist = 0;    
                }
                else
                {
                    otherAimDist = Random.Range(
                                             0,
                                             GameConfig.radiusPerRing  * 0.5f);
                }
            }

            // The next look target is the hit point plus a random offset inside a circle of radius
            // otherAimDist, with z kept on the hit plane.
            Vector2 normalRand = Random.insideUnitCircle * otherAimDist;

            otherTargetPoint.x = otherHitPos.x + normalRand.x;
            otherTargetPoint.y = otherHitPos.y + normalRand.y;
            otherTargetPoint.z = otherHitPos.z;
            
            return false;
        }
    }

    /// <summary>
    /// 对方瞄准
    /// </summary>
    private void DoAiAimAction()
    {
        // Nothing happens once the aim is finished, until OtherShootParamPrepare clears the flag
        // on the next AI shot.
        if (isOtherAimOver)
        {
            return;
        }
        if (otherCurAimCount == 0)
        {
            SetAiAimAction();
        }

        // The step timer is clamped to the interval so the equality check below fires exactly once
        // per 0.5 s step. The shooter turns toward the current target every frame at that step's
        // rate.
        otherAimStepTime += Time.deltaTime;
        if (otherAimStepTime > otherAimInterval)
        {
            otherAimStepTime = otherAimInterval;
        }

        LookatPoint(shooterManager.gameObject, otherTargetPoint, otherAimdegressDetal);
     
        // Example: with otherAimCount 8, the ninth SetAiAimAction call returns true after about 4
        // s and fires, unless CheckTimeOut ends the turn first.
        if (otherAimStepTime == otherAimInterval)
        {
            if (SetAiAimAction())
            {
                OtherShoot();
            }
        }
    }


    /// <summary>
    /// 自己射之前的瞄准
    /// </summary>
    public override void aimBeforeShoot()
    {
        if (isAimPrepare == false)
        {
            isAimPrepare = true;
        }

        if (!CheckTimeOut())
        {
            // The shot fires on release of the mouse button or when the first touch ends, not on
            // press.
            if (Input.GetMouseButtonUp(0) ||
                Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                shoot();
            }
        }
    }

    protected void AimTimeOutProc()
    {
        // The timed-out arrow is destroyed after a delay, and the turn counts as a shot scoring 0.
        // The aimTimeOut status then waits aimTimeOutPromptTime before NoticeNextStatus hands
        // over.
        status = ShootStatus.aimTimeOut;
        Object.Destroy(shooterManager.arrow, GameConfig.timeDestoyOutArrow);

        bool isDraw = shooterManager.isDrawing;
        if (isDraw)
        {
            shooterManager.isDrawing = false;
        }
        comleteCount++;

        ClassicWelromexMatch.GetInstance().AddArrowCount();
       
       
        ScoreProc(0, 0);

        ChangeShootStatutsDelay();
    }

    /// <summary>
    /// Records the score for whichever side is current and shows realScore, which can differ from
    /// the recorded score.
    /// </summary>
    private void ScoreProc(int score, int realScore)
    {
        ClassicDataManager.RecordScore(shooterManager.isSelf, score);
        classicUiManager.RecordScore(shooterManager.isSelf);

        classicUiManager.showPoint(realScore);
    }
    /// <summary>
    /// 检查是否超时
    /// </summary>
    /// <returns></returns>
    protected bool CheckTimeOut()
    {
        // aimTime keeps accumulating through the idle, draw and aim phases of a turn, and the UI
        // timer refreshes every frame. Reaching maxAimTime triggers the timeout once, because it
        // changes the status.
        aimTime += Time.deltaTime;
        classicUiManager.ReflushAimTime();
        if (aimTime >= GameConfig.maxAimTime)
        {
            AimTimeOutProc();
            return true;
        }
        return false;
    }

	/// <summary>
	/// 射箭中的处理
	/// </summary>
	public override void ShootingProc()
    {
        // Each frame of flight checks for a miss. Only a perfect shot changes the time scale.
        CheckArrowOutBridle();
        if (shootResult == ShootResult.perfecet)
        {
            TimeScaleChange();
        }
    }

    private void SelfSHootForecast()
    {
        // The forecast lasts shootForestTime before actual flight starts. The forecast camera step
        // runs every frame, including the frame that switches to shooting.
        shootForestLastTime += Time.deltaTime;
        if (shootForestLastTime >= GameConfig.shootForestTime)
        {
            shootForestLastTime = GameConfig.shootForestTime;

            status = ShootStatus.shooting;
        }
        cameraManager.CamerShootForestProc();
    }

    private void OtherShootForecast()
    {
        // Same timing as the player's forecast, but it ends in otherShooting.
        shootForestLastTime += Time.deltaTime;
        if (shootForestLastTime >= GameConfig.shootForestTime)
        {
            shootForestLastTime = GameConfig.shootForestTime;

            status = ShootStatus.otherShooting;
        }
        cameraManager.CamerShootForestProc();
    }

    private void OtherShootForecast1()
    {
        // Unlike OtherShootForecast, this recomputes the camera-to-bridle speed every frame and
        // runs the forecast camera step only while the camera follows the arrow.
        shootForestLastTime += Time.deltaTime;
        if (shootForestLastTime >= GameConfig.shootForestTime)
        {
            shootForestLastTime = GameConfig.shootForestTime;

            status = ShootStatus.otherShooting;
        }
        cameraManager.CalCameraToBridleSpeed();
        if (cameraManager.isFollowArrow)
        {
            cameraManager.CamerShootForestProc();
        }
       
    }

    /// <summary>
    /// 射箭飞行前预计算的处理。
    /// </summary>
    public override void ShootForecast()
    {
        // The forecast is chosen by which shooter fired.
        if (shooterManager.isSelf)
        {
            SelfSHootForecast();
        }
        else
        {
            OtherShootForecast();
        }
    }

    /// <summary>
    /// 获取游戏的UI
    /// </summary>
    /// <returns></returns>
    public override GameUiBaseManager GetGameUi()
    {
        return classicUiManager;
    }

    public override bool IsSelf(int playerIndex)
    {
        // The index argument is ignored; this reports whether the current shooter is the player.
        return shooterManager.isSelf;
    }

    /// <summary>
    /// （自己的方）射击到靶心的处理
    /// </summary>
    /// <param name="score"></param>
    /// <param name="realScore"></param>
    public override void SelfHitBridlePorc(int score, int realScore, float distWithCenter = 0, float precisionScore = 0)
    {
        // The score sound plays before the score is recorded. The status then goes to showResult,
        // and the camera is told the flight is over.
        PlayScoreSound(score, precisionScore);
        ScoreProc(score, realScore, distWithCenter, precisionScore);

        //将状态改为结果展现
        setShootStatus(ShootStatus.showResult);
        cameraManager.NoticeArrowOver();
    }

    /// <summary>
    /// （对方）射击到靶心的处理
    /// </summary>
    /// <param name="score"></param>
    /// <param name="realScore"></param>
    public override void OtherHitBridlePorc(int score, int realScore, float distWithCenter = 0, float precisionScore = 0)
    {
        // Same as the player's hit, but it moves to otherShowResult.
        PlayOtherScoreSound(score, precisionScore);
        ScoreProc(score, realScore, distWithCenter, precisionScore);

        //将状态改为结果展现
        setShootStatus(ShootStatus.otherShowResult);
        cameraManager.NoticeArrowOver();
    }

    /// <summary>
    /// Besides the score, this stores the distance from the centre, which overtime tracking reads
    /// through GetExtalDist. Only the player's shots feed the precision evaluation, together with
    /// the wind force and set distance.
    /// </summary>
    private void ScoreProc(int score, int realScore, float dist, float precisionScore)
    {
        ClassicDataManager.RecordScore(shooterManager.isSelf, score);
        ClassicDataManager.SetExtalDist(shooterManager.isSelf, dist);

        if (shooterManager.isSelf)
        {
            float distBridle = ClassicDataManager.GetCurRoundClassicData().distBridle;
            ClassicWelromexMatch.GetInstance().RecordEvaluate(precisionScore, environmentManager.windForce, distBridle, 0);
        }

        ClassicUiManager ui = (ClassicUiManager)GetGameUi();
        ui.RecordScore(shooterManager.isSelf);
        ui.showPoint(realScore);
    }

    /// <summary>
    /// 显示玩家的轮次
    /// </summary>
    public override void ShowPlayerTurn()
    {
        cameraManager.ShowClassicPalyerTurn();
    }

    void CheckTouchWhenOtherTurn()
    {
        // Only while not paused, a fresh press shows the tip at the pointer's x and 250 scaled
        // pixels below the top of the screen; screen y is measured from the bottom.
        if (classicUiManager.isPause == false)
        {
            Vector3 curPos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Vector3 tipsPos = Input.mousePosition;
                tipsPos.y = Screen.height - 250 * GameDataManager.screenScale.y;
                classicUiManager.ShowNotYourTurn(tipsPos);
            }
        }
    }

    public override void IdleProc()
    {
        // From overtime on, the heartbeat chain is started once. The flag guard stops a second
        // chain while one is running.
        if(ClassicDataManager.gameRound > 3)
        {
            if (!isPlayHeartBeat)
            {
                isPlayHeartBeat = true;
                StartCoroutine(PlayHeartBeatWhenOverTime(0));
            }
        }     

        // The base idle handling runs only while time remains.
        if (CheckTimeOut() == false)
        {
            base.IdleProc();
        }
    }

    /// <summary>
    /// 开始画弧
    /// </summary>
    public override void DrawArrow()
    {
        // The draw animation advances only while the aim time has not run out.
        if (CheckTimeOut() == false)
        {
            shooterManager.DrawArrow();
        }
    }

    /// <summary>
    /// 对方的Draw
    /// </summary>
    public override void OtherDrawArrow()
    {
        // The opponent's draw shares the same time limit and the same "not your turn" tip.
        CheckTouchWhenOtherTurn();
        if (!CheckTimeOut())
        {
            shooterManager.OtherDrawArrow();
        }
    }

    /// <summary>
    /// 对方闲置
    /// </summary>
    public override void OtherIdle()
    {
        CheckTouchWhenOtherTurn();
        // The opponent moves from idle to drawing after a single frame.
        status = ShootStatus.otherDrawArrow;
    }

    /// <summary>
    /// 前往下一轮
    /// </summary>
    public override void GotoNextRound()
    {
        NextRoundPrapre();
    }


    /// <summary>
    /// 完成比赛或者前往下一回合的判断
    /// </summary>
    public override void JudegeFinishOrGoNextRound()
    {
        // Applies the same after-centering transitions as NoticeNextStatus, but immediately rather
        // than through a delayed Invoke.
        if (status == ShootStatus.otherMoveToBridleCenter)
        {
            if (comleteCount == 2)
            {
                status = ShootStatus.nextArrow;
            }
            else
            {
                status = ShootStatus.selfTurn;
            }
        }

        else if (status == ShootStatus.moveToBridleCenter)
        {
            if (comleteCount == 2)
            {
                status = ShootStatus.nextArrow;
            }
            else
            {
                status = ShootStatus.otherTurn;
            }
        }
    }

    public override bool IsShootWithSlowCamera(float preRings)
    {
        // The slow camera is used when the predicted rings reach the bull's-eye threshold. The
        // parameter hides the preRings field.
        if (preRings >= GameConfig.minBullEye)
        {
            return true;
        }
        return false;
    }

    public override void ResetShootCameraPostion()
    {
        cameraManager.ResetAimOffset();
        // The configured start position is used with the x sign taken from the active player:
        // index 0 gets a positive x and index 1 a negative x.
        Vector3 targetPos = GameConfig.ClassicStartPos;
        if (ClassicDataManager.curPlayerIndex == 0)
        {
            targetPos.x = Mathf.Abs(targetPos.x);
        }
        else
        {
            targetPos.x = -Mathf.Abs(targetPos.x);
        }

        cameraManager.shootCamera.transform.position = targetPos;
    }

    public override void ResetShootCameraPostionForChangeTurn()
    {
        cameraManager.ResetAimOffset();
    }

    public override void SelfHitCollision()
    {
        setShootStatus(ShootStatus.showResult);
    }
    public override void OtherHitCollision()
    {
        setShootStatus(ShootStatus.otherShowResult);
    }

    public override bool IsShootingAndOutTarget(bool isSelf = true)
    {
        // For the player, both the forecast and the flight count as shooting. For the opponent
        // only otherShooting counts.
        if(isSelf && (getShootStatus() == ShootStatus.shooting || getShootStatus() == ShootStatus.shootForecast))
        {
            return true;
        }
        if(!isSelf && getShootStatus() == ShootStatus.otherShooting)
        {
            return true;
        }
        return false;
    }
    protected override Vector3 AdjustPerfVelocity(Vector3 arrowVelocity)
    {
        // A perfect shot gets a new camera shooting time, and the velocity is scaled by old time /
        // new time so the arrow still arrives with the camera. Example: 1.2 s becoming 1.5 s gives
        // a ratio of 0.8, so a velocity of 20 becomes 16.
        if(shootResult == ShootResult.perfecet)
        {
            //调整时间
            float rawTime = cameraManager.timeShooting;
            cameraManager.SetShootingTimeWhenPerfect();
            float ratio = rawTime / cameraManager.timeShooting;
            Vector3 newVelocity = arrowVelocity * ratio;
            cameraManager.CalCameraToClassicBridlePerfSpeed();
            return newVelocity;
        }

        cameraManager.CalCameraToBridleSpeed();

        return arrowVelocity;
    }

    public override void SetPlayerHitWrongTarget()
    {
        // The flag is read by IsAiShootOtherTarget on the AI's next aim and cleared after the AI
        // shoots.
        isPlayerHitOtherBrilde = true;
    }
}
