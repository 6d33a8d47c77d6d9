// Stand-in for the ad service (not rebuilt): records and prints each ad click it is told.
using System.Collections.Generic;
using ProtoModels;
using UnityEngine;

public class AdBundle : MonoBehaviour
{
	public List<AdConfigModel> clicks = new List<AdConfigModel>();

	public void ReportAdClick(AdConfigModel model)
	{
		clicks.Add(model);
		Debug.Log("Ad click: " + model.actionLink);
	}
}
