// Stand-in for the A* Pathfinding Project: a plain node graph with walkability, queued graph updates that can be reverted, flood-filled areas, list pools and ids.
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public List<GraphNode> nodes = new List<GraphNode>();
	static readonly Queue<Action> safeUpdates = new Queue<Action>();
	readonly Queue<GraphUpdateObject> graphUpdates = new Queue<GraphUpdateObject>();

	void Awake() { active = this; }

	void Update()
	{
		FlushThreadSafeCallbacks();
		FlushGraphUpdates();
	}

	public static void RegisterSafeUpdate(Action callback)
	{
		lock (safeUpdates) safeUpdates.Enqueue(callback);
	}

	public void FlushThreadSafeCallbacks()
	{
		while (true)
		{
			Action callback;
			lock (safeUpdates)
			{
				if (safeUpdates.Count == 0) return;
				callback = safeUpdates.Dequeue();
			}
			callback();
		}
	}

	public void UpdateGraphs(GraphUpdateObject guo) { graphUpdates.Enqueue(guo); }

	public void FlushGraphUpdates()
	{
		if (graphUpdates.Count == 0) return;
		while (graphUpdates.Count > 0) graphUpdates.Dequeue().Apply();
		FloodFill();
	}

	// Numbers each group of walkable nodes that reach one another; unwalkable nodes get area 0.
	public void FloodFill()
	{
		foreach (GraphNode n in nodes) n.Area = 0;
		uint area = 0;
		var stack = new Stack<GraphNode>();
		foreach (GraphNode start in nodes)
		{
			if (!start.Walkable || start.Area != 0) continue;
			start.Area = ++area;
			stack.Push(start);
			while (stack.Count > 0)
				foreach (GraphNode c in stack.Pop().connections)
					if (c.Walkable && c.Area == 0) { c.Area = area; stack.Push(c); }
		}
	}
}

namespace Pathfinding
{
	public class GraphNode
	{
		public bool Walkable = true;
		public uint Area;
		public List<GraphNode> connections = new List<GraphNode>();
	}

	public class GraphUpdateObject
	{
		public List<GraphNode> nodes = new List<GraphNode>();
		public bool modifyWalkability;
		public bool setWalkability;
		public bool trackChangedNodes;
		readonly List<KeyValuePair<GraphNode, bool>> backup = new List<KeyValuePair<GraphNode, bool>>();

		/// <summary>
		/// Only walkability changes here, and only on the nodes in the nodes list. The library's
		/// GraphUpdateObject picks the nodes inside its bounds and can also change tags and
		/// penalties, which this Apply never does.
		/// </summary>
		internal void Apply()
		{
			foreach (GraphNode n in nodes)
			{
				if (trackChangedNodes) backup.Add(new KeyValuePair<GraphNode, bool>(n, n.Walkable));
				if (modifyWalkability) n.Walkable = setWalkability;
			}
		}

		public void RevertFromBackup()
		{
			for (int i = backup.Count - 1; i >= 0; i--) backup[i].Key.Walkable = backup[i].Value;
			backup.Clear();
		}
	}

	public static class PathUtilities
	{
		public static bool IsPathPossible(List<GraphNode> nodes)
		{
			if (nodes.Count == 0) return true;
			uint area = nodes[0].Area;
			foreach (GraphNode n in nodes)
				if (!n.Walkable || n.Area != area) return false;
			return true;
		}
	}

	public class Path
	{
		public Path next;
	}
}

namespace Pathfinding.Util
{
	public static class ListPool<T>
	{
		static readonly Stack<List<T>> pool = new Stack<List<T>>();

		public static List<T> Claim()
		{
			lock (pool) return pool.Count > 0 ? pool.Pop() : new List<T>();
		}

		public static void Release(List<T> list)
		{
			list.Clear();
			lock (pool) pool.Push(list);
		}
	}

	public struct Guid
	{
		System.Guid value;

		public static Guid NewGuid() => new Guid { value = System.Guid.NewGuid() };
		public override string ToString() => value.ToString("N");
	}
}
