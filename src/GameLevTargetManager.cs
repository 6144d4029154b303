/*
 * Tracks the current level's goals and turns gameplay events into goal progress, pass or fail
 * results, and coin rewards. ResetTargetData must run first: it loads the level from
 * GameDataManager and builds gameTargetRecord and isPass with one entry per goal, index-aligned
 * with gameTargetList. Event methods for ring hits, bull's-eye hits, arrows that fall out, gift or
 * bottle hits, and remaining counts update each goal's counter according to its type. IsPassTarget
 * compares a counter with the goal's passData, and the level checks, star counts and early-finish
 * checks build on it. The reward methods compute coins from the level reward and the equipment
 * bounds bonus.
 */
using System.Collections.Generic;
using GameInput;
using UnityEngine;

/// <summary>
/// 类型：自定义数据结构体
/// 功能：游戏关卡数据
/// </summary>
public class GameLevData
{
    /// <summary>
    /// 关卡编号（对应某个关卡）
    /// </summary>
    public int id;
    /// <summary>
    /// 关卡的目标列表信息（用于指引玩家要完成的目标！）
    /// </summary>
    public List<GameTargetData> gameTargetList;
    /// <summary>
    /// 关卡完成后的金币奖励
    /// </summary>
    public int reward;
    /// <summary>
    /// 最小风力（负表示风向左边，正表示风向右边）
    /// </summary>
    public float minWind;
    /// <summary>
    /// 最大风力（负表示风向左边，正表示风向右边）
    /// </summary>
    public float maxWind;
    /// <summary>
    /// 障碍物数量
    /// </summary>
    public int obstacle;

    /// <summary>
    /// 靶纸与准星之间的距离分量
    /// </summary>
    public float distBridle;

    /// <summary>
    /// 靶子的飞行方式
    /// </summary>
    public TargetType bridleMoveType;

    /// <summary>
    /// 当靶子为水平飞行时：移动范围
    /// </summary>
    public float bridleMoveRange;

    /// <summary>
    /// 当靶子为水平飞行时：移动周期
    /// </summary>
    public float bridleMoveCycle;

    /// <summary>
    /// 每次箭矢射击完成后，靶子会接近或远离箭矢
    /// </summary>
    public float bridleDistAdd;

    /// <summary>
    /// 当靶子每次接近箭矢的时候，随着不断的接近，靶子自身大小会变小，
    /// 通过次属性进行控制。当属性为0的时候靶子是不会变化的
    /// </summary>
    public int bridleDistLife;

    /// <summary>
    /// 箭矢数量
    /// </summary>
    public int arrowCount;

    /// <summary>
    /// 关卡的难度系数
    /// </summary>
    public float degreeOfDifficulty;

    /// <summary>
    /// 是否允许提前完成游戏（一旦没有箭了并且完成了要完成的任务，则直接跳转结束游戏的场景）
    /// </summary>
    public bool isOverAdvance;

    /// <summary>
    /// 关卡区分正常、特殊类型
    /// </summary>
    public int specId;

    /// <summary>
    /// 在友盟第三方统计所上报的事件（主要用于关卡的标识）
    /// </summary>
    public string umengID;

    /// <summary>
    /// 完成游戏后奖励的奖励方式
    /// </summary>
    public int awardType = 1;

    /// <summary>
    /// 靶子个数
    /// </summary>
    public int bridleCount = 1;
    
    /// <summary>
    /// 场景标识
    /// </summary>
    public int scene = 1;
    
    /// <summary>
    /// 礼包标识（在CustomLev.xml里有定义）
    /// Id=1 礼包爆炸
    /// Id=2 隐身礼包
    /// Id=3 披风礼包
    /// </summary>
    public int chestid = -1;
}

/// <summary>
/// 游戏关卡目标管理器
/// </summary>
public class GameLevTargetManager
{
    /// <summary>
    /// 完成关卡目标的所必须达成的要求，比如5颗星的关卡时，要求玩家最少循环完成3个关卡
    /// </summary>
    public static int passNeedStar = 1;

    /// <summary>
    /// 记录关卡的所拥有目标数量
    /// </summary>
    private static int targetCount = 0;

