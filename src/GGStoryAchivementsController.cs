/*
 * Holds the story achievements, starting with the tutorial one; reporting an achievement only
 * marks it and logs its name.
 */
using System.Collections.Generic;
using UnityEngine;

public class GGStoryAchivement
{
	public string name;
	public bool reported;

	public void ReportAll()
	{
		reported = true;
		Debug.Log("Achievement reported: " + name);
	}
}

public class GGStoryAchivementsController : BehaviourSingleton<GGStoryAchivementsController>
{
	public List<GGStoryAchivement> achivements = new List<GGStoryAchivement>() {
		new GGStoryAchivement() { name = "Tutorial" }
	};
}
