/*
 * Runs a timed, chance-based teleport for an enemy and the hit that follows it. Update runs only
 * on the master client; while the target sits in a distance band it builds up time, and after
 * TriggerTime it may start TeleportEnemy and then locks itself with Triggered. The coroutine hides
 * the enemy, moves it behind its target and asks RPCManager to call DealDamage on all clients.
 * RefreshAbility, invoked one to two seconds later, and the coroutine's end both clear Triggered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialAbility : Photon.MonoBehaviour {

    public enum Abilities
    {
        None,
        ShadowTeleport
    }


    public Abilities MySpecialAbility;
    private float TimePassed = 0;
    public float TriggerTime;
    public float AnimTime;
    public float WaitTime;
    public bool Triggered = false;

	void Start () 
	{
       
	}

    IEnumerator TeleportEnemy(GameObject Target)
    {
        GetComponent<EnemyController>().enabled = false;
        GetComponent<CapsuleCollider>().enabled = false;
        GetComponent<EnemyController>().anim.SetBool("Moving", false);
        GetComponent<EnemyController>().anim.SetBool("Attack", false);
        GetComponent<EnemyController>().anim.SetBool("Teleport1", true);
        iTween.MoveBy(gameObject, new Vector3(0,-2,0), AnimTime);

        yield return new WaitForSeconds(AnimTime);

        // Children with an Animator stay active; all other children are hidden during the wait and
        // shown again afterwards.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<Animator>())
            {
                continue;
            }
            transform.GetChild(i).gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(WaitTime);

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<Animator>())
            {
                continue;
            }
            transform.GetChild(i).gameObject.SetActive(true);
        }

        // Lands 2 units below the target, 1 to 1.5 units behind it and up to 2.5 units aside on
        // world x; a target at (10, 0, 5) facing +z with rolls 1.2 and 1 gives (11, -2, 3.8), and
        // the following MoveBy of 2 raises it back.
        transform.position = new Vector3(Target.transform.position.x,Target.transform.position.y-2f,Target.transform.position.z) - (Target.transform.forward) * UnityEngine.Random.Range(1, 1.5f) + new Vector3(UnityEngine.Random.Range(-2.5f,2.5f),0,0);

        yield return new WaitForSeconds(0.1f);

        GetComponent<EnemyController>().anim.SetBool("Teleport1", false);
        GetComponent<EnemyController>().anim.SetBool("Teleport2", true);

        iTween.MoveBy(gameObject, new Vector3(0, 2, 0), AnimTime);
        GetComponent<EnemyController>().NextAttack = 0.5f;
        transform.LookAt(new Vector3(Target.transform.position.x,transform.position.y,Target.transform.position.z));

        yield return new WaitForSeconds(AnimTime);

        RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DealDamage");

        GetComponent<EnemyController>().anim.SetBool("Teleport2", false);
        GetComponent<EnemyController>().enabled = true;
        GetComponent<CapsuleCollider>().enabled = true;

        yield return new WaitForSeconds(2);
        Triggered = false;
    }

    private void DealDamage()
    {
        List<GameObject> temp = new List<GameObject>();
        temp = RandomTarget.Targets.RetTargets("Player", 3, transform);
        float AngleBetween = 0;
        if (temp.Count > 0)
        {
            for (int i = 0; i < temp.Count; i++)
            {
                Vector3 targetDir = temp[i].transform.transform.position - transform.position;

                // Vector3.Angle returns 0 to 180 degrees, so the test below passes only players
                // within 70 degrees either side of the enemy's facing.
                AngleBetween = Vector3.Angle(transform.forward, targetDir);
                Debug.LogWarning(temp[i].name + " " + AngleBetween);

                
                // Only locally owned players are damaged, so with DealDamage sent to all clients
                // each player is hit once, on its owner's machine.
                if (temp[i] != null && temp[i].GetPhotonView().isMine && (AngleBetween > -70 && AngleBetween < 70))
                {
                    if (temp[i].transform.GetComponent<Health>())
                    {
                        // The damage is Damage minus DamagePenalty; objects without Health receive
                        // that number through a GetDamaged broadcast instead.
                        temp[i].transform.GetComponent<Health>().GetDamaged(GetComponent<EnemyController>().Damage - GetComponent<EnemyController>().DamagePenalty, false,null,DealsDamage.AttackTypesElement.Normal,false);
                    }
                    else
                    {
                        temp[i].transform.BroadcastMessage("GetDamaged", GetComponent<EnemyController>().Damage - GetComponent<EnemyController>().DamagePenalty, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    private void RefreshAbility()
    {
        TimePassed = 0;
        Triggered = false;
    }


	void OnEnable () 
	{
        UnityEngine.Random.InitState((int)(System.DateTime.Now.Ticks));
	}
	void Update () 
	{
        if (PhotonNetwork.isNonMasterClientInRoom)
        {
            return;
        }
        if (Triggered)
        {
            return;
        }

        if (MySpecialAbility == Abilities.ShadowTeleport)
        {
            if (GetComponent<EnemyController>() && GetComponent<EnemyController>().MyTarget != null)
            {
                float DistanceToTarget = Vector3.Distance(transform.position, GetComponent<EnemyController>().MyTarget.position);
                // Both bounds are exclusive; with AttackRange 2 and VisionDistance 15, time builds
                // only while the target is more than 3 and less than 14 units away. Leaving the
                // band pauses the timer without resetting it.
                if (DistanceToTarget > GetComponent<EnemyController>().AttackRange + 1 &&
                    DistanceToTarget < GetComponent<EnemyController>().VisionDistance - 1)
                {
                    TimePassed += Time.deltaTime*1;
                    if (TimePassed >= TriggerTime)
                    {
                        UnityEngine.Random.InitState((int)(System.DateTime.Now.Ticks));
                        // The upper bound is excluded, so values 71 to 99, 29 of the 100 outcomes,
                        // start the teleport.
                        int rand = UnityEngine.Random.Range(0, 100);
                        if (rand > 70)
                        {
                            StartCoroutine("TeleportEnemy", GetComponent<EnemyController>().MyTarget.gameObject);
                        }
                        // The lock and the refresh happen whether or not the roll succeeded, so a
                        // failed roll also waits before the timer restarts from zero.
                        Invoke("RefreshAbility", UnityEngine.Random.Range(1f, 2f));
                        Triggered = true;
                    }
                }

            }
            else
            {
                // Losing the controller or the target resets the timer.
                TimePassed = 0;
            }
            
        }
	}
}
