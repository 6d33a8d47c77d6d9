/*
 * Aims a preset at a board point from a given origin, turning its offset by the board's rotation.
 */
using UnityEngine;

public class CloseLookCamera : CameraBehaviour
{
	public void Init(Vector3 position, Vector3 positionFromWhichToOffset, Dartboard dartboard)
	{
		lookAt = position;
		from = positionFromWhichToOffset;
		frame = dartboard.transform.rotation;
	}

	public void Init(Vector3 position, Dartboard dartboard)
	{
		Init(position, position, dartboard);
	}
}
