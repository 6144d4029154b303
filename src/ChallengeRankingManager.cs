/*
 * Drives the challenge entry screen. On start it blocks play and either shows a prompt to earn
 * tickets, when none are left, or starts loading the Google Play leaderboard, logging in first if
 * needed, while a spinner turns. The SDK manager then calls LoadSucCallback or LoadFailCallback.
 * Success fills the top-three podium and a list from the fourth entry, then compares the player's
 * online rank with the saved one to grant gold and show the rise. Pressing play spends one ticket,
 * resets the challenge and AI data, floats "-1" and loads the Loading scene after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeRankingManager : MonoBehaviour
{

    public GameObject content;
    public GameObject RankingItemModel;
    public Image palMedalsPodium;
    public Image palTopRank;
    public Text txtMyRank;
    public Text imgNoRank;
    public Image palWaitingForRank;
    /// <summary>
    /// While true, Update spins the loader; only the load callbacks clear it.
    /// </summary>
    public bool isLoading = true; 
    public Image palMask;
    public Button btnPlay;
    public Text txtNoRank;
    public TopUiManager topUiManager;
    public Canvas cvsGame;
    public GameObject palGotoMission;
    /// <summary>
    /// Set once a ticket is spent, so repeat taps can't spend another before the scene changes.
    /// </summary>
    public bool isPrepareGame;
    public Image palRank;

    // Use this for initialization
    void Start ()
    {
        UIBaseManager.UiInit(null);
        isLoading = true;
        isPrepareGame = false;
        palMask.gameObject.SetActive(true);
        txtNoRank.gameObject.SetActive(false);
        btnPlay.interactable = false;
        // With no tickets no load starts, so the mask stays up and play stays disabled.
        if (GameDataManager.ticket == 0)
        {
            palGotoMission.SetActive(true);
            palWaitingForRank.gameObject.SetActive(false);
        }
        else
        {
            palGotoMission.SetActive(false);
            palWaitingForRank.gameObject.SetActive(true);
            // Loads directly when already logged in; otherwise it logs in first through the top
            // bar and then loads.
            if (GameSDKManager.s_instance.isGoogleLogin)
            {
				GameSDKManager.s_instance.BeginLoadGGPLBProc(this, 0);
			}
			else
			{
				GameSDKManager.s_instance.BeginLoginLoadGGPLBProc(topUiManager, this);
			}
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIBaseManager.EspaseProc();
        }

        if (isLoading)
        {
            WaitingForLoadingRank();
        }
     
    }

    /// <summary>
    /// Called on a successful load. Destroy takes effect at the end of the frame, so childCount
    /// doesn't shrink while the old rows are cleared.
    /// </summary>
    public void LoadRankItems()
    {
        SetMedalsPodium();

        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject ins = content.transform.GetChild(i).gameObject;
            Destroy(ins);
        }
        // Starts at index 3 because the first three entries sit on the podium; rows show index +
        // 1, so entry 3 reads as rank 4.
        for (int i = 3, Length = GameSDKManager.s_instance.GetGGPLBList().Count; i < Length; i++)
        {
            GameObject item = GameObject.Instantiate(RankingItemModel);
            item.transform.SetParent(content.transform, false);
            SetItemContent(item, i);
        }
        GameSDKManager.s_instance.selfGGPLB.rank = GameSDKManager.s_instance.GetSelfRank();
        Debug.Log("your rank is" + GameSDKManager.s_instance.selfGGPLB.rank);
        // A rank of zero or less means the player has no place on the board, which is shown as
        // ????.
        if (GameSDKManager.s_instance.selfGGPLB.rank > 0)
        {
            // Must run before SaveGoogleHistRank below, because it compares the new rank with the
            // saved one and would otherwise see no improvement.
            int gold = ChallengeDataManager.CheckRewardGold(GameSDKManager.s_instance.selfGGPLB.rank);
            if (gold > 0)
            {
                topUiManager.ChangeGold(gold);
                palRank.transform.Find("txtAwardGold").GetComponent<Text>().text = "+" + gold;
            }
            txtMyRank.text = "你的排名：" + GameSDKManager.s_instance.selfGGPLB.rank;
            // Shows the rank panel when the rank improved or none was saved. The rise is old minus
            // new, so going from 40 to 25 shows 15, and it is blank for a first rank.
            if (GameSDKManager.s_instance.selfGGPLB.rank < ChallengeDataManager.GetGoogleHistRank() || ChallengeDataManager.GetGoogleHistRank() <= 0)
            {
                palRank.gameObject.SetActive(true);
                if (ChallengeDataManager.GetGoogleHistRank() <= 0)
                {
                    palRank.transform.Find("txtRiseData").GetComponent<Text>().text = string.Empty;

                }
                else
                {
                    int rise = ChallengeDataManager.GetGoogleHistRank() - GameSDKManager.s_instance.selfGGPLB.rank;
                    palRank.transform.Find("txtRiseData").GetComponent<Text>().text = rise.ToString();

                }

                ChallengeDataManager.SaveGoogleHistRank(GameSDKManager.s_instance.selfGGPLB.rank);

            }
        }
        else
        {
            txtMyRank.text = "你的排名：????";
        }
    }

    /// <summary>
    /// 设置各个排名信息
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index">数据源index</param>
    void SetItemContent(GameObject item, int index)
    {
        LoadItemeFrmGGP(item, index);
    }

    void LoadItemeFrmGGP(GameObject item, int index)
    {
        // Name and score come from the entry, but the rank text is the list position plus one, not
        // the entry's own rank field.
        GooglePlayScoreInfo gGPLB = GameSDKManager.s_instance.GetGGPLBList()[index];

        item.transform.Find("txtRank").GetComponent<Text>().text = (index + 1).ToString();

        item.transform.Find("txtName").GetComponent<Text>().text = gGPLB.name.ToString();

        item.transform.Find("txtResult").GetComponent<Text>().text = gGPLB.score.ToString();
    }
    void LoadItemeFrmFB(GameObject item, int index)
    {
        FacebookUserInfo fbUserInfo = (FacebookUserInfo)GameSDKManager.s_instance.GetFacebookRankList()[index - 1];

        item.transform.Find("txtRank").GetComponent<Text>().text = (index + 1).ToString();

        item.transform.Find("txtName").GetComponent<Text>().text = fbUserInfo.name.ToString();

        item.transform.Find("txtResult").GetComponent<Text>().text = fbUserInfo.score.ToString();

        string headUrl = fbUserInfo.imageSource;
        Image headImage = item.transform.Find("imgHead").GetComponent<Image>();
        DownloadPicture(headUrl, headImage);
    }

    /// <summary>
    /// 设置领奖台的头像，名称，分数
    /// </summary>
    void SetMedalsPodium()
    {
        LoadMedalsPodiumFrmGGP();
    }


    /// <summary>
    /// Facebook counterpart of the podium fill, with names, scores and head images taken from the
    /// Facebook list.
    /// </summary>
    void LoadMedalsPodiumFrmFB()
    {
        int count = GameSDKManager.s_instance.GetFacebookRankList().Count;
        if (count == 0)
        {
            txtNoRank.gameObject.SetActive(true);
        }
        int length = 3;
        if (count < 3)
        {
            length = count;
        }
        for (int i = 1; i <= length; i++)
        {
            FacebookUserInfo fbUserInfo = (FacebookUserInfo)GameSDKManager.s_instance.GetFacebookRankList()[i - 1];

            string imgNameTag = "txtName" + i;
            palMedalsPodium.gameObject.transform.Find(imgNameTag).GetComponent<Text>().text = fbUserInfo.name;

            string imgheadImagetag = "imgHead" + i;
            string headUrl = fbUserInfo.imageSource;
            Image headImage = palMedalsPodium.gameObject.transform.Find(imgheadImagetag).GetComponent<Image>();
            DownloadPicture(headUrl, headImage);

            string txtResultTag = "txtResult" + i;
            palMedalsPodium.gameObject.transform.Find(txtResultTag).GetComponent<Text>().text = fbUserInfo.score.ToString();

        }

    }

    /// <summary>
    /// Fills up to three podium slots whose child names end in 1 to 3. An empty list shows the
    /// no-rank text, and with fewer than three entries the spare slots keep whatever they held.
    /// </summary>
    void LoadMedalsPodiumFrmGGP()
    {
        int count = GameSDKManager.s_instance.GetGGPLBList().Count;
        if (count == 0)
        {
            txtNoRank.gameObject.SetActive(true);
        }
        int length = 3;
        if (count < 3)
        {
            length = count;
        }
        for (int i = 1; i <= length; i++)
        {
            GooglePlayScoreInfo gGPLB = GameSDKManager.s_instance.GetGGPLBList()[i - 1];

            string imgNameTag = "txtName" + i;
            palMedalsPodium.gameObject.transform.Find(imgNameTag).GetComponent<Text>().text = gGPLB.name;

            string imgheadImagetag = "imgHead" + i;
            string headUrl = gGPLB.headUri;
            Image headImage = palMedalsPodium.gameObject.transform.Find(imgheadImagetag).GetComponent<Image>();
            DownloadPicture(headUrl, headImage);

            string txtResultTag = "txtResult" + i;
            palMedalsPodium.gameObject.transform.Find(txtResultTag).GetComponent<Text>().text = gGPLB.score.ToString();

        }


    }

    public void ClickBtnPlay()
    {
        if (isPrepareGame)
        {
            return;
        }
        // The mode is set even when the ticket can't be spent.
        GameDataManager.gameMode = GameMode.challenge;
        // When ChangeTicket reports failure, only the Not Enough text appears and the scene stays.
        if (GameDataManager.ChangeTicket(-1))
        {
            isPrepareGame = true;
            ChallengeDataManager.ResetChallengeData();
            GameLevTargetManager.ResetTargetData();
            AIChallegeDataManager.InitAiData();
            AIChallegeDataManager.GeneralAiPlayerByLev(ChallengeDataManager.GetChallengeBestRings());
            // Invoke finds the method by this string, so renaming ReflushTicekt silently stops the
            // refresh.
            Invoke("ReflushTicekt", 0.5f);
            showCastTicket();
        }
        else
        { showNoneTicket(); }
    }

    public void ReflushTicekt()
    {
        topUiManager.ReflushDiamond();
    }

    public void ClickBtnGoogleRank()
    {
        if (GameConfig.isUseSDK)
        {
            GameSDKManager.s_instance.ShowGoogleLB(0);
        }

    }

    public void LoadRanklist()
    {

    }

    /// <summary>
    /// 初始化排行榜
    /// </summary>
    public void InitRankList()
    {
    }

    public void ClickLoadRanklist()
    {
        GameSDKManager.s_instance.BeginGetFBRankProc(this);
    }

    /// <summary>
    /// The coroutine runs on this component, so it stops if this screen's object is destroyed.
    /// </summary>
    public void DownloadPicture(string url, Image headImage)
    {
        StartCoroutine(GETTexture(url, headImage));
    }

    /// <summary>
    /// Stops with a log on a download error, a null texture, or a missing or destroyed image.
    /// Otherwise it wraps the whole texture in a sprite with a centred pivot.
    /// </summary>
    private IEnumerator GETTexture(string picURL, Image headImage)
    {
        WWW wwwTexture = new WWW(picURL);
        yield return wwwTexture;
        if (wwwTexture.error != null)
        {
            Debug.Log("error :" + wwwTexture.error);
            wwwTexture.Dispose();
            yield break;
        }

        Texture2D texture = wwwTexture.texture;
        wwwTexture.Dispose();
        if (texture == null || headImage == null)
        {
            Debug.Log("error : load head image failed");
            yield break;
        }
        headImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

    }
    

    public void ClickBackBtn()
    {

    }

    public void ClickEquipShopBtn()
    {

    }

    /// <summary>
    /// Looks up the spinner every frame and turns it clockwise around its base at 360 degrees per
    /// second.
    /// </summary>
    public void WaitingForLoadingRank()
    {
        GameObject imgLoadingBtm = palWaitingForRank.transform.Find("imgLoadingBtm").gameObject;
        GameObject imgLoding = imgLoadingBtm.transform.Find("imgLoding").gameObject;
        imgLoding.transform.RotateAround(imgLoadingBtm.transform.position, Vector3.forward * -1, 360 * Time.deltaTime);

    }

    /// <summary>
    /// Drops the mask and spinner and enables play before building the board.
    /// </summary>
    public void LoadSucCallback()
    {
        palMask.gameObject.SetActive(false);
        isLoading = false;
        palWaitingForRank.gameObject.SetActive(false);
        btnPlay.interactable = true;
        LoadRankItems();
    }

    /// <summary>
    /// Hides only the spinner's base and leaves the waiting panel up with a message; play stays
    /// disabled.
    /// </summary>
    public void LoadFailCallback()
    {
        palMask.gameObject.SetActive(false);
        isLoading = false;
        Image imgLoadingBtm = palWaitingForRank.transform.Find("imgLoadingBtm").GetComponent<Image>();
        imgLoadingBtm.gameObject.SetActive(false);
        Text txtPrompt = palWaitingForRank.transform.Find("txtPrompt").GetComponent<Text>();
        txtPrompt.text = "加载排名失败，请返回并享受其他模式。";
        btnPlay.interactable = false;

    }

    public void showAwardGoldt(Vector3 initPos) { StartCoroutine(showAwardGoldProcess(initPos)); }

    /// <summary>
    /// Waits one frame, floats a ticket image up from this object and removes it after 1.5 seconds.
    /// </summary>
    IEnumerator showAwardGoldProcess(Vector3 initPos)
    {
        yield return null;

        Image btmTicket = UIBaseManager.ImageArrMoveUp("btmTicket", transform, 50, true, new Vector3(0f, 0f, 0f));
        StartCoroutine(RemoveGmoDelay(btmTicket.gameObject, 1.5f));
    }

    public void showCastTicket() { StartCoroutine(ShowCastTicketProcess()); }

    /// <summary>
    /// Floats "-1" up on the game canvas, then after 1.5 seconds removes it and loads the Loading
    /// scene.
    /// </summary>
    IEnumerator ShowCastTicketProcess()
    {
        yield return null;

        Text txtPoints = UIBaseManager.TextArrMoveUp("txtCastTicket", cvsGame.transform, -50, "-1", false, default(Vector3));



        StartCoroutine(RemoveGmoAndGotoLoadingDelay(txtPoints.gameObject, 1.5f));
    }


    public void showNoneTicket() { StartCoroutine(ShowNoneTicketProcess()); }

    /// <summary>
    /// Uses the same floating text as the ticket cost, anchored to the top-rank panel, and stays on
    /// this screen.
    /// </summary>
    IEnumerator ShowNoneTicketProcess()
    {
        yield return null;

        Text txtPoints = UIBaseManager.TextArrMoveUp("txtCastTicket", palTopRank.transform, -75, "Not Enough", false, default(Vector3));
		StartCoroutine(RemoveGmoAndGotoLoadingDelay(txtPoints.gameObject, 1.5f, false));
    }

    /// <summary>
    /// The parameter hides the component's own gameObject, so Destroy removes the floating item
    /// rather than this screen. With isGoGame false, the item is only removed.
    /// </summary>
    IEnumerator RemoveGmoAndGotoLoadingDelay(GameObject gameObject, float delaytime, bool isGoGame = true)
    {
        yield return new WaitForSeconds(delaytime);
		Destroy(gameObject);
        if (isGoGame)
        {
            SceneOperator.GotoScene("Loading");
        }
    }

    IEnumerator RemoveGmoDelay(GameObject gameObject, float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        Destroy(gameObject);
    }

}
