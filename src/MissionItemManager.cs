/*
 * Drives one row of the mission list. The row is bound to a pool position through SetMissionIdx,
 * and SetItemContent fills its target text, reward and label from MissionDataManager. Its buttons
 * are switched by the mission's completion bit. Starting a game goes through a 1.5 s tap lock.
 * Collecting an award notifies the list's UI manager and then fades the row out before destroying
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using DG.Tweening;

public class MissionItemManager : MonoBehaviour {
    public MissionUIManager missionUIManager;
    /// <summary>
    /// Position of this row's mission in the current pool, not the mission id.
    /// </summary>
    private int index;
    private bool isDeleting = false;
    private bool isPlaying = false;

    void Start () {
        missionUIManager = GameObject.Find("MissionUiController").gameObject.GetComponent<MissionUIManager>();
    }

    public void delete ()
    {
        GameObject.Destroy(gameObject);
    }

    public void DeleteAfterFadeOut () {
        // Only the root Image's fade ends in destroying the row. The child Images and Texts fade
        // alongside it over the same 0.5 s.
        DG.Tweening.Tween fadeout = gameObject.GetComponent<Image>().DOFade(0f, 0.5f);
        fadeout.SetEase(DG.Tweening.Ease.Linear);
        fadeout.OnComplete(delete);

        Image[] imgs = gameObject.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgs.Length; i++)
        {
            DG.Tweening.Tween fadeout1 = imgs[i].gameObject.GetComponent<Image>().DOFade(0f, 0.5f);
            fadeout1.SetEase(DG.Tweening.Ease.Linear); 
        }
        Text[] txts = gameObject.GetComponentsInChildren<Text>();
        for (int i = 0; i < txts.Length; i++)
        {
            DG.Tweening.Tween fadeout2 = txts[i].gameObject.GetComponent<Text>().DOFade(0f, 0.5f);
            fadeout2.SetEase(DG.Tweening.Ease.Linear); 
        }

    }

    public void SetMissionIdx(int missionIdx)
    {
        index = missionIdx;
    }

   public void CheckFinish (bool isFinish)
    {
        GameObject btnFinish = transform.Find("btnFinish").gameObject;
        GameObject btnStart = transform.Find("btnStart").gameObject;
        GameObject btnSkip = transform.Find("btnSkip").gameObject;
        btnFinish.SetActive(isFinish);
        btnStart.SetActive(!isFinish);
        btnSkip.SetActive(!isFinish);
        // The skip button is both hidden and disabled once the mission is finished.
        btnSkip.GetComponent<Button>().interactable = !isFinish;
    }

    public void SetItemContent()
    {
        // Reward balancing uses the pool position. The shown number and the completion check use
        // the mission's own id, and the label adds 1 to that id.
        GameLevData data = MissionDataManager.GetCurMissionData (index);

        //目标
        Text missionTarget = transform.Find("txtTarget").GetComponent<Text>();
        StringBuilder targetDesc = new StringBuilder();
        for (int j = 0; j < data.gameTargetList.Count; j++)
        {
            if (j != 0)
            {
                targetDesc.Append("\n");
            }

            targetDesc.Append(GameLevTargetManager.GetTargetDescForMission(data.gameTargetList[j]));
        }

        missionTarget.text = targetDesc.ToString();

        Image goldIcon = transform.Find("imgGold").GetComponent<Image>();

        UIBaseManager.SetAwardTypeSprite((AwardType)data.awardType,ref goldIcon);

        int awardGold = GameLevTargetManager.BalanceMissionReward(index);
        Text moneyCount = transform.Find("txtGold").GetComponent<Text>();
        moneyCount.text = "x " + awardGold.ToString();

        Text missionIndex = transform.Find("txtMissionIdx").GetComponent<Text>();
        missionIndex.text = "挑战" + (MissionDataManager.GetCurMissionData(index).id + 1);

        //挑战是否已完成
        CheckFinish(BitMapManager.GetBitmap(MissionDataManager.GetBitMaps() ,data.id));
    }

    public void GotoGameCallBack()
    {
        if(isPlaying)
        {
            return;
        }
        // The lock is set before the power check, so even a tap that is refused by low power
        // blocks further taps for 1.5 s.
        isPlaying = true;
        StartCoroutine(UnlockPlayDelay());

        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // Stores the pool position that MissionController later reads to record this mission as
        // finished.
        MissionDataManager.curIndex = index;
        if (missionUIManager.CheckPowerEnough())
        {
            missionUIManager.GotoGame();
        }
    }

    IEnumerator UnlockPlayDelay()
    {
        yield return new WaitForSeconds(1.5f);
        isPlaying = false;
    }

    public void RemoveAfterAward ()
    {
        // Guards against repeated award collection while the row is fading out.
        if (!isDeleting)
        {
            SpriteFrameManager.BatchStop();//动帧先停掉
            isDeleting = true;
            // Read up front, before the UI manager calls that act on this pool position.
            string umengID = MissionDataManager.GetCurMissionData(index).umengID;
            missionUIManager.RecharSuccess(index);
            missionUIManager.ReOrderMissionItems(index);
            missionUIManager.UnEnableContentGrid();
            DeleteAfterFadeOut();
            //检查并刷新
            missionUIManager.CheckRefreshMission();
            CheckHasUnlockNewEquip ();
            UmengTrack.Track(UmengTrack.TRACK_ID.Missions, 0, "complete", umengID, 0f, 0f);
        }

    }

    void CheckHasUnlockNewEquip ()
    {
        EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.levup);
        EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.passChallenge);
        missionUIManager.equipUnlockEvent.CheckNewEquipUnlock(EquipUnlockCond.passChallenge);
    }

    public void ClickSkipBtn()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // Sets the UI manager's own curIndex, not MissionDataManager.curIndex, so the skip panel
        // knows which row to act on.
        missionUIManager.curIndex = index;
        UIBaseManager.PushBorder("palPayForSkip", BorderShowMode.flyFromTop);
        missionUIManager.palMaskMission.gameObject.SetActive(true);
        SpriteFrameManager.BatchStop();
    }
}
