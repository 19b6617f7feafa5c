// The game's levels as plain objects: login (1), lobby (2), a mission (3) and the tutorial.
using System;
using System.Collections.Generic;
using SocketIO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static partial class Scenes
{
	// The stats the scripts count (GameStats' lists are scene data).
	static readonly string[] Stats = { "NumOfCrafts", "DunCompleted", "DungeonsFinInRow", "PickUps", "Crystals", "Criticals", "Purifies", "Immortals", "Untouchable", "EnergyMissileKill", "EnergyMissileDmg", "SelfSupportItemsUsed", "MassSupportItemsUsed", "BadgeSuppporter", "BadgePlayerOverall", "BadgeKiller", "BadgeDestroyer", "BadgeDefender" };

	// Level 1: the objects kept for the whole game (character data with the socket link, Steam, the loading overlay, the connection watch) and the register form.
	static void Login()
	{
		if (!GameObject.Find("_CharacterLocalData"))
		{
			Register();
			GameObject data = Root("_CharacterLocalData", typeof(CharacterData), typeof(SocketManagerV2), typeof(LootV2), typeof(Loot), typeof(ResolutionManager), typeof(CrystalsStats), typeof(GameStats));
			SocketIOComponent link = Child(data, "SocketIO", typeof(SocketIOComponent)).GetComponent<SocketIOComponent>();
			data.GetComponent<SocketManagerV2>().socket = link;
			CharacterData character = data.GetComponent<CharacterData>();
			character.chara = new CharacterDataClass { GameVersion = Globals.ClientVersion };
			character.RecipesItemTypeIcons = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			character.RecipeButton = Prefab("host/RecipeButton", go => Label(go, "Text"), typeof(Toggle), typeof(CraftButton));
			GameStats stats = data.GetComponent<GameStats>();
			stats.StatsCodeNames.AddRange(Stats);
			stats.StatsNames.AddRange(Stats);
			foreach (string s in Stats)
			{
				stats.AchievementStat.Add(false);
				stats.AchievementStatAmmount.Add(string.Empty);
			}
			Root("SteamManager", typeof(SteamManager));
			Root("ConnectionStatus", typeof(ConnectionStatus));
			Loading loading = Root("Loading", typeof(Loading)).GetComponent<Loading>();
			loading.LoadingPanel = Child(loading.gameObject, "LoadingPanel");
			loading.LoadingText = Label(loading.LoadingPanel, "LoadingText", loading.DefaultText);
			loading.LoadingAnimation = Child(loading.LoadingPanel, "LoadingAnimation");
			loading.RestartPanel = Child(loading.gameObject, "RestartPanel");
			loading.RestartPanel.SetActive(false);
		}
		Root("EventSystem", typeof(EventSystem));
		SocketManagerV2 sockets = GameObject.Find("_CharacterLocalData")?.GetComponent<SocketManagerV2>() ?? roots[0].GetComponent<SocketManagerV2>();
		GameObject canvas = Root("Canvas");
		sockets.RegisterForm = Child(canvas, "RegisterForm");
		sockets.TestNickNameInput = Field(sockets.RegisterForm, "NickName");
		sockets.EmailInputField = Field(sockets.RegisterForm, "Email");
		Press(sockets.RegisterForm, "CheckName", "CHECK NAME", () => sockets.SendMessage("TestNickName"));
		sockets.validText = Label(sockets.RegisterForm, "ValidText");
		sockets.RegisterButton = Press(sockets.RegisterForm, "RegisterButton", "REGISTER", sockets.Register);
		sockets.RegisterForm.SetActive(false);
	}

	static void Lobby()
	{
		Console.WriteLine("[host] scene 2 is not built yet");
	}

	static void Mission()
	{
		Console.WriteLine("[host] scene 3 is not built yet");
	}

	static void Tutorial()
	{
		Console.WriteLine("[host] scene Tutorial is not built yet");
	}
}
