/*
 * A networked mine: its owner makes the collider a trigger after AnimationTime seconds. Any
 * entering collider, or only one tagged TriggerTag when that is set, clears the trigger, spawns
 * the named explosion for all clients and asks the owner to destroy the mine.
 */
using UnityEngine;

public class TriggerExplosion : Photon.MonoBehaviour
{
	public string ExplosionName;
	public float AnimationTime = 3f;
	public string TriggerTag = string.Empty;

	void Start()
	{
		if (photonView.isMine)
		{
			Invoke("EnableMine", AnimationTime);
		}
	}

	void EnableMine()
	{
		GetComponent<Collider>().isTrigger = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if (TriggerTag != string.Empty)
		{
			if (other.tag == TriggerTag)
			{
				Explode();
			}
		}
		else
		{
			Explode();
		}
	}

	void Explode()
	{
		GetComponent<Collider>().isTrigger = false;
		PhotonNetwork.Instantiate(ExplosionName, transform.position, Quaternion.identity, 0);
		photonView.RPC("DestroyIt", photonView.owner, new object[0]);
	}

	[PunRPC]
	void DestroyIt()
	{
		PhotonNetwork.Destroy(gameObject);
	}
}
