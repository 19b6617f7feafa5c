using UnityEngine;

/// <summary> it will disable the object after a time has passed
/// it can also send messages to a receiver object if one is set
/// 
/// </summary>
public class DisableObjectAfterTime : MonoBehaviour {

    public GameObject MessageReciever;
    public float TimeOfAbility = 3;
    public string MessageOnEnable;
    public string MessageOnDisable;

    void OnEnable()
    {
        // The timer restarts on every enable, so the object always stays active for TimeOfAbility
        // seconds after each enable.
        Invoke("DisableIt", TimeOfAbility);

        if (MessageReciever)
        {
            // DontRequireReceiver means a missing handler or unmatched message name is ignored
            // rather than logged as an error.
            MessageReciever.SendMessage(MessageOnEnable, SendMessageOptions.DontRequireReceiver);
        }
    }


    void DisableIt()
    {
        if (MessageReciever)
        {
            MessageReciever.SendMessage(MessageOnDisable, SendMessageOptions.DontRequireReceiver);
        }
        // Deactivating last lets the receiver react while this object is still active.
        this.gameObject.SetActive(false);
    }


}
