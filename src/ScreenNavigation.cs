/*
 * Loads the main menu scene named by mainScene.
 */
using UnityEngine;

public class ScreenNavigation : BehaviourSingleton<ScreenNavigation>
{
	public const string mainScene = "MainMenu";

	public void LoadMain(bool showLoading)
	{
		Application.LoadLevel(mainScene);
	}
}
