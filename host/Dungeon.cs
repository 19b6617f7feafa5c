// The dungeon of a mission: the parts its generator loads from its Resources folders, as plain sections: an entrance with the player's spawn, a corridor with a door, two rooms (a lever bridge, a hidden turret and an elevator's landing; a moving platform and a turning bridge), a dead end with a spike trap, an exit with an elevator up, the boss arena and the end portal, and an endless mission's exit. Each has its bounds (a trigger the player's entry reaches), a floor the map copies, a start waypoint and a joint at its far end (waypoint as child 0) where the next part attaches.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The folders the generator loads, in the order it looks a part's name up again when it rebuilds the level on the network.
	static readonly string[] PartFolders = { "Collidors", "CornersLeft", "CornersRight", "DeadEnds", "Entrances", "EventRooms", "Exits", "MultipleCorners", "Rooms", "EndlessExits" };

	// What the mission adds for its dungeon: the parts, the props filler, the level timer, the enemy cap per player count, the players' colours and map dots, the map's colours, the action prompt, the score rows and the radar.
	static void Dungeon()
	{
		GameObject creator = roots.Find(r => r.name == "_DungeonCreator");
		creator.AddComponent<DungeonPros>();
		creator.AddComponent<Countdown>();
		creator.GetComponent<EnemiesSpawnController>().MaxEnemiesOut.AddRange(new[] { 6, 8, 10, 12 });
		roots.Find(r => r.name == "_SelectRoom").GetComponent<SelectChar>().ParticleColors = new[] { Color.blue, Color.red, Color.green, Color.yellow };
		ZenreLorMap map = roots.Find(r => r.name == "MapCamera").GetComponent<ZenreLorMap>();
		map.PlayersIcon = Prefab("host/MapDot", null, typeof(MeshRenderer), typeof(bl_MiniMapItem));
		map.MapColor = new Material(Shader.Find("Standard")) { name = "MapColor" };
		map.MapColorDisable = new Material(Shader.Find("Standard")) { name = "MapColorDisable" };
		GameObject canvas = roots.Find(r => r.name == "Canvas");
		// The prompt shown while a door, lever, switch or elevator waits for the player's action.
		UI_Elements prompt = Root("_UI_Elements", typeof(UI_Elements)).GetComponent<UI_Elements>();
		prompt.ReactUI = Child(canvas, "ReactUI");
		Label(prompt.ReactUI, "Text");
		// The notices the mission posts to the chat (events, the boss) are lines of text.
		ChatController chat = roots.Find(r => r.name == "_Server").GetComponent<PhotonServerManager>().ChatRoom;
		chat.PartyChatP = chat.InfoChatP = chat.GlobalChatP = chat.GuildChatP = Prefab("host/ChatLine", null, typeof(Text));
		// The boss's health bar, and the grey filter the results switch off.
		roots.Find(r => r.name == "_Events").GetComponent<EventsController>().Bar = Child(canvas, "BossBar", typeof(Image));
		roots.Find(r => r.name == "Main Camera Holder").transform.GetChild(0).gameObject.AddComponent<CameraFilterPack_Color_GrayScale>();
		Scores(canvas);
		Radar(canvas);
		Part("Dungeon", "Entrances", "Entrance", 10, true);
		Part("Dungeon", "Collidors", "Corridor", 10, true, DoorTo);
		Part("Dungeon", "Rooms", "RoomA", 20, true, LeverBridge, HiddenTurret, ElevatorLanding);
		Part("Dungeon", "Rooms", "RoomB", 20, true, Platforms);
		Part("Dungeon", "DeadEnds", "DeadEnd", 5, false, SpikeTrap);
		Part("Dungeon", "Exits", "Exit", 20, false, ElevatorUp, BossArena);
		Part("Dungeon", "EndlessExits", "EndlessExit", 20, false);
		Enemies();
		Protect();
		Pvp(canvas);
		GuildDungeon(creator.GetComponent<DungeonStats>(), canvas);
	}

	// A guild's siege (game type 4) loads the guild's variant of the category: the same parts, but its entrance is shut by a gate that opens on a timer (its seconds on the HUD) and then sets the siege's clock to ten minutes.
	static void GuildDungeon(DungeonStats dungeon, GameObject canvas)
	{
		dungeon.SecondCountDown = Label(canvas, "SecondCountDown").gameObject;
		dungeon.SecondCountDown.SetActive(false);
		Part("GuildDungeon", "Entrances", "Entrance", 10, true, SiegeGate);
		foreach (UnityEngine.Object part in Resources.LoadAll("Dungeon").Except(Resources.LoadAll("Dungeon/Entrances")))
			foreach (string f in PartFolders)
				Resources.Register("GuildDungeon/" + f + "/" + part.name, Resources.Load("Dungeon/" + f + "/" + part.name));
	}

	// At the entrance's far end, the siege's gate: its bars sink by themselves once its time is up.
	static void SiegeGate(GameObject part)
	{
		AutoDoor gate = Place(part, "AutoDoor", new Vector3(0, 0, 9), Vector3.zero, typeof(PhotonView), typeof(AutoDoor)).GetComponent<AutoDoor>();
		gate.DoorObs = Place(gate.gameObject, "Bars", new Vector3(0, 2, 0), Vector3.zero);
		gate.TimeLimitSecs = 10;
	}

	// A part of a category's folder: its bounds from its start to its joint, its floor, its waypoint and joint, then what the builders give it.
	static void Part(string category, string folder, string name, float length, bool joint, params Action<GameObject>[] contents)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<PhotonView>();
		BoxCollider bounds = go.AddComponent<BoxCollider>();
		bounds.size = new Vector3(8, 4, length);
		bounds.center = new Vector3(0, 2, length / 2);
		bounds.isTrigger = true;
		Checking part = go.AddComponent<Checking>();
		part.StartWaypoints = Waypoint(go);
		GameObject ground = Child(go, "Ground", typeof(MeshRenderer));
		ground.tag = "Floor";
		// The entrance's floor reaches back behind its start, where a player who dies in it respawns (2 behind the last part's origin) and around the spawn.
		float back = folder == "Entrances" ? 4 : 0;
		ground.transform.localPosition = new Vector3(0, 0, (length - back) / 2);
		ground.transform.localScale = new Vector3(8, 0.1f, length + back);
		if (folder == "Entrances")
			part.Spawners.Add(Child(go, "Spawner"));
		if (joint)
			Waypoint(Child(go, "_Part", typeof(BoxCollider), typeof(PartOfDungeon))).transform.parent.localPosition = new Vector3(0, 0, length);
		foreach (Action<GameObject> content in contents)
			content(go);
		// A part is only in its own folder: the other folders answer nothing for its name.
		foreach (string f in PartFolders)
			Resources.Register(category + "/" + f + "/" + name, f == folder ? go : null);
		go.SetActive(true);
	}

	static GameObject Waypoint(GameObject parent)
	{
		GameObject go = Child(parent, "Waypoint", typeof(WaypointNode));
		go.tag = "Waypoint";
		return go;
	}

	// An object of a part at a place, with a trigger box of a size.
	static GameObject Place(GameObject parent, string name, Vector3 position, Vector3 trigger, params Type[] types)
	{
		GameObject go = Child(parent, name);
		go.transform.localPosition = position;
		if (trigger != Vector3.zero)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = trigger;
			box.isTrigger = true;
		}
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	// Halfway along a corridor, a door whose bars sink when a player presses action in front of it.
	static void DoorTo(GameObject part)
	{
		GameObject door = Place(part, "Door", new Vector3(0, 0, 5), new Vector3(8, 4, 2), typeof(PhotonView), typeof(Door));
		door.GetComponent<Door>().DoorObs = Place(door, "Bars", new Vector3(0, 2, 0), Vector3.zero);
	}

	// A lever on the walk that lowers the raised bridge ahead and turns its wheel.
	static void LeverBridge(GameObject part)
	{
		BridgeLeveler lever = Place(part, "Lever", new Vector3(0, 0, 4), new Vector3(3, 4, 3), typeof(AudioSource), typeof(PhotonView), typeof(BridgeLeveler)).GetComponent<BridgeLeveler>();
		lever.Rotator = Place(lever.gameObject, "Wheel", new Vector3(1.5f, 1, 0), Vector3.zero);
		lever.BridgeActive = Place(part, "Bridge", new Vector3(0, 0, 12), Vector3.zero);
		lever.BridgeActive.transform.localEulerAngles = new Vector3(80, 0, 0);
		lever.Particles = Place(part, "BridgeDust", new Vector3(0, 0, 12), Vector3.zero);
		lever.Particles.SetActive(false);
	}

	// A turret hidden in the floor that rises when the local player comes in sight.
	static void HiddenTurret(GameObject part)
	{
		TrapFloorShow trap = Place(part, "FloorTurret", new Vector3(-3, 0, 16), Vector3.zero, typeof(PhotonView), typeof(Animator), typeof(TrapFloorShow)).GetComponent<TrapFloorShow>();
		trap.ObjectsSpawn = new[] { Place(trap.gameObject, "Turret", Vector3.zero, Vector3.zero) };
		trap.ObjectsSpawn[0].SetActive(false);
		trap.EnableScripts = new MonoBehaviour[1];
	}

	// A room an elevator can take players to: the generator puts a copy of it 50 below or above a part with an elevator; a ray down from an elevator above meets the top of its shaft and takes the landing beside it.
	static void ElevatorLanding(GameObject part)
	{
		part.GetComponent<Checking>().Elevator = true;
		Place(part, "ElevatorLandPlatform", new Vector3(-2.5f, 0, 1), Vector3.zero);
		Place(Place(part, "ElevatorShaft", new Vector3(-2.5f, 0, 1), Vector3.zero), "ShaftTop", new Vector3(0, 5, 0), Vector3.zero, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
	}

	// An elevator beside the walk at the exit's door, up to the room the generator puts 50 above (one below would lie under the game's fall line, y -15, where a player dies); its ray up from below meets its own floor first, so its stop is the scene's, where that room's landing comes.
	static void ElevatorUp(GameObject part)
	{
		Elevator elevator = Place(part, "Elevator", new Vector3(-2.5f, 0, 1), new Vector3(2, 4, 2), typeof(PhotonView), typeof(Elevator)).GetComponent<Elevator>();
		elevator.UpElevator = true;
		elevator.LandPlatForm = Place(part, "ElevatorStop", new Vector3(-2.5f, 50, 1), Vector3.zero);
	}

	// A platform that shuttles along the room's side; a bridge that turns a quarter at its switch; a floor turned at random.
	static void Platforms(GameObject part)
	{
		MovingPlatform platform = Place(part, "Platform", new Vector3(3.5f, 0, 4), new Vector3(2, 1, 2), typeof(PhotonView), typeof(MovingPlatform)).GetComponent<MovingPlatform>();
		platform.pointA = Place(part, "PointA", new Vector3(3.5f, 0, 4), Vector3.zero);
		platform.pointB = Place(part, "PointB", new Vector3(3.5f, 0, 16), Vector3.zero);
		platform.TimeAnim = 4;
		platform.newParent = platform.transform;
		RotatePlatformSwitches turn = Place(part, "BridgeSwitch", new Vector3(-3, 0, 18), new Vector3(2, 4, 2), typeof(PhotonView), typeof(RotatePlatformSwitches)).GetComponent<RotatePlatformSwitches>();
		turn.ChiledPlatform = Place(part, "TurningBridge", new Vector3(-3, 0, 19), Vector3.zero);
		Place(part, "TurningFloor", new Vector3(0, 0, 18), Vector3.zero, typeof(RotatePlatformCorridor)).GetComponent<RotatePlatformCorridor>().RotPositions = new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 180, 0), new Vector3(0, 270, 0) };
	}

	// Spikes the master starts at the end of a dead end.
	static void SpikeTrap(GameObject part)
	{
		Place(part, "Spikes", new Vector3(0, 0, 4), Vector3.zero, typeof(PhotonView), typeof(Animator), typeof(AudioSource), typeof(EnableTrap));
	}

	// The last part: the exit's sphere where the players gather (then the field closes behind them and the boss comes), and behind it the portal that ends the run once the mission's event is done.
	static void BossArena(GameObject part)
	{
		GameObject arena = Place(part, "Exit", new Vector3(0, 0, 6), Vector3.zero, typeof(PhotonView), typeof(SphereCollider), typeof(PlayerActionItem), typeof(Exit));
		SphereCollider sphere = arena.GetComponent<SphereCollider>();
		sphere.radius = 3;
		sphere.isTrigger = true;
		Exit exit = arena.GetComponent<Exit>();
		exit.PlayerSpawner = Place(part, "PlayerSpawner", new Vector3(0, 0, 4), Vector3.zero);
		exit.BossesSpawners.Add(Place(part, "BossSpawner", new Vector3(0, 0, 16), Vector3.zero));
		exit.BossesNames.Add("Bosses/Boss");
		exit.DisableDoorfieldInStart = true;
		exit.DoorField = Place(part, "DoorField", new Vector3(0, 0, 2), new Vector3(8, 4, 1), typeof(PhotonView), typeof(Door));
		exit.DoorField.GetComponent<Door>().EventDoor = true;
		exit.DoorField.GetComponent<Door>().DoorObs = Place(exit.DoorField, "Field", new Vector3(0, -5, 0), Vector3.zero);
		exit.Shield = Place(part, "BossShield", new Vector3(0, 0, 16), Vector3.zero);
		exit.Shield.SetActive(false);
		exit.PortalExit = Place(part, "Portal", new Vector3(0, 0, 12), new Vector3(3, 4, 2), typeof(MeshRenderer), typeof(EndPortal));
		exit.EnableObjectAfterBossDeath = Place(part, "BossChest", new Vector3(0, 0, 16), Vector3.zero);
		// The arena's waypoints, linked from the entrance's to the boss's spawner: the boss walks across the arena to a player inside it, not back by the entrance first.
		WaypointNode last = part.GetComponent<Checking>().StartWaypoints.GetComponent<WaypointNode>();
		foreach (float z in new[] { 6f, 12f, 16f })
		{
			WaypointNode node = Waypoint(part).GetComponent<WaypointNode>();
			node.transform.localPosition = new Vector3(0, 0, z);
			node.neighbors.Add(last);
			last.neighbors.Add(node);
			last = node;
		}
	}
}
