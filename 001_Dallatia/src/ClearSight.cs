using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the camera: while enabled, the renderer that stands between the camera and the player is hidden, and shown
/// again once they no longer block the view (AssingSightPlayer sets the player).
/// </summary>
public class ClearSight : MonoBehaviour {

	public GameObject SightPlayer;
	List<Renderer> hidden = new List<Renderer>();

	void AssingSightPlayer (GameObject player) {
		SightPlayer = player;
	}

	void Update () {
		List<Renderer> blocking = new List<Renderer>();
		if (SightPlayer != null) {
			RaycastHit hit;
			if (Physics.Linecast (transform.position, SightPlayer.transform.position, out hit) && !hit.collider.transform.IsChildOf (SightPlayer.transform)) {
				Renderer r = hit.collider.GetComponent<Renderer> ();
				if (r != null)
					blocking.Add (r);
			}
		}
		foreach (Renderer r in hidden)
			if (r != null && !blocking.Contains (r))
				r.enabled = true;
		foreach (Renderer r in blocking)
			r.enabled = false;
		hidden = blocking;
	}

	void OnDisable () {
		foreach (Renderer r in hidden)
			if (r != null)
				r.enabled = true;
		hidden.Clear ();
	}
}
