/*
 * Runs a networked launcher that picks tagged targets within a distance band, lobs missiles at a
 * random one it can see on a repeating timer, and spends an energy pool on each shot and each hit.
 * LateUpdate drives it. On the authoritative client (the owner when TargetTag is "Enemy", the
 * master client when it is "Player") it rebuilds PlayersInRange and starts or cancels the
 * repeating ShootMissile invoke. ShootMissile fires locally and replays the shot on other clients
 * through ShootMissileNet. AssignEnergy builds the floating bar and mirrors it through
 * AssignNewEnergyNet, and IsDead removes the object once energy runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaMultiRocketLaucnher : Photon.MonoBehaviour {
    [Header("Distance")]
    public float MaxDistance;
    public float MinDistance;

    [Header("Spawn Missile Prefab")]
    public GameObject MissileLauncher;

    public bool IsShooting;

    public int MultipleMissilesShootsCount;
    /// <summary>
    /// Base interval for firing while AssignedEnergy is false; LateUpdate randomises it by plus or
    /// minus 0.1 seconds.
    /// </summary>
    public float MultipleMissleDelay;

    public GameObject[] PlayerGather;
    public List<GameObject> PlayersInRange = new List<GameObject>();

    public bool GuildAreaItem;

    /// <summary>
    /// Indexed by the room's "Diff" value minus one, so Diff 1 reads entry 0; a zero entry disables
    /// the object.
    /// </summary>
    public List<float> LevelModifierByDiff = new List<float>();

    /// <summary>
    /// Stays null until AssignEnergy or AssignNewEnergyNet runs, so every bar update below checks
    /// it first.
    /// </summary>
    EnergyBar TheEnergyBar;

    /// <summary>
    /// Set only through AssignNewFirerate and used as both the first delay and the repeat interval
    /// once AssignedEnergy is true.
    /// </summary>
    private float Firerate;

    public float Damage = 10;
    public string TargetTag = "Player";

    public float MaxEnergy;
    public float CurEnegy;
    public float EnergyCost;
    public float TimeUntilGoToTarget;
    public float TimeMissileMovement;
    public iTween.EaseType MissileEasyType;

    public LayerMask mask;

    public GameObject DestroyEffect;
    public GameObject DespawnEffect;
    public float DistaceWithPlayer;
    /// <summary>
    /// Divisor applied to incoming damage in GetDamaged; zero or negative values are replaced with
    /// 1 there.
    /// </summary>
    public float Defense = 2;
    public bool PlayerIsIn;
    /// <summary>
    /// Set only by EnableIt; it chooses the Firerate timer over the randomised one and lets
    /// LateUpdate run for "Enemy"-targeting launchers.
    /// </summary>
    public bool AssignedEnergy;
    public int Team = 0;
    void Awake()
    {
        // Guild-area scaling applies only in a room whose "GameType" property is "4"; if "Diff"
        // does not parse as an int, damage and health stay unchanged.
        if (GuildAreaItem && PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "4")
        {
            if (photonView.viewID != 0)
            {
                // Detaches the object from its parent once it has a network view ID.
                transform.parent = null;
            }
            int Diff;
            if (int.TryParse(PhotonNetwork.room.customProperties["Diff"].ToString(), out Diff))
            {
                if (LevelModifierByDiff[Diff - 1] == 0)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    // Worked example: Diff 2 with entry 1 equal to 1.5 turns Damage 10 into 15.
                    Damage = Damage * LevelModifierByDiff[Diff - 1];
                    if (PhotonNetwork.isMasterClient)
                    {
                        // Only the master client sends ChangeHealth, with current health times the
                        // same modifier, so the rescale is requested once and not once per client.
                        gameObject.GetComponent<Health>().SendMessage("ChangeHealth", gameObject.GetComponent<Health>().CurHealth * LevelModifierByDiff[Diff - 1]);
                    }
                }
            }
        }
        // TargetTag picks the missile prefab; a launcher that targets players also retags itself
        // "Enemy".
        if (TargetTag =="Enemy")
        {
            MissileLauncher = Resources.Load("MissileLauncher 2") as GameObject;
        }
        else
        {
            tag =  "Enemy";
            MissileLauncher = Resources.Load("MissileLauncher") as GameObject;
        }
    }

    void AssignNewDamage(float newDamage)
    {
        Damage = newDamage;
    }

    void AssignNewFirerate(float newFirerate)
    {
        Firerate = newFirerate; 
    }
    void AssignNewEnergyCost( float newEnergyCost)
    {
        EnergyCost = newEnergyCost;
    }
    /// <summary>
    /// The owner relays this RPC to the others, and receivers do not relay again because
    /// photonView.isMine is false for them, so the call cannot loop.
    /// </summary>
    [PunRPC]
    void EnableIt()
    {
        tag = "Player";
        AssignedEnergy = true;
        if(photonView.isMine)
        {
            photonView.RPC("EnableIt", PhotonTargets.Others);
        }
        if(TheEnergyBar)
        {
            TheEnergyBar.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Fills energy to the given maximum and builds a bar parked at 5000 units until it starts
    /// following this object. It sends the same value to the other clients, which build their own
    /// bars. The bar starts hidden until EnableIt or LateUpdate shows it.
    /// </summary>
    void AssignEnergy(float newEnergy)
    {
        MaxEnergy = newEnergy;
        CurEnegy = newEnergy;
        GameObject NewHealthBar = Instantiate(Resources.Load("HealthBars/Bar"), new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
        NewHealthBar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);
        NewHealthBar.AddComponent<CheckParentBars>();
        NewHealthBar.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
        NewHealthBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = transform.gameObject;
        NewHealthBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        TheEnergyBar = NewHealthBar.GetComponent<EnergyBar>();
        TheEnergyBar.transform.FindChild("SpellTime").gameObject.SetActive(false);
        TheEnergyBar.valueMax = (int)MaxEnergy;
        TheEnergyBar.valueCurrent = (int)CurEnegy;
        photonView.RPC("AssignNewEnergyNet", PhotonTargets.Others, newEnergy);
        TheEnergyBar.gameObject.SetActive(false);
        

    }
    /// <summary>
    /// Receiver side of AssignEnergy: it builds the same bar locally but sends nothing on.
    /// </summary>
    [PunRPC]
    void AssignNewEnergyNet(float newEnergy)
    {
        MaxEnergy = newEnergy;
        CurEnegy = newEnergy;
        GameObject NewHealthBar = Instantiate(Resources.Load("HealthBars/Bar"), new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
        NewHealthBar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);
        NewHealthBar.AddComponent<CheckParentBars>();
        NewHealthBar.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
        NewHealthBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = transform.gameObject;
        NewHealthBar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        TheEnergyBar = NewHealthBar.GetComponent<EnergyBar>();
        TheEnergyBar.transform.FindChild("SpellTime").gameObject.SetActive(false);
        TheEnergyBar.valueMax = (int)MaxEnergy;
        TheEnergyBar.valueCurrent = (int)CurEnegy;

        TheEnergyBar.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Reseeds Unity's Random from the clock's tick count, truncated to int, each time the
        // object is enabled.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    public void ShootMissile()   
    {
        // Null entries are dropped first, so the random pick below lands on a live target.
        PlayersInRange.RemoveAll(p => p == null);
        if (PlayersInRange.Count == 0)
        {
            return;
        }
        GameObject Missile;
        Missile = Instantiate(MissileLauncher, transform.position, Quaternion.identity) as GameObject;
        Missile.BroadcastMessage("AssignDamage", Damage);
        int TargetRand = Random.Range(0, PlayersInRange.Count);
        while (PlayersInRange[TargetRand] == null)
        {
            TargetRand = Random.Range(0, PlayersInRange.Count);
            if (PlayersInRange.Count == 0)
            {
                break;
            }
        }
        // A shot counts only if nothing on the mask layers blocks the straight line to the target.
        // A blocked shot destroys the missile and costs no energy.
        if (PlayersInRange[TargetRand] != null && !Physics.Linecast(transform.position, PlayersInRange[TargetRand].transform.position, mask))
        {
            Missile.GetComponent<LobMissile>().MissileLocal(PlayersInRange[TargetRand].transform.position);
            // Worked example: CurEnegy 30 and EnergyCost 10 leave 20 after one shot, and the third
            // shot reaches 0 and despawns the launcher.
            CurEnegy -= EnergyCost;
            photonView.RPC("ShootMissileNet", PhotonTargets.Others, PlayersInRange[TargetRand].transform.position, Damage, CurEnegy);
        }
        else
        {
            Destroy(Missile);
        }
        if (TheEnergyBar)
        {
            TheEnergyBar.GetComponent<EnergyBar>().valueCurrent = (int)CurEnegy;
            // The out-of-energy check runs only when a bar exists.
            if (CurEnegy <= 0)
            {
                IsDead(false);
            }
        }
    }

    [PunRPC]
    public void ShootMissileNet(Vector3 DistanceP, float Dmg, float newEnergy)
    {
        GameObject Missile;
        Missile = Instantiate(MissileLauncher, transform.position, Quaternion.identity) as GameObject;
        Missile.BroadcastMessage("AssignDamage", Dmg);
        Missile.GetComponent<LobMissile>().MissileLocal(DistanceP);
        // Takes the sender's remaining energy as is, not subtracting locally, so all clients show
        // the same value.
        CurEnegy = newEnergy;
        if (TheEnergyBar)
        {
            TheEnergyBar.valueCurrent = (int)CurEnegy;
        }
    }

    /// <summary>
    /// Clamps the damage into the range 1 to CurEnegy. For example, 0.4 against 50 energy gives 1
    /// and 80 gives 50; with less than 1 energy left, the result is CurEnegy itself.
    /// </summary>
    public float RetDamageDealt(float Damage)
    {
        float DealtDamage = 0;
        DealtDamage = Damage;
        if (DealtDamage < 1)
        {
            DealtDamage = 1;
        }
        if (DealtDamage > CurEnegy)
        {
            DealtDamage = CurEnegy;
        }
        return DealtDamage;
    }
    [PunRPC]
    public void GetDamaged(float DealtDamage)
    {
        // Only the owner applies damage; any other client forwards the raw amount to the owner.
        if (photonView.isMine)
        {
            if (Defense <= 0)
            {
                Defense = 1;
            }
            // Worked example: 10 damage with Defense 2 removes 5, and 1 damage gives 0.5, which is
            // raised to the floor of 1.
            DealtDamage = DealtDamage / Defense;
            if (DealtDamage < 1)
            {
                DealtDamage = 1;
            }
            CurEnegy -= DealtDamage;
            if (TheEnergyBar != null)
            {
                TheEnergyBar.GetComponent<EnergyBar>().valueCurrent = (int)CurEnegy;
                if (CurEnegy <= 0)
                {
                    // Death from damage also needs a bar, like the shot path.
                    IsDead(true);
                }
            }
        }
        else
        {
            photonView.RPC("GetDamaged", photonView.owner, DealtDamage);
        }
    }
    void RemoveBufferedInstantiate()
    {
        Destroy(gameObject);
    }

    [PunRPC]
    void IsDead(bool Destroyed)
    {
        if (Destroyed)
        {
            if (DestroyEffect)
            {
                Instantiate(DestroyEffect, transform.position, Quaternion.identity);
            }
        }
        else
        {
            if (DespawnEffect)
            {
                Instantiate(DespawnEffect, transform.position, Quaternion.identity);
            }
        }
        // Only the authoritative client relays the call. Receivers fail the same test, so they
        // only play the effect and remove their copy.
        if ((TargetTag == "Enemy" && photonView.isMine) || (TargetTag == "Player" && PhotonNetwork.isMasterClient))
        {
            photonView.RPC("IsDead", PhotonTargets.Others, Destroyed);
        }
        RemoveBufferedInstantiate();
    }
    void AssignTeamToAll(int newTeam)
    {
        // Sends to All, so the caller runs AssignTeam too.
        photonView.RPC("AssignTeam", PhotonTargets.All, newTeam);
    }

    [PunRPC]
    void AssignTeam(int newTeam)
    {
        Team = newTeam;
        // Compares against the local player's stored team, so each client tags the object by its
        // own team. A matching team leaves the tag as it is.
        if (PlayerPrefs.GetInt("PlayerTeam") != Team)
        {
            gameObject.tag = "Enemy";
        }
    }
    void LateUpdate()
    {
        // An "Enemy"-targeting launcher stays idle until EnableIt. After energy is assigned,
        // exactly 0 energy also stops all work.
        if (TargetTag == "Enemy" && AssignedEnergy == false)
        {
            return;
        }
        if (AssignedEnergy && CurEnegy == 0)
        {
            return;
        }

        // The "ZenreLorEnemiehealthbar" preference set to 0 hides the bar. Otherwise the bar shows
        // only within 15 units of the local player and less than 5 units of height apart.
        if (TheEnergyBar && PlayerPrefs.HasKey("ZenreLorEnemiehealthbar"))
        {
            if (PlayerPrefs.GetInt("ZenreLorEnemiehealthbar") == 0)
            {
                TheEnergyBar.gameObject.SetActive(false);
            }
            else
            {
                if (PlayerScript.LocalPlayerScript && Vector3.Distance(transform.position, PlayerScript.LocalPlayerScript.transform.position) < 15)
                {
                    if (Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) < 5)
                    {
                        if (TheEnergyBar)
                        {
                            TheEnergyBar.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (TheEnergyBar)
                        {
                            TheEnergyBar.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (TheEnergyBar)
                    {
                        TheEnergyBar.gameObject.SetActive(false);
                    }
                }
            }
        }

        // The target list and firing timer are kept only on the authoritative client; other
        // clients only replay shots.
        if ((TargetTag == "Enemy" && photonView.isMine) || (TargetTag == "Player" && PhotonNetwork.isMasterClient))
        {
            for (int i = 0; i < PlayersInRange.Count; i++)
            {
                if (PlayersInRange[i] == null || PlayersInRange[i].tag == "Dead")
                {
                    // Stepping i back after a removal revisits the entry that shifted into this
                    // index.
                    PlayersInRange.RemoveAt(i);
                    i--;
                    if (PlayersInRange.Count == 0)
                    {
                        if (IsInvoking("ShootMissile"))
                        {
                            CancelInvoke("ShootMissile");
                        }
                        PlayerIsIn = false;
                    }
                }
                else
                {
                    if (PlayersInRange[i] != null)
                    {
                        // Drops entries whose tag has changed away from TargetTag, for example a
                        // player who switched sides.
                        if (PlayersInRange[i].tag != TargetTag)
                        {
                            PlayersInRange.Remove(PlayersInRange[i]);
                            i--;
                        }
                    }
                }
            }
            // With no object carrying TargetTag in the scene, firing is cancelled.
            if(GameObject.FindWithTag(TargetTag))
            {
                PlayerGather = GameObject.FindGameObjectsWithTag(TargetTag);
            
            if (PlayerGather.Length > 0)
            {
                for (int i = 0; i < PlayerGather.Length; i++)
                {
                    DistaceWithPlayer = Vector3.Distance(transform.position, PlayerGather[i].transform.position);
                    // Worked example: with MinDistance 2 and MaxDistance 20, a target at 10 is
                    // added and one at 25 is removed.
                    if (DistaceWithPlayer < MaxDistance && DistaceWithPlayer > MinDistance && PlayerGather[i].tag == TargetTag)
                    {
                        if (!PlayersInRange.Contains(PlayerGather[i]))
                        {
                            PlayersInRange.Add(PlayerGather[i]);
                        }
                    }
                    else if (PlayersInRange.Contains(PlayerGather[i]))
                    {
                        PlayersInRange.Remove(PlayerGather[i]);
                    }
                }
            }
            if (PlayersInRange.Count > 0)
            {
                // Starts the timer only if it is not running, because restarting it every frame
                // would keep resetting the delay so it never fires.
                if (!IsInvoking("ShootMissile"))
                {
                    if (AssignedEnergy)
                    {
                        InvokeRepeating("ShootMissile", Firerate, Firerate);
                    }
                    else
                    {
                        // The delay and the interval are each drawn once at start;
                        // MultipleMissleDelay 1.0 gives values between 0.9 and 1.1.
                        InvokeRepeating("ShootMissile", Random.Range(MultipleMissleDelay - 0.1f, MultipleMissleDelay + 0.1f), Random.Range(MultipleMissleDelay - 0.1f, MultipleMissleDelay + 0.1f)); 
                    }
                }
                PlayerIsIn = true;
            }
            else
            {
                if (IsInvoking("ShootMissile"))
                {
                    CancelInvoke("ShootMissile");
                }
                PlayerIsIn = false;
            }
            }
            else
            {
                if (IsInvoking("ShootMissile"))
                {
                    CancelInvoke("ShootMissile");
                }
                PlayerIsIn = false;
            }

            // A final null sweep, so firing stops if targets were destroyed during this frame.
            for (int i = 0; i < PlayersInRange.Count; i++)
            {
                if (PlayersInRange[i] == null)
                {
                    PlayersInRange.RemoveAt(i);
                    i--;
                }
            }
            if (PlayersInRange.Count == 0)
            {
                if (IsInvoking("ShootMissile"))
                {
                    CancelInvoke("ShootMissile");
                }
                PlayerIsIn = false;
            }
        }

        
    }
}
