/*
 * Raises a shield pillar across the network. The calling client aims a LineRenderer beam from
 * LineRedererSource to a target point, enables the collider and Health, works out a maximum health
 * from difficulty and level, and sends that number to the other clients so every copy has the same
 * health. IsDead hides the pillar and crystal. Only the master client relays IsDead to the others
 * and reports the destroyed pillar to Exit.
 */
using UnityEngine;

public class ShieldPillar : Photon.MonoBehaviour 
{

	public GameObject LineRedererSource;       //The start position of the LinerRenderer-Line.
	public GameObject Crystal;
	public void SetRendererPositions(Vector3 end)  //Set the Targetposition of the Attack.
	{
		gameObject.SetActive (true);
		// Reuses an existing MeshCollider by enabling it, or adds one the first time.
		if (GetComponent<MeshCollider>()){GetComponent<MeshCollider>().enabled = true;} else {gameObject.AddComponent<MeshCollider>();}
		gameObject.GetComponent<LineRenderer> ().SetPosition (0, LineRedererSource.transform.position);
		gameObject.GetComponent<LineRenderer> ().SetPosition (1, end);
		gameObject.GetComponent<Health> ().enabled = true;
        // The room property "Diff" is 1-based, so 1 selects DifficultyMods[0]. Example: modifier
        // 1.5, LevelId 5, random 2 (Random.Range gives 0 to 3), BaseHealth 100 gives 1.5 × (1.6 ×
        // 7² + 100) = 1.5 × 178.4 = 267.6.
        gameObject.GetComponent<Health>().MaxHealth = (CharacterData.Data.DifficultyMods[int.Parse((PhotonNetwork.room.customProperties["Diff"]).ToString())-1] * 1f) * (1.6f * Mathf.Pow ((EnemiesStatsController.EnemiesStats.LevelId + Random.Range(0,4)), 2f) + LootV2.TheLootSystem.BaseHealth);
		// The computed value is sent rather than recomputed remotely, because the random term
		// would be different on each client.
		photonView.RPC ("SetRendererPositionsAtNet", PhotonTargets.Others, end, GetComponent<Health>().MaxHealth);
		gameObject.GetComponent<Health> ().FullHealth ();
		// Keeping the object alive at death lets IsDead deactivate it so it can be raised again
		// later.
		gameObject.GetComponent<Health> ().DestroyAtDeath = false;
		GetComponent<MeshRenderer> ().enabled = false;
		Crystal.SetActive (true);
		// Only the calling client spawns the networked explosion.
		GameObject clone = PhotonNetwork.Instantiate ("ExplosionMagma", Crystal.transform.position, Quaternion.identity, 0);
		tag = "Enemy";
		transform.SetParent (null);
	}

	[PunRPC] private void SetRendererPositionsAtNet(Vector3 end, float Health)  //Set the Targetposition of the Attack.
	{
		gameObject.SetActive (true);
		if (GetComponent<MeshCollider>()){GetComponent<MeshCollider>().enabled = true;} else {gameObject.AddComponent<MeshCollider>();}
		gameObject.GetComponent<LineRenderer> ().SetPosition (0, LineRedererSource.transform.position);
		gameObject.GetComponent<LineRenderer> ().SetPosition (1, end);
		gameObject.GetComponent<Health> ().enabled = true;
		gameObject.GetComponent<Health> ().MaxHealth = Health;
		gameObject.GetComponent<Health> ().FullHealth ();
		gameObject.GetComponent<Health> ().DestroyAtDeath = false;
		GetComponent<MeshRenderer> ().enabled = false;
		Crystal.SetActive (true);
		// The sender's networked explosion is already replicated to this client.
		GameObject clone = null;
		tag = "Enemy";
		transform.SetParent (null);
	}

	[PunRPC] private void IsDead()
	{
		tag = "Untagged";
		gameObject.SetActive (false);
		Crystal.SetActive (false);
		// Only the master relays and notifies Exit, so PillarDestroyed is sent once; a viewID of 0
		// skips the notification.
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("IsDead", PhotonTargets.Others);
			if (photonView.viewID != 0) {
				if (Exit.MyExit) {
					Exit.MyExit.SendMessage ("PillarDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

}
