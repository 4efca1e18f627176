/*
 * Drives the level editor through Player commands (press, click and type) on a fresh file, then
 * reads back the level saved to that file after each step. Some tests also play the file to check
 * the board it produces.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Open sets this field and Saved reads it, so Saved always loads the file made by the latest
	/// Open.
	/// </summary>
	private static string file;

	private static Player Open()
	{
		file = Levels.NewFile();
		var player = new Player(GameKind.Editor, file, TextWriter.Null);
		player.Command("press Palette");
		return player;
	}

	private static void Run(Player player, params string[] commands)
	{
		foreach (string command in commands)
		{
			player.Command(command);
		}
	}

	private static LevelConfig Saved()
	{
		return LevelConfig.Deserialize(File.ReadAllText(file), new GameObject().AddComponent<LevelConfig>());
	}

	/// <summary>
	/// The screen point of a board cell.
	/// </summary>
	private static string Cell(int column, int row)
	{
		// Cell(0, 0) gives "click 35 85", and Cell(3, 1) gives "click 245 155".
		return "click " + (column * 70 + 35) + " " + (50 + row * 70 + 35);
	}

	[Fact]
	public void TheEditorPaintsCells()
	{
		Player player = Open();
		Assert.Equal(9, EditorGui.level.numberOfRows);
		Assert.Equal(7, EditorGui.level.numberOfColumns);
		// The Cage tool toggles, so cell (3, 0), clicked twice, ends without a cage. A later tool
		// overwrites an earlier one on the same cell: (0, 1) ends Normal after Jelly2 then No
		// jelly, and (2, 1) holds a normal candy after Creme2 then Default.
		Run(player, "press BombRed1", Cell(0, 0), "press Jelly", Cell(1, 0), "press Cage", Cell(2, 0), Cell(3, 0), Cell(3, 0),
			"press Passable", Cell(4, 0), "press Available", Cell(5, 0), "press Chocolate", Cell(6, 0),
			"press Jelly2", Cell(0, 1), "press No jelly", Cell(0, 1), "press Empty", Cell(1, 1), "press Creme2", Cell(2, 1),
			"press Collector", Cell(3, 1), "press Default", Cell(2, 1));
		LevelConfig level = Saved();
		Assert.Equal(ItemKind.Bomb, level.GetCell(0, 0).startItem);
		Assert.Equal(ColorKind.Red1, level.GetCell(0, 0).startColor);
		Assert.Equal(CellKind.Jelly, level.GetCell(1, 0).cellKind);
		Assert.True(level.GetCell(2, 0).cage);
		Assert.False(level.GetCell(3, 0).cage);
		Assert.True(level.GetCell(4, 0).isPassable && !level.GetCell(4, 0).isAvalable);
		Assert.False(level.GetCell(5, 0).isAvalable);
		Assert.Equal(ItemKind.Chocolate, level.GetCell(6, 0).startItem);
		Assert.Equal(CellKind.Normal, level.GetCell(0, 1).cellKind);
		Assert.Equal(ItemKind.None, level.GetCell(1, 1).startItem);
		Assert.Equal(ItemKind.Normal, level.GetCell(2, 1).startItem);
		Assert.True(level.GetCell(3, 1).collector);

		// The lives typed against the BombRed1 entry land on the bomb painted at (0, 0).
		Run(player, "press Lives", "type BombRed1 5");
		Assert.Equal(5, Saved().GetCell(0, 0).lives);
		Levels.Play(file);
		Assert.StartsWith("R", Levels.Row(0));
		// In play, the painted jelly, cage, passable "::", unavailable ".." and chocolate "#" show
		// up as Levels' tokens in the order they were painted.
		Assert.Contains("Gj Y@ O :: .. #", Levels.Row(0));
	}

	[Fact]
	public void TheEditorShiftsTheBoardAndEditsRows()
	{
		Player player = Open();
		// Shift followed by an arrow moves the whole board by one cell, so the bomb at (0, 0) goes
		// right, back, down and up again.
		Run(player, "press BombRed1", Cell(0, 0), "press Shift", "press →");
		Assert.Equal(ItemKind.Bomb, Saved().GetCell(1, 0).startItem);
		Run(player, "press ←");
		Assert.Equal(ItemKind.Bomb, Saved().GetCell(0, 0).startItem);
		Run(player, "press ↓");
		Assert.Equal(ItemKind.Bomb, Saved().GetCell(0, 1).startItem);
		Run(player, "press ↑");
		Assert.Equal(ItemKind.Bomb, Saved().GetCell(0, 0).startItem);

		// The asserts show that these three clicks act on cell (3, 1): the first empties it, the
		// second puts a normal candy there and the third fixes its colour, while the bomb at (0,
		// 0) stays put.
		Run(player, "click 560 152");
		Assert.Equal(ItemKind.None, Saved().GetCell(3, 1).startItem);
		Run(player, "click 595 152");
		Assert.Equal(ItemKind.Normal, Saved().GetCell(3, 1).startItem);
		Run(player, "click 525 152");
		Assert.NotEqual(ColorKind.Random, Saved().GetCell(3, 1).startColor);
		Assert.Equal(ItemKind.Bomb, Saved().GetCell(0, 0).startItem);

		Run(player, "press Row+");
		Assert.Equal(10, Saved().numberOfRows);
		// Each Row button changes the row count by one from the default of 9.
		Run(player, "press Row-", "press Row-");
		Assert.Equal(8, Saved().numberOfRows);
	}

	[Fact]
	public void TheEditorsFieldsKeepTheirLimits()
	{
		Player player = Open();
		Run(player, "press Options", "type Author " + new string('a', 60), "type E-mail " + new string('b', 60),
			"type Description " + new string('c', 260), "type Colours 9", "type Columns 12", "type Move limit 15",
			"press All jelly", "press Target items/+", "press Target items/BombRandom", "type Target items/Count 2",
			"press Generators/+", "type Generators/Interval 4");
		LevelConfig level = Saved();
		// Values out of range are clamped: author to 40 characters, e-mail to 50, description to
		// 200, colours from 9 to 6 and from 1 to 4, and columns from 12 to 9.
		Assert.Equal(new string('a', 40), level.author);
		Assert.Equal(50, level.authorEmail.Length);
		Assert.Equal(200, level.description.Length);
		Assert.Equal(6, level.numberOfColours);
		Assert.Equal(9, level.numberOfColumns);
		Assert.Equal(15, level.MoveLimit);
		Assert.Equal(WinCondition.DestroyAllJelly, level.WinCondition);
		Assert.Equal(ItemKind.Bomb, level.TargetCandies[0].ItemKind);
		Assert.Equal(2, level.TargetCandies[0].Count);
		Assert.Equal(4, level.ItemGenerator[0].Interval);
		Run(player, "type Colours 1");
		Assert.Equal(4, Saved().numberOfColours);
	}

	[Fact]
	public void TheEditorsKindAndColourPickersAreSaved()
	{
		Player player = Open();
		// The later colour pick replaces the earlier one, leaving Blue5.
		Run(player, "press Options", "press Target items/+", "press Target items/NormalRandom", "press Target items/NormalBlue5", "press Follow/BombRandom");
		LevelConfig level = Saved();
		Assert.Equal(ItemKind.Normal, level.TargetCandies[0].ItemKind);
		Assert.Equal(ColorKind.Blue5, level.TargetCandies[0].Color);
		Assert.Equal(ItemKind.Bomb, level.follow);
	}

	[Fact]
	public void ALevelWithRaisedColumnsOpensInPlay()
	{
		Player player = Open();
		Run(player, "press Options", "type Columns 9");
		Levels.Play(file);
		Assert.Equal(9, Levels.Row(8).Split(' ').Length);
	}

	[Fact]
	public void TheThreeTargetScoresSurviveSaveAndLoad()
	{
		Player player = Open();
		Run(player, "press Options", "type Target score 1000", "type Target score 2 1500", "type Target score 3 2000");
		LevelConfig level = Saved();
		Assert.Equal(new[] { 1000, 1500, 2000 }, new[] { level.TargetScore, level.TargetScore2, level.TargetScore3 });
		Run(player, "type Target score 0");
		// With a first target score of 0, the saved secondStarKoef is 0.
		Assert.Equal(0f, Saved().secondStarKoef);
	}
}
