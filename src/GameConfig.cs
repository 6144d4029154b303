/*
 * Holds game-wide tuning values as public static fields on a MonoBehaviour, so code reads them
 * through the class and not through an attached instance. None of them is const or readonly, so
 * any code can change one at runtime and every reader then sees the new value. The groups cover
 * camera and aiming, arrow flight and wind, SDK rewards and cooldowns, experience, prizes,
 * matching, team play, the prize draw and aim rotation limits.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public static int dataVersion = 1;
    public static string gameName = "Archery0801";
    public static string[] senceName = new string[] { "培训中心", "射箭俱乐部", "荒野森林", "夏天的草原", "枫树林", "冰城堡" };

    /// <summary>
    /// 640 by 1136; the width is less than the height, so the layout is portrait.
    /// </summary>
    public static Vector2 designResolution = new Vector2(640, 1136);
    public static float viewOfShootCamare = 55f;
    public static float aimViewOfShootCamare = 40f;
    public static float maxAimView = 15f;
    public static Vector3 ClassicStartPos = new Vector3(-3.5f, 1.759471f, 1.5f);
    public static Vector3 SingelModeStartPos = new Vector3(-4, 3f, 25f);
    public static float timeTurnToPlayer = 2f;
    public static Vector3 ClassicViewOtherOffset = new Vector3(-0.12f, 0.1f, -0.2f);
    public static float otherMaxAimTime = 5;
    /// <summary>
    /// The upper bound 5 sits above the lower bound 2.
    /// </summary>
    public static float otherMinAimTime = 2f;
    public static float aimTimeOutPromptTime = 2f;

    public static float shootForestTime = 0.05f;
    public static float maxWindEulerAngle = 45f;
    public static float arrowFlyTime = 0.5f;
    public static float arrowFlyAddTimeWithDist = 0.075f;
    public static float aimMoveSensibility = 1f;
    public static float otherArrowFlyTime = 0.8f;
    public static float minAttenuation = 0.1f;
    public static float windCoefficient = 0.1f;


    /// <summary>
    /// Same value, 5, as challengeArrowCount and castForExtralArrow.
    /// </summary>
    public static int arrowTotalCount = 5;
    public static float maxAimTime = 15f;
    public static int castForExtralArrow = 5;
    //--------------------------------SDK---------------------------------
    public static int skipDimondNeed = 600; //跳关需要钻石
    public static int goldPerAdv = 100; //观看奶牛获得金币
    public static int prepMissionCount = 15;
    public static int norandomMissionCOunt = 25;
    public static int advCdTimeForGold = 1800;//骑牛cd 30分钟
    /// <summary>
    /// Same 1800 as advCdTimeForGold and challengeCd.
    /// </summary>
    public static float strengthRestroreTime = 1800f;   //恢复体力
    public static int maxStrenth = 999;  //最大体力
    public static int maxStrenthRestroeThreshold = 5; //当剩余体力没有达到此阈值时，才恢复体力
    public static float equipTryTime = 360f;
    public static float pushBorderInterval = 300f;
    public static float challengeCd = 1800f;
    public static int chalengeRefreshPay = 5;
    public static int payTryEquip = 3;
    public static int failtimeToPush = 3;
    public static int[] freeEquipGuid = new int[] { 2, 8, 3, 48, 4, 12, 6, 51, 14, 31, 21, 36, 53, 39, 41, 26, 28, 46, 72 };
    public static int expTrain = 150;
    public static int expMission = 400;
    public static int expMuti = 400;
    public static int baseExp = 300;
    public static int increaseExp = 200;
    public static int multigameUnlock = 5;
    public static int challengeUnlock = 12;
    public static int testInitExp = 0;
    /// <summary>
    /// The two test switches default off, while isUseSDK defaults on.
    /// </summary>
    public static bool isTestData = false;
    public static bool isTestInAndrior = false;
    public static bool isUseSDK = true;
    //--------------------------------sdk---------------------------------
    public static int waitingTimeForSDK = 60;     //等待sdk时间
    public static bool isDistEffectWind = false;
    //--------------------------------Prize---------------------------------
    public static int specialPrizeProb = 5;
    public static int specialPrizeGold = 1000;
    public static int specialPrizecash = 1;
    //--------------------------------Help---------------------------------
    public static float distGoAheadToBridle = 2f;
    public static Vector3 distBtwSghtAndCame = new Vector3(0, 0, -0.75f);
    public static Vector3 offsetViewAfterHitBridle = new Vector3(-0.02f, 0.02f, -1.61f);




    public static int challengeArrowCount = 5;
    public static int defaultRank = 100;
    public static int maxChallengeRankScroe = 80;

    public static Vector3 bowOffset = new Vector3(0.0379609f, -0.123041f, 0.7239507f);
    public static float standardStability = 100f;
    public static float arrowImplus = 10;
    public static float timeBtwRound = 0.8f;
    public static float timeWhenMoveCnt = 1f;
    public static float timeDestoyOutArrow = 2f;
    public static float timeAfterMoveCnt = 0.6f;
    public static float drawDistance = 0.5f;
    public static float timeDrawArrow = 0.5f;
    public static float timeWhenshowResult = 0.3f;
    public static float timeCameraGoAhead = 0.2f;
    public static float timeCameraMoveToSight = 0.1f;
    public static Vector3 offsetCameraForStartShoot = new Vector3(-0.5f, 0.2f, -0.15f);
    public static float distLastBtwCameraAndArrow = 6;
    public static float timeWaitWhenOutBridle = 0.7f;
    public static float maxExcetingTime = 5f;
    public static float excetingDescUnit = 0.2f;
    public static float radiusPerRing = 0.06f;
    public static float minBullEye = 10.5f;
    public static float outTargetBuffer = 0.2f;
    public static float bottleScale = 1500f;
    public static float judgeWhoWinTime = 3f;
    public static float judgeWhoWinOverTime = 1.5f;
    /// <summary>
    /// rushTotalTime is three times rushWindChangeTime and rushRefreshWindTime, 45 against 15.
    /// </summary>
    public static float rushTotalTime = 45f;
    public static float rushWindChangeTime = 15f;
    public static float rushReadyTime = 2.2f;
    public static float rushRefreshWindTime = 15f;
    public static float rushBridleRestoreTime = 0.5f;

    //----------------------匹配---------------------
    public static int avgEvaluateTotal = 3;
    public static int rushAiEvaAdjust = 100;

    public static Vector3 ClassicParitlePos = new Vector3(0, 87.5f, -274.9998f);

    //-----组队------
    public static int maxAwardMultiplayWinCount = 5;
    public static int maxAwardOnceMulti = 750000;
    public static int minMultiInterval = 30;//最小组队时间；
    /// <summary>
    /// Paired lower and upper bounds: 30 to 95, 0 to 6 and 0 to 95, with each minimum below its
    /// maximum.
    /// </summary>
    public static int minNormPlayProb = 30;
    public static int maxNormPlayProb = 95;
    public static int minNormFluctuateRange = 0;
    public static int maxNormFluctuateRange = 6;
    public static int minDiffcultResistance = 0;
    public static int maxDiffcultResistance = 95;

    public static int rankItemCount = 10;

    public static int addArrowWhenPerf = 2;
    public static int addArrowWhenGood = 1;


    public static int ticketCount = 3;
    public static float minDiffAwardTicket = 1.8f; //单人摸式中奖倍数阈值;
    public static int awardDiamPerMissionPool = 5;
    public static int maxWindInChallenge = 8;
    /// <summary>
    /// Both arrays hold seven entries; values rise from 200 to 525 and rewards from 800 to 3000,
    /// with the last three rewards all 3000.
    /// </summary>
    public static int[] challegeLevValue = { 200, 300, 375, 425, 475, 500, 525};
    public static int[] challegeLevReward = { 800, 1200, 1500, 2000, 3000, 3000, 3000 };
    public static float winRateWhenOverThreshold = 0.38f;
    public static float refreshOnlineTime = 180f; //单位为秒

    public static float achieveDoubleProbability = 0.4f;

    public static int aimViewMode = 1; // no aim =0, dynamic aim =1, static aim =2

    //free Gift
    public static int payForGiftGameOnce = 5; 
    public static int maxDrawTimesInOneGame = 5; //每次流程的最大抽奖次数 
    public static float drawProbabilityInPrizeMode = 0.34f; //每次抽奖出来的是否是道具的概率
    /// <summary>
    /// goldProbabilityInPrizeMode, cashProbabilityIn, strengthProbabilityInPrizeMode,
    /// propProbabilityIn and equipProbabilityInPrizeMode add up to exactly 1.0 (0.25 + 0.2 + 0.2 +
    /// 0.25 + 0.1).
    /// </summary>
    public static float goldProbabilityInPrizeMode = 0.25f; //如果是道具的话，该道具是金币的概率
    public static float cashProbabilityIn = 0.2f;
    public static float strengthProbabilityInPrizeMode = 0.2f; //如果是道具的话，该道具是体力的概率
    public static float propProbabilityIn = 0.25f;
    public static float equipProbabilityInPrizeMode = 0.1f; //如果是道具的话，该道具是装备的概率
    public static float specialEquipProbability = 0.5f;

    public static int maxFreePrizeTimeEveryDay = 5;//每天 免费抽奖的最大次数
    public static float freePrizeCD = 300f;//每次 免费抽奖的时间间隔

    /// <summary>
    /// Limits near 360 lie just short of a full turn: 341 is 19 below 360 and 345 is 15 below,
    /// against 9 and 18 in the opposite directions.
    /// </summary>
    public static float maxUpAimRotation = 341f;//  +角度 越小  
    public static float maxDownAimRotation = 9f;
    public static float maxLeftRotation = 345f;
    public static float maxRightAimRotation = 18f;

    /// <summary>
    /// The static-aim limits are narrower and symmetric: 357 is 3 below 360, matching 3 on the
    /// other side.
    /// </summary>
    public static float maxUpAimStaticRotation = 357f;//  +角度 越小  
    public static float maxDownAimStaticRotation = 3f;
    public static float maxLeftStaticRotation = 357f;
    public static float maxRightAimStaticRotation = 3f;
}
