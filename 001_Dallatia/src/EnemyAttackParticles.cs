/*
 * Switches every GameObject in ParticlesList active or inactive together, one public method for
 * each direction.
 */
using UnityEngine;

public class EnemyAttackParticles : MonoBehaviour {
	
	public GameObject[] ParticlesList;
	
	public void EnableParticles(){
		
		for(int i = 0; i < ParticlesList.Length; i++){

			ParticlesList[i].SetActive(true);
		}
	}
	
	public void DisableParticles(){
		
		for(int i = 0; i < ParticlesList.Length; i++){
			
			ParticlesList[i].SetActive(false);
		}
	}
}
