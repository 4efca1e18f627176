using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece with a colour: it burns in chains and in lines of three or more of its colour.
/// </summary>
public abstract class BaseColorCandy : CandyObject
{
	/// <summary>
	/// How long a burning piece holds the board before it is removed.
	/// </summary>
	private const float BurnTime = 0.3f;

	public abstract bool FitColor(ColorKind checkColor);

	protected override IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index)
	{
		Lock();
		if (scores)
		{
			AddScore(burnKind, index);
		}
		if (CanExplode())
		{
			The.gameLogic.StartCoroutine(The.gameLogic.FireEffect(this, Cell.GetBurnEffect()));
		}
		Kill();
		yield return new WaitForSeconds(BurnTime);
		Unlock();
	}

	/// <summary>
	/// A line of three or more settled pieces of the colour along this piece's row or column burns
	/// as a match.
	/// </summary>
	protected void CheckBurnPrivateWithColor(ColorKind color, bool forced)
	{
		var burn = new List<CandyObject>();
		if (!FitColor(color) || !Cell.IsUnblocked())
		{
			return;
		}
		foreach (GameLogic.XY axis in new[] { new GameLogic.XY(1, 0), new GameLogic.XY(0, 1) })
		{
			var line = new List<CandyObject> { this };
			AddToLine(line, color, axis.x, axis.y);
			AddToLine(line, color, -axis.x, -axis.y);
			if (line.Count >= 3 && line.TrueForAll(c => c.CanBurnChain(line)))
			{
				burn.AddRange(line.FindAll(c => !burn.Contains(c)));
			}
		}
		for (int i = 0; i < burn.Count; i++)
		{
			burn[i].StartBurn(burn.Count, BurnKind.Direct, i);
		}
	}

	private void AddToLine(List<CandyObject> line, ColorKind color, int dx, int dy)
	{
		for (int step = 1; ; step++)
		{
			var candy = GetNeighbour(dx * step, dy * step) as BaseColorCandy;
			if (candy == null || !candy.FitColor(color) || !candy.IsUnlockedAndReadyOnProgress() || !candy.Cell.IsUnblocked())
			{
				return;
			}
			line.Add(candy);
		}
	}
}
