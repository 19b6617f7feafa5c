// The mission's event pickups: the rooms' prop spawners, where the dungeon's props filler puts them, and what it puts there: a miner in a force shield ("RescueSoldiers"), a crystal in one ("RescueCrystal"), a robot part ("RobotPart1") and a data collector that shows its beam once done ("EnableDataPrefab"); a player's action at one frees it.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void Rescues()
	{
		// Not in the room an elevator lowers players into: its copy below keeps the room's name, which the props filler reads as a section number.
		foreach (float z in new[] { 2f, 12f })
		{
			GameObject spawner = Child(Resources.Load("Dungeon/Rooms/RoomB") as GameObject, "PropSpawner");
			spawner.tag = "PropSpawner";
			spawner.transform.localPosition = new Vector3(0, 0, z);
		}
		EventPrefab("RescueSoldiers", EventsController.ExitEvent.SaveMiners, go =>
		{
			go.GetComponent<EventPickup>().SaveSolders = true;
			Shielded(go, "RescueCharacter");
		});
		EventPrefab("RescueCrystal", EventsController.ExitEvent.CollectCrystals, go =>
		{
			go.GetComponent<EventPickup>().SaveCrystals = true;
			Shielded(go, "TheCrystal");
		});
		EventPrefab("RobotPart1", EventsController.ExitEvent.CollectRobotParts, go => Child(go, "RobotPart"));
		EventPrefab("EnableDataPrefab", EventsController.ExitEvent.DataCollector, go =>
		{
			Child(go, "Collector", typeof(Animation));
			go.AddComponent<EnableObjectAfterTIME>().Obs = new[] { Child(go, "DataBeam") };
		});
	}

	// A pickup of a mission event: its trigger, where a player's action frees it, and its mark on the mini map.
	static void EventPrefab(string name, EventsController.ExitEvent exitEvent, Action<GameObject> build)
	{
		Prefab(name, go =>
		{
			go.GetComponent<SphereCollider>().isTrigger = true;
			go.GetComponent<SphereCollider>().radius = 1.5f;
			go.GetComponent<EventPickup>().SelectedExitEvent = exitEvent;
			build(go);
		}, typeof(PhotonView), typeof(SphereCollider), typeof(EventPickup), typeof(PlayerActionItem), typeof(bl_MiniMapItem));
	}

	// What a force shield holds: the trigger that opens it, the shield, the effect shown when it opens and what is inside.
	static void Shielded(GameObject go, string inside)
	{
		Child(go, "trigger", typeof(Animator));
		Child(go, "ForceShieldMobile");
		Child(go, "CharacterSpawn_v2").SetActive(false);
		Child(go, inside);
	}
}
