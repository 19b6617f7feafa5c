/*
 * Moves DoorObs down or up by 5 units over 1.5 seconds with iTween. OpenDoor, CloseDoor and
 * OpenDoorAndDisable move it only on the master client, and other clients forward the call there
 * by RPC. On non-event doors, players entering the trigger are listed and shown a react button; in
 * LateUpdate a listed player pressing the action calls OpenDoorAndDisable, after which DisableIt
 * turns off the trigger and clears the list.
 */
using UnityEngine;

using System.Collections.Generic;
public class Door:Photon.MonoBehaviour
{
	public GameObject DoorObs;
	public bool EventDoor;
	ControllerInputsV2 Controls;
	/// <summary>
	/// True while a player has entered; LateUpdate skips its loop when false.
	/// </summary>
	bool playerisin = false;
	public List<GameObject> PlayersIn = new List<GameObject>();

	[PunRPC]
	public void OpenDoor()
	{

		if (PhotonNetwork.isMasterClient)
		{
			if (DoorObs)
			{
				iTween.MoveTo(DoorObs, iTween.Hash("y", DoorObs.transform.position.y - 5, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic));
			}
		}
		else
		{
			photonView.RPC("OpenDoor", PhotonTargets.MasterClient);
		}
		
	}

	[PunRPC]
	public void OpenDoorAndDisable()
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (DoorObs)
			{
				iTween.MoveTo(DoorObs, iTween.Hash("y", DoorObs.transform.position.y - 5, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic));
			}

			// With other players in the room, DisableIt is sent buffered through the server to
			// all, so late joiners also run it; alone, a direct call is enough.
			if (PhotonNetwork.room.playerCount > 1)
			{
				photonView.RPC("DisableIt", PhotonTargets.AllBufferedViaServer);
			}
			else
			{
				DisableIt();
			}
		}
		else
		{
			photonView.RPC("OpenDoorAndDisable", PhotonTargets.MasterClient);
		}
	}

	[PunRPC]
	public void CloseDoor()
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (DoorObs)
			{
				iTween.MoveTo(DoorObs, iTween.Hash("y", DoorObs.transform.position.y + 5, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic));
			}
		}
		else
		{
			photonView.RPC("CloseDoor", PhotonTargets.MasterClient);
		}
	}



	[PunRPC]
	void DisableIt()
	{
		if (DoorObs)
		{
			iTween.MoveTo(DoorObs, iTween.Hash("y", DoorObs.transform.position.y - 5, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic));
		}
		// Turning off the trigger collider stops new players from being listed after the door
		// opens.
		GetComponent<Collider>().enabled = false;
		for (int i = 0; i < PlayersIn.Count; i++)
		{
			if (PlayersIn[i] != null)
				PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
		}
		PlayersIn.Clear();
		playerisin = false;
	}

	void OnTriggerEnter(Collider other)
	{


		// A child collider whose parent also has a collider is replaced by the parent's, so the
		// parent object is tag-checked and listed.
		if (other.transform.parent != null)
		{
			if (other.transform.parent.GetComponent<Collider>() != null)
			{
				other = other.transform.parent.GetComponent<Collider>();
			}
		}
		
		if (other.tag == "Player" && !EventDoor)
		{
			if (!PlayersIn.Contains(other.gameObject))
			{
				other.SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
				PlayersIn.Add(other.gameObject);
				playerisin = true;
			}
		}
		
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player" && !EventDoor)
		{
			if (PlayersIn.Contains(other.gameObject))
			{
				PlayersIn.Remove(other.gameObject);
				other.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
				if (PlayersIn.Count == 0)
				{
					Debug.LogWarning("Remove Player");
					playerisin = false;
				}
			}
			
		}
	}

	void Awake()
	{
		// Added when missing, since the RPC calls in this class need a PhotonView on the object.
		if (!gameObject.GetComponent<PhotonView>())
		{
			gameObject.AddComponent<PhotonView>();
			photonView.synchronization = ViewSynchronization.ReliableDeltaCompressed;
		}
	}

	void Start()
	{
		// The scene must hold an object named _ControllerControls, or GetComponent is called on
		// null.
		Controls = GameObject.Find("_ControllerControls").GetComponent<ControllerInputsV2>();
	}

	void LateUpdate()
	{
		if (playerisin && !EventDoor)
		{
			
			for (int i = 0; i < PlayersIn.Count; i++)
			{
				if (PlayersIn[i].GetComponent<PlayerScript>())
				{
					if (PlayersIn[i].GetComponent<PlayerScript>().PressAction())
					{
						OpenDoorAndDisable();
						playerisin = false;
						break;
					}
					float Dis = Vector3.Distance(transform.position, PlayersIn[i].transform.position);


					// Players more than 10 units away, for example at 12, lose the button and
					// leave the list without a trigger exit.
					if (Dis > 10f)
					{
						PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
						PlayersIn.RemoveAt(i);
						Debug.LogWarning("Remove Player");
					}
				}
			}
		}
	}
}
