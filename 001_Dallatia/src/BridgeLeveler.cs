/*
 * Runs a pressable bridge switch. Trigger events keep a list of player objects standing in the
 * zone and show or hide their react button. Each frame Update asks every listed player's
 * PlayerScript whether the action was pressed. The first press disables the trigger, sends a
 * buffered RPC so other clients run CompleteIt, and tweens BridgeActive and Rotator over 9.149
 * seconds. When the bridge tween ends, CompleteAnimation shakes nearby cameras, shows the
 * particles and removes this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class BridgeLeveler : Photon.MonoBehaviour 
{
	public GameObject BridgeActive;
	public bool PlayerIsIn;
	public bool Pressed;
	public GameObject Particles;
	public GameObject Rotator;

	public List<GameObject> PlayersIn = new List<GameObject>();

	void OnTriggerEnter (Collider other)
	{
		// If the parent has its own collider, that collider is used instead. A player's child
		// colliders then resolve to the player root, so the tag check and the list entries refer
		// to the same object.
		if(other.transform.parent != null && other.transform.parent.GetComponent<Collider>() != null)
		{
			other = other.transform.parent.GetComponent<Collider>();
		}
		if(other.tag == "Player")
		{
			// The Contains check means a player whose colliders enter several times is listed and
			// sent the enable message only once.
			if(PlayersIn.Contains(other.gameObject) == false)
			{
				other.SendMessage("EnableReactButton", SendMessageOptions.RequireReceiver);
				PlayersIn.Add(other.gameObject);
				PlayerIsIn = true;
			}
		}
	}

	void OnTriggerExit (Collider other)
	{
		if(other.transform.parent != null && other.transform.parent.GetComponent<Collider>() != null)
		{
			other = other.transform.parent.GetComponent<Collider>();
		}
		if(other.tag == "Player")
		{
			if(PlayersIn.Contains(other.gameObject))
			{
				PlayersIn.Remove(other.gameObject);
				other.SendMessage("DisableReactButton", SendMessageOptions.RequireReceiver);
				// PlayerIsIn stays true while anyone is listed, and Update only polls while it is
				// true.
				if(PlayersIn.Count == 0)
				{
					PlayerIsIn = false;
				}
			}
		}
	}

	void Update ()
	{
		if(PlayerIsIn)
		{
			for(int i = 0; i < PlayersIn.Count; i++)
			{
				if(PlayersIn[i] != null)
				{
					if(PlayersIn[i].GetComponent<PlayerScript>())
					{
						if(PlayersIn[i].GetComponent<PlayerScript>().PressAction())
						{
							Pressed = true;

							// OthersBuffered sends the RPC to other clients, and Photon stores it
							// for clients that join later, so they also run CompleteIt.
							photonView.RPC("CompleteAnimationAtNet", PhotonTargets.OthersBuffered);
							// With the trigger off, no further enter or exit events arrive, so no
							// more players can join the list.
							GetComponent<Collider>().enabled = false;
							PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.RequireReceiver);

							GetComponent<AudioSource>().Play();
							// The bridge tween calls CompleteAnimation on this GameObject when it
							// finishes. The Rotator tween runs for the same time without a
							// callback.
							iTween.RotateTo(BridgeActive,iTween.Hash("x",0,"time" , 9.149f, "easetype" , iTween.EaseType.easeInOutCubic , "oncomplete" , "CompleteAnimation" , "oncompletetarget" , gameObject)
							);
							iTween.RotateTo(Rotator,iTween.Hash("x",720,"time" , 9.149f, "easetype" , iTween.EaseType.easeInOutCubic)
							);
						}
						// Any listed player farther than 5 units from this switch is dropped and
						// loses the button, even without an exit event.
						float Distance = Vector3.Distance(transform.position, PlayersIn[i].transform.position);
						if(Distance > 5)
						{
							PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.RequireReceiver);
							PlayersIn.RemoveAt(i);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Remote entry point for the RPC sent from Update or CallRotation. It replays the
	/// finished-press state locally.
	/// </summary>
	[PunRPC]
	void CompleteAnimationAtNet ()
	{
		CompleteIt ();
	}

	#region For Others
	/// <summary>
	/// Starts the same RPC, sound and tweens as a press in Update, but leaves Pressed and the
	/// trigger collider as they are.
	/// </summary>
	public void CallRotation ()
	{
		photonView.RPC("CompleteAnimationAtNet", PhotonTargets.OthersBuffered);
		GetComponent<AudioSource>().Play();
		iTween.RotateTo(BridgeActive,iTween.Hash("x",0,"time" , 9.149f, "easetype" , iTween.EaseType.easeInOutCubic , "oncomplete" , "CompleteAnimation" , "oncompletetarget" , gameObject)
		);
		iTween.RotateTo(Rotator,iTween.Hash("x",720,"time" , 9.149f, "easetype" , iTween.EaseType.easeInOutCubic)
		);
	}

	public void CompleteIt ()
	{
		// Entries are null-checked here, so a destroyed player still in the list is skipped.
		for(int i = 0; i < PlayersIn.Count; i++)
		{
			if(PlayersIn[i] != null && PlayersIn[i].GetComponent<PlayerScript>())
				PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.RequireReceiver);
		}

		// The trigger is disabled here as well, so remote copies stop tracking players just as the
		// pressing client does.
		GetComponent<Collider>().enabled = false;
		GetComponent<AudioSource>().Play();
		iTween.RotateTo(BridgeActive,iTween.Hash("x",0,"time" , 9.149f, "easetype" , iTween.EaseType.easeInOutCubic , "oncomplete" , "CompleteAnimation" , "oncompletetarget" , gameObject)
		);
		iTween.RotateTo(Rotator,iTween.Hash("x",720,"time" , 9.149f, "easetype" , iTween.EaseType.easeInOutCubic)
		);
	}

	/// <summary>
	/// The tween callback shakes the camera under each of the two named holders, but only when that
	/// holder is within 20 units.
	/// </summary>
	public void CompleteAnimation ()
	{
		if(GameObject.Find("Main Camera Holder"))
		{
			if(Vector3.Distance(GameObject.Find("Main Camera Holder").transform.position, transform.position) < 20)
			{
				GameObject.Find("Main Camera Holder").transform.FindChild("Main Camera").SendMessage("doShake", SendMessageOptions.RequireReceiver);
			}
		}
		if(GameObject.Find("Main Camera Holder 1"))
		{
			if(Vector3.Distance(GameObject.Find("Main Camera Holder 1").transform.position, transform.position) < 20)
			{
				GameObject.Find("Main Camera Holder 1").transform.FindChild("Main Camera").SendMessage("doShake", SendMessageOptions.RequireReceiver);
			}
		}
		if(Particles)
		Particles.SetActive(true);
		// Only this component is destroyed, so the bridge object stays in its final pose and
		// Update no longer runs.
		Destroy(this);
	}
	#endregion For Others
}
