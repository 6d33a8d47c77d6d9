/*
 * Drives practice mode through the script runner with a steady hand. It checks the printed output
 * and the match's dart counters. The cases cover which throws score, when a press actually throws,
 * and how darts are taken from the pool across a three-dart round.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PracticeTests
{
	[Fact]
	public void PracticeScoresAnExactHitAndStartsANewRoundAfterThreeDarts()
	{
		// With the seed at 0 the first target is a single 18.
		Game game = new Game("practice", Game.Steady).Run("throw 680 305", Game.Miss, Game.T20);
		string printed = game.printed;

		Assert.Contains("Dialog: Practice", printed);
		Assert.Contains("Guide: 18 single", printed);
		Assert.Contains("Dart landed: 18 x1 (outer single)", printed);
		Assert.Contains("Move: Great!\n", printed);
		Assert.Contains("Score 1: 18\n", printed);
		Assert.Contains("Dart landed: 0 x0 (none)", printed);
		Assert.Contains("Move: Miss!\n", printed);
		Assert.Contains("Dart landed: 20 x3 (triple)", printed);
		// After the third dart the round resets: the last printed line is player 1 taking dart 1,
		// and no darts count as thrown this round.
		Assert.EndsWith("Player 1 takes dart 1\n", printed.Replace("\r", ""));
		Assert.Equal(0, game.match.DartsThrownThisRound());
		Assert.True(game.match.IsPlayerHoldingDart());
	}

	[Fact]
	public void APressReleasedBeforeTheHoldTimeThrowsNothing()
	{
		// The press is released after 0.1 seconds, too short to throw. The extra second of waiting
		// shows that nothing lands later either.
		Game game = new Game("practice", Game.Steady).Run("press 640 304", "wait 0.1", "release", "wait 1");

		Assert.DoesNotContain("Dart landed", game.printed);
		Assert.Equal(0, game.match.DartsThrownThisRound());
		Assert.True(game.match.IsPlayerHoldingDart());
	}

	[Fact]
	public void TheNextDartComesAfterALandingAndTheThirdEndsTheRound()
	{
		Game game = new Game("practice", Game.Steady).Run(Game.Miss);
		Assert.Equal(1, game.match.DartsThrownThisRound());
		// After one landing the next dart has already been taken, so two have come from the pool.
		// After the third, the round restarts with one dart taken and the second dart hidden.
		Assert.Equal(2, game.match.dartsTakenFromPool);

		game.Run(Game.Miss, Game.Miss);
		Assert.Equal(0, game.match.DartsThrownThisRound());
		Assert.Equal(1, game.match.dartsTakenFromPool);
		Assert.False(game.match.darts[1].gameObject.activeSelf);
	}
}
