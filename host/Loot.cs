// The loot of a mission: the pickups a killed enemy drops (an item rolled from the server's list, the elite's better one, the health and energy crystals), the pickup notice of the kept data object and the results window's list of the items picked up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// On the kept data object: the server's item list decides the drops, and each item the server gives shows a notice; a legendary pickup reports its achievement to the achievement list, which the scene may already hold.
	static void PickUpNotice(GameObject data)
	{
		Unset.Add("PickUpWindow.ParentPickUp");
		if (!data.GetComponent<AchievementList>())
			data.AddComponent<AchievementList>();
		data.GetComponent<SocketManagerV2>().DatabasePickUpSystem = true;
		data.AddComponent<PickUpWindow>().PickUpPrefab = Prefab("host/PickUpNotice", go =>
		{
			Label(go, "Text");
			Child(Child(Child(Child(go, "React (1)"), "React_Button"), "Image"), "ImageIcon", typeof(Image));
		}, typeof(RectTransform));
	}

	static void Loot()
	{
		Prefab("PickUp", go => Drop(go, false), typeof(SphereCollider), typeof(ParticleSystem), typeof(PickUp));
		Prefab("PickUpElite", go => Drop(go, true), typeof(SphereCollider), typeof(ParticleSystem), typeof(PickUp));
		Prefab("PowerCrystal_Health", go => Crystal(go, CollectItem.KindOfCollectItem.HealthCrystal), typeof(SphereCollider), typeof(CollectItem));
		Prefab("PowerCrystal_Energy", go => Crystal(go, CollectItem.KindOfCollectItem.EnergyCrystal), typeof(SphereCollider), typeof(CollectItem));
		PointSystem points = roots.Find(r => r.name == "_PointSystem").GetComponent<PointSystem>();
		if (!points.FinalUIDungeon)
		{
			GameObject results = Child(roots.Find(r => r.name == "Canvas"), "FinalResults");
			results.SetActive(false);
			points.FinalUIDungeon = Child(results, "FinalUIDungeon");
		}
		Child(Child(Child(points.FinalUIDungeon, "ResultiitemssWindow"), "Craftedbuttons"), "Items_INV_Parent", typeof(ToggleGroup));
		points.Reward = Prefab("host/Reward", ItemButton, typeof(Toggle));
		// The action prompt a player in reach of a drop sees (one for the level: the dungeon's parts may have brought it).
		if (!roots.Exists(r => r.name == "_UI_Elements"))
		{
			UI_Elements elements = Root("_UI_Elements", typeof(UI_Elements)).GetComponent<UI_Elements>();
			elements.ReactUI = Child(elements.gameObject, "React");
			Label(elements.ReactUI, "Text");
		}
	}

	// A drop in reach of the action key: its glow takes the rarity's colour, an icon shows the item's kind (weapon, head, body, off-hand, gem).
	static void Drop(GameObject go, bool elite)
	{
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.transform.localScale = Vector3.one * 3;
		PickUp drop = go.GetComponent<PickUp>();
		drop.isElitePickUp = elite;
		drop.EffectsParent = go.GetComponent<ParticleSystem>();
		drop.EffectsChild = Child(go, "Glow", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		drop.RarityColours = new[] { Color.white, Color.green, Color.blue, Color.yellow };
		drop.ItemsTypeIcon = new GameObject[5];
		string[] kinds = { "Weapon", "Head", "Body", "OffHand", "Gem" };
		for (int i = 0; i < 5; i++)
		{
			drop.ItemsTypeIcon[i] = Child(go, kinds[i] + "Icon");
			drop.ItemsTypeIcon[i].SetActive(false);
		}
	}

	// A crystal that gives back a quarter of the health or energy.
	static void Crystal(GameObject go, CollectItem.KindOfCollectItem kind)
	{
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<CollectItem>().KindOfCollectItem_Selected = kind;
		go.GetComponent<CollectItem>().value = 25;
	}
}
