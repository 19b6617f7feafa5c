/*
 * Runs the end of a networked dungeon. A trigger volume counts arriving root objects, and once the
 * room's player count is reached (plus one while escorting) it closes the doors and either starts
 * a room event or, a second later, spawns a boss. The master client instantiates a randomly chosen
 * boss and polls its health in CheckBoss, mirroring the bar's fill amount to other clients. When
 * the boss dies, CheckBoss kills tracked summonings and broadcasts KilledBoss, which settles the
 * exit event and schedules FinishedNet five seconds later. Shield, pillar, trap and door changes
 * travel as RPCs that RPCManager routes by this object's transform name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Exit : Photon.MonoBehaviour
{

    /// <summary>
    /// Number of distinct root objects inside the trigger, kept in step with PlayersInObj and
    /// compared against the room's player count to decide when everyone has arrived.
    /// </summary>
    int PlayersIn = 0;

    public bool EventRoom;

    public bool DisableDoorfieldInStart;

    public GameObject BossSpawner;

    public GameObject DoorField;

    public GameObject PlayerSpawner;

    public GameObject PortalExit;

    public GameObject Shield;

    public GameObject EnableObjectAfterBossDeath;

    /// <summary>
    /// Static handle assigned in Start only when the PhotonView has a nonzero view ID; if several
    /// instances qualify, the last one to start wins.
    /// </summary>
    public static Exit MyExit;

    /// <summary>
    /// BossesSpawners and BossesNames are parallel lists. SpawnBoss draws one random index and uses
    /// it in both, so they need the same length and order.
    /// </summary>
    public List<GameObject> BossesSpawners = new List<GameObject>();
    /// <summary>
    /// Root objects, found by walking up the parent chain, currently inside the trigger; this stops
    /// one player's several colliders from counting more than once.
    /// </summary>
    public List<GameObject> PlayersInObj = new List<GameObject>();
    public string BossName = string.Empty;
    public List<string> BossesNames = new List<string>();
    public List<GameObject> Summonings = new List<GameObject>();

    /// <summary>
    /// Set once a boss is spawned on the master, or requested on other clients; after that
    /// OnTriggerEnter stops counting arrivals and SpawnBoss will not instantiate another boss.
    /// </summary>
    bool BossSpawned = false;

    List<string> PlayerNicknames = new List<string>();

    /// <summary>
    /// Raised by each PillarDestroyed message; when it equals ShieldsPillars.Count the shield and
    /// traps go down, so a pillar reporting twice would drop the shield early.
    /// </summary>
    int PillarsDestroyed = 0;

    /// <summary>
    /// Counts IsReady RPCs; CheckReady waits until this equals the room's player count or its
    /// timeout passes.
    /// </summary>
    int PlayersReady = 0;

    public List<GameObject> ShieldsPillars = new List<GameObject>();

    public List<GameObject> Traps = new List<GameObject>();

    public List<GameObject> Doors = new List<GameObject>();

    /// <summary>
    /// Last fill amount broadcast by CheckBoss; SendBossHealth is sent only when the bar differs
    /// from it, so unchanged health costs no network traffic.
    /// </summary>
    private float LastSentFillAmmount;

    /// <summary>
    /// Spawned boss instance, assigned only on the master client in SpawnBoss, so boss-dependent
    /// branches do nothing on other clients.
    /// </summary>
    private GameObject Boss;

    /// <summary>
    /// Invoked by name after a delay: five seconds after KilledBoss on the master, or three seconds
    /// on the no-boss path in OnTriggerEnter.
    /// </summary>
    private void CallFinishedNet()
    {
        // This calls FinishedNet on all clients
        RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "FinishedNet"); // This calls FinishedNet on all clients
    }

    /// <summary>
    /// Runs on every client. In GameType "5" with a SpawnBoss exit event it also tells the server
    /// manager the level ended; in every case it records completion, final points for the local
    /// PlayerTeam preference, the achievement and the stat, then hides PlayerUI if it exists.
    /// </summary>
    void FinishedNet()
    {

        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && EventsController.Events.MyExitEvent == EventsController.ExitEvent.SpawnBoss)
        {
            PhotonServerManager.MyServerManager.SendMessage("EndedLevel");
        }

        PointSystem.Points.SendMessage("CompleteTheDungeon");
        PointSystem.Points.SendMessage("FinalResultsNet", PlayerPrefs.GetInt("PlayerTeam"));
        AchievementList.Achievements.UnlockAchievement("03_Dungeon");
        GameStats.AllTheStats.IncreaseStat("DunCompleted", 1);

        if(GameObject.Find("PlayerUI"))
        {
            GameObject.Find("PlayerUI").SetActive(false);
        }

    }

    public void EnableAfterDeathObject()
    {
        if (EnableObjectAfterBossDeath)
        {
            EnableObjectAfterBossDeath.SetActive(true);
        }
    }

    /// <summary>
    /// Runs as a coroutine so the networked branch can poll every 0.1 s until EventsController has
    /// chosen an exit event; the doorfield and collider changes happen only after that.
    /// </summary>
    IEnumerator Start()
    {

        if (EnableObjectAfterBossDeath)
        {
            EnableObjectAfterBossDeath.SetActive(false);
        }

        if (PortalExit)
        {
            PortalExit.SetActive(true);
        }

        // Traps start hidden and are shown later by EnableTraps. Null entries are skipped here,
        // but EnableTraps and DisableTraps index every entry, so the list should hold no nulls.
        for (int i = 0; i < Traps.Count; ++i)
        {
            if (Traps[i] != null)
            {
                Traps[i].SetActive(false);
            }
        }

        // RPCManager routes calls by transform name, so every client's exit must carry this same
        // name for the relayed RPCs to reach it.
        transform.name = "TheFinalExit";

        // A view ID of 0 means Photon has not assigned this view an ID, and such an instance skips
        // the networked setup.
        if (photonView.viewID != 0)
        {
            MyExit = GetComponent<Exit>();

            do
            {
                yield return new WaitForSeconds(0.1f);
            } while (EventsController.Events.MyExitEvent == EventsController.ExitEvent.None);

            if (DisableDoorfieldInStart)
            {
                DoorField.SetActive(false);
            }

            // Only the master keeps the trigger collider, so arrivals are counted and boss
            // spawning is decided in one place.
            if (PhotonNetwork.isNonMasterClientInRoom)
            {
                gameObject.GetComponent<SphereCollider>().enabled = false;
            }

        }

    }

    /// <summary>
    /// When the local client becomes master it re-enables the trigger that Start turned off, so
    /// arrival counting continues after the host leaves.
    /// </summary>
    void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {

        if (newMasterClient.isLocal)
        {
            gameObject.GetComponent<SphereCollider>().enabled = true;
        }

    }

    /// <summary>
    /// Received by non-master clients; shows the event bar in red and applies the fill value
    /// computed by the master's CheckBoss.
    /// </summary>
    [PunRPC]
    void SendBossHealth(float ammount)
    {
        EventsController.Events.Bar.gameObject.SetActive(true);
        EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().enabled = true;
        EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().color = Color.red;
        EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().fillAmount = ammount;
    }

    /// <summary>
    /// Master-only loop started by SpawnBoss. Every 0.05 s it sets the bar to CurHealth divided by
    /// MaxHealth and forwards the value to the other clients when it changed. The loop continues
    /// while the boss exists and either its EnemyController or its Health reports health above
    /// zero.
    /// </summary>
    IEnumerator CheckBoss()
    {
        EventsController.Events.Bar.gameObject.SetActive(true);
        EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().color = Color.red;
        EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().enabled = true;

        do
        {
            yield return new WaitForSeconds(0.05f);

            if (Boss != null)
            {
                if (Boss.GetComponent<Health>())
                {
                    EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().fillAmount = Boss.GetComponent<Health>().CurHealth / Boss.GetComponent<Health>().MaxHealth;
                }

                if (LastSentFillAmmount != EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().fillAmount)
                {
                    photonView.RPC("SendBossHealth", PhotonTargets.Others, EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().fillAmount);
                    LastSentFillAmmount = EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>().fillAmount;
                }
            }
            else
            {
                // Once the boss object is gone, clients get an empty bar, and the loop ends right
                // after because its condition needs a non-null boss.
                photonView.RPC("SendBossHealth", PhotonTargets.Others, 0.0f);
            }
        } while (Boss != null && (Boss.GetComponent<EnemyController>() && Boss.GetComponent<EnemyController>().CurHealth > 0 
            || Boss.GetComponent<Health>() && Boss.GetComponent<Health>().CurHealth > 0)); // Do until the boss is dead

        // Kill everything

        if (PhotonNetwork.isMasterClient)
        {

            // On boss death every live summoning loses its own death effect, gets a networked
            // ExplosionMagma marked LocalDamager in its place, and is told IsDead, so minions die
            // with the boss.
            for (int i = 0; i < Summonings.Count; ++i)
            {
                if(Summonings[i] != null)
                {
                    if(Summonings[i].GetComponent<Health>())
                    {
                        Summonings[i].GetComponent<Health>().DeathEffect = null;
                    }

                    if(Summonings[i].GetComponent<EnemyController>())
                    {
                        Summonings[i].GetComponent<EnemyController>().ParticleDeath = null;
                    }

                    GameObject PillarDestroyEffect;

                    PillarDestroyEffect = PhotonNetwork.Instantiate("ExplosionMagma", Summonings[i].transform.position, Quaternion.identity, 0);
                    PillarDestroyEffect.GetComponent<DealsDamage>().LocalDamager = true;

                    Summonings[i].BroadcastMessage("IsDead", SendMessageOptions.DontRequireReceiver);
                }
            }

            // KilledBoss runs on all clients and, on the master, starts the five-second finish
            // timer.
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "KilledBoss"); // This calls KilledBoss on all clients
        }

    }

    /// <summary>
    /// Forwards to the string overload on all clients, passing this PhotonView's object name as the
    /// nickname.
    /// </summary>
    void IsReady()
    {
        photonView.RPC("IsReady", PhotonTargets.All, photonView.name);
    }

    /// <summary>
    /// Every client counts the pillar, but only the master spawns the networked explosion, half a
    /// unit along the pillar's up axis, so a single effect appears for everyone.
    /// </summary>
    void PillarDestroyed(GameObject Pillar)
    {
        PillarsDestroyed++;

        if(PhotonNetwork.isMasterClient)
        {
            GameObject DestroyEffect;

            DestroyEffect = PhotonNetwork.Instantiate("ExplosionMagma", Pillar.transform.position + Pillar.transform.up * 0.5f, Quaternion.identity, 0);
            DestroyEffect.GetComponent<DealsDamage>().LocalDamager = true;
        }

        if(ShieldsPillars.Count == PillarsDestroyed)
        {

            // Sent only when Boss is set. On clients other than the master, Boss is never assigned here.
            if (Boss)
            {
                Boss.SendMessage("IsNotInvisible", SendMessageOptions.DontRequireReceiver);
                Boss.SendMessage("StopRecharging", SendMessageOptions.DontRequireReceiver);
            }

            // Relayed to all clients so every client's shield and traps go down together.
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "DisableShield");
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "DisableTraps");
        }
    }

    /// <summary>
    /// The chat message and notification go out only from the master and only when the shield was
    /// off, so repeated calls do not repeat the announcement.
    /// </summary>
    void EnableShield()
    {
        if (PhotonNetwork.isMasterClient && !Shield.activeSelf)
        {
            RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> Boss's shield is up. </color>");
            RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name, PhotonTargets.All, "ShowNotification", "Destroy the crystals to disable the shield");
            
        }

        Shield.SetActive(true);
    }

    /// <summary>
    /// Announces only on the change from active to inactive and only from the master; each client
    /// then hides its own shield.
    /// </summary>
    void DisableShield()
    {
        if (PhotonNetwork.isMasterClient && Shield.activeSelf)
        {
            RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> Boss's shield is down. He is vulnerable again </color>");
        }

        Shield.SetActive(false);
    }

    /// <summary>
    /// Non-master callers forward the request to the master. The master points each pillar's line
    /// at 0.75 units above the exit, makes the boss invisible when a pillar and a boss exist, then
    /// tells all clients to raise the shield; with no pillars nothing happens.
    /// </summary>
    [PunRPC]
    void EnablePillars()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (ShieldsPillars.Count > 0)
            {

                for (int a = 0; a < ShieldsPillars.Count; a++)
                {

                    if (ShieldsPillars[a] && ShieldsPillars[a].GetComponent<LineRenderer>() && Boss)
                    {
                        ShieldsPillars[a].GetComponent<ShieldPillar>().SetRendererPositions(transform.position + transform.up * 0.75f);
                        Boss.SendMessage("IsInvisible");
                    }
                }

                RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "EnableShield");
            }
        }
        else
        {
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.MasterClient, "EnablePillars");
        }
    }

    /// <summary>
    /// On the master this activates the traps and then relays the call to the others; a non-master
    /// receiving the relay only activates its own traps.
    /// </summary>
    [PunRPC]
    void EnableTraps()
    {
        for (int a = 0; a < Traps.Count; ++a)
        {
            Traps[a].SetActive(true);
        }

        if (PhotonNetwork.isMasterClient)
        {
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.Others, "EnableTraps");
        }
    }

    /// <summary>
    /// Only currently active traps are turned off, and for each of them the master spawns one
    /// networked explosion; traps that were already inactive produce no effect.
    /// </summary>
    [PunRPC]
    void DisableTraps()
    {
        for (int a = 0; a < Traps.Count; ++a)
        {
            if (Traps[a].activeSelf)
            {
                Traps[a].SetActive(false);

                if(PhotonNetwork.isMasterClient)
                {
                    PhotonNetwork.Instantiate("ExplosionMagma", Traps[a].transform.position, Quaternion.identity, 0);
                }
            }
        }

        if(PhotonNetwork.isMasterClient)
        {
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.Others, "DisableTraps");
        }
    }

    /// <summary>
    /// Each call that passes the nickname check raises PlayersReady, which CheckReady compares with
    /// the room's player count.
    /// </summary>
    [PunRPC]
    void IsReady(string nickname)
    {
        GetComponent<PlayerActionItem>().enabled = false;

        if (!PlayerNicknames.Contains(nickname))
        {
            PlayersReady++;
        }
    }

    /// <summary>
    /// Ends the exit event first if its requirements are met, then waits in half-second steps until
    /// every player is ready or the timeout passes, and finishes locally. With no reports the tenth
    /// step leaves TimePassed at 5, which still loops, so the wait ends after the eleventh step at
    /// 5.5 s.
    /// </summary>
    IEnumerator CheckReady()
    {
        float TimePassed = 0;

        if (EventsController.Events.CompletedExitEventRequirements())
        {
            EventsController.Events.EndExitEvent();
            LootV2.TheLootSystem.SendMessage("MainMissionReward");
        }

        do
        {

            yield return new WaitForSeconds(0.5f);

            TimePassed += 0.5f;

        } while (PlayersReady != PhotonNetwork.room.playerCount && TimePassed <= 5);

        FinishedNet();
    }

    /// <summary>
    /// While the boss is alive the summon is kept so CheckBoss can kill it later. With no boss or a
    /// dead one it is killed at once with the same explosion cleanup. On clients where Boss is
    /// unset, every summon takes this immediate-kill path.
    /// </summary>
    public void AddSummonings(GameObject summon)
    {
        if (Boss == null || (Boss != null && (Boss.GetComponent<EnemyController>() && Boss.GetComponent<EnemyController>().CurHealth <= 0
            || Boss.GetComponent<Health>() && Boss.GetComponent<Health>().CurHealth <= 0)))
        {
            if (summon.GetComponent<Health>())
            {
                summon.GetComponent<Health>().DeathEffect = null;
            }

            if (summon.GetComponent<EnemyController>())
            {
                summon.GetComponent<EnemyController>().ParticleDeath = null;
            }

            GameObject PillarDestroyEffect;

            PillarDestroyEffect = PhotonNetwork.Instantiate("ExplosionMagma", summon.transform.position, Quaternion.identity, 0);
            PillarDestroyEffect.GetComponent<DealsDamage>().LocalDamager = true;

            summon.BroadcastMessage("IsDead", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Summonings.Add(summon);
        }
    }

    /// <summary>
    /// Runs on every client and stops the dungeon countdown. In GameType "5" with a SpawnBoss event
    /// the exit event ends with the main mission reward unconditionally; otherwise that happens
    /// only if CompletedExitEventRequirements holds. Only the master schedules CallFinishedNet.
    /// </summary>
    void KilledBoss()
    {
        
        if (DoorField)
        {
        }

        DungeonStats.DunStats.GetComponent<Countdown>().StopCoundtown();

        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && EventsController.Events.MyExitEvent == EventsController.ExitEvent.SpawnBoss)
        {
            EventsController.Events.EndExitEvent();
            LootV2.TheLootSystem.SendMessage("MainMissionReward");
        }

        else if(PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && EventsController.Events.MyExitEvent != EventsController.ExitEvent.SpawnBoss)
        {
            if (EventsController.Events.CompletedExitEventRequirements())
            {
                EventsController.Events.EndExitEvent();
                LootV2.TheLootSystem.SendMessage("MainMissionReward");
            }
        }

        else if (PhotonNetwork.room.customProperties["GameType"].ToString() != "5")
        {
            if (EventsController.Events.CompletedExitEventRequirements())
            {
                EventsController.Events.EndExitEvent();
                LootV2.TheLootSystem.SendMessage("MainMissionReward");
            }
        }

        if (PhotonNetwork.isMasterClient)
        {
            Invoke("CallFinishedNet", 5.0f);
        }

       
    }

    /// <summary>
    /// Reseeds Unity's shared random generator from the truncated clock tick count each time the
    /// component is enabled, which affects the boss choice and the Chance roll.
    /// </summary>
    void OnEnable()
    {

        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    /// <summary>
    /// Non-master callers mark the boss as spawned locally and ask the master to spawn it. The
    /// master announces the fight, draws one random index into the parallel boss lists,
    /// scene-instantiates that boss, registers it, links its second UI bar to the event bar, relays
    /// SpawnBoss to the others and starts CheckBoss; BossSpawned stops a second boss.
    /// </summary>
    [PunRPC]
    void SpawnBoss()
    {

        if (PhotonNetwork.isMasterClient)
        {
            RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> Defeat the Boss to finish the Dungeon </color>");
        }

        EventsController.Events.MainEventText.text = "Defeat the Boss to finish the Dungeon";

        // Every client moves its local respawn point to PlayerSpawner.
        PlayerScript.LocalPlayerScript.SpawnPosition = PlayerSpawner;

        if (PhotonNetwork.isMasterClient)
        {

            // The integer overload excludes the upper bound, so id falls in 0 to Count - 1; an
            // empty BossesNames list makes the next line throw.
            int id = Random.Range(0, BossesNames.Count);

            BossName = BossesNames[id];

            BossSpawner = BossesSpawners[id];


            if (BossName != string.Empty && BossSpawner && !BossSpawned)
            {
                Boss = PhotonNetwork.InstantiateSceneObject(BossName, BossSpawner.transform.position, Quaternion.identity, 0, null);

                // The display name is the boss name without its first seven characters; a name
                // shorter than seven characters would throw.
                Boss.SendMessage("ChangeEnemyName", BossName.Substring(7));

                DungeonStats.DunStats.gameObject.GetComponent<EnemiesSpawnController>().AddEnemy(Boss);

                BossSpawned = true;

                if (Boss.GetComponent<EnemyController>())
                {
                    Boss.GetComponent<EnemyController>().SecondUIBar = EventsController.Events.Bar.GetComponent<UnityEngine.UI.Image>();
                }

                RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.Others, "SpawnBoss");

                StartCoroutine("CheckBoss");
            }
        }
        else
        {
            BossSpawned = true;
            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.MasterClient, "SpawnBoss");
        }

    }

    /// <summary>
    /// Runs on all clients. Each door is activated and sent CloseDoor, and DoorField is activated
    /// everywhere, but only the master sends it CloseDoor.
    /// </summary>
    void EnableDoorField()
    {

        for (int a = 0; a < Doors.Count; a++)
        {
            Doors[a].SetActive(true);
            Doors[a].SendMessage("CloseDoor", SendMessageOptions.DontRequireReceiver);
        }

        if (DoorField)
        {
            DoorField.SetActive(true);

            if (PhotonNetwork.isMasterClient)
            {
                DoorField.SendMessage("CloseDoor", SendMessageOptions.DontRequireReceiver);
            }
        }
        
    }

    private string ItemName;

    private string ItemType;

    private string ItemIcon;
    /// <summary>
    /// Set after the first qualifying arrival in a non-SpawnBoss event, so the door, event or boss
    /// decision is made once.
    /// </summary>
    private bool madeChoice = false;

    void OnTriggerEnter(Collider other)
    {
        // In GameType "5" the exit does nothing unless MainExpsEndless has entries and Count + 1
        // is a multiple of SurvivalBossNum. With SurvivalBossNum 3, counts 2 and 5 pass, while 0,
        // 1, 3 and 4 return; a SurvivalBossNum of 0 would throw.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && ((PointSystem.Points.MainExpsEndless.Count + 1) % DungeonStats.DunStats.SurvivalBossNum != 0 || PointSystem.Points.MainExpsEndless.Count == 0))
        {
            return;
        }
        GameObject col = other.gameObject;

        // Climbs to the root so colliders on child objects count as their owning player, vehicle
        // or follower.
        while (col.transform.parent != null)
        {
            col = col.transform.parent.gameObject;
        }

        if (col.GetComponent<PlayerScript>() || col.GetComponent<VehicleScript>() || col.GetComponent<Follower>())
        {

            // Once a boss is spawned, new arrivals are no longer counted.
            if (!PlayersInObj.Contains(col) && !BossSpawned)
            {
                PlayersIn++;
                PlayersInObj.Add(col);

                if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain)   // If the players needs to escort an NPC
                {
                    // The escorted NPC counts as one extra entrant, so a room of 3 players needs
                    // PlayersIn to reach 4.
                    if (PlayersIn >= PhotonNetwork.room.playerCount + 1)     // Everyone arrived with the NPC
                    {
                        if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.SpawnBoss)
                        {
                            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "EnableDoorField");

                            Invoke("SpawnBoss", 1.0f);
                        }
                        else if(!madeChoice)
                        {
                            int Chance = Random.Range(0, 100);

                            if(Chance < 100)
                            {
                                RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "EnableDoorField");

                                // Event rooms hand control to the parent's StartEvent, sent only
                                // by the master, instead of spawning a boss.
                                if (EventRoom)
                                {
                                    if (PhotonNetwork.isMasterClient)
                                    {
                                        transform.parent.SendMessage("StartEvent", SendMessageOptions.DontRequireReceiver);
                                    }
                                }
                                else
                                {
                                    Invoke("SpawnBoss", 1.0f);
                                }
                            }
                            else
                            {
                                DungeonStats.DunStats.gameObject.GetComponent<Countdown>().StopCoundtown();

                                if (EventsController.Events.CompletedExitEventRequirements())
                                {
                                    EventsController.Events.EndExitEvent();
                                    LootV2.TheLootSystem.SendMessage("MainMissionReward");
                                }

                                Invoke("CallFinishedNet", 3.0f);
                                BossSpawned = true;
                            }

                            

                            madeChoice = true;
                        }
                    }
                }
                else if (PlayersIn >= PhotonNetwork.room.playerCount)
                {

                    
                    // A SpawnBoss exit event does not consult madeChoice: it closes the room on
                    // all clients and spawns the boss one second later.
                    if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.SpawnBoss)
                    {
                        RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "EnableDoorField");

                        Invoke("SpawnBoss", 1.0f);
                    }
                    else if(!madeChoice)
                    {

                        int Chance = Random.Range(0, 100);

                        if (Chance < 100)
                        {
                            RPCManager.RPCS.AddRPC(this.transform.name, PhotonTargets.All, "EnableDoorField");

                            if (EventRoom)
                            {
                                if (PhotonNetwork.isMasterClient)
                                {
                                    transform.parent.SendMessage("StartEvent", SendMessageOptions.DontRequireReceiver);
                                }
                            }
                            else
                            {
                                Invoke("SpawnBoss", 1.0f);
                            }
                        }
                        else
                        {
                            DungeonStats.DunStats.gameObject.GetComponent<Countdown>().StopCoundtown();

                            if (EventsController.Events.CompletedExitEventRequirements())
                            {
                                EventsController.Events.EndExitEvent();
                                LootV2.TheLootSystem.SendMessage("MainMissionReward");
                            }

                            Invoke("CallFinishedNet", 3.0f);
                        }

                        madeChoice = true;
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving is recognised only for roots tagged Player, so PlayersIn falls only for those
    /// objects.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        GameObject col = other.gameObject;

        while (col.transform.parent != null)
        {
            col = col.transform.parent.gameObject;
        }

        if (col.tag == "Player")
        {

            if (PlayersInObj.Contains(col.gameObject))
            {
                PlayersIn--;
                PlayersInObj.Remove(col.gameObject);
            }
        }
    }

}
