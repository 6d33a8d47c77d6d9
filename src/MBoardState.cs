/*
 * Writes dart positions into a board-state network message and reads them back into a list
 * prepared by Init, which must run before Deserialize. The message holds the dart count, one
 * Vector3 per dart, then -1 as an end marker, and Deserialize reads in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public struct MBoardState
{
    public int dartCount;
    public List<DartData> darts;

    public int endMessage;

    public void Init(int dartCount)
    {
        darts = new List<DartData>();
        for (int i = 0; i < dartCount; i++)
        {
            darts.Add(new DartData());
        }
    }

    public void Send(List<Dart> darts, GGNetwork network)
    {
        network.BeginWrite((byte)NetworkMessages.BoardState);
        network.AddInt(darts.Count);
        foreach (Dart d in darts)
        {
            SendDartData(d, network);
        }

        // Deserialize checks for this -1 to catch a read that went out of step.
        network.AddInt(-1);
        network.EndWrite();
        network.Send(true, 0);
    }

    public void Deserialize(GGNetwork network)
    {
        dartCount = network.GetInt();
        // A count larger than the list made by Init is rejected before any dart is read; for
        // example, 5 received after Init(3).
        if (darts == null || dartCount < 0 || dartCount > darts.Count)
        {
            Debug.LogError("Error!! dart count out of range: " + dartCount);
            return;
        }

        for (int i = 0; i < dartCount; i++)
        {
            GetDartData(darts[i], network);
        }

        endMessage = network.GetInt();
        if (endMessage != -1)
        {
            Debug.LogError("Error!! message hasn't ended yet");
        }
    }

    void SendDartData(Dart dart, GGNetwork network)
    {
        // A null dart still writes a zero vector, so the number of vectors always matches the
        // count written earlier.
        if (dart != null)
            network.AddVector3(dart.transform.position);
        else
            network.AddVector3(Vector3.zero);
    }

    public void GetDartData(DartData dart, GGNetwork network)
    {
        dart.ClearDart();
        dart.dartPosition = network.GetVector3();
    }
}
