/*
 * Lock candy, the counterpart of KeyCandy. It burns only directly, ignores splash and cannot move.
 * It lets a chain burn only when the chain holds a key of a fitting colour. It reports a fixed
 * estimated score of 300, and its kill effect hides its sprite before the base effect runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockCandy : ColorCandy
{
    public void ManualStart(Cell cell, ColorKind color)
    {
        base.ManualStart(cell, color);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Lock;
    }

    public override int GetObjectEstimatedScore()
    {
        return 300;
    }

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

    public override bool CanBurnChain(List<CandyObject> chain)
    {
        foreach (var candyObject in chain)
        {
            if (candyObject.GetKind() == ItemKind.Key && FitColor(candyObject.GetColor()))
            {
                return true;
            }
        }

        return false;
    }

    public override void KillEffect()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        base.KillEffect();
    }
}
