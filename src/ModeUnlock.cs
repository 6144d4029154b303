/*
 * Handles the training button in the unlock popup. Pressing it scales the button. A click removes
 * the popup, sets train mode and opens cvsTrainSelect, with repeat clicks ignored for 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ModeUnlock : MonoBehaviour {
	public Button btnTraining;
	
	
	public void ClickBtnTrainingBegan() {
		UIBaseManager.MakeBtnScale (btnTraining, true);
	}
	
	public void ClickBtnTrainingCancle() {
		UIBaseManager.MakeBtnScale (btnTraining, false);
	}
	
	/// <summary>
	/// Set on the first click and cleared by UnlockClickDelay. The click sound still plays on
	/// ignored clicks.
	/// </summary>
	private bool isClicking = false;
	public void ClickBtnTraining() {
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		
		if (isClicking) {
			return;
		}
		isClicking = true;
		StartCoroutine(UnlockClickDelay());
		
		UIBaseManager.PopRemoveBorder();
		GameDataManager.gameMode = GameMode.train;
		UIBaseManager.PushAndGotoCvs ("cvsTrainSelect", true, false);
	}
	
	public void ClickBtnClose() {
		UIBaseManager.PopRemoveBorder();	
	}
	
	private IEnumerator UnlockClickDelay() {
		yield return new WaitForSeconds(1.5f);
		isClicking = false;
	}
}
