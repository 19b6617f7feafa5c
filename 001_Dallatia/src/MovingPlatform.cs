/*
 * Moves a platform between pointA and pointB with iTween on the master client and mirrors its
 * position to other clients, which smooth toward the last received position each frame. Start
 * waits for a PhotonView ID, places the platform at its chosen start point and, for
 * Auto_Moving_Loop, starts a ping-pong tween; OnMasterClientSwitched starts the same tween on a
 * client that becomes master. Players touching the trigger are reparented under newParent so they
 * ride along, and are retagged while on it.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : Photon.MonoBehaviour
{

    /// <summary>
    /// Only Auto_Moving_Loop starts on its own; the leveler modes depend on the public LevelerOnce
    /// or LevelerLoop being called.
    /// </summary>
    public enum PlatformMode
    { Auto_Moving_Loop, Leveler_Enable_Once, Leveler_Enable_Loop }
    public PlatformMode PlatformChoise = PlatformMode.Auto_Moving_Loop;

    public enum PlatformStartedPosition
    { _PointA, _PointB }
    public PlatformStartedPosition PlatformPosChoise = PlatformStartedPosition._PointA;

    /// <summary>
    /// Smooth uses a cubic ease that always heads to pointB first; Linear heads to whichever point
    /// the platform did not start at.
    /// </summary>
    public enum PlatformEasyTypeLoop
    { Linear, Smooth }
    public PlatformEasyTypeLoop PlatformChoiseEasy = PlatformEasyTypeLoop.Linear;

    public GameObject pointA;
    public GameObject pointB;

    /// <summary>
    /// Seconds for one leg of the tween, and also the divisor of the client-side lerp rate, so it
    /// must be nonzero.
    /// </summary>
    public float TimeAnim;

    /// <summary>
    /// On non-master clients, the latest position received from the master, which Update lerps
    /// toward.
    /// </summary>
    public Vector3 curPosition;

    /// <summary>
    /// Selects the tag players get on entry: Player when true, OnCutscene when false.
    /// </summary>
    public bool Horizontal;

    /// <summary>
    /// Parent that riding players are moved under; Update pins the local Y of its PlayerScript
    /// children to 0.
    /// </summary>
    public Transform newParent;

    /////////////////////////////////////////// ELEVATOR NETWORKING ///////////////////////////////////////////

    void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {

        // Repeats Start's master-only setup so the platform keeps moving when mastership passes to
        // this client; Linear mode starting at _PointB snaps to pointB before tweening back toward
        // pointA.
        if (newMasterClient.isLocal)
        {

            gameObject.tag = "Floor";

            // Auto Moving Elevator
            if (PlatformChoise.ToString() == "Auto_Moving_Loop")
            {
                if (PlatformChoiseEasy.ToString() == "Smooth")
                {
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", pointB.transform.position, "time", TimeAnim, "easetype", iTween.EaseType.easeInOutCubic, "loopType", "pingPong", "delay", 1));
                }

                if (PlatformChoiseEasy.ToString() == "Linear")
                {
                    if (PlatformPosChoise.ToString() == "_PointB")     // Change starting position
                    {
                        this.transform.position = pointB.transform.position;
                    }

                    iTween.MoveTo(this.gameObject, iTween.Hash("position", (PlatformPosChoise.ToString() == "_PointB" ? pointA : pointB).transform.position, "time", TimeAnim, "easetype", iTween.EaseType.linear, "loopType", "pingPong", "delay", 1));
                }
            }
        }
    }

    /// <summary>
    /// Polls every 0.1 s until Photon assigns a view ID, so naming and the master check run on a
    /// networked object.
    /// </summary>
    IEnumerator Start(){

        do
        {
            yield return new WaitForSeconds(0.1f);

        } while (photonView.viewID == 0);

        if (PlatformPosChoise.ToString() == "_PointA")     // Change starting position
        {
            this.transform.position = pointA.transform.position;
        }

        if (PlatformPosChoise.ToString() == "_PointB")     // Change starting position
        {
            this.transform.position = pointB.transform.position;
        }

        // Seeds the lerp target with the start position so non-master clients stay put until the
        // first update arrives.
        curPosition = this.transform.position;

        yield return new WaitForSeconds(0.5f);

        // The name is made unique per parent, so a parent named Hall gives ElevatorHall; the
        // platform must have a parent.
        transform.name = "Elevator" + transform.parent.name;

        if (PhotonNetwork.isMasterClient)
        {



            gameObject.tag = "Floor";

            // Auto Moving Elevator
            if (PlatformChoise.ToString() == "Auto_Moving_Loop")
            {
                if (PlatformChoiseEasy.ToString() == "Smooth")
                {
                    // The smooth tween ignores the chosen start point and always travels toward
                    // pointB, after a one-second delay, ping-ponging.
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", pointB.transform.position, "time", TimeAnim, "easetype", iTween.EaseType.easeInOutCubic, "loopType", "pingPong", "delay", 1));
                }

                if (PlatformChoiseEasy.ToString() == "Linear")
                {
                    if (PlatformPosChoise.ToString() == "_PointB")     // Change starting position
                    {
                        this.transform.position = pointB.transform.position;
                    }

                    iTween.MoveTo(this.gameObject, iTween.Hash("position", (PlatformPosChoise.ToString() == "_PointB" ? pointA : pointB).transform.position, "time", TimeAnim, "easetype", iTween.EaseType.linear, "loopType", "pingPong", "delay", 1));
                }
            }

        }

    }

    /// <summary>
    /// The master writes its current position; the others store it in curPosition instead of
    /// jumping to it.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(this.transform.position);
        }
        else if (stream.isReading)
        {
            // curPosition must equal the received data from other players
            curPosition = (Vector3)stream.ReceiveNext();
        }
    }

    // Lerp from curPosition to the new pos the new pos is basically the other players pos that updates 
    void Update()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            // The lerp factor is deltaTime times the point distance over TimeAnim, so points 10
            // apart, TimeAnim 5 and 0.02 s frames close 0.04 of the gap each frame.
            transform.position = Vector3.Lerp(transform.position, curPosition, Time.deltaTime * Vector3.Distance(pointA.transform.position, pointB.transform.position) / TimeAnim);
        }

        // Runs on every client, keeping riding players level by zeroing their local Y; only
        // children with a PlayerScript are touched.
        for (int a = 0; a < newParent.childCount; a++)
        {
            if (newParent.GetChild(a).GetComponent<PlayerScript>())
            {
                newParent.GetChild(a).transform.localPosition = new Vector3(newParent.GetChild(a).transform.localPosition.x, 0, newParent.GetChild(a).transform.localPosition.z);
            }
        }
    }

    /////////////////////////////////////////// ELEVATOR NETWORKING ///////////////////////////////////////////

    public void LevelerOnce(){

        // One eased trip to pointB, with no loop.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", pointB.transform.position, "time", TimeAnim, "easetype", iTween.EaseType.easeInOutCubic));

    }

    public void LevelerLoop(){

        // Ping-pongs between the current position and pointB after a two-second delay.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", pointB.transform.position, "time", TimeAnim, "easetype", iTween.EaseType.easeInOutCubic, "loopType", "pingPong", "delay", 2));
    }


    public void OnTriggerEnter(Collider other)
    {

        if (other.GetComponent<PlayerScript>())
        {
            if (Horizontal)
            {
                other.GetComponent<PlayerScript>().SendMessage("ChangeTag", "Player");             // If moving on Cutscene tag (because cutscene means: immortal) Then player won't take dmg
            }
            else
            {
                other.GetComponent<PlayerScript>().SendMessage("ChangeTag", "OnCutscene");     
            }

            // Reparenting makes the player move with the platform; OnTriggerExit clears the parent
            // back to the scene root.
            other.transform.parent = newParent;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<PlayerScript>())
        {
            // Leaving always restores the Player tag, whichever tag Horizontal chose on entry.
            other.GetComponent<PlayerScript>().SendMessage("ChangeTag", "Player");

            other.transform.parent = null;
        }
    }

}
