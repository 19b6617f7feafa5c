/*
 * Drives a networked turret whose ownership is decided by its parent's PhotonView. Six seconds
 * after Start, TransferObs reparents ObjectsToTransfer under the turret and, on the owner, arms it
 * with idle random turns and a fuel watcher. While armed, the owner's Update asks RandomTarget for
 * an Enemy within Range, faces it, and fires on a repeating Invoke while in range. It drops the
 * target when it leaves range or is tagged Dead, and sends target changes to peers by name through
 * NewTarget and NoTarget. Each bullet spends BulletEnergy; empty fuel or IsDead sends the buffered
 * DisableIt RPC, which stops the turret on all clients and plays its mount animation backwards.
 */
using UnityEngine;
using System.Collections;

public class FlameThrowerController : Photon.MonoBehaviour {
	
	public float MaxEnergy = 1000f;
	private float _CurEnergy;
	public float BulletEnergy = 10f;
	private RandomTarget FindTarget;
	public float Range;
	public Transform CurrentTargetTransform;
	private PhotonView MyPhotonView;
	private Quaternion qTo;
	public float maxDegreesPerSecond = 30.0f;
	bool FullyFunctional;
	public GameObject ShootingObj;
	public float ShootingTime = 0.1f;
	public float RepeatTime = 0.15f;
	bool Shooting;
	public GameObject Bullet;
	public GameObject[] ObjectsToTransfer;
	public GameObject AnimatedObject;
	public float time;
	bool Dead;
	bool targetisload;
	
	void Start () {
		
		_CurEnergy = MaxEnergy;	
		FindTarget = DungeonStats.DunStats.gameObject.GetComponent<RandomTarget>();
		// Ownership comes from the parent's view, while every RPC here goes through this object's
		// own photonView.
		MyPhotonView = transform.parent.gameObject.GetPhotonView();
		// Until TransferObs sets FullyFunctional, Update passes the ownership check and then does
		// nothing.
		Invoke("TransferObs", 6);
	}
	
	[PunRPC]void NewTarget(string Name) {
		if (GameObject.Find(Name) != null){
			CurrentTargetTransform = GameObject.Find(Name).transform;
		}
	}
	
	[PunRPC]void NoTarget() {
		CurrentTargetTransform = null;
	}
	
