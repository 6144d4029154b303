/*
 * Keeps the player's progress in static fields and mirrors each one into Unity PlayerPrefs:
 * currencies, experience and level, tutorial flags, consumable props, training stars and win
 * counts, and match statistics. Init must run first. It rescales to the screen, flags a change of
 * data version, then LoadGameData reads every stored value, using defaults for missing keys, and
 * creates a player id. LoadTrainData is separate: it parses the training level table and sizes the
 * per-level arrays, so the training getters and setters need it done first. The Change, Set and
 * Finish methods update a field and write the matching key, most of them saving at once, while the
 * level getters dispatch on gameMode to other per-mode data managers.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Nearly all state is static and so shared by every scene; only the two Adjust methods are
/// instance methods and need a component instance to be called.
/// </summary>
public class GameDataManager : MonoBehaviour {

    
    public const int PLAYER_COUNT = 2;     //一场比赛的选手数
    /// <summary>
    /// Ratio of the real screen size to GameConfig.designResolution on each axis, set by
    /// ResetScreenScale; for example, a 1920x1080 screen with a 960x540 design gives (2, 2).
    /// </summary>
    public static Vector2 screenScale = new Vector2(1, 1);
	/// <summary>
	/// Overwritten with Time.fixedDeltaTime in LoadGameData; the 0.02 initializer holds only before
	/// that call.
	/// </summary>
	public static float fixedDeltaTime = 0.02f;

	/// <summary>
	/// These three flags, together with unlockTrainLevel, decide IsShowNative; nothing in this
	/// class sets them.
	/// </summary>
	public static bool isGameInit = false;
	public static bool isReloadOver = true;
	public static bool isReLoadWithNetWorksProg = false;
	/// <summary>
	/// Set by Init when the stored GameDataVersion differs from GameConfig.dataVersion; nothing
	/// here clears it.
	/// </summary>
	public static bool isNeedRefreshData = false;

    public static GameMode gameMode = GameMode.train;

    public static int exp = 0;
    public static int gold = 0;
    public static int diamond = 0;
    public static int ticket = 0;
    public static int strenth = 0;
    public static int lev = 1;
    public static int isAdvOn = 1;
	public static int propCount = 3;

    public static bool isGameDataPrepare = false;
	/// <summary>
	/// Training level definitions, where index = level - 1; the list stays empty until
	/// LoadTrainData runs.
	/// </summary>
	private static List<GameLevData> trainLevDatas = new List<GameLevData>();
  
    public static int isGuidTraining = 0;
    public static int totalTrainLevel = 0;
    /// <summary>
    /// Highest unlocked training level, 1-based, persisted under UnlockTrainLev and read by
    /// GetPassTrainingCount, GetTrainRecordString and IsShowNative.
    /// </summary>
    private static int unlockTrainLevel = 1;
    public static int curTrainLevel = 1;
    public static bool isTrainNewPass = false;
    public static bool isNewTraining = false;

    public static int isPassCourse = 0;
    public static int isGuidClassic = 0;
    public static int isGuidChallenge = 0;
    public static int isGuidRush = 0;
    public static int isSetFlag = 0;
    public static int isSinglePrize = 0;
    public static int isLike = 0;

    /// <summary>
    /// One counter per GamePropType, indexed by the enum value minus one, and stored as a single
    /// list through PlayerPrefsX.
    /// </summary>
    public static List<int> propCounts;

    /// <summary>
    /// Per-level win counts and star counts, where index = level - 1; both are null until
    /// LoadTrainData sizes them to totalTrainLevel.
    /// </summary>
    public static int[] TrainHistoryRecord;    
    public static int[] TrainStar;

    public static int userId, otherId;
    public static string showUserId, otherShowUserId;
	public static int winGold = 0;
	public static int classicWinCount = 0;
	public static int rushWinCount = 0;
	public static int classicPlayCount = 0;
	public static int rushPlayCount = 0;
	public static int winSteakCount = 0;
	public static int bestWinSteakCount = 0;
	public static int bestRushScore = 0;
	public static int hitEyeCount = 0;

    /// <summary>
    /// Current and previous gold totals per mode; SetStaticData moves the current value into last
    /// on each update and limits jumps by GameConfig.maxAwardOnceMulti.
    /// </summary>
    public static int classicWinGold = 0;
    public static int lastClassicWinGold = 0;
    public static int timeWinGold = 0;
    public static int lastTimeWinGold = 0;

    public static int videoCount = 0;
    public static int signCount = 0;
    public static int gameFailedTime = 0;

    public static void ResetGameData()
    {
        // Deletes every PlayerPrefs key, including GameDataVersion and ClassicUsrId; the in-memory
        // statics keep their values until LoadGameData runs again.
        PlayerPrefs.DeleteAll();
    }

    public static void ResetScreenScale(){
        screenScale.y = (float)Screen.height / GameConfig.designResolution.y;
        screenScale.x = (float)Screen.width / GameConfig.designResolution.x;
    }

	public static void Init()
    {
		ResetScreenScale();
		// A missing key reads as 0, so a first install raises isNeedRefreshData unless
		// GameConfig.dataVersion is itself 0.
		int localDataVersion = PlayerPrefs.GetInt("GameDataVersion", 0);
		if(localDataVersion != GameConfig.dataVersion){
			isNeedRefreshData = true;
			PlayerPrefs.SetInt("GameDataVersion", GameConfig.dataVersion);
		}

        // Player data loads after the version check; training data is not loaded here and needs
        // its own LoadTrainData call.
        LoadGameData();
		CountryManager.InitCountryList();
	}

    public static void LoadGameData()
    {
		
		fixedDeltaTime = Time.fixedDeltaTime;
		// These locals are only fallbacks for keys that were never stored; any saved value takes
		// precedence.
		int data_ticket = GameConfig.ticketCount;
		int data_gold = 1000;//预留初始金币
		int data_diamond = 0;//预留初始钻石
		int data_exp = 0;
		int data_strength = 3;
        
		// Test mode replaces the fallbacks, so it affects only keys not yet stored on the device.
		if(GameConfig.isTestData){
			data_ticket = 99;
			data_gold = 0;
			data_diamond = 0;
			data_exp = GameConfig.testInitExp;
		    data_strength = 3;
		}

        ticket = PlayerPrefs.GetInt("GameTicket", data_ticket);
        gold = PlayerPrefs.GetInt("GameGold", data_gold);
        diamond = PlayerPrefs.GetInt("GameDiamond", data_diamond);
        exp = PlayerPrefs.GetInt("GameExp", data_exp);
        lev = PlayerPrefs.GetInt("GameLev", 1);
        // Stamina falls back to GameConfig.maxStrenthRestroeThreshold, not to data_strength, which
        // instead seeds each prop counter below.
        strenth = PlayerPrefs.GetInt("GameStrenth", GameConfig.maxStrenthRestroeThreshold);
        isGuidClassic = PlayerPrefs.GetInt("isGuidClassic", 0);
        isGuidChallenge = PlayerPrefs.GetInt("isGuidChallenge", 0);
        isAdvOn = PlayerPrefs.GetInt("isAdvOn", 1);
        gameFailedTime = 0;
        isGuidTraining = PlayerPrefs.GetInt("isGuidTraining", 0);
        isGuidRush = PlayerPrefs.GetInt("isGuidRush", 0);
        isSetFlag = PlayerPrefs.GetInt("isSetFlag", 0);
        signCount = PlayerPrefs.GetInt("signCount", 0);
        videoCount = PlayerPrefs.GetInt("videoCount", 0);
        isSinglePrize = PlayerPrefs.GetInt("isSinglePrize", 0);
        isLike = PlayerPrefs.GetInt("isLike", 0);
        // isPassCourse is read from storage only while it is still 0 in memory, so a nonzero value
        // set earlier in this session survives a reload.
        if( isPassCourse == 0)
        {
            isPassCourse = PlayerPrefs.GetInt("isPassCourse", 0);
        }

        // A stored level of 0 is repaired to 1, saved at once and reported through the level-up
        // tracking call.
        if (lev == 0)
        {
            lev = 1;       
            PlayerPrefs.SetInt("GameLev", lev);
            PlayerPrefs.Save();
            UmengTrack.Track(UmengTrack.TRACK_ID.levup, lev, string.Empty, string.Empty);
        }

        userId = PlayerPrefs.GetInt("ClassicUsrId", 0);

        // 0 means no id yet. A new id is drawn once in 1..999999, because the int upper bound of
        // Random.Range is exclusive, then saved and reused on later loads.
        if (userId == 0)
        {
            userId = Random.Range(1, 1000000);
            PlayerPrefs.SetInt("ClassicUsrId", userId);
            PlayerPrefs.Save();
        }

        showUserId = "player" + userId;
		// The flag is stored as 0 or 1; any nonzero value converts to true.
		isNewTraining = System.Convert.ToBoolean(PlayerPrefs.GetInt("isNewTraining", 0));

        propCounts = PlayerPrefsX.GetIntList("propCounts");

        // An empty list means no prop data has been stored yet. It is seeded with propCount
        // entries of data_strength, for example three props at 3 each, and then written back.
        if (propCounts.Count == 0)
        {
            for (int i = 0; i < propCount; i++)
            {
                propCounts.Add(data_strength);
            }

            PlayerPrefsX.SetIntList("propCounts", propCounts);
        }

        // Statistics load last; their keys are independent of the values above.
        LoadStasticsData();
    }

    public static void SetRate()
    {
        // Stored without PlayerPrefs.Save, as in RemoveAdv, GuidTraingingOver, NewSign and
        // NewVideo; such writes reach disk at a later Save from any method or when the application
        // quits.
        isLike = 1;
        PlayerPrefs.SetInt("isLike", isLike);
    }

    /// <summary>
    /// 载入训练关卡数据
    /// </summary>
    public static void LoadTrainData()
    {
        // The order matters: totalTrainLevel must be set before the arrays are sized from it, and
        // TrainStar must be filled before CheckNewUnlockTrain indexes it.
        trainLevDatas = JsonUtil.parseMissionDatas("Conf/TrainLevData", "trainLevData");
        totalTrainLevel = trainLevDatas.Count;

        ReadLocalTrainHistRcd();
        ReadLocalTrainStar();
        ReadLocalTrainData();
        CheckNewUnlockTrain();
    }

    public static bool ChangeGold(int count)
    {
        return ChangeCurrecy(CurrencyType.gold, count);
    }

	public static bool ChangeDiamond(int count)
	{
        return ChangeCurrecy(CurrencyType.diamond, count);
	}

    /// <summary>
    /// count is added to gold or diamond, and is negative for spending. A result below zero rejects
    /// the change, returns false and leaves storage untouched; for example, gold 50 with count -80
    /// gives -30, so gold stays 50.
    /// </summary>
    private static bool ChangeCurrecy(CurrencyType type, int count)
    {
        int temp = 0;
        if(type == CurrencyType.gold)
        {
            temp = gold + count;
        }
        else
        {
            temp = diamond + count;
        }
        if( temp >=0 )
        {
            if (type == CurrencyType.gold)
            {
                gold = temp;
                PlayerPrefs.SetInt("GameGold", gold);
                if (count > 0)
                {
                    // Only gold gains add to the winTotalGold statistic; SetStaticData saves on
                    // its own before the Save below.
                    SetStaticData(GameStasticsType.winTotalGold, winGold + count);
                }
            }
            else
            {
                diamond = temp;
                PlayerPrefs.SetInt("GameDiamond", diamond);
            }
            PlayerPrefs.Save();
            return true;
        }
     
        return false;
    }

	public static void ChangeExp(int count)
	{
        // exp changes before CalLev so the level follows the new total; no lower bound is applied
        // to exp.
        exp += count;
        CalLev();
		PlayerPrefs.SetInt("GameExp", exp);
		PlayerPrefs.Save();
	}
	
	public static bool ChangeStrenth(int count)
	{
		// Same rule as currencies: the change is applied and saved only if the result is zero or
		// more.
		int temp = strenth + count;
		if(temp >=0)
		{
			strenth = temp;
			PlayerPrefs.SetInt("GameStrenth", strenth);
			PlayerPrefs.Save();
			return true;
		}

		return false;
	}
	
	public static bool ChangeTicket(int count)
	{
		int temp = ticket + count;
		if(temp >=0)
		{
			ticket = temp;
			PlayerPrefs.SetInt("GameTicket", ticket);
			PlayerPrefs.Save();
			return true;
		}
		
		return false;
	}

    /// <summary>
    /// 读取关卡胜利次数
    /// </summary>
  	public static void ReadLocalTrainHistRcd()
	{
        // The keys start with a space and end with the 0-based index, and SetTrainHisRcd builds
        // the same string; changing either format leaves stored records unread.
        TrainHistoryRecord = new int[totalTrainLevel];

		for (int i=0;i<totalTrainLevel;i++)
		{
			string str = " TrainHistRec"+i;
			TrainHistoryRecord[i] = PlayerPrefs.GetInt(str,0);
		}
	}

    /// <summary>
    /// 设置关卡胜利次数
    /// </summary>
    /// <param name="level"></param>
    /// <param name="value"></param>
    public static void SetTrainHisRcd(int level, int value)
    {
        // level is 1-based and becomes the 0-based array index and key suffix that
        // ReadLocalTrainHistRcd uses.
        level--;
        string str = " TrainHistRec" + level;
        TrainHistoryRecord[level] = value;
        PlayerPrefs.SetInt(str, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 关卡次数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetTrainHisRcd(int level)
	{
		// level is 1-based, so level 1 reads element 0.
		return TrainHistoryRecord[level-1];
	}

    /// <summary>
    /// 读取关卡星星
    /// </summary>
    public static void ReadLocalTrainStar()
    {
        // Same key scheme as the history records, with a leading space and a 0-based suffix,
        // shared with SetTrainStar.
        TrainStar = new int[totalTrainLevel];

        for (int i = 0; i < totalTrainLevel; i++)
        {
            string str = " TrainStar" + i;
            TrainStar[i] = PlayerPrefs.GetInt(str, 0);
        }
    }

    /// <summary>
    /// 设置关卡星星
    /// </summary>
    /// <param name="level"></param>
    /// <param name="value"></param>
    public static void SetTrainStar(int level,int value)
    {
        level--;
        string str = " TrainStar" + level;
        TrainStar[level] = value;
        PlayerPrefs.SetInt(str, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取3星关卡数量
    /// </summary>
    /// <returns></returns>
    public static int GetPerfectCount()
    {
        int count = 0;
        for (int i = 0; i < TrainStar.Length; i++ )
        {
            // A level counts as perfect only with exactly 3 stars.
            if (TrainStar[i] == 3)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 关卡星星数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetTrainStar(int level)
    {
        return TrainStar[level-1];
    }

    /// <summary>
    /// 读取关卡数据
    /// </summary>
	public static void ReadLocalTrainData()
	{
		// With no stored value, only level 1 counts as unlocked.
		unlockTrainLevel = PlayerPrefs.GetInt("UnlockTrainLev",1);
	}

	/// <summary>
    ///  已解锁的最大关卡数
	/// </summary>
	/// <returns>The unlock train lev.</returns>
	public static int GetUnlockTrainLev()
	{
		return unlockTrainLevel;
	}

	public static void SetUnlockTrainLev(int value)
	{
		// The value is stored as given; GetTrainRecordString and GetPassTrainingCount clamp it to
		// totalTrainLevel when they read it.
		unlockTrainLevel = value;
		PlayerPrefs.SetInt("UnlockTrainLev",value);
        PlayerPrefs.Save();
	}

	public static void SetNewTrainingFlag(bool value)
	{
		isNewTraining = value;
		int nvalue = 0;
		if(isNewTraining)
		{
			nvalue = 1;
		}

		PlayerPrefs.SetInt("isNewTraining",nvalue);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// 获取训练关卡
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public static GameLevData GetTrainLevData(int id)
	{
		// id is 1-based. An empty table or an id past the end logs an error and returns null; for
		// example, id 5 with 4 loaded levels.
		if(trainLevDatas.Count ==0 || id > trainLevDatas.Count)
		{
			Debug.LogError("GetTrainLevData failed, level="+id);
			return null;
		}
		return trainLevDatas[id-1];
	}

    /// <summary>
    /// 马嚼类型
    /// </summary>
    /// <returns></returns>
	public static TargetType GetBridleType()
	{
		// These three modes take their level data through GetGameLevData, while classicsolo and
		// rush ask their own managers.
		if(gameMode == GameMode.train || gameMode == GameMode.mission || gameMode == GameMode.drawPrize)
		{
			return GetGameLevData().bridleMoveType;
		}
		else if(gameMode == GameMode.classicsolo)
		{
			return ClassicDataManager.GetCurClassicData().bridleMoveType;
		}
		else if(gameMode == GameMode.rush)
		{
			return RushDataManager.GetCurRushData().bridleMoveType;
		}

		// Any other mode, challenge included, falls back to stationary.
		return TargetType.stationary;
	}

    /// <summary>
    /// 获取关卡数据
    /// </summary>
    /// <returns></returns>
	public static GameLevData GetGameLevData()
	{
		// Returns null for classicsolo, rush and any mode not listed here.
		if(gameMode == GameMode.train){
			return GetTrainLevData(curTrainLevel);
		}
		else if(gameMode == GameMode.mission){
			return MissionDataManager.GetCurMissionLevData();
		}
		else if(gameMode == GameMode.drawPrize){
			return PrizeDataManager.GetCurLevData();
		}
        else if (gameMode == GameMode.challenge)
        {
            return ChallengeDataManager.GetCurRoundData();
        }

		return null;
	}

	public static void GeneralOtherId()
	{
		otherId = 0;
		// Draws again until the id is nonzero and differs from userId, so the opponent never
		// shares the player's id.
		while(otherId == userId || otherId ==0)
		{
			otherId = Random.Range(1, 1000000);
		}

		otherShowUserId = "player" + otherId;
	}

	/// <summary>
    /// 检查玩家等级
	/// </summary>
	public static void CalLev()
    {
		// Levels are computed only from 300 exp upward. For example, with baseExp 300, increaseExp
		// 100, lev 1 and exp 750, the running total goes 300, then 700, then 1200, which passes
		// 750 at newLev 4, so the decrement gives level 3.
		if(exp < 300)
		{
			return;
		}

        int lv = GetCurLevNeedExp();

        int newLev = lev + 1;
        // If exp exceeds every total up to level 999, the loop ends at 1000 and the decrement
        // gives 999.
        for (; newLev < 1000 ; newLev++)
        {
            lv += GetLevNeedExp(newLev);
            if (lv > exp)
            {
                break;
            }
        }
        newLev--;

        // Only a rise is stored, so the level never falls here. The equipment unlock check runs on
        // every rise, while the level-up event fires only when equipment push data exists for the
        // new level.
        if (newLev > lev)
        {
            lev = newLev;

            PlayerPrefs.SetInt("GameLev", lev);
            PlayerPrefs.Save();

            EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.levup);

            if(EquipDataManager.GetEquipLevPushData(lev) != null)
            {
                GameEventManager.NoticeTriggerEvent(GameEventType.levup, newLev);
            }

            UmengTrack.Track(UmengTrack.TRACK_ID.levup, lev, string.Empty, string.Empty);
        }
    }

    private static int GetCurLevNeedExp()
    {
		// Below 300 exp this returns exp itself, so GetCurLevGradeExp yields 0 in that range.
		if(exp < 300)
		{
			return exp;
		}

        int result = 0;
        // The sum of per-level costs from level 2 through lev is the total exp at which lev was
        // reached; level 1 costs nothing.
        for (int i = 2; i <= lev ; i++)
        {
            result += GetLevNeedExp(i);
        }

        return result;
    }

    /// <summary>
    /// 下级所需经验
    /// </summary>
    /// <returns></returns>
	public static int GetNextLevNeedExp()
	{
		if(exp < 300)
		{
			return exp;
		}

		int result = 0;
		// The same sum carried one level further gives the total exp needed for lev + 1.
		for (int i = 2; i <= (lev + 1) ; i++)
		{
			result += GetLevNeedExp(i);
		}
		
		return result;
	}

    /// <summary>
    /// 当前等级已获得经验
    /// </summary>
    /// <returns></returns>
    public static int GetCurLevGradeExp()
    {
        int curLevExp = GetCurLevNeedExp();
        return exp - curLevExp;
    }
    /// <summary>
    /// 计算百分比
    /// </summary>
    /// <returns></returns>
    public static float CalPrecentGrade()
    {
        // For example, with baseExp 300 and increaseExp 100, at lev 3 with exp 750: 750 - 700 = 50
        // gained, the next level costs 500, so the result is 0.1, capped at 1.
        int curLevExp = GetCurLevGradeExp();

        int levNeedExp = GetLevNeedExp(lev + 1);
        float divider = (float)(Mathf.Floor((float)curLevExp) / Mathf.Floor((float)levNeedExp));
        if (divider > 1)
        {
            divider = 1.0f;
        }
        return divider;
    }


    public static int GetLevNeedExp(int level)
    {
        // The cost of reaching level from level - 1. Level 2 costs baseExp and each later level
        // costs increaseExp more, so with 300 and 100 level 4 costs 500.
        return GameConfig.baseExp + GameConfig.increaseExp * (level - 2);
    }
	
	public static string GetStasticString(GameStasticsType type)
	{
		string str = string.Empty;
		// A type with no case here, such as classicWin, returns an empty string.
		switch(type)
		{
            case GameStasticsType.winTotalGold:
                str = GetWintotalGoldString();
			break;
		case GameStasticsType.gamesWin:
			str = GetGamesWinString();
			break;
		case GameStasticsType.winSteak:
			str = GetWinSteakString();
			break;
		case GameStasticsType.winPercent:
			str = GetWinPercentString();
			break;
		case GameStasticsType.classicRecord:
			str = GetClassicRecordString();
			break;
		case GameStasticsType.rushRecord:
			str = GetRushRecordString();
			break;
		case GameStasticsType.rushBestScore:
			str = GetbestRushScoreString();
			break;
		case GameStasticsType.trainRecord:
			str = GetTrainRecordString();
			break;
		case GameStasticsType.missionRecord:
			str = GetMissionRecordString();
			break;
		}
		
		return str;
	}

	private static string GetWintotalGoldString()
	{
		return winGold.ToString();
	}

	private static string GetGamesWinString()
	{
		return (classicWinCount + rushWinCount).ToString() + " of " + (classicPlayCount + rushPlayCount).ToString();
	}

	private static string GetWinSteakString()
	{
		return winSteakCount.ToString() + "(best " + bestWinSteakCount + ")";
	}
	
	private static string GetWinPercentString()
	{
		string str = string.Empty;
		if(classicPlayCount + rushPlayCount == 0){
			str = "0%";
		}
		else{
			// The rate is truncated to two decimals. For example, 2 wins of 3 games gives 0.6666…,
			// times 10000 floors to 6666, and divided by 100 gives "66.66%".
			float winRate = (float)Mathf.Floor(classicWinCount + rushWinCount) / (float)Mathf.Floor(classicPlayCount + rushPlayCount);
			int temp = Mathf.FloorToInt(winRate*10000);
			str = ((float)Mathf.Floor(temp) / 100).ToString() + "%";
		}
		
		return str;
	}
	
	private static string GetClassicRecordString()
	{
		return classicWinCount.ToString() + " of " + classicPlayCount.ToString();
	}
	
	private static string GetRushRecordString()
	{
		return rushWinCount.ToString() + " of " + rushPlayCount.ToString();
	}
	
	private static string GetbestRushScoreString()
	{
		return bestRushScore.ToString();
	}
	
	private static string GetTrainRecordString()
	{
		// The unlock value can run past the table, so it is clamped for display.
		int num = unlockTrainLevel;
        if (num > totalTrainLevel)
        {
            num = totalTrainLevel;
        }
		return num + " of " + totalTrainLevel;
	}
	
	private static string GetMissionRecordString()
	{
		// Completed missions are the total minus the uncompleted ones.
		int num = MissionDataManager.GetMissionCount() - MissionDataManager.GetUncompleteMissionCount();
		return num + " of " + MissionDataManager.GetMissionCount();
	}


	public static void SetStaticData(GameStasticsType type, int count)
	{
		// Every case replaces the stat with count except rushBestScore, which keeps only a higher
		// value; winSteak goes through SetWinSteak, which saves on its own as well.
		switch(type)
		{
            case GameStasticsType.winTotalGold:
                winGold = count;
                PlayerPrefs.SetInt("winGold", winGold);
                break;
			case GameStasticsType.classicWin:
				classicWinCount = count;
				PlayerPrefs.SetInt("classicWinCount", classicWinCount);
			break;
			case GameStasticsType.rushsWin:
				rushWinCount = count;
				PlayerPrefs.SetInt("rushWinCount", rushWinCount);
			break;
			case GameStasticsType.winSteak:
				SetWinSteak(count);
			break;
			case GameStasticsType.classicRecord:
				classicPlayCount = count;
				PlayerPrefs.SetInt("classicPlayCount", classicPlayCount);
			break;
			case GameStasticsType.rushRecord:
				rushPlayCount = count;
				PlayerPrefs.SetInt("rushPlayCount", rushPlayCount);
			break;
			case GameStasticsType.rushBestScore:
				if(count > bestRushScore){
					bestRushScore = count;
					PlayerPrefs.SetInt("bestRushScore", bestRushScore);
				}
			break;
			case GameStasticsType.hitEyeCounts:
				hitEyeCount = count;
				PlayerPrefs.SetInt("hitEyeCount", hitEyeCount);
			break;

            case GameStasticsType.classicWinGold:
            {
                    // A current value more than maxAwardOnceMulti above last is first reset to
                    // last, and an oversized count is replaced by last. With last 100, current
                    // 150, a limit of 1000 and count 5000, the result is last = 150 and current =
                    // 100.
                    if (classicWinGold > lastClassicWinGold + GameConfig.maxAwardOnceMulti)
                    {
                        classicWinGold = lastClassicWinGold;
                    }

                    if (count > lastClassicWinGold + GameConfig.maxAwardOnceMulti)
                    {
                        count = lastClassicWinGold;
                    }
                    lastClassicWinGold = classicWinGold;
                    classicWinGold = count;
                
                PlayerPrefs.SetInt("classicWinGold", classicWinGold);
                PlayerPrefs.SetInt("lastClassicWinGold", lastClassicWinGold);
            } break;

            case GameStasticsType.timeWinGold:
                {
                    if (timeWinGold > lastTimeWinGold + GameConfig.maxAwardOnceMulti)
                    {
                        timeWinGold = lastTimeWinGold;
                    }

                    if (count > lastTimeWinGold + GameConfig.maxAwardOnceMulti)
                    {
                        count = lastTimeWinGold;
                    }
                    lastTimeWinGold = timeWinGold;
                    timeWinGold = count;

                    PlayerPrefs.SetInt("timeWinGold", timeWinGold);
                    PlayerPrefs.SetInt("lastTimeWinGold", lastTimeWinGold);
                } break;

		}
		PlayerPrefs.Save();
	}

    
	private static void SetWinSteak(int count)
	{
		winSteakCount = count;
		// The best streak only ever grows; the current streak is stored as given, including a
		// reset to 0.
		if(winSteakCount > bestWinSteakCount){
			bestWinSteakCount = winSteakCount;
		}
		
		PlayerPrefs.SetInt("bestWinSteakCount", bestWinSteakCount);
		PlayerPrefs.SetInt("winSteakCount", winSteakCount);
		PlayerPrefs.Save();
	}
	
	private static void LoadStasticsData()
	{
        winGold = PlayerPrefs.GetInt("winGold", 0);
		classicWinCount = PlayerPrefs.GetInt("classicWinCount", 0);
		rushWinCount = PlayerPrefs.GetInt("rushWinCount", 0);
		classicPlayCount = PlayerPrefs.GetInt("classicPlayCount", 0);
		rushPlayCount = PlayerPrefs.GetInt("rushPlayCount", 0);
		bestRushScore = PlayerPrefs.GetInt("bestRushScore", 0);
		bestWinSteakCount = PlayerPrefs.GetInt("bestWinSteakCount", 0);
		winSteakCount = PlayerPrefs.GetInt("winSteakCount", 0);
		hitEyeCount = PlayerPrefs.GetInt("hitEyeCount", 0);
        classicWinGold = PlayerPrefs.GetInt("classicWinGold", 0);
        lastClassicWinGold = PlayerPrefs.GetInt("lastClassicWinGold",0);
        timeWinGold = PlayerPrefs.GetInt("timeWinGold", 0);
        lastTimeWinGold = PlayerPrefs.GetInt("lastTimeWinGold", 0);
    }

    public void AdjustClassicWinGold()
    {
        // This runs only while no previous total exists. A current total under 100000000 becomes
        // the previous one; a larger total is zeroed when fewer than 180 classic games were played
        // and kept otherwise.
        if (lastClassicWinGold == 0)
        {
            if (classicWinGold < 100000000)
            {
                lastClassicWinGold = classicWinGold;
                PlayerPrefs.SetInt("lastClassicWinGold", lastClassicWinGold);
            }
            else
            {
                if (classicPlayCount < 180)
                {
                    classicWinGold = 0;
                    PlayerPrefs.SetInt("classicWinGold", classicWinGold);
                }
                else
                {
                    lastClassicWinGold = classicWinGold;
                    PlayerPrefs.SetInt("lastClassicWinGold", lastClassicWinGold);
                }
            }
        }
    }

    public void AdjustTimeWinGold()
    {
        // Same rule as AdjustClassicWinGold, using rushPlayCount.
        if (lastTimeWinGold == 0)
        {
            if (timeWinGold < 100000000)
            {
                lastTimeWinGold = timeWinGold;
                PlayerPrefs.SetInt("lastTimeWinGold", lastTimeWinGold);
            }
            else
            {
                if (rushPlayCount < 180)
                {
                    timeWinGold = 0;
                    PlayerPrefs.SetInt("timeWinGold", timeWinGold);
                }
                else
                {
                    lastTimeWinGold = timeWinGold;
                    PlayerPrefs.SetInt("lastTimeWinGold", lastTimeWinGold);
                }
            }
        }
    }

	public static void ReceiveAwards(List<AwardType> awtypes, List<int> awards)
    {
		// Types and amounts are paired by index, and any extra entries in the longer list are
		// ignored.
		int count = awtypes.Count;

		if(awards.Count < count)
		{
			count = awards.Count;
		}

        for (int i = 0; i < count; i++)
        {
            // Only gold, diamond and strength are applied; other award types are skipped, and a
            // rejected change is dropped silently.
            if (awtypes[i] == AwardType.gold) {
                ChangeGold(awards[i]);
            } else if(awtypes[i] == AwardType.diamond) {
                ChangeDiamond(awards[i]);
            } else if(awtypes[i] == AwardType.strength) {
                ChangeStrenth(awards[i]);
            }
        }
    }

    public static void FinishClassicGuid()
    {
        isGuidClassic = 1;
        PlayerPrefs.SetInt("isGuidClassic", isGuidClassic);
        PlayerPrefs.Save();
    }

    public static void FinishRushGuid()
    {
        isGuidRush = 1;
        PlayerPrefs.SetInt("isGuidRush", isGuidRush);
        PlayerPrefs.Save();
    }
    
    public static void FinishSetFlag()
    {
        isSetFlag = 1;
        PlayerPrefs.SetInt("isSetFlag", isSetFlag);
        PlayerPrefs.Save();
    }

    public static void FinishSinglePrize()
    {
        isSinglePrize = 1;
        PlayerPrefs.SetInt("isSinglePrize", isSinglePrize);
        PlayerPrefs.Save();
    }
    
    public static void FinishChallengeGuid()
    {
        isGuidChallenge = 1;
        PlayerPrefs.SetInt("isGuidChallenge", isGuidChallenge);
        PlayerPrefs.Save();
    }

    //去广告
    public static void RemoveAdv()
    {
        isAdvOn = 0;
        PlayerPrefs.SetInt("isAdvOn", isAdvOn);
        
    }

    public  static bool ChangeProp(GamePropType type, int count)
    {
        // The enum value minus one is the list index. A total below zero is clamped to 0 and
        // returns false without saving; for example, 2 held and count -3 leaves 0 in memory while
        // 2 stays stored.
        propCounts[(int)type - 1] += count;

        if (propCounts[(int)type - 1] < 0)
        {
            propCounts[(int)type - 1] = 0;
            return false;
        }
        PlayerPrefsX.SetIntList("propCounts", propCounts);
        return true;
    }

    public static int GetPropCount(GamePropType type)
    {
        return propCounts[(int)type - 1];
    }

    public static int GetPropPrice(GamePropType type)
    {
        // Bullseye is the only prop with its own price and limit; every other type shares the
        // second value.
        if (type == GamePropType.bullseye)
        {
            return 5;
        }

        return 3;
    }

    public static int GetPropLimit(GamePropType type)
    {
        if (type == GamePropType.bullseye)
        {
            return 1;
        }

        return 2;
    }

    public static bool IsShowNative()
    {
        // All four conditions must hold: loading is done, the game is initialized, no network
        // reload is running, and more than five training levels are unlocked.
        return isReloadOver && isGameInit && !isReLoadWithNetWorksProg && unlockTrainLevel>5 ? true : false;
    }

    public static void GuidTraingingOver()
    {
        isGuidTraining = 1;
        PlayerPrefs.SetInt("isGuidTraining", isGuidTraining);
    }

    public static void NewSign()
    {
        signCount++;
        PlayerPrefs.SetInt("signCount", signCount);
    }

    public static void NewVideo()
    {
        videoCount++;
        PlayerPrefs.SetInt("videoCount", videoCount);
    }

    public static int GetPassTrainingCount()
    {
        // The result is the unlocked level if it already has stars, otherwise the level before it.
        // For example, with 5 unlocked and no stars on level 5, the result is 4, and it never
        // exceeds totalTrainLevel.
        if (unlockTrainLevel > totalTrainLevel)
        {
            return totalTrainLevel;
        }
        if (TrainStar[unlockTrainLevel - 1] == 0)
        {
            return unlockTrainLevel - 1;
        }
        return unlockTrainLevel;
    }

    private static void CheckNewUnlockTrain()
    {
        // The unlock moves on only when exactly level 151 is unlocked and already has stars; the
        // change stays in memory and is not written to UnlockTrainLev.
        if (unlockTrainLevel == 151 && TrainStar[unlockTrainLevel - 1] > 0)
        {
            unlockTrainLevel++;
        }
    }
}
