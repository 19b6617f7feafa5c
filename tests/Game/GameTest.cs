using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SocketIO;
using UnityEngine;

// Every game test starts from an empty engine, Photon offline state and its own prefs file.
public abstract class GameTest : IDisposable
{
	private readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		Engine.Reset();
		PhotonNetwork.Reset();
		PlayerPrefs.FilePath = prefs;
	}

	public virtual void Dispose()
	{
		File.Delete(prefs);
	}

	// A component set up before its object wakes, as the inspector does in the editor.
	protected static T Make<T>(string name, Action<T> setup = null, GameObject on = null) where T : Component
	{
		GameObject go = on ?? new GameObject(name);
		if (setup == null)
		{
			return go.AddComponent<T>();
		}
		bool active = go.activeSelf;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup(c);
		go.SetActive(active);
		return c;
	}

	protected SocketIOComponent socket;
	protected CharacterData player;

	// The server link as the game wires it: the local player's data object and SocketManagerV2 on its socket.
	protected SocketManagerV2 Server(SocketManagerV2.GamePlatforms platform = SocketManagerV2.GamePlatforms.NonSteam)
	{
		player = Make<CharacterData>("_CharacterLocalData", c => c.chara = new CharacterDataClass { Player_Name = "p1" });
		socket = Make<SocketIOComponent>("SocketManager");
		SocketManagerV2 server = Make<SocketManagerV2>(null, s => { s.socket = socket; s.MyGamePlatform = platform; }, socket.gameObject);
		Frames(1);
		player.chara = new CharacterDataClass { Player_Name = "p1", Player_Password = "pw" };
		player.Inv_Items = new InventoryItems();
		return server;
	}

	protected void Reply(string request, string payload)
	{
		socket.Deliver("response", "[\"" + request + "\"," + payload + "]");
		Frames(2);
	}

	protected List<string> Requests()
	{
		return socket.Emitted.Where(e => e.name == "request").Select(e => e.data.ToString()).ToList();
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}
}
