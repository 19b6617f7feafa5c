using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The admin panel (AdminManagerNew): it logs in over the socket, polls the registered players and loads the item tables, each answer taken by the request it waits for.
[Collection("Launchie")]
public class AdminTests : GameTest
{
	public AdminTests()
	{
		Make<SteamManager>("SteamManager");
		socket = Make<SocketIOComponent>("SocketIO");
		Make<AdminManagerNew>("Admin", a => a.socket = socket);
		Frames(130);
		socket.Deliver("admin login", "{}");
		Frames(2);
	}

	private string[] Sent()
	{
		return socket.Emitted.Where(e => e.name == "admin request").Select(e => e.data.ToString()).ToArray();
	}

	private void Answer(string rows)
	{
		socket.Deliver("admin response", "[\"x\"," + rows + "]");
		Frames(2);
	}

	private static string Player(string user, string guild, string level)
	{
		return "{\"username\":\"" + user + "\",\"nickname\":\"N" + user + "\",\"guild_name\":\"" + guild + "\",\"user_guildrole\":\"Leader\",\"user_level\":\"" + level + "\",\"user_experience\":\"9\",\"user_seasonpts\":\"3\",\"user_totalspts\":\"8\"}";
	}

	// The chain of tables after the first player list: default equipment, the item list, the seasons.
	private void Tables()
	{
		Answer("[{\"item_name\":\"Vest\",\"item_baseid\":\"20100\",\"item_type\":\"Armor_Body\",\"in_profile\":\"true\"}]");
		Answer("[{\"item_name\":\"Blaster\",\"item_baseid\":\"30100\",\"item_type\":\"Weapon\"},{\"item_name\":\"Turret\",\"item_baseid\":\"40100\",\"item_type\":\"OffHandItem\"}]");
		Answer("[{\"season_num\":\"1\",\"season_startdate\":\"2024-01-01\",\"season_enddate\":\"2024-03-01\"}]");
	}

	private static bool Drawn(string label)
	{
		return GUI.Drawn.Any(d => d.Text == label);
	}

	[Fact]
	public void AfterLoginThePanelListsTheRegisteredPlayers()
	{
		Assert.Contains(socket.Emitted, e => e.name == "admin login");
		Assert.Equal(new[] { "[\"GetAllRegisteredPlayers\"]" }, Sent());
		Answer("[" + Player("ann", "Owls", "5") + "," + Player("bob", "null", "2") + "]");
		Assert.True(Drawn("ann") && Drawn("Nann") && Drawn("Owls(Leader)") && Drawn("3/8"));
		Assert.True(Drawn("bob") && Drawn("none(-)"));
	}

	[Fact]
	public void ThePlayersArePolledEveryThirtySecondsAndKnownOnesUpdatedInPlace()
	{
		Answer("[" + Player("ann", "Owls", "5") + "]");
		Tables();
		Frames(30 * 60);
		Assert.Equal(2, Sent().Count(s => s == "[\"GetAllRegisteredPlayers\"]"));
		Answer("[" + Player("ann", "Owls", "6") + "]");
		Assert.Single(GUI.Drawn, d => d.Text == "ann");
		Assert.True(Drawn("6"));
	}

	[Fact]
	public void TheDefaultEquipmentThenTheItemListThenTheSeasonsAreLoaded()
	{
		Answer("[" + Player("ann", "Owls", "5") + "]");
		Tables();
		Assert.Equal(new[] { "[\"GetDefaultEquipment\"]", "[\"GetItemList\"]", "[\"GetAllSeasons\"]" }, Sent().Skip(1));
		GUI.PressButton("ALL ITEMS");
		Frames(2);
		Assert.True(Drawn("Blaster") && Drawn("40100"));
		GUI.PressButton("DEFAULT EQUIPMENT");
		Frames(2);
		Assert.True(Drawn("Vest") && Drawn("20100"));
	}
}
