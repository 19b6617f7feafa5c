/*
 * Runs the in-game chat panel: it listens on the shared socket for global and guild events, sends
 * typed text by socket and by Photon RPC, and shows system notices. Every shown line is an
 * instance under TextHolder recorded in Messages, with a tag at the same index in MessagesType
 * (Global, Guild, Party or System). Update reads those tags each frame to show only the lines that
 * fit the selected tab. Global and guild history is mirrored into CharacterData lists, so Start
 * can rebuild it when the panel is created again. Start subscribes Check to the socket and fills
 * the static Chat reference, which OnDestroy clears.
 */
using UnityEngine;
using SocketIO;
using UnityEngine.UI;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System;

public class ChatController : Photon.MonoBehaviour {
    public Toggle GlobalChatB;
    public Toggle GuildChatB;
    public Toggle PartyChatB;
    public Toggle SystemChatB;
    public Toggle AllChatB;
    public GameObject GlobalChatP;
    public GameObject GuildChatP;
    public GameObject PartyChatP;
    public GameObject InfoChatP;
    public GameObject RaidNotification;
    /// <summary>
    /// The global and guild lists hold the same objects as Messages and are used by Check to cap
    /// each channel at ten lines.
    /// </summary>
    public List<GameObject> MessagesGlobal = new List<GameObject>();
    public List<GameObject> MessagesGuild = new List<GameObject>();
    public List<GameObject> MessagesParty = new List<GameObject>();
    public List<GameObject> MessagesInfo = new List<GameObject>();
    /// <summary>
    /// Messages and MessagesType are parallel, so every add or removal must touch both at the same
    /// index.
    /// </summary>
    public List<GameObject> Messages = new List<GameObject>();
    public List<string> MessagesType = new List<string>();
    public InputField TextToAdd;
    public GameObject TextHolder;
    public Button SendButton;
    public Image UnreadGlobal;
    public Image UnreadGuild;
    public Image UnreadSystem;
    public Text GuildTextLabelChat;
    public Color DisabledColor;
    public SocketIOComponent socket;
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null while no panel exists.
    /// </summary>
    public static ChatController Chat;


    /// <summary>
    /// Last global text shown; an incoming message equal to it is ignored, so identical messages in
    /// a row appear once.
    /// </summary>
    string MessagesGlobalText;
    /// <summary>
    /// Same duplicate guard for guild text.
    /// </summary>
    string MessagesGuildText;
    SimpleJSON.JSONNode myJson;

    /// <summary>
    /// Raised while AddMessage sends; Update checks it before sending on Return.
    /// </summary>
    bool LockSend;
    void OnApplicationQuit() {
        if (socket != null) {
            socket.Emit("disconnect");
        }
    }

