/*
 * Runs the panel that offers the recommended item of one equipment kind as a timed trial, unlocked
 * by watching a video ad. Init stores the kind and fills the panel with the item image and
 * property bars. It also sets the ad button for the current recommendation status and starts a
 * trial-time check. A successful ad starts the trial, equips the recommended item and restarts the
 * check. The refresh callback updates the countdown text, and the expiry callback hides the panel
 * and re-equips the best owned item.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushEquip : MonoBehaviour {
	public Button btnViewAdvForEquip;
	public Image pushEquip;
	public GameObject palPropItem;
    public Button btnPushEquip;

	private EquipType equipType;
	/// <summary>
	/// True from an ad request until its success or failure callback runs; while true, further ad
	/// clicks are ignored.
	/// </summary>
	private bool isViewAdv;

	public void Init(EquipType type) {
		equipType = type;
		isViewAdv = false;

		CheckHasEquipPush();
		// Runs on this component's own coroutine runner, so the check stops if this object is
		// deactivated or destroyed.
		StartCoroutine(UIBaseManager.CheckTryTimeExpired(0.5f, equipType, this));
	}

	public void CheckHasEquipPush() {
		EquipData data = EquipDataManager.GetRecommendEquip(equipType);
		// With no recommended item, the button and the property list are left as they are.
		if (data == null) {
			return;
		}

		SetBtnAdvStatus();
		LoadEquipInfo(data);
	}
	
	private void SetBtnAdvStatus() {
		// Three states: noUse makes the button clickable with a flashing effect, inUse disables it
		// and shows the remaining trial time, and any other status hides the button.
		if (EquipDataManager.GetRecommandStatus(equipType) == EquipRecomStatus.noUse) {
			btnViewAdvForEquip.interactable = true;
			btnViewAdvForEquip.transform.Find("imgCdBtm").gameObject.SetActive(false);
			btnViewAdvForEquip.transform.Find("imgNoCdBtm").gameObject.SetActive(true);

			// 激活闪光动画
			SpriteAnimation spriteAnimation = btnViewAdvForEquip.transform.Find("imgEffect").GetComponent<SpriteAnimation>();
			spriteAnimation.InitSpriteFrame(SpriteFrameManager.advSpriteFrame, true, 15, 1f);
			spriteAnimation.play();
		}
		else if (EquipDataManager.GetRecommandStatus(equipType) == EquipRecomStatus.inUse) {
			btnViewAdvForEquip.interactable = false;
			btnViewAdvForEquip.transform.Find("imgCdBtm").gameObject.SetActive(true);
			btnViewAdvForEquip.transform.Find("imgNoCdBtm").gameObject.SetActive(false);

			// 显示体验剩余时间
			Text txtCutdown = btnViewAdvForEquip.transform.Find("imgCdBtm").Find("txtCutdown").GetComponent<Text>();
			float surPlusTime = CDManager.CalEquipTrySurplusTime(equipType);
			txtCutdown.text = CDManager.TransToMSDataTime(surPlusTime);

			// 取消闪光动画
			SpriteAnimation spriteAnimation = btnViewAdvForEquip.transform.Find("imgEffect").GetComponent<SpriteAnimation>();
			spriteAnimation.stop();
		}
		else {
			btnViewAdvForEquip.gameObject.SetActive(false);
		}
	}

	private void LoadEquipInfo(EquipData equipData) {
		// 设置武器图片
		string path = UIBaseManager.GetUiSpritePath("EquipShop/");
		path += equipData.itemPath;
		Image imgEquip = transform.Find("pushEquip").Find("imgEquip").GetComponent<Image>();
		imgEquip.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        // 清空列表
		GameObject palEquipProp = transform.Find("palProp").gameObject;
		// Destroy is deferred to the end of the frame, so childCount does not shrink during this
		// loop and every old row is removed.
		for (int i = 0; i < palEquipProp.transform.childCount; ++i) {
			Destroy(palEquipProp.transform.GetChild(i).gameObject);
		}

		// 增加内容
		for (int i = 0; i < equipData.levelDataList.Count; ++i) {
			int type = equipData.levelDataList[i].propType;
	
			GameObject items = GameObject.Instantiate(palPropItem) as GameObject;
			items.transform.SetParent(palEquipProp.transform, false);

			PropTypeData propTypeData = EquipDataManager.GetPropTypeData(type);

			Text txtPropItem = items.transform.Find("txtPropItem").GetComponent<Text>();
			txtPropItem.text = propTypeData.name;

			Slider propSlider = items.transform.Find("sldPropItem").GetComponent<Slider>();
			// Fill is the item's level over the number of levels of that property, e.g. level 3 of
			// a 5-level property gives 0.6.
			propSlider.value = (float)equipData.levelDataList[i].level / propTypeData.levelDataList.Count;
			
			Text granValue = items.transform.Find("txtPercent").GetComponent<Text>();
			granValue.text = "级" + equipData.levelDataList[i].level;
		
			Image imgEffect = items.transform.Find("imgEffect").GetComponent<Image>();
			UIBaseManager.SetPropEffectSprite((PropType)type, ref imgEffect);
		}
	}

	// 到期回调
	public void TryEquipExpiredCallback() {
		gameObject.SetActive(false);

		// 体验到期, 设置当前装备为最好装备
		EquipDataManager.ChangeRecommandStatus(equipType, EquipRecomStatus.expired);
		EquipData bestEquip = EquipDataManager.GetBestOwnedEquip(equipType);
		EquipDataManager.SetCurEquipId(equipType, bestEquip.id, true);
	}

	// 刷新回调
	public void TryEquipRefreshCallback() {
		Text txtCutdown = btnViewAdvForEquip.transform.Find("imgCdBtm").Find("txtCutdown").GetComponent<Text>();
		float surPlusTime = CDManager.CalEquipTrySurplusTime(equipType);
		txtCutdown.text = CDManager.TransToMSDataTime(surPlusTime);
	}

	public void ClickBtnAdv() {
        if(isViewAdv){
            return;
        }
		int sourceType = GameSDKManager.s_instance.CanShowVideo();
		GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTryEquip,this,sourceType);
		
        // Set after the request so a second click cannot start another video while this one is
        // pending.
        isViewAdv = true;
	}

	public void ViewVideoSuccessCallback() {
        // The trial starts before the button refresh, which reads the recommendation status and
        // the remaining time.
        CDManager.BeginTryEquip(equipType);
		SetBtnAdvStatus();

		EquipData recommandEquip = EquipDataManager.GetRecommendEquip(equipType);
		if (recommandEquip != null) {
			EquipDataManager.SetCurEquipId(equipType, recommandEquip.id, true);
			// The check is restarted for the new trial because the earlier one may already have
			// finished.
			StartCoroutine(UIBaseManager.CheckTryTimeExpired(0.5f, equipType, this));
		}

        isViewAdv = false;
	}

	public void ViewVideoFailedCallback(){
		UIBaseManager.PromptViewAdvFailed(btnViewAdvForEquip.gameObject);
        // Cleared on failure as well, so the player can try the ad again.
        isViewAdv = false;
	}

	public void ClickBtnAdvBegan() {
		UIBaseManager.MakeBtnScale(btnViewAdvForEquip, true);
	}

	public void ClickBtnAdvCancle() {
		UIBaseManager.MakeBtnScale(btnViewAdvForEquip, false);
	}

    public void ClickBtnPushEquipBegan() {
		UIBaseManager.MakeBtnScale(btnPushEquip, true);
	}
	
	public void ClickBtnPushEquipCancle() {
		UIBaseManager.MakeBtnScale(btnPushEquip, false);
	}
}
