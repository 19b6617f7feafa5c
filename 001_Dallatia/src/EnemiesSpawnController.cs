/*
 * Picks, on the master client, a random subset of the enemy spawn points under tagged spawner
 * objects and destroys the rest. It then polls every half second and spawns enemies at a spawner's
 * kept points when a player, droid or cutscene-tagged object comes within range. Spawners,
 * HaveSpawned and EnemiesSpawners are index-aligned: entry i of each describes the same spawner.
 * Prefabs come from Resources folders chosen by the current element, and the prefab lists must be
 * loaded through SendElement or CheckElement before spawning can produce anything. SpawnedEnemies
 * feeds both the live-enemy cap taken from MaxEnemiesOut and the "EnemyN" naming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemiesSpawnController : Photon.MonoBehaviour {
	/// <summary>
	/// Holds the tagged spawners that survive the ancestor-name filter in SelectSpawn. Index i
	/// matches HaveSpawned[i] and EnemiesSpawners[i].
	/// </summary>
	public GameObject[] Spawners;
	/// <summary>
	/// Prefab lists are rebuilt by CheckElement. Each prefab's name is joined to a Resources path
	/// when the enemy is network-instantiated, so each name must match an asset under that folder.
	/// </summary>
	public List<GameObject> LightEnemies = new List<GameObject> ();
	public List<GameObject> GuildLightEnemies = new List<GameObject> ();
	public List<GameObject> HeavyEnemies = new List<GameObject> ();
	public List<GameObject> GuildHeavyEnemies = new List<GameObject> ();
	public List<GameObject> FlyingEnemies = new List<GameObject> ();
	/// <summary>
	/// Once a spawner's flag is true, every pass in CheckTheSpawners skips it. The master sets the
	/// flag, and other clients receive it through SpawnedAtNet.
	/// </summary>
	public List<bool> HaveSpawned = new List<bool> ();
	/// <summary>
	/// For each spawner, holds the child points kept by the random selection. Null points are
	/// pruned lazily during the player pass.
	/// </summary>
	public List<List<Transform>> EnemiesSpawners = new List<List<Transform>> ();
	/// <summary>
	/// SelectSpawn overwrites this inspector value from the room size. For example, 1 player gives
	/// 0.7 and 3 players give 0.9.
	/// </summary>
	public float PercentOfSpawning = 0.5f;

	/// <summary>
	/// False while SelectSpawn is rebuilding state. AddEnemy and CheckTheSpawners branch on it.
	/// </summary>
	bool Ready = false;
	/// <summary>
	/// Counts toward the live-enemy cap and sets the number in each enemy's name. SelectSpawn
	/// destroys its contents and replaces the list.
	/// </summary>
	List<GameObject> SpawnedEnemies = new List<GameObject> ();
	/// <summary>
	/// The LoadingTargets coroutine refreshes these three arrays every 0.1 seconds, so they may
	/// briefly contain destroyed objects.
	/// </summary>
	GameObject[] Players;
	GameObject[] PlayersOnCutscene;
	GameObject[] Droids;
	/// <summary>
	/// Starts as None, so the first CheckElement call with any other value loads the prefab lists.
	/// </summary>
	SpawnTypes.ElementOfSpawning CurrentElement = SpawnTypes.ElementOfSpawning.None;
	/// <summary>
	/// Prefix of the Resources folders. If CheckElement gets a value other than Fire or SciFi, this
	/// keeps its previous value.
	/// </summary>
	string ElementStr = "Fire";

	public GameObject SpawnParticleEffect;
	/// <summary>
	/// A spawner triggers only when a target is strictly closer than this distance.
	/// </summary>
	public float MaxDistance = 10f;
	float CurrentDis;
	/// <summary>
	/// Receives enemies registered through AddEnemy while Ready is false. Its count only affects
	/// the names given to those enemies.
	/// </summary>
	private List<GameObject> otherEnemies=new List<GameObject>();

	List<GameObject> Enemies = new List<GameObject> ();

	/// <summary>
	/// Indexed by room player count minus one, so it needs an entry for every player count the room
	/// allows. For example, with 2 players the cap is MaxEnemiesOut[1].
	/// </summary>
	public List<int> MaxEnemiesOut=new List<int>();

	/// <summary>
	/// Photon callback. Only the client that has become the new master reruns the spawn selection.
	/// </summary>
	private void OnMasterClientSwitched(PhotonPlayer player)
	{
		if(player.isLocal)
		{
			SelectSpawn ();
		}
	}

	/// <summary>
	/// Rebuilds all spawner state. It seeds the RNG, clears old enemies, filters the spawners,
	/// randomly keeps some child points of each spawner, then starts target polling and the
	/// repeating spawn check.
	/// </summary>
	void SelectSpawn(){
		// Only the master client selects spawn points. Other clients return here and learn spawner
		// state only through SpawnedAtNet.
		if (PhotonNetwork.isNonMasterClientInRoom) {
			return;
		}
		// Clearing Ready first makes AddEnemy route newcomers to otherEnemies and makes
		// CheckTheSpawners skip spawning until the rebuild finishes.
		Ready = false;

		// Casting the tick count to int in an unchecked context keeps its low 32 bits, which gives
		// a clock-based seed for each call.
		Random.InitState((int)System.DateTime.Now.Ticks);

		// Skips entries that are null or already destroyed, then swaps in a fresh list so the cap
		// count starts from zero.
		for (int i = 0; i < SpawnedEnemies.Count; i++) {
			if (SpawnedEnemies [i] != null) {
				Destroy (SpawnedEnemies [i]);
			}
		}
		SpawnedEnemies = new List<GameObject> ();

		// Si estamos en endless y toca boss, no se generan enemigos, se sale de esta funcion
		if (PhotonNetwork.room.customProperties ["GameType"].ToString () == "5"
			&& (PointSystem.Points.MainExpsEndless.Count + 1) % DungeonStats.DunStats.SurvivalBossNum == 0) {
			// Returning here leaves Ready false. If CheckTheSpawners is already repeating, it
			// keeps running but skips its spawn block. For example, with SurvivalBossNum 5 and 4
			// endless entries, (4+1) % 5 == 0, so the method returns.
			return;
		}

		// Adds 0.1 per player to a 0.6 base. For example, a 2-player room gives 0.8.
		PercentOfSpawning = 0.6f + (PhotonNetwork.room.playerCount * 0.1f);

		EnemiesSpawners = new List<List<Transform>> ();
		HaveSpawned = new List<bool> ();
		// Spawners are re-found by tag on every call, so any spawner added to the scene since the
		// last call is included.
		Spawners = GameObject.FindGameObjectsWithTag ("EnemySpawner");
		Transform TempTransform;
		List<GameObject> SpawnersToRemove = new List<GameObject> ();
		for (int j = 0; j < Spawners.Length; j++) {
			// Each spawner needs a parent. The walk climbs to the ancestor that sits directly
			// under this object, or to the scene root if this object is not above it.
			TempTransform = Spawners [j].transform.parent;
			while (TempTransform.transform.parent && TempTransform.transform.parent != transform) {
				TempTransform = TempTransform.transform.parent;
			}
			// That ancestor's name must be an integer, or int.Parse throws. Spawners whose
			// ancestor name is below 2 are dropped, and the rest are kept.
			if (int.Parse (TempTransform.name) < 2) {
				continue;
			}
			SpawnersToRemove.Add (Spawners [j]);
		}
		// Despite its name, SpawnersToRemove holds the spawners that passed the filter, and they
		// become the working array.
		Spawners = SpawnersToRemove.ToArray ();

		// Each kept spawner gets a false flag and a list of chosen points, added in the same
		// order, so index k lines up across all three collections.
		for (int k = 0; k < Spawners.Length; k++) {			
			HaveSpawned.Add (false);

			int ChildCount = Spawners [k].transform.childCount;

			// Truncates toward zero. For example, 3 children at 0.7 gives (int)2.1 = 2.
			int NumToSpawn = (int)(ChildCount * PercentOfSpawning);
			// Lifts small spawners to two points by chance. With 2 children at 0.7, NumToSpawn is
			// 1, and a roll of 0..99 that is at most 70 (71 of 100 outcomes) raises it to 2.
			if (NumToSpawn < 2 && ChildCount >= 2) {
				int Percent = Random.Range (0, 100);
				if (Percent <= (int)(PercentOfSpawning*100)) {
					NumToSpawn = 2;
				}
			}

			List<int> Numbers = new List<int> ();
			// Rejection-samples distinct child indices. Because this is a do-while, one index is
			// always drawn first. So a spawner with 1 child and NumToSpawn 0 still keeps child 0,
			// and with 0 children Random.Range(0,0) returns 0 and the loop exits.
			do {
				int RandomNumber = Random.Range (0, ChildCount);

				if (!Numbers.Contains (RandomNumber)) {
					Numbers.Add (RandomNumber);
				}
			} while(Numbers.Count < NumToSpawn);

			List<Transform> TempList = new List<Transform> ();
			// The empty list is added before it is filled so that EnemiesSpawners[k] exists for
			// the Add calls below.
			EnemiesSpawners.Add (TempList);
			for (int i = 0; i < ChildCount; i++) {
				if (!Numbers.Contains (i)) {
					// Unity defers Destroy to the end of the frame, so the children are still
					// present and GetChild(i) indices stay stable for the rest of this loop.
					Destroy (Spawners [k].transform.GetChild (i).gameObject);
				} else {
					EnemiesSpawners [k].Add (Spawners [k].transform.GetChild (i));
				}
			}
		}
			
		// Starting the coroutine runs its body up to the first yield right away, so Players,
		// Droids and PlayersOnCutscene are assigned before the repeating check reads their Length.
		StartCoroutine ("LoadingTargets");

		// This guard keeps repeated SelectSpawn calls from stacking several half-second repeats of
		// the spawn check.
		if (!IsInvoking ("CheckTheSpawners")) {
			InvokeRepeating ("CheckTheSpawners", 0f, 0.5f);
		}
		// Spawning is enabled only after every per-spawner list has been built.
		Ready = true;
	}

	[PunRPC]
	void SendElement (int ElementId){
		CheckElement ((SpawnTypes.ElementOfSpawning)ElementId);
	}

	/// <summary>
	/// Reloads the prefab lists only when the element differs from the current one, so repeated
	/// calls with the same element do nothing.
	/// </summary>
	void CheckElement (SpawnTypes.ElementOfSpawning Element){
		if (CurrentElement != Element) {

			// The lists are cleared first so that prefabs from the previous element cannot remain.
			// Guild lists stay empty unless the room's GameType is "4".
			LightEnemies = new List<GameObject> ();
			HeavyEnemies = new List<GameObject> ();
			FlyingEnemies = new List<GameObject> ();
			GuildLightEnemies = new List<GameObject> ();
			GuildHeavyEnemies = new List<GameObject> ();



			if (Element == SpawnTypes.ElementOfSpawning.Fire) {
				ElementStr = "Fire";
			} else if (Element == SpawnTypes.ElementOfSpawning.SciFi) {
				ElementStr = "SciFi";
			}

			// Each folder under the element prefix supplies one category. Each loaded asset is
			// cast with "as GameObject", so an asset that is not a GameObject becomes a null
			// entry.
			var LightEnemiesTemp = Resources.LoadAll (ElementStr + "/Light");
			var FlyingEnemiesTemp = Resources.LoadAll (ElementStr + "/Flying");
			var HeavyEnemiesTemp = Resources.LoadAll (ElementStr + "/Heavy");

			for (int i = 0; i < LightEnemiesTemp.Length; i++) {
				LightEnemies.Add (LightEnemiesTemp [i] as GameObject);
			}
			for (int i = 0; i < HeavyEnemiesTemp.Length; i++) {
				HeavyEnemies.Add (HeavyEnemiesTemp [i] as GameObject);
			}
			for (int i = 0; i < FlyingEnemiesTemp.Length; i++) {
				FlyingEnemies.Add (FlyingEnemiesTemp [i] as GameObject);
			}
			// The element is recorded before the guild prefabs load, so a repeat call with this
			// element returns early even if the guild loading below throws.
			CurrentElement = Element;

			// Guild prefabs load only in GameType "4". GuildHeavy also needs Diff to parse above
			// 1: "2" loads it, while "1" or a non-numeric value leaves it empty, so heavy spawns
			// then use regular heavy prefabs only.
			if (PhotonNetwork.room.customProperties ["GameType"].ToString () == "4") {
				var GuildLightEnemiesTemp = Resources.LoadAll (ElementStr + "/GuildLight");
				int Diff;
				if (int.TryParse (PhotonNetwork.room.customProperties ["Diff"].ToString (), out Diff) && Diff > 1) {
					var GuildHeavyEnemiesTemp = Resources.LoadAll (ElementStr + "/GuildHeavy");
					for (int i = 0; i < GuildHeavyEnemiesTemp.Length; i++) {
						GuildHeavyEnemies.Add (GuildHeavyEnemiesTemp [i] as GameObject);
					}
				}

				for (int i = 0; i < GuildLightEnemiesTemp.Length; i++) {
					GuildLightEnemies.Add (GuildLightEnemiesTemp [i] as GameObject);
				}
			}
		}
	}


	/// <summary>
	/// Runs until this object stops it or is disabled. It re-finds the three tagged target groups
	/// every 0.1 seconds so the distance checks see newly spawned or re-tagged objects.
	/// </summary>
	IEnumerator LoadingTargets(){
		while (true) {
			Players = GameObject.FindGameObjectsWithTag ("Player");
			Droids = GameObject.FindGameObjectsWithTag ("Droid");
			PlayersOnCutscene = GameObject.FindGameObjectsWithTag ("OnCutscene");

			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Scans SpawnedEnemies for the first live entry whose name matches exactly. Destroyed entries
	/// compare equal to null and are skipped.
	/// </summary>
	private bool IsThereEnemyByName(string name){
		bool Is = false;
		for (int i = 0; i < SpawnedEnemies.Count; i++) {
			if (SpawnedEnemies [i] != null && SpawnedEnemies [i].name == name) {
				Is = true;
				break;
			}
		}
		return Is;
	}

	/// <summary>
	/// Registers an enemy created elsewhere and gives it a name and stats. The name number is the
	/// combined count after the add: for example, with Ready true, 3 spawned and 1 other, the new
	/// enemy becomes "Enemy5".
	/// </summary>
	public void AddEnemy(GameObject newEnemy){
		if (!Ready) {
			otherEnemies.Add (newEnemy);
		newEnemy.SendMessage("ChangeEnemyName",("Enemy" + (SpawnedEnemies.Count + otherEnemies.Count)),SendMessageOptions.DontRequireReceiver);
		GetComponent<EnemiesStatsController> ().AssignStats (newEnemy);
		}
		else {
			SpawnedEnemies.Add (newEnemy);
			newEnemy.SendMessage("ChangeEnemyName",("Enemy" + (SpawnedEnemies.Count + otherEnemies.Count)),SendMessageOptions.DontRequireReceiver);
			GetComponent<EnemiesStatsController> ().AssignStats (newEnemy);
		}
	}

	/// <summary>
	/// Runs every 0.5 seconds. It checks each unspawned spawner against players first, then droids,
	/// then cutscene targets, and spawns a spawner's points at most once.
	/// </summary>
	void CheckTheSpawners(){
		// Exits when there is no room, on non-master clients, and while the room's Event property
		// is "8".
		if (PhotonNetwork.room == null) {
			return;
		}

		if (PhotonNetwork.isNonMasterClientInRoom) {
			return;
		}

		if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties ["Event"].ToString () == "8") {
			return;
		}

        // Counts live tracked enemies whose EnemyController has NonSpawnedEnemy false. Pack
        // objects never enter SpawnedEnemies, so they never count toward the cap.
        int enemyCounter = 0;
        for (int i = 0; i < SpawnedEnemies.Count; i++)
        {
            if (SpawnedEnemies[i] != null && SpawnedEnemies[i].GetComponent<EnemyController>() && SpawnedEnemies[i].GetComponent<EnemyController>().NonSpawnedEnemy == false)
            {
                enemyCounter++;            
            }
        }

        // Skips the whole tick when the cap is already reached. For example, with MaxEnemiesOut
        // {6,8,10} and 2 players, the cap is 8.
        if (enemyCounter >= MaxEnemiesOut[PhotonNetwork.room.playerCount - 1])
        {
            return;
        }
		if (Ready) {			
			for (int i = 0; i < Spawners.Length; i++) {
				// Only the player pass sends SpawnedAtNet, so other clients learn about spawners
				// triggered by players but not about those triggered by droids or cutscene
				// targets.
				if (Spawners [i] != null && Players.Length>0 && !HaveSpawned[i]) {
					for (int j = 0; j < Players.Length; j++) {
						// A null entry ends the player scan for this spawner, so players listed
						// after it are not checked this tick.
						if (Players [j] == null) {
							break;
						}
						CurrentDis = Vector3.Distance (Spawners [i].transform.position, Players [j].transform.position);
						// Rechecking the flag stops a second nearby player from spawning the same
						// spawner again in the same tick.
						if (CurrentDis < MaxDistance && !HaveSpawned [i]) {
							for (int k = 0; k < EnemiesSpawners [i].Count; k++) {
								// When no flying prefabs are loaded, a LightAndFlying point is
								// permanently switched to OnlyLight on its component.
								if (EnemiesSpawners [i][k] != null && EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.LightAndFlying 
									&& FlyingEnemies.Count == 0) {
									EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn = SpawnTypes.TypesOfSpawning.OnlyLight;
								}

                                // The cap is checked before each point. If it is hit, the
                                // remaining points are skipped, but the flag below is still set,
                                // so those points never spawn.
                                if (enemyCounter >= MaxEnemiesOut[PhotonNetwork.room.playerCount - 1])
                                {
                                    break;
                                }

                                // Destroyed points are removed, and k is decremented so the loop
                                // revisits the index now holding the next point.
                                if (EnemiesSpawners [i][k] == null) {
									EnemiesSpawners [i].RemoveAt (k);
									k--;
									continue;
								}
								// The counter rises before the type is matched, so a point whose
								// prefab list is empty still uses up one cap slot.
								enemyCounter++;
								Enemies = new List<GameObject> ();
								GameObject TempEnemy;

								int RngNum;
								// OnlyLight with guild prefabs loaded takes a roll of 0..99:
								// values below 80 (80%) pick a regular light prefab, and the rest
								// pick a guild light prefab.
								if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyLight
									&& LightEnemies.Count > 0) {

									if (GuildLightEnemies.Count > 0) {
										RngNum = Random.Range (0, 100);
										if (RngNum < 80) {
											RngNum = Random.Range (0, LightEnemies.Count);
											// InstantiateSceneObject creates a room-owned object
											// from the Resources path, raised 0.2 units above the
											// point.
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										} else {
											RngNum = Random.Range (0, GuildLightEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/GuildLight/" + GuildLightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										}
									} else {
										RngNum = Random.Range (0, LightEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									}

									// A "Pack" object is told to AutoSpawn and is not tracked, so
									// it adds nothing to the cap or to the name numbering. It
									// still gets stats.
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										// The name number is the tracked count after adding, so
										// the fifth tracked enemy becomes "Enemy5".
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.LightAndFlying) {
									if (FlyingEnemies.Count > 0 && LightEnemies.Count > 0) {
										RngNum = Random.Range (0, 100);
										if (RngNum < 50) {
											RngNum = Random.Range (0, FlyingEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Flying/" + FlyingEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										} else {
											RngNum = Random.Range (0, LightEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										}
									} else if (FlyingEnemies.Count > 0 && LightEnemies.Count == 0) {
										RngNum = Random.Range (0, FlyingEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Flying/" + FlyingEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (LightEnemies.Count > 0 && FlyingEnemies.Count == 0) {
										RngNum = Random.Range (0, LightEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									}
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyFlying
									&& FlyingEnemies.Count > 0) {
									RngNum = Random.Range (0, FlyingEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Flying/" + FlyingEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyHeavy
									&& HeavyEnemies.Count > 0) {

									if (GuildHeavyEnemies.Count > 0) {
										RngNum = Random.Range (0, 100);
										if (RngNum < 80) {
											RngNum = Random.Range (0, HeavyEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										} else {
											RngNum = Random.Range (0, GuildHeavyEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/GuildHeavy/" + GuildHeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										}
									} else {
										RngNum = Random.Range (0, HeavyEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									}

									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.All) {
									if (HeavyEnemies.Count == 0 && LightEnemies.Count > 0) {
										if (GuildLightEnemies.Count > 0) {
											RngNum = Random.Range (0, 100);
											if (RngNum < 80) {
												RngNum = Random.Range (0, LightEnemies.Count);
												TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											} else {
												RngNum = Random.Range (0, GuildLightEnemies.Count);
												TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/GuildLight/" + GuildLightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											}
										} else {
											RngNum = Random.Range (0, LightEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										}

										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (HeavyEnemies.Count > 0 && LightEnemies.Count == 0) {
										if (GuildHeavyEnemies.Count > 0) {
											RngNum = Random.Range (0, 100);
											if (RngNum < 80) {
												RngNum = Random.Range (0, HeavyEnemies.Count);
												TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											} else {
												RngNum = Random.Range (0, GuildHeavyEnemies.Count);
												TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/GuildHeavy/" + GuildHeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											}
										} else {
											RngNum = Random.Range (0, HeavyEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										}

										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (HeavyEnemies.Count > 0 && LightEnemies.Count > 0) {
										int TempNum = Random.Range (0, 2);
										if (TempNum == 0) {
											if (GuildLightEnemies.Count > 0) {
												RngNum = Random.Range (0, 100);
												if (RngNum < 80) {
													RngNum = Random.Range (0, LightEnemies.Count);
													TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
												} else {
													RngNum = Random.Range (0, GuildLightEnemies.Count);
													TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/GuildLight/" + GuildLightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
												}
											} else {
												RngNum = Random.Range (0, LightEnemies.Count);
												TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											}
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										} else {
											if (GuildHeavyEnemies.Count > 0) {
												RngNum = Random.Range (0, 100);
												if (RngNum < 80) {
													RngNum = Random.Range (0, HeavyEnemies.Count);
													TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
												} else {
													RngNum = Random.Range (0, GuildHeavyEnemies.Count);
													TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/GuildHeavy/" + GuildHeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
												}
											} else {
												RngNum = Random.Range (0, HeavyEnemies.Count);
												TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											}

											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										}
									}
								}
							}
							// Marks the spawner done after its points are processed and tells the
							// other clients the same index.
							HaveSpawned [i] = true;
							photonView.RPC ("SpawnedAtNet", PhotonTargets.Others, i);
						}
					}
				}

				// The droid pass handles only the OnlyLight, OnlyHeavy, OnlyFlying and All types
				// and draws only from the regular prefab lists. It does not prune null points and
				// sends no RPC.
				if (Spawners [i] != null && Droids.Length>0 && !HaveSpawned[i]) {
					for (int j = 0; j < Droids.Length; j++) {
						CurrentDis = Vector3.Distance (Spawners [i].transform.position, Droids [j].transform.position);
						if (CurrentDis < MaxDistance && !HaveSpawned [i]) {
							for (int k = 0; k < EnemiesSpawners [i].Count; k++) {
                                // This pass uses the same cap as the player pass: once the cap is
                                // reached the loop breaks, but the spawner is still marked spawned
                                // below.
                                if (enemyCounter >= MaxEnemiesOut[PhotonNetwork.room.playerCount - 1])
                                {
                                    break;
                                }
                                enemyCounter++;
                                Enemies = new List<GameObject> ();
								GameObject TempEnemy;
								int RngNum;
								if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyLight
									&& LightEnemies.Count > 0) {
									RngNum = Random.Range (0, LightEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyHeavy
									&& HeavyEnemies.Count > 0) {
									RngNum = Random.Range (0, HeavyEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyFlying
									&& FlyingEnemies.Count > 0) {
									RngNum = Random.Range (0, FlyingEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Flying/" + FlyingEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.All) {
									if (HeavyEnemies.Count == 0 && LightEnemies.Count > 0) {
										RngNum = Random.Range (0, LightEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (HeavyEnemies.Count > 0 && LightEnemies.Count == 0) {
										RngNum = Random.Range (0, HeavyEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (HeavyEnemies.Count > 0 && LightEnemies.Count > 0) {
										int TempNum = Random.Range (0, 2);
										if (TempNum == 0) {
											RngNum = Random.Range (0, LightEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										} else {
											RngNum = Random.Range (0, HeavyEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										}
									}
								}
							}
							HaveSpawned [i] = true;
						}
					}
				}

				// The pass for cutscene-tagged targets applies the same rules as the droid pass,
				// and it runs only if neither earlier pass marked this spawner.
				if (Spawners [i] != null && PlayersOnCutscene.Length>0 && !HaveSpawned[i]) {
					for (int j = 0; j < PlayersOnCutscene.Length; j++) {
						CurrentDis = Vector3.Distance (Spawners [i].transform.position, PlayersOnCutscene [j].transform.position);
						if (CurrentDis < MaxDistance && !HaveSpawned [i]) {
							for (int k = 0; k < EnemiesSpawners [i].Count; k++) {
                                // The cap is checked once more here, because spawns from the
                                // earlier passes in this tick have already raised enemyCounter.
                                if (enemyCounter >= MaxEnemiesOut[PhotonNetwork.room.playerCount - 1])
                                {
                                    break;
                                }
                                enemyCounter++;
                                Enemies = new List<GameObject> ();
								GameObject TempEnemy;
								int RngNum;
								if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyLight
									&& LightEnemies.Count > 0) {
									RngNum = Random.Range (0, LightEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyHeavy
									&& HeavyEnemies.Count > 0) {
									RngNum = Random.Range (0, HeavyEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.OnlyFlying
									&& FlyingEnemies.Count > 0) {
									RngNum = Random.Range (0, FlyingEnemies.Count);
									TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Flying/" + FlyingEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
									if (TempEnemy.tag == "Pack") {
										TempEnemy.SendMessage ("AutoSpawn");
									} else {
										SpawnedEnemies.Add (TempEnemy);
										TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
									}
									GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
								} else if (EnemiesSpawners [i][k].GetComponent<SpawnTypes> ().TypeOfSpawn == SpawnTypes.TypesOfSpawning.All) {
									if (HeavyEnemies.Count == 0 && LightEnemies.Count > 0) {
										RngNum = Random.Range (0, LightEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (HeavyEnemies.Count > 0 && LightEnemies.Count == 0) {
										RngNum = Random.Range (0, HeavyEnemies.Count);
										TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
										if (TempEnemy.tag == "Pack") {
											TempEnemy.SendMessage ("AutoSpawn");
										} else {
											SpawnedEnemies.Add (TempEnemy);
											TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
										}
										GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
									} else if (HeavyEnemies.Count > 0 && LightEnemies.Count > 0) {
										int TempNum = Random.Range (0, 2);
										if (TempNum == 0) {
											RngNum = Random.Range (0, LightEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Light/" + LightEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										} else {
											RngNum = Random.Range (0, HeavyEnemies.Count);
											TempEnemy = PhotonNetwork.InstantiateSceneObject (ElementStr + "/Heavy/" + HeavyEnemies [RngNum].name, new Vector3 (EnemiesSpawners [i][k].position.x, EnemiesSpawners [i][k].position.y + 0.2f, EnemiesSpawners [i][k].position.z), Quaternion.identity, 0);
											if (TempEnemy.tag == "Pack") {
												TempEnemy.SendMessage ("AutoSpawn");
											} else {
												SpawnedEnemies.Add (TempEnemy);
												TempEnemy.SendMessage("ChangeEnemyName",("Enemy" + SpawnedEnemies.Count),SendMessageOptions.DontRequireReceiver);
											}
											GetComponent<EnemiesStatsController> ().AssignStats (TempEnemy);
										}
									}
								}
							}
							HaveSpawned [i] = true;
						}
					}
				}
			}
		}
	}

	[PunRPC]
	void SpawnedAtNet(int SpawnId){
		if (SpawnId < HaveSpawned.Count){
			HaveSpawned [SpawnId] = true;
		}
	}

	IEnumerator CanRespawn(int SpawnId){
		yield return new WaitForSeconds (30);
	}
}
