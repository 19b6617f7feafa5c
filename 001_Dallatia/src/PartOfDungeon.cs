/*
 * Places dungeon pieces at a connection point and moves the local player between secret rooms and
 * their entrances. Each generation method picks a prefab from the shared DungeonStats arrays and
 * instantiates it at this object's position and rotation. It then links the new piece's start
 * waypoint with this object's first child waypoint in both directions, restores the prefab name,
 * takes an Id from Dungeon.PartId() and hands the piece to DungeonStats through AddPart or
 * AddExtraPart. NextPart chooses between corridors, corners, rooms, event rooms, an ending or a
 * deadend from counters and flags kept on DungeonStats, so the layout depends on the order in
 * which sockets run it. Secret rooms are spawned on every client through an RPC, after which
 * LateUpdate watches the local player's distance and moves them between the entrance and the room.
 */
using UnityEngine;

public class PartOfDungeon : Photon.MonoBehaviour {
	
	/// <summary>
	/// Shared generator state, cached from the DungeonStats.DunStats singleton in Awake; every
	/// method below reads prefab arrays and counters through it, so Awake must have run first.
	/// </summary>
	DungeonStats Dungeon;
	/// <summary>
	/// Per-call selection flags: NextPart sets them while choosing a piece, and its counting step
	/// turns IsCorner, Room, EventRoom and Collidor into AddCollidor, AddRoom or AddEventRoom
	/// calls.
	/// </summary>
	private bool IsCorner, Room, Collidor, Ending, EventRoom;
	/// <summary>
	/// Inspector flags marking this socket as the way into a secret room or the way back out;
	/// either one makes NextPart place nothing and turns on the proximity check in LateUpdate.
	/// </summary>
	public bool SecretRoomEntrance, SecretRoomExit;
	/// <summary>
	/// SecretRoom is the instance MakeRoom spawned for an entrance, Entance is the entrance object
	/// an exit receives through AssignEntrance, and SecretRoomPlace is the transform TransferPlayer
	/// puts the local player on.
	/// </summary>
	public GameObject SecretRoom, Entance, SecretRoomPlace;
	/// <summary>
	/// Whether the local player currently counts as standing at this socket; LateUpdate uses it to
	/// switch between the 3-unit enter check and the 5-unit leave check.
	/// </summary>
	bool PlayerLocalIn = false;

	void Awake(){
		// Sockets start with their collider off; MakeRoom and AssignEntrance turn the BoxCollider
		// back on, as a trigger, once a secret room is attached.
		this.GetComponent<Collider>().enabled = false;
		Dungeon = DungeonStats.DunStats;
	}

	/// <summary>
	/// Places a room from Dungeon.Rooms, registers it through AddRoom and the AddPart coroutine,
	/// and reopens the dungeon for an ending.
	/// </summary>
	void CreateRoom(){
		int CurRoom = Dungeon.RetRoomId();
		// The room index comes from RetRoomId rather than a random draw here, so which room is
		// used is decided by DungeonStats.
		GameObject RandomPart = Dungeon.Rooms[CurRoom] as GameObject;
		Ending = false;
		string RandomPartName = RandomPart.name;
		
		// Unity names an instantiated copy after its prefab with a clone suffix, which is why the
		// prefab name is saved first and written back afterwards.
		RandomPart = Instantiate(RandomPart,this.transform.position,this.transform.rotation) as GameObject;
		// When the new piece's Checking.StartWaypoints and this socket's first child both carry a
		// WaypointNode, each is added to the other's neighbors, joining the new piece's path graph
		// to the one it hangs from. If any step of this chain is missing the piece is placed
		// without a link. Only child 0 is checked, so the socket's waypoint must be its first
		// child.
		if (RandomPart.GetComponent<Checking>()) {
			if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
				if (this.transform.childCount > 0) {
					if (this.transform.GetChild(0).GetComponent<WaypointNode>()) { 
						RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(this.transform.GetChild(0).GetComponent<WaypointNode>());
						this.transform.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
					}
				}
			}
		}

