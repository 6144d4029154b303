/*
 * Builds the daily task panel from DailyDataManager. ReLoad rebuilds the display order, destroys
 * and recreates one row per random slot in that order, fills the summary area for the all-complete
 * reward, and then slides the rows in. Collecting a row marks it received, credits its awards
 * through GameDataManager, flies award icons toward the top bar, and updates the tick marks, the
 * total-reward button and the badge counting collectable rewards. Row child index and panel
 * position are treated as the same number because rows are created in display order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class DailyUi : MonoBehaviour {
	public Image comleteCond;
	public GameObject dailyContent;
	public int curIndex;//记录点击领取的下标
	public TopUiManager topUiManager;
	public BottomManager bottomManager;
	protected bool isReceiveAll;
	protected int showReceiveCount;
	public ViewAdvForDouble viewAdvForDouble;
	public Image imgReceive;

	/// <summary>
	/// The display order must be rebuilt before rows are created from it.
	/// </summary>
	public void ReLoad(){
		DailyDataManager.ResetDailyShowOrder ();
		LoadItems ();
		curIndex = 0;
		LoadTotal ();
		StartCoroutine(ItemFlyOutDelay(0f));
	}

	IEnumerator ItemFlyOutDelay(float delay){
		yield return new WaitForSeconds (delay);
		ItemsFlyInOneByOne ();
	}

	public void ClearItemContents(){
		int childCount = dailyContent.transform.childCount;
		for (int i = 0; i < childCount; i++) {
			GameObject.Destroy(dailyContent.transform.GetChild(i).gameObject);
		}
	}

	void LoadItems(){
		ClearItemContents ();
		StartCoroutine (LoadItemsDelay ());
	}

	IEnumerator LoadItemsDelay(){
		//等待destroy
		yield return null;
		// One row per random slot, panel positions 0 to dailyCount-2; the all-complete slot is
		// shown by LoadTotal instead.
		for (int i = 0; i < DailyDataManager.dailyCount-1; i++) {
			LoadItem (i);
		}
	}

	void LoadItem(int index){
		GameObject dailyItem = ResourceManager.CreateUiObj ("dailyItem");
		dailyItem.transform.SetParent (dailyContent.transform, false);
		//获取当前预制组件
		dailyItem.GetComponent<DailyItem> ().dailyUi = this;
		// The row keeps its panel position and passes it back to ClickBtnReceive.
		dailyItem.GetComponent<DailyItem> ().index = index;
		//获取每日数据
		DailyData data = DailyDataManager.GetDailyDataShow(index);
		//获取item
		Image dailyItemShow = dailyItem.transform.Find ("dailyItemShow").GetComponent<Image> ();
		//描述
		Text txtDesc = dailyItemShow.transform.Find ("txtDesc").GetComponent<Text> ();
		txtDesc.text = DescManager.ParseDescString(data.desc,data.passdata,data.conddata);
		//完成之后的状态
		Image btmReceived = dailyItemShow.transform.Find ("btmReceived").GetComponent<Image> ();
		Button btnReceive = dailyItemShow.transform.Find ("btnReceive").GetComponent<Button> ();
		Image imgComplete = dailyItemShow.transform.Find ("imgComplete").GetComponent<Image> ();
		Image btmCompleted = dailyItemShow.transform.Find ("btmCompleted").GetComponent<Image> ();
		//奖励
		SetAwardInfo(dailyItemShow.gameObject, data);
		//百分比
		GameObject percent = dailyItemShow.transform.Find("percent").gameObject;
		Slider sldPercent = percent.transform.Find ("sldPercent").GetComponent<Slider>();
		int currentCount = DailyDataManager.GetCompPercetCount (data.task);
		// Floor on whole numbers only turns them into floats so the division is not integer, e.g.
		// 2 of 5 gives 0.4; the slider clamps anything above its maximum.
		sldPercent.value = Mathf.Floor(currentCount) / Mathf.Floor(data.passdata);
		Text txtPercent = percent.transform.Find ("txtPercent").GetComponent<Text> ();
		txtPercent.text = currentCount + "/" + data.passdata;

		//根据每日数据的状态进行相应显示
		TaskStatus iconStatus = DailyDataManager.GetShowTaskStatus (index);
		//已完成,但未领取
		if (iconStatus == TaskStatus.completed) {
			btnReceive.gameObject.SetActive (true);
			imgComplete.gameObject.SetActive (false);
			btmCompleted.gameObject.SetActive (false);
		//未完成
		} else if (iconStatus == TaskStatus.notComplete) {
			btnReceive.gameObject.SetActive (false);
			imgComplete.gameObject.SetActive (false);
			btmCompleted.gameObject.SetActive (true);
		//已领取
		} else {
			btnReceive.gameObject.SetActive (false);
			imgComplete.gameObject.SetActive (true);
			btmCompleted.gameObject.SetActive (false);
			btmReceived.gameObject.SetActive (true);
			// Forces full alpha because on click this mark is faded in instead.
			Color tempColor = btmReceived.color;
			tempColor.a = 1.0f;
			btmReceived.color = tempColor;
		}
	}

	void RefreshItem(int index){

	}

	void ItemsFlyInOneByOne(){
		int childCount = dailyContent.transform.childCount;
		for (int i = 0; i < childCount; i++) {
			float delay = 0.15f * i;
			GameObject item = dailyContent.transform.GetChild (i).Find ("dailyItemShow").gameObject;
			StartCoroutine(UIBaseManager.FlyInItemFromRightDelay(delay, item));
		}
	}

	protected virtual void LoadTotal(){
		Image imgComplete = comleteCond.transform.Find ("imgComplete").GetComponent<Image> ();
		Button btnReceive = comleteCond.transform.Find ("btnReceive").GetComponent<Button> ();
		Text txtDesc = comleteCond.transform.Find ("txtDesc").GetComponent<Text> ();
		DailyData data = DailyDataManager.GetDailyDataWithType (TaskType.completeDaily);
		if (data != null) {
			txtDesc.text = DescManager.ParseDescString(data.desc,data.passdata,data.conddata);
			SetAwardInfo(comleteCond.gameObject, data);
		}
		// Equals the collected count while dailyCompleteCount matches the complete bitmap, e.g. 4
		// completed with 1 received gives 4 - 3 = 1 tick.
		showReceiveCount = DailyDataManager.dailyCompleteCount - DailyDataManager.GetCanReceiveCount ();
		// Capped at dailyCount-1 ticks, which are looked up as comeplete1 onward.
		if (showReceiveCount >= DailyDataManager.dailyCount) {
			showReceiveCount = DailyDataManager.dailyCount - 1;
		}
		for (int i = 0; i < showReceiveCount; i++) {
			string dailyType = "comeplete" + (i+1);
			Image imgDailyType = comleteCond.transform.Find (dailyType).GetComponent<Image> ();
			imgDailyType.gameObject.SetActive (true);
		}
		int receiveCount = DailyDataManager.GetReceiveCount ();
		// All dailyCount receive bits set means the total reward was taken; one fewer means it is
		// ready to collect.
		if (receiveCount == DailyDataManager.dailyCount) {
			imgComplete.gameObject.SetActive (true);
			btnReceive.gameObject.SetActive (false);
		} else if (receiveCount == DailyDataManager.dailyCount-1) {
			imgComplete.gameObject.SetActive (false);
			btnReceive.gameObject.SetActive (true);
		} else {
			imgComplete.gameObject.SetActive (false);
			btnReceive.gameObject.SetActive (false);
		}
	}

	void SetAwardInfo(GameObject parent, DailyData data){
		// At most two award slots, award1 and award2, are filled; extra awards are not shown, and
		// with a single award the second slot is left as it was.
		int awardCount = 2;
		GameObject[] awardGrp = new GameObject[awardCount];
		for (int i = 0; i < awardCount; i++) {
			string awardName = "award" + (i + 1);
			awardGrp[i] = parent.transform.Find (awardName).gameObject;
		}
		if (data.awtype.Count < awardCount) {
			awardCount = data.awtype.Count;
		}
		for (int i = 0; i < awardCount; i++) {
			awardGrp [i].SetActive (true);
			Image imgAward = awardGrp [i].transform.Find ("imgAward").GetComponent<Image>();
			UIBaseManager.SetAwardTypeSprite (data.awtype [i], ref imgAward);
			Text txtAward = awardGrp [i].transform.Find ("txtAward").GetComponent<Text> ();
			txtAward.text = data.award [i].ToString ();
		}
	}

	public void ClickBtnReceive(int index){
		// index is both the panel position and the row's child index under dailyContent.
		curIndex = index;
		DailyData data = DailyDataManager.GetDailyDataShow (index);
		GameObject itemObj = dailyContent.transform.GetChild (index).gameObject;
		GameObject itemShow = itemObj.transform.Find ("dailyItemShow").gameObject;
		Image imgReceived = itemShow.transform.Find ("btmReceived").GetComponent<Image> ();
		imgReceived.gameObject.SetActive(true);
		Button btnReceive = itemShow.transform.Find ("btnReceive").GetComponent<Button> ();
		btnReceive.gameObject.SetActive (false);
		UIBaseManager.FadeIn(imgReceived.gameObject,0.3f, Ease.InQuad);
		StartCoroutine (ShowCompleteDelay (0.3f, itemShow));
		// Must run before RefreshTotal, whose all-complete check counts receive bits, so the
		// collection that reaches dailyCount-1 makes it true.
		DailyDataManager.ReceiveTask (index);
		// Selects the next tick to light, e.g. the third collection lights comeplete3.
		showReceiveCount++;
		ShowAward (data, itemShow);
		RefreshTotal ();
		RefreshCanReceiveCountCount ();
		bottomManager.RefreshReceiveData ();
		// Offers the doubling advert only for rewards of at least 5 diamonds or 5000 gold among
		// the first two awards.
		if(IsShowVedio(data)){
			viewAdvForDouble.CheckHasAdv (data.awtype, data.award, SDKEventType.viewAdvForDoubleDaily);
		}
	}

	bool IsShowVedio(DailyData data){
		int awardCount = 2;
		if (data.awtype.Count < awardCount) {
			awardCount = data.awtype.Count;
		}
		for (int i = 0; i < awardCount; i++) {
			if(data.awtype [i] == AwardType.diamond && data.award [i] >= 5){
				return true;
			} else if(data.awtype [i] == AwardType.gold && data.award [i] >= 5000){
				return true;
			}
		}
		return false;
	}

	protected void ShowAward(DailyData data, GameObject itemShow){
		int awardCount = 2;
		if (data.awtype.Count < awardCount) {
			awardCount = data.awtype.Count;
		}
		for (int i = 0; i < awardCount; i++) {
			// No stagger between icons, so every clone starts flying at once.
			float delay = 0;
			//设置数值
			if (data.awtype [i] == AwardType.gold) {
				GameDataManager.ChangeGold(data.award [i]);
				UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 4, string.Empty, string.Empty, data.award[i]);
            } else if (data.awtype [i] == AwardType.diamond) {
				GameDataManager.ChangeDiamond(data.award [i]);
				UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 4, "diamond", string.Empty, data.award[i], 1);
			} else if (data.awtype [i] == AwardType.strength) {
				GameDataManager.ChangeStrenth (data.award [i]);
			}
			GameObject icon = topUiManager.GetConsumablesImage (data.awtype [i]);
			// The currency display refreshes after 0.8 seconds, matching the fly time used in
			// AwardDelay.
			StartCoroutine (UIBaseManager.RefreshCurrcencyDelay (topUiManager, 0.8f, data.awtype[i]));
			if (icon != null) {
				string awardName = "award" + (i + 1).ToString ();
				//拿到当前界面Item下面的award
				Image imgAward = itemShow.transform.Find (awardName).Find  ("imgAward").GetComponent<Image> ();
				StartCoroutine (AwardDelay(delay, imgAward.gameObject, icon));
			}
		}
	}

	IEnumerator AwardDelay(float delay, GameObject srcObj, GameObject targetObj){
		yield return new WaitForSeconds (delay);
		UIBaseManager.CloneFlyToTargetObj (srcObj, targetObj, this, 0.8f);
	}

	IEnumerator ShowCompleteDelay(float delay, GameObject itemShow){
		yield return new WaitForSeconds (delay);
		Image imgComplete = itemShow.transform.Find ("imgComplete").GetComponent<Image> ();
		UIBaseManager.ShowAndScaleDown (imgComplete.gameObject,0.2f);
	}

	protected virtual void RefreshTotal(){
		string imgTick = "comeplete" + showReceiveCount;
		Image imgCouTick = comleteCond.transform.Find (imgTick).GetComponent<Image> ();
		imgCouTick.gameObject.SetActive (true);
		UIBaseManager.FadeIn(imgCouTick.gameObject,0.5f, Ease.InQuad);
		//every day　mission  complete
		if (DailyDataManager.CheckCompleteTask (TaskType.completeDaily)) {
			Button btnComp = comleteCond.transform.Find ("btnReceive").GetComponent<Button> ();
			btnComp.gameObject.SetActive (true);
		}
	}

	public virtual void ClickAllComplete(){
		// Stops repeated clicks once the total reward has been taken.
		if (isReceiveAll) {
			return;
		}
		isReceiveAll = true;
		DailyData data = DailyDataManager.GetDailyDataWithType (TaskType.completeDaily);
		Button btnReceive = comleteCond.transform.Find ("btnReceive").GetComponent<Button> ();
		btnReceive.gameObject.SetActive (false);
		ShowAward(data, comleteCond.gameObject);
		StartCoroutine (ShowCompleteDelay (0.1f, comleteCond.gameObject));
		// Sets the receive bit for the last panel position and stores the all-received flag.
		DailyDataManager.SetAllReceive ();
		viewAdvForDouble.CheckHasAdv (data.awtype, data.award, SDKEventType.viewAdvForDoubleDaily);
		RefreshCanReceiveCountCount ();
		bottomManager.RefreshReceiveData ();
	}

	public void HideSelf(){
		gameObject.SetActive (false);
	}

	public void RefreshCanReceiveCountCount(){
		int count = DailyDataManager.GetCanReceiveCount ();
		// The badge is hidden when nothing is waiting to be collected; otherwise it shows the
		// number of rewards still to collect.
		if (count == 0) {
			imgReceive.gameObject.SetActive (false);
		} else {
			imgReceive.gameObject.SetActive (true);
			Text txtCount = imgReceive.transform.Find ("txtCount").GetComponent<Text> ();
			txtCount.text = count.ToString ();
		}
	}
}
