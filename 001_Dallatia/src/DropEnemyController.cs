using UnityEngine;
using System.Collections;

public class DropEnemyController : MonoBehaviour {
	private GameObject DropItems;
	public GameObject[] possibleDropItems;

	//the max the enemy can drop into a pickup
	public int MaxCrystalsDrop;

	private bool ISDropped;

	void OnEnable(){
		// Reseeds Unity's shared random generator from the clock, which also affects other scripts
		// that use it.
		Random.InitState ((int)System.DateTime.Now.Ticks); 
	}

	// Use this for initialization
	void Start () {

		//set the max drop value randomly...
		MaxCrystalsDrop = UnityEngine.Random.Range(2,6);


		//check to see if it is a normal enemy
		if(GetComponent<EnemyController>()){
			//based on enemy type the range of pickups will be customized based on how strong they are

			if(GetComponent<EnemyController>().enemyType.ToString() == "Light"){
				// Range(1,2) always gives 1.
				MaxCrystalsDrop = UnityEngine.Random.Range(1,2);
			}
			if(GetComponent<EnemyController>().enemyType.ToString() == "Heavy"){
				MaxCrystalsDrop = UnityEngine.Random.Range(3,7);
			}
			if(GetComponent<EnemyController>().enemyType.ToString() == "Mage"){
				MaxCrystalsDrop = UnityEngine.Random.Range(2,4);
			}
			if(GetComponent<EnemyController>().enemyType.ToString() == "Boss"){
				MaxCrystalsDrop = UnityEngine.Random.Range(5,15);
			}
		}else if(GetComponent<RobotEnemyAi>()){
			//based on robot type the range of max crystals to drop
			if(GetComponent<RobotEnemyAi>().RobotType == RobotEnemyAi.RobotTypes.Light){
				// Robot Light gives exactly 1; Heavy gives 3 to 6.
				MaxCrystalsDrop = UnityEngine.Random.Range(1,2);
			}else if(GetComponent<RobotEnemyAi>().RobotType == RobotEnemyAi.RobotTypes.Heavy){
				MaxCrystalsDrop = UnityEngine.Random.Range(3,7);
			}
			//if its an elite double the amount to drop
			if(GetComponent<RobotEnemyAi>().IsElite){
				MaxCrystalsDrop = MaxCrystalsDrop * 2;
			}
			
		}else if(GetComponent<DroneAi>()){
			//set the drop rate for drone types
			MaxCrystalsDrop = UnityEngine.Random.Range(2,4);
			if(GetComponent<DroneAi>().IsElite){
				MaxCrystalsDrop = MaxCrystalsDrop * 2;
			}
		}
	}


	//call this function to start dropping the enemies items.
	//perform a randon check to decide if the enemy will drop any items.
	public void CallDropEnemyCrystals(){
		// 0 to 100 inclusive, with a drop when the roll is at or below the chance.
		int SpawnChance = Random.Range(0,101);

		// Diff 5 gives 90; each level lower subtracts 5, e.g. Diff 1 gives 70. Solo rooms add 5 on
		// top. This reads the room before the null check below.
		int DropItemChance = 90 - ( 5 - int.Parse( PhotonNetwork.room.customProperties["Diff"].ToString()) ) * 5;

		if(PhotonNetwork.room != null && PhotonNetwork.room.maxPlayers == 1){
			DropItemChance = 95 - ( 5 - int.Parse( PhotonNetwork.room.customProperties["Diff"].ToString()) ) * 5;
		}

		if(SpawnChance > DropItemChance){

			return;
		}

		if(possibleDropItems.Length > 0){
			
			StartCoroutine("DropEnemyCrystals");
		}
	}



	void DropPickup(){
		float randomPosX = UnityEngine.Random.Range(-2f,2f);
		float randomPosZ = UnityEngine.Random.Range(-2f,2f);
		Vector3 RanPos = transform.position + new Vector3(randomPosX,0,randomPosZ);

		if(GetComponent<EnemyController>()){
			if(GetComponent<EnemyController>().IsElite && GetComponent<EnemyController>().MadeElite == false){
				Instantiate(Resources.Load("PickUpElite"), RanPos, Quaternion.identity);
			}else{
				Instantiate(Resources.Load("PickUp"), RanPos, Quaternion.identity);
			}
		}else{
			Instantiate(Resources.Load("PickUp"), RanPos, Quaternion.identity);
		}
	}

