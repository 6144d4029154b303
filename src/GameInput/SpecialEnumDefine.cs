using UnityEngine;



//成就状态
public enum AchieveStatus{
    notComplete=1,
    completed,
    received,
}
//成就类型
public enum AchievementType
{
    winTotalGold = 1,               //玩家在游戏中赢取的总金币

    passTrainCount,                 //玩家通关的训练关的总次数

    rushPlayCount,                  //玩家进行激情模式的总次数

    classicPlayCount,               //玩家爬塔经典模式的总次数

    playerLev,                      //玩家在游戏中达到的等级

    passChallengeCount,             //玩家通过挑战模式的次数

    bestScoreInRush,                //玩家在激情模式中的最高分纪录

    winGameCount,                   //玩家赢得与电脑或者其他玩家的总场数

    steakWinCount,                  //玩家赢得的电脑或者其他玩家的最高连胜场数

    hitEyeCount,                    //玩家射中靶心的总次数

}



//弓箭手思维类型
public enum AiBehavior
{
    normal=0,                        //常规思维
    winWithProvocation=1,            //赢了之后表示不屑
    winWithProvocationAhead=2,       //表示赢之前做得准备动作
    loseGiveUp=3,                    //放弃的思维推演
}

//全局奖励类型
public enum AwardType
{
    gold = 1,           //金币
    diamond,            //钻石
    strength,           //体力
    equip,              //装备道具
    prop                //道具
}

//弹出框验证类型
public enum BonusType
{
    system = 1,
    video,
    single,             //第一次登录
    task,
    classic,
    timemode,
}

//弹出框弹出模式
public enum BorderShowMode
{
    flyFromTop = 1,
    scaleUp
}


//灌注瓶的颜色
public enum BottleTargetType{
    red=1,
    green,
    blue,
}


//课程步骤进度
public enum CourseIndex
{
    shooting=1,
    wind,
    move,
}


//课程步骤定义枚举
public enum CourseSteps
{
    touchToDraw = 1,        //手指放下
    moveToAim,              //拖动瞄准
    releaseToShoot,          //释放箭矢

    windShoot,               //第二轮射击，也开始具有风速大小影响
    targetStep,              //第三轮射击，也开始出现目标靶移动
    
    waitForAimStep,          //等待玩家瞄准操作
    waitForReleaseShoot,     //等待玩家释放箭矢

    waitForReleaseProm,      //等待玩家释放弓弦射击
    waitForWindPrompt,       //等待玩家查看风速影响
    waitForTargetStep,       //等待玩家查看目标移动
    waitForPropPromptStep,   //等待玩家查看道具使用
    waitForPropUseStep,      //等待玩家使用道具
    waitForLastShoot,        //等待玩家最后射击
    waitForFinish,           //等待玩家查看结果
    finish,                 //完成指导界面退出
    over,                   //结束
}

//货币类型
public enum CurrencyType{
    gold = 0,
    diamond=1,
}

//装备性格类型.
public enum EquipCharacteristic {
    none = 0,                       //无任何性格

    removePowerLimit,              //操作属性为-1,属性保持自动弹射满能量状态   (瞄准环属性)
    addPoint,                       //属性2 作用同瞄准环 +xx% 分数    (瞄准环属性)
    addArrow,                       //属性3  +xx发 额外增加自由箭矢数    (增加箭矢数)
    addTime,                        //属性4 +5超时时间     (延长时间)
    stopTarget,                     //属性5目标固定    (停止靶心)
    moreBulleye,                    //属性6圆心靶为十环    (扩大靶心)
    improvedStability,              //属性7弓弦稳定性增加    (提高稳定性)
}
//装备推荐状态
public enum EquipRecomStatus
{
    noUse = 1,
    inUse,
    expired,
    invalid
}
//装备对话框显示状态
public enum EquipShowStatus
{
    appear=1,
    loopback,
    loopgo,
    over,
}


//免费试用的装备试用类型
public enum EquipTryType
{
    once=0,     //一次
    time,       //时间
}
//装备类型
public enum EquipType{
    bow=1,      //弓
    arrow,      //弓箭
    gear,       //弓架
    sight,      //瞄准镜
}

//解锁条件类型
public enum EquipUnlockCond
{
    sale=0,
    viewVedio,
    passTraining,
    passTrainingPerfect,
    passChallenge,
    winClassic,
    winTime,
    winMulti,
    levup,
    sign,
    miniGame,
    winMultiGold,
}

//游戏难度
public enum GameDifficult
{
    low = 0,                 //低级难度
    normal,                 //正常难度
    hard,                   //困难难度
}
public enum GameEventType
{
    firstLevup=0,               //新手引导时，第一次升级
    ShopGuid,                   //新手指引
    ThresholdGuid,              //门栏指引
    levup,                       //玩家升级
}

//游戏模式
public enum GameMode
{
	train = 0,				//训练模式
	mission,				//任务模式
	classicsolo,			//经典模式
    rush,                   //激情模式
	challenge,				//挑战模式
	course,					//课程模式
	drawPrize,				//免费获得
}

