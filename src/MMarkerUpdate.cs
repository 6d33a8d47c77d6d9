/*
 * Carries the aim marker, the dart position and two timing values to the other device; Deserialize
 * reads them in Send's order, after the type byte.
 */
using UnityEngine;

public struct MMarkerUpdate
{
	public Vector3 markerPosition;
	public Vector3 dartPosition;
	public float offsetTime;
	public float offsetTimeDeltaMult;

	public void Send(GGNetwork network)
	{
		network.BeginWrite((byte)NetworkMessages.MarkerUpdate);
		network.AddVector3(markerPosition);
		network.AddVector3(dartPosition);
		network.AddFloat(offsetTime);
		network.AddFloat(offsetTimeDeltaMult);
		network.EndWrite();
		// Sent unreliably, since MatchController sends a new one every frame while a dart is held.
		network.Send(false, (byte)NetworkChannels.ChatChannel);
	}

	public void Deserialize(GGNetwork network)
	{
		markerPosition = network.GetVector3();
		dartPosition = network.GetVector3();
		offsetTime = network.GetFloat();
		offsetTimeDeltaMult = network.GetFloat();
	}
}
