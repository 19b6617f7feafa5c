using System.Linq;
using UnityEngine;
using Xunit;

// The guild window (GuildManager) with its guild and member rows (Guild, GuildMember): requests through SocketManagerV2 and the server's answers.
[Collection("Launchie")]
public class GuildTests : SocialTest
{
	private readonly GuildManager guild;
	private readonly UI_NEW_CONTROLLER ui;

	public GuildTests()
	{
		Link();
		player.LevelUpGuildExpsPoints.AddRange(new[] { 100, 200, 400 });
		Make<Leaderboards>("Leaderboards");
		foreach (string icon in new[] { "bat", "owl" })
			Resources.Register("GUILDICONS/" + icon, new Sprite { name = icon });
		GameObject member = Prefab<GuildMember>();
		foreach (Transform t in member.GetComponentsInChildren<UnityEngine.UI.Button>(true).Select(b => b.transform))
			t.gameObject.SetActive(false);
		guild = Wired<GuildManager>("Guild", g => (g.PlayerData, g.GuildObj, g.MemberObj) = (player, Prefab<Guild>(), member));
		ui = Menu(u => u.Guild = guild);
		guild.ReadGuildStats();
	}

	private void Join(string name, string role)
	{
		(player.chara.GuildName, player.chara.GuildRole) = (name, role);
	}

	private void Members(params string[] rows)
	{
		Reply("RefreshGuildMembers", "[" + string.Join(",", rows.Select(r => r.Split(':')).Select(r => "{\"nickname\":\"" + r[0] + "\",\"user_guildrole\":\"" + r[1] + "\",\"user_level\":\"4\",\"user_seasonpts\":\"7\"}")) + "]");
	}

	private void Guilds(params string[] rows)
	{
		Reply("SearchGuild", "[" + string.Join(",", rows.Select(r => r.Split(':')).Select(r => "{\"guild_name\":\"" + r[0] + "\",\"guild_state\":\"" + r[1] + "\",\"guild_cmembers\":\"3\",\"guild_mmembers\":\"10\",\"guild_points\":\"9\",\"guild_lvl\":\"2\",\"guild_xp\":\"50\",\"guild_icon\":\"owl\"}")) + "]");
	}

	private GuildMember Row(string name)
	{
		return guild.MembersContainer.GetComponentsInChildren<GuildMember>().Single(m => m.Name.text == name);
	}

	private void Answered()
	{
		Reply("Done", "\"ok\"");
	}

	[Fact]
	public void ACreatedGuildGetsItsNameAndChosenIconAndTheCreatorRole()
	{
		Answered();
		guild.newGuildName.text = "Owls";
		guild.ChangeIconNewGuild(1);
		guild.CreateGuild();
		Frames(2);
		Assert.Equal("[\"CreateGuild\",\"p1\",\"pw\",\"Owls\",\"owl\",\"\"]", Requests().Last());
		Reply("CreateGuild", "[{\"guild_name\":\"Owls\",\"guild_points\":\"0\",\"guild_icon\":\"owl\"}]");
		Assert.Equal(("Owls", "Creator", "Owls"), (player.chara.GuildName, player.chara.GuildRole, ui.GuildName.text));
		Assert.Equal("owl", guild.GuildIcon.sprite.name);
		Assert.True(guild.DissolveGuildButton.gameObject.activeSelf);
		Assert.False(guild.LeaveGuildButton.gameObject.activeSelf);
		Assert.Equal("[\"RefreshGuildMembers\",\"p1\",\"pw\",\"Owls\"]", Requests().Last());
	}

	[Theory]
	[InlineData("Creator", "PK KD")]
	[InlineData("Leader", "K ")]
	[InlineData("Member", " ")]
	public void MemberRowsShowTheButtonsThePlayersRoleAllows(string role, string buttons)
	{
		Join("Owls", role);
		Members("Bob:Member", "Cy:Leader");
		string Shown(GuildMember m) => (m.PromoteButton.gameObject.activeSelf ? "P" : "") + (m.KickButton.gameObject.activeSelf ? "K" : "") + (m.DemoteButton.gameObject.activeSelf ? "D" : "");
		Assert.Equal(buttons, Shown(Row("Bob")) + " " + Shown(Row("Cy")));
		Assert.Equal(("4", "7", "Leader"), (Row("Cy").Level.text, Row("Cy").Points.text, Row("Cy").Status.text));
	}

	[Fact]
	public void AMemberMissingFromTheNextListIsRemoved()
	{
		Join("Owls", "Member");
		Members("Bob:Member", "Cy:Member", "Dan:Member");
		Members("Cy:Member", "Dan:Leader");
		Frames(1);
		Assert.Equal(new[] { "Cy", "Dan" }, guild.MembersContainer.GetComponentsInChildren<GuildMember>().Select(m => m.Name.text));
		Assert.Equal(new[] { "Cy", "Dan" }, guild.MembersName);
	}

