/*
 * Runs a one-player practice game that picks a random target segment and ring, awards points when
 * a dart hits it exactly, and then picks a new one. StartMatch seeds the first target, DartLanded
 * judges each dart against currentScore, and StartGuide keeps the board guide showing whatever
 * target is current. A new round starts after the configured number of darts, with no player
 * switching.
 */
using System;
using UnityEngine;

public class GameTypePractice : GameTypeBase
{	
	private Dartboard.ScoreInfo currentScore;
	private int playerScore;
	
	static Color humanPlayerColour = new Color(0.1f, 1.0f, 0f, 1.0f); // light green;
	
	public override void StartMatch()
	{
		playerScore = 0;
		currentScore = GenerateNewScore();
		ui.Init(match, humanPlayerColour);
		
		ShowInroCam();
		// The guide and first round wait until the intro dialog closes after 3 seconds.
		ui.scoreDialog.Show(ui.scoreBoards[0], "Practice", "Hit random targets on the board", 3.0f,delegate(){
			StartGuide();
			match.StartNewRound();
		} );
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
	
	private void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos, Vector3 position, Vector3 positionFromWhichToOffset)
	{
		CloseLookCamera cam = CameraSettings.instance.GetCamera(camPos) as CloseLookCamera;
		cam.Init(position, positionFromWhichToOffset, match.ui.dartboard );
		
		match.ui.cameraController.SetCameraBehaviour(cam,false);
	}
	
	public override void DartLanded (Dart dart, Dartboard dartboard, PlayerBase player)
	{
		Dartboard.ScoreInfo score = dartboard.ScoreForDart(dart.transform);
		
		float waitTime = 0.5f;
		if (score.hitNumber != 0) {
			dartboard.guides.ShowGuide(score.hitNumber, score.hitPart);
			dartboard.guides.BlinkXTimes(0.25f,2,null);
			waitTime = 0.5f;
		}
		
		// The new target is drawn before the wait, so the StartGuide call after it already shows
		// the next target.
		if (isAdvanced(score)) {
			currentScore = GenerateNewScore();
			ui.moveLabel.ShowOnPosition("Great!", dart.myTip.position);
			AdvanceGuide (player, score);
		}
		else {
			dartboard.guides.SetGuideColor(Color.red);
			ui.moveLabel.ShowOnPosition("Miss!", dart.myTip.position);
		}	
		
		// Both branches end by refreshing the guide for the current target, whether the dart hit
		// or missed.
		this.WaitAndExecuteAction(waitTime, delegate(){
			if (match.DartsThrownThisRound() >= MatchParameters.InitParameters.numDarts) {
				match.StartNewRound();
			}
			else {
				match.StartThrow();
			}
			StartGuide();
		});		
	}
	
	void StartGuide()
	{
		ui.ShowGuide(currentScore);
		var dartboard = ui.dartboard;
		dartboard.guides.BlinkOnce(0.5f, delegate(){
			dartboard.guides.StartBlinking();
		} );
	}
	
	void AdvanceGuide(PlayerBase player, Dartboard.ScoreInfo score)
	{
		// Points are number times ring, e.g. a double 18 adds 36.
		playerScore += score.hitNumber * score.multiplier;
		ui.SetScores(player.playerIndex,playerScore.ToString());
	}
	
	bool isAdvanced(Dartboard.ScoreInfo score)
	{
		// Number and ring must both match exactly, so a triple on a single target counts as a
		// miss.
		if (currentScore.hitNumber != score.hitNumber) {
			return false;
		}
		if (currentScore.multiplier != score.multiplier) {
			return false;
		}
		return true;
	}
	
	//Helper fucntions
	Dartboard.ScoreInfo GenerateNewScore()
	{
		Dartboard.ScoreInfo score = new Dartboard.ScoreInfo();
		// Unity's integer Range excludes the top value, so this gives 1 to 21, with 21 standing
		// for the bull.
		score.hitNumber = UnityEngine.Random.Range(1,22);
		if (score.hitNumber == 21)
			score.hitNumber = 25;
		// This gives 1 to 4, with 4 folded into 1, so singles come up half the time and doubles
		// and triples a quarter each; a triple bull is then lowered to a double.
		score.multiplier = UnityEngine.Random.Range(1,5);
		if (score.multiplier > 3)
			score.multiplier = 1;
		if (score.hitNumber == 25 && score.multiplier == 3)
			score.multiplier = 2;
		return score;
	}
	
	public override int NumberOfPlayers()
	{
		return 1;
	}
	
	public override Dartboard.ScoreInfo CurrentTargetScore(int playerTag)
	{
		return currentScore;
	}
	
	public override void TimeForTurnRanOut()
	{
	}
}
