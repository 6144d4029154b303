/*
 * Button handlers for the rating pop-up. Pressing and releasing scale the like button. A click
 * closes the pop-up and opens the rating page half a second later. Closing without rating records
 * the rate flag only at train level 9.
 */
using UnityEngine;
using System.Collections;

public class PlayerLike : MonoBehaviour {

	public UnityEngine.UI.Button btnLike = null;

	/// <summary>
	/// Stays true for the lifetime of this component, so only the first like click does anything.
	/// </summary>
	private bool isRate = false;    //防止重复评论

	/// <summary>
	/// 点击"like"事件处理
	/// </summary>
	public void ClickLike()
	{
        if (isRate)
        {
            return;
        }

        Debug.LogWarning("GoogleLike now");
        isRate = true;

        //第5关 或 第9关开启新皮肤后，玩家点击喜欢按钮过10秒后出现新手礼包
        if (GameDataManager.curTrainLevel == 9 || GameDataManager.curTrainLevel == 5)
        {
            GameDataManager.SetRate();
        }

        // The pop-up is removed first, and the rating page is opened by the delayed coroutine.
        UIBaseManager.PopRemoveBorder();

        StartCoroutine(GotoLikeDelay());       //20150114版本修改，隔0.5s再跳转評論
	}

    IEnumerator GotoLikeDelay()
    {
        yield return new WaitForSeconds(0.5f);

        GameSDKManager.s_instance.GoogleLike();        //跳转到google play评论
    }

    public void ClickLikeBegan()
    {
        UIBaseManager.MakeBtnScale(btnLike, true);
    }

    public void ClickLikeCancel()
    {
        UIBaseManager.MakeBtnScale(btnLike, false);
    }

    public void ClickClose()
    {
        RateOrNot();
    }

	private void RateOrNot()
	{
		// Unlike ClickLike, closing records the rate flag at level 9 only, not at level 5.
		if (GameDataManager.curTrainLevel == 9)
		{
			GameDataManager.SetRate();
		}
		UIBaseManager.PopRemoveBorder();
	}
}
