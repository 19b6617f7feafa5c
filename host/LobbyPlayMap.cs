// The lobby's play map: PlayMenuMap on the menu controller's canvas (the room rows and guild raid notices look for it there) and the play window's parts: solo, co-op and PvP games, the game modes, the difficulty pips, the guild areas with their upgrade window and the list of rooms; PLAY asks the server for the areas.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] DifficultyNames = { "Easy", "Normal", "Hard", "Insane", "Legendary" };

	static void LobbyPlayMap(UI_NEW_CONTROLLER ui)
	{
		GameObject window = ui.PlayMenu;
		PlayMenuMap map = ui.gameObject.AddComponent<PlayMenuMap>();
		ui.MainMenu.transform.Find("PLAY").GetComponent<Button>().onClick.AddListener(() => SocketManagerV2.ZENRELORSockets.SendMessage("ReturnMaps"));
		map.SoloGameBut = Press(window, "SoloGameBut", "SOLO GAME", () => map.SendMessage("JoinSoloGamev2"));
		map.CoopGameBut = Press(window, "CoopGameBut", "CO-OP GAME", () => map.SendMessage("JoinCoopGamev2"));
		map.GuildCoopBut = Press(window, "GuildCoopBut", "GUILD CO-OP", map.gameObject, "JoinGuildCoopGame");
		string[] pvp = { "1 VS 1", "2 VS 2", "4 VS 4" };
		map.PvpsModes = new Button[pvp.Length];
		for (int i = 0; i < pvp.Length; i++)
		{
			int mode = i + 1;
			map.PvpsModes[i] = Press(window, "PvpMode" + mode, pvp[i], () => map.CreatePvpGame(mode));
		}

		// The game modes: one on at a time, explore first.
		ToggleGroup modes = Child(window, "Modes", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
		map.ExploreMode = Mode(modes, "ExploreMode", "EXPLORE");
		map.DefenseMode = Mode(modes, "DefenseMode", "DEFENSE");
		map.PVPMode = Mode(modes, "PVPMode", "PVP");
		map.EndlessMode = Mode(modes, "EndlessMode", "ENDLESS");
		map.ExploreMode.isOn = true;

		// The difficulty: a button for each level lights the pips up to its own; the map counts the lit pips.
		map.PlayDifficultiesHolder = Child(window, "PlayDifficultiesHolder");
		map.DifficultyNames = DifficultyNames;
		map.Difficulties = new Toggle[DifficultyNames.Length];
		for (int i = 0; i < DifficultyNames.Length; i++)
		{
			int level = i;
			Button choice = Press(map.PlayDifficultiesHolder, DifficultyNames[i], DifficultyNames[i].ToUpper(), () =>
			{
				for (int j = 0; j < map.Difficulties.Length; j++)
					map.Difficulties[j].gameObject.SetActive(j <= level);
			});
			map.Difficulties[i] = Child(choice.gameObject, "Difficulty" + (i + 1), typeof(Toggle)).GetComponent<Toggle>();
			map.Difficulties[i].gameObject.SetActive(i == 0);
		}

		// The guild areas the server's map list fills, each chosen by a click.
		map.Areas = Child(window, "Areas");
		for (int i = 0; i < 4; i++)
		{
			int id = i;
			GameObject area = Child(map.Areas, "Area" + i, typeof(Image), typeof(Button));
			area.GetComponent<Button>().onClick.AddListener(() => map.SelectArea(id));
			Child(area, "Image", typeof(Image));
			Child(area, "IconGuild", typeof(Image));
			Label(area, "Time");
			GameObject diff = Child(area, "Diff");
			for (int d = 1; d <= 5; d++)
				Child(diff, "Difficulty" + d, typeof(Image));
		}
		foreach (string text in new[] { "AreaNameText", "OwnerText", "DifficultyText", "MainMissionText", "RewardsText", "SiegerText", "TimeLeftText", "RoomsCounterText" })
			typeof(PlayMenuMap).GetField(text).SetValue(map, Label(window, text));
		map.UpdateGuildAreaBtn = Press(window, "UpdateGuildAreaBtn", "UPGRADE AREA", () => map.SendMessage("EnableUpdate"));
		map.UpdateAreaWindow = ui.UpdateAreaWindow;
		map.UpdateAreaCost = Label(ui.UpdateAreaWindow, "UpdateAreaCost");
		map.SubmitUpdateGuildAreaBtn = Press(ui.UpdateAreaWindow, "SubmitUpdateGuildAreaBtn", "SUBMIT UPGRADE", () => map.SendMessage("UpdateArea"));

		// The rooms open to join, one row each.
		map.RoomsContainer = Child(window, "RoomsContainer");
		map.RoomObj = Prefab("host/MissionRoom", RoomRow, typeof(Image), typeof(MissionRoom));
	}

	static Toggle Mode(ToggleGroup group, string name, string label)
	{
		Toggle mode = Child(group.gameObject, name, typeof(Toggle)).GetComponent<Toggle>();
		Label(mode.gameObject, "Label", label);
		mode.group = group;
		return mode;
	}

	// A room's row: mode, players, difficulty and its pips, the owner and their level, and JOIN, whose saved click reaches the row's JoinRoom.
	static void RoomRow(GameObject go)
	{
		MissionRoom row = go.GetComponent<MissionRoom>();
		row.ModeIcon = Child(go, "ModeIcon", typeof(Image)).GetComponent<Image>();
		row.Mode = Label(go, "Mode");
		row.Members = Label(go, "Members");
		row.Difficulty = Label(go, "Difficulty");
		row.BaseLvl = Label(go, "BaseLvl");
		row.Owner = Label(go, "Owner");
		row.DifficultiesText = DifficultyNames;
		row.DifficultiesColor = new[] { Color.green, Color.cyan, Color.yellow, Color.red, Color.magenta };
		row.Difficulties = new Image[DifficultyNames.Length];
		for (int i = 0; i < DifficultyNames.Length; i++)
			row.Difficulties[i] = Child(go, "Difficulty" + (i + 1), typeof(Image)).GetComponent<Image>();
		row.JoinButton = Press(go, "JoinButton", "JOIN", go, "JoinRoom");
	}
}
