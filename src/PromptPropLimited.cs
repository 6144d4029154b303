/*
 * Popup shown when the player's power falls short, showing both percentages. One button sends the
 * player to the equipment shop, the other starts the game anyway through the screen that opened
 * it. SetSelectUi must be called first, since both buttons read selectUi.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class PromptPropLimited : PopFormBase
{
	private MonoBehaviour selectUi;
	public Button btnGoshop;
	public Button btnPlay;
	private bool isPlay = false;

	private int threshold = -1;

	public void SetSelectUi(MonoBehaviour ui, int equipId)
	{
		selectUi = ui;
		// The equipment id is kept as the value sent with the ThresholdGuid event when going to
		// the shop.
		threshold = equipId;
	}


	public void ClickBtnGoShopBegan()
	{
		UIBaseManager.MakeBtnScale (btnGoshop, true);
	}

	public void ClickBtnGoShopCancle()
	{
		if (btnGoshop != null) 
		{
			UIBaseManager.MakeBtnScale (btnGoshop, false);
		}
	}

	public void ClickBtnGoShop()
	{
		GameEventManager.NoticeTriggerEvent (GameEventType.ThresholdGuid, threshold);
		UIBaseManager.PopRemoveBorder ();
		// Only the TRMPUiController screen has its level entry closed before the shop canvas is
		// pushed.
		if (selectUi.name == "TRMPUiController") 
		{
			((TranlevUiManager)selectUi).CloseEnterLevel();
		}
		UIBaseManager.PushAndGotoCvs ("cvsEquipShop", true, false);
		
	}


	public void ClickBtnPlayBegan()
	{
		UIBaseManager.MakeBtnScale (btnPlay, true);
	}
	
	public void ClickBtnPlayCancle()
	{
		if (btnPlay != null) 
		{
			UIBaseManager.MakeBtnScale (btnPlay, false);
		}
	}

	public void ClickBtnPlay()
	{
		// Repeat taps within 1.5 s are ignored; UnlockPlayDelay clears the flag.
		if (isPlay)
		{
			return;
		}
		isPlay = true;
		StartCoroutine (UnlockPlayDelay (1.5f));
		UIBaseManager.PopRemoveBorder ();
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		// Dispatch is by GameObject name, and each cast expects the object with that name to carry
		// the matching type; any other name only closes the popup.
		if (selectUi.name == "TRMPUiController") 
		{
			((TranlevUiManager)selectUi).GoPlayGame();
		}
		
		else if (selectUi.name == "ClSSLTUiManager" || selectUi.name == "RSSLUiManager") 
		{
			((ClassicSleceUI)selectUi).MatchGame ();
		}

		else if (selectUi.name == "MissionUiController") 
		{
			((MissionUIManager)selectUi).GotoGame ();
		}

		else if (selectUi.name == "TRFNUiManager") 
		{
			((TrainFinishUi)selectUi).GotoGame ();
		}
	}
	
	private IEnumerator UnlockPlayDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		
		isPlay = false;
	}


	public void SetPromptContent(int playerPower, int requiredPower)
	{
		GameObject txtProm = transform.Find ("btmProm").Find ("txtProm").gameObject;

		// Values are shown as given with a percent sign, e.g. 80 and 120 give 80% and 120%.
		txtProm.transform.Find ("txtPlayerPower").GetComponent<Text>().text = playerPower.ToString () + "%";
		txtProm.transform.Find ("txtNeedPower").GetComponent<Text>().text = requiredPower.ToString () + "%";

	}
}
