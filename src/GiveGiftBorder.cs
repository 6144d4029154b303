/*
 * The equipment-gift popup (border "btmGiveAway") that a level-up pushes: it shows the equipment
 * equipId, and a watched video unlocks it for the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiveGiftBorder : MonoBehaviour {

	public int equipId;
	public Button btnTryUnlock;

	/// <summary>
	/// equipId must be set before this is called. A missing sprite at the EquipShop path plus
	/// itemPath gives a null sprite.
	/// </summary>
	public void SetContent() {
		EquipData equipData = EquipDataManager.GetEquipData(equipId);
		transform.Find("txtName").GetComponent<Text>().text = equipData.name;
		string pathSprite = UIBaseManager.GetUiSpritePath("EquipShop/") + equipData.itemPath;
		transform.Find("imgEquip").GetComponent<Image>().sprite = Resources.Load(pathSprite, typeof(Sprite)) as Sprite;
	}

	public void ClickBtnTryUnlock() {
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		int ret = GameSDKManager.s_instance.CanShowVideo();
		GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTryUnlockEquip, this, ret);
	}

	public void TryUnlockEquipCallback() {
		// Called once the video has been watched: the equipment is owned from then on, the unlock
		// sound plays and the popup closes.
		EquipDataManager.ObtainNewEquip(EquipDataManager.GetEquipData(equipId));
		MusicManager.PlaySoundWithEvent(SoundEvent.unlock);
		UIBaseManager.PopBorder();
	}

	public void ViewVideoFailedCallback() {
		// The failure prompt anchors on the unlock button, or on the popup itself when no button
		// is assigned.
		UIBaseManager.PromptViewAdvFailed(btnTryUnlock != null ? btnTryUnlock.gameObject : gameObject);
	}

	public void ClickBtnClose() {
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		UIBaseManager.PopBorder();
	}
}
