/*
 * Triggers a random camera shake on each left mouse press, taking the shaker from the same object
 * when none was assigned.
 */
using UnityEngine;

[System.Serializable]
public class ObjShake
{
public WHCameraShake shakeYellow;
public WHCameraShake shakeGreen;
public WHCameraShake shakeRed;
public WHCameraRandomShaker shakeRand;


}

public class tst0 : MonoBehaviour {
	public WHCameraRandomShaker randomShaker;
	void Start() {
		if (randomShaker == null) {
			randomShaker = GetComponent<WHCameraRandomShaker>();
		}
	}
	void Update() {
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			randomShaker.doRandomShake();
		}
	}
}
