/*
 * Runs a networked robot enemy. On the master client, or when not in a room, LateUpdate picks a
 * nearby player or player weapon, paths toward it through Pathfinding2, turns, and fires both
 * weapons when the target is in a narrow cone with clear line of sight. Other clients skip that
 * logic and only mirror facing and weapon aim. Target, look point, elite status, name, shooting
 * effects and death reach every copy through PunRPC methods. Start scales health for guild
 * difficulty, builds a floating health bar and registers with DungeonStats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using EnergyBarToolkit;

public class RobotEnemyAi : Photon.MonoBehaviour 
{


    public Animator RobotAnim;
    public enum RobotTypes
    {
        Light = 2,
        Heavy = 4,
        Medic = 1,
        Boss = 5
    }

    public RobotTypes RobotType;
    public bool GuildAreaItem;
    public string EnemyName;

    Pathfinding2 ThePath;
    /// <summary>
    /// Indexed by the room's Diff value minus one. A 0 entry disables the enemy at that difficulty;
    /// any other entry multiplies current health on the master, e.g. Diff "3" with entry [2] = 1.5
    /// and CurHealth 200 sends ChangeHealth 300.
    /// </summary>
    public List<float> LevelModifierByDiff = new List<float>();

    public bool IsElite = false;
    bool ShootingLeft;
    bool ShootingRight;
    RandomTarget MyTargets;
    public Transform MyTarget;
    public GameObject LeftWeapon;
    public GameObject RightWeapon;
    public float LeftWeaponFirerate;
    public float RightWeaponFirerate;
    public float LeftWeaponDmgMod;
    public float RightWeaponDmgMod;
    /// <summary>
    /// Where the last path was computed from or toward; LateUpdate repaths only after this point is
    /// passed by a threshold, so FindPath does not run every frame.
    /// </summary>
    Vector3 LastPositionChecked = Vector3.zero;
    bool isDead;
    /// <summary>
    /// Vector3.Angle is unsigned (0 to 180), so the cone checks in LateUpdate come down to Angle
    /// &lt; 15 on other clients and Angle &lt; 10 on the master.
    /// </summary>
    float Angle;
    float TimeShooting;
    public float MaxTimeShooting = 15.0f;
    public float VisionDistance = 10.0f;
    public float AttackRange = 3.0f;
    public GameObject LeftShootPoint;
    public GameObject RightShootPoint;
    Quaternion LeftShootPointDefaultRotation;
    Quaternion RightShootPointDefaultRotation;

    bool isStunned;
    public bool IsMoving;
    /// <summary>
    /// Point the body turns toward on every client; written only through NewLastLokingAtPosition,
    /// and Vector3.zero means no turning.
    /// </summary>
    Vector3 LastLookingAtPosition;
    public LayerMask mask;
    public GameObject HolderBigBar;
    void Awake()
    {
        ThePath = GetComponent<Pathfinding2>();
        LeftShootPoint.SendMessage("StartSpanwing");
        RightShootPoint.SendMessage("StartSpanwing");
    }

    void Start()
    {
        int GID = 0;
        // Only guild-area enemies in a room whose GameType is "4" are scaled; if Diff does not
        // parse, nothing is scaled.
        if (GuildAreaItem && PhotonNetwork.room.customProperties["GameType"].ToString() == "4" && int.TryParse(PhotonNetwork.room.customProperties["Diff"].ToString(), out GID))
        {

            // The disable runs on every client, while the health change is made only on the
            // master.
            if (LevelModifierByDiff[GID-1] == 0)
            {
                gameObject.SetActive(false);
            }
            else if (PhotonNetwork.isMasterClient)
                gameObject.GetComponent<Health>().SendMessage("ChangeHealth", gameObject.GetComponent<Health>().CurHealth * LevelModifierByDiff[GID-1]);

                
            
        }
        // Found by name under Canvas; IsDead clears its BIGBARSET target if it points at this
        // enemy.
        HolderBigBar = GameObject.Find("Canvas").transform.FindChild("IngameGenericBar").gameObject;
        // The bar is spawned at (5000, 5000, 5000) and then parented with worldPositionStays
        // false, so that value becomes its local position under EnemiesHealthBars.
        GameObject HealthBar = Instantiate(Resources.Load("HealthBars/Bar"), new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
        HealthBar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);
        HealthBar.AddComponent<CheckParentBars>();
        HealthBar.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;


        HealthBar.GetComponent<EnergyBarFollowObject>().followObject = transform.gameObject;
        HealthBar.GetComponent<EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
	
        HealthBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";
        GetComponent<Health>().UIBar = HealthBar.GetComponent<EnergyBar>();
        LeftShootPointDefaultRotation = LeftWeapon.transform.rotation;
        RightShootPointDefaultRotation = RightWeapon.transform.rotation;

        // Only the master or an offline instance registers the enemy, and only once its view id is
        // nonzero.
        if (!PhotonNetwork.isNonMasterClientInRoom)
            if(this.photonView.viewID != 0)
                DungeonStats.DunStats.gameObject.SendMessage("AddEnemy", (object)gameObject);

        HealthBar.transform.FindChild("SpellTime").gameObject.SetActive(true);
    }
    #region Elite
    void MakeElite(bool MAdeElite)
    {
        // Sent to All, so the caller applies the elite changes as well.
        photonView.RPC("MakeEliteAtNet", PhotonTargets.All);
    }
    /// <summary>
    /// Runs on every client, so each copy doubles its own values: Defense 10 becomes 20 and health
    /// 500/500 becomes 1000/1000; a second call doubles them again. The bar turns purple with a
    /// "(*)" label.
    /// </summary>
    [PunRPC]
    void MakeEliteAtNet()
    {
        if (gameObject.GetComponent<Health>().UIBar)
        {
			gameObject.GetComponent<Health>().UIBar.GetComponent<FilledRendererUGUI>().spriteBarColor = new Color(0.8f,0,1);
			gameObject.GetComponent<Health>().UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}  (*)";
        }
        GameObject Ef = Instantiate(Resources.Load("Elite_Particle_SciFi"), transform.position,Quaternion.identity) as GameObject;
        Ef.transform.parent = transform;
        IsElite = true;
        LeftWeaponDmgMod = LeftWeaponDmgMod * 2.0f;
        RightWeaponDmgMod = RightWeaponDmgMod * 2.0f;
        gameObject.GetComponent<Health>().Defense = gameObject.GetComponent<Health>().Defense * 2.0f;
        gameObject.GetComponent<Health>().CurHealth = gameObject.GetComponent<Health>().CurHealth * 2.0f;
        gameObject.GetComponent<Health>().MaxHealth = gameObject.GetComponent<Health>().MaxHealth * 2.0f;
    }
    #endregion
    /// <summary>
    /// Targets are passed by GameObject name, so names must match on all clients; an unknown name
    /// leaves the old target in place. The lock notice goes only to the client that owns the
    /// targeted player.
    /// </summary>
    [PunRPC]
    void SetTarget(string name)
    {
        if (!GameObject.Find(name))
            return;

        GameObject Enemy = GameObject.Find(name);
        MyTarget = Enemy.transform;
        RobotAnim.SetFloat("Vertical", 1.0f);
        if (Enemy.GetComponent<PlayerScript>() && Enemy.GetPhotonView().isMine)
        {
            Enemy.SendMessage("AddLock", transform.name, SendMessageOptions.DontRequireReceiver);
        }
    }
    [PunRPC]
    void ReSetTarget()
    {
        // The lock notice is only removed when a target is set.
        if (MyTarget && MyTarget.gameObject.GetComponent<PlayerScript>() && MyTarget.gameObject.GetPhotonView().isMine)
        {
            MyTarget.SendMessage("RemoveLock", transform.name, SendMessageOptions.DontRequireReceiver);
        }
        MyTarget = null;
        StopShooting();
    }
    /// <summary>
    /// Stops both local effect controllers and tells other clients through StopShootingNet. For
    /// each side flagged as firing it also broadcasts StopFiring, OnDespawn and Despawn to the
    /// current turret socket and clears the flag, so a later in-cone frame starts firing again.
    /// </summary>
    void StopShooting()
    {
        photonView.RPC("StopShootingNet", PhotonTargets.Others);
        if (ShootingLeft)
        {
            LeftShootPoint.GetComponent<F3DFXController>().Stop();
            LeftShootPoint.GetComponent<F3DFXController>().TurretSocket[LeftShootPoint.GetComponent<F3DFXController>().curSocket].BroadcastMessage("StopFiring", SendMessageOptions.DontRequireReceiver);
            LeftShootPoint.GetComponent<F3DFXController>().TurretSocket[LeftShootPoint.GetComponent<F3DFXController>().curSocket].BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
            LeftShootPoint.GetComponent<F3DFXController>().TurretSocket[LeftShootPoint.GetComponent<F3DFXController>().curSocket].BroadcastMessage("Despawn", SendMessageOptions.DontRequireReceiver);
            ShootingLeft = false;
        }
        if (ShootingRight)
        {
            RightShootPoint.GetComponent<F3DFXController>().Stop();
            RightShootPoint.GetComponent<F3DFXController>().TurretSocket[RightShootPoint.GetComponent<F3DFXController>().curSocket].BroadcastMessage("StopFiring", SendMessageOptions.DontRequireReceiver);
            RightShootPoint.GetComponent<F3DFXController>().TurretSocket[RightShootPoint.GetComponent<F3DFXController>().curSocket].BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
            RightShootPoint.GetComponent<F3DFXController>().TurretSocket[RightShootPoint.GetComponent<F3DFXController>().curSocket].BroadcastMessage("Despawn", SendMessageOptions.DontRequireReceiver);
            ShootingRight = false;
        }
    }
    [PunRPC ]
    void DestroyedAtClient()
    {
        Destroy(gameObject);
        tag = "Dead";
    }
    void RemoveBufferedInstantiate()
    {
        photonView.RPC("DestroyedAtClient", PhotonTargets.All);
    }
    /// <summary>
    /// The Stun animator flag, not isStunned, is what LateUpdate checks. If that flag is already
    /// set, the call just waits a frame. Otherwise it stops firing and movement animations, holds
    /// for 5 seconds, then clears Stun unless the enemy died meanwhile.
    /// </summary>
    public IEnumerator Stun()
    {
        isStunned = true;
        yield return null;
        if (!RobotAnim.GetBool("Stun"))
        {

            if (gameObject.GetPhotonView().isMine)
            {
                ScoreFlash.Push("STUNNED", Color.red);

            }
            RobotAnim.SetBool("Stun", true);
            StopShooting();
            RobotAnim.SetBool("ShootingLeft", false);
            RobotAnim.SetBool("ShootingRight", false);
            RobotAnim.SetBool("Moving", false);
            yield return new WaitForSeconds(5.0f);
            if (!isDead)
                RobotAnim.SetBool("Stun", false);
        }
        isStunned = false;
    }
    void ChangeEnemyName(string newName)
    {
        photonView.RPC("RenameEnemy", PhotonTargets.All, newName);
    }
    [PunRPC]
    void RenameEnemy(string newName)
    {
        name = newName;
        SyncAllPositionsRotations.SyncObject.AddSyncObject(gameObject, true, false, ThePath.MoveSpeed, 0.0f);
    }
    #region LockOn
    [PunRPC]
    void NewLastLokingAtPosition(Vector3 LookingPos)
    {
        LastLookingAtPosition = LookingPos;
    }
    #endregion

    void OnEnable()
    {
        // Reseeds Unity's shared Random, used by every caller, from the clock each time the enemy
        // is enabled; the long tick count is cast to int.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }
    void LateUpdate()
    {
        // Bar visibility runs on every client and only when the ZenreLorEnemiehealthbar setting
        // exists. 0 hides the bar; otherwise a living enemy shows it when the local player is
        // under 15 units away and under 8 apart in height, e.g. 12 away and 3 higher shows it, 10
        // away and 9 higher hides it.
        if (gameObject.GetComponent<Health>().UIBar && PlayerPrefs.HasKey("ZenreLorEnemiehealthbar"))
        {
            
                if (PlayerPrefs.GetInt("ZenreLorEnemiehealthbar") == 0)
                {
                    gameObject.GetComponent<Health>().UIBar.gameObject.SetActive(false);
                }
                else if (gameObject.GetComponent<Health>() && gameObject.GetComponent<Health>().CurHealth > 0)
                {
                    if ((PlayerScript.LocalPlayerScript != null && Vector3.Distance(transform.position, PlayerScript.LocalPlayerScript.transform.position) < 15.0f)
                        && Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y)<8)
                    {
                        if (gameObject.GetComponent<Health>().UIBar)
                        {
                            gameObject.GetComponent<Health>().UIBar.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (gameObject.GetComponent<Health>().UIBar)
                        {

                            gameObject.GetComponent<Health>().UIBar.gameObject.SetActive(false);
                        }
                    }
                    if (PlayerScript.LocalPlayerScript != null)
                    {
                        // The minimap marker uses the same 8-unit height band and is toggled only
                        // when its Image state disagrees, so ShowItem and HideItem are not called
                        // every frame.
                        if (Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) < 8 && GetComponent<bl_MiniMapItem>() && GetComponent<bl_MiniMapItem>().Graphic && !GetComponent<bl_MiniMapItem>().Graphic.GetComponent<Image>().enabled)
                        {
                            GetComponent<bl_MiniMapItem>().ShowItem();
                        }
                        else if (Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) >= 8 && GetComponent<bl_MiniMapItem>() && GetComponent<bl_MiniMapItem>().Graphic && GetComponent<bl_MiniMapItem>().Graphic.GetComponent<Image>().enabled)
                        {
                            GetComponent<bl_MiniMapItem>().HideItem();
                        }
                    }
                }
                else if (gameObject.GetComponent<Health>() && gameObject.GetComponent<Health>().UIBar)
                {
                    // With health at 0 the EnergyBar component is disabled rather than the bar
                    // object.
                    gameObject.GetComponent<Health>().UIBar.enabled = false;
                }

            
        }
	
        #region Network

        // Non-master clients in a room only mirror: they turn toward the broadcast look point and
        // aim weapons when within 15 degrees, then return, leaving targeting, movement and firing
        // to the master.
        if (PhotonNetwork.isNonMasterClientInRoom)
        {
            // The look point is flattened to this enemy's height so only yaw changes. Each frame
            // closes 20% of the remaining angle: a 90 degree gap is 72 after one frame and about
            // 58 after two.
            if (LastLookingAtPosition != Vector3.zero)
                GetComponent<Rigidbody>().MoveRotation(Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(LastLookingAtPosition.x, transform.position.y, LastLookingAtPosition.z) - transform.position), 0.2f));

            if (MyTarget)
            {

                Vector3 direction = MyTarget.transform.position - transform.position;
                Angle = Vector3.Angle(transform.forward, direction);

                if (Angle > -15 && Angle < 15)
                {
                    LeftWeapon.transform.LookAt(MyTarget.transform.position + (transform.up * 0.5f));
                    RightWeapon.transform.LookAt(MyTarget.transform.position + (transform.up * 0.5f));
                }
            }
            return;
        }
        #endregion


        if (isDead)
        {
            if (MyTarget)
            {
                photonView.RPC("ReSetTarget", PhotonTargets.All);
            }

            return;
        }
        // While the Stun animator flag is set, any target is released and no moving or firing
        // happens.
        if (RobotAnim.GetBool("Stun"))
        {
            if (MyTarget)
                photonView.RPC("ReSetTarget", PhotonTargets.All);
            return;
        }

        // This class never sets IsMoving to true; Animations reads whatever value stands later in
        // this frame, so it stays false unless other code sets it meanwhile.
        IsMoving = false;
        if (MyTarget == null)
        {
            StopShooting();
            // With both players and player weapons in sight range, each kind is picked with even
            // odds: Random.Range(0, 100) gives 0 to 99, and values below 50 are half of them.
            // Otherwise whichever kind is near is chosen; with neither, no target is set this
            // frame.
            if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, true) && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, true))
            {
                int RandomSearch = Random.Range(0, 100);
                if (RandomSearch < 50)
                    photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                else
                    photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
            }
            else if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, true) && !RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, true))
            {
                photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
            }
            else if (!RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, true) && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, true))
            {
                photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
            }
        }
        else
        {
            // The target is dropped when tagged Dead or Invisible or past 1.5 times
            // VisionDistance, so with VisionDistance 10 it is kept until it is more than 15 units
            // away.
            if (MyTarget.tag == "Dead" || MyTarget.tag =="Invisible" || Vector3.Distance(transform.position, MyTarget.position) > VisionDistance * 1.5)
            {
                MyTarget.SendMessage("RemoveLock", transform.name, SendMessageOptions.DontRequireReceiver);
                photonView.RPC("ReSetTarget", PhotonTargets.All);
            }
            else
            {

                if (MyTarget && Vector3.Distance(transform.position, MyTarget.transform.position) > AttackRange)
                {
                    if (ThePath.isFleeing)
                    {
                        if (ThePath.FleeToWaypoint != null)
                        {
                            // While fleeing, LastPositionChecked holds this robot's own position
                            // and the path is rebuilt after it has moved more than 5 units; while
                            // chasing it holds the target's position instead.
                            if (Vector3.Distance(LastPositionChecked, transform.position) > 5)
                            {
                                ThePath.FindPath(transform.position, ThePath.FleeToWaypoint.transform.position);
                                LastPositionChecked = transform.position;
                            }
                            if (ThePath.Path.Count > 0)
                            {
                                if (LastLookingAtPosition != ThePath.Path[0])
                                    photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);
                                ThePath.Move();
                            }
                            else
                            {
                                // With no path, the robot slides straight toward the waypoint at
                                // its own height at MoveSpeed times SpeedMod units per second,
                                // e.g. 3 times 1 at 60 fps is 0.05 units a frame, and the look RPC
                                // goes out every frame.
                                transform.position = Vector3.MoveTowards(transform.position, new Vector3(ThePath.FleeToWaypoint.transform.position.x, transform.position.y, ThePath.FleeToWaypoint.transform.position.z), Time.deltaTime * ThePath.MoveSpeed * ThePath.SpeedMod);
                                photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.FleeToWaypoint.transform.position);
                            }
                        }
                        else
                        {
                            // FleeToWaypoint is null in this branch, so its position is only
                            // read once it has been set.
                            if (ThePath.FleeToWaypoint != null && Vector3.Distance(LastPositionChecked, ThePath.FleeToWaypoint.transform.position) > 1)
                            {
                                photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.FleeToWaypoint.transform.position);
                            }

                            // Fleeing ends once no player is within 5 times VisionDistance, e.g.
                            // 50 units for a VisionDistance of 10.
                            if (!RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance * 5, transform, false))
                            {
                                ThePath.isFleeing = false;
                                ThePath.FleeToWaypoint = null;
                            }
                        }
                    }
                    else if (MyTarget && Vector3.Distance(transform.position, MyTarget.transform.position) > AttackRange)
                    {
                        // The chase path is rebuilt only after the target has moved more than 1
                        // unit from where the last path was aimed.
                        if (Vector3.Distance(LastPositionChecked, MyTarget.transform.position) > 1)
                        {
                            ThePath.FindPath(transform.position, MyTarget.transform.position);
                            LastPositionChecked = MyTarget.transform.position;
                        }

                        if (ThePath.Path.Count > 0)
                        {
                            if (LastLookingAtPosition != ThePath.Path[0])
                                photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);

                            ThePath.Move();
                        }
                        else
                        {
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(MyTarget.transform.position.x, transform.position.y, MyTarget.transform.position.z), Time.deltaTime * ThePath.MoveSpeed * ThePath.SpeedMod);
                            photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, MyTarget.transform.position);
                        }
                    }
                    else
                    {
                        if (Vector3.Distance(LastPositionChecked, MyTarget.transform.position) > 1)
                        {
                            photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, MyTarget.transform.position);
                        }
                    }
                }
            }
        }
        // Animator flags are set before the firing checks below, so a shot started this frame
        // shows in the animator on the next frame.
        Animations();
        if (LastLookingAtPosition != Vector3.zero)
            GetComponent<Rigidbody>().MoveRotation(Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(LastLookingAtPosition.x, transform.position.y, LastLookingAtPosition.z) - transform.position), 0.2f));
        if (MyTarget)
        {
           
            Vector3 direction = MyTarget.transform.position - transform.position;
            Angle = Vector3.Angle(transform.forward, direction);

            // Firing needs the target within 10 degrees of forward and no mask layer between the
            // two positions. Each side starts once until stopped; StartShootingNet goes out only
            // with the left side and fires both sides on the other clients.
            if (Angle> -10 && Angle < 10 && !Physics.Linecast(transform.position, MyTarget.transform.position, mask))
            {
                LeftWeapon.transform.LookAt(MyTarget.transform.position + (transform.up * 0.5f));
                RightWeapon.transform.LookAt(MyTarget.transform.position + (transform.up * 0.5f));
                if (!ShootingLeft)
                {
                    ShootingLeft = true;
                    LeftShootPoint.GetComponent<F3DFXController>().Fire(LeftWeaponFirerate);
                    photonView.RPC("StartShootingNet", PhotonTargets.Others);
                     
                }
                if (!ShootingRight)
                {
                    ShootingRight = true;
                    RightShootPoint.GetComponent<F3DFXController>().Fire(RightWeaponFirerate);
                }

            }
            else
            {
                // Out of the cone or blocked: weapons return to the rotations cached in Start and
                // both sides stop.
                LeftWeapon.transform.rotation = LeftShootPointDefaultRotation; ;
                RightWeapon.transform.rotation = RightShootPointDefaultRotation;
                StopShooting();
            }
        }
    }

    /// <summary>
    /// Only the effect controllers change; ShootingLeft and ShootingRight are not touched on the
    /// receiving copy.
    /// </summary>
    [PunRPC]
    void StartShootingNet()
    {
         LeftShootPoint.GetComponent<F3DFXController>().Fire(LeftWeaponFirerate);
         RightShootPoint.GetComponent<F3DFXController>().Fire(RightWeaponFirerate);
    }
    [PunRPC]
    void StopShootingNet()
    {
        LeftShootPoint.GetComponent<F3DFXController>().Stop();
        RightShootPoint.GetComponent<F3DFXController>().Stop();
    }
    /// <summary>
    /// When run on the master it repeats itself on the other clients; they are not master, so the
    /// chain stops there. It clears the big bar if it shows this enemy, marks the robot dead and
    /// tagged Dead, asks for crystal drops, cancels SpellCaster spells and sets the animator to the
    /// dead state.
    /// </summary>
    [PunRPC]
    void IsDead()
    {
       
        StopShooting();
        if (!isDead && HolderBigBar && HolderBigBar.GetComponent<BIGBARSET>() && HolderBigBar.GetComponent<BIGBARSET>().Target != null
            && HolderBigBar.GetComponent<BIGBARSET>().Target == transform.gameObject)
            HolderBigBar.GetComponent<BIGBARSET>().Target = null;
        isDead = true;
        SendMessage("CallDropEnemyCrystals", SendMessageOptions.DontRequireReceiver);
        gameObject.tag = "Dead";
        if (gameObject.GetComponent<SpellCaster>())
        {
            gameObject.GetComponent<SpellCaster>().CancelInvoke("UseSpell");
            gameObject.GetComponent<SpellCaster>().StopCoroutine("UseSpellRoutine");

        }
        StopShooting();
        RobotAnim.SetBool("Moving", false);
        RobotAnim.SetBool("Dead", true);
        if (PhotonNetwork.isMasterClient)
            photonView.RPC("IsDead", PhotonTargets.Others);
    }
    void Animations()
    {
        RobotAnim.SetBool("Moving", IsMoving);
        RobotAnim.SetBool("ShootingLeft", ShootingLeft);
        RobotAnim.SetBool("ShootingRight", ShootingRight);
    }
}
