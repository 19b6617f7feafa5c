using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The play map of the start program's lobby (PlayMenuMap on the menu canvas): PLAY asks for the areas, games start as Photon rooms with the chosen mode and difficulty, the rooms list as rows, the guild areas the server's map list gives.
[Collection("Launchie")]
public class PlayMenuTests : GameTest
{
	private readonly List<string> errors = new List<string>();

	public PlayMenuTests()
	{
		Lobby();
		Engine.Logged += Log;
	}

	public override void Dispose()
	{
		Engine.Logged -= Log;
		base.Dispose();
	}

	private void Log(string text, LogType type)
	{
		if (type == LogType.Error)
			errors.Add(text);
	}

	private static ExitGames.Client.Photon.Hashtable Room => PhotonNetwork.room?.customProperties;

	private static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;

	// PLAY, the player's refresh (with a guild when given) and the map list with the guild area Keep, which is then chosen.
	private void Keep(string owner, string guild = "null", string role = "Member", string locked = "null")
	{
		Click("PLAY");
		Reply("RefreshPlayer", "[{\"user_guildrole\":\"" + role + "\",\"guild_points\":\"0\",\"guild_name\":\"" + guild + "\",\"guild_icon\":\"owl\",\"guild_crystals\":\"250\",\"guild_mmembers\":\"10\",\"user_experience\":\"120\",\"user_level\":\"5\",\"user_seasonthesis\":\"1\",\"user_alltimethesis\":\"1\",\"xp_to_next_level\":\"1000\"}]");
		Frames(2);
		Assert.Equal("[\"GetMaps\"]", Requests().Last());
		string area = "{\"dungeon_name\":\"Keep\",\"dungeon_type\":\"GuildHall\",\"dungeon_lockstate\":\"" + (locked != "null").ToString().ToLower() + "\",\"dungeon_endlocktime\":\"" + locked + "\",\"dungeon_difficulty\":\"2\",\"dungeon_eventid\":\"0\",\"dungeon_improvements\":[\"100\",\"200\",\"300\",\"400\"],\"dungeon_bonuses\":\"ATT10,DEF5\",\"master_guildname\":\"" + owner + "\",\"dungeon_wintime\":\"600\"}";
		Reply("GetMaps", "[" + area + ",{\"dungeon_name\":\"Cave\",\"dungeon_type\":\"Dungeon\",\"dungeon_difficulty\":\"1\",\"dungeon_eventid\":\"0\",\"dungeon_improvements\":[\"0\"]}]");
		Click("Keep");
	}

	[Fact]
	public void PlayAsksForTheAreasAndACoopGameInTheChosenDifficultyIsAListedRoom()
	{
		Keep("Bats");
		Click("HARD");
		Click("CO-OP GAME");
		Assert.Equal(("1", "0", "3", 4), (Room["GameType"], Room["Event"], Room["Diff"], PhotonNetwork.room.maxPlayers));
		Assert.Equal(new[] { PhotonNetwork.room.name }, PhotonNetwork.GetRoomList().Select(r => r.name));
		Frames(2);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Theory]
	[InlineData("DEFENSE", "SOLO GAME", null, null, 0, false)]
	[InlineData("DEFENSE", "CO-OP GAME", "1", "8", 4, true)]
	[InlineData("PVP", "2 VS 2", "2", "-1", 4, true)]
	[InlineData("ENDLESS", "CO-OP GAME", "5", "0", 4, true)]
	public void AGameRoomFollowsTheChosenMode(string mode, string game, string type, string ev, int players, bool listed)
	{
		Click(mode);
		Click(game);
		Assert.Equal((type, ev, players, listed), ((string)Room?["GameType"], (string)Room?["Event"], PhotonNetwork.room?.maxPlayers ?? 0, PhotonNetwork.GetRoomList().Length == 1));
	}

	[Fact]
	public void AnEndlessSoloGameBuildsTheEndlessDungeonAndSpawnsThePlayer()
	{
		Click("ENDLESS");
		Click("SOLO GAME");
		Assert.Equal(("5", 1, false), (Room["GameType"], PhotonNetwork.room.maxPlayers, PhotonNetwork.room.visible));
		Frames(600);
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(DungeonStats.DunStats.LevelReady && PlayerScript.LocalPlayerScript);
		Assert.Equal(new[] { "EndlessExit" }, DungeonStats.DunStats.EndingsEndless.Select(p => p.name));
	}

