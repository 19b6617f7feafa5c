using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Losing the connection in the lobby the start program builds: a refused connect says why; after a drop the watch says so and probes the address the program gives it; once that answers, the game logs in again on the socket link and reloads the lobby with the player's data.
[Collection("Launchie")]
public class ConnectionTests : GameTest
{
	private readonly LocalServer probe = new LocalServer();
	private readonly string probeOption = Options.StatusProbe;
	private readonly List<string> errors = new List<string>();

	public ConnectionTests()
	{
		Options.StatusProbe = probe.Url + "/";
		Engine.Logged += Log;
	}

	public override void Dispose()
	{
		Engine.Logged -= Log;
		Options.StatusProbe = probeOption;
		probe.Dispose();
		base.Dispose();
	}

	private void Log(string text, LogType type)
	{
		if (type == LogType.Exception)
			errors.Add(text);
	}

	// Runs frames in real time (the probe is a real request) until the client emits the event after the first `from` emits.
	private int Await(string name, int from)
	{
		for (int i = 0; i < 3000; i++, Engine.Frame(), Thread.Sleep(1))
		{
			int at = socket.Emitted.FindIndex(from, e => e.name == name);
			if (at >= 0)
				return at;
		}
		throw new Exception("the client never emitted " + name);
	}

	[Fact]
	public void AfterADropTheGameAsksForMaintenanceLogsInAgainAndReloadsTheLobbyWithThePlayersData()
	{
		Lobby();
		int from = socket.Emitted.Count;
		PhotonNetwork.Disconnect();
		Frames(1);
		Assert.Equal("No internet connection. Check it to get back in the game", Loading.LoadingScreen.LoadingText.text);
		foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "session.txt")).Where(l => l.Length > 0 && l[0] != '#' && l != "ui"))
		{
			int json = line.IndexOfAny(new[] { '{', '[' });
			if (line.StartsWith("wait "))
				from = Await(line.Substring(5), from) + 1;
			else
				socket.Deliver(line.Substring(0, json).Trim(), line.Substring(json));
		}
		Frames(60);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, socket.Emitted.Count(e => e.name == "login request"));
		Assert.Equal(5, CharacterData.Data.Inv_Items.Item_Unigue_ID.Count);
		Assert.True(PhotonNetwork.connected);
		Assert.Empty(errors);
	}

	[Fact]
	public void ARefusedConnectSaysWhy()
	{
		PhotonNetwork.Refuse(DisconnectCause.TimeoutDisconnect);
		Lobby();
		Assert.Equal("Couldn't connect because client time out", Loading.LoadingScreen.LoadingText.text);
		Assert.False(PhotonNetwork.connected);
	}
}
