/*
 * Runs the prize-draw archery round on top of the shared GameControl flow. Awake hands off to the
 * base AwakeProc, and Start hands off to the overridden StartProc. StartProc resets the lane,
 * starts the prize UI, sets the status to showSence and plays the entry animation. After that,
 * Update asks the PrizeStateMachine each frame to run the handler for the current status, unless
 * the UI has taken input. The other overrides are hooks the base class calls during a shot: they
 * score bottle and gift hits, turn gift and balloon hits into prize draws, and choose the next
 * status from the target check and the arrows left.
 */
using UnityEngine;

public class PrizeDrawControl : GameControl
{
    /// <summary>
    /// Update calls StateUpdate on this every frame. The machine runs its handlers against its own
    /// gameControl field, so that field must point at this controller for the states to drive it.
    /// </summary>
    public PrizeStateMachine prizeStateMachine = null;    //状态管理类  

    /// <summary>
    /// InitGameUi creates this from a prefab and GetGameUi returns it, so base code that asks for
    /// the game UI gets this same instance.
    /// </summary>
    public PrizeUiManager prizeUiManager = null;   //界面管理类

    private int prizeCount = 0;   //奖品数量

    // Use this for initialization
    void Awake()
    {
        AwakeProc();
    }

    protected override void ReadConfData()
    {
        base.ReadConfData();
    }

    // Use this for initialization
    void Start()
    {
        StartProc();
    }

