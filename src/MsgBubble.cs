using System;
using UnityEngine;

/// <summary>
/// The narrator's bubble: Read keeps the text up, Show is a small bubble that hides after its duration.
/// </summary>
public class MsgBubble : MonoBehaviour
{
	public UILabel label;

	bool small;

	public void Read(string text)
	{
		Hide();
		gameObject.SetActive(true);
		small = false;
		label.text = text;
	}

	public void Show(string text, Action onDone = null, float duration = 2f)
	{
		Read(text);
		small = true;
		this.WaitAndExecuteAction(duration, () => {
			Hide();
			if (onDone != null)
				onDone();
		});
	}

	public void Hide()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);
	}

	public void HideSmall()
	{
		if (small)
			Hide();
	}
}
