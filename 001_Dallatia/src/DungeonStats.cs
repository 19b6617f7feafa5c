/*
 * Builds a random dungeon on the Photon master client from prefab pieces loaded out of Resources.
 * It then re-creates the finished layout as networked scene objects and spawns the local character
 * into it, tracking teammates and PvP enemies in parallel lists with matching UI slots. Load or
 * LoadAndGen fills the prefab arrays for one category folder. Generate places an entrance and
 * broadcasts CreateCollidor to it; later pieces are registered through AddRoom, AddEventRoom,
 * AddCollidor and the AddPart coroutine, which checks each piece and broadcasts its next step.
 * CheckingBuilding restarts Generate whenever the part count stalls, CheckThemAll validates every
 * part once no dead ends are pending, and MakeItAtNet swaps each local piece for a network copy
 * before ChangeSizeWithDelay sets LevelReady. CharacterSpawn and CharacterSpawnPvp wait for
 * LevelReady, then create the character and announce it through the AddPlayer RPCs.
 */
using Pathfinding;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Creates the surviving dungeon and manages all his parts.
/// </summary>
public class DungeonStats : Photon.MonoBehaviour {

    #region definitions

	/// <summary>
	/// The dungeon parts.
	/// The generator add in this List all the rooms and dungeons
	/// that he spawns.
	/// </summary>
	public List<GameObject> _DungeonParts
        = new List<GameObject>();

	/// <summary>
	/// This determines if the Generator go and spawn a player or not.
	/// </summary>
	public bool SpawnPlayer = true;

    /*~~~~~~~~~~Categories for the dungeon~~~~~~~~*/

	/// <summary>
	/// The category of dungeon identifier.
	/// </summary>
	public int CategoryOfDungeonId = 1;

	/// <summary>
	/// This keeps track of the previous id of the previous category of the dungeon.
	/// </summary>
	public int PrevCategoryOfDungeonId = 1;
	/// <summary>
	/// The amount of dungeon categories.
	/// </summary>
	public int DungeonCategories = 2;
	/// <summary>
	/// The dungeon categories name.
	/// </summary>
	public List<string> DungeonCategoriesName = new List<string>();
	/// <summary>
	/// The guild categories name.
	/// </summary>
	public List<string> GuildCategoriesName = new List<string>();

	/// <summary>
	/// The resources folder of the loaded category.
	/// </summary>
	private string CategoryFileName;


	/*~~~~~~~~~~~~~~~~~~~~~~Dungeon Prefabs Properties~~~~~~~~~~~~~~~~~~~~~~~~*/
	/// <summary>
	/// The prefabs for each kind of corridor, room, corner
	/// and ending that can be used in a generate.
	/// </summary>
    public UnityEngine.Object[] Beginings, Endings, Deadends, Collidors, CornersLeft, CornersRight, MultibleCorners, Rooms, EventRooms, SecretRooms, EndingsEndless;

	/*~~~~~~~~~~~The Current prefab stats on the generate~~~~~~~~*/

	/// <summary>
	/// The maximum amount of Dungeon rooms to generate.
	/// </summary>
	public int NumOfRooms = 2;

	/// <summary>
	/// The current amount of dungeon rooms generated.
	/// </summary>
	public int CurNumOfRooms;

	/// <summary>
	/// The current amount of collidors generated from point A to point B.
	/// </summary>
	public int CurNumOfCollidors;

	/// <summary>
	/// The current amount of event rooms generated from point A to point B.
	/// </summary>
	public int CurNumOfEventRooms;

	/// <summary>
	/// The minimum amount of collidors needed to reach for go on in the generate.
	/// </summary>
	public int MinNumOfCollidors = 10;

	/// <summary>
	/// This is for tell how much event rooms can happen.
	/// </summary>
	public int NumOfEventRooms;

	/*~~~~~~~~~~~Condition Boolean when generating in events if i can take another Previous Prefabs~~~~~~*/
	/// <summary>
	/// When a part fails its check, stop there instead of
	/// restarting the generate.
	/// </summary>
	public bool StopAtProblem;

	/// <summary>
	/// Used for ending the generating
	/// </summary>
	private bool Ended;

	/// <summary>
	/// Chain flags for the last placed piece. previousRoom is set by AddRoom and AddEventRoom,
	/// cleared by AddCollidor and forced true at the start of Generate. The three corner flags are
	/// written only through their Was...Cornner setters or reset by Generate.
	/// </summary>
	private bool previousRoom;
	private bool previousCorner;
	private bool PreviousLeftCorner;
	private bool PreviousRightCorner;



	/// <summary>
	/// The amount of dead ends that are still being spawned.
	/// </summary>
	public int NumOfDeadendsGoing;

    /// <summary>
    /// Pieces that branch off the main path: ExtrasRooms holds dead-end rooms from AddDeadendRoom
    /// and ExtrasParts holds side pieces from AddExtraPart. Both are rebuilt empty in Generate,
    /// validated in CheckThemAll, swapped for network copies in MakeItAtNet and destroyed by
    /// DestroyLevel.
    /// </summary>
    private List<GameObject> ExtrasRooms = new List<GameObject>();
    private List<GameObject> ExtrasParts = new List<GameObject>();
    /// <summary>
    /// Wait before each AddPart registers its piece. Restarts after a failed check wait delaytime +
    /// 1, about 1.0001 seconds.
    /// </summary>
    private float delaytime = 0.0001f;
    /// <summary>
    /// Gate for AddPart. While a restart is pending it is false, so any AddPart that finishes its
    /// wait in that window drops its piece instead of adding it to the new _DungeonParts.
    /// </summary>
    private bool CanPut = true;

    public bool RenameParts;
    /// <summary>
    /// Corridor pieces placed since the last room. AddRoom and AddEventRoom reset it, and AddPart
    /// raises it while IsCollidor is set. Once it is above 4, AddPart may ask for a room.
    /// </summary>
    private int ContinuousCollidors = 0;
    /// <summary>
    /// Set by AddCollidor and cleared by AddRoom and AddEventRoom. It tells AddPart whether the
    /// piece it registers counts toward ContinuousCollidors.
    /// </summary>
    private bool IsCollidor;
    private int tries;
    /// <summary>
    /// Build time in seconds, advanced by 0.1 per CountdownLevelCreation call. The repeating invoke
    /// runs from Generate until a spawn coroutine on the master cancels it.
    /// </summary>
    private float Secs;
    private int triesGenerate;

	/// <summary>
	/// The survival boss number.
	/// In survival mode a dungeon whose number is divisible for this ends right away.
	/// </summary>
	public int SurvivalBossNum = 5;
    /// <summary>
    /// Ids already handed out by RetRoomId and RetEventRoomId. Generate replaces both with empty
    /// lists, so ids are unique within one layout only.
    /// </summary>
    private List<int> RoomsIdsGenerated = new List<int>();
    private List<int> EventRoomsIdsGenerated = new List<int>();

	/// <summary>
	/// Determines if the generate can go on or not.
	/// </summary>
	private bool _CanGenerate = true;

    /// <summary>
    /// Network copy of the first part that MakeItAtNet finds a prefab for. Generate always adds the
    /// entrance as the first part.
    /// </summary>
    public UnityEngine.GameObject Entrance;
    /// <summary>
    /// Makes MakeItAtNet send StartGame to _Server only once per level. CharacterSpawn clears it at
    /// its end.
    /// </summary>
    private bool Send;
    /// <summary>
    /// Set true by MakeItAtNet once LevelMade holds, and cleared when CheckingBuilding restarts.
    /// While true, CheckingBuilding tolerates 80 stalled samples instead of 40, and CheckThemAll
    /// restarts MakeItAtNet after a clean check.
    /// </summary>
    private bool Started;
    private List<GameObject> AllSecretRooms = new List<GameObject>();
    /// <summary>
    /// Value sent with every ChangeSize RPC.
    /// </summary>
    public float ScaleUp = 2;
    /// <summary>
    /// Static handle assigned in Awake. Each Awake overwrites it, so the instance that woke last is
    /// the one reached through it.
    /// </summary>
    public static DungeonStats DunStats;
    /// <summary>
    /// Teammate records kept as parallel lists: Players, PlayersName, PlayersPhoton, PlayersLvl,
    /// PlayersOff1 to PlayersOff4 and GuildNames share one index, and PUIs uses the same index. The
    /// local player is inserted at index 0. Every removal must touch all of them at the same index,
    /// or later entries fall out of step.
    /// </summary>
    public List<GameObject> Players = new List<GameObject>();
    /// <summary>
    /// PvP opponent records aligned by index: EnemyPlayers, PlayersNamePVP, PlayersNamePVPGuild and
    /// PlayersPvpPhoton, each shown in EnemyUIs at the same index.
    /// </summary>
    public List<GameObject> EnemyPlayers = new List<GameObject>();
    public List<PhotonPlayer> PlayersPhoton = new List<PhotonPlayer>();
    public List<PhotonPlayer> PlayersPvpPhoton = new List<PhotonPlayer>();
    public List<string> PlayersName = new List<string>();
    public List<string> PlayersNamePVP = new List<string>();
    public List<string> PlayersNamePVPGuild = new List<string>();
    public List<string> PlayersLvl = new List<string>();
    public List<string> PlayersOff1 = new List<string>();
    public List<string> PlayersOff2 = new List<string>();
    public List<string> PlayersOff3 = new List<string>();
    public List<string> PlayersOff4 = new List<string>();
    public List<string> GuildNames = new List<string>();
    /// <summary>
    /// Found by name in Awake and hidden when it exists.
    /// </summary>
    public GameObject MyDeathPanel;
    public bool itIsScifi;
    /// <summary>
    /// Replaced with a one-element list holding MainCamera each time a character spawns.
    /// </summary>
    private List<GameObject> Cameras = new List<GameObject>();
    /// <summary>
    /// Turned on by ChangeSizeWithDelay on every client when the level is finished.
    /// </summary>
    public GameObject Batch;
    public GameObject Floors;
    public GameObject CharacterPrefab;
    /// <summary>
    /// Teammate UI panels, with slot 0 for the local player. Start hides every slot from
    /// Players.Count up to index 3, so at least four panels are needed.
    /// </summary>
    public GameObject[] PUIs;
    public GameObject[] EnemyUIs;
    /// <summary>
    /// Next PUIs slot for a remote teammate. It starts at 1 because slot 0 belongs to the local
    /// player, and RemovePlayer lowers it when a remote teammate leaves.
    /// </summary>
    private int id = 1;
    /// <summary>
    /// Next EnemyUIs slot. AddPvpPlayer raises it and RemovePlayerPvp lowers it.
    /// </summary>
    private int EnemyId;
    /// <summary>
    /// Set by ChangeSizeWithDelay, or by CharacterSpawn for the Protect event. CheckingBuilding
    /// runs until it is true, and Spectator and CharacterSpawn wait for it. Generate clears it for
    /// GameType "5".
    /// </summary>
    public bool LevelReady;
    /// <summary>
    /// Spawner chosen by CharacterSpawnPvp. RespawnPlayer moves the player back above it.
    /// </summary>
    private GameObject Base;
    public GameObject Radar;
    /// <summary>
    /// Opened by CharacterSpawn and closed from FixedUpdate when B is pressed.
    /// </summary>
    public GameObject MissionMenu;

	#endregion

	#region
	/// <summary>
	/// Registers this instance as DunStats, then hides the death panel and every teammate and enemy
	/// UI slot before any player is added. The add and remove player RPCs turn each slot on again.
	/// </summary>
	private void Awake()
    {
        DunStats = this;
        MyDeathPanel = GameObject.Find( "DeathPanel" );

        if( MyDeathPanel )
        {
            MyDeathPanel.SetActive( false );
        }

        for (int i = 0; i < PUIs.Length; i++)
        {
            PUIs[i].SetActive(false);

        }

        for (int i = 0; i < EnemyUIs.Length; i++)
        {
            EnemyUIs[i].SetActive(false);
        }

        
    }

    ControllerInputsV2 Controls;

    /// <summary>
    /// Camera holder found by name in Start. Its first child carries the Camera, AudioListener and
    /// ClearSight components that the spawn coroutines switch.
    /// </summary>
    GameObject MainCamera;

    public GameObject MainCameraInstantiate;

