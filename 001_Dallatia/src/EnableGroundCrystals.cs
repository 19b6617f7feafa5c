/*
 * Shows a set of crystal animators by setting their "EnableParts" bool through an RPC to all
 * clients. With AutoStart the reveal happens in Awake and the collider is turned off. Otherwise
 * the master client rolls for it the first time a player enters the trigger. Started stops any
 * further rolls.
 */
using UnityEngine;

public class EnableGroundCrystals : Photon.MonoBehaviour
{
	public Animator[] Crystals;

	private int CurrentCall;

	public GameObject ParentObj;

	public bool AutoStart;

	public bool Started;

	public bool BossSpawning;

	public void Awake()
	{
		if (ParentObj != null)
		{
			Animator[] componentsInChildren = ParentObj.GetComponentsInChildren<Animator>();
			Crystals = componentsInChildren;
		}
		else
		{
			Animator[] componentsInChildren2 = GetComponentsInChildren<Animator>();
			Crystals = componentsInChildren2;
		}
		if (AutoStart)
		{
			base.photonView.RPC("CallShow", PhotonTargets.All);
			if (GetComponent<Collider>())
			{
				GetComponent<Collider>().enabled = false;
			}
			if (!BossSpawning)
			{
				return;
			}
			// With BossSpawning, only the master client passes each crystal to
			// Exit.MyExit.AddSummonings.
			if (PhotonNetwork.isMasterClient)
			{
				for (int i = 0; i < Crystals.Length; i++)
				{
					Exit.MyExit.AddSummonings(Crystals[i].gameObject);
				}
			}
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Collider>().tag == "Player" && !Started && PhotonNetwork.isMasterClient)
		{
			// The integer Range excludes its maximum, so num is 0 to 100, and 31 of those 101
			// values pass. A failed roll still sets Started, so the trigger never rolls again.
			int num = Random.Range(0, 101);
			if (num >= 70)
			{
				base.photonView.RPC("CallShow", PhotonTargets.All);
				GetComponent<Collider>().enabled = false;
			}
			else
			{
				Started = true;
			}
		}
	}

	[PunRPC]
	public void CallShow()
	{
		for (int i = 0; i < Crystals.Length; i++)
		{
			Crystals[i].SetBool("EnableParts", true);
		}
		Started = true;
	}
}
