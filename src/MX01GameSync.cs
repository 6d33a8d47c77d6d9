/// <summary>
/// Syncs the two players' X01 scores. SetScoresAndType takes scores[0] and scores[1] from the game,
/// and SendScore writes each one as score, sets, totalScore, hasDoubledIn and turnsPlayedInLeg.
/// GetScoreFromNet reads those fields back in that order into new X01PlayerScore objects.
/// SyncScores stores the sender's first player in local slot 1 and its second in slot 0, then
/// updates the sets display and every player's score label. Only the first two slots are sent and
/// overwritten.
/// </summary>
public class MX01GameSync : MGameScore
{

    public GameTypeX01.X01PlayerScore p1X01Score;
    public GameTypeX01.X01PlayerScore p2X01Score;

    public override void SetScoresAndType(GameTypeBase gameType)
    {
        GameTypeX01 x01game = gameType as GameTypeX01;
        p1X01Score = x01game.scores[0];
        p2X01Score = x01game.scores[1];
    }

    public override void SyncScores(GameTypeBase gameType)
    {
        GameTypeX01 x01game = gameType as GameTypeX01;
        x01game.scores[0] = p2X01Score;
        x01game.scores[1] = p1X01Score;

        x01game.ui.UpdateSets(x01game.scores[0].sets, x01game.scores[1].sets);

        for (int i = 0; i < x01game.scores.Length; i++)
        {
            x01game.ui.SetScores(i, x01game.scores[i].score.ToString());
        }
    }

    public override void SendScore(GGNetwork network)
    {
        SendScore(network, this.p1X01Score);
        SendScore(network, this.p2X01Score);
    }

    void SendScore(GGNetwork network, GameTypeX01.X01PlayerScore score)
    {
        network.AddInt(score.score);
        network.AddInt(score.sets);
        network.AddInt(score.totalScore);
        network.AddBool(score.hasDoubledIn);
        network.AddInt(score.turnsPlayedInLeg);
    }

    public override void GetScore(GGNetwork network)
    {
        this.p1X01Score = GetScoreFromNet(network);
        this.p2X01Score = GetScoreFromNet(network);
    }

    GameTypeX01.X01PlayerScore GetScoreFromNet(GGNetwork network)
    {
        GameTypeX01.X01PlayerScore score = new GameTypeX01.X01PlayerScore();

        score.score          = network.GetInt();
        score.sets           = network.GetInt();
        score.totalScore     = network.GetInt();
        score.hasDoubledIn   = network.GetBool();
        score.turnsPlayedInLeg = network.GetInt();

        return score;
    }
}
