/*
 * Checks the prize draw: the first winning hit pays a special equipment, strength prizes add to
 * stamina, and a refused paid draw changes nothing. CreateDraw builds a recording controller and
 * prize screen and initialises a GameDrawPrize with the given gift count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The main menu with its scene messages off.
public class HandMadeMenu : MenuUiManager { void OnEnable() { } void OnDisable() { } void Update() { } }

public class PrizeTests
{
	static GameDrawPrize CreateDraw(int gifts)
	{
		GameControl control = new GameObject("PrizeController").AddComponent<RecordingControl>();
		control.gameUiManager = new GameObject("PrizeUiController").AddComponent<RecordingPrizeUi>();
		GameDrawPrize draw = new GameObject("GameDrawPrize").AddComponent<GameDrawPrize>();
		draw.Init(gifts, control);
		return draw;
	}

	[Fact]
	public void TheFirstWinningHitGivesASpecialEquipment()
	{
		World.Load();
		GameDrawPrize draw = CreateDraw(3);

		draw.PrizeDraw();

		PrizeInfo prize = PrizeDataManager.GetPrize(0);
		Assert.Equal(AwardType.equip, prize.awardType);
		Assert.Equal(1, EquipDataManager.GetEquipData(prize.id).isSpec);
		Assert.True(EquipDataManager.IsOwnedEquip(prize.id));
		Assert.Equal(1, draw.winCount);
		// With three gifts and one won, winCount is 1 and 2 gifts are left.
		Assert.Equal(2, draw.lefGiftCount);
	}

	[Fact]
	public void AStrengthPrizeIsPaidAsStrength()
	{
		World.Load();
		GameDrawPrize draw = CreateDraw(50);
		int strengthPrizes = 0;
		// Makes up to 200 draws from 50 gifts and stops after three strength prizes. Each strength
		// prize is checked against the stamina held just before that draw.
		for (int i = 0; i < 200 && strengthPrizes < 3; i++)
		{
			int strength = GameDataManager.strenth;
			PrizeInfo prize = draw.RandomPrizeDraw();
			if (prize.awardType == AwardType.strength)
			{
				strengthPrizes++;
				Assert.Equal(strength + prize.count, GameDataManager.strenth);
			}
		}
		Assert.Equal(3, strengthPrizes);
	}

	[Fact]
	public void ARefusedPrizeDrawCountsNoDraw()
	{
		World.Load();
		CDManager.SetPrizeCD();                                              // the free draw is used
		// Diamonds are set to one below the paid draw's price, so with the free draw on cooldown
		// the draw is refused. Two seconds of frames let any follow-up run before the checks.
		GameDataManager.ChangeDiamond(GameConfig.payForGiftGameOnce - 1 - GameDataManager.diamond);
		int draws = PrizeDataManager.drawPrizeCount;
		GameMode mode = GameDataManager.gameMode;

		new GameObject("MenuUiManager").AddComponent<HandMadeMenu>().ClickBtnPrize();
		World.Run(2f);

		Assert.Equal(draws, PrizeDataManager.drawPrizeCount);
		Assert.Equal(mode, GameDataManager.gameMode);
	}
}
