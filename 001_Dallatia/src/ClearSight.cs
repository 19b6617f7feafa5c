using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the camera: while enabled, renderers between the camera and the player are hidden, and shown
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
			Vector3 dir = SightPlayer.transform.position - transform.position;
			foreach (RaycastHit hit in Physics.RaycastAll (transform.position, dir.normalized, dir.magnitude)) {
				Renderer r = hit.collider.GetComponent<Renderer> ();
				if (r != null && !hit.collider.transform.IsChildOf (SightPlayer.transform))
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
