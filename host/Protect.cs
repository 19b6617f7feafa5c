// The defence mission (DEFENSE, event 8): the protect dungeons the server manager builds in place of a generated one, one a difficulty under DungeonProtect (a folder the random generator never loads). Each is an arena with the players' spawns, the base to defend (its health bar comes from HealthBars/Bar2), the enemies' spawn points and the exit's circle, whose entry starts the defend event of the arena's ProtectEventBase: waves of fire imps come at the base until the time runs out. The co-op room's player slots the selection fills, each with the place its character stands.
using UnityEngine;

public static partial class Scenes
{
	static void Protect()
	{
		SelectChar select = roots.Find(r => r.name == "_SelectRoom").GetComponent<SelectChar>();
		select.Players = new GameObject[4];
		select.PlayersEffects = new GameObject[4];
		for (int i = 0; i < select.Players.Length; i++)
		{
			select.Players[i] = Child(select.gameObject, "Slot" + (i + 1));
			select.PlayersEffects[i] = Child(select.Players[i], "Effect");
		}
		// The floor the room's characters stand on.
		GameObject floor = Child(select.gameObject, "Floor", typeof(BoxCollider));
		floor.GetComponent<BoxCollider>().size = new Vector3(10, 0.1f, 10);
		floor.transform.localPosition = new Vector3(0, -0.1f, 0);
		Prefab("HealthBars/Bar2", null, typeof(RectTransform), typeof(EnergyBar), typeof(EnergyBarToolkit.FilledRendererUGUI), typeof(EnergyBarToolkit.EnergyBarFollowObject));
		for (int diff = 1; diff <= 5; diff++)
			Prefab("DungeonProtect/Protect" + diff, ProtectArena, typeof(PhotonView), typeof(BoxCollider), typeof(Checking), typeof(ProtectEventBase)).tag = "Dungeon";
	}

	// The arena: the players' spawns at its south end, the base in the middle inside the exit's circle, four spawn points at the corners; a defence of 15 seconds in three waves (the second and third begin at 10 and 5 seconds left).
	static void ProtectArena(GameObject go)
	{
		BoxCollider bounds = go.GetComponent<BoxCollider>();
		bounds.size = new Vector3(30, 4, 30);
		bounds.center = new Vector3(0, 2, 15);
		bounds.isTrigger = true;
		Checking part = go.GetComponent<Checking>();
		part.StartWaypoints = Waypoint(go);
		GameObject ground = Child(go, "Ground", typeof(MeshRenderer));
		ground.tag = "Floor";
		ground.transform.localPosition = new Vector3(0, 0, 15);
		ground.transform.localScale = new Vector3(30, 0.1f, 30);
		for (int i = 0; i < 4; i++)
			part.Spawners.Add(Place(go, "Spawner" + i, new Vector3(2 * i - 3, 0, 2), Vector3.zero));
		ProtectEventBase protect = go.GetComponent<ProtectEventBase>();
		GameObject throne = Place(go, "Base", new Vector3(0, 0, 12), Vector3.zero, typeof(PhotonView), typeof(BoxCollider), typeof(Health));
		throne.GetComponent<Health>().MaxHealth = throne.GetComponent<Health>().CurHealth = 500;
		protect.ThingsToProtect.Add(throne);
		for (int i = 0; i < 4; i++)
			protect.Spawners.Add(Place(go, "EnemySpawn" + i, new Vector3(i % 2 == 0 ? -12 : 12, 0, i < 2 ? 26 : 20), Vector3.zero, typeof(BoxCollider), typeof(MeshRenderer)));
		protect.EnemiesPath.AddRange(new[] { "Fire/Light/FireImp", "Fire/Light/FireImp", "Fire/Light/FireImp" });
		protect.EnemiesWave.AddRange(new[] { 0, 1, 2 });
		protect.EventTime = 15;
		protect.EnemiesWaveTimeRemainedLimit.AddRange(new[] { 10, 5 });
		protect.maxEnemiesOut = new[] { 3, 4, 5, 6 };
		protect.SpawnDelay = 1;
		protect.SpawnRepeatDelay = 2;
		GameObject circle = Place(go, "Exit", new Vector3(0, 0, 8), Vector3.zero, typeof(PhotonView), typeof(SphereCollider), typeof(PlayerActionItem), typeof(Exit));
		SphereCollider sphere = circle.GetComponent<SphereCollider>();
		sphere.radius = 3;
		sphere.isTrigger = true;
		Exit exit = circle.GetComponent<Exit>();
		exit.EventRoom = true;
		exit.PlayerSpawner = part.Spawners[0];
		exit.DisableDoorfieldInStart = true;
		exit.DoorField = Place(go, "DoorField", new Vector3(0, 0, 4), new Vector3(30, 4, 1), typeof(PhotonView), typeof(Door));
		exit.DoorField.GetComponent<Door>().EventDoor = true;
		exit.DoorField.GetComponent<Door>().DoorObs = Place(exit.DoorField, "Field", new Vector3(0, -5, 0), Vector3.zero);
		exit.PortalExit = Place(go, "Portal", new Vector3(0, 0, 28), new Vector3(3, 4, 2), typeof(MeshRenderer), typeof(EndPortal));
	}
}
