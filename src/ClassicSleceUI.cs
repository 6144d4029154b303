/*
 * Builds and runs the classic-mode level picker. It fills a scrolling content panel with one card
 * per classic level and keeps each card's online player count up to date. Button clicks on the
 * cards flip them between the map face and the rule face, or check gold and the level requirement
 * before starting matchmaking. Cards are 1-based: level k sits at child k-1 of imgContent.
 * LoadItem, GetItem, SetItemChange and the click handlers all rely on that mapping together with
 * sliderControl.index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ClassicSleceUI : MonoBehaviour {

    public Image imgContent;
    public SliderControl sliderControl;
    /// <summary>
    /// True while the centred card shows its rule face. ClickRulesBtn sets it, and ClickBackBtn and
    /// each enable clear it. ShowRule reads it to pick which panel to show.
    /// </summary>
    protected bool isRulling;
    /// <summary>
    /// Set while a card flip is in progress and cleared by ShowRule after 0.1 s. While set, item,
    /// rules and back clicks are ignored.
    /// </summary>
    protected bool isClickingShow;
    public TopUiManager topUiManager;
    public Image palMask;
    public BuyEquipPush buyEquipPush;

    public Button btnRankings;

    /// <summary>
    /// One particle object per card, added by LoadItem and handed to UIBaseManager, which hides
    /// them on enable.
    /// </summary>
    protected List<GameObject> particleList;
    protected bool isInit;
    /// <summary>
    /// Set for the first 2 seconds after GuidRush shows the guide, so that OverSkillGuid ignores
    /// taps in that window.
    /// </summary>
    protected bool isLookingRule;
    protected bool isBanBack;

    /// <summary>
    /// The first enable runs the full StartProc. Later enables run OnEnableProc, which rebuilds the
    /// cards but does not call sliderControl.InitData again.
    /// </summary>
    void OnEnable() {
        if ( !isInit ) {
            StartProc();
            isInit = true;
        }
        else {
            OnEnableProc();
        }
    }

    void OnDisable() {
        UIBaseManager.OnDisableProc();
    }

    protected void OnEnableProc() {
        UIBaseManager.UiInit( palMask );
        isRulling = false;
        isClickingShow = false;
        // Scrolls to the last played level at once. The scroll start is set 0.1 s later, the
        // online counts are forced at 0.1 s and the push check runs at 0.5 s.
        StartCoroutine( ScroolToItemDelay( 0f ) );
        LoadItems();
        UIBaseManager.SetParticles( particleList );
        UIBaseManager.ShowParticles( false );
        StartCoroutine( DoScrollDelay( 0.1f ) );
        StartCoroutine( CheckRefreshOnlilne( 0.1f, true ) );
        StartCoroutine( CheckPushDelay( 0.5f ) );
    }

    IEnumerator CheckPushDelay( float delay ) {
        yield return new WaitForSeconds( delay );
        buyEquipPush.CheckPush();
    }

    protected void StartProc() {
        UIBaseManager.UiInit( palMask );
        isRulling = false;
        isClickingShow = false;

        particleList = new List<GameObject>();
        LoadItems();
        UIBaseManager.SetParticles( particleList );
        UIBaseManager.ShowParticles( false );


        // The count includes the cards LoadItems just created, because SetParent takes effect
        // immediately.
        sliderControl.InitData( imgContent.transform.childCount, 0f );
        StartCoroutine( ScroolToItemDelay( 0f ) );
        StartCoroutine( DoScrollDelay( 0.1f ) );
        StartCoroutine( CheckRefreshOnlilne( 0.1f, true ) );
        StartCoroutine( CheckPushDelay( 0.5f ) );


        // The banner is moved to the top once classic and rush plays together reach 3, for example
        // 2 + 1.
        if ( GameDataManager.classicPlayCount + GameDataManager.rushPlayCount >= 3) {
            GameSDKManager.s_instance.ShowBannerToTop( false );
            return;
        }

    }

    /// <summary>
    /// Shows the btmGuid object that sits beside this UI, blocks dismissal for 2 s and bounces the
    /// click hint 20 units down and back up. Each move takes 0.75 s, and SetLoops(-1) repeats the
    /// bounce without end.
    /// </summary>
    protected void GuidRush() {
        //显示传送门引导
        GameObject guid = transform.parent.transform.Find( "btmGuid" ).gameObject;
        guid.SetActive( true );
        isLookingRule = true;
        StartCoroutine( ReleaseLookGuid() );

        Image clickImg = guid.transform.Find( "btmPorm" ).Find( "btnNext" ).Find( "imgClick" ).GetComponent<Image>();
        float locYP = clickImg.transform.localPosition.y;
        float locYN = locYP - 20;
        Tween moveDown = clickImg.rectTransform.DOLocalMoveY( locYN, 0.75f );
        Tween moveUp = clickImg.rectTransform.DOLocalMoveY( locYP, 0.75f );
        Sequence seq = DOTween.Sequence();
        seq.Append( moveDown );
        seq.Append( moveUp );
        seq.SetLoops( -1 );
    }

    IEnumerator ReleaseLookGuid() {
        yield return new WaitForSeconds( 2 );
        isLookingRule = false;
    }

    /// <summary>
    /// Dismisses the guide, records it as finished in GameDataManager and clears isBanBack. It does
    /// nothing while isLookingRule is still set.
    /// </summary>
    public void OverSkillGuid() {
        if ( isLookingRule) {
            return;
        }
        GameDataManager.FinishRushGuid();
        GameObject guid = transform.parent.transform.Find( "btmGuid" ).gameObject;
        guid.SetActive( false );

        isBanBack = false;
    }

    /// <summary>
    /// A lastGameLev of 0 is treated as level 1, so a player who has not played yet lands on the
    /// first card.
    /// </summary>
    protected virtual IEnumerator ScroolToItemDelay( float delay ) {
        yield return new WaitForSeconds( delay );

        int toIndex = ClassicDataManager.lastGameLev;
        if ( toIndex == 0 ) {//开始教学,跳转到新手场
            toIndex = 1;
        }
        sliderControl.ScrollToItem( toIndex );
    }

    IEnumerator DoScrollDelay( float delay ) {
        yield return new WaitForSeconds( delay );
        sliderControl.SetScrollStart();
    }

    /// <summary>
    /// Destroy is carried out at the end of the frame, so walking childCount by index reaches every
    /// old card without the indices shifting. The new cards are created for levels 1 through the
    /// number of solo data entries.
    /// </summary>
    protected virtual void LoadItems() {
        if ( imgContent.transform.childCount > 0 ) {
            for ( int i = 0; i < imgContent.transform.childCount; i++ ) {
                Destroy( imgContent.transform.GetChild( i ).gameObject );
            }
        }
        List<ClassicSoloData> list = ClassicDataManager.GetClassicSoloDatas();
        for ( int i = 0; i < list.Count; i++ ) {
            LoadItem( i + 1 );
        }
    }

    /// <summary>
    /// Creates the card for one 1-based level. It fills in the fee, an award of twice the fee (fee
    /// 100 shows 200) and the reward, and loads the map sprite from mapPath. It sets fixed rule
    /// text and hides the rule face. It then attaches a particle prefab whose name ends in the
    /// level index, placed at partiOffset.
    /// </summary>
    protected virtual void LoadItem( int index ) {
        ClassicSoloData data = ClassicDataManager.GetClassicData( index );
        GameObject obj = ResourceManager.CreateGameObjFullPath( ResourceManager.pathUiPref + "ClassicItem" );
        obj.transform.SetParent( imgContent.transform, false );
        obj.GetComponent<ClassicSoloItem>().SetSelectUi( this );

        GameObject palMap = obj.transform.Find( "palMap" ).gameObject;

        palMap.transform.Find( "txtFee" ).GetComponent<Text>().text = data.fee.ToString();
        palMap.transform.Find( "txtAward" ).GetComponent<Text>().text = ( data.fee * 2 ).ToString();
        palMap.transform.Find( "txtDimond" ).GetComponent<Text>().text = data.reward.ToString();
        string url = UIBaseManager.GetUiSpritePath( "classicselect/" );
        Image imgMap = palMap.transform.Find( "imgMapBG" ).GetComponent<Image>();
        url = url + data.mapPath;
        imgMap.overrideSprite = Resources.Load( url, typeof( Sprite ) ) as Sprite;

        GameObject palRule = obj.transform.Find( "palRule" ).gameObject;
        Text ruleTxt = palRule.transform.Find( "Text" ).GetComponent<Text>();
        ruleTxt.text = "获得2个设定环的玩家首先赢得游戏";
        Text ruleFeeDesc = palRule.transform.Find( "txtFeeDesc" ).GetComponent<Text>();
        ruleFeeDesc.text = "没有租金";
        palRule.SetActive( false );

        if ( palMap.transform.Find( "imgName" ) != null ) {
            Text txtName = palMap.transform.Find( "imgName" ).Find( "txtName" ).GetComponent<Text>();
            // data.scene is 1-based (default 1), so scene 1 reads senceName[0].
            txtName.text = GameConfig.senceName[data.scene - 1];
        }

        string url2 = ResourceManager.pathParticlePref + "multimode/tx_dzcj_guangxiao" + index;
        GameObject particle = ResourceManager.CreateGameObjFullPath( url2 );
        particle.transform.SetParent( palMap.transform, false );
        particle.transform.localPosition = data.partiOffset;
        particleList.Add( particle );
    }


    private void DoCheckRefreshOnline() {

        if ( CDManager.CheckRefreshOnlineCount() ) {
            for (int i = 0; i < imgContent.transform.childCount;i++) {
                GameObject obj = imgContent.transform.GetChild( i ).gameObject;
                Text txt = obj.transform.Find( "palMap" ).Find( "txtPlayerCount" ).GetComponent<Text>();
                txt.text = CDManager.GetOnlineCount(GameDataManager.gameMode, i).ToString();
            }
        }
        else {
            for ( int i = 0; i < imgContent.transform.childCount; i++ ) {
                GameObject obj = imgContent.transform.GetChild( i ).gameObject;
                Text txt = obj.transform.Find( "palMap" ).Find( "txtPlayerCount" ).GetComponent<Text>();
                txt.text = CDManager.GetOnlineCount( GameDataManager.gameMode, i ).ToString();
            }
        }
        StartCoroutine( CheckRefreshOnlilne( 5f ) );
    }

    /// <summary>
    /// After the delay, the player count on every card is rewritten when CDManager reports a
    /// refresh is due, or always when isForce is set. Child i is passed as index i (0-based). The
    /// coroutine then restarts itself with a 5 s delay and no force, so it keeps polling.
    /// </summary>
    IEnumerator CheckRefreshOnlilne( float delay, bool isForce = false ) {
        yield return new WaitForSeconds( delay );
        if ( CDManager.CheckRefreshOnlineCount() ) {
            for ( int i = 0; i < imgContent.transform.childCount; i++ ) {
                GameObject obj = imgContent.transform.GetChild( i ).gameObject;
                Text txt = obj.transform.Find( "palMap" ).Find( "txtPlayerCount" ).GetComponent<Text>();
                txt.text = CDManager.GetOnlineCount( GameDataManager.gameMode, i ).ToString();
            }
        }
        else if ( isForce ) {
            for ( int i = 0; i < imgContent.transform.childCount; i++ ) {
                GameObject obj = imgContent.transform.GetChild( i ).gameObject;
                Text txt = obj.transform.Find( "palMap" ).Find( "txtPlayerCount" ).GetComponent<Text>();
                txt.text = CDManager.GetOnlineCount( GameDataManager.gameMode, i ).ToString();
            }
        }

        StartCoroutine( CheckRefreshOnlilne( 5f ) );
    }

    /// <summary>
    /// index is the 1-based level number.
    /// </summary>
    public GameObject GetItem( int index ) {
        return imgContent.transform.GetChild( index - 1 ).gameObject;
    }

    /// <summary>
    /// Maps a scale of 0 to 1 onto a card size of 0.8 to 1.0; for example, 0.5 gives 0.9. Values of
    /// index at or below 0 are ignored. When isArrive is set, the card is reset to its map face
    /// with no rotation.
    /// </summary>
    public void SetItemChange( int index, float scale, bool isArrive = false) {
        if ( index <= 0 ) {
            return;
        }
        float realSize = 0.8f + 0.2f*scale;

        GameObject obj = imgContent.transform.GetChild( index - 1 ).gameObject;
        obj.transform.localScale = new Vector3( realSize, realSize, realSize );
        if ( isArrive ) {
            GameObject palRule = obj.transform.Find( "palRule" ).gameObject;
            palRule.SetActive( false );
            GameObject palMap = obj.transform.Find( "palMap" ).gameObject;
            palMap.SetActive( true );
            obj.transform.eulerAngles = new Vector3( 0, 0, 0 );
        }
    }

    // Update is called once per frame
    void Update() {
        UpdateProc();
    }

    protected virtual void UpdateProc() {

        // The Escape key is handed to UIBaseManager's shared handler.
        if ( Input.GetKeyDown( KeyCode.Escape ) ) {
            UIBaseManager.EspaseProc();
        }
    }

    /// <summary>
    /// While the rule face is showing, a press flips the card back instead. Otherwise the current
    /// and last played level are saved before the gold check, so they are stored even when the fee
    /// cannot be paid. The press then does nothing unless the gold covers the fee and the level
    /// requirement is met.
    /// </summary>
    public virtual void ClickItemBtn() {
        if ( isClickingShow ) {
            return;
        }
        if ( isRulling ) {
            ClickBackBtn();
        }
        else {
            int index = sliderControl.index;

            ClassicDataManager.curLevel = index;//设置当前游戏级别
            ClassicDataManager.SetLastGameLev();//记录玩家最后游戏级别

            //体验更改:取消金币不足界面弹出
            if ( GameDataManager.gold < ClassicDataManager.GetCurClassicData().fee ) {
                return;
            }

            if ( IsPlayerMeetTheLevRequest( index ) ) {
                MatchGame();
            }
        }
    }

    /// <summary>
    /// The play order is generated before switching to the match canvas. The ad id is set before
    /// the interstitial show call.
    /// </summary>
    public virtual void MatchGame() {
        ClassicDataManager.GeneneralPlayOrder();
        UIBaseManager.PushAndGotoCvs( "cvsClassicMatch" );

        Android_Unity_Ads.ChaPing_Id = 1002;
        Android_Unity_Ads.ChaPingShow();
    }

    /// <summary>
    /// Levels 1 and 2 have no requirement. Higher levels pass their threshold (default -1) to
    /// UIBaseManager, with this UI as the caller.
    /// </summary>
    protected virtual bool IsPlayerMeetTheLevRequest( int lev ) {
        if ( lev <= 2 ) {
            return true;
        }
        ClassicSoloData curClassicData = ClassicDataManager.GetClassicData( lev );
        int threshold = curClassicData.threshold;

        return UIBaseManager.CheckMeetEquipLimit( threshold, this );
    }

    /// <summary>
    /// Pushes the scaled-up limit popup under the parent transform and gives it this UI, the
    /// threshold and the current and required values.
    /// </summary>
    protected void ShowPropLimited( int curPropValue, int requiredPropValue, int threshold ) {
        GameObject palPropLimited = UIBaseManager.PushNewBorder( "palPropLimited", transform.parent, BorderShowMode.scaleUp );
        PromptPropLimited promptPropLimited = palPropLimited.transform.GetComponent<PromptPropLimited>();
        promptPropLimited.SetSelectUi( this, threshold );
        promptPropLimited.SetPromptContent( curPropValue, requiredPropValue );
    }

    /// <summary>
    /// Starts a 0.5 s rotation of the centred card and swaps to the rule face after 0.1 s, partway
    /// through the flip.
    /// </summary>
    public void ClickRulesBtn() {
        if ( isClickingShow ) {
            return;
        }
        MusicManager.PlaySoundWithEvent( SoundEvent.borderFlyOut );

        int index = sliderControl.index;
        GameObject item = imgContent.transform.GetChild( index - 1 ).gameObject;
        isRulling = true;
        isClickingShow = true;
        UIBaseManager.MakeobjRotate( item, item.transform.eulerAngles, 0.5f, false );
        StartCoroutine( ShowRule( 0.1f, index ) );
    }
    public void ClickBackBtn() {
        if ( isClickingShow ) {
            return;
        }
        MusicManager.PlaySoundWithEvent( SoundEvent.borderFlyOut );

        int index = sliderControl.index;
        GameObject item = imgContent.transform.GetChild( index - 1 ).gameObject;

        isRulling = false;
        isClickingShow = true;
        UIBaseManager.MakeobjRotate( item, item.transform.eulerAngles, 0.5f, true );
        StartCoroutine( ShowRule( 0.1f, index ) );
    }

    /// <summary>
    /// isRulling is read when the delay ends, so the face shown follows the latest click.
    /// </summary>
    protected IEnumerator ShowRule( float delay ,int index ) {
        yield return new WaitForSeconds( delay );
        isClickingShow = false;
        GameObject item = imgContent.transform.GetChild( index - 1 ).gameObject;

        if ( isRulling ) {
            item.transform.Find( "palMap" ).gameObject.SetActive( false );
            item.transform.Find( "palRule" ).gameObject.SetActive( true );
        }
        else {
            item.transform.Find( "palMap" ).gameObject.SetActive( true );
            item.transform.Find( "palRule" ).gameObject.SetActive( false );
        }
    }

    public virtual void ClickRankings() {
        // Opens leaderboard 0 through the SDK manager.
        GameSDKManager.s_instance.ShowGoogleLB( 0 );
    }

    public virtual void ClickRankingsBegan() {
        // Press-down and cancel scale the rankings button up and back as touch feedback.
        UIBaseManager.MakeBtnScale( btnRankings, true );
    }

    public virtual void ClickRankingsCancle() {
        UIBaseManager.MakeBtnScale( btnRankings, false );
    }

}
