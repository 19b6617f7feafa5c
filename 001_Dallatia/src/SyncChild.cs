using UnityEngine;

/// <summary>
/// Keeps this object at its parent's position and rotation while enabled.
/// </summary>
public class SyncChild : MonoBehaviour {

	public Transform Target;

	void Start () {
		if (Target == null && transform.parent != null)
			Target = transform.parent;
	}

	void LateUpdate () {
		if (Target == null)
			return;
		transform.position = Target.position;
		transform.rotation = Target.rotation;
	}
}
