/*
 * Runs a two-tab panel for daily tasks (uiId 0) and achievements (uiId 1). Switching clears the
 * items of the tab being left, makes only the chosen tab's button visible and reloads the chosen
 * tab. Opening always starts on the daily tab and hides the banner. Escape hides the mask before
 * handing control to UIBaseManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveAndDailyUi : MonoBehaviour 
{
	public AchieveUi achieveUi;
	public DailyUi dailyUi;

	public Button btnAchieve;
	public Button btnDaily;

	int uiId = 0;

	public Image palMask;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			palMask.gameObject.SetActive(false);
			UIBaseManager.EspaseProc();
		}
	}

	void OnEnable()
	{
		InitUi();
	}

	void OnDisable()
	{
		// Clears whichever tab was showing when the panel closes.
		ClearItemCount();	
		UIBaseManager.OnDisableProc();
	}

	void InitUi()
	{
		UIBaseManager.UiInit(null);
		uiId = 0;
        GameSDKManager.s_instance.HideBanner();
		ShowBtnSelect();
		ReloadUi();
		achieveUi.RefreshCanReceiveCountCount();
		dailyUi.RefreshCanReceiveCountCount();
	}
	
	void ClearItemCount()
	{
		if(uiId == 0)
		{		
			dailyUi.ClearItemContents();
		}
		else
		{
			achieveUi.ClearItemContents();
		}
		
	}
	
	public void ReloadUi()
	{
		if(uiId == 0)
		{
			achieveUi.HideSelf();
			dailyUi.gameObject.SetActive(true);
			dailyUi.ReLoad();		
		}
		else
		{
			dailyUi.HideSelf();
			achieveUi.gameObject.SetActive(true);
			achieveUi.Reload();			
		}
	}
	
	public void ClickBtnDaily()
	{		
		// Clicking the current tab does nothing, so its items are not cleared and rebuilt.
		if(uiId == 0)
		{
			return;
		}		
		ClearItemCount();
		uiId = 0;	
		ShowBtnSelect();
		ReloadUi();
	}
	
	public void ClickBtnAchieve()
	{
		if(uiId == 1)
		{
			return;
		}		
		ClearItemCount();
		uiId = 1;	
		ShowBtnSelect();
		ReloadUi();
	}

	/// <summary>
	/// The selected tab's button image is fully opaque and the other fully transparent; only alpha
	/// changes.
	/// </summary>
	void ShowBtnSelect()
	{
		if(uiId == 0)//daily
		{
			Color tempCol = btnDaily.GetComponent<Image>().color;
			tempCol.a = 1f;
			btnDaily.GetComponent<Image>().color = tempCol;
			
			tempCol = btnAchieve.GetComponent<Image>().color;
			tempCol.a = 0f;
			btnAchieve.GetComponent<Image>().color = tempCol;
		}
		else
		{
			Color tempCol = btnAchieve.GetComponent<Image>().color;
			tempCol.a = 1f;
			btnAchieve.GetComponent<Image>().color = tempCol;
			
			tempCol = btnDaily.GetComponent<Image>().color;
			tempCol.a = 0f;
			btnDaily.GetComponent<Image>().color = tempCol;
		}
	}
}
