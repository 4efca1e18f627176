// Stand-in for the Unity player (the host): creates the start object, runs frames, delivers the
// player's input as the engine would and prints what the screen shows. Commands come on standard
// input, one a line; see the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
	private const int MaxFrames = 60 * 120;
	private readonly TextWriter output;
	private readonly GameKind kind;

	public Player(GameKind kind, string levelFile, TextWriter output)
	{
		this.kind = kind;
		this.output = output;
		FrameDriver.Reset();
		IngamePopup.Close();
		Chain.ClearChain();
		GameStart start = new GameObject("GameStart").AddComponent<GameStart>();
		start.GameKind = kind;
		start.levelFile = levelFile;
		Settle();
	}

	public static int Main(string[] args)
	{
		var rest = new List<string>(args);
		string prefs = Option(rest, "--prefs") ?? "playerprefs.json";
		string seed = Option(rest, "--seed");
		if (rest.Count != 2 || rest[0] != "play" && rest[0] != "edit")
		{
			Console.Error.WriteLine("usage: Player [--seed N] [--prefs FILE] play|edit LEVELFILE");
			return 2;
		}
		if (seed != null)
		{
			UnityEngine.Random.InitState(int.Parse(seed));
		}
		PlayerPrefs.LoadFile(prefs);
		var player = new Player(rest[0] == "play" ? GameKind.Dev : GameKind.Editor, rest[1], Console.Out);
		PlayerPrefs.SaveFile(prefs);
		player.Print();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length > 0)
			{
				player.Command(line.Trim());
				PlayerPrefs.SaveFile(prefs);
				player.Print();
			}
		}
		return 0;
	}

	private static string Option(List<string> args, string name)
	{
		int i = args.IndexOf(name);
		if (i < 0 || i + 1 >= args.Count)
		{
			return null;
		}
		string value = args[i + 1];
		args.RemoveRange(i, 2);
		return value;
	}

	/// <summary>
	/// Carries out one command and runs frames until the board is settled.
	/// </summary>
	public void Command(string line)
	{
		string verb = line.Split(' ')[0];
		string rest = line.Substring(verb.Length).Trim();
		try
		{
			if (kind == GameKind.Editor)
			{
				EditCommand(verb, rest);
			}
			else
			{
				PlayCommand(verb, rest);
			}
		}
		catch (FormatException e)
		{
			output.WriteLine("? " + e.Message);
		}
		Settle();
	}

	private void PlayCommand(string verb, string rest)
	{
		switch (verb)
		{
			case "chain":
			case "tap":
				List<GameObject> targets = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Target).ToList();
				// OnMouseDown goes to the first target, OnMouseOver once to each target after a
				// frame, and OnMouseUp to the last; Unity sends OnMouseOver every frame while the
				// pointer stays on a collider, and OnMouseUp to the collider that got OnMouseDown,
				// wherever the pointer is released.
				targets[0].SendMessage("OnMouseDown");
				foreach (GameObject target in targets)
				{
					FrameDriver.RunFrame();
					target.SendMessage("OnMouseOver");
				}
				targets[targets.Count - 1].SendMessage("OnMouseUp");
				break;
			case "spell":
				SpellKind spell;
				if (!Enum.TryParse(rest, out spell) || !The.gameLogic.UseSpell(spell))
				{
					output.WriteLine("Booster refused: " + rest);
				}
				break;
			case "close":
				IngamePopup.Close();
				break;
			case "wait":
				FrameDriver.RunSeconds(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				break;
			default:
				throw new FormatException("unknown command " + verb);
		}
	}

	/// <summary>
	/// The object a pointer at the cell "C,R" touches: the cell's content when it has one, else its
	/// candy.
	/// </summary>
	private static GameObject Target(string cellName)
	{
		string[] parts = cellName.Split(',');
		Cell cell = The.gameLogic.GetCell(int.Parse(parts[0]), int.Parse(parts[1]));
		if (cell != null && cell.content != null)
		{
			return cell.content.gameObject;
		}
		if (cell == null || cell.candy == null)
		{
			throw new FormatException("nothing at " + cellName);
		}
		return cell.candy.gameObject;
	}

	private void EditCommand(string verb, string rest)
	{
		switch (verb)
		{
			case "press":
				GUI.QueueClick(rest);
				break;
			case "click":
				string[] xy = rest.Split(' ');
				GUI.QueueClickAt(float.Parse(xy[0]), float.Parse(xy[1]));
				break;
			case "type":
				// The label is the longest one drawn that the line starts with, after an optional
				// "SECTION/".
				List<string> labels = GUI.drawn.Where(c => c.kind == "Label" && c.caption.Length > 0).Select(c => c.caption).Distinct().ToList();
				string section = labels.Where(l => rest.StartsWith(l + "/")).OrderByDescending(l => l.Length).FirstOrDefault();
				string body = section == null ? rest : rest.Substring(section.Length + 1);
				string label = labels.Where(l => body.StartsWith(l + " ")).OrderByDescending(l => l.Length).FirstOrDefault();
				if (label == null)
				{
					throw new FormatException("no such label in " + rest);
				}
				GUI.QueueType((section == null ? "" : section + "/") + label, body.Substring(label.Length + 1));
				break;
			default:
				throw new FormatException("unknown command " + verb);
		}
		FrameDriver.RunFrame();
		if (!GUI.lastInputDelivered)
		{
			output.WriteLine("Nothing took that: " + rest);
		}
	}

	private void Settle()
	{
		for (int i = 0; i < MaxFrames && (i < 2 || !Settled()); i++)
		{
			FrameDriver.RunFrame();
		}
	}

	private bool Settled()
	{
		GameLogic game = The.gameLogic;
		if (kind == GameKind.Editor || game == null)
		{
			return true;
		}
		if (!game.IsReady() || game.moveInProgress || game.goalCheckScheduled)
		{
			return false;
		}
		bool outOfLimits = game.state == FinishState.None && (The.level.MoveLimit > 0 && game.movesLeft <= 0 || The.level.TimeLimit > 0 && game.timeLeft <= 0);
		return (game.boardChecked || IngamePopup.PopupsShown()) && !outOfLimits;
	}

	public void Print()
	{
		output.Write(kind == GameKind.Editor ? EditorScreen() : PlayScreen());
		AudioSource.played.Clear();
	}

	public string PlayScreen()
	{
		GameLogic game = The.gameLogic;
		LevelConfig level = The.level;
		var sb = new StringBuilder();
		sb.AppendLine(string.Format("Score {0}  Moves {1}  Time {2}  Rubies {3}{4}", game.score,
			level.MoveLimit > 0 ? game.movesLeft.ToString() : "-", level.TimeLimit > 0 ? Mathf.RoundToInt(game.timeLeft).ToString() : "-",
			The.playerWealth.Get(ResourceType.Ruby), game.state == FinishState.None ? string.Empty : "  " + game.state.ToString().ToUpper()));
		sb.AppendLine("Goal: " + level.GetShortTargetText().Replace("\n", " "));
		sb.Append("   ");
		for (int column = 0; column < level.numberOfColumns; column++)
		{
			sb.Append(column.ToString().PadRight(6));
		}
		sb.AppendLine();
		for (int row = 0; row < level.numberOfRows; row++)
		{
			sb.Append(row.ToString().PadRight(3));
			for (int column = 0; column < level.numberOfColumns; column++)
			{
				sb.Append(Token(game.GetCell(column, row)).PadRight(6));
			}
			sb.AppendLine();
		}
		if (IngamePopup.PopupsShown())
		{
			sb.AppendLine("Popup: " + IngamePopup.text.Replace("\n", "\n       "));
		}
		if (game.armedSpell != null)
		{
			sb.AppendLine("Armed: " + game.armedSpell);
		}
		if (AudioSource.played.Count > 0)
		{
			sb.AppendLine("Sounds: " + string.Join(", ", AudioSource.played));
		}
		return sb.ToString();
	}

	private static readonly Dictionary<ItemKind, string> KindMarks = new Dictionary<ItemKind, string> {
		{ ItemKind.Normal, "" }, { ItemKind.VericalEffect, "|" }, { ItemKind.HorizontalEffect, "-" }, { ItemKind.QuadEffect, "+" },
		{ ItemKind.StarEffect, "*" }, { ItemKind.Cross, "x" }, { ItemKind.Cage, "C" }, { ItemKind.Bomb, "B" }, { ItemKind.Key, "K" },
		{ ItemKind.Lock, "L" }, { ItemKind.Harvest, "H" }, { ItemKind.Creme, "m" }, { ItemKind.Creme2, "M" }, { ItemKind.Chocolate, "#" }
	};

	/// <summary>
	/// One cell as the README's legend gives it.
	/// </summary>
	public static string Token(Cell cell)
	{
		if (!cell.cellConfig.isAvalable)
		{
			return cell.cellConfig.isPassable ? "::" : "..";
		}
		var sb = new StringBuilder();
		CandyObject candy = cell.candy;
		if (candy == null || candy.killed)
		{
			sb.Append('.');
		}
		else
		{
			ColorKind color = candy.GetColor();
			sb.Append(color == ColorKind.Random ? "" : color.ToString().Substring(0, 1));
			sb.Append(KindMarks[candy.GetKind()]);
			LivesCandy lives = candy as LivesCandy;
			if (lives != null)
			{
				sb.Append(lives.text.text);
			}
			if (candy.movingJelly != null)
			{
				sb.Append('~');
			}
			if (The.gameLogic.hint.Contains(candy))
			{
				sb.Append('!');
			}
		}
		if (cell.content is Jelly2)
		{
			sb.Append('J');
		}
		else if (cell.content is Jelly)
		{
			sb.Append('j');
		}
		if (cell.cage)
		{
			sb.Append('@');
		}
		if (cell.collector)
		{
			sb.Append('_');
		}
		return sb.ToString();
	}

	public string EditorScreen()
	{
		LevelConfig level = EditorGui.level;
		var sb = new StringBuilder();
		foreach (GuiControl grid in GUI.drawn.Where(c => c.kind == "SelectionGrid" && c.rect == null).Take(1))
		{
			sb.AppendLine("Mode: " + grid.text + "   (" + grid.caption.Replace("|", ", ") + ")");
		}
		foreach (GuiControl grid in GUI.drawn.Where(c => c.kind == "SelectionGrid" && c.rect != null))
		{
			sb.AppendLine("Brush: " + grid.text);
		}
		List<GuiControl> cells = GUI.drawn.Where(c => c.rect != null && (c.kind == "Label" || c.kind == "TextField")).ToList();
		GuiControl origin = cells.FirstOrDefault(c => c.caption == "Back" || c.caption == "Passable" || c.caption == "NotPassable");
		if (origin != null)
		{
			float size = origin.rect.Value.width;
			sb.AppendLine(string.Format("Board (cells {0} px from {1},{2}):", size, origin.rect.Value.x, origin.rect.Value.y));
			for (int row = 0; row < level.numberOfRows; row++)
			{
				var names = new List<string>();
				for (int column = 0; column < level.numberOfColumns; column++)
				{
					var drawnHere = cells.Where(c => c.rect.Value.x >= origin.rect.Value.x + column * size && c.rect.Value.x < origin.rect.Value.x + (column + 1) * size
						&& c.rect.Value.y >= origin.rect.Value.y + row * size && c.rect.Value.y < origin.rect.Value.y + (row + 1) * size)
						.Select(c => c.kind == "TextField" ? "lives=" + c.text : c.caption).Where(n => n.Length > 0 && n != "Back");
					names.Add("[" + string.Join(" ", drawnHere) + "]");
				}
				sb.AppendLine(row.ToString().PadRight(3) + string.Join(" ", names));
			}
		}
		sb.AppendLine(string.Format("Options: author '{0}', e-mail '{1}', description '{2}'", level.author, level.authorEmail, level.description));
		sb.AppendLine(string.Format("  columns {0}, rows {1}, colours {2}, moves {3}, time {4}, win {5}, scores {6}/{7}/{8}, follow {9}",
			level.numberOfColumns, level.numberOfRows, level.numberOfColours, level.MoveLimit, level.TimeLimit, level.WinCondition,
			level.TargetScore, level.TargetScore2, level.TargetScore3, level.follow));
		sb.AppendLine("  targets: " + string.Join("; ", level.TargetCandies.Select(t => t.Count + " " + t.ItemKind + " " + t.Color)));
		sb.AppendLine("  generators: " + string.Join("; ", level.ItemGenerator.Select(g => g.Count + " " + g.ItemKind + " " + g.ColorKind + " every " + g.Interval)));
		return sb.ToString();
	}
}
