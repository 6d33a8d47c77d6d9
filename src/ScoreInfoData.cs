/// <summary>
/// Serializable form of one target score. Send writes hitNumber, multiplier and the hitPartSet
/// flag, adding hitPart_ as an int only when that flag is true, and Deserialize mirrors that order.
/// </summary>
public struct ScoreInfoData
{
    public int hitNumber;

    public int multiplier;

    public bool hitPartSet;

    public GuidePart hitPart_;

    public void Send(GGNetwork network)
    {
        network.AddInt(hitNumber);
        network.AddInt(multiplier);

        network.AddBool(hitPartSet);
        if (hitPartSet) network.AddInt((int)hitPart_);
    }

    public void Deserialize(GGNetwork network)
    {
        hitNumber = network.GetInt();
        multiplier = network.GetInt();
        hitPartSet = network.GetBool();
        if (hitPartSet) hitPart_ = (GuidePart)network.GetInt();
    }
}
