/*
 * Runs the popup that offers to double a reward in exchange for watching a video. CheckHasAdv
 * fills the award slots, remembers the video type and callback, and pushes the border only when
 * the SDK reports a video. The button then starts the Android ad, and adHd marks viewing as in
 * progress and hands this object to GameSDKManager.ShowVideo. Either ShowAward or
 * ViewVideoForDoubleFailed then closes the border, clears the top and bottom bans and resets the
 * viewing flag. awtypes and awards are read together by index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ViewAdvForDouble : MonoBehaviour
{

    //单例实例
    public static ViewAdvForDouble m_ViewAdvForDouble = null;
    // UI物体 道具不足提示
    public GameObject TextObj;
    //UI物体 顶部UI管理
    public TopUiManager topUiManager;
    //按钮-观看视频双倍奖励
    public Button btnViewAdv;

    //奖励类型列表
    List<AwardType> awtypes;
    //奖励列表
    List<int> awards;
    //视频类型
    SDKEventType videoType;
    //回调类
    Object callbackClass;
    //是否正在观看广告状态
    bool isViewAdv = false;

    /// <summary>
    /// The first instance becomes the static singleton, and any later one destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (m_ViewAdvForDouble == null)
            m_ViewAdvForDouble = this;
        else if (m_ViewAdvForDouble != null)
            Destroy(gameObject);

    }

    /// <summary>
    /// Taps are ignored once adHd has set isViewAdv, until a success or failure handler clears it.
    /// </summary>
    public void ClickBtnVeiwAdv()
    {
        //如果正在观看视频，则点击无效
        if (isViewAdv)
        {
            return;
        }
        Android_Unity_Ads.ShiPin_Id = 2;
        Android_Unity_Ads.ShiPinShow();
    }

    public void adHd()
    {
        isViewAdv = true;
        // The id from CanShowVideo is passed on unchanged, with this object named as the receiver
        // of the result.
        int id = GameSDKManager.s_instance.CanShowVideo();
        GameSDKManager.s_instance.ShowVideo(videoType, this, id);
    }

    public void ClickBtnClose()
    {
        UIBaseManager.PopBorder();
        UIBaseManager.isTopBan = false;
        UIBaseManager.isBottomBan = false;
    }
    //刷新需要显示的奖励
    public void RefreshAwards(List<AwardType> tmpAwtypes, List<int> tmpAwards)
    {
        awtypes = tmpAwtypes;
        awards = tmpAwards;
        //首先获取面板摆设的最大数量，然后根据需要展示的数量刷新列表
        const int MAXDATANUM = 2;
        // Only two slots exist, award1 and award2 under palAward. Both are hidden first, then the
        // first min(count, 2) are shown. One award therefore leaves award2 hidden, and three
        // awards show only two.
        GameObject[] awObjs = new GameObject[MAXDATANUM];
        for (int i = 0; i < MAXDATANUM; i++)
        {
            string objName = "award" + (i + 1);
            awObjs[i] = transform.Find("palAward").Find(objName).gameObject;
        }
        int showNun = MAXDATANUM;
        if (awtypes.Count < MAXDATANUM)
        {
            showNun = awtypes.Count;
        }
        //首先关闭上次移动的物体
        for (int i = 0; i < MAXDATANUM; i++)
        {
            awObjs[i].SetActive(false);
        }
        //然后在启动相应的物体，并设置资源
        for (int i = 0; i < showNun; i++)
        {
            awObjs[i].SetActive(true);
            Image imgAward = awObjs[i].transform.Find("imgAward").GetComponent<Image>();
            UIBaseManager.SetAwardTypeSprite(awtypes[i], ref imgAward);
            // awards[i] is read for every shown slot, so awards needs at least as many entries as
            // the slots filled from awtypes.
            Text txtAward = awObjs[i].transform.Find("txtAward").GetComponent<Text>();
            txtAward.text = awards[i].ToString();
        }
    }
    
        
    public void ViewVideoForDoubleFailed()
    {
        isViewAdv = false;
        UIBaseManager.PromptViewAdvFailed(btnViewAdv.gameObject);
        UIBaseManager.isTopBan = false;
        UIBaseManager.isBottomBan = false;
        UIBaseManager.PopBorder();
    }
    //增加奖励
    public void ShowAward()
    {

        //缩放计数
        const int MAXDATANUM = 2;
        // Applies the same two-slot cap as RefreshAwards, so only the displayed awards are
        // granted.
        int showNun = MAXDATANUM;
        if (awtypes.Count < MAXDATANUM)
        {
            showNun = awtypes.Count;
        }
        for (int i = 0; i < showNun; i++)
        {
            float delay = 0;
            // Gold and diamond change the stored amount and send an analytics event, while
            // strength only changes its amount. Equip and prop types change no data here, but they
            // still get the fly and count animations.
            if (awtypes[i] == AwardType.gold)
            {
                GameDataManager.ChangeGold(awards[i]);
                //统计icon
                UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 2, string.Empty, string.Empty, awards[i], 0);

            }
            else if (awtypes[i] == AwardType.diamond)
            {
                GameDataManager.ChangeDiamond(awards[i]);
                //统计icon id
                UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, (int)awtypes[i], "diamond", string.Empty, awards[i],1);
            }
            else if (awtypes[i] == AwardType.strength)
            {
                GameDataManager.ChangeStrenth(awards[i]);
            }
            GameObject targetObj = topUiManager.GetConsumablesImage(awtypes[i]);
            StartCoroutine(UIBaseManager.RefreshCurrcencyDelay(topUiManager, 0.8f, awtypes[i]));
            string objName = "award" + (i + 1).ToString();
            Image imgAward = transform.Find("palAward").Find(objName).Find("imgAward").GetComponent<Image>();
            StartCoroutine(AwardDelay(delay, imgAward.gameObject, targetObj));

                    // Count pop-ups are staggered by 0.3 s per slot: the first appears at once and
                    // the second at 0.3 s. The fly animation's delay stays at 0.
                    float delay1 = 0.3f * i;
                    StartCoroutine(ShowAwardCountDelay(delay1,btnViewAdv.gameObject,awtypes[i],awards[i])); 
        }
        // The callback and the flag resets run right after the coroutines are started, without
        // waiting for the animations to finish.
        DoCallback();
        UIBaseManager.isTopBan = false;
        UIBaseManager.isBottomBan = false;

        UIBaseManager.PopBorder();
        isViewAdv = false;
        
    }

    void DoCallback()
    {
        // Only a callback object named btnEquipGuid is acted on: it is cast to FreeEquipGuid and
        // its button is refreshed. Any other callback is ignored.
        if (callbackClass != null && callbackClass.name == "btnEquipGuid")
        {
            ((FreeEquipGuid)callbackClass).RefreshBtnEquipGuid();
        }
    }

    IEnumerator AwardDelay(float delay, GameObject srcObj,GameObject targetObj)
    {
        yield return new WaitForSeconds(delay);
        UIBaseManager.CloneFlyToTargetObj(srcObj, targetObj, this, 0.8f, true);
    }

    IEnumerator ShowAwardCountDelay(float delay,GameObject father,AwardType Type, int award)
    {
        yield return new WaitForSeconds(delay);
        Vector3 initPos = transform.position;
        // The floating count starts at this popup's position, rises 75 units under the parent, and
        // is destroyed 1.5 s later.
        Image btmAward = UIBaseManager.AwardPromWorldMoveUp(transform.parent, 75, Type, award,initPos);  
        StartCoroutine(UIBaseManager.DestroyObjDelay(1.5f, btmAward.gameObject));
    }
    
    
    

    //检测是否已经装载完成 并弹出对话框
    public bool CheckHasAdv(List<AwardType> tmpAwtypes, List<int> tmpAwards, SDKEventType type, Object callback = null)
    {
        // A nonzero id means a video is ready. With none, no popup is shown and false is returned.
        int id = GameSDKManager.s_instance.CanShowVideo();
        if ( id != 0)
        {
            RefreshAwards(tmpAwtypes, tmpAwards);
            videoType = type;

            UIBaseManager.PushBorder("palAdvForDouble", BorderShowMode.scaleUp, this);
            // The top and bottom bans stay set until ShowAward, ViewVideoForDoubleFailed or
            // ClickBtnClose clears them.
            UIBaseManager.isTopBan = true;
            UIBaseManager.isBottomBan = true;
            callbackClass = callback;
            return true;
        }
        return false;
    }

    public void ClickBtnVewAdvBegan()
    {
        UIBaseManager.MakeBtnScale(btnViewAdv, true);
    }
    public void ClickBtnVewAdvCancel()
    {
        UIBaseManager.MakeBtnScale(btnViewAdv, false);
    }
    
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        TextObj.SetActive(false);
    }
}
