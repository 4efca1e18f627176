/*
 * A collectible that cannot burn, chain or shuffle, and is harvested on reaching a collector cell
 * whatever the win condition. fallDirection forces diagonal slides to one side and skips the
 * side-column scan used by other candies. None uses the usual alternating diagonal logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HarvestCandy : CandyObject
{
	internal ColorKind Color;

	internal FallDirection fallDirection;

	public void ManualStart(Cell cell, ColorKind color)
	{
		Color = color;
		ManualStart(cell);
	}

	public override bool CanContinueChain(List<CandyObject> chain)
	{
		return false;
	}

	/// <summary>
	/// Burning has no effect; only harvesting removes this piece.
	/// </summary>
	protected override IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index)
	{
		yield break;
	}

	public override void CheckBurnPrivate(bool forced)
	{
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Harvest;
	}

	public override ColorKind GetColor()
	{
		return Color;
	}

	protected override bool CheckHarvest()
	{
		if (Cell.collector)
		{
			Harvest();
			return true;
		}
		return false;
	}

	public override bool CanShuffle()
	{
		return false;
	}

	public override int GetObjectEstimatedScore()
	{
		return 1000;
	}

	public override bool CanFallDiagonalHighPriority()
	{
		if (fallDirection == FallDirection.None)
		{
			return CanFallDiagonal();
		}
		// A set direction allows only that side, checking just the target cell.
		return !killed && ((fallDirection == FallDirection.Left && CanFallDiagonalRaw(-1, 1)) || (fallDirection == FallDirection.Right && CanFallDiagonalRaw(1, 1)));
	}

	public override bool CheckFallDiagonalHighPriority()
	{
		if (fallDirection == FallDirection.None)
		{
			return CheckFallDiagonal();
		}
		int dy = 1;
		// Left maps to -1 and Right to 1; any other value gives 0, which refuses the move.
		int dx = fallDirection == FallDirection.Left ? -1 : fallDirection == FallDirection.Right ? 1 : 0;
		if (dx == 0)
		{
			return false;
		}
		if (CanFallDiagonalRaw(dx, dy))
		{
			Cell cell = The.gameLogic.GetCell(Cell.column, Cell.row + dy);
			// As in the base check, it waits for the candy directly below to be unlocked and
			// ready.
			if (cell != null && cell.candy != null && !cell.candy.IsUnlockedAndReadyOnProgress())
			{
				return false;
			}
			Cell targetCell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
			MoveToCell(targetCell, null, false, false);
			return true;
		}
		return false;
	}

	public override bool CanBeAffectedWithSplash()
	{
		return false;
	}
}
