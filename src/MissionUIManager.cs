using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using System.Linq;

public class MissionUIManager : MonoBehaviour
{

    public GameObject contentMissions;
    public GameObject missionItem;

    public GameObject txtAllMissionFinished;

    public GameObject imgAwardModel;
    public GameObject imgStrenthModel;

    public Canvas cvsMission;

    public Text txtGold;
    public Text txtExp;
    public Text txtTicket;
    public Image palPayForSkip;
    public Image palMask;
    public Image palMaskMission;
    public Image palAdv;
    public int curIndex = 0;
    public Button btnAdvForFlush;
    public Button btnSkipAdv;
    public TopUiManager topUiManager;
    public Text txtComplete;

    public BuyEquipPush buyEquipPush;

    public Image btmMissionCD;
    public Button btnAdvForChallengeCD;
    public Button btnPayForChallengeCD;

    bool isSkiping = false;
    bool isRefreshinging = false;

    public EquipUnlockEvent equipUnlockEvent;

    Vector3 posPalSkip;

    List<Tween> listTween;
    List<GameObject> listImgAward;

    //当前任务池id
    List<int> curMissionsPool;

	void OnEnable()
    {
        InitUi();
    }

    private void OnDisable()
    {
        UIBaseManager.OnDisableProc();
    }

    void InitUi()
    {
        UIBaseManager.UiInit (palMask);
        isSkiping = false;
        isRefreshinging = false;
       

        posPalSkip = palPayForSkip.transform.localPosition;

        listTween = new List<Tween>();
        listImgAward = new List<GameObject>();

        

        if(CDManager.CheckChallengeInCD())
        {
            BeginRefreshChallengeCD();
        }
        else
        {
            curMissionsPool = MissionDataManager.GetCurMissionsPool();
            btmMissionCD.gameObject.SetActive(false);
            if (curMissionsPool.Count == 0)
            {
                MissionDataManager.GenerateBitchMission();
                curMissionsPool = MissionDataManager.GetCurMissionsPool();
            }

            LoadMissionItems();         
        }
        UIBaseManager.ShowBanner();

        StartCoroutine(CheckPushDelay(0.5f));

    }

    IEnumerator CheckPushDelay(float delay)
    {               
            yield return new WaitForSeconds(delay);

            buyEquipPush.CheckPush();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIBaseManager.EspaseProc();
            return;
        }

