/*
 * Runs a networked crystal that waits until the exit event, the server manager and the dungeon
 * level are ready. It then either goes inert or, when the exit event is DestroyTheField, becomes
 * the main mission target with an elite particle. Death goes through the master client: a
 * non-master forwards IsDead to the master. The master spawns an explosion and sends DestroyIt to
 * all clients. DestroyIt counts the event as gone and hides the crystal. SpawnEnemy places a golem
 * near a found player and registers it with the spawn controller.
 */
using UnityEngine;
using System.Collections;

public class EnergyCrystalField : Photon.MonoBehaviour {

    public GameObject EventCrystal;
    private GameObject particle;
    public string EnemyName;

    public Transform Spawner;

    /// <summary>
    /// Objects with view ID 0 skip setup entirely. Otherwise the loop polls every 0.1 s until an
    /// exit event is chosen, the server has started and the level is ready, then waits one more 0.1
    /// s.
    /// </summary>
    IEnumerator Start() {
        if (photonView.viewID != 0) {
            do {
                yield return new WaitForSeconds(0.1f);
            } while (EventsController.Events.MyExitEvent == EventsController.ExitEvent.None || !PhotonServerManager.MyServerManager.Started || !DungeonStats.DunStats.LevelReady);

            yield return new WaitForSeconds(0.1f);


            // For any exit event other than DestroyTheField, the crystal is made inert: health and
            // any ranged attack are disabled, it is untagged and its minimap marker is removed.
            if (EventsController.Events.MyExitEvent != EventsController.ExitEvent.DestroyTheField) {

                GetComponent<Health>().enabled = false;


                if (GetComponent<RangeAttacker>()) {
                    GetComponent<RangeAttacker>().enabled = false;
                }
                if (EventCrystal) {
                    EventCrystal.SetActive(false);
                }

                tag = "Untagged";
                if (GetComponent<bl_MiniMapItem>()) {
                    GetComponent<bl_MiniMapItem>().DestroyItem(true);
                }
            } else {
                if (GetComponent<bl_MiniMapItem>()) {
                    GetComponent<bl_MiniMapItem>().OffScreen = true;
                }
                gameObject.tag = "Enemy";
                // With a separate EventCrystal, that object is registered and tagged as the target
                // and this object is untagged, so only one of them carries MainMissionsItems.
                if (EventCrystal) {
                    EventCrystal.SetActive(true);
                    EventsController.Events.SendMessage("AddMainTarget", EventCrystal);
                    EventCrystal.tag = "MainMissionsItems";

                    gameObject.tag = "Untagged";
                } else {
                    EventsController.Events.SendMessage("AddMainTarget", gameObject);
                    gameObject.tag = "MainMissionsItems";
                }


                // Only the master client sets health 1.7 and defense 2, then calls AssignStats on
                // this object.
                if (PhotonNetwork.isMasterClient) {
                    GetComponent<Health>().CurHealth = 1.7f;
                    GetComponent<Health>().Defense = 2;

                    EnemiesStatsController.EnemiesStats.AssignStats(gameObject);
                }

                // The particle is spawned 2 units below and parented so it follows the crystal;
                // its first child's material is tinted yellow.
                particle = Instantiate(Resources.Load("Elite_Particle"), transform.position + new Vector3(0, -2, 0), Quaternion.identity) as GameObject;

                particle.transform.parent = transform;


                particle.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = Color.yellow;
            }
        }
    }

    [PunRPC]
    void DisableCrystal() {
        // On the master, the same RPC is also sent to the other clients, which hide the object
        // without sending it on because they are not master.
        gameObject.SetActive(false);
        if (PhotonNetwork.isMasterClient) {
            photonView.RPC("DisableCrystal", PhotonTargets.Others);
        }
    }

    void SpawnEnemy() {
        if (EnemyName != string.Empty) {
            GameObject enemy;
            Vector3 Pos;
            // Both branches start from a default point, the spawner or 2.5 units ahead. If
            // RetTarget finds a player, the point moves to within 4 units of it on X and Z.
            if (Spawner) {
                Pos = Spawner.position;

                GameObject target = RandomTarget.Targets.RetTarget("Player", 30, transform);

                if (target != null)
                {
                    Pos = target.transform.position + new Vector3(Random.Range(-4f, 4f), 0, Random.Range(-4f, 4f));

                }

                enemy = PhotonNetwork.InstantiateSceneObject("Fire/Single/Magma_Golem 1", Pos, Quaternion.identity, 0, null);
                enemy.GetComponent<EnemyController>().NextAttack = 3f;
            } else {
                Pos = transform.position + transform.forward * 2.5f;

                Debug.Log(Pos.ToString());

                GameObject target = RandomTarget.Targets.RetTarget("Player", 30, transform);

                if (target != null)
                {
                    Pos = target.transform.position + new Vector3(Random.Range(-4f, 4f), 0, Random.Range(-4f, 4f));

                }

                enemy = PhotonNetwork.InstantiateSceneObject("Fire/Single/Magma_Golem 1", Pos, Quaternion.identity, 0, null);
                enemy.GetComponent<EnemyController>().NextAttack = 3f;
            }



            DungeonStats.DunStats.gameObject.GetComponent<EnemiesSpawnController>().AddEnemy(enemy);
        }
    }

    [PunRPC]
    void IsDead() {
        // A copy with view ID 0 is simply destroyed. A non-master hands the call to the master, so
        // the explosion and the DestroyIt broadcast are issued only by the master.
        if (photonView.viewID == 0) {
            Destroy(gameObject);
        } else {
            if (PhotonNetwork.isMasterClient) {
                GameObject log;
                if (EventCrystal) {
                    log = PhotonNetwork.Instantiate("ExplosionMagma", EventCrystal.transform.position, Quaternion.identity, 0);
                } else {
                    log = PhotonNetwork.Instantiate("ExplosionMagma", transform.position, Quaternion.identity, 0);
                }
                photonView.RPC("DestroyIt", PhotonTargets.All);
            } else {
                photonView.RPC("IsDead", PhotonTargets.MasterClient);
            }
        }
    }

    [PunRPC]
    void DestroyIt() {
        EventsController.Events.AddExitEventGone();
        // With an EventCrystal, this object stays active and only the crystal and the particle are
        // hidden.
        if (EventCrystal) {
            EventCrystal.SetActive(false);
            particle.SetActive(false);
        } else {
            gameObject.SetActive(false);
        }

        if (GetComponent<bl_MiniMapItem>()) {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
        }
    }
}
