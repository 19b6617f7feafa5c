using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SocketIO;
using UnityEngine;
using Xunit;

// The start program's Admin scene: the socket console (AdminManagerNew) logs in, polls the registered players and loads the item tables, each answer taken by the request it waits for; the load tester beside it logs its test players in; the legacy console (AdminManager) talks to the admin server over TCP.
[Collection("Launchie")]
public class AdminTests : GameTest
{
	private readonly List<string> received = new List<string>();
	private readonly List<string> errors = new List<string>();
	private TcpListener server;

	public AdminTests()
	{
		Engine.Logged += Log;
	}

	public override void Dispose()
	{
		Engine.Logged -= Log;
		server?.Stop();
		base.Dispose();
	}

	private void Log(string text, LogType type)
	{
		if (type == LogType.Exception)
			errors.Add(text);
	}

	// The Admin scene as the program loads it (--level Admin), frames in real time while the TCP console has a server, the socket console logged in.
	private void Admin()
	{
		Scenes.Setup("http://127.0.0.1:9/");
		Application.LoadLevel("Admin");
		for (int i = 0; i < 130; i++, Engine.Frame())
			Thread.Sleep(server == null ? 0 : 5);
		socket = Scenes.Socket;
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
		return "{\"username\":\"" + user + "\",\"nickname\":\"N" + user + "\",\"guild_name\":\"" + guild + "\",\"user_guildid\":\"" + guild + "\",\"user_guildrole\":\"Leader\",\"user_level\":\"" + level + "\",\"user_experience\":\"9\",\"user_seasonpts\":\"3\",\"user_totalspts\":\"8\"}";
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
	public void AfterLoginThePanelListsTheRegisteredPlayersAndTheLoadTesterLogsInOrRegistersItsPlayers()
	{
		Admin();
		Assert.Contains(socket.Emitted, e => e.name == "admin login");
		Assert.Equal(new[] { "[\"GetAllRegisteredPlayers\"]" }, Sent());
		Answer("[" + Player("Test 1", "Owls", "5") + "," + Player("bob", "null", "2") + "]");
		Assert.True(Drawn("Test 1") && Drawn("NTest 1") && Drawn("Owls(Leader)") && Drawn("3/8"));
		Assert.True(Drawn("bob") && Drawn("none(-)"));
		Frames(100);
		SocketIOEvent[] tests = UnityEngine.Object.FindObjectsOfType<SocketIOComponent>().Where(s => s != socket).SelectMany(s => s.Emitted).ToArray();
		Assert.Equal(new[] { "login request Test 1", "register request Test 2", "register request Test 3", "register request Test 4", "register request Test 5" }, tests.Select(e => e.name + " " + e.data[1].str).OrderBy(s => s.Substring(s.Length - 1)));
	}

	[Fact]
	public void ThePlayersArePolledEveryThirtySecondsAndKnownOnesUpdatedInPlace()
	{
		Admin();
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
		Admin();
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

	// An empty default equipment list still goes on to ask for the item list.
	[Fact]
	public void AnEmptyDefaultEquipmentListStillLoadsTheItemList()
	{
		Admin();
		Answer("[" + Player("ann", "Owls", "5") + "]");
		Answer("[]");
		Assert.Equal(new[] { "[\"GetDefaultEquipment\"]", "[\"GetItemList\"]" }, Sent().Skip(1));
		Assert.Empty(errors);
	}

	[Fact]
	public void ResetSendsResetPlayerAndItsAnswerIsReadUnderItsOwnRequest()
	{
		Admin();
		Answer("[" + Player("ann", "Owls", "5") + "]");
		Tables();
		GUI.PressButton("RESET");
		Frames(2);
		Assert.Equal("[\"ResetPlayer\",\"ann\"]", Sent().Last());
		Answer("\"ok\"");
		Frames(30 * 60);
		Answer("[" + Player("ann", "Owls", "7") + "]");
		Assert.True(Drawn("7"));
		Assert.Empty(errors);
	}

	// The legacy console's server: it lists ann and bob (bob online) and answers anything else "ok".
	private void LegacyServer()
	{
		server = new TcpListener(IPAddress.Loopback, 7890);
		server.Start();
		new Thread(() =>
		{
			try
			{
				using TcpClient client = server.AcceptTcpClient();
				StreamReader reader = new StreamReader(client.GetStream());
				StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
				for (string line; (line = reader.ReadLine()) != null;)
				{
					lock (received)
						received.Add(line);
					string body = line == "GetAllRegisteredPlayers" ? "[" + Player("ann", "null", "5") + "," + Player("bob", "7", "2") + "]" : line == "GetOnlinePlayers" ? "[\"bob\"]" : "ok";
					writer.Write(body.Length + "\n" + body + "\n");
				}
			}
			catch (IOException)
			{
			}
		}) { IsBackground = true }.Start();
	}

	[Fact]
	public void TheLegacyConsoleLogsInListsThePlayersOnlineAndSendsAMessageToTheTickedOnes()
	{
		LegacyServer();
		Admin();
		Assert.True(Drawn("[x] LOGGED IN") && Drawn("Nann") && Drawn("7(Leader)") && Drawn("none(-)"));
		Assert.Single(GUI.Drawn, d => d.Text == "[x] ");
		GUI.PressButton("MESSAGE WINDOW");
		Frames(1);
		GUI.PressAt(Scenes.DrawnAfter("toggle", "Nbob").Value);
		GUI.SetText("#0", "Hello");
		Frames(1);
		GUI.PressButton("SEND");
		Frames(1);
		for (int i = 0; i < 100 && !received.Contains("SendMessageTo\t,\tHello\t,\tbob"); i++)
			Thread.Sleep(10);
		Assert.Equal(new[] { "Login\t,\tAdministrator\t,\t<ADMIN_PASSWORD>", "GetAllRegisteredPlayers", "GetOnlinePlayers", "SendMessageTo\t,\tHello\t,\tbob" }, received);
	}

	// After a message to a ticked player, the next poll's player list is read under its own request, so the online query follows it.
	[Fact]
	public void AfterAMessageTheNextPollOfTheLegacyConsoleStillAsksWhoIsOnline()
	{
		LegacyServer();
		Admin();
		GUI.PressButton("MESSAGE WINDOW");
		Frames(1);
		GUI.PressAt(Scenes.DrawnAfter("toggle", "Nbob").Value);
		GUI.SetText("#0", "Hello");
		Frames(1);
		GUI.PressButton("SEND");
		Frames(30 * 60);
		for (int i = 0; i < 100 && received.Count(l => l == "GetOnlinePlayers") < 2; i++)
			Thread.Sleep(10);
		Assert.Equal(new[] { "SendMessageTo\t,\tHello\t,\tbob", "GetAllRegisteredPlayers", "GetOnlinePlayers" }, received.Skip(3));
	}
}
