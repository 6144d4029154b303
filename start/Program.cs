// The start program: does the engine's part for the first two scenes and no more. It creates the
// splash scene's GameSplush with its image and runs frames until the splash has loaded the Loading
// scene; then it creates that scene's loading object (SceneLoading, the LoadingManager that runs every
// frame) with the objects its inspector fields name, runs frames until the loading has finished and
// the next scene is active, and prints that scene's name.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
	public static GameSplush CreateSplashScene()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		GameSplush splash = new GameObject("GameSplush").AddComponent<GameSplush>();
		splash.Splush = new GameObject("Splush", typeof(Image)).GetComponent<Image>();
		splash.Splush.transform.SetParent(canvas.transform, false);
		return splash;
	}

	/// <summary>Runs frames until the splash has made another scene active; returns its name.</summary>
	public static string RunSplash(int maxFrames = 600)
	{
		return RunToNextScene("splash", maxFrames, () => true);
	}

	public static LoadingManager CreateLoadingScene()
	{
		GameObject canvas = new GameObject("cvsLoading");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>();
		GameObject palNative = new GameObject("palNative");
		palNative.AddComponent<Image>();
		palNative.transform.SetParent(canvas.transform, false);
		GameObject loadingObj = new GameObject("LoadingManager");
		loadingObj.transform.SetParent(canvas.transform, false);
		loadingObj.SetActive(false);
		new GameObject("imgLoading", typeof(Image), typeof(SpriteAnimation)).transform.SetParent(loadingObj.transform, false);
		LoadingManager loading = loadingObj.AddComponent<SceneLoading>();
		loading.txtLoding = new GameObject("txtLoding", typeof(Text));
		loading.imgLoding2 = new GameObject("imgLoding2", typeof(Image));
		loading.imgLoding3 = new GameObject("imgLoding3", typeof(Image));
		loading.imgLoding4 = new GameObject("imgLoding4", typeof(Image));
		loading.tips = new GameObject("tips");
		foreach (GameObject child in new[] { loading.txtLoding, loading.imgLoding2, loading.imgLoding3, loading.imgLoding4, loading.tips })
		{
			child.transform.SetParent(loadingObj.transform, false);
		}
		for (int i = 1; i <= 3; i++)
		{
			GameObject tip = new GameObject("tip" + i, typeof(Text));
			tip.SetActive(false);
			tip.transform.SetParent(loading.tips.transform, false);
		}
		loadingObj.SetActive(true);
		return loading;
	}

	/// <summary>Runs frames until the game data is loaded and a scene has been made active; returns its name.</summary>
	public static string RunLoading(int maxFrames = 3600)
	{
		return RunToNextScene("loading", maxFrames, () => GameDataManager.isGameInit);
	}

	static string RunToNextScene(string what, int maxFrames, Func<bool> isDone)
	{
		int scenes = SceneManager.history.Count;
		for (int frame = 0; frame < maxFrames; frame++)
		{
			Engine.Frame();
			if (isDone() && SceneManager.history.Count > scenes)
			{
				return SceneManager.GetActiveScene().name;
			}
		}
		throw new TimeoutException("the " + what + " did not finish in " + maxFrames + " frames");
	}

	public static int Main()
	{
		CreateSplashScene();
		RunSplash();
		CreateLoadingScene();
		string scene = RunLoading();
		PlayerPrefs.Save();
		string ui = UIBaseManager.GetTopUiName();
		Console.WriteLine("Loaded scene: " + scene + (string.IsNullOrEmpty(ui) ? "" : " (" + ui + ")"));
		return 0;
	}
}
