using UnityEngine;
using Xunit;

// A mission from the start program's lobby (SOLO GAME): the player walks with the keys and the camera rig follows; a spectator gets no character and follows a player; pressing action at a rescued miner counts the mission's event.
[Collection("Launchie")]
public class MissionTests : GameTest
{
	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	[Fact]
	public void HoldingWWalksThePlayerAndTheCameraRigFollows()
	{
		GameObject player = Mission();
		Transform rig = GameObject.Find("Main Camera Holder").transform;
		Vector3 start = player.transform.position;
		Assert.Equal(start, rig.position);

		Input.SetKey(KeyCode.W, true);
		Frames(60);
		Assert.True(player.transform.position.z - start.z > 1, "moved " + (player.transform.position - start));
		Assert.Equal(player.transform.position, rig.position);
		// LeftShift while walking dashes, as the tutorial's dash step asks.
		Input.SetKey(KeyCode.LeftShift, true);
		Frames(1);
		Input.SetKey(KeyCode.LeftShift, false);
		Input.SetKey(KeyCode.W, false);
		Assert.True(PlayerScript.LocalPlayerScript.Dashed);
	}

	[Fact]
	public void ASpectatorGetsNoCharacterAndTheCameraRigFollowsAPlayer()
	{
		Lobby();
		PlayerPrefs.SetInt("SpectatorMode", 1);
		Mission();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
		Transform rig = GameObject.Find("Main Camera Holder").transform;
		Assert.True(rig.GetChild(0).GetComponent<Camera>().enabled);

		// Another player's character, as the network brings it.
		GameObject other = PhotonNetwork.Instantiate("MainCharacter", new Vector3(4, 0, 7), Quaternion.identity, 0);
		Frames(70);
		Assert.Equal(other.transform.position, rig.position);
	}

	[Fact]
	public void PressingFAtARescuedMinerCountsTheEvent()
	{
		GameObject player = Mission("5");
		EventPickup[] miners = Object.FindObjectsOfType<EventPickup>();
		System.Array.Sort(miners, (a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
		Assert.Equal(2, miners.Length);
		foreach (EventPickup miner in miners)
		{
			Assert.False(EventsController.Events.CompletedExitEventRequirements());
			Input.SetKey(KeyCode.W, true);
			for (int i = 0; i < 3000 && miner.transform.position.z - player.transform.position.z > 1; i++)
				Frames(1);
			Input.SetKey(KeyCode.W, false);
			Physics.ReportTrigger(player.GetComponent<Collider>(), miner.GetComponent<Collider>());
			Input.SetKey(KeyCode.F, true);
			Frames(1);
			Input.SetKey(KeyCode.F, false);
			Frames(1);
		}
		Assert.True(EventsController.Events.CompletedExitEventRequirements());
	}
}
