using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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
		Engine.SceneLoaderByIndex = null;
		Engine.SceneLoaderByName = null;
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

	// The start program's lobby, reached by playing its example login session (host/session.txt) with the test as the server; extra rows join the answer to the named request.
	protected Inventory Lobby(params (string request, string row)[] rows)
	{
		Scenes.Setup("http://127.0.0.1:9/");
		Application.LoadLevel(1);
		Frames(1);
		socket = Scenes.Socket;
		int seen = 0;
		foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "session.txt")).Where(l => l.Length > 0 && l[0] != '#' && l != "ui"))
		{
			if (line.StartsWith("wait "))
			{
				for (int i = 0; i < 600 && socket.Emitted.FindIndex(seen, e => e.name == line.Substring(5)) < 0; i++)
					Engine.Frame();
				continue;
			}
			seen = socket.Emitted.Count;
			int json = line.IndexOfAny(new[] { '{', '[' });
			string reply = line.Substring(json);
			foreach ((string request, string row) in rows)
				reply = line.Contains("\"" + request + "\"") ? reply.Replace("}]]", "}," + row + "]]") : reply;
			socket.Deliver(line.Substring(0, json).Trim(), reply);
		}
		player = CharacterData.Data;
		// Then what the lobby asks for (leaderboards, guilds, the season, skills, friends) is answered as it comes, empty but for the season and the skills.
		for (int i = 0, n = socket.Emitted.Count; i < 300; i++, Engine.Frame())
			while (n < socket.Emitted.Count)
			{
				SocketIOEvent e = socket.Emitted[n++];
				string request = e.name == "request" ? e.data[0].str : null;
				if (request != null)
					Reply(request, request == "GetCurrentSeason" ? "[{\"season_num\":\"1\",\"season_enddate\":\"2030-01-01 00:00:00\"}]"
						: request == "GetSkillTree" ? "[{" + string.Join(",", Enumerable.Range(0, 19).Select(k => "\"skill" + k + "\":\"0\"")) + "}]" : "[]");
				i = 0;
			}
		return Inventory.MyItemInventory;
	}

	// The server's catalogue row (GetDroppableItemList) of the Ruby (50100), a droppable gem.
	protected const string RubyRow = "{\"item_name\":\"Ruby\",\"item_type\":\"Gem\",\"item_baseid\":\"50100\",\"item_primary\":\"10\",\"item_weight\":\"0\",\"item_rarity\":\"Common\",\"icon_name\":\"ruby\",\"droppable\":\"true\",\"boss_dropable\":\"false\",\"item_craftable\":\"false\"}";

	// A server item row: id, name, type, base id, rarity, then optional level, pick-up level, slot count and slots.
	protected static string Item(string id, string name, string type, string baseId, string rarity = "Common", string level = "1", string picked = "1", int slots = 0, params string[] filled)
	{
		string row = "{\"item_id\":\"" + id + "\",\"item_name\":\"" + name + "\",\"item_type\":\"" + type + "\",\"item_baseid\":\"" + baseId + "\",\"item_rarity\":\"" + rarity + "\",\"item_level\":\"" + level + "\",\"item_pickuplvl\":\"" + picked
			+ "\",\"item_primary\":\"10\",\"item_secondary\":\"0\",\"item_rate\":\"1\",\"item_energy\":\"5\",\"item_totalslots\":\"" + slots + "\",\"item_xtrastats\":\"0\",\"item_fortrade\":\"false\"";
		for (int i = 1; i <= 4; i++)
			row += ",\"item_slot" + i + "\":\"" + (i <= filled.Length ? filled[i - 1] : "--") + "\",\"item_xtrastat" + i + "\":\"-\"";
		return row + "}";
	}

	// A solo mission (SOLO GAME, level 3) from the lobby the test has reached, or else from the example session's; the room's mission event is set as a lobby area with its event sets it (the solo game draws one at random). Returns the local player (none for a spectator).
	protected GameObject Mission(string exitEvent = null)
	{
		if (Application.loadedLevel != 2)
			Lobby();
		Scenes.Find("SOLO GAME").GetComponent<Button>().Press();
		while (exitEvent != null && PhotonNetwork.room == null)
			Frames(1);
		if (exitEvent != null)
			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "Event", exitEvent } });
		Frames(600);
		Assert.Equal(3, Application.loadedLevel);
		return PlayerScript.LocalPlayerScript ? PlayerScript.LocalPlayerScript.gameObject : null;
	}

	// Clicks the UI object of that name or label, as a user does, and lets two frames run.
	protected static void Click(string label)
	{
		UnityEngine.EventSystems.EventSystem.Click(Scenes.Find(label));
		Frames(2);
	}

	// Holds a key for the frames given, then lets it go.
	protected static void Press(KeyCode key, int frames = 1)
	{
		Input.SetKey(key, true);
		Frames(frames);
		Input.SetKey(key, false);
		Frames(1);
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}

	// Puts the mouse where the main camera shows the point (the player turns to where the mouse points on the ground).
	protected static void Aim(Vector3 point)
	{
		Transform eye = Camera.main.transform;
		Vector3 local = Quaternion.Inverse(eye.rotation) * (point - eye.position);
		float tan = (float)Math.Tan(Camera.main.fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
		Input.mousePosition = new Vector3((local.x / (local.z * tan * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tan) + 1) / 2 * Screen.height, 0);
	}
}
