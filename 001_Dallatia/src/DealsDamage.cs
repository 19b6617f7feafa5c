using UnityEngine;
using System.Collections.Generic;

//Public variables are displayed within the Unity inspector. This script works out of the box that is why all paramters are on "public"

	[RequireComponent (typeof (AudioSource))]

public class DealsDamage : Photon.MonoBehaviour {
	//Automatic box
	public float DestroyAfterTime = 0;
	public bool AutoDestroy = false;

	//The Type of the attack
		public enum AttackTypesElement{
			Normal,Fire,Ice,Electricity,Poison,Earth
		}
		public enum AttackTypesStyle{
			Once,Repeat
		}
	public AttackTypesElement AttackTypeElement  = AttackTypesElement.Normal;
	public AttackTypesStyle AttackTypeStyle = AttackTypesStyle.Once;


		//Once Variables
			public bool DestroyAfterHit = false;
			public bool SplashEnemy = false;
			
			//Repeat Variables
				public float Damage = 10;
				public float DamageRepeatTime = 10;
				public float DamageRepeatDelay = .5f;
				bool RepeatIsOn = false;

	
	//Who cast it ( Should be the transform version of the gameobject that is doing the damage)
		public Transform Caster ;
	
	//Optional Particle going to spawn upon hit
		public GameObject HitParticle ;
	//Damage can affect other objects(Other Enemies , Enemy Player ):
		public bool IgnorePlayer = false;
		public bool IgnoreEnemy = false;
	//Removes the Damage Fx Chield onto the other objects:
		public bool RemoveChildParent = false;
		public GameObject[] Chieldto;

	//Removes the damage if it's not local
		public bool LocalDamager;


	private float normalDamage;

	//List that keeps the gameobject so it knows it was allready damaged by this collider and dont do it again
		private List < GameObject > OnIt = new List <GameObject> ();
	
		//Debug My damage
	public bool DebugWhatHit = false;

	//Can this damage an other player or enemies :
		public bool ParticleDamage = false;

	//Same but collision
		public bool collisionDamage = false;
	
	//Sound to play upon hitting somehting
	public AudioClip BulletFireAudio ;

	//weaponRaycast
		public bool RaycastDamage=false;
		public float range = 5f;
		bool Raycasting;


	//Update the variabl Caster to avoid self damage
		void NewCaster(Transform newCaster){
			Caster = newCaster;
			if (Caster.tag == "Enemy" || Caster.tag == "EnemySummon"){
				IgnoreEnemy = true;
			}
			if (Caster.tag == "Player" || Caster.tag =="Droid"){
				IgnorePlayer = true;
			}
		}

		//The player's weapon pool hands the shot its shooter
		void AssignPlayer(GameObject newPlayer){
			NewCaster(newPlayer.transform);
		}

		void RemoveChild(){
		for (int i = 0; i < Chieldto.Length; i++) {
			Chieldto[i].transform.parent = null;
		}
		}


	private void AssignDamage(float newDamage){
		Damage = newDamage;
	}
	
	[PunRPC]
	private void AssignDamageNet(float newDamage){
		if (Damage < 0) {
			Damage = -newDamage;
		} else {
			Damage = newDamage;
		}
		}

	private void Awake(){
		normalDamage = Damage;
		if (PhotonNetwork.connected && photonView != null && !photonView.isMine && !LocalDamager) {
			Destroy(GetComponent<Collider> ());
			Destroy(GetComponent<DealsDamage> ());
		}
	}

