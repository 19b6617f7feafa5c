// The lobby's social windows: friends (requests, rows, status colours, voice), the guild window with its rows and confirm windows, and the chat window with its channels and line templates.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The guild icons of the GUILDICONS folder.
	static readonly string[] GuildIcons = { "Bat", "Eagle", "Owl", "Wolf" };

	/// <summary>
	/// Sets the friend status colours and puts the voice chat component on the canvas. It then
	/// builds the friends and guild windows and, once the chat window has its audio source and
	/// Photon view, its chat controls.
	/// </summary>
	static void LobbySocial(GameObject canvas, UI_NEW_CONTROLLER ui)
	{
		(ui.OnlineColor, ui.InRoomColor, ui.OffLineColor) = (Color.green, Color.yellow, Color.grey);
		canvas.AddComponent<ZENRELORSteamVoiceChat>();
		FriendsWindow(ui);
		GuildWindow(ui);
		ui.ChatWin.AddComponent<AudioSource>();
		ui.ChatWin.AddComponent<PhotonView>();
		ChatWindow(ui.MyChat);
	}

	static void FriendsWindow(UI_NEW_CONTROLLER ui)
	{
		ui.FriendNickName = Field(ui.FriendsList, "FriendNickName");
		Press(ui.FriendsList, "SendRequest", "SEND REQUEST", () => ui.SendMessage("SendFriendRequest"));
		ui.FriendReqResult = Label(ui.FriendsList, "FriendReqResult");
		ui.FriendsParent = Child(ui.FriendsList, "Friends");
		ui.ReqFriendsParent = Child(ui.FriendsList, "Requests");
		// Each friend row keeps its Name label in FriendScript, and REMOVE saves a DeletePlayer
		// message to the row object itself.
		ui.FriendObj = Prefab("host/Friend", go =>
		{
			go.GetComponent<FriendScript>().FriendName = Label(go, "Name");
			Child(go, "Image", typeof(Image));
			Press(go, "Remove", "REMOVE", go, "DeletePlayer");
		}, typeof(Button), typeof(FriendScript));
		// A request row's Name label is not kept in a field; ACCEPT and REJECT send their messages
		// to the row they sit on.
		ui.ReqFriendObj = Prefab("host/FriendRequest", go =>
		{
			Label(go, "Name");
			Press(go, "Accept", "ACCEPT", go, "AcceptRequest");
			Press(go, "Reject", "REJECT", go, "RejectRequest");
		}, typeof(FriendRequest));
		// The pending text sits on the menu controller's own object, outside the friends list.
		ui.FriendPendingText = Label(Child(ui.gameObject, "FriendPending"), "Text");
	}

	static void GuildWindow(UI_NEW_CONTROLLER ui)
	{
		// Each icon name is registered under its GUILDICONS path with a bare sprite that carries
		// only that name.
		foreach (string icon in GuildIcons)
			Resources.Register("GUILDICONS/" + icon, new Sprite { name = icon });
		GuildManager guild = ui.Guild;
		guild.GuildObj = Prefab("host/GuildRow", go =>
		{
			Guild row = go.GetComponent<Guild>();
			(row.Level, row.Name, row.Points, row.Members) = (Label(go, "Level"), Label(go, "Name"), Label(go, "Points"), Label(go, "Members"));
			// Rank gets a label but no field on the row.
			Label(go, "Rank");
			Button join = Saved(go, "JoinButton", "JOIN");
			UnityEventTools.AddPersistentListener(join.onClick, row.JoinHim);
			// The row keeps the button's GameObject rather than its Button component.
			row.JoinButton = join.gameObject;
		}, typeof(Guild));
		guild.MemberObj = Prefab("host/MemberRow", go =>
		{
			GuildMember row = go.GetComponent<GuildMember>();
			(row.Name, row.Level, row.Points, row.Status) = (Label(go, "Name"), Label(go, "Level"), Label(go, "Points"), Label(go, "Status"));
			Child(go, "Image", typeof(Image));
			row.PromoteButton = Saved(go, "PromoteButton", "PROMOTE");
			row.DemoteButton = Saved(go, "DemoteButton", "DEMOTE");
			row.KickButton = Saved(go, "KickButton", "KICK");
			UnityEventTools.AddPersistentListener(row.PromoteButton.onClick, row.PromoteHim);
			UnityEventTools.AddPersistentListener(row.DemoteButton.onClick, row.DemoteHim);
			UnityEventTools.AddPersistentListener(row.KickButton.onClick, row.KickHim);
			// The three rank actions start hidden in the prefab, so every clone starts with them
			// off.
			foreach (Button b in new[] { row.PromoteButton, row.DemoteButton, row.KickButton })
				b.gameObject.SetActive(false);
		}, typeof(GuildMember));

		GameObject window = guild.gameObject;
		guild.GuildName = Label(window, "GuildName");
		guild.GuildIcon = Child(window, "GuildIcon", typeof(Image)).GetComponent<Image>();
		// These lambdas read guild.MembersTab and guild.GuildsTab only when clicked, so the tabs
		// assigned a few lines below are set by then.
		guild.MemberTabToggle = Press(window, "MemberTabToggle", "MEMBERS", () => Tab(guild, guild.MembersTab));
		guild.GuildsTabToggle = Press(window, "GuildsTabToggle", "GUILDS", () => Tab(guild, guild.GuildsTab));
		guild.MembersTab = Child(window, "MembersTab");
		guild.MembersContainer = Child(guild.MembersTab, "Members");
		guild.GuildsTab = Child(window, "GuildsTab");
		guild.GuildsContainer = Child(guild.GuildsTab, "Guilds");
		// CreateTab is likewise read at click time, after it is assigned on the next line.
		Press(guild.GuildsTab, "NewGuild", "NEW GUILD", () => Tab(guild, guild.CreateTab));
		guild.CreateTab = Child(window, "CreateTab");
		guild.newGuildName = Field(guild.CreateTab, "newGuildName");
		guild.IconHolderImage = Child(guild.CreateTab, "IconHolder", typeof(Image)).GetComponent<Image>();
		// The arrows pass 0 for < and 1 for > to ChangeIconNewGuild.
		Press(guild.CreateTab, "PreviousIcon", "<", () => guild.ChangeIconNewGuild(0));
		Press(guild.CreateTab, "NextIcon", ">", () => guild.ChangeIconNewGuild(1));
		guild.CreateButton = Press(guild.CreateTab, "CreateButton", "CREATE", guild.CreateGuild);
		guild.ContributeButton = Press(window, "ContributeButton", "CONTRIBUTE", guild.EnableContribute);
		// Leave and dissolve each hide the guild window and open their own confirm window in its
		// place.
		guild.LeaveGuildButton = Press(window, "LeaveGuildButton", "LEAVE GUILD", () => Confirm(guild, ui.LeaveGuildWindow));
		guild.DissolveGuildButton = Press(window, "DissolveGuildButton", "DISSOLVE GUILD", () => Confirm(guild, ui.DisolveGuildWindow));

		guild.ContributeText = Label(ui.ContibuteWindow, "ContributeText");
		guild.ContributeSlider = Child(ui.ContibuteWindow, "ContributeSlider", typeof(Slider)).GetComponent<Slider>();
		Press(ui.ContibuteWindow, "DecreaseContribute", "-", guild.DecreaseContributeSlider);
		Press(ui.ContibuteWindow, "IncreaseContributeSlider", "+", guild.IncreaseContributeSlider);
		// Contributing and leaving keep the default reread: YES does the work, then SwitchMenu(10)
		// runs as it does for NO.
		Answers(ui, ui.ContibuteWindow, guild.GiveCrystalsToGuild);
		Answers(ui, ui.LeaveGuildWindow, guild.LeaveGuild);
		// Dissolving goes back to the window as DissolveGuild leaves it: a re-read before the server's DeleteGuild answer still sees the guild and turns the rows' JOIN off.
		Answers(ui, ui.DisolveGuildWindow, () => { ui.DisolveGuildWindow.SetActive(false); guild.gameObject.SetActive(true); guild.DissolveGuild(); }, false);
	}

	static void Tab(GuildManager guild, GameObject tab)
	{
		// Only the given tab among the three is shown: Tab(guild, guild.CreateTab) turns
		// MembersTab and GuildsTab off and CreateTab on.
		foreach (GameObject t in new[] { guild.MembersTab, guild.GuildsTab, guild.CreateTab })
			t.SetActive(t == tab);
	}

	// A confirm window opens in the guild window's place.
	static void Confirm(GuildManager guild, GameObject window)
	{
		guild.gameObject.SetActive(false);
		window.SetActive(true);
	}

	// YES does the window's work, and either answer goes back to the guild window (YES re-reads it unless told not to).
	static void Answers(UI_NEW_CONTROLLER ui, GameObject window, Action yes, bool reread = true)
	{
		// The yes action runs before the menu switch, so the guild window is re-read after the
		// window's work, not before it.
		Press(window, "YES", "YES", () => { yes(); if (reread) ui.SwitchMenu(10); });
		Press(window, "NO", "NO", () => ui.SwitchMenu(10));
	}

	// The chat window (lobby and mission): channel toggles in a group with Global on, the typed line and SEND, the line templates and the guild raid notice.
	static ChatController ChatWindow(ChatController chat)
	{
		GameObject window = chat.gameObject;
		ToggleGroup channels = Child(window, "Channels", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
		// A local helper that puts each channel toggle, with its Label child, into the one
		// Channels group.
		Toggle Channel(string name, string label)
		{
			Toggle t = Child(channels.gameObject, name, typeof(Toggle)).GetComponent<Toggle>();
			Label(t.gameObject, "Label", label);
			t.group = channels;
			return t;
		}
		chat.GlobalChatB = Channel("GlobalChatB", "Global");
		chat.GuildChatB = Channel("GuildChatB", "Guild");
		chat.PartyChatB = Channel("PartyChatB", "Party");
		chat.SystemChatB = Channel("SystemChatB", "System");
		chat.AllChatB = Channel("AllChatB", "All");
		// Global is the channel the window starts on.
		chat.GlobalChatB.isOn = true;
		// The guild channel's label is found by the Label name that Channel gave it.
		chat.GuildTextLabelChat = chat.GuildChatB.transform.Find("Label").GetComponent<Text>();
		chat.TextHolder = Child(window, "TextHolder");
		chat.TextToAdd = Field(window, "TextToAdd");
		// Called without arguments, this resolves to ChatController's own parameterless
		// SendMessage, not Component.SendMessage, which needs a method name.
		chat.SendButton = Press(window, "SendButton", "SEND", () => chat.SendMessage());
		// The four line templates are bare Text objects with no setup step.
		chat.GlobalChatP = Prefab("host/GlobalChatP", null, typeof(Text));
		chat.GuildChatP = Prefab("host/GuildChatP", null, typeof(Text));
		chat.PartyChatP = Prefab("host/PartyChatP", null, typeof(Text));
		chat.InfoChatP = Prefab("host/InfoChatP", null, typeof(Text));
		chat.RaidNotification = Prefab("host/RaidNotification", go =>
		{
			GuildRaidNotification notice = go.GetComponent<GuildRaidNotification>();
			notice.NotificationText = Label(go, "NotificationText");
			notice.JoinButton = Saved(go, "JoinButton", "JOIN");
			// JOIN is saved as a persistent call to this notice's JoinRoom.
			UnityEventTools.AddPersistentListener(notice.JoinButton.onClick, notice.JoinRoom);
		}, typeof(GuildRaidNotification));
		// The same controller comes back, and LobbySocial ignores it.
		return chat;
	}

	// A prefab row's button: its calls are saved with it (UnityEventTools), so that each clone's button calls its own row.
	static Button Saved(GameObject parent, string name, string label)
	{
		// Adds no listener of its own: every caller saves its calls on the returned button's
		// onClick.
		Button b = Child(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();
		Label(b.gameObject, "Text", label);
		return b;
	}

	// A row's button that reaches the row's private method by SendMessage, as a saved click does.
	static Button Press(GameObject parent, string name, string label, GameObject row, string message)
	{
		Button b = Saved(parent, name, label);
		// The saved call targets row.SendMessage with the message string as its argument, so a
		// click invokes the named method on whatever components the row object holds.
		UnityEventTools.AddStringPersistentListener(b.onClick, row.SendMessage, message);
		return b;
	}
}
