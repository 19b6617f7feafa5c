// Stand-in for Steamworks.NET: SteamAPI start/stop and the callback pump; the local user is a setting.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
	public static class SteamAPI
	{
		public static string PersonaName = Environment.GetEnvironmentVariable("USER") ?? "Player";
		public static ulong LocalSteamID = 76561197960265729UL;
		public static uint AppID = ReadAppID();

		static readonly Queue<Action> pending = new Queue<Action>();
		static ulong lastCall;
		static bool running;

		static uint ReadAppID()
		{
			uint id;
			string text = Environment.GetEnvironmentVariable("SteamAppId");
			if (text == null && File.Exists("steam_appid.txt"))
				text = File.ReadAllText("steam_appid.txt");
			return uint.TryParse(text?.Trim(), out id) ? id : 0;
		}

		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			if (AppID == 0)
				AppID = unOwnAppID.m_AppId;
			return false;
		}

		/// <summary>
		/// Always succeeds here, where the real SteamAPI.Init returns false when the Steam client
		/// is not running.
		/// </summary>
		public static bool Init()
		{
			running = true;
			return true;
		}

		public static void Shutdown()
		{
			running = false;
			pending.Clear();
		}

		public static void RunCallbacks()
		{
			if (!running)
				return;
			for (int n = pending.Count; n > 0; n--)
				pending.Dequeue()();
		}

		internal static void Enqueue(Action a) { pending.Enqueue(a); }

		internal static ulong NextCall() { return ++lastCall; }
	}
}
