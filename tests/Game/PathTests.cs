/*
 * The constructor builds a four-node waypoint square. Tests send FindMap and then FinishMap to
 * build the graph, and ask for routes, fleeing targets or a full enemy hunt. The last test uses a
 * separate hand-built A* graph to check whether a blocking update is kept or reverted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The waypoint graph the enemies walk: DungeonStats sends FindMap/FinishMap, EnemyController asks Pathfinding2.
[Collection("Launchie")]
public class PathTests : GameTest
{
	private readonly WaypointPathfinder map;
	private readonly Dictionary<string, WaypointNode> nodes = new Dictionary<string, WaypointNode>();

	// A square room: a (0,0) to d (20,0) directly through b, or the long way round c (0,30).
	public PathTests()
	{
		map = Make<WaypointPathfinder>("Waypoints");
		Node("a", 0, 0); Node("b", 10, 0); Node("c", 0, 30); Node("d", 20, 0);
		// Through b the route is 10 + 10 = 20. Through c it is 30 + √(20² + 30²) ≈ 66.1, so b is
		// the shorter way.
		Join("a", "c"); Join("c", "d"); Join("a", "b"); Join("b", "d");
	}

	private void Node(string name, float x, float z)
	{
		GameObject go = new GameObject(name) { tag = "Waypoint" };
		go.transform.position = new Vector3(x, 0, z);
		nodes[name] = go.AddComponent<WaypointNode>();
	}

	private void Join(string a, string b)
	{
		// Links are added in both directions, so the graph is undirected.
		nodes[a].neighbors.Add(nodes[b]);
		nodes[b].neighbors.Add(nodes[a]);
	}

	private Pathfinding2 Agent(Vector3 at)
	{
		// FindMap and then FinishMap is the order used every time before a route is asked for.
		map.SendMessage("FindMap");
		map.SendMessage("FinishMap");
		Pathfinding2 agent = new GameObject("Enemy").AddComponent<Pathfinding2>();
		agent.transform.position = at;
		return agent;
	}

	private List<Vector3> Route(params string[] names)
	{
		return new List<string>(names).ConvertAll(n => nodes[n].transform.position);
	}

	[Fact]
	public void AnEnemyHuntsThePlayerAlongTheShortestRoute()
	{
		// The enemy starts near a at (1,0,1) and the hero near d at (21,0,1), 20 apart and within
		// the vision distance of 30. After 600 frames the enemy must be in attack range and must
		// have passed within 0.5 of b, showing it took the short route.
		Server().isTestMode = true;
		Make<RandomTarget>("Targets");
		map.SendMessage("FindMap");
		map.SendMessage("FinishMap");
		GameObject hero = new GameObject("Hero") { tag = "Player" };
		hero.transform.position = new Vector3(21, 0, 1);
		EnemyController enemy = Make<EnemyController>("Enemy", e => { e.VisionDistance = 30; e.anim = e.gameObject.AddComponent<Animator>(); }, new GameObject("Enemy", typeof(PhotonView), typeof(Rigidbody)));
		enemy.transform.position = new Vector3(1, 0, 1);
		float nearestToB = float.MaxValue;
		for (int i = 0; i < 600; i++)
		{
			Engine.Frame();
			nearestToB = Mathf.Min(nearestToB, Vector3.Distance(enemy.transform.position, nodes["b"].transform.position));
		}
		Assert.True(Vector3.Distance(enemy.transform.position, hero.transform.position) <= enemy.AttackRange, enemy.transform.position.ToString());
		Assert.True(nearestToB <= 0.5f, nearestToB.ToString());
	}

	[Fact]
	public void WaypointsGoneBeforeFinishMapAreRoutedAround()
	{
		map.SendMessage("FindMap");
		// Destroying b between FindMap and FinishMap leaves 3 waypoints. Only the first three
		// points of the route are checked.
		Object.DestroyImmediate(nodes["b"].gameObject);
		map.SendMessage("FinishMap");
		Assert.True(map.MapReady);
		Assert.Equal(3, map.TheWaypoints.Count);
		Assert.Equal(Route("a", "c", "d"), map.FindPath(Vector3.zero, new Vector3(20, 0, 0)).GetRange(0, 3));
	}

	[Fact]
	public void NoRouteBetweenTheNearestNodesGivesAnEmptyPath()
	{
		// d is cut off from every node, so no route joins the nodes nearest the two ends.
		nodes["d"].neighbors.Clear();
		nodes["b"].neighbors.Remove(nodes["d"]);
		nodes["c"].neighbors.Remove(nodes["d"]);
		Pathfinding2 agent = Agent(Vector3.zero);
		agent.FindPath(Vector3.zero, new Vector3(20, 0, 0));
		Assert.Empty(agent.Path);
	}

	[Fact]
	public void FleeingHeadsForTheFurthestWaypoint()
	{
		// From d, c is the furthest waypoint: about 36.1 away, against 20 to a and 10 to b.
		Pathfinding2 agent = Agent(new Vector3(20, 0, 0));
		agent.SendMessage("Flee");
		Assert.True(agent.isFleeing);
		Assert.Same(nodes["c"].gameObject, agent.FleeToWaypoint);
	}

	// An obstacle placed on the A* graph is kept only if the two ends can still reach each other.
	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void AnObstacleThatWouldCutThePathIsRefusedAndTakenBack(bool detour, bool kept)
	{
		AstarPath astar = Make<AstarPath>("A*");
		Pathfinding.GraphNode[] n = { new Pathfinding.GraphNode(), new Pathfinding.GraphNode(), new Pathfinding.GraphNode(), new Pathfinding.GraphNode() };
		// Nodes 0-1-2 form a line, and the detour adds a second way, 0-3-2. Walls are added in
		// both directions, like Join above.
		foreach ((int a, int b) in detour ? new[] { (0, 1), (1, 2), (0, 3), (3, 2) } : new[] { (0, 1), (1, 2) })
		{
			n[a].connections.Add(n[b]);
			n[b].connections.Add(n[a]);
		}
		astar.nodes.AddRange(n);
		// FloodFill runs before the update, so the graph's connected areas are known.
		astar.FloodFill();
		Pathfinding.GraphUpdateObject wall = new Pathfinding.GraphUpdateObject { modifyWalkability = true, setWalkability = false };
		wall.nodes.Add(n[1]);
		// Walling off node 1 is kept only when node 0 still reaches node 2. Otherwise the call
		// returns false and node 1 becomes walkable again.
		Assert.Equal(kept, Pathfinding.GraphUpdateUtilities.UpdateGraphsNoBlock(wall, n[0], n[2]));
		Assert.Equal(!kept, n[1].Walkable);
	}
}
