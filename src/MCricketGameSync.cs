/// <summary>
/// Score sync for cricket games. All four overrides are empty, so no score bytes are sent or read.
/// </summary>
public class MCricketGameSync : MGameScore
{
    public override void SetScoresAndType(GameTypeBase gameType)
    {

    }

    public override void SyncScores(GameTypeBase gameType)
    {

    }

    public override void SendScore(GGNetwork network)
    {

    }

    public override void GetScore(GGNetwork network)
    {

    }
}
