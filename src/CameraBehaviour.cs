using UnityEngine;

/// <summary>
/// A camera preset: looks at lookAt from the point from, moved by offset in the board's frame.
/// </summary>
public class CameraBehaviour : MonoBehaviour
{
	public enum CameraPosition
	{
		ShowIntro,
		CloseLookAim,
		CloseLookAim1,
		CloseLookAim2,
		ObserveDartboardCamera,
		ShowScore,
		ShowWin,
		DartFollowCamera
	}

	public CameraPosition cameraPosition;
	public Vector3 offset;
	public Vector3 lookAt;
	public Vector3 from;
	public Quaternion frame = Quaternion.identity;

	public Vector3 position {
		get { return from + frame * offset; }
	}

	public Quaternion rotation {
		get { return lookAt == position ? frame : Quaternion.LookRotation(lookAt - position); }
	}

	public virtual void UpdateTarget()
	{
	}
}
