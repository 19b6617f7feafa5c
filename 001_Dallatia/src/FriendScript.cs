/*
 * Removes a friend: notifies the socket manager, drops the name from the local friend list and
 * destroys this row.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScript : MonoBehaviour {

    public Text FriendName;

	void DeletePlayer()
    {
        SocketManagerV2.ZENRELORSockets.SendMessage("RemoveFriend", FriendName.text);

        if (CharacterData.Data.chara.FriendsNicknames.Contains(FriendName.text))
        {
            CharacterData.Data.chara.FriendsNicknames.Remove(FriendName.text);
        }
        Destroy(gameObject);
    }
}
