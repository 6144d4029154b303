/*
 * Checks training rules: a level ends on its last arrow with stars set by score thresholds, three
 * stars on the last level count toward the perfect-training unlock, and stamina time carried over
 * restarts is counted once.
 */
using UnityEngine;
using Xunit;

public class TrainingTests
{
	[Fact]
	public void ATrainingLevelLastsItsArrowsAndItsStarsFollowItsThresholds()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.train;
		GameDataManager.curTrainLevel = 1;
		GameLevTargetManager.ResetTargetData();
		GameControl control = new GameObject("GameController").AddComponent<RecordingControl>();
		control.arrowCountManager = new GameObject("GameUiShow").AddComponent<ArrowCountManager>();
		control.arrowCountManager.arrowCount = GameDataManager.GetGameLevData().arrowCount;
		control.cameraManager = new GameObject("CameraController").AddComponent<CameraManager>();
		RingsManager.totalScore = 0;

		// Five arrows of 7 each follow the game's per-shot steps. Every arrow but the last leads
		// to nextRound, and the total of 35 earns two stars.
		for (int arrow = 1; arrow <= 5; arrow++)
		{
			control.arrowCountManager.arrowCount--;                         // as ShootParamPrepare
			RingsManager.totalScore += 7;                                    // as ScoreProcWithLevMode
			GameLevTargetManager.CheckChangeTargetRecWithRing(7);
			control.JudegeFinishOrGoNextRound();
			Assert.Equal(arrow < 5 ? ShootStatus.nextRound : ShootStatus.finish, control.getShootStatus());
		}

		Assert.True(GameLevTargetManager.IsPassThisLev(true));              // 35 of 20 / 30 / 40
		Assert.Equal(2, GameLevTargetManager.GetFinishStar(true));
	}

	[Fact]
	public void ThreeStarsOnTheLastLevelCountAsAPerfectLevel()
	{
		World.Load();
		GameDataManager.SetTrainStar(GameDataManager.totalTrainLevel, 3);

		Assert.Equal(1, EquipDataManager.GetUnlockPercent(EquipUnlockCond.passTrainingPerfect));   // as FreeEquipGuid shows it
	}

	[Fact]
	public void StaminaTimeCarriedOverAStartCountsOnceTowardTheNextPoint()
	{
		World.Load();
		// Sets three stamina with a restore timer started 1000 seconds ago. After two quick
		// restarts, the remaining time is the restore time less about 1000 seconds, counted once,
		// with 5 seconds of slack either way.
		PlayerPrefs.SetInt("GameStrenth", 3);
		PlayerPrefs.SetString("StrenthRstStrtTm", System.DateTime.Now.AddSeconds(-1000).ToString());

		World.Restart();
		World.Restart();                                                    // started again soon after

		Assert.Equal(3, GameDataManager.strenth);
		Assert.InRange(CDManager.CalStrengthSurplusTime(), GameConfig.strengthRestroreTime - 1005, GameConfig.strengthRestroreTime - 995);
	}
}
