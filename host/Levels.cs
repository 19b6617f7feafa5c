// The game's levels as plain objects: login (1), lobby (2), a mission (3) and the tutorial.
using System;
using System.Collections.Generic;
using SocketIO;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// The stats the scripts count (GameStats' lists are scene data).
	static readonly string[] Stats = { "NumOfCrafts", "DunCompleted", "DungeonsFinInRow", "PickUps", "Crystals", "Criticals", "Purifies", "Immortals", "Untouchable", "EnergyMissileKill", "EnergyMissileDmg", "SelfSupportItemsUsed", "MassSupportItemsUsed", "BadgeSuppporter", "BadgePlayerOverall", "BadgeKiller", "BadgeDestroyer", "BadgeDefender", "PlayWithLightArmourTime", "PlayWithMedicArmourTime", "PlayWithHeavyArmourTime" };

	// The float stats the scripts read by name.
	static readonly string[] FloatStats = { "PlayWithLightArmourTimeHours", "PlayWithMedicArmourTimeHours", "PlayWithHeavyArmourTimeHours" };

	// The achievements the scripts unlock by name.
	static readonly string[] NamedAchievements = { "03_Dungeon", "CareTaker", "Champion", "FirstDungeon", "FoundPure", "Gladiator", "HealthyEscort", "LegendaryFound", "NoHelp", "NoSupport", "Savior", "TheBodyguard", "Uniform" };

	// Level 1: the objects kept for the whole game (character data with the socket link and the connection watch, Steam with its stats, achievements and leaderboard, the controller check, the loading overlay) and the register form.
	static void Login()
	{
		if (!GameObject.Find("_CharacterLocalData"))
		{
			Register();
			// The catalogue's item icons (blank), one a base id, which the inventory, the crafts and the rewards show by an item's base id.
			foreach (string id in new[] { "10100", "20100", "30100", "40100", "40201", "40300", "50100" })
				Resources.Register("EquipmentIcons/" + id, new Sprite { name = id });
			GameObject data = Root("_CharacterLocalData", typeof(CharacterData), typeof(SendToAccount), typeof(SocketManagerV2), typeof(LootV2), typeof(Loot), typeof(ResolutionManager), typeof(CrystalsStats), typeof(GameStats), typeof(SeasonScript), typeof(AudioSource), typeof(AudioController));
			SocketIOComponent link = Child(data, "SocketIO", typeof(SocketIOComponent)).GetComponent<SocketIOComponent>();
			data.GetComponent<SocketManagerV2>().socket = link;
			// Drops roll from the server's item table (GetDroppableItemList) and are claimed from the server (PickItem).
			data.GetComponent<SocketManagerV2>().DatabasePickUpSystem = true;
			CharacterData character = data.GetComponent<CharacterData>();
			character.chara = new CharacterDataClass { GameVersion = Globals.ClientVersion };
			character.RecipesItemTypeIcons = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			character.LevelUpGuildExpsPoints.AddRange(new[] { 1000, 2000, 4000, 7000, 11000, 16000, 22000, 29000, 37000, 46000 });
			// The catalogue's body armour (201, the Vest) and off-hands (401 Turret, 402 Shield, 403 Regenerator) by the first three digits of their base id; the active descriptions go by the player's OffHandID, the same order.
			character.SpecialAbilitiesIds.Add("201");
			character.SpecialAbilitiesNames.Add("INVISIBILITY");
			character.SpecialAbilitiesDesc.Add("The enemies lose sight of you for 5 seconds.");
			character.OffhandsIds = new[] { "401", "402", "403" };
			character.OffhandsDescription = character.ActiveOffhandsDescription = new[] { "Placed on the ground, it fires missiles at the enemies in its range while its energy lasts.", "Lowers the damage you take for 10 seconds.", "Placed on the ground, it heals the hurt players in its field out of its energy." };
			// The gems (50100, the Ruby) and the code an item's slot row gives its crystal (A_5: A, then the amount) with the stat they raise.
			CrystalsStats crystals = data.GetComponent<CrystalsStats>();
			crystals.CrystalId.AddRange(new[] { "50100", "A" });
			crystals.CrystalStat.AddRange(new[] { "ATT", "ATT" });
			character.RecipeButton = Prefab("host/RecipeButton", go => { Label(go, "Text"); Child(go, "Locked"); UnityEventTools.AddVoidPersistentListener(go.GetComponent<Toggle>().onValueChanged, go.GetComponent<CraftButton>().CraftThis); }, typeof(Toggle), typeof(CraftButton));
			data.AddComponent<ConnectionStatus>();
			GameStats stats = data.GetComponent<GameStats>();
			stats.StatsCodeNames.AddRange(Stats);
			stats.StatsNames.AddRange(Stats);
			foreach (string s in Stats)
			{
				stats.AchievementStat.Add(false);
				stats.AchievementStatAmmount.Add(string.Empty);
			}
			stats.FloatStatsCodeNames.AddRange(FloatStats);
			stats.FloatStatsNames.AddRange(FloatStats);
			foreach (string s in FloatStats)
			{
				stats.FloatAchievementStat.Add(false);
				stats.FloatAchievementStatAmmount.Add(string.Empty);
			}
			Root("SteamManager", typeof(SteamManager), typeof(ZENRELORSteamStats), typeof(ZENRELORSteamAchievements), typeof(AchievementList), typeof(ControllerChecker), typeof(ZENRELORSteamLeaderboard));
			Achievements(stats, roots.Find(r => r.name == "SteamManager"));
			Loading loading = Root("Loading", typeof(Loading)).GetComponent<Loading>();
			loading.LoadingPanel = Child(loading.gameObject, "LoadingPanel");
			loading.LoadingText = Label(loading.LoadingPanel, "LoadingText", loading.DefaultText);
			loading.LoadingAnimation = Child(loading.LoadingPanel, "LoadingAnimation");
			loading.RestartPanel = Child(loading.gameObject, "RestartPanel");
			loading.RestartPanel.SetActive(false);
			PickUpNotice(data);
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

	static readonly string[] Windows = { "Banner", "MainMenu", "Profiles", "Tradehouse", "Options", "CraftWindow", "SkillWindow", "PurifyWindow", "Leaderboard", "PlayerUpInfo", "PlayerRightInfo", "PlayerMesh", "ChatWin", "PlayMenu", "TheGameStats", "ContibuteWindow", "LeaveGuildWindow", "DisolveGuildWindow", "UpdateAreaWindow", "MissionsList", "FriendsList", "QuitMenu" };

	// Level 2, the lobby: the menu controller and its windows (profile and inventory, crafting, skills, guild, chat, play map, options, leaderboards, stats, trade house) and the player shown in the menu.
	static void Lobby()
	{
		Root("EventSystem", typeof(EventSystem));
		GameObject canvas = Root("Canvas", typeof(AudioSource), typeof(ControllerInputsV2), typeof(UI_NEW_CONTROLLER), typeof(SkillManagerV2), typeof(Leaderboards));
		UI_NEW_CONTROLLER ui = canvas.GetComponent<UI_NEW_CONTROLLER>();
		ui.MusicTextSlider = Child(canvas, "MusicSlider", typeof(Slider)).GetComponent<Slider>();
		ui.MusicTextSlider.maxValue = 100;
		ui.FxTextSlider = Child(canvas, "FxSlider", typeof(Slider)).GetComponent<Slider>();
		ui.FxTextSlider.maxValue = 100;
		foreach (string w in Windows)
		{
			GameObject window = Child(canvas, w == "Profiles" ? "InvpROFILES" : w);
			window.SetActive(w == "MainMenu" || w == "ChatWin" || w == "PlayMenu" || w == "Options" || w.StartsWith("Player"));
			typeof(UI_NEW_CONTROLLER).GetField(w).SetValue(ui, window);
		}
		foreach (string w in new[] { "PlayerName", "PlayerLevel", "PlayerCrystals" })
			Label(Child(ui.MainMenu, w), "Text");
		ui.WorldSeason = Child(canvas, "WorldSeason", typeof(Guild));
		ui.CurrentSeason = Child(canvas, "CurrentSeason", typeof(Guild));
		ui.GuildSeason = Child(canvas, "GuildSeason", typeof(Guild));

		CraftManager craft = ui.CraftWindow.AddComponent<CraftManager>();
		ui.CraftWindow.AddComponent<ToggleGroup>();
		Child(Child(Child(Child(ui.CraftWindow, "Craftv02"), "Window"), "Group"), "Items_CRAFT_Parent");
		craft.MaterialsTexts = new[] { Label(ui.CraftWindow, "Material1"), Label(ui.CraftWindow, "Material2") };
		craft.CrystalIcons = new Image[3];
		craft.CrystalsTexts = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			craft.CrystalIcons[i] = Child(ui.CraftWindow, "CostIcon" + i, typeof(Image)).GetComponent<Image>();
			craft.CrystalsTexts[i] = Label(ui.CraftWindow, "Cost" + i);
		}
		craft.MultiCraftNumberTxt = Label(ui.CraftWindow, "MultiCraft", "1");
		craft.CraftBar = Child(ui.CraftWindow, "CraftBar", typeof(EnergyBar));
		Label(craft.CraftBar, "Text", "0%");
		craft.MyCraft = Child(canvas, "CraftedItem", typeof(Image), typeof(CraftedItemWindow)).GetComponent<CraftedItemWindow>();
		Child(Child(craft.MyCraft.gameObject, "Craftedbuttons"), "Items_INV_Parent", typeof(ToggleGroup));
		craft.MyCraft.RestOfTexts = new Text[6];
		for (int i = 0; i < 6; i++)
			craft.MyCraft.RestOfTexts[i] = Label(craft.MyCraft.gameObject, "Stat" + i);
		craft.MyCraft.CrystalSlots = Label(craft.MyCraft.gameObject, "CrystalSlots");
		craft.MyCraft.SkillSlots = Label(Child(craft.MyCraft.gameObject, "SkillSlotsPanel"), "SkillSlots");
		// No 3D previews: the lists a saved scene keeps empty.
		craft.MyCraft.Armours = craft.MyCraft.Heads = craft.MyCraft.Weapons = new GameObject[0];
		craft.MyCraft.ArmoursIds = craft.MyCraft.HeadsIds = craft.MyCraft.WeaponsIds = new string[0];
		craft.MyCraft.gameObject.SetActive(false);
		Prefab("INV_Button_Cratf_Result", ItemButton, typeof(Toggle), typeof(CraftResultButton));

		ui.Guild = Child(canvas, "Guild", typeof(GuildManager)).GetComponent<GuildManager>();
		ui.Guild.gameObject.SetActive(false);
		ui.MyChat = ui.ChatWin.AddComponent<ChatController>();
		LobbySocial(canvas, ui);
		string[] menu = { "PLAY", "PROFILE", "CRAFT", "SKILLS", "GUILD", "LEADERBOARDS", "OPTIONS", "STATS", "FRIENDS", "QUIT" };
		int[] ids = { 12, 2, 6, 9, 10, 11, 5, 7, 14, 15 };
		for (int i = 0; i < menu.Length; i++)
		{
			int id = ids[i];
			Press(ui.MainMenu, menu[i], menu[i], () => ui.SwitchMenu(id));
		}
		LobbyPlayMap(ui);
		Press(ui.Banner, "BACK", "BACK", () => ui.SwitchMenu(1));
		GameOptionsSetup options = ui.Options.AddComponent<GameOptionsSetup>();
		options.QualityNames = Enum.GetNames(typeof(QualityLevel));
		ui.Tradehouse.AddComponent<TradeHouse>();

		SkillManagerV2 skills = canvas.GetComponent<SkillManagerV2>();
		skills.AvailablePointsText = Label(ui.SkillWindow, "AvailablePoints", "0");
		skills.SkillsTexts = new Text[19];
		skills.SkillsAddTexts = new Text[19];
		for (int i = 0; i < 19; i++)
		{
			GameObject row = Child(ui.SkillWindow, "Skill" + i);
			Child(row, "IconItem", typeof(Image));
			skills.SkillsTexts[i] = Label(row, "Points");
			skills.SkillsAddTexts[i] = Label(row, "Add");
			skills.SkillsBars.Add(Child(row, "Bar", typeof(Image)).GetComponent<Image>());
			skills.SkillsNames.Add("skill" + i);
			skills.PointsAssigned.Add(0);
			skills.PointsCost.Add(1);
			skills.PointsMaxAssigned.Add(5);
			skills.AddsAssigned.Add(0.05f);
			// Rows come in groups of four, opened at levels 4, 8, 12 and 16 as the group locks say (the first group is open).
			skills.SkillsLevelUnlock.Add(i < 4 ? 1 : i / 4 * 4);
		}
		skills.SkillGroupLock = new[] { Child(ui.SkillWindow, "Lock1"), Child(ui.SkillWindow, "Lock2"), Child(ui.SkillWindow, "Lock3"), Child(ui.SkillWindow, "Lock4"), Child(ui.SkillWindow, "Lock5") };

		// The floor the figure stands on.
		GameObject floor = Root("Floor", typeof(BoxCollider));
		floor.GetComponent<BoxCollider>().size = new Vector3(20, 0.1f, 20);
		floor.transform.position = new Vector3(0, -0.1f, 0);
		Root("Main Camera", typeof(Camera), typeof(AudioListener), typeof(CameraPosition)).tag = "MainCamera";
		foreach (string part in new[] { "Initial", "Head", "Body", "LWeapon", "RWeapon" })
			foreach (string heavy in new[] { "", "B" })
			{
				Root("CAMPOS" + part + heavy);
				Root(part.ToUpper() + "TARGET" + heavy);
			}
		Inventory inventory = Child(canvas, "_Inventory", typeof(Inventory)).GetComponent<Inventory>();
		inventory.Categories.AddRange(new[] { "Armor", "Weapon", "Gem", "OffHandItem", "Decoration" });
		inventory.MaxEquiped.AddRange(new[] { 2, 2, 1, 4, 1 });
		inventory.ArmorSubCategories.AddRange(new[] { "Head", "Body" });
		inventory.Buttons = new GameObject[9];
		inventory.CategoriesSelected = new GameObject[9];
		inventory.EmptyIcon = new Sprite();
		string[] slots = { "Head", "Body", "WeaponL", "WeaponR", "Special", "Offhand1", "Offhand2", "Offhand3", "Offhand4" };
		for (int i = 0; i < 9; i++)
		{
			inventory.Buttons[i] = Child(inventory.gameObject, slots[i], typeof(Image), typeof(Button), typeof(Inv_ButtonsScript));
			ItemButton(inventory.Buttons[i]);
			inventory.Buttons[i].transform.Find("Image").GetComponent<Image>().sprite = inventory.EmptyIcon;
			inventory.CategoriesSelected[i] = Child(inventory.gameObject, "SlotSelected" + i);
		}
		inventory.Profiles = new GameObject[5];
		inventory.SelectedProfileIcons = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			inventory.Profiles[i] = Child(inventory.gameObject, "Profile" + i, typeof(Toggle));
			inventory.SelectedProfileIcons[i] = Child(inventory.gameObject, "ProfileIcon" + i, typeof(Image));
		}
		inventory.SpecialButton = Child(inventory.gameObject, "SpecialButton", typeof(Image));
		inventory.PurifyMode = Child(inventory.gameObject, "PurifyMode", typeof(Toggle)).GetComponent<Toggle>();
		Label(inventory.PurifyMode.gameObject, "Text");
		inventory.MassPurifyMode = Press(inventory.gameObject, "MassPurifyMode", string.Empty, inventory.PurifySelected).gameObject;
		inventory.SelectedItemInfos = ItemInfo(Child(inventory.gameObject, "SelectedItemInfos", typeof(ItemInfos), typeof(Inv_ButtonsScript)));
		inventory.ItemInfosEquiped = ItemInfo(Child(inventory.gameObject, "ItemInfosEquiped", typeof(ItemInfos)));
		Inv_ButtonsScript actions = inventory.SelectedItemInfos.GetComponent<Inv_ButtonsScript>();
		GameObject bar = inventory.SelectedItemInfos.transform.Find("Actions").gameObject;
		actions.EquipButton = Press(bar, "Equip", "EQUIP", inventory.EquipSelectedItem).gameObject;
		actions.PurifyButton = Press(bar, "Purify", "PURIFY", inventory.PurifySelected).gameObject;
		actions.AssignButton = Press(bar, "Assign", "ASSIGN", inventory.EnableCrystalAssign).gameObject;
		actions.UpgradeButton = Press(bar, "Upgrade", "UPGRADE", inventory.EnableWeaponUpdate).gameObject;
		inventory.ParentInvList = Child(inventory.gameObject, "ParentInvList", typeof(ToggleGroup));
		inventory.PurifyResults = Child(inventory.gameObject, "PurifyResults", typeof(PurifyWindowsResults)).GetComponent<PurifyWindowsResults>();
		inventory.CrystalContainer = Child(Child(inventory.gameObject, "Crystals", typeof(ToggleGroup)), "CrystalContainer");
		inventory.Button_inv = Prefab("host/InventoryButton", ItemButton, typeof(Toggle), typeof(Inv_ButtonsScript));
		inventory.Button_crystal = Prefab("host/CrystalButton", go => Child(Child(go, "Image"), "ImageIcon", typeof(Image)), typeof(Toggle), typeof(Inv_ButtonsScript));
		// The figure the profile window dresses: the player character whose play is switched off (its script only wakes, for the animator the equipment reads), so it neither walks, shoots, places nor dies in the lobby.
		inventory.Player = Player(Root("MainCharacter"));
		inventory.Player.GetComponent<PlayerScript>().enabled = false;
		inventory.Player.GetComponent<DeathScreenWIndow>().enabled = false;
		GameObject detail = Child(ui.Profiles, "CharacterStatsDetail");
		for (int i = 1; i <= 9; i++)
			Label(Child(detail, "Player Stat" + i), "Text");
		LobbyInventory(ui, inventory);
		LobbyColors(ui, inventory);
		LobbyOptions(ui, options);
		LobbyCraft(ui, craft, skills);
		LobbyBoards(ui, inventory);
	}

	// What an item button shows: icon, name, rarity frame, equipped mark.
	static void ItemButton(GameObject go)
	{
		Child(Child(go, "Image", typeof(Image)), "ImageIcon", typeof(Image));
		Label(go, "Name");
		Label(go, "Text");
		Child(go, "RARITY", typeof(Image));
		Child(go, "Equip").SetActive(false);
		Child(go, "ProfileEquip").SetActive(false);
	}

	// An item's description panel.
	static ItemInfos ItemInfo(GameObject go)
	{
		ItemInfos infos = go.GetComponent<ItemInfos>();
		Child(go, "Actions");
		GameObject other = Child(go, "OTHER");
		foreach (string n in new[] { "CrystalLine", "CrystalTitle", "RarityTitle" })
			Child(other, n);
		Label(go, "OffhandsDesc");
		Label(go, "SpecialDesc");
		infos.Rarity = Label(Child(go, "RarityLine"), "Rarity");
		infos.RarityColorObj = Child(go, "RarityColor", typeof(Image));
		infos.BasicStats = new Text[4];
		infos.RarityStats = new Text[4];
		infos.CrystalSlots = new Text[4];
		infos.GemSlots = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			infos.BasicStats[i] = Label(go, "Stat" + i);
			infos.RarityStats[i] = Label(go, "RarityStat" + i);
			infos.CrystalSlots[i] = Label(go, "CrystalSlot" + i);
			infos.GemSlots[i] = Child(go, "GemSlot" + i, typeof(Image)).GetComponent<Image>();
		}
		return infos;
	}

	// The player character (lobby figure, mission and tutorial avatar): its scripts and the models, weapons and materials of the items the host's catalogue knows (heads 101.., bodies 201.., weapons 301..).
	static GameObject Player(GameObject go)
	{
		go.tag = "Player";
		foreach (Type t in new[] { typeof(Animator), typeof(PhotonView), typeof(Health), typeof(WeaponAura), typeof(BuffSkills), typeof(MainCharacterSetupEquipment), typeof(PlayerScript) })
			go.AddComponent(t);
		go.AddComponent<CharacterController>().gameObject.AddComponent<PlayerMovement>();
		MainCharacterSetupEquipment setup = go.GetComponent<MainCharacterSetupEquipment>();
		setup.HeadID = new[] { "101" };
		setup.ArmorID = new[] { "201" };
		setup.WeaponsID = new[] { "301" };
		setup.HeadLight = new[] { Child(go, "HeadLight", typeof(SkinnedMeshRenderer)) };
		setup.HeadHeavy = new[] { Child(go, "HeadHeavy", typeof(SkinnedMeshRenderer)) };
		setup.Armor = new[] { Child(go, "Armor", typeof(SkinnedMeshRenderer)) };
		Child(setup.Armor[0], "Shoulders", typeof(SkinnedMeshRenderer));
		setup.WeaponsLeftLight = new[] { Child(go, "WeaponLeftLight", typeof(SkinnedMeshRenderer)) };
		setup.WeaponsRightLight = new[] { Child(go, "WeaponRightLight", typeof(SkinnedMeshRenderer)) };
		setup.WeaponsLeftHeavy = new[] { Child(go, "WeaponLeftHeavy", typeof(SkinnedMeshRenderer)) };
		setup.WeaponsRightHeavy = new[] { Child(go, "WeaponRightHeavy", typeof(SkinnedMeshRenderer)) };
		setup.ArmorAbilitiesIcons = new[] { new Sprite() };
		setup.ArmorDashRegen = new[] { 1f };
		setup.MyHealWeaponOptions = new[] { default(MainCharacterSetupEquipment.HealOptions) };
		foreach (string id in new[] { "10100", "20100", "20100_Sh", "30100" })
		{
			// A piece's own colours (white, no glow) and texture, which the colour window tints, greys and compares.
			Material material = new Material(Shader.Find("Standard")) { name = id, color = Color.white, mainTexture = new Texture2D(1, 1) { name = id } };
			material.SetColor("_EmissionColor", Color.black);
			Resources.Register("EquipmentMaterials/" + id, material);
		}
		ShootingStates(go.GetComponent<Animator>());
		PlayerScript player = go.GetComponent<PlayerScript>();
		player.LeftWeapon = Child(go, "LeftWeapon", typeof(F3DFXController));
		player.RightWeapon = Child(go, "RightWeapon", typeof(F3DFXController));
		player.BaseArrow = Child(go, "BaseArrow", typeof(MeshRenderer));
		go.GetComponent<BuffSkills>().SpawnPosition = Child(go, "SpawnPosition");
		Child(go, "FlashXp");
		PlayerGear(go);
		return go;
	}

	// Level 3, a mission: the server manager and dungeon creator with their helpers (points, events, enemy spawns and stats, waypoints, RPC relay, room selection), the camera rig, the player HUD and mini map; the player comes from the "MainCharacter" prefab.
	static void Mission()
	{
		GameObject canvas = World();
		GameObject select = roots.Find(r => r.name == "_SelectRoom");
		Prefab("MainCharacter", go => Player(go));
		GameObject server = Root("_Server", typeof(PhotonView), typeof(PhotonServerManager));
		PhotonServerManager manager = server.GetComponent<PhotonServerManager>();
		manager.SelectionRoom = select;
		manager.ChatRoom = ChatWindow(Child(canvas, "Chat", typeof(AudioSource), typeof(PhotonView), typeof(ChatController)).GetComponent<ChatController>());
		manager.UIObj = Child(canvas, "UIObj");
		manager.UIObj.SetActive(false);
		// The room's panel: START (shown once a second player joins a co-op room) counts down, then starts the game; QUIT leaves the room. The game hides the panel and shows it again with the results.
		GameObject room = Child(canvas, "RoomPanel");
		manager.StartGameButtonCoop = Press(room, "StartGameButtonCoop", "START", () => server.SendMessage("CountingStartCoop")).gameObject;
		manager.StartGameButtonCoop.SetActive(false);
		manager.CoopCountDownTimeMax = 5;
		Press(room, "QuitRoom", "QUIT", manager.DisconnectMe);
		PointSystem points = Root("_PointSystem", typeof(PhotonView), typeof(PointSystem)).GetComponent<PointSystem>();
		points.UIScoresEnabled = Child(canvas, "Scores");
		Child(points.UIScoresEnabled, "UserHolder");
		Root("_RPCManager", typeof(PhotonView), typeof(RPCManager));
		Root("_Sync", typeof(SyncAllPositionsRotations));
		Root("_Pause", typeof(PAUSE_UI));
		GameObject map = Root("MapCamera", typeof(Camera), typeof(ZenreLorMap));
		map.GetComponent<ZenreLorMap>().ZoomsLIDER = Child(canvas, "MapZoom", typeof(Slider)).GetComponent<Slider>();
		Root("EventCamera", typeof(Camera), typeof(EventCameraController));
		Hud(Child(canvas, "PlayerUI", typeof(PlayerUI)));
		Dungeon();
		Rescues();
		MissionProfiles(canvas);
		MissionPlayer(canvas);
		HudTips(canvas.transform.Find("HUD/PlayersUI/PUI0").gameObject);
		Results();
	}

	// The tutorial: the lesson script with the player prefab it spawns and HUD, its course (TutorialScene.cs), in the world every played level has.
	static void Tutorial()
	{
		GameObject canvas = World();
		Tutorial lesson = Root("_Tutorial", typeof(AudioSource), typeof(Tutorial)).GetComponent<Tutorial>();
		lesson.SpawnPlayer = Prefab("host/TutorialPlayer", go => Player(go));
		lesson.TheUI = Hud(Child(canvas, "PlayerUI", typeof(PlayerUI)));
		Child(lesson.TheUI.gameObject, "BoostsHolder");
		HealthBars(canvas);
		// The lesson's own camera rig: the dungeon creator switches the holder's camera off when it starts. Its camera has the mission camera's place (above and behind the player, looking down), so the mouse aims on the ground.
		GameObject eye = Child(Root("Camera Rig", typeof(CameraFollow)), "Main Camera", typeof(Camera), typeof(AudioListener), typeof(ClearSight));
		eye.tag = "MainCamera";
		eye.transform.localPosition = new Vector3(0, 10, -10);
		eye.transform.localRotation = Quaternion.Euler(45, 0, 0);
		TutorialScene(lesson, canvas);
	}

	// What every played level holds: event system, camera rig, lights, waypoints, spells, the events controller and its texts.
	static GameObject World()
	{
		GameObject canvas = Root("Canvas");
		Child(canvas, "VoteToEndLevel").SetActive(false);
		GameObject death = Child(canvas, "DeathPanel");
		Label(death, "Text");
		Child(death, "Bar", typeof(Image));
		GameObject select = Root("_SelectRoom", typeof(PhotonView), typeof(SelectChar));
		DungeonStats dungeon = Root("_DungeonCreator", typeof(PhotonView), typeof(DungeonStats), typeof(EnemiesSpawnController), typeof(EnemiesStatsController), typeof(NotificationController), typeof(ChangeProfiles)).GetComponent<DungeonStats>();
		dungeon.DungeonCategoriesName.AddRange(new[] { "Dungeon", "SciFi" });
		dungeon.PUIs = new GameObject[4];
		dungeon.EnemyUIs = new GameObject[4];
		GameObject huds = Child(Child(canvas, "HUD"), "PlayersUI");
		for (int i = 0; i < 4; i++)
		{
			dungeon.PUIs[i] = Hud(Child(huds, "PUI" + i, typeof(PlayerUI))).gameObject;
			dungeon.EnemyUIs[i] = Hud(Child(canvas, "EnemyUI" + i, typeof(PlayerUI))).gameObject;
		}

		Root("EventSystem", typeof(EventSystem));
		// The rig follows the player; its camera sits above and behind the player, looking down at it (the mouse aims on the ground).
		GameObject eye = Child(Root("Main Camera Holder", typeof(CameraFollow)), "Main Camera", typeof(Camera), typeof(AudioListener), typeof(ClearSight), typeof(BlurControl));
		eye.tag = "MainCamera";
		eye.transform.localPosition = new Vector3(0, 10, -10);
		eye.transform.localRotation = Quaternion.Euler(45, 0, 0);
		_DungeonLightController lights = Root("_LightControllers", typeof(_DungeonLightController)).GetComponent<_DungeonLightController>();
		lights.EnvSelection = new[] { (_DungeonLightController.Setup)Fill(new _DungeonLightController.Setup()) };
		Root("WaypointPathfinder", typeof(WaypointPathfinder));
		Root("_ControllerControls", typeof(ControllerInputsV2));
		Root("_SpellList", typeof(AllSpells));
		EventsController events = Root("_Events", typeof(PhotonView), typeof(EventsController)).GetComponent<EventsController>();
		events.MainEventText = Label(Child(Child(Child(events.gameObject, "EventsUI"), "MainEvent"), "MainEventPanel"), "MainEventText");
		events.SecEventText = Label(Child(Child(events.gameObject, "SecEvent"), "SecEventPanel"), "SecEventText");
		foreach (string e in Enum.GetNames(typeof(EventsController.ExitEvent)))
		{
			events.ExitEventTitle.Add(e);
			events.ExitEventBigDesc.Add(e);
			events.ExitEventDesc.Add(e);
			events.ExitEventDescEnd.Add(e + " done");
			events.ExitEventIcons.Add(null);
			events.ExitEventMulti.Add(CountedEvents.Contains(e));
			events.TypeOfDunegonOfExit.Add(0);
		}
		Challenges(events);
		return canvas;
	}

	// The player's head-up display: name, level, guild, health and energy bars, item slots.
	static PlayerUI Hud(GameObject go)
	{
		foreach (string n in new[] { "Name", "LEVEL", "GuildName" })
			Label(go, n);
		Child(go, "GuildIcon", typeof(Image));
		Child(go, "HealthBar", typeof(EnergyBar));
		Child(go, "EnergyBar", typeof(EnergyBar));
		Child(go, "DashBar", typeof(EnergyBar));
		for (int i = 1; i <= 5; i++)
			Child(go, "ITEM " + i, typeof(EnergyBar), typeof(EnergyBarToolkit.FilledRendererUGUI));
		return go.GetComponent<PlayerUI>();
	}

}
