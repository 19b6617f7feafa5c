/*
 * Keeps trap parts moving in step over Photon. The owning client plays the object's Animation
 * after a random delay of up to one second and streams each part's local pose, while other clients
 * ease their copies toward the last values received.
 */
using UnityEngine;
using System.Collections;

public class RandomSpeed : Photon.MonoBehaviour {
	
    public GameObject[] trapPart;
	Vector3[] curPositions;
    Quaternion[] curRotations;

    void Awake()
    {
        // A PhotonView added at runtime is set to reliable delta-compressed updates with this
        // component observed, so OnPhotonSerializeView gets called.
        if (!gameObject.GetComponent<PhotonView>())
        {
            gameObject.AddComponent<PhotonView>();
            photonView.synchronization = ViewSynchronization.ReliableDeltaCompressed;
            photonView.observed = GetComponent<RandomSpeed>();
        }

        if (photonView.isMine)
        {
            StartCoroutine("DelayedStart");
        }
		
		curPositions =new Vector3[trapPart.Length];
    	curRotations =new Quaternion[trapPart.Length];
	
    }
	void OnMasterClientSwitched(PhotonPlayer player) {
		if(player.isLocal) {
			GetComponent<Animation>().Play();
		}
	}
	
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
			
		// Each part writes position then rotation and the reader takes them in that order, so both
		// sides need the same trapPart count and order.
		for(int i=0;i<trapPart.Length;i++)
			{
        stream.SendNext(trapPart[i].transform.localPosition);
		 stream.SendNext(trapPart[i].transform.localRotation);
			}
        }
        else
        {
			for(int ii=0;ii<trapPart.Length;ii++)
			{
        curPositions[ii] = (Vector3)stream.ReceiveNext();
                     	curRotations[ii] = (Quaternion)stream.ReceiveNext();
			}
        }
    }

  
	void Update ()
	{
	       if (!photonView.isMine)
        {
			for(int ii=0;ii<curPositions.Length;ii++)
			{
				// Closes a deltaTime*8 fraction of the remaining gap each frame, about 0.13 at 60
				// fps.
				trapPart[ii].transform.localPosition = Vector3.Lerp(trapPart[ii].transform.localPosition, curPositions[ii], Time.deltaTime *8f);
		
			}
			
			for(int i=0;i<curRotations.Length;i++)
			{
				trapPart[i].transform.localRotation = Quaternion.Lerp(trapPart[i].transform.localRotation, curRotations[i], Time.deltaTime *8f);
			}
			
        }
	
	
	
	
	}
	
	void CallDelay ()
    {
        StartCoroutine("DelayedStart");
    }
    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1f));

        if (photonView.isMine)
        {
            GetComponent<Animation>().Play();
        }
    }
}
