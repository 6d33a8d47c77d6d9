/*
 * Each object is created with the name the script and searches use, and its fields are filled in
 * right after it is made. The build order is: cameras, the board and its guides, one camera preset
 * per position, the match UI, players, darts and the game type, and the match controller goes last
 * so it can be handed the pieces built before it. Child and Add make every named child.
 * AddGameType picks the game component for the mode and records the game in
 * MatchParameters.InitParameters. Only two-player modes get a remote player and a linked pair of
 * network ends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part: builds the match scene in code, as a loaded scene would hold it, fills the components' fields
/// under an inactive root and then activates it, which wakes the components and starts the match.
/// </summary>
public class DartsScene
{
	/// <summary>
	/// Both players stand here, 2.37 in front of the board along -z; the main camera, the dart
	/// holders and the players are placed from this point.
	/// </summary>
	public static readonly Vector3 playerPosition = new Vector3(0, 0, -2.37f);
	/// <summary>
	/// Board centre, 1.73 up at the origin; Dartboard.centre returns it, and every camera preset
	/// looks at it.
	/// </summary>
	public static readonly Vector3 boardPosition = new Vector3(0, 1.73f, 0);

	/// <summary>
	/// ScriptRunner searches this hierarchy by name when a script clicks a button.
	/// </summary>
	public GameObject root;
	public MatchController match;
	/// <summary>
	/// Stays null in single-player modes; ScriptRunner checks for null before printing sent
	/// messages.
	/// </summary>
	public GGNetwork opponentDevice;

	/// <summary>
	/// Every mode except these two counts as two-player, even an unknown one, which AddGameType
	/// then rejects.
	/// </summary>
	public static bool IsTwoPlayerMode(string mode)
	{
		return mode != "practice" && mode != "tutorial";
	}

	public static DartsScene Build(string mode)
	{
		DartsScene scene = new DartsScene();
		scene.root = new GameObject("Scene");
		// Everything added below inherits this inactive state, so no Awake or OnEnable runs until
		// the SetActive(true) at the end. For example, CameraController.Awake reads the position
		// and field of view set just below.
		scene.root.SetActive(false);
		GameObject root = scene.root;
		MatchParameters.MatchParams p = MatchParameters.InitParameters;

		// CameraController requires a Camera, so AddComponent adds one and GetComponent<Camera>
		// below finds it.
		CameraController cameraController = Child("Main Camera", root).AddComponent<CameraController>();
		// The tag lets Camera.main find this camera; ScriptRunner.Step reads its position to tell
		// whether the camera has stopped moving.
		cameraController.gameObject.tag = "MainCamera";
		cameraController.GetComponent<Camera>().fieldOfView = 25;
		// 1.72 up and one unit further back than the player: (0, 1.72, -3.37).
		cameraController.transform.position = playerPosition + new Vector3(0, 1.72f, -1);

		GameObject uiRoot = Child("UI", root);
		uiRoot.transform.position = new Vector3(0, 0, 100);
		Camera uiCamera = uiRoot.AddComponent<Camera>();
		uiCamera.orthographic = true;
		// Integer division; an orthographic size of half the screen height gives one world unit
		// per pixel (for example, 1080 gives 540).
		uiCamera.orthographicSize = Screen.height / 2;
		uiRoot.AddComponent<UICamera>();

		Dartboard dartboard = Child("Dartboard", root).AddComponent<Dartboard>();
		dartboard.transform.position = boardPosition;
		dartboard.guides = Child("Guides", dartboard.gameObject).AddComponent<DartboardGuides>();
		DartboardGuides guides = dartboard.guides;
		// Starts hidden; DartboardGuides.ShowGuide shows it. Its Blink starts disabled, and
		// StartBlinking enables it.
		guides.guide = Add<UISprite>("Guide sprite", guides.gameObject, false);
		guides.guide.gameObject.AddComponent<Blink>().enabled = false;
		guides.guideLabel = Add<UILabel>("Guide", guides.gameObject);
		guides.numbersLabel = Add<UILabel>("Targets", guides.gameObject);
		// These three start hidden; HideGuide, ShowLabel, ShowArrow and SetActiveDoubleIn switch
		// them.
		guides.label = Add<UILabel>("Board label", guides.gameObject, false);
		guides.arrow = Child("Arrow", guides.gameObject, false);
		guides.doubleIn = Child("Double in ring", guides.gameObject, false);

		GameObject cameras = Child("Camera settings", root);
		CameraSettings cameraSettings = cameras.AddComponent<CameraSettings>();
		// Each enum value gets one child named after it. DartFollowCamera gets FollowDartCamera
		// and all others get CloseLookCamera, so CameraSettings.GetCamera finds one preset per
		// position.
		foreach (CameraBehaviour.CameraPosition position in System.Enum.GetValues(typeof(CameraBehaviour.CameraPosition))) {
			GameObject go = Child(position.ToString(), cameras);
			CameraBehaviour camera = position == CameraBehaviour.CameraPosition.DartFollowCamera ? (CameraBehaviour)go.AddComponent<FollowDartCamera>() : go.AddComponent<CloseLookCamera>();
			camera.cameraPosition = position;
			// ShowIntro sits at from itself. The others sit 0.05 up and 0.6 back, turned by frame;
			// with the identity frame that is (0, 1.78, -1.8).
			camera.offset = position == CameraBehaviour.CameraPosition.ShowIntro ? Vector3.zero : new Vector3(0, 0.05f, -0.6f);
			camera.from = boardPosition + new Vector3(0, 0, -1.2f);
			camera.lookAt = boardPosition;
			cameraSettings.cameras.Add(camera);
		}

		MatchUI ui = Child("Match UI", uiRoot).AddComponent<MatchUI>();
		ui.dartboard = dartboard;
		ui.cameraController = cameraController;
		ui.hand = Add<HandPointer>("Hand", uiRoot, false);
		ui.hand.nameLabel = Add<UILabel>("Hand name", ui.hand.gameObject);
		ui.target = TargetLabel("Target", uiRoot);
		ui.moveLabel = TargetLabel("Move", uiRoot);
		ui.linePoint = Add<LinePointer>("Line pointer", uiRoot);
		ui.linePoint.line = Add<UISprite>("Line", ui.linePoint.gameObject);
		ui.linePoint.line.height = 200;
		// Three pointer sprites share the one line sprite.
		for (int i = 0; i < 3; i++)
			ui.linePoint.pointers.Add(Add<UISprite>("Pointer", ui.linePoint.gameObject));
		ui.msgBubble = Add<MsgBubble>("Bubble", uiRoot, false);
		ui.msgBubble.label = ui.msgBubble.gameObject.AddComponent<UILabel>();
		ui.scoreDialog = Add<ScoreDialog>("Dialog", uiRoot, false);
		ui.scoreDialog.header = ui.scoreDialog.gameObject.AddComponent<UILabel>();
		ui.scoreDialog.label = Add<UILabel>("Dialog text", ui.scoreDialog.gameObject);
		ui.sets = Add<UILabel>("Legs", uiRoot, false);
		ui.singlePlayerUI = Child("Single player UI", uiRoot, false);
		// Two player slots, each with a name and score board and a cricket board, built even in
		// single-player modes.
		for (int i = 1; i <= 2; i++) {
			ScoreBoard scoreBoard = new ScoreBoard();
			scoreBoard.panel = Child("Player " + i, uiRoot);
			scoreBoard.name = Add<UILabel>("Name " + i, scoreBoard.panel);
			scoreBoard.score = Add<UILabel>("Score " + i, scoreBoard.panel);
			ui.scoreBoards.Add(scoreBoard);

			CricketScoreboard cricket = Add<CricketScoreboard>("Cricket " + i, uiRoot);
			cricket.container = Add<UIWidget>("Cricket panel " + i, cricket.gameObject);
			cricket.container.width = 600;
			// Rows for 20 down to 15 and for 25, the number the board gives the bull.
			foreach (int number in new int[] { 20, 19, 18, 17, 16, 15, 25 }) {
				CricketScoreboard.HitsScoredOnNumber hits = new CricketScoreboard.HitsScoredOnNumber();
				hits.hitNumber = number;
				hits.hitLabel = Add<UILabel>("Cricket " + i + " " + number, cricket.gameObject);
				hits.bck = Add<UISprite>("Cricket back", cricket.gameObject);
				cricket.hitsNumbers.Add(hits);
			}
			ui.cricketScoreboards.Add(cricket);
		}

		// The human is always first in the list, and the remote player, if any, second.
		List<PlayerBase> players = new List<PlayerBase>();
		HumanPlayer human = Player<HumanPlayer>("Human", root);
		human.dartHolder = Child("Dart holder", human.gameObject).transform;
		// Relative to the player, so in world space the holder is at (0, 1.62, -2.97).
		human.dartHolder.localPosition = new Vector3(0, 1.62f, -0.6f);
		// Markers hang off the root, not the player, so they do not move with it.
		human.marker = Child("Marker", root).transform;
		human.marker2 = Child("Marker 2", root).transform;
		players.Add(human);
		if (IsTwoPlayerMode(mode)) {
			RemotePlayer remote = Player<RemotePlayer>("Opponent", root);
			remote.dartHolder = Child("Dart holder", remote.gameObject).transform;
			// The opponent stands on the same spot and holds darts at the same height.
			remote.dartHolder.localPosition = human.dartHolder.localPosition;
			remote.marker = Child("Opponent marker", root).transform;
			remote.marker2 = Child("Opponent marker 2", root).transform;
			players.Add(remote);
		}

		List<Dart> darts = new List<Dart>();
		// The dart count comes from the shared parameters, so Program's options must be set before
		// Build. Each tip sits half a length forward: 0.075 for the default length of 0.15.
		for (int i = 0; i < p.numDarts; i++) {
			Dart dart = Add<Dart>("Dart " + (i + 1), root);
			dart.myTip = Child("Tip", dart.gameObject).transform;
			dart.myTip.localPosition = new Vector3(0, 0, dart.myLength * 0.5f);
			darts.Add(dart);
		}

		GameObject gameTypeObject = Child("Game type", root);
		// An unknown mode throws here, and Build never returns.
		GameTypeBase gameType = AddGameType(mode, gameTypeObject);
		if (gameType is TutorialGameType) {
			TutorialScreens((TutorialGameType)gameType, uiRoot);
			scene.match = Add<TutorialMatchController>("Match", root);
		} else {
			scene.match = Add<MatchController>("Match", root);
		}
		// The match's fields are filled while it is still inactive, so they are already set when
		// it wakes.
		scene.match.ui = ui;
		scene.match.gameTypeBase = gameType;
		scene.match.players = players;
		scene.match.darts = darts;
		// The match keeps one end of the pair; the runner sends the opponent's messages through
		// the other end and reads from it what the match sent.
		if (IsTwoPlayerMode(mode))
			GGNetwork.CreatePair(out scene.match.network, out scene.opponentDevice);

		// Activating the root wakes every component that was not created inactive.
		root.SetActive(true);
		return scene;
	}

	/// <summary>
	/// Practice and tutorial leave the recorded game type unchanged. ScriptRunner.Describe later
	/// reads the recorded type to decode game-state messages.
	/// </summary>
	static GameTypeBase AddGameType(string mode, GameObject go)
	{
		MatchParameters.MatchParams p = MatchParameters.InitParameters;
		switch (mode) {
		case "practice":
			return go.AddComponent<GameTypePractice>();
		case "tutorial":
			return go.AddComponent<TutorialGameType>();
		case "x01":
			p.gameType = GameType.GameTypeX01;
			return go.AddComponent<GameTypeX01>();
		case "cricket":
			p.gameType = GameType.GameTypeCricket;
			return go.AddComponent<GameTypeCricket>();
		case "aroundtheclock":
			p.gameType = GameType.GameTypeAroundTheClock;
			return go.AddComponent<GameTypeAroundTheClock>();
		case "training":
			p.gameType = GameType.GameTypeTraining;
			return go.AddComponent<GameTypeTraining>();
		default:
			throw new System.ArgumentException("Unknown mode: " + mode);
		}
	}

	/// <summary>
	/// Builds the hidden story panel and the yes/no dialog; Collect sends OnButtonClick to the
	/// tutorial's object.
	/// </summary>
	static void TutorialScreens(TutorialGameType tutorial, GameObject uiRoot)
	{
		StoryDialogController story = tutorial.GetComponent<StoryDialogController>();
		tutorial.talkingLayer = story;
		story.panel = Child("Story", uiRoot, false);
		story.text = Add<UILabel>("Story text", story.panel);
		Button("Collect", story.panel, tutorial.gameObject, "OnButtonClick");

		UIDialog dialog = Add<UIDialog>("UIDialog", uiRoot);
		dialog.panel = Child("Dialog panel", dialog.gameObject, false);
		dialog.title = Add<UILabel>("Dialog title", dialog.panel);
		dialog.text = Add<UILabel>("Dialog question", dialog.panel);
		dialog.yesLabel = Button("Yes", dialog.panel, dialog.gameObject, "OnYes");
		dialog.noLabel = Button("No", dialog.panel, dialog.gameObject, "OnNo");
	}

	/// <summary>
	/// Returns the label so callers can keep it; ScriptRunner.Click finds the button by name, such
	/// as "Yes", and sends it OnClick.
	/// </summary>
	static UILabel Button(string name, GameObject parent, GameObject target, string functionName)
	{
		UILabel label = Add<UILabel>(name, parent);
		UIButtonMessage message = label.gameObject.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return label;
	}

	static T Player<T>(string name, GameObject root) where T : PlayerBase
	{
		T player = Add<T>(name, root);
		player.transform.position = playerPosition;
		return player;
	}

	static TargetString TargetLabel(string name, GameObject parent)
	{
		TargetString target = Add<TargetString>(name, parent, false);
		target.label = target.gameObject.AddComponent<UILabel>();
		return target;
	}

	/// <summary>
	/// worldPositionStays is false, so the new object's local transform stays at the identity and
	/// it sits at its parent's origin. Passing active false keeps it hidden even after the root
	/// wakes.
	/// </summary>
	static GameObject Child(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		return Child(name, parent, active).AddComponent<T>();
	}
}
