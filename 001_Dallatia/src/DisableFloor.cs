/*
 * Collects distinct objects currently inside the trigger; once enough are present, it clears each
 * collected player's SpawnPosition and deactivates itself. Awake starts it inactive, so other code
 * has to enable it. During escort exit events, vehicles and followers count too, and the room's
 * player count plus one is needed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Отключает объект и сбрасывает точки возрождения игроков, когда все игроки прошли через триггер.
/// </summary>
public class DisableFloor : Photon.MonoBehaviour {

	public List<GameObject> PlayersPassed = new List<GameObject>();
	
	private void Awake(){
		this.gameObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider other){
		if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort || EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain)
		{
			if(other.GetComponent<PlayerScript>() || other.GetComponent<VehicleScript>() || other.GetComponent<Follower>()){
				if(!PlayersPassed.Contains(other.gameObject)){
					PlayersPassed.Add(other.gameObject);

					// With 3 players in the room, 4 distinct entrants are needed, for example
					// three players plus the escorted vehicle.
					if(PlayersPassed.Count >= PhotonNetwork.room.playerCount + 1){
						for (int i = 0; i < PlayersPassed.Count; i++) {
							if (PlayersPassed[i].GetComponent<PlayerScript>())
							{
								PlayersPassed[i].GetComponent<PlayerScript>().SpawnPosition = null;
							}

						}

						this.gameObject.SetActive(false);
					}
				}
			}
		}
		else if(other.GetComponent<PlayerScript>()){
			if(!PlayersPassed.Contains(other.gameObject)){
				PlayersPassed.Add(other.gameObject);
				
				// Here only players are collected, so 3 players need 3 entries.
				if(PlayersPassed.Count >= PhotonNetwork.room.playerCount){
					for (int i = 0; i < PlayersPassed.Count; i++)
					{
						if (PlayersPassed[i].GetComponent<PlayerScript>())
						{
							PlayersPassed[i].GetComponent<PlayerScript>().SpawnPosition = null;
						}
						
					}

					this.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Leaving removes the entrant, so the threshold counts only those inside at the same time.
	/// </summary>
	private void OnTriggerExit(Collider other){
		if(PlayersPassed.Contains(other.gameObject)){
			PlayersPassed.Remove(other.gameObject);
		}
	}

}
