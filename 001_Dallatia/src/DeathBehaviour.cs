/*
 * Animator state behaviour that waits until the state's length plus half a second has passed, then
 * has the master client send RemoveBufferedInstantiate to the animated object's parent, or to the
 * object itself when it has no parent, and does so at most once.
 */
using Photon;
using UnityEngine;

public class DeathBehaviour : StateMachineBehaviour
{
    float CurrentTime = 0;
    bool Sent;

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        CurrentTime += Time.deltaTime * 1;
        if (CurrentTime >= stateInfo.length + 0.5f && !Sent)
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (animator.gameObject.transform.parent != null)
                    animator.gameObject.transform.parent.SendMessage("RemoveBufferedInstantiate", SendMessageOptions.DontRequireReceiver);
                else
                    animator.gameObject.SendMessage("RemoveBufferedInstantiate", SendMessageOptions.DontRequireReceiver);
            }

            Sent = true;
        }
    }
}