    /// <summary>
    /// Subscribes Check to both chat events again, the same way Start does.
    /// </summary>
    void ReLoginAtChat() {
        socket.On("message", Check);
        socket.On("guild message", Check);
    }
    public void Start() {
        Chat = GetComponent<ChatController>();
        socket = SocketManagerV2.ZENRELORSockets.socket;
        // Party lines are not kept in CharacterData, so any left in the list are destroyed and the
        // list is replaced rather than restored.
        for (int i = 0; i < MessagesParty.Count; i++) {
            Destroy(MessagesParty[i]);
        }
        MessagesParty = new List<GameObject>();
        UnreadGlobal.enabled = false;
        UnreadGuild.enabled = false;
        UnreadSystem.enabled = false;
        socket.On("message", Check);
        socket.On("guild message", Check);

        // Falls back to the toggle's child named Label, whose color shows whether guild chat is
        // available.
        if (GuildTextLabelChat == null && GuildChatB != null) {
            GuildTextLabelChat = GuildChatB.transform.FindChild("Label").GetComponent<Text>();
        }
        // An empty guild name locks the guild tab and greys its label.
        if (CharacterData.Data.chara.GuildName == string.Empty) {
            GuildChatB.interactable = false;
            GuildChatB.enabled = false;
            if (GuildTextLabelChat != null) {
                GuildTextLabelChat.color = DisabledColor;
            }
        }
        else if (GuildTextLabelChat != null) {
            GuildTextLabelChat.color = Color.white;
        }

        // Restores saved lines only while this panel has none yet, so a second Start adds no
        // duplicates. Guild lines come first, then global, so the two are grouped rather than in
        // arrival order.
        if (CharacterData.Data.GuildMessages.Count > 0 && MessagesGuild.Count == 0) {
            for (int i = 0; i < CharacterData.Data.GuildMessages.Count; i++) {
                GameObject a = Instantiate(GlobalChatP);
                a.transform.SetParent(TextHolder.transform, false);
                a.GetComponent<Text>().text = CharacterData.Data.GuildMessages[i];
                MessagesGuild.Add(a);
                Messages.Add(a);
                MessagesType.Add("Guild");
            }
        }
        if (CharacterData.Data.GlobalMessages.Count > 0 && MessagesGlobal.Count == 0) {
            for (int i = 0; i < CharacterData.Data.GlobalMessages.Count; i++) {
                GameObject a = Instantiate(GlobalChatP);
                a.transform.SetParent(TextHolder.transform, false);
                a.GetComponent<Text>().text = CharacterData.Data.GlobalMessages[i];
                MessagesGlobal.Add(a);
                Messages.Add(a);
                MessagesType.Add("Global");
            }
        }
    }
    void OnDestroy() {
        Chat = null;
    }
    /// <summary>
    /// Handles both socket chat events. A username of System Administrator makes a system line
    /// whatever the event name. Any exception while parsing or building UI is logged and swallowed,
    /// so one bad payload does not stop later ones.
    /// </summary>
    public void Check(SocketIOEvent e) {
        try {
            if (Application.isEditor && SocketManagerV2.ZENRELORSockets.EditorDebug) {
                Debug.Log(e.data.ToString());
                Debug.Log(e.name.ToString());
            }
            myJson = SimpleJSON.JSON.Parse(e.data.ToString());
            GameObject a;
            string Message = myJson["message"].Value;


            /*Admin Messages*/
            if (myJson["username"].Value == "System Administrator") {

                AddSystemMessage(Message);
                // The system unread marker lights only when the System tab is off.
                if (!SystemChatB.isOn) {
                    UnreadSystem.enabled = true;
                }
                else {
                    UnreadSystem.enabled = false;
                }

                return;
            }

            if (e.name == "message") {

                if (MessagesGlobalText != Message) {
                    // Whisper format is /w, target name, a bar, then text: /wBob|hi gives Nickname
                    // Bob and Message hi. A whisper for someone else returns before anything is
                    // shown, with names compared case-insensitively. With no bar, the whole rest
                    // becomes the name and Message keeps its /w prefix.
                    if (Message.Length >= 2 && Message.Substring(0, 2) == "/w") {
                        string Nickname = string.Empty;
                        for (int i = 2; i < Message.Length; i++) {
                            if (Message[i] != '|') {
                                Nickname += Message[i];
                            }
                            else {
                                Message = Message.Substring(i + 1);
                                break;
                            }
                        }
                        if (Nickname.ToLower() != CharacterData.Data.chara.Player_NickName.ToLower()) {
                            return;
                        }
                    }
                    // The new line is added before trimming, so it is never the one removed.
                    a = (GameObject)Instantiate(GlobalChatP);
                    a.transform.SetParent(TextHolder.transform, false);
                    Messages.Add(a);
                    Debug.LogWarning("Parent Text");
                    MessagesType.Add("Global");
                    MessagesGlobalText = Message;
                    MessagesGlobal.Add(a);
                    CharacterData.Data.GlobalMessages.Add(Message);
                    // On the eleventh global line the count is 11, above 10, so the oldest one is
                    // found in Messages by reference, its tag is removed at that same index, and
                    // it is destroyed and dropped from saved history, leaving ten.
                    if (MessagesGlobal.Count > 10) {
                        int Index = Messages.IndexOf(MessagesGlobal[0]);
                        Messages.RemoveAt(Index);
                        MessagesType.RemoveAt(Index);
                        Destroy(MessagesGlobal[0]);
                        MessagesGlobal.RemoveAt(0);
                        CharacterData.Data.GlobalMessages.RemoveAt(0);
                    }

                    a.GetComponent<Text>().text = (Message);
                    if (!GlobalChatB.isOn) {
                        UnreadGlobal.enabled = true;
                    }
                    else {
                        UnreadGlobal.enabled = false;
                    }

                }
            }
            else if (e.name == "guild message") {
                // An empty message marks a guild raid status: outcome -1 is a coop start, while 0,
                // 1 and 2 mean defeated, left and conquered. When the other-guild field is set,
                // the text names that guild; otherwise it speaks of the player's own guild.
                if (Message == string.Empty) {

                    if (myJson["outcome"].Value == "-1") {
                        if (myJson["attacker"].Value != string.Empty) {
                            AddSystemMessage("Enemy guild coop started on " + myJson["area"].Value + " by guild " + myJson["attacker"].Value);
                        }
                        else if (myJson["nickname"].Value.ToLower() != CharacterData.Data.chara.Player_NickName.ToLower()) {
                            GameObject NewNotification = Instantiate(RaidNotification);
                            Messages.Add(NewNotification);
                            MessagesType.Add("System");
                            NewNotification.transform.SetParent(TextHolder.transform, false); ;
                            NewNotification.GetComponent<GuildRaidNotification>().Chat = GetComponent<ChatController>();
                            NewNotification.GetComponent<GuildRaidNotification>().AssignNotificationText(myJson["area"].Value, myJson["nickname"].Value);
                        }

                    }
                    else if (myJson["attacker"].Value != string.Empty) {

                        if (myJson["outcome"].Value == "0") {
                            AddSystemMessage(myJson["attacker"].Value + " was defeated on " + myJson["area"].Value);
                        }
                        else if (myJson["outcome"].Value == "1") {
                            AddSystemMessage(myJson["attacker"].Value + " left " + myJson["area"].Value);
                        }
                        else if (myJson["outcome"].Value == "2") {
                            AddSystemMessage(myJson["attacker"].Value + " conquered " + myJson["area"].Value);
                        }
                    }
                    else {
                        if (myJson["outcome"].Value == "0") {
                            AddSystemMessage("Your guild was defeated on " + myJson["area"].Value);
                        }
                        else if (myJson["outcome"].Value == "1") {
                            AddSystemMessage("Your guild left " + myJson["area"].Value);
                        }
                        else if (myJson["outcome"].Value == "2") {
                            AddSystemMessage("Your guild conquered " + myJson["area"].Value);
                        }
                    }

                }
                else if (MessagesGuildText != Message) {
                    // Guild whispers are parsed only when the text is longer than two characters;
                    // the parsing is otherwise the same as for global.
                    if (Message.Length > 2) {
                        if (Message.Substring(0, 2) == "/w") {
                            string Nickname = string.Empty;
                            for (int i = 2; i < Message.Length; i++) {
                                if (Message[i] != '|') {
                                    Nickname += Message[i];
                                }
                                else {
                                    Message = Message.Substring(i + 1);
                                    break;
                                }
                            }
                            if (Nickname.ToLower() != CharacterData.Data.chara.Player_NickName.ToLower()) {
                                return;
                            }
                        }
                    }
                    a = (GameObject)Instantiate(GlobalChatP);
                    Messages.Add(a);
                    MessagesType.Add("Guild");
                    a.transform.SetParent(TextHolder.transform, false);
                    MessagesGuildText = Message;
                    MessagesGuild.Add(a);
                    CharacterData.Data.GuildMessages.Add(Message);
                    // The same ten-line cap, applied to guild lines and saved guild history.
                    if (MessagesGuild.Count > 10) {
                        int Index = Messages.IndexOf(MessagesGuild[0]);
                        Messages.RemoveAt(Index);
                        MessagesType.RemoveAt(Index);
                        Destroy(MessagesGuild[0]);
                        MessagesGuild.RemoveAt(0);
                        CharacterData.Data.GuildMessages.RemoveAt(0);
                    }
                    a.GetComponent<Text>().text = (Message);
                    if (!GuildChatB.isOn) {
                        UnreadGuild.enabled = true;
                    }
                    else {
                        UnreadGuild.enabled = false;
                    }
                }
            }
        }
        catch (System.Exception ex) {
            Debug.Log(ex.ToString());
        }
    }
    /*Photon Stuff*/

