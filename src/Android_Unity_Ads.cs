/*
 * Bridges the game to native Android code. Each call fetches the current activity from UnityPlayer
 * and invokes one of its Java methods to show an interstitial, banner or video ad, start
 * statistics or quit. VideoHandleAds works the other way: it takes a string id and calls the
 * matching screen's handler. The first instance is kept in a static field, and any later instance
 * destroys its GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Android_Unity_Ads : MonoBehaviour
{
    public static Android_Unity_Ads m_Android_Unity_Ads;
    /// <summary>
    /// Ids passed to ShowChaPing and ShowVideoAD; set them before calling the show methods.
    /// </summary>
    public static int ChaPing_Id,ShiPin_Id;
    public GameObject TextObj,equipShopUiManager;
    //这是参数
    public static string GQid;
    public static string TLid;
    public static string WQid;
    public static string CJid;



    public static string GameName="火柴人吃鸡战场";
    private static Dictionary<string, int> jy;
    private void Awake()
    {
        //创建一个广告实例
        if (m_Android_Unity_Ads == null)
        {
            m_Android_Unity_Ads = this;
        }
        else if (m_Android_Unity_Ads != null)
        {
            Destroy(this.gameObject);
        }
    }
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))//如果按下esc键就退出游戏
        {
            // Escape calls OutGame with 0, while Quit calls it with 1.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("OutGame",0);
        }
    }
    //安卓 插屏查看

    public static void ChaPingShow()
    {
        Debug.Log("ChaPingId..........."+ChaPing_Id);
        //原生接口调用
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("ShowChaPing", ChaPing_Id);
    }

    public void Click()
    {
        // 8 matches the VideoHandleAds case that calls EquipShopUiManager.clickTest, and 10
        // matches the case that calls DailyItem.
        ShiPin_Id = 8;
        ShiPinShow();
    }
    public void Click10()
    {
        ShiPin_Id = 10;
        ShiPinShow();
    }

    /// <summary>
    /// Sends its own parameters, which hide the static fields of the same names, plus GameName to
    /// onBeginEnable.
    /// </summary>
    public void TDstatisticsStart(string GQid,string TLid,string WQid,string CJid)
    {
        Debug.Log("HengFuShow...........");
        GameName = "火柴人吃鸡战场";
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("onBeginEnable",GQid,TLid,WQid,CJid, GameName);
    }

    //安卓  横幅查看
    public static void HengFuShow(int id)
    {
        Debug.Log("HengFuShow...........");      
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("SetShowBanner", id);
    }
    //安卓  横幅关闭
    public static void HengFuClose()
    {
        Debug.Log("HengFuClose...........");
    }

    //安卓  打开视频广告
    public static void ShiPinShow()
    {
        Debug.Log("ShiPin_Id..........." + ShiPin_Id);
        //原生接口调用
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("ShowVideoAD", ShiPin_Id);
    }
    public void Quit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("OutGame", 1);
    }
    
    /// <summary>
    /// Each case reaches its target through a static instance or field, so that instance must be
    /// set. Ids outside "1" to "10" do nothing.
    /// </summary>
    public void VideoHandleAds(string _id)
    {
        switch (_id)
        {
            case "1":
                MenuUiManager.m_MenuUiManager.adHd();
                break;
            case "2":
                ViewAdvForDouble.m_ViewAdvForDouble.adHd();
                break;
            case "3":
                GameUiManger.m_GameUiManger.adHd();
                break;
            case "4":
                TryEquipPush.m_TryEquipPush.adHd();
                break;
            case "5":
                TranlevUiManager.m_TranlevUiManager.adHd();
                break;
            case "6":
                FreeVideoForEquip.m_FreeVideoForEquip.adHd();
                break;
            case "7":
                PrizeUiManager.ins.ClickBtnAdvExtraArrow();
                break;
            case "8":
                // This case uses the equipShopUiManager object assigned on this component instead
                // of a static instance.
                equipShopUiManager.GetComponent<EquipShopUiManager>().clickTest();
            break;
            case "9":
                StrengthItem.m_StrengthItem.click();
                break;
            case "10":
                DailyItem.m_DailyItem.click();
                break;
        }
    }

    IEnumerator wait()
    {
        // Hides TextObj one second after the coroutine starts.
        yield return new WaitForSeconds(1f);
        TextObj.SetActive(false);
    }
}
