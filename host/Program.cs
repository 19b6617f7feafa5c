// Start program: does the engine host's part (builds the scene's objects, runs the frame loop, shows what OnGUI draws, presses buttons typed on stdin).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

static class Options
{
	public static string Gui = "LaunchieGUI1";
	public static string Errors = "ErrorHandler3";
	public static string Url = "http://127.0.0.1:8000";
	public static string Version = "1.0";
	public static string Probe;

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
				default: return false;
			}
		}
		return args.Length % 2 == 0;
	}
}

// One builder per scene; Application.LoadLevel asks for them by index or name.
static class Scenes
{
	public static void Load(int level)
	{
		switch (level)
		{
			case 0: Launcher(); break;
			default: Console.WriteLine("[host] scene " + level + " is not built yet"); break;
		}
	}

	public static void Load(string name)
	{
		Console.WriteLine("[host] scene " + name + " is not built yet");
	}

	static void Launcher()
	{
		GameObject go = new GameObject("Launchie");
		LaunchieLogic logic = go.AddComponent<LaunchieLogic>();
		logic.updateUrl = Options.Url;
		logic.currentVersion = Options.Version;
		go.AddComponent(Type.GetType(Options.Gui + ", Assembly-CSharp", true));
		go.AddComponent(Type.GetType(Options.Errors + ", Assembly-CSharp", true));
		go.AddComponent<ErrorBehaviour>();
	}
}

static class Program
{
	static int Main(string[] args)
	{
		if (!Options.Parse(args))
		{
			Console.Error.WriteLine("usage: Dallatia [--gui LaunchieGUI1|2|3|4] [--errors ErrorHandler1|2|3|4] [--url UPDATE_URL] [--version CURRENT] [--probe URL]");
			return 2;
		}
		Launchie.Launchie.ConnectivityUrl = Options.Probe ?? Options.Url + "/versions.txt";
		Engine.SceneLoaderByIndex = Scenes.Load;
		Engine.SceneLoaderByName = Scenes.Load;
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		new Thread(() => { for (string l; (l = Console.ReadLine()) != null;) lines.Enqueue(l.Trim()); }) { IsBackground = true }.Start();
		Scenes.Load(0);
		string shown = null;
		while (!Engine.QuitRequested)
		{
			string line;
			if (lines.TryDequeue(out line))
			{
				if (line == "quit")
					break;
				if (GUI.Drawn.Exists(d => d.Kind == "button" && d.Text == line))
					GUI.PressButton(line);
				else
					Console.WriteLine("[host] no button \"" + line + "\" is drawn");
			}
			Engine.Frame();
			string drawn = string.Join("\n", GUI.Drawn);
			if (drawn != shown)
			{
				Console.WriteLine("---\n" + drawn);
				shown = drawn;
			}
			Thread.Sleep(16);
		}
		Console.WriteLine("[host] quit");
		return 0;
	}
}
