/*
 * Runs the gold shop screen. It builds one CoinsShopItem per gold recharge record, starts billing
 * for a chosen product and handles the result. On success it plays a falling-icons effect.
 * StartBuyProduct records the selected index and sets isBuying, which blocks further purchases.
 * The BuyProduct coroutine then waits until BuyCallback clears that flag. BuyCallback reads the
 * gold record at the saved index to credit coins. Several members are virtual so a derived shop
 * can swap the data source and refresh behaviour.
 */
using DG.Tweening;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsShopUi : MonoBehaviour
{
    public GameObject content;
    public GameObject coinsItem;
    public GameObject imgAwardModel;
    public GameObject cvsCoinsShop;
    public Image palTopUi;
    public Text txtBuyFail;

    protected List<Tween> listTween;
    protected List<GameObject> listImgAward;
    protected JSONNode m_pruducts;
    protected bool isBuying;
    protected int selectIndex;

    /// <summary>
    /// StartProc runs on Start and again on every OnEnable, so each reopening resets the buying
    /// flag and starts fresh tracking lists.
    /// </summary>
    private void Start()
    {
        StartProc();
    }

    private void OnEnable()
    {
        StartProc();
    }

    private void OnDisable()
    {
        for (int i = 0; i < listTween.Count; i++)
        {
            Destroy(listImgAward[i]);
        }
        listImgAward.Clear();
    }

    protected virtual void StartProc()
    {
        isBuying = false;
        listTween = new List<Tween>();
        listImgAward = new List<GameObject>();
    }

    private void Update()
    {
        UpdateProc();
    }

    /// <summary>
    /// Keeps listTween and listImgAward aligned by index. When a tween's target is gone, the paired
    /// image is destroyed and both entries are removed. i is not advanced after a removal, because
    /// the next entry has shifted into slot i.
    /// </summary>
    protected void UpdateProc()
    {
        int i = 0;
        while (i < listTween.Count)
        {
            if (listTween[i].target == null)
            {
                Destroy(listImgAward[i]);
                listTween.RemoveAt(i);
                listImgAward.RemoveAt(i);
            }
            else
                ++i;
        }
    }

    /// <summary>
    /// Clears the old list entries, then makes one entry per gold record, with the record index as
    /// the entry's index.
    /// </summary>
    public virtual void LoadCoinItems()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject preItem = content.transform.GetChild(i).gameObject;
            Destroy(preItem);
        }

        int size = RechargeDataManager.GetGoldDatasCount();
        for (int i = 0; i < size; i++)
        {
            GameObject item = Instantiate(coinsItem);
            item.transform.SetParent(content.transform, false);
            CoinsShopItem itemScript = item.GetComponent<CoinsShopItem>();
            itemScript.SetCurrencyInfo(CurrencyType.gold, i);
            itemScript.SetItemContent();
        }
    }

    public void RechargeEvent()
    {
        StartCoroutine(RecharSuccess());
    }

    /// <summary>
    /// Spawns icons over about 1.2 seconds, aiming for 60 in total. Each frame spawns 60 ×
    /// deltaTime / 1.2 icons, with at least one. At 0.016 s per frame that gives 0.8, which
    /// truncates to 0 and is raised to 1. At 0.05 s it gives 2.5, which becomes 2.
    /// </summary>
    IEnumerator RecharSuccess()
    {
        int awardImgCount = 60;
        float lastTime = 0f;
        float showTime = 1.2f;
        // Screen.width / 2 is integer division. For a width of 1080 this gives (540 − 10) /
        // scale.x, so icons start anywhere across the width, less a 10-pixel margin on each side.
        float posXRange = (Screen.width / 2 - 10) / GameDataManager.screenScale.x;
        float posYRange = -(Screen.height / 2 + 10) / GameDataManager.screenScale.y;
        // The currency display is refreshed here only when the top bar has no gameUi attached.
        if (palTopUi.GetComponent<TopUiManager>().gameUi == null)
        {
            StartCoroutine(RefreshResultDelay(0.8f));
        }
        while (lastTime <= showTime)
        {
            lastTime += Time.deltaTime;
            float curDelta = Time.deltaTime;
            int curCount = (int)(awardImgCount * curDelta / showTime);
            if (curCount < 1) curCount = 1;
            for (int i = 0; i < curCount; i++)
            {
                GameObject imgAward = Instantiate(imgAwardModel);
                imgAward.transform.SetParent(cvsCoinsShop.transform, false);
                float posX = Random.Range(-posXRange, posXRange);
                imgAward.transform.localPosition = imgAward.transform.localPosition + new Vector3(posX, 0, 0);
                float dropTime = Random.Range(0.3f, 0.8f);
                Tween tween = imgAward.GetComponent<Image>().rectTransform.DOLocalMoveY(posYRange, dropTime);
                tween.SetEase(Ease.Linear);

                // Each icon is removed after one second, whether or not its drop tween (0.3 to 0.8
                // s) has finished.
                Destroy(imgAward.gameObject, 1.0f);
            }
            yield return null;
        }
    }

    protected virtual IEnumerator RefreshResultDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        palTopUi.GetComponent<TopUiManager>().RereshCurrencyDelay(AwardType.gold);
    }

    public void ClickBack()
    {
        UIBaseManager.BackAndHideCvs(false);
    }

    /// <summary>
    /// With the SDK, the video is shown and this object is passed in to receive the reward. Without
    /// it, the reward is granted at once.
    /// </summary>
    public void ClickAdvForGold()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.reward, -1);
        if (GameConfig.isUseSDK)
        {
            int streamNum = GameSDKManager.s_instance.CanShowVideo();
            GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForGold, this, streamNum);
        }
        else
        {
            AdvForGoldCallback();
        }
    }

    public void AdvForGoldCallback()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.reward, -1);
        // This callback adds GameConfig.goldPerAdv through ChangeDiamond.
        GameDataManager.ChangeDiamond(GameConfig.goldPerAdv);
        StartCoroutine(RecharSuccess());

        UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 
            2, "diamond", string.Empty, GameConfig.goldPerAdv, 1f);
    }

    /// <summary>
    /// Both outcomes clear whoIsDoingIap and isBuying. That ends BuyProduct's wait loop and lets
    /// StartBuyProduct accept the next purchase.
    /// </summary>
    public virtual void BuyCallback(bool result = false)
    {
        if (result)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.reward, -1);
            RechargeData chooseItem = RechargeDataManager.GetGoldData(selectIndex);
            GameDataManager.ChangeGold(chooseItem.coins);

            RechargeEvent();
            Debug.Log("iap_for_coin: rmb:" + chooseItem.rmb + ",coins:" + chooseItem.coins);
            // The value is coins per unit of rmb. For example, 1000 coins for 6 gives about
            // 166.67. It is sent to tracking.
            float avgprice = Mathf.Floor(chooseItem.coins) / chooseItem.rmb;
            CheckHasIapCallback(palTopUi.GetComponent<TopUiManager>().whoIsDoingIap);

            UmengTrack.Track(UmengTrack.TRACK_ID.Iap, 1, chooseItem.productid, 
                chooseItem.coins.ToString(), chooseItem.rmb, avgprice);
            
        }
        else
        {
            // On failure, a faded message is shown and removed two seconds later.
            txtBuyFail = UIBaseManager.TextFadeIn("txtBuyFail", transform, string.Empty);
            StartCoroutine(RemoveGmoDelay(txtBuyFail.gameObject, 2f));
        }
        palTopUi.GetComponent<TopUiManager>().whoIsDoingIap = null;
        isBuying = false;
    }

    /// <summary>
    /// Forwards the purchase result to the equipment shop, but only when the object that started
    /// the purchase is named "EQSUiControl".
    /// </summary>
    protected virtual void CheckHasIapCallback(MonoBehaviour whoDoBilling)
    {
        if (whoDoBilling != null && whoDoBilling.gameObject.name == "EQSUiControl")
        {
            ((EquipShopUiManager)whoDoBilling).IapCallback();
        }
    }

    public void ProductsCallback(string products)
    {
        m_pruducts = JSON.Parse(products);
    }

    protected IEnumerator RemoveGmoDelay(GameObject gameObject, float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        Destroy(gameObject);
    }

    public virtual void StartBuyProduct(string pid,int index)
    {
        if (!isBuying)
        {
            this.selectIndex = index;
            isBuying = true;
            // The coroutine is started by name with the product id as its argument. A second call
            // while isBuying is true is ignored.
            StartCoroutine("BuyProduct", pid);
        }
    }

    protected virtual IEnumerator BuyProduct(string productid)
    {
        GameSDKManager.s_instance.DoBilling(productid, 
            this, 2, 0);
        while (isBuying)
        {
            yield return null;
        }
    }
}
