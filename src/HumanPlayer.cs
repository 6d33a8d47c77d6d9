/*
 * Turns a human's touch or mouse input into dart throws and runs tutorial demos that drive the
 * same aiming code. While the button is held, Update projects the touch onto a plane through the
 * dart holder to place the dart. It then projects the dart tip onto the board plane to get aimPos.
 * Two markers are wobbled by an offsetTime phase that grows each frame at a rate set by difficulty
 * caps, player level and finger speed. On release Update chooses one of three outcomes: a flick
 * throw built from an acceleration snapshot, a plain throw at the wobbled marker2, or a cancel if
 * the hold was too short. The tutorial coroutines share aimPos, the markers and the flags
 * disableThrow, disableRelease and showingTutorial with Update, and StopTutorial or
 * StopAllCoroutines ends them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HumanPlayer : PlayerBase {
	/// <summary>
	/// One timestamped sample; a time of zero marks it empty, so fields are cleared by setting time
	/// to 0. prevSpeed and peekAccel keep a scalar speed or acceleration in pos.y rather than a
	/// position.
	/// </summary>
	protected struct MousePoint {
		public Vector3 pos;
		public float time;
		public float offsetTime;
		public bool isValid {
			get { return time > 0; }
		}
	}

	/// <summary>
	/// Upper cap on the wobble rate; Update uses the smaller of this and baseDifficultyMult times
	/// the match parameter.
	/// </summary>
	protected float difficultyMult_ = 1.0f;
	public float difficultyMult {
		get {
			return difficultyMult_;
		}
		set {
			difficultyMult_ = value;
		}
	}

	/// <summary>
	/// Product of the difficultyMult of every equipped dart part's look, rebuilt in Init; for
	/// example, looks of 0.9 and 1.2 give 1.08.
	/// </summary>
	protected float baseDifficultyMult = 1.0f;

	public bool throwTutorial = false;

	private float takeUpDuration = 0.25f;
	public Vector3 takeDartLocalPos = Vector3.up * 0.07f;

	public Transform dartHolder;
	public Transform marker;
	public Transform marker2;

	/// <summary>
	/// Both planes face along the board's forward axis: dartPlane passes through the dart holder
	/// and is where the dart sits, while aimPlane passes through the board and is where the aim
	/// lands.
	/// </summary>
	protected Plane dartPlane;
	protected Plane aimPlane;

	protected bool mouseDown = false;

	protected float distance = 0;
	protected float speed = 0;
	protected int updatesSinceStill = 0;

	protected MousePoint prevPoint;

	/// <summary>
	/// Accumulates only in Update while a dart is held and is reset when a dart is taken.
	/// offsetTime is the wobble phase and advances only on held frames.
	/// </summary>
	protected float time;
	protected float offsetTime;
	/// <summary>
	/// Rate at which offsetTime advances per second; it is recomputed on every held frame and also
	/// reported by GetPointingPosition.
	/// </summary>
	protected float offsetTimeDeltaMult = 0;

	protected Camera cam;

	protected Vector3 aimPos;

	Vector3 origSliderScale;

	int tutorialHitNumber = 20;
	
	protected bool showingTutorial = false;
	public bool disableThrow = false;

	public float aimPosDisplaceStrength = 1;

	/// <summary>
	/// prevSpeed holds last frame's vertical aim speed, keepAccel holds the aim position where an
	/// upward flick began, and peekAccel holds the largest acceleration seen since then.
	/// </summary>
	Vector3 prevAimPos;
	MousePoint prevSpeed;
	MousePoint keepAccel;
	MousePoint peekAccel;
	
	/// <summary>
	/// dartHolder must be assigned before this runs, because dartPlane is built from its position.
	/// </summary>
	public override void Init(MatchController match, int playerIndex) {
		base.Init(match, playerIndex);

		cam = match.ui.cameraController.GetComponent<Camera>();
		
		Transform dartboardTransform = match.ui.dartboard.transform;
		aimPlane = new Plane(dartboardTransform.forward, dartboardTransform.position);
		dartPlane = new Plane(dartboardTransform.forward, dartHolder.position);

		marker.gameObject.SetActive(false);
		marker2.gameObject.SetActive(false);

		baseDifficultyMult = 1.0f;
		foreach(DartModelConfig.DartPart dartPart in DartModelConfig.instance.dartModels) {
			DartModelConfig.ModelLook look = dartPart.GetLook(GGPlayerSettings.instance.DartPropertyForType(dartPart.type).activeIndex);
			baseDifficultyMult *= look.difficultyMult;
		}
	}
	

	public override void OnStartTurn() {
		marker2.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stops the camera follow that ReleaseDart starts, and hides both markers.
	/// </summary>
	public override void OnEndTurn() {
		match.ui.cameraController.StopFollowing();

		marker.gameObject.SetActive(false);
		marker2.gameObject.SetActive(false);
	}
	
	public override void OnDartHit(Dart dart) {
	}

	private float takeUpTime = 0;
	private bool takeUpDart = false;

	Vector3 fromLocal;
	Vector3 toLocal;
	/// <summary>
	/// Parents the dart to the holder at takeDartLocalPos and clears the sample, timer and speed
	/// state so no motion carries over from the last dart. It then centres both markers on the
	/// board and dims every other dart to 0.7 alpha.
	/// </summary>
	public override void OnTakeDart(Dart dart) {
		marker.gameObject.SetActive(true);

		match.ui.target.Hide();

		base.OnTakeDart(dart);
		prevPoint = new MousePoint();
		dart.transform.parent = dartHolder;
		dart.transform.localRotation = Quaternion.identity;
		dart.transform.localPosition = takeDartLocalPos;
		
		time = 0;

		fromLocal = Vector3.down * 0.4f;
		toLocal = Vector3.down * 0.35f;


		takeUpDart = false;
		takeUpTime = 0;

		distance = speed = 0;

		CameraController cameraController = match.ui.cameraController;
		cameraController.SetTarget(transform.position + camOffset, Quaternion.LookRotation(Vector3.forward), cameraController.GetComponent<Camera>().fieldOfView, 5);

		marker.transform.position = match.ui.dartboard.centre;
		marker2.transform.position = match.ui.dartboard.centre;

		foreach(Dart otherDart in match.GetAllDarts()) {
			otherDart.SetAlpha(0.7f);
		}
		dart.SetAlpha(1);
	}
	
	/// <summary>
	/// Runs from Update each frame and turns the dart 90 degrees about forward over takeUpDuration,
	/// then clears the flag. For example, at 0.125 s normTime is 0.5, which gives 45 degrees.
	/// </summary>
	public void UpdateTakeUpDart() {
		if(!takeUpDart) {
			return;
		}

		takeUpTime += Time.deltaTime;
		float normTime = takeUpTime / takeUpDuration;

		dart.myTransform.localPosition = Vector3.Lerp(fromLocal, toLocal, MathEx.Hermite(time));
		dart.myTransform.rotation = Quaternion.LookRotation(Vector3.down) * Quaternion.AngleAxis(normTime * 90, Vector3.forward);
		
		if(normTime >= 1) {
			takeUpDart = false;
		}
	}

	/// <summary>
	/// StopAllCoroutines ends any running tutorial, fade or move on this component, so only one
	/// tutorial runs at a time.
	/// </summary>
	public void StartThrowTutorial(float delay = 0, int repeatBeforeEnableThrow = 2, System.Action callback = null) {
		Debug.Log("Start tutorial");
		StopAllCoroutines();
		StartCoroutine(Tutorial(delay, repeatBeforeEnableThrow, callback));
	}

	bool disableStopTutorial;

	/// <summary>
	/// Loops until StopTutorial or another Start call stops it, waiting first for a dart. Each pass
	/// shows the hand dragging the aim from the treble of the number below the target to the
	/// target, then firing.
	/// </summary>
	IEnumerator Tutorial(float delay, int repeatBeforeEnableThrow, System.Action callback) {

		showingTutorial = true;
		// Clearing this lets a real press in Update stop this demo.
		disableStopTutorial = false;

		takeUpDart = false;

		HandPointer hand = match.ui.hand;

		while(dart == null) {
			yield return null;
		}

		Dartboard dartboard = match.ui.dartboard;

		yield return new WaitForSeconds(delay);

		dart.SetAlpha(0);
		hand.Show(1f);

		int repeats = 0;

		while(true) {
			repeats++;

			dart.SetAlpha(0);
			marker.transform.localScale = Vector3.one;
			marker.gameObject.SetActive(false);
			marker2.gameObject.SetActive(false);

			Vector3 origPos = dartboard.centre - Vector3.up * dartboard.size.dartboard.radius * 0.5f + Vector3.down * yDisplayceForMarker;

			// Demo aim starts on the number one below the target. For target 1 the result is 0,
			// which the check below turns into 20.
			int prevNumber = (tutorialHitNumber - 1) % 20;

			// If the game type gives no target, or a hitNumber of 0, the demo aims at the rotating
			// tutorialHitNumber as a single.
			Dartboard.ScoreInfo score = match.gameTypeBase.CurrentTargetScore(playerIndex);

			if(score == null || score.hitNumber == 0) {
				score = new Dartboard.ScoreInfo();
				score.hitNumber = tutorialHitNumber;
				score.multiplier = 1;
			}
			else {
			    Debug.Log("Score " + score.hitNumber);
				prevNumber = (score.hitNumber - 1) % 20;
			}

			if(prevNumber <= 0) {
				prevNumber = Mathf.Clamp(20 - prevNumber, 1, 20);
			}

			origPos = dartboard.FindPositionForScore(new Dartboard.ScoreInfo() {
				hitNumber = prevNumber,
				multiplier = 3
			}) + Vector3.down * 2 * yDisplayceForMarker;
			Vector3 pos = dartboard.FindPositionForScore(score) + Vector3.down * 2 * yDisplayceForMarker;


			hand.Show(1f);
			// Cycles 1 to 20: after 20, (20+1)%21 is 0, which the clamp lifts to 1; after 5 the
			// next is 6.
			tutorialHitNumber = Mathf.Clamp((tutorialHitNumber + 1) % 21, 1, 20);

			hand.ChangeHeight(1f, 0f, 0.5f);
			hand.transform.position = Vector3Ex.MainCameraWorldToUICameraWorld(origPos, hand.transform.position);

			// Places the dart at the start point without moving the camera.
			AdjustDartAndGetAimPosotion(Camera.main.WorldToScreenPoint(origPos), false);


			StartCoroutine(FadeInDart(0.4f));



			hand.ChangeHeight(1f, 0f, 0.4f);

			yield return new WaitForSeconds(0.4f);
			marker.gameObject.SetActive(true);
			marker2.gameObject.SetActive(true);

			match.ui.target.ShowOnTransform("Move Dart To Aim!", marker2.transform);

			// No score is passed, so the guide colour is left alone during this drag.
			yield return StartCoroutine(MoveDart(origPos, pos, true, 1, null));

			match.ui.linePoint.Hide();
			
			yield return new WaitForSeconds(0.7f);

			match.ui.target.ShowOnTransform("Lift Finger to Release!", marker2.transform);

			hand.ChangeHeight(0f, 1f, 0.4f);

			yield return new WaitForSeconds(0.3f);

			// aimPos is the last aim that MoveDart interpolated.
			dart.FireToHitPoint(aimPos, 7, 40, false);

			yield return new WaitForSeconds(1f);

			// Throwing is enabled once repeats reaches repeatBeforeEnableThrow. The callback fires
			// only on that exact pass, and every multiple of it pauses 6.5 s with "Try it!". With
			// 2, passes 2 and 4 pause and pass 3 does not; with 0 the inner guard skips both and
			// avoids a modulo by zero.
			if(repeats >= repeatBeforeEnableThrow) {
				disableThrow = false;
				if(repeatBeforeEnableThrow > 0) {
					if(repeatBeforeEnableThrow == repeats && callback != null) {
						callback();
					}
					if(repeats % repeatBeforeEnableThrow == 0) {
						match.ui.msgBubble.Show("Try it!", null, 120);
						hand.Hide();
						dart.transform.parent = dartHolder;
						dart.transform.localRotation = Quaternion.identity;
						dart.transform.localPosition = takeDartLocalPos;
						yield return new WaitForSeconds(6.5f);
					}
				}
			}

		}

	}

	/// <summary>
	/// Reused as the output buffer for ScoreForPosition in MoveDart, AimTutorial and Update.
	/// </summary>
	Dartboard.ScoreInfo cachedScoreInfo = new Dartboard.ScoreInfo();

	public void StartAimTutorial(System.Action callback = null) {
		StopAllCoroutines();
		StartCoroutine(AimTutorial(callback));
	}


	/// <summary>
	/// One scripted aiming demo: the hand touches the dart at the bull and waits while the target
	/// guide blinks. It then drags the aim to score and fires. It clears showingTutorial at the
	/// end, so callers that continue a tutorial must set it again.
	/// </summary>
	IEnumerator AimShow(Dartboard.ScoreInfo score) {
		showingTutorial = true;
		Dartboard dartboard = match.ui.dartboard;
		HandPointer hand = match.ui.hand;

		marker.gameObject.SetActive(false);
		marker2.gameObject.SetActive(false);

		marker.localScale = Vector3.one;
		match.ui.linePoint.Hide();
		dart.SetAlpha(0);

		Vector3 origPos = dartboard.centre - Vector3.up * dartboard.size.dartboard.radius * 0.5f + Vector3.down * yDisplayceForMarker;
		origPos = dartboard.FindPositionForScore(new Dartboard.ScoreInfo() {
			hitNumber = 25,
			multiplier = 1
		}) + Vector3.down * 2 * yDisplayceForMarker;

		CameraController cameraController = match.ui.cameraController;
		cameraController.SetTarget(transform.position + camOffset, Quaternion.LookRotation(Vector3.forward), cameraController.GetComponent<Camera>().fieldOfView, 5);

		// The aim point for the dart held at the bull, with the camera adjusted.
		Vector3 firstAimPos = AdjustDartAndGetAimPosotion(Camera.main.WorldToScreenPoint(origPos));

		Vector3 aimPosition = dartboard.FindPositionForScore(score);
		Vector3 pos = aimPosition + Vector3.down * 2 * yDisplayceForMarker;

		match.ui.target.ShowOnTransform("Demo: Touch to take the Dart!", dart.transform); 

		hand.Show(1f);
		
		hand.transform.position = Vector3Ex.MainCameraWorldToUICameraWorld(origPos, hand.transform.position);
		
		hand.ChangeHeight(1f, 0f, 0.5f);
		StartCoroutine(FadeInDart(0.5f));

		// From and to are the same point, so the hand and dart stay still for 0.5 s while the
		// guide colour tracks score.
		yield return StartCoroutine(MoveDart(origPos, origPos, true, 0.5f, score));

		marker.position = firstAimPos;
		marker.gameObject.SetActive(true);

		marker2.position = firstAimPos;
		marker2.gameObject.SetActive(true);

		
		yield return new WaitForSeconds(1f);
		match.ui.target.ShowOnPosition("Move Finger to Aim!", Vector3Ex.MainCameraWorldToUICameraWorld(aimPosition, match.ui.target.transform.position));
		
		yield return new WaitForSeconds(0.5f);
		
		dartboard.guides.ShowGuide(score.hitNumber, score.hitPart);

		dartboard.guides.BlinkXTimes(0.5f, 2f);

		yield return new WaitForSeconds(0.75f);

		yield return StartCoroutine(MoveDart(origPos, pos, true, 1.5f, score));

		yield return new WaitForSeconds(0.65f);
		
		match.ui.target.ShowOnTransform("Lift finger to Release", dart.transform);
		
		yield return new WaitForSeconds(1f);
		hand.ChangeHeight(0f, 1f, 0.4f);
		
		yield return new WaitForSeconds(0.2f);
		
		dart.FireToHitPoint(aimPos, 7, 40, false);
		
		yield return new WaitForSeconds(0.4f);

		showingTutorial = false;

		match.ui.linePoint.Hide();

	}

	public Dartboard.ScoreInfo aimForScore {
		get; set;
	}

	bool disableRelease = false;

	/// <summary>
	/// Interactive lesson with a fixed target of single 20 (outer). Each frame while the button is
	/// up, the dart is kept at the bull; each time the button goes from down to up, the visuals
	/// reset, and from the second attempt AimShow replays first. While held, release is allowed
	/// only when marker2 scores the target. prevMouseDown starts true so the first frame sets up
	/// the prompt.
	/// </summary>
	IEnumerator AimTutorial(System.Action callback) {


		disableThrow = true;
		disableRelease = true;

		showingTutorial = true;
		// Set so that a press in Update does not stop this lesson.
		disableStopTutorial = true;
		takeUpDart = false;

		HandPointer hand = match.ui.hand;
		
		while(dart == null) {
			yield return null;
		}

		Dartboard dartboard = match.ui.dartboard;
		dart.SetAlpha(1);

		Vector3 origPos = dartboard.FindPositionForScore(new Dartboard.ScoreInfo() {
			hitNumber = 25,
			multiplier = 1
		}) + Vector3.down * 2 * yDisplayceForMarker;

		Dartboard.ScoreInfo score = new Dartboard.ScoreInfo();
		score.hitPart = GuidePart.x1Outer;
		score.multiplier = 1;
		score.hitNumber = 20;

		disableThrow = false;
		bool prevMouseDown = true;

		List<Dartboard.ScoreInfo> guideList = new List<Dartboard.ScoreInfo>();

		guideList.Add(cachedScoreInfo);

		int tries = 0;
		bool prevHit = true;
		while(true) {

			Vector3 positionForScore = dartboard.FindPositionForScore(score);

			// Also waits here while there is no dart.
			while(!mouseDown || dart == null) {
				AdjustDartAndGetAimPosotion(Camera.main.WorldToScreenPoint(origPos));

				if(prevMouseDown) {
					dartboard.guides.HideGuide();
					disableRelease = true;
					marker.gameObject.SetActive(false);
					marker2.gameObject.SetActive(false);
					match.ui.linePoint.Hide();
					hand.Hide();

					if(tries >= 1) {
						disableThrow = true;
						// Throwing is blocked during the demo so presses cannot start aiming.
						// showingTutorial is restored afterwards because AimShow clears it.
						yield return StartCoroutine(AimShow(score));
						disableThrow = false;
						showingTutorial = true;
					}
					tries++;
					match.ui.target.ShowOnTransform("Touch to take the Dart!", dart.transform); 
					hand.transform.position = Vector3Ex.MainCameraWorldToUICameraWorld(origPos, hand.transform.position);
					hand.Show(1f);
					hand.ChangeHeight(1f, 0f, 1f);
				}

				prevMouseDown = mouseDown;
				yield return null;

			}
			
			cachedScoreInfo = match.ui.dartboard.ScoreForPosition(marker2.position, cachedScoreInfo);

			match.ui.linePoint.Show(dart.transform.position, marker2.position);

			if(cachedScoreInfo.hitNumber == score.hitNumber && cachedScoreInfo.hitPart == score.hitPart) {
				dartboard.guides.ShowGuide(score.hitNumber, score.hitPart);
				match.ui.dartboard.guides.SetGuideColor(Color.green);

				// Checks the label text so the prompt is not shown again on every frame.
				bool alreadyShown = match.ui.target.label.text == "Lift Finger to Release!" && match.ui.target.gameObject.activeSelf;

				if(!alreadyShown) {
					match.ui.target.ShowOnTransform("Lift Finger to Release!", dart.transform);
				}

				disableRelease = false;


				Color col = Color.green;
				col.a = match.ui.linePoint.line.color.a;
				match.ui.linePoint.line.color = col;
			}
			else {
				Color col = Color.red;
				col.a = match.ui.linePoint.line.color.a;
				match.ui.linePoint.line.color = col;

				dartboard.guides.ShowGuide(score.hitNumber, score.hitPart);
				dartboard.guides.ShowListOfNumbers(guideList, Color.red);
				match.ui.dartboard.guides.SetGuideColor(Color.yellow);

				bool alreadyShown = match.ui.target.label.text == "Move Finger to Aim Here!" && match.ui.target.gameObject.activeSelf;

				if(!alreadyShown) {
					match.ui.target.ShowOnPosition("Move Finger to Aim Here!", Vector3Ex.MainCameraWorldToUICameraWorld(positionForScore, match.ui.target.transform.position));
				}
				else {
					match.ui.target.transform.position = Vector3Ex.MainCameraWorldToUICameraWorld(positionForScore, match.ui.target.transform.position);
				}

				disableRelease = true;
			}

			prevMouseDown = mouseDown;

			yield return null;
		}
	}
	
	/// <summary>
	/// Stops every coroutine on this component, hides tutorial UI, and returns any dart to the
	/// holder, kinematic and opaque. Setting disableStopTutorial keeps later presses from calling
	/// this again until Tutorial clears it.
	/// </summary>
	public void StopTutorial() {
		showingTutorial = false;
		disableStopTutorial = true;
		StopAllCoroutines ();
		match.ui.target.Hide();
		if(dart != null) {
			dart.MakeKinematic();
			dart.transform.parent = dartHolder;
			dart.SetAlpha(1);
		}
		match.ui.hand.Hide();
		match.ui.msgBubble.HideSmall();
	}

	/// <summary>
	/// Raises alpha from 0 to 1 over duration. The last frame can pass duration, but Mathf.Lerp
	/// clamps, so alpha ends at 1.
	/// </summary>
	IEnumerator FadeInDart(float duration) {
		float time = 0;

		while(time <= duration) {
			time += Time.deltaTime;
			float alpha = Mathf.Lerp(0, 1, time / duration);
			dart.SetAlpha(alpha);
			yield return null;
		}
	}

	/// <summary>
	/// Converts both world endpoints to screen points and to UI-world points for the hand, keeping
	/// the hand's z, then eases between them with Hermite. When moveDart is true, each interpolated
	/// screen point goes through AdjustDartAndGetAimPosotion without camera moves to update aimPos,
	/// the markers, the line and, if scoreInfo is given, the guide colour.
	/// </summary>
	IEnumerator MoveDart(Vector3 from, Vector3 to, bool moveDart, float duration, Dartboard.ScoreInfo scoreInfo = null) {
		
		takeUpDart = false;
		
		float time = 0;
		
		HandPointer hand = match.ui.hand;
		Transform handTransform = hand.transform;
		
		Vector3 screenFrom = Camera.main.WorldToScreenPoint(from);
		Vector3 uiFrom = UICamera.mainCamera.ScreenToWorldPoint(screenFrom);
		uiFrom.z = handTransform.position.z;
		
		Vector3 screenTo = Camera.main.WorldToScreenPoint(to);
		Vector3 uiTo = UICamera.mainCamera.ScreenToWorldPoint(screenTo);
		uiTo.z = handTransform.position.z;
		
		while(time <= duration) {
			time += Time.deltaTime;
			float normTime = MathEx.Hermite(time / duration);
			
			Vector3 uiPos = Vector3.Lerp(uiFrom, uiTo, normTime);
			
			handTransform.position = uiPos;
			
			if(moveDart) {
				Vector3 screenPos = Vector3.Lerp(screenFrom, screenTo, normTime);
				aimPos = AdjustDartAndGetAimPosotion(screenPos, false);
				
				
				Quaternion rot = MarkerRotation(aimPos, time);
				dart.transform.rotation = Quaternion.LookRotation(aimPos + Vector3.up * 0.75f - dart.transform.position);
				marker.transform.rotation = rot;
				marker.transform.position = aimPos;
				marker2.transform.position = aimPos;

				match.ui.linePoint.Show(dart.transform.position, marker2.transform.position);
				
				cachedScoreInfo = match.ui.dartboard.ScoreForPosition(marker2.transform.position, cachedScoreInfo);
				if(scoreInfo != null) {
					if(cachedScoreInfo.hitNumber == scoreInfo.hitNumber && cachedScoreInfo.hitPart == scoreInfo.hitPart) {
						match.ui.dartboard.guides.SetGuideColor(Color.green);
					}
					else {
						match.ui.dartboard.guides.SetGuideColor(match.ui.dartboard.guides.normalColor);
					}
				}
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Sideways and downward shift from horizontal motion since the flick began, limited to half
	/// the marker width. Example with marker scale 1, strength 1 and delta (0.1, 0.3): normalized x
	/// is 0.316 and peekOffset is Lerp(0, 0.5, 0.949) = 0.474. Then 0.474*1.5 = 0.711 clamps to
	/// 0.5, and times 0.9 gives x 0.45 and y -0.45.
	/// </summary>
	Vector3 AimPosDisplace() {
		
		Vector3 delta = aimPos - keepAccel.pos;

		Vector3 output = Vector3.zero;

		float peekOffset = Mathf.Sign(delta.normalized.x) * Mathf.Lerp(0, marker.localScale.x * 0.5f, 3 * Mathf.Abs(delta.normalized.x));
		output.x += Mathf.Clamp(Mathf.Max(peekOffset, delta.x) * 1.5f, -marker.localScale.x * 0.5f, marker.localScale.x * 0.5f) * 0.9f * aimPosDisplaceStrength;
		output.y = -Mathf.Abs(output.x);
		
		return output;
	}
	
	/// <summary>
	/// Casts from the camera through the touch onto dartPlane; if the ray misses, dartPoint stays
	/// at the world origin.
	/// </summary>
	Vector3 AdjustDartAndGetAimPosotion(Vector3 touchPosition, bool adjustCamera = true) {
		
		Ray dartRay = cam.ScreenPointToRay(touchPosition);
		
		float dartRayLength = 0;
		Vector3 dartPoint = Vector3.zero;
		if(dartPlane.Raycast (dartRay, out dartRayLength)) {
			dartPoint = dartRay.GetPoint(dartRayLength);
		}
		
		return AdjustDartAndGetAimPosotion(touchPosition, dartPoint, adjustCamera);
	}
	
	/// <summary>
	/// Puts the dart just above dartPoint, by 10% of its length, with its rotation reset. It then
	/// re-projects the dart tip from the camera onto aimPlane, so the aim is where the tip appears
	/// on the board, raised by yDisplayceForMarker.
	/// </summary>
	Vector3 AdjustDartAndGetAimPosotion(Vector3 touchPosition, Vector3 dartPoint, bool adjustCamera = true) {
		
		dart.transform.position = dartPoint + Vector3.up * (dart.myLength * 0.1f);
		dart.transform.localRotation = Quaternion.identity;
		
		if(adjustCamera) {
			CameraController cameraController = match.ui.cameraController;
			
			// The camera x follows half the dart's x, and its height shifts by -0.1 to 0.1 with
			// the touch's screen height; a touch at the top gives +0.1.
			Vector3 offset = new Vector3(dart.transform.position.x * 0.5f, ((touchPosition.y / Screen.height) - 0.5f) * 0.2f, 0);
			
			Vector3 targetPosition = transform.position + camOffset + offset; 
			
			cameraController.SetTarget(targetPosition, Quaternion.LookRotation(Vector3.forward), cameraController.GetComponent<Camera>().fieldOfView);
		}
		
		Vector3 tipScreenPos = cam.WorldToScreenPoint(dart.myTip.position);
		
		Ray aimRay = cam.ScreenPointToRay(tipScreenPos);
		
		Vector3 aimPoint = Vector3.zero;
		float aimRayLength = 0;
		if(aimPlane.Raycast (aimRay, out aimRayLength)) {
			aimPoint = aimRay.GetPoint(aimRayLength);
		}
		
		aimPoint.y += yDisplayceForMarker;
		
		return aimPoint;
	}

	public override void OnTimeRanOut() {
		if(dart != null) {
			dart.SetAlpha(0);
		}
		base.OnTimeRanOut();
	}

	public bool showDartWillLandHereMessage {
		get;
		set;
	}

	public bool scaleDownAim {
		get; set;
	}

	protected float aimTimer;
	protected float timeWhenButtonDown = 0;

	/// <summary>
	/// Each frame, in order, handles a press, then a release (which returns early and skips the
	/// take-up animation), then aiming while held.
	/// </summary>
	void Update() {
		
		if(dart == null) {
			mouseDown = false;
			return;
		}
		
		time += Time.deltaTime;
		
		// Minimum hold before a release throws: 0.3 s, or 0.5 s while the hold message is shown.
		float delayMessageTime = showDartWillLandHereMessage ? 0.5f : 0.3f;

		if(InputControl.buttonDown) { 
			if(!disableThrow) {
				// A real press ends a running tutorial unless disableStopTutorial is set, as
				// AimTutorial does.
				if(!disableStopTutorial) {
					StopTutorial();
				}
				match.ui.hand.Hide();
				mouseDown = true;
				updatesSinceStill = 10;
				aimTimer = 0;

				timeWhenButtonDown = time;

				// The loop variable hides the field, so the line after the loop restores the held
				// dart to full alpha.
				foreach(Dart dart in match.GetAllDarts()) {
					dart.SetAlpha(0.3f);
				}
				dart.SetAlpha(1);
			}
		}

		bool holdPast = time - timeWhenButtonDown >= delayMessageTime;
		
		MousePoint point = new MousePoint();
		point.time = time;
		
		const float posAccelThreshold = 1.5f;
		const float speedThreshold = 0.75f;
		if(InputControl.buttonUp && mouseDown) {
			mouseDown = false;
			match.ui.linePoint.Hide();
			
			// A flick counts only if its peak acceleration reached 1.5.
			if(peekAccel.pos.y < posAccelThreshold) {
				keepAccel.time = 0;
			}
			
			// Release is blocked, so nothing is thrown here; the shared cleanup below still runs.
			if(disableRelease) {
				
			}
			else if(keepAccel.isValid && holdPast) {
				
				Vector3 accelOffset = AimPosDisplace();
				
				float finalOffsetTime = offsetTime;
				Quaternion markerRotation = MarkerRotation(keepAccel.pos, finalOffsetTime);
				
				aimPos = keepAccel.pos + markerRotation * OffsetFunction(finalOffsetTime);
				
				marker.position = keepAccel.pos + OffsetFunctionMainMarker(finalOffsetTime);
				marker2.position = aimPos;
				marker.rotation = markerRotation;
				marker2.rotation = markerRotation;
				
				aimPos += accelOffset;
				
				ReleaseDart();
			}
			else if(holdPast) {
				aimPos = marker2.position;
				ReleaseDart();
			}
			else {
				marker2.gameObject.SetActive(false);
				foreach(Dart dart in match.GetAllDarts()) {
					dart.SetAlpha(1f);
				}
				match.ui.target.Hide();
				if(throwTutorial && !showingTutorial) {
					StartThrowTutorial(0, 2, null);
				}
				
			}
			
			keepAccel.time = 0;
			speed = 0;
			match.ui.hand.Hide();

			if(!showDartWillLandHereMessage) {
				match.ui.target.Hide();
			}
			
			peekAccel.time = 0;
			
			return;
		}
		
		const float shootRadius = 0.12f;

		if(!showingTutorial) {
			marker.gameObject.SetActive(mouseDown);
		}
		if(mouseDown) {
			takeUpDart = false;
				
			aimPos = AdjustDartAndGetAimPosotion(Input.mousePosition);
			
			// Vertical aim speed in world units per second; for example, a rise of 0.02 in 0.016 s
			// gives 1.25.
			float calcSpeed = (aimPos.y - prevAimPos.y) / Time.deltaTime;

			// Speed jumps straight to the raw value when it crosses 0.75 upward, so a sudden flick
			// is not damped. Otherwise the lerp below smooths it half-and-half with the previous
			// frame.
			if(calcSpeed >= speedThreshold) {
				if(prevSpeed.pos.y < speedThreshold || !prevSpeed.isValid) {
					speed = calcSpeed;
				}
			}
			
			float posAccel = 0;
			
			// Acceleration is the change in speed per second since the last held frame.
			if(prevSpeed.isValid) {
				posAccel = (calcSpeed - prevSpeed.pos.y) / Time.deltaTime;
				const float posLerpMult = 0.5f;
				speed = speed * (1 - posLerpMult) + calcSpeed * posLerpMult;
			}
			
			const float accelThreshold = 0.45f;
			const float delayInSeconds = 1;
			
			// A flick begins on the first frame, other than the press frame, with upward
			// acceleration above 0.45 while moving up. The previous frame's aim becomes its
			// origin.
			if(!keepAccel.isValid && posAccel > accelThreshold && calcSpeed > 0 && !InputControl.buttonDown) {
				keepAccel.time = time;
				keepAccel.offsetTime = offsetTime;
				keepAccel.pos = prevAimPos;
				
				peekAccel.pos.y = posAccel;
				peekAccel.time = time;
			}
			
			if(keepAccel.isValid && posAccel > peekAccel.pos.y) {
				peekAccel.pos.y = posAccel;
				peekAccel.time = time;
			}
			
			// A flick is dropped 0.3 s after it began, or after its last peak, if the peak stayed
			// under 1.5 or speed fell below 0.75.
			if(keepAccel.isValid) {
				if(time - peekAccel.time > 0.3f || time - keepAccel.time > 0.3f) {
					if(peekAccel.pos.y < posAccelThreshold) {
						keepAccel.time = 0;
					}
					else if(speed < speedThreshold) {
						
						keepAccel.time = 0;
					}
				}
			}
			
			const float previousPointDistanceThreshold = 0.1f;
			// Fast movement resets the eased factor, which then eases toward 1 as speed drops to
			// 0, so a still finger wobbles fastest. The factor is mapped to 0.75 to 1 and scaled
			// by the difficulty cap, then by 0.86 to 1 for levels 0 to 3. Example: still, cap 1,
			// level 0 gives 0.86 phase per second. The scaled value is also next frame's lerp
			// start.
			if(speed > speedThreshold * 0.5f) {
				offsetTimeDeltaMult = 0;
			}
			
			offsetTimeDeltaMult = Mathf.Lerp(offsetTimeDeltaMult, Mathf.Clamp01((previousPointDistanceThreshold - speed) / previousPointDistanceThreshold), Time.deltaTime * 1f);
			offsetTimeDeltaMult = Mathf.Min(difficultyMult, baseDifficultyMult * MatchParameters.InitParameters.baseDifficultyMult) * Mathf.Lerp(0.75f, 1.0f, offsetTimeDeltaMult);

			float moddedOffsetTimeDeltaMult = Mathf.Lerp(0.86f, 1, GGPlayerSettings.instance.Level() / 3f);

			offsetTimeDeltaMult *= moddedOffsetTimeDeltaMult;

			float offsetTimeDelta = offsetTimeDeltaMult * Time.deltaTime;
			offsetTime += offsetTimeDelta;
			
			Vector3 markerNewPos = marker.position;
			
			// During a flick the marker stays at the flick origin for the first 0.15 s or while
			// speed is high; otherwise it follows the aim.
			if(keepAccel.isValid) {
				if(speed >= speedThreshold || time - keepAccel.time <= delayInSeconds * 0.15f) {
					markerNewPos = keepAccel.pos;
				}
				else {
					markerNewPos = aimPos;
				}
			}
			else {
				markerNewPos = aimPos;
			}
			
			markerNewPos.z = match.ui.dartboard.transform.position.z;
			
			Quaternion prevMarkerRot = MarkerRotation(aimPos, offsetTime - offsetTimeDelta);
			Quaternion markerRot = MarkerRotation(aimPos, offsetTime);
			
			// Strips last frame's wobble from the marker to recover its unwobbled base. The base
			// is eased toward the target at 10*deltaTime, and the current wobble is added back
			// below. Skipping the strip would let the offsets pile up.
			Vector3 finalOffset = marker.position - prevMarkerRot * OffsetFunctionMainMarker(offsetTime - offsetTimeDelta);
			
			marker.position = Vector3.Lerp(finalOffset, markerNewPos, Time.deltaTime * 10f);
			// On the press frame the marker snaps straight to the aim instead of easing.
			if(InputControl.buttonDown) {
				finalOffset = aimPos;
				marker.position = aimPos;
			}
			
			
			marker.position += markerRot * OffsetFunctionMainMarker(offsetTime);
			marker.rotation = markerRot;
			
			// The dart points at the wobbled aim raised by 0.75, then takes the marker rotation.
			dart.transform.rotation = Quaternion.LookRotation(finalOffset + markerRot * OffsetFunction(offsetTime) + Vector3.up * 0.75f - dart.transform.position) * markerRot;
			
			prevSpeed.pos.y = calcSpeed;
			prevSpeed.time = time;
			
			prevAimPos = aimPos; 
			
			marker2.gameObject.SetActive(true);
			marker.gameObject.SetActive(true);
			
			marker2.position = finalOffset + markerRot * OffsetFunction(offsetTime);
			marker2.rotation = markerRot;
			
			// For the first 0.5 s the marker shrinks from 5x to 1x. After that it pulses between
			// 1x and 1.4x on a 0.5 s cosine, but only on frames where offsetTimeDelta is exactly
			// zero.
			if(scaleDownAim) {
				const float scaleTime = 0.5f;
				aimTimer += Time.deltaTime;
				if(aimTimer > scaleTime) {
					if(offsetTimeDelta == 0) {
						marker.localScale = Vector3.Lerp(new Vector3(1.4f, 1.4f, 1f), Vector3.one, (1f + Mathf.Cos((aimTimer - scaleTime) / scaleTime * 2 * Mathf.PI)) * 0.5f);
					}
				}
				else {
					marker.localScale = Vector3.Lerp(new Vector3(5, 5, 1), Vector3.one, aimTimer / scaleTime);
				}
			}



			// hitPart is tested as flags: it matches when marker2's part bits are all inside the
			// target's parts, so a target covering both single areas accepts either.
			if(aimForScore != null && aimForScore.hitNumber != 0) {
				cachedScoreInfo = match.ui.dartboard.ScoreForPosition(marker2.position, cachedScoreInfo);
				if(cachedScoreInfo.hitNumber == aimForScore.hitNumber && (cachedScoreInfo.hitPart & aimForScore.hitPart) == cachedScoreInfo.hitPart) {
					match.ui.dartboard.guides.SetGuideColor(Color.green);
				}
				else {
					match.ui.dartboard.guides.SetGuideColor(match.ui.dartboard.guides.normalColor);
				}
			}

			if(showDartWillLandHereMessage) {
				match.ui.linePoint.Show(dart.transform.position, marker2.position);
				if(holdPast) {
					match.ui.target.Hide();
				}
				else {
					match.ui.target.ShowOnTransform("Hold finger!", marker2, false);
				}


			}

		}
		
		UpdateTakeUpDart();
		
	}



	/// <summary>
	/// StopTutorial runs first, returning the dart to the holder and making it kinematic, and then
	/// the throw is made. The local copy is kept because the field is cleared so Update stops
	/// aiming; the follow camera needs that thrown dart.
	/// </summary>
	void ReleaseDart() {

		StopTutorial();

		Dart dart = this.dart;
		mouseDown = false;
		ThrowDart(aimPos, 7);
		this.dart = null;

		CameraController cameraController = match.ui.cameraController;
		cameraController.SetCameraBehaviour((CameraSettings.instance.GetCamera(CameraBehaviour.CameraPosition.DartFollowCamera) as FollowDartCamera).Init(dart), false);
		
		foreach(Dart otherDart in match.GetAllDarts()) {
			otherDart.SetAlpha(1);
		}
	}

	
	public override void HideMarker() {
		marker.gameObject.SetActive(false);
		marker2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Snapshot of the marker and wobble state; dartPosition keeps its default value when no dart
	/// is held.
	/// </summary>
	public override PointingPosDescription GetPointingPosition() {
		PointingPosDescription description = new PointingPosDescription();
		description.markerPosition = marker.transform.position;
		if(dart != null) {
			description.dartPosition = dart.transform.position;
		}
		description.offsetTime = offsetTime;
		description.offsetTimeDeltaMult = offsetTimeDeltaMult;
		return description;
	}
}
