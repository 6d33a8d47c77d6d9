/*
 * Shows a cricket-darts closing board in which each HitsScoredOnNumber row tracks the hits on one
 * board number as a mark and a background colour. Awake hides the object once through Init. Show
 * reactivates it, refreshes every row and shrinks the container horizontally to at most 40% of the
 * screen width. Callers pass hitsToClose on every call, and lookups use the first row whose
 * hitNumber matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CricketScoreboard : MonoBehaviour {
	public UIWidget container;

	[Serializable]
	public class HitsScoredOnNumber
	{
		public UILabel hitLabel;
		public UISprite bck;

		public int hitNumber;

		private int currentHits;

		public bool isClosed(int hitsToClose) 
		{
			return this.currentHits >= hitsToClose;
		}

		public void Init()
		{
			UpdateBckColorForScore();
			hitLabel.text = ScoreToString(currentHits);
		}

		/// <summary>
		/// Marks build up per hit: one hit shows a backslash, two show "X" and three show "0". Zero
		/// hits, or any other count, shows nothing.
		/// </summary>
		protected string ScoreToString(int currentHits)
		{
			switch (currentHits)
			{
			case 1:
				return "\\";
			case 2:
				return "X";
			case 3: 
				return "0";
			default:
				return string.Empty;
			}
		}

		public void UpdateCloseScore(int scoreForHit, int hitsToClose)
		{
			this.currentHits += scoreForHit;
			// The clamp keeps the count within its cases. For example, a treble on 2 hits with
			// hitsToClose 3 would make 5 and is cut back to 3.
			if (this.currentHits > hitsToClose)
			{
				this.currentHits = hitsToClose;
			}
			UITools.ChangeText(hitLabel, ScoreToString(this.currentHits));
			UpdateBckColorForScore();
		}

		public void UpdateBckColorForScore()
		{
			Color color = bck.color;
			// Only the RGB changes and the sprite's own alpha is kept. A count outside 0 to 3
			// leaves the current colour.
			float alpha = color.a;

			switch (currentHits)
			{
			case 0:
				color = Color.white;
				break;
			case 1:
				color = Color.blue;
				break;
			case 2:
				color = Color.yellow;
				break;
			case 3: 
				color = Color.green;
				break;
			default:
				break;
			}
			color.a = alpha;

			this.bck.color = color;
		}

		public int HitsToClose(int hitsToClose)
		{
			return hitsToClose - currentHits;
		}
	}

	public List<HitsScoredOnNumber> hitsNumbers = new List<HitsScoredOnNumber>();

	protected bool initialized_ = false;

	public void Init()
	{
		if (initialized_) {
			return;
		}

		gameObject.SetActive(false);
		initialized_ = true;
	}

	public void Awake()
	{
		Init();
	}

	public void Show()
	{
		Init();

		gameObject.SetActive(true);

		foreach (var item in hitsNumbers) 
		{
			item.Init();
		}

		ScaleToFitInPixels(Screen.width * 0.4f);
	}

	protected void ScaleToFitInPixels(float widthPixels)
	{
		Vector3[] corners = container.worldCorners;
		Vector3 leftCorner = UICamera.mainCamera.WorldToScreenPoint(corners[1]);
		Vector3 rightCorner = UICamera.mainCamera.WorldToScreenPoint(corners[2]);
		// Dividing by the current x scale gives the unscaled width, so repeated calls don't
		// compound. For example, 800 px at scale 0.5 is 1600 unscaled, and a target of 640 px
		// gives scale 0.4. The scale is never above 1.
		float sizeInPixels = Mathf.Abs(leftCorner.x - rightCorner.x) / container.cachedTransform.localScale.x;
		
		float scale = Mathf.Min(1, widthPixels / sizeInPixels);
		
		container.cachedTransform.localScale = new Vector3(scale, 1, 1);
	}

	public void UpdateCricketCloseScore(Dartboard.ScoreInfo info, int hitsToClose)
	{
		foreach (var item in hitsNumbers) 
		{
			if (item.hitNumber == info.hitNumber)
			{
				item.UpdateCloseScore(info.multiplier, hitsToClose);
				return;
			}
		}
	}

	public bool IsNumberClosed(int numberHit, int hitsToClose)
	{
		foreach (var item in hitsNumbers)
		{
			if (item.hitNumber == numberHit)
			{
				return item.isClosed(hitsToClose);
			}
		}
		return false;
	}

	public int HitsToCloseNumber(int numberHit, int hitsToClose)
	{
		foreach (var item in hitsNumbers)
		{
			if (item.hitNumber == numberHit)
			{
				return item.HitsToClose(hitsToClose);
			}
		}
		// -1 means no row tracks that number. IsNumberClosed reports false for the same case.
		return -1;
	}
}
