/*
 * Drives the rush-mode match screen. It fills both player panels with names, avatars, flags and
 * zeroed scores, then plays a READY and GO intro. It also polls the countdown every 0.2 s,
 * recolouring the timer and starting a looping warning flash. Awake wires up the scene controller
 * and the pause panel, and Start fills the panels and records where the pause panel rests.
 * ReadyForGame, BeginRefreshLastTime, RecordScore and ShowFinishProc are the entry points for
 * play. The timer loop keeps running only while the RushControl found in Awake reports isCutDown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RushUiManager : GameUiBaseManager
{
    /// <summary>
    /// Bottom panels for slot 1 and slot 2. Which one shows the local player depends on the current
    /// rush data's self value, so always go through that mapping.
    /// </summary>
    public Image btmPlayer1;
    public Image btmPlayer2;
    public Image palGameResult; //闯关游戏的结算

    public Image imgTimeOutFade;//倒计时进入临界时间后循环播放的红色闪烁
    public Camera shootCamera;

    public Image imgReady;//赛前准备界面READY  GO!
    public Image imgTime;//顶部的时间条

    public Image palFinishProm;  //完成提示
    public ExcetingUi excetingUi;

    private bool isCutdown = false;  //倒计时最后阶段的提示音只播放一次

    private void Awake()
    {
        AwakeProc();
    }

    private void Start()
    {
        StartProc();
    }

    private void Update()
    {
        // Escape toggles between pause and resume and plays the matching panel sound; isPause is
        // the one flag both paths rely on.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPause)
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn, -1);
                pauseGame();
            }
            else
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut, -1);
                ResumeGame();
            }
        }
    }

    protected override void AwakeProc()
    {
        UIBaseManager.UiInit(null);
        isGameUiClick = false;
        // The scene initialiser is found by its exact object name. Its controller must carry a
        // RushControl, because RefreshLastTime later casts gameControl to that type.
        gameSenceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        gameControl = gameSenceInitor.gameController.GetComponent<RushControl>();
        sizeScreen.x = Screen.width;
        sizeScreen.y = Screen.height;
        // The mask starts fully transparent so that pausing can darken it from nothing.
        Color maskColor = panelMask.color;
        maskColor.a = 0f;
        panelMask.color = maskColor;
        cvsGame = GameObject.Find("cvsGame");
        palPause = cvsGame.transform.Find("palPause").gameObject;
    }

    public void ReadyForGame()
    {
        // The two coroutines run side by side. READY shows at once, GO follows at about 1 s and is
        // hidden at about 2 s, and RushProm slides the widgets in during the second of those
        // seconds.
        StartCoroutine(PlayGameReady());
        StartCoroutine(RushProm(1f));
    }

    protected IEnumerator RushProm(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Both widgets slide to their parent's local origin over 1 s.
        Tween twMoveEceting = excetingUi.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f, false);
        Tween twImgTime = imgTime.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 1f, false);
    }

    private IEnumerator PlayGameReady()
    {
        // Waits one frame before showing READY.
        yield return null;
        MusicManager.PlaySoundWithEvent(SoundEvent.ready, -1);
        imgReady.gameObject.SetActive(true);
        Text txtReady = imgReady.transform.Find("txtReady").GetComponent<Text>();
        txtReady.text = "准备";
        txtReady.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        txtReady.color = new Color(1f, 1f, 1f, 1f);
        Tween twScale = txtReady.rectTransform.DOScale(1f, 0.3f);
        twScale.SetEase(Ease.OutBack);
        twScale.SetAutoKill();
        Tween twFadeOut = txtReady.DOFade(0f, 0.7f);
        twFadeOut.SetEase(Ease.InExpo);
        twFadeOut.SetAutoKill();
        // The scale-up (0.3 s) and fade-out (0.7 s) fill exactly the 1 s that PlayGameGo waits
        // before reusing the same txtReady text.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(twScale);
        sequence.Append(twFadeOut);
        StartCoroutine(PlayGameGo(1f));
    }

    private IEnumerator PlayGameGo(float delay)
    {
        yield return new WaitForSeconds(delay);
        MusicManager.PlaySoundWithEvent(SoundEvent.go, -1);
        // The image is re-enabled and the text's scale and alpha are reset because the READY
        // sequence left the text faded to zero.
        imgReady.gameObject.SetActive(true);
        Text txtReady = imgReady.transform.Find("txtReady").GetComponent<Text>();
        txtReady.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        txtReady.color = new Color(1f, 1f, 1f, 1f);
        txtReady.text = "GO!";
        txtReady.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Tween twScale = txtReady.rectTransform.DOScale(1f, 0.3f);
        twScale.SetEase(Ease.OutBack);
        twScale.SetAutoKill();
        Tween twFadeOut = txtReady.DOFade(0f, 0.7f);
        twFadeOut.SetEase(Ease.InExpo);
        twFadeOut.SetAutoKill();
        Sequence sequence = DOTween.Sequence();
        sequence.Append(twScale);
        sequence.Append(twFadeOut);
        // Hides the panel once GO's own 1 s animation has run.
        StartCoroutine(OverGameReady(1f));
    }

    private IEnumerator OverGameReady(float delay)
    {
        yield return new WaitForSeconds(delay);
        imgReady.gameObject.SetActive(false);
    }

    protected override void StartProc()
    {
        LoadSelfHead();
        LoadGameBorder();
        ResetScore();
        CheckIsTryEquip();
        isPause = false;
        // Captured in Start, before any pause moves the panel, so ResumeGame can return it to this
        // height.
        initPausePos = palPause.GetComponent<RectTransform>().localPosition;
    }

    protected override void LoadGameBorder()
    {
        Image selfBorder, oppentBorder;
        // A self value of 1 puts the local player in btmPlayer1; any other value puts them in
        // btmPlayer2.
        if (RushDataManager.GetCurRushData().self == 1)
        {
            selfBorder = btmPlayer1;
            oppentBorder = btmPlayer2;
        }
        else
        {
            selfBorder = btmPlayer2;
            oppentBorder = btmPlayer1;
        }
        Text txtSelfName = selfBorder.transform.Find("txtgName").GetComponent<Text>();
        Image imgSelfHead = selfBorder.transform.Find("imgHead").GetComponent<Image>();
        Image imgSelfCountry = selfBorder.transform.Find("imgCountry").GetComponent<Image>();
        SetSelfNameAndHead(txtSelfName, imgSelfHead, imgSelfCountry);
        Text txtOppentName = oppentBorder.transform.Find("txtgName").GetComponent<Text>();
        Image imgOppentHead = oppentBorder.transform.Find("imgHead").GetComponent<Image>();
        Image imgOppentCountry = oppentBorder.transform.Find("imgCountry").GetComponent<Image>();
        SetOppentNameAndHead(txtOppentName, imgOppentHead, imgOppentCountry);
        // The timer label starts at the total time truncated to whole seconds (60.9 would show 60)
        // until RefreshLastTime takes over.
        imgTime.transform.Find("txtCutdown").GetComponent<Text>().text = ((int)GameConfig.rushTotalTime).ToString();
        ResetDistanceShow(RushDataManager.GetCurRushData().distBridle);
    }

    protected override GameObject GetGameDataBorder()
    {
        return palGameResult.gameObject;
    }

    private void SetSelfNameAndHead(Text txtName, Image imgHead, Image imgSelfCountry)
    {
        UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgSelfCountry);
        // Without a Google login only the user id text is set, and the head image is left as it
        // is.
        if (GameSDKManager.s_instance.isGoogleLogin)
        {
            txtName.text = GameSDKManager.s_instance.selfGGPLB.name;
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead, GameSDKManager.s_instance.selfGGPLB.headUri, this);
        }
        else
        {
            txtName.text = GameDataManager.showUserId;
        }
    }

    private void SetOppentNameAndHead(Text txtName, Image imgHead, Image imgCountry)
    {
        UIBaseManager.RefreshCountrySprite(RushWelromexMatch.GetInstance().countryIndex, ref imgCountry);
        // Opponent data comes from the first entry of GGPLBList, and only when both the login and
        // the found-opponent flags are set; otherwise the fallback id is shown.
        if (GameSDKManager.s_instance.isGoogleLogin && GameSDKManager.s_instance.isFindOpponent)
        {
            txtName.text = GameSDKManager.s_instance.GGPLBList[0].name;
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.oppentHead, GameSDKManager.s_instance.GGPLBList[0].headUri, this);
        }
        else
        {
            txtName.text = GameDataManager.otherShowUserId;
        }
    }

    public virtual void ResetScore()
    {
        btmPlayer1.transform.Find("btmNormRoud").Find("txtScore").GetComponent<Text>().text = "0";
        btmPlayer2.transform.Find("btmNormRoud").Find("txtScore").GetComponent<Text>().text = "0";
    }

    protected override void pauseGame()
    {
        DarkBackgroud(panelMask);
        btnPauseGame.gameObject.SetActive(false);
        MoveToCenter(palPause);
        isPause = true;
    }

    protected override void ResumeGame()
    {
        LightBackgroud(panelMask);
        isPause = false;
        btnPauseGame.gameObject.SetActive(true);
        // Only the y coordinate recorded in StartProc is restored.
        MoveToTop(palPause, initPausePos.y);
    }

    public void ShowFinishProc()
    {
        StartCoroutine(ShownFinish());
    }

    private IEnumerator ShownFinish()
    {
        // The finish image is hidden first so the 0.5 s panel fade starts without it. At 0.2 s the
        // image appears at 1.8 scale and shrinks to 1 over 0.3 s, ending together with the fade.
        Image imgFinish = palFinishProm.transform.Find("imgFinish").GetComponent<Image>();
        imgFinish.gameObject.SetActive(false);
        palFinishProm.gameObject.SetActive(true);
        Tween twFadeOut = palFinishProm.DOFade(1f, 0.5f);
        twFadeOut.SetEase(Ease.InQuad);
        twFadeOut.SetAutoKill();
        yield return new WaitForSeconds(0.2f);
        imgFinish.gameObject.SetActive(true);
        imgFinish.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        Tween twScale = imgFinish.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
        twScale.SetEase(Ease.InQuad);
        twScale.SetAutoKill();
    }

    public virtual void RecordScore(bool isSelf)
    {
        // Uses the same slot mapping as LoadGameBorder. With self equal to 1, true targets
        // btmPlayer1 and false targets btmPlayer2; any other self value swaps them.
        int selfIndex = RushDataManager.GetCurRushData().self;
        Image playerBorder;
        if (isSelf)
        {
            if (selfIndex == 1)
            {
                playerBorder = btmPlayer1;
            }
            else
            {
                playerBorder = btmPlayer2;
            }
        }
        else if (selfIndex == 1)
        {
            playerBorder = btmPlayer2;
        }
        else
        {
            playerBorder = btmPlayer1;
        }
        Text txtScore = playerBorder.transform.Find("btmNormRoud").Find("txtScore").GetComponent<Text>();
        // Writes the stored score rather than adding to it, so two calls for one hit show the same
        // value.
        txtScore.text = RushDataManager.GetScore(isSelf).ToString();
    }

    public void BeginRefreshLastTime()
    {
        // Starts the 0.2 s polling loop. The method is invoked by name, so renaming
        // RefreshLastTime breaks the loop without a compile error.
        Invoke("RefreshLastTime", 0.2f);
    }

    private void RefreshLastTime()
    {
        // rushLastTime is subtracted as elapsed seconds and the result is floored, so a total of
        // 60 with 45.3 elapsed gives 14; negative results clamp to 0.
        int lastTime = Mathf.FloorToInt(GameConfig.rushTotalTime - RushDataManager.rushLastTime);
        if (lastTime < 0)
        {
            lastTime = 0;
        }
        Text txtCutdown = imgTime.transform.Find("txtCutdown").GetComponent<Text>();
        txtCutdown.text = lastTime.ToString();
        // There are three colour bands. At least half the total keeps the first colour, 8 up to
        // half gives the second, and below 8 gives the third; with a total of 60 that means 30 and
        // up, 8 to 29, and 7 or less.
        if (lastTime >= GameConfig.rushTotalTime / 2f)
        {
            txtCutdown.color = new Color(0.14509805f, 0.8784314f, 0.92941177f, 1f);
        }
        else if (lastTime >= 8f)
        {
            txtCutdown.color = new Color(0.9137255f, 0.8f, 0f, 1f);
        }
        else
        {
            // gameControl.isTimeCritical makes the flash start only once, on the first tick below
            // 8.
            if (!gameControl.isTimeCritical)
            {
                gameControl.isTimeCritical = true;
                AimTimeCritica();
            }
            txtCutdown.color = new Color(0.92156863f, 0.18431373f, 0.039215688f, 1f);
            // isCutdown limits the final sound to a single play once 2 or fewer seconds remain.
            if (lastTime <= 2 && !isCutdown)
            {
                isCutdown = true;
                MusicManager.PlaySoundWithEvent(SoundEvent.cutdown, -1);
            }
        }
        // The loop reschedules itself only while the controller's isCutDown stays true; clearing
        // that flag ends the polling.
        if (((RushControl)gameControl).isCutDown)
        {
            Invoke("RefreshLastTime", 0.2f);
        }
    }

    public void AimTimeCritica()
    {
        // Each cycle fades in and then out over 0.375 s apiece, so one loop takes 0.75 s and 10
        // loops last 7.5 s. Afterwards the image stays active at alpha 0.
        imgTimeOutFade.gameObject.SetActive(true);
        Tween twFadeIn = imgTimeOutFade.DOFade(1f, 0.375f);
        twFadeIn.SetEase(Ease.OutQuad);
        Tween twFadeOut = imgTimeOutFade.DOFade(0f, 0.375f);
        twFadeOut.SetEase(Ease.OutQuad);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(twFadeIn);
        sequence.Append(twFadeOut);
        sequence.SetLoops(10);
        sequence.SetAutoKill();
    }

    public override void BackUiLayer()
    {
        // Quitting mid-match resets the winSteak statistic to 0 and restores background track 0.
        // It then hands the select canvas name to the controller and marks the shoot status as
        // gameOver.
        GameSDKManager.s_instance.HideBanner();
        GameDataManager.SetStaticData(GameStasticsType.winSteak, 0);
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, RushDataManager.GetCurRushData().umengID, string.Empty, 0f, 0f);
        gameControl.CheckHasAsync("cvsRushSelect");
        gameControl.setShootStatus(ShootStatus.gameOver);
    }
}
