/*
 * Puts both camera points on the dart that Init sets, so Init must run before UpdateTarget.
 */
using UnityEngine;

public class FollowDartCamera : CameraBehaviour
{
	Dart dart;

	public FollowDartCamera Init(Dart dart)
	{
		this.dart = dart;
		return this;
	}

	public override void UpdateTarget()
	{
		lookAt = dart.transform.position;
		from = lookAt;
	}
}
