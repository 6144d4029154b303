/*
 * Runs the results screen shown after a classic match. On its first enable it reads the outcome,
 * fills both player panels, and starts a timed chain of fly-in and award tweens. That chain ends
 * by showing the rematch, same-opponent and back buttons and turning on the Escape key. InitData
 * sets self, result, winBtmPlayer and winBtmHead, and the delayed coroutines read them later, so
 * InitData has to run before any of them fires. A random "same opponent" offer runs as two
 * competing coroutines, one marking the opponent ready and one marking them gone, joined by the
 * isSameOppent flag on the GetAiMatch object. Virtual getters let subclasses supply result, fees,
 * rewards, player slot and match object from elsewhere.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ClassicFinishUi:MonoBehaviour
{
    /// <summary>
    /// The result banner. PlayFlyOut slides it right by its own width, and InitPlayerData writes
    /// the win, lose or draw text into its txtResult child.
    /// </summary>
    public Image btmResult;
    /// <summary>
    /// Panels for slots 1 and 2. Each must have btmHead (with txtName, txtStatus, imgHead,
    /// imgCountry and imgWinFlag) and imgBtmWin/txtWinCount children, because they are found by
    /// name at runtime.
    /// </summary>
    public Image imgBtmPlayer1;
    public Image imgBtmPlayer2;
    public Image btmAward;
    /// <summary>
    /// Only the local positions of these two objects are read; they are the points the two player
    /// panels fly to in GiveAwardRoad.
    /// </summary>
    public GameObject refObjForPlayer1;
    public GameObject refObjForPlayer2;

    /// <summary>
    /// Inspector values here are overwritten by InitPlayerData. They become the panel and head of
    /// the winner, or the local player's on a draw. PlayWhoWin and ShowSendAward use them as
    /// targets.
    /// </summary>
    public Image winBtmPlayer;
    public Image winBtmHead;

    public Button btnBack;
    public Button btnRematch;
    /// <summary>
    /// Slot heads picked by self: the local player's is where the diamond count appears, and on a
    /// draw the other one receives imgAwardOther.
    /// </summary>
    public Image btmHead1;
    public Image btmHead2;
    public Image imgAward;
    public Image imgAwardOther;

    public Image palMask;

    public TryEquipPush tryEquipPush;

    public Button btnPlayAgain;
    public Button btnOpponentLeave;
    /// <summary>
    /// Turns on Escape handling in UpdateProc. It stays false until ShowPlayAgainDelay shows the
    /// back button.
    /// </summary>
    [HideInInspector]
    protected bool isCanBack = false;

    public GameObject btmWaitingGame;
    /// <summary>
    /// Outcome read once by GetResult in StartProc. Every status text, sound, ad choice and award
    /// target branches on it.
    /// </summary>
    [HideInInspector]
    protected GameResult result = 0;

    /// <summary>
    /// Makes StartProc do the full setup only on the first enable; later enables only re-run the
    /// opponent simulation.
    /// </summary>
    [HideInInspector]
    protected bool isInit = false;
    /// <summary>
    /// Set once the player commits to replaying the same opponent. It blocks a second click and
    /// stops OppentLeave from marking the opponent gone.
    /// </summary>
    [HideInInspector]
    protected bool isStarting = false;
    /// <summary>
    /// Set by OppententReady and cleared by SetLeaveStatus; ReplayDelay polls it before loading the
    /// next game.
    /// </summary>
    [HideInInspector]
    protected bool isOpponentReady = false;

    /// <summary>
    /// While true, UpdateProc spins the imgWaiting child of btmWaitingGame.
    /// </summary>
    protected bool isWaitingNewGame = false;

    /// <summary>
    /// Slot 1 or 2 of the local player. It defaults to 1 until InitData reads GetSelf, and it
    /// decides which panel and head counts as "self" everywhere below.
    /// </summary>
    protected int self = 1;//如果no是1，则self是1，如果no是2，则self是2

    public EquipUnlockEvent equipUnlockEvent;

    /// <summary>
    /// Runs every time the object is enabled; StartProc tells a first showing apart from a return.
    /// </summary>
    void OnEnable()
    {
        StartProc();
    }

    protected virtual GameResult GetResult()
    {
        return ClassicDataManager.gameResult;
    }

    protected virtual int GetAward()
    {
        return ClassicDataManager.GetCurClassicData().fee * 2;
    }

    protected virtual int GetSelf()
    {
        return ClassicDataManager.GetCurClassicData().self;
    }

    /// <summary>
    /// Counts the rounds this slot did not lose, over the first ClassicDataManager.gameRound
    /// entries of isWin, which are stored from the local player's view. For self, wins and draws
    /// count; for the opponent, the local player's fails and draws count. Example: rounds win,
    /// draw, fail give self 2 and opponent 2. It reads the field self, so it is only correct after
    /// InitData.
    /// </summary>
    public virtual int GetPlayerScore(int index)
    {
        int score = 0;
        {
            for (int j = 0; j < ClassicDataManager.gameRound; j++)
            {
                if (self == index)
                {
                    if (ClassicDataManager.isWin[j] != GameResult.fail)
                    {
                        score++;
                    }
                }
                else
                {
                    if (ClassicDataManager.isWin[j] != GameResult.win)
                    {
                        score++;
                    }
                }
            }
        }
        return score;
    }

    /// <summary>
    /// On the first enable it plays the win or lose sound (a draw counts as a win), fills the
    /// panels, rolls the same-opponent simulation and starts the animation chain. The banner
    /// request runs once combined classic and rush plays reach 3. Later enables only restart the
    /// opponent wait.
    /// </summary>
    protected virtual void StartProc()
    {
        UIBaseManager.UiInit(palMask);
        if (!isInit)
        {
            isInit = true;

            result = GetResult();
            if (result == GameResult.win || result == GameResult.draw)
            {
                StartCoroutine(MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.classicWin));
            }
            else
            {
                StartCoroutine(MusicManager.PlaySoundWithEvent(0.1f, SoundEvent.classicLose));
            }

            // InitData must come before the coroutines below, because they read self, result and
            // winBtmHead after their delays.
            InitData();
            CheckPlayAgain();
            StartCoroutine(PlayFlyOut());
            StartCoroutine(PlayWhoWin(0.3f));

            ShowInterstitial();

            if(GameDataManager.classicPlayCount + GameDataManager.rushPlayCount >= 3)
            {
                GameSDKManager.s_instance.ShowBannerToTop(false);
            }

        }
        else
        {
            CheckOpponetWait();
        }

    }

    /// <summary>
    /// Combined classic and rush wins must exceed 3 before any interstitial is requested. Example:
    /// 2 classic plus 1 rush wins is 3 and is skipped, while 4 goes on to pick the pass or fail
    /// interstitial by result, and only when the SDK is enabled.
    /// </summary>
    protected void ShowInterstitial()
    {
        //如果胜利不超过3次，不显示插屏广告
        if (GameDataManager.classicWinCount + GameDataManager.rushWinCount <= 3)
        {
            Debug.LogWarning("not showInterstitial");
            return;
        }

        if (GameConfig.isUseSDK)
        {
            if (result == GameResult.win || result == GameResult.draw)
            {
                GameSDKManager.s_instance.ShowPassInterstitial();
            }
            else
            {
                GameSDKManager.s_instance.ShowFailInterstitial();
            }
        }
    }

    /// <summary>
    /// On a win or loss only the winner's imgWinFlag pops in. On a draw both slots' flags are
    /// shown, since winBtmPlayer then points at the local player only.
    /// </summary>
    protected IEnumerator PlayWhoWin(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (result != GameResult.draw)
        {
            Image btmHead = winBtmPlayer.transform.Find("btmHead").GetComponent<Image>();

            Image imgWin = btmHead.transform.Find("imgWinFlag").GetComponent<Image>();
            UIBaseManager.FadeInAndScale(imgWin.gameObject, 0.3f);
        }
        else
        {
            Image btmHead1 = imgBtmPlayer1.transform.Find("btmHead").GetComponent<Image>();
            Image imgWin1 = btmHead1.transform.Find("imgWinFlag").GetComponent<Image>();
            UIBaseManager.FadeInAndScale(imgWin1.gameObject, 0.3f);

            Image btmHead2 = imgBtmPlayer2.transform.Find("btmHead").GetComponent<Image>();
            Image imgWin2 = btmHead2.transform.Find("imgWinFlag").GetComponent<Image>();
            UIBaseManager.FadeInAndScale(imgWin2.gameObject, 0.3f);
        }

    }

    protected virtual GameWelromexBase GetAiMatch()
    {
        return ClassicWelromexMatch.GetInstance();
    }

    //玩前检查是否再玩一次
    protected void CheckPlayAgain()
    {

        // Random.Range with ints excludes the upper bound, so ran is 0 or 1, an even chance of the
        // opponent staying; fewer than 2 combined plays force 0.
        int ran = Random.Range(0, 2);

        if (GameDataManager.classicPlayCount + GameDataManager.rushPlayCount < 2)
        {
            ran = 0;
        }

        // The leave (6–60 s) and ready (3–9 s) timers race. If leave fires first, for example at 6
        // s against ready at 8 s, isSameOppent is already false and OppententReady exits without
        // marking ready.
        if (ran != 0)
        {
            GetAiMatch().isSameOppent = true;
            float leaveTime = Random.Range(6f, 60f);
            StartCoroutine(OppentLeave(leaveTime));

            float readyTime = Random.Range(3f, 9f);
            StartCoroutine(OppententReady(readyTime));
        }
        else
        {
            GetAiMatch().isSameOppent = false;
        }
    }

    //玩后检查对手是否等待
    protected void CheckOpponetWait()
    {
        // When the screen is shown again and the opponent is still the same one, they are marked
        // ready at once and given a shorter 6–20 s window before leaving.
        int ran = Random.Range(0, 3);

        if (GetAiMatch().isSameOppent)
        {
            float leaveTime = Random.Range(6f, 20f);
            StartCoroutine(OppentLeave(leaveTime));
            StartCoroutine(OppententReady(0));

        }
    }

    /// <summary>
    /// Picks the opponent's panel as the slot that is not self, and sets its status to the ready
    /// label in green. It does nothing if the opponent was already flagged as leaving.
    /// </summary>
    protected IEnumerator OppententReady(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (!GetAiMatch().isSameOppent)
        {
            yield break;
        }

        isOpponentReady = true;

        Image imgBtmOppentent = imgBtmPlayer2;
        if (self == 2)
        {
            imgBtmOppentent = imgBtmPlayer1;
        }
        Image btmHead = imgBtmOppentent.transform.Find("btmHead").GetComponent<Image>();
        Text txtStatus = btmHead.transform.Find("txtStatus").GetComponent<Text>();
        txtStatus.text = "准备";
        txtStatus.color = new Color(0f, 1f, 0f, 1f);

        yield break;
    }

    //对方离开
    IEnumerator OppentLeave(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (!isStarting)
        {
            GetAiMatch().isSameOppent = false;
            btnPlayAgain.gameObject.SetActive(false);
            SetLeaveStatus();
            UIBaseManager.PushBorder("palOpponentLeave", BorderShowMode.scaleUp);
        }

    }

    /// <summary>
    /// Clearing isOpponentReady here keeps a waiting ReplayDelay from starting a game with an
    /// opponent shown as gone.
    /// </summary>
    protected void SetLeaveStatus()
    {
        isOpponentReady = false;

        Image imgBtmOppentent = imgBtmPlayer2;
        if (self == 2)
        {
            imgBtmOppentent = imgBtmPlayer1;
        }

        Image btmHead = imgBtmOppentent.transform.Find("btmHead").GetComponent<Image>();
        Text txtStatus = btmHead.transform.Find("txtStatus").GetComponent<Text>();
        txtStatus.text = "离开";
        txtStatus.color = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f);
    }


    /// <summary>
    /// The self slot must be set before the loop, because InitPlayerData compares each index with
    /// it to choose name source, status text and winner panel.
    /// </summary>
    protected void InitData()
    {
        Android_Unity_Ads.ChaPing_Id = 1000;
        Android_Unity_Ads.ChaPingShow();
        isCanBack = false;

        self = GetSelf();

        for (int i = 1; i <= 2; i++)
        {
            InitPlayerData(i);
        }
    }

    /// <summary>
    /// Fills one slot's panel. The status text follows result as seen from that slot, and the
    /// winner panel/head is set here: self's on a win or draw, the opponent's on a fail. The banner
    /// text, award text and button hiding do not depend on index, so both calls write the same
    /// values. Score comes from GetPlayerScore.
    /// </summary>
    private void InitPlayerData(int index)
    {
        Image imgBtmPlayer = imgBtmPlayer1;
        if (index == 2)
        {
            imgBtmPlayer = imgBtmPlayer2;
        }

        Image btmHead = imgBtmPlayer.transform.Find("btmHead").GetComponent<Image>();
        Text txtName = btmHead.transform.Find("txtName").GetComponent<Text>();
        Text txtStatus = btmHead.transform.Find("txtStatus").GetComponent<Text>();
        Image imgHead = btmHead.transform.Find("imgHead").GetComponent<Image>();
        Image imgCountry = btmHead.transform.Find("imgCountry").GetComponent<Image>();

        Image btmWin = imgBtmPlayer.transform.Find("imgBtmWin").GetComponent<Image>();
        Text txtWinCount = btmWin.transform.Find("txtWinCount").GetComponent<Text>();

        if (self == index)
        {
            SetSelfNameAndHead(txtName, imgHead, imgCountry);
            if (result == GameResult.win)
            {
                txtStatus.text = "获胜";
                txtStatus.color = new Color(1f, 1f, 1f, 1f);
                winBtmPlayer = imgBtmPlayer;

                winBtmHead = winBtmPlayer.transform.Find("btmHead").GetComponent<Image>();
            }
            else if (result == GameResult.fail)
            {
                txtStatus.text = "输";
                txtStatus.color = new Color(0.7490196f, 0.1215686f, 0.1215686f, 1f);
            }
            else
            {
                winBtmPlayer = imgBtmPlayer;
                txtStatus.text = "平局";
                txtStatus.color = new Color(0.4117647f, 0.8392157f, 0f, 1f);

                winBtmHead = winBtmPlayer.transform.Find("btmHead").GetComponent<Image>();
            }
        }
        else
        {
            SetOppentNameAndHead(txtName, imgHead, imgCountry);
            if (result == GameResult.win)
            {
                txtStatus.text = "输";
                txtStatus.color = new Color(0.7490196f, 0.1215686f, 0.1215686f, 1f);
            }
            else if (result == GameResult.fail)
            {
                winBtmPlayer = imgBtmPlayer;

                txtStatus.text = "获胜";
                txtStatus.color = new Color(1f, 1f, 1f, 1f);

                winBtmHead = winBtmPlayer.transform.Find("btmHead").GetComponent<Image>();
            }
            else
            {
                txtStatus.text = "平局";
                txtStatus.color = new Color(0.4117647f, 0.8392157f, 0f, 1f);
            }
        }


        Text txtResult = btmResult.transform.Find("txtResult").GetComponent<Text>();
        if (result == GameResult.win)
        {
            txtResult.text = "获胜";
            txtResult.color = new Color(1f, 1f, 1f, 1f);

        }
        else if (result == GameResult.fail)
        {
            txtResult.text = "输";
            txtResult.color = new Color(0.7490196f, 0.1215686f, 0.1215686f, 1f);
        }
        else
        {
            txtResult.text = "平局";
            txtResult.color = new Color(0.4117647f, 0.8392157f, 0f, 1f);
        }

        // Every action button starts hidden; ShowPlayAgainDelay reveals them at the end of the
        // animation chain.
        txtWinCount.text = GetPlayerScore(index).ToString();

        btnRematch.gameObject.SetActive(false);
        btnPlayAgain.gameObject.SetActive(false);
        btnBack.gameObject.SetActive(false);


        Text txtAward = btmAward.transform.Find("txtAward").GetComponent<Text>();
        // The award shown is twice the fee from GetAward; for example a fee of 100 shows 200.
        txtAward.text = GetAward().ToString();

    }

    /// <summary>
    /// The local player gets their Google profile name and head picture when signed in, otherwise
    /// GameDataManager.showUserId. The country flag always comes from CountryManager.selectIndex.
    /// </summary>
    void SetSelfNameAndHead(Text txtName, Image imgHead, Image imgCountry)
    {
        UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgCountry);

        if (GameSDKManager.s_instance.isGoogleLogin)
        {
            txtName.text = GameSDKManager.s_instance.selfGGPLB.name;
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead, GameSDKManager.s_instance.selfGGPLB.headUri, this);
        }
        else
        {
            txtName.text = GameDataManager.showUserId;
        }
    }

    /// <summary>
    /// The opponent's Google profile is used only when the player is signed in and an opponent was
    /// found, taking GGPLBList entry 0. Otherwise the stored other id is shown; the flag uses the
    /// match object's countryIndex.
    /// </summary>
    void SetOppentNameAndHead(Text txtName, Image imgHead, Image imgCountry)
    {

        UIBaseManager.RefreshCountrySprite(GetAiMatch().countryIndex, ref imgCountry);

        if (GameSDKManager.s_instance.isGoogleLogin && GameSDKManager.s_instance.isFindOpponent)
        {
            txtName.text = GameSDKManager.s_instance.GGPLBList[0].name;
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.oppentHead, GameSDKManager.s_instance.GGPLBList[0].headUri, this);
        }
        else
        {
            txtName.text = GameDataManager.otherShowUserId;
        }
    }

    void Update()
    {

        UpdateProc();
    }

    /// <summary>
    /// The spinner turns about an axis pointing into the screen at 180 degrees per second, one half
    /// turn each second, clockwise as seen.
    /// </summary>
    protected virtual void UpdateProc()
    {
        if (isCanBack)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIBaseManager.EspaseProc();
            }
        }

        if (isWaitingNewGame)
        {
            Transform t = btmWaitingGame.transform.Find("imgWaiting").transform;
            t.RotateAround(t.position, Vector3.forward * -1, 180 * Time.deltaTime);
            
        }
    }

    public void ClickBtnBack()
    {
        UIBaseManager.BackAndHideCvs(false);
    }

    /// <summary>
    /// Clears this screen and rolls a fresh play order before moving to the cvsClassicMatch canvas.
    /// </summary>
    public virtual void ClickBtnPlayAgain()
    {
        UIBaseManager.RemoveCurUI();

        ClassicDataManager.GeneneralPlayOrder();
        UIBaseManager.PushAndGotoCvs("cvsClassicMatch", true, false);

        Android_Unity_Ads.ChaPing_Id = 1002;
        Android_Unity_Ads.ChaPingShow();
    }

    public void ClickBtnRematchBegan()
    {
        UIBaseManager.MakeBtnScale(btnRematch, true);
    }
    public void ClickBtnRematchCancel()
    {
        UIBaseManager.MakeBtnScale(btnRematch, false);
    }

    /// <summary>
    /// Reads the banner's rect width one frame after the coroutine starts, then slides it right by
    /// that width. The rest of the chain follows at fixed delays: panels after 1 s, award panel 0.4
    /// s later, award send 0.8 s after that.
    /// </summary>
    protected IEnumerator PlayFlyOut()
    {
        yield return null;

        Vector3 posBtmResult = btmResult.transform.localPosition;
        posBtmResult.x += btmResult.rectTransform.rect.width;
        UIBaseManager.FlyOut(btmResult.gameObject, posBtmResult, 0.3f, Ease.OutBack);

        StartCoroutine(GiveAwardRoad(1f));

        yield break;
    }

    protected IEnumerator GiveAwardRoad(float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector3 posBtmPlayer = imgBtmPlayer1.transform.localPosition;
        // The start positions stored in these two locals are not read afterwards; each panel moves
        // to its reference object's local position.
        UIBaseManager.FlyOut(imgBtmPlayer1.gameObject, refObjForPlayer1.transform.localPosition, 0.5f, Ease.OutBack);

        Vector3 posBtmPlayer2 = imgBtmPlayer2.transform.localPosition;
        UIBaseManager.FlyOut(imgBtmPlayer2.gameObject, refObjForPlayer2.transform.localPosition, 0.5f, Ease.OutBack);

        StartCoroutine(AwardRunOut(0.4f));

        yield break;
    }

    protected IEnumerator AwardRunOut(float delay)
    {
        yield return new WaitForSeconds(delay);

        Vector3 posBtmAward = btmAward.transform.localPosition;
        // Only x is zeroed, so the award panel slides horizontally to its parent's centre line and
        // keeps its y and z.
        posBtmAward.x = 0;
        UIBaseManager.FlyOut(btmAward.gameObject, posBtmAward, 0.3f, Ease.OutBack);

        StartCoroutine(ShowAward(0.8f));
        yield break;
    }

    /// <summary>
    /// On a draw a second award icon flies to the other player at the same moment, so both heads
    /// get an award and a win particle.
    /// </summary>
    IEnumerator ShowAward(float delay)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(ShowSendAward(0));

        if (result == GameResult.draw)
        {
            StartCoroutine(ShowSendOtherAward(0));
        }

        yield break;
    }


    IEnumerator ShowWinParticle(float delay, GameObject particle)
    {
        yield return new WaitForSeconds(delay);

        particle.SetActive(true);

        yield break;
    }

    /// <summary>
    /// The sequence first scales the icon to 1.2 over 0.3 s while it drifts 50 units left over 0.5
    /// s. It then shrinks to 0.1, fades out and moves in world space to the winner's head, all over
    /// 0.5 s, and plays the reward sound when done. On a fail the target is the opponent's head.
    /// </summary>
    IEnumerator ShowSendAward(float delay)
    {
        yield return new WaitForSeconds(delay);

        imgAward.gameObject.SetActive(true);

        Vector3 upPos = imgAward.transform.localPosition;
        upPos.x -= 50;
        Tween twMoveLeft = imgAward.rectTransform.DOLocalMove(upPos, 0.5f).SetEase(Ease.OutQuad);

        Tween twScale = imgAward.rectTransform.DOScale(1.2f, 0.3f).SetEase(Ease.OutQuad);
        Tween twScale2 = imgAward.rectTransform.DOScale(0.1f, 0.5f).SetEase(Ease.InQuad);

        Tween twFideOut = imgAward.DOFade(0, 0.5f).SetEase(Ease.InQuad);

        // The target position is captured now, so the icon does not follow the head if it moves
        // while the tween runs.
        Vector3 targetPos = winBtmHead.transform.position;
        Tween twMoveTarget = imgAward.rectTransform.DOMove(targetPos, 0.5f);

        Sequence seq = DOTween.Sequence();

        seq.Append(twScale).Join(twMoveLeft).Append(twScale2).Join(twFideOut).Join(twMoveTarget).OnComplete(PlayWinRewardSound);


        GameObject winParticle = winBtmHead.transform.Find("imgWinFlag").Find("tx_dz_hs").gameObject;

        // The particle, the equip/level-up check and the button reveal all wait the same 0.8 s,
        // about when the award tween's two 0.5 s stages end.
        StartCoroutine(ShowWinParticle(0.8f, winParticle));

        StartCoroutine(CheckEquipPush(0.8f));

        StartCoroutine(ShowPlayAgainDelay(0.8f));

        if (result == GameResult.draw || result == GameResult.win)
        {
            //图标数量的显示
                   
            GameObject flyObj;
            if (self == 1)
            {
                flyObj = btmHead1.gameObject;
            }
            else
            {
                flyObj = btmHead2.gameObject;
            }

            // The diamond count is placed 120 units left of the local player's head, and only on a
            // win or draw.
            Vector3 refPos = new Vector3();
            refPos.x -= 120;
            StartCoroutine(UIBaseManager.ShowAwardCountDelay(0.5f, flyObj.gameObject, AwardType.diamond, GetReward(), refPos));
        }

        yield break;
    }

    protected virtual int GetReward()
    {
        return ClassicDataManager.GetCurClassicData().reward;        
    }




    /// <summary>
    /// Same path as ShowSendAward, but the icon starts at alpha 0 and fades in over 0.3 s first. It
    /// targets whichever head is not self.
    /// </summary>
    IEnumerator ShowSendOtherAward(float delay)
    {
        yield return new WaitForSeconds(delay);

        imgAwardOther.gameObject.SetActive(true);

        Color colorAward = imgAwardOther.color;
        colorAward.a = 0;
        imgAwardOther.color = colorAward;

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

        Tween twFadeIn = imgAwardOther.DOFade(1, 0.3f).SetEase(Ease.OutQuad);

        Tween twMoveLeft = imgAwardOther.rectTransform.DOLocalMove(upPos, 0.5f).SetEase(Ease.OutQuad);

        Tween twScale = imgAwardOther.rectTransform.DOScale(1.2f, 0.3f).SetEase(Ease.OutQuad);
        Tween twScale2 = imgAwardOther.rectTransform.DOScale(0.1f, 0.5f).SetEase(Ease.InQuad);

        Tween twFideOut = imgAwardOther.DOFade(0, 0.5f).SetEase(Ease.InQuad);

        Vector3 targetPos = otherBtmHead.transform.position;
        Tween twMoveTarget = imgAwardOther.rectTransform.DOMove(targetPos, 0.5f);

        Sequence seq = DOTween.Sequence();

        seq.Append(twFadeIn).Append(twScale).Join(twMoveLeft).Append(twScale2).Join(twFideOut).Join(twMoveTarget).OnComplete(PlayWinRewardSound);


        GameObject winParticle = otherBtmHead.transform.Find("imgWinFlag").Find("tx_dz_hs").gameObject;

        StartCoroutine(ShowWinParticle(0.8f, winParticle));

        yield break;
    }

    /// <summary>
    /// On a fail, an equip push is tried only when no level-up event is pending, and the
    /// failed-push fallback runs only when tryEquipPush.CheckPush returns false. Wins and draws go
    /// to CheckEquipPushWhenWin.
    /// </summary>
    IEnumerator CheckEquipPush(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (result == GameResult.fail)
        {
            if (!(GameEventManager.CheckHasEvent(GameEventType.levup, GetComponent<LevelUpSubscriber>())))
            {
                if (!tryEquipPush.CheckPush())
                {
                    UIBaseManager.CheckFailedPushEquip(transform);
                }
            }
        }
        else
        {
            CheckEquipPushWhenWin();
        }
        yield break;
    }

    protected virtual void CheckEquipPushWhenWin()
    {

        // Short-circuit order matters: the winClassic unlock is only checked when winMulti found
        // nothing, and the level-up event only when neither unlocked an equip.
        if (!equipUnlockEvent.CheckNewEquipUnlock(EquipUnlockCond.winMulti) && !equipUnlockEvent.CheckNewEquipUnlock(EquipUnlockCond.winClassic))
        {
            GameEventManager.CheckHasEvent(GameEventType.levup, GetComponent<LevelUpSubscriber>());
        }
    }

    void PlayWinRewardSound()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.reward);
    }


    /// <summary>
    /// The rematch button needs gold at least equal to the current fee. The same-opponent button
    /// also needs the opponent to still be staying. Back and Escape are turned on whatever the
    /// gold.
    /// </summary>
    protected virtual IEnumerator ShowPlayAgainDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (ClassicDataManager.GetCurClassicData().fee <= GameDataManager.gold)
        {
            btnRematch.gameObject.SetActive(true);

            if (GetAiMatch().isSameOppent)
            {
                btnPlayAgain.gameObject.SetActive(true);
            }
        }

        btnBack.gameObject.SetActive(true);
        isCanBack = true;

        yield break;
    }

    private IEnumerator StartGameDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(SceneOperator.loadScene());

        yield break;
    }

    public void ClickOpponetLeave()
    {
        UIBaseManager.PopBorder();
    }

    public void ClickOpponetLeaveBegan()
    {
        UIBaseManager.MakeBtnScale(btnOpponentLeave, true);
    }
    public void ClickOpponetLeaveCancel()
    {
        UIBaseManager.MakeBtnScale(btnOpponentLeave, false);
    }

    protected virtual int GetFee()
    {
        return ClassicDataManager.GetCurClassicData().fee;
    }

    /// <summary>
    /// Charges GetFee immediately and then sets isStarting, which both blocks repeat clicks and
    /// stops the opponent-leave timer. It marks the local slot ready and then polls for the
    /// opponent through ReplayDelay.
    /// </summary>
    public void ClickPlayWithSameOpponent()
    {
        if (isStarting)
        {
            return;
        }

        GameDataManager.ChangeGold(-GetFee());

        Image imgBtmPlayer = imgBtmPlayer1;
        if (self == 2)
        {
            imgBtmPlayer = imgBtmPlayer2;
        }

        ReOrder();

        Image btmHead = imgBtmPlayer.transform.Find("btmHead").GetComponent<Image>();
        Text txtStatus = btmHead.transform.Find("txtStatus").GetComponent<Text>();
        txtStatus.text = "准备";
        txtStatus.color = new Color(0f, 1f, 0f, 1f);

        btnPlayAgain.gameObject.SetActive(false);
        btnRematch.gameObject.SetActive(false);

        StartCoroutine(ShowWaitingNewGameWithSameOpponent(0.1f));
        StartCoroutine(ReplayDelay(0.1f));

        isStarting = true;
    }

    //玩家重新排序
    protected virtual void ReOrder()
    {
        ClassicDataManager.GeneneralPlayOrder();
    }

    IEnumerator ShowWaitingNewGameWithSameOpponent(float delay)
    {

        yield return new WaitForSeconds(delay);

        btmWaitingGame.SetActive(true);
        isWaitingNewGame = true;

        yield break;
    }

    /// <summary>
    /// Re-checks every 0.1 s by starting a new copy of itself until the opponent is ready. It then
    /// resets the AI data, removes this screen and loads the game scene 0.5 s later.
    /// </summary>
    IEnumerator ReplayDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (isOpponentReady)
        {
            GetAiMatch().ResetAiData();
            UIBaseManager.RemoveCurUI();

            StartCoroutine(StartGameDelay(0.5f));
        }
        else
        {
            StartCoroutine(ReplayDelay(0.1f));
        }

        yield break;
    }

    public void ClickPlayWithSameOpponentBegan()
    {
        UIBaseManager.MakeBtnScale(btnPlayAgain, true);
    }
    public void ClickPlayWithSameOpponentCancel()
    {
        UIBaseManager.MakeBtnScale(btnPlayAgain, false);
    }

}
