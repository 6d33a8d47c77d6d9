/*
 * Reports mouse button 0 as pressed this frame, released this frame, or held.
 */
using UnityEngine;

public static class InputControl
{
	public static bool buttonDown {
		get { return Input.GetMouseButtonDown(0); }
	}

	public static bool buttonUp {
		get { return Input.GetMouseButtonUp(0); }
	}

	public static bool mouseButton {
		get { return Input.GetMouseButton(0); }
	}
}
