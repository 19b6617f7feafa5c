/*
 * A Player entering the trigger either broadcasts DropFloor through Grounds and removes this
 * object, or, in a boss room, plays a sound and broadcasts CloseDoor through the parent once. Each
 * frame, once EnemyBoss is null or destroyed, it broadcasts OpenDoor through the parent and
 * removes itself.
 */
using UnityEngine;

public class FallingEventEnable : MonoBehaviour {
	
	public bool BossRoom;
	public GameObject EnemyBoss;
	public bool DropFloor;
	public GameObject Grounds;
    public AudioClip PlayerAudioPlay;
    private bool EventIsActivated;

    public void Start(){
		
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && DropFloor == true){
			Grounds.BroadcastMessage("DropFloor", SendMessageOptions.DontRequireReceiver);
			Destroy(this.gameObject);
		}
		if(other.tag == "Player" && BossRoom == true && EventIsActivated == false){
            AudioSource.PlayClipAtPoint(PlayerAudioPlay, transform.position);
            this.transform.parent.gameObject.BroadcastMessage("CloseDoor", SendMessageOptions.DontRequireReceiver);
			EventIsActivated = true;
		}
	}
	
	void Update () {
		if(EnemyBoss != null){
			return;
		} else {
			this.transform.parent.gameObject.BroadcastMessage("OpenDoor", SendMessageOptions.DontRequireReceiver);
			Destroy(this.gameObject);
		}
	}
}
