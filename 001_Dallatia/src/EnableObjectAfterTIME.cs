/*
 * Hides a set of objects from Start on. EnableAll shows them locally and, through an RPC, on every
 * other client, while Disableobs hides them only on this client.
 */
using UnityEngine;

public class EnableObjectAfterTIME : Photon.MonoBehaviour 
{
    public GameObject[] Obs;
	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < Obs.Length; i++)
        {
            Obs[i].SetActive(false);
        }
	}

    void EnableAll()
    {
        for (int i = 0; i < Obs.Length; i++)
        {
            Obs[i].SetActive(true);
        }

        photonView.RPC("EnableAllNet",PhotonTargets.Others);
    }








    [PunRPC]
    void EnableAllNet()
    {
        for (int i = 0; i < Obs.Length; i++)
        {
            Obs[i].SetActive(true);
        }
    }
    public void Disableobs()
    {
        for (int i = 0; i < Obs.Length; i++)
        {
            Obs[i].SetActive(false);
        }
    }
}
