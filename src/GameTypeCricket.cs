using UnityEngine;

public class GameTypeCricket : GameTypeBase
{
	static Color humanPlayerColour = new Color(0.1f, 1.0f, 0f, 1.0f); // light green;
	static Color remotePlayerColour = new Color(0f, 0.6f, 1.0f, 1.0f); // light blue;

	//scoring
	private int [] dartboardNumbersToHit = {15, 16, 17, 18, 19, 20, 25};
	private int hitsToClose = 3;
	
	private int [] playerScores = {0, 0};
	public override void StartMatch()
	{
		for (int i = 0; i < playerScores.Length; i++) {
			playerScores[i] = 0;
		}
		
		ui.Init(match, humanPlayerColour, remotePlayerColour);
		
		for (int i = 0; i < playerScores.Length; i++) {
			ui.SetScores(i, playerScores[i].ToString());
		}
		ui.ActivateCricketScoreboard();
		
		match.StartNewRound();
	}
	
	public override void DartLanded (Dart dart, Dartboard dartboard, PlayerBase player)
	{
		Dartboard.ScoreInfo score = dartboard.ScoreForDart(dart.transform);
		
		int playerScoreForThrow = 0;
		//update the cricket scoreborad
		float waitTime = 0;
		if (IsNumberInCricketScores(score.hitNumber)) {
			
			// Points are worked out before the close marks are updated, so the marks still open
			// are subtracted. Example: 20 with one mark left, hit on the triple, scores 2 × 20 =
			// 40.
			playerScoreForThrow = CalculateScoreForThrow(score);
			
			if (!ui.IsNumberClosed(score.hitNumber, hitsToClose, player.playerIndex)) {
				// The label shows only the marks actually used, so a triple with one mark left
				// shows "+1".
				int closingHits = Mathf.Min(score.multiplier,ui.HitsToCloseNumber(score.hitNumber, hitsToClose, player.playerIndex));
				ui.moveLabel.ShowOnPosition("+" + closingHits.ToString() + " Close", dart.myTip.position);
				ui.UpdateCricketCloseScore(score, hitsToClose, player.playerIndex);
				waitTime = 0.5f;
			}
		}
		
		//clac player score
		this.WaitAndExecuteAction(waitTime,delegate() {
			ui.moveLabel.ShowOnPosition(playerScoreForThrow.ToString() + " Points", dart.myTip.position);
			playerScores[player.playerIndex] += playerScoreForThrow;
			
			ui.SetScores(player.playerIndex, playerScores[player.playerIndex].ToString());
			
			if (IsGameWon()) {
				OnGameWon();
			}
			else if (match.DartsThrownThisRound() >= MatchParameters.InitParameters.numDarts) {
				match.SwitchActivePlayer();
				match.StartNewRound();
			}
			else {
				match.StartThrow();
			}
		});
	}
	
	
	//helpers
	bool IsNumberInCricketScores(int hitNumber)
	{
		for(int i = 0; i < dartboardNumbersToHit.Length;i++)
		{
			if (dartboardNumbersToHit[i] == hitNumber)
				return true;
		}
		return false;
	}
	
	//returns the points for the hits beyond closing the number, 0 if the other player has closed it
	int CalculateScoreForThrow(Dartboard.ScoreInfo score) 
	{
		//the active player
		int currentPlayerIndex = match.GetActivePlayer();
		//so the other player
		int otherPlayerIndex = (currentPlayerIndex == 0)?1:0;
		
		//return 0 if closed by other player
		if (ui.IsNumberClosed(score.hitNumber,hitsToClose,otherPlayerIndex)) {
			return 0;
		}
		
		// Marks beyond those needed to close are the only ones that score; Max keeps the result
		// from going below 0.
		int hitsToCount = Mathf.Max(0,score.multiplier - ui.HitsToCloseNumber(score.hitNumber,hitsToClose,currentPlayerIndex) );
		
		return score.hitNumber * (hitsToCount);
	}
	
	public override int NumberOfPlayers()
	{
		return 2;
	}
	
	public override Dartboard.ScoreInfo CurrentTargetScore(int playerTag)
	{
		var currentPlayerIndex = playerTag;
		//so the other player
		var otherPlayerIndex = (currentPlayerIndex == 0)?1:0;
		
		//check the score
		if (playerScores[currentPlayerIndex] - playerScores[otherPlayerIndex] > 50) {
			return GetScoreForClosingNumber(playerTag);
		}
		else {
			return GetScoreForScoringPoints(playerTag);
		}
	}
	
	Dartboard.ScoreInfo GetScoreForScoringPoints(int playerTag)
	{
		Dartboard.ScoreInfo result = new Dartboard.ScoreInfo();
		//the active player
		var currentPlayerIndex = playerTag;
		//so the other player
		var otherPlayerIndex = (currentPlayerIndex == 0)?1:0;
		
		//for each number that is being trakced
		for (int i = 0; i < dartboardNumbersToHit.Length; i++)
		{
			//make sure it is not closed
			if (ui.IsNumberClosed(dartboardNumbersToHit[i], hitsToClose,otherPlayerIndex))
				continue;
			
			//it can count
			int multi = ((dartboardNumbersToHit[i] == 25)?2:3);			
			int score = multi * dartboardNumbersToHit[i];
			
			if (score > result.totalScore) {
				result.hitNumber = dartboardNumbersToHit[i];
				result.multiplier = multi;
			}
		}
		
		return result;
	}
	
	Dartboard.ScoreInfo GetScoreForClosingNumber(int playerTag)
	{
		Dartboard.ScoreInfo result = new Dartboard.ScoreInfo();
		//the active player
		var currentPlayerIndex = playerTag;
		//so the other player
		var otherPlayerIndex = (currentPlayerIndex == 0)?1:0;
		
		//for each number that is being trakced
		for (int i = 0; i < dartboardNumbersToHit.Length; i++)
		{
			//make sure it is not closed
			if (ui.IsNumberClosed(dartboardNumbersToHit[i], hitsToClose,currentPlayerIndex))
				continue;
			
			//it can count
			int multi = ((dartboardNumbersToHit[i] == 25)?2:3);			
			int score = multi * dartboardNumbersToHit[i];
			
			if (score > result.totalScore) {
				result.hitNumber = dartboardNumbersToHit[i];
				result.multiplier = multi;
			}
		}
		
		return result;
	}
	
	//won when all three hits is hit
	bool IsGameWon()
	{
		//the active player
		var currentPlayerIndex = match.GetActivePlayer();
		//so the other player
		var otherPlayerIndex = (currentPlayerIndex == 0)?1:0;
		
		//for each number that is being trakced
		for (int i = 0; i < dartboardNumbersToHit.Length; i++)
		{
			//make sure it is not closed
			if (!ui.IsNumberClosed(dartboardNumbersToHit[i], hitsToClose,currentPlayerIndex))
				return false;
		}
		
		//there is a draw rule: closing all numbers on equal points wins too
		return (playerScores[currentPlayerIndex] >= playerScores[otherPlayerIndex]);
	}
	
	void OnGameWon()
	{
		Debug.Log("On game won");
		bool won = false;
		// Player 0 wins on a higher score, or on a tie when player 0 is the active player.
		if (playerScores[0] == playerScores[1] && match.GetActivePlayer() == 0) {
			won = true;
		}
		
		if (playerScores[0] > playerScores[1]) {
			won = true;
		}
		match.OnGameWon(won);
	}
	
	public override void TimeForTurnRanOut()
	{
	}
}
