/*
 * Fills one room-list entry's UI from room data and keeps the room name for joining.
 * AssignRoomInfos sets the join button, owner, level, player count, difficulty pips, and mode
 * label and icon. JoinRoom then uses the stored name to show loading, join through Photon and flag
 * the PlayMenuMap, so AssignRoomInfos must run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game;


public class MissionRoom : MonoBehaviour {

    public UnityEngine.UI.Text Mode;
    public UnityEngine.UI.Text Members;
    public UnityEngine.UI.Text Difficulty;
    public UnityEngine.UI.Text BaseLvl;
    public UnityEngine.UI.Text Owner;
    public UnityEngine.UI.Image[] Difficulties;

    public UnityEngine.UI.Button JoinButton;
    public UnityEngine.UI.Image ModeIcon;

	public string  RoomName;
    public string[] DifficultiesText;
    public Color[] DifficultiesColor;

    public void AssignRoomInfos(string TheRoomName, int TheDifficulty, string OwnerLvl, int curPlayers, int maxPlayers, bool isOpen, string TheMode, string OwnerName)
    {

        // The join button shows only when the room has space and is open; solo rooms hide it again
        // further down, whatever this decides.
        if (curPlayers >= maxPlayers)
        {
            JoinButton.interactable = false;
            JoinButton.enabled = false;
            JoinButton.gameObject.SetActive(false);
        }
        else
        {
            JoinButton.interactable = isOpen;
            JoinButton.enabled = isOpen;
            JoinButton.gameObject.SetActive(isOpen);
        }
        Owner.text = OwnerName;
        RoomName = TheRoomName;
        // TheDifficulty is 1-based: with 3 and five pips, pips 0 to 2 take DifficultiesColor[2]
        // and pips 3 and 4 turn grey; values below 1 or past the arrays' lengths throw.
        for (int i = 0; i < TheDifficulty; i++)
            Difficulties[i].color = DifficultiesColor[TheDifficulty - 1];
        for (int i = TheDifficulty; i < Difficulties.Length; i++)
            Difficulties[i].color = Color.grey;

        BaseLvl.text = OwnerLvl;
        if (maxPlayers == 1)
        {
            JoinButton.interactable = false;
            JoinButton.enabled = false;
            JoinButton.gameObject.SetActive(false);

            Members.text = "SOLO";
        }
        else
            Members.text = curPlayers + "/" + maxPlayers;


        Difficulty.text = DifficultiesText[TheDifficulty - 1];
        Difficulty.color = DifficultiesColor[TheDifficulty - 1];
        // Mode "-1" is PVP: the difficulty label becomes team sizes from integer halves of
        // maxPlayers, so 6 gives "3 VS 3" and 5 gives "2 VS 2", and the pips are hidden.
        if (TheMode == "-1")
        {
            ModeIcon.sprite = UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().PVPArea;
            Mode.text = "PVP";
            Difficulty.text = (maxPlayers / 2) + " VS " + (maxPlayers / 2);
            Difficulty.color = Color.white;

            for (int i = 0; i < Difficulties.Length; i++)
                Difficulties[i].enabled = false;
        }
        else if (TheMode == "S")
        {
            ModeIcon.sprite = UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().SurvivalArea;
            Mode.text = "SURVIVE";

        }
        else if (TheMode == "8")
        {
            ModeIcon.sprite = UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().DefendArea;
            Mode.text = "DEFENSE";
        }
        else if (TheMode != "8")
        {
            ModeIcon.sprite = UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().DungeonAreaIcon;
            Mode.text = "MISSION";
        }
    

    }
   

    void JoinRoom()
    {
        Loading.LoadingScreen.StartLoading();
        PhotonNetwork.JoinRoom(RoomName);

        if(UI_NEW_CONTROLLER.MyUI)
            UI_NEW_CONTROLLER.MyUI.gameObject.GetComponent<PlayMenuMap>().isLoading = true;

    }
}
