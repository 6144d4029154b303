/*
 * Runs the free-equipment guide button. RefreshBtnEquipGuid shows a finished state when
 * EquipDataManager holds a pending new unlock, and otherwise an in-progress state for the first
 * unowned equip in GameConfig.freeEquipGuid. A tap either collects the pending equip with a
 * fly-to-shop animation and refreshes two seconds later, or opens the game mode that matches the
 * equip's unlock condition through FreeEquipGuidFunction. isStart blocks repeated taps until two
 * seconds pass or the button is refreshed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class FreeEquipGuid : MonoBehaviour {

	public Button btnEquipGuid;
	public Button btnEquipShop;

	protected bool isStart;

	public FreeEquipGuidFunction guidFunction;

	// 每次弹出对话框对此function进行调用
	public void RefreshBtnEquipGuid () {
		isStart = false;

		if ( EquipDataManager.GetNewUnlockEquipsCount () > 0) 
		{
			// 完成(奖励)
			RefreshEquipGuidFinish ();
		} else {
			// 进行中
			RefreshEquipGuidGame ();
		}

		// 更新商店按钮红点
		if (EquipDataManager.GetNewEquipCount () > 0) {
			// The shop's new-equip flag follows GetNewEquipCount, which is separate from the
			// pending-unlock count used above.
			btnEquipShop.transform.Find("flagNewEquip").gameObject.SetActive(true);
		} else {
			btnEquipShop.transform.Find("flagNewEquip").gameObject.SetActive(false);
		}

		UIBaseManager.ArrFideIn (btnEquipGuid.gameObject, 0.5f, Ease.Linear);
	}

	public void RefreshEquipGuidFinish () {
		// Index 0 is only valid when a pending unlock exists, which RefreshBtnEquipGuid checks
		// before calling.
		EquipData equipData = EquipDataManager.GetNewUnlockEquip (0);

		Text txtStatus = btnEquipGuid.transform.Find ("txtStatus").GetComponent<Text> ();
		txtStatus.text = "完";

		btnEquipGuid.transform.Find ("btmFinish").gameObject.SetActive (true);
		// RefreshPublicInfo rewrites txtMission with the unlock description.
		RefreshPublicInfo (equipData);

		SpriteAnimation anim = btnEquipGuid.transform.Find ("btmFinish").Find ("imgEffect").GetComponent <SpriteAnimation> ();
    		anim.InitSpriteFrame (SpriteFrameManager.advSpriteFrame, true, 15, 1f);
    		anim.play ();	
	}

	public void RefreshEquipGuidGame () {
		EquipData equipData = GetFirstGuidEquip ();
		if (equipData == null) {
			// Null means every guide equip is owned or out of range, so the button is hidden.
			btnEquipGuid.gameObject.SetActive (false);
		} else {
			Text txtStatus = btnEquipGuid.transform.Find ("txtStatus").GetComponent<Text> ();
			txtStatus.text = "进行中...";
			
			RefreshPublicInfo (equipData);		
			
			btnEquipGuid.transform.Find ("btmFinish").gameObject.SetActive (false);
		}
	}
	
	private void RefreshPublicInfo (EquipData equipData) {
		Image imgMission = btnEquipGuid.transform.Find ("imgMission").GetComponent<Image> ();

		if(equipData.unlockCond == EquipUnlockCond.passTrainingPerfect){
			imgMission.gameObject.SetActive(true);
		}else{
			imgMission.gameObject.SetActive(false);
		}
	
		Text txtMission = btnEquipGuid.transform.Find ("txtMission").GetComponent<Text> ();
		txtMission.text = EquipDataManager.GetSmplDescForUnlock (equipData);
	
		// Progress reads as current / required, for example 3 / 5, taken from GetUnlockPercent and
		// the equip's requied field.
		Text txtPercent = btnEquipGuid.transform.Find ("btmTarget").Find ("txtPercent").GetComponent<Text> ();
		Text txtTarget = btnEquipGuid.transform.Find ("btmTarget").Find ("txtTarget").GetComponent<Text> ();
		txtPercent.text = EquipDataManager.GetUnlockPercent (equipData.unlockCond).ToString();
		txtTarget.text = " / " + equipData.requied;
	
		Image imgEquip = btnEquipGuid.transform.Find ("imgEquip").GetComponent<Image> ();
		// The sprite is loaded from Resources under the EquipShop UI folder plus the equip's
		// itemPath.
		string path = UIBaseManager.GetUiSpritePath ("EquipShop/");
		path += equipData.itemPath;
		imgEquip.sprite = Resources.Load (path, typeof(Sprite)) as Sprite;
	}

	public void ClickBtnStartGame () {
		if (isStart)
			return;
		isStart = true;

		// The release timer starts before either branch, so it runs whether the tap collects an
		// equip or starts a game.
		StartCoroutine (ReleaseStartDelay ());
		if (EquipDataManager.GetNewUnlockEquipsCount () > 0) {
			ReceiveEquip ();
		} else {
			StartGame ();
		}

		Android_Unity_Ads.ChaPing_Id = 1001;
		Android_Unity_Ads.ChaPingShow();
	}

	IEnumerator ReleaseStartDelay () {
		yield return new WaitForSeconds (2f);
		isStart = false;
	}

	private void StartGame () {
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		EquipData equipData = GetFirstGuidEquip ();
		if (equipData.unlockCond == EquipUnlockCond.passTraining || equipData.unlockCond == EquipUnlockCond.passTrainingPerfect) {
			guidFunction.GotoPlayTraining ();
		} else if (equipData.unlockCond == EquipUnlockCond.passChallenge) {
			guidFunction.GotoPlayChallenge ();
		} else if (equipData.unlockCond == EquipUnlockCond.winClassic) {
			guidFunction.GotoPlayClassic ();
		} else if (equipData.unlockCond == EquipUnlockCond.winTime) {
			guidFunction.GotoPlayRush ();
		}else if (equipData.unlockCond == EquipUnlockCond.winMulti || equipData.unlockCond == EquipUnlockCond.winMultiGold) {
			// Random.Range with ints excludes the maximum, so this is an even pick between classic
			// and rush; unlock conditions not listed here only play the click sound.
			if(Random.Range(0,2)==0)
				guidFunction.GotoPlayClassic ();
			else
				guidFunction.GotoPlayRush ();
		}
	}

	private void ReceiveEquip () {
		MusicManager.PlaySoundWithEvent (SoundEvent.compeleteOnmeMission, -1);
		StartCoroutine (MusicManager.PlaySoundWithEvent (1f, SoundEvent.collectACoin, -1));
		EquipData equip = EquipDataManager.GetNewUnlockEquip (0);
		// The equip is received before it is dropped from the pending list, so the refresh at two
		// seconds sees the next state. Timeline: the fly animation starts now, the fade-out begins
		// at 0.5 s, and the refresh and fade-in come at 2 s.
		EquipDataManager.ReceiveNewEquip (equip.id);
		EquipDataManager.RemoveNewUnlockEquips (equip.id);
		
		GameObject btmClone = btnEquipGuid.transform.Find ("imgEquip").gameObject;
		UIBaseManager.CloneEquipFlyToEquip (btmClone, btnEquipShop.gameObject, this, 1f, true);
		StartCoroutine (MoveOut ());
		StartCoroutine (RefreshDelay ());
	}

	public void ClickStartGameBegan () {
		UIBaseManager.MakeBtnScale (btnEquipGuid, true);
	}

	public void ClickStartGameCancel () {
		UIBaseManager.MakeBtnScale (btnEquipGuid, false);
	}

	IEnumerator MoveOut () {
		yield return new WaitForSeconds (0.5f);
		UIBaseManager.ArrFideOut (btnEquipGuid.gameObject, 0.5f, Ease.Linear);
	}
	
	IEnumerator RefreshDelay () {
		yield return new WaitForSeconds (2f);
		RefreshBtnEquipGuid();
	}

	protected EquipData GetFirstGuidEquip () {
		// Walks GameConfig.freeEquipGuid in order: with ids {3, 5, 7} and 3 already owned, equip
		// 5's data is returned.
		for (int i = 0; i < GameConfig.freeEquipGuid.Length; i++) {
			if (!EquipDataManager.IsOwnedEquip (GameConfig.freeEquipGuid [i]) &&
				GameConfig.freeEquipGuid [i] >= 0 &&
				GameConfig.freeEquipGuid [i] < EquipDataManager.GetEquipTotalCount()) 
			{
				return EquipDataManager.GetEquipData (GameConfig.freeEquipGuid [i]);
			}
		}

		return null;
	}

	protected void CheckHasNewEquip () {
	}
}
