using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dialogs shown, in order; Pop hides the top one.
/// </summary>
public class NavigationManager : BehaviourSingleton<NavigationManager>
{
	List<GameObject> shown = new List<GameObject>();

	public void Push(GameObject dialog)
	{
		shown.Add(dialog);
		dialog.SetActive(true);
	}

	public void Pop()
	{
		if (shown.Count == 0)
			return;
		shown[shown.Count - 1].SetActive(false);
		shown.RemoveAt(shown.Count - 1);
	}
}
