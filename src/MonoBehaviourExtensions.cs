/*
 * Runs an action once after some seconds of scaled time, as a coroutine of the behaviour, so
 * StopAllCoroutines on it cancels the action.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
	public static Coroutine WaitAndExecuteAction(this MonoBehaviour behaviour, float seconds, Action action)
	{
		return behaviour.StartCoroutine(WaitAndExecute(seconds, action));
	}

	static IEnumerator WaitAndExecute(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
