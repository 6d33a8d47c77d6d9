/*
 * Runs a two-player Around the Clock match in which each player must hit the numbers 1 to 20 in
 * order and then the bull. Each player's progress lives in one AroundTheClockScore in ScoreList,
 * indexed by player index. StartMatch fills the list, DartLanded checks each dart against the
 * active player's entry, AdvancePlay moves the target on, and StartGuide shows the next target on
 * the board. In Shanghai mode a number only advances once its single, double and triple have all
 * been hit, in any order. Play passes to the other player after the configured number of darts, or
 * when time runs out.
 */
using System.Collections.Generic;
using UnityEngine;

//Dartboard.ScoreInfo -> For looking at the score's

public class GameTypeAroundTheClock : GameTypeBase
{
	/// <summary>
	/// One entry per player, in player index order; other methods index it with
	/// match.GetActivePlayer() or player.playerIndex.
	/// </summary>
	List<AroundTheClockScore> ScoreList = new List<AroundTheClockScore>();
	
	static Color humanPlayerColour = new Color(0.1f, 1.0f, 0f, 1.0f); // light green;
	static Color remotePlayerColour = new Color(0f, 0.6f, 1.0f, 1.0f); // light blue;
	
	public class AroundTheClockScore
	{
		//multiplier to hit b4 
		public Dartboard.ScoreInfo currentScore;
		
		// shangai mode
		public bool isX1Hit = false;
		public bool isX2Hit = false;
		public bool isX3Hit = false;
		
		/// <summary>
		/// Decides whether a hit moves this player on. The number must match the target. In
		/// Shanghai the hit's ring must not have been hit yet on this number; otherwise the hit's
		/// multiplier must be at least the required one. For example, with a required multiplier of
		/// 2 on target 7, a double or triple 7 passes and a single 7 fails.
		/// </summary>
		public bool CanAdvanceFromScore(HitMode hitMode, Dartboard.ScoreInfo score)
		{
			//wrong number
			if (currentScore.hitNumber != score.hitNumber) {
				return false;
			}
			
			//shanghai  mode
			if (hitMode == HitMode.Shanghai) {
				switch (score.multiplier) 
				{
				// A ring already scored on this number does not count again, so a second triple 5
				// leaves the player on 5.
				case 1: return !isX1Hit;
				case 2: return !isX2Hit;
				case 3: return !isX3Hit;
				default:
					Debug.LogError("Error: wrong multiplier!");
					break;
				}
			}
			
			else if(currentScore.multiplier > score.multiplier)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Records the ring of an accepted hit; a value outside 1 to 3 only logs an error.
		/// </summary>
		public void MultiplierHit(int multiplier)
		{
			switch (multiplier) 
			{
			case 1: isX1Hit = true; break;
			case 2: isX2Hit = true; break;
			case 3: isX3Hit = true; break;
			default: Debug.LogError("Error: incorrect multiplier!");break;
			}
		}
		
		public void ClearHits()
		{
			isX1Hit = false;
			isX2Hit = false;
			isX3Hit = false;
		}
		
		public bool isAllShanghaiHit()
		{
			return (isX1Hit && isX2Hit && isX3Hit);
		}
		
		public void Init()
		{
			currentScore = new Dartboard.ScoreInfo();
		}
		
		public int currentMultiplier(HitMode hitMode)
		{
			// Non-Shanghai modes ask for the multiplier that StartMatch took from the mode,
			// lowered to a double on the bull.
			if (hitMode != HitMode.Shanghai)
				return currentScore.multiplier;
			
			// In Shanghai the suggested ring goes triple first, then double, then single; e.g.
			// with only the triple hit on 9 this returns 2.
			if (!isX3Hit)
				return 3;
			
			if (!isX2Hit)
				return 2;
			
			return 1;
		}
	}
	
	
	/// <summary>
	/// Creates a fresh score per player, starting on 1 with the mode's multiplier, then plays the
	/// intro dialog and the start message back to back; only after both close does the guide appear
	/// and the first round start.
	/// </summary>
	public override void StartMatch()
	{	
		for (int i = 0; i < NumberOfPlayers(); i++) {
			ScoreList.Add(new AroundTheClockScore());
			ScoreList[i].Init();
			ScoreList[i].currentScore.hitNumber = 1;
			ScoreList[i].currentScore.multiplier = (int)MatchParameters.InitParameters.aroundTheClockMode; // multiplier is the hitmode
			ScoreList[i].ClearHits();
		}
		
		ui.Init(match, humanPlayerColour, remotePlayerColour);
		
		int startingPlayerIndex = match.GetActivePlayer();
		HumanPlayer startingPlayer = match.GetPlayer(startingPlayerIndex) as HumanPlayer;
		bool human = (startingPlayer != null);
		
		// Names the starting player from its scoreboard label, replaced by a second-person message
		// when that player is a local human.
		string startsMsg = ui.scoreBoards[startingPlayerIndex].name.text + " starts!";
		
		if (human)
			startsMsg = "You start!";
		
		ShowInroCam();
		
		ui.scoreDialog.Show(ui.scoreBoards[0], "Around the Clock","Close all the numbers in sequence!", 1.5f, delegate(){
			ui.scoreDialog.ShowMsg(startsMsg, string.Empty, 0.5f, delegate(){
				StartGuide();
				match.StartNewRound();
			} );
		});
	}
	
	
	private void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos, Vector3 position, Vector3 positionFromWhichToOffset)
	{
		CloseLookCamera cam = CameraSettings.instance.GetCamera(camPos) as CloseLookCamera;
		cam.Init(position, positionFromWhichToOffset, match.ui.dartboard );
		
		match.ui.cameraController.SetCameraBehaviour(cam,false);
	}
	