	void Update () {
		
		if (!MyPhotonView.isMine){
			return;
		}
		if (FullyFunctional && CurrentTargetTransform != null){
				
			qTo = CurrentTargetTransform.localRotation;
			
			Vector3 relative = CurrentTargetTransform.position - transform.position;
			relative.y = transform.position.y;
			
			qTo = Quaternion.LookRotation(relative, Vector3.down);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, qTo, maxDegreesPerSecond*Time.deltaTime);
			// Zeroing pitch and roll keeps the eased turn to yaw only.
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

			float Distance = Vector3.Distance(transform.position, CurrentTargetTransform.transform.position);
			if (Distance < Range){
				
			} else {
				// Leaving range clears the target here and on peers; next frame the search branch
				// stops firing and resumes idle turns.
				CurrentTargetTransform = null;	
				photonView.RPC("NoTarget", PhotonTargets.Others);	
			}
			
			// A Dead-tagged target is cleared only locally; peers keep it until the next NewTarget
			// or NoTarget.
			if (CurrentTargetTransform != null && CurrentTargetTransform.tag == "Dead"){
				CurrentTargetTransform = null;
			}
			
			if (CurrentTargetTransform == null){
				targetisload = false;
			} else {
				targetisload = true;
			}
			
			if (CurrentTargetTransform != null){
				var s2f = transform.position - CurrentTargetTransform.position;
				if(Distance < Range){
					if(!Shooting){
						// Fire first runs after ShootingTime, then every RepeatTime; the Shooting
						// flag stops this InvokeRepeating from stacking each frame, and removing
						// iTween ends any idle turn in progress.
						InvokeRepeating("Fire", ShootingTime ,RepeatTime);	
						CancelInvoke("RandomRotation");
						if(gameObject.GetComponent<iTween>()){
							Destroy(gameObject.GetComponent<iTween>()); 
						}
						Shooting = true;
					}
					
				} else {
					if(Distance > Range){
					
						if(Shooting){
							CurrentTargetTransform = null;
							photonView.RPC("NoTarget", PhotonTargets.Others);	
										
							InvokeRepeating("RandomRotation", 2, Random.Range(2 , 4));
							CancelInvoke("Fire");
							Shooting = false;
						}
					}
				}
			}
			if(targetisload){
				Vector3 targetpos = CurrentTargetTransform.position;
				transform.LookAt(targetpos);
				// This replaces the eased rotation with a snap whose yaw is turned 180 degrees
				// from the target; Fire applies the same flip to each bullet, so bullets head
				// toward the target.
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 180, transform.eulerAngles.z);
			}
		} else if (FullyFunctional && CurrentTargetTransform == null){
			if (Shooting){
				// Integer Random.Range(2, 4) gives 2 or 3, so idle turns start after 2 s and
				// repeat every 2 or 3 s.
				InvokeRepeating("RandomRotation", 2, Random.Range(2 , 4));
				CancelInvoke("Fire");
				Shooting = false;
			}
			
			GameObject TargetForFire = FindTarget.RetTarget("Enemy", Range, transform);
			
			if (TargetForFire != null){
				CurrentTargetTransform = TargetForFire.transform;
				photonView.RPC("NewTarget", PhotonTargets.Others, CurrentTargetTransform.name);	
			}
			Debug.DrawLine(transform.position, transform.forward*Range, Color.red);
		}
	}
	
	void IsDead(bool Splash){
		
		// Buffered via the server, so players who join later also run DisableIt.
		photonView.RPC("DisableIt", PhotonTargets.AllBufferedViaServer);
	}
	
	[PunRPC]void DisableIt(){
		
		Dead = true;
		FullyFunctional = false;
		CancelInvoke("Fire");
		CancelInvoke("RandomRotation");
		
		if(gameObject.GetComponent<iTween>()){
			Destroy(gameObject.GetComponent<iTween>()); 
		}
		
		for (int i = 0; i < ObjectsToTransfer.Length; i++){
			ObjectsToTransfer[i].transform.parent = AnimatedObject.transform;
		}		
			
		// Negates the default clip's speed and starts it at its end, so it plays back to its first
		// frame.
		AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].speed = -1f * AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].speed;
		AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].time = AnimatedObject.GetComponent<Animation>()[AnimatedObject.GetComponent<Animation>().clip.name].length;
		AnimatedObject.GetComponent<Animation>().Play(AnimatedObject.GetComponent<Animation>().clip.name);
	}
	
	void Fire () {
		
		if(CurrentTargetTransform != null){

			var dir = (CurrentTargetTransform.position - transform.position).normalized;

			if (Vector3.Dot (dir, transform.forward) >= -1.0f) {

				GameObject ClonedBullet = PhotonNetwork.Instantiate(Bullet.name, ShootingObj.transform.position, transform.rotation, 0);
				ClonedBullet.transform.eulerAngles = new Vector3(ClonedBullet.transform.eulerAngles.x, ClonedBullet.transform.eulerAngles.y - 180.0f, ClonedBullet.transform.eulerAngles.z);
				ClonedBullet.SendMessage("NewCaster", transform.parent.GetComponent<Equipment>().RetPlayer());
				// Example: 1000 energy at 10 per bullet allows 100 shots, about 15 s of fire at
				// RepeatTime 0.15.
				_CurEnergy -= BulletEnergy;
			}		
		}
	}
	
	IEnumerator LosingFuel () {
		
		do {
			yield return new WaitForSeconds (0.01f);
		} while (_CurEnergy > 0);
		// Skips the RPC when DisableIt has already cleared FullyFunctional.
		if(FullyFunctional){
			photonView.RPC("DisableIt", PhotonTargets.AllBufferedViaServer);
		}
	}
	
	void TransferObs () {
		
		for (int i = 0; i < ObjectsToTransfer.Length; i++){
			ObjectsToTransfer[i].transform.parent = transform;
		}
		
		if (MyPhotonView.isMine && !Dead){
			
			FullyFunctional = true;
			InvokeRepeating("RandomRotation", 2 ,Random.Range(2 , 4));
			StartCoroutine( "LosingFuel" );
		}
	}
	
	void RandomRotation() {
		if(CurrentTargetTransform == null){
			// Integer Range gives a yaw of 0–358 degrees, reached over 2 seconds.
			iTween.RotateTo(gameObject, new Vector3(0, Random.Range(0, 359), 0 ), 2);
		}
	}
}