//道具类型
public enum GamePropType
{
    bullseye=1,     //修正瞄准环
    nowind,         //去除风速影响
    roomin,         //变焦
    timestop        //静止靶心
}
//游戏结果
public enum GameResult
{
	win = 0,				//胜利
	draw,                   //平局
	fail,					//输
}

//游戏统计数据类型
public enum GameStasticsType{
    winTotalGold=1,             //累计赢得金币数        classic和time
    gamesWin,                   //赢得总局数
    classicWin,                 //爬塔经典模式赢得局数
    rushsWin,                   //激情模式赢得局数
    winSteak,                   //赢得的最高连胜局数
    winPercent,                 //胜率
    classicRecord,              //爬塔经典赢得的最高分纪录
    rushRecord,                 //激情模式赢得的最高分纪录
    rushBestScore,                 //激情模式赢得的最高分纪录
    trainRecord,                //训练赢得的最高分纪录
    missionRecord,              //任务赢得的最高分纪录
 
    hitEyeCounts,               //玩家射中靶心的总次数

    classicWinGold,             //爬塔经典模式赢得的金币数
    timeWinGold,                //激情模式赢得的金币数

}

//游戏目标类型
public enum GameTargetType{
    RequireSocre=0,
    MissArrowLessThan=1,  //剩余箭矢数小于
	MoreTanRings=2,       //环数到达目标
    HitBullEye=3,
    JustSocre=4,
    AtRing=5,
    RushShoot=6,
    hitColorGift=7,
    giftNotMoreThan=8,
    bottleNotMoreThan=9,
    hitColorBottle=10,

    None=11
}

//Gift颜色
public enum GiftTargetType
{
    blue=1,
    purple,
    redGiftBox,
}

//礼品类型
public enum GiftType
{
    gradeLev = 0,           //升级
    starterRecharge,       //入门

    superStarterrRecharge,          //立赚
    winGame,                 //胜利
}

//瞄准靶心指示类型
public enum IndicateType{
    noIndicate=0,
    regular,
    random,

}

//界面启用层级索引 数值越小越优先
public enum LayerIndex{
    mainMenu=1,
    equipShop,
}

//关卡目标索引
public enum LevTargetType
{
    roundCount = 0,     //第一个目标：本关要求的环数
}

public enum LoadProductsStatus
{
    notStart = 0,
    loading, //正在装载
    loadSuccess,
    loadFailed,
}

//弓箭手属性
public enum PropType{
    strength=1,         //力量属性 影响速度和比赛结果
    stability,          //稳定性属性            影响比赛结果
    windResistance,     //抗风性能属性            影响比赛结果
    bounds,             //弹性系数            影响比赛结果
    drawProficiency,    //拉弓熟练属性            影响目标靶的半径
    skill,              //技术属性            影响射击命中的靶心半径
    enthusiasm,         //积极程度属性            影响射击命中靶心的分数

    zoomin,             //综合属性 变焦道具使用
}

//SDK 验证事件类型
public enum SDKEventType{
    Recharge=0,
    viewAdvForGold=1,
    viewAdvForMoreArrow=2,
    viewAdvForReflushMissionPool=3,
    viewAdvForDouble = 4,
    viewAdvForDoubleChest = 5,      //每日任务奖励
    viewAdvForDoubleArchieve=6,     //成就系统
    viewAdvForDoubleDaily=7,        //每日转盘
    viewAdvForDoubleSign=8,         //每日签到
    viewAdvForTryEquip=9,           //装备免费试用
    viewAdvForTrain=10,             //训练模式
    viewAdvForSkipMission=11,       //任务模式
    viewRing=12,                    //环数查看次数
    viewAdvWhenGameOver=13,         //游戏结束时观看一次广告
    viewAdvForTryUnlockEquip=14,    //免费解锁装备
    loadChallengeScoreRank=15,      //获取挑战积分榜
    viewAdvForChallengeCD=16,       //观看广告取消挑战冷却时间
    viewAdvForDrawPrize=17,
    googleplusLogin=18,
    loadGGPSelfLB=19,
    updateGGPSelfLB=20,
    loadGGPCenterLB=21,
    sumbitScoreToGGP=22,
    showGGPLB=23,
    matchOneOppent=24,
    googleplusLogOut=25,
    faceBookLogin=26,
    refreshMyFBInfo=27,
    refreshMyScore=28,
    achieveRankScore=29,
    achieveFriendRankScore=30,
    achieveRankUsrInfo=31,
    sumbitScoreToFB=32,
    callbackLogin=33,
    callbackFBRankSuc=34,
    callbackFBRankFail=35,
    callbackGGPLBSuc=36,
    callbackGGPLBFail=37,
    callBackMatchOppentSuc = 38,
    endSdkProc = 39,



}

public enum SDKStatus
{
    idle=0,
    waiting,        //正在操作
    compelete,      //完成处理
}

//充值类型 (DoBilling 的 eid)
public enum RechargeType
{
    common = 1,
    gift = 2,
}

