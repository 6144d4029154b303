/*
 * Drives the main menu screen. On each enable it rebuilds button labels, counters and particle
 * effects from GameDataManager, MissionDataManager and CDManager. Self-restarting coroutines then
 * keep them current: prize state and strength every 0.5 s, video availability every 2 s and online
 * counts every 5 s, while Update tracks the video-reward cooldown each frame. Button handlers set
 * GameDataManager.gameMode and pass navigation to UIBaseManager's canvas and border stack or to
 * SceneOperator. Short bool locks, released by delayed coroutines, keep the flag and prize buttons
 * from firing twice in quick succession.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuUiManager : MonoBehaviour
{
    public GameObject TextObj;

    /// <summary>
    /// Assigned in OnEnable only after UiInit has run, so code reached during that UiInit still
    /// sees the previous instance, or null on the first enable.
    /// </summary>
    public static MenuUiManager m_MenuUiManager = null;

    public GameObject palMask;

    public Button btnMusicInSet;

    public Button btnSoundInSet;
     
    private Text txtTest;

    public Button btnTrain;
    public Button btnMissions;
    public Button btnOlympics;
    public Button btnAdv;
    public Button btnPrize;
    public Button btnEquipShop;
    public Button btnOffline;

    public Button btnGiftBox;
    public Button btnClassic;

    public TopUiManager topUiManager;
    public SignUi signUi;
    public Button btnReload;

    /// <summary>
    /// True while the ad button shows its cooldown layout. Update compares it with
    /// CDManager.IsAdvGoldInCD so the layout swap and the effect restart happen once on each
    /// transition rather than every frame.
    /// </summary>
    private bool isSetCd;

    /// <summary>
    /// Cached by SetAdvForCoin and written by Update and CheckAdvCoinCD, so SetAdvForCoin must run
    /// before the first Update; UiInit, called from OnEnable, does that.
    /// </summary>
    private Text txtCDForAdv;

    public Image palProtected;

    public GameObject btmTrainingGuid;

    public Button btnSetting;
    public Button btnFlag;

    public FreeEquipGuid freeEquipGuid;
    private Vector3 initSettingPos;
    public CoinsShopUi coinsShopUi;


    /// <summary>
    /// Replaced with a fresh list by every InitParticles call and then handed to UIBaseManager.
    /// </summary>
    public List<GameObject> particleList;


    /// <summary>
    /// UiInit runs before the static reference is updated, so every refresh below happens before
    /// other code can reach this instance through m_MenuUiManager.
    /// </summary>
    private void OnEnable()
    {
        UiInit();
        m_MenuUiManager = this;
    }


    private void OnDisable()
    {
        UIBaseManager.OnDisableProc();
    }

    bool CheckIsOnline()
    {
        bool rel = (GameConfig.isTestData || Application.internetReachability != NetworkReachability.NotReachable);
        return (rel);
    }

    private void OnEnableProc()
    {
        UIBaseManager.UiInit(palMask.GetComponent<Image>());
        InitParticles();
        StartCoroutine(SetPrizeButton(0f));
        StartCoroutine(SetTrainStrenth(0f));
        SetAdvForCoin();
        btnTrain.transform.Find("txtPercent").GetComponent<Text>().text = (GameDataManager.GetUnlockTrainLev()-1) + "/" + GameDataManager.totalTrainLevel;
        int totalAmount = MissionDataManager.GetMissionCount();
        int comleteAmout = totalAmount - MissionDataManager.GetUncompleteMissionCount();
        btnMissions.transform.Find("txtPercent").GetComponent<Text>().text = comleteAmout +("/") + totalAmount;

        DoRefreshOnline();
        CheckTrainingGuid();
    }




    bool isInit = false;

    void CheckTrainingGuid()
    {
        // A value of 0 means the training guide is still pending. ClickBtnTrain and
        // ClickBtnTrainEnd clear it through GuidTraingingOver, and CheckHasGiftPush waits for the
        // value 1.
        if (GameDataManager.isGuidTraining == 0)
        {
            btmTrainingGuid.SetActive(true);
            Button trainButton = btmTrainingGuid.transform.Find("btnTrain").GetComponent<Button>();
            trainButton.transform.Find("txtPercent").GetComponent<Text>().text = (GameDataManager.GetUnlockTrainLev()-1) + "/" + GameDataManager.totalTrainLevel;

            Image imgPorm = btmTrainingGuid.transform.Find("imgPorm").GetComponent<Image>();
            // The start height is read from the current position and reused as the return target,
            // so each loop ends where it began.
            float initPosY = imgPorm.transform.localPosition.y;
            float topY = initPosY + 30f;
            Tween tweenMoveTop = imgPorm.rectTransform.DOLocalMoveY(topY, 0.5f);
            Tween tweenScaleSmall = imgPorm.rectTransform.DOScale(0.8f, 0.5f);
            Tween tweenMoveDown = imgPorm.rectTransform.DOLocalMoveY(initPosY, 1.5f);
            Tween tweenScaleBig = imgPorm.rectTransform.DOScale(1f, 1.5f);
            // Append followed by Join makes the move and scale tweens run together. One cycle
            // rises 30 units while shrinking to 0.8 over 0.5 s, then returns to the start height
            // at scale 1 over 1.5 s, for 2 s in all. SetLoops(-1) repeats it without end.
            Sequence sequenceLoop = DOTween.Sequence();
            sequenceLoop.Append(tweenMoveTop);
            sequenceLoop.Join(tweenScaleSmall);
            sequenceLoop.Append(tweenMoveDown);
            sequenceLoop.Join(tweenScaleBig);
            sequenceLoop.SetLoops(-1);
        }
        else
        {
            btmTrainingGuid.SetActive(false);
        }
    }

    /// <summary>
    /// Sets up the video-reward button. It caches the countdown text, sets the caption and starts
    /// the button's sprite effect. If CanShowVideo returns nonzero, it picks the cooldown or
    /// no-cooldown layout; otherwise it hides the button.
    /// </summary>
    void SetAdvForCoin()
    {
        txtCDForAdv = btnAdv.transform.Find("imgCdBtm").Find("txtCutdown").GetComponent<Text>();
        btnAdv.transform.Find("txtReward").GetComponent<Text>().text = "获得现金！";

        SpriteAnimation spriteAnimation = btnAdv.transform.Find("imgEffect").GetComponent<SpriteAnimation>();
        spriteAnimation.InitSpriteFrame(SpriteFrameManager.advSpriteFrame, true, 15, 1);

        int videoType = GameSDKManager.s_instance.CanShowVideo();
         
        if (videoType!= 0)
        {
            btnAdv.gameObject.SetActive(true);
            if (CDManager.IsAdvGoldInCD())
            {
                // interactable is computed after CheckCDForAdvGold, so it reflects any cooldown
                // change that call makes.
                CDManager.CheckCDForAdvGold();
                btnAdv.interactable = !CDManager.IsAdvGoldInCD();
                btnAdv.transform.Find("imgCdBtm").gameObject.SetActive(true);
                btnAdv.transform.Find("imgNoCdBtm").gameObject.SetActive(false);
                isSetCd = true;
                // The effect is stopped during cooldown. Update restarts it on the frame the
                // cooldown ends.
                spriteAnimation.stop();
            }
            else
            {
                btnAdv.transform.Find("imgCdBtm").gameObject.SetActive(false);
                btnAdv.transform.Find("imgNoCdBtm").gameObject.SetActive(true);
                isSetCd = false;
                spriteAnimation.play();
            }


        }
        else
        {
            btnAdv.gameObject.SetActive(false);
        }

        // The countdown text is written whether or not the button is visible or in cooldown, so it
        // is never left blank when the cooldown layout appears later.
        float surplusTimeForAdvCoin = CDManager.CalSurplusTimeForAdvTime();
        txtCDForAdv.text = CDManager.TransToDataTime(surplusTimeForAdvCoin);
    }

    /// <summary>
    /// Relies on isVedioReady, which the 2-second CheckHasAdv poll refreshes, instead of asking the
    /// SDK every frame. A false result lets Update skip all cooldown handling while no video is
    /// available.
    /// </summary>
    bool CheckAdvCoinCD()
    {
        if (isVedioReady)
        {
            btnAdv.gameObject.SetActive(true);
            float surplusTimeForAdvCoin = CDManager.CalSurplusTimeForAdvTime();
            txtCDForAdv.text = CDManager.TransToDataTime(surplusTimeForAdvCoin);
            return (true);
        }
        else
        {
            btnAdv.gameObject.SetActive(false);
            return (false);
        }
    }

    IEnumerator SetPrizeButton(float delay)
    {	//设置免费抽奖的文本，根据免费抽奖cd时间。
        yield return new WaitForSeconds(delay);
        GameObject pay = btnPrize.transform.Find("pay").gameObject;

        GameObject free = btnPrize.transform.Find("free").gameObject;
               
        // While a free draw is available, the free panel shows GetFreeCount. Otherwise the pay
        // panel shows the diamond price from GameConfig.payForGiftGameOnce.
        if (CDManager.CanPrizeFree())
        {
            free.SetActive(true);
            pay.SetActive(false);

            Text startCount = free.transform.Find("btmFreeTime").Find("txtFreeTime").GetComponent<Text>();
            startCount.text = CDManager.GetFreeCount().ToString();
        }
        else
        {
            free.SetActive(false);
            pay.SetActive(true);

            Text txtMustDiamondCount = pay.transform.Find("txtPrice").GetComponent<Text>();
            txtMustDiamondCount.text = GameConfig.payForGiftGameOnce.ToString();

            Text txtFreeCount = pay.transform.Find("txtFreeTime").GetComponent<Text>();
            // With no free draws left, the free-time text and its description are hidden.
            // Otherwise txtFreeTime shows the prize cooldown string from GetPrizeCdTime, not a
            // count.
            if (CDManager.GetFreeCount() <= 0)
            {
                txtFreeCount.gameObject.SetActive(false);
                pay.transform.Find("txtFreeDesc").gameObject.SetActive(false);
                
            }
            else
            {
                txtFreeCount.gameObject.SetActive(true);
                pay.transform.Find("txtFreeDesc").gameObject.SetActive(true);
                txtFreeCount.text = CDManager.GetPrizeCdTime();
            }
        }
        // Each run starts the next one half a second later and then ends, which makes a repeating
        // 0.5 s refresh. The chain stops when coroutines stop because the object is deactivated,
        // and UiInit starts a new chain on the next enable.
        StartCoroutine(SetPrizeButton(0.5f));
    }

    /// <summary>
    /// Repeats every 0.5 s the same way SetPrizeButton does, so the strength label follows
    /// GameDataManager.strenth without an event.
    /// </summary>
    IEnumerator SetTrainStrenth(float delay)
    {
        yield return new WaitForSeconds(delay);
        btnTrain.transform.Find("imgStrength").Find("Text").GetComponent<Text>().text = GameDataManager.strenth.ToString();
        StartCoroutine(SetTrainStrenth(0.5f));
    }

    /// <summary>
    /// Rebuilds the whole menu state each time the object is enabled. The order matters:
    /// SetAdvForCoin caches txtCDForAdv and CheckAdvReady sets isVedioReady before the first Update
    /// reads them.
    /// </summary>
    void UiInit()
    {

        // The reload button shows only when both isTestInAndrior and isTestData are true. Every
        // other combination hides it.
        if (GameConfig.isTestInAndrior)
        {
            if (GameConfig.isTestData)
            {
                btnReload.gameObject.SetActive(true);
            }
            else
            {
                btnReload.gameObject.SetActive(false);
            }
        }
        else
        {
            btnReload.gameObject.SetActive(false);
        }
        // Clears the click locks. Their release coroutines stop if the object is deactivated
        // during the delay, and without this reset a lock set then would block the flag or prize
        // button after re-enabling.
        isSetFlag = false;

        isPlayGift = false;

        UIBaseManager.UiInit(palMask.GetComponent<Image>());

      
        InitParticles();


        palProtected.gameObject.SetActive(true);
        // palProtected is shown now and hidden 0.5 s later by UIBaseManager.HideObjDelay.
        StartCoroutine(UIBaseManager.HideObjDelay(0.5f, palProtected.gameObject));

        StartCoroutine(SetPrizeButton(0f));    
        StartCoroutine(SetTrainStrenth(0f));

        SetAdvForCoin();

        // Sets isVedioReady at once and starts the 2-second availability poll.
        CheckAdvReady();



        // Shows the unlocked training level minus one over the total. For example, an unlock level
        // of 4 with 20 levels gives "3/20".
        btnTrain.transform.Find("txtPercent").GetComponent<Text>().text = (GameDataManager.GetUnlockTrainLev()-1) + "/" + GameDataManager.totalTrainLevel;

        int totalAmount = MissionDataManager.GetMissionCount();
        // Completed count is total minus uncompleted. For example, 12 missions with 5 uncompleted
        // gives "7/12".
        int comleteAmout = totalAmount - MissionDataManager.GetUncompleteMissionCount();
        btnMissions.transform.Find("txtPercent").GetComponent<Text>().text = comleteAmout + ("/") + totalAmount;



        if (!CDManager.CheckChallengeInCD())
        {   //如果没有冷却，则检测当前关卡池中是否有关卡，如果有着显示关卡数量，否着生成新的任务关卡，显示新生成的关卡数量
            // An empty pool is refilled through GenerateBitchMission before the count is read, so
            // the badge shows the new batch's size rather than 0.
            if (MissionDataManager.GetCurMissionsPool().Count == 0)
            {
                MissionDataManager.GenerateBitchMission();
            }
        
            btnMissions.transform.Find("btmMissionCount").gameObject.SetActive(true);
            btnMissions.transform.Find("btmMissionCount").Find("txtCount").GetComponent<Text>().text = (MissionDataManager.GetCurMissionsPool().Count).ToString();
        }
        else
        {
            // The mission count badge stays hidden while the challenge cooldown runs.
            btnMissions.transform.Find("btmMissionCount").gameObject.SetActive(false);
        }


        CheckHasGiftPush();
        CheckTrainingGuid();
        DoRefreshOnline();

        UIBaseManager.ShowBanner();


        CheckSetFlag();

        freeEquipGuid.RefreshBtnEquipGuid();
    }

    /// <summary>
    /// The imgFlagProc markers on both the settings and flag buttons stay visible until
    /// GameDataManager.isSetFlag becomes 1, which ClickBtnFlag sets through FinishSetFlag.
    /// </summary>
    void CheckSetFlag()
    {
        if (GameDataManager.isSetFlag == 1)
        {
            btnSetting.transform.Find("imgFlagProc").gameObject.SetActive(false);
            btnFlag.transform.Find("imgFlagProc").gameObject.SetActive(false);
        }
        else
        {
            btnSetting.transform.Find("imgFlagProc").gameObject.SetActive(true);
            btnFlag.transform.Find("imgFlagProc").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Set once TellPlayerOpenGift has been called and not cleared anywhere in this class. The
    /// open-gift prompt therefore appears at most once per component instance, even across
    /// re-enables.
    /// </summary>
    bool isGiftPlay = false;

    /// <summary>
    /// Click lock for ClickBtnFlag, released one second later by ReleaseFlagLock. It is separate
    /// from GameDataManager.isSetFlag, which records whether the flag has ever been set.
    /// </summary>
    bool isSetFlag = false;

    /// <summary>
    /// Click lock for ClickBtnPrize, released by ReleasePlayPrize after 1.5 s.
    /// </summary>
    bool isPlayGift = false;

    /// <summary>
    /// Gift prompts are considered only after the training guide is finished (isGuidTraining == 1),
    /// so they never compete with the guide panel.
    /// </summary>
    void CheckHasGiftPush()
    {
        if (GameDataManager.isGuidTraining == 1)
        {
            if (topUiManager.CheckHasRechargeGift()&&!isGiftPlay)
            {
                isGiftPlay = true;
                topUiManager.TellPlayerOpenGift();
            }
            StartCoroutine(InitSignDelay());
        }
    }

    IEnumerator InitSignDelay()
    {
        // Waits one frame before asking signUi, and pushes the recharge gift only when CheckSignin
        // returns false.
        yield return null;
        if (!signUi.CheckSignin())
        {
            topUiManager.CheckPushRechargeGift();
        }
    }

    /// <summary>
    /// Gathers the particle objects under the olympics, classic, train and missions buttons and
    /// under the free-equip guide. It registers them with UIBaseManager and starts them hidden.
    /// </summary>
    void InitParticles()
    {
        particleList = new List<GameObject>();
        GameObject train = btnOlympics.transform.Find("z_xzanniu_1").gameObject;
        GameObject missions = btnClassic.transform.Find("z_xzanniu_2").gameObject;
        GameObject quickFire = btnTrain.transform.Find("z_xzanniu_3").gameObject;
        GameObject gotoCheckPoint = btnMissions.transform.Find("z_xzanniu_4").gameObject;

        GameObject ptEquipGuid = freeEquipGuid.transform.Find("imgEquip").Find("tx_gkjs_jbshanguang_yin2").gameObject;

        particleList.Add(train);
        particleList.Add(missions);
        particleList.Add(quickFire);
        particleList.Add(gotoCheckPoint);
        particleList.Add(ptEquipGuid);

        UIBaseManager.SetParticles(particleList);
        UIBaseManager.ShowParticles(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape also hides palMask here, then lets UIBaseManager.EspaseProc handle the back
            // action.
            palMask.SetActive(false);
            UIBaseManager.EspaseProc();
        }

        // When no video is available the button has just been hidden, and the cooldown handling
        // below is skipped.
        if (!CheckAdvCoinCD())
        {
            return;
        }

        if (CDManager.IsAdvGoldInCD())
        {
            CDManager.CheckCDForAdvGold();

            // The layout switches only on the first frame of a cooldown. After that, only the
            // countdown text is rewritten each frame.
            if (!isSetCd)
            {
                btnAdv.interactable = !CDManager.IsAdvGoldInCD();
                btnAdv.transform.Find("imgCdBtm").gameObject.SetActive(true);
                btnAdv.transform.Find("imgNoCdBtm").gameObject.SetActive(false);
                isSetCd = true;
            }

            float surplusTimeForAdvCoin = CDManager.CalSurplusTimeForAdvTime();
            txtCDForAdv.text = CDManager.TransToDataTime(surplusTimeForAdvCoin);

        }
        else
        {
            // Runs once, on the frame the cooldown ends. It restores the no-cooldown layout,
            // re-enables the button and restarts the effect that SetAdvForCoin or adHd stopped.
            if (isSetCd)
            {
                isSetCd = false;
                btnAdv.interactable = !CDManager.IsAdvGoldInCD();
                btnAdv.transform.Find("imgCdBtm").gameObject.SetActive(false);
                btnAdv.transform.Find("imgNoCdBtm").gameObject.SetActive(true);

                SpriteAnimation spriteAnimation = btnAdv.transform.Find("imgEffect").GetComponent<SpriteAnimation>();
                spriteAnimation.play();


            }
        }
    }
    private bool isVedioReady = false;

    /// <summary>
    /// Any nonzero CanShowVideo result counts as ready.
    /// </summary>
    void CheckAdvReady()
    {
        int videoType = GameSDKManager.s_instance.CanShowVideo();
        if (videoType != 0)
        {
            isVedioReady = true;
        }
        else
        {
            isVedioReady = false;
        }
        StartCoroutine(CheckHasAdv(2f));
    }

    /// <summary>
    /// Re-checks video availability every 2 s by starting a fresh coroutine, the same pattern as
    /// SetPrizeButton.
    /// </summary>
    IEnumerator CheckHasAdv(float delay)
    {
        yield return new WaitForSeconds(delay);

        int videoType = GameSDKManager.s_instance.CanShowVideo();

        if (videoType!= 0)
        {
            isVedioReady = true;
        }
        else
        {
            isVedioReady = false;
        }
        StartCoroutine(CheckHasAdv(2f));
    }

    /// <summary>
    /// A first press while the guide is pending ends the guide, so CheckTrainingGuid hides its
    /// panel on the next enable.
    /// </summary>
    public void ClickBtnTrain(string sceneName)
    {
        if ( GameDataManager.isGuidTraining == 0)
        {
            GameDataManager.GuidTraingingOver();
        }
        GameDataManager.gameMode = GameMode.train;
        UIBaseManager.PushAndGotoCvs("cvsTrainSelect");
    }

    public void ClickBtnMission(string sceneName)
    {
		GameDataManager.gameMode = GameMode.mission;
        UIBaseManager.PushAndGotoCvs("cvsMissionSelect");
    }


    /// <summary>
    /// Toggles only the global setting. Unlike the settings-panel variants, it does not change any
    /// button icon.
    /// </summary>
    public void ClickBtnSound()
    {
        MusicManager.ChangeSoundEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
    }

    public void ClickBtnMusic()
    {
        MusicManager.ChangeMusicEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
    }

    public void KillSelf(GameObject obj)
    {
        GameObject.Destroy(obj);
    }

    void FadeOutFinish()
    {
        Object.Destroy(txtTest.gameObject);
    }

    /// <summary>
    /// Finds txtTestTween and runs a 2 s sequence. The text slides to x = 0 over 1 s with
    /// InOutBack, ignoring time scale through SetUpdate(true). It then fades out over 1 s while the
    /// scale to 3 and the 180-degree spin, inserted at 1 s, run alongside. FadeOutFinish then
    /// destroys the text object.
    /// </summary>
    public void clickBtnTestTween()
    {
        txtTest = GameObject.Find("txtTestTween").GetComponent<Text>();

        Sequence sequence = DOTween.Sequence();
        Tween tween1 = txtTest.rectTransform.DOLocalMoveX(0f, 1f);
        tween1.SetUpdate(true);
        tween1.SetEase(Ease.InOutBack);
        Tween tween2 = txtTest.DOFade(0, 1f);
        tween2.SetEase(Ease.Linear);
        tween2.OnComplete(FadeOutFinish);
        Tween tween3 = txtTest.rectTransform.DOScale(3f, 1f);
        tween3.SetEase(Ease.Linear);
        Tween tween4 = txtTest.rectTransform.DORotate(Vector3.forward * 180f, 1f);
        tween4.SetEase(Ease.Linear);


        sequence.Append(tween1);
        sequence.Append(tween2);
        sequence.Insert(1f, tween3);
        sequence.Insert(1f, tween4);
        sequence.OnComplete(FadeOutFinish);
    }

    /// <summary>
    /// UIBaseManager.isBottomBan works as a shared "panel open" flag. A second press while it is
    /// set does nothing, and ClickCloseSetting acts only while it is set.
    /// </summary>
    public void ClickBtnSetting()
    {
        if (UIBaseManager.isBottomBan)
        {
            return;
        }

        palMask.SetActive(true);
        UIBaseManager.isBottomBan = true;
        UIBaseManager.PushBorder("palSetting", BorderShowMode.flyFromTop);
    }

    public void ClickCloseSetting()
    {
        if (!UIBaseManager.isBottomBan)
        {
            return;
        }
        UIBaseManager.isBottomBan = false;    
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        palMask.SetActive(false);
        UIBaseManager.PopBorder();
        // Particles are hidden again when the panel closes, matching the hidden state
        // InitParticles sets.
        UIBaseManager.HideParticles();


       
    }


    /// <summary>
    /// Picks shezhi_2 for on and shezhi_1 for off, loading the sprite from Resources on every call.
    /// Setting overrideSprite leaves the Image's own sprite unchanged.
    /// </summary>
    public void SetBtnMask(Button button, bool isOn)
    {
        if (isOn)
        {   //设置遮罩为开
            button.GetComponent<Image>().overrideSprite = Resources.Load(UIBaseManager.GetUiSpritePath("public/shezhi_2"), typeof(Sprite)) as Sprite;

        }
        else
        {   //设置遮罩为关
            button.GetComponent<Image>().overrideSprite = Resources.Load(UIBaseManager.GetUiSpritePath("public/shezhi_1"), typeof(Sprite)) as Sprite;
        }
    }

    public void ClickBtnSoundInSet()
    {
        MusicManager.ChangeSoundEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // The icon is read from isSoundEnable after the toggle, so it shows the new state.
        SetBtnMask(btnSoundInSet, MusicManager.isSoundEnable);
    }

    public void ClickBtnMusicInSet()
    {
        MusicManager.ChangeMusicEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        SetBtnMask(btnMusicInSet, MusicManager.isMusicEnable);
    }

    public void ClickBtnRecharge(string sceneName)
    {

    }

    public void ClickBtnEquipShop()
    {
    }

    void SelectButton(Button btn)
    {   //选中某个菜单
        btn.transform.Find("imgSelect").gameObject.SetActive(true);
        btn.transform.Find("imgName").GetComponent<Image>().color = new Color(255, 255, 255);
    }

    void CancleSelectButton(Button btn)
    {   //取消某个菜单的选中
        btn.transform.Find("imgSelect").gameObject.SetActive(false);
        btn.transform.Find("imgName").GetComponent<Image>().color = new Color(0, 0, 0);
    }

    /// <summary>
    /// The Began, Cancel and End handlers form one press: Began scales the button, Cancel restores
    /// it and End performs the action.
    /// </summary>
    public void ClickBtnTrainBegan()
    {
        UIBaseManager.MakeBtnScale(btnTrain, true);
    }

    public void ClickBtnTrainCancel()
    {
        UIBaseManager.MakeBtnScale(btnTrain, false);
    }

    /// <summary>
    /// Does the same as ClickBtnTrain, then sets Android_Unity_Ads.ChaPing_Id and calls
    /// ChaPingShow. The id is assigned before the call.
    /// </summary>
    public void ClickBtnTrainEnd()
    {
        if (GameDataManager.isGuidTraining == 0)
        {
            GameDataManager.GuidTraingingOver();
        }
        GameDataManager.gameMode = GameMode.train;
        UIBaseManager.PushAndGotoCvs("cvsTrainSelect");
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
    }

    public void ClickBtnMissionBegan()
    {
        UIBaseManager.MakeBtnScale(btnMissions, true);
    }

    public void ClickBtnMissionCancel()
    {
        UIBaseManager.MakeBtnScale(btnMissions,false);
    }

    public void ClickBtnMissionEnd()
    {
        GameDataManager.gameMode = GameMode.mission;
        UIBaseManager.PushAndGotoCvs("cvsMissionSelect");
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
    }

    public void ClickBtnOlympicsBegan()
    {
        UIBaseManager.MakeBtnScale(btnOlympics, true);
    }

    public void ClickBtnOlympicsCancel()
    {
        UIBaseManager.MakeBtnScale(btnOlympics, false);

    }

    public void ClickBtnOlympicsEnd()
    {
        GameDataManager.gameMode = GameMode.rush;
        UIBaseManager.PushAndGotoCvs("cvsRushSelect");
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
    }

    public void ClickBtnAdvBegan()
    {   //广告按钮
        UIBaseManager.MakeBtnScale(btnAdv, true);
    }

    public void ClickBtnClassicBegan()
    {
        UIBaseManager.MakeBtnScale(btnClassic, true);
    }
    public void ClickBtnClassicCancel()
    {
        UIBaseManager.MakeBtnScale(btnClassic, false);
    }

    public void ClickBtAdvCancel()
    {
        UIBaseManager.MakeBtnScale(btnAdv, false);

    }

    /// <summary>
    /// Plays the click sound and calls Android_Unity_Ads.ShiPinShow after setting ShiPin_Id.
    /// </summary>
    public void ClickBtnAdvEnd()
    {

        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);


        Android_Unity_Ads.ShiPin_Id = 1;
        Android_Unity_Ads.ShiPinShow();

    }

    /// <summary>
    /// Requests a video through GameSDKManager with this component and SDKEventType.viewAdvForGold,
    /// and stops the button effect at once.
    /// </summary>
    public void adHd()
    {
        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForGold, this, 1);

        SpriteAnimation spriteAnimation = btnAdv.transform.Find("imgEffect").GetComponent<SpriteAnimation>();
        spriteAnimation.stop();
    }

    /// <summary>
    /// Credits GameConfig.goldPerAdv to the diamond balance through ChangeDiamond. It then
    /// refreshes the diamond shop and the equip guide, which may depend on that balance, and
    /// records the reward through UmengTrack.
    /// </summary>
    public void AdvForGoldCallback()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.reward);
        GameDataManager.ChangeDiamond(GameConfig.goldPerAdv);
        topUiManager.diamondShopUi.RechargeEvent();
		freeEquipGuid.RefreshBtnEquipGuid();
		UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 2, "diamond",string.Empty, GameConfig.goldPerAdv, 1);
    }

	/// <summary>
	/// On failure only a prompt is shown next to the ad button; no balance changes.
	/// </summary>
	public void AdvForGoldFailedCallback(){
		UIBaseManager.PromptViewAdvFailed(btnAdv.gameObject);
	}

    public void ClickBtnClassic()
    {
         GameDataManager.gameMode = GameMode.classicsolo;
        UIBaseManager.PushAndGotoCvs("cvsClassicSelect");
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
    }

    /// <summary>
    /// Refreshes the classic and rush buttons at once, then hands over to RefreshOnline every 5 s.
    /// Online, the buttons are enabled and show CDManager.GetTotalOnlineCount; offline, they are
    /// disabled, show "????" and show the offline marker.
    /// </summary>
    void DoRefreshOnline()
    {
        if (CheckIsOnline())
        {
            CDManager.CheckRefreshOnlineCount();
            SetClassicOnline();
            SetTimeOnline();
        }
        else
        {
            SetClassicOffline();
            SetTimeOffline();
        }
        StartCoroutine(RefreshOnline(5f));
    }


    void SetClassicOnline()
    {
        btnClassic.interactable = true;
        btnClassic.transform.Find("txtType").GetComponent<Text>().text = CDManager.GetTotalOnlineCount(GameMode.classicsolo).ToString();
        Image imgOnline = btnClassic.transform.Find("imgOnline").GetComponent<Image>();
        imgOnline.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("mainmenu/pvp_wifi"), typeof(Sprite)) as Sprite;
        Image imgOffLine = btnClassic.transform.Find("imgOffLine").GetComponent<Image>();
        imgOffLine.gameObject.SetActive(false);
    }

    void SetTimeOnline()
    {
        btnOlympics.interactable = true;
        btnOlympics.transform.Find("txtType").GetComponent<Text>().text = CDManager.GetTotalOnlineCount(GameMode.rush).ToString();
        Image imgOnline = btnOlympics.transform.Find("imgOnline").GetComponent<Image>();
        imgOnline.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("mainmenu/pvp_wifi"), typeof(Sprite)) as Sprite;
        Image imgOffLine = btnOlympics.transform.Find("imgOffLine").GetComponent<Image>();
        imgOffLine.gameObject.SetActive(false);
    }

    void SetClassicOffline()
    {
        btnClassic.interactable = false;
        btnClassic.transform.Find("txtType").GetComponent<Text>().text = "????";
        Image imgOnline = btnClassic.transform.Find("imgOnline").GetComponent<Image>();
        imgOnline.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("mainmenu/ne_ty_wifi3"), typeof(Sprite)) as Sprite;
        Image imgOffLine = btnClassic.transform.Find("imgOffLine").GetComponent<Image>();
        imgOffLine.gameObject.SetActive(true);
       
    
    }
    void SetTimeOffline()
    {
        btnOlympics.interactable = false;
        btnOlympics.transform.Find("txtType").GetComponent<Text>().text = "????";
        Image imgOnline = btnOlympics.transform.Find("imgOnline").GetComponent<Image>();
        imgOnline.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("mainmenu/ne_ty_wifi3"), typeof(Sprite)) as Sprite;
        Image imgOffLine = btnOlympics.transform.Find("imgOffLine").GetComponent<Image>();
        imgOffLine.gameObject.SetActive(true);

    }

    /// <summary>
    /// The first scheduled run has isForce false, so when online the labels are repainted only if
    /// CheckRefreshOnlineCount returns true. Every later run passes true. For example, at 5 s an
    /// unchanged count is skipped, while at 10 s and after, the online state is repainted every
    /// time.
    /// </summary>
    IEnumerator RefreshOnline(float delay,bool isForce=false)
    {
        yield return new WaitForSeconds(delay);
        if (CheckIsOnline())
        {
            if (CDManager.CheckRefreshOnlineCount())
            {
                SetClassicOnline();
                SetTimeOnline();
            }
            else if (isForce)
            {
                SetClassicOnline();
                SetTimeOnline();
            }
        }
        else
        {
            SetClassicOffline();
            SetTimeOffline();
        }


        StartCoroutine(RefreshOnline(5f,true));
    }

    /// <summary>
    /// Clears isReloadOver before loading the "loading" scene.
    /// </summary>
    public void ClickBtnReload()
    {
        GameDataManager.isReloadOver = false;
        string reloadSceneName = "loading";
        SceneOperator.GotoScene(reloadSceneName);

    }

    public void ClickBtnFlag()
    {

        // Ignores presses during the one-second lock that ReleaseFlagLock clears.
        if (isSetFlag)
        {
            return;
        }
        isSetFlag = true;
        // Only the first flag press records completion and hides the markers on both buttons.
        // Later presses just open the panel.
        if (GameDataManager.isSetFlag ==0 )
        {
            GameDataManager.FinishSetFlag();
            btnSetting.transform.Find("imgFlagProc").gameObject.SetActive(false);
            btnFlag.transform.Find("imgFlagProc").gameObject.SetActive(false);
        }

        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        // The country panel is created under this object's parent and receives topUiManager
        // through SetTopUi.
        GameObject pal = UIBaseManager.PushNewBorder("palCountry", this.transform.parent, BorderShowMode.scaleUp);
        pal.transform.GetComponent<CountrySetUi>().SetTopUi(topUiManager);

        StartCoroutine(ReleaseFlagLock());

    }

    IEnumerator ReleaseFlagLock()
    {
        yield return new WaitForSeconds(1f);
        isSetFlag = false;
    }

    public void ClickBtnPrize()
    {
        if (isPlayGift)
        {
            return;
        }
        // The lock is taken before branching, so it holds for 1.5 s even when neither a game nor a
        // prompt starts.
        isPlayGift = true;
        StartCoroutine(ReleasePlayPrize(1.5f));
        if (CDManager.CanPrizeFree())
        {
            // Starting the prize cooldown before loading the scene means a quick return to the
            // menu finds the draw no longer free.
            CDManager.SetPrizeCD();
            StartPrizeGame();
        }       
        else
        {
            // Paying requires at least payForGiftGameOnce diamonds. With fewer, the press does
            // nothing, and the cost is charged only in ClickBtnPlayPrizeSure.
            if (GameDataManager.diamond >= GameConfig.payForGiftGameOnce)
            {
             
                ShowPlayPrizeProm();
            }
        }
    }

    /// <summary>
    /// Clears the level target and prize state and hides the banner before loading the "Loading"
    /// scene in drawPrize mode.
    /// </summary>
    void StartPrizeGame()
    {
        GameDataManager.gameMode = GameMode.drawPrize;
        GameLevTargetManager.ResetTargetData(); //目标数组
        PrizeDataManager.ResetPrizeGameData();  //抽奖类状态重置
        GameSDKManager.s_instance.HideBanner();
        SceneOperator.GotoScene("Loading");
    }


    IEnumerator ReleasePlayPrize(float delay)
    {
        yield return new WaitForSeconds(delay);
        isPlayGift = false;
    }

    public void ClickBtnPrizeBegan()
    {
        UIBaseManager.MakeBtnScale(btnPrize, true);

    }

    public void ClickBtnPrizeCancel()
    {
        UIBaseManager.MakeBtnScale(btnPrize, false);
    }


    protected void ShowPlayPrizeProm()
    {
        UIBaseManager.PushBorder("palPlayPrizeProm", BorderShowMode.scaleUp);
    }


    public void ClickBtnPlayPrizeSure()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // Charges the price only on confirmation. The prompt was opened only after the balance
        // check in ClickBtnPrize.
        GameDataManager.ChangeDiamond(-GameConfig.payForGiftGameOnce);
        StartPrizeGame();
    }

    public void ClickBtnPlayPrizeCancel()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // Cancelling just closes the prompt; no diamonds change.
        UIBaseManager.PopBorder();
    }


    /// <summary>
    /// Looks up the guide's own train button each time, since it sits under btmTrainingGuid rather
    /// than in a field.
    /// </summary>
    public void ClickBtnTrainGuidBegan()
    {
        Button trainButton = btmTrainingGuid.transform.Find("btnTrain").GetComponent<Button>();
        UIBaseManager.MakeBtnScale(trainButton, true);
    }

    public void ClickBtnTrainGuidCancel()
    {
        Button trainButton = btmTrainingGuid.transform.Find("btnTrain").GetComponent<Button>();
        UIBaseManager.MakeBtnScale(trainButton, false);
    }


    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        TextObj.SetActive(false);
    }


}
