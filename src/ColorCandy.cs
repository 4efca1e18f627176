/*
 * Adds a fixed color, set in ManualStart before the shared setup, and uses it for burn, chain and
 * color checks.
 */
using System.Collections.Generic;

public abstract class ColorCandy : BaseColorCandy
{
	internal ColorKind Color;

	protected void ManualStart(Cell cell, ColorKind color)
	{
		// Set before base setup runs, because that setup builds the name from GetColor.
		Color = color;
		ManualStart(cell);
	}

	public override void CheckBurnPrivate(bool forced)
	{
		CheckBurnPrivateWithColor(Color, forced);
	}

	public override ColorKind GetColor()
	{
		return Color;
	}

	public override bool CanContinueChain(List<CandyObject> chain)
	{
		// Any unblocked candy may start a chain; later candies must match the first one's color.
		return Cell.IsUnblocked() && (chain.Count == 0 || GetColor() == chain[0].GetColor());
	}

	public override bool FitColor(ColorKind checkColor)
	{
		return !killed && !needToKill && Color == checkColor;
	}
}
