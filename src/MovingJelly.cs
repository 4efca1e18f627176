/*
 * Jelly carried by a candy that hops to a neighbouring candy each time CheckMovingJelly runs.
 * ManualStart links the candy and raises the game's moving-jelly count, and KillSilent lowers it,
 * so each attached jelly must pass through both. CheckMovingJelly visits every jelly, prefers a
 * NormalCandy neighbour, otherwise any neighbour CanSpreadTo allows, picks one at random and swaps
 * the two candies' cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingJelly : MonoBehaviour
{
	private CandyObject candy;

	private static List<Cell> dirtyCells = new List<Cell>();

	public void ManualStart(CandyObject candy1)
	{
		candy = candy1;
		The.gameLogic.TotalNoOfMovingJellies++;
	}

	public void Kill()
	{
		SoundUtils.PlaySound(SoundFxManager.instance.JellyDestoryed, 1);

		The.gameLogic.AddScoreNoMult(ScoresSetup.GetContentScores(CellKind.MovingJelly), gameObject, ColorKind.Random);
		KillSilent();
		// Unity defers Destroy to the end of the frame, so transform.position is still readable
		// for the particles here.
		Instantiate(GamePrefabs.instance.jellyParticles, transform.position, Quaternion.identity);
	}

	private void KillSilent()
	{
		candy.movingJelly = null;
		Destroy(gameObject);
		The.gameLogic.TotalNoOfMovingJellies--;
	}

	public void OnCandyKilled()
	{
		ClearContent();
	}

	public void ClearContent()
	{
		Kill();
	}

	/// <summary>
	/// Шевелится ли конфетка
	/// </summary>
	public bool CanSpread()
	{
		return candy != null && 
		       !candy.Cell.cage;
	}

	public bool CanSpreadTo(CandyObject candy)
	{
		return candy != null &&
		       candy.CanMove() && !(candy is HarvestCandy) &&
		       !candy.Cell.cage &&
		       candy.movingJelly == null &&
		       !dirtyCells.Contains(candy.Cell);
	}

	public static void CheckMovingJelly()
	{
		var jellies = FindObjectsOfType(typeof(MovingJelly));
		foreach (MovingJelly movingJelly in jellies)
		{
			if (movingJelly == null || !movingJelly.CanSpread())
				continue;
			HashSet<CandyObject> candies = new HashSet<CandyObject>();
			foreach (GameLogic.XY d in GameLogic.Neighbours4)
			{
				CandyObject candy = movingJelly.candy.Cell.GetNeighbour(d.x, d.y);
				if (movingJelly.CanSpreadTo(candy) && candy is NormalCandy)
				{
					candies.Add(candy);
				}
			}
			if (candies.Count == 0)
			{
				foreach (GameLogic.XY d in GameLogic.Neighbours4)
				{
					CandyObject candy = movingJelly.candy.Cell.GetNeighbour(d.x, d.y);
					if (movingJelly.CanSpreadTo(candy))
						candies.Add(candy);
				}
			}
			if (candies.Count == 0)
				continue;
			int index = UnityEngine.Random.Range(0, candies.Count);
			CandyObject target = new List<CandyObject>(candies)[index];
			// The cell being left is marked so no later jelly in this pass can pick the candy that
			// lands there; the list is cleared once all jellies have moved.
			dirtyCells.Add(movingJelly.candy.Cell);
			movingJelly.Move(target.Cell);
		}
		dirtyCells.Clear();
	}
	
	//this method swaps the instances of candies between those cells. Also - makes the corresponding animation.
	private void Move(Cell toCell)
	{
		Cell fromCell = candy.Cell;
		CandyObject candy1 = fromCell.candy;
		CandyObject candy2 = toCell.candy;
		candy1.ClearCell();
		candy2.ClearCell();

		candy1.SetCell(toCell, () => {}, false, true);
		candy2.SetCell(fromCell, () => {}, false, true );
	}
}
