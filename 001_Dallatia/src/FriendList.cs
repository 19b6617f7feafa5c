/*
 * Shows a full-screen Photon friend list window, toggled with N while in the lobby and outside a
 * room. Start joins the lobby if needed. OnJoinedLobby, Update and the Find Friends button all
 * query Photon with the character's stored friend nicknames. Each listed friend who is in a room
 * gets a join button for that room.
 */
using UnityEngine;

public class FriendList : Photon.MonoBehaviour {

	CharacterData PlayerData;
	Rect GuiRect;
	bool Checking;	

	/// <summary>
	/// Screen size is read when the field initialises, so the window keeps that size after later
	/// resolution changes.
	/// </summary>
	public Rect windowRect = new Rect(0, 0, Screen.width, Screen.height);
	void Start () {

		PlayerData = CharacterData.Data;
		if (!PhotonNetwork.insideLobby) {
			PhotonNetwork.JoinLobby();
		}
	}

	void Update () {

		if (!PhotonNetwork.insideLobby) {
			return;
		}
		if (PhotonNetwork.room != null) {
			return;
		}			

		if (Input.GetKeyDown(KeyCode.N)){
			Checking = !Checking;
		}
		
		// FriendsListAge is in milliseconds, so while in the lobby this refreshes about every ten
		// seconds, and only if there are nicknames.
		if (PhotonNetwork.FriendsListAge > 10000 && PlayerData.chara.FriendsNicknames.Count > 0)
		{
			PhotonNetwork.FindFriends(PlayerData.chara.FriendsNicknames.ToArray());
		}
	}
	
	public void OnJoinedLobby() {
		
		string[] FriendAr = PlayerData.chara.FriendsNicknames.ToArray();
		if (PlayerData.chara.FriendsNicknames.Count > 0)
		{
			PhotonNetwork.FindFriends(FriendAr);
		}
	}

	void OnUpdatedFriendList(){
	}

	public void OnGUI() {
		if(Checking){
			GUI.Window(1, windowRect, FriendWin, string.Empty);
		}
	}
	
	void FriendWin(int windowId) {
		
		if (!PhotonNetwork.insideLobby) {
			return;
		}			

		// The area fills the window.
		GuiRect = new Rect(0, 0, windowRect.width, windowRect.height);
		GUILayout.BeginArea(GuiRect);
		GUILayout.Label("Your name: " + PhotonNetwork.playerName);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Find Friends"))
		{
			PhotonNetwork.FindFriends(PlayerData.chara.FriendsNicknames.ToArray());
		}
		GUILayout.EndHorizontal();
		
		
		if (PhotonNetwork.Friends != null)
		{
			foreach (FriendInfo info in PhotonNetwork.Friends)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(info.ToString());
				
				// && short-circuits, so the join button is drawn only for friends in a room.
				if (info.IsInRoom && GUILayout.Button("join"))
				{
					PhotonNetwork.JoinRoom(info.Room);
				}
				GUILayout.EndHorizontal();
			}
		}
		
		GUILayout.EndArea();
	}

}
