using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one level: builds the board from The.level, lets candies fall and new ones drop in,
/// counts moves, time, score and the goal, and ends the level won or lost.
/// </summary>
public class GameLogic : MonoBehaviour
{
	public struct XY
	{
		public int x, y;

		public XY(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public static readonly XY[] Neighbours4 = { new XY(0, -1), new XY(1, 0), new XY(0, 1), new XY(-1, 0) };

	private static readonly XY[] Diagonals = { new XY(1, 1), new XY(1, -1), new XY(-1, 1), new XY(-1, -1) };

	/// <summary>
	/// A settled board waits this long before a level out of moves is lost.
	/// </summary>
	private const float LoseDelay = 1f;

	internal int minVisibleRow, maxVisibleRow;
	internal int TotalNoOfJellies, TotalNoOfMovingJellies, TotalNoOfChocolate;
	internal int score;
	internal int movesLeft;
	internal float timeLeft;
	internal FinishState state;
	internal List<CandyObject> hint = new List<CandyObject>();
	internal SpellKind? armedSpell;

	private Cell[,] cells;
	private readonly List<CandyObject> candies = new List<CandyObject>();
	private readonly Dictionary<ItemCount, int> targetCounts = new Dictionary<ItemCount, int>();
	private readonly Dictionary<ItemCount, int> progress = new Dictionary<ItemCount, int>();
	private readonly HashSet<Cell> burned = new HashSet<Cell>();
	private int[] generatorLeft;
	private int generatedCount;
	private int locks, fallLocks, inputLocks;
	private float loseTimer = LoseDelay;
	private float chocolateTimer;
	internal bool moveInProgress, goalCheckScheduled, boardChecked;
	private bool timeFrozen;

	void Awake()
	{
		The.gameLogic = this;
	}

	void Start()
	{
		LevelConfig level = The.level;
		foreach (ItemCount target in level.TargetCandies)
		{
			targetCounts[target] = level.GetTargetCount(target);
			progress[target] = 0;
		}
		generatorLeft = level.ItemGenerator.Select(g => g.Count).ToArray();
		movesLeft = level.MoveLimit;
		timeLeft = level.TimeLimit;
		minVisibleRow = 0;
		maxVisibleRow = level.numberOfRows - 1;
		// Matches among the start items are checked once the whole board stands.
		Lock();
		cells = new Cell[level.numberOfColumns, level.numberOfRows];
		for (int column = 0; column < level.numberOfColumns; column++)
		{
			for (int row = 0; row < level.numberOfRows; row++)
			{
				cells[column, row] = new Cell(column, row);
			}
		}
		for (int column = 0; column < level.numberOfColumns; column++)
		{
			Cell generator = null;
			for (int row = 0; row < level.numberOfRows; row++)
			{
				cells[column, row].FillNeighbours();
				if (generator == null && cells[column, row].cellConfig.isAvalable)
				{
					generator = cells[column, row];
					generator.IsGenerator = true;
				}
			}
		}
		foreach (Cell cell in cells)
		{
			if (cell.cellConfig.isAvalable)
			{
				cell.FillCandy(null, cell.cellConfig.startItem, cell.cellConfig.startColor, true, cell.cellConfig);
			}
		}
		Unlock();
		SoundUtils.PlaySound(SoundFxManager.instance.StartGame);
		IngamePopup.Show(level.GetFullTargetText());
	}

	void Update()
	{
		if (IsUnlocked())
		{
			Fall();
		}
		if (state != FinishState.None)
		{
			return;
		}
		bool ready = IsReady();
		bool playing = !IngamePopup.PopupsShown();
		if (playing && The.level.TimeLimit > 0 && !timeFrozen)
		{
			timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
		}
		if (playing && The.level.IsChocolateTimer)
		{
			chocolateTimer += Time.deltaTime;
			if (chocolateTimer >= The.level.ChocolateSpawnDelay)
			{
				chocolateTimer = 0;
				Chocolate.SpawnChocolate();
			}
		}
		if (!ready)
		{
			boardChecked = false;
			return;
		}
		// The pieces' deferred burn checks run first, so that nothing burns after the board is judged.
		if (candies.Exists(c => !c.killed && c.checkBurnScheduled))
		{
			return;
		}
		loseTimer -= Time.deltaTime;
		if (moveInProgress)
		{
			EndMove();
			return;
		}
		if (goalCheckScheduled)
		{
			goalCheckScheduled = false;
			if (IsGoalReached())
			{
				Win();
				return;
			}
		}
		if (The.level.TimeLimit > 0 && timeLeft <= 0)
		{
			Lose(LostCondition.TimeOut, null);
		}
		else if (The.level.MoveLimit > 0 && movesLeft <= 0)
		{
			if (loseTimer <= 0)
			{
				Lose(LostCondition.MovesOut, null);
			}
		}
		else if (!boardChecked && playing)
		{
			CheckPossibleMoves();
			boardChecked = true;
		}
	}

	#region Board

	public Cell GetCell(int column, int row)
	{
		if (cells == null || column < 0 || row < 0 || column >= cells.GetLength(0) || row >= cells.GetLength(1))
		{
			return null;
		}
		return cells[column, row];
	}

	public Cell GetDownCell(int column, int row)
	{
		Cell cell = GetCell(column, row);
		return cell == null ? null : cell.Down;
	}

	/// <summary>
	/// Instantiates the prefab on the board at the given local position.
	/// </summary>
	public GameObject AddChild(GameObject prefab, Vector3 localPosition)
	{
		GameObject child = NGUITools.AddChild(gameObject, prefab);
		child.transform.localPosition = localPosition;
		return child;
	}

	public ColorKind GetRandomColor()
	{
		return (ColorKind)Random.Range(1, The.level.numberOfColours + 1);
	}

	/// <summary>
	/// The colour of one of the harvest targets; any colour where that is Random or there is none.
	/// </summary>
	public ColorKind GetRandomHarvestColor()
	{
		List<ItemCount> harvest = The.level.TargetCandies.FindAll(t => t.ItemKind == ItemKind.Harvest);
		ColorKind color = harvest.Count > 0 ? harvest[Random.Range(0, harvest.Count)].Color : ColorKind.Random;
		return color == ColorKind.Random ? GetRandomColor() : color;
	}

	public static string GetSprite(ItemKind kind, ColorKind color)
	{
		return CandyHelper.HasColor(kind) ? kind.ToString() + color : kind.ToString();
	}

	/// <summary>
	/// From the bottom row up, each settled candy falls: its own diagonal rule first, then straight
	/// down, then diagonally. Then every empty generator gets a new candy that drops in.
	/// </summary>
	private void Fall()
	{
		for (int row = cells.GetLength(1) - 1; row >= 0; row--)
		{
			for (int column = 0; column < cells.GetLength(0); column++)
			{
				CandyObject candy = cells[column, row].candy;
				if (candy == null || candy.killed || !candy.IsUnlockedAndReadyOnProgress())
				{
					continue;
				}
				if (candy.CanFallDiagonalHighPriority())
				{
					candy.CheckFallDiagonalHighPriority();
				}
				else if (candy.CanFallDown())
				{
					candy.CheckAndFallDown();
				}
				else if (candy.CanFallDiagonal())
				{
					candy.CheckFallDiagonal();
				}
			}
		}
		foreach (Cell cell in cells)
		{
			if (NeedsCandy(cell))
			{
				Generate(cell);
			}
		}
	}

	private bool NeedsCandy(Cell cell)
	{
		return cell.IsGenerator && cell.candy == null && cell.CanFill() && cell.IsUnblocked()
		       && (The.level.generateNormalCandies || generatorLeft.Any(left => left > 0));
	}

	/// <summary>
	/// Every Interval-th new candy is a generator entry's item while that entry has any left;
	/// the others are normal candies of random colour, where the level generates them.
	/// </summary>
	private void Generate(Cell cell)
	{
		generatedCount++;
		List<ItemGeneratorConfig> generators = The.level.ItemGenerator;
		for (int i = 0; i < generators.Count; i++)
		{
			if (generatorLeft[i] > 0 && generators[i].Interval > 0 && generatedCount % generators[i].Interval == 0)
			{
				generatorLeft[i]--;
				cell.FillCandy(cell.row - 1, generators[i].ItemKind, generators[i].ColorKind, false);
				return;
			}
		}
		if (The.level.generateNormalCandies)
		{
			cell.FillCandy(cell.row - 1, ItemKind.Normal, null, false);
		}
	}

	private bool SomethingToFall()
	{
		foreach (Cell cell in cells)
		{
			CandyObject candy = cell.candy;
			if (NeedsCandy(cell) || candy != null && !candy.killed && (candy.CanFallDiagonalHighPriority() || candy.CanFallDown() || candy.CanFallDiagonal()))
			{
				return true;
			}
		}
		return false;
	}

	public void OnNeighbourKilled(int column, int row)
	{
		foreach (XY d in Neighbours4)
		{
			Cell cell = GetCell(column + d.x, row + d.y);
			if (cell != null)
			{
				cell.OnNeighbourKilled();
			}
		}
	}

	#endregion

	#region Locks

	public void Lock()
	{
		locks++;
	}

	public void Unlock()
	{
		locks--;
	}

	public void LockFall()
	{
		fallLocks++;
	}

	public void UnlockFall()
	{
		fallLocks--;
	}

	public void BlockInput()
	{
		inputLocks++;
	}

	public void UnblockInput()
	{
		inputLocks--;
	}

	public bool IsUnlocked()
	{
		return locks == 0 && fallLocks == 0;
	}

	/// <summary>
	/// No locks, every candy settled, and nothing left to fall or to generate.
	/// </summary>
	public bool IsReady()
	{
		return IsUnlocked() && candies.TrueForAll(c => c.killed || c.Ready && !c.IsLocked()) && !SomethingToFall();
	}

	public bool IsInputLocked()
	{
		return inputLocks > 0 || !IsReady() || state != FinishState.None;
	}

	public void ResetLoseTimer()
	{
		loseTimer = LoseDelay;
	}

	#endregion

	#region Candies and goal

	public void OnCreateCandy(CandyObject candy)
	{
		candies.Add(candy);
		CheckShowTargetItemsOnCreate(candy);
	}

	public void OnDestroyCandy(CandyObject candy)
	{
		candies.Remove(candy);
		CheckShowTargetItemOnDestroy(candy);
		if (The.level.WinCondition == WinCondition.DestroyTargetItems)
		{
			CountTarget(candy, 1);
		}
	}

	public void CheckShowTargetItemsOnCreate(CandyObject candy)
	{
		if (The.level.WinCondition == WinCondition.ShowTargetItems)
		{
			CountTarget(candy, 1);
		}
	}

	public void CheckShowTargetItemOnDestroy(CandyObject candy)
	{
		if (The.level.WinCondition == WinCondition.ShowTargetItems)
		{
			CountTarget(candy, -1);
		}
	}

	public void OnHarvestCollected(CandyObject candy)
	{
		SoundUtils.PlaySound(SoundFxManager.instance.HarvestCollected);
		if (The.level.WinCondition == WinCondition.CollectTargetItems)
		{
			CountTarget(candy, 1);
		}
	}

	private void CountTarget(CandyObject candy, int change)
	{
		foreach (ItemCount target in The.level.TargetCandies)
		{
			if (candy.Fit(target))
			{
				progress[target] += change;
			}
		}
		goalCheckScheduled = true;
	}

	public void CheckJelly()
	{
		goalCheckScheduled = true;
	}

	public void AddToBurned(Cell cell)
	{
		burned.Add(cell);
	}

	public void AddScoreNoMult(int scores, GameObject source, ColorKind color)
	{
		score += scores;
		goalCheckScheduled = true;
	}

	private bool IsGoalReached()
	{
		switch (The.level.WinCondition)
		{
			case WinCondition.Scores:
				return score >= The.level.TargetScore;
			case WinCondition.DestroyTargetItems:
			case WinCondition.CollectTargetItems:
			case WinCondition.ShowTargetItems:
				return The.level.TargetCandies.TrueForAll(t => progress[t] >= targetCounts[t]);
			case WinCondition.DestroyAllJelly:
				return TotalNoOfJellies == 0 && TotalNoOfMovingJellies == 0;
			case WinCondition.DestroyAllChocolate:
				return TotalNoOfChocolate == 0;
			default:
				return false;
		}
	}

	#endregion

	#region Moves

	/// <summary>
	/// A chain was burnt: one move is spent.
	/// </summary>
	internal void StartMove()
	{
		movesLeft--;
		moveInProgress = true;
		burned.Clear();
		ResetLoseTimer();
	}

	/// <summary>
	/// The board is ready again after a move: the pieces take their turn, then the goal is checked.
	/// </summary>
	private void EndMove()
	{
		moveInProgress = false;
		timeFrozen = false;
		foreach (CandyObject candy in candies.ToList())
		{
			if (!candy.killed)
			{
				candy.AfterMove();
			}
		}
		Chocolate.CheckChocolate();
		MovingJelly.CheckMovingJelly();
		goalCheckScheduled = true;
		ResetLoseTimer();
	}

	private void Win()
	{
		state = FinishState.Win;
		Chain.ClearChain();
		SoundUtils.PlaySound(SoundFxManager.instance.Win);
		IngamePopup.Show(string.Format(Localization.Get("LevelWon"), score));
	}

	/// <summary>
	/// Ends the level lost; a message, where given, is shown after the reason.
	/// </summary>
	public void Lose(LostCondition lostCondition, string message)
	{
		if (state != FinishState.None)
		{
			return;
		}
		state = FinishState.Lose;
		Chain.ClearChain();
		SoundUtils.PlaySound(SoundFxManager.instance.GameFailed);
		IngamePopup.Show(The.level.GetLostTargetText(lostCondition) + (message == null ? string.Empty : "\n" + message));
	}

	#endregion

	#region Effects

	/// <summary>
	/// Burns the lines and neighbours that the effect covers, one step further from the source
	/// each time. A splash takes AddBurnCountToCageForLine lives off a cage candy.
	/// </summary>
	internal IEnumerator FireEffect(CandyObject source, BurnEffect effect)
	{
		var directions = new List<XY>();
		if ((effect & BurnEffect.Vertical) != 0)
		{
			directions.AddRange(new[] { new XY(0, 1), new XY(0, -1) });
		}
		if ((effect & BurnEffect.Horizontal) != 0)
		{
			directions.AddRange(new[] { new XY(1, 0), new XY(-1, 0) });
		}
		if ((effect & BurnEffect.X) != 0)
		{
			directions.AddRange(Diagonals);
		}
		bool quad = (effect & BurnEffect.Quad) != 0;
		int column = source.Cell.column, row = source.Cell.row, order = 0;
		Lock();
		for (int step = 1; step <= The.level.MaxSize; step++)
		{
			var targets = directions.Select(d => GetCell(column + d.x * step, row + d.y * step)).ToList();
			if (quad && step == 1)
			{
				targets.AddRange(Neighbours4.Select(d => GetCell(column + d.x, row + d.y)));
			}
			targets.RemoveAll(cell => cell == null);
			if (targets.Count == 0)
			{
				break;
			}
			foreach (Cell cell in targets)
			{
				CandyObject candy = cell.candy;
				if (candy != null && candy != source && candy.CanBeAffectedWithSplash())
				{
					candy.StartBurn(ScoresSetup.AddBurnCountToCageForLine, BurnKind.Splash, order++);
				}
			}
			if (directions.Count > 0)
			{
				SoundFxManager.instance.PlayLineBurn(step - 1);
			}
			yield return new WaitForSeconds(0.05f);
		}
		if (directions.Count > 0)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.LineDestroyed);
		}
		Unlock();
	}