	// The player back in the lobby while the co-op room is up sees its row, named by its mode; once the room is gone its JOIN fails with Photon's message and the loading stops.
	[Theory]
	[InlineData("EXPLORE", "MISSION")]
	[InlineData("DEFENSE", "DEFENSE")]
	public void ARoomListsAsARowWhoseJoinFailsOnceTheRoomIsGone(string mode, string shown)
	{
		Click(mode);
		Click("CO-OP GAME");
		Frames(5);
		Application.LoadLevel(2);
		Frames(5);
		MissionRoom row = GameObject.Find("RoomsContainer").GetComponentInChildren<MissionRoom>();
		Assert.Equal((shown, "1/4", "Easy", "Ann"), (row.Mode.text, row.Members.text, row.Difficulty.text, row.Owner.text));
		Assert.Equal("1 AVAILABLE ROOMS", Shown("RoomsCounterText"));
		PhotonNetwork.LeaveRoom();
		Frames(2);
		Click("JOIN");
		Assert.Contains("Didn't join room because Game does not exist", errors);
		Assert.False(Loading.LoadingScreen.LoadingPanel.activeSelf);
	}

	[Fact]
	public void AnotherGuildsLockedAreaShowsItsOwnerRewardsAndTimeLeft()
	{
		Keep("Bats", locked: DateTime.Now.AddHours(2).AddSeconds(30).ToString("yyyy-MM-dd HH:mm:ss"));
		Assert.Equal("Keep", GameObject.Find("Area0").transform.Find("Time").GetComponent<Text>().text);
		Assert.False(GameObject.Find("Area1"));
		PlayMenuMap map = UI_NEW_CONTROLLER.MyUI.GetComponent<PlayMenuMap>();
		Assert.Equal(("Keep", "Bats", "+10% Damage,+5% Defense", "Random"), (map.AreaNameText.text, Shown("OwnerText"), Shown("RewardsText"), map.MainMissionText.text));
		Assert.StartsWith("2:0:", Shown("TimeLeftText"));
		Assert.False(Scenes.Find("UpdateGuildAreaBtn"));
		Assert.False(GameObject.Find("GuildCoopBut").GetComponent<Button>().interactable);
	}

	[Fact]
	public void TheOwningGuildsLeaderUpgradesTheAreaWithGuildCrystals()
	{
		Keep("Owls", "Owls", "Leader");
		Click("UPGRADE AREA");
		Assert.Equal("COST:250/200", Shown("UpdateAreaCost"));
		Click("SUBMIT UPGRADE");
		Frames(2);
		Assert.Equal("[\"ImproveMap\",\"76561197960265729\",\"1234\",\"Keep\"]", Requests().Last());
		Assert.True(UI_NEW_CONTROLLER.MyUI.PlayMenu.activeSelf);
	}

	// GUILD CO-OP on an area with no siege room asks the server ("guild coop"); its answer opens the guild's siege room on the chosen area; a minute after a second member joins, the guild's dungeon is built, its entrance gate counts its seconds down, sinks and sets the siege's clock to ten minutes.
	[Fact]
	public void GuildCoopAsksTheServerWhoseReadyOpensTheGuildsRoomOnTheAreaWhoseSiegeOpensItsGateOnTime()
	{
		Keep("Bats", "Owls");
		Click("GUILD CO-OP");
		Assert.Equal("[\"76561197960265729\",\"1234\",\"Keep\",\"Owls\",\"Ann\"]", socket.Emitted.Last(e => e.name == "guild coop").data.ToString());
		socket.Deliver("guild coop", "[\"Ready\",[{\"dungeon_difficulty\":\"2\"}]]");
		Frames(2);
		Assert.Equal(("Keep", 4, "Owls", "2", "Bats", "600"), (PhotonNetwork.room.name, Room["GameType"], Room["GuildName"], Room["Diff"], Room["MasterGuildName"], Room["Time"]));

		PhotonNetwork.Arrive("Bob");
		Frames(70 * 60);
		AutoDoor gate = UnityEngine.Object.FindObjectOfType<AutoDoor>();
		float bars = gate.DoorObs.transform.position.y;
		Assert.True(DungeonStats.DunStats.SecondCountDown.activeSelf);
		Frames(11 * 60);
		Assert.Equal(bars - 5, gate.DoorObs.transform.position.y, 1);
		// The siege's clock ran from the level's start; the open gate sets it to 10:00 again.
		Assert.Matches("^09:5", DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.text);
	}
}
