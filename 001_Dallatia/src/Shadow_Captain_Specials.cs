/*
 * Runs a networked special attack for an enemy. When the AI is following the player and no special
 * attack is running, a coin flip starts the ShadowBall coroutine on this client and, through a
 * Photon RPC, on the other clients. The coroutine raises SpecialAttackIsOn on the shared
 * EnemyController, plays the attack animation, waits YieldUntilShoot seconds and spawns a
 * projectile aimed at targetFire, then clears the flag one second later. StopShadowBall ends the
 * coroutine everywhere and cancels any pending Invoke of CheckForSpecialAttack.
 */
using UnityEngine;
using System.Collections;
using BreadcrumbAi;
public class Shadow_Captain_Specials : Photon.MonoBehaviour
{    public Ai AiBased;
    public EnemyController AiBasedEnemyController;
    public GameObject AnimationHolder;
    public AnimationClip Shadowball;
    public AudioClip ShadowBallAudio;
    public float YieldUntilShoot;
    public GameObject ShadowBallPorjectileHolder;
    public GameObject ShadowBallProjectile;
    public bool CheckForAttack, SpeacialAttackIsOn;
    public GameObject targetFire;
	// Use this for initialization
	void Start () 
    {
        // Adds an EnemyController if there is none, so the cached reference used by every method
        // is never missing.
        if (!gameObject.GetComponent<EnemyController>()) { gameObject.AddComponent<EnemyController>(); }
        AiBasedEnemyController = gameObject.GetComponent<EnemyController>();
	}

    void CheckForSpecialAttack()
    {
        if (!AiBasedEnemyController.SpecialAttackIsOn && (AiBased.moveState == Ai.MOVEMENT_STATE.IsFollowingPlayer))
        {
            // The int overload of Random.Range excludes the maximum, so the result is 0 or 1,
            // giving a 50% chance of attacking per check.
            int aRandomNumber = Random.Range(0, 2);
           if (aRandomNumber == 0)
            {
                if (AiBased != null)
                {
                    StartCoroutine("ShadowBall");
                    photonView.RPC("StartShadowBallNet", PhotonTargets.Others);
                }
            }
        }
    }
    [PunRPC]
    void StartShadowBallNet()
    {
        StartCoroutine("ShadowBall");
    }

    void StopShadowBall()
    {
        StopCoroutine("ShadowBall");
        AiBasedEnemyController.SpecialAttackIsOn = false;
        CancelInvoke("CheckForSpecialAttack");
        photonView.RPC("StopShadowBallNet", PhotonTargets.Others);
    }
    [PunRPC]
    void StopShadowBallNet()
    {
        StopCoroutine("ShadowBall");
        AiBasedEnemyController.SpecialAttackIsOn = false;
    }

    IEnumerator ShadowBall()
    {
        AiBasedEnemyController.SpecialAttackIsOn = true;

        if (AiBased == null) { StopCoroutine("ShadowBall"); }

        AnimationHolder.GetComponent<Animator>().SetFloat("AttackStyle", 1);
        AiBasedEnemyController._animAttack = true;
        yield return new WaitForSeconds(YieldUntilShoot);
        // Plain Instantiate is used here, so each client spawns its own projectile when its copy
        // of the coroutine reaches this point.
        GameObject clone = Instantiate(ShadowBallProjectile, ShadowBallPorjectileHolder.transform.position, Quaternion.identity) as GameObject;
        clone.GetComponent<EffectSettings>().Target = targetFire;

        yield return new WaitForSeconds(1f);
        // Clearing the flag lets the next CheckForSpecialAttack start a new attack.
        AiBasedEnemyController.SpecialAttackIsOn = false;
    }

}
