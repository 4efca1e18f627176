/*
 * Plays still levels, where no new candies are generated, to check three things: the pulsing hint
 * on the best move, the shuffle and loss when no move exists, and the effect and ruby cost of each
 * booster spell.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HintBoosterTests
{
	private static readonly string[] ThreeGroups = { "R R G G", "R Y Yj G", "B B Y V" };

	private static string Still(string[] rows, int moves = 9, int time = 0)
	{
		return Levels.Write(rows, l => { l.generateNormalCandies = false; l.MoveLimit = moves; l.TimeLimit = time; });
	}

	[Fact]
	public void TheBestPossibleMovePulsesAndAfterAPressIsChosenAgain()
	{
		Player player = Levels.Play(Still(ThreeGroups));
		List<List<CandyObject>> moves = The.gameLogic.FindPossibleMoves();
		// The three groups give three possible moves, scored 104, 107 and 4; the '!' marks put the
		// hint on the Y group, which includes the candy at column 2, row 2.
		Assert.Equal(new[] { 104, 107, 4 }.OrderBy(x => x), moves.Select(The.gameLogic.GetMoveScore).OrderBy(x => x));
		Assert.Equal("R R G G\nR Y! Y!j G\nB B Y! V", Levels.Board());
		CandyObject hinted = The.gameLogic.GetCell(2, 2).candy;
		player.Command("wait 5.3");
		Assert.NotEqual(Vector3.one, hinted.transform.localScale);
		// A two-candy chain burns nothing but still resets the pulse, and after another 5.3
		// seconds the same move pulses again.
		player.Command("chain 0,2 1,2");
		Assert.Equal(Vector3.one, hinted.transform.localScale);
		Assert.Equal("R R G G\nR Y! Y!j G\nB B Y! V", Levels.Board());
		player.Command("wait 5.3");
		Assert.NotEqual(Vector3.one, hinted.transform.localScale);
	}

	[Fact]
	public void ABoardWithNoPossibleMoveIsShuffledAndLostWhenThatDoesNotHelp()
	{
		Levels.Play(Still(new[] { "R ? G" }));
		Assert.Contains("Shuffle", AudioSource.played);
		Assert.Equal(FinishState.Lose, The.gameLogic.state);
		Assert.Equal("R", Levels.Row(0).Split(' ')[0]);
		Assert.Equal("The level is over.", IngamePopup.text);
	}

	[Fact]
	public void BoostersActAndCostTheirPrice()
	{
		Player player = Levels.Play(Still(ThreeGroups, 9, 60));
		The.playerWealth.Set(ResourceType.Ruby, 100);
		player.Command("spell AddMoves");
		player.Command("spell AddTime");
		Assert.Equal(19, The.gameLogic.movesLeft);
		Assert.True(The.gameLogic.timeLeft > 85);
		player.Command("spell TimeFreeze");
		float frozen = The.gameLogic.timeLeft;
		player.Command("wait 2");
		Assert.Equal(frozen, The.gameLogic.timeLeft);
		// AddMoves and AddTime cost 15 each and TimeFreeze costs 10, while the moves rise from 9
		// to 19.
		Assert.Equal(100 - 15 - 15 - 10, The.playerWealth.Get(ResourceType.Ruby));

		player.Command("spell StarEffect");
		player.Command("tap 0,2");
		Assert.Equal("B*", Levels.Row(2).Split(' ')[0]);
		player.Command("spell Killer");
		player.Command("tap 3,2");
		Assert.Equal(". G G", string.Join(" ", Levels.Board().Split('\n').Select(r => r.Split(' ')[3])));
		player.Command("spell QuadKiller");
		player.Command("tap 1,1");
		Assert.Equal(". . . .\n. . G G\nB* R Y G", Levels.Board().Replace("!", ""));
		// StarEffect, Killer and QuadKiller then cost 5, 15 and 20, and none of them uses a move.
		Assert.Equal(100 - 40 - 5 - 15 - 20, The.playerWealth.Get(ResourceType.Ruby));
		Assert.Equal(19, The.gameLogic.movesLeft);
	}

	[Fact]
	public void ABoosterWithTooFewRubiesChangesNothing()
	{
		Player player = Levels.Play(Still(ThreeGroups));
		// 14 rubies are one short of both Killer and AddMoves, so neither is armed nor applied,
		// and the tap that follows changes nothing.
		The.playerWealth.Set(ResourceType.Ruby, 14);
		player.Command("spell Killer");
		Assert.Null(The.gameLogic.armedSpell);
		player.Command("spell AddMoves");
		Assert.Equal(9, The.gameLogic.movesLeft);
		Assert.Equal(14, The.playerWealth.Get(ResourceType.Ruby));
		player.Command("tap 1,1");
		Assert.Equal("Y", Levels.Row(1).Split(' ')[1].Replace("!", ""));
	}
}
