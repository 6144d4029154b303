/*
 * Offers a trial of the recommended bow in exchange for watching a video. CheckPush shows the
 * panel only when a video is available and the cooldown manager allows both a bow trial push and
 * an equipment push. adHd blocks ad taps for two seconds, hides the mask, requests the video and
 * disables the button. On success the trial starts, the recommended item is equipped and the
 * success panel opens; on failure a prompt shows and the panel closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TryEquipPush : EquipPush {
    public GameObject TextObj;
    public Button btnAdvForTry;
    protected bool isTry;
    public static TryEquipPush m_TryEquipPush =null;
    /// <summary>
    /// The first instance is kept as the static one; later ones destroy their own object.
    /// </summary>
    void Awake()
    {
        if (m_TryEquipPush == null)
        {
            m_TryEquipPush = this;
        }
        else if (m_TryEquipPush != null)
        {
            Destroy(gameObject);
        }
    }

    public override bool CheckPush()
    {
		int ret = GameSDKManager.s_instance.CanShowVideo();
		if (ret!=0&& CDManager.IsNeedPushTryEquip(EquipType.bow) && CDManager.CanPushEquip())
        {
            PushEquip(EquipType.bow);
            UIBaseManager.HideParticles(true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Stores the type for the video callbacks, refreshes the push type in the cooldown manager and
    /// tracks an open event with the recommended item's id.
    /// </summary>
    protected override void PushEquip(EquipType type)
    {
        equipType = type;
        LoadEquipInfo(equipType);
        if (palMask != null)
        {
            palMask.SetActive(true);
        }
        UIBaseManager.PushBorder("palPushTryEquip", BorderShowMode.scaleUp);
        CDManager.RefreshPushEquipType();
        EquipData equip = EquipDataManager.GetRecommendEquip(type);
        UmengTrack.Track(UmengTrack.TRACK_ID.tryEquip, 0, "open", equip.umengID, 0, 0);
    }

    public void ClickBtnAdvForTryBegin()
    {
        UIBaseManager.MakeBtnScale(btnAdvForTry, true);
    }
    public void ClickBtnAdvForTryCancel()
    {
        UIBaseManager.MakeBtnScale(btnAdvForTry, false);
    }

    public void ClickBtnAdv()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        if (isTry)
        {
            return;
        }
        Android_Unity_Ads.ShiPin_Id = 4;
        Android_Unity_Ads.ShiPinShow();
    }
    public void adHd()
    {isTry = true;
        StartCoroutine(ResetTryFlagDelay(2.0f));
        if (palMask != null)
        {
            palMask.SetActive(false);
        }
        int ret = GameSDKManager.s_instance.CanShowVideo();
        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTryEquip, this, ret);
        btnAdvForTry.interactable = false;
    }
    public virtual void ViewVideoSuccessCallback()
    {
        CDManager.BeginTryEquip(equipType);
        MusicManager.PlaySoundWithEvent(SoundEvent.collectACoin);
        EquipData equip = EquipDataManager.GetRecommendEquip(equipType);
        if (equip != null)
        {
            EquipDataManager.SetCurEquipId(equipType, equip.id, true);
        }
        // Tracking still fires, with an empty id, when no recommended equipment exists.
        UmengTrack.Track(UmengTrack.TRACK_ID.tryEquip, 0, "view", equip != null ? equip.umengID : string.Empty, 0, 0);
        CloseBorder();
        UIBaseManager.PushNewBorder("palCompleteSuccess", transform.parent, BorderShowMode.scaleUp);
    }
    public void ViewVideoFailedCallback()
    {
        UIBaseManager.PromptViewAdvFailed(btnAdvForTry.gameObject);
        CloseBorder();
    }

    /// <summary>
    /// Clears isTry so ClickBtnAdv responds again after the delay.
    /// </summary>
    IEnumerator ResetTryFlagDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isTry = false;
        yield break;
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
        TextObj.SetActive(false);
    }

}
