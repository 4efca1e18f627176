/*
 * Turns rows of space-separated cell tokens into a serialized level file, starts Player sessions
 * on such files and reads the live board back in the same token form. Test parallelization is
 * turned off because the tests share static state, such as The, PlayerPrefs, AudioSource.played
 * and this class's file counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes small level files from rows of the Player's cell tokens and plays them.
/// </summary>
public static class Levels
{
	private const string Colors = "GRYVOB";
	private static readonly Dictionary<char, ItemKind> Kinds = new Dictionary<char, ItemKind> {
		{ '|', ItemKind.VericalEffect }, { '-', ItemKind.HorizontalEffect }, { '+', ItemKind.QuadEffect }, { '*', ItemKind.StarEffect },
		{ 'C', ItemKind.Cage }, { 'B', ItemKind.Bomb }, { 'K', ItemKind.Key }, { 'L', ItemKind.Lock }, { 'H', ItemKind.Harvest },
		{ 'm', ItemKind.Creme }, { 'M', ItemKind.Creme2 }, { '#', ItemKind.Chocolate }
	};

	public static string Write(string[] rows, Action<LevelConfig> options = null)
	{
		// The column count comes from the first row, and empty entries are dropped, so several
		// spaces between tokens act as one.
		string[][] tokens = rows.Select(r => r.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
		LevelConfig level = EditorGui.CreateNewLevel(rows.Length, tokens[0].Length);
		level.numberOfColours = 4;
		for (int row = 0; row < rows.Length; row++)
		{
			for (int column = 0; column < tokens[row].Length; column++)
			{
				Parse(tokens[row][column], level.GetCell(column, row));
			}
		}
		if (options != null)
		{
			options(level);
		}
		string path = NewFile();
		File.WriteAllText(path, level.Serialize());
		return path;
	}

	private static int files;

	/// <summary>
	/// A fresh path in the tests' own folder, which each run overwrites.
	/// </summary>
	public static string NewFile()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests");
		Directory.CreateDirectory(folder);
		// The counter gives each call in a run a new name, and deleting the file keeps a stale
		// level from an earlier run from being read.
		string path = Path.Combine(folder, "level" + files++ + ".json");
		File.Delete(path);
		return path;
	}

	private static void Parse(string token, CellConfig cell)
	{
		// ".." marks an unavailable cell and "::" an unavailable but passable one, while a single
		// "." is an available, empty cell.
		cell.isAvalable = token != ".." && token != "::";
		cell.isPassable = token == "::";
		cell.startItem = ItemKind.None;
		int i = 0;
		if (i < token.Length && Colors.IndexOf(token[i]) >= 0)
		{
			// A colour letter becomes its position in Colors plus one, so 'G' gives 1 and 'B'
			// gives 6; '?' makes a normal candy but leaves the colour as it was.
			cell.startColor = (ColorKind)(Colors.IndexOf(token[i++]) + 1);
			cell.startItem = ItemKind.Normal;
		}
		else if (token[0] == '?')
		{
			i++;
			cell.startItem = ItemKind.Normal;
		}
		if (i < token.Length && Kinds.ContainsKey(token[i]))
		{
			cell.startItem = Kinds[token[i++]];
		}
		// Digits after the kind letter become lives, so "GC9" is colour G, kind Cage and 9 lives.
		string lives = new string(token.Skip(i).TakeWhile(char.IsDigit).ToArray());
		if (lives.Length > 0)
		{
			cell.lives = int.Parse(lives);
		}
		// Jelly markers are checked in the order 'J', 'j', '~', and only the first one found
		// applies.
		cell.cellKind = token.Contains('J') ? CellKind.Jelly2 : token.Contains('j') ? CellKind.Jelly : token.Contains('~') ? CellKind.MovingJelly : CellKind.Normal;
		cell.cage = token.Contains('@');
		cell.collector = token.Contains('_');
	}

	/// <summary>
	/// Starts the level as the Player does, with the goal popup closed.
	/// </summary>
	public static Player Play(string path, int seed = 1)
	{
		// Seeding Unity's random generator gives a test the same spawned candies on every run.
		UnityEngine.Random.InitState(seed);
		PlayerPrefs.DeleteAll();
		var player = new Player(GameKind.Dev, path, TextWriter.Null);
		player.Command("close");
		return player;
	}

	public static string Board()
	{
		var rows = new List<string>();
		for (int row = 0; row < The.level.numberOfRows; row++)
		{
			var cells = new List<string>();
			for (int column = 0; column < The.level.numberOfColumns; column++)
			{
				cells.Add(Player.Token(The.gameLogic.GetCell(column, row)));
			}
			rows.Add(string.Join(" ", cells));
		}
		return string.Join("\n", rows);
	}

	public static string Row(int row)
	{
		return Board().Split('\n')[row];
	}
}
