/// <summary>
/// First byte of each message; ReceiveMessages switches on it.
/// </summary>
public enum NetworkMessages
{
	SendGameScore = 1,
	MarkerUpdate = 2,
	ThrowDart = 3,
	BoardState = 7
}

public enum NetworkChannels
{
	ChatChannel = 1
}
