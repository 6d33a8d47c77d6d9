/// <summary>
/// Maps a GameType to a new instance of its matching MGameScore subclass for X01, training,
/// around-the-clock or cricket. Any other value yields null, which MGameSync stores as its
/// gameScore.
/// </summary>
public static class MGameScoreFactory
{
    public static MGameScore GetGameScoreMsg(GameType gameType)
    {
        switch (gameType)
        {
            case GameType.GameTypeX01:
                return new MX01GameSync();
            case GameType.GameTypeTraining:
                return new MTrainingGameSync();
            case GameType.GameTypeAroundTheClock:
                return new MAroundTheClockGameSync();
            case GameType.GameTypeCricket:
                return new MCricketGameSync();
            default:
                return null;
        }
    }
}
