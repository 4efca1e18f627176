/*
 * A creme piece that, when killed, leaves a new creme candy in the same cell.
 */
using System;
using UnityEngine;

[Serializable]
internal class Creme2Candy : AbstractCremeCandy
{
	protected override void OnKill()
	{
		// The cell is saved because Kill clears Cell.
		Cell cell = Cell;
		if (cell == null)
		{
			Debug.LogError("Cell = null");
		}
		Kill();
		cell.AddCremeCandy(null);
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Creme2;
	}
}
