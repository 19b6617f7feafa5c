/*
 * Runs a networked turret that, on the owning client, finds an enemy through RandomTarget, turns
 * toward it and fires bullets while its energy lasts. EnableIt fills the energy and schedules
 * TransferObs six seconds later. TransferObs reparents the parts, switches the turret on, and
 * starts the idle rotation and the fuel watch. Update then switches between searching and
 * shooting, and tells other clients about target changes by RPC. Once energy reaches zero,
 * DisableIt runs on every client, stopping all timers and playing the deploy animation in reverse.
 */
using UnityEngine;
using System.Collections;

public class MachineGunController : Photon.MonoBehaviour
{

    public float MaxEnergy = 1000;
    public float BulletEnergy = 10;
    public float maxDegreesPerSecond = 30;//how far the tower can turn per second
    public float ShootingTime = 0.1f;
    public float RepeatTime = 0.15f;
    public float time;
    public float Range;
    public GameObject[] ObjectsToTransfer;
    public Transform CurrentTargetTransform;
    private RandomTarget FindTarget;
    public GameObject ShootingObj;
    public AudioSource ShootingSoundSource;
    public AudioClip[] ShootingSound;
    public GameObject ParticleShoot;
    /// <summary>
    /// Remaining energy. Each bullet that passes the facing check in Fire subtracts BulletEnergy,
    /// so 1000 / 10 gives 100 shots, about 15 seconds of firing at a 0.15 second repeat.
    /// </summary>
    private float _CurEnergy;
    private PhotonView MyPhotonView;
    private Quaternion qTo;
    /// <summary>
    /// Set only by TransferObs on the owner. Update and LosingFuel both require it, and DisableIt
    /// clears it.
    /// </summary>
    private bool FullyFunctional;
    /// <summary>
    /// Guards InvokeRepeating so Fire is scheduled once per engagement instead of being stacked
    /// every frame.
    /// </summary>
    private bool Shooting;
    public GameObject Bullet;
    public GameObject AnimatedObject;
    private bool Dead;
    private bool targetisload = false;

    void EnableIt()
    {
        _CurEnergy = MaxEnergy;
        FindTarget = DungeonStats.DunStats.gameObject.GetComponent<RandomTarget>();
	    // Ownership is read from the parent's PhotonView, while RPCs are sent through this
	    // object's own photonView.
	    MyPhotonView = transform.parent.gameObject.GetPhotonView();
        Invoke("TransferObs", 6);
    }

    //FIND AND SEND TARGETED ENEMY TO OTHER PLAYERS
    [PunRPC]
    void NewTarget(string Name)
    {
	    // Matches by object name, so the first object found with that name becomes the target. If
	    // nothing matches, the previous target is kept.
	    if(GameObject.Find(Name)!=null)
	    {
		    CurrentTargetTransform = GameObject.Find(Name).transform;
	    }
    }

    [PunRPC]
    void NoTarget()
    {
        // Random.Range with ints excludes the maximum, so the idle turn repeats every 2 or 3
        // seconds.
        InvokeRepeating("RandomRotation",2,Random.Range(2,4));
        CurrentTargetTransform = null;
    }


