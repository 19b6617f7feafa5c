using UnityEngine;
using Xunit;

// A PvP match from the start program's lobby (PVP, 1 VS 1): the player takes a team slot, a second player joins, the room's START counts down and builds the arena, the player stands at its team's base on the arena's floor and its row of the score board (Tab) is its own.
[Collection("Launchie")]
public class PvpTests : GameTest
{
	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	[Fact]
	public void TheRoomsStartBuildsTheArenaAndThePlayerStandsAtItsTeamsBase()
	{
		Lobby();
		Click("PVP");
		Click("1 VS 1");
		Frames(10);
		int team = PlayerPrefs.GetInt("PlayerTeam");
		PhotonServerManager manager = PhotonServerManager.MyServerManager;
		Assert.True((team == 1 ? manager.TogglesPvpTeam1 : manager.TogglesPvpTeam2)[0].isOn, "team " + team);
		PhotonNetwork.Arrive("Bob");
		Frames(2);
		Click("START");
		Assert.Equal("5", DungeonStats.DunStats.GetComponent<Countdown>().CountdownText.text);
		Frames(420);
		GameObject player = GameObject.Find("Player1" + team);
		Vector3 spawn = GameObject.Find("Base" + team).transform.Find("Spawners").GetChild(0).position;
		Assert.True(Vector3.Distance(spawn, player.transform.position) < 1, spawn + " " + player.transform.position);
		// It walks (W) and stands on the arena's floor: some hundreds of frames on, it is still on it and has not died.
		Input.SetKey(KeyCode.W, true);
		Frames(120);
		Input.SetKey(KeyCode.W, false);
		Frames(580);
		Assert.True(Mathf.Abs(player.transform.position.y - spawn.y) < 1 && Mathf.Abs(player.transform.position.z - spawn.z) > 5, spawn + " " + player.transform.position);
		Press(KeyCode.Tab);
		Transform row = PointSystem.Points.UIScoresEnabled.transform.Find("UserHolder/User" + (team * 4 - 3));
		Assert.Equal(("(5) Ann", "0"), (row.Find("name").GetComponent<UnityEngine.UI.Text>().text, row.Find("deaths").GetComponent<UnityEngine.UI.Text>().text));
	}
}
