/*
 * One row of FacebookRankLayer: the friend's rank (from 0), name, score and head picture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FacebookRankItem : MonoBehaviour {

	public void SetRanking(int rank){
		// rank counts from 0 and is shown plus one, so rank 0 displays "1".
		transform.Find("txtRank").GetComponent<Text>().text = (rank + 1).ToString();
	}

	public void SetName(string name){
		transform.Find("txtName").GetComponent<Text>().text = name;
	}

	public void SetScore(int score){
		transform.Find("txtScore").GetComponent<Text>().text = score.ToString();
	}

	public void downloadPicture(string url){
		StartCoroutine(GETTexture(url, transform.Find("imgHead").GetComponent<Image>()));
	}

	/// <summary>
	/// Waits for the download. On an error it logs and disposes the request. The texture is read
	/// before Dispose, and if the row's image was destroyed meanwhile nothing is set; otherwise the
	/// sprite covers the whole texture with a centred pivot.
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
}
