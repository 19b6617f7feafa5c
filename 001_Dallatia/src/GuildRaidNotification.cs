/*
 * Shows a chat notice for a guild coop room. AssignNotificationText stores the room name, writes
 * the message and adds this object to the chat's MessagesInfo list. Each frame, LateUpdate looks
 * the room up in Photon's room list, keeping Join enabled only while the room is open and not
 * full. It destroys the notice when the room belongs to another guild or has been missing for 10
 * frames in a row. JoinRoom repeats those checks on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildRaidNotification : MonoBehaviour {

    //Info sent from server.
    public Button JoinButton;
    /// <summary>
    /// This value is compared against Photon room names, so it must equal the room's exact name.
    /// </summary>
    public string ThisAreaName;
    public Text NotificationText;
    public ChatController Chat;
    bool Found;
    /// <summary>
    /// This counts consecutive frames without the room. Nine misses followed by a hit reset the
    /// count to 0.
    /// </summary>
    int TimesNotFound;

    //Used to assign this script the text we will split the info into.
    public void AssignNotificationText(string AreaName, string Raider)
    {
        ThisAreaName = AreaName;
        NotificationText.text = "<color=yellow> (System) : </color><color=white>" + Raider + " started a guild coop game on " + AreaName + "</color>";
        Chat.MessagesInfo.Add(this.gameObject);
    }
	
	// Update is called once per frame
	void LateUpdate () {
        Found = false;
        foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
        {
            if (roomInfo.name == ThisAreaName)
            {
                Found = true;
                // A full or closed room makes Join non-interactable.
                if (roomInfo.playerCount == roomInfo.maxPlayers || roomInfo.open == false)
                {
                    JoinButton.interactable = false;
                }
                else
                {
                    JoinButton.interactable = true;
                }
                // The notice is removed when the room's GuildName property differs from the
                // player's guild.
                if (roomInfo.customProperties["GuildName"].ToString() != CharacterData.Data.chara.GuildName)
                {
                    Destroy(this.gameObject);
                }
                break;
            }
        }
        if (Found == false)
        {
            JoinButton.interactable = false;
            TimesNotFound++;
            // The notice destroys itself on the tenth consecutive miss.
            if (TimesNotFound == 10)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            TimesNotFound = 0;
        }
	}

    //Used to join the guild's room we are in.
    public void JoinRoom()
    {
        if (UI_NEW_CONTROLLER.MyUI)
        {
            // isLoading blocks a second join while one is in progress. Each path that does not
            // call PhotonNetwork.JoinRoom sets it back to false.
            if (UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().isLoading) {
                return;
            }
            UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().isLoading = true;
        }
        // This local Found shadows the field, so clicking does not change LateUpdate's state.
        bool Found = false;
        foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
        {
            if (roomInfo.name == ThisAreaName)
            {
                Found = true;
                if (roomInfo.playerCount == roomInfo.maxPlayers || roomInfo.open == false)
                {
                    JoinButton.interactable = false;
                    UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().isLoading = false;
                }
                else
                {
                    // This is the only join request. isLoading stays true after it unless the
                    // guild check below fails.
                    PhotonNetwork.JoinRoom(roomInfo.name);
                }
                // The guild check runs even after JoinRoom was called; on a mismatch it clears
                // isLoading and removes the notice.
                if (roomInfo.customProperties["GuildName"].ToString() != CharacterData.Data.chara.GuildName)
                {
                    UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().isLoading = false;
                    Destroy(this.gameObject);
                }
                break;
            }
        }
        if (Found == false)
        {
            if (UI_NEW_CONTROLLER.MyUI)
            {
                UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().isLoading = false;
            }
            Destroy(this.gameObject);
        }
    }
}
