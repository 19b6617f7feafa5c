/*
 * Runs a networked protect event: the objects in ThingsToProtect must survive while a countdown
 * runs and waves of enemies appear at Spawners. Start deactivates and hides every spawner and
 * gives each protected object with a Health component a floating health bar. StartEvent reaches
 * every client, but only the master client runs the countdown and the DisableSpawner loop and
 * relays the start to the others. While the event runs, Update advances waves from TimeRemained,
 * restarts the repeating SpawnEnemies call and watches the protected objects. Losing them all ends
 * the event as failed, while the countdown reaching zero kills the tracked enemies and schedules
 * the exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProtectEventBase : Photon.MonoBehaviour {

    //Controll if the event started
    bool EventStarted = false, EventFinished = false;

    /// <summary>
    /// The things that we need to protect
    /// </summary>
    public List<GameObject> ThingsToProtect = new List<GameObject>();

    /// <summary>
    /// The time to protect what we want
    /// </summary>
    public int EventTime = 30;
    /// <summary>
    /// Seconds left, reset from EventTime when the countdown starts. Update compares it with the
    /// wave limits, and on a client that never runs the countdown it keeps its initial 30.
    /// </summary>
    int TimeRemained = 30;

    /// <summary>
    /// All the spawners
    /// </summary>
    public List<GameObject> Spawners = new List<GameObject>();
    /// <summary>
    /// Random subset of Spawners chosen in Update each time spawning restarts. SpawnEnemies picks
    /// only from this list.
    /// </summary>
    List<GameObject> SpawnersUsing = new List<GameObject>();

    /// <summary>
    /// Resource paths passed to PhotonNetwork.Instantiate, index-aligned with EnemiesWave.
    /// </summary>
    public List<string> EnemiesPath = new List<string>();

    /// <summary>
    /// These values contains the order for the wave and the time remained to start the next wave
    /// </summary>
    public List<int> EnemiesWave = new List<int>();
    /// <summary>
    /// Entry k-1 holds the TimeRemained at or below which wave k moves to k+1. Update stops
    /// advancing once currentWave reaches the list's Count, so with limits {20, 10} the event only
    /// reaches wave 2.
    /// </summary>
    public List<int> EnemiesWaveTimeRemainedLimit = new List<int>();
    /// <summary>
    /// One-based wave number. The enemy at index i may spawn only while EnemiesWave[i] &lt;
    /// currentWave, so wave 1 allows entries tagged 0 and wave 2 adds those tagged 1.
    /// </summary>
    int currentWave;

    /// <summary>
    /// Controll the spawn limits
    /// </summary>
    public int[] maxEnemiesOut;

    /// <summary>
    /// Controll the enemies spawn time
    /// </summary>
    public float SpawnDelay = 0.1f, SpawnRepeatDelay = 0.1f;

    /// <summary>
    /// The enemies that we have out
    /// </summary>
    List<GameObject> EnemiesOut = new List<GameObject>();

    void Start()
    {
        //Disable all the spawners
        for(int i  = 0; i < Spawners.Count; i++)
        {
            if (Spawners[i] != null)
             Spawners[i].SetActive(false);
            else
            {
                // Stepping i back after removing a null spawner keeps the element that slid into
                // slot i from being skipped.
                Spawners.RemoveAt(i);
                i--;
            }
        }

        //Assign the exit event to make the game can exit later.
        //Check if is a local event
        if (photonView.viewID != 0)
            EventsController.Events.AssignExitEvent(EventsController.ExitEvent.ProtectBase);
        
        //Hide the collider and the renderer of all the spawners
        for(int i = 0; i < Spawners.Count; i++)
        {
            //Check if have the box collider
            if(Spawners[i].GetComponent<BoxCollider>())
            //Disable the box collider
                Spawners[i].GetComponent<BoxCollider>().enabled = false;
              
            if(Spawners[i].GetComponent<MeshRenderer>())
            //Disable the mesh renderer
                Spawners[i].GetComponent<MeshRenderer>().enabled = false;
        }

        //This for creates a health bar for each thing to protect
        for (int i = 0; i < ThingsToProtect.Count;i++ )
        {
            //Check if the things to protect have the health script who we use to controll the life this thing
            if(ThingsToProtect[i].GetComponent<Health>())
            {//if have, create a energy bar on with the throne health
                // The scene must contain objects named EnemiesHealthBars and Main Camera, because
                // a failed Find throws in the lines below.
                GameObject Bar = GameObject.Instantiate(Resources.Load("HealthBars/Bar2"), new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;

                //Assign the bar to the uiCamera canvas
                Bar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform, false);

                //Add the controll script to disable when the parent is disabled
                Bar.AddComponent<CheckParentBars>();
                // CheckParentBars gets the protected object as ParentObj, and
                // EnergyBarFollowObject tracks the same object through Main Camera.
                Bar.GetComponent<CheckParentBars>().ParentObj = ThingsToProtect[i].transform.gameObject;

                //Assign to the energy bar controller the protect object and the camera who rendeer the ui
                Bar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = ThingsToProtect[i].transform.gameObject;
                Bar.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
                // The label shows current and maximum values, for example 40/100.
                Bar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().labelFormat = "{cur}/{max}";

                //Assigne to the health the new UIBar
                ThingsToProtect[i].GetComponent<Health>().UIBar = Bar.GetComponent<EnergyBar>();
            }
        }
    }

    /// <summary>
    /// Count down the event time and share it with the other clients
    /// </summary>
    IEnumerator StartCountDown()
    {
        // Starting from EventTime lets OnMasterClientSwitched resume a countdown by first writing
        // the remaining seconds into EventTime.
        TimeRemained = EventTime;
        //Enable the count down text
        DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.gameObject.SetActive(true);

            //String that uses to contain the time remained in the format min:secs
            string Time = string.Empty;

                // Formats TimeRemained as minutes:seconds, padding seconds but not minutes: 75
                // gives 1:15 and 5 gives 00:05. As a do-while, it runs at least once even when
                // EventTime is 0 or less.
                do
                {
                    //if is min > 0
                    if (TimeRemained >= 60)
                    {
                        Time = (TimeRemained / 60) + ":";
                    }
                    else
                        Time = "00:";

                    //Controll the seconds
                    int Secs = TimeRemained - ((TimeRemained / 60) * 60);
                    if (Secs < 10)
                    {
                        Time += "0" + Secs.ToString();
                    }
                    else
                        Time += Secs.ToString();

                    // The text is set locally and sent only to Others, since this client already
                    // shows it.
                    DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.text = Time;
                    //Set the countdown text onm the network
                    RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name, PhotonTargets.Others, "SendCountDown", DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.text);

                    // Update the event timer on the interface
                    yield return new WaitForSeconds(1f);

                    // Subtract a second
                    TimeRemained--;
                } while (TimeRemained > 0);

            // The closing 00:00 goes to All, so without a connection it still reaches the local
            // DungeonStats through RPCManager's offline path.
            RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name, PhotonTargets.All, "SendCountDown", "00:00");

            //When the time is over, kill all the enemies out
            EventFinished = true;
            // EventFinished is set before this loop so SpawnEnemies adds no more enemies.
            // Destroyed entries are skipped.
            for(int i = 0; i < EnemiesOut.Count; i++)
            {
                if(EnemiesOut[i] != null)
                    EnemiesOut[i].SendMessage("IsDead", SendMessageOptions.DontRequireReceiver);
            }
        
        //Add a exit event gone to allow the game finsih the dungeon
        EventsController.Events.AddExitEventGone();
        // Exit.MyExit runs CallFinishedNet three seconds later through Invoke by name.
        Exit.MyExit.Invoke("CallFinishedNet", 3.0f);
    }

    /// <summary>
    /// If the master client before change the client is fighting, the new master client will start the count down
    /// </summary>
    //To get the player seconds that left
    void OnMasterClientSwitched(PhotonPlayer player)
    {
        //Check if I'm the new master client
        if(player.isLocal && EventStarted)
        {
            //Check if the coundown text on the game is active
                if (DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.enabled)
                {
                    //Get the min and secs on the interface
                    string[] textCopy = DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.text.Split(':');
                    // Parses the displayed text back into seconds: 1:15 gives 75 and 00:05 gives
                    // 5. Text without a colon-separated pair of numbers makes the index or
                    // int.Parse throw.
                    int minCopy = int.Parse(textCopy[0]);

                    //Convert the secs
                    int secCopy = int.Parse(textCopy[1]);

                    //Get the secs
                    EventTime = minCopy * 60 + secCopy;

                    // StopCoroutine by name stops only coroutines started by name, which is why
                    // the countdown is always started with the string overload.
                    StopCoroutine("StartCountDown");
                    StartCoroutine("StartCountDown");
                }
            //Else
                else
                {//Try find a count down
                    // Without an enabled countdown label, the new master polls CheckEnemies every
                    // second until EventFinished is set.
                    InvokeRepeating("CheckEnemies", 0, 1.0f);
                }
        }
    }

      /// <summary>
      /// Runs on every client through the FinishedEvent RPC the master sends when all protected
      /// objects are lost. It hides the countdown, clears its text everywhere and sends the local
      /// PlayerTeam preference (0 if unset) to PointSystem's FinalResultsNet.
      /// </summary>
      void FinishedEvent()
    {
        EventFinished = true;

        //Disable the count down
        DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.gameObject.SetActive(false);
        RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name, PhotonTargets.All, "SendCountDown", string.Empty);

        PointSystem.Points.SendMessage("FinalResultsNet", PlayerPrefs.GetInt("PlayerTeam"));
    }

    /// <summary>
    /// If here is the local client in the online game, this game will be checked again if another player disconnect,
    /// this control is to check again if the client doesnt kill all enemies that count
    /// </summary>
    void CheckEnemies()
    {
        // Once EventFinished is set, this schedules the exit once and cancels its own repeat, so
        // AddExitEventGone is not called again.
        if(EventFinished)
        {
            //Add a exit event gone to allow the client exit from the dungeon
            EventsController.Events.AddExitEventGone();
            Exit.MyExit.Invoke("CallFinishedNet", 3.0f);
            CancelInvoke("CheckEnemies");
        }
    }

    /// <summary>
    /// Start the enemies spawn and the count down
    /// </summary>
    void StartEvent()
    {
        // Every client runs this. Only a master that has not yet started the event launches the
        // countdown and DisableSpawner and relays StartEvent to Others, whose copies skip that
        // block because they are not master.
        currentWave = 1;

        //Enable the countdoen text
        DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.gameObject.SetActive(true);

        if (PhotonNetwork.isMasterClient && EventStarted == false)
        {
            //Check if the game is firstly time play this
            StartCoroutine("StartCountDown");

            //Starte the disable spawn
            StartCoroutine("DisableSpawner");

            // Relayed by transform.name, so this object's name must be unique and identical on all
            // clients.
            RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "StartEvent");
        }

        for(int i = 0; i < ThingsToProtect.Count; i++)
        {
            if(ThingsToProtect[i] != null)
                ThingsToProtect[i].tag = "Player";
        }

        // EventStarted is set last, after the master check, so the master's first call still
        // enters the block above.
        EventFinished = false;

        //Controll if the event started
        EventStarted = true;
    }

     void OnEnable()
    {
        // Seeds Unity's shared Random from the clock ticks cast to int, so spawner and enemy picks
        // differ between runs.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }
    
    //Spawn the enemies
    void SpawnEnemies()
    {
        // Drops destroyed enemies, stepping i back after each removal, so the cap below counts
        // live enemies only.
        for (int i = 0; i < EnemiesOut.Count; i++)
        {
            if (EnemiesOut[i] == null)
            {
                EnemiesOut.RemoveAt(i);
                i--;
            }
        }
        //Check if the game is over
        if (!EventFinished && PhotonNetwork.room != null && EnemiesOut.Count < maxEnemiesOut[PhotonNetwork.room.playerCount-1] && PhotonNetwork.isMasterClient)
        {
            //Get the random spanwer
            int Spawner = UnityEngine.Random.Range(0, SpawnersUsing.Count);

            //Get the random enemy
            int Enemy = UnityEngine.Random.Range(0, EnemiesWave.Count);

            //No enemy available for the current wave
            if (!EnemiesWave.Exists(w => w < currentWave))
                return;

            // Redraws until it lands on an enemy whose EnemiesWave value is below currentWave.
            while(EnemiesWave[Enemy] >= currentWave)
            {
                Enemy = UnityEngine.Random.Range(0, EnemiesWave.Count);
            }

            // Sends the spawner's index in Spawners, not in SpawnersUsing, so Spawners must keep
            // the same order on all clients. The spawner is reactivated before the enemy appears
            // at its position.
            RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "EnableSpawn", Spawners.IndexOf(SpawnersUsing[Spawner]));

            GameObject spawned = PhotonNetwork.Instantiate(EnemiesPath[Enemy],
                SpawnersUsing[Spawner].transform.position, Quaternion.identity, 0);

            // Multiplies the new enemy's VisionDistance by 10.
            spawned.GetComponent<EnemyController>().VisionDistance = spawned.GetComponent<EnemyController>().VisionDistance * 10;

            // Tracked so the cap above counts it and the countdown's end can kill it.
            EnemiesOut.Add(spawned);

            //Add the enemy stats
            EnemiesStatsController.EnemiesStats.AssignStats(spawned);

            //Send the info to the other clients
            StartCoroutine("AddEnemy",spawned);

            // DungeonStats also receives the spawned enemy through a local AddEnemy message.
            DungeonStats.DunStats.gameObject.SendMessage("AddEnemy", spawned);
        }
    }

    //Disable each second a spawner
    IEnumerator DisableSpawner()
    {
        // Every second this picks one active spawner at random and deactivates it on all clients,
        // so spawners reactivated by SpawnEnemies stay active only briefly. The loop has no exit
        // and ends only when the coroutine is stopped or the object is disabled.
        int randomSpanwer = 0;
        List<int> ActiveSpanwers = new List<int>();
        while (true)
        {
            yield return new WaitForSeconds(1f);
            ActiveSpanwers = new List<int>();
            for (int i = 0; i < Spawners.Count;i++ )
            {
                if (Spawners[i].active == true)
                    ActiveSpanwers.Add(i);
            }

            if (ActiveSpanwers.Count > 0)
            {
                randomSpanwer = UnityEngine.Random.Range(0, ActiveSpanwers.Count);
                    RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DisableSpawn", ActiveSpanwers[randomSpanwer]);
            }
        }
    }

    /// <summary>
    /// Disable a spawner to close the possibilities to spawn a enemy
    /// </summary>
    /// <param name="spawnId">The spawn id</param>
    void DisableSpawn(int spawnId)
    {
        // The index refers to Spawners as compacted in Start; all clients must agree on that
        // order.
        Spawners[spawnId].SetActive(false);
    }

    /// <summary>
    /// Enable a spawner to open the possibilities to spawn a enemy
    /// </summary>
    /// <param name="spawnId">The spawn id</param>
    void EnableSpawn(int spawnId)
    {
        Spawners[spawnId].SetActive(true);
    }

    /// <summary>
    /// Add all enemies and controll to kill the enemies of the event
    /// </summary>
    /// <param name="Enemy">the enemy who will be everytime you need to kill all enemies</param>
    IEnumerator AddEnemy(GameObject Enemy)
    {
        //Wait a little bit for the enemy get spawned and named on all clients
        yield return new WaitForSeconds(0.25f);
        // The name is sent after 0.25 s, and AddEnemyAtNet finds the enemy on the other clients by
        // that name.
        RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.Others, "AddEnemyAtNet", Enemy.name);
    }

    /// <summary>
    /// Add the enemy at the online client
    /// </summary>
    /// <param name="EnemyName">The enemy who will be everytime you need to kill all enemies</param>
    void AddEnemyAtNet(string EnemyName)
    {
        //Check if the enemy is spawned
        if (GameObject.Find(EnemyName))
        {
            // GameObject.Find returns one active object with the name, so enemies sharing a name
            // resolve to the same object.
            GameObject Enemy = GameObject.Find(EnemyName);
            //It will be everytime you need to kill all enemies
            EnemiesOut.Add(Enemy);
        }
    }

    //Check if the countdown has finished
    void Update()
    {
        if (!EventStarted)
            return;

        // Advancing the wave cancels the repeating spawn so the block below restarts it with a
        // fresh spawner subset. The currentWave < Count test keeps the index inside the limit
        // list.
        if (currentWave < EnemiesWaveTimeRemainedLimit.Count && TimeRemained <= EnemiesWaveTimeRemainedLimit[currentWave-1])
        {
            currentWave++;
            //Check if is invoking the spawner
            if(IsInvoking("SpawnEnemies"))
            {
                CancelInvoke("SpawnEnemies");
            }
        }
        //Controll the enemies spawn
        if (!EventFinished && PhotonNetwork.isMasterClient && !IsInvoking("SpawnEnemies"))
        {
            // Picks Mathf.Min(10, Spawners.Count) distinct spawners by redrawing duplicates;
            // capping at Spawners.Count lets the redraw loop always finish.
            SpawnersUsing = new List<GameObject>();
            //For beacause we will have max 10 spawners
            for(int i = 0; i < Mathf.Min(10,Spawners.Count); i++)
            {
                //Get a random spawner
                GameObject Spawn = null;
                while (Spawn == null)
                {
                    Spawn = Spawners[UnityEngine.Random.Range(0, Spawners.Count)];
                    if (SpawnersUsing.Contains(Spawn))
                        Spawn = null;
                }

                SpawnersUsing.Add(Spawn);
            }
            // This block runs whenever SpawnEnemies is not being invoked, so spawning starts on
            // the master's first Update after the event begins and restarts after every wave
            // change.
            InvokeRepeating("SpawnEnemies", SpawnDelay, SpawnRepeatDelay);
        }

        //Controll each things to protect there life
        for (int i = 0; i < ThingsToProtect.Count;i++ )
        {
            // A protected object counts as lost once destroyed or when its Health reads exactly 0.
            // Stepping i back keeps the next element from being skipped.
            if(ThingsToProtect[i] == null || (ThingsToProtect[i].GetComponent<Health>() && ThingsToProtect[i].GetComponent<Health>().CurHealth == 0))
            {
                ThingsToProtect.RemoveAt(i);
                i--;
                // Every client stops spawning and its countdown locally. Only the master
                // broadcasts the cleared countdown, FailedExitEvent and FinishedEvent.
                if (ThingsToProtect.Count == 0)
                {
                    if (IsInvoking("SpawnEnemies"))
                    {
                        CancelInvoke("SpawnEnemies");
                    }

                    StopCoroutine("StartCountDown");

                    //Check if is the master client and call the failed exit event to not allow any player exit of the dungeon
                    if (PhotonNetwork.isMasterClient)
                    {
                        RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name, PhotonTargets.All, "SendCountDown", string.Empty);
                        RPCManager.RPCS.AddRPC(EventsController.Events.gameObject.name, PhotonTargets.All, "FailedExitEvent");
                        RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "FinishedEvent");
                    }
                }
            }
        }
    }
}
