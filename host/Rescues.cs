// The mission's rescue pickups: the rooms' prop spawners, where the dungeon's props filler puts them, and the miner it puts there ("RescueSoldiers"): a miner in a force shield whose trigger a player's action opens.
using UnityEngine;

public static partial class Scenes
{
	static void Rescues()
	{
		foreach (string room in new[] { "RoomA", "RoomB" })
			Child(Resources.Load("Dungeon/Rooms/" + room) as GameObject, "PropSpawner").tag = "PropSpawner";
		Prefab("RescueSoldiers", go =>
		{
			go.GetComponent<SphereCollider>().isTrigger = true;
			go.GetComponent<EventPickup>().SelectedExitEvent = EventsController.ExitEvent.SaveMiners;
			go.GetComponent<EventPickup>().SaveSolders = true;
			Child(go, "trigger", typeof(Animator));
			Child(go, "ForceShieldMobile");
			Child(go, "CharacterSpawn_v2").SetActive(false);
			Child(go, "RescueCharacter");
		}, typeof(PhotonView), typeof(SphereCollider), typeof(EventPickup), typeof(PlayerActionItem), typeof(bl_MiniMapItem));
	}
}
