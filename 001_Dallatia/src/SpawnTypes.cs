/*
 * Tags a spawn point's parent as an enemy spawner and records the point's row and column in the
 * shared grid on EnemiesSpawnController, a list of rows of transforms. On non-master clients,
 * AssignLine and AssignCollumn grow that grid as needed, and AssignCollumn then stores this
 * transform in its cell. AssignCollumn indexes by the current SpawnLine, so the line must be set
 * before the column.
 */
using UnityEngine;
using System.Collections.Generic;



public class SpawnTypes : MonoBehaviour {

    // Use this for initialization

    

    void Start () 
	{
        if (transform.parent.tag != "EnemySpawner")
            {
                transform.parent.tag = "EnemySpawner";
            }
       
       
    }

    public        enum      TypesOfSpawning
    {
        OnlyFlying,
        LightAndFlying,
        OnlyHeavy,
        OnlyLight,
        All
    }

    public enum ElementOfSpawning
    {
        /// <summary>
        /// None is given the value 3, so the value 2 has no named member.
        /// </summary>
        Fire,SciFi,None = 3
    }

    
    public TypesOfSpawning TypeOfSpawn;
    public ElementOfSpawning ElementOfSpawn;
    public int SpawnLine;
    public int SpawmCollumn;

    private void AssignLine(int newLine)
    {
        SpawnLine = newLine;
        if (PhotonNetwork.isNonMasterClientInRoom)
        {
            // Pads with empty rows until the grid has SpawnLine rows; with 2 rows and SpawnLine 4,
            // rows at indices 2 and 3 are added.
            if (EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners.Count < SpawnLine)
            {

                for (int i = EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners.Count; i < SpawnLine; i++)
                {
                    List<Transform> t = new List<Transform>();
                    EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners.Add(t);
                    
                }
            }
        }
    }

    private void AssignCollumn(int newCollumn)
    {
        SpawmCollumn = newCollumn;
        if (PhotonNetwork.isNonMasterClientInRoom)
        {
            // Here the grid is padded to SpawnLine + 1 rows so index SpawnLine exists; with 2 rows
            // and SpawnLine 4, rows 2, 3 and 4 are added.
            if (EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners.Count <= SpawnLine)
            {

                for (int i = EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners.Count; i <= SpawnLine; i++)
                {
                    List<Transform> t = new List<Transform>();
                    EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners.Add(t);

                }
            }

            // Pads the row with nulls up to index SpawmCollumn so the assignment below stays in
            // range; an empty row with column 2 gets three nulls.
            if (EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners[SpawnLine].Count <= SpawmCollumn)
            {
                for (int i = EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners[SpawnLine].Count; i <= SpawmCollumn; i++)
                {
                    EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners[SpawnLine].Add(null);
                }
            }

            EnemiesStatsController.EnemiesStats.GetComponent<EnemiesSpawnController>().EnemiesSpawners[SpawnLine][SpawmCollumn] = transform;
        }
    }

}
