/*
 * While the left mouse button is held, turns the object every frame to face the world point under
 * the cursor.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using SocketIO;

public class CharacterMouseAim : MonoBehaviour {
	
	// Update is called once per frame
	void Update() {
		if (Input.GetMouseButton(0)) {
			RotateToMouse();

		}
	}
	
	void RotateToMouse() {
		Vector3 mouse = Input.mousePosition;
		// The projection depth is the camera-to-object gap along world Y.
		mouse.z = Mathf.Abs(Camera.main.transform.position.y - transform.position.y);
		mouse = Camera.main.ScreenToWorldPoint(mouse);
		transform.LookAt(mouse);
	}
}
