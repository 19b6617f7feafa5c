using UnityEngine;

/// <summary>
/// The camera rig's follow: AssignTarget (the spawn, the tutorial, SpectatorMode) gives the object
/// to keep the camera on. The rig keeps the offset it starts with from its target; the camera
/// under it keeps its own place and angle.
/// </summary>
public class CameraFollow : MonoBehaviour {

	private GameObject Target;
	private Vector3 Offset;

	void Awake ()
	{
		Offset = transform.position;
	}

	void AssignTarget (GameObject newTarget)
	{
		Target = newTarget;
	}

	void LateUpdate ()
	{
		if(Target != null)
		{
			transform.position = Target.transform.position + Offset;
		}
	}
}
