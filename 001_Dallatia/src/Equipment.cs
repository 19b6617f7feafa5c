/*
 * Keeps a networked object's owning player, use count and optional lifetime, and mirrors changes
 * to peers through Photon RPCs. In Awake the owner sends its team id, and each peer on a different
 * team retags its copy Enemy. AssignThePlayer and ChangeEquipmentName broadcast the player's and
 * the object's names; renaming also registers the object for position and rotation sync in
 * multiplayer rooms. ReduceUses on the owner makes every client decrement and destroy its copy at
 * zero. With DestroyAfterTime set, the owner counts LifeTime down and then spawns AfterDestrObj,
 * passing it Player.
 */
using UnityEngine;
using System.Collections;

public class Equipment : Photon.MonoBehaviour {
	
	public bool DestroyAfterTime;
	public float LifeTime = 5f;
	public int MaxUses;
	private int CurrentUses;
	private GameObject Player;
	public GameObject AfterDestrObj;
	
	void AssignThePlayer(GameObject newPlayer){
		
		Player = newPlayer;
		// Peers resolve the player with GameObject.Find on this name, so the match depends on the
		// player object's name being unique in their scene.
		photonView.RPC("AssignPlayerAtNet", PhotonTargets.Others, Player.name);
	}
		
	[PunRPC]void AssignPlayerAtNet(string PlayerName){
		
		Player = GameObject.Find(PlayerName);
		if (gameObject.tag == "Teleporter"){
			
			GameObject Spawnpoint;
			if (PlayerPrefs.GetInt("PlayerTeam") == 0){
				Spawnpoint = GameObject.Find("Player" + DungeonStats.DunStats.PlayerId);
			} else {
				Spawnpoint = GameObject.Find("Player" + PlayerPrefs.GetInt("PlayerTeam") + DungeonStats.DunStats.PlayerId);
			}
		}
	}
		
	public Transform RetPlayer(){
		
		if (Player != null){
			return Player.transform;
		} else {
			return null;
		}
	}
	
	[PunRPC]void CheckTeamTag(int TeamId){
		
		if (PlayerPrefs.GetInt("PlayerTeam") != TeamId){
			gameObject.tag = "Enemy";
		}
	}
	
	void ReduceUses(){
		
		if (photonView.isMine){
			photonView.RPC("ReduceUsesNet", PhotonTargets.Others);
		}
		CurrentUses--;
		if (CurrentUses <= 0){
			Destroy(gameObject);
		}
		
		StartCoroutine( "Showing" ); 
	}
	
	[PunRPC]void ReduceUsesNet(){
		
		CurrentUses--;
		if (CurrentUses <= 0){
			Destroy(gameObject);
		}
	}
	
	void Awake () {
	
		CurrentUses = MaxUses;
		if (photonView.isMine){
			photonView.RPC("CheckTeamTag", PhotonTargets.Others, PlayerPrefs.GetInt("PlayerTeam"));
		}
	}
	
	void ChangeEquipmentName(string newName){
		
		photonView.RPC("RenameEquipment", PhotonTargets.All, newName);
	}
	
	[PunRPC]void RenameEquipment(string newName){
		
		this.gameObject.name = newName;
		
		if(PhotonNetwork.connected){
			if(PhotonNetwork.room.maxPlayers != 1)
				SyncAllPositionsRotations.SyncObject.AddSyncObject(this.gameObject, true, true, 16f, 16f);
		}
	}
	
	void Start () {

		if (photonView.isMine){
			if (DestroyAfterTime){
				StartCoroutine("TimeDestroy");
			}
		}
	}
	
	private IEnumerator TimeDestroy (){
		
		// Subtracts a fixed 0.01 per resume, but each wait lasts at least one frame, so the real
		// time before spawning is at least LifeTime.
		do {
			yield return new WaitForSeconds (0.01f);
			LifeTime -= 0.01f;
		} while (LifeTime > 0);
		if (AfterDestrObj != null){
			GameObject clone = PhotonNetwork.Instantiate(AfterDestrObj.name, transform.position, Quaternion.identity, 0);
			// Player must be set by this point, otherwise the clone gets no master.
			clone.SendMessage("AssignMaster", Player, SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	void Update () {
	
	}
}
