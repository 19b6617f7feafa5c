/*
 * Sets NoShootPlaceMode on the local player's PlayerScript while that player is inside this
 * trigger and clears it on exit. Players owned by other clients are ignored.
 */
using UnityEngine;

public class ChangeShootPlaceMode : Photon.MonoBehaviour {
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player" && other.gameObject.GetPhotonView().owner.isLocal )  {
			other.GetComponent<PlayerScript>().NoShootPlaceMode = true;
		}
	}
	void OnTriggerExit(Collider other){
		if(other.tag == "Player" && other.gameObject.GetPhotonView().owner.isLocal )  {
			other.GetComponent<PlayerScript>().NoShootPlaceMode = false;
		}
	}
}
