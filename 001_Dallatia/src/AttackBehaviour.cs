/*
 * Runs an enemy's attack animation state and resolves each attack once per entry. Entering the
 * state restarts a timer, and once that timer reaches the fraction Modifier of the state's length,
 * the attack lands. A ranged enemy that has a target and a named effect also spawns that effect
 * and passes it the damage, the target position and the caster. Every attack then reports
 * MadeDamage to the parent and clears the Attack bool. The didDamage flag gates both the timer
 * reset and the single resolution.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AttackBehaviour : StateMachineBehaviour {

    /// <summary>
    /// Seconds since the timer last restarted.
    /// </summary>
    float CurTime =0;
    /// <summary>
    /// Starts true so the first entry restarts the timer; while false, re-entering keeps the
    /// running timer.
    /// </summary>
    bool didDamage = true;
    /// <summary>
    /// Fraction of the state's length at which the hit lands; a 2 s state gives 2 × 0.85 = 1.7 s.
    /// </summary>
    public float Modifier = 0.85f;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (didDamage == true)
        {
            didDamage = false;
            CurTime = 0.0f;   

        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!didDamage)
        {
            // Adds each frame's time; at 60 fps that is about 0.0167 per update.
            CurTime += 1.0f * Time.deltaTime;

            if (CurTime >= stateInfo.length * Modifier)
            {
                // The animator sits on a child object, so the EnemyController is read from the
                // parent.
                if (animator.gameObject.transform.parent.GetComponent<EnemyController>().enemyAttackType == EnemyController.EnemyAttackType.Ranged)
                {
                   
                    if (animator.gameObject.transform.parent.GetComponent<EnemyController>().MyTarget != null)
                    {
                        if (animator.gameObject.transform.parent.GetComponent<EnemyController>().RangeAttackEffect != string.Empty)
                        {
                           

                            GameObject fireball;

                            // Both branches spawn from the same prefab name, half a unit along the
                            // parent's up axis, over the network when connected.
                            if (PhotonNetwork.connected)
                            {
                                fireball = PhotonNetwork.Instantiate(animator.gameObject.transform.parent.GetComponent<EnemyController>().RangeAttackEffect, animator.gameObject.transform.parent.transform.position + animator.gameObject.transform.parent.transform.up * 0.5f, animator.gameObject.transform.parent.transform.rotation, 0);
                            }
                            else
                            {
                                fireball = Instantiate(Resources.Load(animator.gameObject.transform.parent.GetComponent<EnemyController>().RangeAttackEffect), animator.gameObject.transform.parent.transform.position + animator.gameObject.transform.parent.transform.up * 0.5f, animator.gameObject.transform.parent.transform.rotation) as GameObject;
                            }

                            if (fireball != null)
                            {
                                // DontRequireReceiver lets spawned objects without these handlers
                                // ignore the messages.
                                fireball.BroadcastMessage("ChangeDamageToAll", animator.gameObject.transform.parent.GetComponent<EnemyController>().Damage, SendMessageOptions.DontRequireReceiver);
                                fireball.SendMessage("ThrowFireball", animator.gameObject.transform.parent.GetComponent<EnemyController>().MyTarget.position, SendMessageOptions.DontRequireReceiver);
                                fireball.BroadcastMessage("NewCaster", animator.gameObject.transform.parent, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                       
                    }
                }

                // Runs for melee and ranged alike; setting didDamage stops any further hit until
                // the state is entered again.
                animator.gameObject.transform.parent.SendMessage("MadeDamage");
                animator.SetBool("Attack", false);
              
                didDamage = true;
            }
        }
    }

}
