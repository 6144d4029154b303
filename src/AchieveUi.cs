/*
 * Builds and animates the achievement list screen. Reload rebuilds the type order through
 * AchievementDataManager and clears the content container. One frame later it fills the container
 * with one item per type in show order, so child index i of achieveContent stands for
 * GetTypeInOrder(i). SetItemShow draws each item from its type's current-level data and status.
 * ClickBtnReceive grants that level's awards and advances the level, then either stamps the item
 * as finished or flies it out and back in with the next level; it may also offer an ad for double
 * rewards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AchieveUi : MonoBehaviour
{
    public GameObject achieveContent;
    public TopUiManager topUiManager;
    public ViewAdvForDouble viewAdvForDouble;
    public Image imgReceive;
    public BottomManager bottomManager;

    /// <summary>
    /// The show order must be rebuilt before LoadItems, because items are created by index from
    /// that order and clicks map their index back through it.
    /// </summary>
    public void Reload()
    {
        AchievementDataManager.ResetDailyShowOrder();
        LoadItems();

        // Even with a zero delay the coroutine waits on its yield before it staggers the fly-in of
        // the content's children.
        StartCoroutine(ItemFlyOutDelay(0.0f));
    }
    IEnumerator ItemFlyOutDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ItemsFlyInOneByOne();
    }
    public void ClearItemContents()
    {
        // Destroy is deferred to the end of the frame, so the old children still count here and
        // stay under achieveContent until then.
        int childCount = achieveContent.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            Destroy(achieveContent.transform.GetChild(i).gameObject);
        }
    }
    void LoadItems()
    {
        ClearItemContents();
        StartCoroutine(LoadItemsDelay());
    }
    IEnumerator LoadItemsDelay()
    {
        // Waiting one frame lets the Destroy calls from ClearItemContents finish, so the new items
        // start at child index 0 and GetChild(index) finds them.
        yield return null;
        for (int i = 0; i < AchievementDataManager.achieveTypeCount; ++i)
        {
            LoadItem(i);
        }
    }
    void LoadItem(int index)
    {
        AchievementType type = AchievementDataManager.GetTypeInOrder(index);

        GameObject item = ResourceManager.CreateUiObj("achieveItem");
        item.transform.SetParent(achieveContent.transform, false);
        // The item keeps its index so that a click can be routed back to ClickBtnReceive with the
        // same position in show order.
        item.GetComponent<AchieveItem>().achieveUi = this;
        item.GetComponent<AchieveItem>().index = index;

        AchievementData data = AchievementDataManager.GetCurLevData(type);
        Image itemShow = item.transform.Find("achieveItemShow").GetComponent<Image>();
        SetItemShow(data, itemShow.gameObject);
    }
    void SetItemShow(AchievementData data, GameObject itemShow)
    {
        Text txtDesc = itemShow.transform.Find("txtDesc").GetComponent<Text>();
        txtDesc.text = DescManager.ParseDescString(data.desc, data.passdata, data.conddata);

        Image btmReceived = itemShow.transform.Find("btmReceived").GetComponent<Image>();
        Image btmCompleted = itemShow.transform.Find("btmCompleted").GetComponent<Image>();
        Button btnReceive = itemShow.transform.Find("btnReceive").GetComponent<Button>();
        Image imgComplete = itemShow.transform.Find("imgComplete").GetComponent<Image>();
        SetAwardInfo(itemShow.gameObject, data);

        GameObject itemShowPercent = itemShow.transform.Find("percent").gameObject;

        Slider sldPercent = itemShowPercent.transform.Find("sldPercent").GetComponent<Slider>();
        int achievePercentData = AchievementDataManager.GetAchievePercentData(data.achiev);
        // The bar fill is progress over the level's target, e.g. 3 of 5 gives 0.6.
        sldPercent.value = (float)Mathf.Floor(achievePercentData) / (float)Mathf.Floor(data.passdata);
        Text txtPercent = itemShowPercent.transform.Find("txtPercent").GetComponent<Text>();
        // Gold totals show only the current amount; every other type shows current/target, such as
        // "3/5".
        if (data.achiev == AchievementType.winTotalGold)
        {
            txtPercent.text = achievePercentData.ToString();
        }
        else
        {
            txtPercent.text = achievePercentData.ToString() + "/" + data.passdata;
        }


        AchieveStatus status = AchievementDataManager.GetAchieveStatus(data.achiev);
        // Completed means the target is met but not yet claimed, so only the receive button shows.
        // notComplete shows the btmCompleted image, and the remaining case is received.
        if (status == AchieveStatus.completed)
        {
            btnReceive.gameObject.SetActive(true);
            imgComplete.gameObject.SetActive(false);
            btmReceived.gameObject.SetActive(false);
            btmCompleted.gameObject.SetActive(false);
        }
        else if (status == AchieveStatus.notComplete)
        {
            btnReceive.gameObject.SetActive(false);
            imgComplete.gameObject.SetActive(false);
            btmReceived.gameObject.SetActive(false);
            btmCompleted.gameObject.SetActive(true);
        }
        else
        {
            btnReceive.gameObject.SetActive(false);
            btmCompleted.gameObject.SetActive(false);
            imgComplete.gameObject.SetActive(true);
            btmReceived.gameObject.SetActive(true);

            // Alpha is forced to 1 so the received stamp is fully opaque whatever alpha it was
            // left with.
            Color btmReceivedColor = btmReceived.color;
            btmReceivedColor.a = 1.0f;
            btmReceived.color = btmReceivedColor;
        }
    }
    void SetAwardInfo(GameObject parent, AchievementData data)
    {
        // The item prefab holds two award slots named award1 and award2. Only the first min(2,
        // awtype.Count) are filled and activated, and award[i] must hold the amount for awtype[i].
        int maxAwardCount = 2;
        GameObject [] awards = new GameObject[maxAwardCount];
        for (int i = 0; i < maxAwardCount; ++i)
        {
            string awardItemName = "award" + (i + 1);
            awards[i] = parent.transform.Find(awardItemName).gameObject;
        }

        if (data.awtype.Count < maxAwardCount)
        {
            maxAwardCount = data.awtype.Count;
        }

        for (int i = 0; i < maxAwardCount; ++i)
        {
            awards[i].SetActive(true);
            Image imgAward = awards[i].transform.Find("imgAward").GetComponent<Image>();
            UIBaseManager.SetAwardTypeSprite(data.awtype[i], ref imgAward);

            Text txtAward = awards[i].transform.Find("txtAward").GetComponent<Text>();
            txtAward.text = data.award[i].ToString();
        }
    }
    public void ClickBtnReceive(int index)
    {
        // index is the item's position in the current show order, which matches its child index
        // because items were created in that order.
        AchievementType type = AchievementDataManager.GetTypeInOrder(index);
        AchievementData data = AchievementDataManager.GetCurLevData(type);

        GameObject item = achieveContent.transform.GetChild(index).gameObject;
        GameObject itemShow = item.transform.Find("achieveItemShow").gameObject;

        Image btmReceived = itemShow.transform.Find("btmReceived").GetComponent<Image>();
        // The button is hidden and the stamp fades in first, before the awards fly and the level
        // advances.
        btmReceived.gameObject.SetActive(true);
        Button btnReceive = itemShow.transform.Find("btnReceive").GetComponent<Button>();
        btnReceive.gameObject.SetActive(false);
        UIBaseManager.FadeIn(btmReceived.gameObject, 0.3f, DG.Tweening.Ease.InQuad);
        ShowAward(data, itemShow);

        // ReceiveProc runs after the visuals have read the claimed level, so data still describes
        // the level just received.
        AchievementDataManager.ReceiveProc(type);
        bottomManager.RefreshReceiveData();

        // Status is read after the level increment: received means the type has no levels left,
        // and any other status means there is a next level to show.
        AchieveStatus status = AchievementDataManager.GetAchieveStatus(type);
        if (status == AchieveStatus.received)
        {
            StartCoroutine(ShowCompleteDelay(0.3f, itemShow));
        }
        else
        {
            StartCoroutine(ShowRefreshNewItemDelay(0.3f, index));
        }

        RefreshCanReceiveCountCount();

        // The ad check uses the level that was just claimed.
        if (IsShowVedio(data))
        {
            viewAdvForDouble.CheckHasAdv(data.awtype, data.award, SDKEventType.viewAdvForDoubleArchieve, null);
        }
    }
    /// <summary>
    /// Randomly decides whether to offer the double-reward ad. It rolls once per award slot (at
    /// most two) and returns true on the first success. Diamonds of 3 or more pass with chance 1/2,
    /// diamonds of 2 with 2/5, gold of 1000 or more with 2/5, and anything else never passes.
    /// Example: 3 diamonds plus 1000 gold gives 1 - 1/2 × 3/5 = 0.7.
    /// </summary>
    bool IsShowVedio(AchievementData data)
    {
        int index = 2;
        if (data.awtype.Count < index)
        {
            index = data.awtype.Count;
        }

        for (int i = 0; i < index; ++i)
        {
            if (data.awtype[i] == AwardType.diamond)
            {
                if (data.award[i] >= 3)
                {
                    int randVal = Random.Range(0, 2);
                    if (randVal < 1)
                    {
                        return true;
                    }
                }
                else if (data.award[i] >= 2)
                {
                    int randVal = Random.Range(0, 5);
                    if (randVal < 2)
                    {
                        return true;
                    }
                }
            }
            if (data.awtype[i] == AwardType.gold)
            {
                if (data.award[i] >= 1000)
                {
                    int randVal = Random.Range(0, 5);
                    if (randVal < 2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Adds each award to the player's stored values and logs gold and diamonds. It then schedules
    /// the top bar's currency display to refresh after 0.8 s. When the top bar has an icon for that
    /// award type, it flies a copy of the item's award icon to it.
    /// </summary>
    void ShowAward(AchievementData data, GameObject itemShow)
    {
        int index = 2;
        if (data.awtype.Count < index)
        {
            index = data.awtype.Count;
        }

        for (int i = 0; i < index; ++i)
        {
            // The fly delay is 0 for every slot, so both icons start at once.
            float delay = 0.0f;
            if (data.awtype[i] == AwardType.gold)
            {
                GameDataManager.ChangeGold(data.award[i]);
                UmengTrack.Track(UmengTrack.TRACK_ID.Bonus, 4, string.Empty, string.Empty, data.award[i], 0.0f);
            }
            else if (data.awtype[i] == AwardType.diamond)
            {
                GameDataManager.ChangeDiamond(data.award[i]);
                UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 4, "diamond",
                    string.Empty, data.award[i], 1.0f);
            }
            else if (data.awtype[i] == AwardType.strength)
            {
                // Strength awards change the stored value but are not logged.
                GameDataManager.ChangeStrenth(data.award[i]);
            }

            GameObject tarObj = topUiManager.GetConsumablesImage(data.awtype[i]);
            StartCoroutine(UIBaseManager.RefreshCurrcencyDelay(topUiManager, 0.8f, data.awtype[i]));
            if (tarObj != null)
            {
                
                string itemName = "award" + (i + 1).ToString();
                Image itemAward = itemShow.transform.Find(itemName).Find("imgAward").GetComponent<Image>();
                StartCoroutine(AwardDelay(delay, itemAward.gameObject, tarObj));
            }
        }
    }
    IEnumerator AwardDelay(float delay, GameObject srcObj, GameObject targetObj)
    {

        yield return new WaitForSeconds(delay);
        UIBaseManager.CloneFlyToTargetObj(srcObj, targetObj, this, 0.8f, true);

    }
    /// <summary>
    /// The delay lets the received stamp finish its 0.3 s fade-in before the complete badge pops
    /// in.
    /// </summary>
    IEnumerator ShowCompleteDelay(float delay, GameObject itemShow)
    {
        yield return new WaitForSeconds(delay);

        Image imgComplete = itemShow.transform.Find("imgComplete").GetComponent<Image>();
        UIBaseManager.ShowAndScaleDown(imgComplete.gameObject, 0.2f);
    }
    /// <summary>
    /// Redraws the item at index with its type's current level, which is already the next level
    /// because ReceiveProc ran first.
    /// </summary>
    void RefreshItem(int index)
    {
        AchievementType type = AchievementDataManager.GetTypeInOrder(index);
        AchievementData data = AchievementDataManager.GetCurLevData(type);
        GameObject item = achieveContent.transform.GetChild(index).gameObject;
        Image itemShow = item.transform.Find("achieveItemShow").GetComponent<Image>();
        item.GetComponent<AchieveItem>().isReceiving = false;
        SetItemShow(data, itemShow.gameObject);
    }

    /// <summary>
    /// Times relative to the click: the fly-out starts at 0.4 s, the redraw happens at 0.6 s while
    /// the item is flown out, and the fly-in starts at 0.7 s.
    /// </summary>
    IEnumerator ShowRefreshNewItemDelay(float delay, int index)
    {
        yield return new WaitForSeconds(delay);

        GameObject item = achieveContent.transform.GetChild(index).gameObject;
        Image itemShow = item.transform.Find("achieveItemShow").GetComponent<Image>();
        StartCoroutine(UIBaseManager.FlyOutItemToRightDelay(0.1f, itemShow.gameObject));

        StartCoroutine(RefreshItemDelay(0.3f, index));
        StartCoroutine(UIBaseManager.FlyInItemFromLeftDelay(0.4f, itemShow.gameObject));
    }
    IEnumerator RefreshItemDelay(float delay, int index)
    {
        yield return new WaitForSeconds(delay);
        RefreshItem(index);
    }
    void ItemsFlyInOneByOne()
    {
        int childCount = achieveContent.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            // Each item starts 0.15 s after the previous one, e.g. the fourth item (i = 3) starts
            // at 0.45 s.
            float springOutDelay = 0.15f * i;
            GameObject itemShow = achieveContent.transform.GetChild(i).Find("achieveItemShow").gameObject;
            StartCoroutine(UIBaseManager.FlyInItemFromRightDelay(springOutDelay, itemShow));
        }
    }
    public void HideSelf()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The badge shows how many types are completed but unclaimed, and it is hidden when there are
    /// none.
    /// </summary>
    public void RefreshCanReceiveCountCount()
    {
        int canReceiveCount = AchievementDataManager.GetCanReceiveCount();
        if (canReceiveCount == 0)
        {
            imgReceive.gameObject.SetActive(false);
        }
        else
        {
            imgReceive.gameObject.SetActive(true);
            Text txtCount = imgReceive.transform.Find("txtCount").GetComponent<Text>();
            txtCount.text = canReceiveCount.ToString();
        }
    }
}
