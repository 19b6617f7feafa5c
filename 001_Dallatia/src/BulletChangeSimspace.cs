/*
 * Shortly after start, switches the particle systems on up to two assigned objects to world
 * simulation space. Any object left unassigned is skipped.
 */
using UnityEngine;

public class BulletChangeSimspace : MonoBehaviour {
	public GameObject Obj1;
	public GameObject Obj2;
	// Use this for initialization
	void Start () {
		Invoke("Change", 0.06f);
	}
	
	public void Change()
	{
		if (Obj1 != null) {
			Obj1.GetComponent<ParticleSystem> ().simulationSpace = ParticleSystemSimulationSpace.World;
		}
		if (Obj2 != null) {
			Obj2.GetComponent<ParticleSystem> ().simulationSpace = ParticleSystemSimulationSpace.World;
		}
	}
}
