/*
 * Starts the game type's match at normal speed whenever enabled.
 */
using UnityEngine;


public class TutorialMatchController : MatchController
{
	void OnEnable()
	{
		Time.timeScale = 1f;
		gameTypeBase.gameObject.SetActive(true);
		gameTypeBase.StartMatch();
	}
}
