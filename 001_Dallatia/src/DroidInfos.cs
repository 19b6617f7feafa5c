/*
 * Moves a droid that either follows its master or is steered by the master's player, and the T key
 * switches between the two modes. TakeControl and FollowMaster swap the camera target, the
 * master's movement and MoveScript between modes. While the droid is controlled, Update keeps it
 * on a leash around the master, raising camera distortion near the limit and snapping back to
 * follow mode beyond it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DroidInfos : MonoBehaviour {

	/*Properties*/
	public float Range;
	public List<string> Abilities = new List<string>();
	public MonoBehaviour MoveScript;
	public bool Controlable;
	public GameObject Master;
	public bool FollowPlayer;
	private DungeonStats Dungeon;
	private bool ControllerByGamepad;
	private GameObject DroidCamera;
	public float MaximumRangeFromMaster = 10;
	private float dist;
	private GameObject otherPlayers;
	// Use this for initialization
	void Start () {
		gameObject.tag = "Droid";
		Dungeon = DungeonStats.DunStats;
		FollowPlayer = true;
		// The droid starts in follow mode, so MoveScript stays off until TakeControl enables it.
		if(MoveScript != null) {
			MoveScript.enabled = false;
		}
		Range = transform.position.y + 0.3f;
	}

	void AssignMaster(GameObject newMaster) {
		Master = newMaster;
		gameObject.SendMessage("AssignTarget", Master);
		// Only a master with a PlayerScript can switch the droid to gamepad and be registered with
		// DungeonStats.
		if(Master.GetComponent<PlayerScript>()) {
			if(Master.GetComponent<PlayerScript>().UseGamepad) {
				gameObject.SendMessage("ChangeToGamepad", SendMessageOptions.DontRequireReceiver);
			}
			DungeonStats.DunStats.SendMessage("AddDroid", gameObject);
		}
	}

	void ChangeMode() {
		FollowPlayer = !FollowPlayer;
		if(FollowPlayer){
			FollowMaster();
		}else{
			TakeControl();
		}
	}

	void FollownewTarget(GameObject newTarget) {
		FollowPlayer = false;
		gameObject.SendMessage("AssignTarget", newTarget);
	}

	void FollowMaster() {
		gameObject.SendMessage("AssignTarget", Master);
		// DroidCamera is set only after TakeControl; before that, only the target changes.
		if(DroidCamera != null) {
			StopCoroutine("LookingForCamera");
			DroidCamera.BroadcastMessage("ChangeLvlDistortion", 0f);
			Master.SendMessage("ChangeMove", true, SendMessageOptions.DontRequireReceiver);
			if(MoveScript != null) {
				MoveScript.enabled = false;
			}
			DroidCamera.SendMessage("AssignTarget", Master);
			DroidCamera.BroadcastMessage("AssignObjectFocus", Master.transform);
			// Snaps the droid 3 units from the master along the droid's own up axis.
			transform.position = Master.transform.position + (transform.up * 3);
			DroidCamera.BroadcastMessage("DisableThem", transform);
		}
	}

	/// <summary>
	/// Polls once per frame until the master's PlayerScript has a camera, then points that camera
	/// at the droid.
	/// </summary>
	IEnumerator LookingForCamera() {
		do {
			yield return null;
			DroidCamera = Master.GetComponent<PlayerScript>().PlayerCamera;
		} while(Master.GetComponent<PlayerScript>().PlayerCamera == null);
		DroidCamera.SendMessage("AssignTarget", gameObject);
		DroidCamera.BroadcastMessage("AssignObjectFocus", transform);
	}

	void TakeControl() {
		if(Master.GetComponent<PlayerScript>()) {
			if(Master.GetComponent<PlayerScript>().PlayerCamera != null) {
				DroidCamera = Master.GetComponent<PlayerScript>().PlayerCamera;
				DroidCamera.SendMessage("AssignTarget", gameObject);
				DroidCamera.BroadcastMessage("AssignObjectFocus", transform);
				DroidCamera.BroadcastMessage("EnableThem", transform);
			}else{
				StartCoroutine("LookingForCamera");
			}
		}
		Master.SendMessage("ChangeMove", false, SendMessageOptions.DontRequireReceiver);
		if(MoveScript != null) {
			MoveScript.enabled = true;
		}
		// Clears the follow target so that only MoveScript moves the droid.
		gameObject.SendMessage("UnAssignTarget");
	}
	
	// Update is called once per frame
	void Update () {
		if(FollowPlayer == false && DroidCamera != null) {
			dist =  Vector3.Distance(transform.position, Master.transform.position);
			// The distortion band is the outer third of the leash. With a MaximumRangeFromMaster
			// of 10 it covers distances between 6.67 and 10, and at a distance of 8 the level is
			// (10 - 8) / 3 = 0.67.
			if(dist > MaximumRangeFromMaster - (MaximumRangeFromMaster / 3) && dist < MaximumRangeFromMaster) {
				DroidCamera.BroadcastMessage("ChangeLvlDistortion", (MaximumRangeFromMaster - dist) / 3f);
			}else if(dist >= MaximumRangeFromMaster) {
				FollowPlayer = true;
				FollowMaster();
				return;
			}else{
				DroidCamera.BroadcastMessage("ChangeLvlDistortion", 0f);
			}
			// T is handled here and the method returns, so the check below cannot toggle the mode
			// a second time in the same frame.
			if(Input.GetKeyDown(KeyCode.T)) {
				ChangeMode();
				return;
			}
		}
		if(FollowPlayer == false && DroidCamera != null) {
			dist =  Vector3.Distance(transform.position, Master.transform.position);
			if(dist >= MaximumRangeFromMaster) {
				FollowPlayer = true;
				FollowMaster();
			}
		}
		// Toggling out of follow mode requires Controlable.
		if(Controlable && Input.GetKeyDown(KeyCode.T)) {
			ChangeMode();
			Debug.Log(FollowPlayer);
		}
	}

	void UseAbility(int SelectedAbility) {
	}
}
