/*
 * Runs a Unity IMGUI admin panel that logs into a Socket.IO server, keeps local copies of
 * registered players, the item catalogue, default equipment and seasons, and shows them in five
 * tabs next to a Steam leaderboard. Outgoing requests go through SendSocket on the "admin request"
 * event, and each one queues a tag in SendToSocket; OnRead takes the oldest tag to decide how to
 * parse the next "admin response", so tags and requests must stay in the same order. Start waits
 * for Steam, logs in and starts the leaderboard lookup. The login reply starts a 30-second player
 * poll whose reply leads to default equipment, then item list, then season requests. Table edits
 * are sent back as one update message per field.
 */
using UnityEngine;
using System.Collections;
using SocketIO;
using SimpleJSON;
using System.Collections.Generic;
using Steamworks;
using System;

/// <summary>
/// Players, items and leaderboard rows are all kept as parallel lists, where position i in each
/// list of a group describes the same record; any code that adds or removes in one list of a group
/// must do the same in the others.
/// </summary>
public class AdminManagerNew : MonoBehaviour {
    /// <summary>
    /// Socket.IO connection used for login, admin requests and the separate season leaderboard
    /// request; it is closed on application quit.
    /// </summary>
    public SocketIOComponent socket;
    /// <summary>
    /// Shared scratch array that each request is built into just before SendSocket is called, so it
    /// must be filled right before every send.
    /// </summary>
    private JSONObject arr;
    /// <summary>
    /// Holds the record most recently parsed in OnRead; it is reassigned for each record and not
    /// read anywhere else.
    /// </summary>
    private JSONNode myJson;
    /// <summary>
    /// Handle of the Steam leaderboard found by name in Start, stored when OnFindLeaderboard runs.
    /// </summary>
    public SteamLeaderboard_t PlayerLeaderboardSeason;


    /// <summary>
    /// Steam ID strings of the leaderboard entries, used as the key that decides whether
    /// OnDownloadScore adds a row or updates its score.
    /// </summary>
    public List<string> SteamUserNames = new List<string>();
    /// <summary>
    /// Steam persona names, kept at the same index as the matching ID in SteamUserNames.
    /// </summary>
    public List<string> SteamUserNickNames = new List<string>();
    /// <summary>
    /// Scores as strings, at the same index as SteamUserNames; only this list changes when an ID is
    /// already present.
    /// </summary>
    public List<string> SteamUserPoints = new List<string>();
    /// <summary>
    /// Tab selected by the buttons in OnGUI: 0 users, 1 messages, 2 leaderboards, 3 all items, 4
    /// default equipment; it starts at 0, so the user table shows first.
    /// </summary>
    private int WindowId;
    /// <summary>
    /// Text assembled by the SEND button in the messages tab.
    /// </summary>
    private string messageSend;

    // Steam API Vars
    private CallResult<LeaderboardFindResult_t> m_callResultFindLeaderboard;
    private CallResult<LeaderboardScoresDownloaded_t> m_callResultEntryScore;

    /// <summary>
    /// Full item catalogue, filled from "GetItemList" replies and edited in tab 3.
    /// </summary>
    private InventoryItems OurInventory;
    /// <summary>
    /// Default equipment set, filled from "GetDefaultEquipment" replies and edited in tab 4; while
    /// it is empty, each player poll asks for it again.
    /// </summary>
    private InventoryItems DefaultInventory;
    /// <summary>
    /// Text of the message being typed in tab 1; SEND does nothing while it is empty.
    /// </summary>
    private string message = string.Empty;

    /// <summary>
    /// Input buffers for the "Add Item" row in tab 3. They are not cleared after sending, so their
    /// text stays in the fields.
    /// </summary>
    private string newItemName = string.Empty;
    private string newItemIcon = string.Empty;
    private string newItemType = string.Empty;
    private string newItemPrimary = string.Empty;
    private string newItemSecondary = string.Empty;
    private string newItemRate = string.Empty;
    private string newItemEnergy = string.Empty;
    private string newItemId = string.Empty;

    /// <summary>
    /// Steam callback for the FindLeaderboard call made in Start; it keeps the handle and starts
    /// the second step, downloading the entries.
    /// </summary>
    void OnFindLeaderboard(LeaderboardFindResult_t pFindLeaderboardResult, bool bIOFailure) {
        PlayerLeaderboardSeason = pFindLeaderboardResult.m_hSteamLeaderboard;
        // The range -100 to 100 is relative to the current user's own rank, so up to 201 entries
        // (100 above, the user, 100 below) can come back.
        SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(pFindLeaderboardResult.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -100, 100);
        // OnDownloadScore runs when this download finishes.
        m_callResultEntryScore.Set(hSteamAPICall);
    }

