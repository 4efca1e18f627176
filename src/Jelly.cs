/*
 * Jelly layers. Starting one raises the game's jelly count. Killing one lowers that count, plays a
 * sound, awards content score and spawns particles. A single jelly clears when its cell's candy
 * dies, while a double jelly is replaced by a single one, so it needs two candy kills. Neither
 * blocks movement or carries a burn effect.
 */
using UnityEngine;

public abstract class AbstractJelly : CellContent
{
    public override void ManualStart(Cell cell)
    {
        base.ManualStart(cell);
        The.gameLogic.TotalNoOfJellies++;
    }

    public override void Kill()
    {
        SoundUtils.PlaySound(SoundFxManager.instance.JellyDestoryed, 1.0f);
        The.gameLogic.AddScoreNoMult(ScoresSetup.GetContentScores(GetKind()), gameObject, ColorKind.Random);
        The.gameLogic.TotalNoOfJellies--;
        Instantiate(GamePrefabs.instance.jellyParticles, transform.position, Quaternion.identity);
        base.Kill();
    }

    protected abstract CellKind GetKind();

    public override BurnEffect GetBurnEffect()
    {
        return BurnEffect.None;
    }

    public override int GetEstimatedScore()
    {
        return 100;
    }

    public override int GetNeighbourEstimatedScore()
    {
        return 100;
    }
}

public class Jelly : AbstractJelly
{
    public override void OnCandyKilled()
    {
        ClearContent();
    }

    public override void ClearContent()
    {
        Kill();
        The.gameLogic.CheckJelly();
    }

    public override bool CanMove()
    {
        return true;
    }

    public override void OnNeighbourKilled()
    {
    }

    protected override CellKind GetKind()
    {
        return CellKind.Jelly;
    }
}

public class Jelly2 : AbstractJelly
{
    public override void OnCandyKilled()
    {
        ClearContent();
    }

    public override void ClearContent()
    {
        // Kill runs first because it nulls cell.content; AddJelly then sets the new single layer.
        // The jelly count nets to zero (-1 then +1).
        Kill();
        cell.AddJelly();
        The.gameLogic.CheckJelly();
    }

    public override bool CanMove()
    {
        return true;
    }

    public override void OnNeighbourKilled()
    {
    }

    protected override CellKind GetKind()
    {
        return CellKind.Jelly2;
    }
}