	#endregion

	#region Hint, shuffle and boosters

	/// <summary>
	/// Groups of three or more four-connected candies that can form one chain and may all burn.
	/// </summary>
	internal List<List<CandyObject>> FindPossibleMoves()
	{
		var result = new List<List<CandyObject>>();
		var visited = new HashSet<CandyObject>();
		foreach (Cell cell in cells)
		{
			CandyObject first = cell.candy;
			if (first == null || first.killed || visited.Contains(first) || !first.CanContinueChain(new List<CandyObject>()))
			{
				continue;
			}
			var group = new List<CandyObject> { first };
			visited.Add(first);
			for (int i = 0; i < group.Count; i++)
			{
				foreach (XY d in Neighbours4)
				{
					CandyObject next = group[i].GetNeighbour(d.x, d.y);
					if (next != null && !next.killed && !visited.Contains(next) && next.CanContinueChain(new List<CandyObject> { first }))
					{
						visited.Add(next);
						group.Add(next);
					}
				}
			}
			if (group.Count >= 3 && group.TrueForAll(c => c.CanBurnChain(group)))
			{
				result.Add(group);
			}
		}
		return result;
	}

	/// <summary>
	/// The move's cells and pieces, plus what its neighbour cells add.
	/// </summary>
	internal int GetMoveScore(List<CandyObject> move)
	{
		var moveCells = new HashSet<Cell>(move.Select(c => c.Cell));
		var around = new HashSet<Cell>();
		int result = 0;
		foreach (CandyObject candy in move)
		{
			result += candy.Cell.GetEstimatedScore() + candy.GetObjectEstimatedScore();
			foreach (XY d in Neighbours4)
			{
				Cell cell = GetCell(candy.Cell.column + d.x, candy.Cell.row + d.y);
				if (cell != null && !moveCells.Contains(cell))
				{
					around.Add(cell);
				}
			}
		}
		return result + around.Sum(cell => cell.GetNeighbourEstimatedScore());
	}

