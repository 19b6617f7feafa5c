/*
 * Keeps the rigidbody gravity-off until DropFloor sometimes drops it with a random spin and
 * destroys it after five seconds.
 */
using UnityEngine;

public class FallingFoor : MonoBehaviour {
	
	private Vector3 torque;
	
	void Start () {
		
		this.GetComponent<Rigidbody>().useGravity = false;
		this.GetComponent<Rigidbody>().isKinematic = false;
	}
	
	public void DropFloor () {
		
		// Integer Range excludes 4: Chance is 0–3, so one call in four drops.
		int Chance = Random.Range(0, 4);
		if (Chance == 0){
		
		this.GetComponent<Rigidbody>().useGravity = true;
		this.GetComponent<Rigidbody>().isKinematic = false;
		this.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), Random.Range(-2, 2)), ForceMode.Impulse);
		Destroy(this.gameObject,5);
		}
	}
}
