/*
 * Checks the scoring rules of each game type: x01 busts, double-in and checkout suggestions,
 * cricket closing, Shanghai progress, and training target matching. Some cases play throws through
 * a Game with a steady hand. Others call a game type's methods directly on state set by hand.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// Applies the steady hand first, so a test's own setup can still change any parameter
	/// afterwards.
	/// </summary>
	static Game Steady(string mode, System.Action<MatchParameters.MatchParams> setup = null)
	{
		return new Game(mode, p => {
			Game.Steady(p);
			if (setup != null)
				setup(p);
		});
	}

	/// <summary>
	/// With 101 left, two triple 20s (120) overshoot. With 41, a double 20 leaves 1. With 40, two
	/// single 20s reach zero without a double. With 40, a double 20 wins. A bust prints the
	/// start-of-turn score back.
	/// </summary>
	[Theory]
	[InlineData(101, true, Game.T20, Game.T20)]
	[InlineData(41, true, Game.D20)]
	[InlineData(40, true, Game.S20, Game.S20)]
	[InlineData(40, false, Game.D20)]
	public void X01BustsOnOvershootOnLeavingOneAndOnZeroWithoutADouble(int points, bool bust, params string[] throws)
	{
		Game game = Steady("x01", p => p.GameTypeX01Points = points).Run(throws);

		Assert.Equal(bust, game.printed.Contains("Dialog: Bust!"));
		Assert.Equal(bust, game.printed.Contains("Dialog text: Score returned to beggining of turn: " + points));
		Assert.Equal(!bust, game.printed.Contains("Dialog: You Won!"));
	}

	[Fact]
	public void X01DoubleInCountsNothingUntilADouble()
	{
		// With double-in on, the first triple 20 counts nothing. The double 20 starts the scoring
		// and takes 40 off (461), and the next triple 20 brings it to 401.
		Game game = Steady("x01", p => p.needsToDoubleIn = true).Run(Game.T20, Game.D20, Game.T20);
		GameTypeX01 x01 = (GameTypeX01)game.match.gameTypeBase;

		Assert.Contains("Move: Miss\n", game.printed);
		Assert.Contains("Move: Double In\n", game.printed);
		Assert.Contains("Score 1: 461\n", game.printed);
		Assert.Contains("Score 1: 401\n", game.printed);
		Assert.True(x01.HasDoubledIn(0));
	}

	/// <summary>
	/// 40 and 50 suggest double 20 and the double bull. 61 suggests triple 19, 171 suggests triple
	/// 20, and 3 suggests a single 1, which leaves 2.
	/// </summary>
	[Theory]
	[InlineData(40, 20, 2)]
	[InlineData(50, 25, 2)]
	[InlineData(61, 19, 3)]
	[InlineData(171, 20, 3)]
	[InlineData(3, 1, 1)]
	public void X01SuggestsACheckoutOrTheHighestSafeScore(int score, int number, int multiplier)
	{
		Game game = Steady("x01");
		GameTypeX01 x01 = (GameTypeX01)game.match.gameTypeBase;
		// Only the score is set; the suggestion is read for player 0 without any throw.
		x01.scores[0].score = score;

		Dartboard.ScoreInfo suggestion = x01.CurrentTargetScore(0);

		Assert.Equal(number, suggestion.hitNumber);
		Assert.Equal(multiplier, suggestion.multiplier);
	}

	[Fact]
	public void CricketScoresOnlyTheMarksBeyondClosing()
	{
		// Two single 20s give two marks and the triple adds three more. One of those marks closes
		// 20 and the other two score 2 x 20 = 40 points, while player 2's 20 stays open.
		Game game = Steady("cricket").Run(Game.S20, Game.S20, Game.T20);

		Assert.Contains("Move: +1 Close\n", game.printed);
		Assert.Contains("Move: 40 Points\n", game.printed);
		Assert.Contains("Score 1: 40\n", game.printed);
		Assert.True(game.match.ui.IsNumberClosed(20, 3, 0));
		Assert.False(game.match.ui.IsNumberClosed(20, 3, 1));
	}

	[Fact]
	public void ShanghaiCountsEachRingOnceAndOnlyOnTheCurrentNumber()
	{
		// Works on AroundTheClockScore directly, with the current number set to 5.
		GameTypeAroundTheClock.AroundTheClockScore progress = new GameTypeAroundTheClock.AroundTheClockScore();
		progress.Init();
		progress.currentScore.hitNumber = 5;
		Dartboard.ScoreInfo triple = new Dartboard.ScoreInfo() { hitNumber = 5, multiplier = 3 };

		Assert.True(progress.CanAdvanceFromScore(HitMode.Shanghai, triple));
		// Once the triple ring is hit, a triple no longer advances, and another number never
		// counts. The next multiplier asked for is 2, and once all three rings are hit the number
		// is complete.
		progress.MultiplierHit(3);
		Assert.False(progress.CanAdvanceFromScore(HitMode.Shanghai, triple));
		Assert.False(progress.CanAdvanceFromScore(HitMode.Shanghai, new Dartboard.ScoreInfo() { hitNumber = 6, multiplier = 1 }));
		Assert.Equal(2, progress.currentMultiplier(HitMode.Shanghai));
		progress.MultiplierHit(2);
		progress.MultiplierHit(1);
		Assert.True(progress.isAllShanghaiHit());

		// With the stored multiplier set to the doubles value, a single 5 is refused while a
		// triple 5 is accepted.
		progress.currentScore.multiplier = (int)HitMode.Doubles;
		Assert.False(progress.CanAdvanceFromScore(HitMode.Doubles, new Dartboard.ScoreInfo() { hitNumber = 5, multiplier = 1 }));
		Assert.True(progress.CanAdvanceFromScore(HitMode.Doubles, triple));
	}

	[Fact]
	public void TrainingRemovesATargetOnlyWhenNumberAndPartBothMatch()
	{
		Engine.Reset();
		// The target's part is PartA. An outer single 7 is not taken but an inner single 7 is.
		// Only that entry is removed, and the same object is returned.
		GameTypeTraining training = new GameObject("Training").AddComponent<GameTypeTraining>();
		Dartboard.ScoreInfo target = new Dartboard.ScoreInfo() { hitNumber = 7, multiplier = 1, hitPart = GuidePart.PartA };
		var targets = new System.Collections.Generic.List<Dartboard.ScoreInfo>() { target, new Dartboard.ScoreInfo() { hitNumber = 9, multiplier = 2, hitPart = GuidePart.x2Mult } };

		Assert.Null(training.GetAndRemoveScore(targets, new Dartboard.ScoreInfo() { hitNumber = 7, multiplier = 1, hitPart = GuidePart.x1Outer }));
		Assert.Same(target, training.GetAndRemoveScore(targets, new Dartboard.ScoreInfo() { hitNumber = 7, multiplier = 1, hitPart = GuidePart.x1Inner }));
		Assert.Single(targets);
		Assert.Equal(9, targets[0].hitNumber);
	}
}
