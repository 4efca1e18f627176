/*
 * Base for candies with a lives counter shown on a text label. Label updates are deferred: SetText
 * only sets a flag, and LateUpdate writes GetLives() at most once per frame. Adding a moving jelly
 * swaps the visible label to movingJellyText when that label exists.
 */
using UnityEngine;

public abstract class LivesCandy : ColorCandy
{
    public TextLabel text;
    protected int lives;
    public TextLabel movingJellyText;  // when candy is in jelly, use this text label

    public void ManualStart(Cell cell, ColorKind color, int lives)
    {
        ManualStart(cell, color);
        this.lives = lives;
        if (movingJellyText != null) {
            movingJellyText.Disable();
        }
        SetText();
    }

    protected virtual int GetLives()
    {
        return lives;
    }

    private bool scheduleSetText = false;
    protected void SetText()
    {
        this.scheduleSetText = true;
    }

    protected void SetTextRaw()
    {
        text.SetText(GetLives());
    }

    public override void AddMovingJelly()
    {
        if (movingJellyText != null) {
            text.Disable();
            text = movingJellyText;
            text.Enable();

            SetText();
        }

        base.AddMovingJelly();
    }

    private void LateUpdate()
    {
        if (scheduleSetText) {
            scheduleSetText = false;
            SetTextRaw();
        }
    }
}
