/*
 * Carries a throw's aim point and speed, read back in Send's order; it is sent reliably because
 * each throw goes out once.
 */
using UnityEngine;

public struct MThrowDart
{
	public Vector3 aimPosition;
	public float speed;

	public void Send(GGNetwork network)
	{
		network.BeginWrite((byte)NetworkMessages.ThrowDart);
		network.AddVector3(aimPosition);
		network.AddFloat(speed);
		network.EndWrite();
		network.Send(true, (byte)NetworkChannels.ChatChannel);
	}

	public void Deserialize(GGNetwork network)
	{
		aimPosition = network.GetVector3();
		speed = network.GetFloat();
	}
}
