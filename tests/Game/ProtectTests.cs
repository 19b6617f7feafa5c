using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The defence mission from the start program's lobby (PLAY, DEFENSE, CO-OP GAME): the protect dungeon is built, the player walks into the base's circle, the defend event starts (its countdown shows) and fire imps come at the base.
[Collection("Launchie")]
public class ProtectTests : GameTest
{
	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	private static void Click(string label)
	{
		UnityEngine.EventSystems.EventSystem.Click(Scenes.Find(label));
		Frames(2);
	}

	[Fact]
	public void EnteringTheBasesCircleStartsTheDefenceAndItsWaves()
	{
		Lobby();
		Click("DEFENSE");
		Click("CO-OP GAME");
		Frames(10);
		Assert.Equal((3, "8"), (Application.loadedLevel, (string)PhotonNetwork.room.customProperties["Event"]));
		// The room's start, shown once a second player joins (offline Photon has no other player): the countdown, then the protect dungeon.
		PhotonServerManager.MyServerManager.StartCoroutine("CountingStartCoop");
		Frames(600);
		GameObject player = PlayerScript.LocalPlayerScript.gameObject;
		Assert.Equal(EventsController.ExitEvent.ProtectBase, EventsController.Events.MyExitEvent);
		Input.SetKey(KeyCode.W, true);
		for (int i = 0; i < 600 && player.transform.position.z < 7; i++)
			Frames(1);
		Input.SetKey(KeyCode.W, false);
		Frames(120);
		Text countdown = DungeonStats.DunStats.GetComponent<Countdown>().CountdownText;
		Assert.True(countdown.gameObject.activeInHierarchy, countdown.text);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
	}
}
