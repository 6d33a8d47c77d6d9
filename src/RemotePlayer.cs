/*
 * Shows the opponent's turn from network messages. With the opponent hand shown it replays their
 * marker and dart movement; otherwise it cuts to cameras on the board. OnTakeDart parks the dart
 * in the hand, and OnRemoteMarkerUpdate stores the latest marker state and keeps the local wobble
 * clock in step. Update eases the markers and dart toward that state each frame, and
 * OnRemoteDartThrow fires the dart at the aim point that was sent.
 */
using UnityEngine;

public class RemotePlayer : PlayerBase
{
	public Vector3 camDisplace;
	public Vector3 camViewDisplace;
	
	public Transform dartHolder;
	public Transform marker;
	public Transform marker2;
	
	private MMarkerUpdate lastMarkerUpdateMessage;
	private float offsetTime = 0;
	
	private Vector3 remotePointingPosition = Vector3.zero;
	private Vector3 remoteStartingPosition = Vector3.zero;
	private float offsetTimeDeltaMult = 1.0f;
	
	public override void Init(MatchController match, int playerIndex)
	{
		base.Init(match, playerIndex);
		
		// The marker's scene position becomes both the starting and the pointing position, and the
		// markers stay hidden until a dart is taken.
		remoteStartingPosition = marker.position;
		remotePointingPosition = marker.position;
		HideMarker();
	}
	
	public override void OnStartTurn()
	{
		// Without the opponent hand, the turn is watched from the fixed dartboard camera.
		if (!match.gameTypeBase.ShouldShowOpponentHand())
			match.ui.cameraController.SetCameraBehaviour(CameraSettings.instance.GetCamera(CameraBehaviour.CameraPosition.ObserveDartboardCamera),false);
	}
		
	public override void OnEndTurn()
	{
		match.ui.hand.Hide();
	}
	
	protected void SetCam(Vector3 pos)
	{
		Debug.Log("Pos " + pos);
		CameraBehaviour.CameraPosition camPos = CameraBehaviour.CameraPosition.CloseLookAim;
		// The close-look camera depends on how many darts are already thrown this round: none uses
		// CloseLookAim, one uses CloseLookAim1, and two or more use CloseLookAim2.
		switch (match.DartsThrownThisRound())
		{
		case 0: camPos = CameraBehaviour.CameraPosition.CloseLookAim; break;
		case 1: camPos = CameraBehaviour.CameraPosition.CloseLookAim1; break;
		case 2: camPos = CameraBehaviour.CameraPosition.CloseLookAim2; break;
		default: camPos = CameraBehaviour.CameraPosition.CloseLookAim2; break;
		}
		
		CloseLookCamera cam = CameraSettings.instance.GetCamera(camPos) as CloseLookCamera;
		cam.Init(pos, match.ui.dartboard );
		
		match.ui.cameraController.SetCameraBehaviour(cam,false);
	}
	
	public override void OnDartHit(Dart dart)
	{
		// Only the active remote player moves the camera to where its dart landed, and only when
		// the hand isn't shown.
		if (playerIndex == match.GetActivePlayer() && !match.gameTypeBase.ShouldShowOpponentHand())
		{
			SetCam(dart.transform.position);
		}
	}
	
	public void AdjustCam(Dart dart)
	{
		if (dart == null)
			return;
		
		var cameraController = match.ui.cameraController;
		// Follows the dart at half its x and a fifth of its height above the holder; a dart at x
		// 0.4 and 0.1 above the holder shifts the camera by (0.2, 0.02, 0). The camera keeps
		// looking along +z with its current field of view.
		var displacement = new Vector3(dart.transform.position.x*0.5f, (dart.transform.position.y - dartHolder.transform.position.y)*0.2f, 0 );
		var pos = transform.position + camOffset + displacement + camDisplace;
		cameraController.SetTarget(pos, Quaternion.LookRotation(Vector3.forward), cameraController.GetComponent<Camera>().fieldOfView );
	}
	
