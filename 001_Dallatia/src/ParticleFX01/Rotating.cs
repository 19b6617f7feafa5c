/*
 * Spins its object at rotationSpeed degrees per second in the chosen space; ForcedRotation applies
 * a given time's worth at once.
 */
using UnityEngine;

namespace ParticleFX01 {
	public class Rotating : MonoBehaviour {
		public Vector3 rotationSpeed = Vector3.zero;
		public Space relativeTo = Space.Self;

		void Update () {
			transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
		}

		public void ForcedRotation(float time)
		{
			transform.Rotate(rotationSpeed * time, relativeTo);
		}
	}
}
