/*
 * Maps world points to scores and scores back to aim points in the board's local x/y plane.
 * ScoreForPosition picks the ring from the radius and the sector from the angle.
 * FindPositionForScore reverses this, using the sector's centre angle and the middle radius of the
 * chosen ring. ScoreInfo carries the number, multiplier and hit part, and PartName names parts for
 * the guide labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A standard board in its own x/y plane, 20 at the top and the numbers clockwise as the thrower sees them.
/// </summary>
public class Dartboard : MonoBehaviour
{
	public class ScoreInfo
	{
		public int hitNumber;
		public int multiplier;

		/// <summary>
		/// The flag tells an explicitly set None apart from the default. SetScore always sets it,
		/// so a score read off the board keeps its exact ring, such as inner versus outer single.
		/// </summary>
		bool hitPartSet;
		GuidePart hitPart_;

		// Unless set, the part follows the multiplier: both singles, the double or the triple ring.
		public GuidePart hitPart {
			get {
				if (hitPartSet)
					return hitPart_;
				switch (multiplier) {
				case 1: return GuidePart.x1Inner | GuidePart.x1Outer;
				case 2: return GuidePart.x2Mult;
				case 3: return GuidePart.x3Mult;
				default: return GuidePart.None;
				}
			}
			set {
				hitPart_ = value;
				hitPartSet = true;
			}
		}

		public int totalScore {
			// Triple 20 gives 60; the inner bull, stored as 25 x2, gives 50.
			get { return hitNumber * multiplier; }
		}

		public ScoreInfoData GetScoreInfoData()
		{
			// Copies the flag too, so a rebuilt score keeps the same part.
			return new ScoreInfoData() { hitNumber = hitNumber, multiplier = multiplier, hitPartSet = hitPartSet, hitPart_ = hitPart_ };
		}

		public override string ToString()
		{
			return hitNumber + " x" + multiplier + " (" + PartName(hitPart) + ")";
		}
	}

	[Serializable]
	public class Ring
	{
		public float radius;

		public Ring(float radius)
		{
			this.radius = radius;
		}
	}

	// Radii in metres; dartboard is the outer edge of the double ring.
	[Serializable]
	public class BoardSize
	{
		public Ring innerBull = new Ring(0.00635f);
		public Ring outerBull = new Ring(0.0159f);
		public Ring tripleInner = new Ring(0.099f);
		public Ring tripleOuter = new Ring(0.107f);
		public Ring doubleInner = new Ring(0.162f);
		public Ring dartboard = new Ring(0.170f);
	}

	/// <summary>
	/// Exact combinations are named directly. Any other mix is split into single, triple and double
	/// pieces joined by " + ", so x1Outer|x2Mult gives "outer single + double".
	/// </summary>
	public static string PartName(GuidePart part)
	{
		switch (part) {
		case GuidePart.x1Inner: return "inner single";
		case GuidePart.x1Outer: return "outer single";
		case GuidePart.x1Inner | GuidePart.x1Outer: return "single";
		case GuidePart.x2Mult: return "double";
		case GuidePart.x3Mult: return "triple";
		case GuidePart.Full: return "whole";
		case GuidePart.None: return "none";
		}
		List<string> names = new List<string>();
		foreach (GuidePart ring in new GuidePart[] { GuidePart.x1Inner | GuidePart.x1Outer, GuidePart.x3Mult, GuidePart.x2Mult }) {
			if ((part & ring) != 0)
				names.Add(PartName(part & ring));
		}
		return string.Join(" + ", names.ToArray());
	}

	/// <summary>
	/// Clockwise from 20 at index 0, each sector spanning 18 degrees.
	/// </summary>
	public static readonly int[] numbers = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };

	public BoardSize size = new BoardSize();
	public DartboardGuides guides;

	public Vector3 centre {
		get { return transform.position; }
	}

	public static int FindIndexForNumber(int number)
	{
		return Array.IndexOf(numbers, number);
	}

	public ScoreInfo ScoreForDart(Transform dart)
	{
		return ScoreForPosition(dart.position, new ScoreInfo());
	}

	public ScoreInfo ScoreForPosition(Vector3 position, ScoreInfo cache)
	{
		Vector3 local = transform.InverseTransformPoint(position);
		float r = Mathf.Sqrt(local.x * local.x + local.y * local.y);
		// Atan2(x, y) measures from straight up. Adding 369 keeps the angle positive and shifts it
		// half a sector, so index 0 covers -9 to 9 degrees. A point straight to the right gives
		// (90 + 369) / 18 = 25.5, floored to 25, then 25 % 20 = 5, which is 6.
		int index = Mathf.FloorToInt((Mathf.Atan2(local.x, local.y) * Mathf.Rad2Deg + 369f) / 18f) % 20;

		// Rings are tested from the centre outward, and a radius exactly on a boundary counts as
		// the inner ring; r = 0.1 falls between 0.099 and 0.107 and scores a triple.
		if (r <= size.innerBull.radius) {
			SetScore(cache, 25, 2, GuidePart.x2Mult);
		} else if (r <= size.outerBull.radius) {
			SetScore(cache, 25, 1, GuidePart.x1Outer);
		} else if (r <= size.tripleInner.radius) {
			SetScore(cache, numbers[index], 1, GuidePart.x1Inner);
		} else if (r <= size.tripleOuter.radius) {
			SetScore(cache, numbers[index], 3, GuidePart.x3Mult);
		} else if (r <= size.doubleInner.radius) {
			SetScore(cache, numbers[index], 1, GuidePart.x1Outer);
		} else if (r <= size.dartboard.radius) {
			SetScore(cache, numbers[index], 2, GuidePart.x2Mult);
		} else {
			// Anything beyond 0.170 scores 0 x0 with part None.
			SetScore(cache, 0, 0, GuidePart.None);
		}
		return cache;
	}

	static void SetScore(ScoreInfo score, int number, int multiplier, GuidePart part)
	{
		score.hitNumber = number;
		score.multiplier = multiplier;
		score.hitPart = part;
	}

	/// <summary>
	/// The middle of the score's area: a single prefers the outer single; number 0 is a point below the board.
	/// </summary>
	public Vector3 FindPositionForScore(ScoreInfo score)
	{
		// The default is the middle of the outer single band: (0.107 + 0.162) / 2 = 0.1345.
		float r = (size.tripleOuter.radius + size.doubleInner.radius) * 0.5f;
		GuidePart part = score.hitPart;
		if (score.hitNumber == 0) {
			// A score of 0 aims 1.5 times the edge radius (0.255) at 180 degrees, straight below
			// the centre.
			r = size.dartboard.radius * 1.5f;
		} else if (score.hitNumber == 25) {
			r = score.multiplier == 2 ? 0 : (size.innerBull.radius + size.outerBull.radius) * 0.5f;
		} else if ((part & GuidePart.x1Outer) == 0) {
			if ((part & GuidePart.x1Inner) != 0)
				r = (size.outerBull.radius + size.tripleInner.radius) * 0.5f;
			else if ((part & GuidePart.x3Mult) != 0)
				r = (size.tripleInner.radius + size.tripleOuter.radius) * 0.5f;
			else if ((part & GuidePart.x2Mult) != 0)
				r = (size.doubleInner.radius + size.dartboard.radius) * 0.5f;
		}
		float angle = (score.hitNumber == 0 ? 180f : FindIndexForNumber(score.hitNumber) * 18f) * Mathf.Deg2Rad;
		// Sin for x and cos for y match the Atan2(x, y) used in scoring, so the point scores back
		// as asked: triple 20 gives local (0, 0.103, 0), which scores 20 x3.
		return transform.TransformPoint(new Vector3(Mathf.Sin(angle) * r, Mathf.Cos(angle) * r, 0));
	}
}
