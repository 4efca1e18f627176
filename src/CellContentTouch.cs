/*
 * Forwards mouse events from a cell layer to the candy in the same cell via SendMessage, so
 * touching a jelly acts like touching its candy. A press is first stopped by input locks or popups
 * and may be consumed as a custom touch. Release and hover are forwarded whenever a candy is
 * present.
 */
using UnityEngine;

public class CellContentTouch : MonoBehaviour
{
    private CellContent cellContent;
    private bool choosen;
    private bool selected;
    private int sx, sy;
    private Vector3 originPosition;

    void Start()
    {
        cellContent = GetComponent<CellContent>();
    }

    internal void OnMouseDown()
    {
        if (The.gameLogic.IsInputLocked() || IngamePopup.PopupsShown())
        {
            return;
        }

        if (The.gameLogic.CustomTouch(cellContent))
        {
            return;
        }

        if (cellContent.cell.candy != null)
        {
            cellContent.cell.candy.SendMessage("OnMouseDown");
        }
    }

    internal void OnMouseUp()
    {
        if (cellContent.cell.candy != null)
        {
            cellContent.cell.candy.SendMessage("OnMouseUp");
        }
    }

    internal void OnMouseOver()
    {
        if (cellContent.cell.candy != null)
        {
            cellContent.cell.candy.SendMessage("OnMouseOver");
        }
    }
}
