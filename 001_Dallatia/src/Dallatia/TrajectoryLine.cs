/*
 * Draws a gizmo preview of the path from startPoint to endPoint. It gets the launch velocity from
 * TrajectoryMath, steps the projectile under Physics.gravity, joins the points with lines and ends
 * in an arrowhead. A purely vertical launch is drawn as a single vertical line instead.
 */
using UnityEngine;

namespace Dallatia
{
	public static class TrajectoryLine {
		
		public static void Render(Vector3 startPoint, Vector3 endPoint, float time, Color color)
		{
			Vector3 targetVelocity = TrajectoryMath.CalculateVelocity(startPoint, endPoint, time);
			// Step count scales with speed. Speed 10 over time 1 gives steps of 0.1 s and (int)(10
			// - 0.5) = 9 iterations, covering 0.9 s. Speeds below 1.5 give no segments.
			float timeStep = time / targetVelocity.magnitude;
			int maxIterations = (int)(targetVelocity.magnitude - 0.5f);
			
			Vector3 waypoint = startPoint;
			Vector3 previousWaypoint = waypoint;
			
			Gizmos.color = color;
			
			if (IsParabolicVelocity(targetVelocity))
			{
				for (int i = 0; i < maxIterations; i++)
				{
					waypoint += targetVelocity * timeStep + 0.5f * Physics.gravity * timeStep * timeStep;
					targetVelocity += Physics.gravity * timeStep;
					
					Gizmos.DrawLine(previousWaypoint, waypoint);
					// previousWaypoint stays at the start of the last segment, so the arrow
					// follows that segment's direction.
					if (i + 1 < maxIterations)
						previousWaypoint = waypoint;
				}
				
				DrawArrow(previousWaypoint, waypoint - previousWaypoint);
			}
			else
			{
				// The vertical line runs from the start up to endPoint's height, at the start's x
				// and z.
				Vector3 attenuatedEndPoint = new Vector3(waypoint.x, endPoint.y, waypoint.z);
				Gizmos.DrawLine(waypoint, attenuatedEndPoint);
				DrawArrow(attenuatedEndPoint, new Vector3(0, 0.01f, 0));
			}
		}
		
		private static void DrawArrow(Vector3 position, Vector3 direction)
		{
			int[] branchAngles = { 225, 135 };
			
			foreach (int angle in branchAngles)
			{
				// Each branch is turned 225 or 135 degrees about the arrow's up axis and drawn 0.5
				// long from the tip at position + direction.
				Vector3 secondDirection = Quaternion.LookRotation(direction) * Quaternion.Euler(0, angle, 0) * Vector3.forward;
				Gizmos.DrawRay(position + direction, secondDirection * 0.5f);
			}
		}
		
		private static bool IsParabolicVelocity(Vector3 velocity)
		{
			// Only exact zeros in x and z count as vertical, which is what TrajectoryMath returns
			// for targets that are too close.
			return !(velocity.x == 0 && velocity.z == 0);
		}	
	}
}
