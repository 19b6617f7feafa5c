using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A point of the waypoint graph the enemies move on; neighbors are the nodes reachable from it
/// (a room's own, plus the ones of joined rooms).
/// </summary>
public class WaypointNode : MonoBehaviour {

	public List<WaypointNode> neighbors = new List<WaypointNode>();

	void Awake () {
		if (CompareTag ("Waypoint") && WaypointPathfinder.Instance != null)
			WaypointPathfinder.Instance.AddNode (gameObject);
	}
}
