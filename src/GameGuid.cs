/*
 * Popup guiding the player into classic or challenge mode. On Start it loops a bobbing animation
 * on the hint image. Close buttons mark that mode's guide as finished and pop the popup. Enter
 * buttons also mark it finished, pop the popup, remove two screens from the UI stack, set
 * GameDataManager.gameMode and open that mode's canvas. The Began and Cancel handlers scale the
 * play button on press and release.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameGuid : MonoBehaviour
{
    public Button btnClose;

    public Button btnPlayClassic;

    public Image imgProm;

	//--------------------------------
	// Use this for initialization
	void Start ()
    { 
        ShowGuid();
	}

    //关闭经典模式提示
    public void ClickBtnClose()
    {
        GameDataManager.FinishClassicGuid();
        UIBaseManager.PopRemoveBorder();
    }

    //进入经典模式
    public void ClickBtnClassic()
    {
        GameDataManager.FinishClassicGuid();
        UIBaseManager.PopRemoveBorder();
        // Two screens below the popup are removed before the new canvas is pushed.
        UIBaseManager.RemoveCurUI();
        UIBaseManager.RemoveCurUI();
        UIBaseManager.PushUiName("cvsClassicSelect", false);
        // The mode is set before PushAndGotoCvs so the match canvas opens with classic solo
        // already selected.
        GameDataManager.gameMode = GameMode.classicsolo;
        UIBaseManager.PushAndGotoCvs("cvsClassicMatch");
        //加入一个插屏：进经典模式
        Android_Unity_Ads.ChaPing_Id = 1002;
        Android_Unity_Ads.ChaPingShow();
    }

	public void ClickBtnClassicBegan()
	{
		UIBaseManager.MakeBtnScale (btnPlayClassic, true);
	}
	public void ClickBtnClassicCancel()
	{
		UIBaseManager.MakeBtnScale (btnPlayClassic, false);
	}

	//关闭挑战模式提示
	public void ClickBtnCloseChallenge()
	{
		GameDataManager.FinishChallengeGuid ();
		UIBaseManager.PopRemoveBorder();
	}

	//进入挑战模式
	public void ClickBtnChallenge()
	{
		GameDataManager.FinishChallengeGuid ();
		UIBaseManager.PopRemoveBorder();
		UIBaseManager.RemoveCurUI();
		UIBaseManager.RemoveCurUI();
		// The mode is set before the mission select canvas is opened.
		GameDataManager.gameMode = GameMode.mission;
		UIBaseManager.PushAndGotoCvs("cvsMissionSelect");
	}

	public void ClickBtnChallengeBegan()
	{
		UIBaseManager.MakeBtnScale (btnPlayClassic, true);
	}
	public void ClickBtnChallengeCancel()
	{
		UIBaseManager.MakeBtnScale (btnPlayClassic, false);
	}
	//提示图片循环动画
    private void ShowGuid()
    {
        if (imgProm == null)
        {
            return;
        }
        // The starting y is captured once, so each loop moves up 30 units and back to the same
        // spot. The image rises while shrinking to 0.8 over 0.5 s, then returns while growing back
        // to 1 over 1.5 s. Join runs each scale tween alongside its move, and SetLoops(-1) repeats
        // the sequence indefinitely.
        float curPos = imgProm.transform.localPosition.y;
        float raiseOffset = curPos + 30f;
        Tween tweenUp = imgProm.rectTransform.DOLocalMoveY(raiseOffset, 0.5f);
        Tween tweenScaleDown = imgProm.rectTransform.DOScale(0.8f, 0.5f);
        Tween tweenReback = imgProm.rectTransform.DOLocalMoveY(curPos, 1.5f);
        Tween tweenScaleRebak = imgProm.rectTransform.DOScale(1f, 1.5f);

        Sequence seqCon = DOTween.Sequence();
        seqCon.Append(tweenUp);
        seqCon.Join(tweenScaleDown);
        seqCon.Append(tweenReback);
        seqCon.Join(tweenScaleRebak);
        seqCon.SetLoops(-1);
    }
}
