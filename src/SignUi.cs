/*
 * Runs the daily sign-in panel: CheckSignin decides whether to open it, lays out one row per
 * configured day from SignInDataManager.receiveCount, and pushes the "palSignin" border.
 * ClickBtnReceive then credits the reward for curIndex, records the sign-in, and starts three
 * timed coroutines: the award sound and shop refresh at once, the double-reward ad check at 0.8 s,
 * and closing the panel at 1.5 s. curIndex is fixed when the panel opens, and every later step
 * reads it. isShowDouble is set by the ad check and tells the close step whether to bring
 * particles back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class SignUi : MonoBehaviour
{
    public GameObject signContent;
    public CoinsShopUi coinsShopUi;
    public DiamondShopUi diamondShopUi;

    /// <summary>
    /// Zero-based row of the day being claimed. It is copied from receiveCount in CheckSignin and
    /// read by every claim step afterwards.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// Blocks repeat clicks on the receive button. It is set on the first click and reset only when
    /// CheckSignin opens the panel again.
    /// </summary>
    private bool isReceving;
    private List<GameObject> listImgAward;
    public TopUiManager topUiManager;
    public Image palMask;
    public Button btnReceive;

    public ViewAdvForDouble viewAdvForDouble;
    public FreeEquipGuid freeEquipGuid;
    /// <summary>
    /// True once the double-reward offer has been shown, so BackDelay leaves particles hidden. It
    /// is reset on each open.
    /// </summary>
    private bool isShowDouble;

    /// <summary>
    /// Returns false without touching the UI in two cases: the manager says nothing can be
    /// received, or every configured day is already claimed, for example receiveCount 7 with 7
    /// entries. Otherwise it builds the rows, shows the mask and the panel with particles hidden,
    /// sets Android_Unity_Ads.ChaPing_Id and calls ChaPingShow.
    /// </summary>
    public bool CheckSignin()
    {
        if (!SignInDataManager.CheckCanReceive())
        {
            return false;
        }

        curIndex = SignInDataManager.receiveCount;
        isShowDouble = false;
        if (curIndex > SignInDataManager.GetSignDataCount() - 1)
            return false;

        listImgAward = new List<GameObject>();
        isReceving = false;
        LoadItems();
        palMask.gameObject.SetActive(true);

        UIBaseManager.HideParticles(true);
        UIBaseManager.PushBorder("palSignin", BorderShowMode.flyFromTop);
        Android_Unity_Ads.ChaPing_Id = 1002;
        Android_Unity_Ads.ChaPingShow();
        return true;
    }

    private void LoadItems()
    {
        var count = SignInDataManager.GetSignDataCount();
        for (int i = 0; i < count; i++)
        {
            LoadItem(i);
        }
    }

    /// <summary>
    /// Expects signContent to hold a child for each configured index, each with imgReceived,
    /// imgCanReceive and btmAward children, because the Find and GetChild results are used without
    /// checks.
    /// </summary>
    private void LoadItem(int index)
    {
        var signData = SignInDataManager.GetSignData(index);
        if (signData == null)
        {
            Debug.LogError("get sign data" + index + " fail,check your conf");
            return;
        }

        GameObject item = signContent.transform.GetChild(index).gameObject;

        GameObject imgReceived = item.transform.Find("imgReceived").gameObject;
        GameObject imgCanReceive = item.transform.Find("imgCanReceive").gameObject;
        GameObject btmAward = item.transform.Find("btmAward").gameObject;

        // Rows before receiveCount show as received, the row equal to it as claimable, and later
        // rows as neither. With receiveCount 2, rows 0 and 1 are received and row 2 is claimable.
        if (SignInDataManager.receiveCount > index)
        {
            imgReceived.SetActive(true);
            imgCanReceive.SetActive(false);
        }
        else if (SignInDataManager.receiveCount == index)
        {
            imgReceived.SetActive(false);
            imgCanReceive.SetActive(true);
        }
        else
        {
            imgReceived.SetActive(false);
            imgCanReceive.SetActive(false);
        }

        Text txtAwadCount = btmAward.transform.Find("txtAwadCount").GetComponent<Text>();
        txtAwadCount.text = "X" + signData.award;

        //load award type sprite
        Image imgAwardType = btmAward.transform.Find("imgAwardType").GetComponent<Image>();
        UIBaseManager.SetAwardTypeSprite(signData.awtype, ref imgAwardType);

        // Only the row being claimed gets its glow effect turned on.
        if (index == curIndex)
        {
            imgAwardType.transform.Find("tx_gkn_hqjbfaguang").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// btn  receive click event
    /// </summary>
    public void ClickBtnReceive()
    {
        // This guard comes first, so a second tap during the 1.5 s close sequence grants nothing.
        if (isReceving) return;

        isReceving = true;
        GameObject item = signContent.transform.GetChild(curIndex).gameObject;
        GameObject btmAward = item.transform.Find("btmAward").gameObject;

        Image imgAwardType = btmAward.transform.Find("imgAwardType").GetComponent<Image>();
        // Turns off the glow that LoadItem switched on for this row.
        imgAwardType.transform.Find("tx_gkn_hqjbfaguang").gameObject.SetActive(false);

        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        SignInData data = SignInDataManager.GetSignData(curIndex);
        // Gold and diamond claims also send an analytics event; stamina only changes the stored
        // value.
        if (data.awtype == AwardType.gold)
        {
            GameDataManager.ChangeGold(data.award);
            UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 1, string.Empty, string.Empty, data.award, 0f);
        }
        else if (data.awtype == AwardType.diamond)
        {
            GameDataManager.ChangeDiamond(data.award);
            UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 1, "diamond", string.Empty, data.award, 1f);
        }
        else if (data.awtype == AwardType.strength)
        {
            GameDataManager.ChangeStrenth(data.award);
        }

        // Three coroutines run off the same click: sound and shop refresh now, the ad offer after
        // the stamp has faded in, and the panel close at the same 1.5 s at which the floating
        // award text is destroyed.
        StartCoroutine(ShowAwardDelay(0));

        SignInDataManager.ReceiveSign();


        //play animation
        PlaySign(item);
        StartCoroutine(ChekHasAdvForDouble(0.8f, data));
        StartCoroutine(BackDelay(1.5f));

        GameDataManager.NewSign();

        EquipDataManager.CheckHasUnlockedEquip(EquipUnlockCond.sign);
        freeEquipGuid.RefreshBtnEquipGuid();

        // The sign event reports the day one-based, so curIndex 0 is sent as "1".
        UmengTrack.Track(UmengTrack.TRACK_ID.sign, 0, (curIndex + 1) + string.Empty, string.Empty, 0f, 0f);
    }

    // <summary>
    /// check has advtureViment for recevive
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChekHasAdvForDouble(float delay, SignInData data)
    {
        // Wraps the claimed award in one-element lists for viewAdvForDouble.CheckHasAdv. A true
        // result is remembered for BackDelay.
        yield return new WaitForSeconds(delay);

        List<AwardType> awtypes = new List<AwardType>();
        awtypes.Add(data.awtype);
        List<int> awards = new List<int>();
        awards.Add(data.award);

        if (viewAdvForDouble.CheckHasAdv(awtypes, awards, SDKEventType.viewAdvForDoubleSign, freeEquipGuid))
        {
            isShowDouble = true;
        }
    }

    /// <summary>
    /// signin play
    /// </summary>
    public void PlaySign(GameObject item)
    {
        // Hides the claimable marker, fades in the received stamp after 0.5 s, then schedules the
        // top bar currency refresh for the claimed type at 0.8 s.
        GameObject imgCanReceive = item.transform.Find("imgCanReceive").gameObject;
        imgCanReceive.gameObject.SetActive(false);
        Image imgReceived = item.transform.Find("imgReceived").GetComponent<Image>();
        UIBaseManager.FideIn(imgReceived, duration: 0.5f, ease: Ease.Linear);

        SignInData data = SignInDataManager.GetSignData(curIndex);
        StartCoroutine(UIBaseManager.RefreshCurrcencyDelay(topUiManager, 0.8f, data.awtype));

        // Spawns the floating award text 50 units above the receive button, in the button's
        // parent, and destroys it after 1.5 s.
        Vector3 pos = btnReceive.transform.localPosition;
        pos.y += 50;
        var objImg = UIBaseManager.AwardPromMoveUp(btnReceive.transform.parent, 75, data.awtype, data.award, pos);
        StartCoroutine(UIBaseManager.DestroyObjDelay(1.5f, objImg.gameObject));
    }

    // <summary>
    /// show awards
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowAwardDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Reads the award again from curIndex; only gold and diamond awards refresh their shop
        // panels.
        SignInData data = SignInDataManager.GetSignData(curIndex);
        MusicManager.PlaySoundWithEvent(SoundEvent.reward);
        if (data.awtype == AwardType.gold)
        {
            coinsShopUi.RechargeEvent();
        }
        else if (data.awtype == AwardType.diamond)
        {
            diamondShopUi.RechargeEvent();
        }
    }

    /// <summary>
    /// signin go back
    /// </summary>
    private IEnumerator BackDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Hides the mask and removes the panel border. Particles come back only if no
        // double-reward offer was shown by then.
        palMask.gameObject.SetActive(false);
        UIBaseManager.RemoveBorder("palSignin");
        if (!isShowDouble)
        {
            UIBaseManager.ShowParticles(true);
        }
    }

    public void ClickBtnReceiveBegan()
    {
        // Pointer down and cancel scale the receive button in and back out.
        UIBaseManager.MakeBtnScale(btnReceive, true);
    }

    public void ClickBtnReceiveCancel()
    {
        UIBaseManager.MakeBtnScale(btnReceive, false);
    }
}
