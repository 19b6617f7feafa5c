/*
 * Chooses the enemy's legacy Animation clip from three flags. EnemyMovement sets these flags
 * through messages on the owner and through the Photon stream on other clients. Update plays Walk
 * while moving and Idle while still, except when isGoingAttack is set. It never interrupts a
 * playing Attack clip or a death.
 */
using UnityEngine;

public class EnemySimpleAnimation : Photon.MonoBehaviour 
{

    public GameObject AnimationHolder;
    public string Walk, Attack, Death, Idle;
    public bool isGoingAttack;
    public bool isMovingChar;

    public bool CharIsDead;
    bool _PlayedDeathAnim;

    public void isMoving()
    {
        if (!isMovingChar)
        {
            isMovingChar = true;


            // Starting to move cancels an attack clip so that Update can switch to Walk.
            if ((AnimationHolder.GetComponent<Animation>().IsPlaying(Attack)) && (!CharIsDead))
            {
                AnimationHolder.GetComponent<Animation>().Stop();
            }
        }
    }

    public void isNotMoving()
    {
        if (isMovingChar)
        {
            isMovingChar = false;
        }
    }

    public void AnimationAttack()
    {
        AnimationHolder.GetComponent<Animation>().Play(Attack);
    }

    public void AnimationDeath()
    {
        CharIsDead = true;
        _PlayedDeathAnim = true;

        AnimationHolder.GetComponent<Animation>().Play(Death);

        if ((PhotonNetwork.connectionState != ConnectionState.Disconnected) && (photonView.isMine))
        {
            PhotonNetwork.RemoveRPCs(photonView);
        }
    }
    void Update()
    {
        // Remote copies get CharIsDead from the stream without AnimationDeath being called;
        // _PlayedDeathAnim makes them play the death clip exactly once.
        if ((CharIsDead) && (!_PlayedDeathAnim))
        {
            AnimationDeath();
        }
        if (!AnimationHolder.GetComponent<Animation>().IsPlaying(Attack) && !CharIsDead)
        {
            if (isMovingChar)
            {
                AnimationHolder.GetComponent<Animation>().Play(Walk);
            }
            else
            {
                if (!isGoingAttack)
                {

                AnimationHolder.GetComponent<Animation>().Play(Idle);
                }
            }
        }
    }
}
