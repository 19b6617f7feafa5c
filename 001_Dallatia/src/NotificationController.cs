/*
 * Queues text notifications and plays them one at a time on a TextFx label, with the master client
 * also sending each one to every player's chat.
 */
using UnityEngine;
using TextFx;
using System.Collections.Generic;

public class NotificationController : MonoBehaviour {

    public  TextFx.TextFxUGUI NotificationTextFx;
    public List<string> Notificationtexts = new List<string>();
    // Use this for initialization
    void Start () {

      NotificationTextFx.text = "Test";
    }
	
    public void ShowNotification(string notification)
    {
        Notificationtexts.Add(notification);
        NotificationInGameShow();
    }

    public void NotificationInGameShow()
    {

        if (Notificationtexts.Count > 0)
        {
            NotificationTextFx.text = Notificationtexts[0];
            if(PhotonNetwork.isMasterClient)
                RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> " + Notificationtexts[0] + " </color>");
            NotificationTextFx.AnimationManager.PlayAnimation(0f, 0);
            Notificationtexts.RemoveAt(0);
     
            // Rechecks after three seconds, so queued messages appear at that interval until the
            // list is empty.
            Invoke("NotificationInGameShow", 3f);

        }
   
    }
}
