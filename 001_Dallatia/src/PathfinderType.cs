/// <summary>
/// Two ways of finding paths: over a grid or along waypoints.
/// </summary>
public enum PathfinderType
{
	GridBased,
	WaypointBased
}
