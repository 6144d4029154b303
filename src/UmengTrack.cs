/*
 * Builds analytics events for prop purchases, prop use and mini-game prop rewards, and passes each
 * one through Track, which itself only writes a debug log message. TRACK_ID gives the event kind.
 * Each helper maps the prop type to a text label and a numeric value.
 */
using UnityEngine;

public class UmengTrack
{
    public enum TRACK_ID
    { 
        Level = 1,              //提现页面查看次数
        levup = 2,              //玩家升级事件结束
        gameScore = 3,          //对局得分排行榜
        Missions = 4,           //任务开始次数
        MissionsRound = 5,      //完成任务所用轮数
        BuyItem = 6,            //购买时间的购买次数和花费的钻石数，购买道具在id下；买装备就在购买时间的名称那里写装备的名称
        UseProp = 7,            //各个道具使用的次数
        WatchVedio = 8,         //视频播放完毕监听
        Iap = 9,                //充值成功监听
        Bonus = 10,             //金币消耗的去向
        dailyTask = 11,         //每日任务完成情况
        achievement=12,         //成就完成
        BonusItem = 13,         //道具获得
        sign = 14,              //签到数据统计
        tutorial = 15,          //新手引导数据统计
        tryEquip=16,            //免费试用装备
        miniGame=17,            //小游戏

    }
    public static void Track(TRACK_ID id,int para1,string spara1 = "",string spara2 = "",float fpara1 = 0,float fpara2 = 0)
    {
        Debug.Log("CallAndroid track:onUmengEvent");
    }

    /// <summary>
    /// Bullseye props count as 5 per unit in the numeric field and every other type as 3, so buying
    /// 4 nowind props sends 12. Any type that is not bullseye or nowind, timestop included, is
    /// labelled zoomin.
    /// </summary>
    public static void SendBuyPropToUmeng(GamePropType type, int count)
    { 
        if(type==GamePropType.bullseye)
            Track(TRACK_ID.BuyItem,1,"aimeye",string.Empty,5*count,0);
        else if(type==GamePropType.nowind)
            Track(TRACK_ID.BuyItem,1,"removewind",string.Empty,3*count,0);
        else
            Track(TRACK_ID.BuyItem,1,"zoomin",string.Empty,3*count,0);
    }

    /// <summary>
    /// Uses the same label and value mapping as a purchase, for a fixed count of one unit.
    /// </summary>
    public static void SendUsePropToUmeng(GamePropType type)
    {
        if (type == GamePropType.bullseye)
            Track(TRACK_ID.UseProp,1,"aimeye",string.Empty,5,0);
        else if (type == GamePropType.nowind)
            Track(TRACK_ID.UseProp, 1, "removewind", string.Empty, 3, 0);
        else
            Track(TRACK_ID.UseProp, 1, "zoomin", string.Empty, 3, 0);
    }

    //统计因与小游戏结果带来的道具赠送
    public static void SendBonusPropToUmeng(GamePropType type, int count)
    {
        // The raw count goes in the first float and 1 in the second, and para1 is 0 instead of 1.
        if (type == GamePropType.bullseye)
            Track(TRACK_ID.miniGame,0,"aimeye",string.Empty,count,1);
        else if (type == GamePropType.nowind)
            Track(TRACK_ID.miniGame,0,"removewind",string.Empty,count,1);
        else
            Track(TRACK_ID.miniGame,0,"zoomin",string.Empty,count,1);
    }

}
