/*
 * Drives the main menu scene. Start fills the player panels from CharacterData.Data, queues a
 * chain of delayed requests on SocketManagerV2.ZENRELORSockets, and connects to Photon if needed.
 * Once the lobby is joined, StartMenu reveals the banner and friend polling begins;
 * PhotonNetwork.FindFriends results feed OnUpdatedFriendList, which creates, colors and sorts the
 * friend entries. SwitchMenu is how screens change: it hides every window through
 * DisableAllWindows, uses previousMenuId to clean up the screen being left, then opens the
 * requested one. Update turns Escape or the controller B button into a step back toward menu 1,
 * and Escape on menu 1 into the quit menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HttpApi;
using UnityEngine.UI;
using UnityEngine.Audio;

public class UI_NEW_CONTROLLER : Photon.MonoBehaviour {

	[HeaderAttribute("Windows")]
	public GameObject Banner;
	public GameObject MainMenu;
	public GameObject Profiles;
	public GameObject Tradehouse;
	public GameObject Options;
	public GameObject CraftWindow;
	public GameObject SkillWindow;
	public GameObject PurifyWindow;
	public GameObject Leaderboard;
	public GameObject PlayerUpInfo;
	public GameObject PlayerRightInfo;
	public GameObject PlayerMesh;
	public GameObject ChatWin;
	public GameObject PlayMenu;
	public GameObject TheGameStats;
	public GameObject ContibuteWindow;
	public GameObject LeaveGuildWindow;
	public GameObject DisolveGuildWindow;
	public GameObject UpdateAreaWindow;
	public GameObject MissionsList;
	public GameObject FriendsList;
	public GameObject QuitMenu;

	[HeaderAttribute("Elements")]
	public AudioMixer BackGroundMusicMixer;
	public AudioMixer FXMusicMixer;
	public Text MusicText;
	public Slider MusicTextSlider;
	public Text FxText;
	public Slider FxTextSlider;
	public Toggle MusicOff;
	public EnergyBar ExbBar;
	public GuildManager Guild;
	public Text GuildName;
	public Text SeasonTimeLeft;
	public Text CurrentSeasonText;
	public Button PvpButton;
	public GameObject SeasonParent;
	public GameObject GlobalParent;
	public GameObject GuildParent;
	public InputField FriendNickName;
	public Text FriendReqResult;
	public Text FriendPendingText;
	public Text GameVersionText;

	public GameObject CurrentSeason;
	public GameObject WorldSeason;
	public GameObject GuildSeason;

	CharacterData PlayerData;
	/// <summary>
	/// Set in Awake, so other scripts and this class's own Start can reach the instance statically;
	/// if several instances wake, the last one to run Awake is kept.
	/// </summary>
	public static UI_NEW_CONTROLLER MyUI;
    public ChatController MyChat;
	public Text PlayerPoints;
	public Text PlayerRank;
	public Text WorldRank;
	public Text GuildRank;
	public Text Exps;

	public GameObject FriendsParent;
	public GameObject FriendObj;
	public GameObject ReqFriendsParent;
	public GameObject ReqFriendObj;
	/// <summary>
	/// FriendsButton and FriendsButtonName are parallel lists: entry i of one is the object or name
	/// for entry i of the other, so every add, remove and swap below changes both together.
	/// </summary>
	List<GameObject> FriendsButton = new List<GameObject>();
	List<string> FriendsButtonName = new List<string>();
	/// <summary>
	/// Parallel pair for pending friend requests, kept in step the same way by CheckPendingFriends
	/// and RemoveReq.
	/// </summary>
	List<GameObject> ReqFriendsButton = new List<GameObject>();
	List<string> ReqFriendsButtonName = new List<string>();

	/// <summary>
	/// Rebuilt on each CheckFriends pass from friend nicknames followed by guild member names; a
	/// name that is in both lists appears twice.
	/// </summary>
	List<string> onlinePeople;

	/// <summary>
	/// These colors also serve as status markers, because the sort in OnUpdatedFriendList reads an
	/// entry's status back from its image color, so the three values need to differ.
	/// </summary>
	public Color OnlineColor;
	public Color InRoomColor;
	public Color OffLineColor;

	private GameObject Player;
	private int countdisables = 0;

    public static ControllerInputsV2 ControllerInputs;

    public int MenuSelected;

	/// <summary>
	/// Awake runs before Start, so MyUI is already assigned when Start reads MyUI.CraftWindow; the
	/// sliders start at 50, which LateUpdate shows as "50 %".
	/// </summary>
	void Awake(){

		MyUI = GetComponent<UI_NEW_CONTROLLER> ();
		MusicTextSlider.value = 50;
		FxTextSlider.value = 50;
        ControllerInputs = GetComponent<ControllerInputsV2>();
	}

	/// <summary>
	/// Input that is empty after trimming is ignored; otherwise the field text is sent as typed and
	/// the field is cleared.
	/// </summary>
	void SendFriendRequest(){
		if (FriendNickName.text.Trim() != string.Empty){
			SocketManagerV2.ZENRELORSockets.SendMessage("SendFriendReq",FriendNickName.text);
			FriendNickName.text = string.Empty;
		}

	}

	/// <summary>
	/// Everything below depends on CharacterData.Data being loaded; without it the scene switches
	/// to build index 1.
	/// </summary>
	void Start(){
        
        PlayerPrefs.SetString("GameType", string.Empty);
		if (CharacterData.Data){
			// Versions longer than three characters are cut to their first four, e.g. "0.95b"
			// shows as "EARLY ACCESS v0.95"; shorter ones are shown whole.
			if (CharacterData.Data.chara.GameVersion.Length > 3){
				GameVersionText.text = "EARLY ACCESS v" + CharacterData.Data.chara.GameVersion.Substring(0,4);
			}else{
				GameVersionText.text = "EARLY ACCESS v" + CharacterData.Data.chara.GameVersion;
			}

			SocketManagerV2.ZENRELORSockets.SendMessage("RefreshPlayer");

			PlayerData = CharacterData.Data;
			PlayerData.SendMessage("ReloadStats");

			if (GameObject.Find("PlayerName")){
				GameObject.Find("PlayerName").transform.FindChild("Text").GetComponent<Text>().text = PlayerData.chara.Player_NickName;
			}
			if (GameObject.Find("PlayerLevel")){
				GameObject.Find("PlayerLevel").transform.FindChild("Text").GetComponent<Text>().text = PlayerData.chara.Player_Level;
			}
			if (GameObject.Find("PlayerCrystals")){
				GameObject.Find("PlayerCrystals").transform.FindChild("Text").GetComponent<Text>().text = "<size=38>PURE CRYSTALS : </size>" + PlayerData.chara.Crystals.ToString();
			}

			// One crafter level per 15 crafts: with 37 crafts, 37/15 is 2 in integer division, so
			// the level is 3, and the bar fills to (37 - 30)/15 ≈ 0.47. IndexOf must find
			// "NumOfCrafts", or the lookup fails at index -1.
			int crafterLvl = (GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] / 15)+1;
			MyUI.CraftWindow.GetComponent<CraftManager>().CrafterLvl.text = crafterLvl.ToString();
			MyUI.CraftWindow.GetComponent<CraftManager>().CrafterExp.fillAmount = ((float)(GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] - ((crafterLvl-1)*15)))/15f;

			// Players below level 3 get a disabled PvP button; int.Parse throws if Player_Level is
			// not a whole number.
			if (int.Parse(PlayerData.chara.Player_Level) < 3 && PvpButton){
				PvpButton.interactable = false;
				PvpButton.enabled = false;
			}

			PlayerData.Craft = CraftWindow.GetComponent<CraftManager>();
			
			// The GetComponent check adds at most one ToggleGroup to the craft window.
			if (!CraftWindow.GetComponent<ToggleGroup>())
				CraftWindow.AddComponent<ToggleGroup>();

			PlayerData.Ui_Control = GetComponent<UI_NEW_CONTROLLER>();
			PlayerData.ResetBases();
			PlayerData.ResetMods();
			PlayerData.SendMessage("ShowRecipes");
			
			Leaderboards.AllLeaderBoards.SendMessage("ResetLeaderBoards");

			// Server requests are staggered with Invoke: the current-season leaderboard now, the
			// current season at 0.5 s, all seasons at 1 s, skills at 1.5 s, stats at 2 s when
			// NewGameStat is set, the friend list at 2.5 s and pending friends at 3 s.
			SocketManagerV2.ZENRELORSockets.RequestCurrentSeasonLeaderBoard();
			SocketManagerV2.ZENRELORSockets.Invoke("RequestCurrentSeason",0.5f);
			SocketManagerV2.ZENRELORSockets.Invoke("RequestAllSeasons",1f);
			WorldRank.text = CharacterData.Data.chara.Player_World_Rank.ToString();

			WorldSeason.GetComponent<Guild>().Name.text = CharacterData.Data.chara.Player_NickName;
			WorldSeason.GetComponent<Guild>().Points.text = CharacterData.Data.chara.Player_Rank_PointsTotal.ToString();
			WorldSeason.GetComponent<Guild>().Level.text = CharacterData.Data.chara.Player_World_Rank.ToString();
			WorldSeason.SetActive(true);

			PlayerRank.text = CharacterData.Data.chara.Player_Rank.ToString();

			CurrentSeason.GetComponent<Guild>().Name.text = CharacterData.Data.chara.Player_NickName;
			CurrentSeason.GetComponent<Guild>().Points.text = CharacterData.Data.chara.Player_Rank_Points.ToString();
			CurrentSeason.GetComponent<Guild>().Level.text = CharacterData.Data.chara.Player_Rank.ToString();
			CurrentSeason.SetActive(true);
			

			CraftWindow.GetComponent<CraftManager>().CrafterLvl.text = string.Empty;
			PlayerPoints.text = "0";

			// When not connected, StartMenu is not started here; it runs from OnJoinedLobby after
			// the connection reaches the lobby. When already connected, it starts at once and the
			// non-first-time skills call is used.
			if (!PhotonNetwork.connected){

				PhotonNetwork.playerName = PlayerData.chara.Player_NickName;
				PhotonNetwork.offlineMode = false;
				PhotonNetwork.ConnectUsingSettings("DungeonAndRobotsV0.1");
				SocketManagerV2.ZENRELORSockets.Invoke("ReturnSkillsFirstTime",1.5f);
			}else{
				StartCoroutine("StartMenu");
				SocketManagerV2.ZENRELORSockets.Invoke("ReturnSkills",1.5f);
			}

			if (SocketManagerV2.ZENRELORSockets.NewGameStat){
				SocketManagerV2.ZENRELORSockets.Invoke("GetStats",2f);
			}
			// With a guild, its name and an icon are shown; the icon name is looked up through
			// Leaderboards by guild name. Without one, the label reads "No Guild".
			if (PlayerData.chara.GuildName != string.Empty)
			{
				GuildName.text = PlayerData.chara.GuildName;
				this.Guild.GuildName.text = CharacterData.Data.chara.GuildName;
				this.Guild.GuildIcon.enabled = true;
				this.Guild.GuildIcon.sprite = this.Guild.ReturnGuildIcon( Leaderboards.AllLeaderBoards.RetIconName(CharacterData.Data.chara.GuildName));
			}else{
				GuildName.text = "No Guild";
			}
			this.Guild.ReadGuildStats();
			PlayerData.SendMessage("ReloadStats");

			SocketManagerV2.ZENRELORSockets.Invoke("GetFriendList",2.5f);
			SocketManagerV2.ZENRELORSockets.Invoke("GetPendingFriendList",3f);

		}else{
			Application.LoadLevel(1);
		}

	}

	/// <summary>
	/// The IsInvoking guard keeps a single repeating poll: the first CheckFriends runs after 3 s,
	/// then one every 7 s until CancelFriendLoading stops it.
	/// </summary>
	void SendToCheckFriends(){
		if (!IsInvoking("CheckFriends"))
			InvokeRepeating("CheckFriends",3,7);
	}
	
	/// <summary>
	/// Sends one FindFriends query that covers friends and guild members together. Photon answers
	/// through OnUpdatedFriendList. Nothing is sent while disconnected or when both lists are
	/// empty.
	/// </summary>
	void CheckFriends(){
		if(!PhotonNetwork.connected)
			return;
		if (CharacterData.Data.chara.FriendsNicknames.Count > 0 || this.Guild.MembersName.Count > 0){
			onlinePeople = new List<string>();
			for (int i = 0; i < CharacterData.Data.chara.FriendsNicknames.Count; i++){
				onlinePeople.Add(CharacterData.Data.chara.FriendsNicknames[i]);
			}
			for (int i = 0; i < this.Guild.MembersName.Count; i++){
				onlinePeople.Add(this.Guild.MembersName[i]);
			}

			PhotonNetwork.FindFriends(onlinePeople.ToArray());
		}
	}

	void CancelFriendLoading(){
		CancelInvoke("CheckFriends");
	}


	/// <summary>
	/// Destroys the request entry for ReqName, drops the name from the pending list, and removes
	/// the same index from both parallel lists. The badge is refreshed even when no entry matched.
	/// </summary>
	void RemoveReq(string ReqName){
		if (ReqFriendsButtonName.Contains(ReqName)){
			int AritId = ReqFriendsButtonName.IndexOf(ReqName);
			Destroy(ReqFriendsButton[AritId]);
			if (CharacterData.Data.chara.PendingFriendsNicknames.Contains(ReqName)){
				CharacterData.Data.chara.PendingFriendsNicknames.Remove(ReqName);
			}
			ReqFriendsButton.RemoveAt(AritId);
			ReqFriendsButtonName.RemoveAt(AritId);

		}
		// The badge parent is shown with the pending count only while that count is above zero.
		if (CharacterData.Data.chara.PendingFriendsNicknames.Count > 0){
			FriendPendingText.transform.parent.gameObject.SetActive(true);
			FriendPendingText.text = CharacterData.Data.chara.PendingFriendsNicknames.Count.ToString();
		}else{
			FriendPendingText.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Adds an entry only for pending names that have none yet, so repeated calls do not duplicate
	/// entries. It does not remove entries whose names have left the pending list.
	/// </summary>
	void CheckPendingFriends(){

		for (int i = 0; i < CharacterData.Data.chara.PendingFriendsNicknames.Count; i++){
			if (!ReqFriendsButtonName.Contains(CharacterData.Data.chara.PendingFriendsNicknames[i])){
					GameObject realObj = Instantiate(ReqFriendObj) as GameObject;
					realObj.transform.SetParent(ReqFriendsParent.transform,false);
					ReqFriendsButton.Add(realObj);
					ReqFriendsButtonName.Add(CharacterData.Data.chara.PendingFriendsNicknames[i]);
					realObj.transform.FindChild("Name").GetComponent<Text>().text = CharacterData.Data.chara.PendingFriendsNicknames[i];
					realObj.name = CharacterData.Data.chara.PendingFriendsNicknames[i];
				}
		}

		if (CharacterData.Data.chara.PendingFriendsNicknames.Count > 0){
			FriendPendingText.transform.parent.gameObject.SetActive(true);
			FriendPendingText.text = CharacterData.Data.chara.PendingFriendsNicknames.Count.ToString();
		}else{
			FriendPendingText.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs after a FindFriends query returns. It drops entries whose objects were destroyed,
	/// creates entries for friends who have none, colors friends and guild members by status, then
	/// sorts the friend lists.
	/// </summary>
	void OnUpdatedFriendList(){

		// Destroyed Unity objects compare equal to null. The removal shifts later items down, so
		// i-- revisits the same index; FriendsButtonName is read at i before its own RemoveAt,
		// while it still holds the matching name.
		for (int i = 0; i < FriendsButton.Count; i++){
			if (FriendsButton[i] == null){
				FriendsButton.RemoveAt(i);
				if (CharacterData.Data.chara.PendingFriendsNicknames.Contains(FriendsButtonName[i])){
					CharacterData.Data.chara.PendingFriendsNicknames.Remove(FriendsButtonName[i]);
				}
				FriendsButtonName.RemoveAt(i);
				i--;
			}
		}

		// Only names in FriendsNicknames get friend entries; guild members are colored but get no
		// entry here.
		for (int i = 0; i < PhotonNetwork.Friends.Count; i++){
			
			if (CharacterData.Data.chara.FriendsNicknames.Contains(PhotonNetwork.Friends[i].Name)){
				if (!FriendsButtonName.Contains(PhotonNetwork.Friends[i].Name)){
					GameObject realObj = Instantiate(FriendObj) as GameObject;
					realObj.transform.FindChild("Name").GetComponent<Text>().text = PhotonNetwork.Friends[i].Name;
					realObj.transform.SetParent(FriendsParent.transform,false);
					FriendsButton.Add(realObj);
					FriendsButtonName.Add(PhotonNetwork.Friends[i].Name);
				}
				// IndexOf finds the entry whether it already existed or was just added, since both
				// lists grew together.
				int realIdName = FriendsButtonName.IndexOf(PhotonNetwork.Friends[i].Name);
				if (PhotonNetwork.Friends[i].IsOnline){
					if (PhotonNetwork.Friends[i].IsInRoom){
						FriendsButton[realIdName].transform.FindChild("Image").GetComponent<Image>().color = InRoomColor;
					}else{
						FriendsButton[realIdName].transform.FindChild("Image").GetComponent<Image>().color = OnlineColor;
					}
				}else{
						FriendsButton[realIdName].transform.FindChild("Image").GetComponent<Image>().color = OffLineColor;
				}
			}

			// Guild.Members is indexed by a name's position in Guild.MembersName, so those two
			// lists have to stay aligned.
			if (this.Guild.MembersName.Contains(PhotonNetwork.Friends[i].Name)){
				if (PhotonNetwork.Friends[i].IsOnline){
					if (PhotonNetwork.Friends[i].IsInRoom){
						this.Guild.Members[this.Guild.MembersName.IndexOf(PhotonNetwork.Friends[i].Name)].transform.FindChild("Image").GetComponent<Image>().color = InRoomColor;
					}else{
						this.Guild.Members[this.Guild.MembersName.IndexOf(PhotonNetwork.Friends[i].Name)].transform.FindChild("Image").GetComponent<Image>().color = OnlineColor;
					}
				}else{
						this.Guild.Members[this.Guild.MembersName.IndexOf(PhotonNetwork.Friends[i].Name)].transform.FindChild("Image").GetComponent<Image>().color = OffLineColor;
				}
			}

		}


		
		// A bubble sort by color puts online first, in-room second and offline last, and repeats
		// passes until one makes no swap. [Offline, InRoom, Online] becomes [InRoom, Online,
		// Offline] after pass one, [Online, InRoom, Offline] after pass two, and pass three ends
		// it. Entries with any other color are never swapped.
		int numswitpched = 0;

		do{
		numswitpched = 0;
		if (FriendsButton.Count > 1){
			for(int i = 0; i < FriendsButton.Count - 1; i++){
				Color c1 =  FriendsButton[i].transform.FindChild("Image").GetComponent<Image>().color;
				Color c2 = FriendsButton[i+1].transform.FindChild("Image").GetComponent<Image>().color;
				if (c2 == OnlineColor && (c1 == OffLineColor || c1 == InRoomColor)){
					
					GameObject T1 = FriendsButton[i];
					FriendsButton[i] = FriendsButton[i+1];
					FriendsButton[i+1] = T1;
					
					string T2 = FriendsButtonName[i];
					FriendsButtonName[i] = FriendsButtonName[i+1];
					FriendsButtonName[i+1] = T2;
					
					numswitpched++;
				}else if(c2 == InRoomColor && c1 == OffLineColor){
					
					GameObject T1 = FriendsButton[i];
					FriendsButton[i] = FriendsButton[i+1];
					FriendsButton[i+1] = T1;
					
					string T2 = FriendsButtonName[i];
					FriendsButtonName[i] = FriendsButtonName[i+1];
					FriendsButtonName[i+1] = T2;
					
					numswitpched++;
				}

			}
		}
		}while(numswitpched != 0);

	}

	/// <summary>
	/// Photon callback. It shows the menu, then starts friend polling half a second later through
	/// SendToCheckFriends.
	/// </summary>
	public void OnJoinedLobby(){
		if (Application.isEditor && SocketManagerV2.ZENRELORSockets.EditorDebug){
            Debug.Log("Join Lobby");
		}
		StartCoroutine("StartMenu");
		Invoke("SendToCheckFriends",0.5f);
	}

	/// <summary>
	/// Refreshes the volume labels every frame; while the music-off toggle is on, the music slider
	/// cannot be moved.
	/// </summary>
	void LateUpdate(){
		MusicText.text = MusicTextSlider.value.ToString() + " %";
		FxText.text = FxTextSlider.value.ToString() + " %";

		if (MusicOff.isOn)
		{
			MusicTextSlider.interactable = false;
		}
		else
		{
			MusicTextSlider.interactable = true;
		}
	}

	/// <summary>
	/// The 1.5 s wait comes before looking for the object tagged "Player". The IsInLobby message
	/// uses DontRequireReceiver, so a player without that method gives no error.
	/// </summary>
	IEnumerator StartMenu(){
		yield return new WaitForSeconds(1.5f);
		if (GameObject.FindGameObjectWithTag("Player"))
		{
			Player = GameObject.FindGameObjectWithTag("Player");
			Player.SendMessage("IsInLobby", SendMessageOptions.DontRequireReceiver);
		}
        
		Banner.SetActive(true);
		Loading.LoadingScreen.StopLoading();

		
	}

	public void SetMenuStart()
	{
		MainMenu.SetActive(true);
	}

    /// <summary>
    /// -1 until the first SwitchMenu. Update reads it to decide what Back does, and SwitchMenu
    /// reads it to clean up the screen being left.
    /// </summary>
    public int previousMenuId = -1;
	/// <summary>
	/// Controller B counts only when UseController is 1; Escape always counts. Away from menu 1,
	/// Back first closes an open inner window of the inventory (2) or craft (6) screen, and only
	/// then returns to menu 1.
	/// </summary>
	public void Update(){
        if ((PlayerPrefs.GetInt("UseController") == 1 && ControllerInputsV2.ControllerInputs.IsInput("B", "Down")) || Input.GetKeyDown(KeyCode.Escape))
        {
                if (previousMenuId != 1)
                {
                    if (previousMenuId == 2)
                    {
                        // Only the first open inventory sub-window closes per press, in this
                        // order: weapon update, purify, crystal assign.
                        if (Inventory.MyItemInventory.WeaponUpdate.active)
                        {
                            Inventory.MyItemInventory.CloseWeaponUpdate();
                        }
                        else if (Inventory.MyItemInventory.PurifyWindow.active)
                        {
                            Inventory.MyItemInventory.FinishedPurify();
                        }
                        else if (Inventory.MyItemInventory.CryStalAssign.active)
                        {
                            Inventory.MyItemInventory.CloseCrystalAssign();
                        }
                        else
                        {
                            SwitchMenu(1);
                        }

                    }else if (previousMenuId == 6)
                    {
                        // Closing the open craft panel and calling SwitchMenu(6) rebuilds the
                        // craft screen instead of leaving it.
                        if (CraftManager.CarftMan.MyCraft.gameObject.active)
                        {
                            CraftManager.CarftMan.MyCraft.gameObject.SetActive(false);
                            SwitchMenu(6);
                        }
                        else
                        {
                            SwitchMenu(1);
                        }
                    }
                    else
                    {
                        SwitchMenu(1);
                    }
                    // The return stops the Escape check below from running in the same frame, so
                    // one press cannot both go back and open the quit menu.
                    return;
                }
        }

        // On menu 1, Escape opens the quit menu. Controller B on menu 1 does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (previousMenuId == 1)
            {
                SwitchMenu(15);
            }
        }

	}

	/// <summary>
	/// Every switch plays the click sound and hides all windows first, so each case only turns on
	/// what its screen needs. Cleanup runs before previousMenuId is overwritten.
	/// </summary>
	public void SwitchMenu(int menuID){
		
		GetComponent<AudioSource>().Play();
		DisableAllWindows();
        
		// Leaving the inventory hides all offhand objects, shows the player model and turns purify
		// mode off.
		if (previousMenuId == 2)
		{
            for (int i = 0; i < Inventory.MyItemInventory.Offhands.Length; i++)
            {
                if (Inventory.MyItemInventory.Offhands[i])
                    Inventory.MyItemInventory.Offhands[i].SetActive(false);
            }
            Inventory.MyItemInventory.Player.SetActive(true);
			Inventory.MyItemInventory.PurifyMode.isOn = false;
		}

		// Leaving the skill screen throws away skill points that were spent but not saved.
		if (previousMenuId == 9)
		{
			SkillManagerV2.Skills.SendMessage("ResetAllUnsavedPoints");
		}
        
		// lastMenuId keeps the screen just left, so case 1 can reload stats after a visit to
		// skills (9).
		int lastMenuId = previousMenuId;
		previousMenuId = menuID;

		// Menu IDs: 0 hides the core windows, 1 main menu, 2 inventory, 3 hides the banner, 4
		// tradehouse, 5 and 8 options, 6 craft, 7 stats, 9 skills, 10 guild, 11 leaderboard, 12
		// play menu, 13 missions, 14 friends, 15 quit menu, 99 quits.
		switch (menuID){
		case 0:
			ChatWin.SetActive(false);
			Banner.SetActive(false);
			MainMenu.SetActive(false);
			Profiles.SetActive(false);
			Tradehouse.SetActive(false);
			Options.SetActive(false);
			CraftWindow.SetActive(false);
			Options.SetActive(false);
            
			break;
		case 1:
			ChatWin.SetActive(true);
			MainMenu.SetActive(true);
            
			PlayerUpInfo.SetActive(true);
			PlayerMesh.SetActive(true);
			PlayerRightInfo.SetActive(true);
			if (lastMenuId == 9)
			{
				PlayerData.SendMessage("ReloadStats");
			}
			break;
		case 2:
			PlayerData.SendMessage("ReloadStats");
			Inventory.MyItemInventory.SelectedItemInfos.gameObject.SetActive(false);
			Inventory.MyItemInventory.ItemInfosEquiped.gameObject.SetActive(false);
			// The inventory is re-initialised and set up with Buttons[1] each time it opens.
			Inventory.MyItemInventory.Start();
			Inventory.MyItemInventory.Inv_Items_Setup(0, 1, Inventory.MyItemInventory.Buttons[1].name, false);
			Profiles.SetActive(true);
			MainMenu.SetActive(false);
			PlayerRightInfo.SetActive(true);
			Banner.SetActive(true);
			break;
		case 3:
			Banner.SetActive(false);
			break;
		case 4:
			Tradehouse.SetActive(true);
			Tradehouse.SendMessage("SendSetupTrade");
			break;
		case 5:
			Options.SetActive(true);
			break;
		case 6:
			CraftWindow.GetComponent<CraftManager>().PureCrystals.text = PlayerData.chara.Crystals.ToString();
            // MaterialAmmount index 0 is skipped, and index i goes to MaterialsTexts[i-1], so
            // MaterialsTexts needs at least Count - 1 entries. With 5 amounts, entries 1–4 fill
            // texts 0–3.
            for (int i = 1; i < PlayerData.MaterialAmmount.Count; i++){ 
                CraftWindow.GetComponent<CraftManager>().MaterialsTexts[i-1].text = PlayerData.MaterialAmmount[i].ToString();
            }
			MainMenu.SetActive(false);
			Banner.SetActive(true);
			CraftWindow.SetActive(true);
			break;
		case 7:
			MainMenu.SetActive(false);
			TheGameStats.SetActive(true);
			Banner.SetActive(true);
			
			break;
		case 8:
			Options.SetActive(true);
			break;
		case 9:
			MainMenu.SetActive(false);
			Banner.SetActive(true);
			SkillManagerV2.Skills.SendMessage("CheckPointsLeft");
			SkillWindow.SetActive(true);
			break;
		case 10:
			MainMenu.SetActive(false);
			Banner.SetActive(true);
			this.Guild.enabled = true;
			// Guild members are requested from the server while the cached guild stats are read at
			// once.
			SocketManagerV2.ZENRELORSockets.ReturnGuildMembers();
			this.Guild.ReadGuildStats();
			this.Guild.gameObject.SetActive(true);
			ChatWin.SetActive(true);
			break;
		case 11:
			MainMenu.SetActive(false);
			Banner.SetActive(true);
			Leaderboard.SetActive(true);
			SocketManagerV2.ZENRELORSockets.RequestCurrentSeasonLeaderBoard();
			SocketManagerV2.ZENRELORSockets.RequestAllSeasons();
			break;
		case 12:
			SocketManagerV2.ZENRELORSockets.SendMessage("RefreshPlayer");
            ChatWin.SetActive(true);
            PlayMenu.SetActive(true);
			break;
		case 13:
			SocketManagerV2.ZENRELORSockets.SendMessage("RefreshPlayer");
			ChatWin.SetActive(true);
			MissionsList.SetActive(true);
			break;
		case 14:
			FriendsList.SetActive(true);
			break;
		case 15:
			QuitMenu.SetActive(true);
			break;
		case 99:
			Application.Quit();
			break;
		// An unknown ID leaves every window hidden.
		default:
			break;
		}


	}

	/// <summary>
	/// Hides every window that any SwitchMenu case can open, plus the guild dialogs and the
	/// update-area window.
	/// </summary>
	void DisableAllWindows(){
		FriendsList.SetActive(false);
		MissionsList.SetActive(false);
		PlayMenu.SetActive(false);
		ChatWin.SetActive(false);
		
		PlayerRightInfo.SetActive(false);
		PlayerUpInfo.SetActive(false);
		PlayerMesh.SetActive(false);
		
		this.Guild.enabled = false;
		this.Guild.gameObject.SetActive(false);
		PurifyWindow.SetActive(false);
		SkillWindow.SetActive(false);
		
		MainMenu.SetActive(false);
		Profiles.SetActive(false);
		Tradehouse.SetActive(false);
		Options.SetActive(false);
		CraftWindow.SetActive(false);
		Options.SetActive(false);
		SkillWindow.SetActive(false);
		Leaderboard.SetActive(false);
		TheGameStats.SetActive(false);
		ContibuteWindow.SetActive(false);
		LeaveGuildWindow.SetActive(false);
		DisolveGuildWindow.SetActive(false);
		UpdateAreaWindow.SetActive(false);
		QuitMenu.SetActive(false);

		countdisables++;
	}

}
