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
				// Axes are applied in the order X, Z, Y. X turns the rotation itself, as its Euler
				// angle, re-derived from the rotation, would stall near 90 degrees.
				transform.Rotate(Speed*Time.deltaTime,0,0,Space.Self);
			}
			if(ZAxis){
				transform.localEulerAngles+=new Vector3(0,0,Speed*Time.deltaTime);
			}
			if(YAxis){
				transform.localEulerAngles+=new Vector3(0,Speed*Time.deltaTime,0);
			}
			
		
			}else{ 
			
			if(XAxis){
				transform.Rotate(Speed*Time.deltaTime,0,0,Space.World);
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