	private void ShowInroCam()
	{
		HumanPlayer humanPlayer = match.GetPlayer(0) as HumanPlayer;
		if (humanPlayer != null) {
			
			var positionFromWhichToOffset = humanPlayer.transform.position + humanPlayer.camOffset;
			var pos = positionFromWhichToOffset;
			pos.z = 0;
			
			ShowDartsOnCam(CameraBehaviour.CameraPosition.ShowIntro, pos, positionFromWhichToOffset);
		}	
	}
	
	/// <summary>
	/// Scores the landed dart, flashes the segment it hit and turns the guide red if the hit
	/// doesn't count. After the flash the hit is applied, and then one of three things happens: the
	/// match has ended, the turn passes after the last dart of the round, or the same player throws
	/// again.
	/// </summary>
	public override void DartLanded (Dart dart, Dartboard dartboard, PlayerBase player)
	{
		Debug.Log("active player: " + player.playerIndex);
		Dartboard.ScoreInfo score = dartboard.ScoreForDart(dart.transform);
		
		float waitTime = 0;
		// A hitNumber of 0 skips the flash, so the follow-up runs with no delay.
		if (score.hitNumber != 0) {
			dartboard.guides.ShowGuide(score.hitNumber, score.hitPart);
			dartboard.guides.BlinkXTimes(0.25f,2,null);
			waitTime = 0.5f;
		}
		
		if (!isAdvanced(score)) {
			dartboard.guides.SetGuideColor(Color.red);
		}
		
		this.WaitAndExecuteAction(waitTime, delegate(){
			if (isAdvanced(score))
			{
				AdvancePlay (player, score);
			}
			
			//to make sure that the game does not end while doing this
			if (match.isGameWon()) 
				return;
			
			// Once numDarts darts are thrown this round, the other player takes over behind a
			// start message; otherwise the guide is refreshed for the next dart.
			if (match.DartsThrownThisRound() >= MatchParameters.InitParameters.numDarts) {
				
				match.SwitchActivePlayer();
				
				int startingPlayerIndex = match.GetActivePlayer();
				
				Debug.Log("Active player " + startingPlayerIndex);
				
				string startsMsg = ui.scoreBoards[startingPlayerIndex].name.text + " starts!";
				
				HumanPlayer startingPlayer = match.GetPlayer(startingPlayerIndex) as HumanPlayer;
				if (startingPlayer != null)
					startsMsg = "You Start!";	
				
				ui.scoreDialog.ShowMsg(startsMsg, "Good Luck!", 0.5f, delegate(){
					StartGuide();
					match.StartNewRound();
				} );
			}
			else {
				StartGuide();
				match.StartThrow();
			}
		});
	}
	
	public override int NumberOfPlayers()
	{
		return 2;
	}
		
	//helpers
	void StartGuide()
	{
		// Shanghai gets the whole score entry so the guide can reflect rings already hit; in both
		// modes the guide blinks once and then keeps blinking.
		if (MatchParameters.InitParameters.aroundTheClockMode == HitMode.Shanghai)
			ui.ShowGuideShanghai(ScoreList[match.GetActivePlayer()].currentScore, ScoreList[match.GetActivePlayer()]);
		else
			ui.ShowGuide(ScoreList[match.GetActivePlayer()].currentScore);
		
		var dartboard = ui.dartboard;
		dartboard.guides.BlinkOnce(0.5f, delegate(){
			dartboard.guides.StartBlinking();
		} );
	}
	
