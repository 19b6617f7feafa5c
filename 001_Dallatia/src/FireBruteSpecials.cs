/*
 * Runs a timed ranged special for an enemy. UseSpecial starts the ChestCannon coroutine unless
 * EnemyController's SpecialAttackIsOn flag is already set. The flag stays set until the coroutine
 * finishes, or until StopChestCannon halts it and tells peers to stop too. The coroutine switches
 * the animator to attack style 1 and waits TimeToChestFire. It then spawns MagmaParticleLaser02 at
 * the chest transform over the network, scales its damage and aims it at the controller's target.
 */
using UnityEngine;
using System.Collections;

public class FireBruteSpecials : Photon.MonoBehaviour {
	
	public BreadcrumbAi.Ai AiBased; 
	public EnemyController AiBasedEnemyController;
	public GameObject AnimationHolder;
	public float TimeToMagmaParticle02; 
	public float TimeToChestFire; 
	public GameObject MagmaParticleLaser02;
	public GameObject ChestParentPosition;

	void Start () {
		
		if (!gameObject.GetComponent<EnemyController>()){
			gameObject.AddComponent<EnemyController>();
		}
		AiBasedEnemyController = gameObject.GetComponent<EnemyController>();
	}
	
	void UseSpecial () {
		if (!AiBasedEnemyController.SpecialAttackIsOn){
			StartCoroutine( "ChestCannon" );
		} 
	} 
	
	void StopChestCannon(){
		
		CancelInvoke("CheckForSpecialAttack");  
		StopCoroutine( "ChestCannon" );
		AiBasedEnemyController.SpecialAttackIsOn = false;
		
		photonView.RPC( "StopChestCannonNet", PhotonTargets.Others );         
	}

	IEnumerator ChestCannon () {
			
		AiBasedEnemyController.SpecialAttackIsOn = true;
		AnimationHolder.GetComponent<Animator>().SetFloat("AttackStyle", 1);
		AiBasedEnemyController._animAttack = true;
		yield return new WaitForSeconds(TimeToChestFire);
		GameObject clone = PhotonNetwork.Instantiate(MagmaParticleLaser02.name, ChestParentPosition.transform.position, ChestParentPosition.transform.rotation, 0);
		// Damage factor is MonsterLevel × a 0.1–0.3 roll × the PlayerMods entry for the room's
		// player count; level 5, roll 0.2 and modifier 1.5 give 1.5.
		clone.BroadcastMessage("ChangeDamageByPer", GetComponent<EnemyController>().MonsterLevel * Random.Range(0.1f, 0.3f) * EnemiesStatsController.EnemiesStats.PlayerMods[PhotonNetwork.playerList.Length - 1]);
		clone.SendMessage("ThrowFireball", GetComponent<EnemyController>().MyTarget.position, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.1f);
		// Cleared when the coroutine runs to the end, or by StopChestCannon.
		AiBasedEnemyController.SpecialAttackIsOn = false;
	}
}
