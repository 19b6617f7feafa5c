/*
 * Each frame stretches this object's LineRenderer from its own position to TargetObject's current
 * position.
 */
using UnityEngine;

public class CustomLineRendererTarget : MonoBehaviour 
{
	public GameObject TargetObject;

	void Start () 
	{
	
	}

	void Update () 
	{
		GetComponent<LineRenderer>().SetPosition(0, transform.position);
		GetComponent<LineRenderer>().SetPosition(1, TargetObject.transform.position);

	}
}
