using UnityEngine;
using UnityEngine.UI;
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

	private void Mission()
	{
		Lobby();
		Scenes.Find("SOLO GAME").GetComponent<Button>().Press();
		Frames(600);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void HoldingWWalksThePlayerAndTheCameraRigFollows()
	{
		Mission();
		GameObject player = PlayerScript.LocalPlayerScript.gameObject;
		Transform rig = GameObject.Find("Main Camera Holder").transform;
		Vector3 start = player.transform.position;
		Assert.Equal(start, rig.position);

		Input.SetKey(KeyCode.W, true);
		Frames(60);
		Input.SetKey(KeyCode.W, false);
		Assert.True(player.transform.position.z - start.z > 1, "moved " + (player.transform.position - start));
		Assert.Equal(player.transform.position, rig.position);
	}
}
