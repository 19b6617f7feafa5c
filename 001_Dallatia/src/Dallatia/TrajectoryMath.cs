/*
 * Computes the launch velocity that carries a body from startPoint to endPoint in the given time,
 * using the magnitude of Physics.gravity as downward pull. The horizontal parts are distance over
 * time. The vertical part adds half of g times t, so a rise of 0 over 1 s with g 9.81 gives vy
 * 4.905.
 */
using UnityEngine;

namespace Dallatia
{
	public static class TrajectoryMath {
		
		private static float verticalOnlyMin = 0.5f;
		
		public static Vector3 CalculateVelocity(Vector3 startPoint, Vector3 endPoint, float time)
		{
			Vector3 distance = endPoint - startPoint;
			
			float gravityMagnitude = Physics.gravity.magnitude;
			float velocityY = distance.y / time + 0.5f * gravityMagnitude * time;
			
			// Targets within 0.5 horizontally, measured at the start's height, get a purely
			// vertical launch.
			if (TargetTooClose(startPoint, endPoint))
				return new Vector3(0, velocityY, 0);
			
			return new Vector3(distance.x / time, velocityY, distance.z / time);
		}
		
		private static bool TargetTooClose(Vector3 startPoint, Vector3 endPoint)
		{
			Vector3 endPointCopy = endPoint;
			Vector3 flattenedTargetPosition = new Vector3(endPointCopy.x, startPoint.y, endPointCopy.z);
			return Vector3.Distance(flattenedTargetPosition, startPoint) <= verticalOnlyMin;
		}
	}
}