    /// <summary>
    /// Merges the downloaded entries into the three leaderboard lists, keyed by Steam ID string, so
    /// running it again updates rows instead of duplicating them.
    /// </summary>
    void OnDownloadScore(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure) {
        // With zero entries the array is empty and the loop does not run.
        int numberOfEntries = pCallback.m_cEntryCount;
        LeaderboardEntry_t[] theEntries = new LeaderboardEntry_t[numberOfEntries];
        int index = 0;
        for(int i = 0; i < numberOfEntries; i++) {
		    // Passing null and 0 asks for no extra per-entry detail values, only the entry itself.
		    SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out theEntries[i], null, 0);
            // A new ID adds one item to each of the three lists at once, which keeps them the same
            // length.
            if (!SteamUserNames.Contains(theEntries[i].m_steamIDUser.ToString())) {
                SteamUserNames.Add(theEntries[i].m_steamIDUser.ToString());
                SteamUserNickNames.Add(SteamFriends.GetFriendPersonaName(theEntries[i].m_steamIDUser));
                SteamUserPoints.Add(theEntries[i].m_nScore.ToString());
            } else {
                // For an ID that is already known, only the score is replaced; the persona name
                // captured the first time is kept.
                index = SteamUserNames.IndexOf(theEntries[i].m_steamIDUser.ToString());
                SteamUserPoints[index] = theEntries[i].m_nScore.ToString();
            }
        }
    }

    /// <summary>
    /// Unity may call this several times per frame for layout and input events; a GUILayout.Button
    /// returns true only on the event where it was clicked, so each click sends its messages once.
    /// The button row sets WindowId, and the chosen tab is drawn below it.
    /// </summary>
    void OnGUI() {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("ALL USERS"))
            WindowId = 0;
        if (GUILayout.Button("MESSAGES"))
            WindowId = 1;
        if (GUILayout.Button("LEADERBOARDS"))
            WindowId = 2;
        if (GUILayout.Button("ALL ITEMS"))
            WindowId = 3;
        if (GUILayout.Button("DEFAULT EQUIPMENT"))
            WindowId = 4;
        GUILayout.EndHorizontal();

        // Player table; rows come from the parallel player lists filled by the "GetRegisters"
        // branch of OnRead.
        if (WindowId == 0) {
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            GUILayout.Label("USERNAME", GUILayout.Width(150f));
            GUILayout.Label("NICKNAME", GUILayout.Width(150f));
            GUILayout.Label("LEVEL", GUILayout.Width(50f));
            GUILayout.Label("EXPERIENCES", GUILayout.Width(150f));
            GUILayout.Label("GUILD ID (ROLE)", GUILayout.Width(150f));
            GUILayout.Label("SEASON POINTS/TOTAL", GUILayout.Width(150f));
            GUILayout.Label("ONLINE", GUILayout.Width(50f));
            GUILayout.Space(10);
            GUILayout.EndHorizontal();
            // scrollPosition is shared with tabs 3 and 4, so one scroll offset carries over when
            // switching between them.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, string.Empty);
            // PlayersOnline.Count is used as the row count; it grows in the same branch of OnRead
            // as the other player lists, so all indexes are valid together.
            for (int i = 0; i < PlayersOnline.Count; i++) {
                GUILayout.BeginHorizontal();
                GUILayout.Label(PlayersRegisteredUserName[i], GUILayout.Width(150f));
                GUILayout.Label(PlayersRegisteredNickName[i], GUILayout.Width(150f));
                GUILayout.Label(PlayersRegisteredLevel[i], GUILayout.Width(50f));
                GUILayout.Label(PlayersRegisteredXp[i], GUILayout.Width(150f));
                GUILayout.Label(PlayersRegisteredGuild[i] + "(" + PlayersRegisteredGuildRole[i] +")", GUILayout.Width(150f));
                GUILayout.Label(PlayersRegisteredSeasonPts[i] + "/" + PlayersRegisteredSeasonPtsTotal[i], GUILayout.Width(150f));
                // The toggle's return value is discarded, so this checkbox only shows the stored
                // state and clicking it does not change PlayersOnline.
                GUILayout.Toggle(PlayersOnline[i], "", GUILayout.Width(50f));

                // Sends a "ResetPlayer" command with this row's username; its reply is only taken
                // off the queue by OnRead.
                if (GUILayout.Button("RESET")) {
                    arr = new JSONObject(JSONObject.Type.ARRAY);
                    arr.Add("ResetPlayer");
                    arr.Add(PlayersRegisteredUserName[i]);
                    SendToSocket.Add("ResetPlayer");
                    SendSocket(arr);
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        } else if (WindowId == 1) {
            GUILayout.Space(10);
            for (int i = 0; i < PlayersOnline.Count; i++) {
                GUILayout.BeginHorizontal();
                GUILayout.Label(PlayersRegisteredUserName[i], GUILayout.Width(150f));
                GUILayout.Label(PlayersRegisteredNickName[i], GUILayout.Width(150f));
                PlayersSendMessageTo[i] = GUILayout.Toggle(PlayersSendMessageTo[i], "");
                GUILayout.EndHorizontal();
            }
            GUILayout.Space(10);
            GUILayout.Label("MESSAGE", GUILayout.Width(100f));
            GUILayout.Space(10);
            message = GUILayout.TextField(message, GUILayout.Width(300f), GUILayout.Height(150f));
            GUILayout.Space(10);
            // The message text comes first, and each checked player's username is appended with a
            // tab-comma-tab separator. For example, "hi" with users p1 and p2 checked gives
            // "SendMessageTo\t,\thi\t,\tp1\t,\tp2".
            if (GUILayout.Button("SEND") && message != string.Empty) {
                int nmbOfPlayersSendMessageTo = 0;
                messageSend = "SendMessageTo\t,\t" + message;
                for (int i = 0; i < PlayersSendMessageTo.Count; i++) {
                    if (PlayersSendMessageTo[i]) {
                        messageSend += "\t,\t" + PlayersRegisteredUserName[i];
                        nmbOfPlayersSendMessageTo += 1;
                    }
                }
                // With no player checked, nothing is logged.
                if(nmbOfPlayersSendMessageTo>0)
                Debug.Log(messageSend);
            }

        } else if (WindowId == 2) {
            // Leaderboard tab: lists the Steam rows filled by OnDownloadScore; it is empty until
            // the download finishes.
            for (int i = 0; i < SteamUserNames.Count; i++) {
                GUILayout.BeginHorizontal();
                GUILayout.Label(SteamUserNames[i], GUILayout.Width(250f));
                GUILayout.Label(SteamUserNickNames[i], GUILayout.Width(250f));
                GUILayout.Label(SteamUserPoints[i], GUILayout.Width(250f));
                GUILayout.EndHorizontal();
            }
        } else if (WindowId == 3) {
            // Catalogue tab: a header row, an input row for a new item, then one row per item in
            // OurInventory.
            GUILayout.BeginHorizontal();
            GUILayout.Label("NAME", GUILayout.Width(100f));
            GUILayout.Label("ICON", GUILayout.Width(100f));
            GUILayout.Label("TYPE", GUILayout.Width(100f));
            GUILayout.Label("PR.", GUILayout.Width(25f));
            GUILayout.Label("SEC.", GUILayout.Width(25f));
            GUILayout.Label("EN.", GUILayout.Width(25f));
            GUILayout.Label("RATE", GUILayout.Width(25f));
            GUILayout.Label("BASE ID", GUILayout.Width(100f));
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            newItemName = GUILayout.TextField(newItemName, GUILayout.Width(100f));
            newItemIcon = GUILayout.TextField(newItemIcon, GUILayout.Width(100f));
            newItemType = GUILayout.TextField(newItemType, GUILayout.Width(100f));
            newItemPrimary = GUILayout.TextField(newItemPrimary, GUILayout.Width(25f));
            newItemSecondary = GUILayout.TextField(newItemSecondary, GUILayout.Width(25f));
            newItemEnergy = GUILayout.TextField(newItemEnergy, GUILayout.Width(25f));
            newItemRate = GUILayout.TextField(newItemRate, GUILayout.Width(25f));
            newItemId = GUILayout.TextField(newItemId, GUILayout.Width(100f));
            GUILayout.EndHorizontal();
            // Two requests go out in sequence: the add command with the eight input values, tagged
            // "AddItemList", then a fresh "GetItemList" so the table picks up the new item. OnRead
            // expects their replies in that order.
            if (GUILayout.Button("Add Item")) {
                arr = new JSONObject(JSONObject.Type.ARRAY);
                arr.Add("AddToItemList");
                arr.Add(newItemIcon);
                arr.Add(newItemName);
                arr.Add(newItemType);
                arr.Add(newItemPrimary);
                arr.Add(newItemSecondary);
                arr.Add(newItemRate);
                arr.Add(newItemEnergy);
                arr.Add(newItemId);
                SendToSocket.Add("AddItemList");
                SendSocket(arr);
                arr = new JSONObject(JSONObject.Type.ARRAY);
                arr.Add("GetItemList");
                SendToSocket.Add("GetItemList");
                SendSocket(arr);

            }
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, string.Empty);
            // Each row's toggle at the end (ItemListChange[i]) switches the row between read-only
            // labels and editable fields; edits change OurInventory only in memory until SAVE is
            // pressed.
            for (int i = 0; i < OurInventory.Item_Name.Count; i++) {
                GUILayout.BeginHorizontal();
                if (ItemListChange[i]) {
                    OurInventory.Item_Name[i] = GUILayout.TextField(OurInventory.Item_Name[i], GUILayout.Width(100f));
                    OurInventory.Icon_Name[i] = GUILayout.TextField(OurInventory.Icon_Name[i], GUILayout.Width(100f));
                    OurInventory.Item_Type[i] = GUILayout.TextField(OurInventory.Item_Type[i], GUILayout.Width(100f));
                    OurInventory.Item_Base_Primary[i] = GUILayout.TextField(OurInventory.Item_Base_Primary[i], GUILayout.Width(25f));
                    OurInventory.Item_Base_Secondary[i] = GUILayout.TextField(OurInventory.Item_Base_Secondary[i], GUILayout.Width(25f));
                    OurInventory.Item_Base_Energy[i] = GUILayout.TextField(OurInventory.Item_Base_Energy[i], GUILayout.Width(25f));
                    OurInventory.Item_Base_Rate[i] = GUILayout.TextField(OurInventory.Item_Base_Rate[i], GUILayout.Width(25f));
                    OurInventory.Item_Base_ID[i] = GUILayout.TextField(OurInventory.Item_Base_ID[i], GUILayout.Width(100f));
                    // SAVE sends eight separate update messages, one per field, each as command,
                    // item unique id, column name and value. Each one queues its own "UpdateItem"
                    // tag so that the eight replies are each taken off the queue.
                    if (GUILayout.Button("SAVE")) {
                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("icon_name");
                        arr.Add(OurInventory.Icon_Name[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_name");
                        arr.Add(OurInventory.Item_Name[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_baseid");
                        arr.Add(OurInventory.Item_Base_ID[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_type");
                        arr.Add(OurInventory.Item_Type[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_primary");
                        arr.Add(OurInventory.Item_Base_Primary[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_secondary");
                        arr.Add(OurInventory.Item_Base_Secondary[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_energy");
                        arr.Add(OurInventory.Item_Base_Energy[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateInItemList");
                        arr.Add(OurInventory.Item_Unigue_ID[i]);
                        arr.Add("item_rate");
                        arr.Add(OurInventory.Item_Base_Rate[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);
                    }
                } else {
                    // Read-only view of the same eight columns shown in edit mode.
                    GUILayout.Label(OurInventory.Item_Name[i], GUILayout.Width(100f));
                    GUILayout.Label(OurInventory.Icon_Name[i], GUILayout.Width(100f));
                    GUILayout.Label(OurInventory.Item_Type[i], GUILayout.Width(100f));
                    GUILayout.Label(OurInventory.Item_Base_Primary[i], GUILayout.Width(25f));
                    GUILayout.Label(OurInventory.Item_Base_Secondary[i], GUILayout.Width(25f));
                    GUILayout.Label(OurInventory.Item_Base_Energy[i], GUILayout.Width(25f));
                    GUILayout.Label(OurInventory.Item_Base_Rate[i], GUILayout.Width(25f));
                    GUILayout.Label(OurInventory.Item_Base_ID[i], GUILayout.Width(100f));
                }
                // Must come after the row is drawn; toggling takes effect on the next redraw and
                // adds the SAVE button for this row.
                ItemListChange[i] = GUILayout.Toggle(ItemListChange[i], "");
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        } else if (WindowId == 4) {
            GUILayout.BeginHorizontal();
            GUILayout.Label("NAME", GUILayout.Width(150f));
            GUILayout.Label("BASE ID", GUILayout.Width(150f));
            GUILayout.Label("ICON NAME", GUILayout.Width(150f));
            GUILayout.Label("TYPE", GUILayout.Width(150f));
            GUILayout.Label("PRIM", GUILayout.Width(50f));
            GUILayout.Label("SEC", GUILayout.Width(50f));
            GUILayout.Label("ENERGY", GUILayout.Width(50f));
            GUILayout.Label("RATE", GUILayout.Width(50f));
            GUILayout.EndHorizontal();
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, string.Empty);
            // Rows come from DefaultInventory; DefaultEquipmentChange and
            // DefaultEquipmentInProfile are added in the same place in OnRead, so they stay the
            // same length as Item_Name.
            for (int i = 0; i < DefaultInventory.Item_Name.Count; i++) {
                GUILayout.BeginHorizontal();
                if (!DefaultEquipmentChange[i]) {
                    GUILayout.Label(DefaultInventory.Item_Name[i], GUILayout.Width(150f));
                    GUILayout.Label(DefaultInventory.Item_Base_ID[i], GUILayout.Width(150f));
                    GUILayout.Label(DefaultInventory.Icon_Name[i], GUILayout.Width(150f));
                    GUILayout.Label(DefaultInventory.Item_Type[i], GUILayout.Width(150f));
                    GUILayout.Label(DefaultInventory.Item_Base_Primary[i], GUILayout.Width(50f));
                    GUILayout.Label(DefaultInventory.Item_Base_Secondary[i], GUILayout.Width(50f));
                    GUILayout.Label(DefaultInventory.Item_Base_Energy[i], GUILayout.Width(50f));
                    GUILayout.Label(DefaultInventory.Item_Base_Rate[i], GUILayout.Width(50f));
                } else {
                    DefaultInventory.Item_Name[i] = GUILayout.TextField(DefaultInventory.Item_Name[i], GUILayout.Width(150f));
                    DefaultInventory.Item_Base_ID[i] = GUILayout.TextField(DefaultInventory.Item_Base_ID[i], GUILayout.Width(150f));
                    DefaultInventory.Icon_Name[i] = GUILayout.TextField(DefaultInventory.Icon_Name[i], GUILayout.Width(150f));
                    DefaultInventory.Item_Type[i] = GUILayout.TextField(DefaultInventory.Item_Type[i], GUILayout.Width(150f));
                    DefaultInventory.Item_Base_Primary[i] = GUILayout.TextField(DefaultInventory.Item_Base_Primary[i], GUILayout.Width(50f));
                    DefaultInventory.Item_Base_Secondary[i] = GUILayout.TextField(DefaultInventory.Item_Base_Secondary[i], GUILayout.Width(50f));
                    DefaultInventory.Item_Base_Energy[i] = GUILayout.TextField(DefaultInventory.Item_Base_Energy[i], GUILayout.Width(50f));
                    DefaultInventory.Item_Base_Rate[i] = GUILayout.TextField(DefaultInventory.Item_Base_Rate[i], GUILayout.Width(50f));
                    // The in-profile flag can only be changed while the row is in edit mode.
                    DefaultEquipmentInProfile[i] = GUILayout.Toggle(DefaultEquipmentInProfile[i], "", GUILayout.Width(50f));

                    // Sends nine field updates, the eight item columns plus "in_profile" as the
                    // bool's string form, each with its own "UpdateItem" tag.
                    if (GUILayout.Button("UPDATE")) {
                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("icon_name");
                        arr.Add(DefaultInventory.Icon_Name[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_name");
                        arr.Add(DefaultInventory.Item_Name[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_baseid");
                        arr.Add(DefaultInventory.Item_Base_ID[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_type");
                        arr.Add(DefaultInventory.Item_Type[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_primary");
                        arr.Add(DefaultInventory.Item_Base_Primary[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_secondary");
                        arr.Add(DefaultInventory.Item_Base_Secondary[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_energy");
                        arr.Add(DefaultInventory.Item_Base_Energy[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("item_rate");
                        arr.Add(DefaultInventory.Item_Base_Rate[i]);
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);

                        arr = new JSONObject(JSONObject.Type.ARRAY);
                        arr.Add("UpdateDefaultEquipment");
                        arr.Add(DefaultInventory.Item_Unigue_ID[i]);
                        arr.Add("in_profile");
                        arr.Add(DefaultEquipmentInProfile[i].ToString());
                        SendToSocket.Add("UpdateItem");
                        SendSocket(arr);
                    }
                }
                DefaultEquipmentChange[i] = GUILayout.Toggle(DefaultEquipmentChange[i], "");
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }

    }

    /// <summary>
    /// Runs as a coroutine: the inventories are created first so that OnGUI tabs 3 and 4 can read
    /// their counts right away. The login and the Steam lookup start only after Steam reports it is
    /// initialized and a further two seconds have passed.
    /// </summary>
    IEnumerator Start() {
        DefaultInventory = new InventoryItems();
        OurInventory = new InventoryItems();
        // Polls once per frame until SteamManager.Initialized is true; without Steam ready, the
        // SteamUserStats calls below would be made too early.
        while (!SteamManager.Initialized) {
            yield return null;
        }

        yield return new WaitForSeconds(2f);
        // Login payload is a two-element array sent on "admin login". This one does not go through
        // SendSocket and does not queue a tag.
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("<ADMIN_USER>");
        arr.Add("<ADMIN_PASSWORD>");
        socket.Emit("admin login", arr);
        // The login reply starts the player poll, and every "admin response" goes to OnRead.
        socket.On("admin login", OnReadLogin);
        socket.On("admin response", OnRead);
        m_callResultFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create(OnFindLeaderboard);
        m_callResultEntryScore = CallResult<LeaderboardScoresDownloaded_t>.Create(OnDownloadScore);
        // Looks up the leaderboard named "Seasons"; OnFindLeaderboard then runs with the result.
        SteamAPICall_t TheSteamAPICall = SteamUserStats.FindLeaderboard("Seasons");
        m_callResultFindLeaderboard.Set(TheSteamAPICall);
    }
	
    /// <summary>
    /// Emits the shared arr field on "admin request"; every caller fills arr right before the call
    /// and queues a matching tag in SendToSocket.
    /// </summary>
    private void SendSocket(JSONObject MyArr) {
        socket.Emit("admin request", arr);
    }

    /// <summary>
    /// Any reply on "admin login" starts GetRegister right away and then every 30 seconds for as
    /// long as this component runs.
    /// </summary>
    public void OnReadLogin(SocketIOEvent e) {
        InvokeRepeating("GetRegister", 0f, 30f);
    }
    /// <summary>
    /// Requests all registered players and queues "GetRegisters"; each reply merges players by
    /// username, so repeated polls refresh rows instead of adding new ones.
    /// </summary>
    private void GetRegister() {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("GetAllRegisteredPlayers");
        SendToSocket.Add("GetRegisters");
        SendSocket(arr);
    }

    /// <summary>
    /// Player lists, kept at the same index and keyed by username. Nickname is set only when a
    /// player is first seen; the other values are replaced on each poll.
    /// </summary>
    public List<string> PlayersRegisteredUserName = new List<string>();
    List<string> PlayersRegisteredNickName = new List<string>();
    List<string> PlayersRegisteredLevel = new List<string>();
    List<string> PlayersRegisteredXp = new List<string>();
    List<string> PlayersRegisteredGuild = new List<string>();
    List<string> PlayersRegisteredGuildRole = new List<string>();
    List<string> PlayersRegisteredSeasonPts = new List<string>();
    List<string> PlayersRegisteredSeasonPtsTotal = new List<string>();

    /// <summary>
    /// PlayersOnline and PlayersSendMessageTo are parallel to the player lists, ItemListChange to
    /// OurInventory, and the two DefaultEquipment lists to DefaultInventory.
    /// </summary>
    List<bool> PlayersOnline = new List<bool>();
    List<bool> PlayersSendMessageTo = new List<bool>();
    List<bool> ItemListChange = new List<bool>();
    List<bool> DefaultEquipmentChange = new List<bool>();
    List<bool> DefaultEquipmentInProfile = new List<bool>();

    /// <summary>
    /// Season lists are appended on every "GetAllSeasons" reply without checking for duplicates, so
    /// they grow by the full season count each time that reply arrives.
    /// </summary>
    List<string> SeasonIds = new List<string>();
    List<string> SeasonStartDate = new List<string>();
    List<string> SeasonEndDate = new List<string>();


    /// <summary>
    /// FIFO of request tags. Each request appends one tag, and each "admin response" removes the
    /// first tag, which decides how the reply is read. This relies on the server answering in
    /// request order.
    /// </summary>
    List<string> SendToSocket = new List<string>();
    
    private Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Handles every "admin response". The reply's second element is taken as an array of flat JSON
    /// objects, split into records by text and parsed one at a time. Data replies can send the next
    /// request in the chain: GetRegisters leads to GetDefaultEquipment, which leads to GetItemList,
    /// which leads to GetAllSeasons.
    /// </summary>
    public void OnRead(SocketIOEvent e) {
        Debug.Log(e.data.ToString());
        Debug.Log(SendToSocket[0]);
        // The splitter takes the object boundaries out of the text, so each piece has to get back
        // the brace that the split removed.
        string[] splitObj = { "},{" };
        if (SendToSocket[0] == "GetRegisters") {
            SendToSocket.RemoveAt(0);
            // Drops the first and last characters (the array brackets) and splits on "},{". For
            // example, [{"a":1},{"a":2},{"a":3}] gives {"a":1 and "a":2 and "a":3}, which are then
            // repaired below.
            string[] listIndMsg = e.data.list[1].ToString().Substring(1, (e.data.list[1].ToString().Length - 2)).Split(splitObj, System.StringSplitOptions.RemoveEmptyEntries);
            for (int m = 0; m < listIndMsg.Length; m++) {
                if (m == 0) {
                    // The first piece has lost its closing brace unless it was the only record.
                    // One record such as {"a":1} ends in '}' and is parsed as it is.
                    if (listIndMsg[m][listIndMsg[m].Length - 1] != '}') {
                        myJson = JSON.Parse(listIndMsg[m] + "}");
                    } else {
                        myJson = JSON.Parse(listIndMsg[m]);
                    }
                } else if (m == (listIndMsg.Length - 1)) {
                    // The last piece keeps its closing brace but has lost its opening one.
                    myJson = JSON.Parse("{" + listIndMsg[listIndMsg.Length - 1]);
                } else {
                    // Middle pieces have lost both braces.
                    myJson = JSON.Parse("{" + listIndMsg[m] + "}");
                }
                // Username is the key; a known player gets level, experience, guild and season
                // points refreshed in place.
                if (PlayersRegisteredUserName.Contains(myJson["username"].Value)) {
                    int index = PlayersRegisteredUserName.IndexOf(myJson["username"].Value);
                    PlayersRegisteredGuild[index] = myJson["guild_name"].Value;
                    // A guild name that reads "null" in any letter case is shown as guild "none"
                    // with role "-".
                    if (myJson["guild_name"].Value.ToString().ToLower() == "null") {
                        PlayersRegisteredGuildRole[index] = "-";
                        PlayersRegisteredGuild[index] = "none";
                    } else {
                        PlayersRegisteredGuildRole[index] = myJson["user_guildrole"].Value;
                        PlayersRegisteredGuild[index] = myJson["guild_name"].Value;
                    }
                    PlayersRegisteredLevel[index] = myJson["user_level"].Value;
                    PlayersRegisteredXp[index] = myJson["user_experience"].Value;
                    PlayersRegisteredSeasonPts[index] = myJson["user_seasonpts"].Value;
                    PlayersRegisteredSeasonPtsTotal[index] = myJson["user_totalspts"].Value;
                } else {
                    // A new player is added to every player list, including false online and
                    // message flags, so that all lists keep the same length.
                    PlayersRegisteredUserName.Add(myJson["username"].Value);
                    PlayersRegisteredNickName.Add(myJson["nickname"].Value);
                    if (myJson["guild_name"].Value.ToString().ToLower() == "null") {
                        PlayersRegisteredGuildRole.Add("-");
                        PlayersRegisteredGuild.Add("none");
                    } else {
                        PlayersRegisteredGuildRole.Add(myJson["user_guildrole"].Value);
                        PlayersRegisteredGuild.Add(myJson["guild_name"].Value);
                    }
                    PlayersRegisteredLevel.Add(myJson["user_level"].Value);
                    PlayersRegisteredXp.Add(myJson["user_experience"].Value);
                    PlayersRegisteredSeasonPts.Add(myJson["user_seasonpts"].Value);
                    PlayersRegisteredSeasonPtsTotal.Add(myJson["user_totalspts"].Value);
                    PlayersOnline.Add(false);
                    PlayersSendMessageTo.Add(false);
                }
            }
            // Asks for default equipment only while none is held; after a reply with at least one
            // item, later polls skip the equipment, items and seasons chain.
            if (DefaultInventory.Item_Name.Count == 0) {
                arr = new JSONObject(JSONObject.Type.ARRAY);
                arr.Add("GetDefaultEquipment");
                SendToSocket.Add("GetDefaultEquipment");
                SendSocket(arr);
            }
            // Calls a method named Login on the scripts of this GameObject after each player poll
            // reply.
            gameObject.SendMessage("Login");
        } else if (SendToSocket[0] == "GetAllSeasons") {
            SendToSocket.RemoveAt(0);
            string[] listIndMsg = e.data.list[1].ToString().Substring(1, (e.data.list[1].ToString().Length - 2)).Split(splitObj, System.StringSplitOptions.RemoveEmptyEntries);
            for (int m = 0; m < listIndMsg.Length; m++) {
                if (m == 0) {
                    if (listIndMsg[m][listIndMsg[m].Length - 1] != '}') {
                        myJson = JSON.Parse(listIndMsg[m] + "}");
                    } else {
                        myJson = JSON.Parse(listIndMsg[m]);
                    }
                } else if (m == (listIndMsg.Length - 1)) {
                    myJson = JSON.Parse("{" + listIndMsg[listIndMsg.Length - 1]);
                } else {
                    myJson = JSON.Parse("{" + listIndMsg[m] + "}");
                }
                SeasonStartDate.Add(myJson["season_startdate"].Value);
                SeasonEndDate.Add(myJson["season_enddate"].Value);
                SeasonIds.Add(myJson["season_num"].Value);
            }            
        } else if (SendToSocket[0] == "AddItemList") {
            SendToSocket.RemoveAt(0);
        } else if (SendToSocket[0] == "UpdateItem" || SendToSocket[0] == "ResetPlayer") {
            SendToSocket.RemoveAt(0);
        } else if (SendToSocket[0] == "GetItemList") {
            SendToSocket.RemoveAt(0);
            string[] listIndMsg = e.data.list[1].ToString().Substring(1, (e.data.list[1].ToString().Length - 2)).Split(splitObj, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < listIndMsg.Length; i++) {
                if (i == 0) {
                    if (listIndMsg[i][listIndMsg[i].Length - 1] != '}') {
                        myJson = JSON.Parse(listIndMsg[i] + "}");
                    } else {
                        myJson = JSON.Parse(listIndMsg[i]);
                    }
                } else if (i == (listIndMsg.Length - 1)) {
                    myJson = JSON.Parse("{" + listIndMsg[listIndMsg.Length - 1]);
                } else {
                    myJson = JSON.Parse("{" + listIndMsg[i] + "}");
                }
                if (!OurInventory.Item_Name.Contains(myJson["item_name"].Value)) {
                    OurInventory.Icon_Name.Add(myJson["icon_name"].Value);
                    OurInventory.Item_Name.Add(myJson["item_name"].Value);
                    OurInventory.Item_Base_Primary.Add(myJson["item_primary"].Value);
                    OurInventory.Item_Base_Secondary.Add(myJson["item_secondary"].Value);
                    OurInventory.Item_Type.Add(myJson["item_type"].Value);
                    OurInventory.Item_Rarity.Add(myJson["item_rarity"].Value);
                    OurInventory.Item_Level.Add(myJson["item_level"].Value);
                    OurInventory.Item_Base_Rate.Add(myJson["item_rate"].Value);
                    OurInventory.Item_Base_Energy.Add(myJson["item_energy"].Value);
                    OurInventory.Item_Total_Slots.Add(myJson["item_totalslots"].Value);
                    OurInventory.Item_Slot_1.Add(myJson["item_slot1"].Value);
                    OurInventory.Item_Slot_2.Add(myJson["item_slot2"].Value);
                    OurInventory.Item_Slot_3.Add(myJson["item_slot3"].Value);
                    OurInventory.Item_Slot_4.Add(myJson["item_slot4"].Value);
                    OurInventory.Item_Total_Extra_Stats.Add(myJson["item_xtrastats"].Value);
                    OurInventory.Item_Extra_1.Add(myJson["item_xtrastat1"].Value);
                    OurInventory.Item_Extra_2.Add(myJson["item_xtrastat2"].Value);
                    OurInventory.Item_Extra_3.Add(myJson["item_xtrastat3"].Value);
                    OurInventory.Item_Extra_4.Add(myJson["item_xtrastat4"].Value);
                    OurInventory.Item_Trade.Add(myJson["item_fortrade"].Value);
                    OurInventory.Item_Base_ID.Add(myJson["item_baseid"].Value);
                    OurInventory.Item_Picked_Up_Lvl.Add(myJson["item_pickuplvl"].Value);
                    OurInventory.Item_Unigue_ID.Add(myJson["item_id"].Value);
                    // A new catalogue row starts in read-only mode in tab 3.
                    ItemListChange.Add(false);
                } else {
                    int index = OurInventory.Item_Name.IndexOf(myJson["item_name"].Value);
                    OurInventory.Icon_Name[index] = myJson["icon_name"].Value;
                    OurInventory.Item_Name[index] = myJson["item_name"].Value;
                    OurInventory.Item_Level[index] = myJson["item_level"].Value;
                    OurInventory.Item_Base_Primary[index] = myJson["item_primary"].Value;
                    OurInventory.Item_Base_Secondary[index] = myJson["item_secondary"].Value;
                    OurInventory.Item_Slot_1[index] = myJson["item_slot1"].Value;
                    OurInventory.Item_Slot_2[index] = myJson["item_slot2"].Value;
                    OurInventory.Item_Slot_3[index] = myJson["item_slot3"].Value;
                    OurInventory.Item_Slot_4[index] = myJson["item_slot4"].Value;
                    OurInventory.Item_Extra_1[index] = myJson["item_xtrastat1"].Value;
                    OurInventory.Item_Extra_2[index] = myJson["item_xtrastat2"].Value;
                    OurInventory.Item_Extra_3[index] = myJson["item_xtrastat3"].Value;
                    OurInventory.Item_Extra_4[index] = myJson["item_xtrastat4"].Value;
                    OurInventory.Item_Trade[index] = myJson["item_fortrade"].Value;
                }
            }
            // After the item list is handled, the seasons are requested next.
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("GetAllSeasons");
            SendToSocket.Add("GetAllSeasons");
            SendSocket(arr);
         } else if (SendToSocket[0] == "GetDefaultEquipment") {
            SendToSocket.RemoveAt(0);
            string[] listIndMsg = e.data.list[1].ToString().Substring(1, (e.data.list[1].ToString().Length - 2)).Split(splitObj, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < listIndMsg.Length; i++) {
                if (i == 0) {
                    if (listIndMsg[i][listIndMsg[i].Length - 1] != '}') {
                        myJson = JSON.Parse(listIndMsg[i] + "}");
                    } else {
                        myJson = JSON.Parse(listIndMsg[i]);
                    }
                } else if (i == (listIndMsg.Length - 1)) {
                    myJson = JSON.Parse("{" + listIndMsg[listIndMsg.Length - 1]);
                } else {
                    myJson = JSON.Parse("{" + listIndMsg[i] + "}");
                }
                if (!DefaultInventory.Item_Name.Contains(myJson["item_name"].Value)) {
                    DefaultInventory.Icon_Name.Add(myJson["icon_name"].Value);
                    DefaultInventory.Item_Name.Add(myJson["item_name"].Value);
                    DefaultInventory.Item_Base_Primary.Add(myJson["item_primary"].Value);
                    DefaultInventory.Item_Base_Secondary.Add(myJson["item_secondary"].Value);
                    DefaultInventory.Item_Type.Add(myJson["item_type"].Value);
                    DefaultInventory.Item_Rarity.Add(myJson["item_rarity"].Value);
                    DefaultInventory.Item_Level.Add(myJson["item_level"].Value);
                    DefaultInventory.Item_Base_Rate.Add(myJson["item_rate"].Value);
                    DefaultInventory.Item_Base_Energy.Add(myJson["item_energy"].Value);
                    DefaultInventory.Item_Total_Slots.Add(myJson["item_totalslots"].Value);
                    DefaultInventory.Item_Slot_1.Add(myJson["item_slot1"].Value);
                    DefaultInventory.Item_Slot_2.Add(myJson["item_slot2"].Value);
                    DefaultInventory.Item_Slot_3.Add(myJson["item_slot3"].Value);
                    DefaultInventory.Item_Slot_4.Add(myJson["item_slot4"].Value);
                    DefaultInventory.Item_Total_Extra_Stats.Add(myJson["item_xtrastats"].Value);
                    DefaultInventory.Item_Extra_1.Add(myJson["item_xtrastat1"].Value);
                    DefaultInventory.Item_Extra_2.Add(myJson["item_xtrastat2"].Value);
                    DefaultInventory.Item_Extra_3.Add(myJson["item_xtrastat3"].Value);
                    DefaultInventory.Item_Extra_4.Add(myJson["item_xtrastat4"].Value);
                    DefaultInventory.Item_Trade.Add(myJson["item_fortrade"].Value);
                    DefaultInventory.Item_Base_ID.Add(myJson["item_baseid"].Value);
                    DefaultInventory.Item_Picked_Up_Lvl.Add(myJson["item_pickuplvl"].Value);
                    DefaultInventory.Item_Unigue_ID.Add(myJson["item_id"].Value);
                    DefaultEquipmentChange.Add(false);
                    if (myJson["in_profile"].Value == "true") {
                        DefaultEquipmentInProfile.Add(true);
                    } else {
                        DefaultEquipmentInProfile.Add(false);
                    }
                } else {
                    int index = DefaultInventory.Item_Name.IndexOf(myJson["item_name"].Value);
                    DefaultInventory.Icon_Name[index] = myJson["icon_name"].Value;
                    DefaultInventory.Item_Name[index] = myJson["item_name"].Value;
                    DefaultInventory.Item_Level[index] = myJson["item_level"].Value;
                    DefaultInventory.Item_Base_Primary[index] = myJson["item_primary"].Value;
                    DefaultInventory.Item_Base_Secondary[index] = myJson["item_secondary"].Value;
                    DefaultInventory.Item_Slot_1[index] = myJson["item_slot1"].Value;
                    DefaultInventory.Item_Slot_2[index] = myJson["item_slot2"].Value;
                    DefaultInventory.Item_Slot_3[index] = myJson["item_slot3"].Value;
                    DefaultInventory.Item_Slot_4[index] = myJson["item_slot4"].Value;
                    DefaultInventory.Item_Extra_1[index] = myJson["item_xtrastat1"].Value;
                    DefaultInventory.Item_Extra_2[index] = myJson["item_xtrastat2"].Value;
                    DefaultInventory.Item_Extra_3[index] = myJson["item_xtrastat3"].Value;
                    DefaultInventory.Item_Extra_4[index] = myJson["item_xtrastat4"].Value;
                    DefaultInventory.Item_Trade[index] = myJson["item_fortrade"].Value;
                }
            }
            // After default equipment is loaded, the full item list is requested.
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("GetItemList");
            SendToSocket.Add("GetItemList");
            SendSocket(arr);
        }
    }

    /// <summary>
    /// Goes out on the "request" event rather than "admin request", so its reply comes on
    /// "response", which this panel does not read; no tag is queued for it.
    /// </summary>
    public void RequestCurrentSeasonLeaderBoard() {
        // A local array is used instead of the shared field, so any arr being built for SendSocket
        // is left as it is.
        JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("GetCurrentSeasonLeaderboards");
        arr.Add("1");
        socket.Emit("request", arr);
       
    }

    /// <summary>
    /// Closes the socket connection when the application exits.
    /// </summary>
    private void OnApplicationQuit() {
        socket.Close();
    }
}
