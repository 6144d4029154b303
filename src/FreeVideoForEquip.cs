/*
 * Variant of the free-equipment popup built around video ads. The play button is shown only when
 * CanShowVideo returns nonzero, and a click asks Android_Unity_Ads to show a video. adHd, when
 * called, locks clicks for half a second, requests the try-equipment video and closes the popup
 * two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeVideoForEquip : FreeWayForEquip
{
    public static FreeVideoForEquip m_FreeVideoForEquip = null;
    // Use this for initialization
    void Awake()
    {
        // The first instance is kept in the static field, and any later instance destroys its own
        // GameObject.
        if (m_FreeVideoForEquip == null)
        {
            m_FreeVideoForEquip = this;
        }
        else if (m_FreeVideoForEquip != null)
        {
            Destroy(gameObject);
        }
    }

    protected override void SetDiffrentInf(EquipData equipData)
    {
        Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();

        txtDesc.text = EquipDataManager.GetDescForUnlock(equipData, false);

        int videoType = GameSDKManager.s_instance.CanShowVideo();
        if (videoType != 0)
        {
            btnPlayGame1.gameObject.SetActive(true);
        }
        else
        {
            btnPlayGame1.gameObject.SetActive(false);
        }
    }

    public override void ClickBtnPlay1()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        if (isPlay)
            return;
        Android_Unity_Ads.ShiPin_Id = 6;
        Android_Unity_Ads.ShiPinShow();

    }

    public void adHd()
    {
        isPlay = true;
        StartCoroutine(ReleasePlay());
        EquipData equip = EquipDataManager.GetEquipData(equipId);
        StartCoroutine(PopBorderDelay());
        ViewVedioForEquip();
    }

}
