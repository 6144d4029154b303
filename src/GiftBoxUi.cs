/*
 * Shows the gifts the player can claim now and runs the claim flow. On enable it rebuilds one row
 * for each receivable gift from GiftDataManager, filling up to two award slots from the current
 * tier. A receive click credits the awards, saves the claim, flies the award icons to the top bar
 * and fades the row. After the fade the row is either refilled with its next tier and faded back
 * in, or destroyed and the other rows renumbered. curIndex and isDeleting carry the claimed row
 * across these delayed steps, so a new claim is blocked until EnableContentGrid clears the flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GiftBoxUi : MonoBehaviour {
	public GameObject giftContent;
	public GameObject imgAwardModel;
	public Canvas canvas;
	public BottomManager bottomManager;
	/// <summary>
	/// Child index of the row being claimed, read by the delayed fade, refresh and delete steps.
	/// </summary>
	private int curIndex;
	/// <summary>
	/// Blocks a second claim while one is animating; EnableContentGrid clears it 0.6 s later.
	/// </summary>
	private bool isDeleting;
	public TopUiManager topUiManager;
	public Image palMask;

	private void InitUi()
	{
		UIBaseManager.UiInit(palMask);
		GameSDKManager.s_instance.HideBanner ();
		// Clears any claim lock left from an earlier opening before the rows are rebuilt.
		isDeleting = false;
		LoadItems ();
	}

	void OnEnable()
	{
		InitUi ();
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			UIBaseManager.EspaseProc ();
		}
	}

	void OnDisable()
	{
		UIBaseManager.OnDisableProc ();
	}

	private void LoadItems()
	{
		// Removes rows from an earlier opening; Destroy takes effect at the end of the frame, so
		// childCount does not shrink during this loop.
		if (giftContent.transform.childCount > 0) {
			for (int i = 0; i < giftContent.transform.childCount; i++) {
				Destroy (giftContent.transform.GetChild (i).gameObject);
			}
		}
		int giftCount = GiftDataManager.GetReceiveGiftCount ();
		if (giftCount <= 0) {
			canvas.transform.Find ("txtNogift").gameObject.SetActive (true);
			return;
		} else {
			canvas.transform.Find ("txtNogift").gameObject.SetActive (false);
		}
		// receiveItems becomes each row's index, so rows are numbered 0..n-1 in gift-data order
		// and gifts that cannot be claimed are skipped.
		int receiveItems = 0;
		for (int i = 0; i < GiftDataManager.GetGiftDataCount (); i++) {
			if (GiftDataManager.CheckCanReceiveGift (GiftDataManager.GetGiftData (i).type)) {
				LoadItem (receiveItems, GiftDataManager.GetGiftData (i).type);
				receiveItems++;
			}
		}
		curIndex = 0;
	}

	private void LoadItem(int index,GiftType type)
	{
		GameObject item = ResourceManager.CreateGameObjFullPath (ResourceManager.pathUiPref + "giftItem");
		item.transform.SetParent (giftContent.transform,false);

		item.transform.GetComponent<GiftBoxItem> ().SetGiftUi (this, index);
		item.transform.GetComponent<GiftBoxItem> ().type = type;
		GiftData data = GiftDataManager.GetGiftData (type);
		GiftLevData levData = GiftDataManager.GetGradeGiftLevData (type);
		// A row has two award slots, btmaward1 and btmaward2; a tier with only one award type
		// fills only the first slot.
		int awardCount = 2;
		SetDesc (item,type);
		if (levData.awtype.Count < awardCount) {
			awardCount = levData.awtype.Count;	
		}
		for (int i = 0; i < awardCount; i++) {
			string awardName = "btmaward" + (i + 1).ToString ();
			GameObject awardObj =  item.transform.Find (awardName).gameObject;

			awardObj.SetActive (true);
			// award[i] is read with the same index as awtype[i], so both lists must hold at least
			// awardCount entries.
			awardObj.transform.Find ("txtData").GetComponent<Text>().text = levData.award [i].ToString ();
			Image img = awardObj.transform.Find ("imgAward").GetComponent<Image> ();
			UIBaseManager.SetAwardTypeSprite (levData.awtype [i], ref img);
		}
	}

	private void SetDesc(GameObject item,GiftType type)
	{
		GiftData data = GiftDataManager.GetGiftData (type);
		// Level gifts add the next gift level to the text; for example, levCounts 4 gives the
		// parsed description followed by 5.
		if (type == GiftType.gradeLev) {
			item.transform.Find ("txtDesc").GetComponent<Text> ().text = DescManager.ParseDescString (data.desc, 0, 0) + GiftDataManager.GetCurGiftLevCount (type);
		} else {
			item.transform.Find ("txtDesc").GetComponent<Text> ().text = DescManager.ParseDescString (data.desc, 0, 0);
		}
	}

	/// <summary>
	/// Refills an existing row in place when its gift can still be claimed, so it shows the tier
	/// for the new levCounts.
	/// </summary>
	private void RefreshItem(int index)
	{
		GameObject item = giftContent.transform.GetChild (index).gameObject;
		item.transform.SetParent (giftContent.transform,false);
		GiftBoxItem gf = item.GetComponent<GiftBoxItem> ();
	
		GiftData data = GiftDataManager.GetGiftData (gf.type);
		GiftLevData levData = GiftDataManager.GetGradeGiftLevData (gf.type);
		int awardCount = 2;
		SetDesc (item,gf.type);
		if (levData.awtype.Count < awardCount) {
			awardCount = levData.awtype.Count;	
		}
		for (int i = 0; i < awardCount; i++) {
			string awardName = "btmaward" + (i + 1).ToString ();
			GameObject awardObj =  item.transform.Find (awardName).gameObject;

			awardObj.SetActive (true);
			awardObj.transform.Find ("txtData").GetComponent<Text>().text = levData.award [i].ToString ();
			Image img = awardObj.transform.Find ("imgAward").GetComponent<Image> ();
			UIBaseManager.SetAwardTypeSprite (levData.awtype [i], ref img);
		}
	}
	public void ClickBtnReceiveGift(int index,GiftType type)
	{
		// Clicks are ignored while an earlier claim is still fading out.
		if (!isDeleting)
		{
			GiftLevData levData = GiftDataManager.GetGradeGiftLevData (type);
			isDeleting = true;
			curIndex = index;
			GameObject item = giftContent.transform.GetChild (index).gameObject;
			int awardCount = 2;
			if (levData.awtype.Count < awardCount) {
				awardCount = levData.awtype.Count;	
			}
			for (int i = 0; i < awardCount; i++) {
				string awardName = "btmaward" + (i + 1).ToString ();
				Image img = item.transform.Find (awardName).Find("imgAward").GetComponent<Image> ();
				// Staggers the icon flights: slot 0 flies at once and slot 1 after 0.1 s.
				float delay = 0.1f * i;
				if (levData.awtype [i] == AwardType.gold) {
					GameDataManager.ChangeGold (levData.award [i]);
					UmengTrack.Track (UmengTrack.TRACK_ID.Bonus, 1, string.Empty, string.Empty,
						levData.award [i], 0);
				} else if (levData.awtype [i] == AwardType.diamond) {
					GameDataManager.ChangeDiamond (levData.award [i]);
					UmengTrack.Track (UmengTrack.TRACK_ID.BonusItem, 4, "diamond", string.Empty,
						levData.award [i], 1);
				} else if (levData.awtype [i] == AwardType.strength) {
					GameDataManager.ChangeStrenth (levData.award [i]);
				}
				GameObject obj = topUiManager.GetConsumablesImage (levData.awtype [i]);
				// The top-bar counter refreshes after 0.8 s, the same length as the icon flight
				// passed to CloneFlyToTargetObj.
				StartCoroutine (UIBaseManager.RefreshCurrcencyDelay (this.topUiManager, 0.8f,levData.awtype [i]));
				if (obj != null) {
					StartCoroutine (AwardDelay (delay, img.gameObject, obj ));
				}
			}
			// The claim is saved before the fade, so CheckGift can decide 0.3 s later from the new
			// counter whether the row stays.
			GiftDataManager.ReceiveGift (type);
			bottomManager.RefreshGiftData ();
			// Turning off the layout keeps the other rows from moving while this one fades; it is
			// turned back on after 0.6 s.
			UnEnableContentGrid ();
			FadeOutAndCheckGift ();
			StartCoroutine (CheckHasOtherGift ());
		}
	}
		
	/// <summary>
	/// Shows the empty-list text 2 s after a claim, after the last row has had time to fade and be
	/// destroyed.
	/// </summary>
	IEnumerator CheckHasOtherGift()
	{
		yield return new WaitForSeconds (2f);
		int giftCount = GiftDataManager.GetReceiveGiftCount ();
		if (giftCount <= 0) {
			canvas.transform.Find ("txtNogift").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Runs the fade-and-check flow for the row at index under the same lock, turning the layout on
	/// and releasing the lock after 0.6 s.
	/// </summary>
	public void AwardEvent(int index)
	{
		if (!isDeleting) {
			isDeleting = true;
			curIndex = index;
			AwardGoldEvent ();
			FadeOutAndCheckGift ();
			Invoke ("EnableContentGrid", 0.6f);
		}
	}

	/// <summary>
	/// Waits for delay, then clones the award icon and flies it to the matching top-bar image over
	/// 0.8 s.
	/// </summary>
	IEnumerator AwardDelay(float delay,GameObject srcObj,GameObject targetObj)
	{
		yield return new WaitForSeconds (delay);
		UIBaseManager.CloneFlyToTargetObj (srcObj, targetObj,this,0.8f, true);
	}

	public void AwardGoldEvent()
	{
		StartCoroutine (AwardGoldOneByOne ());
	}

	IEnumerator AwardGoldOneByOne()
	{
		yield return null;
	}

	public void UnEnableContentGrid()
	{
		giftContent.GetComponent<VerticalLayoutGroup> ().enabled = false;
		Invoke ("EnableContentGrid", 0.6f);
	}

	private void EnableContentGrid()
	{
		giftContent.GetComponent<VerticalLayoutGroup> ().enabled = true;	
		isDeleting = false;
	}

	/// <summary>
	/// Fades the current row over 0.5 s; the tween on the row's own Image calls delete when it
	/// finishes, while the child fades run alongside it.
	/// </summary>
	public void DeleteAfterFadeOut()
	{
		GameObject item = giftContent.transform.GetChild (curIndex).gameObject;
		Tween t = item.GetComponent<Image>().DOFade (0,0.5f);
		t.SetEase (Ease.Linear);
		t.OnComplete (delete);
		Image[] imgs = item.GetComponentsInChildren<Image> ();
		for (int i = 0; i < imgs.Length; i++) {
			Tween t1 = imgs[i].DOFade (0,0.5f);
			t1.SetEase (Ease.Linear);
		}
		Text[] texts = item.GetComponentsInChildren<Text> ();
		for (int i = 0; i < texts.Length; i++) {
			Tween t1 = texts [i].DOFade (0, 0.5f);
			t1.SetEase (Ease.Linear);
		}
	}

	/// <summary>
	/// Fades every Image and Text under the current row to transparent over 0.3 s in one sequence,
	/// then checks the gift when the fade ends.
	/// </summary>
	public void FadeOutAndCheckGift()
	{
		GameObject item = giftContent.transform.GetChild (curIndex).gameObject;
		Sequence seq = DOTween.Sequence ();
		Image[] imgs = item.GetComponentsInChildren<Image> ();
		for (int i = 0; i < imgs.Length; i++) {
			Tween t = imgs[i].DOFade (0,0.3f);
			t.SetEase (Ease.Linear);
			t.SetAutoKill ();
			seq.Join (t);
		}
		Text[] texts = item.GetComponentsInChildren<Text> ();
		for (int i = 0; i < texts.Length; i++) {
			Tween t = texts [i].DOFade (0, 0.3f);
			t.SetEase (Ease.Linear);
			t.SetAutoKill ();
			seq.Join (t);
		}
		seq.SetAutoKill ();
		StartCoroutine (CheckGiftDelay (0.3f,item));
	}

	IEnumerator CheckGiftDelay(float delay,GameObject item)
	{
		yield return new WaitForSeconds (delay);
		CheckGift (item);
	}

	/// <summary>
	/// Does the opposite of FadeOutAndCheckGift, fading every Image and Text of the current row
	/// back to full alpha over 0.3 s.
	/// </summary>
	public void RestoreItemFade()
	{
		GameObject item = giftContent.transform.GetChild (curIndex).gameObject;
		Sequence seq = DOTween.Sequence ();
		Image[] imgs = item.GetComponentsInChildren<Image> ();
		for (int i = 0; i < imgs.Length; i++) {
			Tween t = imgs[i].GetComponent<Image>().DOFade (1,0.3f);
			t.SetEase (Ease.Linear);
			t.SetAutoKill ();
			seq.Join (t);
		}
		Text[] texts = item.GetComponentsInChildren<Text> ();
		for (int i = 0; i < texts.Length; i++) {
			Tween t = texts [i].GetComponent<Text>().DOFade (1, 0.3f);
			t.SetEase (Ease.Linear);
			t.SetAutoKill ();
			seq.Join (t);
		}
		seq.SetAutoKill ();
	}

	/// <summary>
	/// Example: after a level claim with GameDataManager.lev 5 and levCounts now 3, the gift can
	/// still be claimed, so the row is refreshed and restored; with levCounts 5 the row is
	/// destroyed.
	/// </summary>
	public void CheckGift(GameObject item)
	{
		GiftBoxItem info = item.GetComponent<GiftBoxItem> ();
		GiftType type = info.type;
		if (GiftDataManager.CheckCanReceiveGift (type)) {
			StartCoroutine (RestoreItemDelay (0.3f));
		} else {
			// Destroy is deferred, so the row still sits at curIndex while ReOrderItems runs.
			Destroy (giftContent.transform.GetChild (curIndex).gameObject);
			ReOrderItems ();
		}
	}

	/// <summary>
	/// After delay, refills the row with its new tier and fades it back in.
	/// </summary>
	IEnumerator RestoreItemDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		RefreshItem (curIndex);
		RestoreItemFade ();
	}

	public void delete()
	{
		Destroy (giftContent.transform.GetChild (curIndex).gameObject);
	}

	/// <summary>
	/// Renumbers GiftBoxItem.index on every other row to close the gap; removing row 1 of 0,1,2
	/// leaves indices 0 and 1. Skipping curIndex works because the destroyed row is still a child
	/// during this frame.
	/// </summary>
	public void ReOrderItems()
	{
		int index = 0;
		for (int i = 0; i < giftContent.transform.childCount; i++)
		{
			if (curIndex != i) {
				GameObject item = giftContent.transform.GetChild (i).gameObject;
				GiftBoxItem it = item.GetComponent<GiftBoxItem> ();
				it.index = index;
				index++;
			}
		}
	}
}
