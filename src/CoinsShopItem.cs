/*
 * Fills and drives one purchasable entry in a currency shop list. The shop that builds the list
 * calls SetCurrencyInfo and then SetItemContent. Those calls fix whether the entry reads gold or
 * diamond recharge data and at which index, and then fill its labels, price and icon from that
 * record. Start looks up the gold and diamond shop controllers by scene object name. A buy click
 * later sends the entry's product id and index to whichever of them matches the currency type.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class CoinsShopItem : MonoBehaviour
{
    public CoinsShopUi coinsShopUi;
    public DiamondShopUi diamondShopUi;

    int index;
    CurrencyType type;

    /// <summary>
    /// Runs after the list has already called SetItemContent, so the controllers found here are
    /// only needed for ClickBuy.
    /// </summary>
    private void Start()
    {
        GameObject goCoinsShopUip = GameObject.Find("CoinShopUiController");
        if (goCoinsShopUip != null)
        {
            coinsShopUi = goCoinsShopUip.GetComponent<CoinsShopUi>();
        }

        GameObject goDiamondShopUip = GameObject.Find("DiamondShopUiController");
        if (goDiamondShopUip != null)
        {
            diamondShopUi = goDiamondShopUip.GetComponent<DiamondShopUi>();
        }
    }

    public void delete()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Must be called before SetItemContent or ClickBuy, since both read the record selected by
    /// type and index.
    /// </summary>
    public void SetCurrencyInfo(CurrencyType crrcyType, int coinIdx)
    {
        this.type = crrcyType;
        this.index = coinIdx;
    }

    public void SetItemContent()
    {
        RechargeData chooseItem;
        // Any type other than gold falls through to the diamond data.
        if (this.type == CurrencyType.gold)
        {
            chooseItem = RechargeDataManager.GetGoldData(index);
            int size = RechargeDataManager.GetGoldDatasCount() - 1;
        }
        else
        {
            chooseItem = RechargeDataManager.GetDiamondData(index);
            int size = RechargeDataManager.GetDiamondDatasCount() - 1;
        }

        Text txtCoins = transform.Find("txtTicket").GetComponent<Text>();
        txtCoins.text = "X " + chooseItem.coins.ToString();

        Text txtGoldDesc = transform.Find("txtDesc").GetComponent<Text>();
        txtGoldDesc.text = chooseItem.desc;

        Text txtAdd = transform.Find("btmBounds").Find("txtAdd").GetComponent<Text>();
        Text txtOrgCount = transform.Find("txtOrgCount").GetComponent<Text>();
		// The bonus line and the original count appear only for a positive bonus. For example, a
		// bonus of 20 shows "+20%" plus "x " and the original count. At zero or below, both labels
		// are hidden.
		if (chooseItem.bonus > 0) {
            txtAdd.gameObject.SetActive(true);
            txtAdd.text = "+" + chooseItem.bonus + "%";
            txtOrgCount.gameObject.SetActive(true);
            txtOrgCount.text = "x " + chooseItem.orgcount.ToString();
        } else {
            txtAdd.gameObject.SetActive(false);
            txtOrgCount.gameObject.SetActive(false);
        }

        Text txtPrice = transform.Find("btnBuy").Find("txtBuy").GetComponent<Text>();
        txtPrice.text = chooseItem.price;

        // The icon file name comes from the record and is resolved under the shared "public/"
        // sprite folder.
        string picPath = UIBaseManager.GetUiSpritePath("public/") + chooseItem.coinPath;
        Image imgCoins = transform.Find("imgTicket").GetComponent<Image>();
        imgCoins.overrideSprite = Resources.Load(picPath, typeof(Sprite)) as Sprite;
    }

    public void ClickBuy()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn, -1);
        // The index is passed along so the shop can read the same record again when the purchase
        // result arrives.
        if (this.type == CurrencyType.gold)
        {
            RechargeData chooseItem = RechargeDataManager.GetGoldData(index);
            coinsShopUi.StartBuyProduct(chooseItem.productid, index);
        }
        else
        {
            RechargeData chooseItem = RechargeDataManager.GetDiamondData(index);
            diamondShopUi.StartBuyProduct(chooseItem.productid, index);
        }
    }
}
