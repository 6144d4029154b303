/*
 * Fills one shop row from RechargeDataManager's stamina entry at its index. Clicks go either to
 * the owning StrengthShopUi or, for index 3, to an ad call. SetCurrencyInfo must run before
 * SetItemContent, since the index picks the data entry.
 */
using UnityEngine.UI;
using UnityEngine;

public class StrengthItem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so when there are several rows it refers to the last one awakened.
    /// </summary>
    public static StrengthItem m_StrengthItem=null;

    public StrengthShopUi strengthShopUi;
    private int index;
    public void Awake() {
        m_StrengthItem = this;
    }
    public void SetCurrencyInfo(StrengthShopUi shopUi, int coinIdx)
    {
        strengthShopUi = shopUi;
        index = coinIdx;
    }

    public void SetItemContent()
    {
        StrengthData data =RechargeDataManager.GetStrengthData(index); 
        int sum = RechargeDataManager.GetStrengthDataCount();
        Text txtCount = transform.Find("txtCount").GetComponent<Text>();
        txtCount.text = "X " + data.count.ToString();
        Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();
        txtDesc.text = data.desc;

        Text txtAdd = transform.Find("btmBounds").Find("txtAdd").GetComponent<Text>();

        Text txtOrgCount = transform.Find("txtOrgCount").GetComponent<Text>();
        // With a bonus, e.g. 20, the row shows "+20%" and the original amount beside the new
        // count; without one, both labels are hidden.
        if (data.bonus > 0)
        {
            txtAdd.gameObject.SetActive(true);
            txtAdd.text = "+" + data.bonus + "%";

            txtOrgCount.gameObject.SetActive(true);
            txtOrgCount.text = "x " + data.orgcount.ToString();
        }else
        {
            txtAdd.gameObject.SetActive(false);
            txtOrgCount.gameObject.SetActive(false);
        }

        Text txtBuy = transform.Find("btnBuy").Find("txtBuy").GetComponent<Text>();
        // Row 3 keeps the buy label from its prefab instead of a price.
        if (index != 3)
        {
            txtBuy.text = data.price.ToString();
        }
        string imgPath = UIBaseManager.GetUiSpritePath("public/") + data.coinPath;
        Image imgCount = transform.Find("imgCount").GetComponent<Image>();
        imgCount.sprite = Resources.Load(imgPath, typeof(Sprite)) as Sprite; 
    }

    public void ClickBuy()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        // Row 3 spends no diamonds; instead it sets ShiPin_Id to 9 and calls ShiPinShow.
        if (index == 3) {
            Debug.Log("kanshipin");
            Android_Unity_Ads.ShiPin_Id = 9;
            Android_Unity_Ads.ShiPinShow();
        }else {
            strengthShopUi.ClickBuy(index);
        }
    }

    public void click() {
        // Buys through the shop whatever the index, then sends a statistics call.
        strengthShopUi.ClickBuy(index);
            Android_Unity_Ads.m_Android_Unity_Ads.TDstatisticsStart(null, "1", null, null);
        Debug.Log("点击");
    }
}
