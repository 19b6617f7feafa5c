using UnityEngine;

public class CrystalBoost : MonoBehaviour 
{
	public float Power;

	// Use this for initialization
	void Awake () 
	{
		// Applied once, along local up, so the launch follows spawn rotation.
		this.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * Power);
	}
}
