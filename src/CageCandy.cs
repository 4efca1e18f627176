/*
 * A lives-based candy that soaks up burn paths. A pending burn previews the lost lives through
 * GetLives. An actual burn subtracts the path length, and the candy breaks only at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class CageCandy : LivesCandy
{
	public GameObject cage;

	public int notifyLifeChange;

	protected override int GetLives()
	{
		return base.GetLives() - notifyLifeChange;
	}

	public override void NotifyBurn(int pathLength, BurnKind burnKind)
	{
		// The preview is capped at the current lives, so with 3 lives and a path of 5 the shown
		// loss is 3.
		notifyLifeChange = Mathf.Min(lives, pathLength);
		SetText();
	}

	public override void CancelNotifyBurn()
	{
		notifyLifeChange = 0;
		SetText();
	}

	protected override bool TryBurn(int pathLength, BurnKind burnKind)
	{
		lives = Mathf.Max(0, lives - pathLength);
		CancelNotifyBurn();
		SetText();
		bool broken = lives == 0;
		if (!broken)
		{
			// A cage that survives still notifies its neighbours, as if a candy had been killed
			// here.
			The.gameLogic.OnNeighbourKilled(Cell.column, Cell.row);
		}
		return broken;
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Cage;
	}

	public override int GetObjectEstimatedScore()
	{
		return lives * 2;
	}

	/// <summary>
	/// The cage stays fixed unless a moving jelly is attached.
	/// </summary>
	public override bool CanMoveInternal()
	{
		return movingJelly != null;
	}

	public override void AddMovingJelly()
	{
		cage.SetActive(false);
		base.AddMovingJelly();
	}
}
