/*
 * Runs a timed opponent-search screen for a two-slot match, then charges the entry fee and loads
 * the game scene. Each enable calls UiInit, fills both player slots and starts the search. The
 * slot that is not the player's own is remembered in imgBtmPlayerMatch and later receives the
 * opponent. After a random wait of 3 to 7 seconds, StopMatchDelay stops the looping sound, blocks
 * going back, deducts the fee, fills in an online or generated opponent and schedules the scene
 * load. The coroutines and back handlers share the isMatch and isCanBack flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ClassicMatchUi : MonoBehaviour
{

    public Image imgBtmPlayer1;
    public Image imgBtmPlayer2;
    public Button btnBack;
    /// <summary>
    /// Set by InitPlayerData to the slot whose index differs from self. StartMatch and
    /// UpdateOpponentInfo read it, so InitData must run before StartMatch.
    /// </summary>
    private Image imgBtmPlayerMatch;
    public Text txtAward;
    public GameObject tips;
    private int self;
    /// <summary>
    /// True while the search runs; PlayMatchSound keeps re-scheduling itself only while this is
    /// set.
    /// </summary>
    private bool isMatch;
    protected bool isInit;
    /// <summary>
    /// Gates Escape in UpdateProc and is cleared once the match is settled, after which the fee has
    /// been taken and leaving is no longer offered.
    /// </summary>
    private bool isCanBack = true;

    /// <summary>
    /// The first enable goes through StartProc and later enables through OnEnableProc. Both reset
    /// state and restart the search, so each showing of the screen begins a fresh search.
    /// </summary>
    void OnEnable()
    {
        if (!isInit)
        {
            StartProc();
            isInit = true;
        }
        else
        {
            OnEnableProc();
        }
    }

    protected virtual void StartProc()
    {
        UIBaseManager.UiInit();
        InitData();
        StartMatch();
    }

    protected virtual void OnEnableProc()
    {
        UIBaseManager.UiInit();
        InitData();
        StartMatch();
    }

    protected virtual int GetSelf()
    {
        return ClassicDataManager.GetCurClassicData().self;
    }

    protected virtual int GetFee()
    {
        return ClassicDataManager.GetCurClassicData().fee;
    }

    /// <summary>
    /// Clears the flags and the SDK's isFindOpponent before StartMatch, so a result left over from
    /// an earlier search is not reused.
    /// </summary>
    void InitData()
    {
        isCanBack = true;
        isMatch = false;
        GameSDKManager.s_instance.isFindOpponent = false;
        self = GetSelf();
        SetAward();
        // Slots are numbered from 1 so they compare directly with self.
        for (int i = 1; i <= GameDataManager.PLAYER_COUNT; i++)
        {
            InitPlayerData(i);
        }
    }

    protected virtual void SetAward()
    {
        // The prize is the fee times the player count; for example, a fee of 100 with PLAYER_COUNT
        // 2 shows "200".
        txtAward.text = (ClassicDataManager.GetCurClassicData().fee * GameDataManager.PLAYER_COUNT).ToString();
    }

    /// <summary>
    /// Index 2 maps to imgBtmPlayer2 and any other index to imgBtmPlayer1. Children are found by
    /// name, so a renamed child makes Find return null and the following GetComponent call throw.
    /// </summary>
    protected void InitPlayerData(int index)
    {
        Image imgBtmPlayer = imgBtmPlayer1;
        if (index == 2)
            imgBtmPlayer = imgBtmPlayer2;
        Image imgClassicBottomPlayer = imgBtmPlayer.transform.Find("btmHead").GetComponent<Image>();
        Text txtStatus = imgClassicBottomPlayer.transform.Find("txtStatus").GetComponent<Text>();
        Image imgHead = imgClassicBottomPlayer.transform.Find("imgHead").GetComponent<Image>();
        Image palMatch = imgClassicBottomPlayer.transform.Find("palMatch").GetComponent<Image>();
        Image imgFeeInfo = imgBtmPlayer.transform.Find("imgBtmFee").GetComponent<Image>();
        Text txtFee = imgFeeInfo.transform.Find("txtFee").GetComponent<Text>();
        txtFee.text = GetFee().ToString();
        Text txtName = imgClassicBottomPlayer.transform.Find("txtName").GetComponent<Text>();
        Image imgCountry = imgClassicBottomPlayer.transform.Find("imgCountry").GetComponent<Image>();
        string strName = string.Empty;
        // The own slot shows a green ready status, level, country and name. The other slot shows
        // the searching spinner and a placeholder name.
        if (self == index)
        {
            txtStatus.text = "准备好";
            txtStatus.color = new Color(0f, 1f, 0f, 1f);
            palMatch.gameObject.SetActive(false);
            imgHead.gameObject.SetActive(true);
            Text txtLev = imgClassicBottomPlayer.transform.Find("imgLev").Find("txtLev").GetComponent<Text>();
            txtLev.text = GameDataManager.lev.ToString();
            UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgCountry);
            // With a Google login the SDK profile supplies the name and head image; otherwise the
            // name is a fixed prefix plus userId.
            if (GameSDKManager.s_instance.isGoogleLogin)
            {
                strName = GameSDKManager.s_instance.selfGGPLB.name;
                UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead);
            }
            else
            {
                strName = "运动员" + GameDataManager.userId;
            }
        }
        else
        {
            txtStatus.text = "搜索...";
            txtStatus.color = new Color(1f, 1f, 1f, 1f);
            imgHead.gameObject.SetActive(false);
            palMatch.gameObject.SetActive(true);
            // Remembers this slot as the one the opponent will fill.
            imgBtmPlayerMatch = imgBtmPlayer;
            strName = "????";
        }
        txtName.text = strName;
    }

    void StartMatch()
    {
        GetAiMatch().isSameOppent = false;
        // The float overload of Random.Range includes both ends, so the search lasts between 3 and
        // 7 seconds.
        float delay = Random.Range(3f, 7f);
        MusicManager.PlaySoundWithEvent(SoundEvent.classicMatchBegin);
        Image imgClassicBottomPlayer = imgBtmPlayerMatch.transform.Find("btmHead").GetComponent<Image>();
        Image palMatch = imgClassicBottomPlayer.transform.Find("palMatch").GetComponent<Image>();
        // The spinner started here is stopped in UpdateOpponentInfo.
        palMatch.GetComponent<CircularRolling>().StartRolling();
        isMatch = true;
        // The sound loop and the end timer run side by side, and the timer ends the loop by
        // clearing isMatch.
        StartCoroutine(PlayMatchSound(0.2f));
        StartCoroutine(StopMatchDelay(delay));

        // Once three or more classic and rush games have been played in total, a top banner is
        // shown; below that count, a random tip is shown instead.
        if (GameDataManager.classicPlayCount + GameDataManager.rushPlayCount >= 3)
        {
            GameSDKManager.s_instance.ShowBannerToTop(false);
        }
        else
        {
            ShowTips();
        }

        GameSDKManager.s_instance.OpponentTexture = null;
        GameSDKManager.s_instance.isFindOpponent = false;
        // The int overload excludes the upper bound, so the value is 0, 1 or 2. Online matching
        // starts on 1 or 2, two times in three; on 0 only a generated opponent is used.
        int tempValue = Random.Range(0, 3);
        if (tempValue > 0)
        {
            int vsType = 0;
            // vsType is 1 for rush mode and 0 for any other mode.
            if (GameDataManager.gameMode == GameMode.rush)
            {
                vsType = 1;
            }
            GameSDKManager.s_instance.BeginMatchOneOppentProc(this, vsType);
        }
    }

    /// <summary>
    /// After the game is initialised, activates exactly one randomly chosen child of tips and hides
    /// the rest. With no children, the loop does nothing.
    /// </summary>
    protected void ShowTips()
    {
        if (GameDataManager.isGameInit)
        {
            int tempValue = Random.Range(0, tips.transform.childCount);
            for (int i = 0; i < tips.transform.childCount; i++)
            {
                if (i == tempValue)
                {
                    tips.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    tips.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Restarts itself as a new coroutine every 0.2 s. The chain ends the first time it wakes and
    /// finds isMatch false.
    /// </summary>
    IEnumerator PlayMatchSound(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (isMatch)
        {
            MusicManager.PlaySoundWithEvent(SoundEvent.classicMatching);
            StartCoroutine(PlayMatchSound(0.2f));
        }
    }

    /// <summary>
    /// Back input is blocked and the sound loop is stopped before the fee is deducted. ResetAiData
    /// runs before UpdateOpponentInfo because that method reads the AI's level and country.
    /// </summary>
    IEnumerator StopMatchDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isCanBack = false;
        isMatch = false;
        btnBack.gameObject.SetActive(false);
        if (GameDataManager.IsShowNative())
        {
            GameSDKManager.s_instance.HideBanner();
        }
        MusicManager.PlaySoundWithEvent(SoundEvent.classicMatchFinish);
        GameDataManager.ChangeGold(-GetFee());
        GetAiMatch().ResetAiData();
        UpdateOpponentInfo();

        UIBaseManager.RemoveCurUI();
        // The scene load waits 0.5 s after this screen is removed.
        StartCoroutine(StartGameDelay(0.5f));
    }

    /// <summary>
    /// Stops the spinner, shows the head with its tx_dz_pp child, sets the level from CalOppentLev
    /// and fills in the name and country.
    /// </summary>
    void UpdateOpponentInfo()
    {
        Image imgClassicBottomPlayer = imgBtmPlayerMatch.transform.Find("btmHead").GetComponent<Image>();
        Image palMatch = imgClassicBottomPlayer.transform.Find("palMatch").GetComponent<Image>();
        palMatch.GetComponent<CircularRolling>().StopRolling();
        palMatch.gameObject.SetActive(false);
        Image imgHead = imgClassicBottomPlayer.transform.Find("imgHead").GetComponent<Image>();
        Text txtStatus = imgClassicBottomPlayer.transform.Find("txtStatus").GetComponent<Text>();
        txtStatus.text = "准备";
        txtStatus.color = new Color(0f, 1f, 0f, 1f);
        imgHead.gameObject.SetActive(true);
        imgHead.transform.Find("tx_dz_pp").gameObject.SetActive(true);
        Text txtName = imgClassicBottomPlayer.transform.Find("txtName").GetComponent<Text>();
        int lev = CalOppentLev();
        Text txtLev = imgClassicBottomPlayer.transform.Find("imgLev").Find("txtLev").GetComponent<Text>();
        txtLev.text = lev.ToString();
        Image imgCountry = imgClassicBottomPlayer.transform.Find("imgCountry").GetComponent<Image>();
        // If the SDK found an opponent, the first GGPLBList entry gives the name and the head
        // image that MatchOppentSuccessCallback downloaded, and the country is derived from that
        // name. Otherwise a generated id serves as name and country seed, and EndProc ends the SDK
        // matching.
        if (GameSDKManager.s_instance.isFindOpponent)
        {
            txtName.text = GameSDKManager.s_instance.GGPLBList[0].name;
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.oppentHead);
            GetAiMatch().GeneralCountry(GameSDKManager.s_instance.GGPLBList[0].name);
            UIBaseManager.RefreshCountrySprite(GetAiMatch().countryIndex, ref imgCountry);
        }
        else
        {
            GameDataManager.GeneralOtherId();
            txtName.text = GameDataManager.otherShowUserId;
            GetAiMatch().GeneralCountry(GameDataManager.otherShowUserId);
            UIBaseManager.RefreshCountrySprite(GetAiMatch().countryIndex, ref imgCountry);
            GameSDKManager.s_instance.EndProc();
        }
    }

    protected virtual GameWelromexBase GetAiMatch()
    {
        return ClassicWelromexMatch.GetInstance();
    }

    /// <summary>
    /// Offsets the player's level by the AI's standing against the average for the current level:
    /// +1 to +5 if above, -2 to +4 if equal, -6 to -1 if below, because the int range excludes its
    /// maximum. The result is clamped to 1–999. For example, at level 3, below average, a roll of
    /// -5 gives -2, which is clamped to 1.
    /// </summary>
    protected int CalOppentLev()
    {
        int oppentLev = GetAiMatch().GetAiLev();
        int avgValue = GetAiMatch().CalPlayAvgLev(ClassicDataManager.curLevel);
        int lev = 0;
        if (oppentLev > avgValue)
        {
            lev = GameDataManager.lev + UnityEngine.Random.Range(1, 6);
        }
        else if (oppentLev == avgValue)
        {
            lev = GameDataManager.lev + UnityEngine.Random.Range(-2, 5);
        }
        else
        {
            lev = GameDataManager.lev + UnityEngine.Random.Range(-6, 0);
        }
        if (lev < 1)
        {
            lev = 1;
        }
        else if (lev > 999)
        {
            lev = 999;
        }
        return lev;
    }

    IEnumerator StartGameDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(SceneOperator.loadScene());
    }

    // Update is called once per frame
    void Update()
    {
        UpdateProc();
    }

    protected void UpdateProc()
    {
        // Escape works only before the match settles. It hides the banner when IsShowNative is
        // true, then runs the common escape handling.
        if (isCanBack)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameDataManager.IsShowNative())
                {
                    GameSDKManager.s_instance.HideBanner();
                }
                UIBaseManager.EspaseProc();
            }
        }
    }
    /// <summary>
    /// Follows the same path as Escape but is not gated by isCanBack; StopMatchDelay hides the
    /// button instead.
    /// </summary>
    public void ClickBtnBack()
    {
        if (GameDataManager.IsShowNative())
        {
            GameSDKManager.s_instance.HideBanner();
        }
        UIBaseManager.EspaseProc();
    }


    /// <summary>
    /// Waits one frame, then slides slot 1 right and slot 2 left by each slot's own width over 0.3
    /// s.
    /// </summary>
    IEnumerator PlayerFlyOut()
    {
        yield return null;
        Vector3 posBtmPlayer = imgBtmPlayer1.transform.localPosition;
        posBtmPlayer.x += imgBtmPlayer1.rectTransform.rect.width;
        UIBaseManager.FlyOut(imgBtmPlayer1.gameObject, posBtmPlayer, 0.3f, Ease.OutBack);
        Vector3 posBtmPlayer2 = imgBtmPlayer2.transform.localPosition;
        posBtmPlayer2.x -= imgBtmPlayer2.rectTransform.rect.width;
        UIBaseManager.FlyOut(imgBtmPlayer2.gameObject, posBtmPlayer2, 0.3f, Ease.OutBack);
    }

    /// <summary>
    /// Downloads the first matched player's head image into the oppentHead texture slot, which
    /// UpdateOpponentInfo shows when isFindOpponent is true.
    /// </summary>
    public void MatchOppentSuccessCallback()
    {
        string headUri = GameSDKManager.s_instance.GGPLBList[0].headUri;
        UIBaseManager.DownloadTexture(headUri, TextrueIndex.oppentHead, this);
    }
}
