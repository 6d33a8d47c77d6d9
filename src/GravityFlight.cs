/*
 * Computes a gravity arc that starts at from and reaches to exactly at timeOfFlight, then gives
 * position and velocity at any time t along it.
 */
using UnityEngine;

/// <summary>
/// A throw under gravity that ends on its hit point after timeOfFlight.
/// </summary>
public class GravityFlight
{
	public Vector3 initialPosition;
	public Vector3 initialVelocity;
	public Vector3 gravity;
	public float timeOfFlight;
	public bool active;
	public float time;

	public void Start(Vector3 from, Vector3 to, float speed, float gravityStrength)
	{
		initialPosition = from;
		gravity = Vector3.down * gravityStrength;
		timeOfFlight = Vector3.Distance(from, to) / speed;
		// Solves to = from + v·T + g·T²/2 for v. For example, from (0,0,0) to (0,0,10) at speed 5
		// with strength 10 gives T 2 and v (0,10,5). Zero distance gives T 0 and zero velocity,
		// which avoids dividing by zero.
		initialVelocity = timeOfFlight > 0 ? (to - from - gravity * (0.5f * timeOfFlight * timeOfFlight)) / timeOfFlight : Vector3.zero;
		time = 0;
		active = true;
	}

	public Vector3 PositionAt(float t)
	{
		return initialPosition + initialVelocity * t + gravity * (0.5f * t * t);
	}

	public Vector3 VelocityAt(float t)
	{
		return initialVelocity + gravity * t;
	}
}
