/*
 * Every 0.3 seconds, starting after 0.4, destroys its own object once ParentObj is gone.
 */
using UnityEngine;

public class CheckParentBars : MonoBehaviour {
	public GameObject ParentObj;
	// Use this for initialization
	void Start () {
		InvokeRepeating("Check",0.4f,0.3f);

	}
	void Check()
	{
		if(ParentObj==null)
		{
			Destroy(this.gameObject);
		}
	}
}
