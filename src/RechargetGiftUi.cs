/*
 * Lists the recharge gift packs, either all unbought ones or an auto-pushed pick of at most two,
 * and handles buying one through the SDK billing call. InitUi and AutoPushUi clear the list and
 * start a coroutine that builds one RechargetGiftItem per gift, each handed this panel and its
 * gift index. An item's purchase goes through BuyGiftRequest, which stores the index in curIndex
 * and blocks further requests. BuyCallback then reads that curIndex to grant awards, mark the gift
 * bought, fade out its row and show a result border.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RechargetGiftUi : MonoBehaviour {

    /// <summary>
    /// 礼包列表,
    /// </summary>
    public GameObject giftContent;

    /// <summary>
    /// Index of the gift being bought; set by BuyGiftRequest and read back by BuyCallback and
    /// FadeOutAndRemoveItem.
    /// </summary>
    public int curIndex = 0;
    /// <summary>
    /// True from a billing request until its callback arrives, so a second tap cannot start a
    /// second purchase.
    /// </summary>
    private bool isBuying = false;

    public TopUiManager topUiManager;

    public Canvas cvsUI;

    private bool isDeleting = false;

    /// <summary>
    /// Set after the first LoadGiftsDelay so the looping arrow tween is created only once.
    /// </summary>
    private bool isInit = false;
    

    public void InitUi() {

        // Destroy is deferred to the end of the frame, so the child count stays fixed while this
        // loop walks it by index.
        for (int i = 0; i < giftContent.transform.childCount; ++i) {
            Destroy(giftContent.transform.GetChild(i).gameObject);
        }
        StartCoroutine(LoadGiftsDelay(0f));
    }

    public void AutoPushUi() {
        for (int i = 0; i < giftContent.transform.childCount; ++i) {
            Destroy(giftContent.transform.GetChild(i).gameObject);
        }
        StartCoroutine(AutoLoadGiftsDelay(0f));

        transform.Find("imgDown").gameObject.SetActive(false);

    }

    IEnumerator LoadGiftsDelay(float delay) {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < GiftDataManager.GetRechargeGiftCount(); i++) {
            if (!GiftDataManager.IsRechargeGiftBuy(i)) {
                RechargeData rechargeData = RechargeDataManager.GetGiftData(i);
                if (rechargeData != null) {
                    RechargeGiftData giftData = GiftDataManager.GetRechargetGiftData(i);
                    GameObject itemGift;
                    // Starter recharge packs use the prefab with a prop area; every other type
                    // uses the plain one.
                    if(giftData.type == GiftType.starterRecharge) {
                        itemGift = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "itemGiftWithProp");
                    } else {
                        itemGift = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "itemGiftNoProp");
                    }
                    // Passing false keeps the prefab's local layout values instead of its world
                    // position.
                    itemGift.transform.SetParent(giftContent.transform, false);

                    RechargetGiftItem item = itemGift.transform.GetComponent<RechargetGiftItem>();
                    item.SetGiftUi(this);
                    item.SetGiftIndex(i);
                    item.SetItemContent(giftData, rechargeData.price);
                }
            }
        }
        // The arrow hint depends on the total gift count, bought ones included, not on how many
        // rows were built.
        if(GiftDataManager.GetRechargeGiftCount() > 2) {
            Image imgDown = transform.Find("imgDown").GetComponent<Image>();
            imgDown.gameObject.SetActive(true);
            if(!this.isInit) {
                float _posY = imgDown.transform.localPosition.y;
                // Bobs the arrow 20 units down and back, 0.8s each way; SetLoops(-1) repeats it
                // for as long as it lives.
                Tween t1 = imgDown.rectTransform.DOLocalMoveY(_posY - 20, 0.8f);
                Tween t2 = imgDown.rectTransform.DOLocalMoveY(_posY, 0.8f);
                Sequence s = DOTween.Sequence();
                s.Append(t1);
                s.Append(t2);
                s.SetLoops(-1);
            }
        } else {
            transform.Find("imgDown").gameObject.SetActive(false);
        }

        if(!this.isInit) {
            this.isInit = true;
        }
    }

    IEnumerator AutoLoadGiftsDelay(float delay) {
        yield return new WaitForSeconds(delay);
        // At most two gifts are pushed; fewer if fewer can still be bought, e.g. one left gives
        // maxPushCount 1.
        int maxPushCount = 2;
        int giftCount = GiftDataManager.GetCanRechargeGiftCount();
        List<int> pushGifts = new List<int>();
        // With exactly four buyable gifts and player level below 12, the first two indices are
        // pushed instead of random ones.
        if(GiftDataManager.GetCanRechargeGiftCount() == 4 && GameDataManager.lev < 12) {
            for (int i = 0; i < 2; ++i) {
                pushGifts.Add(i);
            }
        } else {
            if (giftCount < maxPushCount) {
                maxPushCount = giftCount;
            }
            while (pushGifts.Count < maxPushCount) {
                // Draws random indices until enough distinct, unbought ones are gathered; IndexOf
                // keeps duplicates out.
                int randInt = UnityEngine.Random.Range(0, GiftDataManager.GetRechargeGiftCount());

                if (!GiftDataManager.IsRechargeGiftBuy(randInt) && pushGifts.IndexOf(randInt) < 0) {
                    pushGifts.Add(randInt);
                }
            }
        }
        for(int i = 0; i < pushGifts.Count; ++i) {
            RechargeData rechargeData = RechargeDataManager.GetGiftData(pushGifts[i]);
            if (rechargeData != null) {
                RechargeGiftData giftData = GiftDataManager.GetRechargetGiftData(pushGifts[i]);
                GameObject itemGift;
                if (giftData.type == GiftType.starterRecharge) {
                    itemGift = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "itemGiftWithProp");
                } else {
                    itemGift = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "itemGiftNoProp");
                }
                itemGift.transform.SetParent(giftContent.transform, false);

                RechargetGiftItem item = itemGift.transform.GetComponent<RechargetGiftItem>();
                item.SetGiftUi(this);
                item.SetGiftIndex(pushGifts[i]);
                item.SetItemContent(giftData, rechargeData.price);
            }
        }

    }


    public void ClickBtnCloseGift() {
        UIBaseManager.PopBorder();

        // Hides the arrow hint; particles come back only once no border remains open.
        transform.Find("imgDown").gameObject.SetActive(false);
        if (UIBaseManager.GetBorderCount() == 0) {
            UIBaseManager.ShowParticles(true, -1);
        }
    }

    public void BuyGiftRequest(int index) {
        if (isBuying) return;
        curIndex = index;
        isBuying = true;

        RechargeData rechargeData = RechargeDataManager.GetGiftData(curIndex);

        // The result arrives later in BuyCallback, which also clears isBuying.
        GameSDKManager.s_instance.DoBilling(rechargeData.productid, this, (int)RechargeType.gift, 0);
    }

    /// <summary>
    /// On success the order matters: awards are granted and the gift marked bought before the
    /// layout is frozen, the row faded and the panel possibly closed.
    /// </summary>
    public virtual void BuyCallback(bool result = false) {
        
        if (result) {
            MusicManager.PlaySoundWithEvent(SoundEvent.sale);
            RechargeData rechargeData = RechargeDataManager.GetGiftData(curIndex);

            GiveGiftAfterBuy();
            // Coins per currency unit for tracking, e.g. 600 coins at 6 rmb gives 100.
            float price = Mathf.Floor(rechargeData.coins) / rechargeData.rmb;
            Debug.Log("iap_for_gift: rmb:" + rechargeData.rmb + ",coins:" + rechargeData.coins);
            UmengTrack.Track(UmengTrack.TRACK_ID.Iap, 1, rechargeData.productid, rechargeData.coins.ToString(), rechargeData.rmb, price);

            // The purchase is recorded before topUiManager.CheckHasRechargeGift is asked whether
            // any gift is left.
            GiftDataManager.SetRechargeGiftBuy(curIndex);
            UnEnableContentGrid();

            FadeOutAndRemoveItem();

            if(!topUiManager.CheckHasRechargeGift()) {
                ClickBtnCloseGift();
            }

            RechargeGiftData r_giftData = GiftDataManager.GetRechargetGiftData(curIndex);
            GameObject borderWin = UIBaseManager.PushNewBorder("palBuyGiftSuccess", cvsUI.transform, BorderShowMode.scaleUp);
            // The message embeds the award text built by GeGiftContentDesc.
            borderWin.transform.Find("Text").GetComponent<Text>().text = "你必须 " + GeGiftContentDesc(r_giftData) + ", enjoy your game!";

        } else if (!result) {

            GameObject borderWin = UIBaseManager.PushNewBorder("palCompleteSuccess", cvsUI.transform, BorderShowMode.scaleUp);
            borderWin.transform.Find("Text").GetComponent<Text>().text = "完全失败了!";

        }
        isBuying = false;
    }
    /// <summary>
    /// Builds the award text from the first award entry only, joining items with "  +  ", e.g. an
    /// equip named Sword then 100 diamonds gives "Sword  +  100 cash". Entry types other than
    /// equip, diamond and gold add nothing.
    /// </summary>
    private string GeGiftContentDesc(RechargeGiftData giftData) {
        RechargeAwardData awardData = giftData.awardDatas[0];
        string desc = string.Empty;
        for (int i = 0; i < awardData.awtype.Count; i++) {
            if (awardData.awtype[i] == AwardType.equip) {
                EquipData equipData = EquipDataManager.GetEquipData(awardData.awardId[i]);
                if(i>0) {
                    desc += "  +  " + equipData.name;
                } else {
                    desc += equipData.name;
                }

            } else if (awardData.awtype[i] == AwardType.diamond) {
                if (i > 0) {
                    desc += "  +  " + awardData.award[i].ToString() + " cash";
                } else {
                    desc += awardData.award[i].ToString() + " cash";
                }
            } else if (awardData.awtype[i] == AwardType.gold) {
                if (i > 0) {
                    desc += "  +  " + awardData.award[i].ToString() + " coins";
                } else {
                    desc += awardData.award[i].ToString() + " coins";
                }
            }
        }

        return desc;
    }

    /// <summary>
    /// Grants each entry of the first award: equips via EquipDataManager, diamonds and gold via
    /// GameDataManager, with the top bar refreshed 0.1s later on this component's coroutine.
    /// </summary>
    private void GiveGiftAfterBuy() {
        RechargeGiftData giftData = GiftDataManager.GetRechargetGiftData(curIndex);
        RechargeAwardData awardData = giftData.awardDatas[0];
        for (int i = 0; i < awardData.awtype.Count; i++) {
            if (awardData.awtype[i] == AwardType.equip) {
                EquipData equipData = EquipDataManager.GetEquipData(awardData.awardId[i]);
                EquipDataManager.ObtainNewEquip(equipData);

            } else if (awardData.awtype[i] == AwardType.diamond) {
                GameDataManager.ChangeDiamond(awardData.award[i]);
                StartCoroutine(topUiManager.RefreshDiamondResultDelay(0.1f));

            } else if (awardData.awtype[i] == AwardType.gold) {
                GameDataManager.ChangeGold(awardData.award[i]);
                StartCoroutine(topUiManager.RefreshGoldResultDelay(0.1f));

            }
        }
    }
    /// <summary>
    /// 当货物有增删操作的时候手动更新gameobject的层级关系
    /// </summary>
    public void UnEnableContentGrid() {
        // Freezing the layout stops remaining rows from jumping while the bought row fades out.
        giftContent.GetComponent<VerticalLayoutGroup>().enabled = false;
        // Invoke finds the method by its string name, so renaming EnableContentGrid breaks this
        // call silently; 0.5s matches the delayed Destroy below.
        Invoke("EnableContentGrid", 0.5f);
    }
    private void EnableContentGrid() {
        giftContent.GetComponent<VerticalLayoutGroup>().enabled = true;
        isDeleting = false;
    }


    public void FadeOutAndRemoveItem() {
        GameObject buyObj = null;
        for (int i = 0; i < giftContent.transform.childCount; ++i) {
            GameObject item = giftContent.transform.GetChild(i).gameObject;
            if(item.GetComponent<RechargetGiftItem>().giftIndex == curIndex) {
                buyObj = item;
                break;
            }
        }

        // Nothing is faded if no row carries curIndex.
        if (buyObj == null) {
            return;
        }
        Sequence seq = DOTween.Sequence();
        var Images = buyObj.GetComponentsInChildren<Image>();
        for (int i = 0; i < Images.Length; i++) {
            var tween = Images[i].DOFade(0, 0.3f)
                                           .SetEase(Ease.Linear)
                                           .SetAutoKill();
            // Join runs every fade in parallel, so all images and texts reach zero alpha together
            // after 0.3s.
            seq.Join(tween);
        }
        var Texts = buyObj.GetComponentsInChildren<Text>();
        for (int i = 0; i < Texts.Length; ++i) {
            var tween = Texts[i].DOFade(0, 0.3f)
                                           .SetEase(Ease.Linear)
                                           .SetAutoKill();
            seq.Join(tween);
        }
        

        
        seq.SetAutoKill();
        // Destroyed 0.5s later, after the 0.3s fade has finished and as the layout is re-enabled.
        Destroy(buyObj, 0.5f);

    }
}