        //检查播放图标移动是否结束       
        for (int i = 0; i < listTween.Count; )
        {
            if (listTween[i].target == null)
            {
                Destroy(listImgAward[i]);
                listTween.RemoveAt(i);
                listImgAward.RemoveAt(i);
            }
            else
                i++;
        }
    }

    void CheckShowAdvButton()
    {
        if (!GameConfig.isTestData)
            return;

        int s_canShowAdv = GameSDKManager.s_instance.CanShowVideo();
        if (s_canShowAdv != 0)
        {
            btnSkipAdv.gameObject.SetActive(true);
        }
        else
        {
            btnSkipAdv.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 加载任务
    /// </summary>
    void LoadMissionItems()
	{        
        if (curMissionsPool.Count == 0)
            txtAllMissionFinished.SetActive(true);
        else
            txtAllMissionFinished.SetActive(false);

        if (GameConfig.isTestData)
        {
            CheckShowAdvButton();
        }

        for (int i = 0; i < contentMissions.transform.childCount; i++)
        {
            GameObject child = contentMissions.transform.GetChild(i).gameObject;
            Destroy(child);
        }

        SpriteFrameManager.ResetBatch();    

        for (int i = 0; i < curMissionsPool.Count; i++)
        {
            GameObject g = Instantiate(missionItem);
            g.transform.SetParent(contentMissions.transform, false);
            MissionItemManager missionItemManager = g.GetComponent<MissionItemManager> ();
            missionItemManager.SetMissionIdx(i);        

            SpriteAnimation spi = g.transform.Find("imgEffect").GetComponent<SpriteAnimation>();
            spi.InitSpriteFrame(SpriteFrameManager.missionTargetFrame, true, 15, 1);
            SpriteFrameManager.BatchAdd(spi);

            missionItemManager.SetItemContent();
        }

        SpriteFrameManager.BatchPlay();       
    }
        
    IEnumerator InitMissionEffectDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < curMissionsPool.Count; i++)
        {
        }
    }
    
	void RefreshCompleteCount()
	{
		int missionArrCount = MissionDataManager.GetMissionCount ();
		int cpmpleteCount = missionArrCount - MissionDataManager.GetUncompleteMissionCount ();
        txtComplete.text = cpmpleteCount.ToString() + "/" + missionArrCount.ToString();
	}
	/// <summary>
	/// 根据删除条目后修改 所有item的id
	/// </summary>
	/// <param name="index">Index.</param>
    public void ReOrderMissionItems(int index)
    {
        int idNumber = 0;
        for(int i = 0 ; i < contentMissions.transform.childCount ; i++)
        {
            if(index != i)
            {
                GameObject child = contentMissions.transform.GetChild(i).gameObject;
                MissionItemManager mim = child.GetComponent<MissionItemManager>();
                mim.SetMissionIdx(idNumber);
                idNumber++;
            }
        }                
    }

    void AwardDiamondeforeMission()
    {
        GameDataManager.ChangeDiamond(GameConfig.awardDiamPerMissionPool);
        Vector3 initPos = transform.localPosition;
        StartCoroutine(ShowAwardProcess(initPos,AwardType.diamond, GameConfig.awardDiamPerMissionPool));
    }

    //*****************************按钮点击函数***********************

    public void BackToMainMenu()
    {       
        UIBaseManager.BackAndHideCvs(false);
    }

	public void ReflushMissionsCallback()
	{
        CDManager.SetChallengeNoCd();
        MissionDataManager.GenerateBitchMission();
        curMissionsPool = MissionDataManager.GetCurMissionsPool();
        LoadMissionItems();

        CheckShowAdvButton();
        UmengTrack.Track(UmengTrack.TRACK_ID.MissionsRound, 0, "vedio_reflush", string.Empty, 0, 0);
    }

    public void ReflushMissionsFailedCallback()
    {
        UIBaseManager.PromptViewAdvFailed(btnAdvForFlush.gameObject);
        CheckShowAdvButton();
    }

    public void RefreshChallengeFailedCallback()
    {
        UIBaseManager.PromptViewAdvFailed(btnAdvForChallengeCD.gameObject);
        CheckShowAdvButton();
    }

    /// <summary>
    /// 提示获得奖励
    /// </summary>
	public void ShowReceiveReward()
    {
		Text receiveReward = ResourceManager.CreateUiObj ("txtGetReward").GetComponent<Text>();
        receiveReward.transform.SetParent(transform,false);        
        Sequence seq = DOTween.Sequence();

        receiveReward.gameObject.SetActive(true);
        receiveReward.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);


        Tween transfromt = receiveReward.transform.DOScale(1, 0.5f).SetUpdate(true).SetEase(Ease.InOutBack);
        Tween fade = receiveReward.DOFade(0, 1.5f).SetEase(Ease.InQuad);

        seq.Append(transfromt);
        seq.Append(fade);    
        seq.SetAutoKill();
        StartCoroutine(DeletetReceiveReward(receiveReward.gameObject));
	}

	IEnumerator DeletetReceiveReward(GameObject txtGetReward)
	{
		yield return new WaitForSeconds (2f);
		Destroy (txtGetReward); 
	}

    public void ViewAdvForReflushMissions()
    {
        List<int> missionId = MissionDataManager.GetCurMissionsPool();           
        bool judge = true;
        for (int i = 0; i < missionId.Count; i++)
        {      
            if (BitMapManager.GetBitmap
                (MissionDataManager.GetBitMaps(), missionId[i]))
            {
                judge = false;
                break;
            }

        }
        if (judge)
        {
            int s_canShowAdv = GameSDKManager.s_instance.CanShowVideo();
            if (s_canShowAdv != 0)
            {
                if (GameConfig.isUseSDK)
                {
                    GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForReflushMissionPool, this, s_canShowAdv);
                }
                else
                {
                    ReflushMissionsCallback();
                }
            }
            else
            {
                //tishi
                Vector3 String = btnAdvForFlush.transform.localPosition
                                            + new Vector3(50, 30);
                Image imgFlag = UIBaseManager.ImageArrMoveUp("imgFlagProm", btnAdvForFlush.transform.parent, 50, true, String);

                Destroy(imgFlag.gameObject, 3);

            }
        }
        else
        {
            ShowReceiveReward();
        }
      
    }

    public void UnEnableContentGrid()
    {
        if (GameConfig.gameName == "ArcheryBowMaster")
            contentMissions.GetComponent<GridLayoutGroup>().enabled = false;
        else
            contentMissions.GetComponent<VerticalLayoutGroup>().enabled = false;

        Invoke("EnableContentGrid", 0.6f);
    }

    void EnableContentGrid()
    {
        if (GameConfig.gameName == "ArcheryBowMaster")
            contentMissions.GetComponent<GridLayoutGroup>().enabled = true;
        else
            contentMissions.GetComponent<VerticalLayoutGroup>().enabled = true;
    }

    public void AwardGoldEvent(int index)
    {
        StartCoroutine(AwardGoldOneByOne(index));
    }

    /// <summary>
    /// 所有材料飞入动画结束事件(去除材料，更新界面)
    /// </summary>
    IEnumerator AwardGoldOneByOne(int index)
	{   
		int awardImgCount = 30;
        float flyDistance = Screen.height;
        float posXRange = Screen.width/2 - 10;
        MusicManager.PlaySoundWithEvent(SoundEvent.reward);  

        int awardGold = GameLevTargetManager.BalanceMissionReward(index); 

        MissionDataManager.RemoveMissionAfterAward(index);
        GameDataManager.ChangeGold(awardGold);
        //经验
        GameDataManager.ChangeExp(Mathf.FloorToInt(
            GameConfig.expMission * EquipDataManager.GetPropAdd(PropType.skill)));

		for (int i = 0; i < awardImgCount; i++)
		{
			GameObject imgAward = Instantiate(imgAwardModel);
			imgAward.transform.SetParent(cvsMission.transform, false);

			float initPosX = UnityEngine.Random.Range(-posXRange, posXRange);
            imgAward.transform.position= imgAward.transform.position+new Vector3(initPosX,0,0);

            float time = UnityEngine.Random.Range(0.3f, 0.8f);
			Tween a = imgAward.GetComponent<Image>().rectTransform.DOMoveY(-10, time).
											SetEase(Ease.Linear);
            listTween.Add(a);
            listImgAward.Add(imgAward);
            yield return null;
        }
    //------------------------------刷新界面------------------------
        //检测升级
        GameEventManager.CheckHasEvent(GameEventType.levup, this.GetComponent<LevelUpSubscriber>());
        txtGold.text = GameDataManager.gold.ToString();
        txtExp.text = GameDataManager.exp.ToString();
        //---------------------------------------------------------------
        UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 3, 
            string.Empty, string.Empty, awardGold, 0);

    }