    /// <summary>
    /// 本关完成后给玩家的奖励奖励（注意不同的领域对于箭矢飞行的奖励乘以的比例也不同）
    /// </summary>
    public static int award = 0;

    /// <summary>
    /// 记录当前关卡里所包含的目标信息的数据列表
    /// </summary>
    private static List<GameTargetData> gameTargetList = new List<GameTargetData>();

    /// <summary>
    /// 记录当前玩家在本局游戏里相应的关卡目标完成情况，即奖励信息
    /// </summary>
    private static List<int> gameTargetRecord = new List<int>();

    /// <summary>
    /// 记录关卡目标的完成情况
    /// </summary>
    private static List<bool> isPass = new List<bool>();
    
    /// <summary>
    /// 当前局游戏里玩家最终得到的星星数量
    /// </summary>
    public static int starCount = 0;

    /// <summary>
    /// 当前局游戏的结果：true -> 游戏成功；false -> 游戏失败
    /// </summary>
    public static bool result = false;

    /// <summary>
    /// Level configuration from the last ResetTargetData. It is null before the first reset, and
    /// the early-finish, training and reward checks read it.
    /// </summary>
    private static GameLevData gameLevData;

    /// <summary>
    /// 类型：方法
    /// 功能：重置所有的游戏目标以及相关数据的统计
    /// 描述：当重新玩游戏时是需要修改调用的！
    /// </summary>
    public static void ResetTargetData()
    {
        // Clearing before the lists are rebuilt keeps their length equal to the goal count;
        // otherwise a replay would append a second set of entries.
        gameTargetRecord.Clear();       // 重置奖励信息数据
        isPass.Clear();                 // 重置每个目标的完成情况
        award = 0;                      // 重置得分
        result = false;                 // 重置游戏的成功或者失败标识
        starCount = 0;                  // 重置星星

        // 取得相应关卡的相关数据信息
        gameLevData = GameDataManager.GetGameLevData();

        // 取得本关所要完成的目标们....
        gameTargetList = gameLevData.gameTargetList;

        // 完成条件
        passNeedStar = gameTargetList.Count;
        // Every loop in this class runs up to targetCount, so it must match the length of both
        // lists built below.
        targetCount = gameTargetList.Count;
        // Each goal gets a zero counter and an unpassed flag at the same index as its entry in
        // gameTargetList.
        for(int i = 0; i < gameTargetList.Count; ++i)
        {
            gameTargetRecord.Add(0);
            isPass.Add(false);
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：取得目标的描述信息
    /// 描述：根据指定的类型返回中文描述信息，用这些信息可以提醒玩家弄清楚这关花几颗星的注意事项！
    /// </summary>
    /// <param name="targetData">目标数据信息</param>
    /// <returns>string -> 目标描述；比如："最低要求: "</returns>
    public static string GetTargetDesc(GameTargetData targetData)
    {
        // Returns only the label, without passData. condData is inserted for ring and time goals.
        switch (targetData.type)
        {
            case GameTargetType.RequireSocre:   return "最低要求: ";
            case GameTargetType.MissArrowLessThan: return "错过箭头不到: ";
            case GameTargetType.MoreTanRings: return "击中 " + targetData.condData + " 环或以上: ";
            case GameTargetType.HitBullEye: return "击中靶心: ";
            case GameTargetType.JustSocre: return "最终得分为: ";
            case GameTargetType.AtRing: return "点击 " + targetData.condData + " 环: ";
            case GameTargetType.RushShoot: return "赶紧过来 " + targetData.condData + " 秒，指向上方:";
            case GameTargetType.hitColorGift: string text1 = string.Empty;
                                                                                            // condData 1 and 2 select two gift colors. Every
                                                                                            // other value, including 0, selects the third.
                                                                                            if (targetData.condData == 1)
                                                                                            {
                                                                                                text1 = " 蓝色礼包 ";
                                                                                            }
                                                                                            else if (targetData.condData == 2)
                                                                                            {
                                                                                                text1 = " 紫色礼包 ";
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                text1 = " 红色礼包 ";
                                                                                            }
                                                                                            return "击中" + text1 + "以上:";
            case GameTargetType.giftNotMoreThan: return "桌子上的礼包不到:";
            case GameTargetType.bottleNotMoreThan: return "桌子上的瓶子不到:";
            case GameTargetType.hitColorBottle: string text2 = string.Empty;
                                                                                            // Bottles use the same mapping: 1, 2, and any other
                                                                                            // value.
                                                                                            if(targetData.condData == 1)
                                                                                            {
                                                                                                text2 = " 红瓶 ";
                                                                                            }
                                                                                            else if(targetData.condData == 2)
                                                                                            {
                                                                                                text2 = " 绿色的瓶子 ";
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                text2 = " 蓝瓶 ";
                                                                                            }
                                                                                            return "击中" + text2 + "以上:";
            // Goal types without a case yield an empty string.
            default: return string.Empty;
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：取得目标的描述信息
    /// 描述：根据指定的类型返回中文描述信息，用这些信息可以提醒玩家弄清楚这关花几颗星的注意事项！
    /// </summary>
    /// <param name="targetData">目标数据信息</param>
    /// <returns>string -> 目标描述；比如："最低要求: 290"</returns>
    public static string GetTargetDescForMission(GameTargetData targetData)
    {
        // Uses the same labels as GetTargetDesc with passData appended. For RushShoot, passData
        // comes before the condData seconds.
        switch (targetData.type)
        {
            case GameTargetType.RequireSocre:   return "最低要求: " + targetData.passData;
            case GameTargetType.MissArrowLessThan: return "错过箭头不到: " + targetData.passData;
            case GameTargetType.MoreTanRings: return "击中 " + targetData.condData + " 环或以上: " + targetData.passData;
            case GameTargetType.HitBullEye: return "击中靶心: " + targetData.passData;
            case GameTargetType.JustSocre: return "最终得分为: " + targetData.passData;
            case GameTargetType.AtRing: return "点击 " + targetData.condData + " 环: " + targetData.passData;
            case GameTargetType.RushShoot: return "赶紧上面环 " + targetData.passData +" 在 " + targetData.condData + " 秒";
            case GameTargetType.hitColorGift: string text1 = string.Empty;
                                                                                            if (targetData.condData == 1)
                                                                                            {
                                                                                                text1 = " 蓝色礼包 ";
                                                                                            }
                                                                                            else if (targetData.condData == 2)
                                                                                            {
                                                                                                text1 = " 紫色礼包 ";
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                text1 = " 红色礼包 ";
                                                                                            }
                                                                                            return "击中" + text1 + "以上: " + targetData.passData;
            case GameTargetType.giftNotMoreThan: return "不超过 " + targetData.passData + " 礼包在桌子上";
            case GameTargetType.bottleNotMoreThan: return "不超过 " + targetData.passData + " 瓶子离开了";
            case GameTargetType.hitColorBottle: string text2 = string.Empty;
                                                                                            if(targetData.condData == 1)
                                                                                            {
                                                                                                text2 = " 红瓶 ";
                                                                                            }
                                                                                            else if(targetData.condData == 2)
                                                                                            {
                                                                                                text2 = " 绿色的瓶子 ";
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                text2 = " 蓝瓶 ";
                                                                                            }
                                                                                            return "击中" + text2 + "以上: " + targetData.passData;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：获取目标数量多少
    /// </summary>
    /// <returns>int -> 相应关卡所拥有的目标数量</returns>
    public static int GetTargetCount()
    {
        // Set only by ResetTargetData, so it is 0 before the first reset.
        return targetCount;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：取得指定关卡目标的数据
    /// </summary>
    /// <param name="targetNum">指定要获取哪一个目标的数据，0表示第一个目标</param>
    /// <returns></returns>
    public static GameTargetData GetTargetConf(int targetNum)
    {
        // Indexes the list directly, so an index outside 0 to targetCount - 1 throws.
        return gameTargetList[targetNum];
    }

    /// <summary>
    /// 类型：方法
    /// 功能：指定目标的统计计数加1
    /// </summary>
    /// <param name="targetNum">关卡中第几个目标</param>
    public static void AddUpTarget(int targetNum)
    {
        // Increments the counter whatever the goal type.
        gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + 1;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：检查指定目标是否满足
    /// 描述：这是根据目标的统计记录来判断的！
    /// </summary>
    /// <param name="targetNum">指定要检查那一个目标</param>
    /// <param name="isFinishGame">游戏是否已经完成，当游戏完成的状态下是需要进行判断的，同一个游戏的不同时刻有不同结果！</param>
    /// <returns>true -> 符合要求；false -> 不符合要求</returns>
    public static bool IsPassTarget(int targetNum, bool isFinishGame = true)
    {
        bool isSuccess;
        // Example: with passData 3, two misses at the end of the game pass. The same two misses
        // mid-game do not, since more misses can still come.
        if (gameTargetList[targetNum].type == GameTargetType.MissArrowLessThan)
        {
            if (isFinishGame)
            {
                isSuccess = gameTargetRecord[targetNum] < gameTargetList[targetNum].passData;
            }
            else
            {
                isSuccess = false;
            }
            
        }
        else if (gameTargetList[targetNum].type == GameTargetType.JustSocre)
        {
            // JustSocre needs the total to hit the value exactly: passData 50 passes at 50 and
            // fails at 51.
            isSuccess = gameTargetRecord[targetNum] == gameTargetList[targetNum].passData;
        }
        else if(gameTargetList[targetNum].type == GameTargetType.giftNotMoreThan || gameTargetList[targetNum].type == GameTargetType.bottleNotMoreThan)
        {
            // Remaining-count goals pass at or below passData.
            isSuccess = gameTargetRecord[targetNum] <= gameTargetList[targetNum].passData;
        }
        else
        {
            // All other types pass once the counter reaches passData, e.g. 300 accumulated rings
            // against 290.
            isSuccess = gameTargetRecord[targetNum] >= gameTargetList[targetNum].passData;
        }

        return isSuccess;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：检查游戏是否成功
    /// 描述：只有当前关对应哪些必须完成的目标是完成的时候，并钥匙提前结束游戏提前跳转场景，这样当箭射完了即游戏即可结束！
    /// </summary>
    /// <returns></returns>
    public static bool CheckGameSuccessAdvance()
    {
        // IsPassThisLev is called with isFinishGame false, so any necessary miss-limit goal blocks
        // early success.
        return gameLevData.isOverAdvance && IsPassThisLev(false);
    }

    /// <summary>
    /// 类型：方法
    /// 功能：检查游戏是否失败
    /// 描述：当游戏没有机会完成一些必要条件的时候让玩家提前结束游戏，省的玩家一直在白费箭矢浪费性能！
    /// </summary>
    /// <returns></returns>
    public static bool CheckGameFailedAdvance()
    {
        // Early failure likewise applies only when the level allows finishing early.
        return gameLevData.isOverAdvance && IsFailedThisLev();
    }

    /// <summary>
    /// 类型：方法
    /// 功能：核查训练关里的一些得分要求，是否合格！
    /// </summary>
    /// <param name="scores">根据训练关获取的全局分数信息，这个分数信息统计了所有的训练情况！</param>
    /// <returns></returns>
    public static bool CheckFinishTrainAllTarget(int scores)
    {
        // Compares against the third goal's passData, so the level needs at least three goals.
        return scores >= gameLevData.gameTargetList[2].passData;
    }
    

    /// <summary>
    /// 类型：方法
    /// 功能：是否失败
    /// 描述：当提前完成游戏时进行核查！
    /// </summary>
    /// <returns></returns>
    public static bool IsFailedThisLev()
    {
        // Only necessary goals can cause early failure, and the first one found returns true.
        for (int i = 0; i < targetCount; ++i )
        {
            if (gameTargetList[i].isNecessary)
            {
                if(IsFailedAdvance(i))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：是否失败
    /// 描述：根据记录的统计来判断的，是否失败（因为主要知己知彼，当游戏失败我们可以提前一些时间跳转游戏，省去继续浪费箭的情况！）
    /// </summary>
    /// <param name="targetNum">准备要判断是否失败的关卡类目</param>
    /// <returns></returns>
    public static bool IsFailedAdvance(int targetNum)
    {
        bool isFail = false;
        // Only two types can fail before the end. Misses only grow, so reaching passData is final,
        // e.g. 3 misses against 3. JustSocre only accumulates, so exceeding the target is final.
        // Every other type returns false.
        if (gameTargetList[targetNum].type == GameTargetType.MissArrowLessThan)
        {
            if (gameTargetRecord[targetNum] >= gameTargetList[targetNum].passData)
            {
                isFail = true;
            }

        }
        else if (gameTargetList[targetNum].type == GameTargetType.JustSocre)
        {
            if (gameTargetRecord[targetNum] > gameTargetList[targetNum].passData)
            {
                isFail = true;
            }
        }

        return isFail;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：是否已经完成了该关卡的哪些必要目标
    /// 描述：检查游戏是否已经完成了指定关卡需要完成的必要目标
    /// </summary>
    /// <param name="isFinishGame">游戏是否已经完成，因为游戏的目标要求在游戏过程里是持续变化的，有的是射箭时立马知道（如：得分要求）
    /// 有得是游戏完成时才产生结果（如：错过射箭的数量要求），所以结论不一样</param>
    /// <returns>true -> 本关目标必须要求达成；false -> 表示还没有达成所以目标</returns>
    public static bool IsPassThisLev(bool isFinishGame = true)
    {
        // Every necessary goal must pass, so a level with no necessary goals passes.
        for (int i = 0; i < targetCount; ++i)
        {
            if (gameTargetList[i].isNecessary)
            { 
                if(!IsPassTarget(i, isFinishGame))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：完成目标的判断
    /// 描述：主要是判断所有的目标是否全部达成的！
    /// </summary>
    /// <returns>true -> 游戏完成；false -> 没有完成</returns>
    public static bool IsFinishTargets()
    {
        // Counts all goals, necessary or not, with end-of-game rules. ResetTargetData sets
        // passNeedStar to the goal count, so every goal must pass unless passNeedStar is lowered
        // afterward.
        int passNum = 0;
        for (int i = 0; i < targetCount; ++i)
        {
            if (IsPassTarget(i))
            {
                ++passNum;
            }
        }

        return passNum >= passNeedStar;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：返回已完成的星星数量
    /// 描述：根据IsPassTarget的状态返回
    /// </summary>
    /// <param name="isFinish">当前游戏是否已经完成了</param>
    /// <returns></returns>
    public static int GetFinishStar(bool isFinish = true)
    {
        // Example: three goals, of which the first and third pass, give 2. starCount is not
        // written here.
        int passNum = 0;
        for (int i = 0; i < targetCount; ++i)
        {
            if (IsPassTarget(i, isFinish))
            {
                ++passNum;
            }
        }

        return passNum;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：是否完成了训练关
    /// 描述：以第一个目标是否达成为准
    /// </summary>
    /// <returns></returns>
    public static bool IsFinishTrain()
    {
        // Training success depends only on the first goal, judged with end-of-game rules.
        if(IsPassTarget(0, true))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：关卡状态检查
    /// 描述：主要检查关于环的处理信息
    /// </summary>
    /// <param name="rings"></param>
    public static void CheckChangeTargetRecWithRing(int rings)
    {
        // Each ring result is offered to every goal, and goals of other types ignore it.
        for(int i = 0; i < targetCount; ++i )
        {
            ScoreTargetProc(rings, i);
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：处理环
    /// 描述：CheckChangeTargetRecWithRing调用，在不同的情况下，
    /// 要完成的目标也不同有的累加环数，有的统计击中指定环的次数！
    /// </summary>
    /// <param name="rings">环</param>
    /// <param name="targetNum">目标</param>
    private static void ScoreTargetProc(int rings, int targetNum)
    {
        switch (gameTargetList[targetNum].type)
        {
            // Score goals add the ring value, so hits of 8 and 9 make 17.
            case GameTargetType.RequireSocre:
                gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + rings;
                break;
            case GameTargetType.JustSocre: 
                gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + rings;
                break;
            // MoreTanRings counts hits at or above condData: with condData 8, a 9 counts. AtRing
            // with condData 8 counts only an exact 8.
            case GameTargetType.MoreTanRings:
                //满足环数大于或等于指定的环,就计数1
                if (rings >= gameTargetList[targetNum].condData)
                {
                     gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + 1;
                }
                break;
            case GameTargetType.AtRing:
                //击中靶子的环,就计数1
                if (rings == gameTargetList[targetNum].condData)
                {
                    gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + 1;
                }
                break;
            // RushShoot also accumulates ring values.
            case GameTargetType.RushShoot:
                gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + rings;
                break;
            default:
                break;
        }
    }

    //碰撞到物体时的处理
    public static void CheckChangeTargetRecHitSomeThing()
    {
        for (int i = 0; i < targetCount; ++i)
        {
            HitSomethingTargetProc(i);
        }
    }

    private static void HitSomethingTargetProc(int targetNum)
    {
        GameTargetType type = gameTargetList[targetNum].type;
        // Each hit adds one to every HitBullEye goal.
        if(type == GameTargetType.HitBullEye)
        {
            gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + 1;
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：处理箭头掉到靶下面的数量统计方法
    /// 描述：根据不同的关卡的目标要求来处理，不一定都处理的
    /// </summary>
    public static void CheckChangeTargetRecOutObj()
    {
        for (int i = 0; i < targetCount; ++i)
        {
            OutObjTargetProc(i);
        }
    }

    private static void OutObjTargetProc(int targetNum)
    {
        GameTargetType type = gameTargetList[targetNum].type;
        // Each arrow that falls out adds one to every miss-limit goal.
        if(type == GameTargetType.MissArrowLessThan)
        {
            gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + 1;
        }
    }

    private static void CheckTargetWhenHitGift(int data)
    {
        for(int i=0;i<targetCount;++i)
        {
            GiftTargetProc(i, data);
        }
    }

    private static void CheckTargetLeftWhenHitGift(int data)
    {
        for(int i=0; i<targetCount;++i)
        {
            GiftLeftProc(i, data);
        }
    }

    public static void CheckHitColorGift(int data)
    {
        // Gift hits and bottle hits share one handler.
        CheckTargetWhenHitGift(data);
    }

    /// <summary>
    /// GiftTargetProc accepts both goal types, so a bottle hit with data 1 also counts toward a
    /// gift goal whose condData is 1.
    /// </summary>
    public static void CheckHitColorBottle(int data)
    {
        CheckTargetWhenHitGift(data);
    }

    public static void CheckGiftLeft(int data)
    {
        // Gift and bottle remaining-count reports share one handler.
        CheckTargetLeftWhenHitGift(data);
    }

    public static void CheckBottleLeft(int data)
    {
        CheckTargetLeftWhenHitGift(data);
    }

    private static void GiftLeftProc(int targetNum, int data)
    {
        GameTargetType type = gameTargetList[targetNum].type;
        if(type == GameTargetType.giftNotMoreThan || type == GameTargetType.bottleNotMoreThan)
        {
            // The reported count replaces the counter rather than adding to it, so the latest
            // report wins.
            gameTargetRecord[targetNum] = data;
        }
    }

    private static void GiftTargetProc(int targetNum, int data)
    {
        GameTargetType type = gameTargetList[targetNum].type;
        if(type == GameTargetType.hitColorGift || type == GameTargetType.hitColorBottle)
        {
            // data is matched against condData, the color code.
            if(data == gameTargetList[targetNum].condData)
            {
                gameTargetRecord[targetNum] = gameTargetRecord[targetNum] + 1;
            }
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：处理靶子的有关数据统计方法
    /// </summary>
    public static void CheckHitBridleEyes()
    {
        for (int i = 0; i < targetCount; ++i)
        {
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：在击中靶子的需要加分时进行加分处理
    /// 描述：环数超过6环的部分计入奖励
    /// </summary>
    /// <param name="ring"></param>
    public static void AddAwardWhenHitBridle(int ring)
    {
        // Only rings above 6 add coins: a 9 adds 3, while a 6 adds nothing.
        if(ring > 6)
        {
            award = award + (ring - 6);
        }
    }

    /// <summary>
    /// 类型：方法
    /// 功能：结算最终的游戏得分信息
    /// 描述：游戏完成时调用！
    /// </summary>
    /// <param name="isSuccess"></param>
    public static void BalanceAwardWhenFinish(bool isSuccess)
    {
        // Success pays only in train mode. Every other case sets award to 0, replacing any amount
        // gathered by AddAwardWhenHitBridle.
        if (isSuccess)
        {
            if (GameDataManager.gameMode == GameMode.train)
            {
                EquipData eData = EquipDataManager.GetCurEquipData(EquipType.arrow);

                // The multiplier rises by 0.125 per star: 1 star gives 0.75, 3 give 1.0 and 5 give
                // 1.25, while a starCount of 0 gives 0.625. This class only resets starCount to 0
                // and never sets it otherwise.
                float multNum = 0.75f + 0.125f * (starCount - 1);
                // Example: a reward of 100, 3 stars and a bounds bonus of 1.2 give floor(100 * 1.0
                // * 1.2) = 120.
                award = Mathf.FloorToInt(gameLevData.reward * multNum * EquipDataManager.GetPropAdd(PropType.bounds));
            }
            else
            {
                // 其他模式下本次无法获得奖励
                award = 0;
            }
        }
        else
        {
            // 游戏失败后给0金币
            award = 0;
        }
    }

    /// <summary>
    /// Indexes the flags built by ResetTargetData, which only SetPassed changes.
    /// </summary>
    public static bool IsPassed(int index) { return isPass[index]; }

    public static void SetPassed(int index, bool value) { isPass[index] = value; }


    /// <summary>
    /// 计算任务模式下的金币奖励
    /// </summary>
    /// <param name="degreeOfDifficulty">任务难度，决定了奖励倍数</param>
    /// <returns></returns>
    public static int BalanceMissionReward(float degreeOfDifficulty)
    {
        // Example: difficulty 1.5 gives 75. Difficulty 1.25 gives 62.5, which Mathf.Round rounds
        // to the even value 62.
        return (int)Mathf.Round(50 * degreeOfDifficulty);
    }

    /// <summary>
    /// 类型：方法
    /// 功能：计算最终获得的奖励金币
    /// 描述：游戏完成后调用！
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int BalanceMissionReward(int index)
    {
        // An int argument selects this overload and a float argument selects the difficulty one.
        // For awardType 1 the reward is scaled by the bounds bonus and floored; other types pay
        // the raw reward.
        GameLevData levData = MissionDataManager.GetCurMissionData(index);
        EquipData eData = EquipDataManager.GetCurEquipData(EquipType.arrow);

        if(levData.awardType == 1)
        {
            return Mathf.FloorToInt(levData.reward * EquipDataManager.GetPropAdd(PropType.bounds));
        }
        
        return levData.reward;
    }

    /// <summary>
    /// 类型：方法
    /// 功能：计算实际奖励
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int BalanceMissionAward(int index)
    {
        // Gives the same result as BalanceMissionReward(int).
        GameLevData levData = MissionDataManager.GetCurMissionData(index);

        if(levData.awardType == 1)
        {
            EquipData eData = EquipDataManager.GetCurEquipData(EquipType.arrow);
            return Mathf.FloorToInt(levData.reward * EquipDataManager.GetPropAdd(PropType.bounds));
        }
        
        return levData.reward;
    }


    /// <summary>
    /// 获取当前关赶时间目标要求的反应时间
    /// </summary>
    /// <returns></returns>
    public static float GetRushTargetTime()
    {
        // Reads the level from GameDataManager rather than the cached gameLevData, so it does not
        // depend on ResetTargetData.
        GameLevData lev = GameDataManager.GetGameLevData();

        // Returns the first RushShoot goal's condData, or 0 when there is none.
        for(int i = 0; i < lev.gameTargetList.Count; ++i)
        {
            if(lev.gameTargetList[i].type == GameTargetType.RushShoot)
            {
                return lev.gameTargetList[i].condData;
            }
        }

        return 0;
    }


    /// <summary>
    /// 训练模式下获取达成目标时记录的值
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static float GetPercentData(int index)
    {
        // Returns the raw counter converted to float.
        return gameTargetRecord[index];
    }
}
