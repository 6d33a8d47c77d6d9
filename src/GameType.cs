/// <summary>
/// The match modes; MatchParams.gameType picks one and defaults to X01.
/// </summary>
public enum GameType
{
	GameTypeX01,
	GameTypeTraining,
	GameTypeAroundTheClock,
	GameTypeCricket
}
