/*
 * Shows or hides the guide sprite and its labels, and writes target lists into one label. Counted
 * blinks run as a coroutine that changes only the sprite's alpha, while steady blinking is left to
 * the Blink component. Showing or hiding the guide first turns off any steady blink.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Highlights a part of the board. The guide sprite carries a Blink for the steady blink; its label names the part shown.
/// </summary>
public class DartboardGuides : MonoBehaviour
{
	public UISprite guide;
	public UILabel guideLabel;
	public UILabel numbersLabel;
	public UILabel label;
	public GameObject arrow;
	public GameObject doubleIn;
	public Color normalColor = Color.yellow;

	Blink blink {
		// Fetched on each use, so the guide object must carry a Blink, which DartsScene adds.
		get { return guide.GetComponent<Blink>(); }
	}

	public void ShowGuide(int number, GuidePart part)
	{
		blink.enabled = false;
		guide.gameObject.SetActive(true);
		// Resetting to normalColor also restores full alpha after an interrupted counted blink.
		guide.color = normalColor;
		guideLabel.text = number + " " + Dartboard.PartName(part);
	}

	public void HideGuide()
	{
		blink.enabled = false;
		guide.gameObject.SetActive(false);
		arrow.SetActive(false);
		label.gameObject.SetActive(false);
		doubleIn.SetActive(false);
	}

	public void SetGuideColor(Color colour)
	{
		guide.color = colour;
	}

	public void StartBlinking()
	{
		blink.enabled = true;
	}

	/// <summary>
	/// Each blink spends half the interval at alpha 0 and half at 1, so BlinkXTimes(0.4, 3) takes
	/// 1.2 seconds before onDone. A fractional count rounds up: 1.5 gives two blinks.
	/// </summary>
	public void BlinkXTimes(float interval, float times, Action onDone = null)
	{
		StartCoroutine(DoBlink(interval, times, onDone));
	}

	public void BlinkOnce(float duration, Action onDone)
	{
		BlinkXTimes(duration, 1, onDone);
	}

	IEnumerator DoBlink(float interval, float times, Action onDone)
	{
		for (int i = 0; i < times; i++) {
			SetAlpha(0);
			yield return new WaitForSeconds(interval * 0.5f);
			SetAlpha(1);
			yield return new WaitForSeconds(interval * 0.5f);
		}
		if (onDone != null)
			onDone();
	}

	void SetAlpha(float alpha)
	{
		// Only the alpha changes; the colour set by SetGuideColor or ShowGuide stays.
		Color colour = guide.color;
		colour.a = alpha;
		guide.color = colour;
	}

	public void ShowListOfNumbers(List<Dartboard.ScoreInfo> list)
	{
		ShowListOfNumbers(list, normalColor);
	}

	public void ShowListOfNumbers(List<Dartboard.ScoreInfo> list, Color colour)
	{
		// Each entry is the number and its part name: 20 x3 and 25 x2 give "20 triple, 25 double".
		List<string> names = new List<string>();
		foreach (Dartboard.ScoreInfo score in list)
			names.Add(score.hitNumber + " " + Dartboard.PartName(score.hitPart));
		numbersLabel.color = colour;
		numbersLabel.text = string.Join(", ", names.ToArray());
	}

	public void ShowArrow(int number, GuidePart part)
	{
		arrow.SetActive(true);
	}

	public void ShowLabel(int number, GuidePart part, string text)
	{
		label.gameObject.SetActive(true);
		label.text = text;
	}

	public void SetActiveDoubleIn(bool active)
	{
		doubleIn.SetActive(active);
	}
}
