/*
 * Course-mode UI. On Awake it links to the scene initor and the game controller, makes the mask
 * transparent and hides the bull's-eye prop button. ShowPassTarget animates one marker per counted
 * arrow with DOTween. The skip, go-to-game and bull's-eye buttons pass actions to the controller,
 * and FinishCourse opens the award panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class CourseUiManager : GameUiBaseManager {
	public GameCourseManager gameCourse;
	public Image btmTarget;
	bool isSkip = false;

    public GameObject palSkipGame;
    public GameObject btmGameData;
    public Button btnGotoGame;
    public Button btnSkip;
	
	void Awake()
	{
		AwakeProc();
	}

	protected override void AwakeProc ()
	{
		UIBaseManager.UiInit (null);
		gameSenceInitor = GameObject.Find ("SenceInit").GetComponent<GameSenceInitor>();
		isGameUiClick = false;
		gameControl = gameSenceInitor.gameController.GetComponent<GameControl> ();
		sizeScreen.x = Screen.width;
		sizeScreen.y = Screen.height;
		// The mask alpha is set to 0 so the panel starts invisible.
		Color tempColor = panelMask.color;
        tempColor.a = 0;
        panelMask.color = tempColor;
        cvsGame = GameObject.Find("cvsGame");
        InitPropPal();
	}

    protected override void StartProc()
    {
        LoadGameBorder();
    }

    public override void InitPropPal()
    {
        if (palGameProp != null)
        {
            // The bull's-eye button starts hidden, and its count text is filled from the saved
            // prop count.
            btnBullEye.gameObject.SetActive(false);
            btnBullEye.transform.Find("imgEffecting").gameObject.SetActive(false);
            btnBullEye.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.bullseye).ToString();
        }
    }

	public void ShowTarget()
	{
		btmTarget.gameObject.SetActive (true);
	}
	
	public void HideTarget()
	{
		btmTarget.gameObject.SetActive (false);
	}
	
	public void ShowPassTarget(int index)
	{
		// Only indexes 1 to 3 match the children imgArrow1 to imgArrow3; any other index is
		// ignored.
		if(index < 1 || index > 3)
		{
			return;
		}
		string name = "imgArrow" + index;
		GameObject target = btmTarget.transform.Find (name).gameObject;
		Image img = target.transform.Find ("imgFinish").GetComponent<Image>();
		img.gameObject.SetActive (true);
		// Scaling to 1 over 0.4 s and moving Y to 0 over 0.2 s are joined, so both start together.
		// SetAutoKill(false) keeps both tweens after they finish.
		Tween color = img.rectTransform.DOScale(1.0f, 0.4f);
		color.SetAutoKill (false);
		Tween pos = img.rectTransform.DOLocalMoveY(0.0f, 0.2f);
		pos.SetAutoKill (false);
		Sequence seq = DG.Tweening.DOTween.Sequence ();
		seq.Append (color);
		seq.Join (pos);
		// The particle appears at 0.2 s, when the move ends.
		StartCoroutine (ShowPassPaticleDelay (0.2f, target));
	}

	IEnumerator ShowPassPaticleDelay(float delay, GameObject target)
	{
		yield return new WaitForSeconds (delay);
		GameObject particle = target.transform.Find("tx_gkjs_jbshanguang_yin").gameObject;
		particle.SetActive(true);
	}

	public void ClickBtnSkip()
	{
		// isSkip is never reset, so repeated taps run SkipGame only once.
		if (isSkip)
		{
			return;
		}

		isSkip = true;
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        gameControl.SkipGame();
		gameCourse.gameObject.SetActive (false);
        palSkipGame.SetActive(true);
        btmGameData.SetActive(true);
    }

	public void ClickBtnGotoGame()
	{
		// Sets gameOver directly, whatever the current course step.
		gameControl.setShootStatus(ShootStatus.gameOver);
    }

	public void ClickBtnGotoGameBegan()
	{
		UIBaseManager.MakeBtnScale(btnGotoGame, true);
	}

	public void ClickBtnGotoGameCancle()
	{
		UIBaseManager.MakeBtnScale(btnGotoGame, false);
	}
	
	public void FinishCourse()
	{
		UIBaseManager.PushBorder ("palCourseAward", BorderShowMode.scaleUp);
		// The skip button and data panel are hidden when the award panel appears.
		btnSkip.gameObject.SetActive (false);
		btmGameData.gameObject.SetActive (false);

		Android_Unity_Ads.ChaPing_Id = 1002;
		Android_Unity_Ads.ChaPingShow();

	}

	public override void ClickBtnBulleye()
	{
		MusicManager.PlaySoundWithEvent(SoundEvent.excting);
		CancelButtonClicked();
		// isBullEye makes CourseControl.Update call MoveToBullEyePos each frame. The button is
		// disabled so the prop cannot be used twice.
		gameControl.isBullEye = true;
		btnBullEye.interactable = false;
		btnBullEye.transform.Find("imgEffecting").gameObject.SetActive(true);
		((CourseControl)gameControl).gameCourse.TryUsingPropProc();
	}
}
