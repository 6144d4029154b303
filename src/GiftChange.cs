/*
 * Shows a gift indicator in levels that use a gift target, switching the target gift at intervals
 * and showing its icon. Start hides the object unless the level's move type is gift and its
 * special data turns the indicator on, and it takes the switch interval from that data. A polling
 * coroutine switches the gift once per interval while the target movement is timing and not
 * force-stopped. Otherwise it checks again every 0.5 s, and it stops once the game reaches its
 * after-finish state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GiftChange : MonoBehaviour {

	public GameUiBaseManager gameUiManager;
	private GameControl gameControl;
	private GameObject change;
	private Image imgGift; 
	private Image errorFlag;
	public GameObject followProm;
	/// <summary>
	/// Seconds between gift switches; replaced by specData.indicateInterval when the indicator is
	/// turned on.
	/// </summary>
	private float interval = 3f;

	void Start () {
		if (!IsOpenIndicate ()) {
			this.gameObject.SetActive (false);
			return;
		}
		gameControl = gameUiManager.gameControl;
		change = transform.Find ("btmGift").Find ("change").gameObject;
		imgGift = transform.Find ("btmGift").Find ("imgGift").GetComponent<Image> ();
		errorFlag = transform.Find ("btmGift").Find ("errorFlag").GetComponent<Image> ();
		StartCoroutine (ChangeDelay (0.1f));
		if (followProm != null) {
			StartCoroutine (PromFollowMe (2f));
		}
	}

	private bool IsOpenIndicate()
	{
		if (GameDataManager.GetGameLevData ().bridleMoveType != TargetType.gift) {
			return false;
		}
		SpecicalTargetData specData = SpecicalTargetsData.GetSpecialData (TargetType.gift, GameDataManager.GetGameLevData ().specId);
		if (specData.indicate == 0) {
			return false;
		}
		interval = specData.indicateInterval;
		return true;
	}

	IEnumerator ChangeDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		if (!gameControl.isAfterFinish) {
			bool inTime = false;
			if (gameControl.bridleManager.movement.GetComponent<TargetMovement> ().isTiming && !gameControl.bridleManager.movement.GetComponent<TargetMovement> ().isStopForce) {
				ChangeGift ();
				StartCoroutine (ChangeDelay (interval));
				inTime = true;
			} 
			if (!inTime) {
				StartCoroutine (ChangeDelay(0.5f));
			}
		}
	}

	private void ChangeGift()
	{
		// The cast needs gameControl.bridleManager to be a GiftTargetGroup.
		GiftTargetType giftType = ((GiftTargetGroup)gameControl.bridleManager).ChangeGift ();
		string path = UIBaseManager.GetUiSpritePath (SpecicalTargetsData.GetGiftName (giftType));
		change.gameObject.SetActive (true);
		StartCoroutine (UIBaseManager.HideObjDelay (1.5f, change));
		// The icon is hidden and comes back 0.15 s later with the new sprite and a sound, while
		// the change marker stays for 1.5 s.
		imgGift.gameObject.SetActive (false);
		StartCoroutine (ShowGiftChange (path, 0.15f));
	}

	IEnumerator ShowGiftChange(string path,float delay)
	{
		yield return new WaitForSeconds (delay);
		MusicManager.PlaySoundWithEvent (SoundEvent.changegift);
		imgGift.gameObject.SetActive (true);
		imgGift.sprite = Resources.Load (path, typeof(Sprite)) as Sprite;
	}

	public void ShowHitErrorGift()
	{
		errorFlag.gameObject.SetActive (true);
		StartCoroutine (UIBaseManager.HideObjDelay (1.5f,errorFlag.gameObject));
		transform.Find ("imgProm").gameObject.SetActive (true);
		StartCoroutine (UIBaseManager.HideObjDelay (2f,transform.Find ("imgProm").gameObject));
		Tween twScaleUp = transform.GetComponent<Image>().rectTransform.DOScale (new Vector3(1.25f,1.25f,1.25f), 0.3f);
		Tween twScaleDown = transform.GetComponent<Image>().rectTransform.DOScale (new Vector3(1f,1f,1f), 0.3f);
		Sequence s1 = DOTween.Sequence ();
		s1.Append (twScaleUp);
		s1.Append (twScaleDown);
		// Two loops of the up-then-down pair give two 0.3 s pulses to scale 1.25, 1.2 s in all.
		s1.SetLoops (2);
	}

	IEnumerator PromFollowMe(float delay)
	{
		yield return new WaitForSeconds (delay);
		// Moves the indicator to its parent's local origin over 1 s and hides followProm when that
		// move ends.
		Tween twMove = transform.DOLocalMove (new Vector3(0f,0f,0f), 1f);
		StartCoroutine (UIBaseManager.HideObjDelay (1f, followProm.gameObject));
	}
}
