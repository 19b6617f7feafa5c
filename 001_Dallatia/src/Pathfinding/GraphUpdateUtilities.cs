using System.Collections.Generic;

namespace Pathfinding {
	/** General utility functions for graph updates.
	 *
	 * \ingroup utils
	 */
	public static class GraphUpdateUtilities {
		/** Updates graphs with a valid graph update scene.
		 * Returns: True if the guo was successfully applied. False if the changes would have broken a path.\n
		 */
		public static bool UpdateGraphsNoBlock (GraphUpdateObject guo, GraphNode node1, GraphNode node2, bool alwaysRevert = false) {
			// The pair is passed through a pooled list, which goes back to the pool before the
			// result is returned.
			List<GraphNode> nodes = Pathfinding.Util.ListPool<GraphNode>.Claim();
			nodes.Add(node1);
			nodes.Add(node2);
			bool worked = UpdateGraphsNoBlock(guo, nodes, alwaysRevert);
			Pathfinding.Util.ListPool<GraphNode>.Release(nodes);
			return worked;
		}

		/** Updates graphs with a valid graph update scene.
		 * Returns: True if the guo was successfully applied. False if the changes would have broken a path.\n
		 */
		public static bool UpdateGraphsNoBlock (GraphUpdateObject guo, List<GraphNode> nodes, bool alwaysRevert = false) {
			// The update is applied and then reverted again if the nodes
			// are no longer connected afterwards

			// If the new node is unwalkable, a path _cannot_ be valid
			for (int i = 0; i < nodes.Count; i++) {
				if (!nodes[i].Walkable) {
					return false;
				}
			}

			// Tracking changed nodes is what lets RevertFromBackup restore them, so it must be on
			// before the update runs. It is switched off again once the check is done.
			guo.trackChangedNodes = true;

			bool worked = true;

			// The callback is queued to run while pathfinding is paused. The flush below forces it
			// to run now, so worked already holds its result when it is returned.
			AstarPath.RegisterSafeUpdate(delegate {
				AstarPath.active.UpdateGraphs(guo);
				AstarPath.active.FlushGraphUpdates();

				// This becomes false if any of the given nodes can no longer reach the others.
				worked = worked && PathUtilities.IsPathPossible(nodes);

				// alwaysRevert lets a caller test whether an update would keep the nodes connected
				// without keeping the update.
				if (!worked || alwaysRevert) {
					guo.RevertFromBackup();
					// Make sure pathfinding is still up to date
					AstarPath.active.FloodFill();
				}
			});

			AstarPath.active.FlushThreadSafeCallbacks();

			guo.trackChangedNodes = false;

			return worked;
		}
	}
}
