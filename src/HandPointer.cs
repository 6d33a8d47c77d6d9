/*
 * Shows, hides and animates the demo hand; ChangeHeight restarts a coroutine that moves height
 * between two values over a duration.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The demo finger: height 1 is lifted, 0 touches the screen.
/// </summary>
public class HandPointer : MonoBehaviour
{
	public UILabel nameLabel;
	public float height;

	public void Show(float height)
	{
		gameObject.SetActive(true);
		this.height = height;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ChangeHeight(float from, float to, float duration)
	{
		// The end value is set first, so an inactive hand, which cannot start a coroutine, still
		// ends at the target height.
		height = to;
		if (!gameObject.activeInHierarchy)
			return;
		// Stops any earlier change, so only the newest one drives the height.
		StopAllCoroutines();
		StartCoroutine(DoChangeHeight(from, to, duration));
	}

	IEnumerator DoChangeHeight(float from, float to, float duration)
	{
		// A duration of 0 or less skips the loop and sets the end height at once; otherwise the
		// first step sets the from value.
		for (float time = 0; time < duration; time += Time.deltaTime) {
			height = Mathf.Lerp(from, to, time / duration);
			yield return null;
		}
		height = to;
	}

	public void SetNameDisplay(string name, int flag)
	{
		nameLabel.text = name;
	}
}
