/*
 * Runs the bottom menu bar. Each time it is enabled, it looks up whichever buttons exist by child
 * name and refreshes the reward badges on the gift and profile buttons. It also sets the music and
 * sound toggle icons. Click handlers open other canvases, give pressed and released button
 * feedback, and toggle audio. They also open and close the settings panel, guarded by the shared
 * UIBaseManager.isBottomBan flag. Several navigation clicks also show an interstitial ad with id
 * 1001.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomManager : MonoBehaviour {
    Button btnRecharge;
    Button btnOffline;
    Button btnGiftBox;
    Button btnPerson;

    public GameObject palMask;
    public Button btnMusicInSet;
    public Button btnSoundInSet;
	// Use this for initialization
    void OnEnable()
    {
        // OnEnable runs on every enable, so badges and icons refresh each time the bar reappears.
        InitUi();
    }
	void InitUi () {

        // Each button is optional. A missing child leaves its field unset and skips the matching
        // refresh.
        if (transform.Find("btnRecharge") != null) 
        {
            btnRecharge = transform.Find("btnRecharge").GetComponent<Button>();
        }

        if (transform.Find("btnOnline") != null) 
        {
            btnOffline = transform.Find("btnOnline").GetComponent<Button>();
        }

        if (transform.Find("btnGiftBox") != null) 
        {
            btnGiftBox = transform.Find("btnGiftBox").GetComponent<Button>();
            RefreshGiftData();
        }

        if (transform.Find("btnPerson") != null) 
		{
			btnPerson = transform.Find("btnPerson").GetComponent<Button>();
            RefreshReceiveData();
		}


        SetBtnMask(btnMusicInSet, MusicManager.isMusicEnable);
        SetBtnMask(btnSoundInSet, MusicManager.isSoundEnable);
	}

    public void RefreshReceiveData() {
        // CheckComplete runs before counting so daily progress is current. The badge sums daily
        // and achievement rewards, so 2 and 1 show 3.
        DailyDataManager.CheckComplete();
        int totalCount = DailyDataManager.GetCanReceiveCount();
        totalCount += AchievementDataManager.GetCanReceiveCount();
		GameObject recieveObj = btnPerson.transform.Find("imgReceive").gameObject;
		if (totalCount > 0) {
			recieveObj.SetActive (true);
			recieveObj.transform.Find("txtCount").GetComponent<Text>().text = totalCount.ToString();
		} else {
			recieveObj.SetActive (false);
		}
		
    }

    public void RefreshGiftData() {

		GameObject recieveObj = btnGiftBox.transform.Find("imgReceive").gameObject;
        int count = GiftDataManager.GetReceiveGiftCount();
		// The badge hides at zero and shows the number otherwise.
		if (count > 0) {
			recieveObj.SetActive (true);
			recieveObj.transform.Find("txtCount").GetComponent<Text>().text = count.ToString();
		} else {
			recieveObj.SetActive (false);
		}

		
    }
	
	public void ClickBtnEquipShop()
    {
        UIBaseManager.PushAndGotoCvs("cvsEquipShop");

        //插屏广告
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
        //插屏广告end
    }

    public void ClickGiftBoxEnd()
    {

        
        UIBaseManager.PushAndGotoCvs("cvsGift");

        //插屏广告
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
        //插屏广告end


    }

    public void ClickBtnRechageBegan()
    {
        UIBaseManager.ChangeBtnStatusScale(btnRecharge, true);
    }

    public void ClickBtnRechageCancel()
    {
        UIBaseManager.ChangeBtnStatusScale(btnRecharge, false);
    }

    public void ClickBtnOfflineBegan()
    {
        // The offline button shows wifi1 while pressed and wifi3 after release.
        UIBaseManager.ChangeBtnStatus(btnOffline, string.Empty, UIBaseManager.GetUiSpritePath("mainmenu/ne_ty_wifi1"), string.Empty);
    }

    public void ClickOfflineCancel()
    {
        UIBaseManager.ChangeBtnStatus(btnOffline, string.Empty, UIBaseManager.GetUiSpritePath("mainmenu/ne_ty_wifi3"), string.Empty);
    }

    public void ClickBtnGiftBoxBegan()
    {
        UIBaseManager.ChangeBtnStatusScale(btnGiftBox, true);
    }

    public void ClickGiftBoxCancel()
    {
        UIBaseManager.ChangeBtnStatusScale(btnGiftBox, false);
    }

    public void ClickBackBtn()
    {
        UIBaseManager.BackAndHideCvs(false);
    }

    public void ClickBtnSetting()
    {

        // The shared flag blocks a second open until ClickCloseSetting clears it, and closing does
        // nothing unless it is set.
        if (UIBaseManager.isBottomBan == true)
            return;

        UIBaseManager.isBottomBan = true;
        // Particles hide while the mask and settings panel are shown, and ClickCloseSetting
        // restores them.
        UIBaseManager.HideParticles(true);
        palMask.SetActive(true);

        UIBaseManager.PushBorder("palSetting");
        //插屏广告
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
        //插屏广告end
    }
    public void ClickCloseSetting()
    {
        if (UIBaseManager.isBottomBan == false)
            return;

        UIBaseManager.isBottomBan = false;
        UIBaseManager.ShowParticles(true);
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);

        palMask.SetActive(false);
        UIBaseManager.PopBorder();
    }

    public void ClickBtnSoundInSet()
    {
        // Flips the setting first, so the icon below reflects the new state.
        MusicManager.ChangeSoundEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        SetBtnMask(btnSoundInSet, MusicManager.isSoundEnable);
    }

    public void ClickBtnMusicInSet()
    {
        MusicManager.ChangeMusicEnable();
        MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
        SetBtnMask(btnMusicInSet, MusicManager.isMusicEnable);
    }

    public void SetBtnMask(Button button, bool isOn)
    {
        // shezhi_2 shows when the setting is on and shezhi_1 when it is off.
        string maskPath = "";
        if (isOn == true)
        {
            maskPath = UIBaseManager.GetUiSpritePath("public/shezhi_2");
        }
        else
        {
            maskPath = UIBaseManager.GetUiSpritePath("public/shezhi_1");
        }

        // overrideSprite changes the shown image without replacing the button's assigned sprite.
        button.GetComponent<Image>().overrideSprite = Resources.Load(maskPath, typeof(Sprite)) as Sprite;

    }

    public void ClickBtnFaceBook()
    {

        // Opens the external social page in the system browser.
        Application.OpenURL("https://social.example/studio-page/");
    }

    public void ClickBtnPersonBegan()
    {
        UIBaseManager.ChangeBtnStatusScale(btnPerson, true);
    }

    public void ClickBtnPersonCancel()
    {
        UIBaseManager.ChangeBtnStatusScale(btnPerson, false);
    }

    public void ClickBtnPersonEnd()
    {
        UIBaseManager.PushAndGotoCvs("cvsArchieve");

        //插屏广告
        Android_Unity_Ads.ChaPing_Id = 1001;
        Android_Unity_Ads.ChaPingShow();
        //插屏广告end
    }
}