    /// <summary>
    /// Character selection room found in Start. The spawn coroutines turn off its selection camera
    /// and send it DisableIt.
    /// </summary>
    GameObject SelectionRoom;
    CharacterData Data;
    void Start()
    {
        Data = CharacterData.Data;

        // Hides the teammate panels not backed by a player yet. For example, with two players,
        // slots 2 and 3 are hidden.
        for (int i = Players.Count; i < 4; i++)
        {
            PUIs[i].SetActive(false);

        }
        

        // The main camera starts with its Camera off but its AudioListener on. The spawn
        // coroutines later turn the listener off.
        MainCamera = GameObject.Find( "Main Camera Holder" );
        MainCamera.transform.GetChild(0).GetComponent<Camera>().enabled = false;
        MainCamera.transform.GetChild(0).GetComponent<AudioListener>().enabled = true;
        SelectionRoom = GameObject.Find( "_SelectRoom" );
        Controls = GameObject.Find("_ControllerControls").GetComponent<ControllerInputsV2>();

    }

    /// <summary>
    /// RPC target that sets itIsScifi on each receiving client. RandomDungeon sends it buffered, so
    /// clients joining later receive it too.
    /// </summary>
    [PunRPC]
    void MakingScifi()
    {
        itIsScifi = true;
    }
    /// <summary>
    /// Picks the category id with a freshly seeded draw and starts LoadAndGen to load that category
    /// and build. It also sends the id to EnemiesSpawnController's SendElement on all clients,
    /// buffered for late joiners.
    /// </summary>
    void RandomDungeon()
    {    

        UnityEngine.Random.InitState( (int)System.DateTime.Now.Ticks );
        CategoryOfDungeonId = UnityEngine.Random.Range( 0, 100 );
        if (CategoryOfDungeonId > 100)
        {
            CategoryOfDungeonId = 1;
            photonView.RPC("MakingScifi", PhotonTargets.AllBufferedViaServer);
        }
        else
        {
            CategoryOfDungeonId = 0;
        }
        StartCoroutine( "LoadAndGen" );
		GetComponent<EnemiesSpawnController>().photonView.RPC("SendElement", PhotonTargets.AllBuffered, CategoryOfDungeonId);
    }
	/// <summary>
	/// Gets all the parts out of the prefab folder for the current settings
	/// of the generator.
	/// </summary>
	/// <returns></returns>
    IEnumerator Load()
    {
		
        // Loads each prefab group in the same order as LoadAndGen, but without the Guild prefix
        // and without a local SecretRooms load; the LoadSecretRoom RPC at the end fills
        // SecretRooms instead. Generate is not started. Each 0.01 second wait spreads the
        // Resources.LoadAll calls over several frames.
        string Category = DungeonCategoriesName [CategoryOfDungeonId];

		CategoryFileName = Category;
		Beginings = Resources.LoadAll( Category +"/Entrances");
		yield return new WaitForSeconds( 0.01f );
		Endings = Resources.LoadAll( Category +"/Exits");
		yield return new WaitForSeconds( 0.01f );
		Deadends = Resources.LoadAll( Category +"/DeadEnds" );
		yield return new WaitForSeconds( 0.01f );
		Collidors = Resources.LoadAll( Category +"/Collidors" );
		yield return new WaitForSeconds( 0.01f );
		CornersLeft = Resources.LoadAll( Category +"/CornersLeft" );
		yield return new WaitForSeconds( 0.01f );
		CornersRight = Resources.LoadAll( Category +"/CornersRight" );
		yield return new WaitForSeconds( 0.01f );
		MultibleCorners = Resources.LoadAll( Category +"/MultipleCorners" );
		yield return new WaitForSeconds( 0.01f );
		Rooms = Resources.LoadAll( Category +"/Rooms" );
		yield return new WaitForSeconds( 0.01f );
		EventRooms = Resources.LoadAll( Category +"/EventRooms" );
		yield return new WaitForSeconds( 0.01f );
		EndingsEndless =Resources.LoadAll( Category + "/EndlessExits" );
		yield return new WaitForSeconds( 0.01f );
			photonView.RPC("LoadSecretRoom", PhotonTargets.AllBuffered, Category);
        PrevCategoryOfDungeonId = CategoryOfDungeonId;
    }

	/// <summary>
	/// Loads the secret roomS.
	/// </summary>
	/// <param name="Category">Category.</param>
	[PunRPC]
	void LoadSecretRoom(string Category){
			// Runs on every client. Because the RPC is sent buffered, clients that join later also
			// load SecretRooms from the same category folder.
			SecretRooms = Resources.LoadAll( Category +"/SecretRooms" );
	}


	/// <summary>
	/// Loads all the prefabs out of the prefab folder for the current settings
	/// of the generator.
	/// To then start to spawn them in the next couroutine "Generate".
	/// </summary>
	/// <returns></returns>
	IEnumerator LoadAndGen()
	{
		// The folder name comes from DungeonCategoriesName, so CategoryOfDungeonId must be a valid
		// index into that list.
		string Category = DungeonCategoriesName [CategoryOfDungeonId];
        // GameType "4" reads from a folder with a Guild prefix. For example, category X becomes
        // GuildX, so its entrances load from GuildX/Entrances.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "4")
        {
            Category = "Guild" + Category;
        }
        // Kept so MakeItAtNet can rebuild resource paths from part names later.
        CategoryFileName = Category;
		Beginings = Resources.LoadAll ( Category + "/Entrances" );
		yield return new WaitForSeconds (0.01f);
		Endings = Resources.LoadAll ( Category + "/Exits" );
		yield return new WaitForSeconds (0.01f);
		Deadends = Resources.LoadAll ( Category + "/DeadEnds" );
		yield return new WaitForSeconds (0.01f);
		Collidors = Resources.LoadAll ( Category + "/Collidors" );
		yield return new WaitForSeconds (0.01f);
		CornersLeft = Resources.LoadAll ( Category + "/CornersLeft" );
		yield return new WaitForSeconds (0.01f);
		CornersRight = Resources.LoadAll ( Category + "/CornersRight" );
		yield return new WaitForSeconds (0.01f);
		MultibleCorners = Resources.LoadAll ( Category + "/MultipleCorners" );
		yield return new WaitForSeconds (0.01f);
		Rooms = Resources.LoadAll ( Category + "/Rooms" );
		yield return new WaitForSeconds (0.01f);
		EventRooms = Resources.LoadAll ( Category + "/EventRooms" );
		yield return new WaitForSeconds (0.01f);
		SecretRooms = Resources.LoadAll ( Category + "/SecretRooms" );
		yield return new WaitForSeconds (0.01f);
		EndingsEndless = Resources.LoadAll (Category + "/EndlessExits");
		yield return new WaitForSeconds (0.01f);
			// Secret rooms are also pushed to all clients, buffered, so each client loads
			// SecretRooms from the same folder as the master.
			photonView.RPC("LoadSecretRoom", PhotonTargets.AllBuffered, Category);
		PrevCategoryOfDungeonId = CategoryOfDungeonId;
		// Stopping Generate by name first means a run already in progress is replaced rather than
		// run twice.
		StopCoroutine ( "Generate" );
		StartCoroutine ( "Generate" );
	}
	/// <summary>
	/// Registers a placed room. It counts the room, marks the chain as ending in a room and clears
	/// the corridor run, so AddPart needs five new corridors before asking for another room.
	/// </summary>
	public void AddRoom()
    {
        CurNumOfRooms++; //Get Current Number of rooms
        previousRoom = true; //if previous is a room set the correct variables
        IsCollidor = false;
        ContinuousCollidors = 0;

    }
    /// <summary>
    /// Same chain reset as AddRoom, but counted in CurNumOfEventRooms, so event rooms do not count
    /// toward NumOfRooms.
    /// </summary>
    public void AddEventRoom()
    {
        CurNumOfEventRooms++; //Get Current Number of rooms
        previousRoom = true; //if previous is a room set the correct variables
        IsCollidor = false;
        ContinuousCollidors = 0;
    }

    /// <summary>
    /// Marks the next piece as a corridor. ContinuousCollidors itself is raised later in AddPart,
    /// not here.
    /// </summary>
    public void AddCollidor()
    {
        CurNumOfCollidors++; //Get Current number of corridors 
        if( previousRoom )
        {
            previousRoom = false;
        }
        IsCollidor = true;
    }
    public int Howmanyrooms()
    {
        return CurNumOfRooms;
    }
    public int Howmanycollidors()
    {
        return CurNumOfCollidors;
    }

    /// <summary>
    /// Current part count, which is also the index the next part added by AddPart will take.
    /// </summary>
    public int PartId()
    {
        return _DungeonParts.Count;
    }
		



	/// <summary>
	/// Determines if the previous prefab added is a room, or it is a cooridor.
	/// </summary>
	/// <returns><c>true</c>, if it was previous room , <c>false</c> otherwise.</returns>
    public bool WasPreviousRoom
    {
        get
        {
            return previousRoom;
        }
    }

	/// <summary>
	/// Determines if the previous prefab added is a corridor corner, 
	/// it can be a left,right or multicorner as long is a corridor corner.
	/// </summary>
	/// <returns><c>true</c>, if it was previous cornner , <c>false</c> otherwise.</returns>
    public bool WasPreviousCornner
    {
        get
        {
            return previousCorner;
        }
        set
        {
            previousCorner = value;
        }
    }

	/// <summary>
	/// Determines if the previous prefab was a Left side corner.
	/// </summary>
	/// <returns><c>true</c>, if it was left cornner , <c>false</c> otherwise.</returns>
    public bool WasLeftCornner
    {
        get
        {
            return PreviousLeftCorner;
        }
        set
        {
            PreviousLeftCorner = value;
        }
    }

	/// <summary>
	/// Determines if the previous prefab was a Right side corner.
	/// </summary>
	/// <returns><c>true</c>, if it was right cornner , <c>false</c> otherwise.</returns>
    public bool WasRightCornner
    {
        get
        {
            return PreviousRightCorner;
        }
        set
        {
            PreviousRightCorner = value;
        }
    }

	/// <summary>
	/// Determines if the generate has an Exit or not.
	/// </summary>
	/// <value><c>true</c> if has ended; otherwise, <c>false</c>.</value>
    public bool HasEnded
    {
        // Generate clears it at each start. This class never sets it true itself.
        get
        {
            return Ended;
        }
        set
        {
            Ended = value;
        }
    }

	/// <summary>
	/// Adds the dead end room to the extra 
	/// rooms that does not have collidors to
	/// show how the room was placed and than can
	/// be fully replaced with an other room when needed.
	/// </summary>
	/// <param name="part">Part.</param>
    void AddDeadendRoom( GameObject part )
    {
        // Dead-end rooms go to ExtrasRooms, not _DungeonParts, so they never count toward
        // AddPart's 50-part ending limit. They are still checked and copied to the network.
        ExtrasRooms.Add( part );
        part.BroadcastMessage( "CreateUnderRoom",SendMessageOptions.DontRequireReceiver );
    }

	/// <summary>
	/// Adds an extra object that does not go to the destination
	/// but show how can be build has a corner or corridors that does 
	/// not have a more cohrenent reason to exist.
	/// </summary>
	/// <param name="part">Part.</param>
    void AddExtraPart( GameObject part )
    {
        // Side pieces go to ExtrasParts. MakeItAtNet searches every category subfolder for them,
        // while ExtrasRooms is searched only in Rooms, EventRooms and EndlessExits.
        ExtrasParts.Add( part );
        part.BroadcastMessage( "CreateUnderRoom", SendMessageOptions.DontRequireReceiver );
    }

