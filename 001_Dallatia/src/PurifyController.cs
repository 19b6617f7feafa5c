/*
 * Its Start and Update hooks have empty bodies, so it adds no behavior.
 */
using UnityEngine;

public class PurifyController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
