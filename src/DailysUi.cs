/*
 * Drives the completion-reward button of a daily-task panel, overriding the base daily UI hooks.
 * LoadTotal picks one of three button states from how many rewards have been received, and
 * RefreshTotal switches it to claimable once the completion task is met. ClickAllComplete grants
 * the completion reward's first two currency awards, plays staggered reward animations, marks
 * everything received and refreshes ad, counter and red-dot state. The click uses the inherited
 * isReceiveAll flag so that the reward is granted only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DailysUi : DailyUi
{
    /// <summary>
    /// Chooses the button state by comparing the received count with DailyDataManager.dailyCount,
    /// where dailyCount - 1 acts as the number of ordinary tasks. For example, with dailyCount 6: a
    /// count of 6 means finished, 5 means claimable, and 3 shows "3/5".
    /// </summary>
    protected override void LoadTotal()
    {
        Button btnCompleteDaily = comleteCond.transform.Find("btnReceive").GetComponent<Button>();
        Image imgComplete = btnCompleteDaily.transform.Find("imgComplete").GetComponent<Image>();
        int receiveCount = DailyDataManager.GetReceiveCount();
        Image imgCanReceive = btnCompleteDaily.transform.Find("imgCanReceive").GetComponent<Image>();
        Text txtCompleteCount = btnCompleteDaily.transform.Find("txtCompleteCount").GetComponent<Text>();
        // Everything has been received, so the button shows as done and cannot be clicked.
        if (receiveCount == DailyDataManager.dailyCount)
        {
            imgComplete.gameObject.SetActive(true);
            imgCanReceive.gameObject.SetActive(true);
            txtCompleteCount.gameObject.SetActive(false);
            btnCompleteDaily.interactable = false;
            
        }
        else if (receiveCount == (DailyDataManager.dailyCount - 1))
        {
            imgComplete.gameObject.SetActive(false);
            txtCompleteCount.gameObject.SetActive(false);
            imgCanReceive.gameObject.SetActive(true);
            btnCompleteDaily.interactable = true;
        }
        else
        {
            // Progress is shown against dailyCount - 1, so the completion reward itself is never
            // counted in the denominator.
            txtCompleteCount.text = receiveCount + "/" + (DailyDataManager.dailyCount - 1);
            txtCompleteCount.gameObject.SetActive(true);
            imgComplete.gameObject.SetActive(false);
            imgCanReceive.gameObject.SetActive(false);
            btnCompleteDaily.interactable = false;
        }
       
    }

    /// <summary>
    /// Waits, then flies a clone of srcObj to targetObj over 0.8 seconds.
    /// </summary>
    IEnumerator AwardDelay(float delay, GameObject srcObj, GameObject targetObj)
    {
        yield return new WaitForSeconds(delay);
        UIBaseManager.CloneFlyToTargetObj(srcObj, targetObj, this, 0.8f, true);
    }

    /// <summary>
    /// Waits, then pops the "imgComplete" child of itemShow with a short 0.2-second scale-down.
    /// </summary>
    IEnumerator ShowCompleteDelay(float delay, GameObject itemShow)
    {
        yield return new WaitForSeconds(delay);
        Image imgComplete = itemShow.transform.Find("imgComplete").GetComponent<Image>();
        UIBaseManager.ShowAndScaleDown(imgComplete.gameObject, 0.2f);
    }



    /// <summary>
    /// Only ever enables the claimable state; if the completion task is not met, the button is left
    /// as it is.
    /// </summary>
    protected override void RefreshTotal()
    {
        Button btnCompleteDaily = comleteCond.transform.Find("btnReceive").GetComponent<Button>();
        Image imgCanReceive = btnCompleteDaily.transform.Find("imgCanReceive").GetComponent<Image>();
        Text txtCompleteCount = btnCompleteDaily.transform.Find("txtCompleteCount").GetComponent<Text>();
        if (DailyDataManager.CheckCompleteTask(TaskType.completeDaily))
        {
            txtCompleteCount.gameObject.SetActive(false);
            imgCanReceive.gameObject.SetActive(true);
            btnCompleteDaily.interactable = true;
        }
    }

    public override void ClickAllComplete()
    {
        // Repeated clicks return here, so the reward cannot be granted twice.
        if (isReceiveAll)
        {
            return;
        }
        isReceiveAll = true;
        DailyData dd = DailyDataManager.GetDailyDataWithType(TaskType.completeDaily);
        Button btnCompleteDaily = comleteCond.transform.Find("btnReceive").GetComponent<Button>();
        StartCoroutine(UIBaseManager.HideObjDelay(2f, btnCompleteDaily.gameObject));
        Image imgCanReceive = btnCompleteDaily.transform.Find("imgCanReceive").GetComponent<Image>();

        // At most two awards are granted, and fewer if the data lists fewer award types.
        int awardCount = 2;
        if (dd.awtype.Count<2)
        {
            awardCount = dd.awtype.Count;
        }
        for (int i = 0; i < awardCount; i++)
        {
            // The delay is multiplied by the index, so award 0 shows at once and award 1 after 0.3
            // seconds.
            float delay = 0.3f;
            StartCoroutine(UIBaseManager.ShowAwardCountDelay(delay * i, imgCanReceive.gameObject, dd.awtype[i], dd.award[i]));
            
            // Only diamond and gold change the player's balance here; other award types are only
            // animated. The top bar refresh waits 0.8 seconds so it lines up with the animation.
            if (dd.awtype[i] == AwardType.diamond)
            {
                GameDataManager.ChangeDiamond(dd.award[i]);
                StartCoroutine(topUiManager.RefreshDiamondResultDelay(0.8f));
            }
            else if (dd.awtype[i] == AwardType.gold)
            {
                GameDataManager.ChangeGold(dd.award[i]);
                StartCoroutine(topUiManager.RefreshGoldResultDelay(0.8f));
            }
        }
        StartCoroutine(ShowCompleteDelay(0.1f, btnCompleteDaily.gameObject));
        // Received state is saved after the currencies have been changed, and before the ad-double
        // check reads the same award lists.
        DailyDataManager.SetAllReceive();
        //视频双倍
        viewAdvForDouble.CheckHasAdv(dd.awtype, dd.award, SDKEventType.viewAdvForDoubleDaily);
        RefreshCanReceiveCountCount();

        //领取了日常任务，任务大厅更新红点
        bottomManager.RefreshReceiveData();
    }
}
