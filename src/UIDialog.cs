using System;
using UnityEngine;

/// <summary>
/// A yes/no dialog; each button is named by its label and sends OnYes or OnNo.
/// </summary>
public class UIDialog : BehaviourSingleton<UIDialog>
{
	public GameObject panel;
	public UILabel title;
	public UILabel text;
	public UILabel yesLabel;
	public UILabel noLabel;

	Action<bool> onDone;

	public void ShowYesNo(string title, string text, string yes, string no, Action<bool> onDone)
	{
		this.onDone = onDone;
		yesLabel.gameObject.name = yes;
		noLabel.gameObject.name = no;
		NavigationManager.instance.Push(panel);
		this.title.text = title;
		this.text.text = text;
		yesLabel.text = yes;
		noLabel.text = no;
	}

	void OnYes()
	{
		onDone(true);
	}

	void OnNo()
	{
		onDone(false);
	}
}
