/*
 * Checks that a level and the campaign progress survive Serialize and Deserialize, and that a
 * level's goal texts are built from its win condition, limits and target items. It also reads the
 * ruby shop's static price and count tables, including the value they return for a missing entry.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// Resets FrameDriver, then builds a fresh level of 2 rows and 3 columns; GetCell takes the
	/// column first, so GetCell(2, 1) is the last cell.
	/// </summary>
	private static LevelConfig NewLevel()
	{
		FrameDriver.Reset();
		return EditorGui.CreateNewLevel(2, 3);
	}

	[Fact]
	public void LevelRoundTripKeepsCellsTargetsGeneratorsAndOptions()
	{
		LevelConfig level = NewLevel();
		level.GetCell(1, 0).startItem = ItemKind.Bomb;
		level.GetCell(1, 0).startColor = ColorKind.Red1;
		level.GetCell(1, 0).lives = 7;
		level.GetCell(2, 1).cellKind = CellKind.Jelly2;
		level.GetCell(0, 1).isAvalable = false;
		level.GetCell(0, 1).isPassable = true;
		level.GetCell(2, 0).cage = true;
		level.TargetCandies.Add(new ItemCount { ItemKind = ItemKind.Normal, Color = ColorKind.Blue5, Count = -1 });
		level.ItemGenerator.Add(new ItemGeneratorConfig { ItemKind = ItemKind.Bomb, ColorKind = ColorKind.Green0, Count = 2, Interval = 5 });
		level.WinCondition = WinCondition.DestroyTargetItems;
		level.MoveLimit = 12;
		level.TimeLimit = 60;
		level.author = "Zoë";
		level.ChocolateSpawnDelay = 2.5f;
		level.follow = ItemKind.Harvest;

		// Deserialize fills a new LevelConfig component, so every value checked below must come
		// from the serialized text.
		LevelConfig copy = LevelConfig.Deserialize(level.Serialize(), new GameObject().AddComponent<LevelConfig>());

		// The values set above include a non-ASCII author and a negative target count, to check
		// that both come back unchanged.
		Assert.Equal(level.GetStructureHash(), copy.GetStructureHash());
		Assert.Equal(7, copy.GetCell(1, 0).lives);
		Assert.Equal(CellKind.Jelly2, copy.GetCell(2, 1).cellKind);
		Assert.True(copy.GetCell(0, 1).isPassable && !copy.GetCell(0, 1).isAvalable);
		Assert.Equal(ColorKind.Blue5, copy.TargetCandies[0].Color);
		Assert.Equal(-1, copy.TargetCandies[0].Count);
		Assert.Equal(5, copy.ItemGenerator[0].Interval);
		Assert.Equal(ItemKind.Bomb, copy.ItemGenerator[0].ItemKind);
		Assert.Equal(WinCondition.DestroyTargetItems, copy.WinCondition);
		Assert.Equal(12, copy.MoveLimit);
		Assert.Equal(60, copy.TimeLimit);
		Assert.Equal("Zoë", copy.author);
		Assert.Equal(2.5f, copy.ChocolateSpawnDelay);
		Assert.Equal(ItemKind.Harvest, copy.follow);
	}

	[Fact]
	public void GoalTextsForAJellyLevelWithAMoveLimit()
	{
		LevelConfig level = NewLevel();
		level.WinCondition = WinCondition.DestroyAllJelly;
		level.MoveLimit = 20;
		Assert.Equal("Clear all the jelly in 20 moves.", level.GetFullTargetText());
		Assert.Equal("Clear the jelly", level.GetShortTargetText());
		Assert.Equal("Out of moves!\nSome jelly is left.", level.GetLostTargetText(LostCondition.MovesOut));
		level.TimeLimit = 90;
		level.MoveLimit = 1;
		// 90 seconds are written as 1 minute 30 seconds, and a limit of 1 takes the singular
		// "move"; when both limits are set, both appear in the text.
		Assert.Equal("Clear all the jelly in 1 minute 30 seconds and 1 move.", level.GetFullTargetText());
	}

	[Fact]
	public void GoalTextsListTargetItemsCountingNegativeCountsFromTheBoard()
	{
		LevelConfig level = NewLevel();
		level.GetCell(0, 0).startColor = ColorKind.Red1;
		level.GetCell(1, 1).startColor = ColorKind.Red1;
		level.GetCell(2, 1).startItem = ItemKind.Bomb;
		level.WinCondition = WinCondition.DestroyTargetItems;
		// A count of -1 is replaced by the number of matching candies on the board: cells (0, 0)
		// and (1, 1) start red, so the text says 2, while the bomb's explicit count of 1 is kept.
		level.TargetCandies.Add(new ItemCount { ItemKind = ItemKind.Normal, Color = ColorKind.Red1, Count = -1 });
		level.TargetCandies.Add(new ItemCount { ItemKind = ItemKind.Bomb, Color = ColorKind.Random, Count = 1 });
		Assert.Equal("Destroy:\n2 [NormalRed1] red candies\n1 [BombRandom] bomb", level.GetFullTargetText());
		Assert.Equal("Destroy:\n2 [NormalRed1] red candies\n1 [BombRandom] bomb", level.GetShortTargetText());
		Assert.Equal("Out of time!\nYou had to destroy:\n2 [NormalRed1] red candies\n1 [BombRandom] bomb", level.GetLostTargetText(LostCondition.TimeOut));
	}

	[Fact]
	public void CampaignProgressRoundTrips()
	{
		var progress = new CampaignProgress();
		progress.levelProgress.Add(3, new LevelProgress(1500) { TimesFailed = 2 });
		progress.maxUnlockedLevelIndex = 4;
		CampaignProgress copy = CampaignProgress.Deserialize(progress.Serialize());
		Assert.Equal(1500, copy.levelProgress[3].MaxScores);
		Assert.Equal(2, copy.levelProgress[3].TimesFailed);
		Assert.Equal(4, (int)copy.maxUnlockedLevelIndex);
		// An empty JSON object gives an unlocked index of 0.
		Assert.Equal(0, (int)CampaignProgress.Deserialize("{}").maxUnlockedLevelIndex);
	}

	[Fact]
	public void ShopTables()
	{
		Assert.Equal(20, RubySetup.GetBoosterPrice(SpellKind.QuadKiller));
		Assert.Equal(1, RubySetup.GetBoosterCount(SpellKind.Shuffle));
		// With their entries removed, both getters return 0 instead of throwing.
		RubySetup.BoosterPrice.Remove(SpellKind.Killer);
		RubySetup.BoosterCount.Remove(SpellKind.Killer);
		Assert.Equal(0, RubySetup.GetBoosterPrice(SpellKind.Killer));
		Assert.Equal(0, RubySetup.GetBoosterCount(SpellKind.Killer));
		// The tables are static and shared, so the removed entries are put back;
		// BoostersActAndCostTheirPrice relies on Killer costing 15.
		RubySetup.BoosterPrice[SpellKind.Killer] = 15;
		RubySetup.BoosterCount[SpellKind.Killer] = 1;
		Assert.Equal(2500, RubySetup.GoldExchangeRatesDict[GoldPack.Pack50].GetBonusGold());
		Assert.Equal(10, RubySetup.StarsExchangeRatesDict[2]);
	}
}