    // Update is called once per frame
    void Update()
    {
        // Only the owning client, after activation, runs targeting. On other clients any pending
        // Fire is cancelled every frame.
        if(!MyPhotonView.isMine || !FullyFunctional)
        {
            if (IsInvoking("Fire"))
            {
                CancelInvoke("Fire"); 
            }
        
            return;
        
        }

        if (FullyFunctional && CurrentTargetTransform!=null)
        {

            qTo = CurrentTargetTransform.localRotation;
            Vector3 vec = (CurrentTargetTransform.position - transform.position);
            vec.y = transform.position.y;
            qTo = Quaternion.LookRotation(vec, Vector3.down);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, qTo, maxDegreesPerSecond * Time.deltaTime);
            // Keeps only the yaw, so the turret never pitches or rolls.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            var Dist = Vector3.Distance(transform.position, CurrentTargetTransform.transform.position);
            // At exactly Range the distance counts as out of range and the target is dropped.
            if (Dist < Range)
            {
	            
            }
            else
            {
                CurrentTargetTransform = null;
                //send RPC no target
                photonView.RPC("NoTarget", PhotonTargets.Others);
            }
            if (CurrentTargetTransform != null)
            {
                // Targets retagged Dead are released so a new one is searched for on the next
                // frame.
                if (CurrentTargetTransform.tag == "Dead")
                {
                    CurrentTargetTransform = null;
                }

            }

            if (CurrentTargetTransform == null)
            {
                targetisload = false;
            }
            else
            {
                targetisload = true;
            }
            if (CurrentTargetTransform != null)
            {
                if (Dist < Range)
                {
                    if (!Shooting)
                    {
                        // Fire starts after ShootingTime and repeats every RepeatTime. The idle
                        // rotation and any running iTween are stopped so they do not keep turning
                        // the turret while it aims.
                        InvokeRepeating("Fire", ShootingTime, RepeatTime);
                        CancelInvoke("RandomRotation");
                        if(gameObject.GetComponent<iTween>())
                        {
                            Destroy(gameObject.GetComponent<iTween>());
                        }
                        Shooting = true;
                    }
                }

                if (Dist > Range)
                {
                    if (Shooting)
                    {
                        CurrentTargetTransform = null;
                        //send RPC no target
                        photonView.RPC("NoTarget", PhotonTargets.Others);
                        InvokeRepeating("RandomRotation", 2, Random.Range(2, 4));
                        CancelInvoke("Fire");
                        Shooting = false;
                    }
                }
            }
     
            if (targetisload)
            {
                Vector3 targetPos = CurrentTargetTransform.position;
                transform.LookAt(targetPos);
                // LookAt replaces the RotateTowards result from above, and 270 degrees are then
                // subtracted from the resulting yaw.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y -270, transform.eulerAngles.z);
            }
        }
        else if (FullyFunctional && CurrentTargetTransform == null)
        {
            if (Shooting)
            {
                InvokeRepeating("RandomRotation", 2, Random.Range(2, 4));
                CancelInvoke("Fire");
                Shooting = false;
            }
            // Searches for an object tagged Enemy within Range. A found target's name is broadcast
            // so other clients resolve it through NewTarget.
            GameObject FOundEnemy = FindTarget.RetTarget("Enemy", Range, transform);
            if (FOundEnemy != null)
            {
                CurrentTargetTransform = FOundEnemy.transform;
                photonView.RPC("NewTarget", PhotonTargets.Others, CurrentTargetTransform.name);
            }
            Debug.DrawLine(transform.position, transform.forward*Range, Color.red); 
        }
        
    }


    //CALL WHEN PLAYER RUNS OUT OF ENERGY
    private void IsDead()
    {
        Debug.Log("DISABLE");
        // AllBufferedViaServer runs DisableIt on every client, including this one, and buffering
        // replays it for players who join later.
        photonView.RPC("DisableIt", PhotonTargets.AllBufferedViaServer);
    }

    //DISABLE TOWER FUNCTIONS ON RPC CALLS
    [PunRPC]
    void DisableIt()
    {
        Dead = true;
        FullyFunctional = false;
        CancelInvoke("Fire");
        CancelInvoke("RandomRotation");
        if (gameObject.GetComponent<iTween>())
        {
            Destroy(gameObject.GetComponent<iTween>());
        }
        for (int i = 0; i < ObjectsToTransfer.Length; i++)
        {
            // Moves the parts under AnimatedObject so they follow its reversed animation.
            ObjectsToTransfer[i].transform.parent = AnimatedObject.transform;
        }
        // Negating the speed and starting at the clip's end plays it backwards, for example speed
        // 1 becomes -1 running from time = length down to 0.
        AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].speed =-1*AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].speed;
        AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].time=AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].length;
        AnimatedObject.GetComponent<Animation>().Play(AnimatedObject.GetComponent<Animation>().clip.name);
    }

    //HANDLES SHOOTING FUNCTIONS
    void Fire()
    {
        if (CurrentTargetTransform != null)
        {
            Vector3 Position = (CurrentTargetTransform.position - transform.position).normalized;
            float CheckDot = Vector3.Dot(Position, transform.forward);
            // A positive dot product means the target lies in front of the turret. Shots at
            // targets behind it are skipped and cost no energy.
            if (CheckDot > 0)
            {
                Debug.Log("SHOOTING");
                if (ShootingSound != null && ShootingSound.Length > 0)
                {
                    // The int range excludes Length, so ClipNumber is always a valid index.
                    int ClipNumber = Random.Range(0, ShootingSound.Length);
                    ShootingSoundSource.PlayOneShot(ShootingSound[ClipNumber]);
                }

                GameObject Itm = PhotonNetwork.Instantiate(Bullet.name, ShootingObj.transform.position, transform.rotation, 0);
                Itm.transform.eulerAngles = new Vector3(Itm.transform.eulerAngles.x, Itm.transform.eulerAngles.y - 90, Itm.transform.eulerAngles.z);
                // Hands the player returned by the parent's Equipment to the bullet through
                // SendMessage.
                Itm.SendMessage("NewCaster", transform.parent.GetComponent<Equipment>().RetPlayer());
                GameObject part = Instantiate(ParticleShoot, ParticleShoot.transform.position, ParticleShoot.transform.rotation) as GameObject;
                part.SetActive(true);

                _CurEnergy -= BulletEnergy;
            }
        }
    }

    //HANDLES LOSING FUEL OVER TIME
    IEnumerator LosingFuel()
    {
        do
        {
            // The do-while waits once before the first check, then polls until energy is zero or
            // below.
            yield return new WaitForSeconds(.01f);
        }while (_CurEnergy > 0);


        // DisableIt clears FullyFunctional, so the RPC is not sent again once the turret is
        // already down.
        if (FullyFunctional)
        {
            photonView.RPC("DisableIt", PhotonTargets.AllBufferedViaServer);
        }

    }
    void TransferObs()
    {
        for (int i = 0; i < ObjectsToTransfer.Length; i++)
        {
            ObjectsToTransfer[i].transform.parent = transform;
        }
        // The Dead check keeps the turret off if a buffered DisableIt arrived during the
        // six-second delay.
        if (MyPhotonView.isMine && !Dead)
        {
            FullyFunctional = true;
            InvokeRepeating("RandomRotation", 2, Random.Range(2, 4));
            StartCoroutine("LosingFuel");
        }
        transform.localScale = new Vector3(1, 1, 1);
    }

    void RandomRotation()
    {
        if (CurrentTargetTransform == null)
        {
            // Tweens to a random yaw of 0 to 358 degrees over 2 seconds, and only while there is
            // no target.
            iTween.RotateTo(gameObject, new Vector3(0, Random.Range(0, 359), 0), 2);
        }
    }
}
