/*
 * Accepts or rejects a pending friend request. The object's name is the requester, and it is
 * removed from the UI and sent to the socket manager before the row is destroyed.
 */
using UnityEngine;

public class FriendRequest : MonoBehaviour {

    void AcceptRequest()
    {
        if (UI_NEW_CONTROLLER.MyUI)
        {
            UI_NEW_CONTROLLER.MyUI.SendMessage("RemoveReq",name);
        }

        SocketManagerV2.ZENRELORSockets.SendMessage("AcceptFriendReq", name);
        Destroy(gameObject);
    }

    void RejectRequest()
    {

        if (UI_NEW_CONTROLLER.MyUI)
        {
            UI_NEW_CONTROLLER.MyUI.SendMessage("RemoveReq", name);
        }
        SocketManagerV2.ZENRELORSockets.SendMessage("RejFriendReq", name);
        Destroy(gameObject);
    }
}
