using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Logging in from the login level the start program builds, with the test as the game server: the answers of the start program's example session fill the character and open the lobby, whose solo game builds a dungeon and spawns the player; a player without an account gets the register form and, registered, the tutorial.
[Collection("Launchie")]
public class LoginTests : GameTest
{
	private readonly List<string> errors = new List<string>();

	public LoginTests()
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

	private static SocketIOComponent Link => Scenes.Socket;

	// Runs frames until the client emits the event (after the first `from` emits), as the session's "wait" lines do.
	private static int Await(string name, int from)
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

	private static IEnumerable<string> Session => File.ReadLines(Path.Combine(AppContext.BaseDirectory, "session.txt")).Where(l => l.Length > 0 && l[0] != '#' && l != "ui");

	// Answers the client as the start program's example session does, each wait taking the next such emit.
	private static void Serve(IEnumerable<string> lines)
	{
		int seen = 0;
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

	[Fact]
	public void APlayerWithoutAccountGetsTheRegisterFormRegistersTheCheckedNameAndPlaysTheTutorial()
	{
		SocketManagerV2 sockets = SocketManagerV2.ZENRELORSockets;
		Link.Deliver("check maintenance", "{\"message\":\"ok\",\"version\":\"\"}");
		Await("login request", 0);
		Assert.False(sockets.RegisterForm.activeSelf);

		Link.Deliver("login response", "[[{\"email\":\"null\"}]]");
		Frames(2);
		Assert.True(sockets.RegisterForm.activeSelf);
		Assert.False(sockets.RegisterButton.interactable);

		sockets.TestNickNameInput.text = "Ann";
		Scenes.Find("CHECK NAME").GetComponent<Button>().Press();
		Assert.Equal("[\"Ann\"]", Link.Emitted[Await("check nickname", 0)].data.ToString());
		Link.Deliver("check nickname", "[[{\"server_nickexists\":\"false\"}]]");
		Frames(2);
		Assert.Equal("NAME IS VALID", sockets.validText.text);

		UnityEngine.EventSystems.EventSystem.Click(sockets.RegisterButton.gameObject);
		Assert.Equal("[\"Register\",\"76561197960265729\",\"1234\",\"" + Application.platform + " Ann email\",\"Ann\"]", Link.Emitted[Await("register request", 0)].data.ToString());
		Assert.False(sockets.RegisterForm.activeSelf);

		// The login's answer as the register answer, then the data the client asks for (not the lobby's last request).
		Serve(Session.Skip(3).Take(9).Select(l => l.Replace("login response", "register response")));
		Frames(300);
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Empty(errors);
	}
}
