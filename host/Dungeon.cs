// The dungeon of a mission: the parts its generator loads from its Resources folders, as plain sections: an entrance with the player's spawn, a corridor, two rooms, a dead end, an exit and an endless mission's exit; each has its bounds, a start waypoint and a joint at its far end (waypoint as child 0) where the next part attaches.
using UnityEngine;

public static partial class Scenes
{
	// The folders the generator loads, in the order it looks a part's name up again when it rebuilds the level on the network.
	static readonly string[] PartFolders = { "Collidors", "CornersLeft", "CornersRight", "DeadEnds", "Entrances", "EventRooms", "Exits", "MultipleCorners", "Rooms", "EndlessExits" };

	// What the mission adds for its dungeon: the parts, the props filler, the level timer, the enemy cap per player count, the players' colours and map dots.
	static void Dungeon()
	{
		GameObject creator = roots.Find(r => r.name == "_DungeonCreator");
		creator.AddComponent<DungeonPros>();
		creator.AddComponent<Countdown>();
		creator.GetComponent<EnemiesSpawnController>().MaxEnemiesOut.AddRange(new[] { 6, 8, 10, 12 });
		roots.Find(r => r.name == "_SelectRoom").GetComponent<SelectChar>().ParticleColors = new[] { Color.blue, Color.red, Color.green, Color.yellow };
		roots.Find(r => r.name == "MapCamera").GetComponent<ZenreLorMap>().PlayersIcon = Prefab("host/MapDot", null, typeof(MeshRenderer), typeof(bl_MiniMapItem));
		Part("Entrances", "Entrance", 10, true);
		Part("Collidors", "Corridor", 10, true);
		Part("Rooms", "RoomA", 20, true);
		Part("Rooms", "RoomB", 20, true);
		Part("DeadEnds", "DeadEnd", 5, false);
		Part("Exits", "Exit", 20, false);
		Part("EndlessExits", "EndlessExit", 20, false);
		Enemies();
	}

	static void Part(string folder, string name, float length, bool joint)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<PhotonView>();
		go.AddComponent<BoxCollider>().size = new Vector3(8, 4, length);
		Checking part = go.AddComponent<Checking>();
		part.StartWaypoints = Waypoint(go);
		if (folder == "Entrances")
			part.Spawners.Add(Child(go, "Spawner"));
		if (joint)
			Waypoint(Child(go, "_Part", typeof(BoxCollider), typeof(PartOfDungeon))).transform.parent.localPosition = new Vector3(0, 0, length);
		// A part is only in its own folder: the other folders answer nothing for its name.
		foreach (string f in PartFolders)
			Resources.Register("Dungeon/" + f + "/" + name, f == folder ? go : null);
		go.SetActive(true);
	}

	static GameObject Waypoint(GameObject parent)
	{
		GameObject go = Child(parent, "Waypoint", typeof(WaypointNode));
		go.tag = "Waypoint";
		return go;
	}
}
