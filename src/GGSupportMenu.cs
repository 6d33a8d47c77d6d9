/*
 * Logs the rating provider and opens the given store link through Application.OpenURL.
 */
using UnityEngine;

public class GGSupportMenu : BehaviourSingleton<GGSupportMenu>
{
	public void OpenStoreUrl(string url, ConfigBase.RateProvider provider)
	{
		Debug.Log("Store link for " + provider);
		Application.OpenURL(url);
	}
}
