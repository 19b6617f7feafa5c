/*
 * After TimeToChange seconds, reparents every GameObject in childs under this object's transform.
 */
using UnityEngine;

public class GetChildAftetTime : MonoBehaviour {
	
	public float TimeToChange;
	public GameObject[] childs;
	
	void Start () {
		
		Invoke("GetChild", TimeToChange);
	}
	
	public void GetChild () {
		
		for(int i = 0; i < childs.Length; i++){
			childs[i].transform.parent = transform;
		}
	}
}
