using UnityEngine;

public class UiElementLookCamera : MonoBehaviour {

	Camera camera;



	// Update is called once per frame
	void Update () {

		if (camera == null)
			camera = Camera.main;
		// Faces away from the camera, so world-space UI reads correctly from the camera side. It
		// throws if no camera is tagged MainCamera.
		transform.rotation = Quaternion.LookRotation(transform.position - camera.transform.position);
	
	}
}
