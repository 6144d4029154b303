/*
 * Shows the results panel at the end of a training level. On the first enable it picks the success
 * or failure layout from GameLevTargetManager.result. It fills in the score, experience and award
 * text, then animates the pieces in on a timed coroutine using DOTween. InitElem must run before
 * RefreshFinishData and ShowFinish, because it caches the child widgets and the start and end
 * positions those two use. All level state is read from static managers. The public methods at the
 * end return to the menu, reload the level through the loading scene, or advance to the next
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrainFinishManager : MonoBehaviour
{
    public GameObject SuccessElem;
    public GameObject FailedElem;
    /// <summary>
    /// Its children act only as position templates: their local positions are where the animated
    /// widgets start before sliding in. It also holds the menu button shared by both layouts.
    /// </summary>
    public GameObject publicElem;
    public Image palMask;

    public TryEquipPush tryEquipPush;

    Image imgBtmResult;
    Image imgTable;
    Text txtScoreDesc;

    Image imgResult;
    Image imgAwardFlag;

    Button btnMenu;
    Button btnRetry;
    Button btnNext;

    /// <summary>
    /// Start positions come from publicElem's children and end positions from the active layout's
    /// children as placed in the scene.
    /// </summary>
    Vector3 posStartResult;
    Vector3 posEndResult;

    Vector3 posStartTable;
    Vector3 posEndTable;

    Vector3 posStartScore;
    Vector3 posEndScore;

    /// <summary>
    /// Guards StartProc so setup and the intro animation happen only on the first enable, not on
    /// later re-enables.
    /// </summary>
    bool isInit = false;

    private void StartProc()
    {
        if (isInit == false)
        {
            isInit = true;
            UIBaseManager.UiInit(palMask);
            InitElem();
            RefreshFinishData();
            ShowFinish();
        }
    }

    void OnEnable()
    {
        StartProc();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIBaseManager.EspaseProc();
        }

    }

    /// <summary>
    /// Only the branch matching the result looks up its own button, so btnNext is set only on
    /// success and btnRetry only on failure. ShowButtonStep relies on that pairing.
    /// </summary>
    private void InitElem()
    {
        if (GameLevTargetManager.result)
        {
            StartCoroutine(MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.finishAndWin));
            SuccessElem.SetActive(true);
            FailedElem.SetActive(false);
            imgBtmResult = SuccessElem.transform.Find("imgBtmResult").GetComponent<Image>();
            imgTable = SuccessElem.transform.Find("imgTable").GetComponent<Image>();
            txtScoreDesc = SuccessElem.transform.Find("txtScoreDesc").GetComponent<Text>();
            btnNext = SuccessElem.transform.Find("btnNext").GetComponent<Button>();
            btnNext.gameObject.SetActive(false);
            // The next button stays visible but is not clickable once the current level has
            // reached the total, for example level 10 of 10.
            if (GameDataManager.curTrainLevel >= GameDataManager.totalTrainLevel)
            {
                btnNext.interactable = false;
            }
            else
            {
                btnNext.interactable = true;
            }
            
            imgResult = SuccessElem.transform.Find("imgResult").GetComponent<Image>();
            // This local hides the field of the same name. The field is assigned in
            // RefreshFinishData, and ShowResultStep2 reads it from there.
            Image imgAwardFlag = SuccessElem.transform.Find("imgAwardFlag").GetComponent<Image>();
            imgAwardFlag.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.finishAndLose));
            SuccessElem.SetActive(false);
            FailedElem.SetActive(true);
            imgBtmResult = FailedElem.transform.Find("imgBtmResult").GetComponent<Image>();
            imgTable = FailedElem.transform.Find("imgTable").GetComponent<Image>();
            txtScoreDesc = FailedElem.transform.Find("txtScoreDesc").GetComponent<Text>();
            btnRetry = FailedElem.transform.Find("btnRetry").GetComponent<Button>();
            btnRetry.gameObject.SetActive(false);
            imgResult = FailedElem.transform.Find("imgResult").GetComponent<Image>();
        }
        imgResult.gameObject.SetActive(false);

        btnMenu = publicElem.transform.Find("btnMenu").GetComponent<Button>();
        btnMenu.gameObject.SetActive(false);

        posStartResult = publicElem.transform.Find("imgBtmResult").localPosition;
        posStartTable = publicElem.transform.Find("imgTable").localPosition;
        posStartScore = publicElem.transform.Find("txtScoreDesc").localPosition;
        // End positions must be read before the next lines move each widget to its start position,
        // or the target would be lost.
        posEndResult = imgBtmResult.transform.localPosition;
        posEndTable = imgTable.transform.localPosition;
        posEndScore = txtScoreDesc.transform.localPosition;

        imgBtmResult.transform.localPosition = posStartResult;
        imgTable.transform.localPosition = posStartTable;
        txtScoreDesc.transform.localPosition = posStartScore;


    }

    /// <summary>
    /// Success grants GameConfig.expTrain, doubled on a first pass. For example, 50 becomes 100.
    /// Failure grants 30% truncated to an int, so 50 gives 15.
    /// </summary>
    private void RefreshFinishData()
    {
        GameLevData gameLevData = GameDataManager.GetGameLevData();
        Text txtTotalScore;
        int exp;
        if (GameLevTargetManager.result)
        {
            txtTotalScore = SuccessElem.transform.Find("txtScoreDesc").Find("txtScore").GetComponent<Text>();
            exp = GameConfig.expTrain;
            if (GameDataManager.isTrainNewPass)
            {
                exp = exp * 2;
            }
            int award = GameLevTargetManager.award;
            Text txtAward = imgTable.transform.Find("imgAwardGold").Find("txtGold").GetComponent<Text>();
            txtAward.text = award.ToString();
            imgAwardFlag = SuccessElem.transform.Find("imgAwardFlag").GetComponent<Image>();
            // The sprite index is 6 plus the star count, so three stars load the prefix from
            // GetUiSpritePath followed by 9 and "d".
            int insIndex = 6 + GameLevTargetManager.starCount;
            string resPath = UIBaseManager.GetUiSpritePath("trainfinish/pve_fame_") + insIndex + "d";
            imgAwardFlag.overrideSprite = Resources.Load(resPath, typeof(Sprite)) as Sprite;
        }
        else
        {
            txtTotalScore = FailedElem.transform.Find("txtScoreDesc").Find("txtScore").GetComponent<Text>();

            // Shows the pass thresholds of the first three level targets in imgPass1 to imgPass3.
            // This needs gameTargetList to hold at least three entries.
            for (int i = 1; i <= 3; i++)
            {
                string strPassScoreName = "imgPass" + i;
                Text txtPassScore = imgTable.transform.Find(strPassScoreName).Find("txtScore").GetComponent<Text>();
                txtPassScore.text = gameLevData.gameTargetList[i - 1].passData.ToString();
            }

            exp = (int)(GameConfig.expTrain * 0.3f);
        }
        Text txtExp = imgTable.transform.Find("imgAwardExp").Find("txtExp").GetComponent<Text>();
        txtExp.text = exp.ToString();
        txtTotalScore.text = RingsManager.totalScore.ToString();
    }

    private void ShowFinish()
    {
        StartCoroutine(ShowSuccessStepByStep());
    }

    /// <summary>
    /// Timeline: after 0.1s the score and table slide, 0.3s later the result bar slides, and 0.3s
    /// after that the stamp scales in. One frame later the guide or the equipment push may open,
    /// and after a further 0.5s the buttons appear.
    /// </summary>
    IEnumerator ShowSuccessStepByStep()
    {
        yield return new WaitForSeconds(0.1f);
        ShowScoreStep();
        yield return new WaitForSeconds(0.3f);
        ShowResultStep1();
        yield return new WaitForSeconds(0.3f);
        ShowResultStep2();
        yield return null;
        //新手引导1-3
        if (GameDataManager.curTrainLevel == 3
            && GameLevTargetManager.result
            && GameDataManager.isGuidClassic == 0)
        {
            // The classic-mode guide opens only after winning training level 3 while isGuidClassic
            // is still 0.
            GuidClassic();
        }
        else if (!GameEventManager.CheckHasEvent(GameEventType.levup, this.GetComponent<LevelUpSubscriber>())
            && (!GameLevTargetManager.result))

        {

            // On failure, the equipment push is offered only when no level-up event is pending for
            // this object's LevelUpSubscriber, so the two popups do not stack.
            tryEquipPush.CheckPush();
        }
        yield return new WaitForSeconds(0.5f);
        ShowButtonStep();
        yield break;
    }

    void GuidClassic()
    {
        //新手章节1
        UIBaseManager.PushNewBorder("palClassicGuid", this.transform.parent, BorderShowMode.scaleUp, null);
    }

    private void ShowScoreStep()
    {
        // Only Y is tweened, so these widgets keep the X of their start position. imgBtmResult
        // below tweens only X and keeps its start Y.
        txtScoreDesc.rectTransform.DOLocalMoveY(posEndScore.y, 0.3f);
        imgTable.rectTransform.DOLocalMoveY(posEndTable.y, 0.3f);
    }
    private void ShowResultStep1()
    {
        imgBtmResult.rectTransform.DOLocalMoveX(posEndResult.x, 0.3f);
        
    }
    private void ShowResultStep2()
    {
        // The stamp starts at double size and shrinks to normal with an overshooting ease for a
        // slam effect.
        imgResult.gameObject.SetActive(true);
        imgResult.rectTransform.localScale = new Vector3(2, 2, 1);
        Tween scale = imgResult.rectTransform.DOScale(new Vector3(1, 1, 1), 0.3f);
        scale.SetEase(Ease.InOutBack);
        scale.SetAutoKill();
        if (GameLevTargetManager.result)
        {
            imgAwardFlag.gameObject.SetActive(true);
            string strResContainer = "tx_gkjs_jbshanguang_";
            // The glow child's suffix depends on the star count. Any count other than 3 or 2,
            // including 0, falls through to the "tong" variant.
            if(GameLevTargetManager.starCount == 3)
            {
                strResContainer += "jin";
            }else if(GameLevTargetManager.starCount == 2)
            {
                strResContainer += "yin";
            }
            else
            {
                strResContainer += "tong";
            }
            imgAwardFlag.transform.Find(strResContainer).gameObject.SetActive(true);
            imgAwardFlag.rectTransform.localScale = new Vector3(2, 2, 1);
            Tween flagScale = imgAwardFlag.rectTransform.DOScale(new Vector3(1, 1, 1), 0.3f);
            flagScale.SetEase(Ease.InOutBack);
            flagScale.SetAutoKill();
            MusicManager.PlaySoundWithEvent(SoundEvent.winTrainCup);
        }

    }
    private void ShowButtonStep()
    {
        btnMenu.gameObject.SetActive(true);
        if (GameLevTargetManager.result)
        {
            btnNext.gameObject.SetActive(true);
        }
        else
        {
            btnRetry.gameObject.SetActive(true);
            // Retry is shown but disabled when strenth is zero or below.
            if (GameDataManager.strenth <= 0)
            {
                btnRetry.interactable = false;
            }
        }
    }

    public void BackToMenu()
    {
        UIBaseManager.BackAndHideCvs();
    }

    /// <summary>
    /// Drops this UI and clears the target data before reloading through the loading scene, so the
    /// replay starts from fresh targets.
    /// </summary>
    public void RetryGame()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        UIBaseManager.RemoveCurUI();
        GameLevTargetManager.ResetTargetData();
        string loading = "loading";
        SceneOperator.GotoScene(loading);
    }

    public void GoNextLev()
    {
        // The level index is advanced before the reset and the return, so whatever screen is shown
        // next sees the new level.
        GameDataManager.curTrainLevel++;
        GameLevTargetManager.ResetTargetData();
        UIBaseManager.BackAndHideCvs(true);
    }

    

}
