/*
 * Moves a dart along a gravity arc each frame, snaps it exactly to the target when the flight time
 * runs out and, if asked, tells the match it landed. It can also package its position and flight
 * for sending.
 */
using UnityEngine;

public class Dart : MonoBehaviour
{
	public Transform myTip;
	public float myLength = 0.15f;
	public float alpha = 1;
	public MatchController match;
	public GravityFlight flight = new GravityFlight();

	Vector3 hitPoint;
	bool reportsLanding;

	public Transform myTransform {
		get { return transform; }
	}

	public void SetAlpha(float alpha)
	{
		this.alpha = alpha;
	}

	public void Hidden(bool hidden)
	{
		gameObject.SetActive(!hidden);
	}

	public void MakeKinematic()
	{
		flight.active = false;
	}

	public void FireToHitPoint(Vector3 point, float speed, float gravity, bool reportsLanding)
	{
		// Detaching from the holder stops the holder's movement from carrying the dart.
		transform.parent = null;
		hitPoint = point;
		this.reportsLanding = reportsLanding;
		flight.Start(transform.position, point, speed, gravity);
	}

	public DartData GetDartData()
	{
		DartData data = new DartData();
		data.dartPosition = transform.position;
		data.flightData.InitFlightData(flight);
		return data;
	}

	void Update()
	{
		if (!flight.active)
			return;

		flight.time += Time.deltaTime;
		// The facing is set before the end check, so the dart keeps its last flight direction
		// after landing.
		transform.rotation = Quaternion.LookRotation(flight.VelocityAt(flight.time));
		if (flight.time < flight.timeOfFlight) {
			transform.position = flight.PositionAt(flight.time);
			return;
		}

		// Placing the dart exactly on hitPoint, not on the last sample of the arc, keeps the score
		// the same as the aimed point.
		transform.position = hitPoint;
		flight.active = false;
		if (reportsLanding)
			match.OnDartLanded(this);
	}
}
