/*
 * Pairs a dart's position with its flight data; writing and reading use the same order, position
 * first, then flight.
 */
using UnityEngine;

public class DartData
{
	public Vector3 dartPosition;
	public FlightData flightData;

	public void ClearDart()
	{
		dartPosition = Vector3.zero;
		flightData = new FlightData();
	}

	public void SendDartData(GGNetwork network)
	{
		network.AddVector3(dartPosition);
		flightData.Send(network);
	}

	public void DeserializeDartData(GGNetwork network)
	{
		dartPosition = network.GetVector3();
		flightData.Deserialize(network);
	}
}
