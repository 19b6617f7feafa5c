using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dungeon's waypoint graph. FindMap gathers the waypoints (objects tagged "Waypoint" with a
/// WaypointNode) once the level is built, and nodes that come alive until FinishMap (parts rebuilt
/// over the network) join it; FinishMap drops the ones removed since. FindPath searches the graph
/// (A*) between the nodes nearest to both ends.
/// </summary>
public class WaypointPathfinder : MonoBehaviour {

	public static WaypointPathfinder Instance;
	public List<GameObject> TheWaypoints = new List<GameObject>();
	public bool MapReady;

	void Awake () {
		Instance = this;
	}

	void FindMap () {
		MapReady = false;
		TheWaypoints = new List<GameObject>();
		foreach (GameObject waypoint in GameObject.FindGameObjectsWithTag ("Waypoint"))
			if (waypoint.GetComponent<WaypointNode> ())
				TheWaypoints.Add (waypoint);
	}

	public void AddNode (GameObject waypoint) {
		if (!MapReady && !TheWaypoints.Contains (waypoint))
			TheWaypoints.Add (waypoint);
	}

	void FinishMap () {
		TheWaypoints.RemoveAll (w => w == null);
		foreach (GameObject waypoint in TheWaypoints)
			waypoint.GetComponent<WaypointNode> ().neighbors.RemoveAll (n => n == null);
		MapReady = true;
	}

	public WaypointNode NearestNode (Vector3 position) {
		WaypointNode nearest = null;
		float best = Mathf.Infinity;
		foreach (GameObject waypoint in TheWaypoints) {
			if (waypoint == null)
				continue;
			float distance = Vector3.Distance (waypoint.transform.position, position);
			if (distance < best) {
				best = distance;
				nearest = waypoint.GetComponent<WaypointNode> ();
			}
		}
		return nearest;
	}

	/// <summary>
	/// The points to walk from start to end: the nodes of the shortest route, then end itself.
	/// With no route between the nearest nodes, the list is empty.
	/// </summary>
	public List<Vector3> FindPath (Vector3 start, Vector3 end) {
		List<Vector3> path = new List<Vector3>();
		WaypointNode from = NearestNode (start);
		WaypointNode to = NearestNode (end);
		if (from == null || to == null)
			return path;
		Dictionary<WaypointNode, float> cost = new Dictionary<WaypointNode, float>();
		Dictionary<WaypointNode, WaypointNode> cameFrom = new Dictionary<WaypointNode, WaypointNode>();
		List<WaypointNode> open = new List<WaypointNode>() { from };
		cost[from] = 0;
		while (open.Count > 0) {
			WaypointNode current = open[0];
			foreach (WaypointNode node in open)
				if (cost[node] + Vector3.Distance (node.transform.position, to.transform.position) < cost[current] + Vector3.Distance (current.transform.position, to.transform.position))
					current = node;
			if (current == to) {
				for (WaypointNode node = to; node != from; node = cameFrom[node])
					path.Insert (0, node.transform.position);
				path.Insert (0, from.transform.position);
				path.Add (end);
				return path;
			}
			open.Remove (current);
			foreach (WaypointNode next in current.neighbors) {
				if (next == null)
					continue;
				float newCost = cost[current] + Vector3.Distance (current.transform.position, next.transform.position);
				if (cost.ContainsKey (next) && cost[next] <= newCost)
					continue;
				cost[next] = newCost;
				cameFrom[next] = current;
				if (!open.Contains (next))
					open.Add (next);
			}
		}
		return path;
	}
}
