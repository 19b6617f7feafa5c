using UnityEngine;

public class CameraZoomInOut : MonoBehaviour {
	public float minFov = 15f;
	public float maxFov = 90f;
	public float sensitivity = 10f;
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
		if( Camera.main ){
			float fov = Camera.main.fieldOfView;
			// A scroll of 0.1 at sensitivity 10 adds 1 degree; the result is then clamped.
			fov += Input.GetAxis("Mouse ScrollWheel") * sensitivity;
			fov = Mathf.Clamp(fov, minFov, maxFov);
			Camera.main.fieldOfView = fov;
		}
	
	}
}
