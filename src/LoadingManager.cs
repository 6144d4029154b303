/*
 * Drives the loading screen: on start it picks the next scene from game-data flags, runs a
 * data-initialization coroutine on first launch or reload, and starts an async scene load with
 * activation held back. Activation is released only when GameDataManager.isGameDataPrepare is set
 * and any native ad has finished (isShowNativeOver). LoadingUpdate turns elapsed time over
 * loadingTime into a percentage, holds it at 80% until CheckLoadFinish passes, and hides the
 * native ad once loadingTime has passed and data is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour {
	
	public GameObject txtLoding;
	public GameObject imgLoding2;
	public GameObject imgLoding3;
    public GameObject imgLoding4;
    public GameObject tips;

	private AsyncOperation async;
	/// <summary>
	/// Set at the end of StartProc; LoadingUpdate measures elapsed time from here.
	/// </summary>
	private float startTime;
	public float loadingTime = 3f;   //假装 loading 的时间

	/// <summary>
	/// Cleared in CheckNeedShowNative and set back in LoadingUpdate; GoToSenceSync will not
	/// activate the scene while it is false.
	/// </summary>
	protected bool isShowNativeOver = true;

    void Awake()
    {
		SetScreenResolution ();
		// Resets any value set in the Inspector back to 3 seconds.
		loadingTime = 3f;
    }

	void Start () {
		StartProc ();
	}

	/// <summary>
	/// Only when the game is already initialized does it show the native ad, blocking scene
	/// activation until LoadingUpdate hides it.
	/// </summary>
	protected bool CheckNeedShowNative()
	{
		if (GameDataManager.isGameInit) {
			isShowNativeOver = false;
			ShowNativeAdv ();
			return true;
		}
		return false;
	}

	public void ShowNativeAdv()
	{
        // Needs a sibling object named "palNative" with an Image, and a Canvas on the parent.
        Image palNative = transform.parent.Find("palNative").GetComponent<Image>();
        Canvas canvas =  transform.parent.GetComponent<Canvas>();
		UIBaseManager.ShowNativeAdv (palNative,canvas);
	}

	void TestNativePosition()
	{
		Image palNative = transform.parent.Find("palNative").GetComponent<Image>();
		Vector3 pos = palNative.rectTransform.anchoredPosition;
		Debug.LogWarning ("anchoredPosition.x=" + pos.x + ",anchoredPosition.y=" + pos.y + ",anchoredPosition.z=" + pos.z);
		Vector3 pos1 = palNative.transform.position;
		Debug.LogWarning ("position.x=" + pos1.x + ",position.y=" + pos1.y + ",position.z=" + pos1.z);
        Canvas canvas = transform.parent.GetComponent<Canvas>();
		Debug.LogWarning("referenceResolution.x=" + canvas.GetComponent<CanvasScaler>().referenceResolution.x
			+",referenceResolution.y=" + canvas.GetComponent<CanvasScaler>().referenceResolution.y);
		Debug.LogWarning ("Screen.width=" + Screen.width + ",Screen.height="+Screen.height);
	}


	protected void StartProc()
	{
        PreLoadLodingRes ();
		string nextSenceName = "";
		bool isUi = false;
		// On first launch or an unfinished reload, data is loaded here; players with isPassCourse
		// == 0 go to the game scene in course mode, and everyone else goes to the main menu as UI.
		if (GameDataManager.isGameInit ==false || GameDataManager.isReloadOver ==false ) {
            StartCoroutine (LoadingData ());
            if (GameDataManager.isPassCourse == 0) {
                GameDataManager.gameMode = GameMode.course;
                nextSenceName = SceneOperator.GetGameSceneName ();
            } else {
                nextSenceName = "cvsMainMenu";
                isUi = true;
            }
		} else {
            // Once already initialized, the network-reload flag sends the player to the main menu
            // once and is then cleared; otherwise data counts as ready at once and the game scene
            // loads.
            if (GameDataManager.isReLoadWithNetWorksProg) {
                isUi = true;
                nextSenceName = "cvsMainMenu";
                GameDataManager.isReLoadWithNetWorksProg = false;
            }
            else
            {
                GameDataManager.isGameDataPrepare = true;
                nextSenceName = SceneOperator.GetGameSceneName();
            }
		}
		GameSDKManager.s_instance.HideBanner ();
		// Tips appear only when no native ad is shown.
		if ( CheckNeedShowNative () == false)
			ShowTips ();
		StartCoroutine (GoToSenceSync (nextSenceName,isUi));
		// LoadingData runs synchronously up to its first yield inside StartCoroutine, so the timer
		// starts after that first block of setup.
		startTime = Time.time;
	}

	private void ShowTips()
	{
		if (GameDataManager.isGameInit) {
			// The upper bound of Random.Range for ints is exclusive, so any child can be picked;
			// tips needs at least one child.
			int index = Random.Range(0, tips.transform.childCount);
			tips.transform.GetChild(index).gameObject.SetActive(true);
		}
	}

	protected virtual void PreLoadLodingRes(){
	}

	/// <summary>
	/// Yields a frame between groups so the spinner keeps animating. The three ready flags are set
	/// only at the end, which is what unblocks GoToSenceSync.
	/// </summary>
	IEnumerator  LoadingData(){
		if(GameDataManager.isReloadOver == false)
        	GameDataManager.ResetGameData ();
		Random.seed = (int)System.DateTime.Now.ToUniversalTime ().ToBinary ();
		InitSDK ();
		GameDataManager.Init ();
		CDManager.InitCD ();
		MusicManager.InitSoundInfo ();
		DescManager.Init ();
		ChestDataManager.init ();
		DailyDataManager.Init ();

		AchievementDataManager.init ();
		yield return null;
		SpriteFrameManager.PreLoadSpriteFrames ();
		yield return null;
		GiftDataManager.LoadGiftData ();
		SignInDataManager.LoadSignData ();
		SignInDataManager.CheckSignRefresh ();
		yield return null;
		SpecicalTargetsData.InitData ();
		GameDataManager.LoadTrainData ();
		PrizeDataManager.InitPrizeData ();
		yield return null;
		MissionDataManager.InitMissionData ();
		ChallengeDataManager.InitChallengeData ();
		yield return null;
		RushDataManager.LoadLocalData ();
		ClassicDataManager.LoadLocalData ();
		yield return null;
		ClassicDataManager.InitClassicData ();
		RushDataManager.LoadRushData ();
		yield return null;
		EquipDataManager.LoadEquipConf ();
		yield return null;

        GameCourseDataManager.InitGameCourseData();
		yield return null;
		RechargeDataManager.InitRechargeDataList (this);
		yield return null;
		// If the product status never leaves loading, the flags are never set and the scene never
		// activates.
		while (RechargeDataManager.loadPriductsStatus == LoadProductsStatus.loading) {
			yield return null;
		}
		GameSDKManager.s_instance.HideBanner ();
		GameDataManager.isGameInit = true;
        GameDataManager.isReloadOver = true;
        GameDataManager.isGameDataPrepare = true;
        Debug.Log ("isGameInit end");
	}

	void InitSDK(){
		// Forced to false, so the splash interstitial below is skipped, but the SDK object is
		// still created and kept across scenes.
		GameConfig.isUseSDK = false;
		GameObject sdkObj = new GameObject ("GameStaticController");
		sdkObj.AddComponent<GameSDKManager> ();
		DontDestroyOnLoad (sdkObj);
		GameDataManager.ReadLocalTrainData ();
		if (GameConfig.isUseSDK) {
			GameSDKManager.s_instance.ShowSplashInterstitial ();
		} 
	}

	/// <summary>
	/// Ready when data is prepared; in challenge mode the AI challenge data must also be ready.
	/// </summary>
	bool CheckLoadFinish(){
		bool flag = false;
		bool loadData = GameDataManager.isGameDataPrepare;
		if(loadData){
            if (GameDataManager.gameMode == GameMode.challenge)
            {
                if(AIChallegeDataManager.isChallengeAIReady)
                flag = true;
            }
            else
                flag = true;
            }
		return flag;
	}

	protected void LoadingUpdate(){
		ShowLoading ();
		// With loadingTime 3: t = 1.5 gives r = 0.5, shown as "50%"; t = 2.7 gives r = 0.9, shown
		// as "80%" until loading finishes, then "100%".
		float t = Time.time - startTime;
		float r = t / loadingTime;

        //判断是否是闪屏2是否显示完
		if (!isShowNativeOver && t >= loadingTime && GameDataManager.isGameDataPrepare) {
			GameSDKManager.s_instance.HideNativeAds();
			isShowNativeOver = true;
		}

        if (r > 0.8f)
        {
            if (CheckLoadFinish())
            {
                r = 1;
            }
            else
            {
                r = 0.8f;
            }
        }

		txtLoding.GetComponent<Text> ().text = ((int)(r * 100)) + "%";
	}

	protected virtual void ShowLoading(){
        // Spins the three rings about this object's position at 360° per second, the middle one in
        // the opposite direction.
        imgLoding2.transform.RotateAround(transform.position, Vector3.forward * -1, 360 * Time.deltaTime);
        imgLoding3.transform.RotateAround(transform.position, Vector3.forward, 360 * Time.deltaTime);
        imgLoding4.transform.RotateAround(transform.position, Vector3.forward * -1, 360 * Time.deltaTime);
	}



	/// <summary>
	/// UI targets go through UIBaseManager; everything else loads through SceneManager.
	/// </summary>
	protected IEnumerator GoToSenceSync(string senceNmae ,bool isUi =false){
		if (isUi) {
			async = UIBaseManager.PushCvsAndLoadSenceAsync (senceNmae,false,false);
		} else {
			async = SceneManager.LoadSceneAsync (senceNmae);
		}
        async.allowSceneActivation = false;
        // The loop has no exit; once both flags hold, activation is allowed and the coroutine
        // waits on the operation.
        while (true){
            if (async.isDone == false && GameDataManager.isGameDataPrepare == true && isShowNativeOver)
            {
                async.allowSceneActivation = true;
                yield return async;
            }
            else
                yield return null;
        }
	}

    /// <summary>
    /// Non-Android builds get 640x1136 windowed; Android shrinks to that size only when either
    /// screen side is larger than the design resolution.
    /// </summary>
    void SetScreenResolution_old(){
    	if (Application.platform != RuntimePlatform.Android) {
    		Screen.SetResolution (640, 1136, false);
    	} else {
    		Vector2 ratio = new Vector2 (Screen.width / GameConfig.designResolution.x, Screen.height / GameConfig.designResolution.y);
    		if (ratio.x > 1|| ratio.y > 1) {
    			Screen.SetResolution (640, 1136, false);
    		}
    	}
    }


	/// <summary>
	/// Non-Android builds are forced to a 512x909 window; Android is left at its native resolution.
	/// </summary>
	void SetScreenResolution()
	{
		if (Application.platform != RuntimePlatform.Android) {
			Screen.SetResolution (512, 909, false);
		} 

	}

	/// <summary>
	/// On Android it keeps the native size if either side is smaller than the design size;
	/// otherwise it fits to the design while keeping the aspect ratio. For example, with a 720x1280
	/// design on a 1080x2160 screen, 1.5 &lt; 1.6875, so the result is 720 wide and 720/0.5 = 1440
	/// high.
	/// </summary>
	void SetScreenResolution1(){
		if (Application.platform != RuntimePlatform.Android) {
			Screen.SetResolution (640, 1136, false);
		}else{
			float curResolutionWidth = Screen.currentResolution.width;
			float curResolutionHeight = Screen.currentResolution.height;
			float targetResolutionWidth = GameConfig.designResolution.x;
			float targetResolutionHeight = GameConfig.designResolution.y;
			float ratioWidth = curResolutionWidth / targetResolutionWidth;
			float ratioHeight = curResolutionHeight / targetResolutionHeight;
			float ratio = curResolutionWidth / curResolutionHeight;
			float targetWidth;
			float targetHeight;

			if (curResolutionWidth < targetResolutionWidth || curResolutionHeight < targetResolutionHeight)
			{
				targetWidth = curResolutionWidth;
				targetHeight = curResolutionHeight;
			}
			else if(ratioWidth < ratioHeight)
			{
				targetWidth = targetResolutionWidth;
				targetHeight = targetWidth / ratio;
			}
			else
			{
				targetHeight = targetResolutionHeight;
				targetWidth = targetHeight * ratio;
			}

			Screen.SetResolution((int)targetWidth,(int)targetHeight,true);
		}

	}

	/// <summary>
	/// Fixes the width at 480 and keeps the screen's aspect ratio, so a 1080x1920 screen gives 480
	/// / 0.5625 = 853.3, truncated to a 480x853 fullscreen.
	/// </summary>
	void AdjustScreenResolution()
	{
		float curResolutionWidth = 480;
		float screenWidth = Screen.currentResolution.width;
		float screenHeight = Screen.currentResolution.height;
		float curResolutionRatio = screenWidth / screenHeight;
		float curResolutionNewHeight = curResolutionWidth / curResolutionRatio;

		Screen.SetResolution((int)curResolutionWidth,(int)curResolutionNewHeight,true);

	}
}
