// The mission's results window (PointSystem.FinalUIDungeon, the item list of which Loot.cs builds): the materials gained, an icon and amount for each of the craft materials (host/Resources/XMLData/CraftMaterials.xml), the names of the room's players, which the scores fill in rank order, and a solo run's page (points, experience, the missions' status and rewards).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Results()
	{
		GameObject results = roots.Find(r => r.name == "_PointSystem").GetComponent<PointSystem>().FinalUIDungeon;
		GameObject materials = Child(results.transform.Find("ResultiitemssWindow").gameObject, "Materials");
		for (int i = 1; i <= 3; i++)
			Label(Child(materials, "Crystal" + i, typeof(Image)), "Text", "0");
		GameObject profiles = Child(Child(results, "Infos"), "MenuProfiles");
		GameObject names = Child(profiles, "NAMES");
		for (int i = 1; i <= 4; i++)
			Label(names, "PLAYER (" + i + ")");
		// A solo run's page: the season and guild points, the place, the experience by its sources, each mission's status with its reward.
		GameObject points = Child(Child(profiles, "POINTS"), "POINTS");
		Label(points, "SEASON REWARD");
		Label(points, "GUILD REWARD");
		Label(Child(profiles, "POSITION"), "POSITION");
		GameObject xp = Child(Child(profiles, "XP"), "POINTS");
		foreach (string n in new[] { "TOTALXP", "HEALXP", "MISSIONXP", "DEATHXP" })
			Label(xp, n);
		Label(profiles, "STATUS 1 MISSION");
		Child(Child(profiles, "REWARD"), "Image", typeof(Image));
		Label(profiles, "STATUS 2 MISSION");
		GameObject second = Child(profiles, "REWARDSECOND");
		Child(second, "Image", typeof(Image));
		Label(second, "Ammount");
	}
}
