/*
 * Runs two coroutines that start after 1 s and then poll every 0.5 s; neither runs in test-data
 * mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetWorkChecker:MonoBehaviour{
	private bool isGoOutToLong;
	private int uninvalidTime;
	public GameUiBaseManager gameUi;
	// Use this for initialization
	void Start () {
		//if Test data the don't check network
		if(GameConfig.isTestData)
		{
			return;
		}
		StartCoroutine (CheckNoFocused (1.0f));
		StartCoroutine (CheckNetWork (1.0f));
	}
	
	private bool isNetworkOk = true;
	private int networkUnreachTimes;
	/// <summary>
	/// Counts consecutive unfocused checks. After more than 20 (about 10 s), it waits for focus to
	/// return and then goes back to the loading menu.
	/// </summary>
	protected IEnumerator CheckNoFocused(float delay) {
		yield return new WaitForSeconds (delay);
		
		if (isGoOutToLong) {
			if (Application.isFocused) {
				gameUi.gameControl.BackToLoadingMenu();
			} else {
				StartCoroutine(CheckNoFocused(0.5f));
			}
		}
		else {
			if (!Application.isFocused) {
				Debug.LogWarning ("Network is not stable,waiting...");
				++uninvalidTime;
			} else {
				Debug.LogWarning ("Network is ok!");
				uninvalidTime = 0;
			}
			
			int maxTime = 20;
			if (uninvalidTime > maxTime) {
				isGoOutToLong = true;
			}
			StartCoroutine(CheckNoFocused(0.5f));
		}
	}
	
	/// <summary>
	/// Shows palNetWorkProm while offline and hides it on recovery. After more than 16 consecutive
	/// unreachable checks, it returns to the loading menu and stops polling.
	/// </summary>
	protected IEnumerator CheckNetWork(float delay) {
		yield return new WaitForSeconds (delay);
		
		if (isNetworkOk) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				transform.Find("palNetWorkProm").gameObject.SetActive(true);
				isNetworkOk = false;
				networkUnreachTimes += 1;
			}
			StartCoroutine(CheckNetWork(0.5f));
		} else {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				transform.Find("palNetWorkProm").gameObject.SetActive(false);
				isNetworkOk = true;
				networkUnreachTimes = 0;
			} else {
				networkUnreachTimes += 1;
			}
			
			int maxTime = 16;
			if (networkUnreachTimes > maxTime) {
				gameUi.gameControl.BackToLoadingMenu();
			} else {
				StartCoroutine(CheckNetWork(0.5f));
			}
		}
	}
}
