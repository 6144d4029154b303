/*
 * Shows a timed opponent-search screen, then charges the entry fee and loads the game scene. Each
 * enable fills both player slots, always begins online matching and slides the slots outward.
 * After 3 to 5 seconds, StopMatchDelay stops the sound loop, blocks going back, deducts the fee
 * and shows the found or generated opponent. The slots' starting positions are saved on the first
 * enable and restored on later ones.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ClassicMatching : MonoBehaviour
{

    public Image imgBtmPlayer1;
    public Image imgBtmPlayer2;
    public Button btnBack;
    /// <summary>
    /// Set by InitPlayerData to the non-self slot; StartMatch and UpdateOpponentInfo depend on
    /// InitData having run first.
    /// </summary>
    private Image imgBtmPlayerMatch;
    private int self;
    /// <summary>
    /// True while searching; the PlayMatchSound chain stops once this is false.
    /// </summary>
    private bool isMatch;
    protected bool isInit;
    /// <summary>
    /// Captured on the first enable and restored on each later one, so the fly-out always starts
    /// from the same place.
    /// </summary>
    private Vector3 posPlayer1Bottom;
    private Vector3 posPlayer2Bottom;
    private bool isCanBack = true;

    /// <summary>
    /// The first enable runs StartProc and later ones run OnEnableProc; either way a fresh search
    /// begins.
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

    void OnDisable()
    {
        UIBaseManager.OnDisableProc();
    }

    protected virtual void StartProc()
    {
        UIBaseManager.UiInit();
        // Read before PlayerFlyOut moves the slots, so these are the resting positions.
        posPlayer1Bottom = imgBtmPlayer1.transform.localPosition;
        posPlayer2Bottom = imgBtmPlayer2.transform.localPosition;
        InitData();
        StartMatch();
        StartCoroutine(PlayerFlyOut());
    }

    protected virtual void OnEnableProc()
    {
        UIBaseManager.UiInit();
        // Without this restore, each re-enable would shift the slots a further width outward.
        imgBtmPlayer1.transform.localPosition = posPlayer1Bottom;
        imgBtmPlayer2.transform.localPosition = posPlayer2Bottom;
        InitData();
        StartMatch();
        StartCoroutine(PlayerFlyOut());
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
    /// Resets the flags and the SDK's isFindOpponent so an earlier search result is not reused.
    /// </summary>
    void InitData()
    {
        isCanBack = true;
        isMatch = false;
        GameSDKManager.s_instance.isFindOpponent = false;
        self = GetSelf();
        for (int i = 1; i <= GameDataManager.PLAYER_COUNT; i++)
        {
            InitPlayerData(i);
        }
    }

    /// <summary>
    /// Index 2 uses imgBtmPlayer2 and any other index uses imgBtmPlayer1. A missing named child
    /// makes the chained lookups throw.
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
        string strName = string.Empty;
        // The own slot shows a ready status with the head and name; with a Google login the SDK
        // profile supplies both.
        if (self == index)
        {
            txtStatus.text = "准备";
            txtStatus.color = new Color(0f, 1f, 0f, 1f);
            palMatch.gameObject.SetActive(false);
            imgHead.gameObject.SetActive(true);
            if (GameSDKManager.s_instance.isGoogleLogin)
            {
                strName = GameSDKManager.s_instance.selfGGPLB.name;
                UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.selfHead);
            }
            else
            {
                strName = "player" + GameDataManager.userId;
            }
        }
        else
        {
            txtStatus.text = "搜索...";
            txtStatus.color = Color.white;
            imgHead.gameObject.SetActive(false);
            palMatch.gameObject.SetActive(true);
            // Remembers the non-self slot for the opponent.
            imgBtmPlayerMatch = imgBtmPlayer;
            strName = "????";
        }
        txtName.text = strName;
    }

    void StartMatch()
    {
        // The inclusive float range gives a search of 3 to 5 seconds.
        float delay = Random.Range(3f, 5f);
        MusicManager.PlaySoundWithEvent(SoundEvent.classicMatchBegin);
        Image imgClassicBottomPlayer = imgBtmPlayerMatch.transform.Find("btmHead").GetComponent<Image>();
        Image palMatch = imgClassicBottomPlayer.transform.Find("palMatch").GetComponent<Image>();
        palMatch.GetComponent<CircularRolling>().StartRolling();
        isMatch = true;
        StartCoroutine(PlayMatchSound(0.2f));
        StartCoroutine(StopMatchDelay(delay));

        GameSDKManager.s_instance.OpponentTexture = null;

        // vsType is 1 for rush mode, 0 otherwise; online matching starts on every search here.
        int vsType = 0;
        if (GameDataManager.gameMode == GameMode.rush)
        {
            vsType = 1;
        }

        GameSDKManager.s_instance.BeginMatchOneOppentProc(this, vsType);
    }

    /// <summary>
    /// Re-schedules itself every 0.2 s until isMatch is cleared.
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
    /// Back input is blocked and the sound stopped before the fee is taken. ResetAiData runs before
    /// the opponent is shown.
    /// </summary>
    IEnumerator StopMatchDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isCanBack = false;
        isMatch = false;
        btnBack.gameObject.SetActive(false);
        MusicManager.PlaySoundWithEvent(SoundEvent.classicMatchFinish);
        GameDataManager.ChangeGold(-GetFee());
        GetAiMatch().ResetAiData();
        UpdateOpponentInfo();

        UIBaseManager.RemoveCurUI();
        // The scene load starts 1 s after this screen is removed.
        StartCoroutine(StartGameDelay(1f));
    }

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
        // A found opponent uses the first GGPLBList entry's name and downloaded head. Otherwise a
        // generated id is shown and EndProc ends the SDK matching.
        if (GameSDKManager.s_instance.isFindOpponent)
        {
            txtName.text = GameSDKManager.s_instance.GGPLBList[0].name;
            UIBaseManager.RefreshHeadImage(imgHead, TextrueIndex.oppentHead);
        }
        else
        {
            GameDataManager.GeneralOtherId();
            txtName.text = GameDataManager.otherShowUserId;
            GameSDKManager.s_instance.EndProc();
        }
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
        // Escape works only until the match settles.
        if (isCanBack)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIBaseManager.EspaseProc();
            }
        }
    }
    /// <summary>
    /// Not gated by isCanBack; StopMatchDelay hides the button instead.
    /// </summary>
    public void ClickBtnBack()
    {
        UIBaseManager.EspaseProc();
    }


    /// <summary>
    /// Started on every enable. It waits a frame, then moves slot 1 right and slot 2 left by each
    /// slot's own width over 0.3 s.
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
    /// Downloads the first matched player's head into oppentHead for UpdateOpponentInfo to display.
    /// </summary>
    public void MatchOppentSuccessCallback()
    {
        string headUri = GameSDKManager.s_instance.GGPLBList[0].headUri;
        UIBaseManager.DownloadTexture(headUri, TextrueIndex.oppentHead, this);
    }

    /// <summary>
    /// Overridable source of the AI matcher, which is reset before the opponent is shown.
    /// </summary>
    protected virtual GameWelromexBase GetAiMatch()
    {
        return ClassicWelromexMatch.GetInstance();
    }
    
}
