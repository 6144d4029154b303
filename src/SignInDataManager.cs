/*
 * Tracks a weekly sign-in. LoadSignData reads the reward list from JSON and the claim count and
 * last claim and refresh times from PlayerPrefs; CheckSignRefresh clears the count once a new week
 * has begun. CheckCanReceive allows at most one claim per day and no more claims than the weekday
 * number plus one, and ReceiveSign records a claim. Times are stored with DateTime.ToString and read back
 * with Convert.ToDateTime, both in the current culture's format. LoadSignData must run first,
 * because the other methods read signDatas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// SignIn data.
/// </summary>
public class SignInData
{
    public int id;
    public AwardType awtype;
    public int award;
}

/// <summary>
/// SignIn data manager.
/// </summary>
public class SignInDataManager {
	
	private static List<SignInData> signDatas ;
	//领取任务数
	public static int receiveCount ;
	//最后一次领取的日期时间
	public static string lastReciveDateTime; 
	//最后更新的日期时间		
	public static string lastRefreshDateTime; 
	
	//读取任务数据
	public static void LoadSignData(){
		signDatas = JsonUtil.ParseSignDatas();
    	receiveCount = PlayerPrefs.GetInt("signRcvCount", 0) ;
		lastReciveDateTime = PlayerPrefs.GetString("signLastRcvDt", string.Empty ); 
		lastRefreshDateTime = PlayerPrefs.GetString("signLastRfrshDt", string.Empty ); 
	}
	
	//判断当前可领取的任务奖励
	//最近一次领取的时间小于今天,总领取数小于7天,总领取士气与今日的星期
	public static bool CheckCanReceive(){
        // With no claim recorded (nothing stored yet, or just after a refresh), a claim is always
        // allowed.
        if (lastReciveDateTime == string.Empty)
        {
            return true;
        }
        DateTime lastReciveTime = Convert.ToDateTime(lastReciveDateTime);
        DateTime curTime = System.DateTime.Now;
    	// Example: on a Wednesday (DayOfWeek 3), with three claims made and the last one on another
    	// day, a fourth claim is allowed; a fifth has to wait until Thursday.
    	return receiveCount < signDatas.Count && receiveCount < (int)curTime.DayOfWeek + 1 
			&& (curTime.Day != lastReciveTime.Day || curTime.Year != lastReciveTime.Year);
	}
	
	//检查是否需要刷新 签到(判断时间是否过期)
	private static bool NeedRefresh(){
        if (lastRefreshDateTime == string.Empty)
        {
            return true;
        }
        DateTime updateTime = Convert.ToDateTime(lastRefreshDateTime);
        DateTime curTime = DateTime.Now; 
		
		int updateDay = updateTime.Day;
		int curDay = curTime.Day;
		DayOfWeek updateWeek = updateTime.DayOfWeek;
		DayOfWeek curWeek = curTime.DayOfWeek;

        // Within the same year, a later date counts as a new week if the gap is seven days or
        // more, or if its weekday number is lower, such as Monday after Wednesday with Sunday as
        // 0.
        if (updateTime.Year == curTime.Year)
        {
            //计算周差
            if (curTime.DayOfYear > updateTime.DayOfYear)
            {
                if (curTime.DayOfYear - updateTime.DayOfYear >= 7)
                {
                    return true;
                }
                else if (curWeek < updateWeek)	//如果当前周几 < 上周周几(周日是)
                {
                    return true;
                }
            }
        }
        else if (updateTime.Year == curTime.Year - 1)
        {
            int leftDay = 365;
            if (updateTime.Year % 4 == 0)
            {
                leftDay = 366;
            }

            // Across a year boundary, counts the days left from the refresh day plus the days into
            // the new year. For example, day 364 of a 365-day year to day 3 gives 2 + 3 = 5, which
            // is not over 7.
            int sum = leftDay - (updateTime.DayOfYear - 1);
            sum += curTime.DayOfYear;
            if (sum > 7)
            {
                return true;
            }
            else if (curWeek < updateWeek)
            {
                return true;
            }
        }
		
		// A refresh stamp two or more years old, or one later than now, gives no refresh.
		return false;
	}
	
	//检查并刷新
	public static void CheckSignRefresh(){
		if(NeedRefresh()){
            // Clears the count and the last claim, so CheckCanReceive allows a claim again, and
            // stamps now as the new refresh time.
            receiveCount = 0;
            lastRefreshDateTime = System.DateTime.Now.ToString();
            PlayerPrefs.SetString("signLastRfrshDt", lastRefreshDateTime);

            lastReciveDateTime = string.Empty;
            PlayerPrefs.SetString("signLastRcvDt", lastReciveDateTime);
            
            PlayerPrefs.SetInt("signRcvCount", 0);
            PlayerPrefs.Save();
		}
	} 
	
	//领取签到奖励
	public static void ReceiveSign()
    {
        // Records a claim without any check; CheckCanReceive is the gate.
        receiveCount++;
        lastReciveDateTime = System.DateTime.Now.ToString();
        PlayerPrefs.SetString("signLastRcvDt", lastReciveDateTime);
        PlayerPrefs.SetInt("signRcvCount", receiveCount);
        PlayerPrefs.Save();
	}
	
	//获取特定签到数据
	public static SignInData GetSignData(int index){
		if(index < signDatas.Count ){
        	return signDatas[index];
    	}
    	return null ; 
	}
	
	//获得当前签到数据
	public static SignInData GetCurSignData(){
		if(receiveCount < signDatas.Count ){
        	// The next reward is the entry at the current claim count; the result is null once
        	// every entry has been claimed.
        	return signDatas[receiveCount];
    	}
    	return null ; 
	}
	
	//获得签到数据数
	public static int GetSignDataCount(){
		return signDatas.Count  ;
	}

}
