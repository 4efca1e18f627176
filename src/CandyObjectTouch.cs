/*
 * Routes mouse input on a candy to Chain. A press starts a chain unless input is locked, a popup
 * is open, or the game logic consumes the touch as a custom touch. Hovering updates the chain and
 * releasing finishes it; neither of these is gated.
 */
using UnityEngine;

public class CandyObjectTouch : MonoBehaviour
{
    internal CandyObject candy;
    private bool choosen;
    private int sx, sy;

    void Start()
    {
        candy = GetComponent<CandyObject>();
    }

    internal void OnMouseDown()
    {
        if (The.gameLogic.IsInputLocked() || IngamePopup.PopupsShown())
        {
            return;
        }

        if (The.gameLogic.CustomTouch(candy))
        {
            return;
        }

        Chain.Start(candy);
    }

    public void OnMouseOver()
    {
        Chain.Update(candy);
    }

    void OnMouseUp()
    {
        Chain.Finish();
    }
}
