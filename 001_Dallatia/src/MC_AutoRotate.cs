using UnityEngine;

public class MC_AutoRotate : MonoBehaviour {

	/// <summary>
	/// Degrees per second on each local axis. For example, (0,90,0) makes a quarter turn each
	/// second.
	/// </summary>
	public Vector3 rotation;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(rotation * Time.deltaTime, Space.Self);
	}
}
