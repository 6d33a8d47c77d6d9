using UnityEngine;

/// <summary>
/// Moves the main camera towards its target at a speed in metres per second, rotation and field of view arriving with
/// the position; a camera behaviour, while set, chooses the target each frame.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
	Vector3 targetPosition;
	Quaternion targetRotation;
	float targetFov;
	float speed = 5f;
	CameraBehaviour behaviour;

	Camera cam {
		get { return GetComponent<Camera>(); }
	}

	void Awake()
	{
		targetPosition = transform.position;
		targetRotation = transform.rotation;
		targetFov = cam.fieldOfView;
	}

	public void SetTarget(Vector3 position, Quaternion rotation, float fov, float speed = 5f)
	{
		behaviour = null;
		targetPosition = position;
		targetRotation = rotation;
		targetFov = fov;
		this.speed = speed;
	}

	public void SetTargetInstant(Vector3 position, Quaternion rotation, float fov)
	{
		SetTarget(position, rotation, fov);
		MoveTowardsTarget(1);
	}

	public void SetCameraBehaviour(CameraBehaviour behaviour, bool smooth = true)
	{
		this.behaviour = behaviour;
		if (!smooth) {
			FollowBehaviour();
			MoveTowardsTarget(1);
		}
	}

	public void StopFollowing()
	{
		behaviour = null;
	}

	void FollowBehaviour()
	{
		behaviour.UpdateTarget();
		targetPosition = behaviour.position;
		targetRotation = behaviour.rotation;
	}

	void MoveTowardsTarget(float fraction)
	{
		transform.position = Vector3.Lerp(transform.position, targetPosition, fraction);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, fraction);
		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFov, fraction);
	}

	void LateUpdate()
	{
		if (behaviour != null)
			FollowBehaviour();
		float distance = Vector3.Distance(transform.position, targetPosition);
		MoveTowardsTarget(distance > 0 ? speed * Time.deltaTime / distance : 1);
	}
}