    public void OnPhotonPlayerDisconnected(PhotonPlayer player) {
        // Join and leave notices are skipped in rooms whose GameType is 2. Otherwise they carry
        // this player's own team, so AddPhotonMessage always shows them.
        if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
        }
        else {

            AddPhotonMessage("<color=lime>" + player.name + "</color> left the room", PlayerPrefs.GetInt("PlayerTeam"));
        }
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player) {
        if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
        }
        else {

            AddPhotonMessage("<color=lime>" + player.name + "</color> joined the room", PlayerPrefs.GetInt("PlayerTeam"));
        }
    }

    [PunRPC]
    public void AddPhotonMessage(string message, int Team) {
        if (Team == PlayerPrefs.GetInt("PlayerTeam")) {
            GameObject a = Instantiate(PartyChatP);
            MessagesParty.Add(a);
            a.transform.SetParent(TextHolder.transform, false);
            a.GetComponent<Text>().text = message;
            Messages.Add(a);
            MessagesType.Add("Party");
            if (MessagesParty.Count > 10) {
                MessagesParty.RemoveAt(0);
            }
        }
    }
    /// <summary>
    /// Same as AddPhotonMessage without the team check.
    /// </summary>
    public void AddPhotonMessageToAll(string message) {

        GameObject a = Instantiate(PartyChatP);
        MessagesParty.Add(a);
        a.transform.SetParent(TextHolder.transform, false);
        a.GetComponent<Text>().text = message;
        Messages.Add(a);
        MessagesType.Add("Party");
        if (MessagesParty.Count > 10) {
            MessagesParty.RemoveAt(0);
        }
    }

    public void EnableDisableRoomChat(bool newValue) {
    }

    /// <summary>
    /// Reads the input field. In the editor only, it first handles debug commands, each of which
    /// returns without chatting. Otherwise the text goes to every enabled channel: global and guild
    /// by socket, party as a local line plus an RPC.
    /// </summary>
    public void AddMessage() {
        string Text = TextToAdd.text;
        if (Application.isEditor) {
            // Picks up every normal and boss drop item with a random count of 1 to 4.
            if (Text == "/InsertAll") {
                for (int i = 0; i < CharacterData.Data.gameObject.GetComponent<LootV2>().DropItemName.Count; i++) {
                    SocketManagerV2.ZENRELORSockets.PickUpItem(CharacterData.Data.gameObject.GetComponent<LootV2>().DropItemName[i], UnityEngine.Random.Range(1, 5));
                }
                for (int i = 0; i < CharacterData.Data.gameObject.GetComponent<LootV2>().BossDropItemName.Count; i++) {
                    SocketManagerV2.ZENRELORSockets.PickUpItem(CharacterData.Data.gameObject.GetComponent<LootV2>().BossDropItemName[i], UnityEngine.Random.Range(1, 5));
                }

                return;
            }
            else if (Text.Length > 7 && Text.Substring(0, 7) == "/Insert") {
                if (CharacterData.Data.gameObject.GetComponent<LootV2>().DropItemName.Contains(Text.Substring(7)) || CharacterData.Data.gameObject.GetComponent<LootV2>().BossDropItemName.Contains(Text.Substring(7))) {
                    SocketManagerV2.ZENRELORSockets.PickUpItem(Text.Substring(7), 1);
                }
                else {
                    SocketManagerV2.ZENRELORSockets.PickUpItem(Text.Substring(7), 1);
                }


                return;
            }
            else if (Text.Length > 7 && Text.Substring(0, 7) == "/AddExp") {
                SocketManagerV2.ZENRELORSockets.UpdateStatPlayer("user_experience", Text.Substring(7));
                return;
            }
            else if (Text == "/Start") {
                if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
                    DungeonStats.DunStats.SendMessage("GeneratePvpArea");
                }
                else {
                    DungeonStats.DunStats.SendMessage("MakeItAtNet");
                }

                return;
            }
        }
        // Nothing is sent for empty input.
        if (TextToAdd.text != string.Empty && Text != string.Empty && TextToAdd.text != null && Text != null) {
            LockSend = true;

            if (GlobalChatB.isOn) {
                JSONObject Msg = new JSONObject(JSONObject.Type.ARRAY);
                // Typed whispers use "/w name text". The name runs to the first space after it,
                // and a space right after /w is skipped, so "/w Bob hi" sends /wBob|prefix
                // followed by " hi", the form Check parses. Text is reassigned here, so the guild
                // and party branches see only the remainder.
                if (Text.Length > 2) {
                    if (Text.Substring(0, 2) == "/w") {
                        string Nickname = string.Empty;
                        for (int i = 2; i < Text.Length; i++) {
                            if (Text[i] != ' ') {
                                Nickname += Text[i];
                            }
                            else {
                                if (Text[i] == ' ' && i == 2) {
                                    continue;
                                }
                                Text = Text.Substring(i);
                                break;
                            }
                        }
                        Msg.Add("/w" + Nickname + "|<color=cyan>" + CharacterData.Data.chara.Player_NickName + " (Global) :  </color>" + Text);
                    }
                    else {
                        Msg.Add("<color=cyan>" + CharacterData.Data.chara.Player_NickName + " (Global) :  </color>" + Text);
                    }
                }
                else {
                    Msg.Add("<color=cyan>" + CharacterData.Data.chara.Player_NickName + " (Global) :  </color>" + Text);
                }


                // Sent as a one-element JSON array. No global line is added here; global lines
                // appear only when a message event reaches Check.
                socket.Emit("message", Msg);

            }


            // Guild sending also needs a guild name, matching the tab lock in Update.
            if (GuildChatB.isOn && CharacterData.Data.chara.GuildName != string.Empty) {
                JSONObject Msg = new JSONObject(JSONObject.Type.ARRAY);
                if (Text.Length > 2) {
                    if (Text.Substring(0, 2) == "/w") {
                        string Nickname = string.Empty;
                        for (int i = 2; i < Text.Length; i++) {
                            if (Text[i] != ' ') {
                                Nickname += Text[i];
                            }
                            else {
                                if (Text[i] == ' ' && i == 2) {
                                    continue;
                                }
                                Text = Text.Substring(i);
                                break;
                            }
                        }
                        Msg.Add("/w" + Nickname + "|<color=orange>" + CharacterData.Data.chara.Player_NickName + " (Guild) : </color>" + Text);
                    }
                    else {
                        Msg.Add("<color=orange>" + CharacterData.Data.chara.Player_NickName + " (Guild) : </color>" + Text);
                    }
                }
                else {
                    Msg.Add("<color=orange>" + CharacterData.Data.chara.Player_NickName + " (Guild) : </color>" + Text);
                }
                socket.Emit("guild message", Msg);
            }

            if (PartyChatB.isOn) {
                // In the editor, /exit on the party tab moves the object named Player plus
                // DungeonStats' PlayerId to the exit spawner instead of chatting.
                if (Text.ToLower().Trim() == "/exit" && Application.isEditor) {
                    if (Exit.MyExit) {
                        GameObject.Find("Player" + DungeonStats.DunStats.PlayerId).transform.position = Exit.MyExit.PlayerSpawner.transform.position;
                    }
                }
                else {

                    // The party line is shown locally at once, then sent by RPC to the other room
                    // players, who keep it only if their team matches.
                    GameObject a = Instantiate(PartyChatP);
                    MessagesParty.Add(a);
                    a.transform.SetParent(TextHolder.transform, false);
                    a.GetComponent<Text>().text = "<color=lime>" + CharacterData.Data.chara.Player_NickName + " (Party) : </color>" + Text;
                    Messages.Add(a);
                    MessagesType.Add("Party");
                    if (MessagesParty.Count > 10) {
                        MessagesParty.RemoveAt(0);
                    }
                    photonView.RPC("AddPhotonMessage", PhotonTargets.Others, "<color=lime>" + CharacterData.Data.chara.Player_NickName + " (Party) : </color>" + Text, PlayerPrefs.GetInt("PlayerTeam"));
                }
            }

            TextToAdd.text = string.Empty;
            // Plays the send sound only while this object is active.
            if (transform.gameObject.activeSelf) {
                GetComponent<AudioSource>().Play();
            }
            LockSend = false;
        }


    }
    /// <summary>
    /// Creates a System-tagged line, which Update shows on every tab. System lines have no cap.
    /// </summary>
    public void AddSystemMessage(string InfoMessage) {
        if (!SystemChatB.isOn) {
        }

        GameObject a = Instantiate(InfoChatP);
        Messages.Add(a);
        MessagesType.Add("System");
        MessagesInfo.Add(a);
        a.transform.SetParent(TextHolder.transform, false);
        a.GetComponent<Text>().text = "<color=yellow> (System) : </color><color=white>" + InfoMessage + "</color>";
    }
    public void SendMessage() {
        AddMessage();
    }

    /// <summary>
    /// Each frame, keeps the guild tab lock in step with the guild name, sends on Return, and shows
    /// the lines for the first selected tab in the order Global, Guild, Party, System, All.
    /// </summary>
    void Update() {
        if (GuildChatB && GuildTextLabelChat) {
            if (CharacterData.Data.chara.GuildName == string.Empty) {
                GuildChatB.interactable = false;
                GuildChatB.enabled = false;
                GuildTextLabelChat.color = DisabledColor;
                // Leaving a guild while on its tab switches the view to Global.
                if (GuildChatB.isOn) {
                    GlobalChatB.isOn = true;
                    GuildChatB.isOn = false;
                    PartyChatB.isOn = false;
                }
            }
            else {
                GuildChatB.interactable = true;
                GuildChatB.enabled = true;
                GuildTextLabelChat.color = Color.white;
            }
        }
        // GetKeyUp fires once on release, so one press sends once.
        if (Input.GetKeyUp(KeyCode.Return) && TextToAdd.text != string.Empty && !LockSend) {
            AddMessage();
        }

        if (TextToAdd.text != string.Empty) {
            SendButton.interactable = true;
        }
        else {
            SendButton.interactable = false;
        }

        // Visibility comes from MessagesType by index, which relies on Messages and MessagesType
        // having the same length.
        if (GlobalChatB.isOn) {
            UnreadGlobal.enabled = false;
            for (int i = 0; i < MessagesType.Count; i++) {
                if (MessagesType[i] == "System" || MessagesType[i] == "Global") {
                    Messages[i].SetActive(true);
                }
                else {
                    Messages[i].SetActive(false);
                }
            }
        }
        else if (GuildChatB.isOn) {
            UnreadGuild.enabled = false;
            for (int i = 0; i < MessagesType.Count; i++) {
                if (MessagesType[i] == "System" || MessagesType[i] == "Guild") {
                    Messages[i].SetActive(true);
                }
                else {
                    Messages[i].SetActive(false);
                }
            }
        }
        else if (PartyChatB.isOn) {
            for (int i = 0; i < MessagesType.Count; i++) {
                if (MessagesType[i] == "System" || MessagesType[i] == "Party") {
                    Messages[i].SetActive(true);
                }
                else {
                    Messages[i].SetActive(false);
                }
            }
        }
        else if (SystemChatB.isOn) {
            UnreadSystem.enabled = false;
            for (int i = 0; i < MessagesType.Count; i++) {
                if (MessagesType[i] == "System") {
                    Messages[i].SetActive(true);
                }
                else {
                    Messages[i].SetActive(false);
                }
            }
        }
        else if (AllChatB.isOn) {
            for (int i = 0; i < Messages.Count; i++) {
                Messages[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Each of these helpers hides one channel's tracked lines. Update's tab filter makes them
    /// active again on its next pass if the selected tab includes them.
    /// </summary>
    void DisableInfolChat() {
        for (int i = 0; i < MessagesInfo.Count; i++) {
            MessagesInfo[i].SetActive(false);
        }

    }
    void DisableGlobalChat() {
        for (int i = 0; i < MessagesGlobal.Count; i++) {
            MessagesGlobal[i].SetActive(false);
        }
    }
    void DisableGuildChat() {
        for (int i = 0; i < MessagesGuild.Count; i++) {
            MessagesGuild[i].SetActive(false);
        }
    }
    void DisablePartyChat() {
        for (int i = 0; i < MessagesParty.Count; i++) {
            MessagesParty[i].SetActive(false);
        }
    }
}
