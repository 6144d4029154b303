/*
 * Drives the in-game UI for the prize mode. Awake caches scene objects and the GameControl, and
 * Start shows the player's head image and distance. At the end of a round the finish panel is
 * filled with the equipment prize and the smaller prizes. Prizes won during play pop up at the
 * canvas centre, are animated with DOTween, then fly into numbered slots on the bottom bar. Paid
 * or video extra arrows set the arrow count to 3, and GameControl then decides whether to finish
 * or start the next round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class PrizeUiManager : GameUiManger
{
	/// <summary>
	/// Assigned only after AwakeProc returns, so other code sees it only once the scene references
	/// are cached.
	/// </summary>
	public static PrizeUiManager ins;


	public PrizeUiManager()
	{


	}

	private void Awake()
	{
		AwakeProc();
		ins = this;
	}

	protected override void AwakeProc()
	{
		UIBaseManager.UiInit(null);
		// GameControl is reached through the SenceInit object's gameController, so that scene
		// object must exist with a GameSenceInitor before this Awake runs.
		gameSenceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
		isGameUiClick = false;
		gameControl = gameSenceInitor.gameController.GetComponent<GameControl>();

		sizeScreen.x = Screen.width;
		sizeScreen.y = Screen.height;

		passCount = 0;

		// The mask starts fully transparent; DarkBackgroud and LightBackgroud are later given this
		// same image.
		Color tempColor = panelMask.color;
		tempColor.a = 0f;
		panelMask.color = tempColor;

		cvsGame = GameObject.Find ("cvsGame");

		// Both panels are found by child name under cvsGame; renaming them in the scene makes
		// these Find calls return null and the gameObject access fail.
		palPause = cvsGame.transform.Find ("palPause").gameObject;
		palFinish = cvsGame.transform.Find ("palFinishBorder").gameObject;
	}

	// Use this for initialization
	private void Start()
	{
		StartProc();
	}

	protected override void StartProc()
	{
		// Read in Start, after Awake has found the panel; ResumeGame passes this y to MoveToTop to
		// send the pause panel back.
		initPausePos = palPause.GetComponent<RectTransform> ().localPosition;

		LoadSelfHead ();
		LoadGameBorder ();

		GameSDKManager.s_instance.ShowBannerToTop(false);

		isBeginRefreshTotalRank = false;
	}


	/// <summary>
	/// This mode builds no border of its own and only fills the bottom bar data.
	/// </summary>
	protected override void LoadGameBorder()
	{
		LoadPrizeGameData ();
	}

	private void LoadPrizeGameData()
	{
		GameLevData gameLevData = GameDataManager.GetGameLevData ();

		Image imgHd = btmGameData.transform.Find ("imghead").GetComponent<Image> ();
		// The head image is refreshed only when the SDK reports a Google login; otherwise the
		// prefab's image stays.
		if (GameSDKManager.s_instance.isGoogleLogin) 
		{
			UIBaseManager.RefreshHeadImage (imgHd, TextrueIndex.selfHead);
		}

		ResetDistanceShow (gameLevData.distBridle);
	}

	// Update is called once per frame
	private void Update ()
	{
		UpdateProc ();
	}

	/// <summary>
	/// Does nothing in this mode.
	/// </summary>
	public override void ShowPassTarget(int index, int order = 0)
	{
	}

	public override void BackUiLayer()
	{
		if (GameConfig.isUseSDK)
		{
			GameSDKManager.s_instance.HideBanner ();
		}


		// Setting isCancleNative before hiding makes ShowNativeAdvPause refuse to open a native ad
		// afterwards; the shoot status is set to gameOver last, after music and tracking.
		isCancleNative = true;
		if (isShowNative) 
		{
			HideNativeAdv ();
		}

		MusicManager.StopMusic ();
		MusicManager.PlayBGM(0);
		gameControl.CheckHasAsync("cvsMainMenu");

		//send to umeng
		UmengTrack.Track(UmengTrack.TRACK_ID.Level, 3, GameDataManager.GetGameLevData().umengID, string.Empty, 0, 0);
		gameControl.setShootStatus(ShootStatus.gameOver);
	}

	public override void FinishPassTargetGame()
	{
		// The panel is filled by reflushFinishBoder before MoveToCenter shows it; the interstitial
		// follows 0.5 s later with key 1, the pass interstitial.
		DarkBackgroud(panelMask);

		reflushFinishBoder ();

		btnPauseGame.gameObject.SetActive (false);
		MoveToCenter (palFinish);
		GameObject btnRestart = palFinish.transform.Find ("btnRestart").gameObject;
		GameObject btnBack = palFinish.transform.Find ("btnGotoLogo").gameObject;
		// Looked up under palFinish, not palFinishBorder; when that child is absent the shop scale
		// effect is skipped.
		Transform shop = cvsGame.transform.Find ("palFinish").Find("btnGoShop");
		if (shop != null) 
		{
			PlayShopScale ();
		}
		
		btnRestart.SetActive (true);
		btnBack.SetActive (true);

		StartCoroutine (ShowInterstitialDelay (1));
	}


	private IEnumerator ShowInterstitialDelay(int key)
	{
		yield return new WaitForSeconds (0.5f);
		showInterstitial(key);
	}

	protected override void showInterstitial(int key)
	{
		// Key 0 picks the pause ad, 1 the pass ad, any other value the fail ad; nothing is shown
		// when GameConfig.isUseSDK is false.
		if (GameConfig.isUseSDK)
		{
			if (key == 0)
			{
				GameSDKManager.s_instance.ShowPauseInterstitial();
			}
			else if(key == 1)
			{
				GameSDKManager.s_instance.ShowPassInterstitial();
			}
			else
			{
				GameSDKManager.s_instance.ShowFailInterstitial();
			}
		}
	}

	protected override void reflushFinishBoder()
	{
		// ChaPing_Id is set before ChaPingShow each time the finish panel is filled.
		Android_Unity_Ads.ChaPing_Id = 1000;
		Android_Unity_Ads.ChaPingShow ();

		RefreshEquipPrize ();
		
		RefreshSmallPrize ();

		Text txtDesc = palFinish.transform.Find ("txtDesc").GetComponent<Text> ();
		
		// A prize count of zero or less gets the not-open message, any higher count the prize-list
		// heading.
		if (PrizeDataManager.GetPrizeCount () <= 0) 
		{
			txtDesc.text = "奖品尚未开放。";
		}
		else 
		{
			txtDesc.text = "您的奖品包括：";
		}
	}

	void RefreshEquipPrize()
	{
		Transform palEquipPrize = palFinish.transform.Find ("palEquipPrize").transform;

		GameObject equipShow = palEquipPrize.transform.Find ("equipShow").gameObject;
		GameObject txtProm = palEquipPrize.transform.Find ("txtProm").gameObject;


		PrizeInfo equipPrize = PrizeDataManager.GetEquipPrize ();


		// With no equip prize the prompt text is shown in place of the equipment view.
		if (equipPrize == null) 
		{
			txtProm.SetActive (true);
			equipShow.SetActive (false);
		} 
		else 
		{
			txtProm.SetActive (false);
			equipShow.SetActive (true);
			SetEquipPrizeInfo (equipShow, equipPrize);
		}
	}

	void SetEquipPrizeInfo(GameObject equipShow, PrizeInfo prizeInfo)
	{
		EquipData equipData = EquipDataManager.GetEquipData (prizeInfo.id);
		Image imgEquip = equipShow.transform.Find ("prizeShow").Find ("imgEquip").GetComponent<Image> ();
		UIBaseManager.RefreshPrizeImage (ref imgEquip, prizeInfo.awardType, prizeInfo.id);
		Text newEquip = equipShow.transform.Find ("txtTitle").GetComponent<Text> ();
		// isNew selects one title for newly gained equipment and another for an upgraded one.
		if (prizeInfo.isNew) 
		{
			newEquip.text = "新弓箭！";
		}
		else 
		{
			newEquip.text = "变得更强大！";
		}

		// At most two property rows are filled: a level list of 5 entries gives 2, of 1 gives 1,
		// of 0 gives none; rows not reached keep their prefab state.
		int propCount = 2;
		if (equipData.levelDataList.Count > propCount) 
		{
			propCount = 2;
		}
		else if (equipData.levelDataList.Count < propCount) 
		{
			propCount = equipData.levelDataList.Count;
		}
		for (int i = 0; i < propCount; i++) 
		{
			// The new value is read at level index 0; the old value comes from orcData1 for the
			// first row and orcData2 for the second.
			float currLevelProp = EquipDataManager.GetEquipPropData (equipData, (PropType)equipData.levelDataList[i].propType, 0);
			
			int num = (i + 1);
			// Rows are found by the names prop1 and prop2 under palProp.
			string propName = "prop" + num.ToString ();
			Transform prop = equipShow.transform.Find ("palProp").Find (propName);
			prop.gameObject.SetActive (true);
			Image propEffectImg = prop.GetComponent<Image> ();
			UIBaseManager.SetPropEffectSprite ((PropType)equipData.levelDataList [i].propType, ref propEffectImg);

			Text newProp = prop.Find ("newData").GetComponent<Text> ();
			Text orgProp = prop.Find ("orcData").GetComponent<Text> ();

			newProp.text = EquipDataManager.GetPropDataDesc ((PropType)equipData.levelDataList [i].propType, currLevelProp);
			if (num == 1) {
				orgProp.text = EquipDataManager.GetPropDataDesc ((PropType)equipData.levelDataList [i].propType, prizeInfo.orcData1);
			} else {
				orgProp.text = EquipDataManager.GetPropDataDesc ((PropType)equipData.levelDataList [i].propType, prizeInfo.orcData2);
			}

		}
	}

	void RefreshSmallPrize()
	{
		Transform palSmallPrize = palFinish.transform.Find ("palSmallPrize").transform;

		// Every non-null prize except the one matching the equip prize (equip type and same id)
		// gets its own btmPrizeAward object under palSmallPrize.
		PrizeInfo equipPrize = PrizeDataManager.GetEquipPrize ();

		for (int i = 0; i < PrizeDataManager.GetPrizeDataCount (); i++) 
		{
			PrizeInfo prizeInfo = PrizeDataManager.GetPrize (i);
			if (prizeInfo != null) 
			{
				if ((prizeInfo.awardType != AwardType.equip)||(prizeInfo.id != equipPrize.id))
				{
					GameObject btmAward = ResourceManager.CreateUiObj ("btmPrizeAward");
					btmAward.transform.SetParent (palSmallPrize, false);
					GameObject prizeShow = btmAward.transform.Find ("prizeShow").gameObject;
					SetSmallPrizeInfo (prizeShow, prizeInfo);
				}
			}
		}
	}

	public override void RefershExtralArrowBorder()
	{
		Text txContinue = palPayForMoreArrow.transform.Find ("txContinue").GetComponent<Text> ();
		Button btnAdv = palPayForMoreArrow.transform.Find ("palButton").Find ("btnAdv").GetComponent<Button> ();

		// The video button is shown for any nonzero CanShowVideo code and hidden for 0.
		int code = GameSDKManager.s_instance.CanShowVideo ();
		if (code != 0) 
		{
			btnAdv.gameObject.SetActive (true);
		}
		else 
		{
			btnAdv.gameObject.SetActive (false);
		}
	}

	public override void ShowPrize(PrizeInfo prizeInfo)
	{
		// Both branches create the prize at the canvas centre with scale 0 so ShowPrzieDelay can
		// grow it to 1; equipment uses the palEquipPrize layout, other awards the small award
		// layout.
		if (prizeInfo.awardType == AwardType.equip) 
		{
			GameObject equipShow = ResourceManager.CreateUiObj ("palEquipPrize");
			equipShow.transform.SetParent (cvsGame.transform, false);
			equipShow.transform.localPosition = Vector3.zero;
			
			equipShow.transform.localScale = new Vector3(0f, 0f, 0f);
			SetEquipPrizeInfo (equipShow, prizeInfo);
			StartCoroutine (ShowPrzieDelay (0, equipShow.GetComponent<Image> ()));
		} 
		else 
		{
			GameObject btmAward = ResourceManager.CreateUiObj ("btmPrizeAward");
			btmAward.transform.SetParent (cvsGame.transform, false);
			btmAward.transform.localPosition = Vector3.zero;

			btmAward.transform.localScale = new Vector3(0f, 0f, 0f);

			GameObject prizeShow = btmAward.transform.Find ("prizeShow").gameObject;
			SetSmallPrizeInfo (prizeShow, prizeInfo);
			StartCoroutine (ShowPrzieDelay (0, btmAward.GetComponent<Image>()));
		}
	}

	IEnumerator ShowPrzieDelay(float delay, Image prizeShow)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (MusicManager.PlaySoundWithEvent (0.2f, SoundEvent.classicCupAppear, -1));

		// Scale 0 to 1 in 0.3 s runs with a 100-unit rise over 0.5 s, then a 2 s hold, then a 0.5
		// s fade of the background alpha to 0.
		Tweener twScale=ShortcutExtensions.DOScale (((RectTransform)prizeShow.transform), 1f, 0.3f);

		Vector3 pos = prizeShow.transform.localPosition;
		pos.y += 100f;
		Tweener twMoveUp= ShortcutExtensions.DOLocalMoveY (((RectTransform)prizeShow.transform), pos.y, 0.5f);

		Color color = prizeShow.color;
		color.a = 0f;
		Tweener twColor= ShortcutExtensions46.DOColor(prizeShow,color, 0.5f);
		Sequence sequence = DOTween.Sequence ();
		sequence.Append (twScale);
		sequence.Join (twMoveUp);
		sequence.AppendInterval(2);
		sequence.Append(twColor);

		// Started 2.5 s later, when the rise (0.5 s) and the hold (2 s) are over, just as the fade
		// begins.
		StartCoroutine (ShowCollectPrzieDelay (2.5f, prizeShow));
	}

	IEnumerator ShowCollectPrzieDelay(float delay, Image btmPrize)
	{
		yield return new WaitForSeconds (delay);

		// The slot name comes from the current prize count, e.g. 3 prizes gives offset3 under
		// btmPrize; that child must exist for every count that can occur.
		string offsetName = "offset" + PrizeDataManager.GetPrizeCount ();

		Transform offset = btmGameData.transform.Find ("btmPrize").Find (offsetName);

		GameObject prizeShow = btmPrize.transform.Find ("prizeShow").gameObject;

		// The world position is restored after SetParent so the icon starts where it was, then
		// slides to the slot origin while shrinking to half size over 0.8 s.
		Vector3 pos = prizeShow.transform.position;
		prizeShow.transform.SetParent (offset, false);
		prizeShow.transform.position = pos;

		pos = prizeShow.transform.localPosition;
		pos.y += 50f;

		Tweener twMove = ShortcutExtensions.DOLocalMove (prizeShow.transform, new Vector3 (0, 0, 0), 0.8f, false);

		Tweener twScale = ShortcutExtensions.DOScale (prizeShow.transform, new Vector3 (0.5f, 0.5f, 0.5f), 0.8f);

		Sequence sequence = DOTween.Sequence ();
		sequence.Append (twMove);	
		sequence.Join (twScale);


		GameObject btmAward = offset.transform.Find ("btmAward").gameObject;
		StartCoroutine (UIBaseManager.ShowObjDelay (0.8f, btmAward));

		StartCoroutine (MusicManager.PlaySoundWithEvent (0.8f, SoundEvent.collectACoin, -1));

		// Only the emptied background is destroyed, 0.3 s later; the icon now belongs to the slot.
		Destroy (btmPrize.gameObject, 0.3f);
	}

	public override void ClickBtnPayExtraArrow()
	{
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);

		// The lock is taken before the diamond check, so a failed payment also blocks further
		// clicks until the 1.5 s unlock coroutine runs.
		if (isGetExtralArrow)
		{
			return;
		}
		isGetExtralArrow = true;
		StartCoroutine (UnLockGetExtralArrow (1.5f));
		// On success the arrow count is set to 3, not added to, then the border hides and
		// GameControl decides finish or next round; on failure nothing changes.
		if (GameDataManager.ChangeDiamond (-GameConfig.payForGiftGameOnce)) 
		{
			ArrowCountManager arrowCountManager = gameUiShow.GetComponent<ArrowCountManager> ();
			arrowCountManager.arrowCount = 3;
			HideExtraArrowBorder ();
			gameControl.JudegeFinishOrGoNextRound ();
			UmengTrack.Track (UmengTrack.TRACK_ID.UseProp, 1, "revive", string.Empty, 1, 0);
			RefreshArrowCountUi ();
		} 
		else 
		{
		}
	}


	public override void ClickBtnAdvExtraArrow()
	{
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);

		// isShowVideo is cleared in ViewAdvForExtralArrow, so taps are ignored while a video
		// request is pending; the CanShowVideo code and this object go to ShowVideo.
		if (isShowVideo)
		{
			return;
		}
		
		isShowVideo = true;
		
		int result = GameSDKManager.s_instance.CanShowVideo ();
		GameSDKManager.s_instance.ShowVideo (SDKEventType.viewAdvForDrawPrize, this, result);
	}

	public void adHd()
	{
		// ShiPin_Id is set to 7 before ShiPinShow is called.
		Android_Unity_Ads.ShiPin_Id = 7;
		Android_Unity_Ads.ShiPinShow ();
	}


	/// <summary>
	/// Video reward path: the same refill as the paid path, with no diamond cost.
	/// </summary>
	public override void ViewAdvForExtralArrow()
	{
		if (isGetExtralArrow)
		{
			return;
		}
		isGetExtralArrow = true;
		StartCoroutine (UnLockGetExtralArrow (1.5f));
		ArrowCountManager arrowCountManager = gameUiShow.GetComponent<ArrowCountManager> ();
		arrowCountManager.arrowCount = 3;
		HideExtraArrowBorder ();
		gameControl.JudegeFinishOrGoNextRound ();
		isShowVideo = false;

		UmengTrack.Track (UmengTrack.TRACK_ID.UseProp, 1, "revive", string.Empty, 1, 0);
		RefreshArrowCountUi ();
	}

	protected override void ResumeGame()
	{
		LightBackgroud (panelMask);

		// The native ad is cancelled first so ShowNativeAdvPause cannot reopen it; the banner
		// returns only if a native ad was up.
		isCancleNative = true;
		if (isShowNative)
		{
			HideNativeAdv ();
			GameSDKManager.s_instance.ShowBannerToTop(false);
		}

		GameObject palPauseBorder = cvsGame.transform.Find ("palPause").gameObject;
		
		gameControl.resumeStatus();
		// Target movement is resumed through the bridle's BridleManager, apart from GameControl's
		// own status.
		gameControl.bridle.GetComponent<BridleManager>().movement.GetComponent<TargetMovement>().ResumeMove();
		btnPauseGame.gameObject.SetActive (true);
		MoveToTop (palPauseBorder, initPausePos.y);
	}


	public override void ClickBtnRestart()
	{
		// A restart costs the same diamonds as a paid refill; target and prize data are reset
		// before the Loading scene, and with a false ChangeDiamond result nothing happens.
		if (GameDataManager.ChangeDiamond (-GameConfig.payForGiftGameOnce)) 
		{
			MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
			GameLevTargetManager.ResetTargetData ();
			PrizeDataManager.ResetPrizeGameData ();
			SceneOperator.GotoScene ("Loading");
		}
		else 
		{
		}

	}

	public override void ShowNativeAdvPause()
	{
		// A native ad opens at most once, only while paused, and only if no exit or resume has
		// cancelled it.
		if (isShowNative || gameControl.getShootStatus () != ShootStatus.pause || isCancleNative)
		{
			return;
		}
		isShowNative = true;

		Image imgPalNative = palPause.transform.Find ("palNative").GetComponent<Image> ();
		UIBaseManager.ShowNativeAdv (imgPalNative, cvsGame.GetComponent<Canvas>());
	}

	public void ShiPingKan()
	{
		// ShiPin_Id is set to 7 before ShiPinShow is called.
		Android_Unity_Ads.ShiPin_Id = 7;
		Android_Unity_Ads.ShiPinShow ();
	}


}