    protected override void StartProc()
    {
        ResetCurBridle();

        prizeUiManager.BeginGame();

        // The state machine picks up showSence on its next StateUpdate, so every game begins in
        // the scene-showing state.
        status = ShootStatus.showSence;

        //开启进入游戏的上屏动画
        StartCoroutine(GoToFinishUi("cvsMainMenu"));

        //Umeng统计  进入游戏
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 1, "minigame", string.Empty);
    }

    // Update is called once per frame
    void Update()
    {
        //如果未开启点击ui  ,屏蔽UI按键事件
        if (prizeUiManager.isGameUiClick)
        {
            // While isGameUiClick is true the state machine is not stepped at all, so the round
            // stays frozen until the UI clears the flag.
            return;
        }

        prizeStateMachine.StateUpdate();
    }

    public override void InitGameUi()
    {
        //获取开启游戏时的UI
        string strUiPa = ResourceManager.pathGamePref + "core/PrizeUiController";
        // The prefab under the core folder of pathGamePref must carry a PrizeUiManager component;
        // if it does not, GetComponent returns null and later UI calls on prizeUiManager fail.
        prizeUiManager = ResourceManager.CreateGameObjFullPath(strUiPa).GetComponent<PrizeUiManager>();
    }

    public override GameUiBaseManager GetGameUi()
    {
        return prizeUiManager;
    }

    /// <summary>
    /// 检测飞箭是否超出靶道
    /// </summary>
    protected override void CheckArrowOutBridle()
    {
        // In this mode an arrow that leaves the lane always goes through the special-target check
        // instead of the base handling.
        CheckSpecialOutTarget();
    }

    protected override void ScoreProcWithLevModeBottleMxN()
    {
        GameUiManger uiManager = (GameUiManger)GetGameUi();
        RingsManager gameUiRingManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<RingsManager>();

        // The score is added before the branch, so a miss, where curRing is zero or less, is also
        // passed to AddScore.
        gameUiRingManager.AddScore(RingsManager.curRing);

        if (RingsManager.curRing > 0)
        {
            GameLevTargetManager.CheckChangeTargetRecWithRing(RingsManager.curRing);
        }
        else
        {
            // A miss makes the prize UI show the ring value with the flag true. Only the bottle
            // mode also records it as an out-of-object miss on the next line.
            prizeUiManager.showPoint(RingsManager.curRing, true);
            GameLevTargetManager.CheckChangeTargetRecOutObj();
        }

        // The gifts left on the table are checked after every shot, hit or miss. The cast needs
        // bridleManager to be a BottleTargetGroup in this mode.
        GameLevTargetManager.CheckGiftLeft(((BottleTargetGroup)bridleManager).GetGiftCountOnTheTable());
        PassTargetShow(false);  //just need for BottleMxN

        // The bottle indicator is changed only when it is not already changing itself, and that
        // change starts after 0.5 seconds.
        if (!GetGameUi().bottleChange.IsIndicateChangeSelf())
        {
            StartCoroutine(GetGameUi().bottleChange.ChangeBottleIndicateDelay(0.5f, false));
        }
    }

    protected override void ScoreProcWithLevModeGift()
    {
        RingsManager gameUiRingManager = senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<RingsManager>();

        gameUiRingManager.AddScore(RingsManager.curRing);

        if (RingsManager.curRing > 0)
        {
            GameLevTargetManager.CheckChangeTargetRecWithRing(RingsManager.curRing);
        }
        else
        {
            prizeUiManager.showPoint(RingsManager.curRing, true);
        }

        // As in the bottle mode, this cast needs bridleManager to be a GiftTargetGroup.
        GameLevTargetManager.CheckGiftLeft(((GiftTargetGroup)bridleManager).GetGiftCountOnTheTable());
        PassTargetShow(false);  //just need for something like BottleMxN
    }

    public override void HitGiftTargetProc(int score)
    {
        // Gift and balloon hits take the same path: the special hit is recorded with its score,
        // and then a prize is drawn.
        RecordOneSpecialTargetHit(score);
        gameDrawPrize.PrizeDraw(true);
    }

    public override void HitBallonTargetProc(int score)
    {
        RecordOneSpecialTargetHit(score);
        gameDrawPrize.PrizeDraw(true);
    }

    public override void JudegeFinishOrGoNextRound()
    {
        // Success is checked first, so a winning shot ends the game even with arrows left.
        if (GameLevTargetManager.CheckGameSuccessAdvance() == true)
        {
            status = ShootStatus.finish;
            return;
        }
        // With no success: zero arrows leads to waitContinue, and any positive count leads to
        // nextRound. For example, arrowCount 0 clears isAddShootTime, so WaitForContinue shows the
        // extra-arrow panel once.
        if (arrowCountManager.arrowCount <= 0)
        {
            isAddShootTime = false;

            status = ShootStatus.waitContinue;
        }
        else
        {
            // Setting the flag makes the camera move back to the lane before the next round.
            if (!cameraManager.isCameraToBridleMoving)
            {
                cameraManager.isCameraToBridleMoving = true;
            }

            status = ShootStatus.nextRound;
        }
    }

    public override void WaitForContinue()
    {
        // This runs every frame while in waitContinue. The flag makes the extra-arrow border
        // refresh and show only once per wait, until JudegeFinishOrGoNextRound clears the flag
        // again.
        if (!isAddShootTime)
        {
            isAddShootTime = true;

            prizeUiManager.RefershExtralArrowBorder();
            prizeUiManager.ShowExtraArrowBorder();
        }
    }

    public override void FinishGame()
    {
        EquipDataManager.CheckIsTryOnce();  //判断玩家是否可以试用装备
        PassTargetModeFinish();

        // Only PassThisLev sets Sucess, so any other status at this point plays the fail sound and
        // adds one to gameFailedTime.
        if (status == ShootStatus.Sucess)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.finish);
            UmengTrack.Track(UmengTrack.TRACK_ID.Level, 2, GameDataManager.GetGameLevData().umengID, string.Empty);
        }
        else
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.failfinish);
            UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID, string.Empty);
            GameDataManager.gameFailedTime++;
        }
    }

    protected override void PassThisLev()
    {
        status = ShootStatus.Sucess;

        // GameLevTargetManager.result is set to true together with the Sucess status, so both
        // record the passed level.
        GameLevTargetManager.result = true;
    }

    /// <summary>
    /// Nothing is awarded at level end in this mode; prizes come only from hits, through
    /// gameDrawPrize.
    /// </summary>
    protected override void AwardForThisLev()
    {
    }

    protected override void OverGameDelay()
    {
        // The finish UI is shown through the base coroutine, with the flag true.
        StartCoroutine(ShowFinishUIDelay(true));
    }
}
