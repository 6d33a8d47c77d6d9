using UnityEngine;

public static class MathEx
{
	// Smooth ease in and out of t, clamped to 0..1.
	public static float Hermite(this float t)
	{
		t = Mathf.Clamp01(t);
		return t * t * (3 - 2 * t);
	}
}
