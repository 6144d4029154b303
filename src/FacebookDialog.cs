/*
 * Facebook panel whose buttons call GameSDKManager for like and share, or swap to the ranking
 * layer.
 */
using UnityEngine;

public class FacebookDialog : MonoBehaviour {

	public GameObject facebookRankingLayer;

	public FacebookDialog()
	{
	}
	
	/// <summary>
	/// Requests friends' scores each time the panel is shown, not just once.
	/// </summary>
	void OnEnable(){
		GameSDKManager.s_instance.FacebookGetFriendsScore ();
	}

	public void LikeBtnCallback() {
		GameSDKManager.s_instance.FacebookLike ();
	}


	public void ShareBtnCallback() {
		GameSDKManager.s_instance.FacebookShare ();
	}

	public void RankBtnCallback() {
		facebookRankingLayer.SetActive (true);
		this.gameObject.SetActive (false);
	}
	
	public void CloseBtnCallback() {
		this.gameObject.SetActive (false);
	}

}
