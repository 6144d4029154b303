/*
 * Runs the in-game UI of an archery scene: it places pause, finish, ranking and purchase panels,
 * answers button and Escape input, and turns both into shoot-status changes on the scene's
 * GameControl. Awake locates panels by name under cvsPause, and Start then records the pause
 * panel's resting position, fills level targets, loads the player's head texture and shows any
 * first-time guides. Most branches read gameControl.getShootStatus(); pausing saves the prior
 * status so resuming can restore it. The flags isShowNative and isCancleNative coordinate delayed
 * native-ad display with resume and exit paths, while isShowVideo and isGetExtralArrow block
 * repeated extra-arrow requests. Challenge mode fills a ten-row ranking panel from
 * ChallengeDataManager.curRankList and the AI player data.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Scene-level UI controller built on GameUiBaseManager; most handlers here are button callbacks or
/// overrides of base hooks, and several are virtual so a subclass can replace them.
/// </summary>
public class GameUiManger : GameUiBaseManager
{
    /// <summary>
    /// Static handle to the most recently awakened instance; it stays null until Awake has run, and
    /// Awake assigns it only after AwakeProc has finished.
    /// </summary>
    public static GameUiManger m_GameUiManger = null;
    /** 核心画布Game部分. */
    public GameObject cvsPause;

    /**画布核心*/
    public GameObject cvsTarget;

    /**完成任务与通过任务的对话框背景板. */
    public Image palTargetInFinish;

    /**暂停面板中目标背景板*/
    public Image palTargetInPause;

    /**目标开始边框目标背景板.*/
    public Image palTargetInTarget;

    /**暂停界面中文本—“通过|暂停|失败”.*/
    public Text txtResult;

    /**目标开始边框中文本—“级别”.*/
    public Text txtLevel;

    /**闪烁的达成任务通告*/
    public GameObject palPassTarget;
    /**脱靶文本.*/
    public GameObject palOutRange;


    /** 游戏币. */
    public GameObject txtGold;

    /** 购买弓箭提示对话框.*/
    public GameObject palPayForMoreArrow;

    /**遮罩背景*/
    public GameObject palMaskGame;

    /**游戏主Ui，包含游戏数据与钻石金币及暂停按钮.*/
    public GameObject gameUiShow;

    /**设置界面的音效开关*/
    public Button btnMusicInSet;
    public Button btnSoundInSet;


    /** 跳过界面.*/
    public Image palPayForSkip;

    /**关闭跳过页面的按钮*/
    public Image PalSkipMask;

    /** 用作Ui相关数据展示的控件 */
    public Text txtDistance;
    /// <summary>
    /// Level label, target texts and progress slider, filled by LoadTrainGameData and
    /// RefreshSldTarget from the current level's target list.
    /// </summary>
    public Text txtLev;
    public Text txtTarget;
    public Text txtTargetScore;
    public Slider sldComplete;

    /// <summary>
    /// Holds children imgPass1 to imgPass3, which LoadTrainGameData shifts along the bar in
    /// proportion to each target's pass value.
    /// </summary>
    public Image palPass;

    /**关卡完成宣告*/
    public Image palFinishProm;

    /// <summary>
    /// Holds children named imgTarget plus an index, which RefreshMissionTargetFlag marks as done.
    /// </summary>
    public Image palMission;


    /*游戏数据背景*/
    public Image btmGameData;

    /**判断是否是玩家试装退出*/
    public TryEquipPush tryEquipPush;
    /**结束背景板. */
    protected GameObject palFinish;
    /**比赛过程中的弹出的达成目标的界面*/
    GameObject passTargeShow = null;
    /// <summary>
    /// Public flag that this class only ever resets to false, in StartProc and InitPalCurRank.
    /// </summary>
    public bool isBeginRefreshTotalRank = false;

    /// <summary>
    /// Resting position of the skip panel, captured the first time ShowSkipPal runs while it is
    /// still Vector3.zero, and used by ClickSkipNo to slide the panel back.
    /// </summary>
    Vector3 posPalSkip;
    /// <summary>
    /// Found under cvsPause in AwakeProc; shown while a challenge round waits for the AI players to
    /// finish.
    /// </summary>
    private GameObject palWaitingForAi;
    /// <summary>
    /// Ranking panel with ten children named palPlayerResult1 to palPlayerResult10, one per row of
    /// ChallengeDataManager.curRankList.
    /// </summary>
    private GameObject palCurRank;
    /// <summary>
    /// Counts AI rows refreshed by RefreshRankDetal; that coroutine stops rescheduling itself once
    /// the count reaches 9.
    /// </summary>
    private float rankRefreshCount;
    /// <summary>
    /// The player's downloaded head texture; it stays null until GETTexture succeeds, and
    /// RefreshSelfHead does nothing while it is null.
    /// </summary>
    protected Texture2D selfTexture;
    /* 完成的目标数量. */
    protected int passCount = 0;
    /// <summary>
    /// True from the moment adHd requests a video until ViewAdvForExtralArrow or
    /// ViewAdvForExtralArrowFailed clears it; while it is set, ClickBtnAdvExtraArrow returns early.
    /// </summary>
    protected bool isShowVideo;
    /// <summary>
    /// Short lock against double taps on the diamond purchase button; UnLockGetExtralArrow clears
    /// it after a delay.
    /// </summary>
    protected bool isGetExtralArrow;
    void Awake()
    {
        // AwakeProc runs first, so by the time other scripts can read the static handle,
        // gameControl and the panel references are already set.
        AwakeProc();
        m_GameUiManger = this;
    }

    /// <summary>
    /// Sets up the shared references that every later method uses. A missing object named SenceInit
    /// or cvsGame, or a missing child under cvsPause, makes Find return null, and the chained
    /// GetComponent or gameObject access then throws.
    /// </summary>
    protected override void AwakeProc()
    {
        UIBaseManager.UiInit();
        // Reaches GameControl through the scene initializer's gameController object; every status
        // query and status change in this class goes through that reference.
        gameSenceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        isGameUiClick = false;
        gameControl = gameSenceInitor.gameController.GetComponent<GameControl>();

        // Cached screen size; the frame-step move coroutines use its height to work out the travel
        // distance.
        sizeScreen.x = Screen.width;
        sizeScreen.y = Screen.height;

        passCount = 0;

        //通过颜色的设置来改变显示灰幕的与否.
        Color tempColor = panelMask.color;
        // Alpha 0 keeps the dim mask invisible until DarkBackgroud is called on pause or finish.
        tempColor.a = 0f;
        panelMask.color = tempColor;

        cvsGame = GameObject.Find("cvsGame");

        // These child names must match the scene hierarchy under cvsPause exactly.
        palPause = cvsPause.transform.Find("palPause").gameObject;
        palFinish = cvsPause.transform.Find("palFinish").gameObject;
        palWaitingForAi = cvsPause.transform.Find("palWaitingForAi").gameObject;
        palCurRank = cvsPause.transform.Find("palCurRank").gameObject;
    }

    void Start()
    {
        StartProc();
    }


    /// <summary>
    /// Order matters here: the pause panel's resting position is read before any move, and the
    /// border refreshes run before guides and the challenge ranking rows appear.
    /// </summary>
    protected override void StartProc()
    {
        // ResumeGame later passes the y of this stored position to MoveToTop, so the pause panel
        // returns to exactly where it began.
        initPausePos = palPause.GetComponent<RectTransform>().localPosition;//获取位置
        InitPauseBorder();
        reflushPauseBoder();
        reflushFinishBoder();

        LoadSelfHead();

        LoadGameBorder();

        CheckIsTryEquip();
        InitPropPal();

        ShowTips();
        // Called with false when the scene starts; ResumeGame calls it the same way after a native
        // ad was on screen.
        GameSDKManager.s_instance.ShowBannerToTop(false);
        rankRefreshCount = 0;
        isBeginRefreshTotalRank = false;
        // Clearing isShowNative lets one native ad appear on the first pause or finish; the show
        // methods set it again once an ad is displayed.
        isShowNative = false;
        ShowGuid();
        if (GameMode.challenge == GameDataManager.gameMode)
        {
            // The ranking panel is filled only in challenge mode, because it reads challenge
            // ranking data.
            InitPalCurRank();
        }
    }


    /// <summary>
    /// Training levels 9 and 2 each get a one-time guide overlay. The two checks are independent,
    /// but a level number can only match one of them.
    /// </summary>
    protected virtual void ShowGuid()
    {
        if (GameMode.train == GameDataManager.gameMode && GameDataManager.curTrainLevel == 9)
        {
            ShowGiftScaleGuid();
        }
        if (GameMode.train == GameDataManager.gameMode && GameDataManager.curTrainLevel == 2)
        {
            ShowSkillGuid();
        }
    }

    private void ShowGiftScaleGuid()
    {
        // ClickBtnBegan here is paired with ClickBtnCancel in OverGiftScaleGuid, which runs five
        // seconds later when the overlay is hidden.
        ClickBtnBegan();
        GameObject btmPromGiftScale = cvsGame.transform.Find("btmPromGiftScale").gameObject;
        btmPromGiftScale.SetActive(true);
        StartCoroutine(OverGiftScaleGuid());
    }


    IEnumerator OverGiftScaleGuid()
    {
        // WaitForSeconds follows scaled time, so the guide stays up longer whenever Time.timeScale
        // is lowered.
        yield return new WaitForSeconds(5f);
        ClickBtnCancel();
        GameObject btmPromGiftScale = cvsGame.transform.Find("btmPromGiftScale").gameObject;
        btmPromGiftScale.SetActive(false);
    }


    private void ShowSkillGuid()
    {
        // Same pattern as the gift guide: begin a click, show the overlay, and let OverSkillGuid
        // cancel the click and hide it after five seconds.
        ClickBtnBegan();
        GameObject btmPromSkill = cvsGame.transform.Find("btmPromSkill").gameObject;
        btmPromSkill.SetActive(true);
        StartCoroutine(OverSkillGuid());
    }


    IEnumerator OverSkillGuid()
    {
        yield return new WaitForSeconds(5f);
        ClickBtnCancel();
        GameObject btmPromSkill = cvsGame.transform.Find("btmPromSkill").gameObject;
        btmPromSkill.SetActive(false);
    }

    /// <summary>
    /// Chooses between two layouts of the extra-arrow dialog. A nonzero result from CanShowVideo
    /// shows the layout with an ad button, and zero hides that button; both layouts show the
    /// diamond price.
    /// </summary>
    public virtual void RefershExtralArrowBorder()
    {
        Image palDescAdv = palPayForMoreArrow.transform.Find("palDescAdv").GetComponent<Image>();
        Image palDescNoAdv = palPayForMoreArrow.transform.Find("palDescNoAdv").GetComponent<Image>();
        Button btnAdv = palPayForMoreArrow.transform.Find("palButton").Find("btnAdv").GetComponent<Button>();
        int videoType = GameSDKManager.s_instance.CanShowVideo();
        Text txtCount;
        if (0 != videoType)
        {
            palDescAdv.gameObject.SetActive(true);
            txtCount = palDescAdv.transform.Find("txtPrice").GetComponent<Text>();
            palDescNoAdv.gameObject.SetActive(false);
            btnAdv.gameObject.SetActive(true);
        }
        else
        {
            palDescNoAdv.gameObject.SetActive(true);
            txtCount = palDescNoAdv.transform.Find("txtPrice").GetComponent<Text>();
            palDescAdv.gameObject.SetActive(false);
            btnAdv.gameObject.SetActive(false);
        }
        // The "D" format prints the plain integer, so a cost of 30 reads "30" in whichever price
        // text is active.
        txtCount.text = GameConfig.castForExtralArrow.ToString("D");
    }

    void Update()
    {
        UpdateProc();
    }


    /// <summary>
    /// Maps the Escape key onto the current shoot status. On a finished or successful round it
    /// leaves the level; while drawing it closes the top border or pauses; on the target screen it
    /// goes back; while paused it closes a border or resumes. Any other status is ignored.
    /// </summary>
    protected virtual void UpdateProc()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameControl.getShootStatus() != ShootStatus.pause)//非pause状态
            {
                if ((gameControl.getShootStatus() == ShootStatus.finish) || (gameControl.getShootStatus() == ShootStatus.Sucess))
                {
                    ClickBtnGoLogo();
                }
                else if (gameControl.getShootStatus() == ShootStatus.drawArrow)
                {
                    // While bordered dialogs are stacked, Escape closes the top one instead of
                    // pausing, so one press never both closes a dialog and pauses the game.
                    if (UIBaseManager.GetBorderCount() > 0)
                    {
                        UIBaseManager.PopBorder();
                    }
                    else
                    {
                        MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
                        pauseGame();
                    }
                }
                else if (gameControl.getShootStatus() == ShootStatus.showTarget)
                {
                    MusicManager.PlaySoundWithEvent(SoundEvent.back);
                    BackUiLayer();
                }
            }
            else
            {
                // While paused, dialogs opened over the pause panel are closed first; the game
                // resumes only when none are left.
                if (UIBaseManager.GetBorderCount() > 0)
                {
                    UIBaseManager.PopBorder();
                }
                else
                {
                    MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
                    ResumeGame();
                }
            }
        }
    }

    protected override void LoadGameBorder()
    {
        // Skips the target display when the level has no targets; LoadTrainGameData reads list
        // indices 0 to 2.
        if (GameDataManager.GetGameLevData().gameTargetList.Count > 0)
        {
            LoadTrainGameData();
        }
    }


    /// <summary>
    /// Needs at least three targets in the list: the third target's pass value is both the
    /// displayed goal and the scale for the marker positions.
    /// </summary>
    private void LoadTrainGameData()
    {
        GameLevData trainLevData = GameDataManager.GetGameLevData();
        txtLev.text = "阶段 " + GameDataManager.curTrainLevel;
        txtTarget.text = trainLevData.gameTargetList[0].passData.ToString();
        // For targets of 10, 20 and 40, txtTarget shows "10" and txtTargetScore shows "/40".
        txtTargetScore.text = "/" + trainLevData.gameTargetList[2].passData.ToString();

        sldComplete.value = 0;

        // Each marker moves right by its target's share of the bar width. With pass values 10, 20
        // and 40 and a width of 400, the offsets are 100, 200 and 400. The offsets are added to
        // the current x, so each call shifts the markers further.
        for (int j = 1; j <= 3; j++)
        {
            string imgPath = "imgPass" + j;
            GameObject imgPass = palPass.transform.Find(imgPath).gameObject;
            float offset_percent = (float)trainLevData.gameTargetList[j - 1].passData /
               (float)trainLevData.gameTargetList[2].passData;
            float offset = offset_percent * palPass.rectTransform.rect.width;
            Vector3 imgPos = imgPass.transform.localPosition;
            imgPos.x += offset;
            imgPass.transform.localPosition = imgPos;
        }


        Image imgHead = btmGameData.transform.Find("imghead").GetComponent<Image>();
        // The head image is replaced only when the SDK reports that the player is logged in.
        if (GameSDKManager.s_instance.isGoogleLogin)
        {
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead);
        }
    }


    /// <summary>
    /// Marks target number index as complete by swapping its sprite for the finished mission
    /// sprite, then shows the effect child for two seconds.
    /// </summary>
    public void RefreshMissionTargetFlag(int index)
    {
        string imgPath = "imgTarget" + index;
        GameObject imgTarget = palMission.transform.Find(imgPath).gameObject;
        imgTarget.GetComponent<Image>().overrideSprite = Resources.Load(UIBaseManager.GetUiSpritePath("mission/renwu_2"), typeof(Sprite)) as Sprite;

        GameObject tx_rw_n_wc = imgTarget.transform.Find("tx_rw_n_wc").gameObject;
        tx_rw_n_wc.SetActive(true);
        StartCoroutine(UIBaseManager.HideObjDelay(2f, tx_rw_n_wc));
    }

    /** 更新通过图标.*/
    public void RefreshTargetComplete()
    {
        // The local txtTarget found here hides the field of the same name, so this writes
        // passCount into the text inside palTagetScore, not into the top-bar target text.
        Image palScore = btmGameData.transform.Find("palTagetScore").GetComponent<Image>();
        Text txtTarget = palScore.transform.Find("txtTarget").GetComponent<Text>();
        txtTarget.text = passCount.ToString();
    }


    /// <summary>
    /// Training progress is the running total divided by the third target's pass value; for
    /// example, 30 points against 40 gives 0.75. The Slider clamps anything above its maximum.
    /// </summary>
    private void RefreshSldTarget()
    {
        if (GameMode.train == GameDataManager.gameMode)
        {
            sldComplete.value = (float)RingsManager.totalScore / (float)GameDataManager.GetGameLevData().gameTargetList[2].passData;
        }
    }


    /// <summary>
    /// Runs once a second while the player is drawing or aiming, refreshing one or two AI rows each
    /// time and starting itself again. The chain ends for good when the status is anything else or
    /// when rankRefreshCount reaches 9.
    /// </summary>
    IEnumerator RefreshRankDetal()
    {
        yield return new WaitForSeconds(1);
        if (rankRefreshCount < 9)
        {
            if (gameControl.getShootStatus() == ShootStatus.drawArrow ||
                gameControl.getShootStatus() == ShootStatus.aiming)
            {
                // The int overload of Random.Range excludes its upper bound, so count is either 1
                // or 2.
                int count = UnityEngine.Random.Range(1, 3);
                rankRefreshCount += count;
                for (; count > 0; --count)
                {
                    RefreshOneRank();
                }
                StartCoroutine(RefreshRankDetal());
            }
        }

    }

    /// <summary>
    /// Press half of the pause button; it only marks a UI click, so the press is not taken as a
    /// shot.
    /// </summary>
    public override void ClickBtnPauseBegan()
    {
        Debug.Log("ClickBtnPause");
        ButtonClicked();
    }

    /// <summary>
    /// Release half: clears the click mark, pauses, then asks Android_Unity_Ads to show an
    /// interstitial with ChaPing_Id 1000.
    /// </summary>
    public override void ClickBtnPauseEnd()
    {
        Debug.Log("ClickBtnPauseEnd");
        CancelButtonClicked();
        MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
        pauseGame();
        Android_Unity_Ads.ChaPing_Id = 1000;
        Android_Unity_Ads.ChaPingShow();
    }


    /// <summary>
    /// The pause panel's resume button. After a successful round, training moves on to the finish
    /// canvas and mission returns to the menu; challenge does nothing in that case. Any other
    /// status simply resumes.
    /// </summary>
    public override void ClickBtnResumeEnd()
    {
        Debug.Log("ClickBtnResumeEnd");
        MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
        CancelButtonClicked();
        if (gameControl.getShootStatus() == ShootStatus.Sucess)
        {
            if (GameMode.train == GameDataManager.gameMode)
            {
                gameControl.CheckHasAsync("cvsTrainFinish");
                // Setting gameOver after the canvas switch is requested marks the round as ended.
                gameControl.setShootStatus(ShootStatus.gameOver);
            }
            else if (GameMode.mission == GameDataManager.gameMode)
            {
                BackUiLayer();
            }
        }
        else
        {
            ResumeGame();
        }
    }


    /// <summary>
    /// saveBefStatus must come before pause is set, because ResumeGame's resumeStatus restores
    /// whatever was saved here.
    /// </summary>
    protected override void pauseGame()
    {
        gameControl.saveBefStatus();
        gameControl.setShootStatus(ShootStatus.pause);
        gameControl.bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().PauseMove();
        DarkBackgroud(panelMask);
        reflushPauseBoder();
        btnPauseGame.gameObject.SetActive(false);
        MoveToCenter(palPause);
        // The native ad is shown half a second later, after the panel move has started; the banner
        // is hidden at the same moment.
        if (GameDataManager.IsShowNative())
        {
            ShowPauseNativeDelay(0.5f);
            GameSDKManager.s_instance.HideBanner();
        }

        // Interstitials are skipped while the unlocked training level is 6 or below, and on
        // training level 9, which is the gift-scale guide level.
        if (GameConfig.isUseSDK)
        {
            if (GameDataManager.GetUnlockTrainLev() <= 6)
            {
                Debug.LogWarning("not showInterstitial");
                return;
            }
            if (GameDataManager.curTrainLevel == 9)
            {
                Debug.LogWarning("not showInterstitial");
                return;
            }
            Debug.Log("call ShowPauseInterstitial");
            GameSDKManager.s_instance.ShowPauseInterstitial();
        }
    }

    /// <summary>
    /// Clears the cancel flag and schedules the pause ad by method name, so renaming
    /// ShowNativeAdvPause would silently break the Invoke.
    /// </summary>
    protected void ShowPauseNativeDelay(float delay)
    {
        isCancleNative = false;
        Invoke("ShowNativeAdvPause", delay);
    }

    /// <summary>
    /// Checked when the delay ends: skipped if an ad is already showing, if the game was resumed in
    /// the meantime, or if a resume or exit set isCancleNative.
    /// </summary>
    public virtual void ShowNativeAdvPause()
    {
        if (isShowNative || ShootStatus.pause != gameControl.getShootStatus() || isCancleNative)
        {
            return;
        }
        isShowNative = true;
        Image palNative = palPause.transform.Find("palNative").GetComponent<Image>();
        UIBaseManager.ShowNativeAdv(palNative, cvsPause.GetComponent<Canvas>());
    }


    /// <summary>
    /// Same delayed pattern for the finish panel; ShowFinishNativeAdv does not check the shoot
    /// status.
    /// </summary>
    protected void ShowFinishNativeDelay(float delay)
    {
        isCancleNative = false;
        Invoke("ShowFinishNativeAdv", delay);
    }


    public void ShowFinishNativeAdv()
    {
        if (isShowNative || isCancleNative)
        {
            return;
        }
        isShowNative = true;
        Image palNative = palFinish.transform.Find("palNative").GetComponent<Image>();
        UIBaseManager.ShowNativeAdv(palNative, cvsPause.GetComponent<Canvas>());
    }

    /// <summary>
    /// Base-class override that attaches the ad to the pause panel's palNative slot, with the same
    /// once-only and cancel checks.
    /// </summary>
    public override void ShowNativeAdv()
    {
        if (isShowNative || isCancleNative)
        {
            return;
        }
        isShowNative = true;
        Image palNative = palPause.transform.Find("palNative").GetComponent<Image>();
        UIBaseManager.ShowNativeAdv(palNative, cvsPause.GetComponent<Canvas>());
    }


    /** 展示目标. */
    public void ShowGameTarget()
    {
        // Freezes play behind the target screen in the same way as pausing: it saves the status,
        // switches to showTarget, stops the target moving and hides the pause button.
        gameControl.saveBefStatus();
        gameControl.setShootStatus(ShootStatus.showTarget);
        gameControl.bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().PauseMove();
        btnPauseGame.gameObject.SetActive(false);
    }


    /// <summary>
    /// Restarts target movement and, if the bow is out of range, starts the flashing warning.
    /// </summary>
    public override void BeginGame()
    {
        gameControl.bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().ResumeMove();
        if (!gameControl.isBowInRange)
        {
            BowOutRangePrompt();
        }
    }


    /** 弓箭超出范围提示*/
    public void BowOutRangePrompt()
    {
        // The text fades to transparent over 1.5 s and restarts 100 times, which is about 150 s of
        // flashing unless the panel is removed.
        palOutRange.SetActive(true);
        Text txtOuRange = palOutRange.transform.Find("txtOuRange").GetComponent<Text>();
        Tween fade = txtOuRange.DOFade(0, 1.5f);//隐藏 
        fade.SetLoops(100);
    }


    public void StopBowOutRangePrompt()
    {
        // Destroys the warning panel outright rather than hiding it, which also ends its looping
        // fade.
        Destroy(palOutRange);
    }


    //商店按钮心跳效果-杀死作用在商店上的动画.
    void KillShopTween()
    {
        Button btnShop = palFinish.transform.Find("btnShop").GetComponent<Button>();
        btnShop.transform.DOKill(false);
    }


    /// <summary>
    /// One heartbeat: the button scales to 1.2 in 0.2 s, back to 1.0 in 0.4 s, then KillShopTween
    /// removes any leftover tweens.
    /// </summary>
    void HeartbeatForShop()
    {
        Button btnShop = palFinish.transform.Find("btnShop").GetComponent<Button>();
        Sequence tweenS = DOTween.Sequence();
        Tween tween1 = btnShop.transform.DOScale(1.2f, 0.2f).SetEase(Ease.Linear);
        Tween tween2 = btnShop.transform.DOScale(1.0f, 0.4f).SetEase(Ease.Linear);
        tweenS.Append(tween1);
        tweenS.Append(tween2);
        tweenS.OnComplete(KillShopTween);
    }


    /// <summary>
    /// Shows the finish panel. On failure it hides Continue, pulses the shop button and may push
    /// equipment or show a fail ad. On success, Continue depends on the mode, and a pass ad follows
    /// unless the level gate stops it.
    /// </summary>
    public override void FinishPassTargetGame()
    {
        DarkBackgroud(panelMask);
        reflushFinishBoder();
        btnPauseGame.gameObject.SetActive(false);
        MoveToCenter(palFinish);
        ShowTips();

        if (ShootStatus.Fail == gameControl.getShootStatus())
        {
            btnContinue.gameObject.SetActive(false);
            // The delay coroutine waits one second, then uses key 2, which selects the fail
            // interstitial in showInterstitial.
            StartCoroutine(PushEquipOrShowInterstitialDelay(2));

            // The shop button is optional in the hierarchy; the pulse starts only if it exists.
            Transform failBtnShop = cvsPause.transform.Find("palFinish").Find("btnGoShop");
            if (failBtnShop != null)
            {
                PlayShopScale();
            }
        }
        else
        {
            if (GameMode.train == GameDataManager.gameMode)
            {
                // On the last training level there is no next level, so Continue is hidden.
                if (GameDataManager.curTrainLevel >= GameDataManager.totalTrainLevel)
                {
                    btnContinue.gameObject.SetActive(false);
                }
                else
                {
                    btnContinue.gameObject.SetActive(true);
                }
            }
            else if (GameMode.mission == GameDataManager.gameMode)
            {
                // Mission wins keep only Continue; Restart, Back and the optional shop button are
                // hidden.
                btnContinue.gameObject.SetActive(true);
                GameObject btnRestart = cvsPause.transform.Find("palFinish").Find("btnRestart").gameObject;

                GameObject btnGoLogo = cvsPause.transform.Find("palFinish").Find("btnGotoLogo").gameObject;

                Transform failBtnShop = cvsPause.transform.Find("palFinish").Find("btnGoShop");
                if (failBtnShop != null)
                {
                    GameObject btnShop = failBtnShop.gameObject;
                    btnShop.SetActive(false);
                }

                btnRestart.SetActive(false);
                btnGoLogo.SetActive(false);
            }

            // Same gate as the pause ad, but here an early return skips only the delayed pass
            // interstitial, which is key 1.
            if (GameDataManager.GetUnlockTrainLev() <= 6)
            {
                Debug.LogWarning("not showInterstitial");
                return;
            }
            if (GameDataManager.curTrainLevel == 9)
            {
                Debug.LogWarning("not showInterstitial");
                return;
            }
            StartCoroutine(ShowInterstitialDelay(1));
        }
    }

    /// <summary>
    /// A pulse loop: up to 1.2 in 0.6 s, back to 1 in 0.6 s, then a 1 s pause, so one cycle takes
    /// 2.2 s and runs 1000 times.
    /// </summary>
    protected void PlayShopScale()
    {
        Image shopImg = cvsPause.transform.Find("palFinish").Find("btnGoShop").GetComponent<Image>();
        Tween shopQueueUp = shopImg.rectTransform.DOScale(1.2f, 0.6f);
        Tween shopQueueDown = shopImg.rectTransform.DOScale(1f, 0.6f);
        Sequence quene = DOTween.Sequence();
        quene.Append(shopQueueUp);
        quene.Append(shopQueueDown);
        quene.AppendInterval(1f);
        quene.SetLoops(1000);
        quene.SetAutoKill();

    }


    /// <summary>
    /// Challenge end: Continue and Restart are hidden, leaving the remaining buttons, and a pass
    /// interstitial is requested one second later with no level gate.
    /// </summary>
    public void FinishChallengeGame()
    {
        DarkBackgroud(panelMask);
        reflushFinishBoder();
        btnPauseGame.gameObject.SetActive(false);
        btnContinue.gameObject.SetActive(false);
        GameObject btnRestart = cvsPause.transform.Find("palFinish").Find("btnRestart").gameObject;
        btnRestart.SetActive(false);
        MoveToCenter(palFinish);
        StartCoroutine(ShowInterstitialDelay(1));
    }


    /// <summary>
    /// Shown between challenge rounds instead of the finish panel; the text shows curIndex plus
    /// one, so index 0 reads round 1.
    /// </summary>
    public void FinishChallengeNextRound()
    {
        DarkBackgroud(panelMask);
        btnPauseGame.gameObject.SetActive(false);
        Image palNextRound = cvsPause.transform.Find("palNextRound").GetComponent<Image>();
        palNextRound.gameObject.SetActive(true);
        Text txtPrompt = palNextRound.transform.Find("txtPrompt").GetComponent<Text>();
        txtPrompt.text = "转到回合 " + (ChallengeDataManager.curIndex + 1).ToString();
        RefreshChallengeRoundBoder();
    }

    public void ClickBtnNextRound()
    {
        // Goes to the Loading scene, which starts the next challenge round.
        SceneOperator.GotoScene("Loading");
    }


    /// <summary>
    /// Waits one second, then plays the game-over video with no listener object.
    /// </summary>
    private IEnumerator ShowVedioAdvDelay()
    {
        yield return new WaitForSeconds(1f);
        int videoType = GameSDKManager.s_instance.CanShowVideo();
        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvWhenGameOver, null, videoType);
    }


    /// <summary>
    /// Mission mode only. The interstitial is shown only if neither equipment push fires;
    /// &amp;&amp; stops early, so CheckFailedPushEquip is not called when CheckPush already
    /// returned true.
    /// </summary>
    private IEnumerator PushEquipOrShowInterstitialDelay(int key)
    {
        yield return new WaitForSeconds(1f);
        if ((GameMode.mission == GameDataManager.gameMode)
            && !tryEquipPush.CheckPush() && !UIBaseManager.CheckFailedPushEquip(cvsPause.transform.Find("palPause"), this))
        {
            showInterstitial(key);
        }
    }

    /// <summary>
    /// Key 0 is the pause ad, 1 the pass ad, and anything else the fail ad. This gate blocks at
    /// unlock level 5 or below, one level lower than the inline gates elsewhere in this class.
    /// </summary>
    protected virtual void showInterstitial(int key)
    {
        if (GameDataManager.GetUnlockTrainLev() <= 5)
        {
            Debug.LogWarning("not showInterstitial");
            return;
        }
        if (GameDataManager.curTrainLevel == 9)
        {
            Debug.LogWarning("not showInterstitial");
            return;
        }
        if (GameConfig.isUseSDK)
        {
            if (key == 0)
            {
                GameSDKManager.s_instance.ShowPauseInterstitial();
            }
            else if (key == 1)
            {
                GameSDKManager.s_instance.ShowPassInterstitial();
            }
            else
            {
                GameSDKManager.s_instance.ShowFailInterstitial();
            }
        }
    }

    /// <summary>
    /// Waits one second and then shows the chosen interstitial; it has no level check of its own,
    /// so callers apply one first.
    /// </summary>
    private IEnumerator ShowInterstitialDelay(int key)
    {
        yield return new WaitForSeconds(1f);
        if (GameConfig.isUseSDK)
        {
            if (key == 0)
            {
                GameSDKManager.s_instance.ShowPauseInterstitial();
            }
            else if (key == 1)
            {
                GameSDKManager.s_instance.ShowPassInterstitial();
            }
            else
            {
                GameSDKManager.s_instance.ShowFailInterstitial();
            }
        }
    }

    /// <summary>
    /// Empty hook; a subclass can fill a target panel here. InitPauseBorder and InitTargetBorder
    /// call it.
    /// </summary>
    protected virtual void SetTargetBorder(Image palTarget)
    {
    }

    /// <summary>
    /// Writes the best challenge rings and best round into the target panel's history texts.
    /// </summary>
    private void SetChallegeBeginBorder(Image palTarget)
    {
        int ringesHistoryRcd = ChallengeDataManager.GetChallengeBestRings();
        int roundHistoryRcd = ChallengeDataManager.GetChallengeBestRound();

        GameObject palGameTarget = cvsTarget.transform.Find("palGameTarget").gameObject;
        palGameTarget.transform.Find("txtHistoryData").gameObject.GetComponent<Text>().text = ringesHistoryRcd.ToString();
        palGameTarget.transform.Find("txtHistoryRoundData").gameObject.GetComponent<Text>().text = roundHistoryRcd.ToString();
    }


    protected void InitPauseBorder()
    {
        SetTargetBorder(palTargetInPause);

    }

    /// <summary>
    /// Training shows the stored best score for the current level and its level label; mission only
    /// fills the target panel; challenge changes nothing.
    /// </summary>
    private void InitTargetBorder()
    {
        GameObject palGameTarget = cvsTarget.transform.Find("palGameTarget").gameObject;
        if (GameMode.train == GameDataManager.gameMode)
        {
            SetTargetBorder(palTargetInTarget);
            //历史记录
            int history = GameDataManager.GetTrainHisRcd(GameDataManager.curTrainLevel);
            palGameTarget.transform.Find("txtHistoryData").gameObject.GetComponent<Text>().text = history.ToString();
            txtLevel.text = "级 " + GameDataManager.curTrainLevel;
        }
        else if (GameMode.mission == GameDataManager.gameMode)
        {
            SetTargetBorder(palTargetInTarget);
        }
        else if (GameMode.challenge == GameDataManager.gameMode)
        {
        }
    }

    /// <summary>
    /// Fills the challenge result panel, but only after a successful round. Rings, reward, round,
    /// arrow count, the new-record badge, best rings and rank come from ChallengeDataManager.
    /// </summary>
    private void RefreshChallengeFinishBoder()
    {
        if (gameControl.getShootStatus() != ShootStatus.Sucess)
        {
            return;
        }

        Text txtRingsData = palTargetInFinish.transform.Find("txtRingsData").GetComponent<Text>();
        txtRingsData.text = ChallengeDataManager.curRings.ToString();
        Text txtAwardData = palTargetInFinish.transform.Find("txtAwardData").GetComponent<Text>();
        txtAwardData.text = ChallengeDataManager.BalanceReward().ToString();
        //回合数
        int roundIndex = ChallengeDataManager.curIndex + 1;
        Text txtRound = palTargetInFinish.transform.Find("txtRoundData").GetComponent<Text>();
        txtRound.text = roundIndex.ToString();
        //箭头数
        Text txtArrowCount = palTargetInFinish.transform.Find("txtArrowCount").GetComponent<Text>();
        txtArrowCount.text = ChallengeDataManager.totalArrowCounts.ToString();
        if (ChallengeDataManager.IsBreakRecord())
        {
            Image imgNewRecord = palTargetInFinish.transform.Find("imgNewRecord").GetComponent<Image>();
            imgNewRecord.gameObject.SetActive(true);
        }
        Text txtBestRingsData = palTargetInFinish.transform.Find("txtBestRingsData").GetComponent<Text>();
        txtBestRingsData.text = ChallengeDataManager.GetChallengeBestRings().ToString();
        //排名
        Text txtRank = palTargetInFinish.transform.Find("txtRankData").GetComponent<Text>();
        txtRank.text = ChallengeDataManager.rank.ToString();

        //增长排名
        Image palRankRise = palTargetInFinish.transform.Find("palRank").GetComponent<Image>();
        int bestRank = ChallengeDataManager.GetChallengeBestRank();
        // A stored best rank of 0 means none is saved yet, so GameConfig.defaultRank is used as
        // the starting point.
        if (bestRank == 0)
        {
            bestRank = GameConfig.defaultRank;
        }
        // A lower number is a better rank. With a best of 8 and a current rank of 5, the badge
        // shows "+3" and 5 is saved as the new best.
        if (ChallengeDataManager.rank < bestRank)
        {
            palRankRise.gameObject.SetActive(true);
            int offset = bestRank - ChallengeDataManager.rank;
            palRankRise.transform.Find("txtRiseData").GetComponent<Text>().text = "+" + offset.ToString();

            bestRank = ChallengeDataManager.rank;
            ChallengeDataManager.SaveChallengeBestRank(bestRank);
        }
        else
        {
            palRankRise.gameObject.SetActive(false);
        }

        Text txtBestRankData = palTargetInFinish.transform.Find("txtBestRankData").GetComponent<Text>();
        txtBestRankData.text = bestRank.ToString();
    }


    /// <summary>
    /// Writes the next-round panel title from curIndex plus one.
    /// </summary>
    private void RefreshChallengeRoundBoder()
    {
        Image imgPalNextRound = cvsPause.transform.Find("palNextRound").GetComponent<Image>();
        Text txtResult = imgPalNextRound.transform.Find("txtResult").GetComponent<Text>();
        int k = ChallengeDataManager.curIndex + 1;
        txtResult.text = "回合 " + k;
    }


    /// <summary>
    /// Virtual; the base version fills the finish panel only in challenge mode.
    /// </summary>
    protected virtual void reflushFinishBoder()
    {
        if (GameMode.challenge == GameDataManager.gameMode)
        {
            RefreshChallengeFinishBoder();
        }
    }

    /// <summary>
    /// Sets the result label from the status and marks each target met in the pause panel. isFail
    /// starts true, so Sucess and Fail both pass true to IsPassTarget, while pause and any other
    /// status pass false.
    /// </summary>
    protected void ReflushPauseBoderForPassTarget()
    {
        bool isFail = true;
        if (ShootStatus.Sucess == gameControl.getShootStatus())
        {
            txtResult.text = "通过";
        }
        else if (ShootStatus.pause == gameControl.getShootStatus())
        {
            txtResult.text = "暂停";
            isFail = false;
        }
        else if (ShootStatus.Fail == gameControl.getShootStatus())
        {
            txtResult.text = "失败";
            isFail = true;
        }
        else
        {
            txtResult.text = "暂停";
            isFail = false;
        }

        // Children imgBtmTarget1 up to the target count must exist. Targets not passed keep
        // whatever sprite they already had, because only passed targets are changed.
        int cnt = GameLevTargetManager.GetTargetCount();
        for (int j = 0; j < cnt; j++)
        {
            int tempIndex = j + 1;
            string imgBtmTargetJStr = "imgBtmTarget" + tempIndex;
            Image imgTargetPass = palTargetInPause.transform.Find(imgBtmTargetJStr).Find("imgTargetPass").gameObject.GetComponent<Image>();
            if (GameLevTargetManager.IsPassTarget(j, isFail))
            {
                imgTargetPass.overrideSprite = Resources.Load(UIBaseManager.GetUiSpritePath("mission/renwu_2"), typeof(Sprite)) as Sprite;
            }
        }
    }

    /// <summary>
    /// Empty virtual hook, called on start, on pause and before each mission-target notice.
    /// </summary>
    protected virtual void reflushPauseBoder()
    {

    }


    /// <summary>
    /// isCancleNative is set first so that a native ad still waiting on its Invoke delay will not
    /// appear after resuming.
    /// </summary>
    protected override void ResumeGame()
    {
        LightBackgroud(panelMask);
        isCancleNative = true;
        if (isShowNative)
        {
            HideNativeAdv();
            GameSDKManager.s_instance.ShowBannerToTop(false);
        }

        // This local hides the inherited palPause and finds the same child again by name.
        GameObject palPause = cvsPause.transform.Find("palPause").gameObject;
        // Restores the status saved by saveBefStatus in pauseGame or ShowGameTarget.
        gameControl.resumeStatus();
        gameControl.bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().ResumeMove();
        btnPauseGame.gameObject.SetActive(true);
        MoveToTop(palPause, initPausePos.y);
    }


    /// <summary>
    /// Restores the saved status alone, without moving panels or restarting the target.
    /// </summary>
    void resumeStatusDelay()
    {
        gameControl.resumeStatus();
    }

    /** 按钮按下 */
    void SetButtonClicked()
    {
        // Only the mouse's left button and the first touch are checked; down or began sets
        // isGameUiClick, and up, ended or canceled clears it.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {

            Debug.Log("SetButtonClicked Down");
            isGameUiClick = true;
        }
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 &&
           (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)))
        {
            Debug.Log("SetButtonClicked Up");
            isGameUiClick = false;
        }
    }

    //从顶部移动到中间.
    IEnumerator MoveFrmTopToCenter(GameObject ui)
    {
        //动画的总时间.
        int duration = 15;
        // The panel travels half the screen height plus half its own height in 15 fixed frame
        // steps, so the time taken depends on the frame rate.
        RectTransform rTrans = ui.GetComponent<RectTransform>();
        //根据总距离和时间-计算出单位时间下移动的距离.
        float unitMoveDistance = -((sizeScreen.y / 2 + rTrans.rect.height / 2) / duration);
        int test = 0;
        for (int i = 0; i < duration; i++)
        {
            ui.transform.Translate(new Vector3(0, unitMoveDistance, 0));
            yield return null;
        }

        Debug.Log("test=" + test);
    }


    /// <summary>
    /// Mirror of MoveFrmTopToCenter with a positive step, lifting the panel off the top in 15
    /// frames.
    /// </summary>
    IEnumerator MoveFrmCenterToTop(GameObject ui)
    {
        RectTransform rTrans = ui.GetComponent<RectTransform>();
        //动画的总时间.
        int duration = 15;
        //根据总距离和时间-计算出单位时间下移动的距离.
        float unitMoveDistance = (sizeScreen.y / 2 + rTrans.rect.height / 2) / duration;
        for (int i = 0; i < duration; i++)
        {
            ui.transform.Translate(new Vector3(0, unitMoveDistance, 0));
            yield return null;
        }
    }

    /// <summary>
    /// Clears target progress before returning to the training finish canvas, so a replay starts
    /// with no targets passed.
    /// </summary>
    public virtual void ClickBtnRestart()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        GameLevTargetManager.ResetTargetData();
        UIBaseManager.PushAndGotoSenceCvs("cvsTrainFinish", true, false);
    }

    /// <summary>
    /// Back button: plays the back sound and then leaves through BackUiLayer.
    /// </summary>
    public override void ClickBtnGoLogo()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.back);
        BackUiLayer();
    }
    /// <summary>
    /// Leaves the level for training selection. It hides the banner, cancels and hides any native
    /// ad, restarts menu music, requests the cvsTrainSelect canvas, logs a level event and finally
    /// sets gameOver.
    /// </summary>
    public override void BackUiLayer()
    {
        GameSDKManager.s_instance.HideBanner();
        isCancleNative = true;
        if (isShowNative)
        {
            HideNativeAdv();
        }
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);

        gameControl.CheckHasAsync("cvsTrainSelect");
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID);

        gameControl.setShootStatus(ShootStatus.gameOver);
    }

    /**
     * 删除之前的展示过的达成目标
     * */
    protected void DeletePassTargetShow()
    {
        // Unity's object bool check is false for destroyed objects, so a notice that has already
        // destroyed itself is skipped.
        if (passTargeShow)
        {
            Destroy(passTargeShow);
        }
    }

    /// <summary>
    /// Makes a copy of the target notice under cvsGame, stacked by order. It slides right by its
    /// own width in 0.3 s, then every child image and text fades out over 1.5 s starting at 1 s,
    /// and finally the copy is destroyed.
    /// </summary>
    public void ShowPassMissionTarget(int index, int order)
    {
        reflushPauseBoder();

        passTargeShow = Instantiate(palPassTarget);
        GameObject curPassTargeShow = passTargeShow;
        passTargeShow.transform.SetParent(cvsGame.transform, false);

        // Despite its name, width is the notice's height plus a 10-unit gap, used as the vertical
        // step: a height of 60 with order 2 raises the copy by 140.
        float width = palPassTarget.GetComponent<Image>().rectTransform.rect.height + 10;
        //每一个对话框的宽度.
        float childWidth = palPassTarget.GetComponent<Image>().rectTransform.rect.width;
        // SetParent with false keeps the prefab's local position, so the stacking offset is
        // measured from that position.
        passTargeShow.transform.localPosition += new Vector3(0, width * order, 0);
        Text txtTarget = passTargeShow.transform.Find("txtTarget").GetComponent<Text>();
        GameTargetData gameTargetData = GameLevTargetManager.GetTargetConf(index);
        txtTarget.text = GameLevTargetManager.GetTargetDescForMission(gameTargetData);

        Vector3 targetPos = passTargeShow.transform.localPosition;
        targetPos.x += childWidth;

        Image img = passTargeShow.GetComponent<Image>();
        Tween maxTween = img.rectTransform.DOLocalMove(targetPos, 0.3f, false).SetEase(Ease.OutBack).SetAutoKill();

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(maxTween);
        // GetComponentsInChildren also returns the root's own Image, so the background fades
        // together with its children.
        Image[] imgs = passTargeShow.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; ++i)
        {
            // SetUpdate(true) makes the fades run on unscaled time, so they still finish if the
            // game is slowed or frozen.
            Tween tw = imgs[i].DOFade(0, 1.5f).SetUpdate(true).SetEase(DG.Tweening.Ease.Linear);
            mySequence.Insert(1f, tw);
        }
        Text[] txts = passTargeShow.GetComponentsInChildren<Text>();
        for (int i = 0; i < txts.Length; ++i)
        {
            Tween tw = txts[i].DOFade(0, 1.5f).SetUpdate(true).SetEase(DG.Tweening.Ease.Linear);
            mySequence.Insert(1f, tw);
        }

        // The lambda destroys the captured copy rather than the field, because a later notice may
        // already have replaced passTargeShow.
        mySequence.OnComplete(() => { if (curPassTargeShow) { Destroy(curPassTargeShow); } });


    }


    /// <summary>
    /// Index is zero-based and selects imgPass index+1. The marker wobbles to -45° and back, then
    /// scales to 2x and back, 0.7 s in all. The glow child appears at 0.7 s and is hidden at 2.5 s.
    /// </summary>
    public void ShowPassTrainTarget(int index, int order)
    {
        string imgPath = "imgPass" + (index + 1).ToString();
        Image imgPass = palPass.transform.Find(imgPath).GetComponent<Image>();

        Tween rott = imgPass.rectTransform.DORotate(new Vector3(0, 0, -45), 0.15f, RotateMode.Fast).
            SetEase(DG.Tweening.Ease.Linear).SetDelay(0);
        Tween rott1 = imgPass.rectTransform.DORotate(new Vector3(0, 0, -0), 0.15f, RotateMode.Fast).
            SetEase(DG.Tweening.Ease.Linear).SetDelay(0);

        Tween myTw1 = imgPass.rectTransform.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetEase(DG.Tweening.Ease.Linear);
        Tween myTw2 = imgPass.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(DG.Tweening.Ease.Linear);


        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(rott);
        mySequence.Append(rott1);
        mySequence.Append(myTw1);
        mySequence.Append(myTw2);
        mySequence.SetAutoKill();


        GameObject guangGo = imgPass.transform.Find("tx_gkn_hqjbfaguang").gameObject;
        StartCoroutine(UIBaseManager.ShowObjDelay(0.7f, guangGo.gameObject));
        StartCoroutine(UIBaseManager.HideObjDelay(2.5f, guangGo.gameObject));
    }

    /// <summary>
    /// The base-class entry point for target notices; this class always uses the training marker
    /// animation.
    /// </summary>
    public override void ShowPassTarget(int index, int order = 0)
    {
        ShowPassTrainTarget(index, order);
    }


    /// <summary>
    /// Leaves the level for the equipment shop. It first clears target and prize progress and shuts
    /// down ads and music, just as BackUiLayer does.
    /// </summary>
    public virtual void ClichBtnShop()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        GameLevTargetManager.ResetTargetData();
        PrizeDataManager.ResetPrizeGameData();
        GameSDKManager.s_instance.HideBanner();
        isCancleNative = true;
        if (isShowNative)
        {
            HideNativeAdv();
        }
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);

        // Only the shop canvas name is pushed; unlike BackUiLayer, nothing calls CheckHasAsync on
        // this path.
        UIBaseManager.PushUiName("cvsEquipShop", false);
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID);
        gameControl.setShootStatus(ShootStatus.gameOver);
    }


    /** 展示增加箭头边框. */
    public void ShowExtraArrowBorder()
    {
        // The mask goes on before the dialog scales in, so taps behind the dialog are blocked.
        palMaskGame.SetActive(true);
        UIBaseManager.ScaleInImage(palPayForMoreArrow.GetComponent<Image>());
    }


    /** 隐藏购买箭头边框.*/
    public void HideExtraArrowBorder()
    {
        palMaskGame.SetActive(false);
        UIBaseManager.ScaleOutImage(palPayForMoreArrow.GetComponent<Image>());
    }


    protected IEnumerator UnLockGetExtralArrow(float delay)
    {
        yield return new WaitForSeconds(delay);
        isGetExtralArrow = false;
    }


    /// <summary>
    /// Buys a second chance with diamonds. ChangeDiamond returns false when the balance is too low,
    /// and then nothing changes and the dialog stays open.
    /// </summary>
    public virtual void ClickBtnPayExtraArrow()
    {
        if (isGetExtralArrow)
        {
            return;
        }
        isGetExtralArrow = true;
        // The lock is released 1.5 s later whatever the result of the purchase.
        StartCoroutine(UnLockGetExtralArrow(1.5f));
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        //判断用户的钻石是否够用.
        if (GameDataManager.ChangeDiamond(-GameConfig.castForExtralArrow))
        {
            //弓箭计数器恢复为2.
            ArrowCountManager arrowCountMgr = gameUiShow.GetComponent<ArrowCountManager>();
            // The arrow counter is set to 2, not increased, and nextRound then lets play continue
            // with those arrows.
            arrowCountMgr.arrowCount = 2;
            //隐藏购买弓箭的面板.
            HideExtraArrowBorder();
            //设置为下一轮.
            gameControl.setShootStatus(ShootStatus.nextRound);
            //刷新界面上的箭头数.
            RefreshArrowCountUi();
            //购买箭头
            UmengTrack.Track(UmengTrack.TRACK_ID.UseProp, 1, "revive", string.Empty, 1);

        }
        else
        {
        }
    }

    /// <summary>
    /// Asks Android_Unity_Ads for video slot 3; adHd, which that ad path calls, then starts the SDK
    /// video. Taps are ignored while a video is in progress.
    /// </summary>
    public virtual void ClickBtnAdvExtraArrow()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        if (isShowVideo)
        {
            return;
        }
        Android_Unity_Ads.ShiPin_Id = 3;
        Android_Unity_Ads.ShiPinShow();
    }


    /**由通用广告接口回调触发*/
    public void adHd()
    {
        // The flag is set before ShowVideo, and this instance is passed as the listener whose
        // success or failure method clears it.
        isShowVideo = true;
        int videoType = GameSDKManager.s_instance.CanShowVideo();
        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForMoreArrow, this, videoType);
    }

    /// <summary>
    /// Video reward: the same result as a diamond purchase, with two arrows and a next round.
    /// </summary>
    public virtual void ViewAdvForExtralArrow()
    {
        ArrowCountManager arrowCountMgr = gameUiShow.GetComponent<ArrowCountManager>();
        arrowCountMgr.arrowCount = 2;
        //隐藏购买弓箭的面板.
        HideExtraArrowBorder();
        //设置为下一轮.
        gameControl.setShootStatus(ShootStatus.nextRound);
        isShowVideo = false;
        //刷新界面上的箭头数.
        RefreshArrowCountUi();
        UmengTrack.Track(UmengTrack.TRACK_ID.UseProp, 1, "revive", string.Empty, 1);
    }

    /// <summary>
    /// A failed video shows a prompt, closes the dialog and ends the round as finished.
    /// </summary>
    public virtual void ViewAdvForExtralArrowFailed()
    {
        UIBaseManager.PromptViewAdvFailed(palPayForMoreArrow.gameObject);
        isShowVideo = false;
        HideExtraArrowBorder();
        gameControl.setShootStatus(ShootStatus.finish);
    }


    /** 不购买箭头.*/
    public void ClickBtnNotPayExtraArrow()
    {
        // Declining ends the round right away with the finish status.
        HideExtraArrowBorder();
        gameControl.setShootStatus(ShootStatus.finish);
    }

    //设置界面上，切换按钮的UI显示表现方式
    public void SetBtnMask(Button button, bool isOn)
    {

        // The knob sits half its own width left of centre when on and right of centre when off; a
        // 60-unit knob goes to x = -30 or x = 30.
        Image imgMask = button.transform.Find("imgMask").GetComponent<Image>();
        float offset = imgMask.rectTransform.rect.width;
        Vector3 tempPos = imgMask.transform.localPosition;
        if (isOn)
        {
            tempPos.x = -offset / 2;
        }
        else
        {
            tempPos.x = offset / 2;
        }
        imgMask.transform.localPosition = tempPos;

        // The closed icon is visible only in the off state.
        button.transform.Find("imgClose").gameObject.SetActive(!isOn);
        Debug.Log("isSoundEnable=" + MusicManager.isSoundEnable);
    }


    /** 设置页面上切换声音开关.*/
    public void ClickBtnSoundInSet()
    {

        MusicManager.ChangeSoundEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
    }

    /**设置页面上切换背景音乐开关*/
    public void ClickBtnMusicInSet()
    {

        MusicManager.ChangeMusicEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
    }

    public void ShowSkipPal()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        PalSkipMask.gameObject.SetActive(true);
        Button btnOk = palPayForSkip.transform.Find("btnOk").GetComponent<Button>();
        // OK is enabled only when the gold balance covers GameConfig.skipDimondNeed; the charge
        // itself happens in ClickSkipYes.
        if (GameDataManager.gold >= GameConfig.skipDimondNeed)
        {
            btnOk.interactable = true;
        }
        else
        {
            btnOk.interactable = false;
        }
        if (posPalSkip == Vector3.zero)
        {
            posPalSkip = palPayForSkip.rectTransform.localPosition;
        }
        palPayForSkip.gameObject.SetActive(true);
        // Slides the panel to y = 0 in 0.5 s with an overshoot ease.
        Tween pal = palPayForSkip.rectTransform.DOLocalMoveY(0, 0.5f, false).SetEase(DG.Tweening.Ease.OutBack);
    }


    /** 跳过炫耀板回调.*/
    public void ClickSkipYes()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // ChangeGold returns false when the player cannot pay, and then the mission is not
        // completed; either way the game goes back to mission selection.
        if (GameDataManager.ChangeGold(-GameConfig.skipDimondNeed))
        {
            MissionDataManager.FinishOneMission(MissionDataManager.GetCurMissionDataId());
            MissionDataManager.RemoveMissionAfterAward(MissionDataManager.curIndex);
        }

        UIBaseManager.PushAndGotoSenceCvs("cvsMissionSelect", true, false);
    }

    public void ClickSkipNo()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        PalSkipMask.gameObject.SetActive(false);
        // Slides the panel back to its captured resting y with an ease that pulls back before
        // moving.
        Tween pal = palPayForSkip.rectTransform.DOLocalMoveY(posPalSkip.y, 0.5f, false).SetEase(DG.Tweening.Ease.InBack);
    }


    /** 刷新游戏数据中的分数Ui.*/
    public void RefreshScoreUi()
    {
        // Refreshes the rings display on the GameUiShow child of the game info object, then the
        // training progress slider.
        gameControl.senceInitor.gameInfo.transform.Find("GameUiShow").GetComponent<RingsManager>().RefreshUi();
        RefreshSldTarget();
    }


    /** 刷新游戏数据中的箭头Ui.*/
    public override void RefreshArrowCountUi()
    {
        gameUiShow.GetComponent<ArrowCountManager>().RefreshArrowCount();
    }


    public void ShowAddArrow(int addCount)
    {
        StartCoroutine(ShowAddArrowDelay(addCount));
    }

    /// <summary>
    /// After 0.5 s it shows text such as "Add 3 Arrow" for 3 arrows, and removes it 1.5 s later.
    /// </summary>
    IEnumerator ShowAddArrowDelay(int addCount)
    {
        yield return new WaitForSeconds(0.5f);
        string strContent = "Add " + addCount.ToString("D") + " Arrow";
        Text txtAwardArrow = UIBaseManager.TextFadeIn("txtAwardArrow", cvsGame.transform, strContent);
        StartCoroutine(RemoveGmoDelay(txtAwardArrow.gameObject, 1.5f));
    }


    /// <summary>
    /// The parameter hides the component's own gameObject property, so only the object passed in is
    /// destroyed.
    /// </summary>
    IEnumerator RemoveGmoDelay(GameObject gameObject, float delaytime)
    {

        yield return new WaitForSeconds(delaytime);
        Destroy(gameObject);
    }



    /** 等待其他玩家完成弹出界面.*/
    public void ShowWaitAiPal()
    {
        // The finish button stays disabled until NoticeWaitAiOk reports that every AI player has
        // finished.
        Text txtPrompt = palWaitingForAi.transform.Find("txtPrompt").GetComponent<Text>();
        txtPrompt.text = "         游戏结束\n你在等其他玩家。";
        palWaitingForAi.SetActive(true);
        palWaitingForAi.transform.Find("btnFinishGame").GetComponent<Button>().interactable = false;
    }

    public void NoticeWaitAiOk()
    {
        Text txtPrompt = palWaitingForAi.transform.Find("txtPrompt").GetComponent<Text>();
        txtPrompt.text = "所有玩家都已完成游戏，单击“确定”查看结果。";
        palWaitingForAi.transform.Find("btnFinishGame").GetComponent<Button>().interactable = true;
        // The player's total is ranked against the AI players before the ten rows are redrawn from
        // the new order.
        ChallengeDataManager.UpdateRank(RingsManager.totalScore, gameControl.aiManager);
        RefreshPalTotalRank();
    }

    /// <summary>
    /// Closes the waiting panel once the challenge finish panel is showing.
    /// </summary>
    public void ClickBtnWaitForAi()
    {
        FinishChallengeGame();
        palWaitingForAi.SetActive(false);
    }


    public void WaitingForAi()
    {
        GameObject imgLoadingBtm = palWaitingForAi.transform.Find("imgLoadingBtm").gameObject;
        GameObject imgLoding = imgLoadingBtm.transform.Find("imgLoding").gameObject;
        // Turns the spinner 360 × deltaTime degrees clockwise around its base on each call, which
        // is one turn per second if called every frame.
        imgLoding.transform.RotateAround(imgLoadingBtm.transform.position, Vector3.forward * (-1), 360 * (Time.deltaTime));
    }

    public void WaitingForAiEnd()
    {
        GameObject imgLoadingBtm = palWaitingForAi.transform.Find("imgLoadingBtm").gameObject;
        imgLoadingBtm.SetActive(false);
    }

    /// <summary>
    /// Chooses a result sprite path by ring: 9 and up, 7 to 8, 5 to 6, 0 to 4, and anything
    /// negative, including the default -1, each get their own sprite.
    /// </summary>
    string GetResultBtmPath(int ring = -1)
    {
        StringBuilder path = new StringBuilder("UISprite/Challenge/");
        if (ring >= 9)
        {
            path.Append("archery_phb_17");
        }
        else if (ring <= 8 && ring >= 7)
        {
            path.Append("archery_phb_18");
        }
        else if (ring <= 6 && ring >= 5)
        {
            path.Append("archery_phb_19");
        }
        else if (ring <= 4 && ring >= 0)
        {
            path.Append("archery_phb_21");
        }
        else
        {
            path.Append("archery_phb_16");
        }
        return path.ToString();
    }

    /// <summary>
    /// Builds all ten ranking rows for the start of a round. curRankList needs at least ten
    /// entries, and a row whose id equals AIChallegeDataManager.playerCount is the player.
    /// </summary>
    public void InitPalCurRank()
    {
        if (RingsManager.totalScore == 0)
        {
            // A total of 0 is taken to mean the score was not carried over, so the challenge's
            // stored rings are used instead.
            RingsManager.totalScore = ChallengeDataManager.curRings;
        }
        isBeginRefreshTotalRank = false;
        int playerCount = 10;
        int selfRank = ChallengeDataManager.rank;
        for (int i = 1; i <= playerCount; ++i)
        {
            CurRoundRankRst cur = ChallengeDataManager.curRankList[i - 1];
            AIPlayer aiPlayerData = null;
            int ring;
            bool isSelf = false;
            if (cur.id == AIChallegeDataManager.playerCount)
            {
                ring = RingsManager.totalScore;
                isSelf = true;
            }
            else
            {
                aiPlayerData = AIChallegeDataManager.GetAiPlayerData(cur.id);
                ring = aiPlayerData.aiChallengeData.totalRings;
            }

            string curPlayerResultStr = "palPlayerResult" + i;
            GameObject curPlayerResult = palCurRank.transform.Find(curPlayerResultStr).gameObject;

            Text txtRank = curPlayerResult.transform.Find("txtRank").GetComponent<Text>();
            Image imgRankBtm = curPlayerResult.transform.Find("imgRankBtm").GetComponent<Image>();
            Image imgHead = curPlayerResult.transform.Find("imgHead").GetComponent<Image>();

            Image imgArrow = curPlayerResult.transform.Find("btmArrowRslt").GetComponent<Image>();

            Text txtArrow = imgArrow.transform.Find("txtArrowRslt").GetComponent<Text>();

            // Unfinished AI rows and the player's row keep the default sprite for a negative ring,
            // while finished AI rows use the sprite for ring 0.
            string resultImgPath = GetResultBtmPath();
            if (!isSelf)
            {
                if (aiPlayerData != null && aiPlayerData.aiChallengeData.isFinish)
                {
                    resultImgPath = GetResultBtmPath(0);
                }
            }
            else
            {
                RefreshSelfHead(imgHead);
            }
            imgArrow.overrideSprite = Resources.Load(resultImgPath, typeof(Sprite)) as Sprite;

            Text txtName = curPlayerResult.transform.Find("txtName").GetComponent<Text>();
            txtName.gameObject.SetActive(false);
            // Ranks 1 to 3 show a medal sprite numbered 12 plus rank, so rank 2 loads
            // archery_phb_14; lower ranks show the number.
            if (cur.rank <= 3)
            {
                txtRank.gameObject.SetActive(false);
                imgRankBtm.gameObject.SetActive(true);
                string imgRankBtmPath = "UISprite/Challenge/archery_phb_" + (12 + cur.rank).ToString();
                imgRankBtm.overrideSprite = Resources.Load(imgRankBtmPath, typeof(Sprite)) as Sprite;
            }
            else
            {
                txtRank.gameObject.SetActive(true);
                imgRankBtm.gameObject.SetActive(false);
                txtRank.text = cur.rank.ToString();
            }
            txtArrow.text = ring.ToString();

            Image imgPlayerFlag = curPlayerResult.transform.Find("imgPlayerFlag").GetComponent<Image>();
            if (cur.rank == selfRank)
            {
                imgPlayerFlag.gameObject.SetActive(true);
            }
            else
            {
                imgPlayerFlag.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Updates one random AI row that has not been updated yet. Rows holding the player's rank are
    /// excluded, so the AI lookup never receives the player's id.
    /// </summary>
    public void RefreshOneRank()
    {
        List<int> needRefreshList = new List<int>();
        for (int i = 0; i < 10; ++i)
        {
            if (ChallengeDataManager.curRankList[i].rank != ChallengeDataManager.rank &&
                !ChallengeDataManager.curRankList[i].isUpdate)
            {
                needRefreshList.Add(i);
            }
        }

        if (needRefreshList.Count == 0)
        {
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so every candidate row has
        // the same chance.
        int refreshUiIndex = UnityEngine.Random.Range(0, needRefreshList.Count);
        int index = needRefreshList[refreshUiIndex];
        int playerIndex = index + 1;
        string curPlayerResultStr = "palPlayerResult" + playerIndex;
        GameObject curPlayerResult = palCurRank.transform.Find(curPlayerResultStr).gameObject;
        Image imgArrow = curPlayerResult.transform.Find("btmArrowRslt").GetComponent<Image>();
        Text txtArrow = imgArrow.transform.Find("txtArrowRslt").GetComponent<Text>();
        AIPlayer aiPlayerData = AIChallegeDataManager.GetAiPlayerData(ChallengeDataManager.curRankList[index].id);
        txtArrow.text = aiPlayerData.aiChallengeData.totalRings.ToString();
        string resultImgPath = GetResultBtmPath(aiPlayerData.aiChallengeData.curArrowRing);
        imgArrow.overrideSprite = Resources.Load(resultImgPath, typeof(Sprite)) as Sprite;

        // The row is marked so it is not chosen again; this class never clears isUpdate.
        ChallengeDataManager.curRankList[index].isUpdate = true;
    }


    /// <summary>
    /// Updates every pending AI row at once, but unlike RefreshOneRank it does not set isUpdate.
    /// </summary>
    public void RefreshPalRoundRank()
    {
        rankRefreshCount = 0;
        if (rankRefreshCount >= 9)
        {
            return;
        }

        List<int> needRefreshList = new List<int>();
        Debug.Log("curRankList.count = " + ChallengeDataManager.curRankList.Count);
        for (int i = 0; i < 10; ++i)
        {
            if (ChallengeDataManager.curRankList[i].rank != ChallengeDataManager.rank &&
                !ChallengeDataManager.curRankList[i].isUpdate)
            {
                needRefreshList.Add(i);
            }
        }
        Debug.Log("get needRefreshList ok! count = " + needRefreshList.Count);
        if (needRefreshList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < needRefreshList.Count; ++i)
        {
            int index = needRefreshList[i];
            int playerIndex = index + 1;
            string curPlayerResultStr = "palPlayerResult" + playerIndex;
            GameObject curPlayerResult = palCurRank.transform.Find(curPlayerResultStr).gameObject;
            Image imgArrow = curPlayerResult.transform.Find("btmArrowRslt").GetComponent<Image>();
            Text txtArrow = imgArrow.transform.Find("txtArrowRslt").GetComponent<Text>();

            Text txtName = curPlayerResult.transform.Find("txtName").GetComponent<Text>();
            txtName.gameObject.SetActive(false);
            AIPlayer aiPlayerData = AIChallegeDataManager.GetAiPlayerData(ChallengeDataManager.curRankList[index].id);
            txtArrow.text = aiPlayerData.aiChallengeData.totalRings.ToString();
            string resultImgPath = GetResultBtmPath(aiPlayerData.aiChallengeData.curArrowRing);
            imgArrow.overrideSprite = Resources.Load(resultImgPath, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Redraws all ten rows from the updated ranking. The player's row shows the current ring, the
    /// rise arrow when rank is below lastRank, and the head texture; AI rows get a shared
    /// placeholder head.
    /// </summary>
    public void RefreshPalTotalRank()
    {
        int playerCount = 10;
        int selfRank = ChallengeDataManager.rank;
        for (int i = 1; i <= playerCount; ++i)
        {
            CurRoundRankRst cur = ChallengeDataManager.curRankList[i - 1];
            int ring, curArrowRing;
            if (cur.id == AIChallegeDataManager.playerCount)
            {
                ring = RingsManager.totalScore;
                curArrowRing = RingsManager.curRing;
            }
            else
            {
                AIPlayer temp = AIChallegeDataManager.GetAiPlayerData(cur.id);
                ring = temp.aiChallengeData.totalRings;
                curArrowRing = temp.aiChallengeData.curArrowRing;
            }

            string curPlayerResultStr = "palPlayerResult" + i;
            GameObject curPlayerResult = palCurRank.transform.Find(curPlayerResultStr).gameObject;

            Text txtRank = curPlayerResult.transform.Find("txtRank").GetComponent<Text>();
            Image imgHead = curPlayerResult.transform.Find("imgHead").GetComponent<Image>();

            Image imgArrow = curPlayerResult.transform.Find("btmArrowRslt").GetComponent<Image>();


            Text txtArrow = imgArrow.transform.Find("txtArrowRslt").GetComponent<Text>();

            Image imgRise = curPlayerResult.transform.Find("imgRise").GetComponent<Image>();

            Text txtName = curPlayerResult.transform.Find("txtName").GetComponent<Text>();
            txtName.gameObject.SetActive(false);
            txtArrow.text = ring.ToString();
            txtRank.text = cur.rank.ToString();

            Image imgPlayerFlag = curPlayerResult.transform.Find("imgPlayerFlag").GetComponent<Image>();
            if (cur.rank == selfRank)
            {
                imgPlayerFlag.gameObject.SetActive(true);

                if (ChallengeDataManager.rank < ChallengeDataManager.lastRank)
                {
                    imgRise.gameObject.SetActive(true);
                }
                else
                {
                    imgRise.gameObject.SetActive(false);
                }

                RefreshSelfHead(imgHead);
            }
            else
            {
                imgRise.gameObject.SetActive(false);
                imgPlayerFlag.gameObject.SetActive(false);
                string imgRankBtmPath = "UISprite/Challenge/timg";
                imgHead.overrideSprite = Resources.Load(imgRankBtmPath, typeof(Sprite)) as Sprite;
            }

            string resultImgPath = GetResultBtmPath(curArrowRing);
            imgArrow.overrideSprite = Resources.Load(resultImgPath, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Builds a new sprite from the whole texture with a centred pivot on every call.
    /// </summary>
    private void RefreshSelfHead(Image headImage)
    {
        if (selfTexture != null)
        {
            headImage.sprite = Sprite.Create(selfTexture, new Rect(0, 0, selfTexture.width, selfTexture.height),
                new Vector2(0.5f, 0.5f));
        }
    }


    /// <summary>
    /// Downloads the head only once; later calls do nothing once the texture has loaded.
    /// </summary>
    protected override void LoadSelfHead()
    {
        if (null == selfTexture)
        {
            DownloadTextrue(GameSDKManager.s_instance.selfGGPLB.headUri);
        }
    }

    public void DownloadTextrue(string url)
    {
        StartCoroutine(GETTexture(url));
    }

    /// <summary>
    /// The texture is kept only when there was no download error and a texture came back; in every
    /// case the request is disposed once it ends.
    /// </summary>
    private IEnumerator GETTexture(string picURL)
    {
        WWW wwwTexture = new WWW(picURL);
        yield return wwwTexture;
        if (wwwTexture.error != null)
        {
            Debug.Log("error :" + wwwTexture.error);
        }
        else
        {
            Texture2D tt = wwwTexture.texture;
            if (tt == null)
            {
                Debug.Log("error : load head image failed");
            }
            else
            {
                selfTexture = tt;
            }
        }
        wwwTexture.Dispose();
    }


    public override void ShowFinishTrainProc()
    {
        StartCoroutine(ShownFinishTrain());
    }


    /// <summary>
    /// Fades the finish banner to full opacity over 0.5 s. After 0.2 s the inner image appears at
    /// 1.8x and shrinks to normal size in 0.3 s.
    /// </summary>
    IEnumerator ShownFinishTrain()
    {
        Image imgFinish = palFinishProm.transform.Find("imgFinish").GetComponent<Image>();
        imgFinish.gameObject.SetActive(false);
        palFinishProm.gameObject.SetActive(true);
        Tween twFadeOut = palFinishProm.DOFade(1, 0.5f).SetEase(Ease.InQuad).SetAutoKill();

        yield return new WaitForSeconds(0.2f);

        imgFinish.gameObject.SetActive(true);
        imgFinish.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        Tween twScale = imgFinish.rectTransform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.InQuad).SetAutoKill();
    }


    /// <summary>
    /// Press and release handlers for the two dialog buttons: true scales the button while pressed,
    /// and false sets it back.
    /// </summary>
    public void ClickBtnAdvExtralArrowBegan()
    {
        Button btnAdv = palPayForMoreArrow.transform.Find("palButton").Find("btnAdv").GetComponent<Button>();
        UIBaseManager.MakeBtnScale(btnAdv, true);
    }

    public void ClickBtnAdvExtralArrowCancle()
    {
        Button btnAdv = palPayForMoreArrow.transform.Find("palButton").Find("btnAdv").GetComponent<Button>();
        UIBaseManager.MakeBtnScale(btnAdv, false);
    }

    public void ClickBtnPayExtralArrowBegan()
    {
        Button btnDiamond = palPayForMoreArrow.transform.Find("palButton").Find("btnDiamond").GetComponent<Button>();
        UIBaseManager.MakeBtnScale(btnDiamond, true);
    }

    public void ClickBtnPayExtralArrowCancle()
    {
        Button btnDiamond = palPayForMoreArrow.transform.Find("palButton").Find("btnDiamond").GetComponent<Button>();
        UIBaseManager.MakeBtnScale(btnDiamond, false);
    }



    public override void ShowHitErrorGift()
    {
        giftChange.ShowHitErrorGift();
    }

    public override void ShowHitErrorBottle()
    {
        bottleChange.ShowHitErrorGift();
    }

    /// <summary>
    /// Gives the base class the game data bar for its own layout work.
    /// </summary>
    protected override GameObject GetGameDataBorder()
    {
        return btmGameData.gameObject;
    }



    /** 延迟刷新游戏数据中的箭头Ui.*/
    public IEnumerator RefreshScoreDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameUiShow.GetComponent<ArrowCountManager>().RefreshArrowCount();
    }



    /// <summary>
    /// A "+n" label flies to the arrow icon in 0.8 s, and the count is refreshed after the same 0.8
    /// s.
    /// </summary>
    public void AddExtralArrowAndRefresh(int addCount)
    {
        string strContent = "+" + addCount;
        UIBaseManager.CreateFlyToTargetObj("extralArrow", btmGameData.transform.Find("imgArrow").gameObject, this, strContent, cvsGame.transform, 0.8f, true);
        StartCoroutine(RefreshScoreDelay(0.8f));
    }

    /// <summary>
    /// Same pattern with a "+n point" label flying to the score panel over 1.5 s, followed by the
    /// delayed refresh.
    /// </summary>
    public void AddExtralPoint(int addCount)
    {
        string strContent = "+" + addCount + " point";
        UIBaseManager.CreateFlyToTargetObjNoScale("extralScore", btmGameData.transform.Find("palScore").gameObject, this, strContent, cvsGame.transform, 1.5f, true);
        StartCoroutine(RefreshScoreDelay(1.5f));
    }

    /// <summary>
    /// Creates a prize banner under cvsGame, fills it from prizeInfo, moves it up 200 units in 0.5
    /// s and destroys it after 2 s.
    /// </summary>
    public override void ShowPrize(PrizeInfo prizeInfo)
    {
        GameObject btmPrize = ResourceManager.CreateUiObj("btmPrizeAward");
        btmPrize.transform.SetParent(cvsGame.transform, false);
        GameObject prizeShow = btmPrize.transform.Find("prizeShow").gameObject;
        SetSmallPrizeInfo(prizeShow, prizeInfo);
        UIBaseManager.TextBtmMoveUp(btmPrize.GetComponent<Image>(), 200, 0.5f);
        StartCoroutine(RemoveGmoDelay(btmPrize, 2f));
    }
}
