/*
 * Runs a networked countdown and opens a door when it reaches zero. Only the master client ticks
 * the timer each second, updates the shared countdown text and sends each new value to the others,
 * who mirror it in ChangeReamTime. At zero the master moves the door down, sends the same open
 * call to the others and starts a second countdown.
 */
using UnityEngine;
using System.Collections;

public class AutoDoor : Photon.MonoBehaviour {
	public GameObject DoorObs;
	
	public int TimeLimitSecs = 60;
	private int RemTimeLimitSecs = 60;
	
	void Start () {
		// The first decrement uses up the extra second. With TimeLimitSecs 60 the text shows 61,
		// then 60 after one second, and reaches 0 after 61 seconds.
		RemTimeLimitSecs = TimeLimitSecs + 1;
		if (PhotonNetwork.isMasterClient) {
			StartCoroutine("RemainingTime");
		}
	}
	
	IEnumerator RemainingTime(){
		DungeonStats.DunStats.SecondCountDown.SetActive(true);
		DungeonStats.DunStats.SecondCountDown.GetComponent<UnityEngine.UI.Text>().enabled = true;
		DungeonStats.DunStats.SecondCountDown.GetComponent<UnityEngine.UI.Text>().text = RemTimeLimitSecs.ToString();
		DungeonStats.DunStats.SecondCountDown.SetActive(true);
		
		do{
			yield return new WaitForSeconds(1.0f);
			RemTimeLimitSecs --;
			photonView.RPC("ChangeReamTime", PhotonTargets.Others, RemTimeLimitSecs);
			DungeonStats.DunStats.SecondCountDown.GetComponent<UnityEngine.UI.Text>().text = RemTimeLimitSecs.ToString();
		} while(RemTimeLimitSecs > 0);
		DungeonStats.DunStats.SecondCountDown.SetActive(false);
		OpenDoor ();
	}
	
	
	[PunRPC]
	void ChangeReamTime(int newTime){
		RemTimeLimitSecs = newTime;
		DungeonStats.DunStats.SecondCountDown.SetActive(true);
		DungeonStats.DunStats.SecondCountDown.GetComponent<UnityEngine.UI.Text>().text = RemTimeLimitSecs.ToString();
		if( newTime == 0 ){
			DungeonStats.DunStats.SecondCountDown.SetActive(false);
			DungeonStats.DunStats.SecondCountDown.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
		}
	}
	
	[PunRPC]
	public void OpenDoor(){
		DungeonStats.DunStats.SecondCountDown.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
		iTween.MoveTo(DoorObs, iTween.Hash("y", DoorObs.transform.position.y - 5, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic));
		if( PhotonNetwork.isMasterClient ){
			// Buffered, so players who join later still run OpenDoor and see the door open.
			photonView.RPC("OpenDoor", PhotonTargets.OthersBuffered );
			DungeonStats.DunStats.gameObject.GetComponent<Countdown>().StartCoundtown(10,0);
		}
	}
}
