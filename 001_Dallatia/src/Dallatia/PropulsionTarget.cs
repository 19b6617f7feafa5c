/*
 * Draws a sphere gizmo in the editor at this object's position, using the chosen color and radius.
 */
using UnityEngine;

namespace Dallatia
{
	public class PropulsionTarget : MonoBehaviour {

		[Range(0.1f, 1.0f)]
		public float size = 0.2f;
		public Color color = Color.red;

		void OnDrawGizmos()
		{
			Gizmos.color = color;
			Gizmos.DrawSphere(transform.position, size);
		}
	}
}
