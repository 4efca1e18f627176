/*
 * A plain coloured candy that can carry burn-effect flags. Flags come from ManualStart or are
 * merged in later by AddBurnEffect. UpdateEffects shows vertical and horizontal flags through
 * animator booleans when an animator exists; otherwise, and for X and Quad, it attaches an
 * EffectSign child once. GetKind maps the exact flag value back to an ItemKind, and the flags
 * decide chocolate eating and explosions.
 */
using UnityEngine;

public class NormalCandy : ColorCandy
{
    private CellConfig initialConfig;
    private BurnEffect effect;
    private EffectSign vertical;
    private EffectSign horizontal;
    private EffectSign x;
    private EffectSign quad;

    public void ManualStart(Cell cell, ColorKind color, CellConfig initialConfig, BurnEffect effect)
    {
        this.effect = effect;
        this.initialConfig = initialConfig;
        ManualStart(cell, color);
        UpdateEffects();
    }

    /// <summary>
    /// The null checks let this run repeatedly: after AddBurnEffect, only signs for newly added
    /// flags are created.
    /// </summary>
    private void UpdateEffects()
    {
        if (HasEffect(BurnEffect.Vertical))
        {
            if (animator != null)
            {
                animator.SetBool("Vertical", true);
            }
            else
            {
                if (vertical == null)
                {
                    vertical = NGUITools.AddChild(gameObject, GamePrefabs.instance.verticalEffectSign.gameObject).GetComponent<EffectSign>();
                }
            }
        }

        if (HasEffect(BurnEffect.Horizontal))
        {
            if (animator != null)
            {
                animator.SetBool("Horizontal", true);
            }
            else if (horizontal == null)
            {
                horizontal = NGUITools.AddChild(gameObject, GamePrefabs.instance.horizontalEffectSign.gameObject).GetComponent<EffectSign>();
            }
        }

        if (x == null && HasEffect(BurnEffect.X))
        {
            x = NGUITools.AddChild(gameObject, GamePrefabs.instance.xEffectSign.gameObject).GetComponent<EffectSign>();
        }

        if (quad == null && HasEffect(BurnEffect.Quad))
        {
            quad = NGUITools.AddChild(gameObject, GamePrefabs.instance.quadEffectSign.gameObject).GetComponent<EffectSign>();
        }
    }

    private bool HasEffect(BurnEffect e)
    {
        return (this.effect & e) != BurnEffect.None;
    }

    public override BurnEffect GetBurnEffect()
    {
        return effect;
    }

    /// <summary>
    /// Compares the whole flag value, not single bits. Any combination equal to none of the listed
    /// values reports ItemKind.Normal.
    /// </summary>
    public override ItemKind GetKind()
    {
        return effect == BurnEffect.Star ? ItemKind.StarEffect :
            effect == BurnEffect.Quad ? ItemKind.QuadEffect :
            effect == BurnEffect.Cross ? ItemKind.Cross :
            effect == BurnEffect.Horizontal ? ItemKind.HorizontalEffect :
            effect == BurnEffect.Vertical ? ItemKind.VericalEffect :
            ItemKind.Normal;
    }

    public override bool ReplaceOnShuffle()
    {
        // Only candies that started with a random colour and carry no moving jelly are replaced on
        // shuffle.
        return (initialConfig == null || initialConfig.startColor == ColorKind.Random) && movingJelly == null;
    }

    public void AddBurnEffect(BurnEffect burnEffect)
    {
        // GetKind depends on the flags, so the old kind is reported before the change and the new
        // kind after it.
        The.gameLogic.CheckShowTargetItemOnDestroy(this);
        this.effect |= burnEffect;
        UpdateEffects();
        The.gameLogic.CheckShowTargetItemsOnCreate(this);
    }

    public override bool CanBeEatenByChocolate()
    {
        // Candies with a line effect are never eaten. Others must also be movable, free of moving
        // jelly, and in a visible row.
        if (HasEffect(BurnEffect.Horizontal) || HasEffect(BurnEffect.Vertical))
        {
            return false;
        }
        return CanMove() && movingJelly == null && Cell.IsVisible();
    }

    public override bool CanExplode()
    {
        // True for every flag value that GetKind maps away from Normal.
        return GetKind() != ItemKind.Normal;
    }
}
