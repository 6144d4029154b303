/*
 * Shows one gift pack on the recharge screen and forwards its buy and help clicks. SetItemContent
 * fills in the pack image, price, descriptions and the bow, arrow and sight sections from the
 * pack's first award entry, then starts a looping pulse on the help button. A buy click passes
 * giftIndex to the RechargetGiftUi set by SetGiftUi, and a two-second flag drops repeat clicks.
 * The help click opens an equipment preview for the pack's equipment awards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RechargetGiftItem : MonoBehaviour
{   
    protected RechargetGiftUi giftUi;
    
    /// <summary>
    /// Set on a buy click and cleared two seconds later by CancelBuyFlagDelay, whatever the
    /// purchase outcome.
    /// </summary>
    protected bool isBuying;
    public int giftIndex;
    private RechargeGiftData itemData;

    public void SetGiftUi(RechargetGiftUi ui)
    {
        giftUi = ui;
    }

    public void SetGiftIndex(int index)
    {
        giftIndex = index;
    }

    public virtual void ClickBtnBuy()
    {
        // The click sound plays even when a repeat click is dropped.
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn, -1);
        if (isBuying)
        {
            return;
        }
        isBuying = true;

        // The flag is released on a timer rather than on the purchase result, so a new request is
        // possible after two seconds.
        StartCoroutine(CancelBuyFlagDelay(2f));

        giftUi.BuyGiftRequest(giftIndex);
    }

    public virtual void SetItemContent(RechargeGiftData data, string price)
    {
        itemData = data;
        SetEquipImage(data);
        SetGiftPrice(price);
        SetEquipContent(data);

        ScaleHelp();
    }

    protected void ScaleHelp()
    {
        Button btnHelper = transform.Find("btnHelp").GetComponent<Button>();
        // Scales up to 1.25 in 0.5 s, then back to 1 in 1.5 s, a 2-second cycle that SetLoops(-1)
        // repeats without end.
        Tween t1 = btnHelper.transform.DOScale(1.25f, 0.5f);
        Tween t2 = btnHelper.transform.DOScale(1, 1.5f);
        Sequence s = DOTween.Sequence();
        s.Append(t1);
        s.Append(t2);
        s.SetLoops(-1);
    }

    protected void SetGiftPrice(string price)
    {
        Button btnBuy = transform.Find("btnBuy").GetComponent<Button>();
        Text txtPrice = btnBuy.transform.Find("txtPrice").GetComponent<Text>();
        txtPrice.text = price;
    }

    protected virtual void SetEquipContent(RechargeGiftData data)
    {
        // 礼包描述
        Text txtGiftDesc = transform.Find("txtDesc").GetComponent<Text>();
        txtGiftDesc.text = DescManager.ParseDescString(data.priceDesc, 0, 0);

        // 武器描述
        Text txtEquipContents = transform.Find("txtEquipContents").GetComponent<Text>();
        txtEquipContents.text = DescManager.ParseDescString(data.desc, 0, 0);

        // 底部内容
        GameObject btmContent = transform.Find("btmContent").gameObject;
        Text txtCoin = btmContent.transform.Find("txtCoin").GetComponent<Text>();
        Text txtCash = btmContent.transform.Find("txtCash").GetComponent<Text>();

        // Only the first award entry is shown; awtype, award and awardId are parallel lists read
        // at the same index.
        RechargeAwardData awardData = data.awardDatas[0];
        GameObject btmEquip = btmContent.transform.Find("btmEquip").gameObject;
        GameObject btmBow = btmEquip.transform.Find("btmBow").gameObject;
        GameObject bowPalProp = btmBow.transform.Find("palEquipPropData").gameObject;
        GameObject btmArrow = btmEquip.transform.Find("btmArrow").gameObject;
        GameObject arrowPalProp = btmArrow.transform.Find("palEquipPropData").gameObject;
        GameObject btmSight = btmEquip.transform.Find("btmSight").gameObject;
        GameObject sightPalProp = btmSight.transform.Find("palEquipPropData").gameObject;

        // An equipment section is switched on only when an award of its type is found; diamond and
        // gold amounts go to the cash and coin texts.
        for (int i = 0; i < awardData.awtype.Count; ++i)
        {
            if (awardData.awtype[i] == AwardType.equip)
            {//装备
                EquipData equipData = EquipDataManager.GetEquipData(awardData.awardId[i]);
                if (equipData.type == EquipType.arrow)
                {
                    btmArrow.SetActive(true);
                    LoadeEquipDataForItem(equipData, arrowPalProp);
                }
                else if (equipData.type == EquipType.bow)
                {
                    btmBow.SetActive(true);
                    LoadeEquipDataForItem(equipData, bowPalProp);
                }
                else if (equipData.type == EquipType.sight)
                {
                    btmSight.SetActive(true);
                    LoadeEquipDataForItem(equipData, sightPalProp);
                }
            }
            else if (awardData.awtype[i] == AwardType.diamond)
            {//钻石
                txtCash.text = awardData.award[i].ToString();
            }
            else if (awardData.awtype[i] == AwardType.gold)
            {//金币
                txtCoin.text = awardData.award[i].ToString();
            }
        }
    }

    protected void LoadeEquipDataForItem(EquipData equipData, GameObject palEquip)
	{
		//修改对应装备预设体
		for(int i = 0; i < equipData.levelDataList.Count; ++i){
			int type = equipData.levelDataList[i].propType;

			// Hidden properties get no row.
			if (EquipDataManager.IsHidproperty((PropType)type))
			{//隐藏属性不显示
				continue;
			}
			PropTypeData propTypeData = EquipDataManager.GetPropTypeData(type);
            float value = EquipDataManager.GetEquipPropData(equipData, (PropType)type, 0);
			
			// One new row is created per shown property and added to the given panel; rows already
			// there are kept.
			GameObject equipPropData = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "itemEquipPropData");
			equipPropData.transform.SetParent(palEquip.transform,false);

			Text txtPropName = equipPropData.transform.Find("txtPropName").GetComponent<Text>();
			Text txtPropData = equipPropData.transform.Find("txtPropData").GetComponent<Text>();
			txtPropName.text = propTypeData.name;
			txtPropData.text = EquipDataManager.GetPropDataDesc((PropType)type, value);
		}
	}

    //设置装备图片
    protected void SetEquipImage(RechargeGiftData data)
    {
        Image imgEquip = transform.Find("imgEquip").GetComponent<Image>();
        string path = UIBaseManager.GetUiSpritePath("rechargeGift/");
        path += data.imgPath;
        imgEquip.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
    }



    protected IEnumerator CancelBuyFlagDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isBuying = false;
    }

    public void ClickBtnHelp()
    {
        // Reads equipment ids from the first award entry only, the same entry SetEquipContent
        // displays; itemData must already be set by SetItemContent.
        RechargeAwardData awardData = itemData.awardDatas[0];
        List<int> equipIDs = new List<int>();
        for (int i = 0; i < awardData.awtype.Count; ++i)
        {
            if (awardData.awtype[i] == AwardType.equip)
            {
                equipIDs.Add(awardData.awardId[i]);
            }
        }

        // The preview is placed under the gift UI's parent and receives the collected equipment
        // ids.
        GameObject pushGiftEquip = UIBaseManager.PushNewBorder("palPushGiftEquip", giftUi.transform.parent, BorderShowMode.scaleUp, null);
        pushGiftEquip.GetComponent<GiftEquipPreview>().InitContent(equipIDs);
    }
}
