/*
 * Lists stamina offers and sells them for diamonds. Start rebuilds one StrengthItem per data
 * entry. ClickBuy deducts diamonds and adds stamina, and when both succeed it plays a shower of
 * falling award images. The top bar's stamina is refreshed 0.8 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StrengthShopUi : MonoBehaviour
{
    public GameObject content;
    public GameObject strengthItem;

    public GameObject imgAwardModel;
    public GameObject canvas;

    public Image palTopUi;
    public Text txtBuyFail;

    protected bool isBuying;
    protected int selectIndex;
    public TopUiManager topUiManager;

 

    void Start()
    {
        isBuying = false;
        LoadCoinItems();
    }

    protected virtual void LoadCoinItems()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject obj = content.transform.GetChild(i).gameObject;
            GameObject.Destroy(obj);
        }

       
        int sum = RechargeDataManager.GetStrengthDataCount();
        for (int i = 0; i < sum; i++)
		{
            GameObject goItem = GameObject.Instantiate(strengthItem) as GameObject;
			// Passing false keeps the prefab's local layout under the content object.
			goItem.transform.SetParent(content.transform, false);
            StrengthItem shopItem=goItem.GetComponent<StrengthItem>();
            shopItem.SetCurrencyInfo(this,i);
            shopItem.SetItemContent();
        }
    }

    public void RechargeEvent()
    {
        isBuying = true;
        StartCoroutine(RecharSuccess());
    }
    
    System.Collections.IEnumerator RecharSuccess()
	{
		int awardImgCount=50;
		// Images spawn across nearly the whole screen width in canvas units, e.g. width 1080 and
		// scale 1 give ±530.
		float posXRange= (Screen.width/2-10)/GameDataManager.screenScale.x;
        StartCoroutine(RefreshResultDelay(0.8f));
		for (int i = 0; i < awardImgCount; i++) {
			GameObject imgAward=GameObject.Instantiate(imgAwardModel);
			imgAward.transform.SetParent(this.canvas.transform, false);
			float initPosX=Random.Range(-posXRange,posXRange);
			imgAward.transform.localPosition+=new Vector3(initPosX,0,0);
			float time=Random.Range(0.3f,0.8f);
			float posY=-Screen.height-30;
			Tween tweenMove;
			tweenMove =imgAward.GetComponent<Image>().rectTransform.DOLocalMoveY(posY,time);
			tweenMove.SetEase(Ease.Linear);
			StartCoroutine(UIBaseManager.DestroyObjDelay(time+0.1f,imgAward));
			// One image spawns per frame, so 50 images take 50 frames; isBuying is cleared only
			// after the last one spawns.
			yield return null;
		}
        isBuying = false;
    }

    protected virtual System.Collections.IEnumerator RefreshResultDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        palTopUi.GetComponent<TopUiManager>().RereshCurrencyDelay(AwardType.strength);
    }

    public void ClickBuy(int index)
    {
        if (isBuying) return;
        selectIndex = index;
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        StrengthData data = RechargeDataManager.GetStrengthData(selectIndex);
        // The cast truncates the price, e.g. 60.5 deducts 60. Stamina is added only when the
        // diamond change returns true.
        if (GameDataManager.ChangeDiamond(0 - (int)data.price))
        {
            if ( GameDataManager.ChangeStrenth(data.count)) {
                RechargeEvent();
                UmengTrack.Track(UmengTrack.TRACK_ID.BuyItem, 1, "strenth", string.Empty, data.price, 0);

            }
        }
    }
   
    
   
}
