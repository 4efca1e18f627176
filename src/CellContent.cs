/*
 * Base for cell layers such as jellies. ManualStart gives the object a unique name, links it to
 * its Cell and adds CellContentTouch; Kill unlinks it from the cell and destroys it.
 */
using UnityEngine;

public abstract class CellContent : MonoBehaviour
{
    private static int nameIndex = 0;
    internal Cell cell;

    public abstract void OnCandyKilled();
    public abstract bool CanMove();
    public abstract void OnNeighbourKilled();
    public abstract void ClearContent();
    public abstract BurnEffect GetBurnEffect();
    public abstract int GetEstimatedScore();
    public abstract int GetNeighbourEstimatedScore();

    public virtual void ManualStart(Cell cell)
    {
        // nameIndex is shared by all subclasses, which yields names like "Jelly (3x5)0".
        name = $"{GetType().Name} ({cell.column}x{cell.row}){nameIndex++}";
        this.cell = cell;
        gameObject.AddComponent<CellContentTouch>();
    }

    public virtual void Kill()
    {
        cell.content = null;
        Destroy(gameObject);
    }
}
