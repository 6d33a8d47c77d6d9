/*
 * Holds the camera presets and returns the first one set for a position, or null if there is none.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraSettings : BehaviourSingleton<CameraSettings>
{
	public List<CameraBehaviour> cameras = new List<CameraBehaviour>();

	public CameraBehaviour GetCamera(CameraBehaviour.CameraPosition position)
	{
		return cameras.Find(c => c.cameraPosition == position);
	}
}
