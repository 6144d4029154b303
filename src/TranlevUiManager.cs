/*
 * Drives the training level screen. On enable it sets up the mask and particles, hides the banner
 * and builds the map through TrainLeveBtnManager. After a delay it opens the level entry panel if
 * a start callback is pending, and it runs the equipment push check; both wait while certain
 * panels are on top. The entry panel shows the three star score targets and swaps its play button
 * for a video button when strength is empty. Playing spends one strength, flies an icon into the
 * panel and loads the loading scene. The isPlaying, isViewVideo and isClickChestView flags block
 * repeated taps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TranlevUiManager : MonoBehaviour
{
    public Image palMask;
    public GameObject palEnterLevel;
    public BuyEquipPush buyEquipPush;
    public Image palPrepareMask;
    public TrainLeveBtnManager levBtnManager;
    public TopUiManager topUiManager;
    private bool isPlaying;

	private bool isViewVideo;

	public bool isClickChestView;

    public static TranlevUiManager m_TranlevUiManager = null;
    /// <summary>
    /// The first instance becomes the static one; any later instance destroys its own object.
    /// </summary>
    void Awake()
    {
        if (m_TranlevUiManager == null)
        {
            m_TranlevUiManager = this;
        }
        else if (m_TranlevUiManager != null)
        {
            Destroy(gameObject); 
        }
    }
    public bool isHightlight=true;
    void OnEnable()
    {
        
        UIBaseManager.UiInit(palMask);
        isPlaying = false;
		isViewVideo = false;
      
        var gos = new System.Collections.Generic.List<GameObject>();
        gos.Add(transform.Find("tx_gk_mb").gameObject);
        UIBaseManager.SetParticles(gos);
        UIBaseManager.HideParticles(false);
        GameSDKManager.s_instance.HideBanner();
        levBtnManager.OnEnableProc();
		// Recaptured on each enable after the map is built, and read through GetInitLevBorderPos.
		initLevBorderPos = this.palEnterLevel.transform.localPosition;
        if (GameDataManager.isNewTraining)
        {
            // With new progress, a mask blocks input for 1.2 seconds while the flag slides and the
            // chest is granted, before the entry panel can open.
            palPrepareMask.gameObject.SetActive(true);
            StartCoroutine(CheckNextCallback(1.2f));
        }
        else
        {
            StartCoroutine(CheckNextCallback(0));
        }
        StartCoroutine(CheckPushDelay(0.8f));
    }
    void OnDisable()
    {
        UIBaseManager.OnDisableProc();
    }

    /// <summary>
    /// Polls every 0.1 seconds while the double-reward ad panel or the equipment push panel is the
    /// current border, so the entry panel never opens over them. Otherwise, if a start callback is
    /// pending, it opens the entry panel and marks the callback done.
    /// </summary>
    IEnumerator CheckNextCallback(float delay)
    {
        yield return new WaitForSeconds(delay);
        palPrepareMask.gameObject.SetActive(false);
        BorderInfo info = UIBaseManager.GetCurBorderInfo();
        if (info != null)
        {
            if (info.name == "palAdvForDouble" || info.name == "palPushBuyEquip")
            {
                StartCoroutine(CheckNextCallback(0.1f));
            }
            else
            {
                if (UIBaseManager.IsNeedStartCallBack())
                {
                    ClickBtnLeveBorder();
                    UIBaseManager.ExecNeedStartCallBackEnd();
                }
            }
        }
        else
        {
            if (UIBaseManager.IsNeedStartCallBack())
            {
                ClickBtnLeveBorder();
                UIBaseManager.ExecNeedStartCallBackEnd();
            }
        }
        yield break;
    }

    /// <summary>
    /// Uses the same polling but waits only on the double-reward ad panel, then asks buyEquipPush
    /// whether to show.
    /// </summary>
    IEnumerator CheckPushDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        BorderInfo info = UIBaseManager.GetCurBorderInfo();
        if (info != null)
        {
            if (info.name == "palAdvForDouble")
            {
                StartCoroutine(CheckPushDelay(0.1f));
            }
            else
            {
                buyEquipPush.CheckPush();
            }
        }
        else
        {
            buyEquipPush.CheckPush();
        }
        yield break;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            palMask.gameObject.SetActive(false);//避免意外点击是以为当前界面覆盖中导致退回不到关卡选择界面bug
            UIBaseManager.EspaseProc();
        }
    }
    public void ClickBackBtn()
    {
        UIBaseManager.BackAndHideCvs();
    }
    public void ClickEquipShopBtn()
    {
        UIBaseManager.PushAndGotoCvs("cvsEquipShop");
    }

    /// <summary>
    /// Ignored once playing has begun. Play starts only if the equipment limit for the level's
    /// distBridle value is met, while the statistics call runs on every tap that gets this far.
    /// </summary>
    public void ClickPlayBtn()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        if (isPlaying)
        {
            return;
        }
        GameLevData levData = GameDataManager.GetGameLevData();
        int limitPower = EquipDataManager.GetEquipPowerLimit(levData.distBridle);
        if (UIBaseManager.CheckMeetEquipLimit(limitPower,this))
        {
            GoPlayGame();
        }
		Android_Unity_Ads.m_Android_Unity_Ads.TDstatisticsStart (GameDataManager.curTrainLevel.ToString (), null, null, null);
		Debug.Log("关卡" + GameDataManager.curTrainLevel);
    }

    public void CloseEnterLevel()
    {
        palMask.gameObject.SetActive(false);
        UIBaseManager.RemoveBorder("palEnterLevel");
        UIBaseManager.HideParticles(false);
    }

    /// <summary>
    /// Spends one strength if it can and starts the transition, recording a cost of price over
    /// count from the first strength offer. Without strength it opens the strength purchase
    /// instead.
    /// </summary>
    public void GoPlayGame()
    {
        if (CDManager.CastOneStrenth())
        {
            isPlaying = true;
            topUiManager.BeginCheckStrenthRestroe();
            ShowPlayTraining();

            //统计关卡
           StrengthData strength = RechargeDataManager.GetStrengthData(0);
           float cost = strength.price / strength.count;
           UmengTrack.Track(UmengTrack.TRACK_ID.UseProp, 1, "strenth", string.Empty, cost, 0);
        }
        else
        {
            topUiManager.ClickBtnStrength();
        }

    }

	/// <summary>
	/// The video path skips the strength cost and goes straight to the loading scene.
	/// </summary>
	public void ViewVedioForTrainSuccess()
	{
		isViewVideo = false;
		GameLevTargetManager.ResetTargetData();
		string sceneName = "loading";
		SceneOperator.GotoScene(sceneName);
	}
	/// <summary>
	/// Floats a prompt image 50 units above the video button and destroys it after 3 seconds.
	/// </summary>
	public void ViewVedioForTrainFailed()
	{
		isViewVideo = false;
		Button bt = palEnterLevel.transform.Find ("btnPlayWithVedio").GetComponent<Button> ();
		Vector3 initPos = bt.transform.localPosition + new Vector3 (0, 50, 0);
		Image btmTicket =UIBaseManager.ImageArrMoveUp ("imgFlagProm", bt.transform.parent,50,true,initPos);
		GameObject.Destroy (btmTicket.gameObject,3);
	}
	/// <summary>
	/// isViewVideo is set in adHd and cleared by the success and failure callbacks, so taps in
	/// between are ignored.
	/// </summary>
	public void ClickPlayWithVedioBtn()
	{
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		if (isViewVideo)
		{
			return;
		}
		Android_Unity_Ads.ShiPin_Id = 5;
		Android_Unity_Ads.ShiPinShow();
	}

	public void adHd()
	{
		isViewVideo = true;
		int ret=GameSDKManager.s_instance.CanShowVideo();
		GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTrain, this, ret);
	}

    /// <summary>
    /// The icon flight takes 0.5 seconds and the sound plays at 0.5 seconds; the particle shows at
    /// 0.8 seconds and the scene changes 0.8 seconds after that.
    /// </summary>
    public void ShowPlayTraining()
    {
        Image src = topUiManager.btnStrength.transform.Find("imgStrength").GetComponent<Image>();
        GameObject target = palEnterLevel.transform.Find("btnPlay").Find("imgStrength").gameObject;

        UIBaseManager.CloneFlyToTargetObj(src.gameObject, target, this,0.5f);
        StartCoroutine(MusicManager.PlaySoundWithEvent(0.5f, SoundEvent.classicCupAppear));
        StartCoroutine(PlayGameDealy(0.8f));
    }

    IEnumerator PlayGameDealy(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject particle = palEnterLevel.transform.Find("btnPlay").Find("imgStrength").Find("tx_dz_hs").gameObject;
        particle.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        GameLevTargetManager.ResetTargetData();
        string sceneName = "loading";
        SceneOperator.GotoScene(sceneName);
        yield break;
    }
    //刷新关卡数据
    public void ResfreshLeveBorder()
    {
        GameLevData gameLevData = GameDataManager.GetGameLevData();
        Text txtLev = this.palEnterLevel.transform.Find("txtLev").GetComponent<Text>();
        txtLev.text = 
            "阶段 " + GameDataManager.curTrainLevel.ToString();
        for (int i = 1; i <= 3; i++)
        {
            string starHost = "imgBtmStar" + i;

            GameObject starNeed = this.palEnterLevel.transform.Find(starHost).gameObject;
            starNeed.transform.Find("txtScoreNeed").GetComponent<Text>().text=gameLevData.gameTargetList[i - 1].passData.ToString(); 
        }
        Button btnPlay=this.palEnterLevel.transform.Find("btnPlay").GetComponent<Button>();
        Button btnPlayWithVedio = this.palEnterLevel.transform.Find("btnPlayWithVedio").GetComponent<Button>();
        btnPlay.gameObject.SetActive (true);
        btnPlayWithVedio.gameObject.SetActive (false);

		if (GameDataManager.strenth <= 0)
		{
			int ret=GameSDKManager.s_instance.CanShowVideo();
			if( ret!=0)
			{
				btnPlay.gameObject.SetActive (false);
				btnPlayWithVedio.gameObject.SetActive (true);
			}
		}
    }
    /// <summary>
    /// Refreshes the panel, pushes it flying in from the top and then triggers the ad call.
    /// </summary>
    public void ClickBtnLeveBorder()
    {
        ResfreshLeveBorder();
        this.palMask.gameObject.SetActive(true);
        UIBaseManager.ShowParticles(false);
        UIBaseManager.PushBorder("palEnterLevel", BorderShowMode.flyFromTop);
		Android_Unity_Ads.ChaPing_Id = 1002;
		Android_Unity_Ads.ChaPingShow();
    }
    public void ClickCloseLeveBorder()
    {
        // Blocked once play has started, so the panel cannot close during the transition.
        if (isPlaying)
        {
            return;
        }
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        this.palMask.gameObject.SetActive(false);
        UIBaseManager.PopBorder();
        UIBaseManager.HideParticles(false);
    }

	public void ClickChestView(int chestId)
	{
		if (isClickChestView) {
					return;
		}
		// The lock is released by UnlockView after 1.5 seconds, so rapid taps open only one
		// preview.
		isClickChestView = true;
		StartCoroutine (UnlockView ());
		ChestData chestData = ChestDataManager.GetChest(chestId);
		GameObject gb=UIBaseManager.PushNewBorder("palShowChest", transform.parent, BorderShowMode.scaleUp);
		ChestPreview cp = gb.GetComponent<ChestPreview> ();
		cp.SetPreview (chestData);
	}

	IEnumerator UnlockView()
	{
		yield return new WaitForSeconds (1.5f);
		isClickChestView = false;
	}

	Vector3 initLevBorderPos=new Vector3();
	public Vector3 GetInitLevBorderPos()
	{
		return this.initLevBorderPos;
	}
}
