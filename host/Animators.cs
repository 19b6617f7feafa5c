// What the player's animator controller holds for the scripts: the shooting states, whose behaviour fires the weapons.
using UnityEngine;

public static partial class Scenes
{
	// Layers 2 and 3 shoot with the left and the right weapon while PlayerScript holds their bool.
	static void ShootingStates(Animator animator)
	{
		animator.AddState(2, "ShootingLeft", "ShootingLeft", 0.5f, new ShootBehaviour());
		animator.AddState(3, "ShootingRight", "ShootingRight", 0.5f, new ShootBehaviour());
	}

	// An enemy's model: the death state (its behaviour has the body removed once it has played) comes before the attack state, whose behaviour lands the hit near the end of the swing.
	static void EnemyStates(Animator animator)
	{
		animator.AddState(0, "Death", "Death", 1f, new DeathBehaviour());
		animator.AddState(0, "Attack", "Attack", 1f, new AttackBehaviour());
	}
}
