/*
 * Statistics panel showing the player's level and experience, the Google Play account header, and
 * a list of stat rows. All content is rebuilt each time the panel is enabled. The login and logout
 * buttons share the isLoginin flag to reject repeated taps. After a successful login the SDK calls
 * RefeshSelfWhenLoginSuc, which redraws both this panel and the top bar.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameStasticsUi : MonoBehaviour {
	public TopUiManager topUiManager;
	public Image imgBtmBaseInfo;
	public GameObject staisticsContent;
	public Image palMask;
	public Button btnGoogleLogin;
	public Button btnGoogleLogout;
	/// <summary>
	/// Guards against repeated taps on the login and logout buttons; reset when the panel is
	/// re-initialized.
	/// </summary>
	bool isLoginin = false;

	void InitUi () {
		UIBaseManager.UiInit (palMask);
		GameSDKManager.s_instance.HideBanner ();

		isLoginin = false;
		InitSelfInfo ();
		LoadStatiscticsContent ();
		if (GameSDKManager.s_instance.isGoogleLogin) {
			btnGoogleLogin.gameObject.SetActive (false);
		} else {
			btnGoogleLogin.gameObject.SetActive (true);
		}

	}
	/// <summary>
	/// Runs every time the panel becomes active, so the displayed values are refreshed on each
	/// opening.
	/// </summary>
	void OnEnable () {
		InitUi ();

	}
	void OnDisable () {
		UIBaseManager.OnDisableProc ();
	}
	void Update () {

		// The back key is handled through the shared UI escape handling.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			UIBaseManager.EspaseProc ();
		}
	}
	void InitSelfInfo () {
		
		Text txtLev = imgBtmBaseInfo.transform.Find ("txtLev").GetComponent<Text>();
		txtLev.text = "列弗 " + GameDataManager.lev.ToString();
		Slider slieExp = imgBtmBaseInfo.transform.Find ("sldExp").GetComponent<Slider>();
		slieExp.value = GameDataManager.CalPrecentGrade ();
		Text txtExpPercent = imgBtmBaseInfo.transform.Find ("txtExpPercent").GetComponent<Text>();
		// Shows experience earned within the current level against the requirement for the next
		// level; at level 5, for example, the divisor is GetLevNeedExp(6).
		txtExpPercent.text = GameDataManager.GetCurLevGradeExp() + "/" + GameDataManager.GetLevNeedExp(GameDataManager.lev + 1);

		RefreshGoogleSelfLB ();

	}
	void RefreshGoogleSelfLB () {
		Text txtGoogleName = imgBtmBaseInfo.transform.Find ("txtGoogleName").GetComponent<Text> ();
		Image imgHead = imgBtmBaseInfo.transform.Find ("imgHead").GetComponent<Image> ();
		Image imgCountry = imgBtmBaseInfo.transform.Find ("imgCountry").GetComponent<Image> ();
		UIBaseManager.RefreshCountrySprite (CountryManager.selectIndex, ref imgCountry);
		// A logged-in account shows its name and avatar only once the texture-loaded flag is set.
		// The avatar is built from the cached texture, or downloaded from the head URI if no
		// texture is cached.
		if (GameSDKManager.s_instance.isGoogleLogin) {
			btnGoogleLogin.gameObject.SetActive (false);
			if (GameSDKManager.s_instance.isLoadTexture) {
				txtGoogleName.text = GameSDKManager.s_instance.selfGGPLB.name;
				if (GameSDKManager.s_instance.headTexture != null) {
					imgHead.sprite = Sprite.Create (GameSDKManager.s_instance.headTexture, new Rect(0, 0, GameSDKManager.s_instance.headTexture.width, GameSDKManager.s_instance.headTexture.height), new Vector2(0.5f, 0.5f));
				} else {
					topUiManager.downloadPicture (GameSDKManager.s_instance.selfGGPLB.headUri, imgHead);
				}
			}
		} else {
			// Without a Google login, the header shows the game's own user id.
			txtGoogleName.text = GameDataManager.showUserId;
			btnGoogleLogin.gameObject.SetActive (true);
		}
	}
	public void ClickBtnGGPLogOnBegan ()
	{
		UIBaseManager.MakeBtnScale (btnGoogleLogin, true);
	}
	public void ClickBtnGGPLogOnCancel ()
	{
		UIBaseManager.MakeBtnScale (btnGoogleLogin, false);
	}
	public void ClickBtnGGPLogOn () {

		// Returns early when a tap is already in progress. A tap made while already logged in with
		// the avatar loaded plays the sound and does nothing more.
		if (isLoginin) {
			return;
		}
		isLoginin = true;
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);

		if (GameSDKManager.s_instance.isGoogleLogin && GameSDKManager.s_instance.isLoadTexture) {
			return; 
		}
		GameSDKManager.s_instance.BeginGGPLoginWithUsrInfoProc (this);
	}
	public void ClickBtnGGPLogOut ()
	{
		if (isLoginin) {
			return;
		}
		isLoginin = true;
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		// If no Google account is logged in, the guard is released and nothing else happens.
		if (!GameSDKManager.s_instance.isGoogleLogin) {
			isLoginin = false;
			return;
		}
		btnGoogleLogout.gameObject.SetActive (false);
		GameSDKManager.s_instance.GoogleLogout ();
		GameSDKManager.s_instance.isGoogleLogin = false;
		isLoginin = false;
		RefreshGoogleSelfLB ();
	}

	/// <summary>
	/// Marks the avatar as loaded before refreshing, so RefreshGoogleSelfLB shows the account name
	/// and avatar.
	/// </summary>
	public void RefeshSelfWhenLoginSuc () {
		GameSDKManager.s_instance.isLoadTexture = true;
		RefreshGoogleSelfLB ();
		topUiManager.RefreshGoogleSelfLB ();
	}

	void LoadStatiscticsContent () {
		GameObject item = staisticsContent.transform.Find ("btmUserId").gameObject;
		Text txtdata = item.transform.Find ("txtData").transform.GetComponent<Text> ();
		txtdata.text = GameDataManager.showUserId;

		SetItem ("btmWinGold", GameStasticsType.winTotalGold);
		SetItem ("btmClassicWin", GameStasticsType.gamesWin);
		SetItem ("btmClassicWinSteak", GameStasticsType.winSteak);
		SetItem ("btmClassicWinpercent", GameStasticsType.winPercent);
		SetItem ("btmClassicRecord", GameStasticsType.classicRecord);
		SetItem ("btmRushRecord", GameStasticsType.rushRecord);
		SetItem ("btmRushBestScore", GameStasticsType.rushBestScore);
		SetItem ("btmTrainingRecord", GameStasticsType.trainRecord);
		SetItem ("btmMissionRecord", GameStasticsType.missionRecord);
	}

	/// <summary>
	/// Each stat row is a child of staisticsContent holding a "txtData" text filled from
	/// GameDataManager.
	/// </summary>
	void SetItem (string itemName, GameStasticsType type) {
		GameObject item = staisticsContent.transform.Find (itemName).gameObject;
		Text txtdata = item.transform.Find ("txtData").transform.GetComponent<Text> ();
		txtdata.text = GameDataManager.GetStasticString (type);
	}
}
