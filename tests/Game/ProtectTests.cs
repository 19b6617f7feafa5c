using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The defence mission from the start program's lobby (PLAY, DEFENSE, CO-OP GAME): once a second player joins the co-op room its START counts down and the protect dungeon is built, the player walks into the base's circle, the defend event starts (its countdown shows) and fire imps come at the base; when its time is out the run ends: the results show, the mission's experience is sent and the room's QUIT goes back to the lobby.
[Collection("Launchie")]
public class ProtectTests : GameTest
{
	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	[Fact]
	public void TheDefenceStartsInTheBasesCircleAndItsEndFinishesTheRun()
	{
		Lobby();
		Click("DEFENSE");
		Click("CO-OP GAME");
		Frames(10);
		Assert.Equal((3, "8"), (Application.loadedLevel, (string)PhotonNetwork.room.customProperties["Event"]));
		Assert.Null(Scenes.Find("START"));
		PhotonNetwork.Arrive("Bob");
		Frames(2);
		Click("START");
		Frames(120);
		Assert.Null(GameObject.FindWithTag("Dungeon"));
		Frames(300);
		Click("CloseButton");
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

		int sent = socket.Emitted.Count;
		for (int i = 0; i < 1200 && !PointSystem.Points.FinalUIDungeon.activeInHierarchy; i++)
			Frames(1);
		Assert.True(EventsController.Events.CompletedExitEventRequirements());
		Assert.True(PointSystem.Points.FinalUIDungeon.activeInHierarchy);
		Assert.False(countdown.gameObject.activeInHierarchy, countdown.text);
		Frames(10);
		Assert.Contains(socket.Emitted.Skip(sent), e => e.name == "request" && e.data[0].str == "AddPlayerXP");
		Click("QUIT");
		Frames(10);
		Assert.Equal(2, Application.loadedLevel);
	}
}
