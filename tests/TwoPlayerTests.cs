/*
 * Plays two-player matches in each game type. The local player misses every dart, and the
 * opponent's darts come in as scripted opponent lines. The tests check the printed scores,
 * end-of-match messages, legs, around-the-clock modes, training completion and turn timeouts.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Player 0 is the local HumanPlayer, player 1 the RemotePlayer; the opponent's throws come through the network pair.
public class TwoPlayerTests
{
	// Three local misses before each group of up to three opponent darts.
	static string[] OpponentTurns(IEnumerable<string> opponentDarts)
	{
		// Five darts, for example, give three misses, three opponent lines, three more misses and
		// two opponent lines. Because i % 3 is 0 at the start, the local turn always comes first.
		List<string> lines = new List<string>();
		string[] darts = opponentDarts.ToArray();
		for (int i = 0; i < darts.Length; i++) {
			if (i % 3 == 0)
				lines.AddRange(new string[] { Game.Miss, Game.Miss, Game.Miss });
			lines.Add("opponent " + darts[i]);
		}
		return lines.ToArray();
	}

	[Fact]
	public void X01IsWonByTheOpponentOnADouble()
	{
		// From 101, a triple 20 and a triple 7 leave 101 - 60 - 21 = 20, and the double 10
		// finishes the leg.
		Game game = new Game("x01", p => { Game.Steady(p); p.GameTypeX01Points = 101; }).Run(OpponentTurns(new string[] { "20 3", "7 3", "10 2" }));
		GameTypeX01 x01 = (GameTypeX01)game.match.gameTypeBase;

		Assert.Contains("Sent: throw at", game.printed);
		Assert.Contains("Score 2: 20\n", game.printed);
		Assert.Contains("Dialog: Player 2 won", game.printed);
		Assert.True(game.match.isGameWon());
		Assert.Equal(1, x01.scores[1].sets);
	}

	[Fact]
	public void CricketNumberClosedByOnePlayerNoLongerScoresForTheOther()
	{
		// The local triple 20 closes 20 first, so the opponent's two triple 20s score nothing, and
		// their triple 19 closes 19. The opponent's 57 comes only from the next triple 19, because
		// the local player has not closed 19.
		List<string> lines = new List<string>() { Game.T20, Game.Miss, Game.Miss, "opponent 20 3", "opponent 20 3", "opponent 19 3" };
		lines.AddRange(OpponentTurns(new string[] { "19 3", "18 3", "17 3", "16 3", "15 3", "25 2", "25 1" }));
		Game game = new Game("cricket", Game.Steady).Run(lines.ToArray());

		Assert.Contains("Cricket 1 20: 0", game.printed);
		Assert.DoesNotContain("Score 2: 60", game.printed);
		Assert.Contains("Score 2: 57\n", game.printed);
		Assert.Contains("Match over: you lost", game.printed);
	}

	[Fact]
	public void CricketIsWonByClosingAllNumbersOnEqualPoints()
	{
		// The opponent closes every number in eight darts and scores no points. With both players
		// on 0 points, closing everything wins.
		Game game = new Game("cricket", Game.Steady).Run(OpponentTurns(new string[] { "20 3", "19 3", "18 3", "17 3", "16 3", "15 3", "25 2", "25 1" }));

		Assert.Contains("Score 2: 0\n", game.printed);
		Assert.Contains("Match over: you lost", game.printed);
	}

	[Fact]
	public void X01LegsAlternateTheirOpeningPlayer()
	{
		// With 40 points and three legs needed, the local double 20 wins leg 1 and the opponent's
		// double 20 wins leg 2. Leg 3 then opens with player 0 again.
		Game game = new Game("x01", p => { Game.Steady(p); p.GameTypeX01Points = 40; p.numRoundsToWin = 3; }).Run(Game.D20, "opponent 20 2");

		Assert.Contains("Dialog: Leg 3", game.printed);
		Assert.Equal(0, game.match.GetActivePlayer());
	}

	static IEnumerable<int> Numbers()
	{
		// The numbers 1 to 20, then 25 for the bull.
		return Enumerable.Range(1, 20).Concat(new int[] { 25 });
	}

	[Fact]
	public void AroundTheClockIsWonOnTheBull()
	{
		// The opponent hits each number once in order, ending on the bull, whose score is printed
		// as 25.
		Game game = new Game("aroundtheclock", Game.Steady).Run(OpponentTurns(Numbers().Select(n => n + " 1")));

		Assert.Contains("Score 2: 25\n", game.printed);
		Assert.Contains("Match over: you lost", game.printed);
	}

	[Fact]
	public void AroundTheClockTriplesAsksForADoubleOnTheBull()
	{
		// Twenty-one target darts finish triples mode, and the last of them lands on the double
		// bull.
		Game game = new Game("aroundtheclock", p => { Game.Steady(p); p.aroundTheClockMode = HitMode.Triples; }).Run(OpponentTurns(Enumerable.Repeat("target", 21)));

		Assert.Contains("Dart landed: 25 x2", game.printed);
		Assert.Contains("Match over: you lost", game.printed);
	}

	[Fact]
	public void ShanghaiNeedsEveryRingOfANumberAndIsWonOnBothBulls()
	{
		// Each number gets a triple, two singles and a double. The second single does nothing
		// because a ring counts once. The bull then takes a single and a double.
		IEnumerable<string> darts = Enumerable.Range(1, 20).SelectMany(n => new string[] { n + " 3", n + " 1", n + " 1", n + " 2" });
		Game game = new Game("aroundtheclock", p => { Game.Steady(p); p.aroundTheClockMode = HitMode.Shanghai; })
			.Run(OpponentTurns(darts.Concat(new string[] { "25 1", "25 2" })));

		Assert.Contains("Guide: 1 single + double\n", game.printed);
		Assert.Contains("Guide: 25 single + double\n", game.printed);
		Assert.Contains("Match over: you lost", game.printed);
	}

	[Fact]
	public void TrainingIsCompletedWhenAllThirteenTargetsAreHit()
	{
		Game game = new Game("training", Game.Steady);
		// Training starts with thirteen targets.
		Assert.Equal(13, ((GameTypeTraining)game.match.gameTypeBase).scoresToHit.Count);

		game.Run(OpponentTurns(Enumerable.Repeat("target", 13)));

		// Thirteen opponent darts form five groups, each preceded by three local misses: 13 + 15 =
		// 28 throws.
		Assert.Contains("Dialog: Training completed in 28 throws!", game.printed);
		Assert.Contains("Training complete", game.printed);
	}

	[Fact]
	public void TrainingGivesAFullTurnAfterTimeUp()
	{
		// The turn times out after one dart. It stays with player 0 and starts again, so after two
		// more misses three darts have been taken from the pool.
		Game game = new Game("training", p => { Game.Steady(p); p.turnTime = 3; }).Run(Game.Miss, "wait 4", Game.Miss, Game.Miss);

		Assert.Contains("Dialog: Time Up!", game.printed);
		Assert.Equal(0, game.match.GetActivePlayer());
		Assert.Equal(3, game.match.dartsTakenFromPool);
	}

	[Fact]
	public void AnX01TurnLeftAloneShowsTimeUpAndPassesTheTurn()
	{
		// After a triple 20 and the timeout, the remaining 441 is shown, the second dart is hidden
		// and the opponent takes dart 1.
		Game game = new Game("x01", p => { Game.Steady(p); p.turnTime = 3; }).Run(Game.T20, "wait 4", "opponent 0 0");

		Assert.Equal(0, game.match.darts[1].alpha);
		Assert.Contains("Dialog: Time Up!", game.printed);
		Assert.Contains("Dialog text: Remaining Score: 441", game.printed);
		Assert.Contains("Player 2 takes dart 1", game.printed);
	}
}
