using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An agent's path follower over the waypoint graph. FindPath fills Path with the points to walk;
/// Move walks towards the next one, dropping it once reached. On Flee the agent picks the waypoint
/// furthest from where it stands as FleeToWaypoint.
/// </summary>
public class Pathfinding2 : MonoBehaviour {

	public PathfinderType PathType = PathfinderType.WaypointBased;
	public float MoveSpeed = 5f;
	public float SpeedMod = 1f;
	public float FleeSpeedMod = 1f;
	public bool isFleeing;
	public GameObject FleeToWaypoint;
	public List<Vector3> Path = new List<Vector3>();
	public float ReachDistance = 0.5f;

	public void FindPath (Vector3 start, Vector3 end) {
		if (PathType == PathfinderType.WaypointBased && WaypointPathfinder.Instance != null)
			Path = WaypointPathfinder.Instance.FindPath (start, end);
		else
			Path = new List<Vector3>() { end };
	}

	public void Move () {
		if (Path.Count == 0)
			return;
		Vector3 next = new Vector3(Path[0].x, transform.position.y, Path[0].z);
		transform.position = Vector3.MoveTowards (transform.position, next, Time.deltaTime * MoveSpeed * SpeedMod * (isFleeing ? FleeSpeedMod : 1f));
		if (Vector3.Distance (transform.position, next) <= ReachDistance)
			Path.RemoveAt (0);
	}

	void Flee () {
		if (WaypointPathfinder.Instance == null)
			return;
		float furthest = 0;
		foreach (GameObject waypoint in WaypointPathfinder.Instance.TheWaypoints) {
			if (waypoint == null)
				continue;
			float distance = Vector3.Distance (waypoint.transform.position, transform.position);
			if (distance > furthest) {
				furthest = distance;
				FleeToWaypoint = waypoint;
			}
		}
		isFleeing = FleeToWaypoint != null;
	}
}
