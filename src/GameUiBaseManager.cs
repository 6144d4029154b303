/*
 * Base MonoBehaviour for an archery game's in-match UI, holding the shared logic that
 * scene-specific UI managers build on through empty virtual hooks (pause, resume, game over, back,
 * prize display). It spawns short-lived score labels on cvsGame, tracks whether a UI button is
 * held through isGameUiClick, and shows trial-equipment countdown panels under TryEquips. It also
 * shows the target distance with a warning when bow power is too low, and runs the three
 * consumable prop buttons (bullseye, no wind, zoom). A prop button spends one unit through
 * GameDataManager, sets a flag and usage counter on gameControl, and stays disabled until the
 * matching Restore method re-enables or hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class GameUiBaseManager : MonoBehaviour 
{
    /// <summary>
    /// game sence init
    /// </summary>
    public GameSenceInitor gameSenceInitor;
    /// <summary>
    /// top UI Manager
    /// </summary>
    public TopUiManager topUi;

    public Button btnPauseGame;
    /// <summary>
    /// Flag whether the game UI on clicked
    /// </summary>
    public bool isGameUiClick = false;

    /// <summary>
    /// Scene manager game object
    /// </summary>
    public GameObject gameController;
    public Image panelMask;

    public Button btnContinue;

    public EnvironmentManager environmentManager;
    public GameObject TryEquips;
    public GameInput.AcheryVirtualJoy virualJoy;
    public GameObject btmDistance;
    public GameObject palPropBuy;
    protected GameObject cvsGame;
    protected GameObject palPause;
    public GameControl gameControl;


    protected Vector2 sizeScreen;
    protected Vector3 initPausePos;

    public bool isPause = false;
    /// <summary>
    /// Latches after the first looping jump animation starts in PowerProomJump, so at most one
    /// endless sequence runs per instance; nothing in this class clears it.
    /// </summary>
    protected bool isPowerProm = false;
    /// <summary>
    /// Latches the first time ResetDistanceShow finds power insufficient, so PowerNotEnoughProm is
    /// started only once; nothing in this class clears it.
    /// </summary>
    protected bool isDistProm = false;

    public GiftChange giftChange;
    public BottleChange bottleChange;
    public GameObject palGameProp;
    public Button btnBullEye;
    public Button btnNoWind;
    public Button btnBoomin;
    public GameObject tips;
    protected bool isShowNative = false;
    protected bool isCancleNative = false;
    
    #region base logic

    protected virtual void AwakeProc()
    {
    }

    protected virtual void StartProc()
    {
    }

    

    protected virtual void LoadSelfHead()
    {
    }

    protected virtual void LoadGameBorder()
    {
    }

    /// <summary>
    /// Starts a coroutine, so the label appears at least one frame later rather than inside the
    /// caller's frame.
    /// </summary>
    public virtual void showPoint(int realScore, bool isSpecial = false)
    {
        StartCoroutine(ShowPointsProcess(realScore,isSpecial));
    }

    IEnumerator ShowPointsProcess(int realScore,bool isSpecial = false)
    {
        yield return null;

        // Three outcomes: above 10 with isSpecial gives a "N Point" text (e.g. 12 gives "12
        // Point", removed after 1s); above 10 without it gives the bullseye image (removed after
        // 1.2s); 10 or less gives "N Point", or "MISS" for 0 and below (removed after 2s).
        if (realScore > 10)
        {
            if (isSpecial)
            {
                string tempTxtPoint = realScore + " Point";
                Image imgPoint = UIBaseManager.TextBtmMoveUp("imgPoint", cvsGame.transform, 100, tempTxtPoint, 0.3f);
                StartCoroutine(RemoveGmoDelay(imgPoint.gameObject, 1f));
            }
            else
            {
                Image imgBulleye = UIBaseManager.ImageScaleOut("bulleye", cvsGame.transform, 100, 0.3f);
                StartCoroutine(RemoveGmoDelay(imgBulleye.gameObject, 1.2f));
            }
        }
        else
        {
            string tempTxtPoint;
            if (realScore > 0)
            {
                tempTxtPoint = realScore + " Point";
            }
            else
            {
                tempTxtPoint = "MISS";
            }
            Image imgPoint = UIBaseManager.TextBtmMoveUp("imgPoint", cvsGame.transform, 100, tempTxtPoint, 0.5f);
            StartCoroutine(RemoveGmoDelay(imgPoint.gameObject, 2));
        }
    }

    /// <summary>
    /// Removes the GMO delay.
    /// </summary>
    /// <returns>The GMO delay.</returns>
    /// <param name="gameObject">Game object.</param>
    /// <param name="delaytime">Delaytime.</param>
    IEnumerator RemoveGmoDelay(GameObject gameObject, float delaytime)
    {
        // The object is destroyed only after the wait, so its spawn animation can finish; this
        // coroutine stops if this component is disabled or destroyed first.
        yield return new WaitForSeconds(delaytime);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// pauses the game.
    /// </summary>
    protected virtual void pauseGame()
    {


    }

    /// <summary>
    /// resume the game.
    /// </summary>
    protected virtual void ResumeGame()
    {


    }

    /// <summary>
    /// SetUpdate(true) makes the 0.3s InBack tween run independently of Time.timeScale, so it still
    /// plays while the game is paused by scaling time.
    /// </summary>
    protected void MoveToTop(GameObject ui, float endY)
    {
        RectTransform palMove = ui.GetComponent<RectTransform>();
        Tween tweenMove = palMove.DOLocalMoveY(endY, 0.3f, false);
        tweenMove.SetUpdate(true);
        tweenMove.SetEase(Ease.InBack);
    }

    /// <summary>
    /// Same as MoveToTop but always to local Y 0, over 0.5s with OutBack overshoot, also
    /// independent of time scale.
    /// </summary>
    protected void MoveToCenter(GameObject ui)
    {
        RectTransform palMove = ui.GetComponent<RectTransform>();
        float endY = 0;
        Tween tweenMove = palMove.DOLocalMoveY(endY, 0.5f, false);
        tweenMove.SetUpdate(true);
        tweenMove.SetEase(Ease.OutBack);

    }

    /// <summary>
    /// Only the alpha changes (to about 0.65); the mask's RGB is kept from its current color.
    /// </summary>
    protected void DarkBackgroud(Image palMask)
    {
        Color colorImg = palMask.color;
        colorImg.a = 0.6509804f;
        palMask.color = colorImg;
    }

    protected void LightBackgroud(Image palMask)
    {
        Color colorImg = palMask.color;
        colorImg.a = 0;
        palMask.color = colorImg;
    }

    protected void ButtonClicked()
    {
        isGameUiClick = true;
    }

    protected void CancelButtonClicked()
    {
        isGameUiClick = false;
    }

    #endregion

    public virtual void OverGame()
    {
    }

    #region button clicked

    /// <summary>
    /// Press-down only raises the flag; the pause itself waits for ClickBtnPauseEnd.
    /// </summary>
    public virtual void ClickBtnPauseBegan()
    {
        ButtonClicked();
    }

    /// <summary>
    /// Clears the held flag before pausing, then plays the fly-in sound and calls the overridable
    /// pauseGame hook.
    /// </summary>
    public virtual void ClickBtnPauseEnd()
    {
        CancelButtonClicked();
        MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyIn);
        pauseGame();
    }

    public virtual void ClickBtnResumeEnd()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.borderFlyOut);
        CancelButtonClicked();
        ResumeGame();
    }

    public virtual void ClickBtnGoLogo()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.back);
        BackUiLayer();
    }

    public virtual void BackUiLayer()
    {
    }
    #endregion

    #region Event Tools

    /// <summary>
    /// Walks enum values 1 to 3 by int cast. For each type whose trial timer needs a refresh, it
    /// either marks an expired trial, or shows the panel, counts it and starts the expiry checker
    /// with this as the target. TryEquips is hidden only when nothing was counted.
    /// </summary>
    protected void CheckIsTryEquip()
    {
        if(TryEquips == null)
        {
            return;
        }

        int tempCountAll = 0;
        for (int i = 1; i < 4; i++)
        {
            EquipType eType = (EquipType)i;

            if(CDManager.IsNeedRefreshEquipTryTime(eType))
            {
                if(CDManager.IsEquipTryExpire(eType))
                {
                    EquipDataManager.ChangeRecommandStatus(eType, EquipRecomStatus.expired);
                }
                else
                {
                    // Types other than bow and arrow still add to tempCountAll here, although
                    // SetEquipTryBorder returns early for them and shows nothing.
                    SetEquipTryBorder(eType);
                    tempCountAll++;
                    StartCoroutine(UIBaseManager.CheckTryTimeExpired(0.5f, eType, this));
                }
            }
        }

        if (tempCountAll == 0)
        {
            TryEquips.gameObject.SetActive(false);
        }
    }

   
    

    /// <summary>
    /// Recomputes the remaining trial time and rewrites the countdown text; only bow and arrow have
    /// panels, other types return at once.
    /// </summary>
    void RefreshTrySurlusTime(EquipType type)
    {
        Image imgTryBorder;
        if (type == EquipType.bow)
        {
            imgTryBorder = TryEquips.transform.Find("palTryEquipBow").GetComponent<Image>();
        }
        else if (type == EquipType.arrow)
        {
            imgTryBorder = TryEquips.transform.Find("palTryEquipArrow").GetComponent<Image>();
        }
        else
        {
            return;
        }

        Text txtTime = imgTryBorder.transform.Find("txtCutdown").GetComponent<Text>();
        float tempTime = CDManager.CalEquipTrySurplusTime(type);
        txtTime.text = CDManager.TransToMSDataTime(tempTime);
    }

    void HideTrySurlusTime(EquipType type)
    {
        Image imgTryBorder;
        if (type == EquipType.bow)
        {
            imgTryBorder = TryEquips.transform.Find("palTryEquipBow").GetComponent<Image>();
        }
        else if (type == EquipType.arrow)
        {
            imgTryBorder = TryEquips.transform.Find("palTryEquipArrow").GetComponent<Image>();
        }
        else
        {
            return;
        }

        // Slides the panel left by exactly its own width over 0.5s without deactivating it, e.g.
        // x=0 with width 200 ends at x=-200.
        Vector3 toPos = imgTryBorder.transform.localPosition;
        toPos.x -= imgTryBorder.rectTransform.rect.width;
        UIBaseManager.LocalMoveTo(imgTryBorder.gameObject , toPos, 0.5f, Ease.Linear);
    }

    /// <summary>
    /// Sets the equip try border.
    /// </summary>
    protected void SetEquipTryBorder(EquipType type)
    {
        Image imgTryBorder;
        if (type == EquipType.bow)
        {
            imgTryBorder = TryEquips.transform.Find("palTryEquipBow").GetComponent<Image>();
        }
        else if (type == EquipType.arrow)
        {
            imgTryBorder = TryEquips.transform.Find("palTryEquipArrow").GetComponent<Image>();
        }
        else
        {
            return;
        }

        imgTryBorder.gameObject.SetActive(true);
        EquipData tryEquipData = EquipDataManager.GetRecommendEquip(type);
        if (tryEquipData != null)
        {
            Image img = imgTryBorder.transform.Find("imgEquip").GetComponent<Image>();
            string path = UIBaseManager.GetUiSpritePath("EquipShop/");
            path += tryEquipData.itemPath;
            img.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }
        Text txtTime = imgTryBorder.transform.Find("txtCutdown").GetComponent<Text>();
        float tempTime = CDManager.CalEquipTrySurplusTime(type);
        txtTime.text = CDManager.TransToMSDataTime(tempTime);
    }

    /// <summary>
    /// Expiry callback: marks the trial expired first, then slides its panel off screen.
    /// </summary>
    public void TryEquipExpiredCallback(EquipType type)
    {
        EquipDataManager.ChangeRecommandStatus(type, EquipRecomStatus.expired);
        HideTrySurlusTime(type);
    }

    public void TryEquipRefreshCallback(EquipType type)
    {
        RefreshTrySurlusTime(type);
    }

    #endregion

    #region distance

    /// <summary>
    /// Gets the show dist.
    /// </summary>
    /// <returns>The show dist.</returns>
    /// <param name="distance">Distance.</param>
    protected int GetShowDistance(float distance)
    {
        // Maps world distance to displayed metres, stretched four times around 10: 12.5 gives
        // 10+10=20, 10 gives 10, 8 gives 2. Mathf.RoundToInt rounds halves to even, so 10.125
        // (0.5) gives 10.
        return 10 + Mathf.RoundToInt((distance - 10) * 4);
    }

    /// <summary>
    /// Returns null here, and ResetDistanceShow dereferences the result at once, so a derived class
    /// must override this before ResetDistanceShow is called.
    /// </summary>
    protected virtual GameObject GetGameDataBorder()
    {
        return null;
    }

    /// <summary>
    /// Resets the dist.
    /// </summary>
    /// <param name="distance">Distance.</param>
    public virtual void ResetDistanceShow(float distance)
    {
        // btmDistance is re-resolved from the current border on every call, so the help toggles
        // below act on the latest one.
        btmDistance = GetGameDataBorder().transform.Find("btmDistance").gameObject;
        Text txtDist = btmDistance.transform.Find("txtDistanceData").GetComponent<Text>();
        txtDist.text = GetShowDistance(distance).ToString() + "m";

        GameObject btmPower = btmDistance.transform.Find("btmPower").gameObject;
        EquipData equip = EquipDataManager.GetCurEquipData(EquipType.bow);
        // Enough power shows the distance in yellow and hides the warning. Otherwise the distance
        // turns red and the warning shows with the required power as a truncated percentage, e.g.
        // a limit of 0.756 gives 75%.
        if (EquipDataManager.IsPowerEnough(distance))
        {
            txtDist.color = new Color(1, 1, 0);
            btmPower.SetActive(false);
        }
        else
        {
            txtDist.color = new Color(1, 0, 0);
            btmPower.SetActive(true);
            if (!isDistProm)
            {
                isDistProm = true;
                StartCoroutine(PowerNotEnoughProm(1, btmPower.GetComponent<Image>()));
            }
            float temp = EquipDataManager.GetPowerLimit(distance);
            Text txtProp = btmPower.transform.Find("imgPowerNotEnough").Find("txtRequire").GetComponent<Text>();
            txtProp.text = "需要:" + (int)(temp*100) +"%";

            // Drops the warning 200 down and enlarges it to 1.2; PowerNotEnoughProm later moves it
            // back up 200 and to scale 1, so the two offsets pair up.
            btmPower.transform.localPosition += new Vector3(0, -200, 0);
            btmPower.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }

    /// <summary>
    /// After the delay, the up target is the warning's position at that moment plus 200. The
    /// sequence idles 3s, moves 0.5s, then scales 0.5s, ending 4s after it is built. That is when
    /// PowerProomJump's 4s wait also ends.
    /// </summary>
    protected IEnumerator PowerNotEnoughProm(float delay, Image btmPower)
    {
        yield return new WaitForSeconds(delay);
        Vector3 toPos = btmPower.transform.localPosition + new Vector3(0, 200, 0);
        Tween twMoveup = btmPower.rectTransform.DOLocalMoveY(toPos.y,0.5f,false);
        Tween twScale = btmPower.transform.DOScale(new Vector3(1f, 1, 1), 0.5f);
        Sequence s = DOTween.Sequence();
        s.AppendInterval(3);
        s.Append(twMoveup);
        s.Append(twScale);
        StartCoroutine(PowerProomJump(4, btmPower));
    }

    /// <summary>
    /// Bounces the warning twice, 20 down and back at 0.12s per leg (0.48s), rests 5s and repeats
    /// forever. The rest position is sampled when the wait ends.
    /// </summary>
    IEnumerator PowerProomJump(float delay, Image btmPower)
    {
        yield return new WaitForSeconds(delay);
        if (!isPowerProm)
        {
            isPowerProm = true;
            Vector3 retPos = btmPower.transform.localPosition;
            Vector3 lowVec = retPos;
            lowVec.y -= 20;
            Tween tw1 = btmPower.rectTransform.DOLocalMoveY(lowVec.y, 0.12f, false);
            Tween tw2 = btmPower.rectTransform.DOLocalMoveY(retPos.y, 0.12f, false);
            Tween tw3 = btmPower.rectTransform.DOLocalMoveY(lowVec.y, 0.12f, false);
            Tween tw4 = btmPower.rectTransform.DOLocalMoveY(retPos.y, 0.12f, false);
            Sequence s = DOTween.Sequence();
            s.Append(tw1);
            s.Append(tw2);
            s.Append(tw3);
            s.Append(tw4);
            s.AppendInterval(5);
            s.SetLoops(-1);
        }
    }

    /// <summary>
    /// Relies on btmDistance already pointing at a border containing imgProm, as set by
    /// ResetDistanceShow or the inspector.
    /// </summary>
    public void ClickDistanceHelp()
    {
        CancelButtonClicked();
        btmDistance.transform.Find("imgProm").gameObject.SetActive(true);
    }

    public void ClickCloseDistanceHelp()
    {
        CancelButtonClicked();
        btmDistance.transform.Find("imgProm").gameObject.SetActive(false);
    }
    #endregion

    #region  other

    /// <summary>
    /// Generic press-down used by the prop buttons below; pairs with ClickBtnCancel.
    /// </summary>
    public virtual void ClickBtnBegan()
    {
        ButtonClicked();
    }

    public virtual void ClickBtnCancel()
    {
        CancelButtonClicked();
    }

    public virtual void BeginGame()
    {
        CancelButtonClicked();
    }

    public virtual void FinishPassTargetGame()
    {

    }

    public virtual void RefreshArrowCountUi(){}

    public virtual void ShowPassTarget(int index , int order = 0){}
    public virtual void ShowFinishTrainProc(){}

    public virtual void ShowHitErrorGift()
    {

    }
    public virtual void ShowHitErrorBottle() 
    {

    }

    /// <summary>
    /// The "+500" label is removed with Destroy's own 2s delay rather than the RemoveGmoDelay
    /// coroutine.
    /// </summary>
    public virtual void ShowNoPrize()
    {
        Image prizeImg = UIBaseManager.TextBtmMoveUp("BtmEmptyGift", cvsGame.transform, 100, "+500", 0.5f);
        GameObject.Destroy(prizeImg.gameObject, 2f);
    }

    public virtual void ShowPrize(PrizeInfo prizeInfo)
    {

    }
    #endregion

    #region click button fuc

    /// <summary>
    /// Holding a prop button shows its hint (btmProm); releasing or cancelling hides it again.
    /// </summary>
    public virtual void ClickBtnBulleyeBegan()
    {
        ClickBtnBegan();
        btnBullEye.transform.Find("btmProm").gameObject.SetActive(true);
    }
    public virtual void ClickBtnBulleyeCancle()
    {
        ClickBtnCancel();
        btnBullEye.transform.Find("btmProm").gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns while the effect is already active, so only one use runs at a time. Success freezes
    /// the target's movement, counts the use, locks the button until RestoreBullEyeClick and
    /// reports the use. Any failure from ChangeProp opens the store for this prop.
    /// </summary>
    public virtual void ClickBtnBulleye()
    {
        CancelButtonClicked();
        btnBullEye.transform.Find("btmProm").gameObject.SetActive(false);
        if (gameControl.isBullEye)
        {
            return;
        }
        MusicManager.PlaySoundWithEvent(SoundEvent.excting);
        if (GameDataManager.ChangeProp(GamePropType.bullseye, -1))
        {
            gameControl.isBullEye = true;
            gameControl.bridleManager.movement.GetComponent<TargetMovement>().PauseMove();
            gameControl.bullEyeUsingCount++;
            btnBullEye.interactable = false;
            btnBullEye.transform.Find("imgEffecting").gameObject.SetActive(true);
            btnBullEye.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.bullseye).ToString();
            UmengTrack.SendUsePropToUmeng(GamePropType.bullseye);
        }
        else
        {
            ShowPropStroeBorder(GamePropType.bullseye);
        }
    }

    /// <summary>
    /// Updates only the count label of the given prop; any other type does nothing.
    /// </summary>
    public void RefreshPropCount(GamePropType type)
    {
        if (type == GamePropType.bullseye)
        {
            btnBullEye.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.bullseye).ToString();
        }
        else if (type == GamePropType.nowind)
        {
            btnNoWind.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.nowind).ToString();

        }
        else if (type == GamePropType.roomin)
        {
            btnBoomin.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.roomin).ToString();
        }
    }

    /// <summary>
    /// Pushes the store border first, then initialises its PropStore with the wanted prop and the
    /// game controller.
    /// </summary>
    public void ShowPropStroeBorder(GamePropType type)
    {
        UIBaseManager.PushBorder("palPropBuy" , BorderShowMode.scaleUp);
        palPropBuy.transform.GetComponent<PropStore>().init(type, gameControl);
    }

    public void HidePropStroeBorder()
    {
        UIBaseManager.PopBorder( );
    }

    public virtual void ClickBtnNoWindBegan()
    {
        ClickBtnBegan();
        btnNoWind.transform.Find("btmProm").gameObject.SetActive(true);
    }
    public virtual void ClickBtnNoWindCancle()
    {
        ClickBtnCancel();
        btnNoWind.transform.Find("btmProm").gameObject.SetActive(false);
    }
    /// <summary>
    /// Same flow as the bullseye prop, but the wind is cleared through gameControl's environment
    /// manager, not this class's environmentManager field.
    /// </summary>
    public void ClickBtnNoWind()
    {
        CancelButtonClicked();
        if (gameControl.isNoWind)
        {
            return;
        }
        MusicManager.PlaySoundWithEvent(SoundEvent.excting);
        if (GameDataManager.ChangeProp(GamePropType.nowind, -1))
        {
            gameControl.isNoWind = true;
            btnNoWind.interactable = false;
            gameControl.nowindUsingCount++;
            btnNoWind.transform.Find("imgEffecting").gameObject.SetActive(true);
            btnNoWind.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.nowind).ToString();
            gameControl.environmentManager.SetNoWind();
            UmengTrack.SendUsePropToUmeng(GamePropType.nowind);
        }
        else
        {
            ShowPropStroeBorder(GamePropType.nowind);
        }
    }

    public virtual void ClickBtnBoomInBegan()
    {
        ClickBtnBegan();
        btnBoomin.transform.Find("btmProm").gameObject.SetActive(true);
    }
    public virtual void ClickBtnBoomInCancle()
    {
        ClickBtnCancel();
        btnBoomin.transform.Find("btmProm").gameObject.SetActive(false);
    }
    /// <summary>
    /// Same flow as the other props, with no extra game effect applied here beyond setting
    /// gameControl.isBoomin.
    /// </summary>
    public void ClickBtnBoomIn()
    {
        CancelButtonClicked();
        if (gameControl.isBoomin)
        {
            return;
        }
        MusicManager.PlaySoundWithEvent(SoundEvent.excting);

        if (GameDataManager.ChangeProp(GamePropType.roomin, -1))
        {
            gameControl.isBoomin = true;
            btnBoomin.interactable = false;
            gameControl.boominUsingCount++;
            btnBoomin.transform.Find("imgEffecting").gameObject.SetActive(true);
            btnBoomin.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.roomin).ToString();
            UmengTrack.SendUsePropToUmeng(GamePropType.roomin);
        }
        else
        {
            ShowPropStroeBorder(GamePropType.roomin);
        }
    }

    /// <summary>
    /// The bullseye limit rises by one when gameControl allows an extra use. With a base limit of 2
    /// and the bonus, 3 uses hide the button for good, while 2 uses re-enable it and clear the
    /// effect marker.
    /// </summary>
    public void RestoreBullEyeClick()
    {
        int propLimit = GameDataManager.GetPropLimit(GamePropType.bullseye);
        if (gameControl.CheckAddBullEye())
        {
            propLimit++;
        }
        if (gameControl.bullEyeUsingCount >= propLimit)
        {
            btnBullEye.gameObject.SetActive(false);
        }
        else
        {
            btnBullEye.interactable = true;
            btnBullEye.transform.Find("imgEffecting").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the button once uses reach the limit; otherwise re-enables it for another use.
    /// </summary>
    public void RestoreNoWindClick()
    {
        if (gameControl.nowindUsingCount >= GameDataManager.GetPropLimit(GamePropType.nowind))
        {
            btnNoWind.gameObject.SetActive(false);
        }
        else
        {
            btnNoWind.interactable = true;
            btnNoWind.transform.Find("imgEffecting").gameObject.SetActive(false);
        }
    }
    public void RestoreBoominClick()
    {
        if (gameControl.boominUsingCount >= GameDataManager.GetPropLimit(GamePropType.roomin))
        {
            btnBoomin.gameObject.SetActive(false);
        }
        else
        {
            btnBoomin.interactable = true;
            btnBoomin.transform.Find("imgEffecting").gameObject.SetActive(false);
        }
    }
    public void HidePropPal()
    {
        if (palGameProp != null)
        {
            palGameProp.SetActive(false);
        }
    }

    /// <summary>
    /// Showing the panel also reapplies the use limits, so spent props stay hidden.
    /// </summary>
    public void ShowPropPal()
    {
        if (palGameProp != null)
        {
            palGameProp.SetActive(true);
            RestoreBullEyeClick();
            RestoreNoWindClick();
            RestoreBoominClick();
        }
    }

    /// <summary>
    /// Bullseye is hidden on special target movement types and No Wind on levels with maxWind 0,
    /// while zoom always shows. Each shown button starts with its effect marker off and its count
    /// refreshed.
    /// </summary>
    public virtual void InitPropPal()
    {
        if (palGameProp != null)
        {

            if (TargetMovement.IsSpecialTarget(GameDataManager.GetGameLevData().bridleMoveType))
            {
                btnBullEye.gameObject.SetActive(false);
            }
            else
            {
                btnBullEye.gameObject.SetActive(true);
                btnBullEye.transform.Find("imgEffecting").gameObject.SetActive(false);
                btnBullEye.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.bullseye).ToString();
            }
            if (GameDataManager.GetGameLevData().maxWind == 0)
            {
                btnNoWind.gameObject.SetActive(false);
            }
            else
            {

                btnNoWind.gameObject.SetActive(true);
                btnNoWind.transform.Find("imgEffecting").gameObject.SetActive(false);
                btnNoWind.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.nowind).ToString();
            }

            btnBoomin.gameObject.SetActive(true);
            btnBoomin.transform.Find("imgEffecting").gameObject.SetActive(false);
            btnBoomin.transform.Find("btmCount").Find("txtCount").GetComponent<Text>().text = GameDataManager.GetPropCount(GamePropType.roomin).ToString();
	    }
    }
    public void ShowTips()
    {
        // Integer Random.Range excludes the max, so any child can be picked; previously shown tips
        // are not turned off. With no children Range(0,0) returns 0 and GetChild(0) throws.
        int temp = Random.Range(0, tips.transform.childCount);
        tips.transform.GetChild(temp).gameObject.SetActive(true);
    }

    #endregion

    #region NaiveAdv

    public virtual void ShowNativeAdv()
    {
    }

    /// <summary>
    /// Clears the flag before asking the SDK singleton to hide the native ad.
    /// </summary>
    public virtual void HideNativeAdv()
    {
        isShowNative = false;
        GameSDKManager.s_instance.HideNativeAds();
    }
    #endregion

    #region utils
    protected void SetSmallPrizeInfo(GameObject smallPrizeAward, PrizeInfo prizeInfo)
    {
        Image imgSprite = smallPrizeAward.transform.Find("imgAward").GetComponent<Image>();
        // imgSprite is passed by ref so RefreshPrizeImage can change the reference itself; the
        // count shows as e.g. "X3".
        UIBaseManager.RefreshPrizeImage(ref imgSprite, prizeInfo.awardType, prizeInfo.id);
  
        Text txtCount = smallPrizeAward.transform.Find("data").GetComponent<Text>();
        txtCount.text = "X" + prizeInfo.count.ToString();
    }
    #endregion
}
