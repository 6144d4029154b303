/*
 * Exercises the daily reward systems on a fresh save from World.Load: sign-in claims, daily tasks,
 * achievements, chests and the text built for tasks and achievements. Each test loads its own
 * world and drives one data manager through its public calls. Where keeping the state matters, the
 * test checks it again after PlayerPrefs.Reload and World.Restart, which rerun the Loading scene
 * over the same saved data.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClaimTests
{
	[Fact]
	public void ASignInIsClaimedOnceADayAndKept()
	{
		World.Load();
		// On a fresh save the first sign-in row is current and can be claimed. Claiming moves the
		// current row to id 2 and blocks a second claim on the same day.
		Assert.True(SignInDataManager.CheckCanReceive());
		Assert.Equal(1, SignInDataManager.GetCurSignData().id);

		SignInDataManager.ReceiveSign();

		Assert.False(SignInDataManager.CheckCanReceive());
		Assert.Equal(2, SignInDataManager.GetCurSignData().id);
		// The claim count and the day's lock must survive a reload of the saved prefs and a rerun
		// of the Loading scene.
		PlayerPrefs.Reload();
		World.Restart();
		Assert.Equal(1, SignInDataManager.receiveCount);
		Assert.False(SignInDataManager.CheckCanReceive());
	}

	[Fact]
	public void TheLastSignInRowIsStillReadAfterItsClaim()
	{
		World.Load();
		int last = SignInDataManager.GetSignDataCount() - 1;
		// Setting the count to the last index makes the next claim the final row. With 7 rows,
		// last is 6, so the claim reads row 6, whose id is 7.
		SignInDataManager.receiveCount = last;

		SignInDataManager.ReceiveSign();

		Assert.Equal(last + 1, SignInDataManager.GetSignData(last).id);       // SignUi shows the claimed row's award
	}

	[Fact]
	public void ADailyTaskIsCompletedByItsProgressAndThenReceived()
	{
		World.Load();
		int index = 0;
		// Skips leading shown rows whose task type is completeDaily, so the test picks the first
		// task of another type.
		while (DailyDataManager.GetDailyDataShow(index).task == TaskType.completeDaily)
		{
			index++;
		}
		DailyData task = DailyDataManager.GetDailyDataShow(index);

		// One point short of passdata keeps the task notComplete, and the next point completes it,
		// so the threshold is reached exactly at passdata.
		DailyDataManager.AddCompPercetCount(task.task, task.passdata - 1);
		Assert.False(DailyDataManager.CheckCompleteTask(task.task));
		Assert.Equal(TaskStatus.notComplete, DailyDataManager.GetShowTaskStatus(index));
		DailyDataManager.AddCompPercetCount(task.task, 1);
		Assert.True(DailyDataManager.CheckCompleteTask(task.task));
		Assert.Equal(TaskStatus.completed, DailyDataManager.GetShowTaskStatus(index));

		DailyDataManager.ReceiveTask(index);

		Assert.Equal(TaskStatus.received, DailyDataManager.GetShowTaskStatus(index));
	}

	[Fact]
	public void TheDaysTasksKeepTheirProgressThroughARestartAndANewDayClearsTheAllReceivedFlag()
	{
		// Seed 1 fixes the first draw of shown tasks; the array keeps their ids to compare after a
		// restart under a different seed.
		UnityEngine.Random.seed = 1;
		World.Load();
		DailyData task = DailyDataManager.GetDailyDataInUse(0);                  // the lowest task type, never the all-done one
		DailyDataManager.AddCompPercetCount(task.task, task.passdata - 1);
		int[] shown = Enumerable.Range(0, DailyDataManager.dailyCount).Select(i => DailyDataManager.GetDailyDataShow(i).id).ToArray();

		UnityEngine.Random.seed = 2;                                           // the restart draws other random numbers
		World.Restart();

		// The same ids in the same order, despite the new seed, show that the list came from the
		// save. The earlier progress also stays, so one more point completes the task.
		Assert.Equal(shown, Enumerable.Range(0, DailyDataManager.dailyCount).Select(i => DailyDataManager.GetDailyDataShow(i).id));
		DailyDataManager.AddCompPercetCount(task.task, 1);
		Assert.True(DailyDataManager.CheckCompleteTask(task.task));

		PlayerPrefs.SetInt("isAllDailyReceived", 1);                        // yesterday's all-done reward was taken
		// Backdating the last daily time by one day makes the next start see a new day.
		PlayerPrefs.SetString("lastDailyTime", System.DateTime.Now.AddDays(-1).ToString());
		World.Restart();
		// After the restart that sees the new day, a second start on the same day must not bring
		// the flag back.
		World.Restart();
		Assert.False(DailyDataManager.isAllReceived);
	}

	[Fact]
	public void AnAchievementIsReachedByTheGoldWonAndReceivedOnce()
	{
		World.Load();
		Assert.Equal(AchieveStatus.notComplete, AchievementDataManager.GetAchieveStatus(AchievementType.winTotalGold));

		// Winning 1000 gold meets the first winTotalGold level, the same 1000 that appears in its
		// text below.
		GameDataManager.ChangeGold(1000);
		Assert.Equal(AchieveStatus.completed, AchievementDataManager.GetAchieveStatus(AchievementType.winTotalGold));
		AchievementDataManager.ReceiveProc(AchievementType.winTotalGold);

		Assert.Equal(AchieveStatus.received, AchievementDataManager.GetAchieveStatus(AchievementType.winTotalGold));
	}

	[Fact]
	public void AChestPaysItsAwardsAndIsMarkedReceived()
	{
		World.Load();
		int gold = GameDataManager.gold, diamond = GameDataManager.diamond;
		// Chest 1 maps to bit 0 of the received map and pays 100 gold and 1 diamond.
		Assert.False(ChestDataManager.GetChestReceiveBitMap(0));

		ChestDataManager.ReceiveChest(1);

		Assert.Equal(gold + 100, GameDataManager.gold);
		Assert.Equal(diamond + 1, GameDataManager.diamond);
		Assert.True(ChestDataManager.GetChestReceiveBitMap(0));
		ChestDataManager.ReceiveChest(9);                                  // no such chest: nothing paid
		Assert.Equal(gold + 100, GameDataManager.gold);
	}

	[Fact]
	public void ATasksAndAnAchievementsTextIsTheOneTheirRowsDescribe()
	{
		World.Load();
		DailyData task = DailyDataManager.GetDailyData(4);                      // hit the 9 ring or better
		AchievementData achievement = AchievementDataManager.GetCurLevData(AchievementType.winTotalGold);

		Assert.Equal("射中 9 环或以上 5 次", DescManager.ParseDescString(task.desc, task.passdata, task.conddata));   // as DailyUi shows it
		Assert.Equal("累计赢取金币 1000", DescManager.ParseDescString(achievement.desc, achievement.passdata, achievement.conddata));
		Assert.Equal("通过训练关解锁", EquipDataManager.GetUnlockPlayDesc(EquipUnlockCond.passTraining));
	}
}