//------------------------------充值事件---------------------------
    public void RecharSuccess(int index)
    {
        float flyDistance = -(float)(Screen.height / 2 + 10) / GameDataManager.screenScale.y;
        float posXRange = (Screen.width/2 - 10)/GameDataManager.screenScale.x ;
        int num = GameLevTargetManager.BalanceMissionAward(index);

        //经验获取
        GameDataManager.ChangeExp(Mathf.FloorToInt(
               GameConfig.expMission * EquipDataManager.GetPropAdd(PropType.skill)));
        
        txtExp.text = GameDataManager.exp.ToString();

        MusicManager.PlaySoundWithEvent(SoundEvent.reward);   
        //刷新数据
        GameLevData curMissionData = MissionDataManager.GetCurMissionData(index);

        //解决任务完成状态改变
        MissionDataManager.CheckMissionFinish(curMissionData.id);

        if(curMissionData.awardType == 2)
        {
            GameDataManager.ChangeDiamond(num);
            topUiManager.diamondShopUi.RechargeEvent();
        }
        else if (curMissionData.awardType == 1)
        {
            GameDataManager.ChangeGold(num);
            topUiManager.coinsShopUi.RechargeEvent();
        }
        else if(curMissionData.awardType == 3)
        {
            GameDataManager.ChangeStrenth(num);
            RechargeStrenthEvent();
        }

        MissionDataManager.RemoveMissionAfterAward(index);

        UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 3, 
            string.Empty, string.Empty, num, 0);
    }

    public void RechargeStrenthEvent()
    {
        StartCoroutine(RecharStrenthSuccess());
    }

    IEnumerator RecharStrenthSuccess()
    {      
        int awardImgCount = 50;
        float posXRange = (Screen.width/2 - 10)/GameDataManager.screenScale.x ;
        for (int i = 0; i < awardImgCount; i++)
        {
            GameObject imgAward = Instantiate(imgStrenthModel);
            imgAward.transform.SetParent(cvsMission.transform, false);
            float initPosX = UnityEngine.Random.Range(-posXRange, posXRange);
            imgAward.transform.localPosition += new Vector3(initPosX, 0, 0);
            float time = UnityEngine.Random.Range(0.3f, 0.8f);
            float posY = -Screen.height - 30;
            Tween t = imgAward.GetComponent<Image>().rectTransform.DOLocalMoveY(posY, time).
                                            SetEase(Ease.Linear);

            StartCoroutine(UIBaseManager.DestroyObjDelay(time + 0.1f, imgAward));
            yield return null;
        }    
    }

    public void showAwardTicket(Vector3 initPos)
    {
        StartCoroutine(ShowAwardTicketProcess(initPos));
    }


    IEnumerator ShowAwardTicketProcess(Vector3 initPos)
    {
        yield return null;
        Image btmTicket = UIBaseManager.ImageArrMoveUp("btmTicket", transform, 50, true, initPos);
        StartCoroutine(RemoveGmoAndGotoLoadingDelay(btmTicket.gameObject, 1.5f));
    }

    IEnumerator ShowAwardProcess(Vector3 initPos, AwardType type, int award)
    {
        yield return null;
        Image btmAward = UIBaseManager.AwardPromMoveUp(transform, 75, type, award, initPos);
        StartCoroutine(RemoveGmoAndGotoLoadingDelay(btmAward.gameObject, 1.5f));
        topUiManager.RereshCurrencyDelay(type);
    }

    public IEnumerator DestroyObjDelay(float delay, GameObject obj)
    {
        yield return new WaitForSeconds(delay);
        Destroy(obj);
    }

    IEnumerator RemoveGmoAndGotoLoadingDelay(GameObject gameObject, float delaytime)
    {

        yield return new WaitForSeconds(delaytime);
        Destroy(gameObject);

    }

    void Compelete()
    {
        UnityEngine.Debug.Log("tween compelete");
    }

    //*********************原价购买**************************
    public void ShowSkipPal()
    {
        palPayForSkip.gameObject.SetActive(true);
        Tween tw = palPayForSkip.GetComponent<Image>().rectTransform.DOLocalMoveY(0,0.5f)
                                    .SetEase(Ease.OutBack);
        palMaskMission.gameObject.SetActive(true);
        int s_canShowAdv = GameSDKManager.s_instance.CanShowVideo();
        if (s_canShowAdv != 0)//播放广告
        {
            palPayForSkip.transform.Find("palButton").Find("btnSkipAdv").gameObject.SetActive(true);
        }
        else
        {
            palPayForSkip.transform.Find("palButton").Find("btnSkipAdv").gameObject.SetActive(false);
        }
    }

    public void ClickSkipYes()
    {   
        if (isSkiping)
            return;
        isSkiping = true;
        StartCoroutine(RestroeSkipDelay(2f));     
        if (GameDataManager.ChangeGold(-GameConfig.skipDimondNeed))
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
            topUiManager.ReflushGold();
            ViewAdvForSkipMissionCallback();
        }
        else
        {
            
        }      

    }

    public void ClickSkipViewAdv()
    {
        if (isSkiping)
            return;
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        isSkiping = true;
        StartCoroutine(RestroeSkipDelay(2f));

        if (GameConfig.isUseSDK)
        {
            int s_canShowAdv = GameSDKManager.s_instance.CanShowVideo();
            
            GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForSkipMission,
                this, s_canShowAdv);
        }
        else
        {
            ViewAdvForSkipMissionCallback();
        }

    }

    public void ViewAdvForSkipMissionCallback()
    {
        GameLevData curMissionData = MissionDataManager.GetCurMissionData(curIndex);
        MissionDataManager.FinishOneMission(curMissionData.id);

        ReOrderMissionItems(curIndex);
        //刷新完成情况
        MissionDataManager.RemoveMissionAfterAward(curIndex);
        UnEnableContentGrid();

        txtGold.text = GameDataManager.gold.ToString();
        GameObject child = contentMissions.transform.GetChild(curIndex).gameObject;
        MissionItemManager mim = child.GetComponent<MissionItemManager>();
        mim.DeleteAfterFadeOut();
             
        Tween tw = palPayForSkip.GetComponent<Image>().rectTransform.DOLocalMoveY(posPalSkip.y, 0.5f)
            .SetEase(Ease.InBack);
        palMaskMission.gameObject.SetActive(false);
        CheckRefreshMission();

        UmengTrack.Track(UmengTrack.TRACK_ID.Missions, 0, 
            "skip", curMissionData.umengID, 0, 0);
        SpriteFrameManager.BatchPlay();
        CheckShowAdvButton();
        MissionDataManager.SkipAMission();
    }

    /// <summary>
    /// 看广告跳过任务视频播放失败
    /// </summary>
    public void SkipMissionFailedCallback()
    {
        UIBaseManager.PromptViewAdvFailed(btnSkipAdv.gameObject);
        CheckShowAdvButton();
    }

    IEnumerator RestroeSkipDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isSkiping = false;
    }

    public void ClickSkipNo()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        Tween tw = palPayForSkip.GetComponent<Image>().rectTransform.DOLocalMoveY(posPalSkip.y, 0.5f)
            .SetEase(Ease.InBack);
        palMaskMission.gameObject.SetActive(false);
        SpriteFrameManager.BatchPlay();
    }

    void SelectButton(Button btn)
    {
        btn.transform.Find("imgSelect").gameObject.SetActive(true);
        btn.transform.Find("imgNameSelect").gameObject.SetActive(true);
        btn.transform.Find("imgMarkSelect").gameObject.SetActive(true);
    }
    void CancleSelectButton(Button btn)
    {
        btn.transform.Find("imgSelect").gameObject.SetActive(false);
        btn.transform.Find("imgNameSelect").gameObject.SetActive(false);
        btn.transform.Find("imgMarkSelect").gameObject.SetActive(false);
    }
    /// <summary>
    /// 看视频刷新任务按钮
    /// </summary>
    public void ClickBtnReflushBegan()
    {
        UIBaseManager.MakeBtnScale(btnAdvForFlush, true);
    }

    public void ClickBtnReflushCancel()
    {
        UIBaseManager.MakeBtnScale(btnAdvForFlush, false);
    }
    /// <summary>
    /// 看视频刷新任务按钮
    /// </summary>
    public void ClickBtnReflush()
    {
        int s_canShowAdv = GameSDKManager.s_instance.CanShowVideo();
        if (s_canShowAdv != 0)
        {
            GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForReflushMissionPool,
            this, s_canShowAdv);
        }
        else
        {
            UIBaseManager.PromptViewAdvFailed(btnAdvForFlush.gameObject);
        }
        
    }

    public IEnumerator RefreshMissionsDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ReflushMissionsCallback();
    }

    public void CheckRefreshMission()
    {

        if (MissionDataManager.GetCurMissionsPool().Count == 0)
        {
            if (MissionDataManager.GetCompleteCount() >= GameConfig.prepMissionCount)
            {
                CDManager.SetChallengeCd();
                StartCoroutine(ShowChallengeCD(1.5f));
            }
            else
                StartCoroutine(RefreshMissionsDelay(2f));
        }
        else
        {
            StartCoroutine(RepalyMissionTargetDelay(1.5f));
        }
    }

    void RefreshChallengeCdTime()
    {
        btmMissionCD.transform.Find("btmCD").Find("txtCd").GetComponent<Text>().text =
                                            CDManager.GetChanllengeCdTime();
    }

    IEnumerator ShowChallengeCD(float delay)
    {       

        yield return new WaitForSeconds(delay);

        BeginRefreshChallengeCD();

    }

    void BeginRefreshChallengeCD()
    {
        btmMissionCD.gameObject.SetActive(true);
        int b_canShowReflushAdv = GameSDKManager.s_instance.CanShowVideo();                                           
        if (b_canShowReflushAdv != 0)
        {
            btnAdvForFlush.gameObject.SetActive(true);
            btmMissionCD.transform.Find("btnRefreshWithAdv").gameObject.SetActive(true);
        }
        else
        {
            btnAdvForFlush.gameObject.SetActive(false);
            btmMissionCD.transform.Find("btnRefreshWithAdv").gameObject.SetActive(false);
        }

        RefreshChallengeCdTime();

        StartCoroutine(CheckChallengeCD(0.5f));
    }

    public void RefreshAfterUnlockCD()
    {       
        btmMissionCD.gameObject.SetActive(false);
        ReflushMissionsCallback();
    }

    IEnumerator CheckChallengeCD(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (CDManager.CheckChallengeInCD())
        {
            RefreshChallengeCdTime();
            StartCoroutine(CheckChallengeCD(0.5f));
        }
        else
        { 
            RefreshAfterUnlockCD();
        }
    }

    //***********************解除挑战************************
    public void ClickBtnPayRefresh()
    {
        if (isRefreshinging)
            return;

        isRefreshinging = true;
        StartCoroutine(UnlockRefreshFlag(1.5f));
       
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        if (GameDataManager.ChangeDiamond(-GameConfig.chalengeRefreshPay))
        {
            topUiManager.ReflushDiamond();
            RefreshAfterUnlockCD();
        }
        else
        {
            
        }   
    }

    public void ClickBtnAdvRefresh()
    {

        if (isRefreshinging)
            return;

        isRefreshinging = true;
        StartCoroutine(UnlockRefreshFlag(1.5f));  

        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        int s_canShowAdv = GameSDKManager.s_instance.CanShowVideo();       
        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForChallengeCD, this, s_canShowAdv);        
    }

    IEnumerator UnlockRefreshFlag(float delay)
    {
        yield return new WaitForSeconds(delay);
        isRefreshinging = false;
    }

	IEnumerator RepalyMissionTargetDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		 //动画播放
        SpriteFrameManager.BatchPlay(); 
	}

    public void CheckHasLevupEvent()
    {
        GameEventManager.CheckHasEvent(GameEventType.levup, this.GetComponent<LevelUpSubscriber>());
    }

    public void ClickBtnPayChallengeCDBegan()
    {
        UIBaseManager.MakeBtnScale(btnPayForChallengeCD, true);
    }

    public void ClickBtnPayChallengeCDCancle()
    {
        UIBaseManager.MakeBtnScale(btnPayForChallengeCD, false);
    }

    public void ClickBtnAdvChallengeCDBegan()
    {
        UIBaseManager.MakeBtnScale(btnAdvForChallengeCD, true);
    }

    public void ClickBtnAdvChallengeCDCancle()
    {
        UIBaseManager.MakeBtnScale(btnAdvForChallengeCD, false);
    }

    //***************************************************************

    public void GotoGame()
    {
        GameLevTargetManager.ResetTargetData();
        string sceneName = "Loading";
        SceneOperator.GotoScene(sceneName);
    }

    /// <summary>
    /// 判断当前的等级是否满足玩家的装备等级（装备的等级必须小于等于玩家的等级）
    /// </summary>
    /// <returns><c>true</c>, if player level enought was checked, <c>false</c> otherwise.</returns>
    public bool CheckPowerEnough()
    {
        //检测是否满足装备需求
        GameLevData level = GameDataManager.GetGameLevData ();
        int powerSate = EquipDataManager.GetEquipPowerLimit (level.distBridle);

		return UIBaseManager.CheckMeetEquipLimit (powerSate, this);
    }
}
