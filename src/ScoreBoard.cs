/*
 * Serializable, so MatchUI's list of these is filled in the Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreBoard
{
	public GameObject panel;
	public UILabel name;
	public UILabel score;
}
