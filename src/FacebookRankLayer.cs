/*
 * Rebuilds the friends ranking list every time the layer is enabled, from GameSDKManager's list
 * sorted by UserComparer.
 */
using UnityEngine;
using System.Collections;

public class FacebookRankLayer : MonoBehaviour {

	public GameObject itemPrefab;

	public GameObject content;

	public FacebookRankLayer()
	{
	}

	void OnEnable(){
		// GetComponentsInChildren includes content's own transform, so that one is skipped;
		// Destroy runs at frame end, so old rows linger until then.
		foreach (Transform child in content.GetComponentsInChildren<Transform> ()) {
			if(child!=content.transform){
				Destroy(child.gameObject);
			}
		}
		ArrayList list = GameSDKManager.s_instance.GetFacebookRankList ();
		UserComparer uc = new UserComparer();
		list.Sort(uc);
		for(int i=0;i<list.Count;i++){
			FacebookUserInfo info = (FacebookUserInfo)list[i];
			FacebookRankItem item = Instantiate(itemPrefab).GetComponent<FacebookRankItem>();
			// Setting parent keeps the world placement, so local position and scale are reset
			// afterwards; ranks passed to SetRanking start at 0.
			item.transform.parent = content.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale =Vector3.one;
			item.SetRanking(i);
			item.SetName(info.name);
			item.SetScore(info.score);
			item.downloadPicture(info.imageSource);
		}
	}


	public void CloseBtnCallback() {
		this.gameObject.SetActive (false);
	}
}
