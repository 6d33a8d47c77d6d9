/*
 * Runs the darts tutorial as a one-player game type in stages: a first throw anywhere, then a list
 * of whole-number targets. StartMatch frames the camera and starts the first round. Each
 * DartLanded scores the dart, colours and blinks the board guide green or red, and after a short
 * wait either advances to the next target or retries the current one. numbersListToFollow,
 * currentNumbersListIndex and tries carry progress between throws. Finishing the list, or choosing
 * the skip from the Escape dialog, saves that the tutorial was shown and loads the main screen.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(StoryDialogController))]
public class TutorialGameType : GameTypeBase
{
	public StoryDialogController talkingLayer;

	/// <summary>
	/// One tutorial target. It holds the score to hit, the praise text shown on a hit, whether
	/// arrows point at it, the aim difficulty given to the human, and how many misses come before
	/// the throw tutorial is shown again.
	/// </summary>
	public class NumberToHitInfo
	{
		public Dartboard.ScoreInfo score;
		public string text;
		public bool showArrows;
		public float difficulty;
		public bool showDartLandsHere = true;
		public int tutorialAfterTries = 3;
	}

	NumberToHitInfo[] numbersListToFollow;
	int currentNumbersListIndex;

	protected int tries = 0;
	protected bool isComplete = false;

	/// <summary>
	/// The targets are worked through in order. currentNumbersListIndex only moves forward on a
	/// correct hit.
	/// </summary>
	protected NumberToHitInfo[] wholeNumbersToHit = new NumberToHitInfo[] {
		new NumberToHitInfo(){score = new Dartboard.ScoreInfo{hitNumber = 18, hitPart = GuidePart.Full, multiplier = 1}, text = "Good", showArrows = true, tutorialAfterTries = 2},
		new NumberToHitInfo(){score = new Dartboard.ScoreInfo{hitNumber = 6, hitPart = GuidePart.Full, multiplier = 1}, text = "Great!", difficulty = 0.2f, tutorialAfterTries = 3},
		new NumberToHitInfo(){score = new Dartboard.ScoreInfo{hitNumber = 3, hitPart = GuidePart.Full, multiplier = 1}, text = "Awesome!", difficulty = 0.5f, tutorialAfterTries = 4},
		new NumberToHitInfo(){score = new Dartboard.ScoreInfo{hitNumber = 11, hitPart = GuidePart.x1Outer, multiplier = 1}, text = "Splendid!", difficulty = 0.6f, tutorialAfterTries = 5},
	};

	protected NumberToHitInfo[] doubleNumbersToHit = new NumberToHitInfo[] {
		new NumberToHitInfo(){score = new Dartboard.ScoreInfo{hitNumber = 20, hitPart = GuidePart.x2Mult, multiplier = 2}, text = "Hooray!", showArrows = true},
	};

	void StartNumbersList(NumberToHitInfo[] numbersListToFollow)
	{
		this.numbersListToFollow = numbersListToFollow;
		currentNumbersListIndex = 0;
		tries = 0;
	}

	protected enum TutorialPart
	{
		ThrowDart,
		HitWholeNumbers,
		HitDouble
	}

	TutorialPart currentTutorialPart;

	protected HumanPlayer human_;
	public HumanPlayer human
	{
		get
		{
			if (human_ == null)
			{
				// The result is cached on first use. Player 0 is taken as the human, and the cast
				// gives null if that player is not a HumanPlayer.
				human_ = match.GetPlayer(0) as HumanPlayer;
			}
			return human_;
		}
	}

	public override void StartMatch()
	{
		// The camera snaps to 2 units behind the human's aim point before the close-look intro
		// camera takes over.
		Vector3 target = human.transform.position + human.camOffset;
		Vector3 from = target + Vector3.back * 2;
		float fov = (match.ui.cameraController.GetComponent<Camera>().fieldOfView);
		match.ui.cameraController.SetTargetInstant(from, Quaternion.identity, fov);
		
		ui.dartboard.guides.HideGuide();
		ui.singlePlayerUI.SetActive(false);

		human.difficultyMult = 0; // make him good at that

		human.scaleDownAim = true;

		ShowIntroCam();

		// The intro line is read first, and 3 seconds later the first round starts with the throw
		// tutorial switched on.
		this.WaitAndExecuteAction(0, () =>
		{
			match.ui.msgBubble.Read("Let me see how to play this game!");
			this.WaitAndExecuteAction(3f, () =>
			{
				this.WaitAndExecuteAction(0, () =>
				{
					human.throwTutorial = true;
					match.StartNewRound();
					human.StartAimTutorial();
				});
			});
		});

		Analytics.instance.TutorialStarted();
	}

	void ShowIntroCam()
	{
		Vector3 myHumanAimPosition = human.transform.position + human.camOffset;

		Vector3 lookAt = myHumanAimPosition;
		lookAt.z = 0;

		ShowDartsOnCam(CameraBehaviour.CameraPosition.ShowIntro, lookAt, myHumanAimPosition);
	}

	void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos)
	{
		// Uses the last dart thrown this round. The index is clamped, so with no darts thrown it
		// falls back to index 0; at least one dart must exist.
		Dart dart = match.GetAllDarts()[Mathf.Clamp(match.DartsThrownThisRound() - 1, 0, match.GetAllDarts().Count - 1)];
		ShowDartsOnCam(camPos, dart.transform.position, dart.transform.position);
	}

	void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos, Vector3 position, Vector3 positionFromWhichToOffset)
	{
		var introCam = CameraSettings.instance.GetCamera(camPos) as CloseLookCamera;
		introCam.Init(position, positionFromWhichToOffset, match.ui.dartboard);
		match.ui.cameraController.SetCameraBehaviour(introCam, false);
	}

	void ShowIntro(float duration, System.Action callback)
	{
		StopAllCoroutines();
		StartCoroutine(DoShowIntro(duration, callback));
	}

	IEnumerator DoShowIntro(float duration, System.Action callback)
	{
		Vector3 target = human.transform.position + human.camOffset;
		Vector3 from = target + Vector3.back * 2;
		float time = 0;
		float fov = (match.ui.cameraController.GetComponent<Camera>().fieldOfView);
		match.ui.cameraController.SetTargetInstant(from, Quaternion.identity, fov);
		// The camera target moves from 2 units behind the aim point onto it over duration seconds
		// and is re-set every frame. The callback runs once time passes duration.
		while (time <= duration)
		{
			time += Time.deltaTime;
			Vector3 pos = Vector3.Lerp(from, target, (time / duration).Hermite());
			match.ui.cameraController.SetTarget(pos, Quaternion.identity, fov);
			yield return null;
		}

		if (callback != null)
			callback();
	}

	public override void DartLanded(Dart dart, Dartboard dartboard, PlayerBase player)
	{
		var scoreInfo = dartboard.ScoreForDart(dart.transform);
		float waitTime = 0;
		bool hitRightPart = false;
		// A hitNumber of 0 counts as off the board: no guide or label is shown, and the follow-up
		// runs with no wait.
		if (scoreInfo.hitNumber != 0)
		{
			if (currentTutorialPart == TutorialPart.ThrowDart) // you can hit whole board on the first tutorial part
			{
				scoreInfo.hitPart = GuidePart.Full;
			}

			if (currentTutorialPart != TutorialPart.ThrowDart) // normal logic, but we use it for second part to show "close" message
			{
				var nextNumberToHit = GetCurrentGuideFromNumbersList();
				var scoreToHit = nextNumberToHit.score;
				// A hit counts only when the number matches and every flag of the landed part is
				// also in the target's part flags.
				hitRightPart = scoreToHit.hitNumber == scoreInfo.hitNumber && (scoreToHit.hitPart & scoreInfo.hitPart) == scoreInfo.hitPart;
				if (scoreToHit.hitPart == GuidePart.Full) // if we are hitting number based on whole, there is no need to care where on the num we were
				{
					scoreInfo.hitPart = GuidePart.Full;
				}

				string message = hitRightPart ? nextNumberToHit.text : GGFormat.RandomFrom("Close", "Miss", "Almost");
				ui.moveLabel.ShowOnPosition(message, dart.transform.position);
			}
			dartboard.guides.ShowGuide(scoreInfo.hitNumber, scoreInfo.hitPart);
			if (currentTutorialPart == TutorialPart.ThrowDart || hitRightPart)
			{
				dartboard.guides.SetGuideColor(Color.green);
			}
			else
			{
				dartboard.guides.SetGuideColor(Color.red);
			}
			dartboard.guides.BlinkXTimes(0.25f, 2);
			waitTime = 0.5f;
		}

		// After a board hit, the follow-up waits half a second so the guide blink shows first.
		this.WaitAndExecuteAction(waitTime, () =>
		{
			if (currentTutorialPart == TutorialPart.ThrowDart)
			{
				// In the ThrowDart stage any landing, even off the board, moves on to the
				// whole-number targets.
				bool hitRightPart_ = true;
				if (hitRightPart_)
				{
					currentTutorialPart = TutorialPart.HitWholeNumbers;
					ui.msgBubble.Show("Got it! Now let's hit some targets!");
					
					StartNumbersList(wholeNumbersToHit);
					ShowGuideOnNumbersList(1);

					Analytics.instance.ReportTutorialStepComplete(TutorialPart.HitWholeNumbers.ToString(), tries);
					tries = 0;
				}
				else
				{
					tries++;

					ui.dartboard.guides.HideGuide();
					match.StartNewRound();
				}
			}
			else
			{
				var nextNumberToHit = GetCurrentGuideFromNumbersList();

				if (hitRightPart)
				{
					Analytics.instance.ReportTutorialStepComplete(nextNumberToHit.score.hitNumber + "x" + nextNumberToHit.score.multiplier, tries);
					tries = 0;
					currentNumbersListIndex++;
				}
				else
				{
					tries++;
				}

				// Completion is checked after advancing. With four whole-number targets, the
				// fourth correct hit makes the index 4 and ends the tutorial.
				isComplete = currentNumbersListIndex >= numbersListToFollow.Length;
				if (isComplete)
				{
					human.throwTutorial = false;

					human.StopTutorial();
					ShowDartsOnCam(CameraBehaviour.CameraPosition.ShowWin, dart.transform.position, dart.transform.position);
					// Once the bubble closes, the screen is popped and the first achievement is
					// shown. When that dialog completes, shownTutorial is saved, completion is
					// reported and the main screen loads.
					ui.msgBubble.Show("Got It!", () => {
						this.WaitAndExecuteAction(0.25f, () => {
							ui.msgBubble.Hide();
							NavigationManager.instance.Pop();
							talkingLayer.ShowWithAchivement(GGStoryAchivementsController.instance.achivements[0], true, true);

							talkingLayer.SetOnComplete(() => {
								GGPlayerSettings.instance.Model.shownTutorial = true;
								GGPlayerSettings.instance.Save();
								Analytics.instance.ReportTutorialComplete();
								ScreenNavigation.instance.LoadMain(false);
							});
						});
					});
				}
				else
				{
					if (hitRightPart)
					{
						ui.msgBubble.Show(nextNumberToHit.text, null, 4f);
					}
					else
					{
						ui.msgBubble.Show(GGFormat.RandomFrom("Close!", "Almost"), null, 3f);
					}
					// The same target stays current after a miss, and tries keeps counting toward
					// its throw-hint threshold.
					ShowGuideOnNumbersList(1);
				}
			}
		});
	}

	void ShowGuideOnNumbersList(float durationToWait)
	{
		NumberToHitInfo numListItem = GetCurrentGuideFromNumbersList();

		// The difficulty and the "lands here" hint are set right away. The guide, and arrows if
		// the target has them, appear after durationToWait, and the new round starts only once the
		// first blink ends.
		human.difficultyMult = numListItem.difficulty;
		human.showDartWillLandHereMessage = numListItem.showDartLandsHere;

		var guide = numListItem.score;
		var dartboard = ui.dartboard;

		human.aimForScore = numListItem.score;

		this.WaitAndExecuteAction(durationToWait, () => {
			dartboard.guides.ShowGuide(guide.hitNumber, guide.hitPart);
			if (numListItem.showArrows)
			{
				dartboard.guides.ShowArrow(guide.hitNumber, guide.hitPart);
			}
			dartboard.guides.BlinkOnce(0.25f, () => {
				dartboard.guides.StartBlinking();
				match.StartNewRound();

				// The throw hint shows once the misses on this target reach its threshold. For
				// example, the 18 target with a threshold of 2 shows it from the third attempt.
				if (numListItem.tutorialAfterTries <= tries) {
					human.StartThrowTutorial(delay: 2);
				}
			});
		});
	}

	public NumberToHitInfo GetCurrentGuideFromNumbersList()
	{
		// Before any list starts, this returns a blank entry with a default score. After the list
		// ends, the clamp keeps returning the last target.
		if (numbersListToFollow == null) {
			return new NumberToHitInfo() {score = new Dartboard.ScoreInfo(), text = string.Empty};
		}

		return numbersListToFollow[Mathf.Clamp (currentNumbersListIndex, 0, numbersListToFollow.Length - 1)];
	}

	public override int NumberOfPlayers()
	{
		return 1;
	}

	public override Dartboard.ScoreInfo CurrentTargetScore(int playerTag)
	{
		if (numbersListToFollow == null) {
			// Null means there is no target yet during the ThrowDart stage.
			return null;
		}

		return GetCurrentGuideFromNumbersList().score;
	}

	void Update()
	{
		if (isComplete) {
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			// The dialog is popped whatever the choice. A false result reports the first
			// achievement, marks the tutorial shown and loads the main screen.
			UIDialog.instance.ShowYesNo("Skip Tutorial?", "Do you really want to skip tutorial?", "Continue", "Skip", (bool success) => {
				bool cancel = !success;
				NavigationManager.instance.Pop();
				
				if (cancel) {
					GGStoryAchivementsController.instance.achivements[0].ReportAll();
					
					GGPlayerSettings.instance.Model.shownTutorial = true;
					GGPlayerSettings.instance.Save();
					Analytics.instance.ReportTutorialSkip();
					ScreenNavigation.instance.LoadMain(false);
				}
			});
		}
	}

	public override void TimeForTurnRanOut()
	{

	}
}
