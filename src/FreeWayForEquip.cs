/*
 * Fills and drives an equipment-unlock popup. InitEquipInfo shows the progress panel with the
 * item's name, icon, unlock value, requirement and description, while InitEquipInfoFinish shows
 * the finish panel instead; both call a virtual hook that subclasses override for their own text
 * and buttons. The play button closes the popup and opens the selection screen of the game mode
 * that matches the unlock condition, and the shop button opens the equipment shop. isPlay is
 * cleared by ReleasePlay after half a second, while isGoShop stays set once clicked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FreeWayForEquip : MonoBehaviour {

    public Button btnPlayGame1;
    public Button btnPlayGame2;
    public Button btnShop;

    /// <summary>
    /// Set by either init method and read by the play, shop and video paths, so one of the init
    /// methods must run before those buttons are pressed.
    /// </summary>
    protected int equipId;
    protected bool isPlay;

    /// <summary>
    /// Set only by InitEquipInfo and handed to ShowVideo by ViewVedioForEquip, so an instance set
    /// up only through InitEquipInfoFinish passes whatever was stored before, which is null on a
    /// fresh instance.
    /// </summary>
    EquipShopUiManager equipShopUi;

    bool isGoShop;

    public void InitEquipInfo(int eqid,EquipShopUiManager equipUi)
    {
        equipShopUi = equipUi;
        equipId = eqid;
        EquipData equipData = EquipDataManager.GetEquipData(equipId);

        Text txtName = transform.Find("btmEquip").Find("txtName").GetComponent<Text>();
        txtName.text = equipData.name;

        Image imgIcon = transform.Find("btmEquip").Find("imgEquip").GetComponent<Image>();

        // The sprite path is the EquipShop UI path plus the item's itemPath; if Resources.Load
        // finds no Sprite there, the as cast leaves the icon's sprite null.
        String path = UIBaseManager.GetUiSpritePath("EquipShop/");
        path += equipData.itemPath;
        imgIcon.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        String perDesc = " / ";
        if (EquipDataManager.GetUnlockPercent(equipData.unlockCond) > 9999)
        {

            perDesc += (EquipDataManager.GetUnlockPercent(equipData.unlockCond) / 1000).ToString() + "k";
        }
        else
        {
            perDesc += EquipDataManager.GetUnlockPercent(equipData.unlockCond).ToString();
        }

        Text gressPerTxt = transform.Find("percent").Find("btmTarget").Find("txtPercent").GetComponent<Text>();
        gressPerTxt.text = EquipDataManager.GetUnlockPercent(equipData.unlockCond).ToString();


        String disDesc = " / ";
        // Requirements above 9999 are shown in thousands: 12000 becomes " / 12k", while 9999 stays
        // " / 9999".
        if (equipData.requied > 9999)
        {
            disDesc += (equipData.requied / 1000).ToString() + "k";
        }
        else
        {
            disDesc += equipData.requied.ToString();
        }

        Text gressDistxt = transform.Find("percent").Find("btmTarget").Find("txtTarget").GetComponent<Text>();
        gressDistxt.text = disDesc;

        // The hook runs before the panels are toggled; in the base it fills txtDesc and the play
        // button label.
        SetDiffrentInf(equipData);

        // Progress panel on and finish panel off; InitEquipInfoFinish sets the opposite pair.
        transform.Find("finish").gameObject.SetActive(false);
        transform.Find("percent").gameObject.SetActive(true);
    }

    public void InitEquipInfoFinish(int eqid)
    {     
        equipId = eqid;
        EquipData equipData = EquipDataManager.GetEquipData(equipId);
        
        Text txtName = transform.Find("btmEquip").Find("txtName").GetComponent<Text>();
        txtName.text = equipData.name;

        Image imgIcon = transform.Find("btmEquip").Find("imgEquip").GetComponent<Image>();

        String path = UIBaseManager.GetUiSpritePath("EquipShop/");
        path += equipData.itemPath;
        imgIcon.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        
        SetFinishDiffrentInf(equipData);
        
        transform.Find("finish").gameObject.SetActive(true);
        transform.Find("percent").gameObject.SetActive(false);

    }

    /// <summary>
    /// Passes false to GetDescForUnlock, where the finish hook passes true, and labels the play
    /// button from the unlock condition.
    /// </summary>
    protected virtual void SetDiffrentInf(EquipData equipData)
    {
        Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();

        txtDesc.text = EquipDataManager.GetDescForUnlock(equipData, false);

        Text txtBtn = btnPlayGame1.transform.Find("Text").GetComponent<Text>();

        txtBtn.text = EquipDataManager.GetUnlockPlayDesc(equipData.unlockCond);
    }

    protected virtual void SetFinishDiffrentInf(EquipData equipData)
    {
        Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();
        txtDesc.text = EquipDataManager.GetDescForUnlock(equipData, true);
    }

    public void ClickBtnClose()
    {
        UIBaseManager.PopRemoveBorder();
    }

    public virtual void ClickBtnPlay1()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        if (isPlay)
            return;
        // Locks before acting; ReleasePlay reopens clicks after 0.5 seconds, so repeated taps
        // inside that window are ignored.
        isPlay = true;
        StartCoroutine(ReleasePlay());
        EquipData equip = EquipDataManager.GetEquipData(equipId);
        // The popup is removed before routing, so an unlock condition other than the four handled
        // below only closes it.
        UIBaseManager.PopRemoveBorder();
        
        if ( equip.unlockCond == EquipUnlockCond.passTraining ||  equip.unlockCond == EquipUnlockCond.passTrainingPerfect)
        {
            GotoPlayTraining();
        }
        else if (equip.unlockCond == EquipUnlockCond.passChallenge)
        {
            GotoPlayChallenge();
        }
        else if (equip.unlockCond == EquipUnlockCond.winClassic)
        {
            GotoPlayClassic();
        }
        else if (equip.unlockCond == EquipUnlockCond.winTime)
        {
            GotoPlayRush();
        }
    }
    /// <summary>
    /// Each Began and Cancel pair calls MakeBtnScale with true on press and false on cancel.
    /// </summary>
    public void ClickBtnPlay1Began()
    {
        
        UIBaseManager.MakeBtnScale(btnPlayGame1, true);
        
    }
    public void ClickBtnPlay1Cancel()
    {
        
        UIBaseManager.MakeBtnScale(btnPlayGame1, false);
        
    }

    public virtual void ClickBtnPlay2()
    {
        
    }
    public void ClickBtnPlay2Began()
    {
        
        UIBaseManager.MakeBtnScale(btnPlayGame2, true);
        
    }
    public void ClickBtnPlay2Cancel()
    {
        
        UIBaseManager.MakeBtnScale(btnPlayGame2, false);
        
    }

    /// <summary>
    /// Each Goto method sets the global game mode first, then pushes and opens the matching
    /// selection canvas.
    /// </summary>
    protected void GotoPlayTraining()
    {
        GameDataManager.gameMode = GameMode.train;
        UIBaseManager.PushAndGotoCvs("cvsTrainSelect", true, false);
    }

    protected void GotoPlayChallenge()
    {
        GameDataManager.gameMode = GameMode.mission;
        UIBaseManager.PushAndGotoCvs("cvsMissionSelect", true, false);
    }

    protected void GotoPlayClassic()
    {
        GameDataManager.gameMode = GameMode.classicsolo;
        UIBaseManager.PushAndGotoCvs("cvsClassicSelect", true, false);
    }

    protected void GotoPlayRush()
    {
        GameDataManager.gameMode = GameMode.rush;
        UIBaseManager.PushAndGotoCvs("cvsRushSelect", true, false);
    }

    /// <summary>
    /// Marks the try as a one-time try before asking the SDK for a video, which is sent with the
    /// try-equipment event type, equipShopUi and the video type from CanShowVideo.
    /// </summary>
    protected void ViewVedioForEquip()
    {
        EquipDataManager.shopTryType = EquipTryType.once;
        int videoType = GameSDKManager.s_instance.CanShowVideo();
        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTryEquip, equipShopUi, videoType);
    }

   protected IEnumerator PopBorderDelay()
   {
       yield return new WaitForSeconds(2f);
       UIBaseManager.PopRemoveBorder();
   }

   protected IEnumerator ReleasePlay()
   {
       yield return new WaitForSeconds(0.5f);
       isPlay = false;
   }

   public void ClickBtnGotoShop()
   {
       // isGoShop is never cleared in this class, so every shop click after the first on the same
       // instance does nothing.
       if (isGoShop)
           return;
       isGoShop = true;
       GameEventManager.NoticeTriggerEvent(GameEventType.ShopGuid, equipId);
       UIBaseManager.PopRemoveBorder();

       EquipData equip = EquipDataManager.GetEquipData(equipId);

       // When the popup sits under cvsTrainFinish, the current UI is removed and cvsTrainSelect is
       // pushed by name before the shop canvas is pushed and opened.
       if (transform.parent.name == "cvsTrainFinish")
       {
           UIBaseManager.RemoveCurUI();
           UIBaseManager.PushUiName("cvsTrainSelect", false);
       }

       UIBaseManager.PushAndGotoCvs("cvsEquipShop", true, false);
   }

   public void ClickBtnShopBegan()
   {

       UIBaseManager.MakeBtnScale(btnShop, true);

   }
   public void ClickBtnShopCancel()
   {

       UIBaseManager.MakeBtnScale(btnShop, false);

   }


}
