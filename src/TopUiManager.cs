/*
 * Drives the top bar: it shows gold, diamond, strength and the player's level, name and avatar,
 * and it opens or closes the coin, diamond and strength panels through UIBaseManager's border
 * stack. Enabling the object runs UiInit, which resets the shared static flags and refreshes the
 * numbers unless gameUi is set. It also starts the strength-restore poll and makes sure IAP
 * products are loaded before the shop UIs fill themselves. The static UIBaseManager.isTopBan and
 * isShowStrength act as open-panel locks shared with other users of UIBaseManager; each open
 * handler sets one and the matching close handler clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class TopUiManager : MonoBehaviour {

    public Text txtGold;
    public Button btnGold;
    public Button btndiam;
    public Button btnStrength;
    public GameObject palCoinShop;
    public GameObject palMask;
    public Text txtName;
    public Image imgHead;
    public Image imgFBbtm;
    public CoinsShopUi coinsShopUi;
    public DiamondShopUi diamondShopUi;
    public RechargetGiftUi rechargetGiftUi;
    public Button btnRechargeGift;

    /// <summary>
    /// Local position of the coin shop panel, captured on enable, or of the diamond shop's parent
    /// when there is no coin shop panel; it is left unchanged if neither is assigned.
    /// </summary>
    private Vector3 initCoinShopPos;
    /// <summary>
    /// Caller passed to the ClickCoinShop or ClickDiamondShop overloads; this class sets it but
    /// does not clear it.
    /// </summary>
    public MonoBehaviour whoIsDoingIap = null;
    /// <summary>
    /// When assigned, UiInit skips the currency, strength and profile refresh, ClickDiamondShop
    /// hides particles, and ClickCloseDiamShop closes without checking isTopBan.
    /// </summary>
    public GameUiBaseManager gameUi;

	void OnEnable()
	{
        UiInit();
	}

    

    /// <summary>
    /// Runs on every enable, so the flags are reset and the display is rebuilt each time the bar
    /// reappears.
    /// </summary>
    private void UiInit()
    {
        if (palCoinShop!=null)
	    {
	        initCoinShopPos = palCoinShop.transform.localPosition;
        }
        else if (diamondShopUi != null)
        {
            initCoinShopPos = diamondShopUi.transform.parent.localPosition;
        }

        // Clearing both locks here means a panel left flagged open before the bar was disabled no
        // longer blocks the click handlers.
        UIBaseManager.isShowStrength = false;
	    UIBaseManager.isTopBan = false;

        if (gameUi == null)
        {
            ReflushGold();
            ReflushDiamond();
            RefreshSelfInfo();
            CDManager.CheckRestoreStrength();

            // The restore poll only runs when a strength button exists, because every strength
            // refresh looks up children of btnStrength.
            if (btnStrength != null)
                BeginCheckStrenthRestroe();
        }

        CheckIapProducts();
    }

    /// <summary>
    /// If products are already loaded, the shop UIs are filled at once; otherwise the loader
    /// coroutine runs on this component, so it stops if this object is disabled or destroyed.
    /// </summary>
    public void CheckIapProducts()
    {
        if (RechargeDataManager.IsLoadProductsSuc())
        {
            LoadIapProductsCallback();
            return;
        }

        StartCoroutine(RechargeDataManager.LoadProducts(10, this));
    }




    /// <summary>
    /// Each shop UI is optional; only the assigned ones are filled.
    /// </summary>
    public void LoadIapProductsCallback()
    {
        if (coinsShopUi != null)
        {
            coinsShopUi.LoadCoinItems();
        }

        if (diamondShopUi != null)
        {
            diamondShopUi.LoadCoinItems();
        }

        if (rechargetGiftUi != null)
        {
            rechargetGiftUi.InitUi();
        }
    }


    /// <summary>
    /// Draws the count and the countdown immediately instead of waiting for the first half-second
    /// tick.
    /// </summary>
    public void BeginCheckStrenthRestroe()
    {
        RefreshStrength();
        RefreshStrengthRestoreTime();
        StartCoroutine(CheckStrengthRestore(0.5f));
    }

    /// <summary>
    /// Every delay seconds, while strength still needs restoring, this either grants one point with
    /// its animation or just updates the countdown, then starts a fresh copy of itself. Once
    /// IsNeedRestoreStrength returns false the chain ends, and only another
    /// BeginCheckStrenthRestroe call restarts it.
    /// </summary>
    IEnumerator CheckStrengthRestore(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (CDManager.IsNeedRestoreStrength())
        {
            if (CDManager.IsRestoreStrength())
            {
                CDManager.RestoreOneStrength();
                ShowRestoreStrength();
                RefreshStrengthRestoreTime();
            }
            else
            {
                RefreshStrengthRestoreTime();
            }

            StartCoroutine(CheckStrengthRestore(0.5f));
        }
        
    }

    /// <summary>
    /// The +1 prompt shows at once and the count text is set now, while the pulsed currency refresh
    /// is scheduled 0.8 seconds later.
    /// </summary>
    private void ShowRestoreStrength()
    {
        StartCoroutine(UIBaseManager.RefreshCurrcencyDelay(this, 0.8f, AwardType.strength));
        StartCoroutine(ShowAwardCountDelay(0, AwardType.strength, 1));
        RefreshStrength();
    }

    /// <summary>
    /// Places the floating prompt 75 units right of and below the strength button: a button at
    /// (100, 20) gives (175, -55). The prompt is destroyed after 1.5 seconds.
    /// </summary>
    IEnumerator ShowAwardCountDelay(float delay, AwardType Type, int award)
    {
        yield return new WaitForSeconds(delay);
        Vector3 initPos = btnStrength.transform.localPosition;
        initPos.x += 75;
        initPos.y -= 75;
        Image btmAward = UIBaseManager.AwardPromMoveUp(btnStrength.transform.parent, 75f, Type, award, initPos);
        StartCoroutine(UIBaseManager.DestroyObjDelay(1.5f, btmAward.gameObject));
    }


    public void BackToMainMenu()
    {
        UIBaseManager.BackAndHideCvs();
    }



    //刷新UITopBar上的金币数
    public void ReflushGold()
    {
        GameObject txtObjGold = btnGold.transform.Find("txtGold").gameObject;
        Text txtGold = txtObjGold.GetComponent<Text>();
        txtGold.text = GameDataManager.gold.ToString();
    }

    //刷新体力数据显示
    public void RefreshStrength()
    {
        Text txt = btnStrength.transform.Find("txtStrength").GetComponent<Text>();
        txt.text = GameDataManager.strenth.ToString();
    }

    /// <summary>
    /// At or above the restore threshold the countdown is hidden; below it, the remaining seconds
    /// are formatted by CDManager.
    /// </summary>
    public void RefreshStrengthRestoreTime()
    {
        Text txt = btnStrength.transform.Find("txtCutDown").GetComponent<Text>();
        if (GameDataManager.strenth >= GameConfig.maxStrenthRestroeThreshold)
        {
            txt.gameObject.SetActive(false);
        }
        else
        {
            txt.gameObject.SetActive(true);
            float seconds = CDManager.CalStrengthSurplusTime();
            txt.text = CDManager.TransToMSDataTime(seconds);
        }
    }

    /// <summary>
    /// Only gold is tested, so any other currency type returns the diamond icon.
    /// </summary>
    public GameObject GetCurrencyImage(CurrencyType type)
    {
        if (type == CurrencyType.gold)
        {
            return btnGold.transform.Find("imgGold").gameObject;
        }

        return btndiam.transform.Find("imgDiamond").gameObject;

    }

    /// <summary>
    /// Returns null for strength when there is no strength button, and for any award type other
    /// than diamond, gold or strength.
    /// </summary>
    public GameObject GetConsumablesImage(AwardType type)
    {
        if (type == AwardType.diamond)
        {
            return GetCurrencyImage(CurrencyType.diamond);
        }
        else if (type == AwardType.gold)
        {
            return GetCurrencyImage(CurrencyType.gold);
        }

        else if (type == AwardType.strength)
        {
            if (btnStrength == null)
                return null;
            else
            {
                return btnStrength.transform.Find("imgStrength").gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the current amount at call time, then pulses the matching text to 1.3 scale over 0.3
    /// seconds and back over 0.1 seconds. The number is written after 0.2 seconds, so it changes
    /// while the text is enlarged. An unlisted award type leaves txt null and does nothing.
    /// </summary>
    public void RereshCurrencyDelay(AwardType type)
    {
        int curCurrency = 0;

        Text txt;

        if (type == AwardType.diamond)
        {
            txt = btndiam.transform.Find("txtDiamond").gameObject.GetComponent<Text>();
            curCurrency = GameDataManager.diamond;
            
        }
        else if(type == AwardType.gold)
        {
            txt = btnGold.transform.Find("txtGold").gameObject.GetComponent<Text>();
            curCurrency = GameDataManager.gold;
            
        }
        else if (type == AwardType.strength)
        {
            txt = btnStrength.transform.Find("txtStrength").gameObject.GetComponent<Text>();
            curCurrency = GameDataManager.strenth;
        }
        else
        {
            txt = null;
        }

        if (txt != null)
        {
            // The two scale tweens run one after another only because they are appended to the
            // sequence below.
            Tween scaleA = txt.rectTransform.DOScale(1.3f, 0.3f);
            scaleA.SetEase(Ease.OutQuad);
            scaleA.SetAutoKill(true);


            Tween scaleB = txt.rectTransform.DOScale(1f, 0.1f);
            scaleB.SetEase(Ease.OutQuad);
            scaleB.SetAutoKill(true);

            Sequence seq = DOTween.Sequence();
            seq.Append(scaleA);
            seq.Append(scaleB);
            seq.SetAutoKill(true);
            StartCoroutine(ChangeCurrencyShowDelay(0.2f, txt, curCurrency));
        }
    }

    /// <summary>
    /// The value written is the one captured when the refresh was requested; it is not re-read
    /// after the delay.
    /// </summary>
    IEnumerator ChangeCurrencyShowDelay(float delay, Text text, int currency)
    {
        yield return new WaitForSeconds(delay);
        text.text = currency.ToString();
    }

    //刷新UITopBar上的钻石数
    public void ReflushDiamond()
    {
        GameObject txtObjDiamond = btndiam.transform.Find("txtDiamond").gameObject;
        Text txtDiamond = txtObjDiamond.GetComponent<Text>();
        txtDiamond.text = GameDataManager.diamond.ToString();
        
    }

    public void GotoEquipShop()
    {
        UIBaseManager.PushAndGotoCvs("cvsEquipShop");
    }

    public void GotoRechargeShop()
    {
    }

    /// <summary>
    /// isTopBan lets only one top panel open at a time; the close handlers clear it and hide the
    /// mask.
    /// </summary>
    public void ClickCoinShop()
    {
        if (UIBaseManager.isTopBan == true)
        {
            return;
        }

        UIBaseManager.isTopBan = true;
        palMask.SetActive(true);
        UIBaseManager.PushBorder("palCoins", BorderShowMode.flyFromTop, null);

        UIBaseManager.HideParticles();
    }

    //装备商店购买金币
    public void ClickCoinShop(MonoBehaviour whoDoThis)
    {
        if (UIBaseManager.isTopBan == true)
        {
            return;
        }

        whoIsDoingIap = whoDoThis;
        UIBaseManager.isTopBan = true;
        palMask.SetActive(true);
        UIBaseManager.PushBorder("palCoins", BorderShowMode.flyFromTop, null);

        UIBaseManager.HideParticles(true);
    }

    /// <summary>
    /// Unlike the coin shop, palMask may be missing here, and particles are hidden only when gameUi
    /// is set.
    /// </summary>
    public void ClickDiamondShop()
    {
        if (UIBaseManager.isTopBan == true)
        {
            return;
        }

        UIBaseManager.isTopBan = true;
        if (palMask != null)
        {
            palMask.SetActive(true);
        }
        UIBaseManager.PushBorder("palDiamond", BorderShowMode.flyFromTop, null);

        if (gameUi != null)
        {
            UIBaseManager.HideParticles();
        }
    }

    public void ClickDiamondShop(MonoBehaviour whoDothis)
    {
        if (UIBaseManager.isTopBan == true)
        {
            return;
        }

        whoIsDoingIap = whoDothis;
        UIBaseManager.isTopBan = true;
        palMask.SetActive(true);
        UIBaseManager.PushBorder("palDiamond", BorderShowMode.flyFromTop, null);

        UIBaseManager.HideParticles(true);
    }
    
    /// <summary>
    /// Particles return only once the last border has been popped, so a panel still stacked
    /// underneath keeps them hidden.
    /// </summary>
    public void ClickBtnCloseStrength()
    {
        if (UIBaseManager.isShowStrength == true)
        {
            UIBaseManager.isShowStrength = false;
            palMask.SetActive(false);
            UIBaseManager.PopBorder();
            if (UIBaseManager.GetBorderCount()==0)
            {
                UIBaseManager.ShowParticles();
            }
        }
    }

    public void ClickCloseCoinShop()
    {
        if (UIBaseManager.isTopBan == true)
        {
            UIBaseManager.isTopBan = false;
            palMask.SetActive(false);
            UIBaseManager.PopBorder();
            
            if (UIBaseManager.GetBorderCount() == 0)
            {
                
                UIBaseManager.ShowParticles();
            }
        }
    }

    /// <summary>
    /// Uses its own isShowStrength lock, so the strength panel is not blocked by an open shop.
    /// </summary>
    public void ClickBtnStrength()
    {
        if (UIBaseManager.isShowStrength == true)
        {
            return;
        }

        UIBaseManager.isShowStrength = true;
        palMask.SetActive(true);
        UIBaseManager.PushBorder("palStrength", BorderShowMode.flyFromTop, null);
        UIBaseManager.HideParticles();
    }

    /// <summary>
    /// With gameUi set, the panel is popped and the lock cleared even if isTopBan was already
    /// false; otherwise the close happens only while isTopBan is set.
    /// </summary>
    public void ClickCloseDiamShop()
    {
        if (gameUi!=null)
        {
            UIBaseManager.isTopBan = false;
            if (palMask != null)
            {
                palMask.SetActive(false);
            }
            UIBaseManager.PopBorder();
            if (UIBaseManager.GetBorderCount() == 0)
            {
                UIBaseManager.ShowParticles();
            }
        }
        else if (UIBaseManager.isTopBan == true)
        {
            UIBaseManager.isTopBan = false;
            palMask.SetActive(false);
            UIBaseManager.PopBorder();

            if (UIBaseManager.GetBorderCount() == 0)
            {

                UIBaseManager.ShowParticles();
            }
        }
    }

    public void ClickGooglePlusEnd()
    {
        UIBaseManager.PushAndGotoCvs("cvsStastics");
        Android_Unity_Ads.ChaPing_Id = 1000;
        Android_Unity_Ads.ChaPingShow();
    }

    /// <summary>
    /// Ignored while a shop panel is open, and skipped when already signed in with the avatar
    /// loaded.
    /// </summary>
    public void GoogleLogin()
    {
        if (UIBaseManager.isTopBan)
        {
            return;
        }

        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        if (GameSDKManager.s_instance.isGoogleLogin && GameSDKManager.s_instance.isLoadTexture)
        {
            return;
        }
        GameSDKManager.s_instance.BeginGGPLoginWithUsrInfoProc(this);
    }

    public void ClickFacebookEnd()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        GameSDKManager.s_instance.BeginLoginWithUsrInfoProc(this);
    }

    /// <summary>
    /// The level text, current-grade experience and experience slider come straight from
    /// GameDataManager.
    /// </summary>
    public void RefreshSelfInfo()
    {
        RefreshGoogleSelfLB();

        Text txtLev = imgFBbtm.transform.Find("txtLev").GetComponent<Text>();
        txtLev.text = GameDataManager.lev.ToString();
        Text txtExp = imgFBbtm.transform.Find("txtExp").GetComponent<Text>();
        txtExp.text = GameDataManager.GetCurLevGradeExp().ToString();
        Slider sldExp = imgFBbtm.transform.Find("sldExp").GetComponent<Slider>();
        sldExp.value = GameDataManager.CalPrecentGrade();
    }

    /// <summary>
    /// Marking the texture loaded first stops RefreshGoogleSelfLB from starting another sign-in.
    /// </summary>
    public void RefeshSelfWhenLoginSuc()
    {
        GameSDKManager.s_instance.isLoadTexture = true;
        RefreshGoogleSelfLB();
    }

    /// <summary>
    /// When signed in to Google, the avatar comes from a new sign-in if the texture isn't marked
    /// loaded, from the cached headTexture if present, or else from a download of headUri. When not
    /// signed in, the name shows showUserId. The country flag is refreshed in either case.
    /// </summary>
    public void RefreshGoogleSelfLB()
    {

        string txtGPName;
        if (GameSDKManager.s_instance.isGoogleLogin)
        {

            txtGPName = GameSDKManager.s_instance.selfGGPLB.name;

            if (!GameSDKManager.s_instance.isLoadTexture)
            {
                GameSDKManager.s_instance.BeginGGPLoginWithUsrInfoProc(this);
            }
            else if (GameSDKManager.s_instance.headTexture != null)
            {
                imgHead.sprite = Sprite.Create(GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                downloadPicture(GameSDKManager.s_instance.selfGGPLB.headUri, imgHead);
            }

        }
        else
        {
            // Clearing isLoadTexture makes the next signed-in refresh fetch the avatar again.
            txtGPName = GameDataManager.showUserId;
            GameSDKManager.s_instance.isLoadTexture = false;
        }

        Image imgCountry = imgHead.transform.Find("imgContry").GetComponent<Image>();
        UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgCountry);

        // The name label is optional on this bar.
        if (imgFBbtm.transform.Find("txtName") != null)
        {
            Text txtFBName = imgFBbtm.transform.Find("txtName").GetComponent<Text>();
            txtFBName.text = txtGPName;
        }
    }

    public void RefreshCountry()
    {
        Image imgCountry = imgHead.transform.Find("imgContry").GetComponent<Image>();
        UIBaseManager.RefreshCountrySprite(CountryManager.selectIndex, ref imgCountry);
    }

    /// <summary>
    /// Facebook variant: fills the name and avatar only when Facebook reports a login, reusing
    /// headTexture before falling back to a download.
    /// </summary>
    private void RefreshFBSelfLB()
    {
        if (GameSDKManager.s_instance.GetFacebookLoginStatus())
        {
            txtName.text = GameSDKManager.s_instance.selfInfo.name;

            if (GameSDKManager.s_instance.headTexture != null)
            {
                
                imgHead.sprite = Sprite.Create(GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                downloadPicture(GameSDKManager.s_instance.selfInfo.imageSource, imgHead);
            }
        }
    }

    public void downloadPicture(string url, Image image)
    {
        StartCoroutine(GETTexture(url, image));
    }
    /// <summary>
    /// On success, the downloaded texture is stored in GameSDKManager.headTexture so later
    /// refreshes reuse it instead of downloading again; on error, only a log line is written. The
    /// request is disposed in both cases.
    /// </summary>
    IEnumerator GETTexture(string picURL, Image image)
    {


        WWW wwwTexture = new WWW(picURL);
        //开始下载.
        yield return wwwTexture;
        if (wwwTexture.error != null)
        {
            Debug.Log("error :" + wwwTexture.error);
        }
        else
        {
            GameSDKManager.s_instance.headTexture = wwwTexture.texture;

            

            // The sprite covers the whole texture with its pivot at the centre.
            image.sprite = Sprite.Create(GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f, 0.5f));

        }
        wwwTexture.Dispose();
    }

    /// <summary>
    /// Updates the stored gold, then redraws the label without the pulse animation.
    /// </summary>
    public void ChangeGold(int gold)
    {
        GameDataManager.ChangeGold(gold);
        ReflushGold();
    }


    public void ShowRechargeGift()
    {
    }


    public void CheckPushRechargeGift()
    {
        if (GiftDataManager.GetCanRechargeGiftCount() <= 0)
        {
            return;
        }
        if (!CDManager.CanPushGift())
        {
            return;
        }
    }

    /// <summary>
    /// These are public coroutines; callers must start them with StartCoroutine for the delay to
    /// take effect.
    /// </summary>
    public IEnumerator RefreshGoldResultDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        RereshCurrencyDelay(AwardType.gold);
    }

    public IEnumerator RefreshDiamondResultDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        RereshCurrencyDelay(AwardType.diamond);
    }

    //检查是否有充值大礼包
    public bool CheckHasRechargeGift()
    {
        if (GiftDataManager.GetCanRechargeGiftCount() > 0)
        {
            btnRechargeGift.gameObject.SetActive(true);
            return true;
        }

        btnRechargeGift.gameObject.SetActive(false);

        return false;

    }

    /// <summary>
    /// Pulses the gift frame to 1.1 and back, 0.5 seconds each way, looping indefinitely after a
    /// 2-second delay; each call builds another looping sequence.
    /// </summary>
    public void TellPlayerOpenGift()
    {
        Image img = btnRechargeGift.transform.Find("imgFrenulum").GetComponent<Image>();
        Tween tweenA = img.rectTransform.DOScale(1.1f, 0.5f);
        Tween tweenB = img.rectTransform.DOScale(1f, 0.5f);
        Sequence seq = DOTween.Sequence();
        seq.Append(tweenA);
        seq.Append(tweenB);
        seq.SetLoops(-1);
        seq.SetDelay(2);
    }
}
