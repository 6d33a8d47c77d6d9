/*
 * Shows an achievement's name. A button click then reports it and hides the panel if the
 * ShowWithAchivement flags ask for that, and finally calls the SetOnComplete callback.
 */
using System;
using UnityEngine;

/// <summary>
/// The story dialog that hands out an achievement; its button sends OnButtonClick.
/// </summary>
public class StoryDialogController : MonoBehaviour
{
	public GameObject panel;
	public UILabel text;

	GGStoryAchivement achivement;
	bool reportOnComplete;
	bool hideOnComplete;
	Action onComplete;

	public void ShowWithAchivement(GGStoryAchivement achivement, bool reportOnComplete, bool hideOnComplete)
	{
		this.achivement = achivement;
		this.reportOnComplete = reportOnComplete;
		this.hideOnComplete = hideOnComplete;
		panel.SetActive(true);
		text.text = "Achievement: " + achivement.name;
	}

	public void SetOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
	}

	void OnButtonClick()
	{
		// Reporting comes before the callback, so onComplete sees the achievement already marked.
		if (reportOnComplete)
			achivement.ReportAll();
		if (hideOnComplete)
			panel.SetActive(false);
		if (onComplete != null)
			onComplete();
	}
}
