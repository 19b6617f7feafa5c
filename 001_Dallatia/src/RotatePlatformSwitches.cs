/*
 * Turns a child platform in quarter turns around z when a player standing in this trigger presses
 * the action button, and mirrors each turn to other clients through buffered RPCs. Entering or
 * leaving enables or disables a player's react button. At start the master adds a random 1 to 4
 * quarter turns, e.g. 3 gives 270 degrees. Update drops destroyed entries and players more than 5
 * units from the switch.
 */
using UnityEngine;
using System.Collections.Generic;


public class RotatePlatformSwitches : Photon.MonoBehaviour
{

    public bool PlayerIsIn;
    public GameObject ChiledPlatform;
    public List<GameObject> PlayersIn = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "Place")
            return;


        // A child collider is swapped for its parent's, so a player built from several colliders
        // is counted as one object.
        if (other.transform.parent != null && other.transform.parent.GetComponent<Collider>() != null)
            other = other.transform.parent.GetComponent<Collider>();

        if (other.tag == "Player" && !PlayersIn.Contains(other.gameObject))
        {

            PlayersIn.Add(other.gameObject);
            other.SendMessage("EnableReactButton", SendMessageOptions.DontRequireReceiver);
            PlayerIsIn = true;
        }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.parent != null && other.transform.parent.GetComponent<Collider>() != null)
            other = other.transform.parent.GetComponent<Collider>();

        if (PlayersIn.Contains(other.gameObject))
        {

            other.SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);

            PlayersIn.Remove(other.gameObject);
            // PlayerIsIn is cleared only here, when the last listed player leaves; Update skips
            // its work while it is false.
            if (PlayersIn.Count == 0)
            {
                PlayerIsIn = false;
            }
        }
    }

    /// <summary>
    /// ChiledPlatform must be set before Start or any press, since both tween it.
    /// </summary>
    void AssignChiledPlatform(GameObject value)
    {
        ChiledPlatform = value;

    }

    void Start()
    {
        // Only the master with a real view id picks the start turn; OthersBuffered also delivers
        // it to clients who join later.
        if (PhotonNetwork.isMasterClient && photonView.viewID != -1 && photonView.viewID != 0)
        {
            int RandomRot = UnityEngine.Random.Range(1, 5);

            iTween.RotateAdd(ChiledPlatform, iTween.Hash("z", RandomRot * 90, "time", 3, "easetype", iTween.EaseType.easeInOutCubic));
            photonView.RPC("StartRoatating", PhotonTargets.OthersBuffered, RandomRot);
        }
    }

    [PunRPC]
    void StartRoatating(int RandomR)
    {
        iTween.RotateAdd(ChiledPlatform, iTween.Hash("z", RandomR * 90, "time", 3, "easetype", iTween.EaseType.easeInOutCubic));
    }
    // Update is called once per frame
    void Update()
    {
        if (PlayerIsIn)
        {
            for (int i = 0; i < PlayersIn.Count; i++)
            {

                if (PlayersIn[i] && PlayersIn[i].GetComponent<PlayerScript>() && PlayersIn[i].GetComponent<PlayerScript>().PressAction())
                {
                    // A running iTween component on ChiledPlatform, where the tween runs, blocks
                    // new turns.
                    if (!ChiledPlatform.GetComponent<iTween>())
                    {

                        iTween.RotateAdd(ChiledPlatform, iTween.Hash("z", 90, "time", 3, "easetype", iTween.EaseType.easeInOutCubic));
                        // Buffered, so players who join later also get the turns made by players.
                        photonView.RPC("StartRoatating", PhotonTargets.OthersBuffered, 1);


                    }

                }


                // Destroyed players are removed, and i is stepped back so the next entry is not
                // skipped.
                if (!PlayersIn[i])
                {
                    PlayersIn.RemoveAt(i);
                    i--;
                    continue;
                }

                float DistanceBetween2 = Vector3.Distance(transform.position, PlayersIn[i].transform.position);
                if (DistanceBetween2 > 5)
                {
                    PlayersIn[i].SendMessage("DisableReactButton", SendMessageOptions.DontRequireReceiver);
                    PlayersIn.RemoveAt(i);
                }

            }
        }


    }
}
