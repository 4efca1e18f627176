/*
 * Key candy. It burns only directly, ignores splash and never moves. It lets a chain burn only
 * when the chain contains a lock whose colour fits its own.
 */
using System.Collections.Generic;

public class KeyCandy : ColorCandy
{
    public void ManualStart(Cell cell, ColorKind color)
    {
        base.ManualStart(cell, color);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Key;
    }

    public override bool CanBurnChain(List<CandyObject> chain)
    {
        foreach (var candyObject in chain)
        {
            if (candyObject.GetKind() == ItemKind.Lock && FitColor(candyObject.GetColor()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Any burn kind other than Direct returns false, leaving the key in place.
    /// </summary>
    protected override bool TryBurn(int pathLength, BurnKind burnKind)
    {
        return burnKind == BurnKind.Direct;
    }

    public override bool CanBeAffectedWithSplash()
    {
        return false;
    }

    public override bool CanMoveInternal()
    {
        return false;
    }
}
