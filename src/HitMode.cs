// The int value of a counting mode is the multiplier it needs.
public enum HitMode
{
	Singles = 1,
	Doubles = 2,
	Triples = 3,
	Shanghai
}
