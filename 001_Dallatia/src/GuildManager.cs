/*
 * Runs the guild screen. It shows the player's own guild stats, lists other guilds and members as
 * instantiated rows, and passes guild actions to the socket layer. ReadGuildStats lays out the
 * panel from the cached character data, then requests the member list and all guilds. AddGuild and
 * AddMembers each take one entry per call and keep parallel lists (row objects, names, points)
 * index-aligned. On the entry flagged LastOne, they delete every row whose name did not appear in
 * that batch. Dissolving, leaving or losing the guild resets the same widgets and empties the
 * member lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class GuildManager : MonoBehaviour
{
    public CharacterData PlayerData;
    public Text GuildLevelText;
    public Text GuildExpsText;
    public Text GuildRankText;
    public Text GuildPointsText;
    public Text MembersText;
    public Text GuildName;
    public Image GuildIcon;
    public EnergyBar XpBar;
    public Button LeaveGuildButton;
    public Button DissolveGuildButton;
    public Button CreateButton;
    public Button ContributeButton;
    public GameObject MembersContainer;
    public GameObject GuildsContainer;
    public GameObject MembersTab;
    public GameObject GuildsTab;
    public GameObject CreateTab;
    [Header("Icons")]
    public Sprite[] GuildIcons;
    public Image IconHolderImage;
    /// <summary>
    /// This is the picker's index into GuildIcons. ChangeIconNewGuild keeps it within 0..Length-1,
    /// and OnEnable resets it to 0. CreateGuild sends the name of the sprite at this index.
    /// </summary>
    public int currentIcon;
    public GameObject OpenStatusBut;
    public GameObject ClosedStatusBut;
    public Button MemberTabToggle;
    public Button GuildsTabToggle;
    public InputField newGuildName;
    public GameObject GuildObj;
    public GameObject MemberObj;
    public Text GuildCrystals;
    public Slider ContributeSlider;
    public Text ContributeText;

    /// <summary>
    /// Guilds is parallel to GuildsName, so the row at index i belongs to the name at index i.
    /// Every add and remove touches both lists at the same index.
    /// </summary>
    public List<GameObject> Guilds = new List<GameObject>();
    public List<string> GuildsName = new List<string>();

    /// <summary>
    /// Members is parallel to MembersName and MembersPoints by index. Reset paths loop over
    /// MembersName.Count while indexing Members, so the two lists need equal length.
    /// </summary>
    public List<GameObject> Members = new List<GameObject>();
    public List<string> MembersName = new List<string>();
    /// <summary>
    /// This holds the guild names received since the last LastOne sweep. AddGuild uses it to decide
    /// which existing rows are stale.
    /// </summary>
    private List<string> newGuildsNames = new List<string>();
    /// <summary>
    /// AddMembers stores each member's points here as an int, at the same index as the member's
    /// name.
    /// </summary>
    public List<int> MembersPoints = new List<int>();
    /// <summary>
    /// This holds the member names received since the last LastOne sweep in AddMembers.
    /// </summary>
    private List<string> newMembersNames = new List<string>();
    private int GuildPointsSum;

    //Changes the new guild's icon
	public void ChangeIconNewGuild(int i){
		// A value of 1 steps forward and 0 steps back; any other value does nothing. The bounds
		// checks stop at the ends: with 4 icons and currentIcon 3, a forward call leaves the index
		// and sprite unchanged.
		if(i==1 && currentIcon < GuildIcons.Length -1){
			currentIcon++;
			IconHolderImage.sprite = GuildIcons[currentIcon];
		}
		if(i==0 && currentIcon >0){
			currentIcon--;
			IconHolderImage.sprite = GuildIcons[currentIcon];
		}
	}

    // Change the guild's status from open to closed. If status is open other players can join the guild. If status is closed other players can't join the guild.
    public void ChangeGuildStatus(string Status)
    {
            // Unity's SendMessage calls the method named ChangeGuildStatus on the socket object
            // with the status string as its argument. Nothing here checks the value.
            SocketManagerV2.ZENRELORSockets.SendMessage("ChangeGuildStatus", Status);
    }

    /// <summary>
    /// This runs every frame, so button state follows GuildName changes made anywhere within one
    /// frame. Without a guild, Create turns on at level 3 or above but is not turned off here below
    /// that level. With a guild, Create is off and Leave is interactable.
    /// </summary>
    public void LateUpdate()
    {
        if (CharacterData.Data.chara.GuildName == string.Empty)
        {
            // Player_Level is held as text, so int.Parse throws if it is not an integer string.
            if (int.Parse(CharacterData.Data.chara.Player_Level) >= 3)
            {
                CreateButton.interactable = true;
            }
        }
        else
        {
            CreateButton.interactable = false;
            LeaveGuildButton.interactable = true;
        }

    }
    //Returns the icon of the guild.. read and set up on enabling the object and changes
    public Sprite ReturnGuildIcon(string iconName)
    {
        // The loop scans every sprite with no early exit, so if names repeat the last match wins.
        // The result is null when no sprite has that name.
        Sprite s = null;
        for (int i = 0; i < GuildIcons.Length; i++)
        {
            if (GuildIcons[i].name == iconName)
            {
                s = GuildIcons[i];
            }
        }
        return s;
    }

    //Function we call to read the stats so we can update the UI.
    public void ReadGuildStats()
    {
        // The icon set is reloaded on every call, before any role or guild checks.
        GuildIcons = Resources.LoadAll<Sprite>("GUILDICONS");
        //read guild stats about the player

        PlayerData = CharacterData.Data;
        // Level 3 is the creation threshold used here. Below it, Create is made non-interactable
        // once per refresh.
        if (int.Parse(CharacterData.Data.chara.Player_Level) < 3) {
            CreateButton.interactable = false;
        }
        // An empty GuildName means the player has no guild. Guild-only buttons and info panels are
        // hidden, and the Guilds tab is shown instead of Members.
        if (PlayerData.chara.GuildName == string.Empty)
        {
            ContributeButton.gameObject.SetActive(false);
            LeaveGuildButton.gameObject.SetActive(false);
            DissolveGuildButton.gameObject.SetActive(false);

            LeaveGuildButton.enabled = false;
            MembersText.transform.parent.gameObject.SetActive(false);
            GuildPointsText.transform.parent.gameObject.SetActive(false);
            if (int.Parse(CharacterData.Data.chara.Player_Level) >= 3)
            {
                CreateButton.interactable = true;
            }

            // Cycling the member toggle off and on runs its disable and enable callbacks before
            // the guilds toggle takes selection.
            MemberTabToggle.gameObject.SetActive(false);
            MemberTabToggle.gameObject.SetActive(true);

            GuildsTabToggle.Select();

            GuildsTab.SetActive(true);
            MembersTab.SetActive(false);
            // The main UI shows a dash for rank while the player has no guild.
            UI_NEW_CONTROLLER.MyUI.GuildRank.text = "-";
        }
        else
        {
            ContributeButton.gameObject.SetActive(true);
            AssignCrystalsAmmount(CharacterData.Data.chara.GuildCrystals.ToString());
            // The role is compared case-insensitively here, whereas AddMembers compares the exact
            // strings "Creator" and "Leader".
            if (PlayerData.chara.GuildRole.ToLower() == "creator")
            {
                // Only the creator gets Dissolve instead of Leave. Non-creators also have the open
                // and closed status buttons hidden, and AddGuild shows those buttons only to a
                // creator.
                LeaveGuildButton.gameObject.SetActive(false);
                DissolveGuildButton.gameObject.SetActive(true);
                DissolveGuildButton.interactable = true;
                LeaveGuildButton.interactable = false;
            }
            else
            {
                DissolveGuildButton.gameObject.SetActive(false);
                LeaveGuildButton.gameObject.SetActive(true);
                DissolveGuildButton.interactable = true;
                LeaveGuildButton.interactable = false;
                OpenStatusBut.SetActive(false);
                ClosedStatusBut.SetActive(false);
            }
            MembersText.transform.parent.gameObject.SetActive(true);
            GuildPointsText.transform.parent.gameObject.SetActive(true);

            GuildsTabToggle.gameObject.SetActive(false);
            GuildsTabToggle.gameObject.SetActive(true);

            GuildsTab.SetActive(false);
            MemberTabToggle.Select();
            MembersTab.SetActive(true);

            // While the player is in a guild, every listed guild row has its join option turned
            // off.
            for (int i = 0; i < Guilds.Count; i++)
            {
                Guilds[i].GetComponent<Guild>().ChangeJoinStatus(false);
            }
            // This asks the socket layer for this guild's member list. That happens only in the
            // in-guild branch.
            SocketManagerV2.ZENRELORSockets.ReturnGuildMembers();
            //call Guild Members Function

        }
        // This runs in both branches: the guild list is requested with the argument 1, sent
        // through SendMessage to ReturnAllGuilds.
        int i2 = 1;
        SocketManagerV2.ZENRELORSockets.SendMessage("ReturnAllGuilds", i2);
        //call function to read other guilds
    }

    //Function we call to read the stats so we can update the UI.
	void ReadAllGuildStats(){
		// The method is referenced by name in CancelInvoke and IsInvoking strings elsewhere in
		// this class, so renaming it breaks those lookups.
		SocketManagerV2.ZENRELORSockets.SendMessage("RefreshPlayer");
	}

    //Function called on button press
    public void CreateGuild()
    {
        //first check if we can create a guild.
        if (PlayerData.chara.GuildName != string.Empty || newGuildName.text.Trim() == string.Empty)
        {
            // Nothing is sent if the player already has a guild or the typed name is blank after
            // trimming.
            return;
        }
        // The name is sent untrimmed, with an empty second argument and the selected sprite's
        // name. GuildIcons must be non-empty and currentIcon in range, or the indexer throws.
        SocketManagerV2.ZENRELORSockets.CreateGuild(newGuildName.text, string.Empty, GuildIcons[currentIcon].name);
    }

    private void OnDisable()
    {
        if (IsInvoking("ReadAllGuildStats"))
        {
        }
    }

    /// <summary>
    /// This reads CharacterData.Data for the header but PlayerData for the tab choice. PlayerData
    /// must already be set, by the inspector or ReadGuildStats, before the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        //Depending on if you are part of a guild or not set up the page.

        if (CharacterData.Data.chara.GuildName != string.Empty)
        {
            GuildName.text = CharacterData.Data.chara.GuildName;
            GuildIcon.enabled = true;
            // The icon name is looked up on the leaderboards by guild name, then matched against
            // GuildIcons by sprite name. If nothing matches, the image gets a null sprite.
            GuildIcon.sprite = ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(CharacterData.Data.chara.GuildName));
        }
        else
        {
            GuildIcon.enabled = false;
            GuildName.text = string.Empty;
        }
        // The icon picker shows the first icon, and currentIcon is reset to match it.
        if (GuildIcons.Length > 0)
        {
            currentIcon = 0;
            IconHolderImage.sprite = GuildIcons[0];
        }
        // The create tab starts hidden every time. Players without a guild land on the guild list;
        // members land on the member list.
        if (PlayerData.chara.GuildName == string.Empty)
        {
            GuildsTab.SetActive(true);
            MembersTab.SetActive(false);
            CreateTab.SetActive(false);
        }
        else
        {
            GuildsTab.SetActive(false);
            MembersTab.SetActive(true);
            CreateTab.SetActive(false);
        }
    }

    //Function called when the guild is dissolved, resets the ui.
    public void DissolveGuild()
    {
        // This performs the same UI reset as LeaveGuild, but sends DeleteGuild to PlayerData and
        // does not clear chara.GuildName itself.
        CancelInvoke("ReadAllGuildStats");
        PlayerData.SendMessage("DeleteGuild");

        UI_NEW_CONTROLLER.MyUI.GuildName.text = string.Empty;

        DissolveGuildButton.gameObject.SetActive(false);
        LeaveGuildButton.gameObject.SetActive(false);
        DissolveGuildButton.interactable = false;
        LeaveGuildButton.interactable = false;
        if (int.Parse(CharacterData.Data.chara.Player_Level) >= 3)
        {
            CreateButton.interactable = true;
        }
        MembersText.transform.parent.gameObject.SetActive(false);
        GuildPointsText.transform.parent.gameObject.SetActive(false);

        // With no guild, every guild row becomes joinable again.
        for (int i = 0; i < Guilds.Count; i++)
        {
            Guilds[i].GetComponent<Guild>().ChangeJoinStatus(true);
        }
        // Rows are destroyed first, then both lists are replaced with empty ones, so no destroyed
        // objects remain referenced.
        for (int i = 0; i < MembersName.Count; i++)
        {
            Destroy(Members[i]);
        }
        // A maximum of 1 with a current value of 0 draws an empty bar, matching the "0 / 0" text.
        XpBar.valueMax = 1;
        XpBar.valueCurrent = 0;
        GuildLevelText.text = "0";
        GuildExpsText.text = "0 / 0";
        GuildRankText.text = "-";
        MembersName = new List<string>();
        Members = new List<GameObject>();

        GuildsTab.SetActive(true);
        MembersTab.SetActive(false);

        CharacterData.Data.chara.GuildIcon = string.Empty;
        GuildCrystals.text = string.Empty;

    }

    //Function called on getting callback if player left the guild reset ui.
    public void LeftGuild()
    {
        // This resets the UI after the departure is reported and sends nothing to the server.
        // Unlike DissolveGuild, it clears chara.GuildName.
        CancelInvoke("ReadAllGuildStats");

        UI_NEW_CONTROLLER.MyUI.GuildName.text = string.Empty;

        DissolveGuildButton.gameObject.SetActive(false);
        LeaveGuildButton.gameObject.SetActive(false);
        DissolveGuildButton.interactable = false;
        LeaveGuildButton.interactable = false;
        // This path re-enables Create at level 5 or above.
        if (int.Parse(CharacterData.Data.chara.Player_Level) >= 5)
        {
            CreateButton.interactable = true;
        }
        MembersText.transform.parent.gameObject.SetActive(false);
        GuildPointsText.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < Guilds.Count; i++)
        {
            Guilds[i].GetComponent<Guild>().ChangeJoinStatus(true);
        }
        for (int i = 0; i < MembersName.Count; i++)
        {
            Destroy(Members[i]);
        }
        CharacterData.Data.chara.GuildName = string.Empty;
        XpBar.valueMax = 1;
        XpBar.valueCurrent = 0;
        GuildLevelText.text = "0";
        GuildExpsText.text = "0 / 0";
        GuildRankText.text = "-";
        MembersName = new List<string>();
        Members = new List<GameObject>();

        GuildsTab.SetActive(true);
        MembersTab.SetActive(false);
        CharacterData.Data.chara.GuildIcon = string.Empty;
        GuildCrystals.text = string.Empty;
    }

    //Function called on button press
    public void LeaveGuild()
    {
        CancelInvoke("ReadAllGuildStats");
        // LeaveGuild is sent to PlayerData, and the local UI and character guild fields are reset
        // at once, without waiting for a reply.
        PlayerData.SendMessage("LeaveGuild");
        UI_NEW_CONTROLLER.MyUI.GuildName.text = string.Empty;
        DissolveGuildButton.gameObject.SetActive(false);
        LeaveGuildButton.gameObject.SetActive(false);
        DissolveGuildButton.interactable = false;
        LeaveGuildButton.interactable = false;
        if (int.Parse(CharacterData.Data.chara.Player_Level) >= 5)
        {
            CreateButton.interactable = true;
        }
        MembersText.transform.parent.gameObject.SetActive(false);
        GuildPointsText.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < Guilds.Count; i++)
        {
            Guilds[i].GetComponent<Guild>().ChangeJoinStatus(true);
        }
        for (int i = 0; i < MembersName.Count; i++)
        {
            Destroy(Members[i]);
        }

        CharacterData.Data.chara.GuildName = string.Empty;
        XpBar.valueMax = 1;
        XpBar.valueCurrent = 0;
        GuildLevelText.text = "0";
        GuildExpsText.text = "0 / 0";
        GuildRankText.text = "-";
        MembersName = new List<string>();
        Members = new List<GameObject>();
        GuildsTab.SetActive(true);
        MembersTab.SetActive(false);
        CharacterData.Data.chara.GuildIcon = string.Empty;
        GuildCrystals.text = string.Empty;

    }

    //Called to delete all Guilds
    public void NoGuilds()
    {
        // Every guild row is destroyed and both guild lists are emptied. newGuildsNames is not
        // touched.
        for (int i = 0; i < Guilds.Count; i++)
        {
            Destroy(Guilds[i]);
        }
        GuildsName = new List<string>();
        Guilds = new List<GameObject>();
    }

    //Called to delete one guild.
    public void RemoveGuild(string GUILDName)
    {
        // IndexOf returns the first matching name. The same index is removed from both lists to
        // keep them aligned.
        if (GuildsName.Contains(GUILDName))
        {
            int i = GuildsName.IndexOf(GUILDName);
            Destroy(Guilds[i]);
            Guilds.RemoveAt(i);
            GuildsName.RemoveAt(i);
        }
    }

    //Called to change a guilds rank.
    public void ChangeGuildRank(string GuildName, string newRank)
    {
        if (GuildsName.Contains(GuildName))
        {
            // The rank label is a direct child named "Rank" on the row. If that child is missing,
            // the chained call throws.
            Guilds[GuildsName.IndexOf(GuildName)].transform.FindChild("Rank").GetComponent<Text>().text = newRank;
        }
    }

    //Called to add or change a guild.
    public void AddGuild(string GuildName, string GuildPoints, int CurMembers, int MaxMembers, string GuildLevel, string Xps, bool Joinable = true, bool LastOne = false)
    {
        // An empty name is ignored and is not recorded in the current batch.
        if (GuildName == string.Empty)
        {
            return;
        }
        // The name is recorded before any other work so the LastOne sweep keeps this guild even if
        // it is already listed.
        newGuildsNames.Add(GuildName);
        int level = 1;

        // A blank or whitespace level becomes "1" before it is parsed or displayed.
        if (GuildLevel.Trim() == string.Empty)
        {
            GuildLevel = "1";
        }

        // The own-guild stats are filled only for the entry whose name matches the player's guild.
        if (PlayerData.chara.GuildName == GuildName)
        {
            LeaveGuildButton.enabled = true;
            // LevelUpGuildExpsPoints[level-1] is the XP cap for that level. For level "2" and Xps
            // "150", the bar max is table[1] and the text reads "150 / " + table[1]. A level of 0
            // would index -1 and throw.
            level = int.Parse(GuildLevel);
            XpBar.valueMax = PlayerData.LevelUpGuildExpsPoints[level - 1];
            XpBar.valueCurrent = int.Parse(Xps);
            GuildLevelText.text = GuildLevel;
            GuildExpsText.text = Xps + " / " + PlayerData.LevelUpGuildExpsPoints[level - 1];
            // For example, 4 current and 10 max members displays "4/10".
            MembersText.text = CurMembers.ToString() + "/" + MaxMembers.ToString();
            if (PlayerData.chara.GuildRole.ToLower() == "creator")
            {
                // Only the creator sees the status control, and it shows whichever button matches
                // the current Joinable value.
                if (Joinable)
                {
                    OpenStatusBut.SetActive(true);
                    ClosedStatusBut.SetActive(false);
                }
                else
                {
                    OpenStatusBut.SetActive(false);
                    ClosedStatusBut.SetActive(true);
                }
            }
        }
        if (!GuildsName.Contains(GuildName))
        {

            //create the guild with the String we sent
            GameObject go = Instantiate(GuildObj) as GameObject;
            // Passing false to SetParent lets the row take its layout from the container instead
            // of keeping its world position.
            go.transform.SetParent(GuildsContainer.transform, false);
            Guilds.Add(go);
            // The fourth stat is always "0" when guild rows are built here.
            go.GetComponent<Guild>().AssignStats(GuildLevel, GuildName, GuildPoints, "0", Joinable, CurMembers, MaxMembers);
            GuildsName.Add(GuildName);

        }
        else
        {
            //we already have this guild so just update it to match the new values.
            Guilds[GuildsName.IndexOf(GuildName)].GetComponent<Guild>().AssignStats(GuildLevel, GuildName, GuildPoints, "0", Joinable, CurMembers, MaxMembers);
        }
        // LastOne marks the end of a batch. Each existing row whose name was not received since
        // the previous sweep is removed, and newGuildsNames is then emptied for the next batch. If
        // LastOne never arrives, names keep accumulating.
        if (LastOne == true)
        {
            for (int i = 0; i < GuildsName.Count; i++)
            {
                // For example, GuildsName [A,B,C] with batch [A,C]: at i=1, B is removed; the
                // lists become [A,C]; i steps back so C, now at index 1, is checked and kept.
                if (!newGuildsNames.Contains(GuildsName[i]))
                {
                    //We no longer have that guild in the game so remove it.
                    if (GuildsName[i] == CharacterData.Data.chara.GuildName)
                    {
                        // If the vanished guild is the player's own, the panel is reset as in
                        // LeftGuild and the character's guild fields are cleared.
                        CancelInvoke("ReadAllGuildStats");

                        UI_NEW_CONTROLLER.MyUI.GuildName.text = string.Empty;

                        DissolveGuildButton.gameObject.SetActive(false);
                        LeaveGuildButton.gameObject.SetActive(false);
                        DissolveGuildButton.interactable = false;
                        LeaveGuildButton.interactable = false;
                        if (int.Parse(CharacterData.Data.chara.Player_Level) >= 5)
                        {
                            CreateButton.interactable = true;
                        }
                        MembersText.transform.parent.gameObject.SetActive(false);
                        GuildPointsText.transform.parent.gameObject.SetActive(false);

                        for (int j = 0; j < Guilds.Count; j++)
                        {
                            Guilds[j].GetComponent<Guild>().ChangeJoinStatus(true);
                        }
                        for (int j = 0; j < MembersName.Count; j++)
                        {
                            Destroy(Members[j]);
                        }
                        CharacterData.Data.chara.GuildName = string.Empty;
                        // The local guild data is zeroed too, and the role falls back to "Member".
                        CharacterData.Data.chara.GuildCrystals = 0;
                        CharacterData.Data.chara.GuildIcon = string.Empty;
                        CharacterData.Data.chara.GuildMaxMembers = 0;
                        CharacterData.Data.chara.GuildPoints = "0";
                        CharacterData.Data.chara.GuildRole = "Member";

                        XpBar.valueMax = 1;
                        XpBar.valueCurrent = 0;
                        GuildLevelText.text = "0";
                        GuildExpsText.text = "0 / 0";
                        GuildRankText.text = "-";
                        MembersName = new List<string>();
                        Members = new List<GameObject>();

                        GuildsTab.SetActive(true);
                        MembersTab.SetActive(false);
                        CharacterData.Data.chara.GuildIcon = string.Empty;
                        GuildCrystals.text = string.Empty;

                    }
                    // The removed guild's leaderboard entry is dropped by name before its row and
                    // list slots are deleted.
                    Leaderboards.AllLeaderBoards.SendMessage("RemoveGuildLeaderboard", GuildsName[i]);
                    Destroy(Guilds[i]);
                    Guilds.RemoveAt(i);
                    GuildsName.RemoveAt(i);
                    // Stepping i back re-checks the slot that the following element shifted into.
                    i--;
                }
            }
            //we have cleared all old guilds so reset array
            newGuildsNames = new List<string>();
        }
    }

    private void AssignCrystalsAmmount(string CrystalAmmount)
    {
        GuildCrystals.text = CrystalAmmount;
    }

    /// <summary>
    /// The slider range runs from 0 to the player's crystals and starts at 0. The guild panel is
    /// hidden while the contribute window is open.
    /// </summary>
    public void EnableContribute() {
        ContributeSlider.value = 0;
        ContributeSlider.maxValue = PlayerData.chara.Crystals;
        ReadContributeSlider();
        UI_NEW_CONTROLLER.MyUI.Guild.gameObject.SetActive(false);
        UI_NEW_CONTROLLER.MyUI.ContibuteWindow.SetActive(true);
    }

    public void IncreaseContributeSlider() {
        // The step buttons move the slider by 1 within its range, then refresh the prompt.
        if (ContributeSlider.value < ContributeSlider.maxValue) {
            ContributeSlider.value++;
            ReadContributeSlider();
        }
    }

    public void DecreaseContributeSlider() {
        if (ContributeSlider.value > 0)
        {
            ContributeSlider.value--;
            ReadContributeSlider();
        }
    }

    public void ReadContributeSlider() {
        // The chosen amount sits inside a size rich-text tag, so the number renders larger than
        // the rest of the prompt.
        ContributeText.text = "DO YOU WANT TO CONTRIBUTE TO THE GUILD <size=150>" + ContributeSlider.value + "</size> PURE CRYSTALS?";
    }

    public void GiveCrystalsToGuild() {
        // A zero amount is not sent. Otherwise the slider's float value is sent as text, for
        // example "25".
        if (ContributeSlider.value != 0)
        {
            SocketManagerV2.ZENRELORSockets.GiveCrystalsToGuild(ContributeSlider.value.ToString());
        }
    }

    //Called to add or change a member.
    public void AddMembers(string MemberName, string Status, string MemberLevel, string Points, bool LastOne = false)
    {
        // Blank names are skipped, and all member data is ignored while the player has no guild.
        if (MemberName.Trim() == string.Empty || CharacterData.Data.chara.GuildName == string.Empty)
        {
            return;
        }
        // The name is recorded for the LastOne sweep even when the row already exists.
        newMembersNames.Add(MemberName);
        if (!MembersName.Contains(MemberName))
        {
            GameObject go = Instantiate(MemberObj) as GameObject;
            go.transform.SetParent(MembersContainer.transform, false);
            Members.Add(go);
            MembersName.Add(MemberName);
            // Points must be integer text. The value is stored as an int and also shown as the
            // original string.
            MembersPoints.Add(int.Parse(Points));
            go.GetComponent<GuildMember>().AssignStats(MemberLevel, MemberName, Points, Status);
            // Button visibility depends on the viewer's role and the row's status, compared
            // case-sensitively. A Creator sees Promote and Kick on Members, and Kick and Demote on
            // Leaders. On other statuses, a Creator sees neither Promote nor Kick.
            if (CharacterData.Data.chara.GuildRole == "Creator")
            {
                if (Status == "Member")
                {
                    go.GetComponent<GuildMember>().PromoteButton.gameObject.SetActive(true);
                    go.GetComponent<GuildMember>().KickButton.gameObject.SetActive(true);
                }
                else
                {
                    if (Status == "Leader")
                    {
                        go.GetComponent<GuildMember>().KickButton.gameObject.SetActive(true);
                        go.GetComponent<GuildMember>().DemoteButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        go.GetComponent<GuildMember>().KickButton.gameObject.SetActive(false);
                    }
                    go.GetComponent<GuildMember>().PromoteButton.gameObject.SetActive(false);
                }
            }
            else
            {
                // A Leader sees Kick only on Member rows. Promote is hidden for every non-creator
                // viewer.
                if (CharacterData.Data.chara.GuildRole == "Leader")
                {
                    if (Status == "Member")
                    {
                        go.GetComponent<GuildMember>().KickButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        go.GetComponent<GuildMember>().KickButton.gameObject.SetActive(false);
                    }
                }
                go.GetComponent<GuildMember>().PromoteButton.gameObject.SetActive(false);
            }

        }
        else
        {
            // For an existing row, its points are updated in place, button visibility is
            // re-applied, and the texts are refreshed last.
            MembersPoints[MembersName.IndexOf(MemberName)] = int.Parse(Points);
            if (CharacterData.Data.chara.GuildRole == "Creator")
            {
                if (Status == "Member")
                {
                    Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().PromoteButton.gameObject.SetActive(true);
                    Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().KickButton.gameObject.SetActive(true);
                }
                else
                {
                    if (Status == "Leader")
                    {
                        Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().KickButton.gameObject.SetActive(true);
                        Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().DemoteButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().KickButton.gameObject.SetActive(false);
                    }
                    Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().PromoteButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (CharacterData.Data.chara.GuildRole == "Leader")
                {
                    if (Status == "Member")
                    {
                        Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().KickButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().KickButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // On existing rows, a viewer who is neither Creator nor Leader has Kick and
                    // Demote hidden.
                    Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().KickButton.gameObject.SetActive(false);
                    Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().DemoteButton.gameObject.SetActive(false);
                }
                Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().PromoteButton.gameObject.SetActive(false);
            }
            Members[MembersName.IndexOf(MemberName)].GetComponent<GuildMember>().AssignStats(MemberLevel, MemberName, Points, Status);

        }
        // This runs the same end-of-batch sweep as AddGuild, over the three parallel member lists.
        if (LastOne == true)
        {
            for (int i = 0; i < MembersName.Count; i++)
            {
                if (!newMembersNames.Contains(MembersName[i]))
                {

                    Destroy(Members[i]);
                    Members.RemoveAt(i);
                    MembersName.RemoveAt(i);
                    MembersPoints.RemoveAt(i);
                    i--;
                }
            }
            newMembersNames = new List<string>();
        }


    }
    
}
