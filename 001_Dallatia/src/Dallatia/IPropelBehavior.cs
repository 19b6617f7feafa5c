/*
 * Declares one callback that receives a velocity vector to react to.
 */
using UnityEngine;

namespace Dallatia
{
	public interface IPropelBehavior
	{
		void React(Vector3 velocity);
	}
}
