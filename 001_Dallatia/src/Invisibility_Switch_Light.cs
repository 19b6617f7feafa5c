/*
 * Toggles an object between visible and invisible states. SetInvisibility flips the state, and the
 * guard flag makes InvisibleOn and InvisibleOff act only when the state actually changes. For an
 * Enemy-tagged object, InvisibleOn hides its children and base arrow; otherwise it swaps each
 * light part's material for the invisibility material. It then retags the object Invisible.
 * InvisibleOff restores the saved tag, re-enables the recorded children or puts back the saved
 * materials by index, and sends DisableActivity.
 */
using UnityEngine;
using System.Collections.Generic;

public class Invisibility_Switch_Light : MonoBehaviour {
	public bool Invisibility_Is_On = false;
	public bool NonPlayerRobot = false;
	public  Material  InvMaterial ;
	public List<GameObject> LightParts	= new List<GameObject>();
	public List<Material> LightPartsMaterial  = new List<Material>();
	/// <summary>
	/// Children hidden by the Enemy branch of InvisibleOn, which InvisibleOff re-enables.
	/// </summary>
	private List<GameObject> EnemieInvObj = new List<GameObject>();
	/// <summary>
	/// Tag the object had before becoming Invisible, so InvisibleOff can restore it.
	/// </summary>
	private string LocalTag;

	void Awake()
	{
		for(int i=0; i< LightParts.Count; i++)
		{
			if( LightParts[i] && LightParts[i].GetComponent<Renderer>() && LightParts[i].GetComponent<Renderer>().material)
			{
				LightPartsMaterial.Add ( LightParts[i].GetComponent<Renderer>().material );
			}
		}
		// Loaded from a Resources folder, replacing any value set in the inspector.
		InvMaterial = Resources.Load( "Light_Invisibility_Material" , typeof(Material)) as Material ;
		LocalTag = gameObject.tag;
	}

	public void SetInvisibility ()
	{
		if(!Invisibility_Is_On)
		{	
			// Captures the current materials before they are replaced, so InvisibleOff can restore
			// them.
			SaveDefaultMaterial();
			InvisibleOn() ;
		}
		else{
			InvisibleOff();
		}
	}

	public void InvisibleOn() 
	{
		Debug.LogWarning("Invisible "+ Invisibility_Is_On);
		// Only the first call while visible does anything; repeated calls are ignored.
		if (!Invisibility_Is_On) {
				Invisibility_Is_On = true;
				// Saved here, before the tag is changed to Invisible below.
				LocalTag = gameObject.tag;
		
				if (tag == "Enemy") 
				{
					EnemieInvObj = new List<GameObject> ();
			
					// Every child is deactivated. Only children that are active and not named
					// SpecialAbilities are recorded for reactivation, and none are recorded if
					// this object has a DisableObjectAfterTime.
					for (int i=0; i< transform.childCount; i++) {
						if (transform.GetChild (i).gameObject.activeSelf 
							&& transform.GetChild (i).name != "SpecialAbilities" 
							&& !gameObject.GetComponent<DisableObjectAfterTime> ()) {
					
							EnemieInvObj.Add (transform.GetChild (i).gameObject);
						}
						transform.GetChild (i).gameObject.SetActive (false);	
					}
					gameObject.GetComponent<PlayerScript>().BaseArrow.SetActive(false);
				} else {
						LightPartsMaterial.Clear ();
						LightPartsMaterial = new List<Material> ();
						for(int i=0; i< LightParts.Count; i++)
						{
							if( LightParts[i] && LightParts[i].GetComponent<Renderer>() && LightParts[i].GetComponent<Renderer>().material)
							{
								Material Mat = LightParts [i].GetComponent<Renderer> ().material;
								LightPartsMaterial.Add (Mat);
							}
						}
						// Unlocks the Ability-Light achievement once PlayerScript.LockedIn reaches
						// 5 or more.
						if ( gameObject.GetComponent<PlayerScript> ().LockedIn >= 5) {
							AchievementList.Achievements.UnlockAchievement ("Ability-Light");
						}
					
						for (int i=0; i< LightParts.Count; i++) {
							LightParts [i].GetComponent<Renderer> ().material = InvMaterial;
						

							// Robots not controlled by a player also get a fully transparent
							// colour, not just the invisibility material.
							if (NonPlayerRobot) {
								LightParts [i].GetComponent<Renderer> ().material.color = new Color (0,0,0,0);
							}
						}


						//Cancel Current bullet when starting to be invisible:
						if (gameObject.GetPhotonView ().isMine) 
						{
							// Only the owning Photon client blocks shooting, which cancels the
							// current bullet; CanShoot lifts the block after 0.5 seconds.
							GetComponent<PlayerScript> ().NoShootPlaceMode = true;
							Invoke ("CanShoot", 0.5f);

						}
				}
				gameObject.tag = "Invisible";
		}
	}

	void CanShoot ()
	{
		GetComponent<PlayerScript> ().NoShootPlaceMode =false;
	}

	public void InvisibleOff() {
		if (Invisibility_Is_On) 
		{
				Invisibility_Is_On = false;
				Debug.LogWarning("InvisibleOff " +LocalTag +" " + name  +" " +EnemieInvObj.Count);
		
				// Restores the tag saved when invisibility started.
				gameObject.tag = LocalTag;
		
				// The branch follows the saved tag, mirroring the choice InvisibleOn made.
				if (LocalTag == "Enemy") 
				{
			
					for (int i=0; i<EnemieInvObj.Count; i++) {
						// Children destroyed while hidden are skipped.
						if(EnemieInvObj[i] != null){
						EnemieInvObj [i].SetActive (true);
						}
					}
			
					EnemieInvObj = new List<GameObject> ();
					gameObject.GetComponent<PlayerScript>().BaseArrow.SetActive(true);
					// SendMessage calls DisableActivity on every component of this object that
					// defines it.
					gameObject.SendMessage("DisableActivity");
				}else{

					for (int i=0; i< LightParts.Count; i++) {
						// Puts back the material saved at the same index when invisibility
						// started.
						LightParts [i].GetComponent<Renderer> ().material = LightPartsMaterial [i];
					}
					gameObject.SendMessage("DisableActivity");
				}

			Debug.LogWarning("InvisibleOff End");
		}

	}
	
	public void SaveDefaultMaterial()
	{
		LightPartsMaterial.Clear ();
		for (int i=0; i< LightParts.Count; i++) {
			if( LightParts[i] && LightParts[i].GetComponent<Renderer>()  && LightParts[i].GetComponent<Renderer>().material)
			{
				LightPartsMaterial.Add ( LightParts [i].GetComponent<Renderer> ().material );
			}
		}
	}
}
