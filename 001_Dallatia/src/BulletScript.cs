/*
 * Drives a reusable networked projectile. EnableIt launches it from its holder, Update moves it
 * forward while it is enabled, and StartDestruction ends it after LifeTime. Online, only the owner
 * broadcasts DestroyIt: a non-owner asks the owner through DestroyItThroughServer, and the
 * Disabled flag lets the broadcast go out once. Offline, it either destroys itself or hides its
 * children and returns to the stored Parent, depending on DestroyAtDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]

public class BulletScript : Photon.MonoBehaviour {
	public Transform _Source;
	public Transform _Player;
	public float Speed = 40f;
    /// <summary>
    /// Starts at -1, so in DestroyedAtClient the count reaches playerCount - 1 on the last expected
    /// call. For example, with 3 players it reaches 2 on the third call.
    /// </summary>
    private int ConnectionsDestroyed = -1;
    public GameObject ShootParticle;
    public Vector3 ShootParticleScale;
    public AudioClip BulletFireAudio;
    public bool Disabled = false;
	public bool DestroyAtDisable = false;
	public GameObject HitParticle;
	public float LifeTime = 1.5f;
	/// <summary>
	/// The holder to return to when the bullet is disabled. It is captured on enable, before the
	/// bullet is detached into world space.
	/// </summary>
	Transform Parent;
	void DisableIt(){
		if (PhotonNetwork.connected) {
			if ( photonView.isMine && gameObject.GetComponent<DealsDamage>().RaycastDamage ) {
				gameObject.SendMessage ("DisableRaycastDamage");
			}
			// The Disabled check lets only the owner's first disable broadcast DestroyIt.
			if (photonView.isMine && !Disabled) {
				Disabled = true;
				photonView.RPC ("DestroyIt", PhotonTargets.All);
			} else if (!photonView.isMine) {
				photonView.RPC ("DestroyItThroughServer", photonView.owner);
			}
		} else {
			if( DestroyAtDisable ){
				Destroy(gameObject);
				if(HitParticle){
					GameObject Clone = Instantiate(HitParticle, transform.position, Quaternion.identity) as GameObject;
				}
			}else{
				for( int i = 0; i < transform.childCount; i++ ){
					transform.GetChild(i).gameObject.SetActive(false);
				}
				transform.parent = Parent;
			}
		}
	}
	
	[PunRPC]
	void DestroyItThroughServer() {
		if (!Disabled) {
			Disabled = true;
			photonView.RPC("DestroyIt", PhotonTargets.All);
		}
	}
	
	[PunRPC]
	void DestroyIt()
	{
        Disabled = true;
		if( !DestroyAtDisable ){
			for( int i = 0; i < transform.childCount; i++ ){
				transform.GetChild(i).gameObject.SetActive(false);
			}
			transform.parent = Parent;
		}else{
			Destroy(gameObject);
		}
	}
	
	[PunRPC]
	void SetParent(string ParentName){
		transform.SetParent (GameObject.Find (ParentName).transform, false);
	}
	
	[PunRPC]
	void DestroyedAtClient(){
		StopCoroutine ("StartDestruction");
		if( !DestroyAtDisable ){
			for( int i = 0; i < transform.childCount; i++ ){
				transform.GetChild(i).gameObject.SetActive(false);
			}
			transform.parent = Parent;
		}
		Disabled = true;
		ConnectionsDestroyed++;
		// Acts once every other player has reported, as counted by ConnectionsDestroyed.
		if (ConnectionsDestroyed == PhotonNetwork.room.playerCount - 1) {
			if( DestroyAtDisable ){
				if( PhotonNetwork.connected ){
					gameObject.SetActive(false);
				}else{
					Destroy(gameObject);
				}
			}else{
				for( int i = 0; i < transform.childCount; i++ ){
					transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
	
	void Awake(){
		if (Disabled) {
			for( int i = 0; i < transform.childCount; i++ ){
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		if (gameObject.GetComponent<SyncChild>()) {
			gameObject.GetComponent<SyncChild>().enabled = false;
		}
	}
	
	/// <summary>
	/// Owner-side launch. Sends the position and rotation so other clients place their copy at the
	/// same start, then detaches, shows the children, plays effects and starts the lifetime timer.
	/// </summary>
	void EnableIt(){
		if (photonView.isMine) {
			photonView.RPC ("EnableAtNet", PhotonTargets.Others, transform.position, transform.rotation );
		}
		if ( gameObject.GetComponent<DealsDamage>().RaycastDamage ) {
			gameObject.SendMessage ("EnableRaycastDamage");
		}
		// Overwrites the stored holder only when there is one, so a second launch while already
		// detached keeps the earlier holder.
		if (transform.parent != null) {
			Parent = transform.parent;
		}
		transform.parent = null;
		for( int i = 0; i < transform.childCount; i++ ){
			transform.GetChild(i).gameObject.SetActive(true);
		}
		
		if( ShootParticle != null ){
			GameObject ParticleClone = Instantiate(ShootParticle, transform.position, Quaternion.identity) as GameObject;
			ParticleClone.transform.localScale = ShootParticleScale;
			// The parent is already null here, so the muzzle effect stays at the scene root.
			ParticleClone.transform.parent = transform.parent;
		}
		
		if (BulletFireAudio != null) {
			if (GetComponent<AudioSource>()){
				GetComponent<AudioSource>().clip = BulletFireAudio;
				GetComponent<AudioSource>().Play();
			}

		}
		Disabled = false;
		StartCoroutine ("StartDestruction");
	}
	
	/// <summary>
	/// Remote copy of EnableIt. It starts no StartDestruction, so expiry is left to the owner's
	/// timer, and it plays the sound at a point instead of through the AudioSource.
	/// </summary>
	[PunRPC]
	void EnableAtNet( Vector3 StartPosition, Quaternion startRotation ){
		if (transform.parent != null) {
			Parent = transform.parent;
		}
		transform.parent = null;
		transform.position = StartPosition;
		transform.rotation = startRotation;
		for( int i = 0; i < transform.childCount; i++ ){
			transform.GetChild(i).gameObject.SetActive(true);
		}
		
		if( ShootParticle != null ){
			GameObject ParticleClone = Instantiate(ShootParticle, transform.position, Quaternion.identity) as GameObject;
			ParticleClone.transform.localScale = ShootParticleScale;
			ParticleClone.transform.parent = transform.parent;
		}
		
		if (BulletFireAudio != null) {
			AudioSource.PlayClipAtPoint(BulletFireAudio, transform.position, 1f);
		}
		Disabled = false;
	}
	
	IEnumerator StartDestruction(){
		yield return new WaitForSeconds(LifeTime); 
        if (PhotonNetwork.connected) {
            // On expiry the owner broadcasts the destroy; a non-owner asks the owner to do
            // it.
            if (photonView.isMine && !Disabled) {
        		Disabled = true;
				photonView.RPC ("DestroyIt", PhotonTargets.All);
			} else if (!photonView.isMine) {
				photonView.RPC ("DestroyItThroughServer", photonView.owner);
			}
		} else {
			if( DestroyAtDisable ){
				if(HitParticle){
					GameObject Clone = Instantiate(HitParticle, transform.position, Quaternion.identity) as GameObject;
				}
				Destroy(gameObject);
			}else{
				for( int i = 0; i < transform.childCount; i++ ){
					transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
    }
    void Update () {
        // Raycast-damage bullets leave their collider untouched. Other bullets keep the collider
        // on only while flying.
        if (GetComponent<Collider>() != null && !gameObject.GetComponent<DealsDamage>().RaycastDamage) {
			GetComponent<Collider>().enabled = !Disabled;
		}
		if (!Disabled) {
			transform.position += transform.forward * Speed * Time.deltaTime;
		}
	}
}
