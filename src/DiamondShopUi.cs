/*
 * Diamond version of the coin shop: it lists one item for each diamond recharge entry and handles
 * purchases through the SDK billing call. On success the callback adds diamonds and tracks the
 * sale, and on failure it shows a failure text. Either way it clears the purchase flags.
 */
using UnityEngine;
using System.Collections;

public class DiamondShopUi : CoinsShopUi
{

    void OnEnable()
    {
        StartProc();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateProc();
    }

    public override void LoadCoinItems()
    {

        // Destroy takes effect at the end of the frame, so old items are still counted as children
        // while the new ones are added.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject tmpImfo = content.transform.GetChild(i).gameObject;
            Destroy(tmpImfo);
        }

        int count = RechargeDataManager.GetDiamondDatasCount();
        for (int i = 0; i < count; i++)
        {
            //新生成游戏物
            GameObject obj = (GameObject)Instantiate(coinsItem);
            obj.transform.SetParent(content.transform, false);
            CoinsShopItem coinItem = obj.GetComponent<CoinsShopItem>();
            // Each item gets its list position, which indexes the diamond data and later becomes
            // selectIndex.
            coinItem.SetCurrencyInfo(CurrencyType.diamond, i);
            coinItem.SetItemContent();

        }
    }

    protected override IEnumerator BuyProduct(string productid)
    {
        // The coroutine stays alive until BuyCallback sets isBuying to false.
        GameSDKManager.s_instance.DoBilling(productid, this, 2, 0);
        while (isBuying)
        {
            yield return null;
        }

    }

    public override void BuyCallback(bool result = false)
    {
        if (result)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.reward);

            RechargeData rd = RechargeDataManager.GetDiamondData(selectIndex);
            GameDataManager.ChangeDiamond(rd.coins);
            RechargeEvent();

            // Diamonds per unit of price; for example, 60 coins for 6 rmb gives 10.
            float mony = Mathf.Floor((float)rd.coins) / rd.rmb;
            Debug.Log("iap_for_diamond: rmb:" + (rd.rmb).ToString() + ",diamond:" + (rd.coins).ToString());
            UmengTrack.Track(UmengTrack.TRACK_ID.Iap, 1, rd.productid, (rd.coins).ToString(), rd.rmb, mony);

            this.CheckHasIapCallback(palTopUi.GetComponent<TopUiManager>().whoIsDoingIap);
        }
        else
        {
            txtBuyFail = UIBaseManager.TextFadeIn("txtBuyFail", this.transform, string.Empty);
            StartCoroutine(RemoveGmoDelay(txtBuyFail.gameObject, 2f));
        }
        // Cleared on both success and failure, so a later purchase starts with no owner and no
        // pending flag.
        palTopUi.GetComponent<TopUiManager>().whoIsDoingIap = null;
        isBuying = false;
    }

    protected override IEnumerator RefreshResultDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        palTopUi.GetComponent<TopUiManager>().RereshCurrencyDelay(AwardType.diamond);
    }
}
