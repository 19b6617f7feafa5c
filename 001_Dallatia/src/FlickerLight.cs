/*
 * Flicker mode runs a self-restarting coroutine that waits, sets a random intensity from 2.3 to
 * 2.86, waits again and repeats.
 */
using UnityEngine;
using System.Collections;

public class FlickerLight : MonoBehaviour {

	public enum lightType{flicker, pulsate};
	public lightType type;
	public Light light;
	public float speed;
	public float noise;
	
	void Start () {
		
		light = GetComponent<Light>();
		if(type == lightType.flicker){
			StartCoroutine(Flicker());
		} else if(type == lightType.pulsate) {
			
		}
	}
	
	void Update () {
		
	}

	IEnumerator Flicker() {
		
		// Integer Range(-1, 1) yields -1 or 0, so the offset is zero half the time.
		float randNoise = Random.Range(-1, 1) * Random.Range(-noise, noise);
		yield return new WaitForSeconds(speed + randNoise);
		light.intensity = Random.Range(2.3f, 2.86f);
		yield return new WaitForSeconds(speed);
		StartCoroutine(Flicker());
	}
}