	[Theory]
	[InlineData("Creator", "PromoteHim", "[\"ChangeGuildRole\",\"p1\",\"pw\",\"Bob\",\"Leader\"]")]
	[InlineData("Creator", "DemoteHim", "[\"ChangeGuildRole\",\"p1\",\"pw\",\"Bob\",\"Member\"]")]
	[InlineData("Leader", "KickHim", "[\"KickPlayer\",\"p1\",\"pw\",\"Bob\"]")]
	[InlineData("Leader", "PromoteHim", null)]
	[InlineData("Member", "KickHim", null)]
	public void RowButtonsChangeRolesOnlyForThoseAllowed(string role, string button, string request)
	{
		Join("Owls", role);
		Members("Bob:Member");
		int sent = Requests().Count;
		Row("Bob").SendMessage(button);
		Frames(2);
		Assert.Equal(request, Requests().Skip(sent).SingleOrDefault());
	}

	[Fact]
	public void LeavingTellsTheServerAndClearsTheGuild()
	{
		Join("Owls", "Member");
		Members("Bob:Member");
		guild.LeaveGuild();
		Frames(2);
		Assert.Equal("[\"LeaveGuild\",\"p1\",\"pw\"]", Requests().Last());
		Assert.Equal(string.Empty, player.chara.GuildName);
		Assert.Empty(guild.MembersContainer.GetComponentsInChildren<GuildMember>());
		Assert.True(guild.GuildsTab.activeSelf);
		Reply("LeaveGuild", "\"ok\"");
		Assert.Equal("No Guild", ui.GuildName.text);
	}

	[Fact]
	public void ADissolvedGuildLeavesTheListAndThePlayer()
	{
		Join("Owls", "Creator");
		Guilds("Owls:Public", "Bats:Public");
		guild.DissolveGuild();
		Frames(2);
		Assert.Equal("[\"DeleteGuild\",\"Owls\",\"p1\",\"pw\"]", Requests().Last());
		Reply("DeleteGuild", "\"ok\"");
		Assert.Equal(new[] { "Bats" }, guild.GuildsName);
		Assert.Equal(("", "Member"), (player.chara.GuildName, player.chara.GuildRole));
	}

	[Fact]
	public void AListedGuildCanBeJoinedAndThenItsJoinButtonGoes()
	{
		Guilds("Owls:Public", "Bats:Private");
		Guild owls = guild.Guilds[0].GetComponent<Guild>();
		Assert.Equal(new[] { true, false }, guild.Guilds.Select(g => g.GetComponent<Guild>().JoinButton.activeSelf));
		owls.JoinHim();
		Frames(2);
		Assert.Equal("[\"JoinGuild\",\"p1\",\"pw\",\"Owls\"]", Requests().Last());
		Reply("JoinGuild", "[{\"guild_name\":\"Owls\",\"guild_points\":\"9\",\"guild_icon\":\"owl\"}]");
		Assert.Equal(("Owls", "Member"), (player.chara.GuildName, player.chara.GuildRole));
		Assert.False(owls.JoinButton.activeSelf);
	}

	[Theory]
	[InlineData("Public", true)]
	[InlineData("Private", false)]
	public void TheCreatorSetsTheGuildOpenOrClosedAndSeesItsState(string state, bool open)
	{
		Answered();
		Join("Owls", "Creator");
		guild.ChangeGuildStatus(state);
		Frames(2);
		Assert.Equal("[\"ChangeGuildState\",\"p1\",\"pw\",\"" + state + "\"]", Requests().Last());
		Answered();
		Guilds("Owls:" + state);
		Assert.Equal((open, !open), (guild.OpenStatusBut.activeSelf, guild.ClosedStatusBut.activeSelf));
		Assert.Equal(("50 / 200", 200, "3/10"), (guild.GuildExpsText.text, guild.XpBar.valueMax, guild.MembersText.text));
	}

	[Fact]
	public void AGuildGoneFromACompleteListingIsDroppedAndItsMembersLoseIt()
	{
		Join("Owls", "Member");
		Guilds("Owls:Public", "Bats:Public");
		Guilds("Bats:Public");
		Assert.Equal(new[] { "Bats" }, guild.GuildsName);
		Assert.Equal(string.Empty, player.chara.GuildName);
		Assert.Equal(string.Empty, Leaderboards.AllLeaderBoards.RetIconName("Owls"));
	}

	[Fact]
	public void ACrystalContributionUpToWhatThePlayerHoldsGoesToTheGuild()
	{
		Join("Owls", "Member");
		player.chara.Crystals = 2;
		guild.EnableContribute();
		for (int i = 0; i < 3; i++)
			guild.IncreaseContributeSlider();
		Assert.Equal("DO YOU WANT TO CONTRIBUTE TO THE GUILD <size=150>2</size> PURE CRYSTALS?", guild.ContributeText.text);
		Answered();
		guild.GiveCrystalsToGuild();
		Frames(2);
		Assert.Equal("[\"GiveGuildCrystals\",\"p1\",\"pw\",\"2\"]", Requests().Last());
		Reply("GiveGuildCrystals", "[{\"pure_crystals\":\"0\",\"guild_crystals\":\"12\"}]");
		Assert.Equal((0, 12), (player.chara.Crystals, player.chara.GuildCrystals));
	}

	[Fact]
	public void AGuildChangeEventRefreshesTheMembersAndThePlayer()
	{
		Answered();
		Join("Owls", "Member");
		int sent = Requests().Count;
		socket.Deliver("changed guild", "{}");
		Frames(2);
		Answered();
		Assert.Equal(new[] { "[\"RefreshGuildMembers\",\"p1\",\"pw\",\"Owls\"]", "[\"RefreshPlayer\",\"p1\",\"pw\"]" }, Requests().Skip(sent));
	}
}
