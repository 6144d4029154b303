/*
 * Drives the mission-mode game screen: showing level targets, pass/fail results, the countdown and
 * the exit paths. AwakeProc finds the scene initializer, GameControl and the pause and finish
 * panels, so it must run before StartProc, which builds the panels and reads their positions.
 * During play, BeginRefreshLastTime starts a countdown display that redraws itself every 0.2
 * seconds. Its colour changes as time runs out, and it starts a one-time warning fade and a
 * one-time sound. The back, shop and restart handlers hide ads and reset music before leaving;
 * back and shop also mark the game as over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MissionUiControl : GameUiManger {
	
	/// <summary>
	/// Captured from palFinish in InitFinishBorder, keeping the finish panel's starting local
	/// position.
	/// </summary>
	private Vector3 initFinishPos;
	public Image imgCutdown;
	private Text txtCutdown;
	public Image imgTimeOutFade;
	public Text txtArrowCount;
	public ExcetingUi excetingUi;
	/// <summary>
	/// Guards the countdown sound so it plays once; it is set in RefreshLastTime and never cleared
	/// in this class.
	/// </summary>
	private bool isCutdown;

	// Use this for initialization
	private void Awake () {
		AwakeProc();
	}
	
	/// <summary>
	/// Finds the scene initializer by the object name "SenceInit" and takes GameControl from its
	/// gameController. The pause and finish panels are looked up under cvsPause.
	/// </summary>
	protected override void AwakeProc() {
		UIBaseManager.UiInit(null);
		gameSenceInitor = GameObject.Find ("SenceInit").GetComponent<GameSenceInitor> ();
		isGameUiClick = false;
		gameControl = gameSenceInitor.gameController.GetComponent<GameControl>();
		sizeScreen.x = Screen.width;
		sizeScreen.y = Screen.height;
		
		passCount = 0;
		// Color is a struct, so it is copied, its alpha is zeroed and it is assigned back; the
		// mask starts fully transparent but keeps its RGB.
		Color tmpColor = panelMask.color;
		tmpColor.a = 0f;
		panelMask.color = tmpColor;
		
		
		cvsGame = GameObject.Find ("cvsGame");
		palPause = cvsPause.transform.Find ("palPause").gameObject;
		palFinish = cvsPause.transform.Find ("palFinish").gameObject;
	}
	// Use this for initialization
	void Start () {
		StartProc();
	}
	
	/// <summary>
	/// initPausePos is read before the panels are rebuilt. InitFinishBorder fills the finish target
	/// rows before RefreshPassTargetFinishBoder marks the passed ones. The help panel shown here is
	/// hidden again by PromMissionTarget after a 1 s delay plus a further 1 s.
	/// </summary>
	protected override void StartProc() {
		initPausePos = palPause.GetComponent<RectTransform> ().localPosition;
		InitFinishBorder();
		InitPauseBorder();
		reflushPauseBoder();
		RefreshPassTargetFinishBoder();
		LoadSelfHead();
		LoadGameBorder();
		CheckIsTryEquip();
		InitPropPal();
		ReflushTargetHelpBorder(true);
		
		StartCoroutine(PromMissionTarget(1.0f));
		GameSDKManager.s_instance.ShowBannerToTop(false);
	}
	
	// Update is called once per frame
	void Update () {
		UpdateProc();
	}
	
	protected override void reflushPauseBoder() {
		ReflushPauseBoderForPassTarget();
	}
	
	protected override void reflushFinishBoder() {
		RefreshPassTargetFinishBoder();
	}
	
	/// <summary>
	/// Any status other than success or fail is shown as paused. isFail is false only in that
	/// paused branch and is passed to IsPassTarget. Rows imgBtmTarget1..N that count as passed get
	/// the renwu_2 sprite. Rows that did not pass are left untouched, so an icon set earlier stays.
	/// </summary>
	private void RefreshPassTargetFinishBoder() {
		bool isFail = true;
		
		Text txtResult = palFinish.transform.Find("txtResult").GetComponent<Text> ();
		if (gameControl.getShootStatus () == ShootStatus.Sucess) {
			txtResult.text = "通过";
			txtResult.color = new Color(83f/255f, 1f, 0f, 1f);
		} else if (gameControl.getShootStatus () == ShootStatus.Fail) {
			txtResult.text = "失败";
			txtResult.color = new Color (0f, 113f/255f, 208f/255f, 1f);
			isFail = true;
		} else {
			txtResult.text = "暂停";
			txtResult.color = new Color (1f, 1f, 1f, 1f);
			isFail = false;
		}
		
		
		int targetPassCount = 0;
		int targetCount = GameLevTargetManager.GetTargetCount ();
		for (int i = 0; i < targetCount; ++i) {
			string strBtmTarget = "imgBtmTarget" + (i + 1);
			Image imgTargetPass = palTargetInFinish.transform.Find (strBtmTarget).Find ("imgTargetPass").gameObject.GetComponent<Image> ();

			if (GameLevTargetManager.IsPassTarget(i, isFail)) {
				++targetPassCount;
				imgTargetPass.overrideSprite = Resources.Load (UIBaseManager.GetUiSpritePath("mission/renwu_2"), typeof(Sprite)) as Sprite;
			}
		}
	}
	
	
	protected override void LoadGameBorder() {
		LoadMissionGameData ();
	}
	
	
	/// <summary>
	/// The challenge number shown is id + 1, so id 0 displays as 1.
	/// </summary>
	private void LoadMissionGameData() {
		GameLevData levData = GameDataManager.GetGameLevData();
		
		txtLev.text = "挑战"+(levData.id + 1);
		txtTarget.text = 0 + "";
		
		// Three fixed slots, imgTarget1..3, exist; any slot beyond the level's target count is
		// hidden. For example, with 2 targets imgTarget3 is turned off.
		for (int i = 1; i <= 3; ++i) {
			string strImgTarget = "imgTarget" + i;
			GameObject imgTarget = palMission.transform.Find (strImgTarget).gameObject;
			if (i <= levData.gameTargetList.Count) {
				imgTarget.SetActive (true);
				imgTarget.GetComponent<Image>().overrideSprite = Resources.Load (UIBaseManager.GetUiSpritePath("mission/renwu_1"), typeof(Sprite)) as Sprite;
			} else {
				imgTarget.SetActive (false);
			}
		}

		Image imgBoldScore = btmGameData.transform.Find ("palTagetScore").GetComponent<Image> ();
		Text txtGiveScore = imgBoldScore.transform.Find ("txtTargetDesc2").GetComponent<Text> ();
		txtGiveScore.text = " / " + levData.gameTargetList.Count;
		RefreshTargetComplete();

		Image imgHead = btmGameData.transform.Find("imghead").GetComponent<Image> ();
		// The player's head image is refreshed only when the SDK reports a Google login.
		if (GameSDKManager.s_instance.isGoogleLogin) {
			UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead);
		}
		
		ResetDistanceShow (levData.distBridle);
	}
	
	
	/// <summary>
	/// Hides the banner and any native ad, and switches back to background track 0. It then checks
	/// for an async load of cvsMissionSelect, tracks a level event, and sets the status to gameOver
	/// last.
	/// </summary>
	public override void BackUiLayer () {
		GameSDKManager.s_instance.HideBanner();
		
		isCancleNative = true;
		if (isShowNative) {
			HideNativeAdv();
		}
		
		MusicManager.StopMusic();
		MusicManager.PlayBGM(0);
		
		gameControl.CheckHasAsync("cvsMissionSelect");
		UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID, string.Empty, 0f, 0f);
		gameControl.setShootStatus (ShootStatus.gameOver);
	}
	

	protected void InitFinishBorder() {
		initFinishPos = palFinish.GetComponent<RectTransform> ().localPosition;
		SetTargetBorder (palTargetInFinish);
	}
	

	protected override void SetTargetBorder(Image palTarget) {
		SetTargetBorderForPassMode (palTarget);
	}
	
	
	/// <summary>
	/// Target i fills row imgBtmTarget(i+1) with its description and pass value. Rows past the
	/// target count are not touched here.
	/// </summary>
	protected void SetTargetBorderForPassMode(Image palTarget) {
		int targetCount = GameLevTargetManager.GetTargetCount();
		for (int i = 0; i < targetCount; ++i) {
			GameTargetData targetData = GameLevTargetManager.GetTargetConf(i);
			
			string strBtmTarget = "imgBtmTarget" + (i + 1);
			Image imgBtmTarget = palTarget.transform.Find (strBtmTarget).gameObject.GetComponent<Image>();
			imgBtmTarget.gameObject.SetActive(true);

			Text txtTarget = imgBtmTarget.transform.Find("txtTarget").gameObject.GetComponent<Text>();
			txtTarget.text = GameLevTargetManager.GetTargetDesc(targetData);
			
			Text txtTargetData = imgBtmTarget.transform.Find("txtTargetData").gameObject.GetComponent<Text>();
			GameTargetData gamedata = GameLevTargetManager.GetTargetConf(i);
			txtTargetData.text = gamedata.passData.ToString();
		}
	}
	
	
	
	
	/// <summary>
	/// Hides the arrow count and shows the countdown. The first text is the whole-second cast of
	/// cutDownTime, truncated, so 30.9 shows as 30. The refresh loop starts after 0.2 s, and
	/// RushProm slides the panels in after 1 s.
	/// </summary>
	public void BeginRefreshLastTime() {
		excetingUi.gameObject.SetActive (true);
		txtArrowCount.gameObject.SetActive (false);
		
		imgCutdown.gameObject.SetActive(true);
		txtCutdown = imgCutdown.transform.Find ("txtCutdown").GetComponent<Text>();
		txtCutdown.text = ((int)((MissionController)gameControl).cutDownTime).ToString();
		
		Invoke("RefreshLastTime",0.2f);
		
		StartCoroutine(RushProm(1f));
	}
	
	/// <summary>
	/// Remaining time is floor(cutDownTime - lastCutDownTime), clamped to 0. With cutDownTime 30,
	/// 15 or more is cyan, 5 to 14 is yellow, and below 5 is red. The first red refresh sets
	/// isTimeCritical and starts the fade, and at 2 or less the sound plays once.
	/// </summary>
	private void RefreshLastTime() {
		int curlastTime = Mathf.FloorToInt(gameControl.cutDownTime - ((MissionController)gameControl).lastCutDownTime);
		if (curlastTime < 0) {
			curlastTime = 0;
		}
		txtCutdown.text = curlastTime.ToString();
		if (curlastTime >= gameControl.cutDownTime / 2.0f) {
			txtCutdown.color = new Color(37.0f/ 255f, 224.0f/255f, 237.0f/255f);
		} else if (curlastTime >= 5) {
			txtCutdown.color = new Color (233.0f/255f, 204.0f/255f, 0f);
		} else {
			if (!gameControl.isTimeCritical) {
				gameControl.isTimeCritical = true;
				AimTimeCritica();
			}
			
			txtCutdown.color = new Color (235.0f/255f, 47.0f/255f, 10.0f/255f);
			if (curlastTime <= 2 && !isCutdown) {
				isCutdown = true;
				MusicManager.PlaySoundWithEvent(SoundEvent.cutdown);
			}
		}
		// Reschedules itself on every pass; nothing in this class cancels the loop.
		Invoke("RefreshLastTime",0.2f);
	}
	
	/// <summary>
	/// Each cycle fades the overlay in over 0.375 s and out over 0.375 s, 0.75 s in all. Seven
	/// loops last about 5.25 s, and the sequence is killed automatically when done.
	/// </summary>
	public void AimTimeCritica() {
		imgTimeOutFade.gameObject.SetActive (true);
		
		Tween headMoveTw = imgTimeOutFade.DOFade (1.0f, 0.375f);
		headMoveTw.SetEase(Ease.OutQuad);
		
		Tween headscaleTw = imgTimeOutFade.DOFade (0f, 0.375f);
		headscaleTw.SetEase(Ease.OutQuad);
		
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (headMoveTw);
		mySequence.Append (headscaleTw);
		mySequence.SetLoops (7);
		mySequence.SetAutoKill ();
	}
	
	
	/// <summary>
	/// Resumes the target's movement and shows a prompt if the bow is not in range.
	/// </summary>
	public override void BeginGame() {
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		gameControl.bridle.GetComponent<BridleManager> ().movement.GetComponent<TargetMovement> ().ResumeMove ();
		if (!gameControl.isBowInRange) {
			BowOutRangePrompt();
		}
	}



	/// <summary>
	/// Target flags are numbered from 1, so index is shifted by one.
	/// </summary>
	public override void ShowPassTarget(int index, int order = 0) {
		++passCount;
		RefreshMissionTargetFlag (index + 1);
		RefreshTargetComplete();
		ShowPassMissionTarget (index, order);
	}
	
	/// <summary>
	/// Target progress is reset before the Loading scene is entered.
	/// </summary>
	public override void ClickBtnRestart() {
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		GameLevTargetManager.ResetTargetData();
		
		
		isCancleNative = true;
		if (isShowNative) {
			HideNativeAdv();
		}
		SceneOperator.GotoScene("Loading");
	}
	
	
	public GameObject palWaitinigRestart;
	private bool isWaitRestart;
	public void WaitingForRestart() {
		isWaitRestart = true;
		palWaitinigRestart.SetActive (true);
		
	}
	/// <summary>
	/// Rotates the waiting icon about the negative z axis at 360 degrees per second of deltaTime,
	/// one turn per second when called every frame.
	/// </summary>
	protected void WaitRestart() {
		palWaitinigRestart.transform.Find ("waiting").transform.RotateAround (transform.position, Vector3.forward * (-1), 360 * Time.deltaTime);
	}
	
	/// <summary>
	/// Runs the same steps as BackUiLayer, and also pushes cvsEquipShop onto the UI stack.
	/// </summary>
	public void ClickGotoShop() {
		GameSDKManager.s_instance.HideBanner();
		
		isCancleNative = true;
		if (isShowNative) {
			HideNativeAdv();
		}
		
		MusicManager.StopMusic();
		MusicManager.PlayBGM(0);
		
		gameControl.CheckHasAsync("cvsMissionSelect");
		UIBaseManager.PushUiName("cvsEquipShop", false);
		UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID, string.Empty, 0f, 0f);
		gameControl.setShootStatus (ShootStatus.gameOver);
	}
	
	private bool isShowTargetPercent = false;
	/// <summary>
	/// Toggles the target help panel using isShowTargetPercent.
	/// </summary>
	public void ClickBtnTargetPercentHelp() {
		if (!isShowTargetPercent) {
			CancelButtonClicked();
			MusicManager.PlaySoundWithEvent(SoundEvent.clickPanel);
			ReflushTargetHelpBorder(true);
			isShowTargetPercent = true;
		} else {
			ClickBtnCloseTargetPercentHelp();
		}
	}
	
	public void ClickBtnCloseTargetPercentHelp() {
		CancelButtonClicked();
		MusicManager.PlaySoundWithEvent(SoundEvent.clickPanel);
		Transform palTargetHelp = GetGameDataBorder().transform.Find("palTarget");
		palTargetHelp.gameObject.SetActive(false);
		isShowTargetPercent = false;
	}
	
	/// <summary>
	/// Passes isFail false, unlike the finish panel. Progress is rounded, so 3.6 with passData 10
	/// reads "4/10". With isShow false, visibility is left as it is, but the rows are still
	/// refreshed.
	/// </summary>
	public void ReflushTargetHelpBorder(bool isShow = true)
	{
		int targetCount = GameLevTargetManager.GetTargetCount();
		Transform palTargetHelp = GetGameDataBorder().transform.Find("palTarget");
		if (isShow) {
			palTargetHelp.gameObject.SetActive(true);
		}
		
		for (int i = 0; i < targetCount; ++i) {
			string strBtmTarget = "imgBtmTarget" + (i + 1);
			Transform imgBtmTarget = palTargetHelp.transform.Find(strBtmTarget);
			Image imgTargetPass = imgBtmTarget.Find ("imgTargetPass").gameObject.GetComponent<Image> ();
			if (GameLevTargetManager.IsPassTarget(i, false)) {
				imgTargetPass.overrideSprite = Resources.Load (UIBaseManager.GetUiSpritePath("mission/renwu_2"), typeof(Sprite)) as Sprite;
			}
			
			imgBtmTarget.gameObject.SetActive(true);
			GameTargetData targetData = GameLevTargetManager.GetTargetConf(i);
			Text txtTarget = imgBtmTarget.Find("txtTarget").GetComponent<Text>();
			txtTarget.text = GameLevTargetManager.GetTargetDesc(targetData);
			
			Text txtTargetData = imgBtmTarget.Find("txtTargetData").GetComponent<Text>();
			txtTargetData.text = Mathf.Round(GameLevTargetManager.GetPercentData(i)) + "/" + targetData.passData;
		}
	}
	

	/// <summary>
	/// Moves the excitement UI and the countdown image to their local origin over 1 s.
	/// </summary>
	protected IEnumerator RushProm(float delay) {
		yield return new WaitForSeconds(delay);
		
		Tween twMoveEceting = excetingUi.transform.DOLocalMove (new Vector3 (0f, 0f, 0f), 1.0f);
		Tween twImgTime = imgCutdown.transform.DOLocalMove(new Vector3(0f,0f,0f),1.0f);

	}
	
	protected IEnumerator PromMissionTarget(float delay) {
		yield return new WaitForSeconds(delay);
		
		//显示目标任务
		Transform palTarget = GetGameDataBorder().transform.Find("palTarget");
		StartCoroutine(UIBaseManager.HideObjDelay (1.0f, palTarget.gameObject));
		
		//问号按钮进入
		Tween twMove = btnHelp.transform.DOLocalMove(new Vector3(), 1.0f);
	}
	
	public GameObject btnHelp;
	
	/// <summary>
	/// Creates a flying "+N" label that heads to offsetCutDown over 1.5 s; for example, 5 shows
	/// "+5".
	/// </summary>
	public void AddExtralTime(int addTime) {
		string visualTime = "+" + addTime;
		UIBaseManager.CreateFlyToTargetObjNoScale("extralTime", btmGameData.transform.Find ("offsetCutDown").gameObject, this, visualTime, cvsGame.transform, 1.5f, true);
	}
}