	public override void OnTakeDart(Dart dart)
	{
		base.OnTakeDart(dart);
		
		match.ui.target.Hide();
		
		dart.transform.parent = dartHolder;
		dart.transform.localRotation = Quaternion.identity;
		dart.transform.localPosition = Vector3.zero;
		
		// Seeding the last message with the current positions stops Update from easing the marker
		// and dart toward an old position before the first remote update arrives.
		lastMarkerUpdateMessage.markerPosition = marker.position;
		lastMarkerUpdateMessage.dartPosition = dart.transform.position;
				
		Debug.Log("Dart taken");
		if (match.gameTypeBase.ShouldShowOpponentHand()) {
			marker.gameObject.SetActive(true);
			marker2.gameObject.SetActive(true);
			match.ui.hand.Show(0);
			var param = MatchParameters.InitParameters;
			match.ui.hand.SetNameDisplay(param.player2Name, param.player2Flag);
			dart.SetAlpha(1);
		}
		else
		{
			//cam to dart on board position
			SetCam(match.TargetPosition(playerIndex));
		}
	}
	
	public override void OnRemoteDartThrow(MThrowDart td)
	{
		Debug.Log("OnRemoteDartThrow");
		marker.gameObject.SetActive(false);
		marker2.gameObject.SetActive(false);
				
		// Uses the sender's aim point and speed rather than anything computed locally.
		ThrowDart(td.aimPosition, td.speed);
		dart = null;
		match.ui.hand.Hide();
		match.ui.target.Hide();
	}
	
	public override void OnRemoteMarkerUpdate(MMarkerUpdate mu)
	{
		// Updates for a player whose turn it isn't are ignored.
		if (match.GetActivePlayer() != playerIndex)
			return;
			
		lastMarkerUpdateMessage = mu;
		
		//check to see if the sync is too far off, if so then lerp to value
		//make sure the sync is about right
		if (Mathf.Abs(offsetTime - mu.offsetTime) >= 0.5f ) {
			offsetTime = mu.offsetTime;
			offsetTimeDeltaMult = mu.offsetTimeDeltaMult;
		}
		else {
			//the sync looks close so set the deltas and the other one will catch up	
			offsetTimeDeltaMult = mu.offsetTimeDeltaMult;
			// Smaller gaps are closed by running 10% faster or slower than the remote rate; e.g.
			// local 2.0 against remote 2.2 at rate 1.0 runs at 1.1 until the next message
			// recomputes it.
			if (offsetTime < mu.offsetTime)
				offsetTimeDeltaMult *= 1.1f;
			else if (offsetTime > mu.offsetTime)
				offsetTimeDeltaMult *= 0.9f;
		}
	}
	
	public override void HideMarker()
	{
		marker.gameObject.SetActive(false);
		marker2.gameObject.SetActive(false);
	}
	
	void Update()
	{
		// Nothing animates between darts, since the dart is cleared after a throw or when time
		// runs out.
		if (dart == null)
			return;
		
		if (match.gameTypeBase.ShouldShowOpponentHand()) {
			
			// Lerping by 10 × deltaTime closes about that fraction of the gap each frame, which
			// smooths the jumps between network messages.
			marker.position = Vector3.Lerp(marker.position, lastMarkerUpdateMessage.markerPosition, 10 * Time.deltaTime);
			Quaternion r = MarkerRotation(marker.position, offsetTime);
			marker.rotation = r;
			
			// The second marker sways around the first along the rotated wobble, driven by the
			// synced clock.
			marker2.position = marker.position + (r * OffsetFunction(offsetTime));
			marker2.rotation = r;
			
			offsetTime += (Time.deltaTime * offsetTimeDeltaMult);
			
			dart.transform.position = Vector3.Lerp(dart.transform.position, lastMarkerUpdateMessage.dartPosition, 10 * Time.deltaTime);
		
			AdjustCam(dart);
			// The hand graphic is placed where the dart appears on screen.
			match.ui.hand.transform.position = Vector3Ex.MainCameraWorldToUICameraWorld(dart.transform.position, match.ui.hand.transform.position);
			// Clicking during the opponent's turn shows a notice at the pointer, which is hidden
			// again on release.
			if (InputControl.mouseButton) {
				match.ui.target.ShowOnPosition("Not your turn!", UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition), true);
			}
			if (InputControl.buttonUp) {
				match.ui.target.Hide();
			}
		}
	}
}
