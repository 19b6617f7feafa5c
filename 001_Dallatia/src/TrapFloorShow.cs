/*
 * Reveals a dormant trap when the local player is within 30 units with a clear line of sight. One
 * all-buffered RPC activates a single chosen spawn object and its script, hides the rest, drops
 * invincibility and retags the object as an enemy.
 */
using UnityEngine;

public class TrapFloorShow : Photon.MonoBehaviour {

	public bool RandomSet;
	public int SetDirect;
	public GameObject[] ObjectsSpawn;
	public MonoBehaviour[] EnableScripts;
	public LayerMask mask;
	public bool EventEnable;
	float EnableDistance = 30;

	void Start () {
		gameObject.SendMessage (("IsInvicible"), SendMessageOptions.DontRequireReceiver);
	}

	[PunRPC]
	void EnableIt(){
		int number = 0;
		if (RandomSet) {
			// Seeding with the view ID lets every client, late joiners included, pick the same
			// index.
			number = new System.Random (photonView.viewID).Next (0, ObjectsSpawn.Length);
		} else {
			number = SetDirect;		
		}

		for (int i = 0; i < ObjectsSpawn.Length; i++) {
			if(i == number){
				if(ObjectsSpawn[number] != null){
					ObjectsSpawn[number].SetActive(true);
				}
				if(EnableScripts[i] != null){
					EnableScripts[i].enabled = true;
				}
				if(GetComponent<Animator>()){
					GetComponent<Animator>().SetBool("EnableTurret", true);
				}
			}else{
				ObjectsSpawn[i].SetActive(false);
			}
		}
		gameObject.SendMessage (("IsNotInvicible"), SendMessageOptions.DontRequireReceiver);
		tag = "Enemy";
	}

	void Update () {
		// With EventEnable set, proximity never triggers the trap.
		if (EventEnable) {
			return;
		}
		// The Animator's EnableTurret flag blocks repeat RPCs once set.
		if (GetComponent<Animator> () && !GetComponent<Animator> ().GetBool ("EnableTurret") && PlayerScript.LocalPlayerScript && Vector3.Distance (PlayerScript.LocalPlayerScript.transform.position, transform.position) <= EnableDistance && !Physics.Linecast (transform.position + transform.up * 1, PlayerScript.LocalPlayerScript.transform.position, (int)mask)) {
			photonView.RPC("EnableIt", PhotonTargets.AllBuffered);
		}
	}
}
