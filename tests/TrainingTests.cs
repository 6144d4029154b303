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
}
