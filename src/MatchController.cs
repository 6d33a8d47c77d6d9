/*
 * Awake wires the game type, darts and players to this controller, and enabling the controller
 * starts the match through the game type. Each round returns the darts to the pool and hands the
 * next one to the active player. OnDartThrown and OnDartLanded then move the throw flags, and a
 * landing goes to the game type and then to every player. When network is set, Update first
 * applies the other device's messages and sends the local pointing, then runs the turn timer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a match: the players' turns, the dart pool, the throws and landings, the turn time limit and, in a two-player
/// match, the messages to and from the other device.
/// </summary>
public class MatchController : MonoBehaviour
{
	public MatchUI ui;
	public GameTypeBase gameTypeBase;
	public List<PlayerBase> players = new List<PlayerBase>();
	public List<Dart> darts = new List<Dart>();
	public GGNetwork network;

	/// <summary>
	/// Index of the next pool dart for StartThrow; it must stay below darts.Count until
	/// ReturnAllDartsToPool sets it back to 0.
	/// </summary>
	public int dartsTakenFromPool;

	int activePlayer;
	int dartsThrown;
	bool holdingDart;
	bool inThrow;
	/// <summary>
	/// Adds up only while a dart is held and is reset only by StartNewRound, so it spans every
	/// throw of a round.
	/// </summary>
	float turnTime;
	bool gameOver;

	void Awake()
	{
		// Awake runs before OnEnable, so match and ui are set before StartMatch.
		gameTypeBase.match = this;
		gameTypeBase.ui = ui;
		foreach (Dart dart in darts) {
			dart.match = this;
			dart.Hidden(true);
		}
		for (int i = 0; i < players.Count; i++) {
			players[i].Init(this, i);
		}
	}

	void OnEnable()
	{
		gameTypeBase.StartMatch();
	}

	public PlayerBase GetPlayer(int index)
	{
		return players[index];
	}

	public int GetActivePlayer()
	{
		return activePlayer;
	}

	public List<Dart> GetAllDarts()
	{
		return darts;
	}

	public int DartsThrownThisRound()
	{
		return dartsThrown;
	}

	public bool IsPlayerInThrow()
	{
		return inThrow;
	}

	public bool IsPlayerHoldingDart()
	{
		return holdingDart;
	}

	public bool isGameWon()
	{
		return gameOver;
	}

	public void SwitchActivePlayer()
	{
		PlayerBase leaving = players[activePlayer];
		leaving.OnEndTurn();
		activePlayer = (activePlayer + 1) % players.Count;

		// Only a turn ended by a HumanPlayer sends the game state, and it is built after
		// activePlayer has moved on.
		if (network != null && leaving is HumanPlayer) {
			MGameSync sync = new MGameSync(MatchParameters.InitParameters.gameType);
			sync.InitSendData(gameTypeBase, this, new List<List<Dart>> { darts });
			sync.Send(network);
		}
	}

	public void StartNewRound()
	{
		// Darts return to the pool first, so the StartThrow below takes dart 0.
		ReturnAllDartsToPool();
		ResetDartsThrown();
		turnTime = 0;
		players[activePlayer].OnStartTurn();
		StartThrow();
	}

	public void StartThrow()
	{
		Dart dart = darts[dartsTakenFromPool++];
		holdingDart = true;
		inThrow = true;
		players[activePlayer].OnTakeDart(dart);
	}

	public void ReturnAllDartsToPool()
	{
		foreach (Dart dart in darts) {
			dart.MakeKinematic();
			dart.Hidden(true);
		}
		dartsTakenFromPool = 0;
		holdingDart = false;
		inThrow = false;
	}

	public void ResetDartsThrown()
	{
		dartsThrown = 0;
	}

	public void OnDartThrown(Vector3 hitPosition, float speed)
	{
		// Clearing holdingDart stops the timer and the marker sends; inThrow stays true until the
		// dart lands.
		holdingDart = false;
		dartsThrown++;
		if (network != null && players[activePlayer] is HumanPlayer) {
			new MThrowDart() { aimPosition = hitPosition, speed = speed }.Send(network);
		}
	}

	public void OnDartLanded(Dart dart)
	{
		inThrow = false;
		Debug.Log("Dart landed: " + ui.dartboard.ScoreForDart(dart.transform) + " at " + ui.dartboard.transform.InverseTransformPoint(dart.transform.position));
		PlayerBase player = players[activePlayer];
		if (network != null && player is HumanPlayer) {
			new MBoardState().Send(darts, network);
		}

		// The game type scores first; then every player, not only the thrower, sees the hit.
		gameTypeBase.DartLanded(dart, ui.dartboard, player);
		foreach (PlayerBase p in players) {
			p.OnDartHit(dart);
		}
	}

	public Vector3 TargetPosition(int playerIndex)
	{
		return ui.dartboard.FindPositionForScore(gameTypeBase.CurrentTargetScore(playerIndex));
	}

	public void OnGameWon(bool won)
	{
		// Each end call only sets gameOver and logs; won is not kept, so isGameWon is also true
		// after a loss or a draw.
		gameOver = true;
		Debug.Log(won ? "Match over: you won" : "Match over: you lost");
	}

	public void OnGameDraw()
	{
		gameOver = true;
		Debug.Log("Match over: draw");
	}

	public void OnTrainingComplete()
	{
		gameOver = true;
		Debug.Log("Training complete");
	}

	void Update()
	{
		if (network != null) {
			ReceiveMessages();
			if (holdingDart && players[activePlayer] is HumanPlayer) {
				PlayerBase.PointingPosDescription pointing = players[activePlayer].GetPointingPosition();
				new MMarkerUpdate() {
					markerPosition = pointing.markerPosition,
					dartPosition = pointing.dartPosition,
					offsetTime = pointing.offsetTime,
					offsetTimeDeltaMult = pointing.offsetTimeDeltaMult
				}.Send(network);
			}
		}

		float timeLimit = MatchParameters.InitParameters.turnTime;
		if (holdingDart && timeLimit > 0) {
			turnTime += Time.deltaTime;
			// For example, a 10 s limit with 0.5 s frames runs out on the 20th held frame. Both
			// flags clear first, so the timer stops before the player and then the game type are
			// told.
			if (turnTime >= timeLimit) {
				holdingDart = false;
				inThrow = false;
				players[activePlayer].OnTimeRanOut();
				gameTypeBase.TimeForTurnRanOut();
			}
		}
	}

	void ReceiveMessages()
	{
		byte type;
		// Drains every queued message each frame; types not in the switch are skipped.
		while (network.NextMessage(out type)) {
			switch ((NetworkMessages)type) {
			case NetworkMessages.MarkerUpdate:
				MMarkerUpdate markerUpdate = new MMarkerUpdate();
				markerUpdate.Deserialize(network);
				foreach (PlayerBase player in players) {
					player.OnRemoteMarkerUpdate(markerUpdate);
				}
				break;
			case NetworkMessages.ThrowDart:
				MThrowDart throwDart = new MThrowDart();
				throwDart.Deserialize(network);
				foreach (PlayerBase player in players) {
					player.OnRemoteDartThrow(throwDart);
				}
				break;
			case NetworkMessages.BoardState:
				MBoardState boardState = new MBoardState();
				boardState.Init(darts.Count);
				boardState.Deserialize(network);
				// Only a message read to its end marker is applied.
				if (boardState.endMessage == -1) {
					for (int i = 0; i < boardState.dartCount; i++) {
						// Only positions are copied; rotation and visibility stay as they are.
						darts[i].transform.position = boardState.darts[i].dartPosition;
					}
				}
				break;
			case NetworkMessages.SendGameScore:
				MGameSync sync = new MGameSync(MatchParameters.InitParameters.gameType);
				sync.Deserialize(network);
				// For example, with two players, a sender whose activePlayerTag is 0 leaves player
				// 1 active here.
				sync.gameScore.SyncScores(gameTypeBase);
				// The sender counts itself as player 0.
				activePlayer = (sync.activePlayerTag + 1) % players.Count;
				break;
			}
		}
	}
}
