/*
 * Runs the results screen shown after a training level, picking the success or failure panel from
 * GameLevTargetManager.result. The first enable fills score, experience, gold and star data, then
 * plays a timed coroutine sequence. That sequence slides the table in, scales the result badge,
 * runs at most one follow-up prompt and finally reveals the buttons. Button handlers retry,
 * advance or return to the menu, spending strength through GameDataManager or CDManager before
 * loading the "loading" scene. Several bool flags, each cleared by a timed coroutine, make
 * repeated taps within a short window do nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class TrainFinishUi : MonoBehaviour
{
	public GameObject SuccessElem;
	public GameObject FailedElem;
	public GameObject publicElem;
	public UnityEngine.UI.Image palMask;
	public TryEquipPush tryEquipPush;
	public TopUiManager topUi;
	public GameObject btmNostrenth;
	public EquipUnlockEvent unlockEvent;
	public ViewAdvForDouble viewAdvForDouble;
	public Text txtStrength;
	/// <summary>
	/// Set by GoNextLev and GoPlayGame, cleared 1.5 s later by ReleasePlaying and again on every
	/// enable.
	/// </summary>
	private bool isPlaying = false;

	private Image imgTable;
	private Text txtScoreDesc;
	private Image imgResult;
	private Image imgAwardFlag;

	private Button btnMenu;
	private Button btnRetry;
	private Button btnNext;
	private Vector3 posEndResult;

	/// <summary>
	/// Start positions come from placeholder children of publicElem, end positions from the active
	/// panel's own layout; InitElem moves the table and score text to the start so ShowScoreStep
	/// can tween them back.
	/// </summary>
	private Vector3 posStartTable;
	private Vector3 posEndTable;
	private Vector3 posStartScore;
	private Vector3 posEndScore;

	/// <summary>
	/// Only the first enable builds the screen; later enables just reset isPlaying.
	/// </summary>
	private bool isInit = false;
	private bool isShowStrengthNoEnough = false;
	private bool isShowVedio = false;

    private bool isBuyStrength = false;
    private bool isBuying = false;
	/// <summary>
	/// True for 10 s after the challenge guide opens; while set, Escape is ignored in Update.
	/// </summary>
	private bool isGuid = false;
	// Use this for initialization
	void StartProc()
	{
		isPlaying = false;
		if (!isInit)
		{
			isInit = true;
			// Order matters: InitElem assigns imgTable and txtScoreDesc, which RefreshFinishData
			// and ShowFinish look up children of, and CheckChestEvent runs last so SetChest shifts
			// award items that are already filled.
			UIBaseManager.UiInit(palMask);
			InitElem();

			RefreshFinishData();
			ShowFinish();
			ShowInterstitial();
			UIBaseManager.ShowBanner();
			CheckChestEvent();
		}
	}

	protected void ShowInterstitial()
	{
		// No interstitial while the unlocked level is 6 or lower, or on level 9; e.g. unlocked
		// level 6 logs a warning and returns.
		if (GameDataManager.GetUnlockTrainLev() <= 6)
		{
			Debug.LogWarning("not showInterstitial");
			return;
		}
		if (GameDataManager.curTrainLevel == 9)
		{
			Debug.LogWarning("not showInterstitial");
			return;
		}
		    
		if (GameConfig.isUseSDK)
		{
			if (GameLevTargetManager.result)
			{
				GameSDKManager.s_instance.ShowPassInterstitial();
			}
			else
			{
				GameSDKManager.s_instance.ShowFailInterstitial();
			}
		}
	}

	protected void OnEnable()
	{
		StartProc();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isGuid)
			{
				return;
			}
			UIBaseManager.EspaseProc();
		}
	}


	void InitElem()
	{

		// Only the matching panel's buttons are looked up: btnNext on success, btnRetry on
		// failure, and ShowButtonStep uses only the one for the same result.
		if (GameLevTargetManager.result)
		{
			StartCoroutine(MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.finishAndWin));
			SuccessElem.SetActive(true);
			FailedElem.SetActive(false);

			imgTable = SuccessElem.transform.Find("imgTable").GetComponent<Image>();
			txtScoreDesc = SuccessElem.transform.Find("txtScoreDesc").GetComponent<Text>();
			btnNext = SuccessElem.transform.Find("btnNext").GetComponent<Button>();
			btnNext.gameObject.SetActive(false);
			// On the last level the Next button is made non-interactable, and ShowButtonStep also
			// keeps it hidden.
			if (GameDataManager.curTrainLevel >= GameDataManager.totalTrainLevel)
			{
				btnNext.interactable = false;
			}
			else
			{
				btnNext.interactable = true;
			}

			imgResult = SuccessElem.transform.Find("imgResult").GetComponent<Image>();
			// Hides the field of the same name; the field itself is assigned in RefreshFinishData,
			// which runs after this.
			Image imgAwardFlag = SuccessElem.transform.Find("imgAwardFlag").GetComponent<Image>();
			imgAwardFlag.gameObject.SetActive(false);



		}
		else
		{
			StartCoroutine(MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.finishAndLose));
			SuccessElem.SetActive(false);
			FailedElem.SetActive(true);

			imgTable = FailedElem.transform.Find("imgTable").GetComponent<Image>();
			txtScoreDesc = FailedElem.transform.Find("txtScoreDesc").GetComponent<Text>();
			btnRetry = FailedElem.transform.Find("btnRetry").GetComponent<Button>();
			btnRetry.gameObject.SetActive(false);
			imgResult = FailedElem.transform.Find("imgResult").GetComponent<Image>();

		}
		imgResult.gameObject.SetActive(false);

		btnMenu = publicElem.transform.Find("btnMenu").GetComponent<Button>();
		btnMenu.gameObject.SetActive(false);

		posStartTable = publicElem.transform.Find("imgTable").localPosition;
		posStartScore = publicElem.transform.Find("txtScoreDesc").localPosition;
		posEndTable = imgTable.transform.localPosition;
		posEndScore = txtScoreDesc.transform.localPosition;

		imgTable.transform.localPosition = posStartTable;
		txtScoreDesc.transform.localPosition = posStartScore;

	}

	void RefreshFinishData()
	{
		GameLevData levData = GameDataManager.GetGameLevData();
		Text txtScore;
		int exp;

		if (GameLevTargetManager.result)
		{
			txtScore = SuccessElem.transform.Find("txtScoreDesc").Find("txtScore").GetComponent<Text>();
			exp = GameConfig.expTrain;
			int goldAward = GameLevTargetManager.award;
			// A first-time pass doubles experience; a repeat pass halves gold with integer
			// division, e.g. award 25 becomes 12.
			if (GameDataManager.isTrainNewPass)
			{
				exp = exp * 2;
			}
			else
			{
				goldAward = goldAward / 2;
			}
			
			Text txtAcc = imgTable.transform.Find("imgAwardGold").Find("txtGold").GetComponent<Text>();
			txtAcc.text = goldAward.ToString();
			imgAwardFlag = SuccessElem.transform.Find("imgAwardFlag").GetComponent<Image>();

			// Stars are offset by 6 to build the sprite name, e.g. 3 stars loads "pve_fame_9d"
			// under the trainfinish sprite path.
			int starCount = 6 + GameLevTargetManager.starCount;
			string strImgAwardFlag = UIBaseManager.GetUiSpritePath("trainfinish/pve_fame_") + starCount+"d";

			imgAwardFlag.overrideSprite = Resources.Load(strImgAwardFlag, typeof(Sprite)) as Sprite;
		}
		else
		{
			txtScore = FailedElem.transform.Find("txtScoreDesc").Find("txtScore").GetComponent<Text>();
			// Fills imgPass1 to imgPass3 from gameTargetList entries 0 to 2, so the level data
			// needs at least three targets.
			for (int i = 1; i <= 3; i++)
			{
				string imgPass = "imgPass" + i;

				Text txtPassScore = imgTable.transform.Find(imgPass).Find("txtScore").GetComponent<Text>();
				txtPassScore.text = levData.gameTargetList[i - 1].passData.ToString();

			}

			// Failure grants 30% of expTrain, truncated: 25 gives 7.5, shown as 7.
			exp = (int)(((float)GameConfig.expTrain) * 0.3f);
		}
		
		Text txtExp = imgTable.transform.Find("imgAwardExp").Find("txtExp").GetComponent<Text>();
		txtExp.text = exp.ToString();

		txtScore.text = RingsManager.totalScore.ToString();

		txtStrength.text = GameDataManager.strenth.ToString();

		// The strength panel is hidden now and shown again one second later by ShowStrenthLater.
		txtStrength.transform.parent.gameObject.SetActive(false);
		StartCoroutine(ShowStrenthLater());
	}

	IEnumerator ShowStrenthLater()
	{
		yield return new WaitForSeconds(1f);
		txtStrength.transform.parent.gameObject.SetActive(true);
	}

	void ShowFinish()
	{
		StartCoroutine(ShowSuccessStepByStep());
	}




	IEnumerator ShowSuccessStepByStep()
	{
		// Timeline: 0.1 s wait, 0.5 s table slide, badge pop, one frame, a follow-up prompt, 0.5 s
		// wait, then buttons.
		yield return new WaitForSeconds(0.1f);

		ShowScoreStep();

		yield return new WaitForSeconds(0.5f);

		ShowResultStep2();
		yield return null;

		if (GameLevTargetManager.result)
		{

			// When the rating prompt applies, every other prompt is skipped; otherwise only the
			// first matching branch runs, and the level-up event is checked only when no guide
			// level matches and no equipment unlock fires.
			if (!CheckIsLike())
			{
				// The guides trigger on the level just before the mode's unlock level, and only
				// while that guide's flag is still 0.
				if (GameDataManager.curTrainLevel == GameConfig.multigameUnlock -1)
				{
					if(GameDataManager.isGuidClassic == 0 && GameDataManager.classicPlayCount <= 0)
					{
						
						GuidClassic();
					}
				}
				else if (GameDataManager.curTrainLevel == GameConfig.challengeUnlock -1)
				{
					if(GameDataManager.isGuidChallenge == 0 )
					{
						
						GuidChallenge();
						
					}
				}
				else if (unlockEvent.CheckNewEquipUnlock(EquipUnlockCond.passTrainingPerfect))
				{

				}
				else if (unlockEvent.CheckNewEquipUnlock(EquipUnlockCond.passTraining))
				{

				}
				else
				{
					GameEventManager.CheckHasEvent(GameEventType.levup, GetComponent<LevelUpSubscriber>());
				}
			}

		}
		else
		{

			// On failure the level-up event takes priority, then the equipment push, then the
			// generic failed-equipment push.
			if(!GameEventManager.CheckHasEvent(GameEventType.levup, GetComponent<LevelUpSubscriber>()))
			{
				if(!tryEquipPush.CheckPush())
				{
					UIBaseManager.CheckFailedPushEquip(transform);
				}
				
			}
		}




		yield return new WaitForSeconds(0.5f);
		ShowButtonStep();


	}
	
	void GuidClassic()
	{
		UIBaseManager.PushNewBorder("palClassicGuid", transform.parent);
	}
	
	void GuidChallenge()
	{
		isGuid = true;
		StartCoroutine(ReleaseGuid());
		UIBaseManager.PushNewBorder("palChallengeGuid", transform.parent);
	}
	
	IEnumerator ReleaseGuid()
	{
		yield return new WaitForSeconds(10f);
		isGuid = false;
	}
	
	void ShowScoreStep()
	{
		txtScoreDesc.rectTransform.DOLocalMoveY(posEndScore.y, 0.5f);
		imgTable.rectTransform.DOLocalMoveY(posEndTable.y, 0.5f);

	}



	void ShowResultStep2()
	{
		imgResult.gameObject.SetActive(true);

		// The badge starts at double size and shrinks to normal over 0.3 s.
		imgResult.rectTransform.localScale = new Vector3(2, 2, 1);

		var tw2 = imgResult.rectTransform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutQuad);
		tw2.SetAutoKill(true);

		if (GameLevTargetManager.result)
		{
			imgAwardFlag.gameObject.SetActive(true);
			string ob = "tx_gkjs_jbshanguang_";
			// Three stars pick "jin", two pick "yin", and any other count picks "tong"; the child
			// with that exact name must exist under imgAwardFlag.
			if (GameLevTargetManager.starCount == 3)
			{
				ob += "jin";
			}
			else if (GameLevTargetManager.starCount == 2)
			{
				ob += "yin";
			}
			else
			{
				ob += "tong";
			}

			imgAwardFlag.transform.Find(ob).gameObject.SetActive(true);

			imgAwardFlag.rectTransform.localScale = new Vector3(2, 2, 1);

			var tw3 = imgAwardFlag.rectTransform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutQuad);
			tw3.SetAutoKill(true);


			MusicManager.PlaySoundWithEvent(SoundEvent.winTrainCup);
		}
	}


	void ShowButtonStep()
	{
		btnMenu.gameObject.SetActive(true);
		if (GameLevTargetManager.result)
		{
			// Next appears only while curTrainLevel is below totalTrainLevel.
			if (GameDataManager.curTrainLevel >= GameDataManager.totalTrainLevel)
			{
				btnNext.gameObject.SetActive(false);
			}
			else
			{
				btnNext.gameObject.SetActive(true);
			}
		}
		else
		{
			btnRetry.gameObject.SetActive(true);
		}

	}

	public void BackToMenu()
	{
        UIBaseManager.BackAndHideCvs(false);

	}

	public void RetryGame()
	{
		// Taps within 2 s of the last one do nothing, whether or not strength was available.
		if (isShowStrengthNoEnough)
		{
			return;
		}
		isShowStrengthNoEnough = true;
		StartCoroutine(ReleaseNoStrenth());

        // With strength left, one point is spent and the same level reloads; otherwise the
        // no-strength border opens, with the video button shown only when CanShowVideo returns
        // nonzero.
        if (GameDataManager.strenth > 0)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
            UIBaseManager.RemoveCurUI();
			GameDataManager.ChangeStrenth(-1);

			GameLevTargetManager.ResetTargetData();
			string sceneName = "loading";
			SceneOperator.GotoScene(sceneName);
		}
		else
		{
			UIBaseManager.PushBorder("btmNostrenth");
			int canShowVedio = GameSDKManager.s_instance.CanShowVideo();
			if (canShowVedio != 0)
			{

				btmNostrenth.transform.Find("palButton").Find("btnViewVedio").gameObject.SetActive(true);
			}
			else
			{
				btmNostrenth.transform.Find("palButton").Find("btnViewVedio").gameObject.SetActive(false);
			}
		}

	}

	IEnumerator ReleaseNoStrenth()
	{
		yield return new WaitForSeconds(2f);
		isShowStrengthNoEnough = false;
	}

	public void GoNextLev()
	{
        // The click sound plays even for a tap that is then ignored.
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        StartCoroutine(ReleasePlaying());

        // Reads the next level's distBridle to get the equipment power limit, and starts the game
        // only when CheckMeetEquipLimit returns true.
        GameLevData levData = GameDataManager.GetTrainLevData(GameDataManager.curTrainLevel + 1);
		int powerLimit = EquipDataManager.GetEquipPowerLimit(levData.distBridle);
		if (UIBaseManager.CheckMeetEquipLimit(powerLimit, this))
		{
			GoPlayGame();
		}
	}

	public void GoPlayGame()
	{
		// When CastOneStrenth fails, the strength purchase UI opens instead of the game.
		if (CDManager.CastOneStrenth())
		{
			isPlaying = true;

			StrengthData strenData = RechargeDataManager.GetStrengthData(0);
			// Price per point of strength for tracking, e.g. price 6 for count 3 gives 2.
			float unitPrice = strenData.price / strenData.count;

			UmengTrack.Track(UmengTrack.TRACK_ID.UseProp, 1, "strenth", string.Empty, unitPrice);
			GotoGame();

		}
		else
		{
			topUi.ClickBtnStrength();
		}

	}

	public void GotoGame()
	{
        // Incremented before the scene change so the loading scene starts the next level.
        GameDataManager.curTrainLevel++;

        GameLevTargetManager.ResetTargetData();
		string sceneName = "loading";
		UIBaseManager.RemoveCurUI();
		SceneOperator.GotoScene(sceneName);

	}

    IEnumerator ReleasePlaying()
    {
        yield return new WaitForSeconds(1.5f);
        isPlaying = false;
    }


	public bool CheckIsLike()
	{
		// True only on a successful level 5 or 9 while isLike is still 0.
		if (GameDataManager.curTrainLevel == 5 || GameDataManager.curTrainLevel == 9)
		{
            if (GameLevTargetManager.result && GameDataManager.isLike == 0)
            {	                
                return true;
            }
		}
		return false;
	}


	public void ClickBtnViewVedio()
	{
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

		
		// Taps within 3 s are ignored; the CanShowVideo result is passed straight to ShowVideo.
		if (isShowVedio)
		{
			return;
		}
		isShowVedio = true;
		StartCoroutine(ReleaseVedio());
		int canShowVedio = GameSDKManager.s_instance.CanShowVideo();

        GameSDKManager.s_instance.ShowVideo(SDKEventType.viewAdvForTrain, this, canShowVedio);

	}


	IEnumerator ReleaseVedio()
	{
		yield return new WaitForSeconds(3f);
		isShowVedio = false;
	}

	public void ClickBtnViewVedioBegan()
	{
		UIBaseManager.MakeBtnScale(btmNostrenth.transform.Find("palButton").Find("btnViewVedio").GetComponent<Button>(), true);
	}

	public void ClickBtnViewVedioCancel()
	{
		UIBaseManager.MakeBtnScale(btmNostrenth.transform.Find("palButton").Find("btnViewVedio").GetComponent<Button>(), false);
	}

    public void ClickBtnBuyStrength()
    {
        if (isBuyStrength)
        {
            return;
        }
        isBuyStrength = true;
        isBuying = true;
        StartCoroutine(ReleaseStrength());
        StartCoroutine(CheckBuyStrength());
        topUi.ClickBtnStrength();
    }

	IEnumerator ReleaseStrength()
	{
		yield return new WaitForSeconds(2f);
		isBuyStrength = false;
	}

	public void ClickBtnBuyStrengthBegan()
    {
		UIBaseManager.MakeBtnScale(btmNostrenth.transform.Find("palButton").Find("btnBuyStrength").GetComponent<Button>(), true);

     }
    public void ClickBtnBuyStrengthCancel()
    {
		UIBaseManager.MakeBtnScale(btmNostrenth.transform.Find("palButton").Find("btnBuyStrength").GetComponent<Button>(), false);

    }

	/// <summary>
	/// Reloads without changing curTrainLevel or spending strength, so the same level is played
	/// again.
	/// </summary>
	public void ViewVedioForTrainSuccess()
	{

		GameLevTargetManager.ResetTargetData();
		string sceneName = "loading";
		SceneOperator.GotoScene(sceneName);
	}

	public void ViewVedioForTrainFailed()
	{
		Button btnViewVedio = btmNostrenth.transform.Find("palButton").Find("btnViewVedio").GetComponent<Button>();
		// A flag image rises 50 units above the video button and is destroyed after 3 s.
		Vector3 posEnd = btnViewVedio.transform.localPosition + new Vector3(0, 50, 0);
		Image imgFlag = UIBaseManager.ImageArrMoveUp("imgFlagProm", btnViewVedio.transform.parent ,50, true, posEnd);
		GameObject.Destroy(imgFlag.gameObject, 3f);
	}

    /// <summary>
    /// Polls every 0.2 s, each check starting a fresh coroutine, until strength is above zero; then
    /// it hides the retry button's no-strength marker and stops.
    /// </summary>
    IEnumerator CheckBuyStrength()
    {
        yield return new WaitForSeconds(0.2f);
        if (isBuying)
        {
            if (GameDataManager.strenth > 0)
            {
                btnRetry.transform.Find("imgNoStrenth").gameObject.SetActive(false);
                isBuying = false;
            }
            else
            {
                StartCoroutine(CheckBuyStrength());
            }
        }
    }

    public void ClickBtnCloseStrenth()
    {
        UIBaseManager.PopBorder();
    }

	void CheckChestEvent()
	{
		// Runs once per new-training flag, and the flag is cleared even when the level has no
		// chest.
		if (GameDataManager.isNewTraining)
		{
			int curLev;
			// Picks the level whose chest is awarded: an unlocked level of 1 or lower is used as
			// is, otherwise one less, e.g. 4 gives 3.
			if (GameDataManager.GetUnlockTrainLev() <= 1)
			{
				curLev = GameDataManager.GetUnlockTrainLev();
			}
			else
			{
				curLev = GameDataManager.GetUnlockTrainLev() - 1;
			}
			
			GameLevData levData = GameDataManager.GetTrainLevData(curLev);
			if (levData.chestid > 0)
			{
				ChestDataManager.ReceiveChest(levData.chestid);
				SetChest(levData.chestid);

				// The double-reward ad check waits 0.3 s after the chest is granted and shown.
				StartCoroutine(ChekHasAdvForDouble(0.3f, levData.chestid));

			}
			GameDataManager.SetNewTrainingFlag(false);
		}

	}

	void SetChest(int chestid)
	{
		Transform goExp = imgTable.transform.Find("imgAwardExp");
		Transform goGold = imgTable.transform.Find("imgAwardGold");
		// Moves experience and gold up 50 units to make room for the chest row.
		goExp.localPosition += new Vector3(0, 50, 0);
		goGold.localPosition += new Vector3(0, 50, 0);

		ChestData chestData = ChestDataManager.GetChest(chestid);
		RefreshAwards(chestData.awtype, chestData.award);
	}

	IEnumerator ChekHasAdvForDouble(float delay, int chestid)
	{
		yield return new WaitForSeconds(delay);
		ChestData chestData = ChestDataManager.GetChest(chestid);

		viewAdvForDouble.CheckHasAdv(chestData.awtype, chestData.award, SDKEventType.viewAdvForDoubleChest, null);

	}
	
	public void RefreshAwards(List<AwardType> tmpAwtypes, List<int> tmpAwards)
	{
		// Two fixed slots: both are hidden, then min(2, number of award types) are shown, so
		// tmpAwards needs at least as many entries as are shown.
		int awardCount = 2;
		
		imgTable.transform.Find("imgChest").gameObject.SetActive(true);
		GameObject[] objArr = new GameObject[awardCount];
		for (int i = 0; i < awardCount; i++)
		{
			string str = "imgAward" + (i + 1);
			objArr[i] = imgTable.transform.Find("imgChest").Find(str).gameObject;
		}

		if (tmpAwtypes.Count < awardCount)
		{
			awardCount = tmpAwtypes.Count;
		}


		for (int i = 0; i < 2; i++)
		{
			objArr[i].SetActive(false);
		}


		for (int i = 0; i < awardCount; i++)
		{

			
			objArr[i].SetActive(true);

			Image img = objArr[i].GetComponent<Image>();
			
			UIBaseManager.SetAwardTypeSprite(tmpAwtypes[i], ref img);
			
			Text txtAward = objArr[i].transform.Find("txtAward").GetComponent<Text>();
			
			txtAward.text = tmpAwards[i].ToString();
		}
		
	}
}