	//this function drops up to MaxCrystalsDrop items, either a crystal/pickup
	//or one of the possible drop items, and checks that the item id is not out of bounds.
	public IEnumerator DropEnemyCrystals(){
		// The flag makes drops happen only once, even if called again.
		if(!ISDropped){
			ISDropped = true;
			for (int i = 0; i < MaxCrystalsDrop; i++){
				// The short wait spreads items across frames, so the clock reseed below changes
				// between items.
				yield return new WaitForSeconds(.001f);

				Random.InitState ((int)System.DateTime.Now.Ticks); 

				int OtherCrystalChance = UnityEngine.Random.Range(0,100);

				// A rare pickup happens when the roll is above this: solo above 90, otherwise
				// above 95 - Diff, e.g. above 92 at Diff 3.
				int DropRareCrystalChance = 95 ;
				//Make the drop rate depend on the difficulty of the dungeon, 90 for single player
				if(PhotonNetwork.room != null && PhotonNetwork.room.maxPlayers == 1){
					DropRareCrystalChance = 90;

				}else{
					DropRareCrystalChance -= int.Parse( PhotonNetwork.room.customProperties["Diff"].ToString());
				}

				


				if(OtherCrystalChance > DropRareCrystalChance){
					OtherCrystalChance = UnityEngine.Random.Range(0,100);
					float randomPosX = UnityEngine.Random.Range(-2f,2f);
					float randomPosZ = UnityEngine.Random.Range(-2f,2f);
					Vector3 RanPos = transform.position + new Vector3(randomPosX,0,randomPosZ);
					//45% chance for health pickup
					//45% chance for energy pickup
					//10% chance for a pickup dropped on all clients
					if(OtherCrystalChance >= 0 && OtherCrystalChance <45){
						Instantiate(Resources.Load("PowerCrystal_Health"), RanPos, Quaternion.identity);
					}else if(OtherCrystalChance >= 45 && OtherCrystalChance <90){
						Instantiate(Resources.Load("PowerCrystal_Energy"), RanPos, Quaternion.identity);
					}else{
						//Let the master client drop the pickup on all
						if(PhotonNetwork.isMasterClient){	
							RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.All, "DropPickup");
						}
					}
				}else{

					//Hit the collider spawn upgrade...
					int id;
					int idTotal;
					idTotal = Random.Range(0,100);
					// Range(2,6) gives 2 to 5, so a normal high-end item uses index 1 to 4.
					id = Random.Range(2 ,6);
		
		
					//Check if enemy is elite or if he is the boss
					if(GetComponent<EnemyController>()){
						if(GetComponent<EnemyController>().enemyType.ToString() == "Boss"){
							id = 7;
						}else{
							if(GetComponent<EnemyController>().IsElite == true){
								id = 6;
							}
						}
					}else if(GetComponent<RobotEnemyAi>()){
						if(GetComponent<RobotEnemyAi>().RobotType == RobotEnemyAi.RobotTypes.Boss){
							id = 7;
						}else{
							if(GetComponent<RobotEnemyAi>().IsElite == true){
								id = 6;
							}
						}
					}else if(GetComponent<DroneAi>()){
						if(GetComponent<DroneAi>().IsElite == true){
							id = 6;
						}
					}
					
					
					// 64% of rolls (36 to 99) give the basic item at index 0.
					if(idTotal > 35){
						//Spawn the weaker item
						DropItems = possibleDropItems[0];
					}else{
						//Spawn the high end item..
						if(id > possibleDropItems.Length){
							//Error out, item does not exist..
							StopCoroutine("DropEnemyCrystals");
						}else{
							// StopCoroutine from inside does not end this pass, so DropItems may
							// still hold an earlier item and be spawned again.
							DropItems = possibleDropItems[id - 1];
						}
					}
					
					float randomPosX = UnityEngine.Random.Range(-2f,2f);
					float randomPosZ = UnityEngine.Random.Range(-2f,2f);
					
					Vector3 RanPos = transform.position + new Vector3(randomPosX,0,randomPosZ);
					
					//Instantiate item is it is not null
					if(DropItems != null){
						Instantiate(DropItems, RanPos, Quaternion.identity);
					}
					
					
				}
			}
		}
	}
}
