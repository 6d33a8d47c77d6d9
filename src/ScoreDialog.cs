/*
 * Shows a header and message for a set time, then hides itself and calls onDone.
 */
using System;
using UnityEngine;

public class ScoreDialog : MonoBehaviour
{
	public UILabel header;
	public UILabel label;

	public void Show(ScoreBoard scoreBoard, string header, string label, float duration, Action onDone)
	{
		this.header.color = scoreBoard.name.color;
		ShowMsg(header, label, duration, onDone);
	}

	public void ShowMsg(string header, string label, float duration, Action onDone)
	{
		gameObject.SetActive(true);
		// A new message cancels the running timer, so the previous message's onDone never runs.
		StopAllCoroutines();
		this.header.text = header;
		this.label.text = label;
		this.WaitAndExecuteAction(duration, () => {
			gameObject.SetActive(false);
			if (onDone != null)
				onDone();
		});
	}
}
