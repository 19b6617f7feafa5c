// The PvP match (PVP, game type 2): the room panel's team slots (a toggle per player of the largest room, 4 VS 4, for each team; the blue team's panel also holds the master's START, which counts down and builds the arena), the points to win per room size, the HUD's team counters and the results window of a match, and the arena the server manager builds (PVPRooms/PVPRoom 1): a floor between the two teams' bases, each with its players' spawn points.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Pvp(GameObject canvas)
	{
		GameObject server = roots.Find(r => r.name == "_Server");
		PhotonServerManager manager = server.GetComponent<PhotonServerManager>();
		SelectChar select = roots.Find(r => r.name == "_SelectRoom").GetComponent<SelectChar>();
		GameObject room = manager.StartGameButtonCoop.transform.parent.gameObject;
		GameObject blue = Child(room, "BlueTeam"), red = Child(room, "RedTeam");
		manager.TogglesPvpTeam1 = select.TogglesPvpTeam1 = new Toggle[4];
		manager.TogglesPvpTeam2 = select.TogglesPvpTeam2 = new Toggle[4];
		for (int i = 0; i < 4; i++)
		{
			manager.TogglesPvpTeam1[i] = Child(blue, "Blue" + (i + 1), typeof(Toggle)).GetComponent<Toggle>();
			manager.TogglesPvpTeam2[i] = Child(red, "Red" + (i + 1), typeof(Toggle)).GetComponent<Toggle>();
			manager.TogglesPvpTeam1[i].gameObject.SetActive(false);
			manager.TogglesPvpTeam2[i].gameObject.SetActive(false);
		}
		manager.StartGameButtonPvp = Press(blue, "StartGameButtonPvp", "START", () => server.SendMessage("CountingStartPvp")).gameObject;
		manager.StartGameButtonPvp.SetActive(false);
		// The count START counts down from until even teams set it.
		manager.RemainingTime = 5;
		// Each slot's name and level labels, which the selection room fills.
		for (int i = 0; i < select.Players.Length; i++)
			foreach (string label in new[] { "_name", "_lvl" })
				Label(select.Players[i], "p" + (i + 1) + label).gameObject.AddComponent<NameLabel>();

		PointSystem points = roots.Find(r => r.name == "_PointSystem").GetComponent<PointSystem>();
		points.WinningPointArray = new[] { 10, 20, 30 };
		points.TeamsNames = new[] { "BLUE TEAM", "RED TEAM" };
		points.PvpPanel = Child(Child(canvas, "PvpHud"), "PvpPanel");
		foreach (string back in new[] { "BLUEBACK", "REDBACK", "EBLUEBACK", "EREDBACK" })
			Child(points.PvpPanel, back, typeof(Image)).SetActive(false);
		points.TeamsPoints = new[] { Label(points.PvpPanel, "BluePoints", "0"), Label(points.PvpPanel, "RedPoints", "0") };
		points.PvpPanel.transform.parent.gameObject.SetActive(false);
		points.FinalUIPvp = Child(canvas, "FinalUIPvp");
		GameObject menu = Child(Child(points.FinalUIPvp, "Infos"), "MenuProfiles"), xps = Child(Child(menu, "XP"), "POINTS");
		foreach (string xp in new[] { "TOTALXP", "HEALXP", "MISSIONXP" })
			Label(xps, xp, "0");
		Child(Child(menu, "REWARD"), "Image", typeof(Image));
		points.FinalUIPvp.SetActive(false);
		Prefab("PVPRooms/PVPRoom 1", PvpArena, typeof(PhotonView)).tag = "Dungeon";
	}

	// The arena: a floor 80 long, room to walk behind each base (solid, on the placement ghost's layer 25 and just below the spawn points, as the sections' floors are), the blue base (Base1) at its south end and the red one (Base2) at its north end, each with four spawn points in a row.
	static void PvpArena(GameObject go)
	{
		GameObject ground = Child(go, "Ground", typeof(MeshRenderer), typeof(BoxCollider));
		ground.tag = "Floor";
		ground.layer = 25;
		ground.transform.localScale = new Vector3(30, 0.1f, 80);
		ground.transform.localPosition = new Vector3(0, -0.1f, 0);
		for (int team = 1; team <= 2; team++)
		{
			GameObject spawners = Child(Place(go, "Base" + team, new Vector3(0, 0, team == 1 ? -17 : 17), Vector3.zero), "Spawners");
			for (int i = 0; i < 4; i++)
				Place(spawners, "Spawner" + i, new Vector3(3 * i - 4.5f, 0, 0), Vector3.zero);
		}
	}
}
