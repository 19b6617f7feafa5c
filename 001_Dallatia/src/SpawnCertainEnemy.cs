using UnityEngine;

/// <summary>
/// Spawns its enemy prefab at this spawner on AutoSpawn. BossSummonings marks a spawner that a
/// boss summoned.
/// </summary>
public class SpawnCertainEnemy : Photon.MonoBehaviour {

	public string EnemyPrefab;
	public bool BossSummonings;

	void AutoSpawn () {
		if (string.IsNullOrEmpty (EnemyPrefab) || !PhotonNetwork.isMasterClient)
			return;
		PhotonNetwork.InstantiateSceneObject (EnemyPrefab, transform.position, transform.rotation, 0, null);
	}
}
