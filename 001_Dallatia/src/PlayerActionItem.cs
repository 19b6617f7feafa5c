using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An item players act on when near: PlayersIn holds the players inside its trigger; while
/// CheckingDistance, players further than ActionDistance drop out.
/// </summary>
public class PlayerActionItem : MonoBehaviour {

	public bool CheckingDistance = true;
	public float ActionDistance = 3f;
	public List<GameObject> PlayersIn = new List<GameObject>();

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player" && !PlayersIn.Contains (other.gameObject))
			PlayersIn.Add (other.gameObject);
	}

	void OnTriggerExit (Collider other) {
		PlayersIn.Remove (other.gameObject);
	}

	void Update () {
		if (!CheckingDistance)
			return;
		PlayersIn.RemoveAll (p => p == null || Vector3.Distance (p.transform.position, transform.position) > ActionDistance);
		// A player in range who presses action frees the item (EventPickup).
		for (int i = 0; i < PlayersIn.Count; i++) {
			if (PlayersIn [i].GetComponent<PlayerScript> () && PlayersIn [i].GetComponent<PlayerScript> ().PressAction ()) {
				SendMessage ("FreeHim", SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}
}
