/*
 * A candy with a countdown that loses the game when it reaches zero after moves.
 */
using UnityEngine;

public class BombCandy : LivesCandy
{
	public override ItemKind GetKind()
	{
		return ItemKind.Bomb;
	}

	public override void AfterMove()
	{
		if (killed || !Cell.IsVisible())
		{
			return;
		}
		lives--;
		SetText();
		if (lives == 0)
		{
			The.gameLogic.Lose(LostCondition.Bomb, null);
		}
	}

	public override int GetObjectEstimatedScore()
	{
		// Lives 0 gives 1000 and 3 gives 250.
		return 1000 / (lives + 1);
	}
}