	/// <summary>
	/// Adds the deadend for the list of all the dungeon parts.
	/// </summary>
	/// <param name="part">Part.</param>
    void AddDeadend(GameObject part)
	{
		// Unlike AddPart, this adds the piece at once: no delay, no CanPut gate, no check and no
		// follow-up placement.
		_DungeonParts.Add (part);
		part.BroadcastMessage ("CreateUnderRoom", SendMessageOptions.DontRequireReceiver);
	}
    /// <summary>
    /// Registers one placed piece and decides what it spawns next. After delaytime it adds the
    /// piece if CanPut allows, then runs Checking.Check. On success, the first matching case runs:
    /// a room after a long corridor run, a forced ending in GameType "5", an ending past 50 parts,
    /// a split at a multi-exit piece, or a plain NextPart. On failure it either stops
    /// (StopAtProblem) or restarts Generate.
    /// </summary>
    IEnumerator AddPart(GameObject part)
    {
        yield return new WaitForSeconds(delaytime);
        if (CanPut && part != null)
        {
            tries = 0;
            _DungeonParts.Add(part);
            part.BroadcastMessage("CreateUnderRoom", SendMessageOptions.DontRequireReceiver);
            // The count is raised only after the piece is added, so the fifth consecutive corridor
            // is the first to push ContinuousCollidors above 4.
            if (IsCollidor)
            {
                ContinuousCollidors++;
            }
            if (part.GetComponent<Checking>().Check())
            {
                // Example: after a room, five corridors give ContinuousCollidors 5. With
                // CurNumOfRooms 1 and NumOfRooms 3, the fifth corridor is sent CreateRoom if it
                // has a _Part child. Without that child, nothing is broadcast and the chain stops
                // at this piece.
                if (IsCollidor && ContinuousCollidors > 4 && CurNumOfRooms < NumOfRooms)
                {
                    if (part.transform.FindChild("_Part"))
                    {
                        part.BroadcastMessage("CreateRoom");
                    }
                   

                }
                else if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && (PointSystem.Points.MainExpsEndless.Count + 1) % SurvivalBossNum == 0 && PointSystem.Points.MainExpsEndless.Count > 0)
                {
                    // With SurvivalBossNum 5 and four finished dungeons, (4 + 1) % 5 is 0, so the
                    // first piece that passes its check is sent CreateEnding and that dungeon ends
                    // at once. The Count > 0 test keeps the first dungeon out even when
                    // SurvivalBossNum is 1.
                    part.BroadcastMessage("CreateEnding", SendMessageOptions.DontRequireReceiver);
                } 
                else if (_DungeonParts.Count > 50)
                {
                    // Caps the layout: once more than 50 main-path parts exist, the next piece
                    // that passes its check becomes an ending.
                    part.BroadcastMessage("CreateEnding");
                }
                else if (part.GetComponent<Checking>().MultibleExits)
                {

                    // Candidate exits are the children with PartOfDungeon that are neither a
                    // secret entrance nor a secret exit. Secret connectors are not candidates and
                    // are sent NextPart straight away.
                    List<GameObject> Parts = new List<GameObject>()
                    ;
                    for (int cnt = 0; cnt < part.transform.childCount; cnt++)
                    {
                        if (part.transform.GetChild(cnt).GetComponent<PartOfDungeon>())
                        {
                            if (!part.transform.GetChild(cnt).GetComponent<PartOfDungeon>().SecretRoomExit && !part.transform.GetChild(cnt).GetComponent<PartOfDungeon>().SecretRoomEntrance)
                            {

                                Parts.Add(part.transform.GetChild(cnt).gameObject);
                            }
                        }
                        if (part.transform.GetChild(cnt).GetComponent<PartOfDungeon>())
                        {
                            if (part.transform.GetChild(cnt).GetComponent<PartOfDungeon>().SecretRoomEntrance || part.transform.GetChild(cnt).GetComponent<PartOfDungeon>().SecretRoomExit)
                            {
                                part.transform.GetChild(cnt).BroadcastMessage("NextPart");
                            }
                        }
                    }

                    // With two or more candidates, one is picked at random to carry on the main
                    // path and every other one becomes a dead end.
                    if (Parts.Count > 1)
                    {
                        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
                        int RandomExit = UnityEngine.Random.Range(0, Parts.Count);
                        // All branches of this split share the next room's id. For example,
                        // CurNumOfRooms 2 gives id 3, which is also stored on this piece and on
                        // the part added just before it.
                        int NumOfRoom = CurNumOfRooms + 1;
                        if (_DungeonParts[_DungeonParts.Count - 2] != null)
                        {
    
                            _DungeonParts[_DungeonParts.Count - 2].GetComponent<Checking>().MultibleExitId = NumOfRoom;
                            _DungeonParts[_DungeonParts.Count - 2].GetComponent<Checking>().MultibleExits = true;
                        }

                        part.GetComponent<Checking>().MultibleExitId = NumOfRoom;
                        for (int cnt = 0; cnt < Parts.Count; cnt++)
                        {
                            if (cnt != RandomExit)
                            {
                               
                                // Each exit not picked is sent CreateDeadend with the shared id.
                                // The 5 ms pause after every index, the picked one included,
                                // spreads these requests over frames.
                                Parts[cnt].SendMessage("CreateDeadend", NumOfRoom, SendMessageOptions.DontRequireReceiver);
                            }
                            yield return new WaitForSeconds(0.005f);
                        }

                        yield return new WaitForSeconds(0.005f);
                        // The picked exit is sent CreateCollidor last, after every dead end has
                        // been requested.
                        Parts[RandomExit].SendMessage("CreateCollidor", NumOfRoom, SendMessageOptions.DontRequireReceiver);


                    }
                    else
                    {
                        // A single candidate simply continues the path with NextPart.
                        Parts[0].BroadcastMessage("NextPart");
                    }

                }
				else if (part.transform.FindChild ("_Part")) {
					// A plain piece with a _Part child continues the chain. A piece matching none
					// of the cases above ends its branch here.
					part.BroadcastMessage ("NextPart");

				}
            }
            else
            {
                if (StopAtProblem)
                {
                    // With StopAtProblem, the failed piece stays in place and nothing restarts;
                    // only _CanGenerate is set.
                    _CanGenerate = true;
                }
                else
                {
                    // Otherwise CanPut is closed for delaytime + 1 seconds so pieces still queued
                    // from this layout are dropped, and Generate then starts over from a fresh
                    // entrance.
                    CanPut = false;

                    yield return new WaitForSeconds(delaytime + 1);

                    CanPut = true;
                    StopCoroutine("Generate");
                    StartCoroutine("Generate");
                }


            }

        }


    }

    /// <summary>
    /// Reseeds Unity's random generator from the clock each time the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        UnityEngine.Random.InitState( (int)System.DateTime.Now.Ticks );
    }

	/// <summary>
	/// Retunrs a new random id for the rooms to make
	/// sure that each room is diferent.
	/// </summary>
	/// <returns>The room identifier.</returns>
    public int RetRoomId()
	{
		// Draws until an index into Rooms that is unused in this layout comes up, records it and
		// returns it. For example, with Rooms.Length 4 and ids 0 and 2 taken, only 1 or 3 can be
		// returned.
		int Id= 0;
		do{
			UnityEngine.Random.InitState ( (int)System.DateTime.Now.Ticks);
			Id = UnityEngine.Random.Range (0, Rooms.Length); // Randomize any Room
		}while(RoomsIdsGenerated.Contains(Id));
		RoomsIdsGenerated.Add (Id);
		return Id;

	}

	/// <summary>
	/// Retunrs a new random id for the eventrooms to make
	/// sure that each room is diferent.
	/// </summary>
	/// <returns>The room identifier.</returns>
    public int RetEventRoomId()
    {
        // Same draw-until-unused rule over EventRooms. It uses its own list, so room ids and event
        // room ids do not block each other.
        int Id = 0;
        do
        {
            UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
            Id = UnityEngine.Random.Range(0, EventRooms.Length); // Randomize any Room
        } while (EventRoomsIdsGenerated.Contains(Id));
        EventRoomsIdsGenerated.Add(Id);
        return Id;

    }


	/// <summary>
	/// Changes the etype of a dungeon.
	/// Only loads the prefabs when the category differs from the previous one.
	/// </summary>
	/// <param name="newValue">New value.</param>
    void ChangeCategoryId(int newValue)
    {
        // Only a change of category reloads. Both ids are set first, so a second call with the
        // same value while Load is still running does nothing.
        if (PrevCategoryOfDungeonId != newValue)
        {
            CategoryOfDungeonId = newValue;
            PrevCategoryOfDungeonId = newValue;
            StartCoroutine("Load");
        }

    }

	/// <summary>
	/// Counts the seconds it takes to make a dungeon.
	/// </summary>
    void CountdownLevelCreation()
    {
        // Called every 0.1 seconds by the InvokeRepeating started in Generate, so Secs
        // approximates build time in seconds.
        Secs += 0.1f;
    }

	/// <summary>
	/// Generates the protect dungeon prefab for the Protect event.
	/// </summary>
    void GenerateProtectDungeon()
    {
        // Picks the protect layout by difficulty. Room property Diff 2 selects the second prefab,
        // at index 1, in the order Resources.LoadAll returns the DungeonProtect folder.
        UnityEngine.Object[] ProtectDungeons = Resources.LoadAll("DungeonProtect");
        int Diff = 0;
        int.TryParse(PhotonNetwork.room.customProperties["Diff"].ToString(), out Diff);
        // The layout is a network scene object at the origin. It is sent RenameIt with "0", the
        // name CharacterSpawn looks up for spawners, and StartGame goes to _Server straight away
        // since nothing is generated.
        GameObject DungeonProtect = PhotonNetwork.InstantiateSceneObject("DungeonProtect/" + ProtectDungeons[Diff - 1].name, new Vector3(0, 0, 0), Quaternion.identity, 0, null);
        DungeonProtect.SendMessage("RenameIt","0");
        LevelReady = true;
        GameObject.Find("_Server").SendMessage("StartGame");
    }

	/// <summary>
	/// Destroys the level.
	/// RPC.
	/// </summary>
	void DestroyLevel()
	{

		// Runs on each client that receives it. It destroys every tracked part, dead-end room and
		// side piece, skipping nulls, and then every object tagged Dungeon, PlayerWeap, Enemy,
		// Player, OnCutscene or Dead. Destroy takes effect at the end of the frame, so these
		// objects still exist for the rest of this call.
		for (int cnt = 0; cnt < _DungeonParts.Count; cnt++) {
			if (_DungeonParts [cnt]) {
				Destroy (_DungeonParts [cnt]);
			}
		}
		for (int cnt = 0; cnt < ExtrasRooms.Count; cnt++) {
			if (ExtrasRooms [cnt]) {
				Destroy (ExtrasRooms [cnt]);
			}
		}
		for (int cnt = 0; cnt < ExtrasParts.Count; cnt++) {
			if (ExtrasParts [cnt]) {
				Destroy (ExtrasParts [cnt]);
			}
		}
       
        GameObject[] Dungeon = GameObject.FindGameObjectsWithTag("Dungeon");

        for (int cnt = 0; cnt < Dungeon.Length; cnt++)
        {
            Destroy(Dungeon[cnt]);
        }
        GameObject[] Weaps = GameObject.FindGameObjectsWithTag("PlayerWeap");
        for (int cnt = 0; cnt < Weaps.Length; cnt++)
        {
            Destroy(Weaps[cnt]);
        }
        GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");

        for (int cnt = 0; cnt < Enemies.Length; cnt++)
        {
            Destroy(Enemies[cnt]);
        }
        GameObject[] Player = GameObject.FindGameObjectsWithTag("Player");

        for (int cnt = 0; cnt < Player.Length; cnt++)
        {
            Destroy(Player[cnt]);
        }
        GameObject[] Cutscenes = GameObject.FindGameObjectsWithTag("OnCutscene");

        for (int cnt = 0; cnt < Cutscenes.Length; cnt++)
        {
            Destroy(Cutscenes[cnt]);
        }
        GameObject[] DeadBodies = GameObject.FindGameObjectsWithTag("Dead");

        for (int cnt = 0; cnt < DeadBodies.Length; cnt++)
        {
            Destroy(DeadBodies[cnt]);
        }
    }
	/// <summary>
	/// Main Generator of the Dungeon.
	/// </summary>
    public IEnumerator Generate()
    {
        // Only the master builds. Other clients receive the finished layout as network scene
        // objects from MakeItAtNet.
        if (PhotonNetwork.isMasterClient)
        {
            int SelExitEventId;
            // If the Event property does not parse, SelExitEventId stays 0 and generation goes
            // ahead.
            int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out SelExitEventId);
            // The Protect event (8) makes no generated dungeon; CharacterSpawn treats this case as a
            // ready level.
            if (SelExitEventId == (int)EventsController.ExitEvent.Protect)
            {
                yield break;
            }
            // GameType "5" clears LevelReady and LevelMade before rebuilding, so the spawn
            // coroutines and CheckingBuilding wait for the new layout. It then pauses for half a
            // second.
            if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
            {
                LevelReady = false;
                LevelMade = false;
                yield return new WaitForSeconds(0.5f);
            }
            EventsController.Events.SendMessage("ResetEvents", SendMessageOptions.DontRequireReceiver);
            NumOfDeadendsGoing = 0;
            StopCoroutine("AddPart");
            // The build timer starts only once and keeps running across restarts. A spawn
            // coroutine on the master cancels it.
            if (!IsInvoking("CountdownLevelCreation"))
            {
                InvokeRepeating("CountdownLevelCreation", 0, 0.1f);
            }
            HasEnded = false;
            triesGenerate++;


            // A fresh CheckingBuilding watches this attempt for stalls.
            StopCoroutine("CheckingBuilding");
            StartCoroutine("CheckingBuilding");

            yield return new WaitForSeconds(0.01f);
    
            // The previous layout is cleared on all clients through the DestroyLevel call queued
            // here, before the new lists are created below.
            RPCManager.RPCS.AddRPC(base.transform.name, PhotonTargets.All, "DestroyLevel");
            RoomsIdsGenerated = new List<int>();
            EventRoomsIdsGenerated = new List<int>();
            _CanGenerate = false;
            // GenerateTries wraps back to 0 after more than 20 attempts, with an extra 0.01 second
            // pause at that point.
            GenerateTries++;
            yield return new WaitForSeconds(delaytime);
            if (GenerateTries > 20)
            {
                yield return new WaitForSeconds(0.01f);
                GenerateTries = 0;
            }


            UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
            // Room target from player level. Level 45 gives 45 / 20 + 2 = 4, so with at least four
            // Rooms prefabs, Range(2, 4) returns 2 or 3. Below level 20 the upper bound is 2, and
            // Range(2, 2) returns 2.
            NumOfRooms = (UnityEngine.Random.Range(2, Mathf.Min(int.Parse(CharacterData.Data.chara.Player_Level) / 20 + 2, Rooms.Length))); //Randomize number of dungeon rooms
            _DungeonParts = new List<GameObject>();
            ExtrasRooms = new List<GameObject>();
            ExtrasParts = new List<GameObject>();
            // Starts at -1 because the entrance is registered with AddRoom below, bringing the
            // count to 0. The entrance therefore does not count toward NumOfRooms.
            CurNumOfRooms = -1;
            CurNumOfCollidors = 0;
            CurNumOfEventRooms = 0;
            if (EventRooms.Length > 0)
            {
                UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
                // Range(0, 101) yields 0 to 100. The 50 values from 51 to 100 add one event room.
                int EventChance = UnityEngine.Random.Range(0, 101);
                if (EventChance > 50)
                {
                    NumOfEventRooms = 1; //Always 1 randomized event room
                }
                else
                {
                    NumOfEventRooms = 0;
                }
            }
            else
            {
                NumOfEventRooms = 0;
            }
            Ended = false; // Always at false


            previousCorner = false; // Reset all to false
            PreviousLeftCorner = false;
            PreviousRightCorner = false;
            previousRoom = true; //Start with a previous room at True, so the next thing is not a room
            UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
            // The entrance is one random Beginings prefab placed at the origin with this object's
            // local rotation, so Beginings must not be empty.
            int RandomChance = UnityEngine.Random.Range(0, Beginings.Length);

            string Name = Beginings[RandomChance].name;
            GameObject Part = Instantiate(Beginings[RandomChance], new Vector3(0, 0, 0), transform.localRotation) as GameObject;
            Part.name = Name;
            // The entrance is registered with AddRoom and added to _DungeonParts directly, without
            // AddPart's delay and check, so it is the first element.
            AddRoom();
            _DungeonParts.Add(Part);

            int id = -1;
            // Broadcasting CreateCollidor with -1 to the entrance and its children starts the
            // growth. Generate itself ends here.
            Part.BroadcastMessage("CreateCollidor", id);
        }
      

    }

	/// <summary>
	/// Before Asigning the players it checks if every room has a proper door, leading to other room or corridor.
	/// </summary>
	/// <returns>The CheckThemAll.</returns>
    public IEnumerator CheckThemAll()
    {
        // Polls every 0.0001 seconds, which in practice means every frame, until no dead ends are
        // pending. Every client runs this wait, but only the master acts on it.
        do
        {
            yield return new WaitForSeconds(0.0001f);

        } while (NumOfDeadendsGoing > 0);


        if (PhotonNetwork.isMasterClient)
        {
            // Stopping CheckingBuilding here means a stall during the check itself cannot trigger
            // a restart.
            StopCoroutine("CheckingBuilding");
            yield return new WaitForSeconds(0.01f);
            bool EverythingOk = true;
            // The same pass runs over _DungeonParts, ExtrasParts and ExtrasRooms. Null entries are
            // removed, and cnt-- revisits the index that shifted into place. The first part whose
            // Check fails sets EverythingOk to false and ends that list's loop by jumping cnt to
            // its count.
            for (int cnt = 0; cnt < _DungeonParts.Count; cnt++)
            {

                if (_DungeonParts[cnt] == null)
                {
                    _DungeonParts.RemoveAt(cnt);
                    cnt--;
                }
                else
                {
                    if (!_DungeonParts[cnt].GetComponent<Checking>().Check()) {
						EverythingOk = false;
						cnt = _DungeonParts.Count;
					}

                }
            }
            for (int cnt = 0; cnt < ExtrasParts.Count; cnt++)
            {

                if (ExtrasParts[cnt] == null)
                {
                    ExtrasParts.RemoveAt(cnt);
                    cnt--;
                }
                else
                {
                    if (!ExtrasParts[cnt].GetComponent<Checking>().Check()) {
						EverythingOk = false;
						cnt = ExtrasParts.Count;
					}

                }
            }

            for (int cnt = 0; cnt < ExtrasRooms.Count; cnt++)
            {

                if (ExtrasRooms[cnt] == null)
                {
                    ExtrasRooms.RemoveAt(cnt);
                    cnt--;
                }
                else
                {
                    if (!ExtrasRooms[cnt].GetComponent<Checking>().Check()) {
						EverythingOk = false;
						cnt = ExtrasRooms.Count;
					}

                }
            }

            // A failed layout restarts Generate after the same CanPut pause that AddPart uses.
            if (!EverythingOk)
            {
                CanPut = false;

                yield return new WaitForSeconds(delaytime + 1);

                CanPut = true;
                StopCoroutine("Generate");
                StartCoroutine("Generate");

            }
            else
            {
				// LevelMade releases MakeItAtNet's wait. When Started is already true, MakeItAtNet
				// is also restarted here.
				LevelMade = true;
                if (Started)
                {
                    StopCoroutine("MakeItAtNet");
                    StartCoroutine("MakeItAtNet");

                }
            }
        }
    }
	/// <summary>
	/// Instantiate All the dungeon parts on the Net as an object,
	/// then asks the master client to finish the level.
	/// </summary>
	/// <returns>The at net.</returns>
    IEnumerator MakeItAtNet()
    {
        // Shows the loading screen, tells _Server to start the game once per level and waits for
        // LevelMade. It then replaces every local piece with a PhotonNetwork scene object so all
        // clients get the same layout, and finally asks the master to run ChangeSize.
        Loading.LoadingScreen.StartLoading();

        if (!Send) {
            // If the server is still marked Started from a previous run, the final score lists are
            // cleared and the flag dropped before StartGame is sent again.
            if (GameObject.Find("_Server").GetComponent<PhotonServerManager>().Started)
            {
                PointSystem.Points.PlayerFinalScores = new List<float>();
                PointSystem.Points.PlayerFinalScoresNames = new List<string>();
                GameObject.Find("_Server").GetComponent<PhotonServerManager>().Started = false;
                Send = false;
            }
            GameObject.Find("_Server").SendMessage("StartGame");
            Send = true;
        }
      

        do
        {

            yield return new WaitForSeconds(0.001f);
        } while (!LevelMade);

        yield return new WaitForSeconds(0.01f);

        // From here on, CheckingBuilding allows 80 stalled samples before restarting.
        Started = true;
        gameObject.SendMessage("ResetLevels");
        _CanGenerate = false;
        // Running counter passed to RenameIt, shared by all three lists. It rises only when a
        // prefab is found, so the first re-created part gets 0 and the rest follow in order: main
        // path first, then side pieces, then dead-end rooms.
        int Part = 0;
        // The pathfinder is sent FindMap before the parts are copied. ChangeSizeWithDelay sends
        // FinishMap afterwards.
        WaypointPathfinder.Instance.SendMessage("FindMap");

        #region Orginal List
        for (int cnt = 0; cnt < _DungeonParts.Count; cnt++)
        {
            if (_DungeonParts[cnt] != null)
            {
                GameObject clone = null;
                // A part does not store its prefab folder, so the folder is found by name.
                // Subfolders are tried in the order Collidors, CornersLeft, CornersRight,
                // DeadEnds, Entrances, EventRooms, Exits, MultipleCorners, Rooms, EndlessExits,
                // and the first match wins. A name present in two folders therefore resolves to
                // the earlier one.
                GameObject Prefab = Resources.Load(CategoryFileName+"/Collidors/" + _DungeonParts[cnt].name) as GameObject;
				string ResourceSubFolder= CategoryFileName+"/Collidors/" + _DungeonParts[cnt].name;
                if (Prefab == null)
                {
					Prefab = Resources.Load(CategoryFileName+"/CornersLeft/" + _DungeonParts[cnt].name) as GameObject;
					ResourceSubFolder = CategoryFileName+"/CornersLeft/" + _DungeonParts[cnt].name;
                    if (Prefab == null)
                    {
						Prefab = Resources.Load(CategoryFileName+"/CornersRight/" + _DungeonParts[cnt].name) as GameObject;
						ResourceSubFolder = CategoryFileName+"/CornersRight/" + _DungeonParts[cnt].name;
                        if (Prefab == null)
                        {
							Prefab = Resources.Load(CategoryFileName+"/DeadEnds/" + _DungeonParts[cnt].name) as GameObject;
							ResourceSubFolder = CategoryFileName+"/DeadEnds/" + _DungeonParts[cnt].name;
                            if (Prefab == null)
                            {
								Prefab = Resources.Load(CategoryFileName+"/Entrances/" + _DungeonParts[cnt].name) as GameObject;
								ResourceSubFolder = CategoryFileName+"/Entrances/" + _DungeonParts[cnt].name;
                                if (Prefab == null)
                                {
									Prefab = Resources.Load(CategoryFileName+"/EventRooms/" + _DungeonParts[cnt].name) as GameObject;
									ResourceSubFolder = CategoryFileName+"/EventRooms/" + _DungeonParts[cnt].name;
                                    if (Prefab == null)
                                    {
										Prefab = Resources.Load(CategoryFileName+"/Exits/" + _DungeonParts[cnt].name) as GameObject;
										ResourceSubFolder = CategoryFileName+"/Exits/" + _DungeonParts[cnt].name;
                                        if (Prefab == null)
                                        {
											Prefab = Resources.Load(CategoryFileName+"/MultipleCorners/" + _DungeonParts[cnt].name) as GameObject;
											ResourceSubFolder = CategoryFileName+"/MultipleCorners/" + _DungeonParts[cnt].name;
                                            if (Prefab == null)
                                            {
												Prefab = Resources.Load(CategoryFileName+"/Rooms/" + _DungeonParts[cnt].name) as GameObject;
												ResourceSubFolder = CategoryFileName+"/Rooms/" + _DungeonParts[cnt].name;
                                                if (Prefab == null)
                                                {
													Prefab = Resources.Load(CategoryFileName+"/EndlessExits/" + _DungeonParts[cnt].name) as GameObject;
													ResourceSubFolder = CategoryFileName+"/EndlessExits/" + _DungeonParts[cnt].name;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                // When no folder holds the name, no copy is made and the counter does not advance.
                if (Prefab != null)
                {
					// The copy is a room-owned scene object at the local part's position and
					// rotation, in group 0 with no instantiation data.
					clone = PhotonNetwork.InstantiateSceneObject(ResourceSubFolder, _DungeonParts[cnt].transform.position, _DungeonParts[cnt].transform.rotation, 0, null);
                    if (Part == 0)
                    {
                        Entrance = clone;
                    }
                    clone.BroadcastMessage("AutoSpawn",SendMessageOptions.DontRequireReceiver);
                    clone.BroadcastMessage("LookingForDownRoom", SendMessageOptions.DontRequireReceiver);
                    // The local part's Checking.Id is carried over to the network copy.
                    clone.GetComponent<Checking>().Id = _DungeonParts[cnt].GetComponent<Checking>().Id;
                    clone.SendMessage("RenameIt", Part.ToString());
                    Part++;

                }
                // The local part is destroyed whether or not a copy was made, and its slot then
                // holds the copy or null.
                Destroy(_DungeonParts[cnt]);
                _DungeonParts[cnt] = clone;
                // Each part takes 0.05 seconds, so a 60-part layout takes about three seconds to
                // copy.
                yield return new WaitForSeconds( 0.05f );
            }
        }
        #endregion

        #region Extra Parts
        // Side pieces get the same folder search as the main path, and the name counter continues
        // from where it stopped there.
        for (int cnt = 0; cnt < ExtrasParts.Count; cnt++)
        {
            GameObject clone = null;
            if (ExtrasParts[cnt] != null)
            {
                GameObject Prefab = Resources.Load(CategoryFileName +"/Collidors/" + ExtrasParts[cnt].name) as GameObject;
				string ResourceSubFolder = CategoryFileName +"/Collidors/" + ExtrasParts[cnt].name;
                if (Prefab == null)
                {
					Prefab = Resources.Load(CategoryFileName +"/CornersLeft/" + ExtrasParts[cnt].name) as GameObject;
					ResourceSubFolder =  CategoryFileName +"/CornersLeft/" + ExtrasParts[cnt].name;
                    if (Prefab == null)
                    {
						Prefab = Resources.Load(CategoryFileName +"/CornersRight/" + ExtrasParts[cnt].name) as GameObject;
						ResourceSubFolder = CategoryFileName +"/CornersRight/" + ExtrasParts[cnt].name;
                        if (Prefab == null)
                        {
							Prefab = Resources.Load(CategoryFileName +"/DeadEnds/" + ExtrasParts[cnt].name) as GameObject;
							ResourceSubFolder = CategoryFileName +"/DeadEnds/" + ExtrasParts[cnt].name;
                            if (Prefab == null)
                            {
								Prefab = Resources.Load(CategoryFileName +"/Entrances/" + ExtrasParts[cnt].name) as GameObject;
								ResourceSubFolder = CategoryFileName +"/Entrances/" + ExtrasParts[cnt].name;
                                if (Prefab == null)
                                {
									Prefab = Resources.Load(CategoryFileName +"/EventRooms/" + ExtrasParts[cnt].name) as GameObject;
									ResourceSubFolder = CategoryFileName +"/EventRooms/" + ExtrasParts[cnt].name;
                                    if (Prefab == null)
                                    {
										Prefab = Resources.Load(CategoryFileName +"/Exits/" + ExtrasParts[cnt].name) as GameObject;
										ResourceSubFolder = CategoryFileName +"/Exits/" + ExtrasParts[cnt].name;
                                        if (Prefab == null)
                                        {
											Prefab = Resources.Load(CategoryFileName +"/MultipleCorners/" + ExtrasParts[cnt].name) as GameObject;
											ResourceSubFolder = CategoryFileName +"/MultipleCorners/" + ExtrasParts[cnt].name;
                                            if (Prefab == null)
                                            {
												Prefab = Resources.Load(CategoryFileName +"/Rooms/" + ExtrasParts[cnt].name) as GameObject;
												ResourceSubFolder = CategoryFileName +"/Rooms/" + ExtrasParts[cnt].name;
                                                if (Prefab == null)
                                                {
													Prefab = Resources.Load(CategoryFileName +"/EndlessExits/" + ExtrasParts[cnt].name) as GameObject;
													ResourceSubFolder = CategoryFileName +"/EndlessExits/" + ExtrasParts[cnt].name;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                if (Prefab != null)
                {
					clone = PhotonNetwork.InstantiateSceneObject(ResourceSubFolder, ExtrasParts[cnt].transform.position, ExtrasParts[cnt].transform.rotation, 0, null);
                    clone.BroadcastMessage("AutoSpawn", SendMessageOptions.DontRequireReceiver);
                    clone.BroadcastMessage("LookingForDownRoom", SendMessageOptions.DontRequireReceiver);
                    clone.GetComponent<Checking>().Id = ExtrasParts[cnt].GetComponent<Checking>().Id;
                    clone.SendMessage("RenameIt", Part.ToString());
                    Part++;

                }
                Destroy(ExtrasParts[cnt]);
                ExtrasParts[cnt] = clone;
                yield return new WaitForSeconds(0.05f);
            }


        }
        #endregion

        #region Extra Rooms

        for (int cnt = 0; cnt < ExtrasRooms.Count; cnt++)
        {
            // Dead-end rooms are marked Checked and searched only in Rooms, EventRooms and
            // EndlessExits.
            ExtrasRooms[cnt].GetComponent<Checking>().Checked = true;
            GameObject clone = null;
            if (ExtrasRooms[cnt] != null)
            {

                GameObject Prefab = Resources.Load(CategoryFileName +"/Rooms/" + ExtrasRooms[cnt].name) as GameObject;
				string ResourceSubFolder = CategoryFileName +"/Rooms/" + ExtrasRooms[cnt].name;
                if (Prefab == null)
                {
					Prefab = Resources.Load(CategoryFileName +"/EventRooms/" + ExtrasRooms[cnt].name) as GameObject;
					ResourceSubFolder = CategoryFileName +"/EventRooms/" + ExtrasRooms[cnt].name;
                    if (Prefab == null)
                    {
						Prefab = Resources.Load(CategoryFileName +"/EndlessExits/" + ExtrasRooms[cnt].name) as GameObject;
						ResourceSubFolder = CategoryFileName +"/EndlessExits/" + ExtrasRooms[cnt].name;
                    }
                }
                if (Prefab != null)
                {
					clone = PhotonNetwork.InstantiateSceneObject(ResourceSubFolder, ExtrasRooms[cnt].transform.position, ExtrasRooms[cnt].transform.rotation, 0, null);
                    clone.BroadcastMessage("AutoSpawn", SendMessageOptions.DontRequireReceiver);
                }
                clone.BroadcastMessage("LookingForDownRoom", SendMessageOptions.DontRequireReceiver);
                clone.GetComponent<Checking>().Id = ExtrasRooms[cnt].GetComponent<Checking>().Id;
                clone.SendMessage("RenameIt", Part.ToString());
                Part++;
                Destroy(ExtrasRooms[cnt]);
                ExtrasRooms[cnt] = clone;
                yield return new WaitForSeconds(0.05f);
            }
        }
        #endregion
        // ChangeSize goes to the master client only. The master forwards it to the other clients
        // once the part named 0 is confirmed.
        photonView.RPC("ChangeSize", PhotonTargets.MasterClient, ScaleUp);


    }

    void AddSecretRoom(GameObject Room)
    {

    }

	/// <summary>
	/// Restarts the generator when the dungeon stops growing.
	/// </summary>
	/// <returns>The building.</returns>
    IEnumerator CheckingBuilding()
    {
        // Samples the part count every 0.1 seconds and counts samples with no change; an empty
        // list never counts. After 40 unchanged samples (about 4 seconds) before MakeItAtNet
        // starts, or 80 (about 8 seconds) after, Generate restarts with the usual CanPut pause.
        // The loop ends once LevelReady is set.
        int Count = _DungeonParts.Count;
        int tries = 0;
        do
        {
            // Count is taken before the wait and compared after it, so each sample covers one 0.1
            // second window.
            Count = _DungeonParts.Count;
            yield return new WaitForSeconds(0.1f);
            if (_DungeonParts.Count == Count && Count != 0)
            {
                tries++;
            }
            else
            {
                tries = 0;
            }
            if ((!Started && tries >= 40) || (Started && tries >= 80))
            {
                CanPut = false;
                yield return new WaitForSeconds(delaytime + 1);
                tries = 0;
                // A restart also clears Started and LevelMade, so the new layout must be checked
                // and copied again.
                Started = false;
                LevelMade = false;
                CanPut = true;
                StopCoroutine("Generate");
                StartCoroutine("Generate");
            }

        } while (!LevelReady);

    }
    /// <summary>
    /// Entry RPC for finishing the level. The master receives it from MakeItAtNet and forwards it
    /// to every other client.
    /// </summary>
    [PunRPC]
    void ChangeSize(float newScale)
    {
        StartCoroutine("ChangeSizeWithDelay", newScale);
    }

    void FloorBatch()
    {
        
    }
    /// <summary>
    /// Finishes the level. On the master it takes one of three paths: the part named 0 exists; the
    /// first part is missing or has no network view id, so every part is torn down and Generate
    /// reruns; or the first part is renamed 0 directly. Other clients only enable Batch and set
    /// LevelReady.
    /// </summary>
    IEnumerator ChangeSizeWithDelay(float newScale)
    {
        if (PhotonNetwork.isMasterClient)
        {
            yield return new WaitForSeconds(0.01f);
            // Looks for the part that MakeItAtNet sent RenameIt with 0.
            if (GameObject.Find("0"))
            {
                StopCoroutine("CheckingBuilding");
                // The other clients are told to finish only now, once the master has confirmed the
                // layout.
                photonView.RPC("ChangeSize", PhotonTargets.Others, ScaleUp);

                // Waypoints not collected in the pathfinder's TheWaypoints are destroyed before
                // FinishMap is sent.
                GameObject[] M = GameObject.FindGameObjectsWithTag("Waypoint");
                for (int i = 0; i < M.Length; i++)
                {
                    if (!WaypointPathfinder.Instance.TheWaypoints.Contains(M[i].gameObject))
                    {
                        Destroy(M[i].gameObject);
                    }
                }
                LevelReady = true;

                WaypointPathfinder.Instance.SendMessage("FinishMap");
                // Only category 0 queues the FloorBatch call for all clients, buffered.
                if (CategoryOfDungeonId == 0)
                {


                    RPCManager.RPCS.AddRPC(base.transform.name, PhotonTargets.AllBuffered, "FloorBatch");
                }
                Batch.SetActive(true);
               
            }
            else if (_DungeonParts[0] == null || _DungeonParts[0].GetPhotonView().viewID == 0)
            {
                // Parts with a network view id are removed for everyone through
                // PhotonNetwork.Destroy. Anything still tagged Dungeon afterwards is destroyed
                // locally before Generate reruns.
                GameObject[] AllDungeonParts = GameObject.FindGameObjectsWithTag("Dungeon");

                for (int i = 0; i < AllDungeonParts.Length; i++)
                {
                    if (AllDungeonParts[i])
                    {
                        if (AllDungeonParts[i].GetPhotonView().viewID != 0)
                        {
                            PhotonNetwork.Destroy(AllDungeonParts[i]);

                        }
                    }
                }
                AllDungeonParts = GameObject.FindGameObjectsWithTag("Dungeon");
                for (int i = 0; i < AllDungeonParts.Length; i++)
                {
                    Destroy(AllDungeonParts[i]);
                }
                StopCoroutine("Generate");
                StartCoroutine("Generate");
            }
            else
            {
                // Here the first part did get a network view but no object named 0 was found, so
                // the part is renamed directly and map piece 0 is revealed as well.
                _DungeonParts[0].name = "0";
                StopCoroutine("CheckingBuilding");
                photonView.RPC("ChangeSize", PhotonTargets.Others, ScaleUp);
                GameObject[] M = GameObject.FindGameObjectsWithTag("Waypoint");
                for (int i = 0; i < M.Length; i++)
                {
                    if (!WaypointPathfinder.Instance.TheWaypoints.Contains(M[i].gameObject))
                    {
                        Destroy(M[i].gameObject);
                    }
                }
                WaypointPathfinder.Instance.SendMessage("FinishMap");
                if (CategoryOfDungeonId == 0)
                {
  

                    RPCManager.RPCS.AddRPC(base.transform.name, PhotonTargets.AllBuffered, "FloorBatch");
                }
                GameObject.Find("MapCamera").GetComponent<ZenreLorMap>().RevealPiece("0");
                Batch.SetActive(true);
                LevelReady = true;
            }

        }
        else
        {
            // Non-master clients do no checks and are ready as soon as the forwarded ChangeSize
            // arrives.
            Batch.SetActive(true);
            LevelReady = true;
        }

    }

    void AddDroid(GameObject clone)
    {
        Players.Add( clone );
        clone.name = "Droid";
    }

    /// <summary>
    /// Looks the leaving player up first among teammates, across the first Players.Count entries of
    /// PlayersPhoton, and then among PvP enemies; an enemy match overwrites a teammate match.
    /// Nothing is sent when neither list holds the player.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        string PlayerName = string.Empty;
        for (int cnt = 0; cnt < Players.Count; cnt++)
        {
            if (PlayersPhoton[cnt] == otherPlayer)
            {
                PlayerName = PlayersName[cnt];
                break;
            }
        }
        for (int cnt = 0; cnt < PlayersPvpPhoton.Count; cnt++)
        {
            if (PlayersPvpPhoton[cnt] == otherPlayer) {
                PlayerName = PlayersNamePVP[cnt];
                break;
            }
         }
        if (PlayerName != string.Empty)
         {
             RemovePlayerCall(PlayerName);
         }
    }
    void RemovePlayerCall( string name )
    {
        // PlayerTeam 0 uses the plain removal. Otherwise teams are 1 and 2, and 3 - team flips 1
        // to 2 and 2 to 1.
        if (PlayerPrefs.GetInt("PlayerTeam") == 0)
        {
            photonView.RPC("RemovePlayer", PhotonTargets.All, name);
        }
        else
        {
            // The removal carries the leaving player's team: this client's own for a teammate, the
            // other one for an enemy.
            photonView.RPC("RemovePlayerPvp", PhotonTargets.All, name, PlayersName.Contains(name) ? PlayerPrefs.GetInt("PlayerTeam") : 3 - PlayerPrefs.GetInt("PlayerTeam"));

        }
    }
    [PunRPC]
    void RemovePlayer( string name )
    {
        // Unknown names are ignored, so a removal reaching a client that never added the player
        // does nothing.
        if (PlayersName.Contains(name))
        {
            int Playerid = PlayersName.IndexOf(name);
            // id tracks only the slots of remote teammates, so it is lowered unless the removed
            // entry is this client's own player.
            if (PlayersPhoton[Playerid].name != PhotonNetwork.player.name) {
                id--;
            }
            // Every parallel list loses the same index, so the entries after it shift down by one
            // and stay aligned.
            Destroy(Players[Playerid]);
            Players.RemoveAt(Playerid);
            PlayersName.RemoveAt(Playerid);
            PlayersPhoton.RemoveAt(Playerid);
            PlayersLvl.RemoveAt(Playerid);
            PlayersOff1.RemoveAt(Playerid);
            PlayersOff2.RemoveAt(Playerid);
            PlayersOff3.RemoveAt(Playerid);
            PlayersOff4.RemoveAt(Playerid);
            GuildNames.RemoveAt(Playerid);
            // Panels from the removed index on are redrawn for the shifted players. For example,
            // removing index 1 of 4 redraws slots 1 and 2 and hides slot 3. Slot 0 is turned on
            // but not reassigned, since it holds the local player.
            for (int CurPlayerId = Playerid; CurPlayerId < Players.Count; CurPlayerId++)
            {
                PUIs[CurPlayerId].SetActive( true );
                if (CurPlayerId != 0)
                {
                    PUIs[CurPlayerId].GetComponent<PlayerUI>().AssignPlayer(Players[CurPlayerId], false, Players[CurPlayerId].GetPhotonView().owner.name, PlayersLvl[CurPlayerId], PlayersOff1[CurPlayerId], PlayersOff2[CurPlayerId], PlayersOff3[CurPlayerId], PlayersOff4[CurPlayerId], GuildNames[CurPlayerId]);
                }
            }
            for (int CurPlayerId = Players.Count; CurPlayerId < PUIs.Length; CurPlayerId++)
            {	
					PUIs[CurPlayerId].SetActive( false );
            }

        }
    }

    [PunRPC]
    void RemovePlayerPvp(string name, int Team)
    {

        // Teammate branch, taken only when the removal's team equals this client's PlayerTeam.
        // Unlike RemovePlayer, slot 0 is reassigned here too.
        if (PlayersName.Contains(name) && PlayerPrefs.GetInt("PlayerTeam") == Team)
        {
            int Playerid = PlayersName.IndexOf(name);
            if (PlayersPhoton[Playerid].name != PhotonNetwork.player.name)
            {
                id--;
            }
            Destroy(Players[Playerid]);
            Players.RemoveAt(Playerid);
            PlayersName.RemoveAt(Playerid);
            PlayersPhoton.RemoveAt(Playerid);
            PlayersLvl.RemoveAt(Playerid);
            PlayersOff1.RemoveAt(Playerid);
            PlayersOff2.RemoveAt(Playerid);
            PlayersOff3.RemoveAt(Playerid);
            PlayersOff4.RemoveAt(Playerid);
            GuildNames.RemoveAt(Playerid);
            for (int CurPlayerId = Playerid; CurPlayerId < Players.Count; CurPlayerId++)
            {
                PUIs[CurPlayerId].SetActive(true);
                PUIs[CurPlayerId].GetComponent<PlayerUI>().AssignPlayer(Players[CurPlayerId], false, Players[CurPlayerId].GetPhotonView().owner.name, PlayersLvl[CurPlayerId], PlayersOff1[CurPlayerId], PlayersOff2[CurPlayerId], PlayersOff3[CurPlayerId], PlayersOff4[CurPlayerId], GuildNames[CurPlayerId]);
            }
            for (int CurPlayerId = Players.Count; CurPlayerId < PUIs.Length; CurPlayerId++)
            {
                PUIs[CurPlayerId].SetActive(false);
            }

        }
        // Every remaining client sends the removal, so a name already removed is passed over.
        else if (PlayersNamePVP.Contains(name))
        {
            int Playerid = PlayersNamePVP.IndexOf(name);
            Destroy(EnemyPlayers[Playerid]);
            EnemyPlayers.RemoveAt(Playerid);
            // The enemy slot counter drops with each removal, so the next AddPvpPlayer reuses the
            // last slot.
            EnemyId--;
            PlayersNamePVP.RemoveAt(Playerid);
            PlayersNamePVPGuild.RemoveAt(Playerid);
            PlayersPvpPhoton.RemoveAt(Playerid);
            for (int CurPlayerId = Playerid; CurPlayerId < EnemyPlayers.Count; CurPlayerId++)
            {
                EnemyUIs[CurPlayerId].SetActive(true);
                EnemyUIs[CurPlayerId].GetComponent<PlayerUI>().AssignPlayer(EnemyPlayers[CurPlayerId], false, EnemyPlayers[CurPlayerId].GetPhotonView().owner.name, "", "", "", "", "", PlayersNamePVPGuild[CurPlayerId]);
            }
            for (int CurPlayerId = EnemyPlayers.Count; CurPlayerId < EnemyUIs.Length; CurPlayerId++)
            {
                EnemyUIs[CurPlayerId].SetActive(false);

            }
        }
    }
    /// <summary>
    /// Adds or refreshes a teammate on each client. The local player, whose PhotonPlayer matches
    /// PhotonNetwork.player, is inserted at index 0 and drawn as local in PUIs[0]; anyone else is
    /// appended and drawn in PUIs[id]. A name already in Players is refreshed in place instead.
    /// </summary>
    [PunRPC]
    void AddPlayer( string name, string RealName, PhotonPlayer Player, string Level, string Off1, string Off2, string Off3, string Off4, string Guild)
    {

        // If the named object does not exist yet, the add is run again from a coroutine once it
        // appears.
        if (GameObject.Find(name) == null)
        {
            StartCoroutine(AddPlayerWhenFound(name, RealName, Player, Level, Off1, Off2, Off3, Off4, Guild));
            return;
        }
        // The character is found by object name, so the name sent must match the one the spawn
        // coroutine gave the character.
        if (!Players.Contains(GameObject.Find(name)))
        {
            if (PhotonNetwork.player == Player)
            {
                PUIs[0].SetActive(true);
                PUIs[0].GetComponent<PlayerUI>().AssignPlayer(GameObject.Find(name), true, RealName, Level, Off1, Off2, Off3, Off4, Guild);
                // Inserting at 0 keeps the local player first in every parallel list.
                Players.Insert(0,GameObject.Find(name));
                PlayersName.Insert(0,name);
                PlayersPhoton.Insert(0, Player);
                PlayersLvl.Insert(0, Level);
                PlayersOff1.Insert(0, Off1);
                PlayersOff2.Insert(0, Off2);
                PlayersOff3.Insert(0, Off3);
                PlayersOff4.Insert(0, Off4);
                GuildNames.Insert(0, Guild);
            }
            else
            {
                // Example: with id 1, the first remote teammate uses PUIs[1] and id becomes 2 for
                // the next one.
                PUIs[id].SetActive(true);
                PUIs[id].GetComponent<PlayerUI>().AssignPlayer(GameObject.Find(name), false, RealName, Level, Off1, Off2, Off3, Off4, Guild);
                id++;
                Players.Add(GameObject.Find(name));
                PlayersName.Add(name);
                PlayersPhoton.Add( Player);
                PlayersLvl.Add( Level );
                PlayersOff1.Add( Off1 );
                PlayersOff2.Add( Off2 );
                PlayersOff3.Add( Off3 );
                PlayersOff4.Add( Off4 );
                GuildNames.Add( Guild );
            }
        }
        else
        {
            // Refresh path: the index comes from PlayersName, and index 0 is drawn as the local
            // player.
            int CurId = PlayersName.IndexOf( name );
            PUIs[CurId].SetActive( true );
            if (CurId == 0)
            {
                PUIs[CurId].GetComponent<PlayerUI>().AssignPlayer(Players[CurId], true, RealName, Level, Off1, Off2, Off3, Off4, Guild);
            }
            else { 
                PUIs[CurId].GetComponent<PlayerUI>().AssignPlayer(Players[CurId], false, RealName, Level, Off1, Off2, Off3, Off4, Guild);
            }
            PlayersName[CurId] = name;
            PlayersPhoton[CurId] = Player;
            PlayersLvl[CurId] = Level;
            PlayersOff1[CurId] = Off1;
            PlayersOff2[CurId] = Off2;
            PlayersOff3[CurId] = Off3;
            PlayersOff4[CurId] = Off4;
            GuildNames[CurId] = Guild;
        }

    }

    private IEnumerator AddPlayerWhenFound(string name, string RealName, PhotonPlayer Player, string Level, string Off1, string Off2, string Off3, string Off4, string Guild)
    {
        do
        {
            // Checks once per frame until the object exists, then repeats the add with the same
            // arguments.
            yield return null;
        } while (GameObject.Find(name) == null);
        AddPlayer(name, RealName, Player, Level, Off1, Off2, Off3, Off4, Guild);
    }

    [PunRPC]
    void AddPvpPlayer(string name, string RealName, int Team, PhotonPlayer Player, string Level, string Off1, string Off2, string Off3, string Off4, string Guild)
    {

        // Same deferral as in AddPlayer when the character object is not found yet.
        if (GameObject.Find(name) == null)
        {
            StartCoroutine(AddPvpPlayerWhenFound(name, RealName, Team, Player, Level, Off1, Off2, Off3, Off4, Guild));
            return;
        }
        // Players on this client's PlayerTeam become teammates as in AddPlayer, but their panels
        // show blank offhand items. Players on another team go to the enemy lists.
        if (!Players.Contains(GameObject.Find(name)) && PlayerPrefs.GetInt("PlayerTeam") == Team)
        {
            if (PhotonNetwork.player == Player)
            {
                PUIs[0].SetActive(true);
                PUIs[0].GetComponent<PlayerUI>().AssignPlayer(GameObject.Find(name), true, RealName, Level, "", "", "","", Guild);
                Players.Insert(0, GameObject.Find(name));
                PlayersName.Insert(0, name);
                PlayersPhoton.Insert(0, Player);
                PlayersLvl.Insert(0, Level);
                PlayersOff1.Insert(0, Off1);
                PlayersOff2.Insert(0, Off2);
                PlayersOff3.Insert(0, Off3);
                PlayersOff4.Insert(0, Off4);
                GuildNames.Insert(0, Guild);
            }
            else
            {
                PUIs[id].SetActive(true);
                PUIs[id].GetComponent<PlayerUI>().AssignPlayer(GameObject.Find(name), false, RealName, Level, "", "", "", "", Guild);
                id++;
                Players.Add(GameObject.Find(name));
                PlayersName.Add(name);
                PlayersPhoton.Add(Player);
                PlayersOff1.Add(Off1);
                PlayersOff2.Add(Off2);
                PlayersOff3.Add(Off3);
                PlayersOff4.Add(Off4);
                GuildNames.Add(Guild);
                PlayersLvl.Add(Level);
            }
        }
        else if (!EnemyPlayers.Contains(GameObject.Find(name)) && PlayerPrefs.GetInt("PlayerTeam") != Team)
        {
            // The enemy panel's parent is turned on as well, then slot EnemyId is filled and the
            // counter advanced.
            EnemyUIs[EnemyId].transform.parent.gameObject.SetActive(true);
            EnemyUIs[EnemyId].SetActive(true);
            EnemyUIs[EnemyId].GetComponent<PlayerUI>().AssignPlayer(GameObject.Find(name), false, RealName, Level, "", "", "", "", Guild);
            EnemyId++;
            EnemyPlayers.Add(GameObject.Find(name));
            PlayersNamePVP.Add(name);
            PlayersNamePVPGuild.Add(Guild);
            PlayersPvpPhoton.Add( Player );

        }

    }

    private IEnumerator AddPvpPlayerWhenFound(string name, string RealName, int Team, PhotonPlayer Player, string Level, string Off1, string Off2, string Off3, string Off4, string Guild)
    {
        do
        {
            yield return null;
        } while (GameObject.Find(name) == null);
        AddPvpPlayer(name, RealName, Team, Player, Level, Off1, Off2, Off3, Off4, Guild);
    }

    void GeneratePvpArea( )
    {
        // The PvP arena is one fixed scene object at the origin, and StartGame is sent to _Server
        // right after.
        PhotonNetwork.InstantiateSceneObject("PVPRooms/PVPRoom 1", new Vector3(0, 0, 0), Quaternion.identity, 0, null);
        GameObject.Find("_Server").SendMessage("StartGame");
    }

    void RespawnPlayer(GameObject Player)
    {
        // Puts the player half a unit above the spawner along this object's up axis, so Base must
        // already be set by CharacterSpawnPvp.
        Player.transform.position = Base.transform.position + transform.up * 0.5f;
    }
    /// <summary>
    /// Spawns the local character in a PvP match. It waits for the team base, takes spawner
    /// PlayerId - 1, sets up the camera and score entries, announces the player with AddPvpPlayer
    /// and sets health, then opens the PvP panel for this team.
    /// </summary>
    IEnumerator CharacterSpawnPvp( int BaseId )
    {
        Debug.LogWarning( "Spawn PVP Player" + BaseId );
        // Waits each frame for the base object; for example, BaseId 2 waits for Base2.
        do
        {
            yield return new WaitForSeconds(0.001f);

        } while (GameObject.Find("Base" + BaseId)==null);
        // Team points are indexed from 0, so BaseId 1 uses index 0.
        PointSystem.Points.AddTeamPoint(BaseId-1, 0);
        MainCamera.transform.GetChild(0).GetComponent<AudioListener>().enabled = false;
        GameObject Spawners = GameObject.Find("Base" + BaseId).transform.FindChild("Spawners").gameObject;
        MainCamera.SetActive( true );
        // PlayerId is 1-based: PlayerId 3 takes the third spawner, at child index 2.
        Base = Spawners.transform.GetChild( DunStats.PlayerId - 1 ).gameObject;
        GameObject clone = PhotonNetwork.Instantiate( "MainCharacter", Base.transform.position + transform.up * 0.5f, Quaternion.identity, 0 );
        
        clone.SendMessage("IsNotInLobby");
        GetComponent<ChangeProfiles>().LocalPlayer = clone;
        // The character is turned 180 degrees and held in place until the panels are set up after
        // the final 0.3 second wait.
        clone.transform.eulerAngles += new Vector3(0,180,0);
        clone.GetComponent<PlayerScript>().ChangeMove( false );
        clone.GetComponent<PlayerScript>().curRotation = clone.transform.rotation;
        clone.SendMessage("AssignTeam", PlayerPrefs.GetInt("PlayerTeam"));
        List<string> AllIds = new List<string>();
        // AddTeamPlayer gets team - 1, PlayerId - 1 and the nickname as strings. For example, team
        // 2 and PlayerId 1 give 1, 0 and the name.
        AllIds.Add( (PlayerPrefs.GetInt( "PlayerTeam" )-1).ToString() );
        AllIds.Add( ( PlayerId - 1 ).ToString() );
        AllIds.Add( CharacterData.Data.chara.Player_NickName);
        PointSystem.Points.SendMessage("AddTeamPlayer", AllIds);

        // The name joins Player, PlayerId and the team, so PlayerId 2 on team 1 gives Player21.
        // AddPvpPlayer below sends the same name, which lets other clients find the object.
        clone.SendMessage( "RenameIt", ( "Player" + DunStats.PlayerId + PlayerPrefs.GetInt( "PlayerTeam" ) ) );

		clone.SendMessage("GiveNickName", CharacterData.Data.chara.Player_NickName);
        MainCamera.BroadcastMessage("AssignObjectFocus", clone.transform, SendMessageOptions.DontRequireReceiver );
        MainCamera.BroadcastMessage("AssingSightPlayer", clone, SendMessageOptions.DontRequireReceiver);
        clone.GetComponent<PlayerScript>().PlayerCamera = MainCamera;
        Debug.LogWarning(MainCamera.transform.GetChild(0).gameObject.name.ToString());
		MainCamera.BroadcastMessage( "DisableBlur" );
		MainCamera.SendMessage( "AssignTarget", clone );
        MainCamera.transform.GetChild(0).GetComponent<ClearSight>().enabled = true;
        MainCamera.transform.GetChild(0).GetComponent<Camera>().enabled = true;
        Cameras = new List<GameObject>();
		Cameras.Add( MainCamera );

        // Half a second passes before the selection camera goes off and the loading screen closes.
        yield return new WaitForSeconds(0.5f);
        SelectionRoom.GetComponent<SelectChar>().SelectionCamera.gameObject.SetActive(false);
        Loading.LoadingScreen.StopLoading();
        GameObject.Find("EventCamera").GetComponent<EventCameraController>().InitialPos(clone);


        string Off1 = string.Empty;
        string Off2 = string.Empty;
        string Off3 = string.Empty;
        string Off4 = string.Empty;

        // An offhand slot holding the text null is empty. Otherwise its unique id is looked up in
        // Item_Unigue_ID, and the base id at the same index in Item_Base_ID is sent.
        if (Data.chara.Equiped_Offhand_1_Item_UID != "null")
        {
            Off1 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_1_Item_UID)].ToString();
        }
        if (Data.chara.Equiped_Offhand_2_Item_UID != "null")
        {
            Off2 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_2_Item_UID)].ToString();
        }
        if (Data.chara.Equiped_Offhand_3_Item_UID != "null")
        {
            Off3 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_3_Item_UID)].ToString();
        }
        if (Data.chara.Equiped_Offhand_4_Item_UID != "null")
        {
            Off4 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_4_Item_UID)].ToString();
        }
       

        photonView.RPC("AddPvpPlayer", PhotonTargets.All, "Player" + DunStats.PlayerId + (int)PlayerPrefs.GetInt("PlayerTeam"), Data.chara.Player_NickName, PlayerPrefs.GetInt("PlayerTeam"), PhotonNetwork.player, Data.chara.Player_Level, Off1, Off2, Off3, Off4, Data.chara.GuildName);
        

        // Health is base + round(base * (PlayerHealthMod / 100 + PlayerSkillsMods[10])), rounded
        // again. Example: base 100, PlayerHealthMod 20 and a skill mod of 0.1 give 100 + round(30)
        // = 130.
        float newHealth = Mathf.RoundToInt(Data.chara.PlayerHealthBase + Mathf.RoundToInt(Data.chara.PlayerHealthBase * (Data.chara.PlayerHealthMod / 100f + (float)Data.chara.PlayerSkillsMods[10]))) * 1f;
        clone.SendMessage("ChangeHealth", newHealth);
        clone.SendMessage("FullHealth", newHealth);

        if (PhotonNetwork.isMasterClient)
        {
            CancelInvoke("CountdownLevelCreation");
        }
        // Event text panels stay hidden in PvP; CharacterSpawn turns the same panels on.
        EventsController.Events.MainEventText.transform.parent.parent.gameObject.SetActive(false);
        EventsController.Events.SecEventText.transform.parent.parent.gameObject.SetActive(false);
        EventsController.Events.MainEventText.transform.parent.parent.parent.gameObject.SetActive(false);
        yield return new WaitForSeconds( 0.3f );
        clone.SendMessage("StartCheckEquipment");
        SelectionRoom.SendMessage("DisableIt");
        Radar.SetActive(false);
        ZenreLorMap.TheMiniMap.gameObject.SetActive(false);
        clone.GetComponent<PlayerScript>().ChangeMove(true);
        PointSystem.Points.PvpPanel.SetActive(true);
        PointSystem.Points.PvpPanel.transform.parent.gameObject.SetActive(true);
        // Team 1 shows the BLUEBACK and EREDBACK backgrounds; any other team shows REDBACK and
        // EBLUEBACK.
        if (PlayerPrefs.GetInt("PlayerTeam") == 1)
        {
            PointSystem.Points.PvpPanel.transform.FindChild("BLUEBACK").gameObject.SetActive(true);
            PointSystem.Points.PvpPanel.transform.FindChild("EREDBACK").gameObject.SetActive(true);

        }
        else
        {
            PointSystem.Points.PvpPanel.transform.FindChild("REDBACK").gameObject.SetActive(true);
            PointSystem.Points.PvpPanel.transform.FindChild("EBLUEBACK").gameObject.SetActive(true);

        }

        PhotonServerManager.MyServerManager.SelectionRoom.GetComponent<SelectChar>().SendMessage("DisableSlot");
    }
    /// <summary>
    /// Sends IsDead with true to the local player script.
    /// </summary>
    void SuicideLocalPlayer()
    {
        bool isDeadMsg = true;
        PlayerScript.LocalPlayerScript.SendMessage("IsDead", isDeadMsg);
    }
    void CloseMissionMenu()
    {
        MissionMenu.SetActive(false);
        if (PlayerScript.LocalPlayerScript)
        {
            PlayerScript.LocalPlayerScript.ChangeMove(true);
        }
    }
    void FixedUpdate()
    {
        // Pressing B while the mission menu is open closes it, frees movement and starts the event
        // camera's dungeon movement when that camera exists.
        if (ControllerInputsV2.ControllerInputs.IsInput("B", "Pressed") && MissionMenu.activeSelf)
        {
            CloseMissionMenu();
            if (EventCameraController.CameraController != null)
            {
                EventCameraController.CameraController.StartDungeonMovement();

            }
            
        }

        // Editor only: Space toggles DebugRPCS.
        if (Input.GetKeyDown(KeyCode.Space) && Application.isEditor)
        {
            DebugRPCS = !DebugRPCS;
        }
    }
    public GameObject SecondCountDown;

    int GenerateTries;
    /// <summary>
    /// Set by CheckThemAll after a clean check, and MakeItAtNet waits for it. Generate for GameType
    /// "5" and CheckingBuilding's restart clear it.
    /// </summary>
    public bool LevelMade;
    /// <summary>
    /// A spectator (PlayerPrefs SpectatorMode 1) gets no character: once the level is ready the
    /// main camera comes on and its SpectatorMode follows the players.
    /// </summary>
    IEnumerator Spectator()
    {
        do
        {
            yield return new WaitForSeconds(0.001f);
        } while (!LevelReady);
        MainCamera.SetActive(true);
        MainCamera.transform.GetChild(0).GetComponent<Camera>().enabled = true;
        MainCamera.AddComponent<SpectatorMode>();
        SelectionRoom.GetComponent<SelectChar>().SelectionCamera.gameObject.SetActive(false);
        Loading.LoadingScreen.StopLoading();
    }

    /// <summary>
    /// Spawns the local character once LevelReady holds. It runs GameType "5" bookkeeping, secret
    /// rooms and props on the master, and map and exit-event setup. It then places the character at
    /// spawner PlayerId - 1 of the part named 0, sets up camera and UI, sends the AddPlayer
    /// announcement and health, and finally starts the timer or hides its text.
    /// </summary>
    IEnumerator CharacterSpawn(string PlayerName)
    {
        int SelExitEventId = 0;
        int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out SelExitEventId);
        if (SelExitEventId == (int)EventsController.ExitEvent.Protect)
        {
            LevelReady = true;
        }
        do
        {

            yield return new WaitForSeconds(0.001f);
        } while (!LevelReady);
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && PointSystem.Points.MainExpsEndless.Count == 0 && PhotonNetwork.isMasterClient)
        {
            // First survival dungeon: shared respawns are (6 - Diff) per player, so Diff 2 with 3
            // players gives 12.
            int MaxRespawns = (6 - int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString())) * PhotonNetwork.room.playerCount;
            RPCManager.RPCS.AddRPC(PointSystem.Points.gameObject.name, PhotonTargets.All, "AssignCurDeaths", MaxRespawns );
            RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> Survival dungeon 1 started </color>" );
        }
        else if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && PointSystem.Points.MainExpsEndless.Count != 0 && PhotonNetwork.isMasterClient)
        {
            // Later dungeons announce their number, which is the finished count plus one.
            RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> Survival dungeon " + (PointSystem.Points.MainExpsEndless.Count + 1) + " started </color>" );

            // With SurvivalBossNum 5 this fires for dungeons 6, 12, 18 and so on.
            if ((PointSystem.Points.MainExpsEndless.Count + 1) % (DunStats.SurvivalBossNum + 1) == 0)
            {
                RPCManager.RPCS.AddRPC(DunStats.gameObject.name, PhotonTargets.All, "ShowNotification", "The difficulty of the enemies is raised");
            }
            // Finished is cleared for the new survival dungeon.
            PointSystem.Points.Finished = false;
        }
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
        {
            PointSystem.Points.FinalUIDungeon.SetActive(false);
        }

        if (PhotonNetwork.isMasterClient)
        {
            // MakeSecretRoom goes to every part, side piece and dead-end room on the master. These
            // lists now hold the network copies made by MakeItAtNet.
            for (int cnt = 0; cnt < _DungeonParts.Count; cnt++)
            {
                _DungeonParts[cnt].BroadcastMessage("MakeSecretRoom", SendMessageOptions.DontRequireReceiver);
            }
            for (int cnt = 0; cnt < ExtrasRooms.Count; cnt++)
            {
                ExtrasRooms[cnt].BroadcastMessage("MakeSecretRoom", SendMessageOptions.DontRequireReceiver);
            }
            for (int cnt = 0; cnt < ExtrasParts.Count; cnt++)
            {
                ExtrasParts[cnt].BroadcastMessage("MakeSecretRoom", SendMessageOptions.DontRequireReceiver);
            }
        }
        
		yield return new WaitForSeconds( 0.001f );
		ZenreLorMap.TheMiniMap.MapIsOpedAgain = false;
		ZenreLorMap.TheMiniMap.SetMap ();
        // These three exit events run their requirement check once before props are created and
        // again after.
        if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.DestroyGenerators || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EnableGenerators || EventsController.Events.MyExitEvent == EventsController.ExitEvent.DestroyTheField)
        {
            EventsController.Events.CheckExitEventRequirements();
            yield return new WaitForSeconds(0.001f);
        }
        if (PhotonNetwork.isMasterClient)
        {
            gameObject.SendMessage("CreateProps");
        }
        yield return new WaitForSeconds(0.001f);
        EventsController.Events.CheckExitEventRequirements();
		MainCamera.SetActive( true );
		MainCamera.transform.GetChild(0).GetComponent<AudioListener>().enabled = false;
		// The character is a networked MainCharacter at spawner PlayerId - 1 of the Checking
		// component on the object named 0, so PlayerId 1 uses Spawners[0].
		GameObject clone = PhotonNetwork.Instantiate( "MainCharacter", GameObject.Find( "0" ).GetComponent<Checking>().Spawners[DunStats.PlayerId - 1].transform.position, Quaternion.identity, 0 );
        // In the Protect event the same spawner is stored as the respawn point.
        if (SelExitEventId == (int)EventsController.ExitEvent.Protect)
        {
            clone.GetComponent<PlayerScript>().SpawnPosition = GameObject.Find("0").GetComponent<Checking>().Spawners[DunStats.PlayerId - 1];
        }
			PlayerScript.LocalPlayerScript = null;
        PlayerScript.LocalPlayerScript = clone.GetComponent<PlayerScript>();
        // A local spawn effect is placed 2.8 units above the spawner.
        GameObject SpawnEffect = Instantiate(Resources.Load("CharacterSpawn_v2"), GameObject.Find("0").GetComponent<Checking>().Spawners[DunStats.PlayerId - 1].transform.position + new Vector3(0,2.8f,0), Quaternion.identity) as GameObject;
		ZenreLorMap SetMap = FindObjectOfType<ZenreLorMap> ();
		if (SetMap != null) {
			
			SetMap.SetupPlayersMap( clone );
		}
        clone.SendMessage("IsNotInLobby");
        GetComponent<ChangeProfiles>().LocalPlayer = clone;
        clone.transform.eulerAngles += new Vector3(0, 180, 0);
        clone.GetComponent<PlayerScript>().ChangeMove(false);
        clone.GetComponent<PlayerScript>().curRotation = clone.transform.rotation;
        // Dungeon players all report team 0 to AddTeamPlayer, along with PlayerId - 1 and the
        // nickname.
        List<string> AllIds = new List<string>();
        AllIds.Add("0");
        AllIds.Add( ( DunStats.PlayerId - 1 ).ToString() );
		AllIds.Add( CharacterData.Data.chara.Player_NickName);
        PointSystem.Points.SendMessage("AddTeamPlayer", AllIds); 
        // RenameIt uses the PlayerName passed in, which is also the name AddPlayer looks up on
        // other clients.
        clone.SendMessage("RenameIt", PlayerName);
		MainCamera.BroadcastMessage("AssignObjectFocus", clone.transform, SendMessageOptions.DontRequireReceiver );
		MainCamera.BroadcastMessage("AssingSightPlayer", clone, SendMessageOptions.DontRequireReceiver);
		clone.GetComponent<PlayerScript>().PlayerCamera = MainCamera;
        MainCamera.BroadcastMessage("DisableBlur");
        MainCamera.SendMessage("AssignTarget", clone);
		MainCamera.transform.GetChild(0).GetComponent<ClearSight>().enabled = true;
        if (PlayerUI.TheLocalUi != null)
        {
            PlayerUI.TheLocalUi.gameObject.transform.parent.gameObject.SetActive(true);
        }
        Cameras = new List<GameObject>();
		Cameras.Add( MainCamera );

		yield return new WaitForSeconds( 0.5f );
		 clone.SendMessage("GiveNickName", CharacterData.Data.chara.Player_NickName);
		SelectionRoom.GetComponent<SelectChar>().SelectionCamera.gameObject.SetActive(false);
        Loading.LoadingScreen.StopLoading();
       GameObject.Find("EventCamera").GetComponent<EventCameraController>().InitialPos(clone);
       MissionMenu.SetActive( true );

        string Off1 = string.Empty;
        string Off2 = string.Empty;
        string Off3 = string.Empty;
        string Off4 = string.Empty;
        // Same offhand lookup as in CharacterSpawnPvp, but here the ids also reach teammates'
        // panels through AddPlayer.
        if (Data.chara.Equiped_Offhand_1_Item_UID != "null")
        {
            Off1 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_1_Item_UID)].ToString();
        }
        if (Data.chara.Equiped_Offhand_2_Item_UID != "null")
        {
            Off2 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_2_Item_UID)].ToString();
        }
        if (Data.chara.Equiped_Offhand_3_Item_UID != "null")
        {
            Off3 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_3_Item_UID)].ToString();
        }
        if (Data.chara.Equiped_Offhand_4_Item_UID != "null")
        {
            Off4 = Data.Inv_Items.Item_Base_ID[Data.Inv_Items.Item_Unigue_ID.IndexOf(Data.chara.Equiped_Offhand_4_Item_UID)].ToString();
        }
        // The four item bars start empty, while the dash bar and ITEM 5 are filled to their
        // maximum after the announcement.
        if (GameObject.Find("ITEM 1"))
        {
            GameObject.Find("ITEM 1").GetComponent<EnergyBar>().valueCurrent = 0;
        }
        if (GameObject.Find("ITEM 2"))
        {
            GameObject.Find("ITEM 2").GetComponent<EnergyBar>().valueCurrent = 0;
        }
        if (GameObject.Find("ITEM 3"))
        {
            GameObject.Find("ITEM 3").GetComponent<EnergyBar>().valueCurrent = 0;
        }
        if (GameObject.Find("ITEM 4"))
        {
            GameObject.Find("ITEM 4").GetComponent<EnergyBar>().valueCurrent = 0;
        }

        // Sent to all clients, so each one, this client included, runs AddPlayer and places this
        // player in its lists.
        photonView.RPC("AddPlayer", PhotonTargets.All, PlayerName, Data.chara.Player_NickName, PhotonNetwork.player, Data.chara.Player_Level, Off1, Off2, Off3, Off4, Data.chara.GuildName);

        if (PlayerUI.TheLocalUi)
        {
            PlayerUI.TheLocalUi.transform.FindChild("DashBar").GetComponent<EnergyBar>().valueCurrent = PlayerUI.TheLocalUi.transform.FindChild("DashBar").GetComponent<EnergyBar>().valueMax;
        }
        if (GameObject.Find("ITEM 5"))
        {
            GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueCurrent = GameObject.Find("ITEM 5").GetComponent<EnergyBar>().valueMax;
        }
        float newHealth = Mathf.RoundToInt(Data.chara.PlayerHealthBase + Mathf.RoundToInt(Data.chara.PlayerHealthBase * (Data.chara.PlayerHealthMod / 100f + (float)Data.chara.PlayerSkillsMods[10]))) * 1f;
        clone.SendMessage("ChangeHealth", newHealth);
        clone.SendMessage("FullHealth", newHealth);
        // Master only: the Protect event starts waves on the part named 0, the build timer stops
        // and SelectSpawn is sent to this object.
        if (PhotonNetwork.isMasterClient)
        {
            SelExitEventId = 0;
            int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out SelExitEventId);
            if (SelExitEventId== (int)EventsController.ExitEvent.Protect)
            {
                GameObject.Find("0").SendMessage("StartWaves");
            }
            CancelInvoke("CountdownLevelCreation");
            gameObject.SendMessage("SelectSpawn");
        }
        // Event text panels are shown again after being hidden in PvP.
        EventsController.Events.MainEventText.transform.parent.parent.gameObject.SetActive(true);
        EventsController.Events.SecEventText.transform.parent.parent.gameObject.SetActive(true);
        EventsController.Events.MainEventText.transform.parent.parent.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
		clone.SendMessage("StartCheckEquipment");
		SelectionRoom.SendMessage("DisableIt", SendMessageOptions.DontRequireReceiver);
        // Only the Protect event (8) and GameType "4" run the timer; in every other mode the
        // countdown text is hidden.
        if (SelExitEventId == (int)EventsController.ExitEvent.Protect || PhotonNetwork.room.customProperties["GameType"].ToString() == "4")
        {
            // Each client queues SendforTimer for all, so the master collects one call per client
            // before starting the countdown.
            RPCManager.RPCS.AddRPC(base.transform.name, PhotonTargets.All, "SendforTimer");
        }
        else
        {
            GetComponent<Countdown>().CountdownText.gameObject.SetActive(false);
        }
        
        clone.SendMessage("StartCountingPlayTime");
        clone.GetComponent<PlayerScript>().ChangeMove( true );
        GameObject.Find("MapCamera").GetComponent<ZenreLorMap>().RevealPiece("0");
        PhotonServerManager.MyServerManager.SelectionRoom.GetComponent<SelectChar>().SendMessage("DisableSlot", SendMessageOptions.DontRequireReceiver);
        // Clearing Send lets the next MakeItAtNet send StartGame again.
        Send = false;
    }
    void SendforTimer()
    {
        // Counts each arrival; the repeating CheckTimer is started only once.
        SendForTimerCounter++;
        if (!IsInvoking("CheckTimer"))
        {
            InvokeRepeating("CheckTimer",0,0.5f);
        }
        
    }
    void CheckTimer()
    {
        // The timer only starts on the master, and only once the counter reaches
        // playerCount.
        if (SendForTimerCounter >= PhotonNetwork.room.playerCount && PhotonNetwork.isMasterClient)
        {
            CancelInvoke("CheckTimer");
            SendForTimerCounter = 0;
           

            // Splits the room's Time property, given in seconds: 150 gives 2 minutes and 30
            // seconds. If it does not parse, the countdown starts at 0:00.
            int Min = 0;
            int Sec = 0;
            int Time;
            int.TryParse(PhotonNetwork.room.customProperties["Time"].ToString(), out Time);
            Min = Time / 60;
            Sec = Time - (Min * 60);

            GetComponent<Countdown>().StartCoundtown(Min, Sec);
        }

    }

    public bool DebugRPCS;
    public GameObject PlaceWindowPc;
    public GameObject PlaceWindowXbox;

    /// <summary>
    /// 1-based slot of this player, used to pick a spawner at PlayerId - 1 and to build the
    /// character's name.
    /// </summary>
    public int PlayerId;
    /// <summary>
    /// Number of SendforTimer calls received, reset to 0 when the countdown starts.
    /// </summary>
    private int SendForTimerCounter;

	#endregion
}
