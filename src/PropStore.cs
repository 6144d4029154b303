/*
 * Purchase popup for one in-game prop. init stores the prop type and GameControl, then fills the
 * icon, description and prices for one and five units. A successful buy spends diamonds, adds the
 * props, refreshes the count and closes the popup through the game UI. isGameUiClick is set true
 * on press and false on release or close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PropStore : MonoBehaviour 
{
	public Button btnBuyOne;
	public Button btnBuyFive;

	private GameControl gameControl;

	private GamePropType type;

	/// <summary>
	/// One lock shared by both buy buttons; ReleaseBuyLock clears it 1.5 s after an attempt, and
	/// init clears it too.
	/// </summary>
	private bool isBuy = false;

	public void init (GamePropType propType, GameControl control)
	{
		isBuy = false;
		gameControl = control;

		type = propType;

		SetContent ();
	}

	void SetContent()
	{
		Image btmPropInfo = transform.Find ("btmPropInfo").GetComponent<Image> ();
		Image imgName = btmPropInfo.transform.Find ("btmProp").Find ("imgName").GetComponent<Image> ();
		UIBaseManager.RefreshGamePropImage (type, ref imgName);

		Text txtDesc = btmPropInfo.transform.Find ("txtDesc").GetComponent<Text> ();
		txtDesc.text = UIBaseManager.GetGamePropDesc (type);
		
		btnBuyOne.transform.Find ("btmPrice").Find ("Text").GetComponent<Text> ().text = GameDataManager.GetPropPrice (type).ToString();
		// The five-pack price is exactly five single prices: a price of 20 shows 100.
		btnBuyFive.transform.Find ("btmPrice").Find ("Text").GetComponent<Text> ().text = (5*GameDataManager.GetPropPrice (type)).ToString();
	}


	public void ClickBtnBuyOne()
	{
		if (isBuy) 
		{
			return;
		}
		isBuy = true;
		StartCoroutine (ReleaseBuyLock ());

		UIBaseManager.MakeBtnScale (btnBuyOne, false);
		gameControl.GetGameUi ().isGameUiClick = false;
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		// The price is passed as a negative change; a false result leaves props, count and popup
		// unchanged.
		if (GameDataManager.ChangeDiamond (-GameDataManager.GetPropPrice(type))) 
		{
			StartCoroutine (MusicManager.PlaySoundWithEvent (0.1f, SoundEvent.sale, -1));
			GameDataManager.ChangeProp (type, 1);
			gameControl.GetGameUi ().RefreshPropCount (type);
			gameControl.GetGameUi ().HidePropStroeBorder ();
			UmengTrack.SendBuyPropToUmeng (type, 1);
		} 
		else 
		{
		}
		
	}

	public void ClickBtnBuyOneBegan()
	{
		UIBaseManager.MakeBtnScale (btnBuyOne, true);
		gameControl.GetGameUi ().isGameUiClick = true;
	}

	public void ClickBtnBuyFive()
	{
		if (isBuy) 
		{
			return;
		}
		isBuy = true;
		StartCoroutine (ReleaseBuyLock ());

		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		UIBaseManager.MakeBtnScale (btnBuyFive, false);
		gameControl.GetGameUi ().isGameUiClick = false;

		// Costs five times the single price and adds 5 props when ChangeDiamond succeeds.
		if (GameDataManager.ChangeDiamond (-GameDataManager.GetPropPrice(type) * 5)) 
		{
			StartCoroutine (MusicManager.PlaySoundWithEvent (0.1f, SoundEvent.sale, -1));
			GameDataManager.ChangeProp (type, 5);
			gameControl.GetGameUi ().RefreshPropCount (type);
			gameControl.GetGameUi ().HidePropStroeBorder ();
			UmengTrack.SendBuyPropToUmeng (type, 5);
		} 
		else 
		{
		}
	}

	public void ClickBtnBuyFiveBegan()
	{
		UIBaseManager.MakeBtnScale (btnBuyFive, true);
		gameControl.GetGameUi ().isGameUiClick = true;
	}

	private IEnumerator ReleaseBuyLock()
	{
		yield return new WaitForSeconds (1.5f);
		isBuy = false;
	}

	public void ClickBtnCloseBegan()
	{
		gameControl.GetGameUi ().isGameUiClick = true;
	}

	public void ClickBtnClose()
	{
		gameControl.GetGameUi ().isGameUiClick = false;
		gameControl.GetGameUi ().HidePropStroeBorder ();
	}

}
