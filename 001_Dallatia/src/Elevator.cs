/*
 * Moves a networked platform between where it starts and a landing platform in a room above or
 * below it, carrying the players and enemies that stand in its trigger. Start spawns a HUD marker
 * and schedules a search that raycasts until it finds a room with an "ElevatorLandPlatform" child.
 * The trigger handlers parent riders to the platform and keep them in PlayersIn. LateUpdate
 * watches riders for the action press, sets GoingDown or GoingUp, shares those flags with every
 * client through ChangeGoing, and asks the master client to run Move, which tweens the platform
 * over six seconds. The owner streams the pose and other clients smooth toward it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Elevator : Photon.MonoBehaviour
{
	
	GameObject _DownRoom;
	/// <summary>
	/// startpoint is recorded when a downward trip begins and is the target of the return trip;
	/// endpoint is the landing's position.
	/// </summary>
	Vector3 startpoint, endpoint;
	ControllerInputsV2 Controls;
	GameObject UIElavator;
	DungeonStats Dungeon;
	public bool UpElevator;
	public GameObject LandPlatForm;
	GameObject Player;
	/// <summary>
	/// PlayerIn follows the latest player enter or exit and gates the press handling in LateUpdate.
	/// </summary>
	bool PlayerIn, GoingDown, GoingUp;
	/// <summary>
	/// IsUp and IsDown tell which end the platform rests at; IsUp starts true, so the first press
	/// takes the GoingDown branch of Move.
	/// </summary>
	bool IsUp = true, IsDown;
	/// <summary>
	/// Holds both players and enemies, each added at most once.
	/// </summary>
	public List<GameObject>PlayersIn = new List<GameObject>();
	float startTime;
	/// <summary>
	/// Latest pose received from the owner; LateUpdate eases toward it on other clients.
	/// </summary>
	Vector3 curPosition;
	Quaternion curRotation = new Quaternion();
	void Awake()
	{
		// The added view observes this component, so OnPhotonSerializeView streams the pose.
		if(!gameObject.GetComponent<PhotonView>())
		{
			gameObject.AddComponent<PhotonView>();
			photonView.synchronization = ViewSynchronization.ReliableDeltaCompressed;
			photonView.observed = GetComponent<Elevator>();
		}
	}
	void Start()
	{
		GameObject _UIElavator = Instantiate(Resources.Load("UI_TARGETS/HUD_ELEVATOR"), transform.position, Quaternion.identity)as GameObject;
		// The marker is rotated, then parented so it rides with the platform.
		_UIElavator.transform.eulerAngles = new Vector3(270f, 90f, 90f);
		_UIElavator.transform.parent = transform;	
		Controls = GameObject.Find("_ControllerControls").GetComponent<ControllerInputsV2>();
		Invoke("LookingForDownRoom", 5f);
	}
	IEnumerator LookingForDownRoom()
	{
		yield return new WaitForSeconds(5);
		// One raycast per frame until a landing is found; the loop ends only once LandPlatForm is
		// set.
		do
		{
			RaycastHit hit;
			if(UpElevator)
			{
				// The ray starts 2 units below the platform and points up. The room is the hit
				// collider's grandparent if one exists, otherwise its parent.
				if(Physics.Raycast(transform.position - transform.up*2, transform.up, out hit))
				{
					if(hit.collider != null && hit.collider.transform.parent != null)
					{
						// When a grandparent exists but lacks the landing, the parent is not
						// tried; the next frame casts again.
						if(hit.collider.transform.parent.parent != null)
						{
							if(hit.collider.transform.parent.parent.FindChild("ElevatorLandPlatform"))
							{
								_DownRoom = hit.collider.transform.parent.parent.gameObject;
								LandPlatForm = _DownRoom.transform.FindChild("ElevatorLandPlatform").gameObject;
								// The first trip (the GoingDown branch of Move) goes to the
								// landing, above here, and the next back to the start.
							}
						}
						else
						{
							if(hit.collider.transform.parent.FindChild("ElevatorLandPlatform"))
							{
								_DownRoom = hit.collider.transform.parent.gameObject;
								LandPlatForm = _DownRoom.transform.FindChild("ElevatorLandPlatform").gameObject;
							}
						}
					}
				}
			}
			else
			{
				// Same search pointing down; only this branch also resets IsUp and IsDown.
				if(Physics.Raycast(transform.position - transform.up*2, -transform.up, out hit))
				{
					if(hit.collider != null && hit.collider.transform.parent != null)
					{
						if(hit.collider.transform.parent.parent != null)
						{
							if(hit.collider.transform.parent.parent.FindChild("ElevatorLandPlatform"))
							{
								_DownRoom = hit.collider.transform.parent.parent.gameObject;
								LandPlatForm = _DownRoom.transform.FindChild("ElevatorLandPlatform").gameObject;
								IsUp = true;
								IsDown = false;
							}
						}
						else
						{
							if(hit.collider.transform.parent.FindChild("ElevatorLandPlatform"))
							{
								_DownRoom = hit.collider.transform.parent.gameObject;
								LandPlatForm = _DownRoom.transform.FindChild("ElevatorLandPlatform").gameObject;
								IsUp = true;
								IsDown = false;
							}
						}
					}
				}
			}
			yield return null;
		} while(LandPlatForm == null);
		if(LandPlatForm != null)
		{
			if(Application.isEditor)
			{
				Debug.Log (LandPlatForm.name);
			}
		}
	}
	void CreateUnderRoom()
	{
		Dungeon = DungeonStats.DunStats;
		var _DunRooms = Dungeon.Rooms;	
		GameObject _CurrentRoom;
		// Draws random rooms, destroying the held _DownRoom each pass, until a room whose
		// Checking.Elevator is true is drawn.
		do
		{	
				if(_DownRoom != null)
					Destroy(_DownRoom);
				var _NewRoom = Random.Range(0, _DunRooms.Length);
				_CurrentRoom = _DunRooms[_NewRoom] as GameObject;
			} while(!(_CurrentRoom.GetComponent<Checking>().Elevator));
		if(UpElevator)
		{
			// The new room sits 50 units above the parent when UpElevator is set, otherwise 50
			// below, with the parent's rotation.
			_DownRoom = Instantiate(_CurrentRoom, new Vector3(transform.parent.position.x, transform.parent.position.y + 50, transform.parent.position.z), transform.parent.rotation)as GameObject;
		}
		else
		{
			_DownRoom = Instantiate(_CurrentRoom, new Vector3(transform.parent.position.x, transform.parent.position.y - 50, transform.parent.position.z), transform.parent.rotation)as GameObject;
		}
		_DownRoom.name = _CurrentRoom.name;
		// Id is read from the part count before AddDeadendRoom is sent, and is shared by every
		// piece spawned here.
		var _TempId = Dungeon._DungeonParts.Count;
		_DownRoom.GetComponent<Checking>().Id = _TempId;
		// Floor is one more than the parent's, whichever direction the room was placed.
		_DownRoom.GetComponent<Checking>().Floor = transform.parent.GetComponent<Checking>().Floor + 1;
		DungeonStats.DunStats.SendMessage("AddDeadendRoom", _DownRoom);
		// While the dungeon has not ended, each opening has a 30% chance of an ending.
		// Random.Range(0, 100) gives 0 to 99, and 0 to 69 picks a dead end. After one ending the
		// flag flips, so later openings always get dead ends.
		bool _EndingCreated = !(Dungeon.HasEnded);
		for(int i = 0; i < _DownRoom.transform.childCount; i++)
		{
			// Children carrying PartOfDungeon are the room's openings.
			if(_DownRoom.transform.GetChild(i).GetComponent<PartOfDungeon>())
			{
				if(!_EndingCreated)
				{
					var _CurrentDE = Random.Range (0, Dungeon.Deadends.Length);
					GameObject _CurretExtra = Instantiate(Dungeon.Deadends[_CurrentDE], _DownRoom.transform.GetChild(i).position, 
					                                      _DownRoom.transform.GetChild(i).rotation)as GameObject;
					_CurretExtra.name = Dungeon.Deadends[_CurrentDE].name;
					DungeonStats.DunStats.SendMessage("AddExtraPart", _CurretExtra);
					_CurretExtra.GetComponent<Checking>().Id = _TempId;
				}
				else
				{
					var _TempRandomEnding = Random.Range(0, 100);
					if(_TempRandomEnding < 70)
					{
						var _CurrentDE = Random.Range (0, Dungeon.Deadends.Length);
						GameObject _CurretExtra = Instantiate(Dungeon.Deadends[_CurrentDE], _DownRoom.transform.GetChild(i).position, 
							                                      _DownRoom.transform.GetChild(i).rotation)as GameObject;
						_CurretExtra.name = Dungeon.Deadends[_CurrentDE].name;
						_CurretExtra.GetComponent<Checking>().Id = _TempId;
						DungeonStats.DunStats.SendMessage("AddExtraPart", _CurretExtra);
					}
					else
					{
						_DownRoom.BroadcastMessage("CreateEnding");
						_EndingCreated = false;
						if(Application.isEditor)
						{
							Debug.Log("Under Exit");
						}
					}
				}
			}
		}
		// Closes the room's own entry: a dead end at the room origin, turned 180 degrees about y.
		var _CurrentPart = Random.Range (0, Dungeon.Deadends.Length);
		GameObject _HallWayEnd = Instantiate(Dungeon.Deadends[_CurrentPart], _DownRoom.transform.position, 
			                                 _DownRoom.transform.rotation)as GameObject;
		_HallWayEnd.transform.eulerAngles = new Vector3(_HallWayEnd.transform.eulerAngles.x, _HallWayEnd.transform.eulerAngles.y + 180f, _HallWayEnd.transform.eulerAngles.z);
		_HallWayEnd.name = Dungeon.Deadends[_CurrentPart].name;
		_HallWayEnd.GetComponent<Checking>().Id = _TempId;
		DungeonStats.DunStats.SendMessage("AddExtraPart", _HallWayEnd);
	}
	/*-----------------------------TRiggers-------------------------------*/
	void OnTriggerEnter(Collider other)
	{
		// A collider whose parent has its own collider is handled as that parent.
		if(other.transform.parent != null)
		{
			if(other.transform.parent.GetComponent<Collider>() != null)
				other = other.transform.parent.GetComponent<Collider>();
		}
		if(other.tag == "Player")
		{
			// Only the local player's object gets the react button and becomes Player; remote
			// players are still parented and listed.
			if(other.gameObject.GetPhotonView().isMine)
			{
				other.SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
				Player = other.gameObject;
			}
			// Parenting makes the rider follow the platform's tween.
			other.transform.parent = transform;
			PlayerIn = true;
			if(!PlayersIn.Contains(other.gameObject))
			{
				PlayersIn.Add(other.gameObject);
			}
		}
		else if(other.tag == "Enemy")
		{
			other.transform.parent = transform;
			if(!PlayersIn.Contains(other.gameObject))
			{
				PlayersIn.Add(other.gameObject);
			}
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.transform.parent != null)
		{
			if(other.transform.parent.GetComponent<Collider>() != null)
				other = other.transform.parent.GetComponent<Collider>();
		}
		if(other.tag == "Player")
		{
			other.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
			other.transform.parent = null;
			// Cleared on any player's exit, even if other players are still listed.
			PlayerIn = false;
			if(PlayersIn.Contains(other.gameObject))
			{
				PlayersIn.Remove(other.gameObject);
			}
		}
		else if(other.tag == "Enemy")
		{
			other.transform.parent = null;
			if(PlayersIn.Contains(other.gameObject))
			{
				PlayersIn.Remove(other.gameObject);
			}
		}
	}
	[PunRPC]
	void MoveAtNetwork()
	{
		// Runs only on the master client, which LateUpdate targets.
		StartCoroutine("Move");
	}
	IEnumerator Move()
	{
		// The direction comes from the flags that ChangeGoing set before this RPC.
		if(GoingDown)
		{
			startpoint = transform.position;
			endpoint = LandPlatForm.transform.position;
			// Player is the local rider set in OnTriggerEnter and stays null until a local player
			// has entered the trigger.
			if(Player != null)
				Player.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				// Each listed rider is tagged OnCutscene during the trip and set back to "Player"
				// afterward.
				PlayersIn[i].SendMessage("ChangeTag", "OnCutscene"); 
			}
			iTween.MoveTo(gameObject, iTween.Hash("position", endpoint, "time", 6f, "easetype", iTween.EaseType.easeInOutCubic));
			// Matches the 6-second tween, so the flags flip only after the platform arrives.
			yield return new WaitForSeconds(6f);
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				PlayersIn[i].SendMessage("ChangeTag", "Player");
			}
			if(Player != null && PhotonNetwork.player == Player.GetPhotonView().owner)
			{
				Player.SendMessage("EnableReactButton",SendMessageOptions.DontRequireReceiver);
			}
			IsDown = true;
			IsUp = false;
			GoingDown = false;
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				PlayersIn[i].SendMessage("ChangeMove", true);
			}
			
		}	
		if(GoingUp)
		{
			if(Player != null && PhotonNetwork.player == Player.GetPhotonView().owner)
			{
				Player.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
			}
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				PlayersIn[i].SendMessage("ChangeTag", "OnCutscene");
			}
			iTween.MoveTo(gameObject, iTween.Hash("position", startpoint, "time", 6f, "easetype", iTween.EaseType.easeInOutCubic));
			yield return new WaitForSeconds(6f);
			
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				PlayersIn[i].SendMessage("ChangeTag", "Player");
			}
			if(Player != null && PhotonNetwork.player == Player.GetPhotonView().owner)
			{
				Player.SendMessage("EnableReactButton",SendMessageOptions.DontRequireReceiver);
			}
			IsUp = true;
			IsDown = false;
			GoingUp = false;
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				PlayersIn[i].SendMessage("ChangeMove", true);
			}
			
		}
		// Both flags are false by now; broadcasting them lets every client accept presses again.
		photonView.RPC("ChangeGoing", PhotonTargets.AllViaServer, GoingDown, GoingUp);
	}
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The reader must take position then rotation, in the order they were written.
		if(stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
		}
		else
		{
			curPosition = (Vector3)stream.ReceiveNext();
			curRotation = (Quaternion)stream.ReceiveNext();
		}
	}
	[PunRPC]
	void ChangeGoing(bool newGoingDown, bool newGoingUp)
	{
		GoingDown = newGoingDown;
		GoingUp = newGoingUp;
	}
	void LateUpdate()
	{
		if(!photonView.isMine)
		{
			// A factor of deltaTime*8 is about 0.13 at 60 fps, closing roughly 13% of the gap each
			// frame.
			transform.position = Vector3.Lerp(transform.position, curPosition, Time.deltaTime * 8);
			transform.rotation = Quaternion.Lerp(transform.rotation, curRotation, Time.deltaTime * 8);
		}
		// Presses are ignored while either trip flag is set.
		if(PlayerIn && !GoingDown && !GoingUp)
		{
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				// IsUp stays true until Move ends, while IsDown stays false, so within one frame
				// only the downward branch can fire after a press at the top.
				if(PlayersIn[i].GetComponent<PlayerScript>().PressAction() && IsUp)
				{	
					GoingDown = true;
					for(int E = 0; E < PlayersIn.Count; E++)
					{
						PlayersIn[E].SendMessage("ChangeMove", false);
					}
					photonView.RPC("ChangeGoing", PhotonTargets.AllViaServer, GoingDown, GoingUp);
					photonView.RPC("MoveAtNetwork",PhotonTargets.MasterClient);
				}
				if(PlayersIn[i].GetComponent<PlayerScript>().PressAction() && IsDown)
				{
					GoingUp = true;
					for(int E = 0; E < PlayersIn.Count; E++)
					{
						PlayersIn[E].SendMessage("ChangeMove", false);
					}
					photonView.RPC("ChangeGoing", PhotonTargets.AllViaServer, GoingDown, GoingUp);
					photonView.RPC("MoveAtNetwork", PhotonTargets.MasterClient);
				}
				float _Distance = Vector3.Distance(transform.position, PlayersIn[i].transform.position);
				// Riders more than 5 units away lose the react button and are dropped from the
				// list.
				if(_Distance > 5)
				{
					PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
					PlayersIn.RemoveAt(i);
				}
			}
		}
	}
}
