/*
 * Runs one networked enemy. Start checks the PhotonView, adds Pathfinding2, builds a floating
 * health bar and sets up elite styling and spawn effects. Each LateUpdate, the master client (or
 * test mode) picks a target through RandomTarget, pathfinds, chases or flees, and attacks when the
 * NextAttack cooldown reaches zero and the target is in front. Other clients only turn toward the
 * look position the master broadcasts. Hits land through GetDamaged: non-master clients forward
 * them to the master, which applies defense and resistances, changes health, awards points and
 * queues IsDead. Health, penalties, defense, level and speed reach every client through RPCs
 * routed via the master.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using 
UnityEngine;
using EnergyBarToolkit;
using DMReality;
using UnityEngine.UI;

/// <summary>
/// Many methods here are reached by name through Photon RPCs, SendMessage, Invoke or
/// RPCManager.RPCS.AddRPC. Renaming any of them silently breaks those string-based calls.
/// </summary>
public class EnemyController : Photon.MonoBehaviour
{
    public AudioClip BasicAttacks;
    public AudioClip DeathAudio;
    /// <summary>
    /// Animation puts DeathAudio into this source once health drops to zero or below.
    /// </summary>
    public AudioSource AudioBase;

    /// <summary>
    /// Instantiated at the enemy's position in Start when set; it stays a child only if
    /// SpawnEffectIsChild is true.
    /// </summary>
    public GameObject SpawnEffect;
    /// <summary>
    /// When non-zero and a SpawnEffect exists, DisableEnableMonster hides the animator object and
    /// collider for this many seconds after spawn.
    /// </summary>
    public float StartDisableDelay = 0.0f;
    public bool SpawnEffectIsChild = false;

    public enum EnemyType
	{
        /// <summary>
        /// These numeric values double as kill points in GetDamaged: a Mage gives 1, Light 2, Heavy
        /// 3 and Boss 5. Elite non-bosses give twice that, so an elite Heavy gives 6.
        /// </summary>
        Light=2,Heavy=3,Mage=1,Boss=5
	}
    public EnemyType enemyType;

    public enum EnemyAttackType
    {
        /// <summary>
        /// Chooses the branch in Attack and the early exit in MadeDamage. Ranged enemies with a
        /// SpellCaster cast instead of swinging.
        /// </summary>
        Melee=0,Ranged=1, Special=2, Boss=3
    }
    public EnemyAttackType enemyAttackType;

    public enum EnemyFamilyType
    {
        /// <summary>
        /// Only Shadow is counted in GiveStatKill, under "CreaturesKills1".
        /// </summary>
        Shadow=0,Magma=1,Fire=2, Physical=3
    }
    public EnemyFamilyType enemyFamilyType;
    
    public bool IsElite;
    /// <summary>
    /// MakeElite only takes its argument while EliteId is 1. MakeEliteAtNet skips the elite
    /// particle when this is true.
    /// </summary>
    public bool MadeElite;
    /// <summary>
    /// Set only inside IsDead. It stops damage, movement and attacks, and keeps IsDead's main body
    /// from running twice.
    /// </summary>
    public bool isDead;

    public Animator anim;
    
	/// <summary>
	/// True while an attack animation plays. Attack sets it, MadeDamage clears it, and Animation
	/// copies it into the Animator's "Attack" bool. While it is true the enemy neither chases nor
	/// starts another attack.
	/// </summary>
	public bool _animAttack;
    
	public EnergyBar UIBar;
    public Image SecondUIBar;
    
    /// <summary>
    /// Written by the SetTarget RPC and cleared by ReSetTarget, so every client holds the same
    /// target.
    /// </summary>
    public UnityEngine.Transform MyTarget;
    private RaycastHit hit;
    private List<GameObject> Target= new List<GameObject>();
    /// <summary>
    /// Written by CheckTheFloor when the downward ray hits a "Floor" object outside the 0.8 to 1.2
    /// unit band.
    /// </summary>
    public GameObject HittingFloor;
    /// <summary>
    /// Last angle in degrees between forward and the target, from Vector3.Angle, so always 0 to
    /// 180.
    /// </summary>
    public float Angle;
    public float DistancefromFloor;
    /// <summary>
    /// Freezes movement speed at zero in Start. It also turns off the vertical follow in
    /// CheckTheFloor and the 60-second lone despawn.
    /// </summary>
    public bool UnmovableTarget;
    public bool SpecialAttackIsOn;
    /// <summary>
    /// These enemies are registered with DungeonStats in Start. They are exempt from the lone
    /// despawn and from the vertical follow of the target.
    /// </summary>
    public bool NonSpawnedEnemy = false;

    /// <summary>
    /// Builds up while NextAttack sits at zero. Past 4 seconds the enemy switches to the nearest
    /// player; past 10 HitByPlayer is cleared so aggro can be pulled again.
    /// </summary>
    private float TimeWithNoAttack;
    /// <summary>
    /// Set by IsRecharging and cleared by StopRecharging. While true, a melee enemy drops its
    /// target and skips the rest of LateUpdate.
    /// </summary>
    private bool Recharging;
    /// <summary>
    /// Seconds with no "Player" within 60 units. At 60 the master queues IsDead on all clients.
    /// </summary>
    private float TimeAlone;
    /// <summary>
    /// Copied into the Animator's "Moving" bool by Animation.
    /// </summary>
    private bool Moving;

    /// <summary>
    /// Point every client turns toward. It is only changed through NewLastLokingAtPosition so all
    /// clients agree. Non-master clients treat Vector3.zero as "no look point yet".
    /// </summary>
    private Vector3 LastLookingAtPosition;

    public bool ExplosionEnemy;

    /// <summary>
    /// Layer mask for the second downward floor raycast in CheckTheFloor.
    /// </summary>
    private int myMask=33554432;
    public GameObject PartOfDungeonEnemyIn;

    //ParticleEffects
    public GameObject ParticleDeath;

    [Header("Destroy By Time")]
    public bool EnableDetroyAfterTime=false;

    public string RangeAttackEffect;

	/// <summary>
	/// A target is dropped once it is more than 2.5 times this distance away: with 10, beyond 25
	/// units.
	/// </summary>
	public float VisionDistance=10;
    /// <summary>
    /// OnCollisionStay widens it temporarily. MadeDamage resets it to normalAttackDis after every
    /// swing.
    /// </summary>
    public float AttackRange=3.0f;

    public int MonsterLevel = 1;

    public bool NoHealthBar=false;
    public string EnemyName = string.Empty;
    
	public bool StunAbility=false;
    
	/// <summary>
	/// Cooldown in seconds before the next attack. It only counts down while the target is within
	/// 60 degrees of forward. Start sets it to 1.
	/// </summary>
	public float NextAttack = 0.5f;
    /// <summary>
    /// Base cooldown after a hit, cut by SpeedMod: 2 with SpeedMod 0.25 gives 1.5 seconds.
    /// </summary>
    public float NextAttackTime = 2f;

    /// <summary>
    /// 1 for a normal spawn. Start sets it to 2 for inspector elites, and MakeEliteAtNet adds 1 on
    /// each call. The value 10 makes MakeElite do nothing.
    /// </summary>
    public int EliteId=1;
    public float TimeToDestroy=0.0f;
    public bool UseSpecialBar;
    public float UseSpecialBarDelay=0.4f;
    /// <summary>
    /// Running total of ChangeAttackSpeed deltas. It shortens the cooldown set in MadeDamage.
    /// </summary>
    float SpeedMod = 0.0f;
  
    public float Damage = 10.0f;
    /// <summary>
    /// Subtracted from Damage for every hit this enemy deals. Only the master changes it, and it
    /// reaches others as an absolute value through newPenalty.
    /// </summary>
    public float DamagePenalty;

    public string SystemName;

    public float HealthModifier=0f;
    public float DamageModifier = 0f;
    /// <summary>
    /// Resistances are fractions taken off the damage that remains after defense: 0.25 removes a
    /// quarter of an element's damage.
    /// </summary>
    public float FireResistance;
    public float IceResistance;
    public float ElectrcityResistance;
    public float PoisonResistance;
    public float EarthResistance;
    /// <summary>
    /// Incoming damage is divided by (Defense - DefensePenalty). Defense 2 with no penalty halves
    /// every hit.
    /// </summary>
    public float Defense;
    public float DefensePenalty;
    /// <summary>
    /// Base speed captured in Start after any forced zeroing. ChangeSpeed scales from it so stacked
    /// changes stay additive.
    /// </summary>
    float normalSpeed;
    /// <summary>
    /// AttackRange as set at start, restored after every swing.
    /// </summary>
    float normalAttackDis;
    Pathfinding2 ThePath;

    /// <summary>
    /// The shared "IngameGenericBar" under "Canvas". It stays null when that object is missing.
    /// </summary>
    GameObject HolderBigBar = null;
    /// <summary>
    /// After the first player hit on a non-target, further hits can no longer pull aggro until
    /// TimeWithNoAttack passes 10.
    /// </summary>
    bool HitByPlayer;
    /// <summary>
    /// While true, positive damage is ignored but healing (negative damage) still applies.
    /// </summary>
    bool Invisible;
    
    
    /// <summary>
    /// Reference point for path recalculation. A new path is asked for only after it drifts more
    /// than 5 units, not every frame.
    /// </summary>
    Vector3 LastPositionChecked= Vector3.zero;
    bool ShowBigBar;

    /// <summary>
    /// Last health the master pushed through SyncHealth, so unchanged values are not resent.
    /// </summary>
    float LastSendHealth;
    public float MaxHealth;
    public float CurHealth;


    void Start()
    {

        // An enemy with no network id is removed unless test mode is on. In test mode health
        // starts full.
        if (photonView.viewID == 0 && !SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            Destroy(gameObject);
            return;
        }
        else
        if (SocketManagerV2.ZENRELORSockets.isTestMode)
        { CurHealth = MaxHealth; }

        // The component must exist before the GetComponent below, or ThePath would be null.
        if (!gameObject.GetComponent<Pathfinding2>())
        {
            gameObject.AddComponent<Pathfinding2>();
        }


        if (GameObject.Find("Canvas") && GameObject.Find("Canvas").transform.FindChild("IngameGenericBar"))
        {
            HolderBigBar = GameObject.Find("Canvas").transform.FindChild("IngameGenericBar").gameObject;
        }

        ThePath = gameObject.GetComponent<Pathfinding2>();
        ThePath.PathType= PathfinderType.WaypointBased;
        // Immovable enemies get speed 0 before normalSpeed is read, so ChangeSpeed can never move
        // them.
        if (UnmovableTarget==true)
        {
            ThePath.MoveSpeed = 0;
        }

        normalSpeed = ThePath.MoveSpeed;
        EliteId = 1;

        if (NoHealthBar==false)
        {
            if (GameObject.Find("EnemiesHealthBars"))
            {
                // The bar is created far off-screen, then put under "EnemiesHealthBars".
                // EnergyBarFollowObject keeps it over the enemy using the Main Camera.
                GameObject tempbar = Instantiate
                                        (Resources.Load("HealthBars/Bar"),
                                        new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
                tempbar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);
                tempbar.AddComponent<CheckParentBars>();
                tempbar.GetComponent<CheckParentBars>().ParentObj = gameObject.transform.gameObject;
                tempbar.GetComponent<EnergyBarFollowObject>().followObject = transform.gameObject;
                tempbar.GetComponent<EnergyBarFollowObject>().renderCamera= GameObject.Find
                        ("Main Camera").GetComponent<Camera>();

                UIBar = tempbar.GetComponent<EnergyBar>();
                // The SpellTime sub-bar shows when UseSpecialBar is on, or always when a
                // SpellCaster is attached.
                UIBar.transform.FindChild("SpellTime").gameObject.SetActive(UseSpecialBar);
                if (gameObject.GetComponent<SpellCaster>())
                {
                    UIBar.transform.FindChild("SpellTime").gameObject.SetActive(true);
                }

                // Health is cast to int for the bar, so 99.7 shows as 99.
                UIBar.valueMax = (int)MaxHealth;
                UIBar.valueCurrent = (int)CurHealth;
                
                if (IsElite==true) //Por si es un enemigo Elite
                {

                    UIBar.GetComponent<FilledRendererUGUI>().spriteBarColor = new Color(0.8f, 0, 1);
                    UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";

                    GameObject EliteIcon = Instantiate(Resources.Load("HealthBars/ELITE")) as GameObject;
        EliteIcon.transform.SetParent(UIBar.transform.Find("ICONS"),false);

                    
                    // Elites made at spawn get EliteId 2, which keeps the ICONS holder hidden.
                    // MakeEliteAtNet shows it only once EliteId passes 2.
                    EliteId = 2;

                    if (EliteId == 2)
                    {
                        UIBar.transform.Find("ICONS").gameObject.SetActive(false);
                    }
                    else
                    {
                        UIBar.transform.Find("ICONS").gameObject.SetActive(true);
                    }
                }
                else
                {
                    UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";
                }

                

                
            }

        }
        else //En caso de que se tenga que esconder el bars de los enemigos
        {
            // Enemies with no bar also lose movement and the tag, so tag-based searches skip them.
            ThePath.MoveSpeed = 0f;
            normalSpeed = ThePath.MoveSpeed;
            tag = "Untagged";
		}

        NextAttack = 1;

        // Any BreadcrumbAi.Ai component is removed so only this controller moves the enemy.
        if (GetComponent<BreadcrumbAi.Ai>())
        {
            Destroy(GetComponent<BreadcrumbAi.Ai>());
        }

        normalAttackDis = AttackRange;

        // Networked enemies are detached from their spawn parent so they move in world space.
        if (photonView.viewID != 0)
        {
            transform.parent = null;
        }

        if (PhotonNetwork.isNonMasterClientInRoom)
        {

        }
        else
        {
            // Only the master or an offline game registers non-spawned enemies with DungeonStats,
            // so each is counted once.
            if (UnmovableTarget == true)
            {
                transform.parent = null;
                ThePath.MoveSpeed = 0;
            }
            if (photonView.viewID != 0 && NonSpawnedEnemy == true)
            {
                DungeonStats.DunStats.gameObject.SendMessage("AddEnemy", gameObject);
            }
        }

        if (SpawnEffect != null)
        {
            GameObject TempEffect = Instantiate(SpawnEffect, transform.position, Quaternion.identity)as GameObject;
            if (SpawnEffectIsChild == true)
            {
                TempEffect.transform.SetParent(transform, true);
            }

            if (StartDisableDelay != 0)
            {
                // Started by string name, so renaming the coroutine breaks this call.
                StartCoroutine("DisableEnableMonster");
            }
        }
    }


    /// <summary>
    /// Hides the model and disables the collider during the spawn effect, so the enemy can neither
    /// be seen nor hit for StartDisableDelay seconds.
    /// </summary>
    IEnumerator DisableEnableMonster()
    {
        GetComponent<CapsuleCollider>().enabled = false;
        anim.gameObject.SetActive(false);
        yield return new WaitForSeconds(StartDisableDelay);
    GetComponent<CapsuleCollider>().enabled = true;
        anim.gameObject.SetActive(true);
    }

    void MakeElite(bool made = false)//Hace al enemigo especial
    {
        // MadeElite keeps whatever the first call passed and is not overwritten later.
        if(EliteId==1)
        { MadeElite = made; }

        if (EliteId == 10)
            return;

        // Sent by object name through RPCManager so every client updates its bar and particle.
        RPCManager.RPCS.AddRPC(transform.name,PhotonTargets.All , "MakeEliteAtNet",MadeElite);


        if (PhotonNetwork.isMasterClient)
        {
            // Doubles current health and makes it the new maximum too: 80 of 100 becomes 160 of
            // 160. SetNewHealthAll then shares it with everyone.
            SetNewHealthAll(CurHealth * 2);
            AssignDamage(Damage*2);

            
            if (enemyType == EnemyController.EnemyType.Boss)
            {
                // Adding a negative penalty raises the divisor: Defense 2 with penalty 0 becomes a
                // penalty of -2, so damage is divided by 4 instead of 2.
                AddDefensePenalty(-1 * Defense);
            }
            else
            {
                AddDefensePenalty(-1 * Defense);
            }
        }

    }

    void MakeEliteAtNet(bool MadeEliteValue) //Hace al enemigo especial
    {
        // Runs on every client. EliteId goes 1 to 2 on the first call, which hides ICONS, and to 3
        // on the next, which shows it.
        MadeElite = MadeEliteValue;

        EliteId++;
        if (UIBar)
        {
            UIBar.GetComponent<FilledRendererUGUI>().spriteBarColor = new Color(0.8f, 0, 1);
            GameObject EliteIcon = Instantiate(Resources.Load("HealthBars/ELITE")) as GameObject;
            EliteIcon.transform.SetParent(UIBar.transform.Find("ICONS"),false);

            if(EliteId == 2)
                       {
                UIBar.transform.Find("ICONS").gameObject.SetActive(false);
            }
            else
            {
                UIBar.transform.Find("ICONS").gameObject.SetActive(true);
            }
        }

        // The particle is named "EliteParticle" so the FindChild check stops duplicates on
        // repeated calls.
        if (!transform.FindChild("EliteParticle") && MadeElite == false)
        {
            GameObject eliteParticle = Instantiate(Resources.Load("Elite_Particle"), transform.position,
        Quaternion.identity) as GameObject;
        eliteParticle.transform.parent = transform;
            eliteParticle.name = "EliteParticle";
        }

        IsElite = true;
    }

    
    [PunRPC]
    void SetTarget(string name)
    {
        // Targets are found by scene object name, so an unknown or renamed name leaves the current
        // target unchanged.
        if (!GameObject.Find(name))
            return;

        GameObject target=GameObject.Find(name);

        MyTarget = target.transform;
        // Only the client that owns the targeted player tells it about the lock and marks this
        // enemy off-screen on its minimap.
        if (target.GetComponent<PlayerScript>() && target.GetPhotonView().isMine)
        {
            target.SendMessage("AddLock", transform.name,SendMessageOptions.DontRequireReceiver);
            
                if (GetComponent<bl_MiniMapItem>())
                {
                    GetComponent<bl_MiniMapItem>().OffScreen = true;
                }



        }
    }

    [PunRPC]
    void ReSetTarget()
    {
        // Also cancels any spell in progress and empties the SpellTime bar, since the cast has no
        // target any more.
        MyTarget = null;
        if (UIBar && gameObject.GetComponent<SpellCaster>())
        {
            UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
            gameObject.GetComponent<SpellCaster>().CastingSpell = false;
        }
        Moving = false;
    }

    //Unit is Recharging (When Target Exit or Return to their original Post)
    void IsRecharging()
    {
        // Only bosses react, and only when an Exit exists. They play attack style 2 and heal every
        // 5 seconds, starting after 0.75.
        Recharging = true;
        if (enemyType == EnemyType.Boss)
        {
            if (Exit.MyExit)
            {
                anim.SetFloat("AttackStyle", 2);
                anim.SetBool("Attack", true);
                InvokeRepeating("Regenerate", 0.75f, 5);
            }
        }
    }

    void StopRecharging()
    {
        // Regenerate is only cancelled if it was running, so this is harmless to call on
        // non-bosses.
        if (IsInvoking("Regenerate"))
        {
            CancelInvoke("Regenerate");
        }
        Recharging = false;
    }

    void Regenerate()
    {
        anim.SetBool("Attack", false);

        
        // Melee units are also snapped back onto the exit point on each tick.
        if (enemyAttackType == EnemyAttackType.Melee && transform.position!= Exit.MyExit.transform.position)
        {
            this.transform.position = Exit.MyExit.transform.position;
        }

        // Heals 1 percent of max health by passing negative damage. Defense scaling only applies
        // to positive damage, but GetDamaged truncates to int: max 500 heals 5, while max 50 gives
        // -0.5, which truncates to 0.
        GetDamaged(-(MaxHealth / 100), null,DealsDamage.AttackTypesElement.Normal);
    }

    [PunRPC]
    void NewLastLokingAtPosition(Vector3 LookingPos)
    {
        // The RPC target for the look point, so all clients rotate the same way.
        LastLookingAtPosition = LookingPos;
    }

    /// <summary>
    /// Keeps the enemy at hover height by moving the transform directly, as the rigidbody cannot
    /// push it upward.
    /// </summary>
    void CheckTheFloor()
    {
        if (Physics.Raycast(transform.position, -transform.up, out hit, 25) && hit.collider.gameObject.tag == "Floor" && hit.collider.gameObject.layer!=25)
        {
        }

        if(MyTarget)
        {
            // Follows the target's height: more than 1 unit above it sinks, less than 0.25 above
            // it rises. Each frame the Lerp moves 1.5 times deltaTime of one unit.
            if (transform.position.y - MyTarget.position.y > 1 && UnmovableTarget == false && NonSpawnedEnemy == false)
            {
                transform.position = Vector3.Lerp(transform.position, transform.position - transform.up, 1.5f * Time.deltaTime);
            }
            else
            if (transform.position.y - MyTarget.position.y < 0.25f && UnmovableTarget == false && NonSpawnedEnemy == false)
            {
                transform.position = Vector3.Lerp(transform.position, transform.position + transform.up, 1.5f * Time.deltaTime);
            }
        }

        // Holds the body 0.8 to 1.2 units above a "Floor" hit within 10 units. Above that it drops
        // 1.5 units per second; below it rises 1 unit per second.
        if (Physics.Raycast(transform.position, -transform.up, out hit, 10, myMask))
        {
			if (hit.collider.gameObject.tag == "Floor" && Vector3.Distance(transform.position, hit.point) > 1.2f)
			{
				transform.position -= transform.up * 1.5f * Time.deltaTime;
                HittingFloor = hit.collider.gameObject;
            }

			if (hit.collider.gameObject.tag == "Floor" && Vector3.Distance(transform.position, hit.point) < 0.8f)
            {
				transform.position += transform.up * 1f * Time.deltaTime;
                HittingFloor = hit.collider.gameObject;
            }
            

            DistancefromFloor= Vector3.Distance(transform.position, hit.point);
        }
    }

    /// <summary>
    /// Additive: +0.2 makes the animator run at 1.2 speed and turns a 2-second cooldown into 1.6.
    /// The matching negative call undoes it.
    /// </summary>
    void ChangeAttackSpeed(float AttSpeedPlushPer)
    {
        SpeedMod += AttSpeedPlushPer;
        anim.speed += AttSpeedPlushPer;
    }

    [PunRPC]
    void ChangeSpeed(float SpeedPlushPer)
    {
        // Adds a share of the base speed: normalSpeed 4 with 0.5 adds 2. Only the owner re-sends,
        // so receivers do not loop the RPC back.
        ThePath.MoveSpeed+=normalSpeed*SpeedPlushPer;
        if (photonView.isMine)
        {
            photonView.RPC("ChangeSpeed", PhotonTargets.Others, SpeedPlushPer);
        }
    }

    [PunRPC]
    public void AssignLevel(int TheMonsterLevel)
    {
        // The master sets the level and forwards it. Other clients only store it, so the RPC does
        // not echo.
        MonsterLevel = TheMonsterLevel;
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("AssignLevel", PhotonTargets.Others, TheMonsterLevel);
        }
    }

    void OnEnable()
    {
        // Reseeds Unity's random generator from the clock ticks, cast to int, each time the enemy
        // is enabled.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
    }

    public void AssignPartOfDungeon(GameObject room)
    {
        PartOfDungeonEnemyIn = room;
    }

    public GameObject ThePart()
    {
        return PartOfDungeonEnemyIn;
    }

    /// <summary>
    /// Order matters: fall-out check, bar visibility, rigidbody flattening and recharge exit come
    /// first. Then non-master clients only rotate, and only the master runs floor, targeting,
    /// movement, facing and attacks.
    /// </summary>
    void LateUpdate()
    {
        if (photonView.viewID == 0 && !SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            return;
        }


        if (PhotonNetwork.isMasterClient)
        {
            // The master kills enemies that fall below y = -15.
            if (transform.position.y < -15 && isDead==false)
            {
                IsDead();
            }
        }


		// A stored setting of 0 hides all bars. Otherwise a living enemy's bar shows only within
		// 15 units of the local player and less than 8 units apart in height.
		if (UIBar && PlayerPrefs.HasKey("ZenreLorEnemiehealthbar"))
		{
			if (PlayerPrefs.GetInt("ZenreLorEnemiehealthbar") == 0)
			{
				UIBar.gameObject.SetActive(false);
			}
			else
			if (CurHealth > 0)
			{
                if (PlayerScript.LocalPlayerScript&&
                    Vector3.Distance(transform.position, PlayerScript.LocalPlayerScript.transform.position) < 15f
                    && Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) < 8)
				{
						if (UIBar)
						{
							UIBar.gameObject.SetActive(true);
						}
				}
				else
				{
					if (UIBar)
					{
						UIBar.gameObject.SetActive(false);
						}
				}

                if (PlayerScript.LocalPlayerScript)
                {
                    // Minimap icons follow the same 8-unit height rule, so enemies on other floors
                    // drop off the minimap.
                    if(Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) < 8
                            && GetComponent<bl_MiniMapItem>()
                            && GetComponent<bl_MiniMapItem>().Graphic
                            && GetComponent<bl_MiniMapItem>().Graphic.enabled==false)
                    { GetComponent<bl_MiniMapItem>().ShowItem(); }
                    else
                    if(Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) >= 8
                            && GetComponent<bl_MiniMapItem>()
                            && GetComponent<bl_MiniMapItem>().Graphic
                            && GetComponent<bl_MiniMapItem>().Graphic.enabled == true)
                    { GetComponent<bl_MiniMapItem>().HideItem(); }

                }
			}
			else
			{
				if (UIBar)
				{
					UIBar.gameObject.SetActive(false);
					}
			}
		}
		
		// Physics may only pull the body down. Horizontal and upward velocity are zeroed, and spin
		// is limited to the y axis with positive y spin removed, so the transform steps below stay
		// in control.
		if (GetComponent<Rigidbody>().velocity != Vector3.zero)
		{
			if (GetComponent<Rigidbody>().velocity.x != 0 || GetComponent<Rigidbody>().velocity.z != 0)
			{
				GetComponent<Rigidbody>().velocity = new Vector3(0, GetComponent<Rigidbody>().velocity.y, 0);
			}
		}

		if (GetComponent<Rigidbody>().velocity.y > 0)
		{
			GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 0, GetComponent<Rigidbody>().velocity.z);
		}

		if (GetComponent<Rigidbody>().angularVelocity != Vector3.zero)
		{
			if (GetComponent<Rigidbody>().angularVelocity.x != 0 || GetComponent<Rigidbody>().angularVelocity.z != 0)
			{
				GetComponent<Rigidbody>().angularVelocity = new Vector3(0, GetComponent<Rigidbody>().angularVelocity.y, 0);
			}
		}

		if (GetComponent<Rigidbody>().angularVelocity.y > 0)
		{
			GetComponent<Rigidbody>().angularVelocity = new Vector3(GetComponent<Rigidbody>().angularVelocity.x, 0, GetComponent<Rigidbody>().angularVelocity.z);
		}

        if (Recharging == true)
        {
            if (enemyAttackType == EnemyAttackType.Melee)
            {
                // A recharging melee enemy drops its target, through an RPC when connected or
                // directly offline.
                if (MyTarget)
                {
                    if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
                    {
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("ReSetTarget", PhotonTargets.All);
                        }
                        else
                        {
                            ReSetTarget();
                        }
                    }
                }
                return;
            }
        }

        // Non-master clients never move or decide. They only turn toward the broadcast look point,
        // since position comes from the master.
        if (PhotonNetwork.isNonMasterClientInRoom && !SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            if (LastLookingAtPosition != Vector3.zero)
            {
                GetComponent<Rigidbody>().MoveRotation(
                Quaternion.Slerp(transform.rotation,
                Quaternion.LookRotation(new Vector3(LastLookingAtPosition.x, transform.position.y, LastLookingAtPosition.z) - transform.position), 0.2f));
            }
            return;
        }

        CheckTheFloor();

        // Any player within 60 units resets the timer. Without one for 60 straight seconds the
        // master queues IsDead.
        if (RandomTarget.Targets.IsAnyTargetNear("Player", 60, transform, false) == false && NonSpawnedEnemy == false && UnmovableTarget == false)
		{
			TimeAlone+=Time.deltaTime *1;
			if (TimeAlone >= 60)
			{

                if (isDead == false)
                {
                    if (PhotonNetwork.isMasterClient == true)
                    {
                        RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "IsDead");
                    }
                }
			}
		}
		else
		{
			TimeAlone=0;
		}

		

		//Assign Target Stuffs
        if (MyTarget==null)
		{
            // Target search runs only when not fleeing. When both tags are within VisionDistance,
            // a roll of 0 to 99 below 50 (a 50 percent chance) picks "Player", otherwise
            // "PlayerWeap". Bosses pass false as the last argument to IsAnyTargetNear and other
            // enemies pass true.
            if (ThePath.isFleeing == false)
            {

                //Check for Player 
                if (enemyType == EnemyType.Boss)
				{
					if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, false) == true
                        && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, false) == true)
					{
						
						System.Random rnd = new System.Random();
						int Aggro = rnd.Next(0, 100);
						if (Aggro < 50)
						{
                            if (PhotonNetwork.connected)
                            {
                                // Connected games pick the target through an RPC so every client
                                // gets the same MyTarget. Offline, SetTarget is called directly.
                                photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                            }
                            else
                            {
                                SetTarget(RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                            }
						}
						else
						{
                            if (PhotonNetwork.connected)
                            {
                                photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                            }
                            else
                            {
                                SetTarget(RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                            }
						}
					}
					else
					if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, false) == true
                        && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, false) == false)
					{
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                        }
                        else
                        {
                            SetTarget(RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                        }

                        photonView.RPC("SetTarget", PhotonTargets.All,
							RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);

					}
					else
					if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, false) == false
                        && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, false) == true)
					{

                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);

                        }
                        else
                        {
                            SetTarget(RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                        }
					}
				}
				else
				{
                        // Same choice as the boss branch above, but with true as the last argument
                        // to IsAnyTargetNear.
                        if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, true) == true 
                            && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, true) == true)
                        {

                            System.Random rnd = new System.Random();
                            int Aggro = rnd.Next(0, 100);
                            if (Aggro < 50)
                            {
                            if (PhotonNetwork.connected)
                            {
                                photonView.RPC("SetTarget", PhotonTargets.All,
                                             RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                            }
                            else
                            {
                                SetTarget(RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                            }
                        }
                            else
                            {
                            if (PhotonNetwork.connected)
                            {
                                photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                            }
                            else
                            {
                                SetTarget(RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                            }
                        }
                        }
                        else
                        if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, true) == true
                            && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, true) == false)
                        {
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                        }
                        else
                        {
                            SetTarget(RandomTarget.Targets.RetTarget("Player", VisionDistance, transform).name);
                        }
                    }
                        else
                        if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance, transform, true) == false
                            && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", VisionDistance, transform, true) == true)
                        {
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("SetTarget", PhotonTargets.All,
                                RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                        }
                        else
                        {
                            SetTarget(RandomTarget.Targets.RetTarget("PlayerWeap", VisionDistance, transform).name);
                        }
                    }
				}
			}

            else
                //Flee if there aren't targets
            if (isDead == false)
            {
                // Fleeing without a target: the path to FleeToWaypoint is rebuilt only after the
                // enemy has moved 5 units since the last build.
                if (Vector3.Distance(LastPositionChecked, transform.position) > 5)
                {
				    ThePath.FindPath(transform.position, ThePath.FleeToWaypoint.transform.position);
                    LastPositionChecked = transform.position;
                }

				

				// With path nodes it faces the first node and lets Pathfinding2 move. With no path
				// it moves straight at the waypoint at twice the speed.
				if (ThePath.Path.Count > 0)
				{

                    if (LastLookingAtPosition != ThePath.Path[0])
                    {
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);
                        }
                        else
                        {
                            NewLastLokingAtPosition(ThePath.Path[0]);
                        }
                    }

					ThePath.Move();
					Moving = true;

				}
				else
				{
					transform.position = Vector3.MoveTowards(transform.position, ThePath.FleeToWaypoint.transform.position, Time.deltaTime*ThePath.MoveSpeed * ThePath.SpeedMod*2);

                    if (Vector3.Distance(ThePath.FleeToWaypoint.transform.position, LastLookingAtPosition) > 2)
                    {
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.FleeToWaypoint.transform.position);
                        }
                        else
                        {
                            NewLastLokingAtPosition(ThePath.FleeToWaypoint.transform.position);
                        }
                    }

					Moving = true;

				    //Stop Fleeing once it reaches the FleePoint
                    if (ThePath.FleeToWaypoint != null && Vector3.Distance(transform.position, ThePath.FleeToWaypoint.transform.position) <= 5f)
                    {
                        // Within 5 units of the waypoint the flee ends. It starts again only if a
                        // player is within 5 times VisionDistance; otherwise the waypoint is
                        // cleared.
                        ThePath.isFleeing = false;

					    if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance*5, transform, false) == true)
					    {
						    gameObject.SendMessage("Flee", SendMessageOptions.DontRequireReceiver);
					    }
					    else
					    {
						    ThePath.FleeToWaypoint = null;
						    Moving = false;
					    }

                    }
				}

            }
            else
            {
                Moving = false;
            }

        }
        //Check for Target Death
        else if (MyTarget.tag == "Dead" || MyTarget.tag == "Invisible" || MyTarget.tag=="NotTargetTable" || 
            Vector3.Distance(transform.position, MyTarget.position) > VisionDistance*2.5f ||
            Mathf.Abs(MyTarget.position.y - transform.position.y) > 20f)
        {
            // A target that is dead, invisible, untargetable, farther than 2.5 times
            // VisionDistance or more than 20 units higher or lower is dropped. RemoveLock undoes
            // the AddLock from SetTarget.
            MyTarget.SendMessage("RemoveLock", transform.name, SendMessageOptions.DontRequireReceiver);
            if (PhotonNetwork.connected)
            {
                photonView.RPC("ReSetTarget", PhotonTargets.All);
            }
            else
            {
                ReSetTarget();
            }
            Moving = false;

        }
        else
        {
            //Start Path Finding to player or move towards them...
            if (ThePath.isFleeing == false)
            {
                // Chases until within AttackRange - 2: with AttackRange 3 it closes to 1 unit. No
                // chasing happens while an attack plays.
                if (_animAttack == false && Vector3.Distance(transform.position, MyTarget.transform.position) > AttackRange - 2 && isDead == false)
                {
                    // Here the reference point is the target's position, so the path is rebuilt
                    // only after the target moves 5 units.
                    if (Vector3.Distance(LastPositionChecked, MyTarget.transform.position) > 5)
                    {
						ThePath.FindPath(transform.position, MyTarget.transform.position);
                        LastPositionChecked = MyTarget.transform.position;
                       
                    }

                    if (ThePath.Path.Count > 0)
                    {
                        if (LastLookingAtPosition != ThePath.Path[0])
                        {
                            if (PhotonNetwork.connected)
                            {
                                photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);
                            }
                            else
                            {
                                NewLastLokingAtPosition(ThePath.Path[0]);
                            }

                        }

                       
						ThePath.Move();
                        Moving = true;
                    }
                    else
						if (MyTarget && Vector3.Distance(transform.position, MyTarget.transform.position) > AttackRange - 2)
                    {
						// Without a path it walks straight at the target at MoveSpeed times
						// SpeedMod. A new look point is sent only when the target moved more than
						// 2 units.
						transform.position = Vector3.MoveTowards(transform.position, MyTarget.transform.position, Time.deltaTime*ThePath.MoveSpeed * ThePath.SpeedMod);
						if(Vector3.Distance(MyTarget.transform.position, LastLookingAtPosition) > 2)
						{
							if (PhotonNetwork.connected)
                            {
                                photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, MyTarget.transform.position);
                            }
                            else
                            {
                                NewLastLokingAtPosition(MyTarget.transform.position);
                            }
						}
                        Moving = true;
                    }
                    else
                        Moving = false;
                }
                else
                    Moving = false;
            }
            else if(isDead == false)//Flee once it is on FleeingMode
			{
                // Fleeing with a target works like the targetless flee, but the straight-line
                // fallback uses FleeSpeedMod. Fleeing starts again only with a player within 1.5
                // times VisionDistance.
                if (Vector3.Distance(LastPositionChecked, transform.position) > 5)
                {
                    ThePath.FindPath(transform.position, ThePath.FleeToWaypoint.transform.position);
                    LastPositionChecked = transform.position;
                }

                

                if (ThePath.Path.Count > 0)
				{
            		if (LastLookingAtPosition != ThePath.Path[0])
                    {
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);

                        }
                        else
                        {
                            NewLastLokingAtPosition(ThePath.Path[0]);
                        }
                    }

					ThePath.Move();
                    Moving = true;
                }
                else
				{
					transform.position = Vector3.MoveTowards(transform.position, ThePath.FleeToWaypoint.transform.position, Time.deltaTime *ThePath.MoveSpeed * ThePath.SpeedMod*ThePath.FleeSpeedMod);
					if(Vector3.Distance(ThePath.FleeToWaypoint.transform.position, LastLookingAtPosition) > 2)
					{
						if (PhotonNetwork.connected)
                        {
                            photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.FleeToWaypoint.transform.position);
                        }
                        else
                        {
                            NewLastLokingAtPosition(ThePath.FleeToWaypoint.transform.position);
                        }
					}
                    Moving = true;

                }

                //Stop Fleeing once it reaches the FleePoint
                if(ThePath.FleeToWaypoint != null && Vector3.Distance(transform.position, ThePath.FleeToWaypoint.transform.position) <= 5f)
                {
                    ThePath.isFleeing = false;

                    if (RandomTarget.Targets.IsAnyTargetNear("Player", VisionDistance * 1.5f, transform, false) == true)
                    {
                        gameObject.SendMessage("Flee", SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        ThePath.FleeToWaypoint = null;
                        Moving = false;
                    }

					
					
                }
            }
			else
			{
				Moving=false;
			}
        }


        //=============================================
        //================Looking at Position==========
        //=============================================
        if(new Vector3(LastLookingAtPosition.x, transform.position.y, LastLookingAtPosition.z) - transform.position!=Vector3.zero)
        {
            // Turns 20 percent of the way toward the look point each frame on the horizontal
            // plane. The check skips LookRotation of a zero vector when the point lies straight
            // above or below.
            GetComponent<Rigidbody>().MoveRotation(
                Quaternion.Slerp(transform.rotation,
                Quaternion.LookRotation(new Vector3(LastLookingAtPosition.x,transform.position.y,LastLookingAtPosition.z) - transform.position), 0.2f)); 
        }
        

        //=============================================
        //================Assign Rotation==============
        //=============================================

        Animation();
        // The cooldown runs only while the target is within 60 degrees of forward. The value is
        // scaled by 1000 and cast, so 0.0004 already counts as 0 and is snapped to exactly 0.
        if (MyTarget)
        {
            Vector3 targetDir;
            targetDir = MyTarget.transform.position - transform.position;
            Angle = Vector3.Angle(transform.forward, targetDir);
            if (((int)(NextAttack * 1000) >= 0) &&  Angle > -60 && Angle < 60)
            { NextAttack -= Time.deltaTime * 1; }
            if ((int)(NextAttack * 1000) <= 0)
            {
                NextAttack = 0;
            }
			
			//if has attacked or there are another objectives available!
			if(NextAttack==0)
			{
				// Ready but not attacking: after 4 seconds the nearest player becomes the target
				// if it differs from the current one.
				TimeWithNoAttack += Time.deltaTime *1;
				if(TimeWithNoAttack > 4)
				{
					GameObject TargetToShow= RandomTarget.Targets.RetNearestTarget(
                        "Player", VisionDistance, transform);
					if(TargetToShow!=MyTarget && TargetToShow!=null)
					{
                        if (PhotonNetwork.connected)
                        {
                            photonView.RPC("SetTarget", PhotonTargets.All, TargetToShow.name);

                        }
                        else
                        {
                            SetTarget(TargetToShow.name);
                        }
                        TimeWithNoAttack = 0;
					}

				}
				if(TimeWithNoAttack>10)
				{
					HitByPlayer=false;
				}
			}
			//============================
        }



        // In range: turn toward the target, and attack only when it is within 30 degrees. Special
        // enemies roll 0 to 99, and above 80 (19 of 100 values) send UseSpecial instead of a basic
        // attack.
        if (MyTarget && Vector3.Distance(MyTarget.transform.position, transform.position) <= AttackRange)
        {
            GetComponent<Rigidbody>().MoveRotation(
                Quaternion.Slerp(transform.rotation,
                Quaternion.LookRotation(new Vector3(MyTarget.position.x,transform.position.y,MyTarget.position.z) - transform.position), 0.2f));




            if (NextAttack <= 0 && _animAttack == false)
            {
                NextAttack = 0;
                if (enemyAttackType == EnemyAttackType.Special && _animAttack == false && SpecialAttackIsOn==false)
                {
                    Vector3 targetDir;
                    targetDir = MyTarget.transform.position - transform.position;
                    Angle = Vector3.Angle(transform.forward, targetDir);
                    if (Angle > -30 && Angle < 30)
                    {
                        System.Random rnd = new System.Random();
                        int Aggro = rnd.Next(0, 100);
                        if (Aggro > 80)
                        {
                            gameObject.SendMessage("UseSpecial");
                        }
                        else
                        {
                            anim.SetFloat("AttackStyle", 0);
                            Attack();
                        }
                        TimeWithNoAttack = 0;
                    }
                }
                else
                {
                    Vector3 targetDir;
                    targetDir = MyTarget.transform.position - transform.position;
                    Angle = Vector3.Angle(transform.forward, targetDir);
                    if (Angle > -30 && Angle < 30)
                    {
                        //make basic Attack
                        Attack();
                        TimeWithNoAttack = 0;
                    }
                }


            }
        }
    }
	
	
	
	/// <summary>
	/// Melee enemies that touch their target attack even before the range check in LateUpdate
	/// passes.
	/// </summary>
	void OnCollisionStay(Collision collisionInfo)
    {

        if (MyTarget)
        {
            if (collisionInfo.collider.gameObject.transform == MyTarget)
            {
                if (enemyAttackType == EnemyController.EnemyAttackType.Melee && NextAttack <= 0 && _animAttack == false)
                {
                    // Range is stretched to the current distance plus 0.5, so Attack's range
                    // checks and the hit sweep in MadeDamage reach the touching target. MadeDamage
                    // restores it.
                    AttackRange = Vector3.Distance(transform.position, collisionInfo.collider.gameObject.transform.position) + 0.5f;
                    NextAttack = 0;
                    if (enemyAttackType == EnemyAttackType.Special && _animAttack == false && SpecialAttackIsOn == false)
                    {
                        System.Random rnd = new System.Random();
                        int Aggro = rnd.Next(0, 100);
                        if (Aggro > 80)
                        {
                            gameObject.SendMessage("UseSpecial");
                        }
                        else
                        {
                            anim.SetFloat("AttackStyle", 0);
                            Attack();
                        }
                        TimeWithNoAttack = 0;
                    }
                    else
                    {
                        Attack();
                        TimeWithNoAttack = 0;
                    }


                }
            }
        }
    }

    void Animation()
    {
        // Skipped until the Animator exists and is initialized, so setting parameters early does
        // not fail.
        if (anim == null)
            return;

        if (anim.isInitialized == false)
            return;


        if (CurHealth > 0)
        {
            // Immovable or attacking enemies always show "Moving" as false.
            if (_animAttack == false && UnmovableTarget == false)
            {
                if (anim.GetBool("Moving") != Moving)
                {
                    anim.SetBool("Moving", Moving);
                }
            }
            else
            {
                if (anim.GetBool("Moving") == true)
                { anim.SetBool("Moving", false); }
            }

            anim.SetBool("Attack", _animAttack);
        }
        else if (CurHealth <= 0)
        {
            if(DeathAudio != null)
            {
                AudioBase.clip = DeathAudio;
            }

            // Death is set once. Health at zero or below stops every other parameter update.
            if (anim.GetBool("Death") == false)
            {
                anim.SetBool("Death", true);
            }
           
        }
    }

	
	void Attack()
	{
        // Only the master, or test mode, starts attacks, and never during one already playing.
        // Clients follow through the synced animation state.
        if(_animAttack || PhotonNetwork.isNonMasterClientInRoom && !SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            return;
        }

		if(MyTarget)
		{
            anim.SetFloat("AttackStyle", 0);
            if (isDead == false)
            {
                // The SpellTime bar is dropped to 0, then set to 100 with smoothing at
                // UseSpecialBarDelay, so it fills during the windup.
                if (UseSpecialBar && UIBar)
                {
                    UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
                    UIBar.transform.FindChild("SpellTime").GetComponent<FilledRendererUGUI>().effectSmoothChange = true;
                    UIBar.transform.FindChild("SpellTime").GetComponent<FilledRendererUGUI>().effectSmoothChangeSpeed = UseSpecialBarDelay;
                    UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 100;
                }

                if (enemyAttackType == EnemyAttackType.Melee)
                {
                    _animAttack = true;
                }
                else if (enemyAttackType == EnemyAttackType.Ranged)
                {
					//if the target is near, then fire!
					if(Vector3.Distance(MyTarget.position,transform.position) <= AttackRange)
					{
						// Ranged casters hand off to SpellCaster and never set _animAttack, so
						// MadeDamage is not part of their attack.
						if (gameObject.GetComponent<SpellCaster>())
						{
							gameObject.GetComponent<SpellCaster>().SendMessage("UseSpell");
						}
						else
						{
							_animAttack = true;
						}
					}

                }
                else if (enemyAttackType == EnemyAttackType.Special)
                {
					if(Vector3.Distance(MyTarget.position,transform.position) <= AttackRange)
					{
						_animAttack = true;
					}
                }
                else if (enemyAttackType == EnemyAttackType.Boss)
                {
                        if (Vector3.Distance(MyTarget.position, transform.position) <= AttackRange)
                        {
                        _animAttack = true;
                    }
                }
            }
        }
    }

    void AssignDamageAll(float newDamage)
    {
        // Sends the new damage to every client, including this one.
        photonView.RPC("AssignDamage", PhotonTargets.All, newDamage);
    }

    void ChangeEnemyName(string newName)
    {
        // Renames the enemy on all clients, so name-based RPCs and targeting find the same object
        // everywhere.
        photonView.RPC("RenameEnemy", PhotonTargets.All, newName);
    }
	
	 [PunRPC]
    void RenameEnemy(string newName)
    {
        if (UIBar)
        {
            if (IsElite == true) //Por si es un enemigo Elite
            {
                UIBar.GetComponent<FilledRendererUGUI>().spriteBarColor = new Color(0.8f, 0, 1);
            }
            UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";

        }

        // The object name is the key for SetTarget, GetDamagedCall and RPCManager calls. Once
        // renamed, the object is registered for position sync at its current MoveSpeed.
        gameObject.name = newName;
        if (ThePath == null)
        {
            ThePath = GetComponent<Pathfinding2>();
        }
        if (ThePath != null)
        {
            SyncAllPositionsRotations.SyncObject.AddSyncObject(gameObject, true, false, ThePath.MoveSpeed, 0f);
        }
    }
	
    [PunRPC]
    void AssignDamage(float newDamage)
    {
        Damage = newDamage;
    }

    [PunRPC]
    void AddDamagePenalty(float penalty)
    {
        // The master adds the delta and sends the total to others. Other clients send their delta
        // to the master, so all end with the master's sum.
        if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            DamagePenalty += penalty;
            bool isDefense = false;
            bool isDamage = true;
            photonView.RPC("newPenalty", PhotonTargets.Others, isDamage, isDefense, DamagePenalty);
        }
        else
        {
            photonView.RPC("AddDamagePenalty", PhotonTargets.MasterClient, penalty);
        }
    }

    [PunRPC]
    void newPenalty(bool isDamage, bool isDefense, float value)
    {
        // Absolute values from the master, not deltas. Applying one twice changes nothing.
        if (isDamage)
        {
            DamagePenalty = value;
        }

        if (isDefense)
        {
            DefensePenalty = value;
        }
    }

    [PunRPC]
    void RemoveDamagePenalty(float penalty)
	{
        // Mirrors AddDamagePenalty: the master subtracts and sends the total, others forward the
        // delta.
        if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            DamagePenalty -= penalty;
            bool isDefense = false;
            bool isDamage = true;
            photonView.RPC("newPenalty", PhotonTargets.Others, isDamage, isDefense, DamagePenalty);
        }
        else
        {
            photonView.RPC("RemoveDamagePenalty", PhotonTargets.MasterClient, penalty);
        }
    }

    void MadeDamage()
    {

        // Ends the swing: the SpellTime bar is emptied unless this is an ExplosionEnemy.
        if (UseSpecialBar && UIBar && !ExplosionEnemy)
        {
            GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
        }


        // Explosion enemies deal no direct hit. Setting health to 0 makes the master queue IsDead,
        // whose death particle carries the damage.
        if (ExplosionEnemy)
        {
            if (PhotonNetwork.connected)
            {
                photonView.RPC("SetNewHealth", PhotonTargets.All, 0f);
            }
            else
            {
                SetNewHealth(0f);
            }
            return;
        }
        //-----------------------------------

        NextAttack = NextAttackTime - ((NextAttackTime) * SpeedMod);

        if (isDead == true)
        {
            _animAttack = false;
            return;
        }
        //-----------------------------------

        if (enemyAttackType == EnemyAttackType.Ranged)
        {
            _animAttack = false;
            return;
        }
        //-----------------------------------

        if (SpecialAttackIsOn == true)
        {
            _animAttack = false;
            SpecialAttackIsOn = false;
            return;
        }
        //-----------------------------------

		
List<GameObject> ListoDed = new List<GameObject>();
// Hits every "Player" within AttackRange + 0.5 and within 30 degrees of forward, not just
// MyTarget.
ListoDed= RandomTarget.Targets.RetTargets("Player", AttackRange + (0.5f), transform);
if(ListoDed.Count>0)
{
	for(int i=0;i<ListoDed.Count;i++)
	{
		if (ListoDed[i] != null)
		{
			Vector3 targetDirHit;
			targetDirHit = ListoDed[i].transform.position - transform.position;
			Angle = Vector3.Angle(transform.forward, targetDirHit);
			if (Angle > -30 && Angle < 30)
			{

                    // Damage is applied only to targets this client owns, or to any target in test
                    // mode.
                    if( ListoDed[i].GetPhotonView().isMine || SocketManagerV2.ZENRELORSockets.isTestMode)
                    {
                        //POWER EXTRA
                        if (GetComponent<EnemySpecialAbility>())
                        {
                            // Rolls 0 to 99 against difficultValue chosen by the room's "Diff"
                            // property minus 1. Diff "2" uses index 1, and a value of 25 makes the
                            // effect fire on rolls 0 to 25.
                            UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
                            int RandomValue = (int)UnityEngine.Random.Range
                                (0, 100);

                            if (GetComponent<EnemySpecialAbility>().SpecialEnemyAbility ==
                                EnemySpecialAbility.SpecialEnemyAbilities.Stun)
                            {
                                if (ListoDed[i].GetComponent<PlayerScript>() &&
                                            RandomValue <= (GetComponent<EnemySpecialAbility>().
                                                difficultValue[int.Parse(PhotonNetwork.room.
                                                customProperties["Diff"].ToString())-1]))
                                {
                                    ListoDed[i].SendMessage("isStunted", SendMessageOptions.DontRequireReceiver);
                                }

                            }
                            else
                            if (GetComponent<EnemySpecialAbility>().SpecialEnemyAbility ==
                                  EnemySpecialAbility.SpecialEnemyAbilities.Bleed)
                            {
                                if (RandomValue <= (GetComponent<EnemySpecialAbility>().
                                                difficultValue[int.Parse(PhotonNetwork.room.
                                                customProperties["Diff"].ToString()) - 1]) &&
                                        ListoDed[i].GetComponent<PlayerScript>() &&
                                            !ListoDed[i].GetComponent<Bleeding>())
                                {
                                    ListoDed[i].AddComponent<Bleeding>();
                                    // Bleed does 40 percent of the hit with a floor of 1: Damage
                                    // 10 and penalty 2 give 3.2. A target already bleeding gets no
                                    // second Bleeding.
                                    float TheDamage = (Damage - DamagePenalty) * 0.4f;
                                    if (TheDamage < 1)
                                    {
                                        TheDamage = 1;
                                    }

                                    ListoDed[i].GetComponent<Bleeding>().damage = TheDamage;
                                    ListoDed[i].SendMessage("StopBleeding",
                                        GetComponent<EnemySpecialAbility>().value);
                                }

                            }
                            else
                            if (GetComponent<EnemySpecialAbility>().SpecialEnemyAbility ==
                                  EnemySpecialAbility.SpecialEnemyAbilities.Push)
                            {
                                if (RandomValue <= (GetComponent<EnemySpecialAbility>().
                                    difficultValue[int.Parse(PhotonNetwork.room.
                                    customProperties["Diff"].ToString()) - 1])
                                    && ListoDed[i].GetComponent<PlayerScript>())
                                {
                                    ListoDed[i].SendMessage("Pushed",
                                        transform.forward * GetComponent<EnemySpecialAbility>().value);
                                }

                            }
                        }
                        //------------
                        if (ListoDed[i].transform.GetComponent<Health>())
                        {
                            // A Health component takes the hit directly. Otherwise GetDamaged is
                            // broadcast down the target's hierarchy with the same net damage.
                            ListoDed[i].transform.GetComponent<Health>().GetDamaged(Damage - DamagePenalty,
                                false, gameObject);
                        }
                        else
                        {
                            float newDamageMod = Damage - DamagePenalty;
                            ListoDed[i].transform.BroadcastMessage("GetDamaged",
                                newDamageMod,
                                SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
		}
	}
}

        

		
        // Undoes the range stretch from OnCollisionStay and frees the enemy to move and attack
        // again.
        AttackRange = normalAttackDis;
        _animAttack = false;
    }

    [PunRPC]
    void GetDamagedCall(float Damage, string HitterName, string ElementName, bool Critical = false)
    {
        // Hitter may be null if that name is not found. GetDamaged then skips points and aggro.
        GameObject Hitter = GameObject.Find(HitterName);

        DealsDamage.AttackTypesElement Elements= DealsDamage.AttackTypesElement.Normal;

        // Element names are matched exactly. Any other string, including "Normal", falls back to
        // Normal damage.
        if (ElementName == "Fire")
        {
            Elements = DealsDamage.AttackTypesElement.Fire;
        }
        else
        if(ElementName == "Electricity")
        {
            Elements = DealsDamage.AttackTypesElement.Electricity;
        }
        else
        if (ElementName == "Ice")
        {
            Elements = DealsDamage.AttackTypesElement.Ice;
        }
        else
        if (ElementName == "Poison")
        {
            Elements = DealsDamage.AttackTypesElement.Poison;
        }
        else
        if (ElementName == "Earth")
        {
            Elements = DealsDamage.AttackTypesElement.Earth;
        }

        GetDamaged(Damage, Hitter, Elements, Critical);
    }

    [PunRPC]
    void AsignDefense(float def)
    {
        // The master stores and forwards only a changed value. Other clients set it locally and
        // ask the master, which then pushes it to everyone else.
        if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            if (Defense != def)
            {
                photonView.RPC("AsignDefense", PhotonTargets.Others, def);
                Defense = def;
            }
        }
        else
        {
            Defense = def;
            photonView.RPC("AsignDefense", PhotonTargets.MasterClient, def);
        }
    }

    [PunRPC]
    void AddDefensePenalty(float penalty)
    {
        // Same master-owned pattern as AddDamagePenalty, but for DefensePenalty.
        if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
        {

            DefensePenalty += penalty;
            bool isDefense = true;
            bool isDamage = false;
            photonView.RPC("newPenalty", PhotonTargets.Others, isDamage, isDefense, DefensePenalty);
        }
        else
        {
            photonView.RPC("AddDefensePenalty", PhotonTargets.MasterClient, penalty);
        }
    }

    [PunRPC]
    void RemoveDefensePenalty(float penalty)
    {
        if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            // A negative penalty passed here raises the divisor instead of lowering it.
            DefensePenalty -= penalty;
            bool isDefense = true;
            bool isDamage = false;
            photonView.RPC("newPenalty", PhotonTargets.Others, isDamage, isDefense, DefensePenalty);
        }
        else
        {
            photonView.RPC("RemoveDefensePenalty", PhotonTargets.MasterClient, penalty);
        }
    }
    void ShowFloatPointDamage(string message)
    {
        // Floating numbers are white for normal hits, yellow for criticals and green for heals.
        // They only show while the bar is visible.
        if (UIBar && UIBar.gameObject.activeSelf)
        {

            UIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(message, Color.white);

        }
    }

    void ShowFloatPointCritical(string message)
    {
        if (UIBar && UIBar.gameObject.activeSelf)
        {

            UIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(message, Color.yellow);

        }
    }

    [PunRPC]
    void ShowFloatPointHeal(string message)
    {
        if (UIBar && UIBar.gameObject.activeSelf)
        {

            // An RPC, so the master's heal numbers reach every client.
            UIBar.transform.FindChild("FloatingPoints").gameObject.GetComponent<FlaotingPoints>().SpawFloatPoint(message, Color.green);

        }
    }

    void IsInvisible()
    {
        Invisible = true;
    }

    void IsNotInvisible()
    {
        Invisible = false;
    }
	
	/// <summary>
	/// Preview of the hit GetDamaged would apply. Damage 20 with Defense 2 gives 10; Fire
	/// resistance 0.3 cuts that to 7. The result is at least 1 and never more than current health.
	/// </summary>
	public float RetDamageDealt(float Damage, DealsDamage.AttackTypesElement Element)
    {
        float DamageMod=0;

        

        // When Defense equals DefensePenalty the float division gives infinity, which the
        // CurHealth cap below brings back down.
        DamageMod = Damage * (1 / (Defense - DefensePenalty));
        if (Element == DealsDamage.AttackTypesElement.Fire)
        {
            DamageMod -= (DamageMod * (FireResistance));
        }
        else
        if (Element == DealsDamage.AttackTypesElement.Electricity)
        {
            DamageMod -= (DamageMod * (ElectrcityResistance));
        }
        else
        if (Element == DealsDamage.AttackTypesElement.Ice)
        {
            DamageMod -= (DamageMod * (IceResistance));
        }
        else
        if (Element == DealsDamage.AttackTypesElement.Poison)
        {
            DamageMod -= (DamageMod * (PoisonResistance));
        }
        else
        if (Element == DealsDamage.AttackTypesElement.Earth)
        {
            DamageMod -= (DamageMod * (EarthResistance));
        }

        if(DamageMod<1)
        {
            DamageMod = 1;
        }

        if (DamageMod > CurHealth)
        {
            DamageMod = CurHealth;
        }

        return DamageMod;
    }

    public void GetDamaged(float Damage, GameObject Hitter = null, DealsDamage.AttackTypesElement Element= DealsDamage.AttackTypesElement.Normal,bool Critical = false)
    {
        // Heals still go through while invisible. Hits from objects tagged "Enemy" are always
        // ignored.
        if (Invisible == true && Damage > 0)
        { return; }

        if (Hitter && Hitter.tag == "Enemy")
        { return; }

        if (isDead == true|| CurHealth <= 0)
        {
            return;
        }

        if (PhotonNetwork.isNonMasterClientInRoom && !SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            // Clients send the raw damage and element name to the master. Health changes there and
            // comes back through SetNewHealth.
            string HitterName = Hitter ? Hitter.name : string.Empty;
            string TheElement = "Normal";
            if (Element == DealsDamage.AttackTypesElement.Fire)
            {
                TheElement = "Fire";
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Electricity)
            {
                TheElement = "Electricity";
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Ice)
            {
                TheElement = "Ice";
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Poison)
            {
                TheElement = "Poison";
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Earth)
            {
                TheElement = "Earth";
            }

            photonView.RPC("GetDamagedCall", PhotonTargets.MasterClient, Damage, HitterName, TheElement, Critical);

            if (Damage > 0f
                && UIBar
                && Hitter
                && Hitter.GetComponent<PlayerScript>()
                && Hitter.GetPhotonView().isMine)
            {
                HolderBigBar.GetComponent<BIGBARSET>().Target = transform.gameObject;
                HolderBigBar.GetComponent<BIGBARSET>().HealthBarMain = UIBar;
                HolderBigBar.GetComponent<BIGBARSET>().EnergyBarMain = UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>();

                // Runs the master's formula only to show a predicted number, not to change local
                // health.
                Damage *= (1 / (Defense - DefensePenalty));

                if (Element == DealsDamage.AttackTypesElement.Fire)
                {
                    Damage -= (Damage * (FireResistance));
                }
                else
                if (Element == DealsDamage.AttackTypesElement.Electricity)
                {
                    Damage -= (Damage * (ElectrcityResistance));
                }
                else
                if (Element == DealsDamage.AttackTypesElement.Ice)
                {
                    Damage -= (Damage * (IceResistance));
                }
                else
                if (Element == DealsDamage.AttackTypesElement.Poison)
                {
                    Damage -= (Damage * (PoisonResistance));
                }
                else
                if (Element == DealsDamage.AttackTypesElement.Earth)
                {
                    Damage -= (Damage * (EarthResistance));
                }

                if (UIBar.gameObject.activeSelf == true)
                {
                    // A hit that would round to 0 is shown as 1.
                    if (Mathf.RoundToInt(Damage) <= 0)
                    {
                        Damage = 1;
                    }

                    if (Critical)
                    {
                        ShowFloatPointCritical(Mathf.RoundToInt(Damage).ToString() + " (Critical)");
                    }
                    else
                    {
                        ShowFloatPointDamage(Mathf.RoundToInt(Damage).ToString());
                    }
                }

            }
            return;

        }



        if (Damage > 0f)
        {
            // Only positive damage gets defense and resistance, with a floor of 1. Negative values
            // pass through as heals.
            Damage *= (1 / (Defense - DefensePenalty));
            if (Element == DealsDamage.AttackTypesElement.Fire)
            {
                Damage -= (Damage * (FireResistance));
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Electricity)
            {
                Damage -= (Damage * (ElectrcityResistance));
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Ice)
            {
                Damage -= (Damage * (IceResistance));
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Poison)
            {
                Damage -= (Damage * (PoisonResistance));
            }
            else
            if (Element == DealsDamage.AttackTypesElement.Earth)
            {
                Damage -= (Damage * (EarthResistance));
            }

            if (Damage < 1)
            {
                Damage = 1;
            }
        }

        if (Hitter!=null)
        {
            // Points are given before health falls, and only when this hit takes health to zero or
            // below.
            if (CurHealth - Damage <= 0f && Hitter.tag=="Player")
            {
				GameObject HitterOne= Hitter;
                if (HitterOne != null)
                {
                    int MoreOrLessPoints = (int)enemyType;
					if(IsElite==true && enemyType!=EnemyType.Boss)
					{ MoreOrLessPoints*=2; }

                    HitterOne.SendMessage("GivePoint", MoreOrLessPoints);
                }
            }
        }

		
		
		
        // Truncated to int: a 7.8 hit removes 7 and a -0.5 heal adds nothing.
        CurHealth -= (int)Damage;

        // Keeps heals from going above the maximum.
        if (CurHealth > MaxHealth)
        {
            CurHealth = MaxHealth;
        }
        
        if (Damage > 0)
        {
            if (UIBar && Hitter && Hitter.GetComponent<PlayerScript>() && Hitter.GetPhotonView().isMine)
            {
                HolderBigBar.GetComponent<BIGBARSET>().Target = transform.gameObject;
                HolderBigBar.GetComponent<BIGBARSET>().HealthBarMain = UIBar;
                HolderBigBar.GetComponent<BIGBARSET>().EnergyBarMain = UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>();

                if (UIBar.transform.FindChild("FloatingPoints") && UIBar.gameObject.activeSelf == true)
                {
                    if (Critical)
                    {
                        ShowFloatPointCritical(Mathf.RoundToInt(Damage).ToString() + " (Critical)");
                    }
                    else
                    {
                        ShowFloatPointDamage(Mathf.RoundToInt(Damage).ToString());
                    }
                }
            }
        }
        else
        {
            if (UIBar && UIBar.transform.FindChild("FloatingPoints") && UIBar.gameObject.activeSelf == true)
            {
                // Heals are announced to all clients as "+N".
                photonView.RPC("ShowFloatPointHeal", PhotonTargets.All, "+" + Mathf.RoundToInt(-Damage * (1)).ToString());
            }	
		}
        
		
		if (UIBar)
        {
            UIBar.valueCurrent = (int)CurHealth;
        }

        if (SecondUIBar)
        {
            SecondUIBar.fillAmount = ((float)CurHealth*1 / (float)MaxHealth);
        }
         

        //Have Both Player and Enemy to Store Damage And send it...
        if (Hitter!=null && Hitter.GetComponent<PlayerScript>())
        {
            // A player who hits an enemy with no target becomes the target.
            if (MyTarget==null)
			{
                if (PhotonNetwork.connected)
                {
                    photonView.RPC("SetTarget", PhotonTargets.All, Hitter.name);
                }
                else
                {
                    SetTarget(Hitter.name);
                }
			}

			// A first hit from someone other than the target switches to them on rolls 0 to 29 of
			// 0 to 99, a 30 percent chance. Later hits from others cannot switch it.
			if(HitByPlayer==false && Hitter!=MyTarget)
			{
				System.Random rnd = new System.Random();
				int Aggro = rnd.Next(0, 100);
				if(Aggro<30)
				{
                    if (PhotonNetwork.connected)
                    {
                        photonView.RPC("SetTarget", PhotonTargets.All, Hitter.name);
                    }
                    else
                    {
                        SetTarget(Hitter.name);
                    }
                }
				HitByPlayer=true;
			}
			//================================
			
			 if (CurHealth >= 0)
                {
                    // Overkill is not counted: health 5 hit for 8 leaves -3, so 5 is reported.
                    Hitter.SendMessage("GiveDam", (int)(Damage));
                }
                else
                {
                    Hitter.SendMessage("GiveDam", (int)(CurHealth + Damage));
                }

            

        }


        // If unit is killed, give kill stats, drops and mark it dead
        if (CurHealth <= 0f && isDead==false)
        {
            // Kill stats go only to the killer's client, drops to all, and death is queued once by
            // the master.
            if (Hitter && Hitter.GetComponent<PlayerScript>())
            {
                if (PhotonNetwork.connected)
                {
                    photonView.RPC("GiveStatKill", Hitter.GetPhotonView().owner);
                }
                else
                {
                    Hitter.SendMessage("GiveStatKill", SendMessageOptions.DontRequireReceiver);
                }
            }
            
			if(Hitter && Hitter.GetComponent<PlayerScript>() && PhotonNetwork.connected)
			{
                photonView.RPC("CallDrop", PhotonTargets.All);

			}

            if (PhotonNetwork.isMasterClient == true)
            {
                RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "IsDead");
            }
        }
    }

    void SyncHealth()
    {
        // Sends only when health changed, so idle enemies produce no traffic.
        if (LastSendHealth != CurHealth)
        {
            LastSendHealth = CurHealth;
            photonView.RPC("SetNewHealth", PhotonTargets.Others, LastSendHealth);
        }
    }

    [PunRPC]
    void CallDrop()
    {
        SendMessage("CallDropEnemyCrystals", SendMessageOptions.DontRequireReceiver);
    }

    [PunRPC]
    void GiveStatKill()
    {
        if (IsElite == true && enemyType != EnemyType.Boss)
        {
            GameStats.AllTheStats.IncreaseStat("CreaturesKills3", 1);
        }

        if(enemyType == EnemyType.Mage)
        {
            GameStats.AllTheStats.IncreaseStat("CreaturesKills2", 1);
        }

        if (enemyFamilyType == EnemyFamilyType.Shadow)
        {
            GameStats.AllTheStats.IncreaseStat("CreaturesKills1", 1);
        }
    }

    void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        // Only the current master runs SyncHealth. The 0.1 to 0.3 second interval spreads the
        // enemies' updates apart. Single-player rooms never start it.
        if (newMasterClient.isLocal)
        {
            if (IsInvoking("SyncHealth") == false)
            {
                if (PhotonNetwork.room.maxPlayers > 1)
                {
                    InvokeRepeating("SyncHealth", 0, 0.1f + UnityEngine.Random.Range(0f, 0.2f));
                }
            }
        }
        else
        {
            if (IsInvoking("SyncHealth") == true)
            {
                if (PhotonNetwork.room.maxPlayers > 1)
                {
                    CancelInvoke("SyncHealth");
                }
            }
        }
    }

    void SetBar()
    {
        {
            // Run 0.5 seconds after SetNewHealthMax so the bar's value is set after its new
            // maximum.
            if (UIBar)
            {
                UIBar.valueCurrent = (int)CurHealth;

                if (IsElite == true) //Por si es un enemigo Elite
                {
                    UIBar.GetComponent<FilledRendererUGUI>().spriteBarColor = new Color(0.8f, 0, 1);
                    UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";
                }
                else
                {
                    UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";
                }
            }
        }

    }

    void FullHealth()
    {
        // Local refill, then sent to all so every client's maximum and current value match.
        CurHealth = MaxHealth;
       

        if (UIBar)
        {
            UIBar.valueCurrent = (int)CurHealth;
            UIBar.valueMax = (int)CurHealth;
        }

        if (SecondUIBar)
        {
            SecondUIBar.fillAmount = ((float)CurHealth * 1 / (float)MaxHealth);
        }

        photonView.RPC("SetNewHealthMax", PhotonTargets.All, CurHealth);
    }

    void SetNewHealthAll(float newHealth)
    {
        // Sets maximum and current health together. If this client is master or in test mode, it
        // also starts SyncHealth when not running.
        MaxHealth = newHealth;
        CurHealth = MaxHealth;

        if (IsInvoking("SyncHealth") == false)
        {
            if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
            {
                if (PhotonNetwork.room.maxPlayers > 1)
                {
                    InvokeRepeating("SyncHealth", 0, 0.1f + UnityEngine.Random.Range(0f, 0.2f));
                }
            }
        }

        if (UIBar)
        {
            UIBar.valueMax = (int)newHealth;
            UIBar.valueCurrent = (int)newHealth;

        }
        if (SecondUIBar)
        {
            SecondUIBar.fillAmount = ((float)CurHealth * 1 / (float)MaxHealth);
        }

        photonView.RPC("SetNewHealthMax", PhotonTargets.All, newHealth);
    }

     [PunRPC]
    void SetNewHealthMax(float newHealth)
    {
        // Current health is truncated to int while the maximum keeps its fraction: 150.6 gives 150
        // of 150.6.
        CurHealth = (int)newHealth;
        MaxHealth = newHealth;
        if (UIBar)
        {
            UIBar.valueMax = (int)newHealth;
        }

        if (SecondUIBar)
        {
            SecondUIBar.fillAmount = ((float)CurHealth * 1 / (float)MaxHealth);
        }
        Invoke("SetBar",0.5f);
        if (SecondUIBar)
        {
            SecondUIBar.fillAmount = ((float)CurHealth * 1 / (float)MaxHealth);
        }
    }

    [PunRPC]
    void SetNewHealth(float newHealth)
    {
        // Clients get the master's truncated health. Zero or below makes the master queue IsDead.
        CurHealth = (int)newHealth;
        if (UIBar)
        {
            UIBar.valueCurrent = (int)newHealth;
        }

        if (SecondUIBar)
        {
            SecondUIBar.fillAmount = ((float)CurHealth * 1 / (float)MaxHealth);
        }

        if (CurHealth <= 0)
        {
            if (PhotonNetwork.isMasterClient == true)
            {
                RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "IsDead");
            }
        }
    }
    
    void DestroyedAtClient()
    {
        // Only the master stops the special attacks of these bosses. Every client destroys its
        // copy half a second later.
        if (PhotonNetwork.isMasterClient || SocketManagerV2.ZENRELORSockets.isTestMode)
        {
            if (gameObject.GetComponent<FireBruteSpecials>())
            {
                gameObject.SendMessage("StopChestCannon", SendMessageOptions.DontRequireReceiver);
            }

            if (gameObject.GetComponent<Shadow_Captain_Specials>())
            {
                gameObject.SendMessage("StopShadowBall", SendMessageOptions.DontRequireReceiver);
            }
        }
        Destroy(gameObject, 0.5f);
    }

    /// <summary>
    /// Set once so the master queues DestroyedAtClient only one time.
    /// </summary>
    bool SendToDestroy = false;
    void RemoveBufferedInstantiate()
    {
        // Non-master clients ask the master. The master alone sends the destroy to everyone.
        if (PhotonNetwork.isMasterClient)
        {
            if (SendToDestroy == false)
            {
                SendToDestroy = true;
                RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DestroyedAtClient");
            }
        }
        else
        {
            RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.MasterClient, "RemoveBufferedInstantiate");
        }
    }

    void IsDead()
    {
        // This boss handling runs on every call, before the isDead guard: the camera targets the
        // boss, the local UI parent is hidden and the exit's after-death object is enabled.
        if (enemyType == EnemyType.Boss)
        {
            if (PlayerScript.LocalPlayerScript)
            {
                PlayerScript.LocalPlayerScript.PlayerCamera.SendMessage("AssignTarget", gameObject);
            }

            PlayerUI.TheLocalUi.transform.parent.gameObject.SetActive(false);

            Exit.MyExit.EnableAfterDeathObject();
        }

        
        
        if (isDead == false) // Prevent multiple hits at the same time to call multiple times into this funtion
        {
            // Clears the shared big bar if it still points at this enemy.
            if (HolderBigBar && HolderBigBar.GetComponent<BIGBARSET>() && HolderBigBar.GetComponent<BIGBARSET>().Target!=null
                && HolderBigBar.GetComponent<BIGBARSET>().Target==transform.gameObject)
            {
                HolderBigBar.GetComponent<BIGBARSET>().Target = null;
            }

            // The "Dead" tag makes LateUpdate drop this enemy as a target.
            gameObject.tag = "Dead";

            
            if (gameObject.GetComponent<SpellCaster>())
            {
                gameObject.GetComponent<SpellCaster>().CancelInvoke("UseSpell");
                gameObject.GetComponent<SpellCaster>().StopCoroutine("UseSpellRoutine");
            }

            if (UseSpecialBar || gameObject.GetComponent<SpellCaster>())
            {
                if (UIBar)
                {
                    GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
                }
            }

            // The death particle gets a third of Damage for explosion enemies and a tenth
            // otherwise.
            if (ParticleDeath != null)
            {
                GameObject TempParticleDeath = Instantiate(ParticleDeath, gameObject.transform.position, Quaternion.identity) as GameObject;
                if (ExplosionEnemy == true)
                {
                    TempParticleDeath.SendMessage("AssignDamage", (Damage) / 3f, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    TempParticleDeath.SendMessage("AssignDamage", (Damage) / 10f, SendMessageOptions.DontRequireReceiver);
                }
                TempParticleDeath.SendMessage("AssignPlayer", gameObject, SendMessageOptions.DontRequireReceiver);
            }

            // The master makes sure all clients show zero health.
            if (PhotonNetwork.isMasterClient && CurHealth != 0)
            {
                float newValue = 0;
                photonView.RPC("SetNewHealth", PhotonTargets.Others, newValue);
            }

            // Gravity is turned off, position frozen and the collider disabled, so the corpse
            // stays put and takes no hits.
            if (gameObject.GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().useGravity = false;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
            }

            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }

            CurHealth = 0;
            if (UIBar)
            {
                UIBar.valueCurrent = 0;
            }

            if (SecondUIBar)
            {
                SecondUIBar.fillAmount = 0;
            }

            if (MyTarget != null)
            {
                MyTarget.SendMessage("RemoveLock", transform.name, SendMessageOptions.DontRequireReceiver);
            }

            anim.SetBool("Death", true);
            isDead = true;

            // Without this flag the body is not destroyed here. RemoveBufferedInstantiate and
            // DestroyedAtClient destroy it when called.
            if (EnableDetroyAfterTime)
            {
                Destroy(gameObject, TimeToDestroy);
            }

            

        }
    }
}
