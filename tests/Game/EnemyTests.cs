using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The mission's enemies and loot from the start program's lobby (SOLO GAME): walking on brings the spawner groups' enemies, which hunt the player and hurt it; a killed enemy gives points and drops loot the player picks up with F, the server's answer shows in the pickup notice.
[Collection("Launchie")]
public class EnemyTests : GameTest
{
	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	[Fact]
	public void EnemiesSpawnAheadOfThePlayerHuntItAndHurtIt()
	{
		GameObject hero = Mission();
		Health health = hero.GetComponent<Health>();
		Assert.Empty(Object.FindObjectsOfType<EnemyController>());
		Input.SetKey(KeyCode.W, true);
		EnemyController hunter = null;
		for (int i = 0; i < 2000 && !hunter; i++, Frames(1))
			hunter = Object.FindObjectsOfType<EnemyController>().FirstOrDefault(e => e.MyTarget == hero.transform);
		Input.SetKey(KeyCode.W, false);
		Assert.NotNull(hunter);
		float start = Vector3.Distance(hunter.transform.position, hero.transform.position), full = health.CurHealth;
		for (int i = 0; i < 600 && health.CurHealth == full; i++)
			Frames(1);
		Assert.True(Vector3.Distance(hunter.transform.position, hero.transform.position) < start - 1, "the hunter stayed at " + start);
		Assert.True(health.CurHealth < full);
	}

	[Fact]
	public void AKilledEnemyGivesPointsAndItsDropIsPickedUpWithTheServersAnswer()
	{
		GameObject hero = Mission();
		// Walking on, the hunters fall to the player's shots until one drops an item.
		Input.SetKey(KeyCode.W, true);
		for (int i = 0; i < 6000 && !Object.FindObjectOfType<PickUp>(); i++, Frames(1))
			Shoot(hero);
		Input.SetKey(KeyCode.W, false);
		// A light enemy is worth 2 points to the killer, shown in its row of the score board (Tab).
		Press(KeyCode.Tab);
		Assert.True(int.Parse(GameObject.Find("User1").transform.Find("points").GetComponent<Text>().text) >= (int)EnemyController.EnemyType.Light);
		Press(KeyCode.Tab);
		PickUp drop = Object.FindObjectOfType<PickUp>();
		Frames(1);
		Assert.Contains(drop.ItemName, new[] { "Helmet", "Vest", "Blaster", "Turret", "Shield", "Regenerator" });

		WalkTo(hero, drop.transform.position);
		Input.SetKey(KeyCode.F, true);
		Frames(1);
		Input.SetKey(KeyCode.F, false);
		for (int i = 0; i < 30 && !Requests().Last().Contains("PickItem"); i++)
			Frames(1);
		// The drop asks for its item (another drop in reach may ask first: the client sends one request at a time).
		JSONObject asked = new JSONObject(Requests().Last());
		Assert.Equal(("PickItem", "76561197960265729", "1234"), (asked[0].str, asked[1].str, asked[2].str));
		Assert.Contains(Object.FindObjectsOfType<PickUp>(), d => d.ItemName == asked[3].str && d.RarityId.ToString() == asked[4].str);
		Reply("PickItem", "[" + Item("2001", "Turret", "OffHandItem", "40100", "Rare") + "]");
		Frames(2);
		Assert.Contains("2001", player.Inv_Items.Item_Unigue_ID);
		Assert.Equal("Turret", Scenes.Find("Canvas").transform.Find("PickUpNotice(Clone)/Text").GetComponent<Text>().text);
		Assert.Equal("Turret", PointSystem.Points.FinalUIDungeon.transform.Find("ResultiitemssWindow/Craftedbuttons/Items_INV_Parent/0/Name").GetComponent<Text>().text);
	}

	// Every enemy but the boss that hunts the player falls to its shot (the player is the hitter, as its bullets make it).
	private static void Shoot(GameObject hero)
	{
		foreach (EnemyController enemy in Object.FindObjectsOfType<EnemyController>())
			if (enemy.MyTarget && !enemy.isDead && enemy.enemyType != EnemyController.EnemyType.Boss)
				enemy.GetDamaged(enemy.CurHealth * 10, hero);
	}

	// Walks the player with the keys until it stands by the point.
	private static void WalkTo(GameObject hero, Vector3 point)
	{
		for (int i = 0; i < 600 && Vector3.Distance(new Vector3(point.x, 0, point.z), new Vector3(hero.transform.position.x, 0, hero.transform.position.z)) > 0.5f; i++)
		{
			Vector3 way = point - hero.transform.position;
			Input.SetKey(KeyCode.D, way.x > 0.3f);
			Input.SetKey(KeyCode.A, way.x < -0.3f);
			Input.SetKey(KeyCode.W, way.z > 0.3f);
			Input.SetKey(KeyCode.S, way.z < -0.3f);
			Frames(1);
		}
		foreach (KeyCode key in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D })
			Input.SetKey(key, false);
	}
}
