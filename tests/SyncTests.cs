/*
 * Builds network messages the way the sending device would and delivers them through the scene's
 * opponent device. It then steps the runner once and checks the receiving match. The cases cover
 * an x01 state sync with swapped player order, a training sync that carries targets, and a
 * board-state message that either moves the darts or is refused.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The other device's messages, written with the project's own message classes, reach the match through the network pair.
public class SyncTests
{
	/// <summary>
	/// Fires one dart at a point so it has real dart data, and wraps it as one pool holding one
	/// dart.
	/// </summary>
	static List<List<DartData>> ThrownDart()
	{
		Dart dart = new GameObject("Sender's dart").AddComponent<Dart>();
		dart.FireToHitPoint(new Vector3(0, 1.8f, 0), 7, 20, false);
		return new List<List<DartData>>() { new List<DartData>() { dart.GetDartData() } };
	}

	[Fact]
	public void AnX01SyncPutsTheSendersOwnScoreInTheReceiversSecondPlace()
	{
		// The local side's own sync is checked first: after a turn with a triple 20, player 1 has
		// 441 left.
		Game game = new Game("x01", Game.Steady).Run(Game.T20, Game.Miss, Game.Miss);
		Assert.Contains("Sent: game state, GameTypeX01, active player 1, scores 441 and 501", game.printed);

		GameTypeX01 sender = new GameObject("Sender").AddComponent<GameTypeX01>();
		sender.scores[0].score = 321;
		sender.scores[0].sets = 1;
		sender.scores[1].score = 441;
		MGameSync sync = new MGameSync(GameType.GameTypeX01);
		// On the sender's side, player 0 has 321 and one set. The receiver puts the sender's score
		// in its second slot and its own 441 in the first, so the legs read 0 : 1.
		sync.activePlayerTag = 1;
		sync.dartsPool = ThrownDart();
		sync.gameScore.SetScoresAndType(sender);
		sync.Send(game.scene.opponentDevice);
		// One step lets the message be handled before the asserts.
		game.runner.Step();

		GameTypeX01 receiver = (GameTypeX01)game.match.gameTypeBase;
		Assert.Equal(321, receiver.scores[1].score);
		Assert.Equal(441, receiver.scores[0].score);
		Assert.Contains("Legs: Legs 0 : 1\nScore 1: 441\nScore 2: 321\n", game.printed);
		// Active player tag 1 on the sender's side becomes the receiver's player 0.
		Assert.Equal(0, game.match.GetActivePlayer());
	}

	[Fact]
	public void ATrainingSyncCarriesTheTargetListAndTheReceiverShowsIt()
	{
		Game game = new Game("training", Game.Steady);
		GameTypeTraining sender = new GameObject("Sender").AddComponent<GameTypeTraining>();
		// PartA arrives as an inner single, and the double with no part given arrives as x2Mult.
		sender.scoresToHit = new List<Dartboard.ScoreInfo>() {
			new Dartboard.ScoreInfo() { hitNumber = 7, multiplier = 1, hitPart = GuidePart.PartA },
			new Dartboard.ScoreInfo() { hitNumber = 9, multiplier = 2 }
		};
		MGameSync sync = new MGameSync(GameType.GameTypeTraining);
		sync.dartsPool = ThrownDart();
		sync.gameScore.SetScoresAndType(sender);
		sync.Send(game.scene.opponentDevice);
		game.runner.Step();

		List<Dartboard.ScoreInfo> targets = ((GameTypeTraining)game.match.gameTypeBase).scoresToHit;
		Assert.Equal(2, targets.Count);
		Assert.Equal(GuidePart.x1Inner, targets[0].hitPart);
		Assert.Equal(GuidePart.x2Mult, targets[1].hitPart);
		Assert.EndsWith("Score 1: 2\nScore 2: 2\nTargets: 7 inner single, 9 double\n", game.printed);
	}

	[Fact]
	public void ABoardStateMovesTheDartsAndOneWithTooManyDartsIsRefused()
	{
		Game game = new Game("x01", Game.Steady);
		List<Dart> senderDarts = new List<Dart>();
		// The four darts sit at different x positions so that each one can be told apart.
		for (int i = 0; i < 4; i++) {
			Dart dart = new GameObject("Sender's dart").AddComponent<Dart>();
			dart.transform.position = new Vector3(0.01f * i, 1.7f, 0);
			senderDarts.Add(dart);
		}

		// Two darts are accepted and copied onto the receiver's first darts.
		new MBoardState().Send(senderDarts.GetRange(0, 2), game.scene.opponentDevice);
		game.runner.Step();
		Assert.Equal(senderDarts[1].transform.position, game.match.darts[1].transform.position);
		Vector3 third = game.match.darts[2].transform.position;

		// Four darts are refused with an error, and no dart moves, including the third, which the
		// first message left alone.
		new MBoardState().Send(senderDarts, game.scene.opponentDevice);
		game.runner.Step();
		Assert.Contains("Error: Error!! dart count out of range: 4", game.printed);
		Assert.Equal(senderDarts[1].transform.position, game.match.darts[1].transform.position);
		Assert.Equal(third, game.match.darts[2].transform.position);
	}
}
