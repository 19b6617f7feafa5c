/*
 * Points a character's left and right weapons at a target each frame and shows a red on-screen
 * marker over it. During LateUpdate, while the Animator reports shooting with either hand, up to
 * two passes run: the first locks onto enemies for weapons without a heal option, and the second
 * locks onto players for weapons that have one. A lock is found by raycasting forward from the
 * body, then from each weapon's first turret socket. It is kept while the target stays within 25
 * units and inside a forward cone. Whenever aim is dropped, the weapons snap back to the rest
 * angles recorded in Awake or in AssignLeft/AssignRight.
 */
using UnityEngine;

public class AutoAim : MonoBehaviour {

	/// <summary>
	/// Rest local rotations for each weapon, written back whenever no target is being aimed at.
	/// </summary>
	public Vector3 LeftEulerAngles;
	public Vector3 RightEulerAngles;
	/// <summary>
	/// HUD marker found by name in Awake; hidden by a fully transparent colour and shown in opaque
	/// red while it follows a target.
	/// </summary>
	public GameObject TargetImageHolder;
	public Transform LeftWeapon;
	public Transform RightWeapon;
	public Transform LeftWeaponSource;
	public Transform RightWeaponSource;
	
	/// <summary>
	/// Set to true when this frame's raycasts produced a new lock; when it is false, the marker is
	/// hidden and the rest angles are restored.
	/// </summary>
	private bool Found;
	/// <summary>
	/// Current enemy lock, kept across frames until it is tagged Dead, goes beyond 25 units or
	/// leaves the 20 degree cone.
	/// </summary>
	private GameObject Target;
	/// <summary>
	/// Current player lock for heal-option weapons, kept across frames until it is tagged Dead,
	/// goes beyond 25 units or leaves the 30 degree cone.
	/// </summary>
	private GameObject TargetPlayer;
	/// <summary>
	/// Records the rest angles from the weapons' current local rotation before any aiming happens,
	/// then hides the marker and attaches it to this character. Both branches do the same work, and
	/// nothing happens to the marker if no TargetEnemyUI object exists.
	/// </summary>
	private void Awake () 
	{
		LeftEulerAngles = LeftWeapon.localEulerAngles;
		RightEulerAngles = RightWeapon.localEulerAngles;
		if(PhotonNetwork.room != null)
		{
			if (GameObject.Find("TargetEnemyUI")) 
			{
				TargetImageHolder = GameObject.Find("TargetEnemyUI");
				TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
				TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
			}
		}
		else
		{
			if (GameObject.Find("TargetEnemyUI")) 
			{
				TargetImageHolder = GameObject.Find("TargetEnemyUI");
				TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
				TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
			}
		}
	}
	/// <summary>
	/// Swaps in a new left weapon and records its current local rotation as its rest angle; passing
	/// the weapon already held keeps the earlier rest angle.
	/// </summary>
	public void AssignLeft(GameObject newLeft)
	{
		if(LeftWeapon.gameObject != newLeft)
		{
			LeftEulerAngles = newLeft.transform.localEulerAngles;
			LeftWeapon = newLeft.transform;
		}
	}
	public void AssignRight(GameObject newRight)
	{
		if(RightWeapon.gameObject != newRight)
		{
			RightEulerAngles = newRight.transform.localEulerAngles;
			RightWeapon = newRight.transform;
		}
	}
	/// <summary>
	/// Runs in LateUpdate, after animation has been applied, so the LookAt rotations set here
	/// override the animated pose for this frame.
	/// </summary>
	private void LateUpdate () 
	{
		// A dead character drops any aim: the marker is hidden and reset to this character, and
		// both weapons return to rest. The stored locks are left in place.
		if(gameObject.GetComponent<Animator>().GetBool("Dead")) // When Dead
		{
			if (TargetImageHolder) 
			{
				// Only the locally owned character, or one whose view id is 0, drives the shared
				// HUD marker, so remote copies do not move it.
				if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
				{
					TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
					TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
				}
			}
			LeftWeapon.localEulerAngles = LeftEulerAngles;
			RightWeapon.localEulerAngles = RightEulerAngles;
			return;
		}
	
		//Look At Animation
		if(!gameObject.GetComponent<Animator>().GetBool("ShootingLeft") && !gameObject.GetComponent<Animator>().GetBool("ShootingRight")) //Normal
		{
			if (TargetImageHolder) 
			{
				if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
				{
					TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
					TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
				}
			}
			// When neither hand is shooting, aiming stops entirely, including the heal-weapon pass
			// further down.
			LeftWeapon.localEulerAngles = LeftEulerAngles;
			RightWeapon.localEulerAngles = RightEulerAngles;
			return;
		}
		
		//Normal
		Found = false;
		RaycastHit Rhit;
		//First if target is assign
		if(Target != null)
		{
			//Reset
			if(Target.tag == "Dead" || Vector3.Distance(Target.transform.position,transform.position) > 25)
			{
				// The lock is released when the target is tagged Dead or is more than 25 units
				// away; the method returns, so the heal pass is also skipped this frame.
				Target = null;
				if (TargetImageHolder) 
				{
					if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
					{
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
					}
				}
				LeftWeapon.localEulerAngles = LeftEulerAngles;
				RightWeapon.localEulerAngles = RightEulerAngles;
				return;
			}
			//Look Target Constant
			Vector3 Forward = Target.transform.position - transform.position;
			Vector3 Angle = transform.forward;
			// Vector3.Angle gives an unsigned angle from 0 to 180 degrees, so the lock holds while
			// the target lies within 20 degrees of the body's forward on either side.
			float D = Vector3.Angle(Forward,Angle);
			//Less Look Angle
			if(D < 20 && D > -20)
			{
				// Only non-heal weapons aim at enemies. The look point takes the weapon's own
				// height, so the weapon turns only around the vertical axis. For example, a target
				// at (10, 3, 5) with the weapon at y 1.2 gives a look point of (10, 1.2, 5).
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
					LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
					RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
				if (TargetImageHolder) 
				{
					if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
					{
						// The marker follows the locked target and turns opaque red.
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Target.gameObject;
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
					}
				}
			}
			else
			{
				// The target has left the cone, so the lock is dropped and everything is reset
				// before returning early.
				Target = null;
				if (TargetImageHolder) 
				{
					if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
					{
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
					}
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
			if(Physics.Raycast(transform.position, transform.forward, out Rhit, 25f))
			{
				// A hit becomes a target if it is tagged Enemy, or if it is tagged
				// MainMissionsItems and carries a Health component; any other hit leaves no lock.
				if(Rhit.collider.tag == "Enemy" || (Rhit.collider.tag == "MainMissionsItems" && Rhit.collider.gameObject.GetComponent<Health>()))
				{
					Target = Rhit.collider.gameObject;
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
						LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
						RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
					
					Found = true;
					if (TargetImageHolder) 
					{
						if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
						{
							TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Rhit.collider.gameObject;
							TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
						}
					}
				}
			}
			//Cover Left Hand Slash
			else if(Physics.Raycast(gameObject.GetComponent<PlayerScript>().LeftWeapon.GetComponent<F3DFXController>().TurretSocket[0].transform.position, transform.forward, out Rhit, 25f))
			{
				// This ray from the left weapon's first turret socket is cast only when the body
				// ray hit nothing within 25 units. If the body ray hits a non-target, neither side
				// ray is tried.
				if(Rhit.collider.tag == "Enemy" || (Rhit.collider.tag == "MainMissionsItems" && Rhit.collider.gameObject.GetComponent<Health>()))
				{
					Target = Rhit.collider.gameObject;
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
						LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
						RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
					
					Found = true;
					if (TargetImageHolder) 
					{
						if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
						{
							TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Rhit.collider.gameObject;
							TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
						}
					}
				}
			}
			//Cover Right Hand Slash
			else if(Physics.Raycast(gameObject.GetComponent<PlayerScript>().RightWeapon.GetComponent<F3DFXController>().TurretSocket[0].transform.position, transform.forward, out Rhit, 25f))
			{
				// This is the last fallback, a ray from the right weapon's first turret socket,
				// tried only when both earlier rays hit nothing.
				if(Rhit.collider.tag == "Enemy" || (Rhit.collider.tag == "MainMissionsItems" && Rhit.collider.gameObject.GetComponent<Health>()))
				{
					Target = Rhit.collider.gameObject;
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
						LeftWeapon.LookAt(new Vector3(Target.transform.position.x,LeftWeapon.position.y,Target.transform.position.z));
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
						RightWeapon.LookAt(new Vector3(Target.transform.position.x,RightWeapon.position.y,Target.transform.position.z));
						
					Found = true;
					if (TargetImageHolder) 
					{
						if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
						{
							TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = Rhit.collider.gameObject;
							TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(1,0,0,1);
						}
					}
				}
			}
			//Reset
			if(!Found)
			{
				// No new enemy lock this frame, so the marker is hidden and the weapons rest.
				// Execution still continues into the heal pass.
				if (TargetImageHolder) 
				{
					if(gameObject.GetPhotonView().isMine || gameObject.GetPhotonView().viewID == 0)
					{
						TargetImageHolder.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
						TargetImageHolder.GetComponent<EnergyBarToolkit.EnergyBarFollowObject>().followObject = this.gameObject;
					}
				}
				LeftWeapon.localEulerAngles = LeftEulerAngles;
				RightWeapon.localEulerAngles = RightEulerAngles;
			}
		}
		
		//Fast Return
		if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None && gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
		{
			// With no heal-option weapon in either hand there is nothing for the player pass to
			// do.
			return;
		}
		//Normal
		Found = false;
		//First if target is assign
		if(TargetPlayer != null)
		{
			//Reset
			if(TargetPlayer.tag == "Dead" || Vector3.Distance(TargetPlayer.transform.position,transform.position) > 25)
			{
				// Releasing the player lock resets both weapons, which also clears any enemy aim
				// set earlier in this frame.
				TargetPlayer = null;
				LeftWeapon.localEulerAngles = LeftEulerAngles;
				RightWeapon.localEulerAngles = RightEulerAngles;
				return;
			}
			//Look Target Constant
			Vector3 Forward = TargetPlayer.transform.position - transform.position;
			Vector3 Angle = transform.forward;
			// Allies are held in a wider cone than enemies: 30 degrees instead of 20.
			float D = Vector3.Angle(Forward,Angle);
			//Less Look Angle
			if(D < 30 && D > -30)
			{
				// Only heal-option weapons turn toward the player, so a non-heal weapon keeps any
				// enemy aim from the first pass.
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft != MainCharacterSetupEquipment.HealOptions.None)
					LeftWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,LeftWeapon.position.y,TargetPlayer.transform.position.z));
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight != MainCharacterSetupEquipment.HealOptions.None)
					RightWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,RightWeapon.position.y,TargetPlayer.transform.position.z));
			}
			else
			{
				TargetPlayer = null;
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft != MainCharacterSetupEquipment.HealOptions.None)
					LeftWeapon.localEulerAngles = LeftEulerAngles;
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight != MainCharacterSetupEquipment.HealOptions.None)
					RightWeapon.localEulerAngles = RightEulerAngles;
				return;
			}
		}
		//Here means there is no target
		else
		{
			//If No Current Target
			// Cover Main Body Sight
			if(Physics.Raycast(transform.position, transform.forward, out Rhit, 25f))
			{
				// The same three-ray order is used, but only colliders tagged Player become a
				// lock; the marker is not changed by this pass.
				if(Rhit.collider.tag == "Player")
				{
					TargetPlayer = Rhit.collider.gameObject;
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft != MainCharacterSetupEquipment.HealOptions.None)
						LeftWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,LeftWeapon.position.y,TargetPlayer.transform.position.z));
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight != MainCharacterSetupEquipment.HealOptions.None)
						RightWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,RightWeapon.position.y,TargetPlayer.transform.position.z));
					Found = true;
				}
			}
			//Cover Left Hand Slash
			else if(Physics.Raycast(gameObject.GetComponent<PlayerScript>().LeftWeapon.GetComponent<F3DFXController>().TurretSocket[0].transform.position, transform.forward, out Rhit, 25f))
			{
				if(Rhit.collider.tag == "Player")
				{
					TargetPlayer = Rhit.collider.gameObject;
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft != MainCharacterSetupEquipment.HealOptions.None)
						LeftWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,LeftWeapon.position.y,TargetPlayer.transform.position.z));
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight != MainCharacterSetupEquipment.HealOptions.None)
						RightWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,RightWeapon.position.y,TargetPlayer.transform.position.z));
					
					Found = true;
				}
			}
			//Cover Right Hand Slash
			else if(Physics.Raycast(gameObject.GetComponent<PlayerScript>().RightWeapon.GetComponent<F3DFXController>().TurretSocket[0].transform.position, transform.forward, out Rhit, 25f))
			{
				if(Rhit.collider.tag == "Player")
				{
					TargetPlayer = Rhit.collider.gameObject;
					
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft != MainCharacterSetupEquipment.HealOptions.None)
						LeftWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,LeftWeapon.position.y,TargetPlayer.transform.position.z));
					if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight != MainCharacterSetupEquipment.HealOptions.None)
						RightWeapon.LookAt(new Vector3(TargetPlayer.transform.position.x,RightWeapon.position.y,TargetPlayer.transform.position.z));
						
					Found = true;
				}
			}
			//Reset
			if(!Found)
			{
				// Only heal-option weapons are reset here, so a non-heal weapon aimed at an enemy
				// this frame keeps that aim.
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft != MainCharacterSetupEquipment.HealOptions.None)
					LeftWeapon.localEulerAngles = LeftEulerAngles;
				if(gameObject.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight != MainCharacterSetupEquipment.HealOptions.None)
					RightWeapon.localEulerAngles = RightEulerAngles;
			}
		}
	}
}
