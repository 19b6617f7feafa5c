using UnityEngine;

public class Bullet : MonoBehaviour {


	float startTime;

	// Use this for initialization
	void Start () {
		startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		// Lives 2 seconds of real time, so it still expires while the game is paused, though it
		// does not move then.
		if(Time.realtimeSinceStartup - startTime < 2){
			transform.Translate((new Vector3(0,0,1)) * .8f * Time.deltaTime);
		}else{
			Destroy(gameObject);
		}
	}
}
