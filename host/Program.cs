// Start program: does the engine host's part (builds the scenes' objects, runs the frame loop, prints what the scripts log and draw) and lets the user be the input and the game's server on stdin.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Options
{
	public static string Gui = "LaunchieGUI1";
	public static string Errors = "ErrorHandler3";
	public static string Url = "http://127.0.0.1:8000";
	public static string Version = "1.0";
	public static string Probe;
	public static string Level;
	public static string StatusProbe = "http://127.0.0.1/";

	public static bool Parse(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--gui": Gui = args[i + 1]; break;
				case "--errors": Errors = args[i + 1]; break;
				case "--url": Url = args[i + 1].TrimEnd('/'); break;
				case "--version": Version = args[i + 1]; break;
				case "--probe": Probe = args[i + 1]; break;
				case "--level": Level = args[i + 1]; break;
				case "--status-probe": StatusProbe = args[i + 1]; break;
				default: return false;
			}
		}
		return args.Length % 2 == 0;
	}
}

static class Program
{
	static int Main(string[] args)
	{
		if (!Options.Parse(args))
		{
			Console.Error.WriteLine("usage: Dallatia [--gui LaunchieGUI1|2|3|4] [--errors ErrorHandler1|2|3|4] [--url UPDATE_URL] [--version CURRENT] [--probe URL] [--level N|Tutorial|Admin] [--status-probe URL]");
			return 2;
		}
		Scenes.Setup(Options.Probe ?? Options.Url + "/versions.txt");
		Engine.LogToConsole = false;
		Engine.Logged += (text, type) => Console.WriteLine("[" + type + "] " + text);
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		new Thread(() => { for (string l; (l = Console.ReadLine()) != null;) lines.Enqueue(l.Trim()); lines.Enqueue("quit"); }) { IsBackground = true }.Start();
		if (Options.Level == null)
			Scenes.Load(0);
		else
			Scenes.Jump(Options.Level);
		string shown = null, line;
		Dictionary<SocketIO.SocketIOComponent, int> emitted = new Dictionary<SocketIO.SocketIOComponent, int>();
		while (!Engine.QuitRequested)
		{
			if (Waited() && lines.TryDequeue(out line) && line.Length > 0 && line[0] != '#')
			{
				if (line == "quit")
					break;
				Command(line);
			}
			Engine.Frame();
			string drawn = string.Join("\n", GUI.Drawn);
			if (drawn != shown)
			{
				Console.WriteLine("---\n" + drawn);
				shown = drawn;
			}
			foreach (SocketIO.SocketIOComponent socket in UnityEngine.Object.FindObjectsOfType<SocketIO.SocketIOComponent>())
				for (emitted.TryAdd(socket, 0); emitted[socket] < socket.Emitted.Count; emitted[socket]++)
					Console.WriteLine("[emit] " + socket.Emitted[emitted[socket]].name + " " + socket.Emitted[emitted[socket]].data);
			Thread.Sleep(16);
		}
		Console.WriteLine("[host] quit");
		return 0;
	}

	static string waiting;
	static int seen;

	// A "wait <event>" line holds the next lines until the client has emitted that event since the last command.
	static bool Waited()
	{
		SocketIO.SocketIOComponent socket = Scenes.Socket;
		for (; waiting != null && socket != null && seen < socket.Emitted.Count; seen++)
			if (socket.Emitted[seen].name == waiting)
				waiting = null;
		return waiting == null;
	}

	// One stdin line: a wait for the client, a drawn button or toggle, a server event, a key, the mouse's point, the network's drop, refusal or another player's arrival, a text typed into a field, a slider set, a level jump, the pointer moved onto a UI object or off, the UI listing, or a UI button to press.
	static void Command(string line)
	{
		string[] w = line.Split(' ');
		int json = line.IndexOfAny(new[] { '{', '[', '"' });
		if (w[0] == "wait" && w.Length > 1)
		{
			waiting = line.Substring(5);
			return;
		}
		seen = Scenes.Socket?.Emitted.Count ?? 0;
		if (GUI.Drawn.Exists(d => d.Kind == "button" && d.Text == line || d.Kind == "toggle" && d.Text.Substring(4) == line))
			GUI.PressButton(line);
		else if (Scenes.DrawnAfter("toggle", line) is int toggle)
			GUI.PressAt(toggle);
		else if (json > 0 && Scenes.Socket != null)
			Scenes.Socket.Deliver(line.Substring(0, json).Trim(), line.Substring(json));
		else if (line == "photon drop")
			PhotonNetwork.Disconnect();
		else if (w[0] == "photon" && w.Length == 3 && w[1] == "fail")
			PhotonNetwork.Refuse((DisconnectCause)Enum.Parse(typeof(DisconnectCause), w[2], true));
		else if (w[0] == "photon" && w.Length == 3 && w[1] == "join")
			PhotonNetwork.Arrive(w[2]);
		else if (w[0] == "key" && w.Length == 3)
			Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w[2] == "down");
		else if (w[0] == "mouse" && w.Length == 3)
			Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
		else if (w[0] == "type" && w.Length >= 2)
			Type(w[1], string.Join(" ", w.Skip(2)));
		else if (w[0] == "load" && w.Length == 2)
			Scenes.Jump(w[1]);
		else if (w[0] == "slider" && w.Length == 3)
			Slide(w[1], w[2]);
		else if (w[0] == "hover")
			Hover(line.Substring(5).Trim());
		else if (line == "ui")
			Console.WriteLine(Scenes.Describe());
		else if (Scenes.Find(line) is GameObject go)
			UnityEngine.EventSystems.EventSystem.Click(go);
		else
			Console.WriteLine("[host] nothing named \"" + line + "\" to press");
	}

	// The pointer moves onto the UI object of that name (none: off the UI); the event system sends exit and enter.
	static void Hover(string name)
	{
		GameObject go = name.Length > 0 ? Scenes.Find(name) : null;
		if (name.Length > 0 && go == null)
			Console.WriteLine("[host] nothing named \"" + name + "\" to point at");
		else
			UnityEngine.EventSystems.EventSystem.PointerOver(go);
	}

	static void Slide(string name, string value)
	{
		Slider slider = Scenes.Find(name)?.GetComponent<Slider>();
		float v;
		if (slider == null || !float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
		{
			Console.WriteLine("[host] no slider \"" + name + "\" to set to " + value);
			return;
		}
		slider.value = v;
	}

	static void Type(string name, string text)
	{
		InputField field = Scenes.Find(name)?.GetComponent<InputField>();
		if (field == null && Scenes.DrawnAfter("textfield", name) is int drawn)
		{
			GUI.SetText("#" + GUI.Drawn.Take(drawn).Count(d => d.Kind == "textfield"), text);
			return;
		}
		if (field == null)
		{
			Console.WriteLine("[host] no input field \"" + name + "\"");
			return;
		}
		field.Select();
		field.text = text;
	}
}
