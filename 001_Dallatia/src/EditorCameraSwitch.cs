/*
 * Switch toggles the Top camera object, hiding it on the first call.
 */
using UnityEngine;

public class EditorCameraSwitch : MonoBehaviour {
	public Camera Top;
	bool Switchbool = false;

	void Switch () {
		Switchbool = !Switchbool;
		if (Switchbool) {
			Top.gameObject.SetActive(false);
		} else {
			Top.gameObject.SetActive(true);
		}
	}
}
