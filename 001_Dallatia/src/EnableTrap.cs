/*
 * Only the master client starts a networked trap's animation and sound.
 */
using UnityEngine;

public class EnableTrap : Photon.MonoBehaviour
{
	private void Start()
	{
		if (base.photonView.viewID != 0 && PhotonNetwork.isMasterClient)
		{
			base.GetComponent<Animator>().SetBool("Start", true);
			if ((bool)base.GetComponent<AudioSource>())
			{
				base.GetComponent<AudioSource>().Play();
			}
		}
	}
}
