/*
 * Checks the start-up path: the splash scene handing over to Loading, a first start that loads
 * every data manager and opens the course, and a start after the course is passed that opens the
 * main menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void TheSplashShowsItsImageThenLoadsTheLoadingScene()
	{
		World.Load();
		// Engine.Reset clears the objects left by World.Load, so only the splash scene's objects
		// exist.
		Engine.Reset();
		GameSplush splash = Program.CreateSplashScene();

		Assert.Equal("Loading", Program.RunSplash());

		Assert.True(Time.time >= 2.2f);                                     // not before the splash has been shown
		Assert.True(splash == null);                                        // the splash scene's objects are gone
	}

	[Fact]
	public void FirstStartLoadsEveryDataManagerAndOpensTheCourse()
	{
		string scene = World.Load();

		Assert.Equal(SceneOperator.GetGameSceneName(), scene);
		Assert.Equal(GameMode.course, GameDataManager.gameMode);
		Assert.True(GameDataManager.isGameInit);
		Assert.Equal(5, GameDataManager.totalTrainLevel);
		Assert.Equal(26, EquipDataManager.GetEquipTotalCount());
		Assert.Equal(1, EquipDataManager.GetCurEquipId(EquipType.bow));
		Assert.Equal(7, SignInDataManager.GetSignDataCount());
		Assert.Equal(6, DailyDataManager.GetDailyDataInuseCount());
		Assert.Equal(6, MissionDataManager.GetMissionCount());
		Assert.Equal(4, ChallengeDataManager.GetRoundDataCount());
		Assert.NotNull(ClassicDataManager.GetCurClassicData());
		Assert.NotNull(RushDataManager.GetCurRushData());
		Assert.NotNull(GameSDKManager.s_instance);
	}

	[Fact]
	public void AfterTheCourseIsPassedTheStartOpensTheMainMenu()
	{
		World.Load();
		// The saved flag is set and reloaded while the in-memory flag is cleared, so the main menu
		// can only come from the save.
		PlayerPrefs.SetInt("isPassCourse", 1);
		PlayerPrefs.Save();
		PlayerPrefs.Reload();
		GameDataManager.isPassCourse = 0;

		string scene = World.Restart();

		Assert.Equal("MainMenu", scene);
		Assert.Equal("cvsMainMenu", UIBaseManager.GetTopUiName());
	}
}
