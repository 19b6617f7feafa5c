using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start program's login level, with the exceptions the scripts log kept, and the example session played with the test as the server.
public abstract class LoginLevelTest : GameTest
{
	protected readonly List<string> errors = new List<string>();

	protected LoginLevelTest()
	{
		Engine.LogToConsole = false;
		Engine.Logged += Log;
		Scenes.Setup("http://127.0.0.1:9/");
		Application.LoadLevel(1);
		Frames(1);
	}

	public override void Dispose()
	{
		Engine.Logged -= Log;
		Engine.LogToConsole = true;
		Engine.SceneLoaderByIndex = null;
		Engine.SceneLoaderByName = null;
		Engine.Reset();
		base.Dispose();
	}

	private void Log(string text, LogType type)
	{
		if (type == LogType.Exception)
			errors.Add(text);
	}

	protected static SocketIOComponent Link => Scenes.Socket;

	// Runs frames until the client emits the event (after the first `from` emits), as the session's "wait" lines do.
	protected static int Await(string name, int from)
	{
		for (int i = 0; i < 600; i++)
		{
			int at = Link.Emitted.FindIndex(from, e => e.name == name);
			if (at >= 0)
				return at;
			Engine.Frame();
		}
		throw new Exception("the client never emitted " + name);
	}

	protected static IEnumerable<string> Session => File.ReadLines(Path.Combine(AppContext.BaseDirectory, "session.txt")).Where(l => l.Length > 0 && l[0] != '#' && l != "ui");

	// Answers the client as the start program's example session does, each wait taking the next such emit.
	protected static void Serve(IEnumerable<string> lines, int seen = 0)
	{
		foreach (string line in lines)
		{
			if (line.StartsWith("wait "))
			{
				seen = Await(line.Substring(5), seen) + 1;
				continue;
			}
			int json = line.IndexOfAny(new[] { '{', '[' });
			Link.Deliver(line.Substring(0, json).Trim(), line.Substring(json));
		}
	}

}

// Logging in from the login level the start program builds, with the test as the game server: the answers of the start program's example session fill the character and open the lobby, whose solo game builds a dungeon and spawns the player (the register path is TutorialTests').
[Collection("Launchie")]
public class LoginTests : LoginLevelTest
{
	[Fact]
	public void TheSessionsAnswersFillTheCharacterAndOpenTheLobbyWhoseSoloGameBuildsADungeon()
	{
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("[]", Link.Emitted[Await("check maintenance", 0)].data.ToString());
		Serve(Session);
		Frames(300);

		Assert.Equal("[\"Login\",\"76561197960265729\",\"1234\"]", Link.Emitted.First(e => e.name == "login request").data.ToString());
		CharacterDataClass chara = CharacterData.Data.chara;
		Assert.Equal(("Ann", "ann@example.org", "5", 100), (chara.Player_NickName, chara.Player_Email, chara.Player_Level, chara.Crystals));
		Assert.Equal(new[] { 0, 3, 1 }, CharacterData.Data.MaterialAmmount);
		Assert.Equal(5, CharacterData.Data.Inv_Items.Item_Unigue_ID.Count);
		Assert.Equal(("1002", "20100"), (chara.Equiped_Body_Item_UID, chara.Equiped_Body_Item_ID));
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(UI_NEW_CONTROLLER.MyUI && Inventory.MyItemInventory);
		Assert.Equal("Ann", GameObject.Find("PlayerName").transform.Find("Text").GetComponent<Text>().text);
		Assert.Empty(errors);

		Mission();
		Assert.True(DungeonStats.DunStats.LevelReady && PlayerScript.LocalPlayerScript);
		Assert.NotEmpty(WaypointPathfinder.Instance.TheWaypoints);
		Assert.Empty(errors);
	}

	// An error answered in place of the data is not read as data: the request stays queued and is asked again, and its real answer then fills the lobby.
	[Fact]
	public void AnErrorAnswerIsAskedAgainInsteadOfReadAsData()
	{
		List<string> lines = Session.ToList();
		int refresh = lines.FindIndex(l => l.StartsWith("response [\"RefreshPlayer\""));
		Serve(lines.Take(refresh));
		Link.Deliver("response", "[\"RefreshPlayer\",\"Error: try again later\"]");
		Frames(700);
		Assert.Equal(2, Link.Emitted.Count(e => e.name == "request" && e.data[0].str == "RefreshPlayer"));
		Serve(lines.Skip(refresh), Link.Emitted.Count);
		Frames(300);
		Assert.Equal("120/1000", GameObject.Find("Exps").GetComponent<Text>().text);
	}
}
