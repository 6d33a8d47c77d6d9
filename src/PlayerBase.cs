/*
 * Holds shared player state (index, match and the dart in hand) and computes the aiming marker's
 * wobble from a time value. OffsetFunction and MarkerRotation turn a time into a sway offset and a
 * tilt. Subclasses override the turn hooks and the remote-message hooks. ThrowDart fires the held
 * dart and clears it, so a dart must be taken again before the next throw.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour
{
	public struct PointingPosDescription {
		public Vector3 markerPosition;
		public Vector3 dartPosition;
		public float offsetTime;
		public float offsetTimeDeltaMult;
	}
	
	public int playerIndex { get; set; }
	
	public float freqX = 0.75f; //x
	public float freqY = 1.6f;  //y
	public float amplitudeX = 0.01f; 
	public float amplitudeY = 0.055f;
	public float freqAngle = 1f;
	public float amplitudeAngle = 27f;
	/// <summary>
	/// Camera point relative to the player's position, read through camOffset by the intro cameras
	/// and by remote camera tracking.
	/// </summary>
	private Vector3 camOffset_ = new Vector3(0, 1.72f, -1.0f);
	protected float yDisplayceForMarker = 0.12f;	
	
	protected MatchController match;
	
	protected Dart dart;
	
	public Vector3 camOffset { get { return camOffset_; } }
	
	public Vector3 OffsetFunctionMainMarker(float time) {
		return new Vector3(OffsetFunction(time).x,0,0);
	}
	
	public Vector3 OffsetFunction(float time) {
		// X is a sine with period 1/freqX. Y is a triangle wave from -amplitudeY to amplitudeY
		// with period 1/freqY (0.625 s at 1.6). Both start at 0 at time 0.
		return new Vector3(Mathf.Sin(time*freqX*Mathf.PI*2) * amplitudeX, Mathf.Lerp(-1,1,Mathf.PingPong(time*freqY*2+0.5f,1)) * amplitudeY, 0);
	}
	
	public Quaternion MarkerRotation(Vector3 aimPos, float offsetTime) {
		Vector3 vecFromCentreToMarker = aimPos - match.ui.dartboard.centre;
		//need dir to marker
		vecFromCentreToMarker.z = 0;
		
		if (vecFromCentreToMarker.magnitude < 0.001f)
			vecFromCentreToMarker = Vector3.up;
		
		// The tilt swings up to amplitudeAngle either way, once per 1/freqAngle seconds; with the
		// defaults that is ±27° each second.
		Quaternion rot = Quaternion.AngleAxis(amplitudeAngle * Mathf.Sin(offsetTime * 2 * Mathf.PI * freqAngle), Vector3.back);
		return rot;
	}
	
	public virtual void Init(MatchController match, int playerIndex)
	{
		this.match = match;
		this.playerIndex = playerIndex;
	}
	
	public virtual PointingPosDescription GetPointingPosition() {
		return new PointingPosDescription();
	}
	
	public virtual void OnStartTurn() {
	}
	
	public virtual void OnEndTurn() {
	}
	
	public virtual void OnTimeRanOut() {
		dart = null;
	}
	
	public virtual void OnTakeDart(Dart dart) {
		this.dart = dart;
		dart.Hidden(false);
	}
	
	public virtual void OnDartHit(Dart dart) {
	}
		
	public virtual void OnRemoteDartThrow(MThrowDart td)
	{
	}
	
	public virtual void OnRemoteMarkerUpdate(MMarkerUpdate mu)
	{
	}
	
	public virtual void HideMarker()
	{
	}
	
	protected void ThrowDart(Vector3 hitPosition, float speed)
	{
		// With no dart in hand the call does nothing, so repeated throw requests fire only once.
		if (dart == null)
			return;
		
		dart.FireToHitPoint(hitPosition, speed, 20f, true);
		match.OnDartThrown(hitPosition, speed);
		dart = null;
	}
}
