using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby's rankings: the server's replies fill Leaderboards through SocketManagerV2, each sorted list is drawn as rank/name/points rows in its table; GuildManager edits the guild list.
[Collection("Launchie")]
public class LeaderboardTests : GameTest
{
	private Leaderboards boards;

	public LeaderboardTests()
	{
		Lobby();
		boards = Leaderboards.AllLeaderBoards;
	}

	private static string Page(string points, params (string name, int pts)[] rows)
	{
		return "[" + string.Join(",", rows.Select(r => "{\"nickname\":\"" + r.name + "\",\"" + points + "\":\"" + r.pts + "\"}")) + "]";
	}

	private static string[] Rows(GameObject table)
	{
		Frames(1);
		return Enumerable.Range(0, table.transform.childCount).Select(i => string.Join(" ", table.transform.GetChild(i).GetComponentsInChildren<Text>(true).Select(t => t.text))).ToArray();
	}

	[Fact]
	public void LeaderboardsShowsTheSeasonPageRankedByPointsWithThePlayersRowMarked()
	{
		int sent = Requests().Count;
		Scenes.Find("LEADERBOARDS").GetComponent<Button>().Press();
		Frames(2);
		Assert.Equal("[\"GetCurrentSeasonLeaderboards\",\"1\"]", Requests().Skip(sent).First());
		Reply("GetCurrentSeasonLeaderboards", Page("user_seasonpts", ("Ann", 40), ("Bob", 90), ("Cy", 65)));
		Reply("GetTotalSeasonLeaderboards", "[]");
		Assert.Equal(new[] { "1 Bob 90", "2 Cy 65", "3 Ann 40" }, Rows(UI_NEW_CONTROLLER.MyUI.SeasonParent));
		Assert.Equal(new Color(0f, 0.8f, 0f, 0.7f), UI_NEW_CONTROLLER.MyUI.SeasonParent.transform.GetChild(2).GetComponent<Image>().color);
	}

	[Theory]
	[InlineData("GetCurrentSeasonLeaderboards", "user_seasonpts", true)]
	[InlineData("GetTotalSeasonLeaderboards", "user_totalspts", false)]
	public void APlayerListedAgainTakesTheNewPointsAndPlace(string request, string points, bool season)
	{
		Reply(request, Page(points, ("ann", 5), ("bob", 9)));
		Reply(request, Page(points, ("ann", 12)));
		Assert.Equal(new[] { "1 ann 12", "2 bob 9" }, Rows(season ? UI_NEW_CONTROLLER.MyUI.SeasonParent : UI_NEW_CONTROLLER.MyUI.GlobalParent));
	}
}

// The guild ranking's rules as GuildManager and the server's search use them (the lobby's guild window rows are not in the scene yet, so the search reply goes to Leaderboards alone).
[Collection("Launchie")]
public class GuildRankingTests : GameTest
{
	[Fact]
	public void GuildSearchRanksGuildsWithIconsUntilTheGuildIsRemoved()
	{
		Leaderboards boards = Make<Leaderboards>("Leaderboards");
		Server();
		Reply("SearchGuild", "[{\"guild_name\":\"Owls\",\"guild_points\":\"3\",\"guild_icon\":\"owl\"},{\"guild_name\":\"Bats\",\"guild_points\":\"8\",\"guild_icon\":\"bat\"}]");
		Assert.Equal(new[] { "Bats", "Owls" }, boards.Guilds.ConvertAll(g => g.Name));
		Assert.Equal("owl", boards.RetIconName("Owls"));
		Assert.Equal(string.Empty, boards.RetIconName("Nobody"));
		boards.SendMessage("RemoveGuildLeaderboard", "Owls");
		Assert.Equal(string.Empty, boards.RetIconName("Owls"));
		Assert.Equal("bat", boards.RetIconName("Bats"));
	}
}
