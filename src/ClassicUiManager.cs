/*
 * Drives the in-match HUD for the classic two-player shooting mode. It fills the player bars with
 * names, heads, countries and per-round scores, and switches them to shoot-off distance fields
 * once ClassicDataManager.gameRound passes 3. It animates round results: a cup flies into the
 * winner's slot, and then the loser's slot is marked failed. It also runs the aim-time slider, the
 * whose-turn panels, the overtime countdown and pause. Awake must run AwakeProc before Start runs
 * StartProc, because StartProc reads palPause, which AwakeProc looks up. The imgCups list gathers
 * the spawned cup copies until OverTimePrepare destroys them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class ClassicUiManager : GameUiBaseManager
{
    public Image btmPlayer1;
    public Image btmPlayer2;
    public Image palGameResult;
    public Image palRoundResult;
    public Image palTurn;
    public Slider sldAimTime;
    public Image imgTimeOutFade;
    public Camera shootCamera;
    public Image imgOverTime;
    /// <summary>
    /// Result of the round being shown, set by ShowRoundResult and read later by SetRoundFail when
    /// the cup sequence completes.
    /// </summary>
    GameResult roundResult;
    public Image imgNotYourTurn;
    /// <summary>
    /// Guard for ShowNotYourTurn: true from the moment the prompt starts until HideNotYourTurnDelay
    /// clears it 2 seconds later, so repeated taps do not restart the animation.
    /// </summary>
    bool isPrompting = false;

    /// <summary>
    /// Round captured by ShowRoundResult, so SetRoundFail marks the same round's slot when its
    /// sequence completes.
    /// </summary>
    int gameRound;

    /// <summary>
    /// Every cup copy spawned by the round-win animations, kept so OverTimePrepare can destroy them
    /// all before the shoot-off.
    /// </summary>
    List<Image> imgCups;

    void Awake()
    {
        AwakeProc();
    }

    void Start()
    {
        StartProc();

    }

    void Update()
    {
        // Escape toggles pause, using isPause to pick the direction and playing the matching
        // fly-in or fly-out sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPause)
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
                pauseGame();
            }
            else
            {
                MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
                ResumeGame();
            }
        }
    }

    Vector3 initCupPos;

    /// <summary>
    /// Relies on AwakeProc having already found palPause and gameControl; the pause panel's
    /// starting position is saved last so ResumeGame can slide it back to that height.
    /// </summary>
    protected override void StartProc()
    {
        //load self head
        LoadSelfHead();
        LoadGameBorder();
        ResetScore();
        SetRound();
        CheckIsTryEquip();
        isPause = false;
        isPrompting = false;
        initPausePos = palPause.GetComponent<RectTransform>().localPosition;
    }

    public void BeginClassicGame()
    {
        // Restarts the target's movement through the bridle object held by the game controller.
        gameControl.bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().ResumeMove();
    }

    public void RefreshClassicArrowCountUi()
    {
    }

    protected override void LoadSelfHead()
    {
    }

    private void SetSelfTurnHead(Image imgHead, Image imgCountry)
    {
        // The country sprite is always set; the head image is fetched only for a Google-logged-in
        // player.
        UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgCountry);
        if (GameSDKManager.s_instance.isGoogleLogin)
        {
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead, GameSDKManager.s_instance.selfGGPLB.headUri, this);
        }
    }

    private void SetOppentTurnHead(Image imgHead, Image imgCountry)
    {
        // Unlike the self version, the head also needs an opponent found, and it is taken from the
        // first entry of GGPLBList.
        UIBaseManager.RefreshCountrySprite(ClassicWelromexMatch.GetInstance().countryIndex, ref imgCountry);
        if (GameSDKManager.s_instance.isGoogleLogin && GameSDKManager.s_instance.isFindOpponent)
        {
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.oppentHead, GameSDKManager.s_instance.GGPLBList[0].headUri, this);
        }
    }

    /// <summary>
    /// Fills one player bar: country, then name and head from the Google profile when logged in,
    /// otherwise the name falls back to GameDataManager.showUserId and the head is left as it was.
    /// </summary>
    private void SetSelfNameAndHead(Text txtName, Image imgHead, Image imgSelfCountry)
    {
        UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgSelfCountry);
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

    /// <summary>
    /// Opponent counterpart of SetSelfNameAndHead; without a login and a found opponent, only
    /// otherShowUserId is shown.
    /// </summary>
    private void SetOppentNameAndHead(Text txtName, Image imgHead, Image imgCountry)
    {
        UIBaseManager.RefreshCountrySprite(ClassicWelromexMatch.GetInstance().countryIndex, ref imgCountry);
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

    /// <summary>
    /// 初始化数据
    /// </summary>
    protected override void AwakeProc()
    {
        // Runs from Awake, before any Start, so the controller, canvas and pause panel are
        // resolved before StartProc and the animation methods use them.
        UIBaseManager.UiInit(null);
        isGameUiClick = false;
        // The scene must contain an object named "SenceInit" with a GameSenceInitor, or this
        // lookup fails and the rest of the setup never runs.
        gameSenceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        gameControl = gameSenceInitor.gameController.GetComponent<ClassicControl>();

        sizeScreen.x = Screen.width;
        sizeScreen.y = Screen.height;

        // The mask begins fully transparent; pause and overtime later use it to darken the screen.
        Color tempColor = panelMask.color;
        tempColor.a = 0f;
        panelMask.color = tempColor;

        // Created here so every cup animation can add to it before OverTimePrepare clears it.
        imgCups = new List<Image>();
        cvsGame = GameObject.Find("cvsGame");
        palPause = cvsGame.transform.Find("palPause").gameObject;
    }

    /// <summary>
    /// Rounds 1 to 3 reset the normal score text to "0"; from round 4 on, the game is already in
    /// the shoot-off and the distance text is reset to "-" instead.
    /// </summary>
    public virtual void ResetScore()
    {
        if (ClassicDataManager.gameRound < 4)
        {
            //重置普通模式
            btmPlayer1.transform.Find("btmNormRoud").Find("txtScore").GetComponent<Text>().text = "0";
            btmPlayer2.transform.Find("btmNormRoud").Find("txtScore").GetComponent<Text>().text = "0";

        }
        else
        {
            //直接进入加时模式
            btmPlayer1.transform.Find("btmExtral").Find("txtDist").GetComponent<Text>().text = "-";
            btmPlayer2.transform.Find("btmExtral").Find("txtDist").GetComponent<Text>().text = "-";
        }

    }

    /// <summary>
    /// Writes one player's score into the matching bar. The data slot self (1 or 2) maps "self" to
    /// btmPlayer1 or btmPlayer2: with self 2, RecordScore(true) writes to btmPlayer2 and
    /// RecordScore(false) writes to btmPlayer1.
    /// </summary>
    public virtual void RecordScore(bool isSelf)
    {
        int self = ClassicDataManager.GetCurClassicData().self;
        Image btmPlayer;
        if (isSelf)
        {
            if (self == 1)
                btmPlayer = btmPlayer1;
            else
                btmPlayer = btmPlayer2;
        }
        else
        {
            if (self == 1)
                btmPlayer = btmPlayer2;
            else
                btmPlayer = btmPlayer1;
        }

        // Rounds 1 to 3 show the integer round score. From round 4 on, the shoot-off distance is
        // shown, and a negative distance displays "-".
        if (ClassicDataManager.gameRound < 4)
        {
            Text txtScore = btmPlayer.transform.Find("btmNormRoud").Find("txtScore").GetComponent<Text>();
            txtScore.text = ClassicDataManager.GetScore(isSelf).ToString();
        }
        else
        {
            Text txtDist = btmPlayer.transform.Find("btmExtral").Find("txtDist").GetComponent<Text>();
            float dist = ClassicDataManager.GetExtalDist(isSelf);
            if (dist < 0)
                txtDist.text = "-";
            else
                txtDist.text = dist.ToString();
        }

    }

    /// <summary>
    /// Shows either the normal score blocks and the round image, or the extra blocks and the
    /// shoot-off text, depending on the round number.
    /// </summary>
    public void SetRound()
    {
        Image round = palGameResult.transform.Find("imgRound").GetComponent<Image>();
        Text txtShootOff = palGameResult.transform.Find("txtShootOff").GetComponent<Text>();
        //设置回合
        int gameRound = ClassicDataManager.gameRound;
        // Round 4 and later count as the shoot-off: normal blocks and round image hidden, extra
        // blocks and shoot-off text shown.
        if (gameRound > 3)
        {
            //直接开启加时模式
            btmPlayer1.transform.Find("btmNormRoud").gameObject.SetActive(false);
            btmPlayer2.transform.Find("btmNormRoud").gameObject.SetActive(false);

            btmPlayer1.transform.Find("btmExtral").gameObject.SetActive(true);
            btmPlayer2.transform.Find("btmExtral").gameObject.SetActive(true);

            round.gameObject.SetActive(false);
            txtShootOff.gameObject.SetActive(true);
        }
        else
        {
            btmPlayer1.transform.Find("btmNormRoud").gameObject.SetActive(true);
            btmPlayer2.transform.Find("btmNormRoud").gameObject.SetActive(true);
            //显示对应的设置
            btmPlayer1.transform.Find("btmExtral").gameObject.SetActive(false);
            btmPlayer2.transform.Find("btmExtral").gameObject.SetActive(false);

            round.gameObject.SetActive(true);

            // The sprite name ends in the round number, so round 2 loads the "classic/pvp_set_2"
            // sprite through GetUiSpritePath.
            string strtImageName = UIBaseManager.GetUiSpritePath("classic/pvp_set_") + gameRound;

            round.overrideSprite = Resources.Load(strtImageName, typeof(Sprite)) as Sprite;
            txtShootOff.gameObject.SetActive(false);
        }
    }

    public void ShowOverTimeResult(GameResult result)
    {
       
        // Sets the id on Android_Unity_Ads and shows its interstitial before the overtime result
        // panel appears.
        Android_Unity_Ads.ChaPing_Id = 1000;
        Android_Unity_Ads.ChaPingShow();

        // Fills the panel texts before the coroutine pops the panel up.
        ResetOverTimeResult();
        //播放加时赛的动画
        //让下面放大出来
        StartCoroutine(PlayOverTimeWinAction(0f, result));
    }

    /// <summary>
    /// Fills the result panel, then starts the cup animation. A win or loss gives one cup to one
    /// player slot; a draw gives a cup to both.
    /// </summary>
    public void ShowRoundResult(GameResult result)
    {
        ResetRoundResult();
        //播放赢杯特效
        roundResult = result;
        gameRound = ClassicDataManager.gameRound;
        int self = ClassicDataManager.GetCurClassicData().self;
        if (result != GameResult.draw)
        {
            // Player slots are 1 and 2, so 2 - self + 1 is the other slot: self 1 gives 2 and self
            // 2 gives 1. A win animates into the local slot, a loss into the opponent's.
            int playerId = 1;
            if (result == GameResult.win)
                playerId = self;
            else if (result == GameResult.fail)
                playerId = 2 - self + 1;
            StartCoroutine(PlayRoundWinAction(0f, result, playerId));
        }
        else
        {
            // On a draw, the local slot's cup starts at once and the other slot's cup 0.4 seconds
            // later, with isShowBtm false so the result panel pops only once.
            StartCoroutine(PlayRoundWinAction(0f, result, self));
            StartCoroutine(PlayRoundWinAction(0.4f, result, 2 - self + 1, false));
        }
    }

    /// <summary>
    /// Only pops the result panel from 0.1 to full scale with an overshoot. Unlike
    /// PlayRoundWinAction, nothing here schedules the panel to hide.
    /// </summary>
    IEnumerator PlayOverTimeWinAction(float delay, GameResult result)
    {
        yield return new WaitForSeconds(delay);

        //让下面放大出来
        palRoundResult.gameObject.SetActive(true);
        palRoundResult.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Tween twRsltScale = palRoundResult.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
        twRsltScale.SetEase(Ease.OutBack);
        twRsltScale.SetAutoKill();
    }

    /// <summary>
    /// Spawns a cup copy and animates it into slot "btmWin{round}" of the given player in
    /// palGameResult. When the sequence ends, SetRoundFail marks the loser's slot, and a delayed
    /// coroutine turns on the slot's glow child.
    /// </summary>
    IEnumerator PlayRoundWinAction(float delay, GameResult result, int playerid, bool isShowBtm = true)
    {
        yield return new WaitForSeconds(delay);

        if (isShowBtm)
        {
            //让下面放大出来
            palRoundResult.gameObject.SetActive(true);
            palRoundResult.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Tween twRsltScale = palRoundResult.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            twRsltScale.SetEase(Ease.OutBack);
            twRsltScale.SetAutoKill();

            // The panel is hidden again after GameConfig.judgeWhoWinTime seconds, independent of
            // the cup sequence.
            StartCoroutine(HideObjDelay(GameConfig.judgeWhoWinTime, palRoundResult.gameObject));
        }

        float timeStep0 = 0.3f;
        int gameRound = ClassicDataManager.gameRound;
        string strBtmName = "btmPlayer" + playerid;
        GameObject imgBtmPlayer = palGameResult.transform.Find(strBtmName).gameObject;
        string strBtmWin = "btmWin" + gameRound;
        GameObject btmNormRoud = imgBtmPlayer.transform.Find("btmNormRoud").gameObject;

        GameObject cupStartPos = btmNormRoud.transform.Find("cupStartPos").gameObject;

        /*-----------------copy img cup----------------*/
        Image imgCup = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "imgCup").GetComponent<Image>();
        // Parented with worldPositionStays false under the player's normal-round block, so the
        // local positions of cupStartPos and the target slot share the same space as the cup.
        imgCup.transform.SetParent(btmNormRoud.transform, false);
        imgCup.transform.localPosition = cupStartPos.transform.localPosition;
        // Recorded so OverTimePrepare can destroy it later.
        imgCups.Add(imgCup);
        imgCup.gameObject.SetActive(true);

        //放大
        imgCup.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        var twCupScale = imgCup.rectTransform.DOScale(new Vector3(1f, 1f, 1f), timeStep0);
        twCupScale.SetEase(Ease.OutBack);

        //音效 拿到杯子
        StartCoroutine(MusicManager.PlaySoundWithEvent(0.2f, SoundEvent.classicCupAppear));
        //设置为全透明
        //杯子渐变出来
        Color tempColor = imgCup.color;
        // Starts nearly transparent at alpha 0.1 and 0.1 scale, then fades and grows to full over
        // timeStep0 while popping out.
        tempColor.a = 0.1f;
        imgCup.color = tempColor;
        var twCupFade = imgCup.DOFade(1f, timeStep0);
        twCupFade.SetEase(Ease.InQuad);

        //杯子移动
        float timeStep = 0.7f;
        float timeStep2 = 0.3f;
        float timeStep3 = 0.15f;
        float timeStep4 = 0.15f;
        // 移动到屏幕前
        Vector3 upPos = imgCup.transform.localPosition;
        // Rises 75 local units above the start point while growing to 1.2 times its size.
        upPos.y += 75f;
        Tween twMoveUp = imgCup.rectTransform.DOLocalMove(upPos, timeStep);
        twMoveUp.SetEase(Ease.OutQuad);
        Tween twScale = imgCup.rectTransform.DOScale(1.2f, timeStep);
        twScale.SetEase(Ease.OutQuad);

        // 移动到暗背景
        Image imgTargetCup = imgBtmPlayer.transform.Find("btmNormRoud").Find(strBtmWin).GetComponent<Image>();
        Vector3 targetCupPos = imgTargetCup.transform.localPosition;

        Tween twMoveToSmallCup = imgCup.rectTransform.DOLocalMove(targetCupPos, timeStep2);
        twMoveToSmallCup.SetEase(Ease.InQuad);

        Vector3 targetScale = new Vector3(1f, 1f, 1f);
        // Scales by the ratio of the slot's rect to the cup's rect so it lands matching the slot:
        // a 40-wide slot and an 80-wide cup give x scale 0.5.
        targetScale.x = imgTargetCup.rectTransform.rect.width / imgCup.rectTransform.rect.width;
        targetScale.y = imgTargetCup.rectTransform.rect.height / imgCup.rectTransform.rect.height;
        Tween twScale2 = imgCup.rectTransform.DOScale(targetScale, timeStep2);
        twScale2.SetEase(Ease.InQuad);

        //音效 杯子掉落
        StartCoroutine(MusicManager.PlaySoundWithEvent(timeStep + timeStep2, SoundEvent.classicCupCollect));

        //震动一下
        Tween twRotation = imgCup.rectTransform.DORotate(new Vector3(0, 0, -30f), timeStep3, RotateMode.Fast);
        twRotation.SetEase(Ease.Linear);
        twRotation.SetDelay(0f);

        Tween twRotationBack = imgCup.rectTransform.DORotate(new Vector3(0, 0, 0), timeStep4, RotateMode.Fast);
        twRotationBack.SetEase(Ease.Linear);
        twRotationBack.SetDelay(0f);

        // Append runs steps in turn and Join runs a tween alongside the previous one, so each move
        // is paired with its scale or fade.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(twCupScale);
        sequence.Join(twCupFade);
        sequence.Append(twMoveUp);
        sequence.Join(twScale);
        sequence.Append(twMoveToSmallCup);
        sequence.Join(twScale2);
        sequence.Append(twRotation);
        sequence.Append(twRotationBack);
        // When the whole sequence finishes, the loser's slot for the round stored in the gameRound
        // field is switched to its fail image.
        sequence.OnComplete(SetRoundFail);
        sequence.SetAutoKill();

        // 0.3 + 0.7 + 0.3 + 0.15 + 0.15 = 1.6 s, the same length as the sequence, so the glow
        // appears just as the cup settles.
        StartCoroutine(ShowReceiveCupPartDelay(timeStep0 + timeStep + timeStep2 + timeStep3 + timeStep4, imgTargetCup.gameObject));
    }

    /// <summary>
    /// Variant of PlayRoundWinAction that parents the cup to the whole canvas and moves it in world
    /// positions (DOMove and position) instead of local ones.
    /// </summary>
    IEnumerator PlayRoundWinAction1(float delay, GameResult result, int playerid, bool isShowBtm = true)
    {
        yield return new WaitForSeconds(delay);

        if(isShowBtm)
        {
            //让下面放大出来
            palRoundResult.gameObject.SetActive(true);
            palRoundResult.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            Tween twRsltScale = palRoundResult.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            twRsltScale.SetEase(Ease.OutBack);
            twRsltScale.SetAutoKill();

            StartCoroutine( HideObjDelay(GameConfig.judgeWhoWinTime, palRoundResult.gameObject) );
        }

        float timeStep0 = 0.3f;
        /*-----------------copy img cup----------------*/
        Image imgCup = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "imgCup").GetComponent<Image>();
        // The cup keeps the prefab's position on the canvas, since no start point is given.
        imgCup.transform.SetParent(cvsGame.transform, false);
        imgCups.Add(imgCup);
        imgCup.gameObject.SetActive(true);

        //放大
        imgCup.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        var twCupScale = imgCup.rectTransform.DOScale(new Vector3(1f, 1f, 1f), timeStep0);
        twCupScale.SetEase(Ease.OutBack);

        //音效 拿到杯子
        StartCoroutine(MusicManager.PlaySoundWithEvent(0.2f, SoundEvent.classicCupAppear));
        //设置为全透明
        //杯子渐变出来
        Color tempColor = imgCup.color;
        tempColor.a = 0.1f;
        imgCup.color = tempColor;
        var twCupFade = imgCup.DOFade(1f, timeStep0);
        twCupFade.SetEase(Ease.InQuad);

        //杯子移动
        float timeStep = 0.7f;
        float timeStep2 = 0.3f;
        float timeStep3 = 0.15f;
        float timeStep4 = 0.15f;
        // 移动到屏幕前
        Vector3 upPos = imgCup.transform.position;
        upPos.y += 75f;
        Tween twMoveUp = imgCup.rectTransform.DOMove(upPos, timeStep);
        twMoveUp.SetEase(Ease.OutQuad);
        Tween twScale = imgCup.rectTransform.DOScale(1.2f, timeStep);
        twScale.SetEase(Ease.OutQuad);

        // 移动到暗背景
        int gameRound = ClassicDataManager.gameRound;
        string strBtmName = "btmPlayer" + playerid;
        GameObject imgBtmPlayer = palGameResult.transform.Find(strBtmName).gameObject;
        string strBtmWin = "btmWin" + gameRound;

        Image imgTargetCup = imgBtmPlayer.transform.Find("btmNormRoud").Find(strBtmWin).GetComponent<Image>();
        Vector3 targetCupPos = imgTargetCup.transform.position;

        Tween twMoveToSmallCup = imgCup.rectTransform.DOMove(targetCupPos, timeStep2);
        twMoveToSmallCup.SetEase(Ease.InQuad);

        Vector3 targetScale = new Vector3(1f, 1f, 1f);
        targetScale.x = imgTargetCup.rectTransform.rect.width / (imgCup.rectTransform.rect.width);
        targetScale.y = imgTargetCup.rectTransform.rect.height / (imgCup.rectTransform.rect.height);
        Tween twScale2 = imgCup.rectTransform.DOScale(targetScale, timeStep2);
        twScale2.SetEase(Ease.InQuad);

        //音效 杯子掉落
        StartCoroutine(MusicManager.PlaySoundWithEvent(timeStep + timeStep2, SoundEvent.classicCupCollect));

        //震动一下
        Tween twRotation = imgCup.rectTransform.DORotate(new Vector3(0, 0, -30f), timeStep3, RotateMode.Fast);
        twRotation.SetEase(Ease.Linear);
        twRotation.SetDelay(0f);

        Tween twRotationBack = imgCup.rectTransform.DORotate(new Vector3(0, 0, 0), timeStep4, RotateMode.Fast);
        twRotationBack.SetEase(Ease.Linear);
        twRotationBack.SetDelay(0f);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(twCupScale);
        sequence.Join(twCupFade);
        sequence.Append(twMoveUp);
        sequence.Join(twScale);
        sequence.Append(twMoveToSmallCup);
        sequence.Join(twScale2);
        sequence.Append(twRotation);
        sequence.Append(twRotationBack);
        sequence.OnComplete(SetRoundFail);
        sequence.SetAutoKill();

        // This delay leaves out timeStep0, so the glow turns on after 1.3 s, while the sequence
        // runs 1.6 s.
        StartCoroutine(ShowReceiveCupPartDelay(timeStep + timeStep2 + timeStep3 + timeStep4, imgTargetCup.gameObject));
    }

    /// <summary>
    /// Turns on the glow child "tx_dzn_jbhq_guangxiao" under the filled cup slot after the given
    /// delay.
    /// </summary>
    IEnumerator ShowReceiveCupPartDelay(float delay, GameObject cup)
    {
        yield return new WaitForSeconds(delay);
        cup.transform.Find("tx_dzn_jbhq_guangxiao").gameObject.SetActive(true);
    }

    /// <summary>
    /// Called from OnComplete of the cup sequence. It picks the round's loser, the opposite of the
    /// slot the cup went to, and swaps that player's "btmWin{round}" image for "imgFail{round}". A
    /// draw returns at once, so neither slot is marked.
    /// </summary>
    void SetRoundFail()
    {
        if (roundResult == GameResult.draw)
            return;

        int playerId = 1;
        // Win: the opponent (2 - self + 1) lost. Fail: the local slot lost. For any other result,
        // playerId stays 1.
        if (roundResult == GameResult.win)
            playerId = 2 - ClassicDataManager.GetCurClassicData().self + 1;
        else if (roundResult == GameResult.fail)
            playerId = ClassicDataManager.GetCurClassicData().self;

        Image imgBtmPlayer;
        if (playerId == 1)
            imgBtmPlayer = btmPlayer1;
        else
            imgBtmPlayer = btmPlayer2;

        Image btmNormRoud = imgBtmPlayer.transform.Find("btmNormRoud").GetComponent<Image>();

        // Uses the gameRound field captured by ShowRoundResult, not the live ClassicDataManager
        // value, so the round that was animated is the one marked.
        string strBtmWin = "btmWin" + gameRound;
        string strImgFail = "imgFail" + gameRound;
        Image imgTargetCup = btmNormRoud.transform.Find(strBtmWin).GetComponent<Image>();
        Image imgFail = btmNormRoud.transform.Find(strImgFail).GetComponent<Image>();
        imgTargetCup.gameObject.SetActive(false);
        imgFail.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shared by the result panel, the turn panel and the whose-turn hide, to switch an object off
    /// after a wait.
    /// </summary>
    IEnumerator HideObjDelay(float delayTime, GameObject obj)
    {
        yield return new WaitForSeconds(delayTime);
        obj.SetActive(false);
    }

    /// <summary>
    /// Hides the object, then puts it back at the given world position after the wait.
    /// </summary>
    IEnumerator HideAndReposObjDelay(float delayTime, GameObject obj, Vector3 pos)
    {
        yield return new WaitForSeconds(delayTime);
        obj.SetActive(false);
        obj.transform.position = pos;
    }

    /// <summary>
    /// Sets up the shared result panel for the shoot-off: headline, a coloured result line, score
    /// texts hidden and distance texts shown.
    /// </summary>
    private void ResetOverTimeResult()
    {
        Text txtRound = palRoundResult.transform.Find("txtRound").GetComponent<Text>();
        Text txtResult = palRoundResult.transform.Find("txtReult").GetComponent<Text>();
        Text txtScore1 = palRoundResult.transform.Find("txtScore1").GetComponent<Text>();
        Text txtScore2 = palRoundResult.transform.Find("txtScore2").GetComponent<Text>();
        Text txtDist1 = palRoundResult.transform.Find("txtDist1").GetComponent<Text>();
        Text txtDist2 = palRoundResult.transform.Find("txtDist2").GetComponent<Text>();

        txtRound.text = "时间结束";
        string txtInfo = "你 ";
        // Each of the three outcomes gets its own colour; any result other than win or fail is
        // treated as a draw.
        if (ClassicDataManager.GetRoundResult() == GameResult.win)
        {
            txtInfo += "获胜";
            txtResult.color = new Color(0f, 0.0784313753f, 0.5019608f, 1f);

        }
        else if (ClassicDataManager.GetRoundResult() == GameResult.fail)
        {
            txtInfo += "输";
            txtResult.color = new Color(0.92156863f, 0f, 0.039215688f, 1f);
        }
        else
        {
            txtInfo += "平局";
            txtResult.color = new Color(0.25882354f, 0.92156863f, 0f, 1f);
        }
        txtResult.text = txtInfo;

        txtScore1.gameObject.SetActive(false);
        txtScore2.gameObject.SetActive(false);

        txtDist1.gameObject.SetActive(true);
        txtDist2.gameObject.SetActive(true);

        // Only a positive distance is printed, so 0 or a negative value in extraDist shows "-".
        // Index 0 feeds txtDist1 and index 1 feeds txtDist2.
        if (ClassicDataManager.extraDist[0] > 0)
            txtDist1.text = ClassicDataManager.extraDist[0].ToString();
        else
            txtDist1.text = "-";
        if (ClassicDataManager.extraDist[1] > 0)
            txtDist2.text = ClassicDataManager.extraDist[1].ToString();
        else
            txtDist2.text = "-";
    }

    /// <summary>
    /// Normal-round counterpart of ResetOverTimeResult: round headline, the coloured outcome and
    /// both players' scores for this round.
    /// </summary>
    private void ResetRoundResult()
    {

        Text txtRound = palRoundResult.transform.Find("txtRound").GetComponent<Text>();
        Text txtResult = palRoundResult.transform.Find("txtReult").GetComponent<Text>();
        Text txtScore1 = palRoundResult.transform.Find("txtScore1").GetComponent<Text>();
        Text txtScore2 = palRoundResult.transform.Find("txtScore2").GetComponent<Text>();

        txtRound.text = "设置 " + ClassicDataManager.gameRound;
        string txtInfo = "You ";
        if (ClassicDataManager.GetRoundResult() == GameResult.win)
        {
            txtInfo += "获胜";
            txtResult.color = new Color(0f, 0.0784313753f, 0.5019608f, 1f);

        }
        else if (ClassicDataManager.GetRoundResult() == GameResult.fail)
        {
            txtInfo += "输";
            txtResult.color = new Color(0.92156863f, 0f, 0.039215688f, 1f);
        }
        else
        {
            txtInfo += "平局";
            txtResult.color = new Color(0.25882354f, 0.92156863f, 0f, 1f);
        }
        txtResult.text = txtInfo;

        // Score columns follow the player slots, not self and other: with self 2, column 1 shows
        // otherScore. gameRound is 1-based, so round 1 reads index 0.
        if ( ClassicDataManager.GetCurClassicData().self == 1)
        {
            txtScore1.text = ClassicDataManager.selfScore[ClassicDataManager.gameRound - 1].ToString();
            txtScore2.text = ClassicDataManager.otherScore[ClassicDataManager.gameRound - 1].ToString();
        }
        else
        {
            txtScore1.text = ClassicDataManager.otherScore[ClassicDataManager.gameRound - 1].ToString();
            txtScore2.text = ClassicDataManager.selfScore[ClassicDataManager.gameRound - 1].ToString();
        }
    }

    /// <summary>
    /// Resets the aim slider to full in the first colour and places it at the sight's screen
    /// position; ReflushAimTime then updates it.
    /// </summary>
    public void StartReflushAimTime()
    {
        Image imgTimeSlider = sldAimTime.transform.Find("Fill Area").Find("Fill").GetComponent<Image>();
        imgTimeSlider.color = new Color(37f/255f, 224f/255f, 237f/255f, 255f/255f);

        sldAimTime.gameObject.SetActive(true);
        sldAimTime.value = 1f;
        // Converts the sight's world position through Camera.main, so the slider follows the sight
        // on screen.
        sldAimTime.transform.position = Camera.main.WorldToScreenPoint(gameControl.shooterManager.sight.transform.position);
    }

    /// <summary>
    /// Sets the slider to the share of aim time left and colours it by that share. With maxAimTime
    /// 8 and aimTime 5, 3 is left, the value is 0.375 and the fill turns the second colour, since 3
    /// lies between 2 and 4.
    /// </summary>
    public void ReflushAimTime()
    {
        float time = GameConfig.maxAimTime - gameControl.aimTime;
        sldAimTime.value = time/GameConfig.maxAimTime;
        sldAimTime.transform.position = Camera.main.WorldToScreenPoint(gameControl.shooterManager.sight.transform.position);


        Image imgTimeSlider = sldAimTime.transform.Find("Fill Area").Find("Fill").GetComponent<Image>();
        // Above half the time left keeps the first colour; from a quarter up to half turns the
        // second colour; below a quarter turns the third.
        if (time > GameConfig.maxAimTime / 2)
            imgTimeSlider.color = new Color(37f / 255f, 224f / 255f, 237f / 255f, 255f / 255f);
        else if (time <= GameConfig.maxAimTime / 2 && time >= GameConfig.maxAimTime / 4)
            imgTimeSlider.color = new Color(233f / 255f, 204f / 255f, 0f / 255f, 255f / 255f);
        else
        { 
            // isTimeCritical on the controller is a once-only latch, so AimTimeCritica starts the
            // flashing a single time per aim.
            if(!gameControl.isTimeCritical)
            { 
                gameControl.isTimeCritical = true;
                AimTimeCritica();
            }
            imgTimeSlider.color = new Color(235f / 255f, 47f / 255f, 10f / 255f, 255f / 255f);
        }
        //shootTimeout
        if (time <= 0f)
        {
            EndAimTime();
        }
    }

    public void EndAimTime()
    {
        sldAimTime.gameObject.SetActive(false);
        // Tweens on the overlay are killed before it is hidden.
        imgTimeOutFade.DOKill();
        imgTimeOutFade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Flashes the time-out overlay: fade in 0.375 s, fade out 0.375 s, repeated 10 times, 7.5 s in
    /// all unless EndAimTime stops it first.
    /// </summary>
    public void AimTimeCritica()
    {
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

    /// <summary>
    /// Picks the turn panel named "palTurn" plus the slot number of whoever shoots, fills its head,
    /// country, prompt and arrow count, then pops it in. HidePlayerTurn shrinks it away after
    /// GameConfig.timeTurnToPlayer.
    /// </summary>
    public void ShowPlayerTurn()
    {
        string strPlayerName = "palTurn";
        string txtName = "轮到其他了";
        if (gameControl.shooterManager.isSelf)
        {
            strPlayerName += ClassicDataManager.GetCurClassicData().self;
            txtName = "轮到你了";
            // The palTurn field is replaced with the chosen panel, so HidePlayerTurn later hides
            // the panel shown most recently.
            palTurn = cvsGame.transform.Find(strPlayerName).GetComponent<Image>();
            SetSelfTurnHead(palTurn.transform.Find("imgHead").GetComponent<Image>(), palTurn.transform.Find("imgCountry").GetComponent<Image>() );
        }
        else
        {
            strPlayerName += 2 - ClassicDataManager.GetCurClassicData().self + 1;
            palTurn = cvsGame.transform.Find(strPlayerName).GetComponent<Image>();
            SetOppentTurnHead(palTurn.transform.Find("imgHead").GetComponent<Image>(), palTurn.transform.Find("imgCountry").GetComponent<Image>());
        }
        Text txtNameUi = palTurn.transform.Find("txtName").GetComponent<Text>();
        txtNameUi.text = txtName;

        Text txtArrow = palTurn.transform.Find("txtArrow").GetComponent<Text>();
        // Shows which arrow of the round this is: round arrowCount 3 with
        // ClassicDataManager.arrowCount 2 gives 3 - 2 + 1, shown as "2/3".
        txtArrow.text = (ClassicDataManager.GetCurRoundClassicData().arrowCount - ClassicDataManager.arrowCount + 1) + "/" + ClassicDataManager.GetCurRoundClassicData().arrowCount;

        palTurn.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        palTurn.gameObject.SetActive(true);
        Tween twshowPlayerTurn = palTurn.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
        twshowPlayerTurn.SetAutoKill();

        StartCoroutine(HidePlayerTurn(GameConfig.timeTurnToPlayer));
        
    }

   

    /// <summary>
    /// Shrinks the current palTurn to 0.1 over 0.2 s, then hides it after 0.25 s so the shrink can
    /// finish first.
    /// </summary>
    IEnumerator HidePlayerTurn(float delay)
    {
        yield return new WaitForSeconds(delay);

        palTurn.gameObject.SetActive(true);
        Tween twhidePlayerTurn = palTurn.rectTransform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f);
        twhidePlayerTurn.SetAutoKill();

        StartCoroutine(HideObjDelay(0.25f, palTurn.gameObject));
    }

    /// <summary>
    /// Clears the round cups, then shows the overtime banner over the darkened mask, slides the
    /// banner, plays the countdown sound after 1 s and starts the countdown.
    /// </summary>
    public void OverTimePrepare()
    {
        for (int i = 0; i < imgCups.Count; i++)
            GameObject.Destroy(imgCups[i].gameObject);
        imgCups.Clear();

        imgOverTime.gameObject.SetActive(true);
        panelMask.gameObject.SetActive(true);
        OverTimePrompt();
        StartCoroutine( MusicManager.PlaySoundWithEvent(1f, SoundEvent.cutdown));
        StartCoroutine( BeginOverTimeDown(3, 0.5f) );
    }

    /// <summary>
    /// Moves the overtime image right by exactly its own rect width over 0.3 s.
    /// </summary>
    void OverTimePrompt()
    {
        float x = imgOverTime.transform.localPosition.x;

        x += imgOverTime.rectTransform.rect.width;
        Tween twImgMove = imgOverTime.rectTransform.DOLocalMoveX(x, 0.3f);
        twImgMove.SetAutoKill();
    }

    /// <summary>
    /// Counts down by restarting itself. The first call waits 0.5 s; each later call uses the
    /// default 1 s. With time 3, cutdown_3, cutdown_2 and cutdown_1 are shown. On the fourth pass,
    /// time is -1, so EndOverTimePrepare runs at 3.5 s.
    /// </summary>
    IEnumerator BeginOverTimeDown(int time = 3, float delay = 1f)
    {
        yield return new WaitForSeconds(delay);
        time--;
        if(time >= 0)
            StartCoroutine( BeginOverTimeDown(time));
        else
            EndOverTimePrepare();
        // This part runs after the branch on every pass, including the last, so the last pass also
        // loads cutdown_0 after EndOverTimePrepare.
        Image imgCutDown = imgOverTime.transform.Find("imgCutDown").GetComponent<Image>();
        imgCutDown.gameObject.SetActive(true);
        imgCutDown.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Color tempColor = imgCutDown.color;
        tempColor.a = 0f;
        imgCutDown.color = tempColor;
        // time was already decremented, so time + 1 is the number that was current when this call
        // began.
        string strtImageName = UIBaseManager.GetUiSpritePath("classic/cutdown_") + (time + 1);
        imgCutDown.overrideSprite = Resources.Load(strtImageName, typeof(Sprite)) as Sprite;
        Tween twScale = imgCutDown.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
        twScale.SetEase(Ease.OutBack);
        Tween twFade = imgCutDown.DOFade(1f, 0.5f);
        twFade.SetEase(Ease.OutQuad);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(twScale);
        sequence.Join(twFade);
        sequence.SetAutoKill();
    }

    /// <summary>
    /// Removes the mask and overtime banner, then hands control back to the classic controller;
    /// gameControl must be a ClassicControl for the cast.
    /// </summary>
    public void EndOverTimePrepare()
    {
        panelMask.gameObject.SetActive(false);
        imgOverTime.gameObject.SetActive(false);
        ((ClassicControl)gameControl).OverTimeEndProc();
    }

    public override void OverGame()
    {
        UIBaseManager.PushUiName("cvsClassicFinish");
    }

    /// <summary>
    /// Darkens the mask, hides the pause button and brings the pause panel to the centre, then sets
    /// isPause for the Escape toggle.
    /// </summary>
    protected override void pauseGame()
    {
        DarkBackgroud(panelMask);
        btnPauseGame.gameObject.SetActive(false);
        MoveToCenter(palPause);
        isPause = true;
    }

    /// <summary>
    /// Undoes pauseGame, sliding the panel back to the height saved in StartProc.
    /// </summary>
    protected override void ResumeGame()
    {
        LightBackgroud(panelMask);
        isPause = false;
        btnPauseGame.gameObject.SetActive(true);
        MoveToTop(palPause, initPausePos.y);
    }

    /// <summary>
    /// Leaving the match resets the win-streak statistic to 0 and returns to the classic select
    /// screen with the first BGM. It then sends a tracking event with the level's umengID and sets
    /// the shoot status to gameOver.
    /// </summary>
    public override void BackUiLayer()
    {
        GameSDKManager.s_instance.HideBanner();
        GameDataManager.SetStaticData(GameStasticsType.winSteak, 0);
        UIBaseManager.PushUiName("cvsClassicSelect");
        MusicManager.StopMusic();
        MusicManager.PlayBGM(0);
        UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, ClassicDataManager.GetCurClassicData().umengID);
        gameControl.setShootStatus(ShootStatus.gameOver);
    }

    /// <summary>
    /// Shows the "not your turn" badge at the given position: two 1.2-times pulses (0.6 s), then a
    /// 1 s fade. The object is hidden and the guard released 2 s after the start.
    /// </summary>
    public void ShowNotYourTurn(Vector3 pos)
    {
        if(isPrompting)
            return;
        isPrompting = true;
        // Tweens and coroutines on the image are stopped first, so a fresh prompt starts from full
        // alpha and its own scale.
        imgNotYourTurn.DOKill();
        imgNotYourTurn.StopAllCoroutines();
        Color tempColor = imgNotYourTurn.color;
        tempColor.a = 1f;
        imgNotYourTurn.color = tempColor;
        imgNotYourTurn.gameObject.SetActive(true);
        imgNotYourTurn.transform.position = pos;
        Tween twScale1to12 = imgNotYourTurn.rectTransform.DOScale(1.2f, 0.2f);
        twScale1to12.SetEase(Ease.Linear);

        Tween twScale12to1 = imgNotYourTurn.rectTransform.DOScale(1f, 0.1f);
        twScale12to1.SetEase(Ease.Linear);


        Tween twScale1to123 = imgNotYourTurn.rectTransform.DOScale(1.2f, 0.2f);
        twScale1to123.SetEase(Ease.Linear);

        Tween twScale123to1 = imgNotYourTurn.rectTransform.DOScale(1f, 0.1f);
        twScale123to1.SetEase(Ease.Linear);

        Tween twFadeOut = imgNotYourTurn.DOFade(0f, 1f);
        twFadeOut.SetEase(Ease.InExpo);

        Sequence s = DOTween.Sequence();
        s.Append(twScale1to12);
        s.Append(twScale12to1);
        s.Append(twScale1to123);
        s.Append(twScale123to1);
        s.Append(twFadeOut);
        s.SetAutoKill();

        StartCoroutine( HideNotYourTurnDelay(2) );
    }

    IEnumerator HideNotYourTurnDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        imgNotYourTurn.gameObject.SetActive(false);
        isPrompting = false;
    }

    /// <summary>
    /// Fills the local player's bar with the self data and the other bar with the opponent data,
    /// choosing the bars by slot self, then shows the first round's bridle distance.
    /// </summary>
    protected override void LoadGameBorder()
    {
        Image imgPlayer = null, imgOther = null;
        if (ClassicDataManager.GetCurClassicData().self == 1)
        {
            imgPlayer = btmPlayer1;
            imgOther = btmPlayer2;
        }
        else
        {
            imgPlayer = btmPlayer2;
            imgOther = btmPlayer1;
        }

        Text txtgName = imgPlayer.transform.Find("txtgName").GetComponent<Text>();

        Image imgHead = imgPlayer.transform.Find("imgHead").GetComponent<Image>();
        Image imgCountry = imgPlayer.transform.Find("imgCountry").GetComponent<Image>();
        SetSelfNameAndHead(txtgName, imgHead, imgCountry);

        Text txtgName1 = imgOther.transform.Find("txtgName").GetComponent<Text>();
        Image imgHead1 = imgOther.transform.Find("imgHead").GetComponent<Image>();
        Image imgCountry1 = imgOther.transform.Find("imgCountry").GetComponent<Image>();
        SetOppentNameAndHead(txtgName1, imgHead1, imgCountry1);

        ResetDistanceShow(ClassicDataManager.GetCurClassicData().roundDatas[0].distBridle);
    }

    /// <summary>
    /// palGameResult is the panel returned as the game data border.
    /// </summary>
    protected override GameObject GetGameDataBorder()
    {
        return palGameResult.gameObject;
    }
}
