/*
 * Keeps a static reference to the latest instance and its pause menu object.
 */
using UnityEngine;

public class PAUSE_UI : MonoBehaviour {

	public static PAUSE_UI ThePauseMenu;
	public GameObject PauseMenu;

	void Awake () {
		ThePauseMenu = this;
	}
}
