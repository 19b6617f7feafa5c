/*
 * Connects the game client to a Socket.IO backend, runs the startup handshake and login, and
 * builds the request arrays for account, market, guild, item and profile actions. Start picks the
 * platform, registers the event callbacks, waits for Steam or a fixed delay, and may arm a
 * 10-second timeout. When the socket connects, the client asks for maintenance status, and the
 * "check maintenance" reply calls LoginUser if the server version is not newer than the local one.
 * Most requests build a fresh array in the shared arr field (action name, then the player's name
 * and password from CharacterData, then arguments) and pass it to AddJsonToSend. Login, register,
 * nickname, maintenance and guild-game requests are emitted on the socket directly instead.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using SocketIO;
using Steamworks;
using D2D_BetaProfile3.Helpers.Json;
using System.Net.Sockets;
using System;
using ChestAndItemRewardsClient.ServerMessages;
using ChestAndItemRewardsClient.GameConstants;
using CraftingSystem_Client.ServerMessages;
using CraftingSystem_Client.GameConstants;
using TmpReward_Client.ServerMessages;
using TmpReward_Client.GameConstants;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using DG.Tweening;
using Newtonsoft.Json;
using BetaProfile.Utilis;
using BetaProfile.FileHandling;

public partial class SocketManagerV2 : MonoBehaviour
{
    /// <summary>
    /// When true, Start arms the DelayDatabase timeout even while the register form is showing.
    /// </summary>
    public bool isTestMode;
    /// <summary>
    /// Together with running in the Editor, makes LoginUser log the login identifier.
    /// </summary>
    public bool EditorDebug;

    #region socketIo
    public GamePlatforms MyGamePlatform;
    /// <summary>
    /// Every event callback is registered on this component in InitCbs, and every direct Emit goes
    /// through it, so it must be assigned before Start runs.
    /// </summary>
    public SocketIOComponent socket;
    /// <summary>
    /// Scratch array shared by every request builder. Each builder assigns a new JSONObject before
    /// adding to it, so an array already handed on is not changed by later calls.
    /// </summary>
    private JSONObject arr;
    /// <summary>
    /// Holds the last parsed reply and is overwritten by both CheckServer and OnCheckedNickname.
    /// </summary>
    private SimpleJSON.JSONNode myJson;
    public bool DeletePlayer = false;
    #endregion

    #region login
    /// <summary>
    /// Set in Awake, so if several instances awaken, the last one is the one stored.
    /// </summary>
    public static SocketManagerV2 ZENRELORSockets;
    /// <summary>
    /// On non-Steam platforms, USERNAME and PASSWORD are the credentials that LoginUser and
    /// Register send.
    /// </summary>
    public string USERNAME;
    public string PASSWORD;

    public InputField TestNickNameInput;
    public InputField EmailInputField;
    public Text validText;

    /// <summary>
    /// The nickname text most recently sent for checking. LateUpdate compares it with the live
    /// input to detect edits made after the check.
    /// </summary>
    private string LastCheckNickname = string.Empty;
    #endregion

    #region

    /// <summary>
    /// Recorded by ReturnAllGuilds each time a guild page is requested.
    /// </summary>
    private int LastGuildPageChecked = 1;
    /// <summary>
    /// UpdateItemAttr appends the crystal id for every slot assignment, with no de-duplication.
    /// </summary>
    private List<string> AssignedCrystalId = new List<string>();
    /// <summary>
    /// DeleteItem appends each id before its request is queued, whatever the server later answers.
    /// </summary>
    public List<string> DeletedItemIds = new List<string>();

    private int LastSeasonPageChecked = 1;
    private int LastGlobalSeasonPageChecked = 1;
    #endregion

    void Awake()
    {
        ZENRELORSockets = this;
    }

    /// <summary>
    /// Read by DelayDatabase and LoginUser to suppress loading-screen messages once play has begun.
    /// </summary>
    private bool inGame = false;
    private bool Registered = false;

    public GameObject RegisterForm;
    public Button RegisterButton;

    #region Recompense
    private bool ReadStats;
    public bool NewGameStat;
    private bool GemReward = true;
    private bool RewardPickUp;
    private bool SecRewardPickUp;
    public bool DatabasePickUpSystem;

    #region Crafting only
    private List<string> CraftName = new List<string>();
    private bool isMultipleCrafting;
    #endregion

    #endregion

    #region skills tree
    private bool FirstTimeReadingSkills = false;
    public bool ShowMeWhatIsSend = false;

    #endregion
    private bool WaitingForAnswer = false;
    private string Request;

    public string FinalReward;
    public string secFinalReward;
    private int tries;
    public int LevelGained;
    public int CraftsUnlocked;

    private List<string> SkillAdds = new List<string>();
    private List<JSONObject> AllJsons = new List<JSONObject>();
    private List<Sprite> CraftIcons = new List<Sprite>();
    private List<string> CraftNames = new List<string>();
    private List<string> CraftPrimaries = new List<string>();
    private List<string> CraftSecondaries = new List<string>();
    private List<string> CraftStats1 = new List<string>();
    private List<string> CraftStats2 = new List<string>();
    private List<string> CraftStats3 = new List<string>();
    private List<string> CraftStats4 = new List<string>();
    private List<string> CraftStats5 = new List<string>();
    private List<string> CraftStats6 = new List<string>();
    private List<string> CraftSlots = new List<string>();
    private List<string> CraftRarities = new List<string>();
    private List<string> CraftTypes = new List<string>();
    private List<string> CraftBaseIds = new List<string>();
    private List<string> CraftSkillSlots = new List<string>();
    private List<GameObject> CraftButtons = new List<GameObject>();
    public List<string> GemsRewardsName = new List<string>();
    private List<string> GemsRewardsValue = new List<string>();
    private List<string> GemsRewardsTypeOfGem = new List<string>();
    public List<GameObject> RewardPurifiesButtons = new List<GameObject>();
    private Color RarityColor = Color.white;

    /// <summary>
    /// Runs as a coroutine, so the Steam wait and the fixed delay do not block the frame.
    /// </summary>
    IEnumerator Start()
    {
        // The Steam detection runs only when a loading screen exists. Otherwise MyGamePlatform
        // keeps its inspector value until the Xbox check.
        if (Loading.LoadingScreen)
        {
            // A found SteamManager flagged as the Steam version selects Steam. Otherwise only a
            // preset of Steam is downgraded to NonSteam, and other presets are kept.
            if (GameObject.Find("SteamManager") && GameObject.Find("SteamManager").GetComponent<SteamManager>().isSteamVersion)
                MyGamePlatform = GamePlatforms.Steam;
            else if (MyGamePlatform == GamePlatforms.Steam)
                MyGamePlatform = GamePlatforms.NonSteam;
        }
        // Registered before any waiting, so a "connect" event that arrives during the Steam wait
        // or the two-second delay is still handled.
        InitCbs();

        // Applied after the Steam detection, so on Xbox hardware the Xbox value always wins.
        if (Application.platform == RuntimePlatform.XboxOne)
            MyGamePlatform = GamePlatforms.Xbox;

        if (MyGamePlatform == GamePlatforms.Steam)
        {
            Loading.LoadingScreen.PutCertainLoadingText("Initializing Steam connection", Color.white);

            // Polls every 0.1 seconds and keeps going for as long as Steam reports not
            // initialized.
            while (!SteamManager.Initialized)
                yield return new WaitForSeconds(.1f);

            if (Loading.LoadingScreen)
                Loading.LoadingScreen.PutCertainLoadingText("Checking connection with database", Color.white);
        }
        else
        {
            if (Loading.LoadingScreen)
                Loading.LoadingScreen.PutCertainLoadingText("Checking connection with database", Color.white);

            // Non-Steam platforms always wait a fixed two seconds before the timeout can be armed.
            yield return new WaitForSeconds(2);
        }
        // The timeout starts only in test mode or when a register form exists and is hidden. With
        // no form assigned and test mode off, no timeout message can appear. It is started by name
        // so StopCoroutine("DelayDatabase") can cancel it.
        if (isTestMode || (RegisterForm && !RegisterForm.activeSelf))
            StartCoroutine("DelayDatabase");
    }

    /// <summary>
    /// Login and register replies both go to OnReadLogin, so that handler serves both flows.
    /// </summary>
    private void InitCbs()
    {
        socket.On("connect", SendCheckDatabase);
        socket.On("login response", OnReadLogin);

        socket.On("register response", OnReadLogin);

        socket.On("response", OnRead);
        socket.On("friend request", GetPendingFriendListRet);
        socket.On("changed guild", ReturnGuildMembersSoc);

        socket.On("check maintenance", CheckServer);

        socket.On("check nickname", OnCheckedNickname);
    }

    /// <summary>
    /// Runs on every "connect", including reconnects. It stops any running timeout before starting
    /// a new one so that only one 10-second timer is active.
    /// </summary>
    private void SendCheckDatabase(SocketIOEvent e)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        socket.Emit("check maintenance", arr);
        StopCoroutine("DelayDatabase");
        StartCoroutine("DelayDatabase");
    }

    private void CheckServer(SocketIOEvent e)
    {
        // Cancelled first, so a reply that arrives in time never produces the "couldn't connect"
        // message.
        StopCoroutine("DelayDatabase");
        myJson = JSON.Parse(e.data.ToString());
        Debug.Log(e.data.ToString());

        if (myJson["message"].Value == "ok")
        {
            // An empty server version skips the check. Otherwise both strings are parsed as
            // floats: server "1.2" against local "1.3" gives 1.2 <= 1.3 and logs in, while server
            // "1.4" shows the update message. float.Parse throws on text that is not a number.
            if (myJson["version"].Value == string.Empty || float.Parse(myJson["version"].Value) <= float.Parse(CharacterData.Data.chara.GameVersion))
                LoginUser();
            else
            {
                if (Loading.LoadingScreen)
                    Loading.LoadingScreen.PutCertainLoadingText("It seems like you don't have the last version. Please update your game", Color.red);
            }
        }
        else
        {
            if (Loading.LoadingScreen)
                Loading.LoadingScreen.PutCertainLoadingText("The database is under maintenance", Color.red);
        }
    }

    /// <summary>
    /// After 10 seconds, unless cancelled by CheckServer or SendCheckDatabase or play has begun,
    /// reports the failure on the loading screen.
    /// </summary>
    private IEnumerator DelayDatabase()
    {
        yield return new WaitForSeconds(10);

        if (!inGame && Loading.LoadingScreen)
            Loading.LoadingScreen.PutCertainLoadingText("Couldn't connect to the database. It may be in maintenance mode", Color.red);
    }

    /// <summary>
    /// Empty input sends nothing. The sent text is stored first so that LateUpdate can tell whether
    /// the field changed after the check.
    /// </summary>
    private void TestNickName()
    {
        if (TestNickNameInput.text != string.Empty)
        {
            LastCheckNickname = TestNickNameInput.text;
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add(TestNickNameInput.text);

            socket.Emit("check nickname", arr);
        }
    }

    public void OnCheckedNickname(SocketIOEvent e)
    {
        // Takes the first element of the reply list and drops one character from each end of its
        // text form before parsing. The element must therefore hold the JSON text wrapped in one
        // extra character on each side, and an empty list throws.
        myJson = JSON.Parse(e.data.list[0].ToString().Substring(1, e.data.list[0].ToString().Length - 2));
        // Only the exact string "true" marks the name as taken. A missing key or any other value
        // enables registration.
        if (myJson["server_nickexists"].Value == "true")
        {
            RegisterButton.interactable = false;
            validText.color = Color.red;
            validText.text = "NAME IS INVALID";
        }
        else
        {
            RegisterButton.interactable = true;
            validText.color = Color.green;
            validText.text = "NAME IS VALID";
        }
    }

    /// <summary>
    /// Runs every frame while the form is visible and disables Register as soon as the input
    /// differs from the last checked name. Only OnCheckedNickname turns it back on.
    /// </summary>
    private void LateUpdate()
    {
        if (RegisterForm && RegisterForm.activeSelf)
            if (LastCheckNickname != TestNickNameInput.text)
                RegisterButton.interactable = false;
    }

    /// <summary>
    /// Called from CheckServer after the version check passes. The login array is emitted directly
    /// under "login request", not queued through AddJsonToSend.
    /// </summary>
    private void LoginUser()
    {
        if (Loading.LoadingScreen && !inGame)
            Loading.LoadingScreen.PutCertainLoadingText("Login to the database", Color.white);
        string userMail;
        string password;

        // Steam logins use the Steam ID string as the identifier, with a fixed password literal.
        // Other platforms use the USERNAME and PASSWORD fields.
        if (MyGamePlatform == GamePlatforms.Steam)
        {
            userMail = SteamUser.GetSteamID().ToString();
            password = "1234";
        }
        else
        {
            // Applies only in the Editor with a non-empty test name, and it overwrites USERNAME
            // itself, so later Register calls send the test name too.
            if (SteamManager.Instance != null && SteamManager.Instance.TestUserUserName != string.Empty && Application.isEditor)
                USERNAME = SteamManager.Instance.TestUserUserName;

            userMail = USERNAME;
            password = PASSWORD;
        }

        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("Login");
        arr.Add(userMail);
        arr.Add(password);
        if (Application.isEditor && EditorDebug)
            Debug.Log(userMail);
        socket.Emit("login request", arr);
    }

    private void DeletePendindMessage(string messageId)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("DeletePendingMessage");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(messageId);

        AddJsonToSend(arr);
    }
    #region Market
    /// <summary>
    /// Crystal ids are appended after the item id in list order. An empty list sends only the item
    /// id.
    /// </summary>
    public void PutItemAtAuction(string itemid, List<string> Crystals)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("StartAuction");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(itemid);
        for (int i = 0; i < Crystals.Count; i++)
        {
            arr.Add(Crystals[i]);
        }
        AddJsonToSend(arr);
    }

    public void CancelMyAuction(string itemid)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("CancelAuction");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(itemid);
        AddJsonToSend(arr);
    }

    public void BuyAuctionItem(string itemid)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("BuyAuction");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(itemid);
        AddJsonToSend(arr);
    }

    /// <summary>
    /// All filters are sent as strings in the fixed order page, rarity, type, item name, right
    /// after the credentials.
    /// </summary>
    public void GetAuctionItems(string page, string rarity, string type, string itemname)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("GetAuctions");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(page);
        arr.Add(rarity);
        arr.Add(type);
        arr.Add(itemname);
        AddJsonToSend(arr);
    }

    public void GetACertainAuctionItem(string itemId)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("GetItemAuction");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(itemId);
        AddJsonToSend(arr);
    }
    #endregion
    /// <summary>
    /// Sends the "DeleteAccount" action with only the credentials.
    /// </summary>
    private void ResetPlayer()
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("DeleteAccount");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        AddJsonToSend(arr);
    }

    #region GuildSystem

    /// <summary>
    /// Handler for "changed guild". It ignores the event payload, re-requests the player's own
    /// guild members, then calls RefreshPlayer.
    /// </summary>
    public void ReturnGuildMembersSoc(SocketIOEvent e)
    {
        ReturnGuildMembers();
        RefreshPlayer();
    }

    public void ReturnGuildMembers()
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("RefreshGuildMembers");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(CharacterData.Data.chara.GuildName);
        AddJsonToSend(arr);

    }
    /// <summary>
    /// The role check is case-insensitive. Any role other than "member" may send the kick, and
    /// members get a silent no-op.
    /// </summary>
    public void KickPlayer(string player)
    {
        if (CharacterData.Data.chara.GuildRole.ToLower() != "member")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("KickPlayer");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(player);
            AddJsonToSend(arr);
        }
    }
    /// <summary>
    /// Same request as ReturnGuildMembers, but for a guild name the caller supplies.
    /// </summary>
    public void ReturnMembers(string guildName)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("RefreshGuildMembers");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(guildName);
        AddJsonToSend(arr);
    }

    private void ChangeGuildStatus(string newStatus)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("ChangeGuildState");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(newStatus);

        AddJsonToSend(arr);
    }
    private void AddGuildExp(int addXp)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("AddGuildXP");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(addXp);

        AddJsonToSend(arr);
    }
    private void JoinGuild(string GuildName)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("JoinGuild");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(GuildName);

        AddJsonToSend(arr);
    }
    /// <summary>
    /// The icon id is sent before the description, the reverse of the parameter order.
    /// </summary>
    public void CreateGuild(string GuildName, string GuildDescr, string IconID)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("CreateGuild");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(GuildName);
        arr.Add(IconID);
        arr.Add(GuildDescr);

        AddJsonToSend(arr);
    }
    private void LeaveGuild()
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("LeaveGuild");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);

        AddJsonToSend(arr);
    }
    /// <summary>
    /// Unlike the other requests, the guild name comes before the credentials.
    /// </summary>
    private void DeleteGuild()
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("DeleteGuild");
        arr.Add(CharacterData.Data.chara.GuildName);
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);

        AddJsonToSend(arr);
    }

    /// <summary>
    /// Sends a fixed search term and the page number as a string, with no credentials. The page is
    /// recorded in LastGuildPageChecked first.
    /// </summary>
    private void ReturnAllGuilds(int page)
    {
        LastGuildPageChecked = page;
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("SearchGuild");
        arr.Add("%");
        arr.Add(page.ToString());

        AddJsonToSend(arr);
    }

    #endregion

    #region other stuff
    /// <summary>
    /// The checks are independent ifs, and a column matching none of them sends nothing. For
    /// example, ("user_seasonpts", "50") queues ["AddSeasonPoints", name, password, "50"].
    /// "pure_crystals" or any name in MaterialNames sends AddCrystal, with the column name
    /// included.
    /// </summary>
    public void UpdateStatPlayer(string collumn, string newValue)
    {
        if (collumn == "user_experience")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("AddPlayerXP");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }
        if (collumn == "pure_crystals" || CharacterData.Data.MaterialNames.Contains(collumn))
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("AddCrystal");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(collumn);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }
        if (collumn == "user_seasonpts")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("AddSeasonPoints");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }

        if (collumn == "email")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeEmail");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }
    }
    /// <summary>
    /// Each attribute maps to one server action, and an unknown attribute sends nothing. The four
    /// slot attributes share "ChangeItemSlotNr" and differ only in the slot string. For example,
    /// ("item_slot3", "c9", "i7") queues [..., "i7", "3", "c9"] and records "c9" in
    /// AssignedCrystalId.
    /// </summary>
    public void UpdateItemAttr(string attribute, string newValue, string itemId)
    {
        if (attribute == "item_primary")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemPrim");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }
        if (attribute == "item_secondary")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemSec");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }

        if (attribute == "item_slot1")
        {
            AssignedCrystalId.Add(newValue);

            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemSlotNr");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add("1");
            arr.Add(newValue);
            AddJsonToSend(arr);
        }

        if (attribute == "item_slot2")
        {
            AssignedCrystalId.Add(newValue);

            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemSlotNr");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add("2");
            arr.Add(newValue);
            AddJsonToSend(arr);
        }

        if (attribute == "item_slot3")
        {
            AssignedCrystalId.Add(newValue);

            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemSlotNr");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add("3");
            arr.Add(newValue);
            AddJsonToSend(arr);
        }

        if (attribute == "item_slot4")
        {
            AssignedCrystalId.Add(newValue);

            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemSlotNr");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add("4");
            arr.Add(newValue);
            AddJsonToSend(arr);
        }
        if (attribute == "item_level")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemLevel");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add(newValue);
            // Level changes are not queued at once: the array goes to the ChangeItemLevel
            // coroutine. A later call builds a new arr, so the array passed here stays as built.
            StartCoroutine("ChangeItemLevel", arr);
        }

        if (attribute == "ItemAbilityMultiplier")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemAbilityMultiplier");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }

        if (attribute == "ItemSpecialAbility")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeItemSpecialAbility");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(itemId);
            arr.Add(newValue);
            AddJsonToSend(arr);
        }
    }
    /// <summary>
    /// Waits half a second, then queues the array. Other requests made during that half-second are
    /// queued ahead of the level change.
    /// </summary>
    IEnumerator ChangeItemLevel(JSONObject arrObj)
    {
        yield return new WaitForSeconds(0.5f);
        AddJsonToSend(arrObj);
    }

    /// <summary>
    /// The profile id comes first, ahead of the credentials, followed by the column and the new
    /// value.
    /// </summary>
    public void UpdateProfile(string collumn, string newValue, string ProfileId)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("UpdateProfile");
        arr.Add(ProfileId);
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(collumn);
        arr.Add(newValue);

        AddJsonToSend(arr);
    }

    public void DeleteItem(string ItemId)
    {
        DeletedItemIds.Add(ItemId);

        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("DeleteItem");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(ItemId);

        AddJsonToSend(arr);
    }

    /// <summary>
    /// Uses the same identity choice as LoginUser but without the Editor test-name override. The
    /// fourth element joins the platform name, the nickname and the word "email" with spaces: for
    /// example, WindowsPlayer with nickname "Ash" gives "WindowsPlayer Ash email".
    /// </summary>
    public void Register()
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        string userMail = string.Empty;
        string password = string.Empty;
        if (MyGamePlatform == GamePlatforms.Steam)
        {
            userMail = SteamUser.GetSteamID().ToString();
            password = "1234";
        }
        else
        {
            userMail = USERNAME;
            password = PASSWORD;
        }

        arr.Add("Register");
        arr.Add(userMail);
        arr.Add(password);

        string completeString = Application.platform.ToString() + " " + TestNickNameInput.text + " email";
        Registered = true;
        arr.Add(completeString);
        arr.Add(TestNickNameInput.text);

        // Emitted directly, and the form is hidden at once without waiting. The server's answer
        // arrives through "register response", which goes to OnReadLogin.
        socket.Emit("register request", arr);
        RegisterForm.SetActive(false);
    }
    /// <summary>
    /// Only an exact, case-sensitive "Creator" role may promote. Unlike KickPlayer, no case folding
    /// is applied.
    /// </summary>
    private void PromoteToLeader(string nickName)
    {
        if (CharacterData.Data.chara.GuildRole == "Creator")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeGuildRole");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(nickName);
            arr.Add("Leader");
            AddJsonToSend(arr);
        }
    }

    /// <summary>
    /// Same gate and action as PromoteToLeader, but it sends the "Member" role.
    /// </summary>
    private void DemoteToMember(string nickName)
    {
        if (CharacterData.Data.chara.GuildRole == "Creator")
        {
            arr = new JSONObject(JSONObject.Type.ARRAY);
            arr.Add("ChangeGuildRole");
            arr.Add(CharacterData.Data.chara.Player_Name);
            arr.Add(CharacterData.Data.chara.Player_Password);
            arr.Add(nickName);
            arr.Add("Member");
            AddJsonToSend(arr);
        }
    }
    /// <summary>
    /// Reads "Area" and "MasterGuildName" from the current Photon room's custom properties. Both
    /// the room and both keys must be present, or ToString on null throws.
    /// </summary>
    public void StartGuildGame()
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add(PhotonNetwork.room.customProperties["Area"].ToString());
        arr.Add(PhotonNetwork.room.customProperties["MasterGuildName"].ToString());
        socket.Emit("start guild game", arr);
    }

    /// <summary>
    /// Sends the "SetOS" action with the given OS string after the credentials.
    /// </summary>
    private void ChangeOs(string newOS)
    {
        arr = new JSONObject(JSONObject.Type.ARRAY);
        arr.Add("SetOS");
        arr.Add(CharacterData.Data.chara.Player_Name);
        arr.Add(CharacterData.Data.chara.Player_Password);
        arr.Add(newOS);

        AddJsonToSend(arr);
    }


    #endregion
}
