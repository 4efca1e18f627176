/*
 * Plays small still levels, with no candies generated and nine moves, to check how each special
 * piece burns, blocks, falls or spreads. Each case is driven by chain, tap or wait commands, or by
 * raw mouse messages, and is read back through cell tokens, counters and the sounds played.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PieceTests
{
	/// <summary>
	/// A level with no new candies, so that nothing random drops in.
	/// </summary>
	private static string Still(params string[] rows)
	{
		return Levels.Write(rows, l => { l.generateNormalCandies = false; l.MoveLimit = 9; });
	}

	private static string At(int column, int row)
	{
		// Hint marks are stripped, so a token compares the same whether or not its cell is hinted.
		return Player.Token(The.gameLogic.GetCell(column, row)).Replace("!", "");
	}

	[Fact]
	public void LineEffectsSplashTheirLineAndFireEffectsTheyHit()
	{
		Player player = Levels.Play(Still("GC9 Y B", "R| R G", "YK R B", "B- G YC9"));
		// The vertical effect in column 0 takes the cage candy at (0, 0) from 9 to 4 lives and
		// fires the horizontal effect at (0, 3), which does the same to the cage candy at (2, 3);
		// the key at (0, 2) is not burnt.
		player.Command("chain 0,1 1,1 1,2");
		Assert.Equal("GC4", At(0, 0));
		Assert.Equal("YK", At(0, 2));
		Assert.Equal("YC4", At(2, 3));
		Assert.Contains("lineBurn1", AudioSource.played);
		Assert.Contains("LineDestroyed", AudioSource.played);

		player = Levels.Play(Still("GC9 Y B Y", "R* R G B", "Y R G G", "B G YC9 Y"));
		player.Command("chain 0,1 1,1 1,2");
		Assert.Equal("GC4", At(0, 0));
		Assert.Equal("YC4", At(2, 3));

		player = Levels.Play(Still("Y GC9 B", "R R+ YC9", "G R B"));
		player.Command("chain 0,1 1,1 1,2");
		Assert.Equal("GC4", At(1, 0));
		Assert.Equal("YC4", At(2, 1));

		player = Levels.Play(Still("R| R G", "G R Y", "Y B G"));
		((NormalCandy)The.gameLogic.GetCell(0, 0).candy).AddBurnEffect(BurnEffect.Horizontal);
		Assert.Equal("Rx", At(0, 0));
		player.Command("chain 0,0 1,0 1,1");
		Assert.Equal(1200, The.gameLogic.score);
	}

	[Fact]
	public void CremeLosesALayerWhenANeighbourDiesAndItsDeathSparesItsNeighbours()
	{
		Player player = Levels.Play(Still("R m m", "R R M", "G Y B"));
		player.Command("chain 0,0 0,1 1,1");
		// The creme touching the chain loses a layer, and the Creme2 at (2, 1) keeps one. The
		// creme at (2, 0), whose only neighbours are creme, keeps its layer.
		Assert.NotEqual("m", At(1, 0));
		Assert.Equal("m", At(2, 0));
		Assert.Equal("m", At(2, 1));
		Assert.True(The.gameLogic.score >= 3 * 200 + 2 * 1000);
	}

	[Fact]
	public void ACagedCandyTakesNoPartInChainsAndItsCageGoesWhenAnEffectBurnsIt()
	{
		Player player = Levels.Play(Still("R- R R@", "G R B", "B G Y"));
		player.Command("chain 0,0 1,0 2,0");
		Assert.Equal(9, The.gameLogic.movesLeft);
		Assert.Equal("R@", At(2, 0));
		player.Command("chain 0,0 1,0 1,1");
		Assert.DoesNotContain("@", Levels.Board());
	}

	[Fact]
	public void ACageCandyLosesTheChainsLengthInLivesAndBreaksAtZero()
	{
		Levels.Play(Still("RC4 R G", "R G B"));
		GameObject cage = The.gameLogic.GetCell(0, 0).candy.gameObject;
		// Sending the mouse messages by hand shows the cage candy's lives during the drag: with
		// two candies in the chain it shows 4 - 2 = 2, and on release with three it is left at 4 -
		// 3 = 1.
		The.gameLogic.GetCell(1, 0).candy.SendMessage("OnMouseDown");
		cage.SendMessage("OnMouseOver");
		FrameDriver.RunFrame();
		Assert.Equal("RC2", At(0, 0));
		The.gameLogic.GetCell(0, 1).candy.SendMessage("OnMouseOver");
		cage.SendMessage("OnMouseUp");
		FrameDriver.RunSeconds(2);
		Assert.Equal("RC1", At(0, 0));

		Player player = Levels.Play(Still("RC3 R G", "R G B"));
		player.Command("chain 1,0 0,0 0,1");
		Assert.DoesNotContain("C", Levels.Board());
	}

	[Fact]
	public void ABombLosesALifeEachMoveAndLosesTheLevelAtZero()
	{
		Player player = Levels.Play(Still("R R GB2 Y", "R Y B B", "G V B Y"));
		// Each move takes one life from the bomb, and the move that brings it to 0 loses the
		// level.
		player.Command("chain 1,0 0,0 0,1");
		Assert.Equal("GB1", At(2, 0));
		player.Command("chain 3,1 2,1 2,2");
		Assert.Equal(FinishState.Lose, The.gameLogic.state);
	}

	[Fact]
	public void KeysAndLocksBurnOnlyInAChainWithTheOther()
	{
		Player player = Levels.Play(Still("RK R G", "R RL B", "G Y B"));
		// A chain with the key but not the lock is refused and costs no move.
		player.Command("chain 0,1 0,0 1,0");
		Assert.Equal(9, The.gameLogic.movesLeft);
		player.Command("chain 0,0 1,0 1,1");
		Assert.Equal(8, The.gameLogic.movesLeft);
		Assert.DoesNotContain("K", Levels.Board());
		Assert.DoesNotContain("L", Levels.Board());
	}

	[Fact]
	public void AHarvestItemFallsOntoACollectorAndIsCollected()
	{
		Levels.Play(Levels.Write(new[] { "GH", ".", "._" }, l => {
			l.WinCondition = WinCondition.CollectTargetItems;
			l.TargetCandies.Add(new ItemCount { ItemKind = ItemKind.Harvest, Color = ColorKind.Green0, Count = 1 });
		}));
		Assert.Contains("HarvestCollected", AudioSource.played);
		Assert.Equal(FinishState.Win, The.gameLogic.state);
	}

	[Fact]
	public void ChocolateSpreadsAfterAMoveThatDestroyedNoneOrOnItsTimer()
	{
		string[] board = { "R R G B B", "R G Y # B", "Y V Y G V" };
		// This move destroys no chocolate, and the chocolate spreads from 1 piece to 2.
		Player player = Levels.Play(Still(board));
		player.Command("chain 1,0 0,0 0,1");
		Assert.Equal(2, The.gameLogic.TotalNoOfChocolate);

		// With a spawn delay of 2, the same move leaves the chocolate at 1 piece until 2 seconds
		// pass.
		player = Levels.Play(Levels.Write(board, l => { l.generateNormalCandies = false; l.ChocolateSpawnDelay = 2; }));
		player.Command("chain 1,0 0,0 0,1");
		Assert.Equal(1, The.gameLogic.TotalNoOfChocolate);
		player.Command("wait 2");
		Assert.Equal(2, The.gameLogic.TotalNoOfChocolate);
	}

	[Fact]
	public void JellyLayersClearAndMovingJellyTravelsWithItsCandy()
	{
		Player player = Levels.Play(Still("RJ R G", "R G~ B", "Y V Y"));
		Assert.Equal("G~", At(1, 1));
		player.Command("chain 1,0 0,0 0,1");
		// The Jelly2 cell loses one layer and still shows 'j'; the moving jelly leaves (1, 1) but
		// stays on the board.
		Assert.Equal("j", At(0, 0).Substring(At(0, 0).Length - 1));
		Assert.Equal(1, The.gameLogic.TotalNoOfMovingJellies);
		Assert.DoesNotContain("G~", At(1, 1));
		Assert.Contains("~", Levels.Board());

		player = Levels.Play(Still("R~ R G", "R G B"));
		player.Command("chain 1,0 0,0 0,1");
		Assert.Equal(0, The.gameLogic.TotalNoOfMovingJellies);
		Assert.DoesNotContain("~", Levels.Board());
	}

	[Fact]
	public void CandiesFallThroughPassableHoles()
	{
		// The candy falls through the passable "::" to the available cell below.
		Levels.Play(Still("R", "::", "."));
		Assert.Equal("R", At(0, 2));
		Assert.Equal("::", At(0, 1));
	}
}
