using UnityEngine;

/// <summary>
/// Spins at Speed degrees per second around each enabled axis, in local or world space.
/// </summary>
public class RotateObject : Photon.MonoBehaviour {
	
	public bool XAxis;
	public bool YAxis;
	public bool ZAxis;
	public bool LocalRotation;
	public float Speed =1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(LocalRotation){
		
			if(XAxis){
				// Axes are applied in the order X, Z, Y. Each write re-derives the angles from the
				// rotation, so the values read back may differ from those set.
				transform.localEulerAngles+=new Vector3(Speed*Time.deltaTime,0,0);
			}
			if(ZAxis){
				transform.localEulerAngles+=new Vector3(0,0,Speed*Time.deltaTime);
			}
			if(YAxis){
				transform.localEulerAngles+=new Vector3(0,Speed*Time.deltaTime,0);
			}
			
		
			}else{ 
			
			if(XAxis){
				transform.eulerAngles+=new Vector3(Speed*Time.deltaTime,0,0);
			}
			if(ZAxis){
				transform.eulerAngles+=new Vector3(0,0,Speed*Time.deltaTime);
			}
			if(YAxis){
				transform.eulerAngles+=new Vector3(0,Speed*Time.deltaTime,0);
			}
        }
	}
}