	bool isAdvanced(Dartboard.ScoreInfo score)
	{
		return ScoreList[match.GetActivePlayer()].CanAdvanceFromScore(MatchParameters.InitParameters.aroundTheClockMode, score);
	}
	
	//game advancing
	void AdvancePlay (PlayerBase player, Dartboard.ScoreInfo score)
	{
		// The ring is recorded before the win check, so in Shanghai the final ring of the bull
		// counts toward the win.
		ScoreList[player.playerIndex].MultiplierHit(score.multiplier);
		
		//game winning - 
		if (isGameWon())
		{
			OnGameWon();
			return;
		}
		else
		{
			//only advance numbers in shanghai mode when all numbers have been hit
			if (MatchParameters.InitParameters.aroundTheClockMode == HitMode.Shanghai) 
			{
				// The target moves on only once all three rings are hit, and the flags are cleared
				// for the next number; e.g. triple, double, then single 6 moves the player to 7.
				if (ScoreList[player.playerIndex].isAllShanghaiHit()) {
					ScoreList[player.playerIndex].ClearHits();
					ScoreList[player.playerIndex].currentScore.hitNumber += 1;
				}	
			}
			//normal advance
			else {
				ScoreList[player.playerIndex].currentScore.hitNumber += 1;
			}
		}
		
		// After 20 the target jumps to bull. Bull has no triple ring, so Shanghai counts it as hit.
		if (ScoreList[player.playerIndex].currentScore.hitNumber == 21)
		{
			ScoreList[player.playerIndex].currentScore.hitNumber = 25;
			ScoreList[player.playerIndex].isX3Hit = true;
		}
		// A required triple becomes a double on the bull, so that mode can still be finished.
		if (ScoreList[player.playerIndex].currentScore.hitNumber == 25 && ScoreList[player.playerIndex].currentScore.multiplier == 3)
		{
			ScoreList[player.playerIndex].currentScore.multiplier = 2;
		}
		
	
		// The scoreboard shows the current target number, e.g. 25 once the player is on the bull.
		ui.SetScores(player.playerIndex, ScoreList[player.playerIndex].currentScore.hitNumber.ToString());
	}
	
	/// <summary>
	/// This runs before the target is advanced, so it only passes on an accepted hit while the
	/// player is already on the bull. Outside Shanghai any accepted bull hit wins; in Shanghai the
	/// double and single bull are also needed, because the triple is preset.
	/// </summary>
	bool isGameWon()
	{
		if (ScoreList[match.GetActivePlayer()].currentScore.hitNumber < 25)
		{
			return false;
		}
		
		if (MatchParameters.InitParameters.aroundTheClockMode == HitMode.Shanghai)
		{
			return ScoreList[match.GetActivePlayer()].isAllShanghaiHit();
		}
			
		
		return true;
	}
	
	void OnGameWon()
	{
		Debug.Log("On game won");
		// Reports a win only when player index 0 is the one who finished.
		var isWon = (match.GetActivePlayer() == 0);
		match.OnGameWon(isWon);
	}
	
	/// <summary>
	/// Builds a new ScoreInfo so callers get the target number and the ring that currentMultiplier
	/// picks, without touching the player's stored score.
	/// </summary>
	public override Dartboard.ScoreInfo CurrentTargetScore(int playerTag)
	{
		return new Dartboard.ScoreInfo {	hitNumber = ScoreList[playerTag].currentScore.hitNumber, 
											multiplier = ScoreList[playerTag].currentMultiplier( MatchParameters.InitParameters.aroundTheClockMode) 
										};
	}
	
	/// <summary>
	/// After the message, a finished match is settled or left alone; otherwise play passes to the
	/// other player with a fresh round.
	/// </summary>
	public override void TimeForTurnRanOut()
	{
		ui.scoreDialog.ShowMsg("Time Up!", string.Empty, 0.5f, delegate(){
			if (isGameWon()) {
				OnGameWon();
				return;
			}
			else if (match.isGameWon())
				return;
			
			match.SwitchActivePlayer();
			StartGuide();
			match.StartNewRound();
		});
	}
}
