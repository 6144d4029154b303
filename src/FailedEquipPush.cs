/*
 * Offers a trial of an equip after a failed round, paid with either an ad view or diamonds, or
 * sends the player to the shop. SetContent must be called first: it stores the equip and the
 * optional caller and picks which trial button shows. Both trial paths make the item the current
 * equip, record one try, log it with UmengTrack and replace this border with palCompleteSuccess.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailedEquipPush : TryEquipPush {

	public Button btnTryWithDimond;
	public Button btnGoShop;

	private bool isPay;
	private bool isGoShop;

	/// <summary>
	/// ClickBtnGotoShop handles only a caller named MissionUiController(Clone) specially; null
	/// means the default shop path.
	/// </summary>
	private Object callbackClass;

	public FailedEquipPush(){}
	
	public void SetContent(EquipData equip, Object callback = null){
		this.equipData = equip;
		this.callbackClass = callback;
		int hasvideo = GameSDKManager.s_instance.CanShowVideo ();
		// Any nonzero CanShowVideo result shows the ad button; otherwise the diamond button
		// appears, disabled when diamonds are below GameConfig.payTryEquip.
		if (hasvideo != 0) {
			btnTryWithDimond.gameObject.SetActive (false);
			btnAdvForTry.gameObject.SetActive (true);
		}else{
			btnTryWithDimond.gameObject.SetActive (true);
			btnAdvForTry.gameObject.SetActive (false);

			if(GameDataManager.diamond<GameConfig.payTryEquip){
				btnTryWithDimond.interactable = false;
			}
		}

		this.equipType = equip.type;
		LoadEquipInfo(equipType);

		GameDataManager.gameFailedTime = 0;
		UIBaseManager.HideParticles (true, -1);
	}

	// 点击钻石试用
	public void ClickBtnDiamondForTry () {
		// isPay latches on the first tap and is never cleared in this class, so a second purchase
		// from the same border is ignored.
		if (isPay)
			return;
		isPay = true;
		
		MusicManager.PlaySoundWithEvent (SoundEvent.sale, -1);
		if (equipData != null) {
			GameDataManager.ChangeDiamond (-GameConfig.payTryEquip);
			EquipDataManager.SetCurEquipId (equipType, equipData.id, false);
			// 自动设置未解锁已试用
			EquipDataManager.TryOnce (equipData.id);
		}
		
		UmengTrack.Track (UmengTrack.TRACK_ID.tryEquip, 0, "pay", equipData.umengID, 0f, 0f);
		
		CloseBorder ();	
		UIBaseManager.PushNewBorder ("palCompleteSuccess", transform.parent, BorderShowMode.scaleUp, null);
		
	}
	
	public void ClickBtnDiamondForTryBegin () {
		UIBaseManager.MakeBtnScale (btnTryWithDimond, true);
	}
	
	public void ClickBtnDiamondForTryCancel () {
		UIBaseManager.MakeBtnScale (btnTryWithDimond, false);
	}
	
	// 广播试用成功的回调
	public override void ViewVideoSuccessCallback () {
		MusicManager.PlaySoundWithEvent (SoundEvent.collectACoin, -1);
		if (equipData != null) {
			EquipDataManager.SetCurEquipId (equipType, equipData.id, false);
			// 自动设置未解锁已试用
			EquipDataManager.TryOnce (equipData.id);
		}
		
		UmengTrack.Track (UmengTrack.TRACK_ID.tryEquip, 0, "view", equipData.umengID, 0f, 0f);
		
		CloseBorder ();
		UIBaseManager.PushNewBorder ("palCompleteSuccess", transform.parent, BorderShowMode.scaleUp, null);

	}
	
	public void ClickBtnGoshopBegin(){
		UIBaseManager.MakeBtnScale (btnGoShop, true);
	}
	
	public void ClickBtnGoshopCancel(){
		UIBaseManager.MakeBtnScale (btnGoShop, false);
	}
	
	public void ClickBtnGotoShop () {
		if (isGoShop)
			return;
		isGoShop = true;
		GameEventManager.NoticeTriggerEvent (GameEventType.ShopGuid, equipData.id);
		UIBaseManager.PopRemoveBorder ();
		if (callbackClass == null) {
			// From the training-finish screen, the current UI is replaced by cvsTrainSelect before
			// the shop is pushed.
			if (transform.parent.name == "cvsTrainFinish") {
				UIBaseManager.RemoveCurUI ();
				UIBaseManager.PushUiName ("cvsTrainSelect", false);
			}
			UIBaseManager.PushAndGotoCvs ("cvsEquipShop", true, false);
		} else if(callbackClass.name == "MissionUiController(Clone)"){
			((MissionUiControl)callbackClass).ClickGotoShop();
		}
	}
	
	protected override void GetEquip (EquipType type) {
	}
}
