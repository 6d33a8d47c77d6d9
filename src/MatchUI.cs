/*
 * Holds the match screen's widgets and fills them for MatchController and the game types: names
 * and scores by player index, the legs line, the board guides and the cricket boards.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchUI : MonoBehaviour
{
	public Dartboard dartboard;
	public CameraController cameraController;
	public HandPointer hand;
	public TargetString target;
	public TargetString moveLabel;
	public LinePointer linePoint;
	public MsgBubble msgBubble;
	public ScoreDialog scoreDialog;
	public List<ScoreBoard> scoreBoards = new List<ScoreBoard>();
	public List<CricketScoreboard> cricketScoreboards = new List<CricketScoreboard>();
	public UILabel sets;
	public GameObject singlePlayerUI;

	/// <summary>
	/// Calls the two-player Init first, which hides the single-player panel; the lines after it
	/// then hide the second board and show that panel again, so their order matters.
	/// </summary>
	public void Init(MatchController match, Color colour)
	{
		Init(match, colour, colour);
		scoreBoards[1].panel.SetActive(false);
		singlePlayerUI.SetActive(true);
	}

	public void Init(MatchController match, Color colour1, Color colour2)
	{
		MatchParameters.MatchParams p = MatchParameters.InitParameters;
		// Board 0 gets player 1's name and colour and board 1 gets player 2's; both panels are
		// made visible.
		SetName(scoreBoards[0], p.player1Name, colour1);
		SetName(scoreBoards[1], p.player2Name, colour2);
		singlePlayerUI.SetActive(false);
		// The legs line starts hidden until ShowSets(true).
		ShowSets(false);
	}

	void SetName(ScoreBoard scoreBoard, string name, Color colour)
	{
		scoreBoard.panel.SetActive(true);
		scoreBoard.name.color = colour;
		scoreBoard.name.text = name;
	}

	public void SetScores(int playerIndex, string text)
	{
		scoreBoards[playerIndex].score.text = text;
	}

	public void ShowSets(bool show)
	{
		sets.gameObject.SetActive(show);
	}

	public void UpdateSets(int sets1, int sets2)
	{
		// For example, 2 and 1 show "Legs 2 : 1".
		sets.text = "Legs " + sets1 + " : " + sets2;
	}

	public void ShowGuide(Dartboard.ScoreInfo score)
	{
		dartboard.guides.ShowGuide(score.hitNumber, score.hitPart);
	}

	// Shanghai shows the rings of the number that are not hit yet.
	public void ShowGuideShanghai(Dartboard.ScoreInfo score, GameTypeAroundTheClock.AroundTheClockScore progress)
	{
		GuidePart part = GuidePart.None;
		// For example, a number hit only as a double lights x1Inner, x1Outer and x3Mult, and one
		// hit every way lights None.
		if (!progress.isX1Hit)
			part |= GuidePart.x1Inner | GuidePart.x1Outer;
		if (!progress.isX2Hit)
			part |= GuidePart.x2Mult;
		if (!progress.isX3Hit)
			part |= GuidePart.x3Mult;
		dartboard.guides.ShowGuide(score.hitNumber, part);
	}

	public void ActivateCricketScoreboard()
	{
		foreach (CricketScoreboard scoreboard in cricketScoreboards)
			scoreboard.Show();
	}

	public bool IsNumberClosed(int number, int hitsToClose, int playerIndex)
	{
		// Cricket queries and updates go to the scoreboard at the given player index.
		return cricketScoreboards[playerIndex].IsNumberClosed(number, hitsToClose);
	}

	public int HitsToCloseNumber(int number, int hitsToClose, int playerIndex)
	{
		return cricketScoreboards[playerIndex].HitsToCloseNumber(number, hitsToClose);
	}

	public void UpdateCricketCloseScore(Dartboard.ScoreInfo score, int hitsToClose, int playerIndex)
	{
		cricketScoreboards[playerIndex].UpdateCricketCloseScore(score, hitsToClose);
	}
}
