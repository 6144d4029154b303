/*
 * Builds the gameplay scene for the current global game mode. On Awake it can seed global data for
 * a standalone test run, spawns the matching controller prefab, and starts background music for
 * the scene id of the active mode's data. Target frames ("bridles") and the backdrop are created
 * later by callers through the Create* methods. Spawned frames are collected in listBridleFrame,
 * which the lookup and lifetime methods below index directly. Shooters are wired in from the
 * Inspector and addressed by index.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameSenceInitor : MonoBehaviour {
	/// <summary>
	/// When set, Awake fills in global game data from the gamemode and level fields so the scene
	/// can be started on its own, without passing through the menus.
	/// </summary>
	public bool isTest = false;
	public GameMode gamemode;//测试
	public int level;//测试
	/// <summary>
	/// Spawned target frame roots in creation order; each root is expected to hold a child named
	/// "bridle" carrying a BridleManager.
	/// </summary>
	public List<GameObject> listBridleFrame;
	public GameObject gameController;
	public List<GameObject> shooters;
	public GameObject gameInfo;
	public GameObject scene;
	/// <summary>
	/// Counts frames retired by CheckOverBridleLife; each Create* method resets it to 0.
	/// </summary>
	public int bridleIndex;
	/// <summary>
	/// Parent object searched for a "distance_meter" child, which is hidden in some modes.
	/// </summary>
	public GameObject gameSence;//父测试
	/// <summary>
	/// Order matters: test data must set GameDataManager.gameMode before InitGameController and
	/// GetSenceId read it.
	/// </summary>
	void Awake()
	{
		if (isTest) {
			LoadingDataForTest ();
		}
		InitGameController ();
		MusicManager.StopMusic ();
		MusicManager.PlayBGM (GetSenceId());
	}
	/************************************************************初始化游戏界面*******************************************/
	public void InitGameController() {
		// One controller prefab per mode; train and challenge share the same one. A mode matching
		// none of these branches leaves gameController unchanged.
		if (GameDataManager.gameMode == GameMode.classicsolo) {
			gameController = ResourceManager.CreateGameObjFullPath (ResourceManager.pathGamePref + "core/ClassicController");
		} else if (GameDataManager.gameMode == GameMode.train || GameDataManager.gameMode == GameMode.challenge) {
			gameController = ResourceManager.CreateGameObjFullPath (ResourceManager.pathGamePref + "core/GameController");
		} else if (GameDataManager.gameMode == GameMode.mission) {
			gameController = ResourceManager.CreateGameObjFullPath (ResourceManager.pathGamePref + "core/MissionController");
		} 
		else if (GameDataManager.gameMode == GameMode.rush) {
			gameController = ResourceManager.CreateGameObjFullPath (ResourceManager.pathGamePref + "core/RushController");
		} else if (GameDataManager.gameMode == GameMode.course) {
			gameController = ResourceManager.CreateGameObjFullPath (ResourceManager.pathGamePref + "core/CourseController");
		} else if (GameDataManager.gameMode == GameMode.drawPrize) {
			gameController = ResourceManager.CreateGameObjFullPath (ResourceManager.pathGamePref + "core/PrizeController");
		}

		// The distance meter is hidden for classic solo, rush and prize draw.
		if (GameDataManager.gameMode == GameMode.classicsolo ||
			GameDataManager.gameMode == GameMode.rush ||
			GameDataManager.gameMode == GameMode.drawPrize	) {
			if (gameSence != null && gameSence.transform.Find ("distance_meter") != null) {
				GameObject distanceMeter = gameSence.transform.Find ("distance_meter").gameObject;
				distanceMeter.SetActive (false);
			}
		}
	}
	public GameObject GetShooter(int idx = 0) {
		return shooters [idx];
	}
	public ShooterManager GetShooterManager(int idx = 0) {
		return shooters[idx].GetComponent<ShooterManager>();
	}
	/******************************************初始化背景***********************************************/
	int GetSenceId()
	{
		// Scene id comes from the active mode's data source, except that course always uses 1.
		if (GameDataManager.gameMode == GameMode.classicsolo) {
			ClassicSoloData classicData = ClassicDataManager.GetCurClassicData ();
			return classicData.scene;
		} else if (GameDataManager.gameMode == GameMode.rush) {
			RushData classicData = RushDataManager.GetCurRushData ();
			return classicData.scene;
		} else if (GameDataManager.gameMode == GameMode.course) {
			return 1;
		} else {
			GameLevData gameLevData = GameDataManager.GetGameLevData ();
			return gameLevData.scene;
		}
	}
	/******************************初始化靶纸****************************************************************/
	//初始化靶纸
	public void CreateBridle()
	{
		// Every frame in a level uses the same prefab path, derived from the level's movement
		// type.
		GameLevData gameLevData = GameDataManager.GetGameLevData();
		TargetType moveType = gameLevData.bridleMoveType;
		int bridleCount = gameLevData.bridleCount;
		string targetPath = GetTargetName (moveType);
		for (int i = 0;i<bridleCount;i++) {
			GameObject obj = ResourceManager.CreateGameObj (targetPath);
			BridleManager bridle = obj.transform.Find("bridle").GetComponent<BridleManager>();
			if (gameLevData.obstacle > 0) {
				// An obstacle value of 2, for example, enables the child "obstacle2" if the prefab
				// has one; 0 or less enables none.
				string targetTag = "obstacle" + gameLevData.obstacle;
				if (obj.transform.Find (targetTag) != null) {
					obj.transform.Find (targetTag).gameObject.SetActive (true);
				}
			}
			// The loop index is passed through so each successive frame can be set up from its
			// position in the sequence.
			bridle.InitBridleDist(i);
			bridle.AddShooter (0);
			// Frames are appended, not replacing earlier entries, so the list keeps whatever it
			// held before.
			listBridleFrame.Add (obj);
		}
		bridleIndex = 0;
		
	}
	//简易模板
	public void CreateBridleForCourse(){
		// Course mode always gets a single stationary frame bound to shooter 0.
		int bridleCount = 1;
		string targetPath = "target/StandBridle";
		for (int i = 0;i<bridleCount;i++) {
			GameObject obj = ResourceManager.CreateGameObj (targetPath);
			BridleManager bridle = obj.transform.Find("bridle").GetComponent<BridleManager>();
			bridle.InitBridleDistCourse();
			bridle.AddShooter (0);
			listBridleFrame.Add (obj);
		}
		bridleIndex = 0;
	}
	/*****************************初始化经典靶纸*******************************************************************/
	//重置经典靶纸参数
	public void ResetBridlesForClassic() {
		for (int j = 0;j<shooters.Count;j++) {
			GameObject bridleFrame = listBridleFrame [j];
			BridleManager bridle = bridleFrame.transform.Find ("bridle").GetComponent<BridleManager> ();
			bridle.ResetClassicBridleDist (j);
		}
	}
	//初始化经典靶纸
	public void CreateBridleForClassic()
	{
		// Classic mode creates one frame per shooter, each bound to the shooter with the same
		// index.
		ClassicSoloData classicData = ClassicDataManager.GetCurClassicData();
		TargetType moveType = classicData.bridleMoveType;
		string targetPath = GetTargetName (moveType);
		for (int j = 0; j < shooters.Count; j++) {
			GameObject obj = ResourceManager.CreateGameObj (targetPath);
			BridleManager bridle = obj.transform.Find ("bridle").GetComponent<BridleManager> ();
			obj.transform.Find ("bridle").GetComponent<BridleManager> ().ResetClassicBridleDist (j);
			bridle.AddShooter (j);
			listBridleFrame.Add (obj);
		}
		bridleIndex = 0;
	}
	/// <summary>
	/// Maps a movement type to a prefab path under "target/"; any unlisted type falls back to the
	/// stationary frame, the same as stationary.
	/// </summary>
	private string GetTargetName(TargetType movenType){

		string targetPath = "target/";
		if (movenType == TargetType.line) {
			targetPath += "LineMoveBridle";
		}else if (movenType == TargetType.stationary) {
			targetPath += "StandBridle";
		} else if (movenType == TargetType.olympics) {
			targetPath += "OlympicBridle";
		} else if (movenType == TargetType.circular) {
			targetPath += "CircularMoveBridle";
		}  else if (movenType == TargetType.VerticalLine) {
			targetPath += "VerticalLineMoveBridle";
		}else if (movenType == TargetType.diamond) {
			targetPath += "DiamondMoveTarget";
		}else if (movenType == TargetType.SArc) {
			targetPath += "SArcMoveTarget";
		}else if (movenType == TargetType.Heart) {
			targetPath += "HeartMoveTarget";
		}else if (movenType == TargetType.Peach) {
			targetPath += "PeachMoveTarget";
		}else if (movenType == TargetType.baloon) {
			targetPath += "balloongroup";
		}else if (movenType == TargetType.gift) {
			targetPath += "lipinggroup";
		}else if (movenType == TargetType.bottlePlat) {
			targetPath += "bottlegroupPlat";
		}else if (movenType == TargetType.bottleMXN) {
			targetPath += "bottlegroupmxn";
		}else if (movenType == TargetType.lineObstacle) {
			targetPath += "LineObstacleMoveBridle";
		}else if (movenType == TargetType.verticalObstacle) {
			targetPath += "VerticalObstaMoveBridle";
		}else if (movenType == TargetType.stationaryObstacle) {
			targetPath += "StandObstaBridle";
		} else {
			targetPath += "StandBridle";
		}
		return targetPath;
	}
	public TargetType GeneralTypeRandomForLowLev () {
		// Random.Range with int bounds excludes the upper bound, so type is 0 to 3, each with a
		// one-in-four chance.
		int type = Random.Range (0, 4);

		if (type == 0) {
			return TargetType.line;
		} else if (type == 1) {
			return TargetType.VerticalLine;
		} else if (type == 2) {
			return TargetType.circular;
		} else {
			return TargetType.diamond;
		}
	}
	public TargetType GeneralTypeRandom () {
		// The int upper bound is exclusive, so values 0 through moveTypeCount can be drawn; any
		// draw that is not a common movement type becomes line.
		TargetType random= (TargetType)Random.Range (0, TargetMovement.moveTypeCount+1);
		if (TargetMovement.IsCommonMoveTarget (random)) {
			return random;
		}
		return TargetType.line;
	}

	//初始化玩具靶
	public void CreateBridleForRush()
	{
		// The randomly chosen movement type is written back onto the rush data before the prefab
		// path is derived from it.
		RushData rushData = RushDataManager.GetCurRushData();
		// Level 1 draws only from the four simpler movements of GeneralTypeRandomForLowLev.
		if (RushDataManager.curLevel == 1) {
			rushData.bridleMoveType = GeneralTypeRandomForLowLev ();
		} else {
			rushData.bridleMoveType = GeneralTypeRandom ();
		}
		string targetPath = GetTargetName (rushData.bridleMoveType);

		// Rush uses a single frame shared by shooters 0 and 1.
		int runCount = 1;
		for (int i = 0;i<runCount;i++) {
			Debug.LogWarning ("create target:" + targetPath);
			GameObject obj = ResourceManager.CreateGameObj (targetPath);
			BridleManager bridle = obj.transform.Find("bridle").GetComponent<BridleManager>();
			bridle.ResetRushBridleDist ();
			bridle.AddShooter (0);
			bridle.AddShooter (1);
			listBridleFrame.Add (obj);
		}
		bridleIndex = 0;
	}
	/// <summary>
	/// Outside classic solo, the first frame is always the current one.
	/// </summary>
	public GameObject GetCurBridle() {
		if (GameDataManager.gameMode != GameMode.classicsolo) {
			return listBridleFrame [0].transform.Find ("bridle").gameObject;
		}
		// When self is 2 the pairing is swapped: with curPlayerIndex 0, frame 1 is returned. This
		// relies on classic mode having two frames.
		if (ClassicDataManager.GetCurClassicData ().self==2) {
			return listBridleFrame [1 - ClassicDataManager.curPlayerIndex].transform.Find ("bridle").gameObject;
		} else {
			return listBridleFrame [ClassicDataManager.curPlayerIndex].transform.Find ("bridle").gameObject;
		}
	}
	public GameObject GetOtherBridle () {
		// Mirror of GetCurBridle: returns the other player's frame in classic solo, and null in
		// every other mode.
		if (GameDataManager.gameMode != GameMode.classicsolo) {
			return null;
		}
		if (ClassicDataManager.GetCurClassicData ().self==2) {
			return listBridleFrame [ClassicDataManager.curPlayerIndex].transform.Find ("bridle").gameObject;
		} else {
			return listBridleFrame [1 - ClassicDataManager.curPlayerIndex].transform.Find ("bridle").gameObject;
		}
	}
	//检查寿命是否结束
	public bool CheckOverBridleLife () {
		// The last remaining frame is never retired.
		if (listBridleFrame.Count == 1) {
			return false;
		}
		GameLevData gameLevData = GameDataManager.GetGameLevData();
		BridleManager bridle =  listBridleFrame [0].transform.Find ("bridle").GetComponent<BridleManager>();
		// With bridleDistLife 3, the third hit retires the frame; a list of three frames then
		// shrinks to two and bridleIndex goes up by one.
		if (bridle.hitCount >= gameLevData.bridleDistLife) {
			bridle.isLifeOver = true;
			// The frame root is destroyed after one second, while its list entry is removed at
			// once, so index 0 immediately points to the next frame.
			Object.Destroy ( bridle.transform.parent.gameObject,1.0f);
			listBridleFrame.RemoveAt (0);
			bridleIndex += 1;
			return true;
		}
		return false;
	}
	//初始化场景
	public void CreateScene()
	{
		// Scene id is chosen the same way as in GetSenceId, except that course mode reads the
		// level data here instead of using a fixed 1.
		int sceneType;
		if (GameDataManager.gameMode == GameMode.classicsolo) {
			ClassicSoloData classicData = ClassicDataManager.GetCurClassicData ();
			sceneType = classicData.scene;
		} else if (GameDataManager.gameMode == GameMode.rush) {
			RushData rushData = RushDataManager.GetCurRushData ();
			sceneType = rushData.scene;
		} else {
			GameLevData gameLevData = GameDataManager.GetGameLevData ();
			sceneType = gameLevData.scene;
		}	
		string scenePath = ResourceManager.pathSencePref;
		if (sceneType == 1) {
			scenePath += "trainingcentre";
		} else if (sceneType == 2) {
			scenePath += "olympicscene";
		} else if (sceneType == 3) {
			scenePath += "springparkscene";
		} else if (sceneType == 4) {
			scenePath += "summerparkscene";
		} else if (sceneType == 5) {
			scenePath += "autumnparkscene";
		} else if (sceneType == 6) {
			scenePath += "winterparkscene";
		} else {
			// Ids outside 1 to 6 load the training centre, the same as id 1.
			scenePath += "trainingcentre";
		}
		scene = ResourceManager.CreateGameObjFullPath (scenePath);
	}
	/*****************************old**************************************/
	void LoadingDataForTest () {
		// Runs only while the game has not been initialized, and clears isTest so it cannot run
		// again on this object.
		if (GameDataManager.isGameInit == false) {

			isTest = false;
			InitSDK ();

			GameDataManager.Init();
			Debug.Log ("InitSDK");
			CDManager.InitCD ();
			Debug.Log ("InitCD");
			MusicManager.InitSoundInfo ();
			Debug.Log ("InitSoundInfo");
			//初始数据库加载
			DescManager.Init ();
			ChestDataManager.init ();
			DailyDataManager.Init ();
			AchievementDataManager.init ();
			SpriteFrameManager.PreLoadSpriteFrames ();
			GiftDataManager.LoadGiftData ();
			SignInDataManager.LoadSignData ();
			SignInDataManager.CheckSignRefresh ();
			Debug.Log ("LoadGameMoney");
			SpecicalTargetsData.InitData();
			GameDataManager.LoadTrainData();
				
			PrizeDataManager.InitPrizeData ();
			Debug.Log ("LoadTrainData");

			MissionDataManager.InitMissionData();
			Debug.Log ("InitMissionData");


			ChallengeDataManager.InitChallengeData ();
			Debug.Log ("InitChallengeData");

			ClassicDataManager.InitClassicData();
			RushDataManager.LoadRushData ();
			Debug.Log ("InitMutltyData");

			EquipDataManager.LoadEquipConf ();
			Debug.Log ("LoadEquipConf");

			GameCourseDataManager.InitGameCourseData ();
			Debug.Log ("InitGameCourseData");

			RechargeDataManager.InitRechargeDataList (this);
			Debug.Log ("InitRechargeDataList");
			GameSDKManager.s_instance.HideBanner ();

			// After global data is loaded, the Inspector's gamemode and level are written into
			// global state; modes not listed here leave gameMode as it was.
			GameDataManager.isGameDataPrepare = true;
			Debug.Log ("isGameInit end");

			if (gamemode == GameMode.train) {
				GameDataManager.curTrainLevel = level;
				GameDataManager.gameMode = GameMode.train;
				GameLevTargetManager.ResetTargetData ();
			} else if (gamemode == GameMode.mission) {
				GameDataManager.gameMode = GameMode.mission;
				// Mission index is zero-based, so level 1 selects index 0.
				MissionDataManager.curIndex = level-1;
				GameLevTargetManager.ResetTargetData ();
			}else if (gamemode == GameMode.classicsolo) {
				GameDataManager.gameMode = GameMode.classicsolo;
				ClassicDataManager.curLevel = level;
			} else if (gamemode == GameMode.rush) {
				GameDataManager.gameMode = GameMode.rush;
				RushDataManager.curLevel = level;
			} else if (gamemode == GameMode.drawPrize) {
				GameDataManager.gameMode = GameMode.drawPrize;
				PrizeDataManager.ResetPrizeGameData ();
			}
		}
	}
	void InitSDK () {
		////解决父預设值为true在测试时弹链接错误
		GameConfig.isUseSDK = false;
		// DontDestroyOnLoad keeps this SDK host alive across later scene loads.
		GameObject psdk = new GameObject ("GameStaticController");

		psdk.AddComponent<GameSDKManager> ();
		GameObject.DontDestroyOnLoad (psdk);
		// The flag was cleared just above, so the splash interstitial is skipped in test runs.
		if (GameConfig.isUseSDK)
			GameSDKManager.s_instance.ShowSplashInterstitial ();
	}
	/// <summary>
	/// Each shooter receives its own list index when preparing a new round.
	/// </summary>
	public void ResetShooters(){
		for (int i = 0; i < shooters.Count; i++) {
			shooters [i].GetComponent<ShooterManager> ().NewRoundPrepare (i);
		}
	}
	/// <summary>
	/// Prepares a single shooter for a new round; index must be valid in shooters.
	/// </summary>
	public void ResetShooter(int index){
		shooters [index].GetComponent<ShooterManager> ().NewRoundPrepare (index);
	}

}
