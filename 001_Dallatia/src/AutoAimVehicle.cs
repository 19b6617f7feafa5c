/*
 * Aims a vehicle's two weapons at enemies each Update and shows a red HUD marker on the locked
 * target. A lock comes from raycasting 20 units forward, first from the vehicle body, then from
 * each weapon's first turret socket, and accepts only colliders tagged Enemy. It is held while the
 * target stays within 20 units and 20 degrees of forward. Otherwise the lock is dropped and both
 * weapons return to the rest angles recorded in Awake. Both weapons always aim, and the marker is
 * driven only by the locally owned vehicle.
 */
using UnityEngine;

public class AutoAimVehicle : MonoBehaviour {

	public Vector3 LeftEulerAngles;
	public Vector3 RightEulerAngles;
	public GameObject TargetImageHolder;
	public Transform LeftWeapon;
	public Transform RightWeapon;
	public Transform LeftWeaponSource;
	public Transform RightWeaponSource;
	
	private bool Found;
	private GameObject Target;
	/// <summary>
	/// Stores the weapons' starting local rotations as rest angles. The marker is looked up and
	/// hidden only while in a network room; outside a room it stays unassigned unless it was set on
	/// the component.
	/// </summary>
	private void Awake () 
	{
		LeftEulerAngles = LeftWeapon.localEulerAngles;
		RightEulerAngles = RightWeapon.localEulerAngles;
		if(PhotonNetwork.room != null)
		{
			TargetImageHolder = GameObject.Find("TargetEnemyUI");
			TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
			TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
		}
	}
	// Update is called once per frame

	private void Update () 
	{
		// Found starts false each frame and is set true only when this frame's raycasts create a
		// new lock.
		Found = false;
		RaycastHit Rhit;
		//First if target is assign
		if(Target != null)
		{
			//Reset
			if(Target.tag == "Dead" || Vector3.Distance(Target.transform.position,transform.position) > 20)
			{
				// The lock is released when the target is tagged Dead or is more than 20 units
				// away, then everything is reset and the method returns.
				Target = null;
				// Only the owner's PhotonView may move the shared marker; there is no offline
				// exception here.
				if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
				{
					TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
					TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
				}
				LeftWeapon.localEulerAngles = LeftEulerAngles;
				RightWeapon.localEulerAngles = RightEulerAngles;
				return;
			}
			//Look Target Constant
			Vector3 Forward = Target.transform.position - transform.position;
			Vector3 Angle = transform.forward;
			// Vector3.Angle is unsigned, from 0 to 180 degrees, so the lock holds while the target
			// is within 20 degrees of forward on either side.
			float D = Vector3.Angle(Forward,Angle);
			//Less Look Angle
			if(D < 20 && D > -20)
			{
				// Both weapons turn toward the target at their own height, which keeps them level
				// and changes only their yaw.
				LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
				RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
				
				if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
				{
					TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Target.gameObject;
					TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
				}
			}
			else
			{
				Target = null;
				if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
				{
					TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
					TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
				}
				LeftWeapon.localEulerAngles = LeftEulerAngles;
				RightWeapon.localEulerAngles = RightEulerAngles;
				return;
			}
		}
		//Here means there is no target
		else
		{
			//If No Current Target
			// Cover Main Body Sight
			if(Physics.Raycast(transform.position, transform.forward, out Rhit, 20f))
			{
				// Only colliders tagged Enemy are accepted; any other hit leaves Found false.
				if(Rhit.collider.tag == "Enemy")
				{
					Target = Rhit.collider.gameObject;
					
					LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
					RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
					
					Found = true;
					if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
					{
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Rhit.collider.gameObject;
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
					}
				}
			}
			//Cover Left Hand Slash
			else if(Physics.Raycast(LeftWeapon.GetComponent<F3DFXController>().TurretSocket[0].transform.position, transform.forward, out Rhit, 20f))
			{
				// The left socket ray is cast only when the body ray hit nothing within 20 units.
				if(Rhit.collider.tag == "Enemy")
				{
					Target = Rhit.collider.gameObject;
					
					LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
					RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
						
					Found = true;
					if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
					{
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Rhit.collider.gameObject;
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
					}
				}
			}
			//Cover Right Hand Slash
			else if(Physics.Raycast(RightWeapon.GetComponent<F3DFXController>().TurretSocket[0].transform.position, transform.forward, out Rhit, 20f))
			{
				if(Rhit.collider.tag == "Enemy")
				{
					Target = Rhit.collider.gameObject;
					
					LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
					RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
					
					Found = true;
					if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
					{
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Rhit.collider.gameObject;
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
					}
				}
			}
			//Reset
			if(!Found)
			{
				if (TargetImageHolder && gameObject.GetPhotonView().isMine) 
				{
					TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
					TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
				}
				// With no lock found, the marker is hidden and reset to the vehicle, and both
				// weapons return to rest.
				LeftWeapon.localEulerAngles = LeftEulerAngles;
				RightWeapon.localEulerAngles = RightEulerAngles;
			}
		}
		Found = false;
	}
}