		void Start (){
						
			if (LocalDamager && PhotonNetwork.room != null) {
			//Quitamos este objeto de la lista de multijugador no hay necesidad de que el servidor sepa que esta hay mas que llamarlo local
			tag = "Untagged";
				
				if (Damage == normalDamage){
				if (Damage < 0){
				Damage = (CharacterData.Data.DifficultyMods[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1] * 1 * ((.8f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 2) + LootV2.TheLootSystem.BaseAttack)));
				Damage += Damage * UnityEngine.Random.Range(-0.05f,0.051f);
				Damage = Damage * EnemiesStatsController.EnemiesStats.DamageMod[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1	];
				Damage = Damage * -1;
				}else{
				Damage = (CharacterData.Data.DifficultyMods[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1] * 1 * ((.8f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 2) + LootV2.TheLootSystem.BaseAttack)));
				Damage += Damage * UnityEngine.Random.Range(-0.05f,0.051f);
				Damage = Damage * EnemiesStatsController.EnemiesStats.DamageMod[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1	];
				Damage += Damage * UnityEngine.Random.Range(-0.05f,0.051f);
				}
				}
				if (PhotonNetwork.isMasterClient){
					AssignDamage(Damage);
				}
			}

			if (AutoDestroy) {
				//Se va a autodestruir dentro de x segundos (Utilidad para las balas)
					Invoke ("AutoDestroyIt", DestroyAfterTime);
			}
		}

	void AutoDestroyIt(){
		//Auto Desactivar este objeto  (me sale mal recojer en la funcion)
		GetComponent<SphereCollider>().enabled = false;
	}

	private void ChangeDamageToAll(float newDamage){
		if (PhotonNetwork.connected) {
			photonView.RPC("ChangeDamage", PhotonTargets.All, newDamage);
		} else {
			ChangeDamage(newDamage);		
		}
	}

	[PunRPC]
	private void ChangeDamage(float NewDamage){
		Damage = NewDamage;

	}

	private void ChangeDamageByPer(float DamagePerBoost){
		if (Damage < 0) {
			Damage = (CharacterData.Data.DifficultyMods[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1] * 1 * ((.8f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 2) + LootV2.TheLootSystem.BaseAttack)));
			Damage += Damage * UnityEngine.Random.Range (-0.05f, 0.051f);
			Damage = Damage * EnemiesStatsController.EnemiesStats.DamageMod [(int.Parse (PhotonNetwork.room.customProperties ["Diff"].ToString ())) - 1];
			Damage = Damage * -1;
		} else {
			Damage = (CharacterData.Data.DifficultyMods[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1] * 1 * ((.8f * Mathf.Pow(EnemiesStatsController.EnemiesStats.LevelId, 2) + LootV2.TheLootSystem.BaseAttack)));
			Damage += Damage * UnityEngine.Random.Range(-0.05f,0.051f);
			Damage = Damage * EnemiesStatsController.EnemiesStats.DamageMod[(int.Parse(PhotonNetwork.room.customProperties["Diff"].ToString()))-1	];
			Damage += Damage * UnityEngine.Random.Range(-0.05f,0.051f);
		}

		
		if (photonView &&  photonView.viewID != 0) {
			photonView.RPC("ChangeDamage",PhotonTargets.Others,(Damage ));
		}
	}


	//Check for OnCollisionEnter
	void OnCollisionEnter (Collision other){


		//To avoid self Damage
				if (!collisionDamage) {

			return;
		}
		if (LocalDamager && other.gameObject.GetPhotonView() && !other.gameObject.GetPhotonView().isMine) { return; }
		if ((other.collider.tag == "Enemy" && IgnoreEnemy)||(other.collider.tag =="EnemySummon" && IgnoreEnemy) || 
			(other.collider.GetComponent<PlayerScript> () && other.collider.GetComponent<PlayerScript> ().myTeam == PlayerPrefs.GetInt ("PlayerTeam") && IgnorePlayer) || 
			(other.collider.GetComponent<VehicleScript> () && IgnorePlayer) ||(other.collider.GetComponent<Follower>() && IgnorePlayer)) {
			return;}

		//Checks if it's an enemy or Player
		if (other.collider.GetComponent<Collider>().GetComponent<Health>() || other.collider.GetComponent<EnemyController>() || other.collider.GetComponent<Equipment>()) {
			if ( other.transform != Caster && other.collider.tag != "Dead"){
						if (GetComponent<SpecialWeaponAbility>())
							GetComponent<SpecialWeaponAbility> ().EnableEffect (other.collider.gameObject, Caster.gameObject);

			//Checks if it's repetitive or One time damage	
			if (AttackTypeStyle.ToString() == "Repeat"){
							
							//Only for repeat!
							if (!OnIt.Contains(other.gameObject)){
							
							
							OnIt.Add (other.gameObject);
							//Activate damage after hit
							if (!RepeatIsOn){
								InvokeRepeating("SendDamageRepeat", DamageRepeatDelay , DamageRepeatTime);
								RepeatIsOn = true;
								}
								
							}
			


							
							}else {
								//For One time damage
								//Assure itself has a caster
							if (!OnIt.Contains(other.gameObject)){
							if (Caster == null) {
								Caster = this.transform;
							}

							//Check if the damage is Particle (for weapons that shoot Particles)
							if (!ParticleDamage){

								if (other.collider.GetComponent<Health>()){
								other.collider.GetComponent<Health>().GetDamaged(Damage ,SplashEnemy, Caster.gameObject,(AttackTypesElement)AttackTypeElement);
								}else if(other.collider.GetComponent<EnemyController>()){
								other.collider.GetComponent<EnemyController>().GetDamaged(Damage , Caster.gameObject, (AttackTypesElement)AttackTypeElement);
								}else{
								other.collider.BroadcastMessage ("GetDamaged", Damage, SendMessageOptions.DontRequireReceiver);}
							}
							
							OnIt.Add (other.gameObject);

							//Check if it should destroy upon hit
							if (DestroyAfterHit){

								//If it should create a particle it creates it
								if (HitParticle != null){
									GameObject hitPart = PhotonNetwork.Instantiate(HitParticle.name,transform.position,Quaternion.identity,0) as GameObject;

									if (ParticleDamage){
										hitPart.SendMessage("AssignDamage", Damage , SendMessageOptions.DontRequireReceiver);
									}
								}
								
														
								//SE des aparenta o se destruye
								if (RemoveChildParent){
									RemoveChild();
								}
								
							
								//Se elimina este prefab para que no siga haciendo dañazo
								
								
								//Play sound if there is audio
								if (BulletFireAudio != null){
									AudioSource.PlayClipAtPoint(BulletFireAudio , transform.position,1);
								}
								
								if (gameObject.activeSelf){
									gameObject.SendMessage ("DisableIt", SendMessageOptions.DontRequireReceiver);
								}
							}
								}

							}
				
				return;
		}
		}
		
		
		//When it's not an enemy it checks if
				//DestroyAfterHit  is enable
				//Colllider is not a trigger
				//it does not hit floor
		if (other.transform != Caster && DestroyAfterHit && other.gameObject.tag != "Floor" && ! other.collider.GetComponent<Collider>().isTrigger && other.collider.tag != "Dead"){
			//Create a particle upon hitting
			if (HitParticle != null){
				GameObject hitPart = PhotonNetwork.Instantiate(HitParticle.name,transform.position,Quaternion.identity,0) as GameObject;

				if (ParticleDamage){
					hitPart.SendMessage("AssignDamage", Damage , SendMessageOptions.DontRequireReceiver);
				}
			}
			
									//SE des aparenta o se destruye
								if (RemoveChildParent){
									RemoveChild();
								}
								
			
			//Se elimina este prefab para que no siga haciendo effect
			
			//Play sound if there is audio
					if (BulletFireAudio != null && GetComponent<AudioSource>()){
					GetComponent<AudioSource>().clip = BulletFireAudio;
					GetComponent<AudioSource>().Play();
					}
					if (gameObject.activeSelf){
				gameObject.SendMessage ("DisableIt", SendMessageOptions.DontRequireReceiver);
					}
		

		}
	}

		//Check for onparticlecollsion
		void OnParticleCollision(GameObject other){
			if (LocalDamager && other.gameObject.GetPhotonView() && !other.gameObject.GetPhotonView().isMine) { return; }

		if ((other.tag == "Enemy" && IgnoreEnemy)|| (other.tag =="EnemySummon" && IgnoreEnemy) || 
			(other.tag == "Player" && other.GetComponent<PlayerScript>() && other.GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam") && IgnorePlayer)) {
			return;}
			//Takes this into account because because the getcomponents are at root

			//Checks if it's an enemy or Player
			if (other.GetComponent<Health>() || other.GetComponent<EnemyController>() || other.GetComponent<Equipment>()) {
				if ( other.transform != Caster && other.tag != "Dead"){
					if (GetComponent<SpecialWeaponAbility>() )
						GetComponent<SpecialWeaponAbility>().EnableEffect (other.GetComponent<Collider>().gameObject, Caster.gameObject);

					//Checks if it's repetitive or One time damage	
					if (AttackTypeStyle.ToString() == "Repeat"){
						
						//Only for repeat!
						if (!OnIt.Contains(other)){
							
							
							OnIt.Add (other);
							//Activate damage after hit
							if (!RepeatIsOn){
								InvokeRepeating("SendDamageRepeat", DamageRepeatDelay , DamageRepeatTime);
								RepeatIsOn = true;
							}
							
						}
						
						
						
					}else {
						//For One time damage
						//To not Damage this folder multiple times
						//Assure itself has a caster
						if (!OnIt.Contains(other)){
							if (Caster == null) {
								Caster = this.transform;
							}
							
							//Check if the damage is Particle (for weapons that shoot Particles)
							if (!ParticleDamage ){
								
								if (other.GetComponent<Health>()){
										other.GetComponent<Health>().GetDamaged(Damage ,SplashEnemy, Caster.gameObject,(AttackTypesElement)AttackTypeElement);
								}else if (other.GetComponent<EnemyController>()){
									other.GetComponent<EnemyController>().GetDamaged(Damage , Caster.gameObject, (AttackTypesElement)AttackTypeElement);
								}else{
										other.BroadcastMessage ("GetDamaged", Damage, SendMessageOptions.DontRequireReceiver);}
							}
							
							
							
							OnIt.Add (other);
							//Check if it should destroy upon hit
							if (DestroyAfterHit){
								//If it should create a particle it creates it
								if (HitParticle != null ){
									GameObject hitPart = (GameObject)PhotonNetwork.Instantiate(HitParticle.name,transform.position,Quaternion.identity,0);
									if (ParticleDamage){
										
										hitPart.SendMessage("AssignDamage", Damage , SendMessageOptions.DontRequireReceiver);
									}
									
								}
								
								
								
								//SE des aparenta o se destruye
								if (RemoveChildParent){
									RemoveChild();
								}
								//Play sound if there is audio
								if (BulletFireAudio != null){
									AudioSource.PlayClipAtPoint(BulletFireAudio , transform.position,1);
								}
								
								
								//Se elimina este prefab para que no siga haciendo dañazo
								if (gameObject.activeSelf){
									gameObject.SendMessage ("DisableIt", SendMessageOptions.DontRequireReceiver);
								}
							}
						}
						
					}
					return;
				}
			}
			
			
			//When it's not an enemy it checks if
			//DestroyAfterHit  is enable
			//Colllider is not a trigger
			//it does not hit floor
			if (other.transform != Caster && DestroyAfterHit && other.tag != "Floor" && ! other.GetComponent<Collider>().isTrigger && other.tag != "Dead"){
				//Create a particle upon hitting
				if (HitParticle != null ){
					GameObject hitPart = (GameObject)PhotonNetwork.Instantiate(HitParticle.name,transform.position,Quaternion.identity,0);
					if (ParticleDamage){
						
						hitPart.SendMessage("AssignDamage", Damage , SendMessageOptions.DontRequireReceiver);
					}
				}

				
				//SE des aparenta o se destruye
				if (RemoveChildParent){
					RemoveChild();
				}
				
				//Play sound if there is audio
				if (BulletFireAudio != null && GetComponent<AudioSource>()){
					GetComponent<AudioSource>().clip = BulletFireAudio;
					GetComponent<AudioSource>().Play();
				}
				
				
				//Se elimina este prefab para que no siga haciendo effect
				if (gameObject.activeSelf){
					gameObject.SendMessage ("DisableIt", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	


		void OnTriggerEnter (Collider other){
			if (LocalDamager && other.gameObject.GetPhotonView() && !other.gameObject.GetPhotonView().isMine) { return; }
			if ((other.tag == "Enemy" && IgnoreEnemy)||(other.tag =="EnemySummon" && IgnoreEnemy) || 
				(other.tag == "Player" && other.GetComponent<PlayerScript>() && other.GetComponent<PlayerScript>().myTeam == PlayerPrefs.GetInt("PlayerTeam") && IgnorePlayer)) {
				return;}
			
			//Checks if it's an enemy or Player
		if (other.GetComponent<Collider>().GetComponent<Health>() || other.GetComponent<EnemyController>() || other.GetComponent<Equipment>()) {
			if ( other.transform != Caster && other.tag != "Dead"){
				if (GetComponent<SpecialWeaponAbility>() && Caster != null)
						GetComponent<SpecialWeaponAbility>().EnableEffect(other.GetComponent<Collider>().gameObject, Caster.gameObject);
					
					//Checks if it's repetitive or One time damage	
					if (AttackTypeStyle.ToString() == "Repeat"){
						
						//Only for repeat!
						if (!OnIt.Contains(other.gameObject)){
							
							
							OnIt.Add (other.gameObject);
							//Activate damage after hit
							if (!RepeatIsOn){
								InvokeRepeating("SendDamageRepeat", DamageRepeatDelay , DamageRepeatTime);
								RepeatIsOn = true;
							}
							
						}
						
						
						
					}else {
						//For One time damage
						//Assure itself has a caster
						if (!OnIt.Contains(other.gameObject)){
							if (Caster == null) {
								Caster = this.transform;
							}
							
							//Check if the damage is Particle (for weapons that shoot Particles)
							if (!ParticleDamage){
								
								if (other.GetComponent<Health>()){
									other.GetComponent<Health>().GetDamaged(Damage ,SplashEnemy, Caster.gameObject,(AttackTypesElement)AttackTypeElement);
								}else if(other.GetComponent<EnemyController>()){
									other.GetComponent<EnemyController>().GetDamaged(Damage , Caster.gameObject, (AttackTypesElement)AttackTypeElement);
								}else{
									other.BroadcastMessage ("GetDamaged", Damage, SendMessageOptions.DontRequireReceiver);}
							}
							
							OnIt.Add (other.gameObject);
							
							//Check if it should destroy upon hit
							if (DestroyAfterHit){
								
								//If it should create a particle it creates it
								if (HitParticle != null){
									GameObject hitPart = PhotonNetwork.Instantiate(HitParticle.name,transform.position,Quaternion.identity,0) as GameObject;
									
									if (ParticleDamage){
										hitPart.SendMessage("AssignDamage", Damage , SendMessageOptions.DontRequireReceiver);
									}
								}
								
								
								
								//SE des aparenta o se destruye
								if (RemoveChildParent){
									RemoveChild();
								}
								
								
								//Se elimina este prefab para que no siga haciendo dañazo
								
								
								//Play sound if there is audio
								if (BulletFireAudio != null){
									AudioSource.PlayClipAtPoint(BulletFireAudio , transform.position,1);
								}
								
								if (gameObject.activeSelf){
									gameObject.SendMessage ("DisableIt", SendMessageOptions.DontRequireReceiver);
								}
							}
						}
						
					}
					return;
				}
			}
			
			
			//When it's not an enemy it checks if
			//DestroyAfterHit  is enable
			//Colllider is not a trigger
			//it does not hit floor
		if (other.transform != Caster && DestroyAfterHit && other.gameObject.tag != "Floor" && ! other.GetComponent<Collider>().isTrigger && other.tag != "Dead"){
				//Create a particle upon hitting
				if (HitParticle != null){
					GameObject hitPart = PhotonNetwork.Instantiate(HitParticle.name,transform.position,Quaternion.identity,0) as GameObject;
					
					if (ParticleDamage){
						hitPart.SendMessage("AssignDamage", Damage , SendMessageOptions.DontRequireReceiver);
					}
				}
				
				//SE des aparenta o se destruye
				if (RemoveChildParent){
					RemoveChild();
				}
				
				//Play sound if there is audio
				if (BulletFireAudio != null && GetComponent<AudioSource>() ){
					GetComponent<AudioSource>().clip = BulletFireAudio;
					GetComponent<AudioSource>().Play();
				}
				
				
				//Se elimina este prefab para que no siga haciendo effect
				if (gameObject.activeSelf){
					gameObject.SendMessage ("DisableIt", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

	void SendDamageRepeat(){
		for (int i=0 ; i < OnIt.Count ;i++){
			if (OnIt[i] != null && OnIt[i].tag != "Dead"){
				float Distance = Vector3.Distance (transform.position , OnIt[i].transform.position);
				
				
				if (Distance < 5){
		if (Caster == null) {
								Caster = this.transform;
							}
							
							//Check if the damage is Particle (for weapons that shoot Particles)
							if (!ParticleDamage){
								
								if (OnIt[i].GetComponent<Health>()){
									OnIt[i].GetComponent<Health>().GetDamaged(Damage, SplashEnemy ,Caster.gameObject,(AttackTypesElement)AttackTypeElement);
								}else if(OnIt[i].GetComponent<EnemyController>()){
									OnIt[i].GetComponent<EnemyController>().GetDamaged(Damage , Caster.gameObject, (AttackTypesElement)AttackTypeElement);
								}else{
									OnIt[i].BroadcastMessage ("GetDamaged", Damage, SendMessageOptions.DontRequireReceiver);}
							}
				
				}else {
					OnIt.RemoveAt(i);
					i--;
				
				}
			}else {
				OnIt.RemoveAt(i);
				i--;
			}
		}
	}

		void EnableRaycastDamage(){
			if (!IsInvoking("RaycastingDamage")) {
				InvokeRepeating ("RaycastingDamage", DamageRepeatDelay, DamageRepeatTime);
			}
		}
		void DisableRaycastDamage(){
			if (IsInvoking("RaycastingDamage")) {
				CancelInvoke ("RaycastingDamage");
			}
		
		}

		void RaycastingDamage(){
			if (RaycastDamage==true) {

				//Menos el 16 que es la layer para atrabesar enemigos
	
				int layerMask = 1 << 15;

				layerMask = ~layerMask;
				RaycastHit Hit;
				Physics.Raycast(transform.position, transform.forward * range, out Hit,range,layerMask);

				RaycastHit Hit2;
				Physics.Raycast(transform.position, transform.forward * range+transform.right*.1f, out Hit2,range,layerMask);
				RaycastHit Hit3;
				Physics.Raycast(transform.position, transform.forward * range-transform.right*.1f, out Hit3,range,layerMask);
	

	
				Debug.DrawRay(transform.position,transform.forward * range);
				Debug.DrawRay(transform.position,transform.forward * range+transform.right*.1f);
				Debug.DrawRay(transform.position,transform.forward * range-transform.right*.1f);

				if (Hit.collider != null){
					OnTriggerEnter(Hit.collider);
				}
				
				else if (Hit2.collider != null){
					OnTriggerEnter(Hit2.collider);
				}
				else if (Hit3.collider != null){
					OnTriggerEnter(Hit3.collider);
				}

			
			}
		}

		void LateUpdate(){

		if (OnIt.Count == 0) {

		RepeatIsOn = false;

		CancelInvoke("SendDamageRepeat");

		}
	}

		void OnDisable(){
			if (IsInvoking("SendDamageRepeat")){
				CancelInvoke("SendDamageRepeat");}
			OnIt = new List<GameObject>();
	}

		void OnTriggerExit (Collider other){
			
			if (OnIt.Contains(other.gameObject) ){
				OnIt.Remove(other.gameObject);
			}
	
		}
}
