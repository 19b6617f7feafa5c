/*
 * Lock-free stack of Path objects linked through next: pushes retry a compare-exchange, and PopAll
 * takes the whole chain at once.
 */
using System.Threading;

namespace Pathfinding.Util {
	/** Very simple lock free stack.
	 */
	public class LockFreeStack {
		public Path head;

		public LockFreeStack () {
		}

		public void Push (Path p) {
			while (true) {
				p.next = head;
				Path prev = Interlocked.CompareExchange(ref head, p, p.next);

				if (prev == p.next) {
					break;
				}
			}
		}

		public Path PopAll () {
			return Interlocked.Exchange(ref head, null);
		}
	}
}
