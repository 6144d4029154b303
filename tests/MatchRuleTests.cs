/*
 * Checks the scoring rules of the match modes: classic rounds with their tie-break, a rush stage's
 * target and result, and the challenge loading screen waiting for AI players. Each test sets the
 * mode and level on GameDataManager and on the mode's data manager directly, then calls the rule
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchRuleTests
{
	[Fact]
	public void AClassicRoundGoesToTheHigherScoreAndTheTieBreakToTheArrowNearerTheCentre()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.classicsolo;
		ClassicDataManager.curLevel = 1;
		ClassicDataManager.InitRoundData();
		ClassicWelromexMatch.GetInstance().ResetAiData();

		// The AI shot is drawn within level 1's first match range, which may go down to two below
		// minScore. It is turned into a ring score before it is recorded against the player's 10.
		float ai = ClassicWelromexMatch.GetInstance().CalAiOneShootResult();
		GameAiMatch firstLevel = ClassicWelromexMatch.GetInstance().GetAiMatchData(1).matchData[0];
		Assert.InRange(ai, firstLevel.minScore - 2f, firstLevel.maxScore);   // the AI may fall short by up to two rings
		ClassicDataManager.RecordScore(true, 10);
		ClassicDataManager.RecordScore(false, BridleManager.GetRingScore(ai));
		Assert.Equal(GameResult.win, ClassicDataManager.CalRoundResult());

		ClassicDataManager.ResetRoundData();
		ClassicDataManager.RecordScore(true, 8);
		ClassicDataManager.RecordScore(false, 8);
		Assert.Equal(GameResult.draw, ClassicDataManager.CalRoundResult());
		Assert.Equal(3, ClassicDataManager.arrowCount);

		// From round 3, two resets would otherwise reach round 5, but the round stays at 4, the
		// tie-break. Distance then decides it: 0.3 beats 0.5 because that arrow is nearer the
		// centre.
		ClassicDataManager.gameRound = 3;
		ClassicDataManager.ResetRoundData();
		ClassicDataManager.ResetRoundData();
		Assert.Equal(4, ClassicDataManager.gameRound);                   // the tie-break stays round 4
		ClassicDataManager.SetExtalDist(true, 0.3f);
		ClassicDataManager.SetExtalDist(false, 0.5f);
		Assert.Equal(GameResult.win, ClassicDataManager.CalRoundResult());
	}

	[Fact]
	public void ARushStageUsesItsOwnTargetAndTheHigherScoreWins()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.rush;
		RushDataManager.curLevel = 2;

		Assert.Equal(RushDataManager.GetCurRushData().bridleMoveType, GameDataManager.GetBridleType());
		Assert.Equal(TargetType.line, GameDataManager.GetBridleType());

		RushWelromexMatch.GetInstance().ResetAiData();
		// Level 2's rush data gives a line target, and the AI's shooting interval lies between 1.5
		// and 3 seconds.
		Assert.InRange(RushWelromexMatch.GetInstance().CalAiShootInterval(), 1.5f, 3f);
		RushDataManager.RecordScore(true, 18);
		RushDataManager.RecordScore(false, 17);
		Assert.Equal(GameResult.win, RushDataManager.CalRushResult());
	}

	[Fact]
	public void ChallengeLoadingWaitsForTheAiPlayersAndThenFinishes()
	{
		World.Load();
		GameDataManager.gameMode = GameMode.challenge;
		ChallengeDataManager.ResetChallengeData();
		AIChallegeDataManager.InitAiData();
		Engine.Reset();
		GameDataManager.isGameDataPrepare = false;
		Text progress = Program.CreateLoadingScene().txtLoding.GetComponent<Text>();

		// 2.9 seconds of frames bring progress to 80%, where it holds while no AI players exist.
		// Once they are generated, 0.05 seconds more reach 100%.
		World.Run(2.9f);
		Assert.Equal("80%", progress.text);                               // held back: no AI players yet

		AIChallegeDataManager.GeneralAiPlayerByLev(ChallengeDataManager.GetChallengeBestRings());
		World.Run(0.05f);
		Assert.Equal("100%", progress.text);
		Assert.Equal(AIChallegeDataManager.playerCount, AIChallegeDataManager.GetAiPlayerCount());
		Assert.Equal(SceneOperator.GetGameSceneName(), Program.RunLoading());
		Assert.Equal(GameMode.challenge, GameDataManager.gameMode);
		Assert.Equal(1, ChallengeDataManager.GetCurRoundData().id);
	}
}
