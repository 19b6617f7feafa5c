/*
 * Opens the lobby's guild window, optionally with the player already in a guild, and answers the
 * member and guild requests the window makes on opening. Tests then press buttons or send row
 * messages, check the request strings, give the server's answers, and read the resulting rows,
 * buttons and the character's guild fields. MemberRows and GuildRows turn short colon-separated
 * specs into the JSON rows the server would send.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The guild window of the start program's lobby (GuildManager) with its guild and member rows (Guild, GuildMember) and confirm windows: requests through SocketManagerV2 and the server's answers.
[Collection("Launchie")]
public class GuildTests : SocialTest
{
	/// <summary>
	/// The window under test. Open sets it, and Row and the assertions read it.
	/// </summary>
	private GuildManager guild;

	// The lobby's guild window opened from the main menu, the player in the named guild (if any), with the members and guilds the server lists.
	private void Open(string name = null, string role = null, string members = "[]", string guilds = "[]")
	{
		Social();
		guild = ui.Guild;
		if (name != null)
			Join(name, role);
		Press("GUILD");
		Answer("RefreshGuildMembers", members);
		// In a guild, the window asks for the members twice on opening, so a second answer is
		// given. SearchGuild is always answered last.
		if (name != null)
			Answer("RefreshGuildMembers", members);
		Answer("SearchGuild", guilds);
	}

	/// <summary>
	/// Only sets the character's fields before the window opens; nothing is sent to the server.
	/// </summary>
	private void Join(string name, string role)
	{
		(player.chara.GuildName, player.chara.GuildRole) = (name, role);
	}

	private static string MemberRows(params string[] rows)
	{
		// Each spec is name:role, such as Bob:Member. Every member gets level 4 and 7 season
		// points, which the button test reads back.
		return "[" + string.Join(",", rows.Select(r => r.Split(':')).Select(r => "{\"nickname\":\"" + r[0] + "\",\"user_guildrole\":\"" + r[1] + "\",\"user_level\":\"4\",\"user_seasonpts\":\"7\"}")) + "]";
	}

	private static string GuildRows(params string[] rows)
	{
		// Each spec is name:state:current members:level, such as Owls:Public:3:2. Every guild gets
		// 10 maximum members, 9 points, 50 XP and the Owl icon.
		return "[" + string.Join(",", rows.Select(r => r.Split(':')).Select(r => "{\"guild_name\":\"" + r[0] + "\",\"guild_state\":\"" + r[1] + "\",\"guild_cmembers\":\"" + r[2] + "\",\"guild_mmembers\":\"10\",\"guild_points\":\"9\",\"guild_lvl\":\"" + r[3] + "\",\"guild_xp\":\"50\",\"guild_icon\":\"Owl\"}")) + "]";
	}

	private void Members(params string[] rows)
	{
		Reply("RefreshGuildMembers", MemberRows(rows));
	}

	private GuildMember Row(string name)
	{
		// Single throws when no row, or more than one row, bears the name, so a duplicated row
		// fails the test.
		return guild.MembersContainer.GetComponentsInChildren<GuildMember>().Single(m => m.Name.text == name);
	}

	[Fact]
	public void AGuildIsCreatedRunAndDissolvedFromTheGuildWindow()
	{
		Open();
		Press("NEW GUILD");
		Press("CREATE");
		// CREATE with an empty name sends nothing.
		Assert.Null(Sent("CreateGuild"));
		Type("newGuildName", "Hawks");
		// One step of the icon browser moves on to Eagle, which then appears in CreateGuild. The
		// request's last field is empty.
		Press(">");
		Press("CREATE");
		Assert.Equal("[\"CreateGuild\"," + Account + ",\"Hawks\",\"Eagle\",\"\"]", Sent("CreateGuild"));
		Answer("CreateGuild", "[{\"guild_name\":\"Hawks\",\"guild_points\":\"0\",\"guild_icon\":\"Eagle\"}]");
		Answer("RefreshGuildMembers", MemberRows("Ann:Creator", "Bob:Member"));
		Answer("SearchGuild", GuildRows("Hawks:Public:2:1", "Bats:Public:3:2"));
		Answer("RefreshPlayer", "[{\"user_guildrole\":\"Creator\",\"guild_points\":\"0\",\"guild_name\":\"Hawks\",\"guild_icon\":\"Eagle\",\"guild_crystals\":\"0\",\"guild_mmembers\":\"10\",\"user_experience\":\"120\",\"user_level\":\"5\",\"user_seasonthesis\":\"1\",\"user_alltimethesis\":\"1\",\"xp_to_next_level\":\"1000\"}]");
		Assert.Equal(("Hawks", "Creator"), (player.chara.GuildName, player.chara.GuildRole));
		// Hawks is listed at level 1, which needs 1000 XP, giving 50 / 1000. Two of its 10 slots
		// are taken.
		Assert.Equal(("50 / 1000", 1000, "2/10"), (guild.GuildExpsText.text, guild.XpBar.valueMax, guild.MembersText.text));
		Assert.Equal(new[] { "Ann:Creator", "Bob:Member" }, guild.MembersContainer.GetComponentsInChildren<GuildMember>().Select(m => m.Name.text + ":" + m.Status.text));
		Assert.Equal(new[] { "Hawks", "Bats" }, guild.GuildsName);
		// Leaderboards learns each listed guild's icon, here Owl for Bats.
		Assert.Equal("Owl", Leaderboards.AllLeaderBoards.RetIconName("Bats"));

		// PROMOTE and then KICK act on Bob, making him Leader and then removing him.
		Press("PROMOTE");
		Answer("ChangeGuildRole", MemberRows("Ann:Creator", "Bob:Leader"));
		Assert.Equal("[\"ChangeGuildRole\"," + Account + ",\"Bob\",\"Leader\"]", Sent("ChangeGuildRole"));
		Press("KICK");
		Assert.Equal("[\"KickPlayer\"," + Account + ",\"Bob\"]", Sent("KickPlayer"));
		Answer("KickPlayer", MemberRows("Ann:Creator"));

		Press("CONTRIBUTE");
		// Two presses of + reach an offer of 2, which is sent as the string 2.
		Press("+");
		Press("+");
		Press("YES");
		Assert.Equal("[\"GiveGuildCrystals\"," + Account + ",\"2\"]", Sent("GiveGuildCrystals"));
		// The answer sets both totals: 98 crystals stay with the player and 2 go to the guild.
		Answer("GiveGuildCrystals", "[{\"pure_crystals\":\"98\",\"guild_crystals\":\"2\"}]");
		Assert.Equal((98, 2), (player.chara.Crystals, player.chara.GuildCrystals));
		Answer("RefreshGuildMembers", MemberRows("Ann:Creator"));
		Answer("RefreshGuildMembers", MemberRows("Ann:Creator"));
		Answer("SearchGuild", GuildRows("Hawks:Public:1:1", "Bats:Public:3:2"));

		Press("DISSOLVE GUILD");
		Press("YES");
		// DeleteGuild places the guild name before Account, unlike the other requests.
		Assert.Equal("[\"DeleteGuild\",\"Hawks\"," + Account + "]", Sent("DeleteGuild"));
		Answer("DeleteGuild", "\"ok\"");
		Assert.Equal(new[] { "Bats" }, guild.GuildsName);
		Assert.Equal(("", "No Guild"), (player.chara.GuildName, ui.GuildName.text));
		// With no guild the listed public guild may be joined again.
		Answer("SearchGuild", GuildRows("Bats:Public:3:2"));
		Press("JOIN");
		Assert.Equal("[\"JoinGuild\"," + Account + ",\"Bats\"]", Sent("JoinGuild"));
	}

	// Icons browsed before the window was closed are forgotten: the new guild gets the icon shown on reopening.
	[Fact]
	public void AReopenedGuildWindowCreatesTheGuildWithTheIconItShows()
	{
		Open();
		Press("NEW GUILD");
		Press(">");
		Press("BACK");
		// Reopening the window resets the icon browser, so the new guild gets Bat, not the Eagle
		// browsed before.
		Press("GUILD");
		Answer("RefreshGuildMembers", "[]");
		Answer("SearchGuild", "[]");
		Press("NEW GUILD");
		Type("newGuildName", "Hawks");
		Press("CREATE");
		Assert.Equal("Bat", guild.IconHolderImage.sprite.name);
		Assert.Equal("[\"CreateGuild\"," + Account + ",\"Hawks\",\"Bat\",\"\"]", Sent("CreateGuild"));
	}

	// A guild row the window cannot take (a level beyond the scene's XP table) still lets the next request go.
	[Fact]
	public void AFailedGuildRowDoesNotHoldBackTheNextRequest()
	{
		// Level 99 is beyond the XP table, so handling this guild row fails. The later change
		// event must still get its member request out and answered.
		Open("Owls", "Member", MemberRows("Bob:Member"), GuildRows("Owls:Public:3:99"));
		socket.Deliver("changed guild", "{}");
		Answer("RefreshGuildMembers", MemberRows("Cy:Member"));
		Assert.Equal(new[] { "Cy" }, guild.MembersName);
	}

	[Theory]
	[InlineData("Creator", "PK KD")]
	[InlineData("Leader", "K ")]
	[InlineData("Member", " ")]
	public void MemberRowsShowTheButtonsThePlayersRoleAllows(string role, string buttons)
	{
		Open("Owls", role, MemberRows("Bob:Member", "Cy:Leader"));
		// P, K and D mark the promote, kick and demote buttons for Bob (Member), then Cy (Leader).
		// A Creator may promote or kick a member and kick or demote a leader. A Leader may only
		// kick a member, and a Member sees no buttons.
		string Shown(GuildMember m) => (m.PromoteButton.gameObject.activeSelf ? "P" : "") + (m.KickButton.gameObject.activeSelf ? "K" : "") + (m.DemoteButton.gameObject.activeSelf ? "D" : "");
		Assert.Equal(buttons, Shown(Row("Bob")) + " " + Shown(Row("Cy")));
		Assert.Equal(("4", "7", "Leader"), (Row("Cy").Level.text, Row("Cy").Points.text, Row("Cy").Status.text));
	}

	[Fact]
	public void AMemberMissingFromTheNextListIsRemoved()
	{
		Open("Owls", "Member", MemberRows("Bob:Member", "Cy:Member", "Dan:Member"));
		// Bob is missing from the new list, so his row goes and Dan's role changes. One frame runs
		// before the rows are read.
		Members("Cy:Member", "Dan:Leader");
		Frames(1);
		Assert.Equal(new[] { "Cy", "Dan" }, guild.MembersContainer.GetComponentsInChildren<GuildMember>().Select(m => m.Name.text));
		Assert.Equal(new[] { "Cy", "Dan" }, guild.MembersName);
	}

	// The row buttons call the server only for roles that may use them.
	[Theory]
	[InlineData("Leader", "PromoteHim", null)]
	[InlineData("Member", "KickHim", null)]
	[InlineData("Creator", "DemoteHim", "[\"ChangeGuildRole\"," + Account + ",\"Bob\",\"Member\"]")]
	public void RowButtonsChangeRolesOnlyForThoseAllowed(string role, string button, string request)
	{
		Open("Owls", role, MemberRows("Bob:Member"));
		// Counting the requests first lets Skip isolate the one the button sends. SingleOrDefault
		// gives null when none went out.
		int sent = Requests().Count;
		Row("Bob").SendMessage(button);
		Frames(2);
		Assert.Equal(request, Requests().Skip(sent).SingleOrDefault());
	}

	[Fact]
	public void LeavingTellsTheServerAndClearsTheGuild()
	{
		Open("Owls", "Member", MemberRows("Bob:Member"), GuildRows("Owls:Public:3:2"));
		Press("LEAVE GUILD");
		// The guild name and member rows are cleared as soon as YES is pressed. The No Guild title
		// and the guilds tab appear only with the server's answer.
		Press("YES");
		Assert.Equal("[\"LeaveGuild\"," + Account + "]", Sent("LeaveGuild"));
		Assert.Equal(string.Empty, player.chara.GuildName);
		Assert.Empty(guild.MembersContainer.GetComponentsInChildren<GuildMember>());
		Answer("LeaveGuild", "\"ok\"");
		Assert.Equal("No Guild", ui.GuildName.text);
		Assert.True(guild.GuildsTab.activeSelf);
	}

	[Fact]
	public void AListedGuildCanBeJoinedAndThenItsJoinButtonGoes()
	{
		// Only the Public guild shows a Join button and the Private one hides it, so JOIN reaches
		// Owls.
		Open(guilds: GuildRows("Owls:Public:3:2", "Bats:Private:3:2"));
		Guild owls = guild.Guilds[0].GetComponent<Guild>();
		Assert.Equal(new[] { true, false }, guild.Guilds.Select(g => g.GetComponent<Guild>().JoinButton.activeSelf));
		Press("JOIN");
		Assert.Equal("[\"JoinGuild\"," + Account + ",\"Owls\"]", Sent("JoinGuild"));
		Answer("JoinGuild", "[{\"guild_name\":\"Owls\",\"guild_points\":\"9\",\"guild_icon\":\"Owl\"}]");
		Assert.Equal(("Owls", "Member"), (player.chara.GuildName, player.chara.GuildRole));
		// owls was taken before joining, which shows that the same row hides its button
		// afterwards.
		Assert.False(owls.JoinButton.activeSelf);
	}

	[Theory]
	[InlineData("Public", true)]
	[InlineData("Private", false)]
	public void TheCreatorSetsTheGuildOpenOrClosedAndSeesItsState(string state, bool open)
	{
		Open("Owls", "Creator");
		// The state seen afterwards comes from the next listing: Public shows the open button and
		// Private the closed one.
		guild.ChangeGuildStatus(state);
		Answer("ChangeGuildState", "\"ok\"");
		Assert.Equal("[\"ChangeGuildState\"," + Account + ",\"" + state + "\"]", Sent("ChangeGuildState"));
		Reply("SearchGuild", GuildRows("Owls:" + state + ":3:2"));
		Assert.Equal((open, !open), (guild.OpenStatusBut.activeSelf, guild.ClosedStatusBut.activeSelf));
		// Owls is level 2 here, which needs 2000 XP, so the bar reads 50 / 2000 with 3 of 10
		// members.
		Assert.Equal(("50 / 2000", 2000, "3/10"), (guild.GuildExpsText.text, guild.XpBar.valueMax, guild.MembersText.text));
	}

	[Fact]
	public void AGuildGoneFromACompleteListingIsDroppedAndItsMembersLoseIt()
	{
		Open("Owls", "Member", guilds: GuildRows("Owls:Public:3:2", "Bats:Public:3:2"));
		// A listing without the player's guild removes it from the window, clears the player's
		// guild name and empties its leaderboard icon.
		Reply("SearchGuild", GuildRows("Bats:Public:3:2"));
		Assert.Equal(new[] { "Bats" }, guild.GuildsName);
		Assert.Equal(string.Empty, player.chara.GuildName);
		Assert.Equal(string.Empty, Leaderboards.AllLeaderBoards.RetIconName("Owls"));
	}

	[Fact]
	public void ACrystalContributionGoesUpToWhatThePlayerHolds()
	{
		Open("Owls", "Member");
		// With only 2 crystals, a third press of + cannot raise the offer past 2.
		player.chara.Crystals = 2;
		Press("CONTRIBUTE");
		for (int i = 0; i < 3; i++)
			Press("+");
		Assert.Equal("DO YOU WANT TO CONTRIBUTE TO THE GUILD <size=150>2</size> PURE CRYSTALS?", guild.ContributeText.text);
	}

	[Fact]
	public void AGuildChangeEventRefreshesTheMembersAndThePlayer()
	{
		Open("Owls", "Member");
		int sent = Requests().Count;
		// A changed guild event first asks for the members of the player's guild and then
		// refreshes the player.
		socket.Deliver("changed guild", "{}");
		Answer("RefreshGuildMembers", "[]");
		Answer("RefreshPlayer", "[]");
		Assert.Equal(new[] { "[\"RefreshGuildMembers\"," + Account + ",\"Owls\"]", "[\"RefreshPlayer\"," + Account + "]" }, Requests().Skip(sent));
	}
}
