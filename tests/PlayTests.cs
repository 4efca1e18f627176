/*
 * Plays levels end to end through Player, mostly on a 4-by-4 board with three red jelly candies in
 * its top-left corner. The tests check chain rules, falling and refilling, burns made by falls,
 * each win condition, and losing when moves or time run out.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests
{
	private static readonly string[] JellyBoard = {
		"Rj Rj G  B",
		"Rj G  B  Y",
		"G  B  Y  G",
		"B  Y  G  B" };

	[Fact]
	public void PlayingALevelFileClearsItsJellyAndWins()
	{
		string path = Levels.Write(JellyBoard, l => { l.WinCondition = WinCondition.DestroyAllJelly; l.MoveLimit = 5; });
		var screen = new StringWriter();
		var player = new Player(GameKind.Dev, path, screen);
		player.Print();
		Assert.Contains("Popup: Clear all the jelly in 5 moves.", screen.ToString());
		player.Command("close");
		Assert.False(IngamePopup.PopupsShown());

		player.Command("chain 0,1 0,0 1,0");

		// Generation is on here, so the cells emptied by the chain are refilled and no '.' is
		// left.
		Assert.True(The.gameLogic.score >= 3 * 200 + 3 * 100);
		Assert.Equal(4, The.gameLogic.movesLeft);
		Assert.DoesNotContain("j", Levels.Board());
		Assert.DoesNotContain(".", Levels.Board());
		Assert.Equal(FinishState.Win, The.gameLogic.state);
		Assert.Contains("Level complete!", IngamePopup.text);
		Assert.Contains("Win", AudioSource.played);
	}

	[Fact]
	public void ChainsThatAreTooShortBrokenOrMixedBurnNothing()
	{
		Player player = Levels.Play(Levels.Write(JellyBoard, l => l.MoveLimit = 5));
		string before = Levels.Board().Replace("!", "");
		// Four chains are refused in turn: one two candies long, a diagonal link, mixed colours,
		// and one that steps back onto 0,0. None burns, costs a move or leaves candies in
		// Chain.Candies.
		foreach (string chain in new[] { "chain 0,0 0,1", "chain 0,1 1,0", "chain 0,0 1,0 2,0", "chain 0,1 0,0 1,0 0,0" })
		{
			player.Command(chain);
			Assert.Equal(before, Levels.Board().Replace("!", ""));
			Assert.Equal(5, The.gameLogic.movesLeft);
			Assert.Empty(Chain.Candies);
		}
		// Moving on to 1,0 again after the step back gives a chain that burns and costs a move.
		player.Command("chain 0,1 0,0 1,0 0,0 1,0");
		Assert.Equal(4, The.gameLogic.movesLeft);
	}

	[Fact]
	public void CandiesFallStraightAndDiagonallyAndTheGeneratorsRefill()
	{
		// G drops to the bottom, R drops behind it and the emptied top cell is refilled.
		Levels.Play(Levels.Write(new[] { "R", "G", "." }));
		Assert.Equal("G", Levels.Row(2));
		Assert.Equal("R", Levels.Row(1));
		Assert.DoesNotContain(".", Levels.Board());

		// The caged candy stays in place, so the hole below it is filled diagonally.
		Levels.Play(Levels.Write(new[] { "R G@ B", "G . Y", "Y B G" }));
		Assert.Equal("G@", Levels.Row(0).Split(' ')[1]);
		Assert.DoesNotContain(".", Levels.Board());
	}

	[Fact]
	public void ALineOfThreeMadeByAFallBurnsAsAMatch()
	{
		// A fall lines up three R candies in row 1, which burn as a match with no move made.
		Levels.Play(Levels.Write(new[] { "Y R Y", "R . R" }));
		Assert.True(The.gameLogic.score >= 600);
		Assert.Equal(0, The.gameLogic.movesLeft);
	}

	[Fact]
	public void TheLevelEndsOnlyOnceThePiecesPutOffLinesHaveBurnt()
	{
		// Both R columns burn at start-up; the win at 600 waits until both have burnt, so the
		// score and popup show 1200.
		string path = Levels.Write(new[] { "R G R", "R Y R", "R G R" }, l => { l.generateNormalCandies = false; l.WinCondition = WinCondition.Scores; l.TargetScore = 600; });
		new Player(GameKind.Dev, path, TextWriter.Null);
		Assert.Equal(1200, The.gameLogic.score);
		Assert.Equal("Level complete!\nScore: 1200", IngamePopup.text);
	}

	[Fact]
	public void EachGoalKindIsReached()
	{
		Player player = Levels.Play(Levels.Write(JellyBoard, l => { l.WinCondition = WinCondition.Scores; l.TargetScore = 500; }));
		player.Command("chain 0,1 0,0 1,0");
		Assert.Equal(FinishState.Win, The.gameLogic.state);

		player = Levels.Play(Levels.Write(JellyBoard, l => {
			l.WinCondition = WinCondition.DestroyTargetItems;
			l.TargetCandies.Add(new ItemCount { ItemKind = ItemKind.Normal, Color = ColorKind.Red1, Count = -1 });
		}));
		player.Command("chain 0,1 0,0 1,0");
		Assert.Equal(FinishState.Win, The.gameLogic.state);

		// The target bomb is on the board from the start, so ShowTargetItems is met without a
		// move.
		Levels.Play(Levels.Write(new[] { "G RB Y" }, l => {
			l.WinCondition = WinCondition.ShowTargetItems;
			l.TargetCandies.Add(new ItemCount { ItemKind = ItemKind.Bomb, Color = ColorKind.Red1, Count = 1 });
		}));
		Assert.Equal(FinishState.Win, The.gameLogic.state);

		player = Levels.Play(Levels.Write(new[] { "R R G", "G R #", "Y G B" }, l => l.WinCondition = WinCondition.DestroyAllChocolate));
		Assert.Equal(1, The.gameLogic.TotalNoOfChocolate);
		player.Command("chain 0,0 1,0 1,1");
		Assert.Equal(FinishState.Win, The.gameLogic.state);
	}

	[Fact]
	public void TheLevelIsLostWhenMovesOrTimeRunOut()
	{
		// The extra jelly at (3, 3) is out of the chain's reach, so spending the single move
		// loses.
		Player player = Levels.Play(Levels.Write(JellyBoard, l => { l.WinCondition = WinCondition.DestroyAllJelly; l.MoveLimit = 1; l.GetCell(3, 3).cellKind = CellKind.Jelly; }));
		player.Command("chain 0,1 0,0 1,0");
		Assert.Equal(FinishState.Lose, The.gameLogic.state);
		Assert.Equal("Out of moves!\nSome jelly is left.", IngamePopup.text);
		Assert.Contains("GameFailed", AudioSource.played);
		string board = Levels.Board();
		IngamePopup.Close();
		// Once the level is lost, a chain no longer changes the board.
		player.Command("chain 0,1 0,0 1,0");
		Assert.Equal(board, Levels.Board());

		player = Levels.Play(Levels.Write(JellyBoard, l => { l.WinCondition = WinCondition.DestroyAllJelly; l.TimeLimit = 3; }));
		// With a 3-second limit the level is still running after 2 seconds and is lost by 3.5.
		player.Command("wait 2");
		Assert.Equal(FinishState.None, The.gameLogic.state);
		player.Command("wait 1.5");
		Assert.Equal(FinishState.Lose, The.gameLogic.state);
		Assert.StartsWith("Out of time!", IngamePopup.text);
	}
}
