/*
 * Checks two things about the dartboard: how a point on the board face maps to a number,
 * multiplier and ring, and the reverse search for a point that scores a requested hit. Each case
 * builds a fresh board at a fixed height and measures its offsets from the board's centre.
 */
using UnityEngine;
using Xunit;

public class DartboardTests
{
	static Dartboard Board()
	{
		Engine.Reset();
		Dartboard board = new GameObject("Dartboard").AddComponent<Dartboard>();
		board.transform.position = new Vector3(0, 1.73f, 0);
		return board;
	}

	/// <summary>
	/// Offsets are in world units, with x to the right and y up. Going straight up, the cases pass
	/// through the double bull, outer bull, inner single, triple, outer single and double on 20. At
	/// 0.175 up the dart is off the board, and number, multiplier and total are all zero. Right is
	/// 6, down is 3 and left is 11.
	/// </summary>
	[Theory]
	[InlineData(0, 0.003f, 25, 2, GuidePart.x2Mult)]
	[InlineData(0, 0.012f, 25, 1, GuidePart.x1Outer)]
	[InlineData(0, 0.05f, 20, 1, GuidePart.x1Inner)]
	[InlineData(0, 0.103f, 20, 3, GuidePart.x3Mult)]
	[InlineData(0, 0.13f, 20, 1, GuidePart.x1Outer)]
	[InlineData(0, 0.166f, 20, 2, GuidePart.x2Mult)]
	[InlineData(0.103f, 0, 6, 3, GuidePart.x3Mult)]
	[InlineData(0, -0.166f, 3, 2, GuidePart.x2Mult)]
	[InlineData(-0.13f, 0, 11, 1, GuidePart.x1Outer)]
	[InlineData(0.04f, 0.12f, 1, 1, GuidePart.x1Outer)]
	[InlineData(0, 0.175f, 0, 0, GuidePart.None)]
	public void ScoresEachRingBullAndMissByWhereTheDartIs(float x, float y, int number, int multiplier, GuidePart part)
	{
		Dartboard board = Board();
		Dartboard.ScoreInfo score = board.ScoreForPosition(board.centre + new Vector3(x, y, 0), new Dartboard.ScoreInfo());

		Assert.Equal(number, score.hitNumber);
		Assert.Equal(multiplier, score.multiplier);
		Assert.Equal(part, score.hitPart);
		// totalScore is checked as number times multiplier, so a miss totals 0 and the double bull
		// totals 50.
		Assert.Equal(number * multiplier, score.totalScore);
	}

	[Theory]
	[InlineData(17, 3)]
	[InlineData(5, 2)]
	[InlineData(14, 1)]
	[InlineData(25, 1)]
	[InlineData(25, 2)]
	public void FindsAPositionThatScoresTheScoreAskedFor(int number, int multiplier)
	{
		Dartboard board = Board();
		Dartboard.ScoreInfo wanted = new Dartboard.ScoreInfo() { hitNumber = number, multiplier = multiplier };
		// The position found is fed back through ScoreForPosition, so any point inside the wanted
		// segment and ring passes, not only one exact spot.
		Dartboard.ScoreInfo score = board.ScoreForPosition(board.FindPositionForScore(wanted), new Dartboard.ScoreInfo());

		Assert.Equal(number, score.hitNumber);
		Assert.Equal(multiplier, score.multiplier);
	}
}