		RandomPart.name = RandomPartName;
		// Clearing HasEnded reopens the ending: CreateEnding and the ending branch of NextPart may
		// run again after a room is added here.
		Dungeon.HasEnded = false;
		// Room prefabs must carry a Checking component, since its Id is set here without a
		// presence check.
		RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
		// SendMessage runs AddRoom synchronously, before the AddPart coroutine is started.
		Dungeon.SendMessage("AddRoom");
		Dungeon.StartCoroutine("AddPart",RandomPart);
	}

	/// <summary>
	/// Places the final piece: with HasEnded already true it does nothing; otherwise it picks an
	/// endless-mode or normal ending, places and links it, marks HasEnded and starts the
	/// CheckThemAll coroutine on DungeonStats.
	/// </summary>
	void CreateEnding(){
		if(!Dungeon.HasEnded){
			int endingIndex = 0;
			GameObject RandomPart = null;
			string RandomPartName = string.Empty;

			bool gotEvent  = false ; 
			// The second if is the body of the first, so the endless pool is considered only when
			// the room's GameType property is "5". The modulo check sends the step to the normal
			// pool whenever Count+1 is a multiple of SurvivalBossNum. With SurvivalBossNum 5 and 4
			// entries in MainExpsEndless, (4+1)%5 is 0, so a normal ending is used; with 3
			// entries, 4%5 is 4, giving an endless ending. An empty list takes the endless pool.
			// SurvivalBossNum must be nonzero, because integer modulo by zero throws.
			if(PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
			if(((PointSystem.Points.MainExpsEndless.Count+1)%(DungeonStats.DunStats.SurvivalBossNum)) != 0 || PointSystem.Points.MainExpsEndless.Count==0)
			{
				endingIndex = Random.Range(0,Dungeon.EndingsEndless.Length);
				RandomPart = Dungeon.EndingsEndless[endingIndex] as GameObject;
				RandomPartName = RandomPart.name;
				gotEvent = true ;
			}
			if(!gotEvent){
				// Normal endings are redrawn until one without a ProtectEventBase component comes
				// up, so Endings must hold at least one such prefab or the loop does not end.
				if(PhotonNetwork.room!=null && PhotonNetwork.room.maxPlayers==1)
				{
					RandomPart = null;
					do{
						endingIndex = Random.Range(0,Dungeon.Endings.Length);
						RandomPart = Dungeon.Endings[endingIndex] as GameObject;
					}while(RandomPart.GetComponent<ProtectEventBase>());
				}
				else
				{
					RandomPart = null;
					do{
						endingIndex = Random.Range(0,Dungeon.Endings.Length);
						RandomPart = Dungeon.Endings[endingIndex] as GameObject;
					}while(RandomPart.GetComponent<ProtectEventBase>());
				}

				// Reading Endings by endingIndex gives the prefab the loop settled on; its name is
				// kept for the rename after instantiation.
				RandomPart = Dungeon.Endings[endingIndex] as GameObject;
				RandomPartName = RandomPart.name;
			}

			Ending = true;
			
			RandomPart = Instantiate(RandomPart,this.transform.position,this.transform.rotation) as GameObject;
			
			if (RandomPart.GetComponent<Checking>()) {
				if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
					if (this.transform.childCount > 0) {
						if (this.transform.GetChild(0).GetComponent<WaypointNode>()) { 
							RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(this.transform.GetChild(0).GetComponent<WaypointNode>());
							this.transform.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
						}
					}
				}
			}
			
			RandomPart.name = RandomPartName;
			// Setting HasEnded blocks another ending: CreateEnding returns at its guard, and
			// NextPart, once all rooms are placed, falls through to a deadend.
			Dungeon.HasEnded = true;
			Dungeon.SendMessage("AddPart",RandomPart);
			// CheckThemAll is started only after the ending has been handed to AddPart.
			Dungeon.StartCoroutine("CheckThemAll");
			Dungeon.HasEnded = true;
		}
	}
	
	/// <summary>
	/// Places one corridor tagged with CurRoom through MultibleExitId; unlike CreateRoom it sends
	/// no count message, only the AddPart coroutine.
	/// </summary>
	void CreateCollidor(int CurRoom){
		GameObject RandomPart;
		// During the Escort and EscortCaptain exit events, corridors flagged Elevator are redrawn,
		// so at least one non-elevator corridor must exist then.
		if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){	
			do{
				int RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
				RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
			}while(RandomPart.GetComponent<Checking>().Elevator);
		}
		else{
			int RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
			RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
		}
		
		// MultibleExitId is written on the prefab's Checking component before Instantiate, not on
		// the new copy.
		RandomPart.GetComponent<Checking>().MultibleExitId = CurRoom;
		string RandomPartName = RandomPart.name;
		
		RandomPart = Instantiate(RandomPart,this.transform.position,this.transform.rotation) as GameObject;
		if (RandomPart.GetComponent<Checking>()) {
			if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
				if (this.transform.childCount > 0) {
					if (this.transform.GetChild(0).GetComponent<WaypointNode>()) { 
						RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(this.transform.GetChild(0).GetComponent<WaypointNode>());
						this.transform.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
					}
				}
			}
		}

		RandomPart.name = RandomPartName;
		RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
		Dungeon.StartCoroutine("AddPart",RandomPart);
	}
	
	/// <summary>
	/// Builds a short side branch off this socket: zero or one extra piece (Random.Range(0,2) never
	/// returns 2), then one cap from Dungeon.Deadends. NumOfDeadendsGoing is raised on entry and
	/// lowered on exit, so it counts branches still being built; an exception in between would
	/// leave it raised.
	/// </summary>
	void CreateDeadend(int CurRoom){
		DungeonStats.DunStats.NumOfDeadendsGoing++;
		int NumOfEnds = Random.Range(0,2);
		int RandomPartId;
		// ThisPart is the socket the next piece attaches to; it starts as this object and moves to
		// a socket inside each piece placed.
		Transform ThisPart = this.transform;
		bool NotCorner = true;
		string RandomPartName;
		// Collidors[0] is only a starting value so the variable is assigned before the loop.
		GameObject RandomPart = Dungeon.Collidors[0] as GameObject;
		
		for(int i=0;i<NumOfEnds;i++){
			int CreateEnd = Random.Range(0,100);

			// CreateEnd runs from 0 to 99, so the event-room branch needs 96 to 99 (a 4-in-100
			// chance) and an event-room slot still free.
			if(Dungeon.CurNumOfEventRooms < Dungeon.NumOfEventRooms && CreateEnd > 95){
				RandomPartId = Dungeon.RetEventRoomId();
				RandomPart = Dungeon.EventRooms[RandomPartId] as GameObject;
				// AddEventRoom is called before the piece is instantiated, so the event-room count
				// rises as soon as the prefab is chosen.
				Dungeon.AddEventRoom();

				RandomPartName = RandomPart.name;
				RandomPart = Instantiate(RandomPart,ThisPart.position,ThisPart.rotation) as GameObject;
				if (RandomPart.GetComponent<Checking>()) {
					if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
						if (ThisPart.childCount > 0) {
							if (ThisPart.GetChild(0).GetComponent<WaypointNode>()) { 
								RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(ThisPart.GetChild(0).GetComponent<WaypointNode>());
								ThisPart.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
							}
						}
					}
				}
				
				RandomPart.name = RandomPartName;
				// With at most one extra piece, i is 0 here, so the first piece of the branch
				// carries the CurRoom id.
				if(i == 0){
					RandomPart.GetComponent<Checking>().MultibleExitId = CurRoom;
				}
				RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
				// Makes the first child holding a PartOfDungeon the attach point for the next
				// piece; setting k to childCount ends the search. If no child has one, the next
				// piece goes on the same socket as this one.
				for (int k=0; k < RandomPart.transform.childCount; k++) {
					if(RandomPart.transform.GetChild(k).GetComponent<PartOfDungeon>()){
						ThisPart = RandomPart.transform.GetChild(k);
						k = RandomPart.transform.childCount;
					}
				}
				// Extra pieces go to DungeonStats through AddExtraPart by SendMessage, not the
				// AddPart coroutine used on the main path.
				Dungeon.SendMessage("AddExtraPart",RandomPart);
			}
			else{
				if(CreateEnd < 101 || NotCorner){

					// Corridors for the branch are redrawn while they have MultibleExits, and
					// during the escort events also while they are elevators, so a single-exit,
					// non-elevator corridor must exist.
					if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
						do{
							RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
						}while(RandomPart.GetComponent<Checking>().Elevator || RandomPart.GetComponent<Checking>().MultibleExits);
					}
					else{
						do{
							RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
						}while(RandomPart.GetComponent<Checking>().MultibleExits);
					}

					NotCorner = false;
				}
				else{
					RandomPartId = Random.Range(0,100);
					if(Dungeon.WasLeftCornner){
						if(RandomPartId < 50){
							RandomPartId = Random.Range(0,Dungeon.CornersRight.Length);
							RandomPart = Dungeon.CornersRight[RandomPartId] as GameObject;
						}
					}
					else if(Dungeon.WasRightCornner){
						RandomPartId = Random.Range(0,Dungeon.CornersLeft.Length);
						RandomPart = Dungeon.CornersLeft[RandomPartId] as GameObject;
					}
					else if(RandomPartId < 50){
						if(Dungeon.CornersLeft.Length == 0){
							if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
								do{
									RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
								}while(RandomPart.GetComponent<Checking>().Elevator);
							}
							else{
								RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
								RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
							}
						}
						else{
							RandomPartId = Random.Range(0,Dungeon.CornersLeft.Length);
							RandomPart = Dungeon.CornersLeft[RandomPartId] as GameObject;
						}
					}
					else if(Dungeon.CornersRight.Length == 0){
						if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
							do{
								RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
								RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
							}while(RandomPart.GetComponent<Checking>().Elevator);
						}
						else{
							RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
						}
					}
					else{
						RandomPartId = Random.Range(0,Dungeon.CornersRight.Length);
						RandomPart = Dungeon.CornersRight[RandomPartId] as GameObject;
					}
					
					NotCorner = true;
				}
				
				// Any chosen piece with MultibleExits is swapped for corridors drawn until one
				// without them appears, so non-event pieces in this branch have no MultibleExits
				// flag.
				while(RandomPart.GetComponent<Checking>().MultibleExits){
					RandomPartId = Random.Range(0,Dungeon.Collidors.Length);
					RandomPart = Dungeon.Collidors[RandomPartId] as GameObject;
				}
				RandomPartName = RandomPart.name;
				
				RandomPart = Instantiate(RandomPart,ThisPart.position,ThisPart.rotation) as GameObject;
				// Linking here uses ThisPart, the current end of the branch, rather than this
				// socket.
				if (RandomPart.GetComponent<Checking>()) {
					if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
						if (ThisPart.childCount > 0) {
							if (ThisPart.GetChild(0).GetComponent<WaypointNode>()) { 
								RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(ThisPart.GetChild(0).GetComponent<WaypointNode>());
								ThisPart.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
							}
						}
					}
				}

				RandomPart.name = RandomPartName;
				if(i == 0){
					RandomPart.GetComponent<Checking>().MultibleExitId = CurRoom;
				}
				RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
				for (int k=0; k < RandomPart.transform.childCount; k++) {
					if(RandomPart.transform.GetChild(k).GetComponent<PartOfDungeon>()){
						ThisPart = RandomPart.transform.GetChild(k);
						k = RandomPart.transform.childCount;
					}
				}
				Dungeon.SendMessage("AddExtraPart",RandomPart);

			}
		}
		
		// The cap is drawn with Random.Range(0, Length); a null entry in Deadends skips the cap,
		// but the branch counter is still lowered below.
		RandomPartId = Random.Range(0,Dungeon.Deadends.Length);
		RandomPart = Dungeon.Deadends[RandomPartId] as GameObject;
		Collidor = true;
		if(RandomPart != null){
			RandomPartName = RandomPart.name;
			RandomPart = Instantiate(RandomPart,ThisPart.position,ThisPart.rotation) as GameObject;
			if (RandomPart.GetComponent<Checking>()) {
				if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
					if (ThisPart.childCount > 0) {
						if (ThisPart.GetChild(0).GetComponent<WaypointNode>()) { 
							RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(ThisPart.GetChild(0).GetComponent<WaypointNode>());
							ThisPart.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
						}
					}
				}
			}

			RandomPart.name = RandomPartName;
			// SendMessage delivers AddExtraPart at once, so its receiver runs before
			// MultibleExitId and Id are set on the cap, the reverse of the order used for the
			// extra pieces above.
			Dungeon.SendMessage("AddExtraPart",RandomPart);
			RandomPart.GetComponent<Checking>().MultibleExitId = CurRoom;
			RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
		}
		DungeonStats.DunStats.NumOfDeadendsGoing--;
	}
	#region SecretRoom
	/// <summary>
	/// Only an entrance socket without a room sends the request. The prefab index and height are
	/// rolled once here and sent to every client, including this one, so clients with the same
	/// SecretRooms array spawn the same prefab at the same height.
	/// </summary>
	void MakeSecretRoom(){
		if(SecretRoomEntrance && SecretRoom == null){
			int SecretRoomChance = Random.Range(0,Dungeon.SecretRooms.Length);
			int positiony = Random.Range(10,30);

			photonView.RPC("MakeRoom",PhotonTargets.All,SecretRoomChance,positiony);
		}
	}

	[PunRPC]
	public void MakeRoom(int SecretRoomChance, int positiony){
		if(SecretRoomChance < 0 || SecretRoomChance >= Dungeon.SecretRooms.Length){
			return;
		}
		GameObject go = Dungeon.SecretRooms[SecretRoomChance] as GameObject;
		// x and z come from this socket and y from the roll times 100: a roll of 17 puts the room
		// at y = 1700, and the 10 to 29 range gives heights from 1000 to 2900.
		SecretRoom = Instantiate(go,new Vector3(this.transform.position.x,positiony*100,this.transform.position.z),this.transform.rotation) as GameObject;
		// Every PartOfDungeon in the new room receives AssignEntrance with this socket, so its
		// exit sockets can send the player back here.
		SecretRoom.BroadcastMessage("AssignEntrance",this.gameObject);

		string roomName = string.Empty;
		// Picks a name from 1000 to 2999 that GameObject.Find does not match to an active object;
		// the draw happens on each client separately and is not part of the RPC, so the name can
		// differ between clients.
		do{
			roomName = Random.Range(1000,3000).ToString();
		}
		while(GameObject.Find(roomName));

		SecretRoom.name = roomName;

		//Id setting 
		if(PhotonNetwork.isMasterClient){
			SecretRoom.GetComponent<Checking>().Id =Dungeon.PartId();
		}

		SecretRoom.GetComponent<Checking>().isSecretRoom = true;
		// A kinematic Rigidbody without gravity gives the trigger BoxCollider a body for physics
		// trigger contacts while the socket stays in place; this object must have a BoxCollider.
		this.gameObject.AddComponent<Rigidbody>();
		this.gameObject.GetComponent<Rigidbody>().useGravity = false;
		this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		this.GetComponent<BoxCollider>().enabled = true;
		this.GetComponent<BoxCollider>().isTrigger = true;

	}
	
	/// <summary>
	/// Received by every PartOfDungeon in a newly spawned secret room; only exit sockets keep the
	/// entrance and get the same trigger setup the entrance gets in MakeRoom.
	/// </summary>
	void AssignEntrance(GameObject NewEntrance){
		if(SecretRoomExit){
			this.Entance = NewEntrance;
			this.gameObject.AddComponent<Rigidbody>();
			this.gameObject.GetComponent<Rigidbody>().useGravity = false;
			this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			this.GetComponent<BoxCollider>().enabled = true;
			this.GetComponent<BoxCollider>().isTrigger = true;
		}
	}
	
	/// <summary>
	/// Reached through BroadcastMessage from the opposite side: when the entrance is used, exit
	/// sockets in the room move the local player to their SecretRoomPlace; when an exit is used,
	/// the entrance does the same. A socket without a SecretRoomPlace leaves the player where they
	/// are.
	/// </summary>
	void TransferPlayer(){
		if(SecretRoomExit){
			if(SecretRoomPlace != null){
				// Position and rotation are both copied, so after the move the player faces the
				// way SecretRoomPlace faces.
				PlayerScript.LocalPlayerScript.transform.position = SecretRoomPlace.transform.position;
				PlayerScript.LocalPlayerScript.transform.rotation = SecretRoomPlace.transform.rotation;
			}
		}
		if(SecretRoomEntrance && SecretRoom){
			if(SecretRoomPlace != null){
				PlayerScript.LocalPlayerScript.transform.position = SecretRoomPlace.transform.position;
				PlayerScript.LocalPlayerScript.transform.rotation = SecretRoomPlace.transform.rotation;
			}
		}
	}
	/// <summary>
	/// Only exits, and entrances that own a room, react. Entering needs a distance of 3 or less and
	/// leaving needs more than 5, so between 3 and 5 the state stays as it was. A player walking in
	/// at 4 units is not yet in range, while one who came within 2 and stepped back to 4 still is.
	/// While in range, an action press sends TransferPlayer to the other side and hides the react
	/// button.
	/// </summary>
	void LateUpdate(){
		// No check is possible until a local player exists.
		if( PlayerScript.LocalPlayerScript == null)
			return;
		if(SecretRoomExit || (SecretRoomEntrance && SecretRoom)){
			if(PlayerLocalIn){
				if(Vector3.Distance(this.transform.position,PlayerScript.LocalPlayerScript.transform.position) >5){
					PlayerLocalIn = false;
					PlayerScript.LocalPlayerScript.SendMessage("DisableReactButton");
				}
				else{
					if(PlayerScript.LocalPlayerScript && PlayerScript.LocalPlayerScript.PressAction()){

						if(SecretRoomEntrance){
							// The entrance side broadcasts into its spawned room, the exit side
							// into the entrance object it stored in AssignEntrance.
							SecretRoom.BroadcastMessage("TransferPlayer");
						}
						if(SecretRoomExit){
							Entance.BroadcastMessage("TransferPlayer");
						}

						// PlayerLocalIn is cleared right after the move, so the player must come
						// within 3 units again before the button reappears.
						PlayerLocalIn = false;
						PlayerScript.LocalPlayerScript.SendMessage("DisableReactButton");
					}
				}
			}
			else{

				if(Vector3.Distance(this.transform.position,PlayerScript.LocalPlayerScript.transform.position) <= 3){
					PlayerLocalIn = true;
					PlayerScript.LocalPlayerScript.SendMessage("EnableReactButton");
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Chooses and places the next main-path piece at this socket. While rooms or event rooms are
	/// still owed, it mixes corridors, corners and rooms. Once they are done and no ending exists,
	/// it adds corridors or corners until MinNumOfCollidors is reached and then places the ending.
	/// After HasEnded it places a deadend. Secret-room sockets place nothing.
	/// </summary>
	void NextPart(){
		// Collidors[0] and its name are only initial values; the branches below replace the prefab
		// before it is placed.
		GameObject RandomPart = Dungeon.Collidors[0] as GameObject;
		string RandomPartName = RandomPart.name;
		if(!SecretRoomExit && !SecretRoomEntrance){
			int RandomCollidorId;

			// When the previous piece was neither a room nor a corner, the first roll sends 80 of
			// 100 to the corridor-or-corner path and the second keeps 70 of those for a corridor.
			// A corridor therefore comes 56% of the time, a corner 24% and a room or event room
			// 20%, split 10% each when both are still owed.
			if(Dungeon.Howmanyrooms() < Dungeon.NumOfRooms || Dungeon.CurNumOfEventRooms < Dungeon.NumOfEventRooms){
				RandomCollidorId = Random.Range(0,100);
				// In this block a room or corner is followed directly by a corridor.
				if(Dungeon.WasPreviousRoom || Dungeon.WasPreviousCornner){
					if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
						do{
							RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
						}while(RandomPart.GetComponent<Checking>().Elevator);
					}
					else{
						RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
						RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
					}

					Collidor = true;
				}
				else if(RandomCollidorId < 80){
					RandomCollidorId = Random.Range(0,100);
					if(RandomCollidorId < 70){
						if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
							do{
								RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
								RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
							}while(RandomPart.GetComponent<Checking>().Elevator);
						}
						else{
							RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
						}
						Collidor = true;
					}
					else{
						// After a left corner, 70 of 100 rolls take a right corner and the rest a
						// multi-exit corner; after a right corner this is mirrored. With no recent
						// turn, 0 to 39 gives left, 40 to 69 right and 70 to 99 multi-exit. An
						// empty corner array falls back to a corridor.
						RandomCollidorId = Random.Range(0,100);
						if(Dungeon.WasLeftCornner){
							if(RandomCollidorId < 70){
								if(Dungeon.CornersRight.Length == 0){
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersRight.Length);
									RandomPart = Dungeon.CornersRight[RandomCollidorId] as GameObject;
									IsCorner = true;
									// The flags record the direction of the last turn so the next
									// corner selection can turn back the other way.
									Dungeon.WasLeftCornner = false;
									Dungeon.WasRightCornner = true;
								}
							}
							else if(Dungeon.MultibleCorners.Length == 0){
								
								if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
									do{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}while(RandomPart.GetComponent<Checking>().Elevator);
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
								}
							}
							else{
								RandomCollidorId = Random.Range(0,Dungeon.MultibleCorners.Length);
								RandomPart = Dungeon.MultibleCorners[RandomCollidorId] as GameObject;
								// A multi-exit corner sets IsCorner but leaves the left and right
								// flags as they were.
								IsCorner = true;
							}
						}
						else if(Dungeon.WasRightCornner){
							if(RandomCollidorId < 70){							
								if(Dungeon.CornersLeft.Length == 0){
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}
									Dungeon.WasLeftCornner = true;
									IsCorner = true;
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersLeft.Length);
									RandomPart = Dungeon.CornersLeft[RandomCollidorId] as GameObject;
									IsCorner = true;
									Dungeon.WasLeftCornner = true;
									Dungeon.WasRightCornner = false;
								}
							}
							else if(Dungeon.MultibleCorners.Length == 0){
								
								if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
									do{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}while(RandomPart.GetComponent<Checking>().Elevator);
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
								}
							}
							else{
								RandomCollidorId = Random.Range(0,Dungeon.MultibleCorners.Length);
								RandomPart = Dungeon.MultibleCorners[RandomCollidorId] as GameObject;
								IsCorner = true;
							}
						}
						else{
							if(RandomCollidorId < 40){
								if(Dungeon.CornersLeft.Length == 0){
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}						
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersLeft.Length);
									RandomPart = Dungeon.CornersLeft[RandomCollidorId] as GameObject;
									// With no earlier turn, only the flag for the chosen side is
									// set; the other is already false in this branch.
									Dungeon.WasLeftCornner = true;
									IsCorner = true;
								}
							}
							else if(RandomCollidorId < 70){
								if(Dungeon.CornersRight.Length == 0){
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersRight.Length);
									RandomPart = Dungeon.CornersRight[RandomCollidorId] as GameObject;
									Dungeon.WasRightCornner = true;
									IsCorner = true;
								}
							}
							else if(Dungeon.MultibleCorners.Length == 0){
								
								if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
									do{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}while(RandomPart.GetComponent<Checking>().Elevator);
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
								}
							}
							else{
								RandomCollidorId = Random.Range(0,Dungeon.MultibleCorners.Length);
								RandomPart = Dungeon.MultibleCorners[RandomCollidorId] as GameObject;
								IsCorner = true;
							}
						}
					}
				}
				else if(Dungeon.Howmanyrooms() < Dungeon.NumOfRooms && Dungeon.CurNumOfEventRooms < Dungeon.NumOfEventRooms){
					RandomCollidorId = Random.Range(0,100);
					//50% chance for eventroom or ordinary room
					if(RandomCollidorId < 50){
						RandomCollidorId = Dungeon.RetEventRoomId();
						RandomPart = Dungeon.EventRooms[RandomCollidorId] as GameObject;
						EventRoom = true;
					}
					else{
						RandomCollidorId = Dungeon.RetRoomId();
						RandomPart = Dungeon.Rooms[RandomCollidorId] as GameObject;
						Room = true;
					}
				}
				else if(Dungeon.Howmanyrooms() < Dungeon.NumOfRooms){
					//must be normal room
					RandomCollidorId = Dungeon.RetRoomId();
					RandomPart = Dungeon.Rooms[RandomCollidorId] as GameObject;
					Room = true;
				}
				else if(Dungeon.CurNumOfEventRooms < Dungeon.NumOfEventRooms){
					//must be eventroom
					RandomCollidorId = Dungeon.RetEventRoomId();
					RandomPart = Dungeon.EventRooms[RandomCollidorId] as GameObject;
					EventRoom = true;
				}
			}
			else if(!Dungeon.HasEnded){
				
				RandomCollidorId = Random.Range(0,100);
				// Until MinNumOfCollidors corridors exist the path keeps growing: after a corner
				// comes a corridor; otherwise 80 of 100 rolls give a corridor and the rest go to
				// the same turn selection as above.
				if(Dungeon.Howmanycollidors() < Dungeon.MinNumOfCollidors){
					if(Dungeon.WasPreviousCornner){
						if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
							do{
								RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
								RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
							}while(RandomPart.GetComponent<Checking>().Elevator);
						}
						else{
							RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
						}

						Collidor = true;
					}
					else if(RandomCollidorId < 80){
						if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
							do{
								RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
								RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
							}while(RandomPart.GetComponent<Checking>().Elevator);
						}
						else{
							RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
						}

						Collidor = true;
					}
					else{
						RandomCollidorId = Random.Range(0,100);
						if(Dungeon.WasLeftCornner){
							if(RandomCollidorId < 70){
								if(Dungeon.CornersRight.Length == 0){

									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersRight.Length);
									RandomPart = Dungeon.CornersRight[RandomCollidorId] as GameObject;
									IsCorner = true;
									Dungeon.WasLeftCornner = false;
									Dungeon.WasRightCornner = true;
								}
							}
							else if(Dungeon.MultibleCorners.Length == 0){
								
								if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
									do{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}while(RandomPart.GetComponent<Checking>().Elevator);
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
								}
							}
							else{
								RandomCollidorId = Random.Range(0,Dungeon.MultibleCorners.Length);
								RandomPart = Dungeon.MultibleCorners[RandomCollidorId] as GameObject;
								IsCorner = true;
							}
						}
						else if(Dungeon.WasRightCornner){
							if(RandomCollidorId < 70){
								if(Dungeon.CornersLeft.Length == 0){
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersLeft.Length);
									RandomPart = Dungeon.CornersLeft[RandomCollidorId] as GameObject;
									IsCorner = true;
									Dungeon.WasLeftCornner = true;
									Dungeon.WasRightCornner = false;
								}
							}
							else if(Dungeon.MultibleCorners.Length == 0){
								
								if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
									do{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}while(RandomPart.GetComponent<Checking>().Elevator);
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
								}
							}
							else{
								RandomCollidorId = Random.Range(0,Dungeon.MultibleCorners.Length);
								RandomPart = Dungeon.MultibleCorners[RandomCollidorId] as GameObject;
								IsCorner = true;
							}
						}
						else{
							if(RandomCollidorId < 40){
								if(Dungeon.CornersLeft.Length == 0){
									
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}								
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersLeft.Length);
									RandomPart = Dungeon.CornersLeft[RandomCollidorId] as GameObject;
									Dungeon.WasLeftCornner = true;
									IsCorner = true;
								}
							}
							else if(RandomCollidorId < 70){
								if(Dungeon.CornersRight.Length == 0){
									
									if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
										do{
											RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
											RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
										}while(RandomPart.GetComponent<Checking>().Elevator);
									}
									else{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.CornersRight.Length);
									RandomPart = Dungeon.CornersRight[RandomCollidorId] as GameObject;
									Dungeon.WasRightCornner = true;
									IsCorner = true;
								}
							}
							else if(Dungeon.MultibleCorners.Length == 0){
								
								if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
									do{
										RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
										RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
									}while(RandomPart.GetComponent<Checking>().Elevator);
								}
								else{
									RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
									RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
								}
							}
							else{
								RandomCollidorId = Random.Range(0,Dungeon.MultibleCorners.Length);
								RandomPart = Dungeon.MultibleCorners[RandomCollidorId] as GameObject;
								IsCorner = true;
							}
						}
					}
				}
				else if(Dungeon.WasPreviousRoom || Dungeon.WasPreviousCornner){
					if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain){
						do{
							RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
						}while(RandomPart.GetComponent<Checking>().Elevator);
					}
					else{
						RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
						RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
					}
					Collidor = true;
				}
				else{
					// Ending branch: the pool is chosen as in CreateEnding, then the piece is
					// placed, linked and registered here and the method returns early, so the
					// counting step below does not run for it.
					RandomCollidorId = 0;

					bool gotEvent  = false ;
					// Same GameType "5" and SurvivalBossNum rule as in CreateEnding.
					if(PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
					if(((PointSystem.Points.MainExpsEndless.Count+1)%(DungeonStats.DunStats.SurvivalBossNum)) != 0 || PointSystem.Points.MainExpsEndless.Count==0)
					{
						RandomCollidorId = Random.Range(0,Dungeon.EndingsEndless.Length);
						RandomPart = Dungeon.EndingsEndless[RandomCollidorId] as GameObject;
						RandomPartName = RandomPart.name;
						gotEvent = true ;
					}
					if(!gotEvent){
						if(PhotonNetwork.room!=null && PhotonNetwork.room.maxPlayers==1)
						{
							RandomPart = null;
							do{
								RandomCollidorId = Random.Range(0,Dungeon.Endings.Length);
								RandomPart = Dungeon.Endings[RandomCollidorId] as GameObject;
							}while(RandomPart.GetComponent<ProtectEventBase>());
						}
						else
						{
							RandomPart = null;
							do{
								RandomCollidorId = Random.Range(0,Dungeon.Endings.Length);
								RandomPart = Dungeon.Endings[RandomCollidorId] as GameObject;
							}while(RandomPart.GetComponent<ProtectEventBase>());
						}

						RandomPart = Dungeon.Endings[RandomCollidorId] as GameObject;
						RandomPartName = RandomPart.name;
					}

					Ending = true;
					RandomPartName = RandomPart.name;
					RandomPart = Instantiate(RandomPart,this.transform.position,this.transform.rotation) as GameObject;

					if (RandomPart.GetComponent<Checking>()) {
						
						if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
							if (this.transform.childCount > 0) {
								if (this.transform.GetChild(0).GetComponent<WaypointNode>()) { 
									RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(this.transform.GetChild(0).GetComponent<WaypointNode>());
									this.transform.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
								}
							}
						}
					}

					RandomPart.name = RandomPartName;
					RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
					Dungeon.StartCoroutine("AddPart",RandomPart);
					Dungeon.StartCoroutine("CheckThemAll");
					// Once HasEnded is set, later NextPart calls with all rooms placed take the
					// deadend branch.
					Dungeon.HasEnded = true;
					return;
				}
			}
			else{
				// After the ending, remaining sockets get a piece from Dungeon.Deadends.
				RandomCollidorId = Random.Range(0,Dungeon.Deadends.Length);
				RandomPart = Dungeon.Deadends[RandomCollidorId] as GameObject;
				Ending = true;
			}

			// WasPreviousCornner takes this call's IsCorner, so the next socket's choice sees
			// whether a corner was picked here.
			Dungeon.WasPreviousCornner = IsCorner;
			
			// Counting step: each set flag becomes one DungeonStats count, and a corner is counted
			// as a corridor through AddCollidor.
			if(IsCorner){
				IsCorner = false;
				Dungeon.AddCollidor();
			}
			
			if(Room){
				Dungeon.AddRoom();
				Room = false;
			}
			
			if(EventRoom){
				Dungeon.AddEventRoom();
			}
			
			if(Collidor){
				Dungeon.AddCollidor();
				Collidor = false;
			}

			// When an array slot chosen above holds null, corridors are redrawn until a non-null
			// one comes up; this loop excludes elevators for Escort only.
			if(RandomPart == null){

				do{
					if(EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort){
						do{
							RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
							RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
						}while(RandomPart.GetComponent<Checking>().Elevator);
					}
					else{
						RandomCollidorId = Random.Range(0,Dungeon.Collidors.Length);
						RandomPart = Dungeon.Collidors[RandomCollidorId] as GameObject;
					}
				}while(RandomPart == null);
				Collidor = true;
			}

			RandomPartName = RandomPart.name;
			
			// Same placement as in the other methods: link waypoints, restore the name, take an Id
			// and start AddPart.
			RandomPart = Instantiate(RandomPart,this.transform.position,this.transform.rotation) as GameObject;
			if (RandomPart.GetComponent<Checking>()) {
				if (RandomPart.GetComponent<Checking>().StartWaypoints != null) {
					if (this.transform.childCount > 0) {
						if (this.transform.GetChild(0).GetComponent<WaypointNode>()) { 
							RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>().neighbors.Add(this.transform.GetChild(0).GetComponent<WaypointNode>());
							this.transform.GetChild(0).GetComponent<WaypointNode>().neighbors.Add(RandomPart.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>());
						}
					}
				}
			}
			RandomPart.name = RandomPartName;
			RandomPart.GetComponent<Checking>().Id = Dungeon.PartId();
			Dungeon.StartCoroutine("AddPart",RandomPart);
		}
	}
}
