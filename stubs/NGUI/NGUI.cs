// Stand-in for the NGUI user-interface plug-in (not the real plug-in): widgets, labels and sprites without drawing, the UI camera,
// the scale tween and the button message. The renderer's part is a console: a label prints its text when it is shown.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	// Bottom-left, top-left, top-right, bottom-right, around a centred pivot.
	public Vector3[] worldCorners {
		get {
			float x = width * 0.5f, y = height * 0.5f;
			return new Vector3[] {
				transform.TransformPoint(new Vector3(-x, -y, 0)),
				transform.TransformPoint(new Vector3(-x, y, 0)),
				transform.TransformPoint(new Vector3(x, y, 0)),
				transform.TransformPoint(new Vector3(x, -y, 0))
			};
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	string text_ = string.Empty;
	int lastSetFrame = -10;

	// Prints new text, and the same text set again after a frame without it, but not text that is set every frame.
	public string text {
		get { return text_; }
		set {
			bool shownAgain = value != text_ || Time.frameCount > lastSetFrame + 1;
			text_ = value ?? string.Empty;
			lastSetFrame = Time.frameCount;
			if (shownAgain && text_.Length > 0)
				Console.WriteLine(name + ": " + text_);
		}
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera;

	void Awake()
	{
		mainCamera = GetComponent<Camera>();
	}
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration;
	float elapsed;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null)
			tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		transform.localScale = Vector3.Lerp(from, to, t);
		if (t >= 1)
			enabled = false;
	}
}

// Sends the named message to the target when its object is clicked.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName);
	}
}
