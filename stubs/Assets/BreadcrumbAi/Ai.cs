// Stand-in for Breadcrumb Ai: an agent that turns toward its player and follows it at its speed until it is within its distance.
using UnityEngine;

namespace BreadcrumbAi
{
	public class Ai : MonoBehaviour
	{
		public enum MOVEMENT_STATE { IsIdle, IsFollowingPlayer }

		public Transform Player;
		public Transform FollowingPlayer;
		public float Health = 100f;
		public float followSpeed = 5f;
		public float followDistance = 3f;
		public float rotationSpeed = 5f;
		public MOVEMENT_STATE moveState = MOVEMENT_STATE.IsIdle;

		void Update()
		{
			Transform target = FollowingPlayer != null ? FollowingPlayer : Player;
			if (target == null || Health <= 0f)
			{
				moveState = MOVEMENT_STATE.IsIdle;
				return;
			}
			Vector3 dir = target.position - transform.position;
			dir.y = 0f;
			if (dir.sqrMagnitude > 0f)
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), rotationSpeed * Time.deltaTime);
			if (dir.magnitude <= followDistance)
			{
				moveState = MOVEMENT_STATE.IsIdle;
				return;
			}
			moveState = MOVEMENT_STATE.IsFollowingPlayer;
			transform.position = Vector3.MoveTowards(transform.position, transform.position + dir, Mathf.Min(followSpeed * Time.deltaTime, dir.magnitude - followDistance));
		}
	}
}
