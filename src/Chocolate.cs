/*
 * A fixed blocker that is removed by any burn or neighbouring kill. When no chocolate was killed
 * since the last check, it spreads once. Spreading looks at the neighbours of uncaged, visible
 * chocolates, prefers NormalCandy, picks one edible candy at random, removes it silently and adds
 * chocolate in its cell. The static anyChocolateKilled flag links OnCandyKilled to CheckChocolate,
 * which clears the flag on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chocolate : CandyObject
{
	private static bool anyChocolateKilled;

	protected override IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index)
	{
		Kill();
		yield break;
	}

	public override void CheckBurnPrivate(bool forced)
	{
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Chocolate;
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	public void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
		The.gameLogic.TotalNoOfChocolate++;
		SoundUtils.PlaySound(SoundFxManager.instance.ChocolateSpawn);
	}

	public override bool CanMoveInternal()
	{
		return false;
	}

	public override void OnNeighbourKilled()
	{
		Kill();
	}

	public override bool CanContinueChain(List<CandyObject> candy)
	{
		return false;
	}

	public override BurnEffect GetBurnEffect()
	{
		return BurnEffect.None;
	}

	/// <summary>
	/// Replaces the base hook entirely, so the cell and neighbour kill notifications are not sent.
	/// </summary>
	protected override void OnCandyKilled()
	{
		anyChocolateKilled = true;
		The.gameLogic.TotalNoOfChocolate--;
		SoundUtils.PlaySound(SoundFxManager.instance.ChocolateDestoryed);
		Instantiate(GamePrefabs.instance.chocolateParticles, transform.position, Quaternion.identity);
	}

	public static void SpawnChocolate()
	{
		var chocolates = FindObjectsOfType(typeof(Chocolate));
		// The HashSet drops duplicates, so a candy next to two chocolates is not twice as likely
		// to be picked.
		HashSet<CandyObject> edible = new HashSet<CandyObject>();
		foreach (Chocolate chocolate in chocolates)
		{
			if (!chocolate.CanSpread())
			{
				continue;
			}
			GameLogic.XY[] neighbours = GameLogic.Neighbours4;
			foreach (GameLogic.XY offset in neighbours)
			{
				CandyObject neighbour = chocolate.Cell.GetNeighbour(offset.x, offset.y);
				if (CanEat(neighbour) && neighbour is NormalCandy)
				{
					edible.Add(neighbour);
				}
			}
		}
		// Fallback pass that accepts any edible candy when no normal candy is adjacent.
		if (edible.Count == 0)
		{
			foreach (Chocolate chocolate in chocolates)
			{
				if (!chocolate.CanSpread())
				{
					continue;
				}
				GameLogic.XY[] neighbours = GameLogic.Neighbours4;
				foreach (GameLogic.XY offset in neighbours)
				{
					CandyObject neighbour = chocolate.Cell.GetNeighbour(offset.x, offset.y);
					if (CanEat(neighbour))
					{
						edible.Add(neighbour);
					}
				}
			}
		}
		if (edible.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, edible.Count);
			CandyObject candyObject = new List<CandyObject>(edible)[index];
			Cell cell = candyObject.Cell;
			candyObject.KillSilent(true, false);
			cell.AddChocolate();
		}
	}

	private bool CanSpread()
	{
		return !Cell.cage && Cell.IsVisible();
	}

	private static bool CanEat(CandyObject n)
	{
		return n != null && n.CanBeEatenByChocolate();
	}

	public static void CheckChocolate()
	{
		// Levels with a chocolate timer never spread here.
		if (!anyChocolateKilled && !The.level.IsChocolateTimer)
		{
			SpawnChocolate();
			Chain.ClearChain();
		}
		anyChocolateKilled = false;
	}
}
