/// <summary>
/// Settings for the next match, shared through the static InitParameters that MatchController and
/// MatchUI read. The defaults give an untimed 501 X01 game of three darts, with one round to win.
/// </summary>
public static class MatchParameters
{
	public class MatchParams
	{
		public GameType gameType = GameType.GameTypeX01;
		public int numDarts = 3;
		public string player1Name = "Player 1";
		public string player2Name = "Player 2";
		public int player1Flag;
		public int player2Flag;
		public HitMode aroundTheClockMode = HitMode.Singles;
		public int GameTypeX01Points = 501;
		public int numRoundsToWin = 1;
		public bool needsToDoubleIn;
		// Seconds a player may hold a dart in a turn; 0 means no limit.
		public float turnTime;
		public int numPointsBeforeSlowDown;
		public float minSpeedMult = 1f;
		public float turnsToMinSpeedMult = 1f;
		public float doubleOutAssistDifficultyMult = 1f;
		public float baseDifficultyMult = 1f;
	}

	public static MatchParams InitParameters = new MatchParams();
}
