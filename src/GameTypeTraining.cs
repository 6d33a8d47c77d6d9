/*
 * Runs a cooperative two-player training mode built on a shared list of targets. StartMatch seeds
 * the random generator from the match parameters, shuffles the numbers 1–20 and takes the first
 * thirteen as eight singles, three doubles and two triples. It then shows an intro camera and
 * dialog before the first round. DartLanded removes any target the dart matches, flashes the guide
 * green or red, and after a short delay either ends training, passes the turn after three darts,
 * or lets the same player throw again.
 */
using UnityEngine;
using System.Collections.Generic;
using GG.Serialization;
using ProtoSerializer;
using System.Reflection.Emit;

public class GameTypeTraining : GameTypeBase
{
	/// <summary>
	/// Passed to ui.Init as both colours, so both players share it.
	/// </summary>
	static Color humanPlayerColour = new Color (  0.1f, 1.0f, 0f, 1f ); 

    /// <summary>
    /// Holds the remaining targets; its Count is shown as every player's score, and training ends
    /// when it is empty.
    /// </summary>
    public List<Dartboard.ScoreInfo> scoresToHit;

    /// <summary>
    /// Counts the darts in the current turn; it is reset to 0 on a player switch or when time runs
    /// out.
    /// </summary>
    int dartsThrownInRound = 0;
	
	/// <summary>
	/// Counts throws by both players together and is never reset here; it appears in the completion
	/// message.
	/// </summary>
	public int throws = 0;

    public GameTypeTraining()
    {
    }

    /// <summary>
    /// Shuffles a copy, leaving the input untouched: each slot i swaps with a random slot in [i,
    /// Count), because Random.Range with ints excludes its upper bound. The last slot is skipped
    /// since it could only swap with itself, and an empty list returns an empty copy.
    /// </summary>
    public List<T> randomizeList<T>(List<T> listToRandomize)
    {
        List<T> returnList = new List<T>(listToRandomize);
        for (int i = 0; i < listToRandomize.Count - 1; i++)
        {
            int randIndex = UnityEngine.Random.Range(i, returnList.Count);

            T temp = returnList[i];
            returnList[i] = returnList[randIndex];
            returnList[randIndex] = temp;
        }
        return returnList;
    }

    public override void StartMatch()
    {
        DartboardGuides guides = ui.dartboard.guides;

        ui.Init(match, humanPlayerColour, humanPlayerColour);

        scoresToHit = new List<Dartboard.ScoreInfo>();
        int countSingles = 8;
        int countDoubles = 3;
        int countTriples = 2;

        List<int> dartboardNumbers = new List<int>();
        for (int i = 1; i <= 20; i++)
        {
            dartboardNumbers.Add(i);
        }

        MatchParameters.MatchParams matchParam = MatchParameters.InitParameters;
        // Equal name hash codes and flags give the same seed, so they give the same shuffle and
        // the same targets.
        UnityEngine.Random.seed = matchParam.player1Name.GetHashCode() + matchParam.player2Name.GetHashCode() + matchParam.player1Flag +matchParam.player2Flag;
        List<int> randomNumbers = randomizeList<int>(dartboardNumbers);

        // Takes distinct numbers from the shuffled 1–20, so no number is a target twice; this
        // needs the thirteen targets to fit in twenty.
        for (int i = 0; i < countSingles + countDoubles + countTriples; i++)
        {
            Dartboard.ScoreInfo si = new Dartboard.ScoreInfo();
            si.hitNumber = randomNumbers[i];
            int hitIndex = Dartboard.FindIndexForNumber(si.hitNumber);
            if (i < countSingles)
            {
                // The part alternates with the parity of the board index, e.g. index 4 gives PartA
                // and index 5 gives PartB.
                si.hitPart = (hitIndex % 2 == 0) ? GuidePart.PartA : GuidePart.PartB;
                si.multiplier = 1;
            }
            else if (i < countSingles+countDoubles)
            {
                si.hitPart = GuidePart.x2Mult;
                si.multiplier = 2;
            }
            else
            {
                si.hitPart = GuidePart.x3Mult;
                si.multiplier = 3;
            }
            scoresToHit.Add(si);
        }

        for (int i = 0; i < NumberOfPlayers(); i++)
        {
            match.ui.SetScores(i, scoresToHit.Count.ToString());
        }
  
        ShowInroCam();
        float introDuration = 2.5f;
        int activePlayer = match.GetActivePlayer();

        ui.scoreDialog.Show(ui.scoreBoards[activePlayer], "Train together to hit all targets!","You have to complete this as a team!", introDuration, delegate()
                                         {
            guides.ShowListOfNumbers(this.scoresToHit);
            this.StartNewRound();
		});
    }

    void StartNewRound()
    {
		// Player 0 gets "Your turn!"; the other player's message uses player2Name.
		string msgForRound = (match.GetActivePlayer() == 0)? "Your turn!" : MatchParameters.InitParameters.player2Name+" Plays!" ;
			
		ui.scoreDialog.ShowMsg (msgForRound, string.Empty, 0.5f, delegate() {
			match.StartNewRound();
		});
    }

