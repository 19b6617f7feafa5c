using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The dungeon of a mission from the start program's lobby (SOLO GAME), walked with the keys: the map reveals the sections the player enters, F opens a door, lowers a lever's bridge and takes an elevator up, the mission's pickups count up while the challenge shown is the one drawn, Tab shows the score and the end portal finishes the run (the results, the room left, the lobby) with no exception.
[Collection("Launchie")]
public class DungeonTests : GameTest
{
	private readonly List<string> exceptions = new List<string>();

	public DungeonTests()
	{
		Engine.Logged += Log;
	}

	public override void Dispose()
	{
		Engine.Logged -= Log;
		Engine.Reset();
		base.Dispose();
	}

	private void Log(string text, LogType type)
	{
		if (type == LogType.Exception)
			exceptions.Add(text);
	}

	private GameObject player;

	// Holds a key until the condition holds (or the player has walked for 50 s).
	private void Walk(KeyCode key, Func<bool> until)
	{
		Input.SetKey(key, true);
		for (int i = 0; i < 3000 && !until(); i++)
			Frames(1);
		Input.SetKey(key, false);
		Assert.True(until(), "walked to " + player.transform.position);
	}

	private static T[] Ahead<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().OrderBy(c => c.transform.position.z).ToArray();
	}

	[Fact]
	public void WalkingIntoTheNextSectionRevealsItOnTheMap()
	{
		player = Mission();
		ZenreLorMap map = ZenreLorMap.TheMiniMap;
		Renderer Copy(string part) => map.AllFloorsMap.Single(f => f && f.name == part).GetComponent<Renderer>();
		Assert.Same(map.MapColor, Copy("0").sharedMaterial);
		Assert.Same(map.MapColorDisable, Copy("1").sharedMaterial);

		Checking next = Ahead<Checking>().Single(c => c.name == "1");
		Walk(KeyCode.W, () => next.PlayersIn > 0);
		Frames(1);
		Assert.Same(map.MapColor, Copy("1").sharedMaterial);
	}

	[Fact]
	public void FAtADoorSinksItsBarsAtALeverLowersTheBridgeAndInTheElevatorRidesUp()
	{
		player = Mission();
		Scenes.Find("CLOSE").GetComponent<Button>().Press();
		Door door = Ahead<Door>().First(d => !d.EventDoor);
		float bars = door.DoorObs.transform.position.y;
		Walk(KeyCode.W, () => door.PlayersIn.Count > 0);
		Press(KeyCode.F);
		Frames(120);
		Assert.Equal(bars - 5, door.DoorObs.transform.position.y, 1);
		Assert.False(door.GetComponent<Collider>().enabled);

		BridgeLeveler lever = Ahead<BridgeLeveler>().First();
		Transform bridge = lever.BridgeActive.transform;
		Walk(KeyCode.W, () => lever.PlayerIsIn);
		Press(KeyCode.F);
		Frames(600);
		Assert.Equal(0, bridge.localEulerAngles.x, 1);
		Assert.False(lever);

		// The exit's elevator goes up to the room the generator put above it.
		Elevator elevator = Ahead<Elevator>().First();
		Walk(KeyCode.W, () => player.transform.position.z >= elevator.transform.position.z);
		Walk(KeyCode.A, () => elevator.PlayersIn.Contains(player));
		Press(KeyCode.F);
		Frames(400);
		Assert.Equal(elevator.transform.parent.position.y + 50, player.transform.position.y, 1);
		// It arrives alive: no death screen, its health untouched.
		Health health = player.GetComponent<Health>();
		Assert.Equal((false, health.MaxHealth), (DungeonStats.DunStats.MyDeathPanel.activeSelf, health.CurHealth));
	}

	[Fact]
	public void CrystalsFreedWithFCountUpAndTheChallengeShownIsTheOneDrawn()
	{
		player = Mission("7");
		EventsController events = EventsController.Events;
		Assert.Equal(events.MySecondaryEvent.ToString(), events.ChallengeEventMissionTitle.text);
		Assert.Contains("/", events.SecEventText.text);

		EventPickup[] crystals = Ahead<EventPickup>();
		Assert.Equal(2, crystals.Length);
		Assert.Equal("CollectCrystals : 0/2", events.MainEventText.text);
		foreach (EventPickup crystal in crystals)
		{
			Walk(KeyCode.W, () => crystal.GetComponent<PlayerActionItem>().PlayersIn.Contains(player));
			Press(KeyCode.F);
		}
		Frames(150);
		Assert.True(events.CompletedExitEventRequirements());
		Assert.False(crystals[0].transform.Find("TheCrystal").gameObject.activeSelf);
	}

	[Fact]
	public void TabShowsTheScoreAndTheEndPortalFinishesTheRun()
	{
		player = Mission("5");
		// As a user plays it: the mission menu closed first (the camera flies back to the player).
		Scenes.Find("CLOSE").GetComponent<Button>().Press();
		Frames(60);
		Press(KeyCode.Tab);
		Assert.Equal("(5) Ann", GameObject.Find("User1").transform.Find("name").GetComponent<Text>().text);
		Press(KeyCode.Tab);
		Assert.Null(GameObject.Find("User1"));

		foreach (EventPickup miner in Ahead<EventPickup>())
		{
			Walk(KeyCode.W, () => miner.GetComponent<PlayerActionItem>().PlayersIn.Contains(player));
			Press(KeyCode.F);
		}
		EndPortal portal = Ahead<EndPortal>().First();
		int sent = socket.Emitted.Count;
		Walk(KeyCode.W, () => portal.SendEnding);
		// The run's experience goes first, the guild's and season's points follow (the client waits for each answer), then the reward is asked for.
		for (int i = 0, n = sent; i < 300 && !socket.Emitted.Skip(sent).Any(e => e.name == "request" && e.data[0].str == "PickItem"); i++, Frames(1))
			for (; n < socket.Emitted.Count; n++)
				if (socket.Emitted[n].name == "request")
					Reply(socket.Emitted[n].data[0].str, socket.Emitted[n].data[0].str == "AddPlayerXP" ? "[{\"user_experience\":\"228\",\"user_level\":\"5\",\"xp_to_next_level\":\"1000\"}]" : "[]");
		List<string> asked = socket.Emitted.Skip(sent).Where(e => e.name == "request").Select(e => e.data[0].str).ToList();
		Assert.Equal("AddPlayerXP", asked[0]);
		Assert.Contains("PickItem", asked);
		Frames(300);
		Assert.Equal(2, Application.loadedLevel);
		// The results window took the run's page and the room was left on the way: nothing threw.
		Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
	}
}
