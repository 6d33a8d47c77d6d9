/*
 * Snapshots a match's turn state (active player, throw flag, darts taken and the nested dart
 * lists) and sends it with the mode-specific score block as one SendGameScore message, or rebuilds
 * that state from an incoming message. Callers fill it with InitSendData before Send. Deserialize
 * reads the fields in exactly the order Send writes them and passes the score tail to the
 * MGameScore that the constructor picked from the game type.
 */
using System.Collections.Generic;

public class MGameSync
{
    public GameType gameType;
    public int activePlayerTag;
    public bool inThrow;
    public int dartsTakenFromPool;
    public List<List<DartData>> dartsPool;
    public MGameScore gameScore; 

    /// <summary>
    /// The score handler is chosen once here; Deserialize later overwrites gameType but keeps this
    /// handler.
    /// </summary>
    public MGameSync(GameType gameType)
    {
        this.gameType = gameType;
        this.gameScore = MGameScoreFactory.GetGameScoreMsg(gameType);
    }

    public void InitSendData(GameTypeBase gameTypeBase, MatchController match, List<List<Dart>> darts)
    {

        this.activePlayerTag = match.GetActivePlayer();
        this.inThrow = match.IsPlayerInThrow();
        this.dartsTakenFromPool = match.dartsTakenFromPool;
        this.dartsPool = this.GetDartPoolData(darts);

        gameScore.SetScoresAndType(gameTypeBase);
    }

    /// <summary>
    /// Converts each Dart to DartData while keeping the nesting, so an input of [[a, b], [c]]
    /// becomes a list holding a list of two DartData and a list of one.
    /// </summary>
    List<List<DartData>> GetDartPoolData(List<List<Dart>> dartsPool)
    {
        List<List<DartData>> ddp = new List<List<DartData>>();

        foreach (List<Dart> ld in dartsPool)
        {
            List<DartData> ldd = new List<DartData>();
            foreach (Dart d in ld)
            {
                ldd.Add(d.GetDartData());
            }
            ddp.Add(ldd);
        }

        return ddp;
    }

    public void Send(GGNetwork network)
    {
        network.BeginWrite((byte)NetworkMessages.SendGameScore);
        network.AddInt((int)this.gameType);
        network.AddInt(this.activePlayerTag);
        network.AddBool(this.inThrow);
        network.AddInt(this.dartsTakenFromPool);
        this.SendDartPool(network);
        this.gameScore.SendScore(network);

        network.EndWrite();
        network.Send(true, (byte)NetworkChannels.ChatChannel);
    }

    /// <summary>
    /// Writes the outer count, then each inner list's count followed by its darts, so [[a, b], [c]]
    /// goes out as 2, 2, a, b, 1, c, which GetDartPool reads back in the same shape.
    /// </summary>
    void SendDartPool(GGNetwork network)
    {
        network.AddInt(this.dartsPool.Count);
        
        foreach (List<DartData> ldd in this.dartsPool)
        {
            network.AddInt(ldd.Count);

            foreach (DartData dd in ldd)
            {
                dd.SendDartData(network);
            }
        }
    }

    public void Deserialize(GGNetwork network)
    {
        this.gameType        = (GameType)network.GetInt();
        this.activePlayerTag = network.GetInt();
        this.inThrow         = network.GetBool();
        this.dartsTakenFromPool = network.GetInt();
        this.dartsPool = this.GetDartPool(network);
        this.gameScore.GetScore(network);
    }

    List<List<DartData>> GetDartPool(GGNetwork network)
    {   
        List<List<DartData>> olldd = new List<List<DartData>>();

        int lCountOfOuterList = network.GetInt();

        for (int i = 0; i < lCountOfOuterList; i++)
        {
            List<DartData> lldd = new List<DartData>();

            int lCountOfList = network.GetInt();

            for (int j = 0; j < lCountOfList; j++)
            {
                DartData dd = new DartData();
                dd.DeserializeDartData(network);
                lldd.Add(dd);
            }

            olldd.Add(lldd);
        }

        return olldd;
    }
}
