/// <summary>
/// Per-mode score sync contract: copy scores from a game, apply them back, and write and read them.
/// </summary>
public abstract class MGameScore
{
    public abstract void SetScoresAndType (GameTypeBase gameType);
    public abstract void SyncScores (GameTypeBase gameType);
    public abstract void SendScore(GGNetwork network);
    public abstract void GetScore(GGNetwork network);
}
