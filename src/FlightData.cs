/*
 * Holds one projectile flight's launch state: start position, velocity, gravity, time of flight
 * and active flag. It is copied from a GravityFlight and moved over GGNetwork. Send writes the
 * five fields in a fixed order and Deserialize reads them back in that same order, so the two
 * methods must change together.
 */
using UnityEngine;

public struct FlightData
{
    public Vector3 initialPosition;

    public Vector3 initialVelocity;

    public Vector3 gravity;

    public float timeOfFlight;

    public bool active;

    public void InitFlightData(GravityFlight flight)
    {
        initialPosition = flight.initialPosition;
        initialVelocity = flight.initialVelocity;
        gravity         = flight.gravity;
        timeOfFlight    = flight.timeOfFlight;
        active          = flight.active;
    }

    public void Send(GGNetwork network)
    {
        network.AddVector3(initialPosition);
        network.AddVector3(initialVelocity);
        network.AddVector3(gravity);
        network.AddFloat(timeOfFlight);
        network.AddBool(active);
    }

    public void Deserialize(GGNetwork network)
    {
        initialPosition = network.GetVector3();
        initialVelocity = network.GetVector3();
        gravity         = network.GetVector3();
        timeOfFlight    = network.GetFloat();
        active          = network.GetBool();
    }
}
