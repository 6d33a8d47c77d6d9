/*
 * Combinable flags for the rings of a number's guide; Full sets all four.
 */
using System;

[Flags]
public enum GuidePart
{
	None = 0,
	x1Inner = 1,
	x3Mult = 2,
	x1Outer = 4,
	x2Mult = 8,
	Full = x1Inner | x3Mult | x1Outer | x2Mult,
	PartA = x1Inner,
	PartB = x1Outer
}
