/*
 * Runs a two-player X01 darts game: each player counts down from a configured points total, a leg
 * is won by reaching exactly zero on a double, and the match ends when one player has won the
 * configured number of legs. Control moves through a chain of dialog callbacks. StartMatch and
 * StartRound set up a leg, StartGuide picks and shows a target, MatchStartThrow hands the throw to
 * the match, and DartLanded scores each dart. After a dart it either asks for the next one or
 * passes to StartNewMatchRound for the other player. scoreForRound holds the points taken this
 * turn so a bust can give them back. Targets are chosen in this order: a one-double finish, a turn
 * plan, a dart that leaves a double, and otherwise the biggest dart that keeps at least 2
 * remaining.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameTypeX01 : GameTypeBase
{
	// Static definition of *LOCAL PLAYER* colour
	static Color humanPlayerColour = new Color (0.1f, 1, 0.0f, 1);
	// Static definition of *REMOTE PLAYER* colour
	static Color remotePlayerColour = new Color (0f, 0.6f, 1, 1);

	/// <summary>
	/// A planned turn: score is the remaining total the plan is matched against, and darts are the
	/// planned throws in order.
	/// </summary>
	[Serializable]
	public class DartsForTurn
	{
		public int score;
		public List<Dartboard.ScoreInfo> darts = new List<Dartboard.ScoreInfo>();

		/// <summary>
		/// Returns the remaining score at which the plan's next dart applies. The first
		/// (dartsThrown + darts.Count - 3) planned darts are subtracted from score, and plans with
		/// fewer than 3 - dartsThrown darts return -1. Example: score 100 with darts T20, 20, D10
		/// and dartsThrown 1 subtracts 60 and returns 40; with dartsThrown 0 it returns 100
		/// unchanged.
		/// </summary>
		public int ScoreNeededToApplyStrategy(int dartsThrown)
		{
			if (darts.Count < 3 - dartsThrown)
				return -1;
			
			int score = this.score;
			for (int d = 0; d < (dartsThrown + darts.Count) - 3; d++)
			{
				score -= darts[d].hitNumber * darts[d].multiplier;
			}
			return score;
		}
	}
	
	/// <summary>
	/// Turn plans consulted by FindNextBestScoreWhenCanDoubleOut at the start of a turn; the first
	/// whose needed score equals the player's remaining score supplies the target dart.
	/// </summary>
	public List<DartsForTurn> d = new List<DartsForTurn>();

	/// <summary>
	/// Starting total for each leg, read from the match parameters in StartMatch and again before
	/// each new leg.
	/// </summary>
	private int pointsToWin;
	
	public class X01PlayerScore
	{
		public int score = 0;
		public int sets = 0;
		public int totalScore = 0;
		public bool hasDoubledIn = false;
		/// <summary>
		/// Incremented when the player takes over the throw in StartNewMatchRound and reset in
		/// StartLeg and StartRound; UpdateHumanSpeedMult reads it.
		/// </summary>
		public int turnsPlayedInLeg = 0;
		
		public void StartLeg (int pointsToWin)
		{
			// Copied before score is overwritten, so totalScore holds the points the player had
			// left when the previous leg ended, or 0 at match start.
			totalScore = score;
			hasDoubledIn = false;
			score = pointsToWin;
			turnsPlayedInLeg = 0;
		}
	}
    
	/// <summary>
	/// One entry per player, indexed by player index; the length must match NumberOfPlayers, which
	/// returns 2.
	/// </summary>
	public X01PlayerScore[] scores = new X01PlayerScore[]{
		                                                        new X01PlayerScore (),
		                                                        new X01PlayerScore () };

	/// <summary>
	/// Points scored by the active player in the current turn; a bust adds them back to restore the
	/// score the turn started from.
	/// </summary>
	int scoreForRound = 0;
	/// <summary>
	/// Player who threw first in the current leg; OnGameWon uses it to give the next leg's opening
	/// throw to the other player.
	/// </summary>
	protected int playerThatStartLeg = 0;

	public GameTypeX01()
	{
	}


	/// <summary>
	/// Compares the leftover points that StartLeg recorded at the end of the last leg; a positive
	/// result means player 1 had more left, and before any leg ends it is 0.
	/// </summary>
	public int GetScoreDifference()
	{
		return scores[1].totalScore - scores[0].totalScore;
	}
	public override void StartMatch ()
	{		
		playerThatStartLeg = match.GetActivePlayer ();
		pointsToWin = MatchParameters.InitParameters.GameTypeX01Points;

		for (int i=0; i<scores.Length; i++) {
			scores[i].StartLeg(pointsToWin);
		}
		
		ui.Init(match,humanPlayerColour,remotePlayerColour);
		
		// Update UI
		ui.ShowSets(true);
		ui.UpdateSets(scores[0].sets, scores[1].sets);
		for (int i=0; i<scores.Length; i++)
			ui.SetScores(i,scores[i].score.ToString());
		
		// Nothing is thrown until the dialog chain started by StartRound reaches MatchStartThrow.
		StartRound();
	}

	private void ShowInroCam()
	{
		// Only player 0 is checked. When it is a HumanPlayer, the intro camera gets its offset
		// position moved onto z = 0 as position and the unmoved offset position as the base to
		// offset from.
		HumanPlayer human = match.GetPlayer (0) as HumanPlayer;
		if (human != null) {
			Vector3 pos = human.transform.position + human.camOffset;
			Vector3 lookAt = pos;
			lookAt.z = 0;
			
			ShowDartsOnCam (CameraBehaviour.CameraPosition.ShowIntro, lookAt, pos);
		}
	}

	/// <summary>
	/// Sets difficultyMult for each human player from the turns they have played this leg. It stays
	/// 1 while the slowdown is off (threshold &lt;= 0) or while turnsPlayedInLeg is within the
	/// threshold.
	/// </summary>
	void UpdateHumanSpeedMult()
	{
		MatchParameters.MatchParams p = MatchParameters.InitParameters;
		
		for (int i=0; i<NumberOfPlayers(); i++) {
			HumanPlayer human = match.GetPlayer (i) as HumanPlayer;
			if (human == null)
				continue;
			if (p.numPointsBeforeSlowDown <= 0) {
				human.difficultyMult = 1f;
				continue;
			}
			
			int thisTurn = scores[i].turnsPlayedInLeg;
			if (thisTurn <= p.numPointsBeforeSlowDown) {
				human.difficultyMult = 1f;
				continue;
			}
			
			// Past the threshold, the value moves from 1 toward minSpeedMult over
			// turnsToMinSpeedMult further turns; Mathf.Lerp clamps its factor, so later turns stay
			// at minSpeedMult.
			human.difficultyMult = Mathf.Lerp (1f, p.minSpeedMult, (thisTurn-p.numPointsBeforeSlowDown)/p.turnsToMinSpeedMult);	
		}
	}
	

	private void StartRound()
	{
		// The turn tally and darts are cleared before the intro, so the leg starts with no darts
		// counted or on the board.
		scoreForRound = 0;
		match.ReturnAllDartsToPool ();
		match.ResetDartsThrown();
		
		ShowInroCam ();
		
		int playerThatStarts = match.GetActivePlayer();
		
		HumanPlayer human = match.GetPlayer(playerThatStarts) as HumanPlayer;
		string startsMsg = ui.scoreBoards[playerThatStarts].name.text + " starts!";
		bool isHuman = (human != null);
		
		// reset active turns counter
		foreach (var playerScore in scores){
			playerScore.turnsPlayedInLeg=0;
		}
		
		if (isHuman)
			startsMsg = "You start!";

		// Sum of legs won so far: 0 marks the match's opening leg, and otherwise it gives the leg
		// number, e.g. 1 and 2 legs won make this Leg 4.
		int sets = scores[0].sets + scores[1].sets;

		string header = string.Empty, label = string.Empty;	
		float showDialogDelay = 1.5f;
		if (sets == 0) {	// We are at the beginning of the match							
			showDialogDelay = 3f;
			header = (needsToDoubleIn ? "Double In, " : string.Empty) + MatchParameters.InitParameters.numRoundsToWin + " Legs, " + pointsToWin + " Game!";
			label = "Good Luck!";
		} else {
			header = "Leg " + (sets +1) + (needsToDoubleIn ? ", Double In!" : string.Empty);	// We are within a match
			label = "Score: " + scores[0].sets + " : " + scores[1].sets;
		}

		// The callbacks run in order: leg dialog, starter message, target guide, then the first
		// throw with a new match round.
		ui.scoreDialog.Show(ui.scoreBoards[playerThatStarts], header, label, showDialogDelay, delegate() {
			ui.scoreDialog.ShowMsg(startsMsg, string.Empty, 0.5f, delegate() {
				StartGuide(delegate() {
					MatchStartThrow (true);
				});
			});
		});
	}
	
	int PlayerScore(int index)
	{
		return scores[index].score;
	}

	public bool needsToDoubleIn
	{
		get {
			return MatchParameters.InitParameters.needsToDoubleIn;
		}
	}

	public bool HasDoubledIn (int playerIndex)
	{
		return scores [playerIndex].hasDoubledIn;
	}

	/// <summary>
	/// Any dart that isn't a miss and has multiplier 2 opens scoring, so a doubled 25 also
	/// qualifies.
	/// </summary>
	public bool CanDoubleInWithScore (Dartboard.ScoreInfo score)
	{
		return (score.hitNumber != 0 && score.multiplier == 2);
	}

	public override void DartLanded (Dart dart, Dartboard dartboard, PlayerBase player)
	{
		// ScoreInfo is a reference type (it is compared with null elsewhere), so zeroing hitNumber
		// below changes what isBust and AdvancePlay see.
		Dartboard.ScoreInfo scoreInfo = dartboard.ScoreForDart(dart.transform);
		
		float guideDelay = 0f;
		// Only hits light their segment, and scoring then waits 0.5 s while it blinks.
		if (scoreInfo.hitNumber != 0) {
			dartboard.guides.ShowGuide( scoreInfo.hitNumber, scoreInfo.hitPart );
			dartboard.guides.BlinkXTimes (0.25f, 2f);
			guideDelay = 0.5f;
		}

		// Handle needing to Double In first
		if ( needsToDoubleIn && !HasDoubledIn (player.playerIndex))
		{
			// A qualifying double both opens scoring and counts its own points, because scoreInfo
			// is left as it is; any other dart becomes a miss worth 0.
			if ( CanDoubleInWithScore (scoreInfo) )
			{
				scores [player.playerIndex].hasDoubledIn = true;

				ui.moveLabel.ShowOnPosition ("Double In", dart.myTip.position);
			} else {
				dartboard.guides.SetGuideColor (Color.red);
				scoreInfo.hitNumber= 0; //Miss
				ui.moveLabel.ShowOnPosition ("Miss", dart.myTip.position);
			}
		} else {
			ui.moveLabel.ShowOnPosition(scoreInfo.totalScore.ToString(), dart.myTip.position);
		}
		
		this.WaitAndExecuteAction (guideDelay, delegate() {
			
			dartboard.guides.HideGuide();
			
			// The bust test runs before AdvancePlay, so the busting dart is never subtracted and
			// adding scoreForRound back is enough. Example: 40 at turn start, 20 scored, then a 25
			// would leave -5; the dialog shows 20 + 20 = 40 and the score returns to 40.
			if (isBust(scoreInfo))
			{
				ui.scoreDialog.ShowMsg("Bust!", "Score returned to beggining of turn: " + (PlayerScore(player.playerIndex) + scoreForRound), 0.5f, delegate() {
					
					scores[player.playerIndex].score += scoreForRound;
					ui.SetScores(player.playerIndex,PlayerScore(player.playerIndex).ToString());
					StartNewMatchRound();
				});
				return;
			}
			
			AdvancePlay(player, scoreInfo);
			
			// check if game is won or lost
			if (isGameWon())
			{
				OnGameWon();
				return;
			}
			if (isGameDraw())
			{
				OnGameDraw();
				return;
			}
			
			//  if not
			// let the player throw again if there is still darts left
			
			if (match.DartsThrownThisRound() >= MatchParameters.InitParameters.numDarts)
			{
				// show the last dart..
				ShowDartsOnCam(CameraBehaviour.CameraPosition.ShowScore);
				
				// Reached once numDarts darts are down; the summary shows this turn's points, or a
				// double-in reminder if the player still hasn't doubled in.
				string msg = "Score: " + scoreForRound; // allow for text to change
				if ( needsToDoubleIn && !HasDoubledIn (player.playerIndex))
				{
					msg = "Need to Double In!";
				}

				ui.scoreDialog.Show(ui.scoreBoards[player.playerIndex],
				                    msg,
				                    "Remaining Score: " + PlayerScore(player.playerIndex),1.5f,
				                    delegate {
					StartNewMatchRound();
				});
			}
			else
			{
				// Darts remain: the guide is rebuilt for the new remaining score, and
				// MatchStartThrow(false) continues the turn without a new match round.
				StartGuide(delegate {					
					MatchStartThrow(false);
				});
			}
		});

	}

	void MatchStartThrow (bool newRound)
	{
		// The first dart of a turn uses match.StartNewRound, and later darts use match.StartThrow.
		if (newRound)
			match.StartNewRound();
		else
			match.StartThrow();

		HumanPlayer human = match.GetPlayer(match.GetActivePlayer()) as HumanPlayer;
		// A human who can finish with a single double gets doubleOutAssistDifficultyMult;
		// otherwise every human gets the turn-based value from UpdateHumanSpeedMult.
		if (human != null && CanDoubleOutWithScore (scores[human.playerIndex].score)) {
			human.difficultyMult = MatchParameters.InitParameters.doubleOutAssistDifficultyMult;
		} else {
			UpdateHumanSpeedMult();
		}
	}
	
	void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos) {
		var darts = match.GetAllDarts();
		// Picks the most recently thrown dart; the clamp makes it use the first dart in the list
		// when none has been thrown.
		Dart dart = darts[Mathf.Clamp(match.DartsThrownThisRound()-1, 0, darts.Count-1)];
		
		ShowDartsOnCam (camPos, dart.transform.position, dart.transform.position);
	}

	void ShowDartsOnCam (CameraBehaviour.CameraPosition camPos, Vector3 position, Vector3 positionFromWhichToOffset)
	{
		// The camera for each position comes from CameraSettings; Init gives it the position, the
		// base to offset from and the dartboard before the controller switches to it.
		CloseLookCamera cameraFromSettings = CameraSettings.instance.GetCamera(camPos) as CloseLookCamera;
		cameraFromSettings.Init(position, positionFromWhichToOffset, match.ui.dartboard);
		
		match.ui.cameraController.SetCameraBehaviour (cameraFromSettings);
	}
	
	void StartNewMatchRound()
	{
		// check if game is won or lost
		if (isGameWon())
		{
			OnGameWon();
			return;
		}
		
		if (isGameDraw())
		{
			OnGameDraw();
			return;
		}
				
		// next round...  give the other player a go
		scoreForRound = 0;
		// Switching comes before the increment, so the player now taking the turn is the one whose
		// turnsPlayedInLeg counts it.
		match.SwitchActivePlayer();
		int newPlayerIndex = match.GetActivePlayer();
		scores [newPlayerIndex].turnsPlayedInLeg++;
		
		HumanPlayer human = match.GetPlayer(newPlayerIndex) as HumanPlayer;
		string msg = string.Empty;
		string startsMsg = ui.scoreBoards[newPlayerIndex].name.text + " turn";
		bool isHuman = (human != null);
		
		if (isHuman)
			startsMsg = "Play!";
		
		// True when the player can finish with one double, matches a turn plan, or can leave a
		// double with one dart.
		if (CanDoubleOut (match.GetActivePlayer ()))
		{
			msg = "Chance to Win!";
		}
		ui.scoreDialog.ShowMsg(startsMsg, msg, 0.5f, delegate() {
			StartGuide(delegate(){
				MatchStartThrow(true);
			});
		});
	}
	
	void StartGuide(System.Action onComplete)
	{
		Dartboard.ScoreInfo target_n_m = FindBestScore( match.GetActivePlayer() );
		ui.ShowGuide( target_n_m );
		
		if (needsToDoubleIn && !HasDoubledIn(match.GetActivePlayer())) {
			ui.dartboard.guides.SetActiveDoubleIn (true);
		}

		// True when the target alone would bring the score to exactly 0; such a target gets an
		// arrow and a Win Shot label.
		bool isWinningShot = (PlayerScore(match.GetActivePlayer())-target_n_m.totalScore == 0);
		Dartboard board = ui.dartboard;

		if (isWinningShot) {
			// Show area to click
			board.guides.ShowArrow(target_n_m.hitNumber, target_n_m.hitPart);
			board.guides.ShowLabel(target_n_m.hitNumber, target_n_m.hitPart, "Win Shot");

		}
		board.guides.BlinkOnce(0.5f, delegate() {
			board.guides.StartBlinking();
		});
		
		// onComplete runs right away, not after the blink, so the throw starts while the guide is
		// still blinking.
		onComplete();
	}
	
	
	bool CanDoubleOut(int playerTag)
	{	
		int score = PlayerScore(playerTag);
		Dartboard.ScoreInfo potential_n_m = FindNextBestScoreWhenCanDoubleOut(score, match.DartsThrownThisRound());
		return potential_n_m != null;
	}
	
	Dartboard.ScoreInfo FindBestScore(int playerTag)
	{	
		int score = PlayerScore(playerTag);
		
		// Have they still to double in
		if ( needsToDoubleIn && !HasDoubledIn (playerTag)) {
			return new Dartboard.ScoreInfo () { hitNumber = 20, multiplier = 2};
		}

		Dartboard.ScoreInfo potential_n_m = FindNextBestScoreWhenCanDoubleOut(score, match.DartsThrownThisRound());
		if (potential_n_m != null)
		{
			return potential_n_m;
		}
		
		potential_n_m = FindBestScoreWhenCantDoubleOut(score);
				
		return potential_n_m;
	}
	
	bool CanDoubleOutWithScore(int score)
	{
		// True when one double finishes: the score is even and at least 2, and its half is 1-20 or
		// 25. For example, 40 is D20 and 50 is the doubled 25; 42 fails because 21 is not a
		// segment, and 0 fails the last check.
		if (score % 2 != 0) return false;
		if (score / 2 > 25) return false;
		if (score / 2 > 20 && score / 2 != 25) return false;
		if (score < 2) return false;
		return true;
	}
	
	Dartboard.ScoreInfo FindNextBestScoreWhenCanDoubleOut(int score, int dartsThrown)
	{
		if (dartsThrown == 3)		// Default to checking for a double out as we can assume a new turn has commenced
			dartsThrown = 0;
		
		if (CanDoubleOutWithScore(score)) {
			return new Dartboard.ScoreInfo(){hitNumber = score/2, multiplier = 2};
		}

		// Turn plans are matched only at the start of a turn, and their first dart is returned.
		if (dartsThrown == 0)
		{
			foreach (var dft in d)
			{
				int score1 = dft.ScoreNeededToApplyStrategy (dartsThrown);
				if (score1 == score && score1 > 0)
				{
					return dft.darts [dartsThrown];
				}
			}
		}
		
		// Scans 20 down to 1 and then 25 (n = 0 stands for 25), trying triple, double, then
		// single, and returns the first dart that leaves a one-double finish. Example: 101 finds
		// nothing on 20, 19 or 18; T17 then leaves 50, the doubled 25.
		for (int n=20; n>=0; n--)
		{
			int tryN = n;
			if (n == 0) tryN = 25;
			for (int m=3; m>0; m--)
			{
				// Can't do 57 with 2 darts. So prevent sending the device looking for that attempt. Save performance..
				if (tryN == 25 && m == 3)
					continue;
				
				int score1 = score - m*tryN;
				if (CanDoubleOutWithScore(score1))
				{
					return new Dartboard.ScoreInfo() {hitNumber = tryN, multiplier = m};
				}
			}
		}
		
		// Null means no single dart leads to a one-double finish, which CanDoubleOut relies on.
		return null;
	}
	
	/// <summary>
	/// Keeps the highest-value dart whose remainder stays above 1, checking 25 as single and double
	/// only; strict &gt; keeps the first dart found on ties. Example: 61 rejects T20 (leaves 1) and
	/// returns T19, leaving 4. At 2 or less nothing qualifies, and the newly built ScoreInfo is
	/// returned as it is.
	/// </summary>
	Dartboard.ScoreInfo FindBestScoreWhenCantDoubleOut(int activeScore)
	{
		Dartboard.ScoreInfo potential_n_m = new Dartboard.ScoreInfo(); 
		for (int multiplier = 1; multiplier <= 3; multiplier++)
		{
			if (multiplier < 3) {
				const int number = 25;
				int potentialScore = potential_n_m.hitNumber * potential_n_m.multiplier;
				int score1 = activeScore - number*multiplier;
				if ( (score1 > 1) && (number*multiplier > potentialScore) )
				{
					potential_n_m.hitNumber = number;
					potential_n_m.multiplier = multiplier;
				}
			}

			for (int number=1; number<=20; number++)
			{
				int potentialScore = potential_n_m.hitNumber * potential_n_m.multiplier;
				int score1 = activeScore - number*multiplier;
				if ( (score1 > 1) && (number*multiplier > potentialScore) )
				{
					potential_n_m.hitNumber = number;
					potential_n_m.multiplier = multiplier;
				}
			}
		}
		return potential_n_m;
	}
	
	bool isBust(Dartboard.ScoreInfo score)
	{
		// A dart busts when it takes the score below 0, leaves exactly 1, which no double can
		// finish, or reaches 0 on anything but a double. Example with 32 left: D16 wins, single 16
		// continues, and T11 (33) busts.
		int dartScore = score.hitNumber * score.multiplier;
		if (PlayerScore(match.GetActivePlayer()) - dartScore < 0)
		{
			return true;
		}
		if (PlayerScore(match.GetActivePlayer()) - dartScore == 1)
		{
			return true;
		}
		if (PlayerScore(match.GetActivePlayer()) - dartScore == 0 && score.multiplier != 2)
		{
			return true;
		}
		return false;
	}
	
	void AdvancePlay(PlayerBase player,Dartboard.ScoreInfo score)
	{
		// The turn tally and the player's score change by the same amount, which keeps the bust
		// restore exact.
		scoreForRound = scoreForRound + score.hitNumber * score.multiplier;
		scores[player.playerIndex].score = scores[player.playerIndex].score - score.hitNumber*score.multiplier;
		ui.SetScores(player.playerIndex,PlayerScore(player.playerIndex).ToString());
	}
	
	bool isGameWon()
	{
		// Only the active player is tested, so this must run while the player who threw is still
		// active.
		if (PlayerScore(match.GetActivePlayer())==0)
		{
			return true;
		}
		return false;
	}
	
	bool isGameDraw()
	{
		return false;
	}
	
	void OnGameWon()
	{
		// The winner defaults to player 1 and becomes player 0 when player 0 is at 0 or has fewer
		// points left.
		int winnerIndex = 1;
		if (PlayerScore(0) == 0)
		{
			winnerIndex = 0;		
		}
		if (PlayerScore(0) < PlayerScore(1))
		{
			winnerIndex = 0;
		}
		
		scores[winnerIndex].sets+=1;
		// The winner's board shows the final score before StartLeg records each leftover score in
		// totalScore and reloads pointsToWin.
		ui.SetScores(winnerIndex, PlayerScore(winnerIndex).ToString());
		for (int i=0; i<scores.Length; i++) {
			scores[i].StartLeg(pointsToWin);
		}			

		string winningPlayerName = ui.scoreBoards[winnerIndex].name.text;
		ui.UpdateSets(scores[0].sets, scores[1].sets);

		// The match ends once the winner's legs reach numRoundsToWin; match.OnGameWon receives
		// whether player 0 won.
		if (scores[winnerIndex].sets >= MatchParameters.InitParameters.numRoundsToWin) {
			ShowDartsOnCam(CameraBehaviour.CameraPosition.ShowWin);
		
			// end match
			ui.scoreDialog.Show(
				ui.scoreBoards[winnerIndex],
			    (winnerIndex==0) ? "You Won!" : winningPlayerName + " won",
			    scores[winnerIndex].sets + " " + GGFormat.SingularPlural("leg", "legs", scores[winnerIndex].sets) + " to " + scores[(winnerIndex+1)%2].sets,
			    2,delegate {
					match.OnGameWon(winnerIndex==0);
				} );		
		} else {
			// start new leg
			int numLegsLeft = MatchParameters.InitParameters.numRoundsToWin-scores[winnerIndex].sets;
			ui.scoreDialog.Show(ui.scoreBoards[winnerIndex],
			                    (winnerIndex == 0) ? "You won this leg!" : "Leg won by " + winningPlayerName,
			                    ((winnerIndex == 0) ? "You need " : winningPlayerName + " needs ") + numLegsLeft + " more " + GGFormat.SingularPlural("Leg", "Legs", numLegsLeft) + " to Win"
			                    , 2, delegate {

				// This makes the next leg open with the player other than playerThatStartLeg,
				// the one that opened the leg just won.
				if (match.GetActivePlayer() == playerThatStartLeg) {
					match.SwitchActivePlayer();
				}
				playerThatStartLeg = match.GetActivePlayer();
				// pointsToWin is reread and the boards are reset for display; the score objects
				// were already reset by StartLeg above.
				pointsToWin = MatchParameters.InitParameters.GameTypeX01Points;
				for (int i=0; i<scores.Length; i++){
					ui.SetScores(i,pointsToWin.ToString()); // reset x01 scores
				}

				StartRound();
			});
		}
	}
	
	void OnGameDraw()
	{
		match.OnGameDraw();
	}
	
	
	#region implemented abstract members of GameTypeBase
	
	public override int NumberOfPlayers ()
	{
		return 2;
	}
	
	
	public override Dartboard.ScoreInfo CurrentTargetScore (int playerTag)
	{
		// Exposes the same target that StartGuide shows.
		return FindBestScore(playerTag);
	}
	
	
	public override void TimeForTurnRanOut ()
	{
		// Captured before the dialog, so the summary names the player whose time ran out. Points
		// already scored this turn are kept, and the turn ends through StartNewMatchRound after
		// the same win check as DartLanded.
		int playerIndex = match.GetActivePlayer();
		
		ui.scoreDialog.ShowMsg("Time Up!", string.Empty, 0.5f, delegate() {
			if (isGameWon())
			{
				OnGameWon();
				return;
			}
			if (isGameDraw())
			{
				OnGameDraw();
				return;
			}
			
			ui.scoreDialog.Show(ui.scoreBoards[playerIndex],
			                    "Score: " + scoreForRound,
			                    "Remaining Score: " + PlayerScore(playerIndex),1.5f,
			                    delegate {
				StartNewMatchRound();
			});
		});
	}
	
	#endregion


}
