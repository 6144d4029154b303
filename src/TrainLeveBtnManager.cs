/*
 * Builds the training level map each time the panel is enabled. OnEnableProc resets the scroll and
 * map background, then fills the level buttons in batches of ten, spread over invoked calls 0.05
 * seconds apart. It then scrolls to the unlocked level, paints the chest sprites from the
 * received-chest bitmap and places the position flag. When the new-training flag is set, the flag
 * slides from the previous level's button to the current one. Meanwhile a delayed coroutine grants
 * that level's chest, plays its opening and award flights, offers the double-reward ad and clears
 * the flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
public class TrainLeveBtnManager : MonoBehaviour {
    public GameObject buttonModel;
    GameObject offsetReference;
    public TopUiManager topUiManager;
    public ViewAdvForDouble viewAdvForDouble;
    public TranlevUiManager tranlevUiManager;
    public GameObject offsetScrll;
    public  GameObject mapBG;
    public GameObject btnLevs;
    public GameObject imgPrecent;
    public Image flagOffset;
    /// <summary>
    /// Batch size for LoadButtonsItems; it shrinks on the last batch to the number of levels left
    /// and is reset to 10 by LoadButtonInfosBitch.
    /// </summary>
    int loadBitchCount=10;
    /// <summary>
    /// Zero-based index of the next level to load; it advances by one batch per call.
    /// </summary>
    int loadBitchStart;
    /// <summary>
    /// Set after the first InitUi, so the map background's starting local position is captured once
    /// and restored on every later enable.
    /// </summary>
    bool isInit;
    Vector3 initPosMapBG;
    /// <summary>
    /// Called from TranlevUiManager.OnEnable. The order matters: ShowLevUnlock reparents the flag
    /// under buttons that InitUi has just set up.
    /// </summary>
    public void OnEnableProc()
    {
        InitUi();
        InitChests();
        ShowLevUnlock();
    }
    void InitUi()
    {
        //mapBG
        if (!isInit)
        {
            // The position is read from the child found by name under offsetScrll, while the
            // restore writes to the assigned mapBG field.
            GameObject obj = offsetScrll.transform.Find("mapBG").gameObject;
            initPosMapBG = obj.transform.localPosition;
            isInit = true;
        }
        else
        {
            mapBG.transform.localPosition = initPosMapBG;
        }
        // The scroll goes back to its origin before GotoLevPos measures the offset from it.
        offsetScrll.transform.localPosition = new Vector3(0, 0, 0);
        this.LoadButtonInfosBitch();
        this.GotoLevPos( GameDataManager.GetUnlockTrainLev());
    }
    void LoadButtonInfosBitch()
    {
        // Restarts batched loading from level index 0 with a batch of ten.
        loadBitchStart = 0;
        loadBitchCount = 10;
        LoadButtonsItems();
    }
    void LoadButtonsItems()
    {
        // Counts the levels still to load. For example, a total of 25 with start 20 gives 5, so
        // the last batch loads indexes 20 to 24.
        int tmp = GameDataManager.totalTrainLevel - loadBitchStart;
        if (tmp < loadBitchCount)
        {
            loadBitchCount = tmp;
        }
        for (int i=loadBitchStart ;i<loadBitchStart +loadBitchCount ;i++)
        {
            this.LoadButtonInfo(i);
        }
        loadBitchStart += loadBitchCount;
        if (loadBitchStart >= GameDataManager.totalTrainLevel)
        {
            return;
        }
        // Reschedules itself through Invoke by method name until every level is loaded, so button
        // setup is spread across frames; the string must match the method name.
        this.Invoke("LoadButtonsItems", 0.05f);
    }
    /// <summary>
    /// Sets up the button for a zero-based index. Buttons are children of btnLevs in level order,
    /// and indexes beyond the child count are skipped.
    /// </summary>
    private void LoadButtonInfo(int index)
    {
        int lev = index+1;
        if (lev > btnLevs.transform.childCount)
        {
            return;
        }
        GameObject btn = btnLevs.transform.GetChild(lev-1).gameObject;
        TrainBtn levButton =btn.transform.GetComponent<TrainBtn>();
        levButton.SetTrainLevel(lev, this.tranlevUiManager);
        if (lev <= GameDataManager.GetUnlockTrainLev())
        {
            levButton.SetUnlock(true);
            int star = GameDataManager.GetTrainStar(lev);
            if (lev == GameDataManager.GetUnlockTrainLev())
            {
                // The current unlocked level gets the not-passed marker whether or not it already
                // has stars.
                levButton.ShowLevUnlockAndNoPass();
            }
            // Only levels with at least one star get a passed background and a result flag. The
            // background sprite depends on whether the level's chestid is above 0.
            if (star > 0)
            {
                GameLevData gameLevData = GameDataManager.GetTrainLevData(lev);
                if (gameLevData.chestid > 0)
                {
                    levButton.transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath("trainmap/map_1a"), typeof(Sprite)) as Sprite;
                }
                else
                {
                    levButton.transform.GetComponent<Image>().sprite = Resources.Load(UIBaseManager.GetUiSpritePath("trainmap/map_1b"), typeof(Sprite)) as Sprite;
                }

                Image flag = levButton.transform.Find("imgResult").GetComponent<Image>();
                flag.gameObject.SetActive(true);
                // The star count picks the flag sprite. For example, 3 stars gives 9, so "9x" is
                // appended to the resolved path.
                int index1 = 6 + star;
                string path = UIBaseManager.GetUiSpritePath("trainmap/pve_fame_") + index1 + "x";
                flag.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            levButton.SetUnlock(false);
        }
    }


    /// <summary>
    /// Scrolls offsetScrll so the given one-based level's button lines up with the scroll's own
    /// world y. It divides world units by screenScale.y and converts back. For example, scroll y
    /// 100, button y 400 and scale 2 give an offset of 200 - 50 = 150. The scroll then moves down
    /// 300 to -200, leaving the button at 100. A button already below gives a negative offset,
    /// which is clamped to 0, so the map stays put.
    /// </summary>
    private void GotoLevPos(int lev)
    {
        GameObject btnLev = btnLevs.transform.GetChild(lev-1).gameObject;

        Vector3 selfPos = this.offsetScrll.transform.position;
        Vector3 targetPos = btnLev.transform.position;
        Vector3 btnLocalPos=btnLev.transform.localPosition;
        float ypos =selfPos.y  / GameDataManager.screenScale.y;
        float y = targetPos.y / GameDataManager.screenScale.y;
        float offsety = y-ypos;

        if (offsety < 0)
        {
            offsety = 0;
        }
        selfPos.y -= offsety * GameDataManager.screenScale.y;
        this.offsetScrll.transform.position = selfPos;
    }
    void ShowLevUnlock()
    {
        int lev = GameDataManager.GetUnlockTrainLev();
        // Looked up by path from this transform rather than through the public mapBG and btnLevs
        // fields.
        GameObject btns = transform.Find("offsetScrll").Find("mapBG").gameObject;
        flagOffset.gameObject.SetActive(true);
        // Stops the looping bob sequence from an earlier enable, whose target is this transform,
        // before the flag is moved again.
        flagOffset.transform.DOKill();
        if (GameSDKManager.s_instance.isGoogleLogin)
        {
            Image imgHead = flagOffset.transform.Find("flagNopass").Find("imgHead").GetComponent<Image>();
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead);
        }
       GameObject offset= btns.transform.Find("btnLevs").gameObject;
       int index;
       // Level 1 has no previous button, so index equals lev and both lookups hit the first child.
       // Otherwise index is the previous level; for example, lev 5 uses children 4 and 3.
       if (lev <= 1)
       {
           index = lev;
       }
       else
       {
           index = lev - 1;
       }
       GameObject btm =offset.transform.GetChild(lev - 1).gameObject;
       GameObject btmPrev = offset.transform.GetChild(index - 1).gameObject;
       // On fresh progress the flag starts on the previous button and slides to the current one.
       // The chest check runs for the level just passed, and the bob starts at 1.2 seconds, after
       // the one-second slide.
       if (GameDataManager.isNewTraining)
       {
           flagOffset.transform.SetParent(btmPrev.transform, false);
           flagOffset.transform.localPosition = new Vector3(0, 0, 0);
           StartCoroutine(FlagOffsetMoveToDelay(0, btm));
           StartCoroutine(CheckChestEvent(0.2f,index));
           StartCoroutine(ShowYourAreHere(1.2f, flagOffset.gameObject));
       }
       else {
           flagOffset.transform.SetParent(btm.transform, false);
           flagOffset.transform.localPosition = new Vector3(0, 0, 0);
           StartCoroutine(ShowYourAreHere(0.2f, flagOffset.gameObject));
       }
    }
    /// <summary>
    /// Reparents while keeping the world position, so the flag stays where it is, then tweens its
    /// local position to the new parent's origin over one second.
    /// </summary>
    IEnumerator FlagOffsetMoveToDelay(float delay, GameObject father)
    {
        yield return new WaitForSeconds(delay);
        flagOffset.transform.SetParent(father.transform, true);
        UIBaseManager.LocalMoveTo(flagOffset.gameObject, new Vector3(0, 0, 0), 1, Ease.Linear);
        yield break;
    }

    /// <summary>
    /// The parameter shadows the field. The flag bounces 10 units up and back, 0.5 seconds each
    /// way, looping 10000 times. The sequence targets the transform, so DOKill on that transform
    /// stops it.
    /// </summary>
    IEnumerator ShowYourAreHere(float delay,GameObject flagOffset)
    {
        yield return new WaitForSeconds(delay);
        Vector3 pos = flagOffset.transform.localPosition;
        float upY = pos.y + 10;
        float downY = pos.y;
        Image flagNopass = flagOffset.GetComponent<Image>();
        flagNopass.gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        Tween tween1 = flagNopass.transform.DOLocalMoveY(upY, 0.5f).SetEase(Ease.OutQuad);
        Tween tween2 = flagNopass.transform.DOLocalMoveY(downY, 0.5f).SetEase(Ease.InQuad);
        sequence.Append(tween1);
        sequence.Append(tween2);
        sequence.SetTarget(flagNopass.transform);
        sequence.SetLoops(10000);
        yield break; 
    }

    /// <summary>
    /// Here lev is the level just passed, and the chest object is found by the name "chest" plus
    /// that number. If the level has a chest and the object exists, the chest is marked received
    /// and animated, and the ad offer follows 0.3 seconds later. The new-training flag is cleared
    /// in every case, so the grant runs once per new pass.
    /// </summary>
    IEnumerator CheckChestEvent(float delay,int lev)
    {
        yield return new WaitForSeconds(delay);
        GameLevData levData = GameDataManager.GetTrainLevData(lev);
        if (levData.chestid > 0)
        {
            string chestName = "chest" + lev;
            GameObject btns = transform.Find("offsetScrll").Find("mapBG").gameObject;
            GameObject offset = btns.transform.Find("chests").gameObject;
            Transform target = offset.transform.Find(chestName);
            if (target != null)
            {
                ChestDataManager.ReceiveChest(levData.chestid);
                PlayGetChest(target.gameObject, levData.chestid);
                StartCoroutine(ChekHasAdvForDouble(0.3f, levData.chestid));
            }
        }
        GameDataManager.SetNewTrainingFlag(false);
        yield break;
    }
    IEnumerator ChekHasAdvForDouble(float delay, int chestid)
    {
        yield return new WaitForSeconds(delay);
        ChestData chestData = ChestDataManager.GetChest(chestid);
        // Offers the doubling ad using the chest's award types and amounts.
        viewAdvForDouble.CheckHasAdv(chestData.awtype, chestData.award, SDKEventType.viewAdvForDoubleChest);
        yield break; 
    }
    /// <summary>
    /// Scales the chest up to 1.2 over 0.5 seconds and back to 1 over 0.25 seconds. The opened
    /// sprite is swapped in at 0.4 seconds, just before the peak.
    /// </summary>
    void PlayGetChest(GameObject chest,int chestid)
    {
        Image imgchest = chest.GetComponent<Image>();
        float speed = 0.5f;
        Tween tweenScale1 = imgchest.rectTransform.DOScale(1.2f, speed).SetAutoKill().SetEase(Ease.InQuad);
        float speed2 = 0.25f;
        Tween tweenScale2 = imgchest.rectTransform.DOScale(1f, speed2).SetAutoKill().SetEase(Ease.OutQuad);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tweenScale1);
        sequence.Append(tweenScale2);
        sequence.SetAutoKill();
        float delay = speed - 0.1f;
        StartCoroutine(ChestOpenEvent(delay, imgchest,chestid));
    }
    /// <summary>
    /// Swaps in the opened chest sprite, enables the named particle child and then launches the
    /// award flights.
    /// </summary>
    IEnumerator ChestOpenEvent(float delay,Image chest,int chestid)
    {
       yield return new WaitForSeconds(delay);
       //播放开奖音乐
       MusicManager.PlaySoundWithEvent(SoundEvent.reward);
       chest.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("trainmap/map_baox_2"), typeof(Sprite)) as Sprite;
       GameObject chestParticle = chest.transform.Find("tx_gkn_hqjbfaguang").gameObject;
       chestParticle.SetActive(true);
       ShowAward(chestid, chest.gameObject);
		yield break;
    }
    /// <summary>
    /// Pairs award types with amounts by index, stopping at the shorter list's length. Award i
    /// starts at 0.3 times i seconds: an icon spawns at the chest and flies to the top bar's
    /// matching image, and its amount pops at 0.9 times i seconds. The currency display refreshes
    /// after 0.8 seconds for each type, even when no target image exists and nothing flies.
    /// </summary>
    void ShowAward(int chestid,GameObject chest)
    {
        ChestData chestData = ChestDataManager.GetChest(chestid);
        int awardsCount = chestData.awtype.Count;
        if (chestData.award.Count < awardsCount)
        {
            awardsCount = chestData.award.Count;
        }

        for (int i = 0; i < awardsCount; i++)
        {
            float delay = 0.3f * i;
            string awardPath = UIBaseManager.GetAwardPath(chestData.awtype[i]);
            GameObject target = topUiManager.GetConsumablesImage(chestData.awtype[i]);
            StartCoroutine(UIBaseManager.RefreshCurrcencyDelay(topUiManager, 0.8f, chestData.awtype[i]));
            if (target != null)
            {
                GameObject color = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "imgAwarding");
                color.transform.SetParent(target.transform.parent, false);
                color.GetComponent<Image>().sprite = Resources.Load(awardPath, typeof(Sprite)) as Sprite;
                color.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(60, 60);
                color.transform.position = chest.transform.position;
                StartCoroutine(AwardDelay(delay, color, target));
                StartCoroutine(ShowAwardCountDelay(delay * 3, chest, chestData.awtype[i], chestData.award[i]));
            }
        }
    }
    IEnumerator ShowAwardCountDelay(float delay, GameObject chest, AwardType Type, int award)
    {
        yield return new WaitForSeconds(delay);
        // The amount label rises from 120 units right of the chest and is destroyed after 1.5
        // seconds.
        Vector3 initPos = new Vector3(120, 0, 0);
        Image btmTicket = UIBaseManager.AwardPromMoveUp(chest.transform, 75, Type, award, initPos);
        StartCoroutine(UIBaseManager.DestroyObjDelay(1.5f, btmTicket.gameObject));
        yield break; 
    }

    IEnumerator AwardDelay(float delay, GameObject srcObj, GameObject targetObj)
    {
        yield return new WaitForSeconds(delay);
        UIBaseManager.FlyToTargetObj(srcObj, targetObj,this);
       yield break; 
    }

    /// <summary>
    /// Chest child names are read as five characters followed by a level number; for example,
    /// "chest7" gives level 7, matching the names CheckChestEvent builds. The loop stops at the
    /// first child without a positive number, or whose level has chestid -1, so later children keep
    /// their current sprites. The received state comes from a bitmap indexed by chestid - 1.
    /// </summary>
    void InitChests()
    {
        GameObject btns = transform.Find("offsetScrll").Find("mapBG").gameObject;
        GameObject offset = btns.transform.Find("chests").gameObject;
        for (int i = 0; i < offset.transform.childCount; i++)
        {
            GameObject curFramGo = offset.transform.GetChild(i).gameObject;
            string name = curFramGo.name;
            string tmp = name.Substring(5);
            int index = 0;
            if (!int.TryParse(tmp, out index))
            {
                index = 0;
            }
            if (index <= 0)
            {
                break;
            }
            GameLevData levData = GameDataManager.GetTrainLevData(index);
            if (levData.chestid == -1)
            {
               break;
            }
            string path = UIBaseManager.GetUiSpritePath("trainmap/");
            if (ChestDataManager.GetChestReceiveBitMap(levData.chestid - 1))
            {
                path += "map_baox_2";
            }
            else
            {
                path += "map_baox_1";
            }
            curFramGo.GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }
    }
}