//射击结果
public enum ShootResult{
    perfecet=0,
    hitBridle,
    outBridle,
}

//射击状态
public enum ShootStatus
{
    showSence=0,			    //起会调入场景
    readyForGame,		        //准备游戏状态
    idle,                       //空闲状态可以拖动瞄准
    showTarget,		            //显示目标，等待摄像机移动到弓箭手肯定位置
    coursePause,                //游戏课程暂停状态
    nextDrawPrepare,		    //准备下一个箭矢
    drawArrow,					//拿箭装弹过程
    aiming,						//瞄准过程
    shootForecast,				//预计射击结果
    shooting,					//正在射击过程
    showResult,					//显示射击结果过程
    moveToBridleCenter,			//拿钩回到限位弓心过程
    nextArrow,					//进行下一支箭矢
    nextRound,					//进行下一论游戏
    waitContinue,				//等待继续游戏界面
    finish,						//游戏完成界面
    pause,						//游戏暂停界面
    Fail,						//游戏失败界面
    Sucess,                      //游戏成功界面


    waitAiGame,					//游戏结束等待AI完成
    waitForOver,			    //窗口退出前等待一下，使射箭过程正常完成。 	

    gameOver,                 //游戏结束                              
    judgeWhoWin,                        //wo的回合

    otherTurn,                  //other的回合开始
    otherIdle,                  //otheridle状态
    otherDrawArrow,				//one拿箭装弹过程
    otherAim,					//one瞄准过程
    otherShooting,				//one正在射击过程
    otherShowResult,			//one显示射击结果过程
    otherMoveToBridleCenter,	//one拿钩回到限位弓心过程

    selfTurn,                   //轮到我的回合
    aimTimeOut,                 //瞄准超时
    overTimePrepaer,             //一轮射击结束开始预处理
}

public enum SoundEvent
{
    back =1,                        //返回
    clickBtn,                       //按钮被点击
    classicMatchFinish,             //classicMatch组队完成
    classicMatching,                //classicMatch组队中
    classicMatchBegin,              //classicMatch组队开始
    borderFlyIn,                    //borderFlyIn边框弹出
    borderFlyOut,                   //borderFlyOut边框弹出
    reward,                         //accodrWheel停止转动
    finishAndWin,                   //完成后获胜
    finish,                         //一般完成
    finishAndLose,                  //完成后获胜
    compeleteOnmeMission,           //一个任务完成
    compeleteAllMissions,           //所有任务完成
    winTrainCup,                    //赢得一个训练奖励
    classicCupAppear,               //经典奖励
    classicCupCollect,              //经典奖励
    getArrowPoints,                 //得分 
    classicWin,                     //经典赢得游戏
    classicLose,                    //输了
    collectACoin,                   //拿到了一个钱币
    goNextSence,                    //进去其他界面
    backNextSence,                  //返回其他界面
    sliderItem,                     //滑动
    ready,                          //ready倒计时
    go,                             //go
    arrowShot,                      //射住了
    arrowShotPerf,
    clickPanel,                     // 点击界面
    clickItem,                      //点到图标
    sale,
    speedUp,
    niceShoot,
    missTarget,
    failfinish,
    applause,
    huanhu,
    heartbeat,
    cutdown,
    unlock,
    excting,
    hitBalloon,
    hitError,
    hitBoli,
    changegift,
    hitGround,

};

//瞄准靶心移动模式
public enum SpecTargetMoveType{
    stand=0,
    stagger,
    scale,
    rotationAroudX,
    rotationAroudY,
    lineRight,
    lineUp,
    lineUpRight,
    rotationFullAroudY,
    lineAngle45,
    heartbeat,
    staggerXZ,
}
//加速类型
public enum SpeedUpType
{
    normal=1,
    slowly=2
}
public enum TargetArrayType{
    regular=0,
    random,
    config
}
//瞄准靶心类型
public enum TargetType{

    stationary=0,
    line=1,
    olympics,
    circular,
    diamond,
    VerticalLine,
    SArc,
    Heart,
    Peach, 
    baloon,
    gift,
    bottlePlat, //略微倾斜平放的瓶子
    bottleMXN,  //水平直立的瓶子m行n列
    lineObstacle,
    verticalObstacle,
    stationaryObstacle
}

//每日任务状态
public enum TaskStatus{
    notComplete=1,
    completed,
    received,
}
//每日任务类型
public enum TaskType{
    completeTraining=1,
    completeClassic,
    completeRush,
    shootAtRing,
    winGameTimes,
    hitEye,
    completeDaily,
}

public enum TextrueIndex
{
    selfHead = 1,
    oppentHead = 2
};

//风向
public enum WindDirection{
    right=0,
    left,
}

namespace GameInput
{
    //轴向类型控制。垂直、水品 全方位移动
    public enum AxesType
    {
        Both = 0,
        Horizontal,
        Vertical
    }

    //控制类型
    public enum ControlType
    {
        Absolute = 0,
        Relative,
        Swipe
    }
}