    public override void DartLanded(Dart dart, Dartboard dartboard, PlayerBase player)
    {
		Dartboard.ScoreInfo si = dartboard.ScoreForDart(dart.transform);

		// Returns null when the dart matched no remaining target; otherwise that target is already
		// removed before the counts below are shown.
		Dartboard.ScoreInfo actualHitScore = GetAndRemoveScore(scoresToHit, si);
		
        float nextAction = 0f;

		dartsThrownInRound++;
        throws++;
        for (int i = 0; i < NumberOfPlayers(); i++)
        {
            match.ui.SetScores(i, scoresToHit.Count.ToString());
        }

		if(actualHitScore == null)
        {
			ui.moveLabel.ShowOnPosition( si.totalScore.ToString(), dart.myTip.position );
		}
        else
        {
			ui.moveLabel.ShowOnPosition(GGFormat.RandomFrom(new string[] { "Good", "Success", "Great", "Closed", "Excellent", "Yes!" }), dart.myTip.position);  // show correct hit 
		}

		
		// When hitNumber is 0 no guide is shown, and nextAction stays 0, so the follow-up runs
		// without the half-second pause.
		if (si.hitNumber != 0) 
		{
			dartboard.guides.ShowGuide (si.hitNumber, si.hitPart);

            dartboard.guides.BlinkXTimes( 0.25f, 2f, null);
			
			nextAction = 0.5f;
			
			if(actualHitScore !=null){	dartboard.guides.SetGuideColor( Color.green);	}
			else {	dartboard.guides.SetGuideColor( Color.red);	}
		}

		dartboard.guides.ShowListOfNumbers( scoresToHit );

        this.WaitAndExecuteAction(nextAction, delegate ()
        {
            dartboard.guides.HideGuide();
            dartboard.guides.ShowListOfNumbers(scoresToHit);


            // Completion is checked before the dart count, so a hit that empties the list ends
            // training even on a turn's third dart.
            if (isTrainingDone())
            {
                ui.scoreDialog.Show(ui.scoreBoards[0], "Training completed in " + throws + " throws!", "You are a great team!", 2.5f, delegate ()
                {
                    match.OnTrainingComplete();
                });
            }
            else if (dartsThrownInRound >= 3)
            {
                dartsThrownInRound = 0;
                match.SwitchActivePlayer();
                StartNewRound();
            }
            else
            {
                match.StartThrow();
            }
        });
    }

    public bool isTrainingDone()
    {
        return scoresToHit.Count == 0;
    }

	/// <summary>
	/// Matches on number and part only, ignoring the multiplier, and removes just the first match.
	/// It swaps the last entry into the hit slot, so order changes: [A,B,C,D] with B hit becomes
	/// [A,D,C].
	/// </summary>
	public Dartboard.ScoreInfo GetAndRemoveScore(List<Dartboard.ScoreInfo> scoreList, Dartboard.ScoreInfo hitScore)
	{
		for (int i =0; i < scoreList.Count; i++)
		{
			Dartboard.ScoreInfo si = scoreList[i];
			if (si.hitNumber == hitScore.hitNumber && si.hitPart == hitScore.hitPart)
			{
				// we will make the array continous
				scoreList[i] = scoreList[scoreList.Count-1];
				scoreList.RemoveAt (scoreList.Count-1);
				return si;
			}
		}

		return null;
	}

	public override int NumberOfPlayers()
    {
        return 2;
    }

    /// <summary>
    /// Because of the swap-removal, index 0 is not necessarily the earliest target built.
    /// </summary>
    public override Dartboard.ScoreInfo CurrentTargetScore(int playerTag)
    {
        if (scoresToHit.Count == 0)
        {
            return null;
        }
        return scoresToHit[0];
    }

    public override bool ShouldShowOpponentHand()
    {
        return true;
    }

    public override void TimeForTurnRanOut()
    {
        // Restarts the round for the same player, because no switch happens here.
        ui.scoreDialog.ShowMsg ("Time Up!", string.Empty, 0.5f, delegate() {
            dartsThrownInRound = 0;
            StartNewRound();
		});
    }

    public override bool GameTypeHasAWinner()
    {
        return false;
    }

     void ShowInroCam()
   	 {
		
        HumanPlayer hPlayer = match.GetPlayer(0) as HumanPlayer;
        if (hPlayer != null)
        {
            // The wall point is the camera position projected onto z = 0.
            Vector3 camPos = hPlayer.transform.position + hPlayer.camOffset;
            Vector3 wallPosition = camPos;
            wallPosition.z = 0;

            ShowDartsOnCam(CameraBehaviour.CameraPosition.ShowIntro, wallPosition, camPos);
        }
		
    }

    void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos)
    {
        // Clamp picks the most recent dart; with none thrown this round, the index becomes 0.
        Dart d =  match.GetAllDarts()[Mathf.Clamp(match.DartsThrownThisRound() - 1, 0, match.GetAllDarts().Count - 1)];
        ShowDartsOnCam(camPos, d.transform.position, d.transform.position);
    }

    void ShowDartsOnCam(CameraBehaviour.CameraPosition camPos, Vector3 position, Vector3 positionFromWhichToOffset)
    {
        CloseLookCamera introCam = (CameraSettings.instance.GetCamera(camPos) as CloseLookCamera);
        introCam.Init(position, positionFromWhichToOffset, match.ui.dartboard);

        match.ui.cameraController.SetCameraBehaviour(introCam, false);
    }
}
