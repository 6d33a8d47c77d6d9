/*
 * Run trims each script line and hands it to RunLine, which turns the command into input changes
 * followed by frame steps. Commands that wait use StepUntil, which gives up after 60 seconds of
 * game time. Every Step advances the engine one frame, records whether the camera moved, reports
 * when a dart is picked up and prints what the match sent. Opponent commands write aim and throw
 * messages to the opponent's end of the network pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Steps the scene's frames at a fixed delta time and plays a script as the player's finger, the keyboard, clicks and
/// the opponent's device; prints what the local device sends to the opponent.
/// </summary>
public class ScriptRunner
{
	/// <summary>
	/// 60 steps a second; holding for 0.6 seconds takes about 36 steps between press and release.
	/// </summary>
	public const float deltaTime = 1f / 60f;
	public const float holdTime = 0.6f;
	/// <summary>
	/// 60 seconds of game time, which is 3600 steps, not wall-clock time.
	/// </summary>
	const float timeout = 60f;

	DartsScene scene;
	MatchController match;
	bool printedMarkerUpdates;
	/// <summary>
	/// True when the camera did not move during the last Step; throw waits for it so the press
	/// comes after a camera move settles.
	/// </summary>
	bool cameraStill;
	Vector3 cameraPosition;

	public ScriptRunner(DartsScene scene)
	{
		this.scene = scene;
		match = scene.match;
	}

	public bool ended {
		// Every loop checks this, so no step runs after the match is won or a level name is
		// recorded.
		get { return match.isGameWon() || Application.loadedLevelName != null; }
	}

	bool LocalHoldsDart()
	{
		return match.GetPlayer(match.GetActivePlayer()) is HumanPlayer && match.IsPlayerHoldingDart();
	}

	bool OpponentHoldsDart()
	{
		return match.GetPlayer(match.GetActivePlayer()) is RemotePlayer && match.IsPlayerHoldingDart();
	}

	// Plays the lines, then lets the game go on until it waits for a player or ends.
	public void Run(IEnumerable<string> lines)
	{
		foreach (string line in lines) {
			if (ended)
				break;
			RunLine(line.Trim());
		}
		// Steps after the script until a player holds a dart, and prints nothing if that times
		// out.
		StepUntil(() => LocalHoldsDart() || OpponentHoldsDart(), false);
	}

	public void RunLine(string line)
	{
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped.
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;

		switch (words[0]) {
		case "throw":
			// "throw X Y": waits for the human's turn with a still camera, then presses at that
			// screen point, holds for holdTime and releases.
			StepUntil(() => LocalHoldsDart() && cameraStill);
			Press(words);
			StepFor(holdTime);
			Release();
			break;
		case "press":
			Press(words);
			break;
		case "move":
			Input.SetMousePosition(ScreenPoint(words));
			Step();
			break;
		case "release":
			Release();
			break;
		case "wait":
			StepFor(Number(words[1]));
			break;
		case "key":
			// "key NAME": Enum.Parse without ignoreCase, so the name must match the KeyCode
			// spelling exactly.
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Step();
			break;
		case "click":
			Click(words[1]);
			break;
		case "opponent":
			Opponent(words);
			break;
		default:
			Console.WriteLine("Unknown script line: " + line);
			break;
		}
	}

	void Press(string[] words)
	{
		Input.SetMousePosition(ScreenPoint(words));
		Input.SetMouseButton(0, true);
		Step();
	}

	void Release()
	{
		Input.SetMouseButton(0, false);
		Step();
	}

	// Waits until the named object is shown, then clicks it.
	void Click(string name)
	{
		// If this times out, FindActive returns null again and only one frame is stepped.
		StepUntil(() => FindActive(scene.root.transform, name) != null);
		GameObject button = FindActive(scene.root.transform, name);
		if (button != null)
			button.SendMessage("OnClick");
		Step();
	}

	/// <summary>
	/// Depth-first search returning the first active object with the name; inactive subtrees are
	/// walked but cannot match.
	/// </summary>
	static GameObject FindActive(Transform parent, string name)
	{
		if (parent.name == name && parent.gameObject.activeInHierarchy)
			return parent.gameObject;
		for (int i = 0; i < parent.childCount; i++) {
			GameObject found = FindActive(parent.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}

	// The opponent's device aims from the board's centre to the score over a few frames, then throws there.
	void Opponent(string[] words)
	{
		StepUntil(OpponentHoldsDart);
		// Returns without sending if the wait timed out or the match ended.
		if (!OpponentHoldsDart())
			return;

		Dartboard dartboard = match.ui.dartboard;
		// "opponent target" aims at the game type's current target. "opponent N M" aims at number
		// N with multiplier M, so "opponent 20 3" aims at triple 20.
		Dartboard.ScoreInfo score = words[1] == "target" ? match.gameTypeBase.CurrentTargetScore(match.GetActivePlayer()) : new Dartboard.ScoreInfo() { hitNumber = int.Parse(words[1]), multiplier = int.Parse(words[2]) };
		Vector3 aim = dartboard.FindPositionForScore(score);
		Vector3 hand = match.GetPlayer(match.GetActivePlayer()).GetComponent<RemotePlayer>().dartHolder.position;
		// Ten marker updates, one per frame, move linearly from the centre to the aim point (a
		// tenth of the way each time), with offset times of i/60.
		for (int i = 1; i <= 10; i++) {
			new MMarkerUpdate() {
				markerPosition = Vector3.Lerp(dartboard.centre, aim, i / 10f),
				dartPosition = hand,
				offsetTime = i * deltaTime,
				offsetTimeDeltaMult = 1
			}.Send(scene.opponentDevice);
			Step();
		}
		new MThrowDart() { aimPosition = aim, speed = 7 }.Send(scene.opponentDevice);
		// Waits for the dart to leave the hand, so the next command starts from a settled turn.
		StepUntil(() => !OpponentHoldsDart());
	}

	public void Step()
	{
		// Sampled before the step, so the message prints only on the frame a dart is picked up;
		// players are numbered from 1.
		bool held = match.IsPlayerHoldingDart();
		Engine.Step(deltaTime);
		// The comparison must come before cameraPosition is overwritten, or the camera would
		// always look still.
		cameraStill = Camera.main.transform.position == cameraPosition;
		cameraPosition = Camera.main.transform.position;
		if (!held && match.IsPlayerHoldingDart())
			Console.WriteLine("Player " + (match.GetActivePlayer() + 1) + " takes dart " + match.dartsTakenFromPool);
		if (scene.opponentDevice != null)
			PrintSent();
	}

	public void StepFor(float seconds)
	{
		// Half a step of slack keeps float drift from adding a step: StepFor(1) makes exactly 60
		// steps.
		for (float time = 0; time < seconds - deltaTime * 0.5f && !ended; time += deltaTime)
			Step();
	}

	public void StepUntil(Func<bool> condition, bool reportTimeout = true)
	{
		for (float time = 0; !ended && !condition(); time += deltaTime) {
			if (time >= timeout) {
				if (reportTimeout)
					Console.WriteLine("Timed out: the game did not get there in " + timeout + " s");
				return;
			}
			Step();
		}
	}

	/// <summary>
	/// printedMarkerUpdates is updated after every message, so a run of marker updates prints only
	/// its first, and any other message starts a new run.
	/// </summary>
	void PrintSent()
	{
		GGNetwork device = scene.opponentDevice;
		byte type;
		while (device.NextMessage(out type)) {
			bool markerUpdate = (NetworkMessages)type == NetworkMessages.MarkerUpdate;
			if (!markerUpdate || !printedMarkerUpdates)
				Console.WriteLine("Sent: " + Describe((NetworkMessages)type, device));
			printedMarkerUpdates = markerUpdate;
		}
	}

	static string Describe(NetworkMessages type, GGNetwork device)
	{
		switch (type) {
		case NetworkMessages.MarkerUpdate:
			MMarkerUpdate markerUpdate = new MMarkerUpdate();
			markerUpdate.Deserialize(device);
			return "marker updates, from " + markerUpdate.markerPosition;
		case NetworkMessages.ThrowDart:
			MThrowDart throwDart = new MThrowDart();
			throwDart.Deserialize(device);
			return "throw at " + throwDart.aimPosition + ", speed " + throwDart.speed;
		case NetworkMessages.BoardState:
			MBoardState boardState = new MBoardState();
			// The board state is sized for the configured dart count before it is read.
			boardState.Init(MatchParameters.InitParameters.numDarts);
			boardState.Deserialize(device);
			return "board state of " + boardState.dartCount + " darts";
		default:
			// Any other message type is read as a game sync for the recorded game type.
			MGameSync sync = new MGameSync(MatchParameters.InitParameters.gameType);
			sync.Deserialize(device);
			string text = "game state, " + sync.gameType + ", active player " + sync.activePlayerTag;
			MX01GameSync x01 = sync.gameScore as MX01GameSync;
			if (x01 != null)
				text += ", scores " + x01.p1X01Score.score + " and " + x01.p2X01Score.score;
			MTrainingGameSync training = sync.gameScore as MTrainingGameSync;
			if (training != null)
				text += ", " + training.scoreInfoData.Count + " targets left";
			return text;
		}
	}

	static Vector3 ScreenPoint(string[] words)
	{
		return new Vector3(Number(words[1]), Number(words[2]), 0);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
