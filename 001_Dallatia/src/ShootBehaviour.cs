/*
 * An animator state behaviour that fires one shot per entry into a state: 0.1 seconds after entry,
 * it sends ShootingLeft, ShootingRight or both to the animator's GameObject, chosen by layer index
 * and the Left and Both flags.
 */
using UnityEngine;

public class ShootBehaviour : StateMachineBehaviour
{

    // SendMessage is used to execute named functions.

    public bool Left = false;
    public bool Both = false;

    private bool didDamage = false;
    private float CurTime = 0;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The one-shot latch is reset only on the next entry, so a state shoots once each time it
        // is entered.
        if (didDamage)
        {
            didDamage = false;
            CurTime = 0;
        }
    }

     override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
     {
         if(!didDamage)
         {
            CurTime += 1 * Time.deltaTime;

			if (CurTime >= 0.1f && didDamage == false)
			{
				// Layer 0 with Both sends both messages; layer 2, or layer 0 with Left, sends
				// left; layer 3, or layer 0 otherwise, sends right. Any other layer sends nothing
				// but still sets the latch.
				if (layerIndex == 0 && Both) 
				{
					animator.gameObject.SendMessage ("ShootingLeft",SendMessageOptions.DontRequireReceiver);
					animator.gameObject.SendMessage ("ShootingRight",SendMessageOptions.DontRequireReceiver);
				} 
				else if (layerIndex == 2 || (layerIndex == 0 && Left)) 
				{
					animator.gameObject.SendMessage ("ShootingLeft",SendMessageOptions.DontRequireReceiver);
				} 
				else if (layerIndex == 3 || (layerIndex == 0 && !Left)) 
				{
					animator.gameObject.SendMessage ("ShootingRight",SendMessageOptions.DontRequireReceiver);
				}
				didDamage = true;
			}
         }
    }
}
