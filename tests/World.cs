// Test helper: a fresh player with empty saved data, loaded the way the start program loads it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	/// <summary>Starts the game from the Loading scene with a new save folder; returns the scene it made active.</summary>
	public static string Load(Action<string> beforeStart = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		UnityEngine.Debug.quiet = true;
		beforeStart?.Invoke(dir);
		PlayerPrefs.Reload();
		return Restart();
	}

	/// <summary>Drops every object, as a new start of the program does, and runs the Loading scene again.</summary>
	public static string Restart()
	{
		Engine.Reset();
		GameDataManager.isGameInit = false;
		GameDataManager.isReloadOver = true;
		GameDataManager.isGameDataPrepare = false;
		GameDataManager.isNeedRefreshData = false;
		Program.CreateLoadingScene();
		string scene = Program.RunLoading();
		UIBaseManager.UiInit();                                             // as the next screen's start does
		return scene;
	}

	/// <summary>Runs frames for the given number of seconds of game time.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			Engine.Frame();
		}
	}
}
