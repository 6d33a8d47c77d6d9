/*
 * Base for a mode's rules: MatchController sets match and ui in its Awake, calls StartMatch when
 * enabled, and passes each landed dart and each turn timeout here.
 */
using UnityEngine;

public abstract class GameTypeBase : MonoBehaviour
{
	public MatchController match;
	public MatchUI ui;

	public abstract void StartMatch();

	public abstract void DartLanded(Dart dart, Dartboard dartboard, PlayerBase player);

	public abstract int NumberOfPlayers();

	public abstract Dartboard.ScoreInfo CurrentTargetScore(int playerTag);

	public abstract void TimeForTurnRanOut();

	public virtual bool ShouldShowOpponentHand()
	{
		return false;
	}

	public virtual bool GameTypeHasAWinner()
	{
		return true;
	}
}
