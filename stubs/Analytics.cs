// Stand-in for the analytics service (not rebuilt): records and prints each event it is told.
using System.Collections.Generic;
using UnityEngine;

public class Analytics : BehaviourSingleton<Analytics>
{
	public List<string> events = new List<string>();

	void Report(string text)
	{
		events.Add(text);
		Debug.Log("Analytics: " + text);
	}

	public void TutorialStarted()
	{
		Report("TutorialStarted");
	}

	public void ReportTutorialStepComplete(string step, int tries)
	{
		Report("TutorialStepComplete " + step + " tries " + tries);
	}

	public void ReportTutorialComplete()
	{
		Report("TutorialComplete");
	}

	public void ReportTutorialSkip()
	{
		Report("TutorialSkip");
	}
}
