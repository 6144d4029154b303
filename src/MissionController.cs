/*
 * Runs one timed or untimed mission round on top of GameControl. Start turns the countdown on only
 * when the level has a rush target time; Update then ticks the countdown every frame and steps the
 * shared state machine. Each hit goes through SelfHitBridlePorc to scoring and then to either the
 * camera's arrow-over path or a direct next-round or finish decision. The status field carries
 * state between these paths: GameCutDown, GoFinish, PassThisLev and the shot handlers all write
 * it, and the countdown stops once status reaches finish.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class MissionController : GameControl
{
    #region Member
    /// <summary>
    /// True while a countdown mission is running. It is cleared when time runs out or the round
    /// finishes.
    /// </summary>
    public bool isCutDown;
    /// <summary>
    /// Seconds elapsed in the countdown, not seconds remaining. Bonus time is granted by lowering
    /// it.
    /// </summary>
    public float lastCutDownTime;
    /// <summary>
    /// Created by InitGameUi and returned by GetGameUi, so every UI call in this class goes through
    /// this instance.
    /// </summary>
    public MissionUiControl missionUiManager;
    #endregion

    #region Prepare
    void Awake()
    {
        AwakeProc();
        isCutDown = false;
    }

    void Start()
    {
        StartProc(); 
    }
    
    protected override void StartProc()
    {
        // Countdown state is reset after the intro and tracking steps. It is armed only for levels
        // whose rush target time is positive, so untimed missions leave isCutDown false.
        ResetCurBridle();
        GetGameUi().BeginGame();
        status = ShootStatus.showSence;

        StartCoroutine(GoToFinishUi("cvsMissionSelect"));

        //---- update analyse
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 1, GameDataManager.GetGameLevData().umengID, string.Empty, 0f, 0f);

        isCutDown = false;
        lastCutDownTime = 0f;
        cutDownTime = GameLevTargetManager.GetRushTargetTime();
        if (cutDownTime > 0f)
        {
            missionUiManager.BeginRefreshLastTime();
            isCutDown = true;
        }
    }
    #endregion

    #region Update

    // Update is called once per frame
    void Update()
    {
        // The countdown and the bulls-eye move run before the UI-click check, so time keeps
        // passing while the game layer is blocked. Only the state machine is skipped.
        GameCutDown();
        if (isBullEye)
        {
            MoveToBullEyePos();
        }

        if (GetGameUi().isGameUiClick)//游戏层不能点击时，不执行游戏中功能
        {
            return;
        }

        gameStateMachine.StateUpdate();
    }
    #endregion

    #region GameUIInit
    public override void InitGameUi()
    {
        string prefabPath = ResourceManager.pathGameCorePref + "MissionUiController";
        missionUiManager = ResourceManager.CreateGameObjFullPath(prefabPath).GetComponent<MissionUiControl>();
    }
    #endregion 
 
    #region ShootEvent

	public override void FinishGame()
	{
        // A pass sets status to Sucess in PassThisLev. Any other status here is treated as a
        // failure, which also raises the failed-game counter.
        EquipDataManager.CheckIsTryOnce();
        PassTargetModeFinish();

        if (status == ShootStatus.Sucess)
		{
            MusicManager.PlaySoundWithEvent(SoundEvent.finish);
            UmengTrack.Track(UmengTrack.TRACK_ID.Level, 2, GameDataManager.GetGameLevData().umengID, string.Empty, 0f, 0f);
		}
        else
		{
            MusicManager.PlaySoundWithEvent(SoundEvent.failfinish); 
            UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID, string.Empty, 0f, 0f);
            GameDataManager.gameFailedTime++;
		}
	}

	protected override void PassThisLev()
	{
        status = ShootStatus.Sucess;

        // The mission id is looked up through the pool position in MissionDataManager.curIndex.
        // That position is set when the player taps a mission item.
        MissionDataManager.FinishOneMission(MissionDataManager.GetCurMissionDataId());
        GameLevTargetManager.result = true;
    }

    protected override void AwardForThisLev()
    {
    }

    protected override void OverGameDelay()
    {
        // Both outcomes show the finish UI with the same argument; PassTargetShow is still called
        // for its own effects.
        if (PassTargetShow(true))
        {
            StartCoroutine(ShowFinishUIDelay(true));
        }
        else
        {
            StartCoroutine(ShowFinishUIDelay(true));
        }

    }
    #endregion

    #region Update func

    /// <summary>
    /// Elapsed time only grows while the game is not paused. For example, with cutDownTime 30, the
    /// round ends on the first unpaused frame where the total reaches 30 s, and status becomes
    /// finish.
    /// </summary>
    void GameCutDown()
    {
        if (isCutDown && status != ShootStatus.pause)
        {
            lastCutDownTime += Time.deltaTime;
            if (lastCutDownTime >= cutDownTime)
            {
                isCutDown = false;
                status = ShootStatus.finish;
            }
        }
    }

    /// <summary>
    /// Ends the round, stopping the countdown first so GameCutDown does not set finish again.
    /// </summary>
    void GoFinish()
    {
        if (isCutDown)
        {
            isCutDown = false;
        }

        status = ShootStatus.finish;
    }
    #endregion

    #region ChallengesPractice

    /// <summary>
    /// Any of three checks ends the round: no arrows left, early failure, or early success. Only
    /// when none applies does the camera start moving back to the target and status become
    /// nextRound.
    /// </summary>
    public override void JudegeFinishOrGoNextRound()
    {
        if (arrowCountManager.arrowCount <= 0)
        {
            GoFinish();
        }
        else
        {
            if (GameLevTargetManager.CheckGameFailedAdvance())
            {
                GoFinish();
                return;
            }
          
            if (GameLevTargetManager.CheckGameSuccessAdvance())
            {
                GoFinish();
                return;
            }

            if (!cameraManager.isCameraToBridleMoving)
            {
                cameraManager.isCameraToBridleMoving = true;
            }

            status = ShootStatus.nextRound;
        }
    }
    #endregion

    #region base func

    #region GameUi
    public override GameUiBaseManager GetGameUi()
    {
        return missionUiManager;
    }

    protected override void ScoreProcWithLevMode(int score, int realScore)
    {
        // Floating points show realScore, while the ring tally and target checks use score. A
        // realScore of 11 additionally triggers the hit-something target check.
        GameUiManger uiManger = GetGameUi() as GameUiManger;
        uiManger.showPoint(realScore);//点上飘分 

        RingsManager.curRing = score;

        RingsManager ringShow = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<RingsManager>();
        ringShow.AddScore(score);
        uiManger.RefreshScoreUi(); 

        CheckEquipChrct(realScore);

        if (score > 0)
        {
            GameLevTargetManager.CheckChangeTargetRecWithRing(score);
            bridleManager.hitCount++;//射中靶子
            if (realScore == 11)
            {
                GameLevTargetManager.CheckChangeTargetRecHitSomeThing();
            }
        }
        else
        {
            // A score of zero or less counts as a shot that missed the target.
            GameLevTargetManager.CheckChangeTargetRecOutObj();
        }

        PassTargetShow(false);
    }

    protected override void CheckEquipChrct(int realScore)
    {
        CheckExtralTime(realScore);
        CheckStopTarget(realScore);
    }

    /// <summary>
    /// Only runs during a countdown. With an addTime bow, a shot whose realScore reaches the bow's
    /// condition subtracts the effect from elapsed time. Example: cutDownTime 30, elapsed 25,
    /// effect 5 gives elapsed 20, so 10 s remain.
    /// </summary>
    protected void CheckExtralTime(int realScore)
    {
        if (!isCutDown)
            return;
        EquipData curEquip = EquipDataManager.GetCurEquipData(EquipType.bow);

        if (curEquip.chrct == EquipCharacteristic.addTime 
            && realScore >= curEquip.chrctCond)
        {
            lastCutDownTime -= curEquip.chrctEffect;
            missionUiManager.AddExtralTime(curEquip.chrctEffect);
        }

    }

    public override void SelfHitBridlePorc(int score, int realScore, float distWithCenter = 0f, float precisionScore = 0f)
    {
        // In timed missions the score sound always plays, but a hit only counts if time has not
        // yet run out. A late hit is neither scored nor passed to the camera here.
        if (cutDownTime > 0f)
        {
            PlayScoreSound(score, precisionScore);

            if (lastCutDownTime < cutDownTime)
            {
                ScoreProcWithLevMode(score, realScore);

                setShootStatus(ShootStatus.showResult);

                // With the excitement meter the speed-up decision comes from the meter; otherwise
                // it comes from a fixed precision threshold.
                if (missionUiManager.excetingUi != null)
                {
                    MissionTimeHitExcetingProc(precisionScore);
                }
                else
                {
                    MissionTimeHitProc(precisionScore);
                }
                return;
            }
        }
        else
        {
            PlayScoreSound(score, precisionScore);

            ScoreProcWithLevMode(score, realScore);

            setShootStatus(ShootStatus.showResult);

            cameraManager.NoticeArrowOver();
        }
    }

    /// <summary>
    /// The meter difficulty is chosen by level id: below 30 is low, 30 to 139 is normal, and 140
    /// and above is hard. While the meter is in its excited state, the shot skips the arrow-over
    /// camera step and goes straight to the finish or next-round decision.
    /// </summary>
    void MissionTimeHitExcetingProc(float precisionScore)
    {
        if (GameDataManager.GetGameLevData().id < 30)
        {
            missionUiManager.excetingUi.RefreshExcetingPercentWithScore(precisionScore, GameDifficult.low);
        }
        else if (GameDataManager.GetGameLevData().id < 140)
        {
            missionUiManager.excetingUi.RefreshExcetingPercentWithScore(precisionScore, GameDifficult.normal);
        }
        else
        {
            missionUiManager.excetingUi.RefreshExcetingPercentWithScore(precisionScore, GameDifficult.hard);
        }

        if (missionUiManager.excetingUi.IsInExceting())
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.speedUp);
            cameraManager.isCameraToBridleMoving = true;
            cameraManager.ResetRoundParam();
            JudegeFinishOrGoNextRound();
        }
        else
        {
            cameraManager.NoticeArrowOver();
        }

    }

    /// <summary>
    /// The precision threshold depends on target distance. At 35 or less it is 8; beyond 35 it is
    /// 7. For example, at distance 40 a precision of 7.5 triggers the speed-up path, and a
    /// precision of 6.9 falls back to NoticeArrowOver.
    /// </summary>
    void MissionTimeHitProc(float precisionScore)
    {
        float distWithBridle = GetBridleDesignDistance();

        float precisionThreshold;
        if (distWithBridle <= 35f)
        {
            precisionThreshold = 8f;
        }
        else
        {
            precisionThreshold = 7f;
        }

        if (precisionScore >= precisionThreshold)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.speedUp);
            cameraManager.isCameraToBridleMoving = true;
            cameraManager.ResetRoundParam();
            JudegeFinishOrGoNextRound();
        }
        else
        {
            cameraManager.NoticeArrowOver();
        }
    }

    protected override void CalResultEvaluate(Vector3 velocityShoot = default(Vector3))
    {
        // Timed missions never use the slow-camera perfect shot. Only untimed ones can switch to
        // the shooting state with a perfecet result.
        preRings = PreCalRingsWithOutRay(velocityShoot);

        if (cutDownTime > 0f)
        {
            NormalShootProc();
        }
        else
        {
            if (IsShootWithSlowCamera(preRings))
            {
                shootResult = ShootResult.perfecet;
                status = ShootStatus.shooting;
            }
            else
            {
                NormalShootProc();
            }
        }
    }
    void NormalShootProc()
    {
        // A predicted ring count of zero or less is forecast as a miss.
        if (preRings <= 0)
        {
            shootResult = ShootResult.outBridle;
        }
        else
        {
            shootResult = ShootResult.hitBridle;
        }
        status = ShootStatus.shootForecast;
    }

    protected override void SpecialOverTargetPorc()
    {
        // An extra 15 units past outBridleZ, beyond which an arrow in a special level is retired.
        float outBuffOneMore = 15f;
        float arrowZ = shooterManager.arrow.transform.position.z;

        if (arrowZ >= outBridleZ + outBuffOneMore)
        {
            SpecialInLevMoveProc();
            setShootStatus(ShootStatus.showResult);
            GameObject.Destroy(shooterManager.arrow, GameConfig.timeDestoyOutArrow);
            cameraManager.NoticeArrowOver();
        }

    }
    protected override void CheckArrowOutBridle()
    {
        // Special out-of-target handling takes priority. When it applies, the normal miss logic
        // below does not run for this frame.
        if (CheckSpecialOutTarget())
        {
            return;
        }

        float arrowZ = shooterManager.arrow.transform.position.z;

        // A miss is declared only once the arrow is outBridleZ plus the configured buffer beyond
        // the target. It then stops the target's movement, schedules the arrow's destruction, and
        // shows a -1 point marker.
        if (arrowZ >= outBridleZ + GameConfig.outTargetBuffer)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.missTarget);

            if (cutDownTime > 0f && missionUiManager.excetingUi != null)//挑战
            {
                // A miss feeds a zero score into the excitement meter in timed missions.
                missionUiManager.excetingUi.RefreshExcetingPercentWithScore(0f, GameDifficult.low);
            }
            GameLevTargetManager.CheckChangeTargetRecOutObj();

            isHitBridle = false;
            setShootStatus(ShootStatus.showResult);

            bridleManager.movement.GetComponent<TargetMovement>().PauseMove();
            GameObject.Destroy(shooterManager.arrow, GameConfig.timeDestoyOutArrow);
            cameraManager.NoticeArrowOver();
            GetGameUi().showPoint(-1);//no hit bridle
        }
    }
    #endregion

  
    #endregion

    #region Prize
    public override void DrawPrepare()
    {
        base.DrawPrepare();
        missionUiManager.ReflushTargetHelpBorder();
    }

    public override void DrawPrizeForSpecic()
    {
        int needPrizeSpecial;
        // The first special draw always pays out and marks the one-off flag as done. Later draws
        // pay when an integer in 0..(specialPrizeProb*3 - 1) equals 1. For example, a prob of 10
        // gives a range of 0 to 29, so 1 chance in 30.
        if (GameDataManager.isSinglePrize == 0)
        {
            needPrizeSpecial = 1;
            GameDataManager.FinishSinglePrize();
        }
        else
        {
            needPrizeSpecial = UnityEngine.Random.Range(0, GameConfig.specialPrizeProb * 3);
        }

        if (needPrizeSpecial != 1)
            return;

        PrizeInfo prize = new PrizeInfo();
        // Random.Range with integers excludes the upper bound, so the result is 0, 1 or 2. A
        // result of 1 awards diamonds (1 in 3); anything else awards gold (2 in 3).
        int tailIdx = UnityEngine.Random.Range(0, 3);
        if (tailIdx == 1)
        {
            prize.awardType = AwardType.diamond;
            prize.count = GameConfig.specialPrizecash;
            GameDataManager.ChangeDiamond(prize.count);
        }
        else
        {
            prize.awardType = AwardType.gold;
            prize.count = GameConfig.specialPrizeGold;
            GameDataManager.ChangeGold(prize.count);
        }
        GetGameUi().ShowPrize(prize);
    }
    #endregion
}
