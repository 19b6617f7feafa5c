using System;
using System.Linq;
using SocketIO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Base of the social and server-driven tests: the start program's lobby pressed as a user presses it, with the test as the server; the server link as the start program builds it, objects filled as a scene file fills them, the lobby's menu controller.
public abstract class SocialTest : GameTest
{
	// The account of the start program's example session, as the requests carry it.
	protected const string Account = "\"76561197960265729\",\"1234\"";

	protected UI_NEW_CONTROLLER ui;
	private int answered;

	// The start program's lobby, up with its first requests answered.
	protected void Social()
	{
		Lobby();
		ui = UI_NEW_CONTROLLER.MyUI;
		answered = socket.Emitted.Count;
	}

	protected static void Press(string label)
	{
		GameObject go = Scenes.Find(label);
		Assert.True(go, "nothing to press named " + label);
		EventSystem.Click(go);
		Frames(2);
	}

	protected static void Type(string field, string text)
	{
		InputField f = Scenes.Find(field).GetComponent<InputField>();
		f.Select();
		f.text = text;
	}

	// Waits for the client to ask for the request, then answers it.
	protected void Answer(string request, string payload)
	{
		for (int i = 0; i < 600 && socket.Emitted.FindIndex(answered, e => e.name == "request" && e.data[0].str == request) < 0; i++)
			Engine.Frame();
		int at = socket.Emitted.FindIndex(answered, e => e.name == "request" && e.data[0].str == request);
		Assert.True(at >= 0, "the client never asked for " + request);
		answered = at + 1;
		Reply(request, payload);
	}

	protected string Sent(string request)
	{
		return Requests().LastOrDefault(r => r.StartsWith("[\"" + request + "\""));
	}

	// SocketManagerV2 beside the character data (scripts reach it through that object too), its socket on a child, the player "Ann" logged in.
	protected SocketManagerV2 Link()
	{
		Scenes.Register();
		GameObject data = new GameObject("_CharacterLocalData");
		data.SetActive(false);
		player = data.AddComponent<CharacterData>();
		(player.chara, player.MasterAudio) = (new CharacterDataClass(), new UnityEngine.Audio.AudioMixer());
		socket = new GameObject("SocketIO").AddComponent<SocketIOComponent>();
		socket.transform.SetParent(data.transform, false);
		SocketManagerV2 server = data.AddComponent<SocketManagerV2>();
		(server.socket, server.MyGamePlatform) = (socket, SocketManagerV2.GamePlatforms.NonSteam);
		data.SetActive(true);
		Frames(1);
		(player.chara.Player_Name, player.chara.Player_Password, player.chara.Player_NickName, player.chara.Player_Level) = ("p1", "pw", "Ann", "5");
		player.Inv_Items = new InventoryItems();
		return server;
	}

	// A component whose fields the test sets; the rest get plain objects as the start program's scenes give them.
	protected static T Wired<T>(string name, Action<T> setup = null, GameObject on = null) where T : Component
	{
		return Make<T>(name, c => { setup?.Invoke(c); Scenes.Wire(c); }, on);
	}

	// The lobby's menu controller as the scripts reach it (UI_NEW_CONTROLLER.MyUI), without its Start (the whole lobby).
	protected static UI_NEW_CONTROLLER Menu(Action<UI_NEW_CONTROLLER> setup = null)
	{
		return Wired<UI_NEW_CONTROLLER>("Canvas", u =>
		{
			u.enabled = false;
			setup?.Invoke(u);
		});
	}

	protected static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	protected static string[] Texts(GameObject parent)
	{
		return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).Where(g => g.activeSelf).Select(g => g.GetComponentInChildren<Text>(true).text).ToArray();
	}
}
