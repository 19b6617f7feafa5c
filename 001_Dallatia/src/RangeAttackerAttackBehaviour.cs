/*
 * When an animator state exits, sends ReadyForAction to every component on the animated object and
 * its children.
 */
using UnityEngine;


public class RangeAttackerAttackBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.BroadcastMessage("ReadyForAction", SendMessageOptions.DontRequireReceiver);

    }
}
