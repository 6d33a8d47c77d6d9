/*
 * Carries a training game's list of target scores. SetScoresAndType copies them as ScoreInfoData
 * on the sending side, and SendScore and GetScore move them as a count followed by each entry.
 * SyncScores then rebuilds Dartboard.ScoreInfo targets on the receiving game and refreshes its UI.
 */
using System.Collections.Generic;

public class MTrainingGameSync : MGameScore
{
    public List<ScoreInfoData> scoreInfoData = new List<ScoreInfoData>();

    /// <summary>
    /// Appends to scoreInfoData without clearing it, as GetScore also does.
    /// </summary>
    public override void SetScoresAndType(GameTypeBase gameType)
    {
        GameTypeTraining gt = gameType as GameTypeTraining;

        foreach (Dartboard.ScoreInfo si in gt.scoresToHit)
        {
            ScoreInfoData sid = si.GetScoreInfoData();
            scoreInfoData.Add(sid);
        }
    }

    public override void SyncScores(GameTypeBase gameType)
    {
        GameTypeTraining gt = gameType as GameTypeTraining;

        List<Dartboard.ScoreInfo> lsi = new List<Dartboard.ScoreInfo>();
        foreach (ScoreInfoData sid in scoreInfoData)
        {
            Dartboard.ScoreInfo si = new Dartboard.ScoreInfo();

            si.hitNumber = sid.hitNumber;
            si.multiplier = sid.multiplier;
            // hitPart is assigned only when the sender had one; otherwise it keeps the new
            // ScoreInfo's default.
            if (sid.hitPartSet)
            {
                si.hitPart = sid.hitPart_;
            }

            lsi.Add(si);
        }

        gt.scoresToHit = lsi;

        for (int i = 0; i < gt.NumberOfPlayers(); i++)
        {
            // Every player's score label shows the number of remaining targets, for example "3"
            // for three entries.
            gt.ui.SetScores(i, gt.scoresToHit.Count.ToString());
        }

        DartboardGuides guides = gt.ui.dartboard.guides;
        guides.ShowListOfNumbers(gt.scoresToHit);
    }

    public override void SendScore(GGNetwork network)
    {
        network.AddInt(this.scoreInfoData.Count);

        foreach (ScoreInfoData sid in scoreInfoData)
        {
            sid.Send(network);
        }
    }

    public override void GetScore(GGNetwork network)
    {
        int lCount = network.GetInt();
        for (int i = 0; i < lCount; i++)
        {
            ScoreInfoData sid = new ScoreInfoData();
            sid.Deserialize(network);

            scoreInfoData.Add(sid);
        }
    }
}
