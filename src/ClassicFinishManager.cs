/*
 * Drives the end-of-match screen of the classic mode. When the object is enabled, it reads the
 * match result and the local player slot from ClassicDataManager, fills both player panels and the
 * bottom result bar, then runs a chain of coroutines that animate the outcome. Each coroutine
 * waits its delay and then starts the next, so the steps land at about 0.3s (win flag), 0.8s
 * (panels fade), 1.6s (coins and award), 2.6s (heads move), 3.8s (award flies to a head) and 4.6s
 * (buttons appear). The result, self, winBtmPlayer and winBtmHead fields are written during setup
 * and read by the later coroutines. The buttons and Escape only take effect after the chain ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClassicFinishManager : MonoBehaviour
{
	public Image btmResult;
	public Image imgBtmPlayer1;
	public Image imgBtmPlayer2;

	public Image winBtmPlayer;
	public Image winBtmHead;

	public Button btnBack;
	public Button btnPlayAgain;

	public Image btmHead1;
	public Image btmHead2;

	public Image imgFeel1;
	public Image imgFeel2;

	public Canvas cvsGame;
	public Image imgVS;

	public Image imgAward;
	public Image imgAwardOther;

	public Image palMask;

	public TryEquipPush tryEquipPush;

	/// <summary>
	/// False until ShowPlayAgainDelay finishes; UpdateProc ignores Escape while it is false.
	/// </summary>
	protected bool isCanBack = false;
	protected GameResult result;
	/// <summary>
	/// Set on the first StartProc, so re-enabling this object does not replay the sound, the ad
	/// roll or the animations.
	/// </summary>
	protected bool isInit = false;

	//1 : 玩家1  2 : 玩家2
	protected int self = 1;


	void OnEnable()
	{
		StartProc ();
	}

	void OnDisable()
	{
		UIBaseManager.OnDisableProc ();
	}
		
	//结果
	protected virtual GameResult GetResult()
	{
		return(ClassicDataManager.gameResult);
	}

	protected virtual int GetSelf()
	{
		return (ClassicDataManager.GetCurClassicData ().self);
	}

	/// <summary>
	/// Counts rounds 0 to gameRound-1 of ClassicDataManager.isWin, which are seen from the local
	/// player's side. The local slot scores each round that is not fail, and the other slot scores
	/// each round that is not win, so a draw counts for both. For rounds win, draw, fail, both
	/// slots get 2. Because the count depends on self, it only holds after InitData has set self.
	/// </summary>
	public virtual int GetPlayerScore(int index)
	{
		int score = 0;

		for (int i = 0; i < ClassicDataManager.gameRound; i++) 
		{
			if (self == index) 
			{
				if (ClassicDataManager.isWin[i] != GameResult.fail) 
				{
					score ++;
				}
			} 
			else 
			{
				if (ClassicDataManager.isWin[i] != GameResult.win) 
				{
					score ++;
				}
			}
		}
			
		return(score);
	}

	/// <summary>
	/// UiInit runs on every enable, but the rest runs once per instance. A win and a draw both get
	/// the win sound. InitData must run before the coroutines start, since they read self, result
	/// and the winner panel it sets.
	/// </summary>
	protected virtual void StartProc()
	{
		UIBaseManager.UiInit (palMask);

		if (!isInit) 
		{
			isInit = true;

			result = GetResult ();

			//赢了和平局放胜利音效,输了放失败音效
			if (result == GameResult.win || result == GameResult.draw) 
			{
				StartCoroutine (MusicManager.PlaySoundWithEvent (0.1f, SoundEvent.classicWin));
			} 
			else 
			{
				StartCoroutine (MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.classicLose));
			}

			InitData ();
			StartCoroutine (PlayFlyOut ());
			StartCoroutine (PlayWhoWin (0.3f));
		}
	}

	protected void InitData()
	{
		//随机插屏出现
		int ran_num = Random.Range(1,5);
		// Random.Range with ints excludes the upper bound, so ran_num is 1 to 4 and the
		// interstitial shows about one time in four.
		if (ran_num == 3) {
			Android_Unity_Ads.ChaPing_Id = 1000;
			Android_Unity_Ads.ChaPingShow();
		}
		
		isCanBack = false;
		self = GetSelf ();

		for (int i = 1; i <= 2; i++) 
		{
			InitPlayerData (i);
		}
	}

	/// <summary>
	/// Fills bottom panel 1 or 2 by finding its children by name; a missing child makes Find return
	/// null and the GetComponent call throw. The status text is written from that slot's side, so
	/// on a win the local slot shows the win text and the other slot shows the lose text.
	/// </summary>
	void InitPlayerData(int index)
	{
		//底部玩家
		Image imgBtmPlayer = imgBtmPlayer1;
		if (index == 2) 
		{
			imgBtmPlayer = imgBtmPlayer2;
		}
			
		// 头像
		Image btmHead = imgBtmPlayer.transform.Find ("btmHead").GetComponent<Image> ();
		Text txtName = btmHead.transform.Find ("txtName").GetComponent<Text> ();
		Text txtStatus = btmHead.transform.Find ("txtStatus").GetComponent<Text> ();
		Image imgHead = btmHead.transform.Find ("imgHead").GetComponent<Image> ();

		//胜利
		Image imgBtmWin = imgBtmPlayer.transform.Find ("imgBtmWin").GetComponent<Image> ();
		Text txtWinCount = imgBtmWin.transform.Find ("txtWinCount").GetComponent<Text> ();


		// winBtmPlayer and winBtmHead point to the local panel on a win or a draw, and to the
		// other panel on a fail. Later coroutines fly the award to that head and show its
		// particle.
		if (self == index) 
		{
			SetSelfNameAndHead (txtName, imgHead);

			if (result == GameResult.win) 
			{
				txtStatus.text = "获胜";
				txtStatus.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

				winBtmPlayer = imgBtmPlayer;
				winBtmHead = winBtmPlayer.transform.Find ("btmHead").GetComponent<Image> ();
			} 
			else if (result == GameResult.fail) 
			{
				txtStatus.text = "输";
				txtStatus.color = new Color (191/255.0f, 31/255.0f, 31/255.0f, 1.0f);
			}
			else 
			{
				winBtmPlayer = imgBtmPlayer;
				txtStatus.text = "平局";
				txtStatus.color = new Color (105/255.0f, 214/255.0f, 0/255.0f, 1.0f);

				winBtmHead = winBtmPlayer.transform.Find ("btmHead").GetComponent<Image> ();
		
			}
		} 
		else 
		{
			SetOppentNameAndHead (txtName, imgHead);

			if (result == GameResult.win) 
			{
				txtStatus.text = "输";
				txtStatus.color = new Color (191/255.0f, 31/255.0f, 31/255.0f, 1.0f);
			} 
			else if (result == GameResult.fail) 
			{
				winBtmPlayer = imgBtmPlayer;
				txtStatus.text = "获胜";
				txtStatus.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

				winBtmHead = winBtmPlayer.transform.Find ("btmHead").GetComponent<Image> ();
			}
			else 
			{
				txtStatus.text = "平局";
				txtStatus.color = new Color (105/255.0f, 214/255.0f, 0/255.0f, 1.0f);
			}
		}

		//底部牌局结果
		Text txtResult = btmResult.transform.Find ("txtResult").GetComponent<Text> ();

		if (result == GameResult.win) 
		{
			txtResult.text = "获胜";
			txtResult.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		} 
		else if (result == GameResult.fail) 
		{
			txtResult.text = "输";
			txtResult.color = new Color (191/255.0f, 31/255.0f, 31/255.0f, 1.0f);
		}
		else 
		{
			txtResult.text = "平局";
			txtResult.color = new Color (105/255.0f, 214/255.0f, 0/255.0f, 1.0f);
		}

		//胜利的次数
		txtWinCount.text = GetPlayerScore (index).ToString();

		//退出重来
		btnPlayAgain.gameObject.SetActive (false);
		// Together with the play-again button, this hides both buttons until ShowPlayAgainDelay
		// turns them on at the end of the animation chain.
		btnBack.gameObject.SetActive (false);
	}

	void SetSelfNameAndHead(Text txtName, Image imgHead)
	{
		// With Google login, the name and head image come from selfGGPLB. Otherwise only the name
		// is set, to showUserId, and imgHead keeps its current sprite.
		if (GameSDKManager.s_instance.isGoogleLogin)
		{			
			txtName.text = GameSDKManager.s_instance.selfGGPLB.name;

			UIBaseManager.RefreshHeadImage (imgHead, TextrueIndex.selfHead, GameSDKManager.s_instance.selfGGPLB.headUri, this);
		}
		else 
		{
			txtName.text = GameDataManager.showUserId;
		}
	}

	void SetOppentNameAndHead(Text txtName, Image imgHead)
	{
		// Needs both a Google login and a found opponent; the first entry of GGPLBList is taken as
		// the opponent.
		if (GameSDKManager.s_instance.isGoogleLogin && GameSDKManager.s_instance.isFindOpponent) 
		{
			txtName.text = GameSDKManager.s_instance.GGPLBList[0].name;

			UIBaseManager.RefreshHeadImage (imgHead, TextrueIndex.oppentHead, GameSDKManager.s_instance.GGPLBList[0].headUri, this);
		}
		else 
		{
			txtName.text = GameDataManager.otherShowUserId;
		}
	}


	void Update ()
	{
		UpdateProc ();
	}

	/// <summary>
	/// Escape reaches UIBaseManager.EspaseProc only once isCanBack is true, so it cannot cut into
	/// the result animation.
	/// </summary>
	protected virtual void UpdateProc()
	{
		if (isCanBack) 
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				UIBaseManager.EspaseProc ();
			}
		}
	}

	public void ClickBtnBack()
	{
		UIBaseManager.BackAndHideCvs (false);
	}

	/// <summary>
	/// Leaves this screen and pushes the match canvas before showing the interstitial with id 1002.
	/// </summary>
	public virtual void ClickBtnPlayAgain()
	{
		//退出当地UI
		UIBaseManager.RemoveCurUI ();

		//准备开始匹配
		UIBaseManager.PushAndGotoCvs ("cvsClassicMatch", true, false);
		Android_Unity_Ads.ChaPing_Id=1002;
		Android_Unity_Ads.ChaPingShow();
	}

	/// <summary>
	/// Waits one frame, then reads local positions and rect widths. Panel 1 and the result bar
	/// slide right by their own width and panel 2 slides left; for example, a panel 300 wide at x =
	/// -300 ends at x = 0.
	/// </summary>
	protected IEnumerator PlayFlyOut()
	{
		yield return null;

		{
			Vector3 posBtmPlayer = imgBtmPlayer1.transform.localPosition;
			float xBtm = posBtmPlayer.x;
			posBtmPlayer.x = xBtm + imgBtmPlayer1.rectTransform.rect.width;

			UIBaseManager.FlyOut (imgBtmPlayer1.gameObject, posBtmPlayer, 0.3f, Ease.OutBack);
		}
		{
			Vector3 posBtmPlayer = imgBtmPlayer2.transform.localPosition;
			float xBtm = posBtmPlayer.x;
			posBtmPlayer.x = xBtm - imgBtmPlayer2.rectTransform.rect.width ;

			UIBaseManager.FlyOut (imgBtmPlayer2.gameObject, posBtmPlayer, 0.3f, Ease.OutBack);
		}
		{
			Vector3 posBtmResult = btmResult.transform.localPosition;
			float xBtm = posBtmResult.x;
			posBtmResult.x = xBtm + btmResult.rectTransform.rect.width;

			UIBaseManager.FlyOut (btmResult.gameObject, posBtmResult, 0.3f, Ease.OutBack);
		}
	}

	/// <summary>
	/// On a draw, both panels get the win flag, since winBtmPlayer names only one of them.
	/// Otherwise only the winner's flag fades and scales in.
	/// </summary>
	protected IEnumerator PlayWhoWin(float delay)
	{
		yield return new WaitForSeconds (delay);

		if (result != GameResult.draw) 
		{
			Image imgWinHead = winBtmPlayer.transform.Find ("btmHead").GetComponent<Image> ();

			Image imgWinFlag = imgWinHead.transform.Find ("imgWinFlag").GetComponent<Image> ();
			UIBaseManager.FadeInAndScale (imgWinFlag.gameObject, 0.3f);
		} 
		else 
		{
			Image imgWinHead = imgBtmPlayer1.transform.Find ("btmHead").GetComponent<Image> ();

			Image imgWinFlag = imgWinHead.transform.Find ("imgWinFlag").GetComponent<Image> ();
			UIBaseManager.FadeInAndScale (imgWinFlag.gameObject, 0.3f);

			Image imgWinHead2 = imgBtmPlayer2.transform.Find ("btmHead").GetComponent<Image> ();

			Image imgWinFlag2 = imgWinHead2.transform.Find ("imgWinFlag").GetComponent<Image> ();
			UIBaseManager.FadeInAndScale (imgWinFlag2.gameObject, 0.3f);
		}

		StartCoroutine (PlayHidePlayers (0.5f));
	}

	/// <summary>
	/// Moves the heads and feel images under cvsGame, then fades the panels and the VS image over
	/// 0.8s. The award images and tryEquipPush are detached with SetParent(null, false) and stay
	/// off the canvas until PlayWinGold reattaches them; imgAwardOther is reattached only on a
	/// draw.
	/// </summary>
	private IEnumerator PlayHidePlayers(float delay)
	{
		yield return new WaitForSeconds (delay);

		btmHead1.transform.SetParent(cvsGame.transform);
		btmHead2.transform.SetParent(cvsGame.transform);
		imgFeel1.transform.SetParent (cvsGame.transform);
		imgFeel2.transform.SetParent (cvsGame.transform);
		imgAward.transform.SetParent (null, false);
		imgAwardOther.transform.SetParent (null, false);
		tryEquipPush.transform.SetParent (null, false);

		//两个头像的背影消失
		UIBaseManager.ArrFideOut (imgBtmPlayer1.gameObject, 0.8f, Ease.Linear);
		UIBaseManager.ArrFideOut (imgBtmPlayer2.gameObject, 0.8f, Ease.Linear);

		//vs消失
		UIBaseManager.ArrFideOut (imgVS.gameObject, 0.8f, Ease.Linear);

		StartCoroutine (PlayWinGold(0.8f));
	}

	private IEnumerator PlayWinGold(float delay)
	{
		yield return new WaitForSeconds (delay);

		//头像闪动消失，图片的动画
		UIBaseManager.FadeOutScale(imgFeel1.gameObject, 1.8f, Ease.InQuint);
		UIBaseManager.FadeOutScale (imgFeel2.gameObject, 1.8f, Ease.InQuint);

		//奖励图片的放大显示
		imgAward.transform.SetParent (cvsGame.transform, false);

		// Starts the award at 10% alpha and 10% scale, so FadeInScale grows it in over 1.8s.
		Color color = imgAward.color;
		color.a = 0.1f;
		imgAward.color = color;
		imgAward.gameObject.SetActive (true);
		imgAward.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		UIBaseManager.FadeInScale (imgAward.gameObject, 1.8f, Ease.InQuint);

		//金币
		int goldCount = 30;
		float delaygold = 0;

		//两面金币
		for (int i = 0; i < goldCount; i++) 
		{
			// The delay accumulates i/300, so coin pair i starts at i(i+1)/600 seconds: 0, about
			// 0.003, 0.01, 0.02 and so on. The 30th pair starts at 870/600, about 1.45s, so the
			// gaps between coins widen over time.
			delaygold += i * 0.0033333333f;
			StartCoroutine (CreateAGold (delaygold, 1));
			StartCoroutine (CreateAGold (delaygold, 2));
		}
			
		StartCoroutine (ShowAward (1.0f));

		if (result == GameResult.draw) 
		{
			imgAwardOther.transform.SetParent (cvsGame.transform, false);
		}

		//装备推送
		tryEquipPush.transform.SetParent (cvsGame.transform, false);
	}

	/// <summary>
	/// Spawns one coin prefab at the feel image of slot 1, or of slot 2 for any other playerIdx.
	/// The coin moves to the award while it fades and shrinks to zero over 0.8s, the coin sound
	/// plays at arrival, and the coin is destroyed after 1s, once the move is over.
	/// </summary>
	private IEnumerator CreateAGold(float delay, int playerIdx)
	{
		yield return new WaitForSeconds (delay);

		GameObject imgGold = ResourceManager.CreateGameObjFullPath (ResourceManager.pathUiPref + "imgAGold");
		imgGold.transform.SetParent (cvsGame.transform, false);

		Image imgFeel;
		if (playerIdx == 1) 
		{
			imgFeel = imgFeel1;
		} 
		else 
		{
			imgFeel = imgFeel2;
		}
		imgGold.transform.position = imgFeel.transform.position;

		UIBaseManager.MoveAndFideOut (imgGold, imgAward.transform.position, new Vector3(0.0f, 0.0f, 0.0f), 0.8f, Ease.InExpo);
		StartCoroutine (MusicManager.PlaySoundWithEvent (0.8f, SoundEvent.collectACoin));

		//销毁
		Destroy (imgGold.gameObject, 1.0f);
	}

	/// <summary>
	/// Moves head 1 up 50 and head 2 down 50, both to x = 0, over 0.5s. After 1.2s it sends the
	/// award, and on a draw it also sends the second award.
	/// </summary>
	private IEnumerator ShowAward(float delay)
	{
		yield return new WaitForSeconds (delay);

		{
			//两个头像
			Vector3 targetPos = btmHead1.transform.localPosition;
			targetPos.x = 0.0f;
			targetPos.y += 50;
			UIBaseManager.LocalMoveTo(btmHead1.gameObject, targetPos, 0.5f, Ease.Linear);

			Vector3 targetPos2 = btmHead2.transform.localPosition;
			targetPos2.x = 0.0f;
			targetPos2.y -= 50;
			UIBaseManager.LocalMoveTo(btmHead2.gameObject, targetPos2, 0.5f, Ease.Linear);
		}

		StartCoroutine (ShowSendAward (1.2f));

		if (result == GameResult.draw) 
		{
			StartCoroutine (ShowSendOtherAward (1.2f));
		}
	}

	private IEnumerator ShowWinParticle(float delay, GameObject particle)
	{
		yield return new WaitForSeconds (delay);

		particle.SetActive (true);
	}

	/// <summary>
	/// Appended tweens run one after another, and joined tweens start with the one before them. The
	/// award grows to 1.2 in 0.3s while drifting 50 left over 0.5s. From 0.5s it shrinks to 0.1,
	/// fades out and moves to winBtmHead, ending at 1.0s with the reward sound. The target is
	/// winBtmHead's world position read at this moment, not tracked afterward.
	/// </summary>
	private IEnumerator ShowSendAward(float delay)
	{
		yield return new WaitForSeconds (delay);

		Vector3 upPos = imgAward.transform.localPosition;
		upPos.x -= 50;
		Tween twMoveLeft = imgAward.rectTransform.DOLocalMove (upPos, 0.5f);
		twMoveLeft.SetEase (Ease.OutQuad);

		Tween twScale = imgAward.rectTransform.DOScale (1.2f, 0.3f);
		twScale.SetEase (Ease.OutQuad);

		Tween twScale2 = imgAward.rectTransform.DOScale (0.1f, 0.5f);
		twScale2.SetEase (Ease.InQuad);

		Tween twFideOut = imgAward.DOFade (0.0f, 0.5f);
		twFideOut.SetEase (Ease.InQuad);

		Vector3 targetPos = winBtmHead.transform.position;
		Tween twMoveTarget = imgAward.rectTransform.DOMove (targetPos, 0.5f);

		Sequence sequence = DOTween.Sequence ();
		sequence.Append (twScale);
		sequence.Join (twMoveLeft);

		sequence.Append (twScale2);
		sequence.Join (twFideOut);
		sequence.Join (twMoveTarget);

		sequence.OnComplete (PlayWinRewardSound);

		// The particle, the equipment check and the buttons all start 0.8s into the award flight.
		GameObject winParticle = winBtmHead.transform.Find ("imgWinFlag").Find ("tx_dz_hs").gameObject;
		StartCoroutine (ShowWinParticle (0.8f, winParticle));

		StartCoroutine (CheckEquipPush (0.8f));

		StartCoroutine (ShowPlayAgainDelay (0.8f));
	}

	/// <summary>
	/// Runs only on a draw and sends the second award to the head of the slot that is not self. It
	/// mirrors ShowSendAward but begins with a 0.3s fade-in, so it lands 0.3s later.
	/// </summary>
	private IEnumerator ShowSendOtherAward(float delay)
	{
		yield return new WaitForSeconds (delay);

		imgAwardOther.gameObject.SetActive (true);
		Color color = imgAwardOther.color;
		color.a = 0.0f;
		imgAwardOther.color = color;

		Vector3 upPos = imgAwardOther.transform.localPosition;
		upPos.x -= 50;
		Image otherBtmHead;
		if (self == 1) 
		{
			otherBtmHead = btmHead2;
		} 
		else 
		{
			otherBtmHead = btmHead1;
		}

		Tween twFadeIn = imgAwardOther.DOFade (1.0f, 0.3f);
		twFadeIn.SetEase (Ease.OutQuad);

		Tween twMoveLeft = imgAwardOther.rectTransform.DOLocalMove (upPos, 0.5f);
		twMoveLeft.SetEase (Ease.OutQuad);

		Tween twScale = imgAwardOther.rectTransform.DOScale (1.2f, 0.3f);
		twScale.SetEase (Ease.OutQuad);

		Tween twScale2 = imgAwardOther.rectTransform.DOScale (0.1f, 0.5f);
		twScale2.SetEase (Ease.InQuad);

		Tween twFideOut = imgAwardOther.DOFade (0.0f, 0.5f);
		twFideOut.SetEase (Ease.InQuad);

		Vector3 targetPos = otherBtmHead.transform.position;
		Tween twMoveTarget = imgAwardOther.rectTransform.DOMove (targetPos, 0.5f);

		Sequence sequence = DOTween.Sequence ();

		sequence.Append (twFadeIn);

		sequence.Append (twScale);
		sequence.Join (twMoveLeft);

		sequence.Append (twScale2);
		sequence.Join (twFideOut);
		sequence.Join (twMoveTarget);

		sequence.OnComplete (PlayWinRewardSound);

		GameObject winParticle = otherBtmHead.transform.Find ("imgWinFlag").Find ("tx_dz_hs").gameObject;
		StartCoroutine (ShowWinParticle (0.8f, winParticle));
	}

	/// <summary>
	/// The equipment push is offered only on a loss, and only when no level-up event is pending for
	/// this object's LevelUpSubscriber.
	/// </summary>
	private IEnumerator CheckEquipPush(float delay)
	{
		yield return new WaitForSeconds (delay);

		if (GameEventManager.CheckHasEvent (GameEventType.levup, this.GetComponent<LevelUpSubscriber>()) == false) 
		{
			if (result == GameResult.fail) 
			{
				tryEquipPush.CheckPush ();
			}
		}
	}

	private void PlayWinRewardSound()
	{
		MusicManager.PlaySoundWithEvent (SoundEvent.reward);
	}

	/// <summary>
	/// Play again appears only when the current mode's fee does not exceed the player's gold. Back
	/// always appears, and Escape handling begins here.
	/// </summary>
	protected virtual IEnumerator ShowPlayAgainDelay(float delay)
	{
		yield return new WaitForSeconds (delay);

		if (ClassicDataManager.GetCurClassicData ().fee <= GameDataManager.gold) 
		{
			btnPlayAgain.gameObject.SetActive (true);
		}
		btnBack.gameObject.SetActive (true);
		isCanBack = true;
	}

	IEnumerator StartGameDelay(float delay)
	{
		yield return new WaitForSeconds (delay);

		StartCoroutine (SceneOperator.loadScene ());
	}
}
