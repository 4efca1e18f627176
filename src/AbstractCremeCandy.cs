using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A colourless blocker that stays in place; a neighbour's death or a splash takes a layer off.
/// </summary>
public abstract class AbstractCremeCandy : CandyObject
{
	/// <summary>
	/// Takes one layer off.
	/// </summary>
	protected abstract void OnKill();

	public void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
	}

	protected override IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index)
	{
		if (scores)
		{
			AddScore(burnKind, index);
		}
		OnKill();
		yield break;
	}

	public override void OnNeighbourKilled()
	{
		if (!killed && !needToKill)
		{
			AddScore(BurnKind.Splash, 0);
			OnKill();
		}
	}

	/// <summary>
	/// Unlike other pieces, its death is no neighbour's death for the pieces around it.
	/// </summary>
	protected override void OnCandyKilled()
	{
		if (movingJelly != null)
		{
			movingJelly.OnCandyKilled();
		}
		Cell.OnCandyKilled();
	}

	public override void CheckBurnPrivate(bool forced)
	{
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	public override bool CanContinueChain(List<CandyObject> chain)
	{
		return false;
	}

	public override bool CanMoveInternal()
	{
		return false;
	}
}
