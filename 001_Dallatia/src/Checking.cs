/*
 * Marks a dungeon piece and records which other pieces its trigger overlaps, so Check can report
 * whether it sits clear of all but its neighbours. Awake tags it, sets layer 14 and parents it
 * under the DungeonStats object, and OnEnable gathers child lights that then follow this object's
 * visibility. Until Checked is set, trigger events add and remove overlapping pieces in
 * Trigerrings; afterwards they only reparent equipment. Entering enemies are passed this piece
 * through AssignPartOfDungeon, and the local player's entry calls RevealPiece with the object
 * name.
 */
using UnityEngine;
using System.Collections.Generic;


public class Checking:Photon.MonoBehaviour
{
	public int Id;
	/// <summary>
	/// Overlapping pieces that are not exempt as neighbours; Check returns true only while this
	/// list is empty.
	/// </summary>
	public List<GameObject> Trigerrings = new List<GameObject>();
	public bool MultibleExits;
	public bool Elevator;
	public bool isSecretRoom;
	/// <summary>
	/// Pieces sharing the same value above zero do not record each other as overlaps; -1 or 0 means
	/// no group.
	/// </summary>
	public int MultibleExitId = -1;
	/// <summary>
	/// Once true, overlap tracking stops and OnTriggerExit no longer removes entries.
	/// </summary>
	public bool Checked;
	public bool isExit;
	public int Floor;
	public MeshRenderer[] ChildsMesh;
	public List<GameObject> Spawners = new List<GameObject>();
	public List<Light> AllLights = new List<Light>();
	public Light[] ChildsLight;
	public float RangeDisMax;
	public float RangeDisCur;
	GameObject _DungeonStats;
	public int PlayersIn;
	public GameObject StartWaypoints;
	Collider[] AllColliders;

	void OnEnable()
	{
		// Gathered here so the visibility callbacks below have an array to loop over; shadows are
		// turned off for every child light.
		ChildsLight = gameObject.GetComponentsInChildren<Light>();
		for (int i = 0; i < ChildsLight.Length; i++)
		{
			ChildsLight[i].shadows = LightShadows.None;

		}
	}

	/// <summary>
	/// Unity calls this when a renderer on this object leaves every camera's view, and the child
	/// lights switch off with it.
	/// </summary>
	void OnBecameInvisible()
	{
		for (int i = 0; i < ChildsLight.Length; i++)
		{
			ChildsLight[i].enabled = false;
			ChildsLight[i].shadows = LightShadows.None;
		}
	}

	void OnBecameVisible()
	{
		for (int i = 0; i < ChildsLight.Length; i++)
		{
			ChildsLight[i].enabled = true;
			ChildsLight[i].shadows = LightShadows.None;
		}

	}

	void Awake()
	{
		ChildsMesh = gameObject.GetComponentsInChildren<MeshRenderer>();
		gameObject.tag = "Dungeon";
		gameObject.layer = 14;

		if (DungeonStats.DunStats)
		{
			_DungeonStats = DungeonStats.DunStats.gameObject;
			transform.parent = _DungeonStats.transform;
		}
	}

	/// <summary>
	/// The name is set locally and on the other clients alike, which matters because RevealPiece is
	/// given the object name.
	/// </summary>
	void RenameIt(string PartName)
	{
		gameObject.name = PartName;
		photonView.RPC("RenameAtNet", PhotonTargets.Others, PartName);
	}

	[PunRPC]
	void RenameAtNet(string newName)
	{
		gameObject.name = newName;
	}

	void Start()
	{
	}

	public bool Check()
	{
		bool Status = true;


		if (Trigerrings.Count > 0)
		{
			Status = false;
		}
		return Status;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<PlayerScript>())
		{
			PlayersIn++;

		}
		// Only the client owning the player's PhotonView reveals the piece, so each client updates
		// its own map.
		if (other.GetComponent<PlayerScript>() && other.GetComponent<PhotonView>().isMine)
		{
			
			GameObject.Find("MapCamera").GetComponent<ZenreLorMap>().RevealPiece(gameObject.name);
		}
		if (Checked)
		{

			if (other.gameObject.GetComponent<Equipment>())
			{
				other.transform.parent = transform;
			}
			if (other.tag == "Enemy" || other.tag=="EnemySummon")
			{
				if (other.gameObject.GetComponent<EnemyController>())
				{
					other.gameObject.GetComponent<EnemyController>().AssignPartOfDungeon(this.gameObject);
				}
			}
			return;
		}
		if (!Trigerrings.Contains(other.gameObject) && other.gameObject.GetComponent<Checking>())
		{
			// Pieces with an Id one below, one above or equal to this one are neighbours and never
			// count; for Id 5, pieces 4, 5 and 6 are skipped and piece 9 is added.
			if (other.gameObject.GetComponent<Checking>().Id != Id - 1 && other.gameObject.GetComponent<Checking>().Id != Id + 1 && other.gameObject.GetComponent<Checking>().Id != Id)
			{
				if (MultibleExitId > 0)
				{
					if (other.gameObject.GetComponent<Checking>().MultibleExitId != MultibleExitId || other.gameObject.GetComponent<Checking>().MultibleExitId == -1)
					{
						Trigerrings.Add(other.gameObject);
					}
				}
				else
				{
					Trigerrings.Add(other.gameObject);
				}
				
			}
		}
		else if (!other.gameObject.GetComponent<Checking>() && other.gameObject.transform.parent != null && !Trigerrings.Contains(other.gameObject.transform.parent.gameObject) && other.gameObject.transform.parent.gameObject.GetComponent<Checking>() && other.gameObject.transform.parent.gameObject.GetComponent<Checking>().Id != Id - 1 && other.gameObject.transform.parent.gameObject.GetComponent<Checking>().Id != Id + 1 && other.gameObject.transform.parent.gameObject.GetComponent<Checking>().Id != Id)
		{
			// Reached when the collider is a child of another piece; the parent piece is checked
			// with the same neighbour rules and recorded instead.
			if (MultibleExitId > 0)
			{
				if (other.gameObject.transform.parent.gameObject.GetComponent<Checking>().MultibleExitId != MultibleExitId)
				{
					Trigerrings.Add(other.gameObject.transform.parent.gameObject);
				}
			}
			else
			{
				Trigerrings.Add(other.gameObject.transform.parent.gameObject);
			}
			
		}
		if (other.tag == "Enemy" || other.tag == "EnemySummon")
		{
			if (other.gameObject.GetComponent<EnemyController>())
			{
				other.gameObject.GetComponent<EnemyController>().AssignPartOfDungeon(this.gameObject);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			PlayersIn--;
		}
		if (Checked)
		{
			return;
		}
		
		if (Trigerrings.Contains(other.gameObject))
		{
			Trigerrings.Remove(other.gameObject);
		}
	}

	void DestroyIt()
	{
		Destroy(gameObject);
	}

	private void Update()
	{
		// Destroyed pieces compare equal to null in Unity and are dropped so they stop making
		// Check return false.
		for (int i = 0; i < Trigerrings.Count; i++)
		{
			if (Trigerrings[i] == null)
			{
				Trigerrings.RemoveAt(i);
			}
		}
	}

}
