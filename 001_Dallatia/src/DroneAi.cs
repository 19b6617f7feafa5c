/*
 * Drives a networked drone enemy under Photon, with the master client making every decision and
 * the other clients only mirroring it. OnEnable and Start wire up the shooting pool, a floating
 * health bar and, for guild-area drones, difficulty scaling. Each Update on the master picks a
 * target, paths toward it or flees, hovers at a set height above the floor and starts or stops
 * firing. SetTarget, ReSetTarget, NewLastLokingAtPosition, StartShootingNet and StopShootingNet
 * are broadcast RPCs that keep CurTarget, the facing point and the firing state the same on every
 * client. IsDead tears the drone down everywhere.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using EnergyBarToolkit;

public class DroneAi : Photon.MonoBehaviour {

	//This is the AI that Drone type enemies will use

	private GameObject CurTarget;

	public bool GuildAreaItem = false;

	public GameObject ShootPoint;
	private Quaternion ShootPointDefaultRotation;

	public Pathfinding2 ThePath;

	public bool Unmovable = false;
	
	public bool IsElite = false;

	public float WeaponDmgMod = 0;
	
	/// <summary>
	/// Indexed by room difficulty minus one, so Diff 1 reads element 0; a zero entry means the
	/// drone should not exist at that difficulty.
	/// </summary>
	public List<float> LevelModifierByDiff = new List<float>();

	public float Angle = 0;

	public bool isShooting = false;
	public float VisionDistance = 10;
	public float AttackRange = 5;

	public float firerate = 1f;
	public bool isDead = false;

	/// <summary>
	/// Point the drone turns toward. Vector3.zero means no point yet, and both rotation branches
	/// skip turning in that case.
	/// </summary>
	Vector3 LastLookingAtPosition;

	/// <summary>
	/// Holds the target's position when chasing and the drone's own position when fleeing; it
	/// throttles how often FindPath runs.
	/// </summary>
	Vector3 LastPositionChecked = Vector3.zero;

	/// <summary>
	/// Shared on-screen bar whose BIGBARSET.Target may point at this drone; IsDead clears that
	/// reference.
	/// </summary>
	public GameObject HolderBigBar;
		
	public string EnemyName;

	public Animator DroneAnim;
	
	RaycastHit hit;
	public RaycastHit hit2;

	int myMask = 33554432;//layer 25

	public GameObject HittingFloor = null;
	public GameObject HttingObejct = null;
	
	public float DistancefromFloor;
	public bool GoingUp;
	public bool GoingDown;

	public LayerMask mask;
	public bool AutoShooting;

	void OnEnable(){

		// Fetched here rather than in Start so that the Unmovable check below can zero the speed
		// as soon as the object is enabled.
		ThePath = GetComponent<Pathfinding2>();

		if(Unmovable){
			
			if(ThePath != null){
				ThePath.MoveSpeed = 0;

				transform.GetChild(0).transform.localEulerAngles = Vector3.zero;
			}
		}
		// Gives the shooting pool its owner, so the pool's projectiles belong to this drone.
		ShootPoint.SendMessage("StartSpanwing");
		ShootPoint.GetComponent<F3DPool>().Player = gameObject;
	}

	// Use this for initialization
	void Start () {

		if(GameObject.Find("Canvas")){
			HolderBigBar = GameObject.Find("Canvas").transform.FindChild("IngameGenericBar").gameObject;
		}

		if(WeaponDmgMod == 0){
			WeaponDmgMod = 0.5f;
		}

		int Difficulty = 1;
		if(GuildAreaItem == true){
			// The modifier applies only when the room's GameType property is "4" and Diff parses
			// as an integer; otherwise the stored CertainDamage stays as it is.
			if(PhotonNetwork.room.customProperties["GameType"].ToString() == "4"){
				if(int.TryParse(PhotonNetwork.room.customProperties["Diff"].ToString(),out Difficulty)){
					
					// A zero modifier deactivates the drone and returns before the health bar is
					// created. Otherwise damage is scaled: with Diff 2 and modifier 1.5, a
					// CertainDamage of 10 becomes 15.
					if(LevelModifierByDiff[Difficulty - 1] == 0){
						gameObject.SetActive(false);
						return;
					}else{
						ShootPoint.GetComponent<F3DPool>().CertainDamage = ShootPoint.GetComponent<F3DPool>().CertainDamage * LevelModifierByDiff[Difficulty - 1];
					}
				}
			}
		}

	
		// The bar is created far off-screen. With worldPositionStays false it is placed under
		// EnemiesHealthBars and then follows this drone through the main camera. Health.UIBar is
		// the link that Update and MakeEliteAtNet use later.
		GameObject NewUIBar = Instantiate(Resources.Load("HealthBars/Bar"), new Vector3(5000,5000,5000), Quaternion.identity) as GameObject;
		NewUIBar.transform.SetParent(GameObject.Find("EnemiesHealthBars").transform,false);
		NewUIBar.AddComponent<CheckParentBars>();
		NewUIBar.GetComponent<CheckParentBars>().ParentObj = transform.gameObject;
		
		NewUIBar.GetComponent<EnergyBarFollowObject>().followObject = transform.gameObject;
		NewUIBar.GetComponent<EnergyBarFollowObject>().renderCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		
		NewUIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}";
		GetComponent<Health>().UIBar = NewUIBar.GetComponent<EnergyBar>();

		ShootPointDefaultRotation = ShootPoint.transform.rotation;
	
		//Check if we're in multiplayer.  If we are then players need to know where the enemies are so add them to a list that is send to the players when they join.
		if(PhotonNetwork.isNonMasterClientInRoom == false)
		{
			// The master client, or a player not in a room, registers the drone with DungeonStats
			// so that players who join later learn about it. A viewID of 0 means there is no
			// network identity to register.
			if(photonView.viewID != 0)
			{		
				DungeonStats.DunStats.gameObject.SendMessage("AddEnemy",gameObject);
			}
		}
				
		if(Unmovable){
			if(ThePath != null){
				ThePath.MoveSpeed = 0;

				transform.GetChild(0).transform.localEulerAngles = Vector3.zero;
			}
		}

	}
	
	//called by server to all .. must have phtonview
	//In case we want to make an enemy elite
	void MakeElite(bool MadeElite){	
		// The MadeElite argument is ignored. PhotonTargets.All runs MakeEliteAtNet on this client
		// as well, so every copy doubles its stats.
		photonView.RPC("MakeEliteAtNet", PhotonTargets.All);	
	}
	
	//Makes this enemy an elite
	[PunRPC]
	void MakeEliteAtNet(){
		if(gameObject.GetComponent<Health>().UIBar){
			gameObject.GetComponent<Health>().UIBar.GetComponent<FilledRendererUGUI>().spriteBarColor = new Color(.8f,0,1);
			gameObject.GetComponent<Health>().UIBar.GetComponent<FilledRendererUGUI>().labelFormat = "{cur}/{max}  (*)";
		}
		GameObject EliteParticle = Instantiate(Resources.Load("Elite_Particle_SciFi"), transform.position, Quaternion.identity) as GameObject;
		EliteParticle.transform.parent = transform;
		IsElite = true;
		// Each call doubles again, so a second elite RPC would quadruple damage modifier, defense
		// and health.
		WeaponDmgMod = WeaponDmgMod * 2;
		gameObject.GetComponent<Health>().Defense = gameObject.GetComponent<Health>().Defense * 2;
		gameObject.GetComponent<Health>().CurHealth = gameObject.GetComponent<Health>().CurHealth * 2;
		gameObject.GetComponent<Health>().MaxHealth = gameObject.GetComponent<Health>().MaxHealth * 2;
	}

	void ChangeEnemyName(string newName){
		photonView.RPC("RenameEnemy",PhotonTargets.All,newName);
	}

	[PunRPC]
	void RenameEnemy(string newName){
		gameObject.name = newName;
		// Reads ThePath.MoveSpeed, so the drone needs a Pathfinding2 component by the time it is
		// renamed.
		SyncAllPositionsRotations.SyncObject.AddSyncObject(gameObject,true,false,ThePath.MoveSpeed,0);
	}

	[PunRPC]
	void NewLastLokingAtPosition(Vector3 LookingPos){
		LastLookingAtPosition = LookingPos;
	}

	[PunRPC]
	void SetTarget(string name){
		// Targets travel over the network as names, and each client resolves them with
		// GameObject.Find, which returns the first object with that name.
		if(!GameObject.Find(name)){
			return;
		}
		GameObject NewTarget = GameObject.Find(name);

		CurTarget = NewTarget;
		//Add lock on notice

		if(NewTarget.GetComponent<PlayerScript>() && NewTarget.GetPhotonView().isMine){
			// Only the client that owns the targeted player gets the lock notice.
			NewTarget.SendMessage("AddLock", transform.name,SendMessageOptions.DontRequireReceiver);
		}
	}

	[PunRPC]
	void ReSetTarget(){
		// The lock notice is only removed when a target is set.
		if(CurTarget && CurTarget.gameObject.GetComponent<PlayerScript>()){
			if(CurTarget.gameObject.GetPhotonView().isMine){
				CurTarget.SendMessage("RemoveLock", transform.name,SendMessageOptions.DontRequireReceiver);
			}
		}
		CurTarget = null;
		// StopShooting also tells the other clients to stop, on top of the broadcast this RPC
		// already came from.
		StopShooting();
	}

	[PunRPC]
	void StartShootingNet(){
		ShootPoint.GetComponent<F3DFXController>().Fire(firerate);
	}

	[PunRPC]
	void StopShootingNet(){
		ShootPoint.GetComponent<F3DFXController>().Stop();
	}

	void StopShooting(){
		isShooting = false;
		ShootPoint.GetComponent<F3DFXController>().Stop();
		// Stops the local effect and sends StopShootingNet to the others, keeping isShooting in
		// step with what every client shows.
		photonView.RPC("StopShootingNet",PhotonTargets.Others);
	}

	//IsDead..Sushh R.I.P
	[PunRPC]
	void IsDead(){
		//Check if we are the player with the UI bar for this enemy..
		if(!isDead){
			if(GameObject.Find("Canvas") && HolderBigBar == null){
				HolderBigBar = GameObject.Find("Canvas").transform.FindChild("IngameGenericBar").gameObject;
			}
			
			// Clears the shared big bar only when it currently points at this drone, so a bar
			// showing another enemy is left alone.
			if(HolderBigBar){
				if(HolderBigBar.GetComponent<BIGBARSET>()){
					if(HolderBigBar.GetComponent<BIGBARSET>().Target != null){
						if(HolderBigBar.GetComponent<BIGBARSET>().Target == transform.gameObject){
							HolderBigBar.GetComponent<BIGBARSET>().Target = null;
						}
					}
				}
			}
		}

		//Drop Items
		SendMessage("CallDropEnemyCrystals",SendMessageOptions.DontRequireReceiver);

		isDead = true;
		StopShooting();
		if(DroneAnim){
			DroneAnim.SetBool("Dead", true);
		}
		// The master forwards the death to the others. They run IsDead without forwarding again
		// because they are not master, so each copy is destroyed once.
		if(PhotonNetwork.isMasterClient){
			photonView.RPC("IsDead", PhotonTargets.Others);
			
		}
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {

		if(GetComponent<Health>().UIBar){
			// When the key is absent nothing here runs and the bar keeps whatever state it had. A
			// stored 0 hides the bar for good.
			if(PlayerPrefs.HasKey("ZenreLorEnemiehealthbar")){
				if(PlayerPrefs.GetInt("ZenreLorEnemiehealthbar") == 0){
					GetComponent<Health>().UIBar.gameObject.SetActive(false);
				}else{
					if(GetComponent<Health>() && GetComponent<Health>().CurHealth > 0){

						// The bar shows only while the local player is within 15 units and less
						// than 8 units above or below. For example, a drone 10 units away but 9
						// units higher stays hidden.
						if(PlayerScript.LocalPlayerScript && Vector3.Distance(transform.position, PlayerScript.LocalPlayerScript.transform.position) < 15){
							if(Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) < 8){
								if(GetComponent<Health>().UIBar){
									GetComponent<Health>().UIBar.gameObject.SetActive(true);
								}									
							}else{
								if(GetComponent<Health>().UIBar){
									GetComponent<Health>().UIBar.gameObject.SetActive(false);
								}	
							}
						}else{
							if(GetComponent<Health>().UIBar){
								GetComponent<Health>().UIBar.gameObject.SetActive(false);
							}	
						}
					
						if(PlayerScript.LocalPlayerScript){
							// The minimap icon uses the same 8-unit vertical threshold and is
							// toggled only when its Image state has to change.
							if(Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) < 8){
								if(GetComponent<bl_MiniMapItem>() && GetComponent<bl_MiniMapItem>().Graphic && !GetComponent<bl_MiniMapItem>().Graphic.GetComponent<Image>().enabled){
									GetComponent<bl_MiniMapItem>().ShowItem();
								}
							}else if(Mathf.Abs(transform.position.y - PlayerScript.LocalPlayerScript.transform.position.y) >= 8){
								if(GetComponent<bl_MiniMapItem>() && GetComponent<bl_MiniMapItem>().Graphic && GetComponent<bl_MiniMapItem>().Graphic.GetComponent<Image>().enabled){
									GetComponent<bl_MiniMapItem>().HideItem();
								}
							}
						}
						


					}else{
						// At zero health or below, the EnergyBar component is disabled rather than
						// the whole bar object.
						if(GetComponent<Health>() && GetComponent<Health>().UIBar ){
							GetComponent<Health>().UIBar.enabled = false; 
						}
					
					}
				}
			}
		}



		if(ThePath != null){
			if(ThePath.MoveSpeed == 0){
				// Drones with zero speed have their first child's local rotation reset every
				// frame.
				transform.GetChild(0).transform.localEulerAngles = Vector3.zero;
			}
		}

		if(AutoShooting){
			// Auto-shooting drones fire on the master, or with no room, as soon as they exist. The
			// return that follows skips targeting, movement and hovering on every client.
			if(!PhotonNetwork.isNonMasterClientInRoom){

				if(!isShooting){
					ShootPoint.GetComponent<F3DFXController>().Stop();
					ShootPoint.GetComponent<F3DFXController>().Fire(firerate);
					
					photonView.RPC("StartShootingNet", PhotonTargets.Others);
					isShooting = true;
				}


			}
			return;
		}

		//Doing nonmaster stuff
		if(PhotonNetwork.isNonMasterClientInRoom)
		{
			if(LastLookingAtPosition != Vector3.zero){
				
				// Non-master clients only turn toward the point the master last broadcast, keeping
				// the y level so they rotate about the vertical axis. They slerp 20% of the way
				// each frame.
				GetComponent<Rigidbody>().MoveRotation(Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(LastLookingAtPosition.x,transform.position.y,LastLookingAtPosition.z) - transform.position), .2f));
			}


			if(CurTarget){

				Vector3 NewDir = CurTarget.transform.position - transform.position;

				// Vector3.Angle returns 0 to 180 degrees, so only the upper 15-degree bound limits
				// aiming.
				Angle = Vector3.Angle(transform.forward, NewDir);

				//AngleCheck...
				if( Angle > -15 && Angle < 15){

					ShootPoint.transform.LookAt(new Vector3(CurTarget.transform.position.x,ShootPoint.transform.position.y,CurTarget.transform.position.z));
				}
			}

			return;
		}
	
		//Doing master + non master stuff
		if(isDead){
			if(CurTarget){
				photonView.RPC("ReSetTarget",PhotonTargets.All);
			}
		}else{

			// While the animator's Stun flag is set, the animator is disabled and the target is
			// dropped on all clients.
			if(DroneAnim && DroneAnim.GetBool("Stun")){
				DroneAnim.enabled = false;
				if(CurTarget){
					photonView.RPC("ReSetTarget",PhotonTargets.All);
				}
			}else{
		
		
		

				//Doing this weird thing..
				if(Physics.Raycast(transform.position, -transform.up, out hit, 25)){

					if(hit.collider.gameObject.tag == "Floor" && hit.collider.gameObject.layer != 25){
						
					}
				}


				//Weird up and down thing...
				if(ThePath != null){
					if( ThePath.MoveSpeed > 0){
						// Uses myMask, so only colliders on that single layer count as the floor
						// for hovering.
						if(Physics.Raycast( transform.position, -transform.up, out hit, 30,myMask)){
							
							DistancefromFloor = Vector3.Distance(transform.position, hit.point);
							
							// Keeps the drone between 0.6 and 0.8 units above the floor. At 1.0 it
							// sinks at 1.5 units per second; at 0.5 it rises at 0.8 units per
							// second.
							if(hit.collider.gameObject.tag == "Floor" && DistancefromFloor > .8f){
								transform.position -= transform.up * (1.5f) * Time.deltaTime;
								HittingFloor = hit.collider.gameObject;
								GoingDown = true;
								GoingUp = false;
							
							}else if(hit.collider.gameObject.tag == "Floor" && DistancefromFloor < .6f){
								transform.position += transform.up * (.8f) * Time.deltaTime;
								HittingFloor = hit.collider.gameObject;
								GoingDown = false;
								GoingUp = true;
							}else if(hit.collider.gameObject.tag == "Floor" && DistancefromFloor > .6f && DistancefromFloor < .8f){
								HittingFloor = null;
								GoingDown = false;
								GoingUp = false;
							}else{
								HittingFloor = null;
								GoingDown = false;
								GoingUp = false;
							}
						}else{
							HittingFloor = null;
							GoingDown = false;
							GoingUp = false;
						}
					}
				}
			
			

					
				//This section will deal with moblie AI..
				//We will test to see if there is a target nearby or not..
				if(CurTarget == null){

					// When both a Player and a PlayerWeap are in range, Random.Range(0,100)
					// returns 0 to 99, so each is chosen half the time. If only one kind is near,
					// that kind is chosen.
					if(RandomTarget.Targets.IsAnyTargetNear("Player",VisionDistance, transform, true) && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap",VisionDistance, transform, true)){

						int ChanceTarget = UnityEngine.Random.Range(0,100);
						if(ChanceTarget < 50){
							photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("Player",VisionDistance, transform).name);
						}else{
							photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("PlayerWeap",VisionDistance, transform).name);
						}

					}else if(RandomTarget.Targets.IsAnyTargetNear("Player",VisionDistance, transform, false) && !RandomTarget.Targets.IsAnyTargetNear("PlayerWeap",VisionDistance, transform, false)){
						
						photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("Player",VisionDistance, transform).name);
						
					}else if(!RandomTarget.Targets.IsAnyTargetNear("Player",VisionDistance, transform, false) && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap",VisionDistance, transform, false)){
						
						photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("PlayerWeap",VisionDistance, transform).name);
						
					}

				}else{

					//We have a target...check to see if they are beyond our vision distance
					//If so then we will reset our target..
					if(CurTarget.tag == "Dead" || CurTarget.tag == "Invisible" || Vector3.Distance(transform.position, CurTarget.transform.position) > VisionDistance * 1.5f){
						CurTarget.SendMessage("RemoveLock", transform.name,SendMessageOptions.DontRequireReceiver);
						photonView.RPC("ReSetTarget",PhotonTargets.All);
					}else{
						
						//This is the tricky part, making enemies react according to the world they are in.
						//Since we have a target, begin deciding to attack it or get closer from it..
						//This also can be where we flee from the target as well if we are a type of enemy that does that.
					

						if(ThePath.isFleeing){
							
							if(ThePath.FleeToWaypoint != null){
								// While fleeing, the path is recomputed only after the drone
								// itself has moved more than 5 units since the last computation.
								if(Vector3.Distance(LastPositionChecked, transform.position) > 5){
									ThePath.FindPath(transform.position, ThePath.FleeToWaypoint.transform.position);
									
									LastPositionChecked = transform.position;
								}
								
								if(ThePath.Path.Count > 0){
									
									if(LastLookingAtPosition != ThePath.Path[0]){
										photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);
									}
									
									//Move along path...
									ThePath.Move();
								}else{
									// With an empty path the drone slides straight toward the
									// waypoint at its own height, scaled by MoveSpeed and
									// SpeedMod.
									transform.position = Vector3.MoveTowards(transform.position, new Vector3(ThePath.FleeToWaypoint.transform.position.x, transform.position.y , ThePath.FleeToWaypoint.transform.position.z), Time.deltaTime * ThePath.MoveSpeed * ThePath.SpeedMod);
									photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.FleeToWaypoint.transform.position);
								}
							}else{
								
								if(ThePath.FleeToWaypoint != null && Vector3.Distance(LastPositionChecked, ThePath.FleeToWaypoint.transform.position) > 1){
									photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.FleeToWaypoint.transform.position);
								}
								
								// Fleeing ends once no player is within five times VisionDistance.
								if(!RandomTarget.Targets.IsAnyTargetNear("Player",VisionDistance * 5, transform, false)){
									ThePath.isFleeing = false;
									ThePath.FleeToWaypoint = null;
								}
							}
						}else{
							//We are not fleeing..check to see how close we are to our target...are we closer then our attack range..
							//Finding a path is some intensive shite...so we only want to find a path if our target has moved at least 1 link away from it...
							if(CurTarget && Vector3.Distance(transform.position, CurTarget.transform.position) > AttackRange){


								// A new path is requested only after the target has moved more
								// than 1 unit from where the last path was aimed.
								if(Vector3.Distance(LastPositionChecked, CurTarget.transform.position) > 1){
									ThePath.FindPath(transform.position, CurTarget.transform.position);
								
									LastPositionChecked = CurTarget.transform.position;
								}


								if(ThePath.Path.Count > 0){

									// The facing point is broadcast only when the first waypoint
									// changes, to limit RPC traffic.
									if(LastLookingAtPosition != ThePath.Path[0]){
										photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, ThePath.Path[0]);
									}

									//Move along path...
									ThePath.Move();
								}else{
									transform.position = Vector3.MoveTowards(transform.position, new Vector3(CurTarget.transform.position.x, transform.position.y , CurTarget.transform.position.z), Time.deltaTime * ThePath.MoveSpeed * ThePath.SpeedMod);
									photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, CurTarget.transform.position);
								}
							}else{//MAster client is close enough for an attack stance...

								if(Vector3.Distance(LastPositionChecked, CurTarget.transform.position) > 1){
									photonView.RPC("NewLastLokingAtPosition", PhotonTargets.All, CurTarget.transform.position);

								}
							}
						}//end if not fleeing
						
						// Stationary drones face the target directly. This is set only on the
						// master and is not broadcast.
						if(ThePath.MoveSpeed == 0 && CurTarget != null){
							LastLookingAtPosition = CurTarget.transform.position;

						
						}
						
						if(LastLookingAtPosition != Vector3.zero){
							GetComponent<Rigidbody>().MoveRotation(Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(LastLookingAtPosition - transform.position), .2f));
						}
						//Shooting Stuff
						if(CurTarget){
							Vector3 NewDir = CurTarget.transform.position - transform.position;
							
							Angle = Vector3.Angle(transform.forward, NewDir);

							// Records the first collider on the mask that lies between the drone
							// and the target, both points raised by half a unit along the drone's
							// up axis.
							if(Physics.Linecast(transform.position + transform.up / 2 , CurTarget.transform.position + transform.up / 2 ,out hit2,mask)){
								HttingObejct = hit2.collider.gameObject;
							}else{
								HttingObejct = null;
							}
							
							
							//AngleCheck...
							if(Angle > -15 && Angle < 15 && Physics.Linecast(transform.position + transform.up / 2 , CurTarget.transform.position + CurTarget.transform.up / 2 ,out hit2,mask) == false){
							
									if(!isShooting){
										
										ShootPoint.GetComponent<F3DFXController>().Stop();
										ShootPoint.GetComponent<F3DFXController>().Fire(firerate);
										photonView.RPC("StartShootingNet",PhotonTargets.Others);
										isShooting = true;
									}

								
							}else{
								if(isShooting == true){
									StopShooting();
								}
							}
						}

					}//end Target alive
				}//end target check
			}//end != stunned
		}//end alive
	}//end update
}
