/*
 * Shows a splash image and loads the "Loading" scene in the background, letting that scene
 * activate only once the image animation has had time to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameSplush : MonoBehaviour
{
	public Image Splush;
	private AsyncOperation async = null; // 异步对象
	bool isShowOver;

	void Start()
	{
		isShowOver = false;
		//开始序列示例1
		Tween t1 = Splush.rectTransform.DOScale(1 , 1f);
		Tween t2 = Splush.DOFade(1,1f);
		Tween t3 = Splush.DOFade(0,0.5f).SetEase(Ease.InQuad);
		Sequence s = DOTween.Sequence();
		s.Append(t1);
		s.Join(t2);
		s.AppendInterval(0.5f);
		s.Append(t3);


		StartCoroutine (GoLoading ());
		StartCoroutine (GoToSenceSync ());
	}
	IEnumerator GoLoading()
	{
		yield return new WaitForSeconds(2.2f);
		isShowOver = true;
	}
	// 协程 - 异步加载场景  
	protected IEnumerator GoToSenceSync(){
		// 异步读取场景。  
		async = SceneManager.LoadSceneAsync("Loading");


		// 不允许场景加载完成后马上自动切换  
		async.allowSceneActivation = false;



		while (true) {
			if (async.isDone == false && isShowOver) {  
				async.allowSceneActivation = true;
				yield return async;  
			} else {  
				yield return null; 
			}
		} 
	}
}
