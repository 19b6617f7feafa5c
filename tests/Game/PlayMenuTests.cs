using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The play menu (PlayMenuMap): games started as Photon rooms with the chosen mode, the mission level after joining, the guild areas the server's map list gives.
[Collection("Launchie")]
public class PlayMenuTests : SocialTest
{
	private readonly PlayMenuMap map;
	private readonly Loading loading;

	public PlayMenuTests()
	{
		Link();
		loading = Wired<Loading>("Loading");
		Make<Leaderboards>("Leaderboards");
		Menu(u => { u.gameObject.AddComponent<AudioSource>(); u.Guild = Wired<GuildManager>("Guild", g => g.enabled = false); });
		map = Wired<PlayMenuMap>("PlayMenu", m =>
		{
			m.Areas = new GameObject("Areas");
			GameObject area = Child<Image>(m.Areas, "Area0").gameObject;
			foreach (string part in new[] { "Image", "IconGuild" })
				Child<Image>(area, part);
			Child<Text>(area, "Time");
			GameObject diff = Child<Transform>(area, "Diff").gameObject;
			for (int i = 1; i <= 5; i++)
				Child<Image>(diff, "Difficulty" + i);
			m.Difficulties = Enumerable.Range(0, 3).Select(i => Child<Toggle>(m.gameObject, "Difficulty" + i)).ToArray();
			m.DifficultyNames = new[] { "Easy", "Normal", "Hard", "Insane", "Legendary" };
		});
		map.Difficulties[2].gameObject.SetActive(false);
		Frames(1);
	}

	private ExitGames.Client.Photon.Hashtable Room => PhotonNetwork.room.customProperties;

	[Fact]
	public void ASoloGameIsAHiddenOnePlayerRoomThatStartsTheMission()
	{
		PhotonNetwork.offlineMode = true;
		map.EndlessMode.isOn = true;
		map.SendMessage("JoinSoloGamev2");
		Assert.Equal((false, 1), (PhotonNetwork.room.visible, PhotonNetwork.room.maxPlayers));
		Assert.Equal(("5", "0", "2", "5", "Ann"), (Room["GameType"], Room["Event"], Room["Diff"], Room["OwnerLvl"], Room["Owner"]));
		Frames(1);
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(loading.LoadingPanel.activeSelf);
	}

	[Theory]
	[InlineData(false, false, "1", "0", 4)]
	[InlineData(true, false, "1", "8", 4)]
	[InlineData(false, true, "2", "-1", 8)]
	public void ACoopGameRoomFollowsTheChosenMode(bool defense, bool pvp, string type, string ev, int players)
	{
		PhotonNetwork.offlineMode = true;
		(map.DefenseMode.isOn, map.PVPMode.isOn) = (defense, pvp);
		map.SendMessage("JoinCoopGamev2");
		Assert.Equal((type, ev, players, true), (Room["GameType"], Room["Event"], PhotonNetwork.room.maxPlayers, PhotonNetwork.room.visible));
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(3, 8)]
	public void APvpGameHoldsThePlayersOfItsMode(int mode, int players)
	{
		PhotonNetwork.offlineMode = true;
		map.CreatePvpGame(mode);
		Assert.Equal(("2", mode, players), (Room["GameType"], Room["Diff"], PhotonNetwork.room.maxPlayers));
	}

	[Fact]
	public void AFailedJoinGoesBackToTheLobby()
	{
		PhotonNetwork.ConnectUsingSettings("v");
		Frames(2);
		PhotonNetwork.JoinRoom("Keep");
		Frames(2);
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(loading.LoadingPanel.activeSelf);
	}

	private void Keep(string owner)
	{
		string area = "{\"dungeon_name\":\"Keep\",\"dungeon_type\":\"GuildHall\",\"dungeon_lockstate\":\"false\",\"dungeon_endlocktime\":\"null\",\"dungeon_difficulty\":\"2\",\"dungeon_eventid\":\"0\",\"dungeon_improvements\":[\"100\",\"200\",\"300\",\"400\"],\"dungeon_bonuses\":\"ATT10,DEF5\",\"master_guildname\":\"" + owner + "\",\"dungeon_wintime\":\"600\"}";
		Reply("GetMaps", "[" + area + ",{\"dungeon_name\":\"Cave\",\"dungeon_type\":\"Dungeon\",\"dungeon_difficulty\":\"1\",\"dungeon_eventid\":\"0\",\"dungeon_improvements\":[\"0\"]}]");
		map.SelectArea(0);
	}

	[Fact]
	public void AGuildAreaFromTheServerShowsItsOwnerDifficultyAndRewards()
	{
		Keep("Bats");
		Assert.Equal("Keep", map.Areas.transform.GetChild(0).FindChild("Time").GetComponent<Text>().text);
		Assert.Equal(new[] { "Keep" }, map.AreasNames);
		Assert.Equal(("Bats", "Normal", "+10% Damage,+5% Defense", "Random"), (map.OwnerText.text, map.DifficultyText.text, map.RewardsText.text, map.MainMissionText.text));
		Assert.True(map.GuildCoopBut.gameObject.activeSelf);
		Assert.False(map.GuildCoopBut.interactable);
	}

	[Fact]
	public void TheOwningGuildsLeaderUpgradesTheAreaWithGuildCrystals()
	{
		(player.chara.GuildName, player.chara.GuildRole, player.chara.GuildCrystals) = ("Owls", "Leader", 250);
		Keep("Owls");
		Assert.True(map.UpdateGuildAreaBtn.gameObject.activeSelf);
		map.SendMessage("EnableUpdate");
		Assert.Equal("COST:250/200", map.UpdateAreaCost.text);
		Assert.True(map.SubmitUpdateGuildAreaBtn.interactable);
		map.SendMessage("UpdateArea");
		Frames(2);
		Assert.Equal("[\"ImproveMap\",\"p1\",\"pw\",\"Keep\"]", Requests().Last());
		Assert.Equal(3, map.AreasDifficulty[0]);
	}
}
