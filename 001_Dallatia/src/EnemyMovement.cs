/*
 * Drives a networked enemy. On the owner, Update picks a player target, checks line of sight, and
 * either chases or starts AttackPlayer when the target is in Range and in front. Movement and
 * animation are not done here; they are requested by SendMessage calls such as ChangeFollowMode,
 * isMoving, isNotMoving and AnimationAttack. OnPhotonSerializeView carries the pose and the three
 * flags of EnemySimpleAnimation to other clients. The Attack and Attacking flags keep one attack
 * running at a time. The ChangeTarget timer clears a newly taken target after one second unless
 * the chase branch stops the timer first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Runs its AI only on the owning client. Other clients only receive synchronized position,
/// rotation and animation flags, and ease toward the received pose.
/// </summary>
public class EnemyMovement : Photon.MonoBehaviour {

	/// <summary>
	/// Range is the attack reach and MaxDistance is the chase limit; speed is also the easing rate
	/// for remote copies.
	/// </summary>
	public  float speed = 5, Range = 2;
    float MaxDistance = 20;
    bool CanMove = true;
    public GameObject Target;
    bool _Dead;
    bool CanSee;
    bool SeenTarget;
    float CurrentDis, normalSpeed;
    Transform myTransform;
    Vector3 lastPosition;
    Quaternion lastRotation;
    EnemySimpleAnimation SimpleAnim;
    /// <summary>
    /// Attack must be true for a new AttackPlayer to start, and Attacking is true while one is
    /// under way.
    /// </summary>
    bool Attack = true, Attacking;
    public GameObject DieParticle;
    public float WaitTimeDam = 2;
	void Start () 
    {
        SimpleAnim = GetComponent<EnemySimpleAnimation>(); 

        if (photonView.isMine)
        {
            myTransform = transform;
            lastPosition = transform.position;
            lastRotation = transform.rotation;

            normalSpeed = speed;

            // Passes a range of 1 and the speed to any component that handles these messages; no
            // receiver is required.
            gameObject.SendMessage("newRange", 1.0f, SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("AssignSpeed", speed, SendMessageOptions.DontRequireReceiver);

        }
        else
        {
            // Remote copies never run the AI themselves; Update only eases them toward the
            // last synchronized pose.
            lastPosition = transform.position;
            lastRotation = transform.rotation;
        }
	}


    void ChangeEnemyName(string newName)
    {
    }

    [PunRPC]
    void RenameEnemy(string newName)
    {
        gameObject.name = newName;
    }

    /// <summary>
    /// The write order and read order must match: position, rotation, then CharIsDead, isMovingChar
    /// and isGoingAttack.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Send data
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(SimpleAnim.CharIsDead);
            stream.SendNext(SimpleAnim.isMovingChar);
            stream.SendNext(SimpleAnim.isGoingAttack);
        }
        // Receive data
        else
        {
            lastPosition = (Vector3)stream.ReceiveNext();
            lastRotation = (Quaternion)stream.ReceiveNext();

            SimpleAnim.CharIsDead = (bool)stream.ReceiveNext();
            SimpleAnim.isMovingChar = (bool)stream.ReceiveNext();
            SimpleAnim.isGoingAttack = (bool)stream.ReceiveNext();
        }
    }

    void OnEnable()
    {
        // Reseeds Unity's shared random generator from the clock, which also affects every other
        // script that draws from it.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }
    /// <summary>
    /// Runs its effect once per enemy, guarded by _Dead. After half a second it either bursts into
    /// DieParticle or plays a fall-over death, and on the owner it clears this view's buffered
    /// RPCs. With no DieParticle set, it only clears the RPCs.
    /// </summary>
    IEnumerator IsDead(bool Splash = false)
    {
        if (!_Dead)
        {
            _Dead = true;
            yield return new WaitForSeconds(0.5f);

        if (DieParticle != null)
        {
            // Range(0, 100) returns 0 to 99, so Chance < 20 gives a 20 percent burst; Splash
            // forces the burst.
            int Chance = Random.Range(0, 100);
            
            if (Chance < 20 || Splash)
            {
                Instantiate(DieParticle, transform.position, Quaternion.identity);

                if (photonView.isMine)
                {
                    // Removes the RPCs buffered for this view, so clients that join later do not
                    // replay them.
                    PhotonNetwork.RemoveRPCs(photonView);
                }

            }
            else
            {

                _Dead = true;

                // Removing the rigidbody stops physics from moving the body during the death
                // animation; the collider is turned off half a second later.
                Destroy(gameObject.GetComponent<Rigidbody>());

                gameObject.SendMessage("ChangeFollowMode", false, SendMessageOptions.DontRequireReceiver);
                gameObject.SendMessage("AnimationDeath", SendMessageOptions.DontRequireReceiver);

                yield return new WaitForSeconds(0.5f);

                gameObject.GetComponent<Collider>().enabled = false;

                yield return new WaitForSeconds(5);

               if (photonView.isMine)
               {
                    PhotonNetwork.RemoveRPCs(photonView);
               }
            }
        }
        else
        {
            if (photonView.isMine)
            {
                PhotonNetwork.RemoveRPCs(photonView);
            }
        }
        }
    }

    [PunRPC]
    void RemoveBufferedInstantiate(int viewID)
    {
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
            Gizmos.color = new Color(1, 0, 0, 0.3f);
            Gizmos.DrawSphere(transform.position, Range);

            Gizmos.color = new Color(0, 0, 1, 0.1f);
            Gizmos.DrawSphere(transform.position, MaxDistance);
    }

    /// <summary>
    /// Turning movement off also ends following at once; turning it on leaves following to Update.
    /// </summary>
    void ChangeMove(bool newValue)
    {
        CanMove = newValue;

        if (!CanMove)
        {
            gameObject.SendMessage("ChangeFollowMode", false);
        }
    }

    void CanAttack()
    {
        // Releases the attack lock for the spell-casting branch of AttackPlayer, which does not
        // reset Attacking itself.
        Attacking = false;
    }






    /// <summary>
    /// Attack stays false until the end, so Update cannot start a second run. The melee branch
    /// releases Attacking 0.2 seconds before Attack returns.
    /// </summary>
    IEnumerator AttackPlayer()
    {
        Attacking = true;
        Attack = false;


        yield return new WaitForSeconds(0.2f);

        if (gameObject.GetComponent<SpellCaster>() && !_Dead)
        {
            gameObject.SendMessage("UseSpell");

            yield return new WaitForSeconds(0.3f);
        }
        else if (Target != null)
        {
            float dis = Vector3.Distance(transform.position, Target.transform.position);

            // The hit is checked twice, before the animation and again after WaitTimeDam. A target
            // that leaves Range, or an enemy that dies in between, deals no damage.
            if ((dis <= Range) && (!_Dead) && (Target.GetComponent<Health>()))
            {
                
                gameObject.SendMessage("AnimationAttack", SendMessageOptions.DontRequireReceiver);
                yield return new WaitForSeconds(WaitTimeDam);

                if (Target != null)
                {
                    dis = Vector3.Distance(transform.position, Target.transform.position);
                    
                    if ((dis <= Range) && (!_Dead))
                    {
                        Vector3 toTarget = (Target.transform.position - transform.position).normalized;

                        // A positive dot product means the target lies less than 90 degrees from
                        // the facing direction; a target straight behind gives -1 and is missed.
                        if (Vector3.Dot(toTarget, transform.forward) > 0)
                        {
                            Target.GetComponent<Health>().GetDamaged(gameObject.GetComponent<EnemyStats>().Damage, false, null, DealsDamage.AttackTypesElement.Normal, false);
                        }
                    }
                }
            }

            Attacking = false;
            yield return new WaitForSeconds(0.2f);
        }

        Attack = true;
    }

    /// <summary>
    /// Blocks the AI in Update for three seconds while pushing the body back and up.
    /// </summary>
    IEnumerator GettingKnockedDown()
    {
        CanMove = false;

        GetComponent<Rigidbody>().AddForce(-transform.forward * 70);
        GetComponent<Rigidbody>().AddForce(transform.up * 150);

        yield return new WaitForSeconds(3);
        CanMove = true;
    }

    void NewAssignTarget(GameObject newTarget)
    {
    }

    [PunRPC]
    void CallNewSAssignTargetServer(string Name)
    {
    }




    /// <summary>
    /// Receives the target by object name, so names must match on every client; it also restarts
    /// the one-second ChangeTarget timer.
    /// </summary>
    [PunRPC]
    void NewAssignTargetNet(string theCasterName)
    {
        Target = GameObject.Find(theCasterName);

        gameObject.SendMessage("NewTarget", Target.transform, SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("newRange", 1.0f, SendMessageOptions.DontRequireReceiver);

        StartCoroutine("ChangeTarget");

    }

    void NoTarget()
    {
        Target = null;
    }

    /// <summary>
    /// Started by name so that StopCoroutine("ChangeTarget") in Update can cancel it once the enemy
    /// is chasing a seen target.
    /// </summary>
    IEnumerator ChangeTarget()
    {

        yield return new WaitForSeconds(1);
        Target = null;
    }  
	// Update is called once per frame
	void Update () 
    {
        if (photonView.isMine)
        {
            if (Target == null)
            {
                SeenTarget = false;
                // Asks the dungeon's RandomTarget with "Player", MaxDistance and this transform;
                // with no result, the enemy stops following and moving.
                Target = DungeonStats.DunStats.gameObject.GetComponent<RandomTarget>().RetTarget("Player", MaxDistance, transform);

                if (Target != null)
                {
                    NewAssignTarget(Target);

                    StartCoroutine("ChangeTarget");
                }
                else
                {
                    gameObject.SendMessage("ChangeFollowMode", false, SendMessageOptions.DontRequireReceiver);

                    gameObject.SendMessage("isNotMoving", false, SendMessageOptions.DontRequireReceiver);
                }
            }


        if ((Target != null) && (!_Dead) && (CanMove))
        {
            if (Target.tag != "Dead")
            {
            
                CurrentDis = Vector3.Distance(transform.position, Target.transform.position);

                RaycastHit VisionObjectSight;

                // -513 equals ~(1 << 9), which is every layer except 9, the same mask that
                // Spell.NearPos builds. CanSee is true when nothing blocks the line or the first
                // thing hit is the target itself.
                Physics.Linecast(transform.position,Target.transform.position, out VisionObjectSight, -513);

                if ((VisionObjectSight.collider != null) && (VisionObjectSight.collider.gameObject != Target))
                {
                    CanSee = false;
                }
                else
                {
                    CanSee = true;
                }

                // && binds tighter than ||. This branch runs when the target is between Range and
                // MaxDistance with no attack under way, or whenever the target has not been seen
                // yet. A seen target beyond MaxDistance gets no new order.
                if ((CurrentDis < MaxDistance) && (CurrentDis > Range) && (!Attacking) || (!SeenTarget))
                {
                
                    if (!SeenTarget)
                    {
                        RaycastHit FindingPlayerSight;
                    
                        // This sight test uses every layer. The target counts as seen when nothing
                        // is hit or when the first hit is the target.
                        SeenTarget = !Physics.Linecast(transform.position, Target.transform.position, out FindingPlayerSight);
                    
                        if (FindingPlayerSight.collider != null)
                        {
                            if (FindingPlayerSight.collider.gameObject == Target)
                            {
                                SeenTarget = true;
                            }
                        }
                    }
                    else
                    {
                        StopCoroutine("ChangeTarget");

                        // Targets tagged OnCutscene are never chased or attacked; in attack range,
                        // any running attack is cancelled instead.
                        if (Target.tag != "OnCutscene")
                        {
                            gameObject.SendMessage("ChangeFollowMode", true, SendMessageOptions.DontRequireReceiver);

                            gameObject.SendMessage("isMoving", true, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                
                }
                else if (CurrentDis <= Range)
                {
                    if (Target.tag != "OnCutscene")
                    {

                        if (!Attacking)
                        {
                            if ((CanSee))
                            {
                                if (Attack)
                                {
                                    Vector3 toTarget = (Target.transform.position - transform.position).normalized;

                                    // An attack starts only when the enemy is already facing the
                                    // target; otherwise no order is sent and the previous movement
                                    // state continues.
                                    if (Vector3.Dot(toTarget, transform.forward) > 0)
                                    {
                                        gameObject.SendMessage("ChangeFollowMode", false, SendMessageOptions.DontRequireReceiver);

                                        gameObject.SendMessage("isNotMoving", false, SendMessageOptions.DontRequireReceiver);

                                        StartCoroutine("AttackPlayer");
                                    }
                                }
                                else
                                {
                                    gameObject.SendMessage("ChangeFollowMode", false, SendMessageOptions.DontRequireReceiver);

                                    gameObject.SendMessage("isNotMoving", false, SendMessageOptions.DontRequireReceiver);
                                }
                            }
                            else
                            {
                                gameObject.SendMessage("ChangeFollowMode", true, SendMessageOptions.DontRequireReceiver);

                                gameObject.SendMessage("isMoving", true, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        else
                        {
                            // While a spell attack runs, casters with nonzero speed keep turning
                            // toward a visible target.
                            if (CanSee && speed != 0 && gameObject.GetComponent<SpellCaster>())
                            {
                                transform.LookAt(Target.transform);
                            }
                        }
                    }
                    else
                    {
                        // Stopping AttackPlayer by name skips its own resets, so both flags are
                        // restored here.
                        StopCoroutine("AttackPlayer");
                        Attacking = false;
                        Attack = true;
                        gameObject.SendMessage("ChangeFollowMode", false, SendMessageOptions.DontRequireReceiver);

                        gameObject.SendMessage("isNotMoving", false, SendMessageOptions.DontRequireReceiver);
                    }
                }

            }
            else
            {
                gameObject.SendMessage("ChangeFollowMode", false, SendMessageOptions.DontRequireReceiver);

                gameObject.SendMessage("isNotMoving", false, SendMessageOptions.DontRequireReceiver);
            }
        }

        }
        else
        {
            // Exponential easing: with speed 5 at 60 frames per second, each frame closes about 8
            // percent of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, lastPosition, Time.deltaTime * speed);
            transform.rotation = Quaternion.Lerp(transform.rotation, lastRotation, Time.deltaTime * speed);
        }
	}
}
