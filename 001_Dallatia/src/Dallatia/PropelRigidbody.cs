/*
 * Sets the velocity of whichever 3D or 2D Rigidbody sits on this object, cached in Awake. A 2D
 * body takes only the x and y of the vector.
 */
using UnityEngine;

namespace Dallatia
{
	public class PropelRigidbody : MonoBehaviour, IPropelBehavior {

		private Rigidbody cachedRigidbody3D;
		private Rigidbody2D cachedRigidbody2D;
		
		void Awake()
		{
			cachedRigidbody3D = GetComponent<Rigidbody>();
			cachedRigidbody2D = GetComponent<Rigidbody2D>();
		}
		
		public void React(Vector3 velocity)
		{
			if (cachedRigidbody3D)
				cachedRigidbody3D.velocity = velocity;
			
			if (cachedRigidbody2D)
				cachedRigidbody2D.velocity = velocity;
		}
	}
}
