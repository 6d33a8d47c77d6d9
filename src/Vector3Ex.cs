using UnityEngine;

public static class Vector3Ex
{
	// The world point as the main camera shows it, on the UI camera's plane at uiPos's depth.
	public static Vector3 MainCameraWorldToUICameraWorld(Vector3 world, Vector3 uiPos)
	{
		Vector3 ui = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(world));
		ui.z = uiPos.z;
		return ui;
	}
}
