/*
 * Coordinates a Photon room from lobby to match. On scene start it reads the room's custom
 * properties (GameType, Diff, Event) and maxPlayers to choose solo, co-op or PvP setup, then
 * drives the start countdowns, the StartGame broadcast, survival level changes and leaving the
 * room. Most decisions run on the master client, which sends the results out through photonView
 * RPCs and RPCManager, while every client runs the same RPC handlers to update its own UI. Host
 * duties follow the master role: OnMasterClientSwitched repeats the lobby setup on the new master,
 * and the ping check can hand that role to a faster peer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

using unity = UnityEngine.Application;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using url = UnityEngine.Application;

/// <summary>
/// Deriving from Photon.MonoBehaviour supplies photonView, so every [PunRPC] method below is
/// reached by name on the matching object on each client.
/// </summary>
public class PhotonServerManager : Photon.MonoBehaviour {
    public GUISkin SKINN;
    public GameObject UIObj;
    //Check Ping
    private List<PhotonPlayer> PlayerPingPlayers = new List<PhotonPlayer>();
    /// <summary>
    /// Parallel to PlayerPingPlayers: index i of both lists describes the same reply, so the two
    /// are always cleared and appended together.
    /// </summary>
    private List<int> PlayerPings = new List<int>();
    public GameObject SelectionRoom;
    /// <summary>
    /// Stays null when CharacterData.Data is missing at Start, in which case Start returns early
    /// before any room setup.
    /// </summary>
    private CharacterData Data;
    private string PlayersName = "GUEST";
    //Temp
    public static PhotonServerManager MyServerManager;
    //Text
    public Text MultiplayerMode;
    public Text DifficultyDesc;
    /// <summary>
    /// Counts the GivePing replies received in the current ping round, and is reset to zero by
    /// CheckPing.
    /// </summary>
    private int playersSentPing;

    /// <summary>
    /// Set when a survival level ends, so a newly promoted master knows to resume polling for ready
    /// players.
    /// </summary>
    private bool endedLevelSur = false;
    /// <summary>
    /// Counts EnableSurvival calls on the master; CheckPlayersReady compares it to playerCount and
    /// resets it to zero once it acts.
    /// </summary>
    private int PlayersReady = 0;
    private int PlayerReadyAmmount = 0;

    public string[] TeamNames;
    public ChatController ChatRoom;
    public Text PlayersIn;
    public Toggle[] TogglesPvpTeam1;
    public Toggle[] TogglesPvpTeam2;

    public GameObject StartGameButtonCoop;
    public GameObject StartGameButtonPvp;
    /// <summary>
    /// False in the lobby and true after StartGame runs; most lobby-only branches and the survival
    /// poll test it.
    /// </summary>
    public bool Started = false;
    public int CoopCountDownTimeMax;
    /// <summary>
    /// Shared by both countdown coroutines and reset before each start, so only one countdown
    /// should run at a time.
    /// </summary>
    public int RemainingTime;
    /// <summary>
    /// Set once the guild countdown starts so later connections do not start it again; this class
    /// never clears it.
    /// </summary>
    private bool CountingGuildCoop;
    private void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        // Clears the loading screen before returning to scene index 2, so the next scene does not
        // open behind it.
        Loading.LoadingScreen.StopLoading();
        url.LoadLevel(2);
    }

    void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        // Only the client that just became master takes over host duties; the others ignore the
        // switch.
        if (newMasterClient.isLocal)
        {
            // Resumes the survival ready-poll that the old master was running when a level had
            // ended and it left before the next level began.
            if(endedLevelSur && PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && ! IsInvoking("CheckPlayersReady") )
            {
                InvokeRepeating("CheckPlayersReady", 0.5f, 0.5f);
            }
            if (!Started) //Lobby
            {
                // A one-slot room is solo play, so the new master builds the level at once instead
                // of waiting in the lobby.
                if (PhotonNetwork.room.maxPlayers == 1)
                {
                    CharacterData.Data.chara.RoomName = CharacterData.Data.chara.Player_NickName;

                    Loading.LoadingScreen.StartLoading();
                    DungeonStats.DunStats.PlayerId = 1;
                    int eventId = 0;
                    // TryParse leaves eventId at 0 when the property is not a number, so such
                    // rooms take the non-Protect branch.
                    int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out eventId);
                    if (eventId == (int)EventsController.ExitEvent.Protect)
                    {
                        DungeonStats.DunStats.SendMessage("GenerateProtectDungeon");
                        // Protect levels skip the usual network build and go straight to
                        // StartGame, which spawns the player and sets Started.
                        StartGame();
                    }
                    else
                    {
                        DungeonStats.DunStats.SendMessage("RandomDungeon");
                        DungeonStats.DunStats.SendMessage("MakeItAtNet");
                    }
                }
                else
                {
                    // A multiplayer lobby starts the ten-second ping check at once and keeps the
                    // host's random dungeon choice except for Protect events.
                    InvokeRepeating("CheckPing", 0, 10);

                    int eventId = 0;
                    int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out eventId);
                    if (eventId != (int)EventsController.ExitEvent.Protect)
                        DungeonStats.DunStats.SendMessage("RandomDungeon");
                }
            }
            else //if(Started == true) // InGame
            {
                InvokeRepeating("CheckPing", 0, 10);
            }
        }
    }
    void Awake()
    {
        // Set before any Start runs, so other scripts can reach this manager through the static
        // field.
        MyServerManager = this;
    }
    void Start()
    {
        // A saved name is only a fallback, because the character's nickname below replaces it
        // whenever CharacterData exists.
        if (PlayerPrefs.GetString("PlayerName") != string.Empty)
        {
            PlayersName = PlayerPrefs.GetString("PlayerName");
        }

        if (CharacterData.Data)
        {
            Data = CharacterData.Data;
            PlayersName = Data.chara.Player_NickName;
        }
        else
        {
            // Without character data the scene has no room setup, so it only picks a random
            // dungeon and returns.
            DungeonStats.DunStats.SendMessage("RandomDungeon");
            return;
        }

        if (PhotonNetwork.room == null)
            return;

        // Every GameType except "2" uses the co-op lobby path, with all players on team 0.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() != "2")//if(PvP == false)
        {
            PlayerPrefs.SetInt("PlayerTeam", 0);

            if (PhotonNetwork.isMasterClient)
            {
                // The master of a solo room builds the dungeon now; the later maxPlayers check
                // also runs for it to hide the chat and keep the loading screen up.
                if (PhotonNetwork.room.maxPlayers == 1)
                {
                    CharacterData.Data.chara.RoomName = CharacterData.Data.chara.Player_NickName;

                    Loading.LoadingScreen.StartLoading();
                    DungeonStats.DunStats.PlayerId = 1;
                    int eventId = 0;
                    int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out eventId);
                    if (eventId == (int)EventsController.ExitEvent.Protect)
                    {
                        DungeonStats.DunStats.SendMessage("GenerateProtectDungeon");
                        StartGame();
                    }
                    else
                    {
                        DungeonStats.DunStats.SendMessage("RandomDungeon");
                        DungeonStats.DunStats.SendMessage("MakeItAtNet");
                    }
                }
                else
                {
                    InvokeRepeating("CheckPing", 0, 10);

                    ChatRoom.EnableDisableRoomChat(true);
                    // The -1 passed to EnableIt here and below is a slot value that the PvP path
                    // never uses; PvP slots come from JoinPvpTeam instead.
                    SelectionRoom.GetComponent<SelectChar>().EnableIt(PlayerPrefs.GetInt("PlayerTeam"), -1);

                    int eventId = 0;
                    int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out eventId);
                    if (eventId != (int)EventsController.ExitEvent.Protect)
                        DungeonStats.DunStats.SendMessage("RandomDungeon");
                }
            }

            if (PhotonNetwork.room.maxPlayers == 1)
            {
                DungeonStats.DunStats.PlayerId = 1;
                ChatRoom.EnableDisableRoomChat(false);
                Loading.LoadingScreen.StartLoading();
                MultiplayerMode.text = string.Empty;
                DifficultyDesc.text = string.Empty;
            }
            else
            {
                MultiplayerMode.text = "CO-OP";
                // Diff values "1" to "5" map to the five labels; any other value leaves
                // DifficultyDesc as it was.
                if (PhotonNetwork.room.customProperties["Diff"].ToString() == "1") { DifficultyDesc.text = "EASY"; }
                else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "2") { DifficultyDesc.text = "NORMAL"; }
                else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "3") { DifficultyDesc.text = "HARD"; }
                else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "4") { DifficultyDesc.text = "INSANE"; }
                else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "5") { DifficultyDesc.text = "LEGENDARY"; }

                PlayerPrefs.SetInt("PlayerTeam", 0);
                // PlayerId is the local player's position in playerList plus one, for example 3
                // for the third entry; the "Player" + PlayerId names used in spawning and removal
                // depend on it.
                DungeonStats.DunStats.PlayerId = Array.IndexOf(PhotonNetwork.playerList, PhotonNetwork.player) + 1;
                ChatRoom.EnableDisableRoomChat(true);
                // The master opened its selection room in the branch above, so here only
                // non-master clients open theirs.
                if (PhotonNetwork.isNonMasterClientInRoom)
                {
                    SelectionRoom.GetComponent<SelectChar>().EnableIt(PlayerPrefs.GetInt("PlayerTeam"), -1);
                }

                Loading.LoadingScreen.StopLoading();
            }
        }
        else // else PVP
        {
            MultiplayerMode.text = "PVP";
            ChatRoom.EnableDisableRoomChat(true);

            // In PvP each client asks the master to give it a team slot; the reply comes back as
            // CallSelectionRoom.
            photonView.RPC("JoinPvpTeam", PhotonTargets.MasterClient, Data.chara.Player_Name, Data.chara.Player_NickName, Data.chara.Player_Level, PhotonNetwork.player);
            Loading.LoadingScreen.StopLoading();

            //Toggles Fix
            for (int i = 0; i < TogglesPvpTeam1[0].transform.parent.childCount; i++)
            {
                if (!TogglesPvpTeam1[0].transform.parent.GetChild(i).gameObject.GetComponent<Toggle>())
                {
                    TogglesPvpTeam1[0].transform.parent.GetChild(i).gameObject.SetActive(true);
                }
            }
            // Each team shows maxPlayers / 2 slot toggles, for example 4 per team in an 8-player
            // room, with integer division rounding odd sizes down.
            for (int i = 0; i < PhotonNetwork.room.maxPlayers / 2; i++)
            {
                TogglesPvpTeam1[i].gameObject.SetActive(true);
            }
            for (int i = 0; i < PhotonNetwork.room.maxPlayers / 2; i++)
            {
                TogglesPvpTeam2[i].gameObject.SetActive(true);
            }
        }

        //Clean
        if (PlayerPrefs.GetString("JoinRoom") != string.Empty)
        {
            // Clears the join request and game type saved for this scene so that returning to the
            // menu does not reuse them.
            PlayerPrefs.SetString("JoinRoom", string.Empty);
        }
        if (PlayerPrefs.GetString("GameType") != string.Empty)
        {
            PlayerPrefs.SetString("GameType", string.Empty);
        }
        PlayerPrefs.SetString("PlayerName", PlayersName);

        // GameType "0" keeps the room UI hidden; every other type shows it.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() != "0")//if != Option-Playground
        {
            UIObj.SetActive(true);
        }
    }

    [PunRPC]
    void GivePing(PhotonPlayer Player, int PingValue)
    {
        // Runs on the master for each reply. Once replies reach playerCount - 1, that is one from
        // every other player, it picks who should host.
        playersSentPing++;
        PlayerPingPlayers.Add(Player);
        PlayerPings.Add(PingValue);

        if (playersSentPing >= PhotonNetwork.room.playerCount - 1)
        {
            int myPing = PhotonNetwork.GetPing();
            PhotonPlayer lowestPing = PhotonNetwork.player;
            for (int i = 0; i < PlayerPings.Count; i++)
            {
                // A peer qualifies only if its ping is below both the master's ping and 200. The
                // loop keeps going after a match, so when several qualify the last one in arrival
                // order wins.
                if (PlayerPings[i] < myPing && PlayerPings[i] < 200)
                {
                    lowestPing = PlayerPingPlayers[i];
                }
            }

            if (lowestPing != PhotonNetwork.player)
            {
                // Handing off the master role also stops this client's ping checks; the new master
                // starts its own through OnMasterClientSwitched.
                PhotonNetwork.SetMasterClient(lowestPing);
                if (IsInvoking("CheckPing"))
                {
                    CancelInvoke("CheckPing");
                }
            }
        }
    }
    [PunRPC]
    void RequestPingNet()
    {
        // Each non-master client replies with its own current ping, sent only to the master.
        photonView.RPC("GivePing", PhotonTargets.MasterClient, PhotonNetwork.player, PhotonNetwork.GetPing());
    }

    void OnGUI()
    {
        // A ping readout for in-editor testing only, shown while Tab is held.
        if (url.isEditor)
        {
            if (Input.GetKey(KeyCode.Tab))
            {
                GUILayout.Label(PhotonNetwork.GetPing().ToString());
            }
        }
    }

    void CheckPing()
    {
        // The master polls only while its own ping is 250 or higher. Each round clears the earlier
        // replies before asking all other players for new ones.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.GetPing() >= 250) // 250/300 =: bad connection
        {
            PlayerPingPlayers = new List<PhotonPlayer>();
            PlayerPings = new List<int>();
            playersSentPing = 0;
            photonView.RPC("RequestPingNet", PhotonTargets.Others);
        }
    }

    void OnLeftRoom()
    {
        // Team players are removed by the team-plus-id name, for example team 2 and id 3 give
        // "Player23", and co-op players by "Player" + id, such as "Player3".
        if (PlayerPrefs.GetInt("PlayerTeam") != 0)//Enemies
        {
            DungeonStats.DunStats.SendMessage("RemovePlayerCall", "Player" + PlayerPrefs.GetInt("PlayerTeam") + DungeonStats.DunStats.PlayerId);

        }
        else
        {
            DungeonStats.DunStats.SendMessage("RemovePlayerCall", "Player" + DungeonStats.DunStats.PlayerId);
        }
        DungeonStats.DunStats.Radar.SetActive(false);
        Loading.LoadingScreen.StartLoading();

        // Goes back one scene only when there is a connection and no other load is already
        // running, so it does not start a second scene load.
        if (CharacterData.Data.gameObject.GetComponent<ConnectionStatus>().HasInternetConnection() && !url.isLoadingLevel)
        {
            url.LoadLevel(url.loadedLevel - 1);
        }
    }

    void EndedLevel()
    {
        // Only survival (GameType "5") moves on to another level; every other mode leaves the room
        // when a level ends.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5") //if(Survival == true)
        {
            endedLevelSur = true;
            PointSystem.Points.Finished = false;
            // The local player's avatar is removed on all clients before the next level is built.
            RPCManager.RPCS.AddRPC(DungeonStats.DunStats.gameObject.name, PhotonTargets.All, "RemovePlayer", "Player" + DungeonStats.DunStats.PlayerId);

            if (PhotonNetwork.room.maxPlayers > 1)
            {
                DungeonStats.DunStats.LevelReady = false;
                DungeonStats.DunStats.LevelMade = false;
                // Non-master clients return to lobby state, but the master keeps Started true,
                // which lets its CheckPlayersReady condition keep passing.
                if (PhotonNetwork.isNonMasterClientInRoom)
                {    
                    Started = false;
                }
                // Each client reports ready to the master, where EnableSurvival adds one to
                // PlayersReady.
                RPCManager.RPCS.AddRPC(transform.name, PhotonTargets.MasterClient, "EnableSurvival");
            }

            if (PhotonNetwork.isMasterClient)
            {
                // A solo master has no one to wait for, so it builds the next level at once.
                if (PhotonNetwork.room.maxPlayers == 1)
                {
                    Loading.LoadingScreen.StartLoading();
                    DungeonStats.DunStats.LevelReady = false;
                    DungeonStats.DunStats.LevelMade = false;

                    DungeonStats.DunStats.SendMessage("Generate");
                    DungeonStats.DunStats.SendMessage("MakeItAtNet");
                }
                else
                {
                    // IsInvoking stops a second repeating poll from starting if one is already
                    // running.
                    if (!IsInvoking("CheckPlayersReady"))
                        InvokeRepeating("CheckPlayersReady", 0.5f, 0.5f);
                }
            }
        }
        else
        {
            DisconnectMe();
        }
    }

    void EnableSurvival()
    {
        PlayersReady ++ ;
    }

    void CheckPlayersReady()
    {
        // The poll runs only while every condition holds; if any stops holding, for example this
        // client loses the master role, the else branch clears the count and cancels the poll.
        if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && (Started || endedLevelSur) && PhotonNetwork.isMasterClient && PhotonNetwork.room.maxPlayers > 1 )
        {
            // Fires once every player present has reported ready, for example 3 players after 3
            // EnableSurvival calls; a player who leaves lowers playerCount, so the level can still
            // go ahead.
            if(PhotonNetwork.room.playerCount <= PlayersReady)
            {
                // Every client shows its loading screen while the master builds the next level.
                RPCManager.RPCS.AddRPC(Loading.LoadingScreen.gameObject.name, PhotonTargets.All, "StartLoading");

                DungeonStats.DunStats.LevelReady = false;
                DungeonStats.DunStats.LevelMade = false;
                DungeonStats.DunStats.SendMessage("Generate");
                DungeonStats.DunStats.SendMessage("MakeItAtNet");

                PlayersReady = 0;
                CancelInvoke("CheckPlayersReady");
            }
        }
        else
        {
            PlayersReady = 0;
            CancelInvoke("CheckPlayersReady");
        }
    }

    public void DisconnectMe()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The guild room is reported ended to the socket server only when the master is the
            // last player left.
            if (PhotonNetwork.playerList.Length <= 1)
            {
                if (PhotonNetwork.room.customProperties["GameType"].ToString() == "4") //Guild
                {
                    // Sends the fields in a fixed order, Owner, RoomId, "1", Area and guild name,
                    // which must stay in that order.
                    JSONObject jsonObj = new JSONObject(JSONObject.Type.ARRAY);
                    jsonObj.Add(PhotonNetwork.room.customProperties["Owner"].ToString());
                    jsonObj.Add(PhotonNetwork.room.customProperties["RoomId"].ToString());
                    jsonObj.Add("1");
                    jsonObj.Add(PhotonNetwork.room.customProperties["Area"].ToString());
                    jsonObj.Add(CharacterData.Data.chara.GuildName);
                    SocketManagerV2.ZENRELORSockets.socket.Emit("end coop", jsonObj);

                    jsonObj = new JSONObject(JSONObject.Type.ARRAY);
                    jsonObj.Add(PhotonNetwork.room.customProperties["Area"].ToString());
                    jsonObj.Add(PhotonNetwork.room.customProperties["MasterGuildName"].ToString());
                    jsonObj.Add("1");
                    jsonObj.Add("0");
                    SocketManagerV2.ZENRELORSockets.socket.Emit("end guild game", jsonObj);
                }
            }
        }

        // Hides the per-player UI objects P1_UI to P8_UI, so this covers at most eight players.
        for (int i = 0; i < 8; i++)
        {
            if (GameObject.Find("P" + (i + 1) + "_UI"))
            {
                GameObject.Find("P" + (i + 1) + "_UI").SetActive(false);
            }
        }

        Started = false;


        // Does not leave the room while a level load is already running; the scene change below
        // happens in either case.
        if (!url.isLoadingLevel)
        {
            PhotonNetwork.LeaveRoom();
        }
        DungeonStats.DunStats.Radar.SetActive(false);

        // Goes back to the scene one index before the current one, as OnLeftRoom does.
        PhotonNetwork.LoadLevel(url.loadedLevel - 1);
    }

    // PVP //
    [PunRPC]
    void JoinPvpTeam(string name, string nickname, string lvl, PhotonPlayer Client)
    {
        // Runs on the master; each free-slot value is the first toggle on that team that is still
        // off, or -1 when the team is full.
        int FreeTeam1Slot = -1;
        int FreeTeam2Slot = -1;
        int TeamSlotId = -1;
        for (int i = 0; i < TogglesPvpTeam1.Length; i++)
        {
            if (!TogglesPvpTeam1[i].isOn)
            {
                FreeTeam1Slot = i;
                break;
            }
        }
        for (int i = 0; i < TogglesPvpTeam2.Length; i++)
        {
            if (!TogglesPvpTeam2[i].isOn)
            {
                FreeTeam2Slot = i;
                break;
            }
        }

        int SlotTeamId = 0;

        if (FreeTeam1Slot != -1 && FreeTeam2Slot != -1)
        {
            // The team with the lower first free slot, meaning fewer players, gets the new player;
            // for example slots 2 and 1 put the player in team 2.
            if (FreeTeam1Slot < FreeTeam2Slot)
            {
                SlotTeamId = 1;
                TogglesPvpTeam1[FreeTeam1Slot].isOn = true;
                TeamSlotId = FreeTeam1Slot;
                FreeTeam1Slot ++;
            }
            else if (FreeTeam1Slot > FreeTeam2Slot)
            {
                SlotTeamId = 2;
                TogglesPvpTeam2[FreeTeam2Slot].isOn = true;
                TeamSlotId = FreeTeam2Slot;
                FreeTeam2Slot ++;
            }
            else
            {
                // Range(1, 3) on integers returns 1 or 2, so teams of equal size get a coin flip.
                SlotTeamId = UnityEngine.Random.Range(1, 3); //1 blue /2 red
                if (SlotTeamId == 1)
                {
                    TogglesPvpTeam1[FreeTeam1Slot].isOn = true;
                    TeamSlotId = FreeTeam1Slot;
                    FreeTeam1Slot ++;
                }
                else
                {
                    TogglesPvpTeam2[FreeTeam2Slot].isOn = true;
                    TeamSlotId = FreeTeam2Slot;
                    FreeTeam2Slot ++;
                }
            }

            // The joining client alone is told its team and slot so it can set up its selection
            // screen.
            photonView.RPC("CallSelectionRoom", Client, name, nickname, lvl, SlotTeamId, TeamSlotId);//selectron playerInfoScript add player
        }
        else
        {
            // When only one team has room the player goes there. Setting that slot value to 0
            // afterwards only affects the balance check below.
            if (FreeTeam2Slot == -1) // team 1
            {
                SlotTeamId = 1;
                TogglesPvpTeam1[FreeTeam1Slot].isOn = true;
                TeamSlotId = FreeTeam1Slot;
                photonView.RPC("CallSelectionRoom", Client, name, nickname, lvl, 1, TeamSlotId);//selectron playerInfoScript add player
                FreeTeam1Slot = 0;
            }
            else if (FreeTeam1Slot == -1) // team 2
            {
                SlotTeamId = 2;
                TogglesPvpTeam2[FreeTeam2Slot].isOn = true;
                TeamSlotId = FreeTeam2Slot;
                photonView.RPC("CallSelectionRoom", Client, name, nickname, lvl, 2, TeamSlotId);//selectron playerInfoScript add player
                FreeTeam2Slot = 0;
            }
        }

        // Equal slot values after the move mean both teams are the same size. For example, slots 0
        // and 0 then a team-1 join give 1 and 0, which stops the countdown; the next join goes to
        // team 2, giving 1 and 1, which starts it.
        if (FreeTeam2Slot == FreeTeam1Slot)
        {
            RemainingTime = CoopCountDownTimeMax;

            StopCoroutine("CountingStartPvp");
            // Here Diff sets the PvP size that starts the countdown: "1" starts on any balanced
            // state, "2" only with 4 players, and "3" only with 6 or 8 players.
            if (PhotonNetwork.room.customProperties["Diff"].ToString() == "1")
            {
                StartCoroutine("CountingStartPvp");
            }
            else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "2")
            {
                if (PhotonNetwork.room.playerCount == 4)
                {
                    StartCoroutine("CountingStartPvp");
                }
            }
            else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "3")
            {
                if (PhotonNetwork.room.playerCount == 6 || PhotonNetwork.room.playerCount == 8)
                {
                    StartCoroutine("CountingStartPvp");
                }
            }
        }
        else
        {
            StopCoroutine("CountingStartPvp");
        }
    }
    [PunRPC]
    void CallSelectionRoom(string name, string nickname, string lvl, int Team, int SlotId)
    {
        // Team 1 is shown as blue and team 2 as red, matching the coin flip in JoinPvpTeam.
        if (Team == 1)
        {
            DifficultyDesc.text = "BLUE TEAM";
            DifficultyDesc.color = Color.blue;
        }
        else if (Team == 2)
        {
            DifficultyDesc.text = "RED TEAM";
            DifficultyDesc.color = Color.red;
        }
        SelectionRoom.GetComponent<SelectChar>().EnableCertainTeamSlot(name, nickname, lvl, Team, SlotId);
    }

    [PunRPC]
    void CountingAtNet(string RemainingTimeNet)
    {
        // A value of "0" or a blank string hides the countdown text; any other value shows it. The
        // text is set in both cases.
        if (RemainingTimeNet == "0" || RemainingTimeNet.Trim() == string.Empty)
        {
            DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.gameObject.SetActive(false);
        }
        else
        {
            DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.gameObject.SetActive(true);
        }
        DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.text = RemainingTimeNet;
    }

    /// <summary>
    /// Stops only the co-op countdown; the PvP countdown has its own StopCoroutine calls.
    /// </summary>
    void StopCountingCoop()
    {
        StopCoroutine("CountingStartCoop");
    }
    IEnumerator CountingStartCoop()
    {
        // Counts down to 0 inclusive with one second per step, so RemainingTime 3 shows 3, 2, 1
        // and 0 and ends after about 4 seconds.
        do
        {
            DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.text = RemainingTime.ToString();
            // Other clients get each value by RPC; the final "0" hides their countdown text
            // through CountingAtNet.
            photonView.RPC("CountingAtNet", PhotonTargets.Others, RemainingTime.ToString());
            yield return new WaitForSeconds(1);
            RemainingTime--;
        }
        while (RemainingTime >= 0);


        int SelExitEventId = 0;
        int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out SelExitEventId);
        // When the countdown ends the master either builds and starts a Protect level or starts
        // the network build of the level already chosen.
        if (SelExitEventId == (int)EventsController.ExitEvent.Protect)
        {
            DungeonStats.DunStats.SendMessage("GenerateProtectDungeon");
            StartGame();
        }
        else
        {
            DungeonStats.DunStats.SendMessage("MakeItAtNet");
        }
    }
    IEnumerator CountingStartPvp()
    {
        // Unlike the co-op countdown this one shows the text itself and hides it again when it
        // ends, before the PvP area is built.
        DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.gameObject.SetActive(true);
        do
        {
            DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.text = RemainingTime.ToString();
            photonView.RPC("CountingAtNet", PhotonTargets.Others, RemainingTime.ToString());
            yield return new WaitForSeconds(1);
            RemainingTime--;
        }
        while (RemainingTime >= 0);

        DungeonStats.DunStats.gameObject.GetComponent<Countdown>().CountdownText.gameObject.SetActive(false);
        DungeonStats.DunStats.SendMessage("GeneratePvpArea");
    }
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // Co-op (GameType "1") shows the start button once 2 or 3 players are present, but not at
        // exactly 4, and restarts the timer each time.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount > 1 && PhotonNetwork.room.playerCount != 4 && PhotonNetwork.room.customProperties["GameType"].ToString() == "1" && !Started)////if(Coop == true) && 4 = RoomSize
        {
            RemainingTime = CoopCountDownTimeMax;
            StartGameButtonCoop.gameObject.SetActive(true);
        }
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount > 1 && PhotonNetwork.room.customProperties["GameType"].ToString() == "3" && !Started)
        {
            StartGameButtonCoop.SetActive(true);
        }
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount > 1 && PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && !Started)
        {
            StartGameButtonCoop.SetActive(true);
        }
        // Guild rooms (GameType "4") skip the button and start a 60-second countdown that starts
        // only once per manager.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount > 1 && PhotonNetwork.room.customProperties["GameType"].ToString() == "4" && !Started && !CountingGuildCoop)
        {
            CountingGuildCoop = true;
            RemainingTime = 60;
            StartCoroutine("CountingStartCoop");
        }
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // In a co-op lobby a leaving player resets the timer and shows the start button only while
        // more than one player remains.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.customProperties["GameType"].ToString() == "1" && !Started)//if(Coop == true)
        {
            RemainingTime = CoopCountDownTimeMax;
            if (PhotonNetwork.room.playerCount > 1)
            {
                StartGameButtonCoop.gameObject.SetActive(true);
            }
            else
            {
                StartGameButtonCoop.SetActive(false);
            }
        }
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room.customProperties["GameType"].ToString() == "2" && !Started)//if(PvP == true)
        {
            StopCoroutine("CountingStartPvp");
            // PvP restarts its countdown only when the player count is even. It goes on from the
            // current RemainingTime, since it is not reset here.
            if (PhotonNetwork.room.playerCount % 2 == 0)
            {
                if (PhotonNetwork.room.customProperties["Diff"].ToString() == "1")
                {
                    StartCoroutine("CountingStartPvp");
                }
                else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "2")
                {
                    if (PhotonNetwork.room.playerCount == 4)
                    {
                        StartCoroutine("CountingStartPvp");
                    }
                }
                else if (PhotonNetwork.room.customProperties["Diff"].ToString() == "3")
                {
                    // In this handler Diff "3" restarts only at 6 players, while JoinPvpTeam also
                    // accepts 8.
                    if (PhotonNetwork.room.playerCount == 6)
                    {
                        StartCoroutine("CountingStartPvp");
                    }
                }
            }
        }

        // If the leaving player held the master role, the first entry in playerList becomes
        // master.
        if (player.isMasterClient && PhotonNetwork.playerList.Length > 0)
        {
            PhotonNetwork.SetMasterClient(PhotonNetwork.playerList[0]);
        }

        // Only when the leaving player is the local one does this client hide the in-game UI and
        // return to the selection camera.
        if (PhotonNetwork.player == player)
        {
            for (int i = 0; i < 8; i++)
            {
                if (GameObject.Find("P" + (i + 1) + "_UI"))
                {
                    GameObject.Find("P" + (i + 1) + "_UI").SetActive(false);
                }
            }
            UIObj.SetActive(true);

            GameObject.Find("Main Camera Holder").SetActive(false);
            SelectionRoom.GetComponent<SelectChar>().SelectionCamera.SetActive(true);
        }

    }
    /// <summary>
    /// The master calls this directly and then sends it to all others, where it runs again without
    /// sending again because they are not master.
    /// </summary>
    [PunRPC]
    void StartGame()//SortingHats(StartGame) Called by masterClient.
    {       
        //For Both client and master
        StartGameButtonCoop.transform.parent.gameObject.SetActive(false);
        StartGameButtonCoop.SetActive(false);
        StartGameButtonPvp.SetActive(false);

        for (int i = 0; i < TogglesPvpTeam1.Length; i++)
        {
            TogglesPvpTeam1[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < TogglesPvpTeam2.Length; i++)
        {
            TogglesPvpTeam2[i].gameObject.SetActive(false);
        }
        MultiplayerMode.text = string.Empty;
        DifficultyDesc.text = string.Empty;
        // The Started guard stops spawning twice when the RPC reaches a client that has already
        // started.
        if (!Started)
        {
            UIObj.SetActive(false);

            Loading.LoadingScreen.StartLoading();

            if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2") //if(PvP == true)
            {
                // A PvP player spawns by team number and a co-op player by the "Player" + PlayerId
                // name; PvP spectators spawn nothing here.
                if (PlayerPrefs.GetInt("SpectatorMode") == 0)
                {
                    DungeonStats.DunStats.SendMessage("CharacterSpawnPvp", PlayerPrefs.GetInt("PlayerTeam"));
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("SpectatorMode") == 0)
                {
                    DungeonStats.DunStats.SendMessage("CharacterSpawn", "Player" + DungeonStats.DunStats.PlayerId);
                }
                else
                {
                    DungeonStats.DunStats.SendMessage("Spectator");
                }
            }
            

            if (PhotonNetwork.isMasterClient)
            {
                if (PhotonNetwork.room.customProperties["GameType"].ToString() == "4") //Guild
                {
                    SocketManagerV2.ZENRELORSockets.StartGuildGame();
                }
                // Closing the room stops new players from joining once the match starts.
                PhotonNetwork.room.open = false;
                EnemiesStatsController.EnemiesStats.SendMessage("SendCheckLevel");
                photonView.RPC("StartGame", PhotonTargets.Others);
            }
            // Starting a level ends any survival ready-poll that is still running, so it does not
            // build the level a second time.
            if (IsInvoking("CheckPlayersReady"))
            {
                CancelInvoke("CheckPlayersReady");
            }

            SelectionRoom.GetComponent<SelectChar>().SendMessage("DisableSlot", SendMessageOptions.DontRequireReceiver);
            Started = true;
            // Clears the survival flag so a later master switch does not restart the ready-poll in
            // the middle of a level.
            endedLevelSur = false;
        }
    }
}
