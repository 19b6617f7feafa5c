/*
 * Drives the play-menu map: it fills a fixed set of area slots under Areas from AddArea calls,
 * shows the selected area's details, and launches solo, co-op, PvP and guild co-op games as Photon
 * rooms. Area data lives in parallel lists. The public Areas* lists are indexed by slot, which is
 * also the child index under Areas, while the private guild lists follow the order of
 * AreasNamesGuildRaided. CheckRooms polls the Photon room list every three seconds, keeps one
 * MissionRoom item per listed room and marks guild areas as besieged or available; SelectArea and
 * the buttons read that state. Guild co-op starts with a random join; on failure the server is
 * asked over the socket, and its "guild coop" reply creates a room named after the area, which is
 * how CheckRooms later recognises the siege. Start must run before AddArea, because it clears the
 * lists and hides every slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using SocketIO;
using SimpleJSON;

public class PlayMenuMap : MonoBehaviour
{
    /// <summary>
    /// Slot-indexed area lists: entry i describes the area shown by child i of Areas, and all five
    /// grow together in AddArea. Start replaces them with empty lists, so values set in the
    /// Inspector are discarded.
    /// </summary>
    public List<string> AreasNames = new List<string>();
    public List<int> AreasDifficulty = new List<int>();
    public List<int> AreasEventId = new List<int>();
    public List<bool> AreasIsGuildArea = new List<bool>();
    public List<bool> AreasIsAvailable = new List<bool>();
    /// <summary>
    /// Slot index of the highlighted area. -1 means nothing is selected yet, and SelectArea checks
    /// for it before clearing the old highlight.
    /// </summary>
    public int SelectedAreaId = -1;

    /// <summary>
    /// Parent whose children are the area slots; its child count caps how many areas AddArea keeps.
    /// </summary>
    public GameObject Areas;

    public UnityEngine.UI.Button SoloGameBut;
    public UnityEngine.UI.Button CoopGameBut;
    public UnityEngine.UI.Button GuildCoopBut;
    public UnityEngine.UI.Button[] PvpsModes;
    /// <summary>
    /// Only the first entry is written, with the siege message shown when a guild co-op join finds
    /// that the area's room already exists.
    /// </summary>
    public Text[] AreaInfos;


    public Sprite NoGuildIcon;

    /// <summary>
    /// Guild lists indexed by position in AreasNamesGuildRaided rather than by slot. Get that index
    /// with AreasNamesGuildRaided.IndexOf(name) before reading any of them.
    /// </summary>
    private List<string> AreasNamesGuildRaided = new List<string>();
    private List<string> AreasGuildOwners = new List<string>();
    /// <summary>
    /// Guild that currently holds a room for the area, copied by CheckRooms from the room's
    /// GuildName property. It is empty when no such room is listed.
    /// </summary>
    private List<string> AreasGuildSiegers = new List<string>();
    private List<List<string>> AreasGuildBonuses = new List<List<string>>();
    /// <summary>
    /// Per-area list of crystal costs, where entry d-1 is the cost to raise the area from
    /// difficulty d.
    /// </summary>
    private List<List<int>> AreasUpdateCosts = new List<List<int>>();
    /// <summary>
    /// Moment the area opens. AddArea stores the current time when no unlock time is given, so such
    /// an area counts as unlocked at once.
    /// </summary>
    private List<DateTime> AreasGuildTimeToUnlock = new List<DateTime>();
    private List<string> AreasGuildTimeToBeat = new List<string>();

    /// <summary>
    /// Last instance that ran Awake, giving other scripts static access to the map.
    /// </summary>
    public static PlayMenuMap TheMap;

    public UnityEngine.UI.Button UpdateGuildAreaBtn;
    public UnityEngine.UI.Button SubmitUpdateGuildAreaBtn;
    public GameObject UpdateAreaWindow;
    public UnityEngine.UI.Text UpdateAreaCost;
    /// <summary>
    /// EnableUpdate fills these labels from the three lists below, which are read in parallel by
    /// the same index.
    /// </summary>
    public List<Text> UpdatesTexts = new List<Text>();
    public List<int> UpdatesLevelUnlocked = new List<int>();
    public List<string> UpdatesUnlockText = new List<string>();
    public List<string> UpdatesUpdateText = new List<string>();
    public GameObject PlayDifficultiesHolder;
    /// <summary>
    /// Set by UpdateArea and cleared one second later by IsUpdatingStop, so repeated clicks within
    /// that second send only one request.
    /// </summary>
    bool IsUpdating;

    void Update()
    {
        // Each difficulty toggle is forced on while its GameObject is active and off while it is
        // hidden, so isOn mirrors visibility every frame rather than user clicks.
        for(int i = 0; i < Difficulties.Length; i++)
        {
            if(Difficulties[i].gameObject.activeSelf)
            {
                Difficulties[i].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            }
            else
            {
                Difficulties[i].GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            }
        }

        // RoomsObj holds one item per room CheckRooms accepted, so this counter follows its
        // three-second refresh.
        if(RoomsCounterText)
        {
            RoomsCounterText.text = RoomsObj.Count + " AVAILABLE ROOMS";
        }

        // PvP swaps the solo and co-op buttons for the PvP mode buttons and hides the difficulty
        // picker. Otherwise the reverse happens, with solo play disabled while defense mode is on.
        if(PVPMode.isOn)
        {
            SoloGameBut.gameObject.SetActive(false);
            CoopGameBut.gameObject.SetActive(false);
            for(int i = 0; i < PvpsModes.Length; i++)
            {
                PvpsModes[i].gameObject.SetActive(true);
            }
            PlayDifficultiesHolder.SetActive(false);
        }
        else
        {
            SoloGameBut.gameObject.SetActive(true);
            CoopGameBut.gameObject.SetActive(true);
            if(DefenseMode.isOn)
            {
                SoloGameBut.interactable = false;
                SoloGameBut.enabled = false;
            }
            else
            {
                SoloGameBut.interactable = true;
                SoloGameBut.enabled = true;
            }
            for(int i = 0; i < PvpsModes.Length; i++)
            {
                PvpsModes[i].gameObject.SetActive(false);
            }
            PlayDifficultiesHolder.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the upgrade window for the area in AreaNameTry only when the player's guild role is
    /// not "Member" and the area is below difficulty 5; otherwise it does nothing. AreaNameTry must
    /// name a stored area, as set by SelectArea.
    /// </summary>
    void EnableUpdate()
    {
        int AreaId = AreasNames.IndexOf(AreaNameTry);
        if(CharacterData.Data.chara.GuildRole != "Member" && AreasDifficulty[AreaId] < 5)
        {
            // Costs are indexed by current difficulty minus one: at difficulty 2 the cost shown is
            // AreasUpdateCosts[AreaId][1], compared against the guild's crystals. The cap of 5
            // keeps the index at 3 or below.
            UpdateAreaCost.text = "COST:"+CharacterData.Data.chara.GuildCrystals+"/"+AreasUpdateCosts[AreaId][AreasDifficulty[AreaId]-1];
            if(AreasUpdateCosts[AreaId][AreasDifficulty[AreaId]-1] <= CharacterData.Data.chara.GuildCrystals)
            {
                SubmitUpdateGuildAreaBtn.interactable = true;
            }
            else
            {
                SubmitUpdateGuildAreaBtn.interactable = false;
            }
            // All labels are cleared first so text from a previously opened area does not linger
            // below the new list.
            int UpdatesTextsIt = 0;
            for(int i = 0; i < UpdatesTexts.Count; i ++)
            {
                UpdatesTexts[i].text = string.Empty;
            }
            // The next level is difficulty+1. At difficulty 2, entries whose unlock level is 3
            // show their unlock text, entries at 1 or 2 show their update text, and higher ones
            // are skipped. Matches are packed from the first label on, so UpdatesTexts needs as
            // many labels as there are matching entries.
            for(int i = 0; i < UpdatesLevelUnlocked.Count; i++)
            {
                if(UpdatesLevelUnlocked[i] == AreasDifficulty[AreaId]+1)
                {
                    UpdatesTexts[UpdatesTextsIt].text = UpdatesUnlockText[i];
                    UpdatesTextsIt++;
                }
                else if(UpdatesLevelUnlocked[i] < AreasDifficulty[AreaId]+1)
                {
                    UpdatesTexts[UpdatesTextsIt].text = UpdatesUpdateText[i];
                    UpdatesTextsIt++;
                }
            }
            // The play menu is hidden so that only the upgrade window shows.
            UI_NEW_CONTROLLER.MyUI.PlayMenu.SetActive(false);
            UpdateAreaWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the upgrade request for AreaNameTry over the socket and raises the local difficulty by
    /// one straight away, without waiting for a reply, then closes the window and switches menu.
    /// </summary>
    void UpdateArea()
    {
        if(!IsUpdating)
        {
            IsUpdating = true;
            SocketManagerV2.ZENRELORSockets.SendMessage("UpdateArea",AreaNameTry);
            int AreaId = AreasNames.IndexOf(AreaNameTry);
            AreasDifficulty[AreaId]++;
            // Lifts the click guard after one second.
            Invoke("IsUpdatingStop",1f);
            UpdateAreaWindow.gameObject.SetActive(false);
            UI_NEW_CONTROLLER.MyUI.SwitchMenu(12);
        }
    }

    void IsUpdatingStop()
    {
        IsUpdating = false;
    }

    void Awake()
    {
        TheMap = this;
    }

    /// <summary>
    /// Adds a new area into the next free slot, or refreshes an existing one found by name,
    /// updating its icon, name label, five difficulty pips and guild data. Only guild areas are
    /// processed: a call with isGuildArea false returns at once. Areas beyond the number of slots
    /// are dropped, and every call hides the slots after the last area.
    /// </summary>
    public void AddArea(string name, int Difficulty, int EventId, bool isGuildArea, bool isAvailable, List<int> UpdateCosts, string Bonus = "", string GuildOwner = "", string TimeToUnlock = "", string TimeToBeat = "")
    {
        if(!isGuildArea)
        {
            return;
        }
        // The literal text "null" for the owner is treated as no owner, so the icon falls back to
        // NoGuildIcon and the area counts as unowned in CheckRooms and SelectArea.
        if(GuildOwner == "null")
        {
            GuildOwner = string.Empty;
        }
        if(!AreasNames.Contains(name))
        {
            // Slots fill in order: the new area takes the child at index AreasNames.Count, which
            // keeps each list index equal to its child index. When every child is used, the area
            // is dropped.
            if(AreasNames.Count == Areas.transform.childCount)
            {
                return;
            }
            else
            {
                Areas.transform.GetChild(AreasNames.Count).gameObject.SetActive(true);
                AreasNames.Add(name);
                if(isGuildArea)
                {
                    Areas.transform.GetChild(AreasNames.Count-1).transform.FindChild("IconGuild").gameObject.SetActive(true);
                    Areas.transform.GetChild(AreasNames.Count-1).GetComponent<Image>().sprite = GuildAreaIcon;
                }
                else
                {
                    // Event 8 picks the DefendArea marker; any other event picks the normal
                    // marker.
                    if(EventId == 8)
                    {
                        Areas.transform.GetChild(AreasNames.Count-1).transform.FindChild("IconGuild").GetComponent<Image>().sprite = DefendArea;
                    }
                    else
                    {
                        Areas.transform.GetChild(AreasNames.Count-1).transform.FindChild("IconGuild").GetComponent<Image>().sprite = NoramalArea;
                    }
                    Areas.transform.GetChild(AreasNames.Count-1).GetComponent<Image>().sprite = DungeonAreaIcon;
                }
                AreasDifficulty.Add(Difficulty);
                Areas.transform.GetChild(AreasNames.Count-1).FindChild("Time").GetComponent<Text>().text = name;
                // There are five pips, named Difficulty1 to Difficulty5, and pip i+1 is coloured
                // when Difficulty > i. Difficulty 3 therefore colours three pips (green for guild
                // areas, red otherwise) and greys the last two.
                for(int i = 0; i < 5; i++)
                {
                    if (Difficulty > i)
                    {
                        if (isGuildArea)
                        {
                            Areas.transform.GetChild(AreasNames.Count - 1).FindChild("Diff").FindChild("Difficulty" + (i + 1).ToString()).GetComponent<Image>().color = Color.green;
                        }
                        else
                        {
                            Areas.transform.GetChild(AreasNames.Count - 1).FindChild("Diff").FindChild("Difficulty" + (i + 1).ToString()).GetComponent<Image>().color = Color.red;
                        }
                    }
                    else
                    {
                        Areas.transform.GetChild(AreasNames.Count - 1).FindChild("Diff").FindChild("Difficulty" + (i + 1).ToString()).GetComponent<Image>().color = Color.grey;
                    }
                }
                AreasEventId.Add(EventId);
                AreasIsGuildArea.Add(isGuildArea);
                if(isGuildArea)
                {
                    // An empty or "null" unlock time means the area unlocks now. Any other string
                    // is handed to DateTime.Parse, which throws if it cannot read it.
                    DateTime UnlockDateTime = DateTime.Now;
                    if(TimeToUnlock != string.Empty && TimeToUnlock != "null")
                    {
                        UnlockDateTime = DateTime.Parse(TimeToUnlock);
                    }
                    List<string> bonuses = new List<string>();
                    // Bonus is a comma-separated list. SelectArea later reads each piece as a
                    // three-letter attribute code followed by a percentage, such as "ATT10".
                    string[] the_bonuses = Bonus.Split(',');
                    for(int i = 0; i < the_bonuses.Length; i++)
                    {
                        bonuses.Add(the_bonuses[i]);
                    }
                    AreasGuildBonuses.Add(bonuses);
                    AreasGuildTimeToUnlock.Add(UnlockDateTime);
                    AreasGuildOwners.Add(GuildOwner);
                    AreasGuildTimeToBeat.Add(TimeToBeat);
                    // A new area starts with no sieger; CheckRooms fills one in when a room named
                    // after the area appears.
                    AreasGuildSiegers.Add(string.Empty);
                    AreasNamesGuildRaided.Add(name);
                    AreasUpdateCosts.Add(UpdateCosts);
                    // An owned area shows its owner's guild icon, looked up by guild name through
                    // the leaderboard's icon name.
                    if (GuildOwner != string.Empty) {
                            Areas.transform.GetChild(AreasNames.Count-1).transform.FindChild("IconGuild").GetComponent<Image>().sprite = UI_NEW_CONTROLLER.MyUI.Guild.ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(GuildOwner));
                    }
                    else 
                    {
                        Areas.transform.GetChild(AreasNames.Count-1).transform.FindChild("IconGuild").GetComponent<Image>().sprite = NoGuildIcon;
                    }
                }
                AreasIsAvailable.Add(isAvailable);
            }
        }
        else
        {
            // For an existing area, the slot is refreshed in place and its entries are overwritten
            // at the same index. The guild lists are updated at the area's position in
            // AreasNamesGuildRaided.
            int Id = AreasNames.IndexOf(name);
            if(isGuildArea)
            {
                Areas.transform.GetChild(Id).transform.FindChild("IconGuild").gameObject.SetActive(true);
                Areas.transform.GetChild(Id).GetComponent<Image>().sprite = GuildAreaIcon;
            }
            else
            {
                if(EventId == 8)
                {
                    Areas.transform.GetChild(Id).transform.FindChild("IconGuild").GetComponent<Image>().sprite = DefendArea;
                }
                else
                {
                    Areas.transform.GetChild(Id).transform.FindChild("IconGuild").GetComponent<Image>().sprite = NoramalArea;
                }
                Areas.transform.GetChild(Id).GetComponent<Image>().sprite = DungeonAreaIcon;
            }
            AreasDifficulty[Id] = Difficulty;
            AreasEventId[Id] = EventId;
            AreasIsGuildArea[Id] = isGuildArea;
            AreasDifficulty[Id] = Difficulty;
            for(int i = 0; i < 5; i++)
            {
                if (Difficulty > i)
                {
                    if (isGuildArea)
                    {
                        Areas.transform.GetChild(Id).FindChild("Diff").FindChild("Difficulty" + (i + 1).ToString()).GetComponent<Image>().color = Color.green;
                    }
                    else
                    {
                        Areas.transform.GetChild(Id).FindChild("Diff").FindChild("Difficulty" + (i + 1).ToString()).GetComponent<Image>().color = Color.red;
                    }
                }
                else
                {
                    Areas.transform.GetChild(Id).FindChild("Diff").FindChild("Difficulty" + (i + 1).ToString()).GetComponent<Image>().color = Color.grey;
                }
            }
            if(isGuildArea)
            {
                int AreaGuildId = AreasNamesGuildRaided.IndexOf(name);
                AreasGuildTimeToBeat[AreaGuildId] = TimeToBeat;
                AreasGuildOwners[AreaGuildId] = GuildOwner;

                if (GuildOwner != string.Empty) {
                    Areas.transform.GetChild(Id).transform.FindChild("IconGuild").GetComponent<Image>().sprite = UI_NEW_CONTROLLER.MyUI.Guild.ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(GuildOwner));
                }
                else 
                {
                    Areas.transform.GetChild(Id).transform.FindChild("IconGuild").GetComponent<Image>().sprite = NoGuildIcon;
                }
                List<string> bonuses = new List<string>();
                string[] the_bonuses = Bonus.Split(',');
                for(int i = 0; i < the_bonuses.Length; i++)
                {
                    bonuses.Add(the_bonuses[i]);
                }
                AreasGuildBonuses[AreaGuildId] = bonuses;
                DateTime UnlockDateTime = DateTime.Now;
                if(TimeToUnlock != string.Empty && TimeToUnlock != "null")
                {
                    UnlockDateTime = DateTime.Parse(TimeToUnlock);
                }
                if (GuildOwner != string.Empty) {
                    Areas.transform.GetChild(Id).transform.FindChild("IconGuild").GetComponent<Image>().sprite = UI_NEW_CONTROLLER.MyUI.Guild.ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(GuildOwner));
                }
                else 
                {
                    Areas.transform.GetChild(Id).transform.FindChild("IconGuild").GetComponent<Image>().sprite = NoGuildIcon;
                }
                AreasGuildTimeToUnlock[AreaGuildId] = UnlockDateTime;
            }
            AreasIsAvailable[Id] = isAvailable;
        }

        // Every slot past the last area is hidden, so slots never show content left from earlier
        // calls.
        for(int i = AreasNames.Count; i < Areas.transform.childCount; i++)
        {
            Areas.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public Sprite GuildAreaIcon;
    public Sprite DungeonAreaIcon;
    public Sprite NoramalArea;
    public Sprite DefendArea;
    public Sprite SurvivalArea;
    public Sprite PVPArea;

    public Text RoomsCounterText;

    // Use this for initialization
    void Start()
    {
        // The detail labels and the upgrade button stay hidden until an area is selected.
        OwnerText.gameObject.SetActive(false);
        DifficultyText.gameObject.SetActive(false);
        MainMissionText.gameObject.SetActive(false);
        RewardsText.gameObject.SetActive(false);
        SiegerText.gameObject.SetActive(false);
        TimeLeftText.gameObject.SetActive(false);
        UpdateGuildAreaBtn.gameObject.SetActive(false);

        // The lists are recreated empty, so areas come only from AddArea calls made after this
        // runs.
        AreasNames = new List<string>();
        AreasDifficulty = new List<int>();
        AreasEventId = new List<int>();
        AreasIsGuildArea = new List<bool>();
        AreasIsAvailable = new List<bool>();

        GuildCoopBut.gameObject.SetActive(false);
        AreasNamesGuildRaided = new List<string>();
        AreasGuildOwners = new List<string>();
        AreasGuildSiegers = new List<string>();

        // All slots start hidden; AddArea reveals them one by one.
        for(int i = 0; i < Areas.transform.childCount;i++)
        {
            Areas.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The server's replies to guild co-op requests arrive as "guild coop" and are handled by
        // JoinGuildCoop.
        SocketManagerV2.ZENRELORSockets.socket.On("guild coop", JoinGuildCoop);
        SocketManagerV2.ZENRELORSockets.socket.On("end coop", LeftGuildCoop);
        // The first call starts the three-second polling loop.
        CheckRooms();
    }

    public GameObject RoomObj;
    public GameObject RoomsContainer;

    /// <summary>
    /// RoomsNames and RoomsObj are parallel: entry i is the name and list item of one room.
    /// RoomsFound is rebuilt on every scan.
    /// </summary>
    List<int> EmptyList = new List<int>();
    List<string> RoomsFound = new List<string>();
    List<string> PreviousRoomsFound = new List<string>();
    List<string> RoomsNames = new List<string>();
    List<GameObject> RoomsObj = new List<GameObject>();

    public Toggle ExploreMode;
    public Toggle DefenseMode;
    public Toggle PVPMode;
    public Toggle EndlessMode;

    /// <summary>
    /// Difficulty toggles in ascending order: toggle i stands for difficulty i+1, and
    /// DifficultyNames[d-1] is the label for difficulty d.
    /// </summary>
    public Toggle[] Difficulties;
    public string[] DifficultyNames;

    /// <summary>
    /// Scans Photon's room list, keeps the room list UI in step with it, and updates the siege and
    /// availability state of the guild areas.
    /// </summary>
    private void CheckRooms()
    {
        // The first call schedules this method every three seconds. Later calls see the pending
        // invoke and do not schedule it again.
        if(!IsInvoking("CheckRooms"))
        {
            InvokeRepeating("CheckRooms",0,3);
        }

        RoomsFound = new List<string>();
        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            // A room whose name matches a guild area is that area's siege room, because
            // JoinGuildCoop names rooms after the area. It never gets a list item. If another
            // guild holds it, the area is marked unavailable, and the holding guild is recorded as
            // the sieger.
            if(AreasNamesGuildRaided.Contains(room.name))
            {
                RoomsFound.Add(room.name);
                if(room.customProperties["GuildName"].ToString() != CharacterData.Data.chara.GuildName)
                {
                    AreasIsAvailable[AreasNames.IndexOf(room.name)] = false;
                }
                AreasGuildSiegers[AreasNamesGuildRaided.IndexOf(room.name)] = room.customProperties["GuildName"].ToString();
                continue;
            }
            // Rooms from a different game version are skipped entirely and never reach RoomsFound,
            // so any existing item for one is removed by the loop below.
            if(room.customProperties["Version"].ToString() != CharacterData.Data.chara.GameVersion)
            {
                continue;
            }
            // A new room gets a list item under RoomsContainer, and game type "5" shows "S" in
            // place of the event. These properties can be read from the room list only because the
            // methods that create rooms pass their names as lobby properties.
            if(!RoomsNames.Contains(room.name))
            {
                GameObject RoomObjTry = (GameObject)Instantiate(RoomObj);
                RoomObjTry.transform.SetParent(RoomsContainer.transform,false);
                if(room.customProperties["GameType"].ToString() == "5")
                {
                    RoomObjTry.GetComponent<MissionRoom>().AssignRoomInfos(room.name,int.Parse(room.customProperties["Diff"].ToString()),room.customProperties["OwnerLvl"].ToString(),room.playerCount,room.maxPlayers,room.open,"S", room.customProperties["Owner"].ToString());
                }
                else
                {
                    RoomObjTry.GetComponent<MissionRoom>().AssignRoomInfos(room.name,int.Parse(room.customProperties["Diff"].ToString()),room.customProperties["OwnerLvl"].ToString(),room.playerCount,room.maxPlayers,room.open,room.customProperties["Event"].ToString(), room.customProperties["Owner"].ToString());
                }
                RoomsObj.Add(RoomObjTry);
                RoomsFound.Add(room.name);
                RoomsNames.Add(room.name);
            }
            else 
            {
                // A known room has its item refreshed with the current player count and open
                // state. If the item has been destroyed, both parallel entries are dropped.
                RoomsFound.Add(room.name);
                int RIndex = RoomsNames.IndexOf(room.name);
                if(RoomsObj[RIndex]!=null)
                {
                    if(RIndex < RoomsObj.Count)
                    {
                        if(room.customProperties["GameType"].ToString() == "5")
                        {
                            RoomsObj[RIndex].GetComponent<MissionRoom>().AssignRoomInfos(room.name,int.Parse(room.customProperties["Diff"].ToString()),room.customProperties["OwnerLvl"].ToString(),room.playerCount,room.maxPlayers,room.open,"S", room.customProperties["Owner"].ToString());
                        }
                        else
                        {
                            RoomsObj[RIndex].GetComponent<MissionRoom>().AssignRoomInfos(room.name,int.Parse(room.customProperties["Diff"].ToString()),room.customProperties["OwnerLvl"].ToString(),room.playerCount,room.maxPlayers,room.open,room.customProperties["Event"].ToString(), room.customProperties["Owner"].ToString());
                        }
                    }
                }
                else
                {
                    RoomsObj.RemoveAt(RIndex);
                    RoomsNames.RemoveAt(RIndex);
                }
            }
        }

        // Rooms missing from this scan are removed. The i-- re-examines the index the removal
        // shifted into, so adjacent stale rooms are all caught.
        for(int i = 0; i < RoomsNames.Count; i++)
        {
            if(!RoomsFound.Contains(RoomsNames[i]))
            {
                RoomsNames.RemoveAt(i);
                if(RoomsObj[i]!=null)
                {
                    Destroy(RoomsObj[i]);
                    RoomsObj.RemoveAt(i);
                }
                else
                {
                    RoomsObj.RemoveAt(i);
                }
                i--;
            }
        }
        // For guild areas with no listed siege room, availability follows the unlock time:
        // available once AreasGuildTimeToUnlock has passed, unavailable before that. If the
        // player's own guild owns the area, its availability is left as it is. In both cases the
        // sieger is cleared.
        for(int i = 0; i < AreasNamesGuildRaided.Count; i++)
        {
            if(!RoomsFound.Contains(AreasNamesGuildRaided[i]) && AreasGuildOwners[AreasNames.IndexOf(AreasNamesGuildRaided[i])] == string.Empty)
            {
                if(DateTime.Compare(AreasGuildTimeToUnlock[i], DateTime.Now) <= 0)
                {
                    AreasIsAvailable[AreasNames.IndexOf(AreasNamesGuildRaided[i])] = true;
                }
                else
                {
                    AreasIsAvailable[AreasNames.IndexOf(AreasNamesGuildRaided[i])] = false;
                }
                AreasGuildSiegers[i] = string.Empty;
            }
            else if(!RoomsFound.Contains(AreasNamesGuildRaided[i]) && AreasGuildOwners[AreasNames.IndexOf(AreasNamesGuildRaided[i])] != string.Empty)
            {
                if(AreasGuildOwners[AreasNames.IndexOf(AreasNamesGuildRaided[i])] == CharacterData.Data.chara.GuildName)
                {
                }
                else if(DateTime.Compare(AreasGuildTimeToUnlock[i], DateTime.Now) <= 0)
                {
                    AreasIsAvailable[AreasNames.IndexOf(AreasNamesGuildRaided[i])] = true;
                }
                else
                {
                    AreasIsAvailable[AreasNames.IndexOf(AreasNamesGuildRaided[i])] = false;
                }
                AreasGuildSiegers[i] = string.Empty;
            }
        }
        // Keeps a separate copy of this scan's room names.
        PreviousRoomsFound = new List<string>();
        for(int i = 0; i < RoomsFound.Count; i++)
        {
            PreviousRoomsFound.Add(RoomsFound[i]);
        }
    }

    void ReloadMaps()
    {
    }

    public bool isLoading;

    /// <summary>
    /// Refreshes the countdown and sieger label for the selected guild area. It does nothing while
    /// a game is loading, and acts only for a selected index above 0 and within range.
    /// </summary>
    void CheckTimeSpans()
    {
        if(isLoading)
        {
            return;
        }
        if(SelectedAreaId > 0 && SelectedAreaId < AreasNames.Count)
        {
            
            if(AreasIsGuildArea[SelectedAreaId])
            {
                int AreaId = AreasNamesGuildRaided.IndexOf(AreasNames[SelectedAreaId]);
                // TSpan turns negative once the unlock time has passed. Only the still-locked
                // branch prints it, as hours:minutes:seconds without padding, for example 1:5:9.
                TimeSpan TSpan = AreasGuildTimeToUnlock[AreaId] - DateTime.Now;
                if(DateTime.Compare(AreasGuildTimeToUnlock[AreaId], DateTime.Now) <= 0)
                {
                    // After unlock, an area is available only when no guild is sieging it.
                    if(AreasGuildSiegers[AreaId] != string.Empty)
                    {
                        AreasIsAvailable[SelectedAreaId] = false;
                        SiegerText.gameObject.SetActive(true);
                        SiegerText.text = AreasGuildSiegers[AreaId];
                    }
                    else
                    {
                        AreasIsAvailable[SelectedAreaId] = true;
                        SiegerText.gameObject.SetActive(false);
                    }
                    TimeLeftText.gameObject.SetActive(false);
                }
                else
                {
                    TimeLeftText.gameObject.SetActive(true);
                    if(AreasGuildSiegers[AreaId] != string.Empty)
                    {
                        TimeLeftText.text = (TSpan).Hours.ToString()+":"+(TSpan).Minutes.ToString()+":"+(TSpan).Seconds.ToString();
                    }
                    else
                    {
                        TimeLeftText.text = (TSpan).Hours.ToString()+":"+(TSpan).Minutes.ToString()+":"+(TSpan).Seconds.ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a three-letter bonus code to its display label; unknown codes come back unchanged.
    /// </summary>
    private string AttributeChange(string attr)
    {
        switch ((string)attr)
        {
            case "ATT":
                attr = "Damage";
                break;
            case "DEF":
                attr = "Defense";
                break;
            case "ENE":
                attr = "Energy";
                break;
            case "HEA":
            case "Hp":
                attr = "Health";
                break;
            case "SPE":
                attr = "Speed";
                break;
            case "REG":
                attr = "Regen.";
                break;
            case "EXP":
                attr = "Exp.";
                break;
            case "LUC":
                attr = "Lucky";
                break;
        }

        return attr;
    }

    /// <summary>
    /// Mission descriptions indexed by event id minus one.
    /// </summary>
    public string[] MainMissionDesc = new string[0];
    public string[] SecMissionDesc = new string[0];

    public Text AreaNameText;
    public Text OwnerText;
    public Text DifficultyText;
    public Text MainMissionText;
    public Text RewardsText;
    public Text SiegerText;
    public Text TimeLeftText;

    /// <summary>
    /// Highlights the slot at AreaId, stores its name in AreaNameTry for the upgrade and guild
    /// co-op actions, and fills the detail panel. Calls are ignored while a game is loading. AreaId
    /// must be a valid slot whose difficulty is at least 1, since difficulty d reads
    /// DifficultyNames[d-1].
    /// </summary>
    public void SelectArea(int AreaId)
    {
        if(isLoading)
        {
            return;
        }
        // The previous slot's highlight is turned off before the new one is shown.
        if(SelectedAreaId != -1)
        {
            Areas.transform.GetChild(SelectedAreaId).FindChild("Image").gameObject.SetActive(false);
            DifficultyText.gameObject.SetActive(true);
            MainMissionText.gameObject.SetActive(true);
        }
        SelectedAreaId = AreaId;
        Areas.transform.GetChild(SelectedAreaId).FindChild("Image").gameObject.SetActive(true);
        AreaNameText.text = AreasNames[AreaId];
        // Event 0 shows "Random". With five descriptions, event 3 shows MainMissionDesc[2]. An
        // event id equal to or beyond the array length falls back to the ExitEvent enum name.
        if(AreasEventId[AreaId] == 0)
        {
            MainMissionText.text = "Random";
        }
        else if(MainMissionDesc.Length > AreasEventId[AreaId])
        {
            MainMissionText.text = MainMissionDesc[AreasEventId[AreaId]-1];
        }
        else
        {
            MainMissionText.text = ((EventsController.ExitEvent)AreasEventId[AreaId]).ToString();
        }
        AreaNameTry = AreasNames[SelectedAreaId];
        if(AreasIsGuildArea[AreaId])
        {
            int GuildNameIndex = AreasNamesGuildRaided.IndexOf(AreasNames[AreaId]);
            OwnerText.gameObject.SetActive(true);
            RewardsText.gameObject.SetActive(true);
            SiegerText.gameObject.SetActive(false);
            TimeLeftText.gameObject.SetActive(false);

            // Owner rules: members of the owning guild get no guild co-op button, and only its
            // non-Member roles see the upgrade button. Other guilds, or everyone when the area is
            // unowned, get the guild co-op button.
            if(AreasGuildOwners[GuildNameIndex] != string.Empty)
            {
                OwnerText.text = AreasGuildOwners[GuildNameIndex];
                if(AreasGuildOwners[GuildNameIndex] == CharacterData.Data.chara.GuildName)
                {
                    if(CharacterData.Data.chara.GuildRole != "Member")
                    {
                        UpdateGuildAreaBtn.gameObject.SetActive(true);
                        UpdateGuildAreaBtn.interactable = true;
                    }
                    else
                    {
                        UpdateGuildAreaBtn.gameObject.SetActive(false);
                        UpdateGuildAreaBtn.interactable = false;
                    }
                    GuildCoopBut.gameObject.SetActive(false);
                }
                else
                {
                    UpdateGuildAreaBtn.interactable = false;
                    GuildCoopBut.gameObject.SetActive(true);
                }
            }
            else
            {
                OwnerText.text = "None";
                UpdateGuildAreaBtn.gameObject.SetActive(false);
                UpdateGuildAreaBtn.interactable = false;
                GuildCoopBut.gameObject.SetActive(true);
            }
            TimeSpan TSpan = AreasGuildTimeToUnlock[GuildNameIndex]-DateTime.Now;
            if(DateTime.Compare(AreasGuildTimeToUnlock[GuildNameIndex], DateTime.Now) <= 0)
            {

                if(AreasGuildSiegers[GuildNameIndex] != string.Empty)
                {
                    SiegerText.gameObject.SetActive(true);
                    SiegerText.text = AreasGuildSiegers[GuildNameIndex];
                    DifficultyText.text = DifficultyNames[AreasDifficulty[AreaId]-1];
                    // Each bonus is split into its number, Substring(3), and its code, the first
                    // three characters. The bonuses "ATT10" and "DEF5" give "+10% Damage,+5%
                    // Defense".
                    RewardsText.text = "+";
                    for(int j = 0; j < AreasGuildBonuses[GuildNameIndex].Count; j++)
                    {
                        if(j != AreasGuildBonuses[GuildNameIndex].Count-1)
                        {
                            RewardsText.text += AreasGuildBonuses[GuildNameIndex][j].Substring(3) + "% "+AttributeChange(AreasGuildBonuses[GuildNameIndex][j].Substring(0,3)) + ",+";
                        }
                        else
                        {
                            RewardsText.text += AreasGuildBonuses[GuildNameIndex][j].Substring(3)+"% "+AttributeChange(AreasGuildBonuses[GuildNameIndex][j].Substring(0,3));
                        }
                    }
                }
                else
                {
                    DifficultyText.text = DifficultyNames[AreasDifficulty[AreaId]-1];
                    RewardsText.text = "+";
                    for(int j = 0; j < AreasGuildBonuses[GuildNameIndex].Count; j++)
                    {
                        if(j != AreasGuildBonuses[GuildNameIndex].Count-1)
                        {
                            RewardsText.text += AreasGuildBonuses[GuildNameIndex][j].Substring(3) + "% "+AttributeChange(AreasGuildBonuses[GuildNameIndex][j].Substring(0,3)) + ",+";
                        }
                        else
                        {
                            RewardsText.text += AreasGuildBonuses[GuildNameIndex][j].Substring(3)+"% "+AttributeChange(AreasGuildBonuses[GuildNameIndex][j].Substring(0,3));
                        }
                    }
                }
            }
            else
            {
                if(AreasGuildSiegers[GuildNameIndex] != string.Empty)
                {
                    SiegerText.text = AreasGuildSiegers[GuildNameIndex];
                    DifficultyText.text = DifficultyNames[AreasDifficulty[AreaId]-1];
                    TimeLeftText.gameObject.SetActive(true);
                    TimeLeftText.gameObject.SetActive(true);
                    TimeLeftText.text = TSpan.Hours.ToString()+":"+TSpan.Minutes.ToString()+":"+TSpan.Seconds.ToString();
                }
                else
                {
                    TimeLeftText.gameObject.SetActive(true);
                    DifficultyText.text = DifficultyNames[AreasDifficulty[AreaId]-1];
                    TimeLeftText.text = TSpan.Hours.ToString()+":"+TSpan.Minutes.ToString()+":"+TSpan.Seconds.ToString();
                    RewardsText.text = "+";
                    for(int j = 0; j < AreasGuildBonuses[GuildNameIndex].Count; j++)
                    {
                        if(j != AreasGuildBonuses[GuildNameIndex].Count-1)
                        {
                            RewardsText.text += AreasGuildBonuses[GuildNameIndex][j].Substring(3) + "% "+AttributeChange(AreasGuildBonuses[GuildNameIndex][j].Substring(0,3)) + ",+";
                        }
                        else
                        {
                            RewardsText.text += AreasGuildBonuses[GuildNameIndex][j].Substring(3)+"% "+AttributeChange(AreasGuildBonuses[GuildNameIndex][j].Substring(0,3));
                        }
                    }
                }
            }
            // Guild co-op is blocked when the player has no guild, when another guild is sieging
            // the area, or when the area is unavailable.
            if(CharacterData.Data.chara.GuildName == string.Empty || (AreasGuildSiegers[GuildNameIndex] != string.Empty && AreasGuildSiegers[GuildNameIndex] != CharacterData.Data.chara.GuildName) || !AreasIsAvailable[AreaId])
            {
                GuildCoopBut.interactable = false;
                GuildCoopBut.enabled = false;
            }
            else
            {
                GuildCoopBut.interactable = true;
                GuildCoopBut.enabled = true;
            }
        }
        else
        {
            // For a non-guild area the guild details are hidden, and guild co-op is enabled for
            // any player who belongs to a guild.
            UpdateGuildAreaBtn.gameObject.SetActive(false);
            UpdateGuildAreaBtn.interactable = false;
            DifficultyText.text = DifficultyNames[AreasDifficulty[AreaId]-1];
            OwnerText.gameObject.SetActive(false);
            RewardsText.gameObject.SetActive(false);
            SiegerText.gameObject.SetActive(false);
            TimeLeftText.gameObject.SetActive(false);
            SoloGameBut.gameObject.SetActive(true);
            CoopGameBut.gameObject.SetActive(true);
            if(CharacterData.Data.chara.GuildName == string.Empty)
            {
                GuildCoopBut.interactable = false;
                GuildCoopBut.enabled = false;
            }
            else
            {
                GuildCoopBut.interactable = true;
                GuildCoopBut.enabled = true;
            }
            GuildCoopBut.gameObject.SetActive(true);       
        }
    }

    /// <summary>
    /// Creates a hidden, closed, one-player room for the selected area, carrying the area's event
    /// and difficulty. The room is named area + nickname + a number from 0 to 100. It then hides
    /// the play buttons and sets isLoading, which freezes selection.
    /// </summary>
    void JoinSoloGame()
    {
        Loading.LoadingScreen.StartLoading();
        // Property names listed for the lobby; other clients can read only these from the room
        // list, and CheckRooms relies on them.
        string[] CustomPropertiesPhoton = {"GameType","Event","Diff","Version","Owner"};
        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
            { "GameType", 0 },
            { "Event", AreasEventId[SelectedAreaId].ToString()},
            { "Diff", AreasDifficulty[SelectedAreaId] },
            { "Version",  CharacterData.Data.chara.GameVersion},
            { "Owner",  CharacterData.Data.chara.Player_NickName}
        };
        UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
        PhotonNetwork.CreateRoom (AreasNames[SelectedAreaId]+CharacterData.Data.chara.Player_NickName+UnityEngine.Random.Range(0,101), false, false, 1, hash, CustomPropertiesPhoton);
        SoloGameBut.gameObject.SetActive(false);
        CoopGameBut.gameObject.SetActive(false);
        GuildCoopBut.gameObject.SetActive(false);
        isLoading = true;
    }

    void OnEnable()
    {
        // Seeds Unity's random generator from the clock each time the menu is enabled, so room
        // name suffixes vary between sessions.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }

    /// <summary>
    /// Creates a private single-player room from the mode toggles rather than from the selected
    /// area: event 8 for defense, game type 5 for endless (otherwise 0), and the difficulty from
    /// the toggles.
    /// </summary>
    void JoinSoloGamev2()
    {
        Loading.LoadingScreen.StartLoading();
        string[] CustomPropertiesPhoton = {"GameType","Event","Diff","OwnerLvl","Version","Owner"};
        string GameType = (0).ToString();
        string EventId = (0).ToString();
        if(DefenseMode.isOn)
        {
            EventId = (8).ToString();
        }
        if(EndlessMode != null && EndlessMode.isOn)
        {
            GameType = (5).ToString();
        }
        string TheDifficulty = (1).ToString();
        // The last difficulty toggle that is on wins: toggles 0 and 2 on give "3", and none on
        // keeps "1".
        for(int i = 0; i < Difficulties.Length;i++)
        {
            if(Difficulties[i].isOn)
            {
                TheDifficulty = (i+1).ToString();
            }
        }
        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
            { "GameType", GameType },
            { "Event", EventId },
            { "Diff", TheDifficulty },
            { "OwnerLvl", CharacterData.Data.chara.Player_Level},
            { "Version",  CharacterData.Data.chara.GameVersion},
            { "Owner",  CharacterData.Data.chara.Player_NickName}
        };
        UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
        PhotonNetwork.CreateRoom (CharacterData.Data.chara.Player_NickName+UnityEngine.Random.Range(0,101), false, false, 1, hash, CustomPropertiesPhoton);
    }

    /// <summary>
    /// Mode sets the player cap: 2 gives 4 players, 3 gives 8, and any other value gives 2. The
    /// mode itself is stored as Diff, and the room is visible and open, with game type 2 and event
    /// -1.
    /// </summary>
    public void CreatePvpGame(int Mode){
        Loading.LoadingScreen.StartLoading();
        string[] CustomPropertiesPhoton = {"GameType","Event","Diff","OwnerLvl","Version","Owner"};
        string GameTypeId = "2";
        int PlayersNum = 2;
        if(Mode == 2) {
            PlayersNum = 4;
        }else if(Mode == 3) {
            PlayersNum = 8;
        }

        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
            { "GameType", GameTypeId},
            { "Event", "-1"},
            { "Diff", Mode},
            { "OwnerLvl", CharacterData.Data.chara.Player_Level},
            { "Version",  CharacterData.Data.chara.GameVersion},
            { "Owner",  CharacterData.Data.chara.Player_NickName}
        };
        UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
        PhotonNetwork.CreateRoom (CharacterData.Data.chara.Player_NickName+UnityEngine.Random.Range(1,101),true,true,PlayersNum, hash, CustomPropertiesPhoton);
    }

    /// <summary>
    /// Creates a visible, open co-op room for four players. Defense sets event 8. PvP overrides
    /// this with game type 2, event -1 and eight players, and endless then sets game type 5
    /// whatever else was chosen.
    /// </summary>
    void JoinCoopGamev2()
    {
        Loading.LoadingScreen.StartLoading();
        string[] CustomPropertiesPhoton = {"GameType","Event","Diff","OwnerLvl","Version","Owner"};
        string EventId = (0).ToString();
        string GameType = (1).ToString();
        if(DefenseMode.isOn)
        {
            EventId = (8).ToString();
        }
        int PlayersNum = 4;
        if(PVPMode.isOn)
        {
            EventId = (-1).ToString();
            GameType = (2).ToString();
            PlayersNum = 8;
        }
        if(EndlessMode != null && EndlessMode.isOn)
        {
        GameType = (5).ToString();
        }
        string TheDifficulty = (1).ToString();
        for(int i = 0; i < Difficulties.Length;i++)
        {
            if(Difficulties[i].isOn)
            {
                TheDifficulty = (i+1).ToString();
            }
        }

        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
            { "GameType", GameType},
            { "Event", EventId},
            { "Diff", TheDifficulty},
            { "OwnerLvl", CharacterData.Data.chara.Player_Level},
            { "Version",  CharacterData.Data.chara.GameVersion},
            { "Owner",  CharacterData.Data.chara.Player_NickName}
        };
        UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
        PhotonNetwork.CreateRoom (CharacterData.Data.chara.Player_NickName+UnityEngine.Random.Range(1,101),true,true,PlayersNum, hash, CustomPropertiesPhoton);
    }

    /// <summary>
    /// Tries to join any room for the selected area whose GuildName is the player's guild, capped
    /// at four players. Setting GuildCoop sends a failure down the guild path of
    /// OnPhotonRandomJoinFailed.
    /// </summary>
    void JoinGuildCoopGame()
    {
        Loading.LoadingScreen.StartLoading();
        GuildCoop = true;
        isLoading = true;
        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
            { "Area", AreaNameTry },
            { "GuildName", CharacterData.Data.chara.GuildName }
        };
        UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
        PhotonNetwork.JoinRandomRoom(hash, 4);
    }

    /// <summary>
    /// Photon calls this when a direct join fails; it stops the loading screen and loads scene 2.
    /// </summary>
    void OnPhotonJoinRoomFailed(object[] codeAndMsg){
        Loading.LoadingScreen.StopLoading();
        PhotonNetwork.LoadLevel(2);
    }

    /// <summary>
    /// Name of the selected area, set by SelectArea. It is the key used for upgrades and the name
    /// given to the guild co-op room.
    /// </summary>
    string AreaNameTry;

    bool isGuildRaided;

    bool GuildCoop;

    /// <summary>
    /// Count of random-join retries made by OnPhotonRandomJoinFailed.
    /// </summary>
    int tries;

    bool RandomArea;

    JSONNode myJson;

    /// <summary>
    /// Photon calls this when a random join finds no match. On the guild co-op path it looks for
    /// the area's room by name and joins it if it belongs to the player's guild and has a free
    /// place. If no such room exists, it asks the server to start one.
    /// </summary>
    public void OnPhotonRandomJoinFailed(){
        Loading.LoadingScreen.StopLoading();
        if(GuildCoop)
        {
            bool isCreated = false;
            foreach (RoomInfo room in PhotonNetwork.GetRoomList ()){
                if(room.name == AreaNameTry)
                {
                    isCreated = true;
                    if(room.customProperties["GuildName"].ToString() == CharacterData.Data.chara.GuildName && room.maxPlayers > (room.playerCount))
                    {
                        PhotonNetwork.JoinRoom (room.name);
                    }
                    break;
                }
            }
            if(!isCreated)
            {
                // The server request is an array of player name, password, area name, guild name
                // and nickname, in that order. The reply comes back as "guild coop" and is handled
                // by JoinGuildCoop.
                JSONObject JSONObj = new JSONObject(JSONObject.Type.ARRAY);
                JSONObj.Add(CharacterData.Data.chara.Player_Name);
                JSONObj.Add(CharacterData.Data.chara.Player_Password);
                JSONObj.Add(AreaNameTry);
                JSONObj.Add(CharacterData.Data.chara.GuildName);
                JSONObj.Add(CharacterData.Data.chara.Player_NickName);
                SocketManagerV2.ZENRELORSockets.socket.Emit("guild coop",JSONObj);
            }
            else
            {
                AreaInfos[0].text = AreaNameTry + " (Area under siege)";
                isLoading = false;
                if(AreasIsGuildArea[SelectedAreaId])
                {
                    SoloGameBut.gameObject.SetActive(false);
                    CoopGameBut.gameObject.SetActive(false);
                    GuildCoopBut.gameObject.SetActive(true);
                }
                else
                {
                    SoloGameBut.gameObject.SetActive(true);
                    CoopGameBut.gameObject.SetActive(true);
                    GuildCoopBut.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            string GameId = (0).ToString();
            string EventId = (0).ToString();
            // The default is game type 0 with event 0. Defense gives type 2 with event 8, and
            // explore gives type 1.
            if(DefenseMode.isOn){GameId = (2).ToString();EventId = (8).ToString();}else if(ExploreMode.isOn){GameId = (1).ToString();}
            if(RandomArea)
            {
                // After more than ten failed retries the search stops, and a visible four-player
                // room is created from the toggles.
                if(tries > 10)
                {
                    string TheDifficulty = (1).ToString();
                    for(int i = 0; i < Difficulties.Length;i++)
                    {
                        if(Difficulties[i].isOn)
                        {
                            TheDifficulty = (i+1).ToString();
                        }
                    }
                    string[] CustomPropertiesPhoton = {"GameType","Diff","Event","OwnerLvl","Version","Owner"};
                    ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
                        { "GameType", (GameId)},
                        { "Diff", TheDifficulty},
                        { "Event", EventId},
                        { "OwnerLvl", CharacterData.Data.chara.Player_Level},
                        { "Version",  CharacterData.Data.chara.GameVersion},
                        { "Owner",  CharacterData.Data.chara.Player_NickName}
                    };
                    UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
                    PhotonNetwork.CreateRoom (CharacterData.Data.chara.Player_NickName + UnityEngine.Random.Range(0,1000),true,true,4, hash, CustomPropertiesPhoton);
                }
                else
                {
                    tries++;
                    // Each retry widens the searched level around the player's own, alternating
                    // sides: tries 1 gives +0, 2 gives -1, 3 gives +1, 4 gives -2 and 5 gives +2.
                    // Player_Level must parse as an integer.
                    int TryLevel = int.Parse(CharacterData.Data.chara.Player_Level);
                    if(tries % 2 == 0)
                    {
                        TryLevel -= (int)(tries*1f/2);
                    }
                    else
                    {
                        TryLevel += (int)(tries*1f/2);
                    }
                    ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
                        { "GameType", (1)},
                        { "OwnerLvl", TryLevel.ToString()},
                        { "Version",  CharacterData.Data.chara.GameVersion},
                    };
                    UI_NEW_CONTROLLER.MyUI.SendMessage("CancelFriendLoading");
                    PhotonNetwork.JoinRandomRoom(hash, 4);
                }
            }
            else
            {
                // Without a random-area search, a failed join just ends the loading screen.
                Loading.LoadingScreen.StopLoading();
            }
        }
    }

    /// <summary>
    /// Handles the server's "guild coop" reply. The first element is a status string with its
    /// surrounding quote characters stripped. "Ready" creates the siege room; any other status
    /// disables the guild co-op button and ends loading.
    /// </summary>
    void JoinGuildCoop(SocketIO.SocketIOEvent e)
    {
        if(Application.isEditor)
        {
            Debug.LogWarning(e.data);
        }
        if(e.data.list[0].ToString().Substring(1, e.data.list[0].ToString().Length-2) == "Ready")
        {
            myJson = new JSONNode();
            // The second element is quoted JSON text; its dungeon_difficulty value becomes the
            // room's Diff.
            myJson = JSON.Parse(e.data.list[1].ToString().Substring(1,e.data.list[1].ToString().Length-2));
            string[] CustomPropertiesPhoton = {"GameType","Area","GuildName","Diff","Owner","MasterGuildName","Event","Time","RoomId"};
            // The room is named exactly AreaNameTry, which is how CheckRooms identifies siege
            // rooms. JoinGuildCoopGame's random join matches on GuildName, MasterGuildName carries
            // the area's owner, and Time carries the area's TimeToBeat.
            ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable() {
                { "GameType", (4)                                                   },
                { "Area", AreaNameTry                                                   },
                { "GuildName", CharacterData.Data.chara.GuildName                   },
                { "Diff", myJson["dungeon_difficulty"].Value                                             },
                { "Owner", CharacterData.Data.chara.Player_NickName                 },
                { "MasterGuildName", AreasGuildOwners[AreasNamesGuildRaided.IndexOf(AreaNameTry)]      },
                { "Event", (EventsController.ExitEvent)AreasEventId[AreasNames.IndexOf(AreaNameTry)]    },
                { "Time", AreasGuildTimeToBeat[AreasNamesGuildRaided.IndexOf(AreaNameTry)] },
                { "RoomId", 1 }
          
            };
            PhotonNetwork.CreateRoom(AreaNameTry,true,true,4,hash, CustomPropertiesPhoton);
        }
        else
        {
            GuildCoopBut.interactable = false;
            GuildCoopBut.enabled = false;
            GuildCoopBut.gameObject.SetActive(true);
            isLoading = false;
        }
    }

    void OnLeftRoom() // called upon leaving a room.
    {
    }

    /// <summary>
    /// Logs the server's end-of-coop message, in the editor only.
    /// </summary>
    void LeftGuildCoop(SocketIO.SocketIOEvent e)
    {
        if(Application.isEditor)
        {
            Debug.LogWarning(e.data);
        }
    }

    /// <summary>
    /// Photon calls this after any room is joined or created; it shows the loading screen and loads
    /// scene 3.
    /// </summary>
    void OnJoinedRoom()
    {
    Loading.LoadingScreen.StartLoading();
    PhotonNetwork.LoadLevel (3);
    }
}