	/// <summary>
	/// On a settled board the best move is hinted; with no move the board is shuffled once, and a
	/// board that still has none is lost.
	/// </summary>
	private void CheckPossibleMoves()
	{
		List<List<CandyObject>> moves = FindPossibleMoves();
		if (moves.Count == 0)
		{
			Shuffle();
			moves = FindPossibleMoves();
			if (moves.Count == 0)
			{
				Lose(LostCondition.NoPossibleMoves, null);
				return;
			}
		}
		StopHint();
		hint = moves.OrderByDescending(GetMoveScore).First();
		hint.ForEach(c => c.AnimateIn(5f));
	}

	/// <summary>
	/// A stopped hint is chosen again once the board is settled.
	/// </summary>
	private void StopHint()
	{
		hint.ForEach(c => c.StopAnimating());
		hint.Clear();
		boardChecked = false;
	}

	/// <summary>
	/// Each shufflable piece that may be replaced gets a new one of its kind in a random colour.
	/// </summary>
	internal void Shuffle()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.Shuffle);
		StopHint();
		Chain.ClearChain();
		foreach (Cell cell in cells)
		{
			if (cell.CanShuffle() && cell.candy.ReplaceOnShuffle())
			{
				CandyObject old = cell.candy;
				ItemKind kind = old.GetKind();
				candies.Remove(old);
				CheckShowTargetItemOnDestroy(old);
				old.KillSilent(true, false);
				cell.FillCandy(null, kind, ColorKind.Random, true, cell.cellConfig);
			}
		}
	}

	/// <summary>
	/// Buys the booster with rubies; too few rubies change nothing.
	/// </summary>
	public bool UseSpell(SpellKind spell)
	{
		if (state != FinishState.None || !The.playerWealth.Consume(ResourceType.Ruby, RubySetup.GetBoosterPrice(spell), TransactionType.Booster))
		{
			return false;
		}
		switch (spell)
		{
			case SpellKind.AddMoves:
				movesLeft += RubySetup.AddMovesCount;
				break;
			case SpellKind.AddTime:
				timeLeft += RubySetup.AddTimeCount;
				break;
			case SpellKind.Shuffle:
				Shuffle();
				break;
			case SpellKind.TimeFreeze:
				timeFrozen = true;
				break;
			default:
				armedSpell = spell;
				break;
		}
		return true;
	}

	public bool CustomTouch(CandyObject candy)
	{
		return CustomTouch(candy.Cell);
	}

	public bool CustomTouch(CellContent content)
	{
		return CustomTouch(content.cell);
	}

	/// <summary>
	/// A press stops the hint; an armed booster takes the tap instead of a chain.
	/// </summary>
	private bool CustomTouch(Cell cell)
	{
		StopHint();
		if (armedSpell == null)
		{
			return false;
		}
		switch (armedSpell.Value)
		{
			case SpellKind.Killer:
				cell.ActivateKiller();
				break;
			case SpellKind.QuadKiller:
				cell.ActivateKiller();
				foreach (XY d in Neighbours4)
				{
					Cell neighbour = GetCell(cell.column + d.x, cell.row + d.y);
					if (neighbour != null)
					{
						neighbour.ActivateKiller();
					}
				}
				break;
			case SpellKind.StarEffect:
				if (!(cell.candy is NormalCandy))
				{
					return true;
				}
				((NormalCandy)cell.candy).AddBurnEffect(BurnEffect.Star);
				break;
		}
		armedSpell = null;
		return true;
	}

	#endregion
}
