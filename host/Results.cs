// The mission's results window (PointSystem.FinalUIDungeon, the item list of which Loot.cs builds): the materials gained, an icon and amount for each of the craft materials (host/Resources/XMLData/CraftMaterials.xml), and the names of the room's players, which the scores fill in rank order.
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
		GameObject names = Child(Child(Child(results, "Infos"), "MenuProfiles"), "NAMES");
		for (int i = 1; i <= 4; i++)
			Label(names, "PLAYER (" + i + ")");
	}
}
