using System.Linq;
using UnityEngine;
using Xunit;

// The rankings as the server's replies fill them through SocketManagerV2, and as GuildManager edits them.
[Collection("Launchie")]
public class LeaderboardTests : GameTest
{
	private readonly Leaderboards boards;
	private readonly SocketManagerV2 server;

	public LeaderboardTests()
	{
		boards = Make<Leaderboards>("Leaderboards");
		server = Server();
	}

	private static string Page(string points, params (string name, int pts)[] rows)
	{
		return "[" + string.Join(",", rows.Select(r => "{\"nickname\":\"" + r.name + "\",\"" + points + "\":\"" + r.pts + "\"}")) + "]";
	}

	[Fact]
	public void SeasonPageFromTheServerIsRankedByPoints()
	{
		server.RequestCurrentSeasonLeaderBoard();
		Frames(2);
		Assert.Equal("[\"GetCurrentSeasonLeaderboards\",\"1\"]", Requests().Single());
		Reply("GetCurrentSeasonLeaderboards", Page("user_seasonpts", ("ann", 5), ("bob", 9), ("cy", 7)));
		Assert.Equal(new[] { "bob", "cy", "ann" }, boards.SeasonPlayers.Select(p => p.Name));
		Assert.Equal(new[] { 9, 7, 5 }, boards.SeasonPlayers.Select(p => p.Points));
	}

	[Theory]
	[InlineData("GetCurrentSeasonLeaderboards", "user_seasonpts", true)]
	[InlineData("GetTotalSeasonLeaderboards", "user_totalspts", false)]
	public void APlayerListedAgainTakesTheNewPointsAndPlace(string request, string points, bool season)
	{
		Reply(request, Page(points, ("ann", 5), ("bob", 9)));
		Reply(request, Page(points, ("ann", 12)));
		var list = season ? boards.SeasonPlayers : boards.GlobalPlayers;
		Assert.Equal(new[] { "ann", "bob" }, list.Select(p => p.Name));
		Assert.Equal(12, list[0].Points);
	}

	[Fact]
	public void GuildSearchRanksGuildsWithIconsUntilTheGuildIsRemoved()
	{
		Reply("SearchGuild", "[{\"guild_name\":\"Owls\",\"guild_points\":\"3\",\"guild_icon\":\"owl\"},{\"guild_name\":\"Bats\",\"guild_points\":\"8\",\"guild_icon\":\"bat\"}]");
		Assert.Equal(new[] { "Bats", "Owls" }, boards.Guilds.ConvertAll(g => g.Name));
		Assert.Equal("owl", boards.RetIconName("Owls"));
		Assert.Equal(string.Empty, boards.RetIconName("Nobody"));
		boards.SendMessage("RemoveGuildLeaderboard", "Owls");
		Assert.Equal(string.Empty, boards.RetIconName("Owls"));
		Assert.Equal("bat", boards.RetIconName("Bats"));
	}
}
