using System;
using System.Linq;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;

// Base of the social and server-driven tests: the server link as the start program builds it, objects filled as a scene file fills them, prefabs, the lobby's menu controller.
public abstract class SocialTest : GameTest
{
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

	protected static GameObject Prefab<T>(Action<T> setup = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		Scenes.Wire(c);
		Resources.Register("tests/" + typeof(T).Name, go);
		go.SetActive(true);
		return go;
	}

	// The lobby's menu controller as the scripts reach it (UI_NEW_CONTROLLER.MyUI), without its Start (the whole lobby).
	protected static UI_NEW_CONTROLLER Menu(Action<UI_NEW_CONTROLLER> setup = null)
	{
		return Wired<UI_NEW_CONTROLLER>("Canvas", u =>
		{
			u.enabled = false;
			(u.OnlineColor, u.InRoomColor, u.OffLineColor) = (Color.green, Color.yellow, Color.grey);
			setup?.Invoke(u);
		});
	}

	// The chat window: one line prefab for every channel, the guild raid notice, the global channel on.
	protected static ChatController Chat()
	{
		GameObject line = Prefab<Text>();
		ChatController chat = Wired<ChatController>("ChatWin", c =>
		{
			c.gameObject.AddComponent<AudioSource>();
			c.GlobalChatP = c.GuildChatP = c.PartyChatP = c.InfoChatP = line;
			c.RaidNotification = Prefab<GuildRaidNotification>();
		});
		chat.GlobalChatB.isOn = true;
		Frames(1);
		return chat;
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
