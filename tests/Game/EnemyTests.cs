using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The mission's enemies and loot from the start program's lobby (SOLO GAME): walking on brings the spawner groups' enemies, which show on the radar, hunt the player and hurt it; a killed enemy gives points and drops loot the player picks up with F, the server's answer shows in the pickup notice; the exit's boss hunts a player who walks into its arena, raises its crystals and falls to a strong weapon.
[Collection("Launchie")]
public class EnemyTests : GameTest
{
	public override void Dispose()
	{
		Engine.Reset();
		base.Dispose();
	}

	[Fact]
	public void EnemiesSpawnAheadOfThePlayerShowOnTheRadarHuntItAndHurtIt()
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
		Assert.Contains(GUI.Drawn, d => d.Kind == "texture" && d.Text == "BlipEnemy");
		float start = Vector3.Distance(hunter.transform.position, hero.transform.position), full = health.CurHealth;
		for (int i = 0; i < 600 && health.CurHealth == full; i++)
			Frames(1);
		Assert.True(Vector3.Distance(hunter.transform.position, hero.transform.position) < start - 1, "the hunter stayed at " + start);
		Assert.True(health.CurHealth < full);
	}

	[Fact]
	public void AKilledEnemyGivesPointsAndItsDropIsPickedUpWithTheServersAnswer()
	{
		GameObject hero = Play();
		// Walking on, the hunters fall to the player's shots until one drops an item.
		Input.SetKey(KeyCode.W, true);
		for (int i = 0; i < 6000 && !Object.FindObjectOfType<PickUp>(); i++, Frames(1))
			Shoot(hero);
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.Mouse0, false);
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

	[Fact]
	public void TheExitBringsTheBossWhichHuntsThePlayerRaisesItsCrystalsAndFallsToAStrongWeapon()
	{
		GameObject hero = Play("5");
		// Walking into the exit's sphere closes the arena and brings the boss; the player walks on through the arena, past the end portal (the miners left in their shields, it lets no one out) and the boss's spawn, as a user does; the enemies that hunt it on the way fall to its shots.
		Transform spawn = Object.FindObjectOfType<Exit>().BossesSpawners[0].transform;
		Input.SetKey(KeyCode.W, true);
		EnemyController boss = null;
		for (int i = 0; i < 6000 && (!boss || hero.transform.position.z < spawn.position.z + 2); i++, Frames(1))
		{
			Shoot(hero);
			boss = boss ?? Object.FindObjectsOfType<EnemyController>().FirstOrDefault(e => e.enemyType == EnemyController.EnemyType.Boss);
		}
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.Mouse0, false);
		Assert.NotNull(boss);
		Assert.Equal("Defeat the Boss to finish the Dungeon", EventsController.Events.MainEventText.text);
		// It comes across the arena at the player and hurts it, then raises its crystals (the player holds its fire: a shot at a hunter by the boss hits the boss, which may fall before its special; a player who dies respawns where it stood).
		Health health = hero.GetComponent<Health>();
		float full = health.CurHealth;
		for (int i = 0; i < 300 && health.CurHealth >= full; i++)
			Frames(1);
		Assert.True(health.CurHealth < full, "the boss stayed at " + Vector3.Distance(boss.transform.position, hero.transform.position) + " from the player");
		for (int i = 0; i < 12000 && !GameObject.Find("Boss_Ground_Crystals(Clone)"); i++)
			Frames(1);
		Assert.True(GameObject.Find("Boss_Ground_Crystals(Clone)"), "no crystals; the boss kept " + boss.CurHealth);
		Assert.Equal(hero.transform, boss.MyTarget);
		Animator[] crystals = GameObject.Find("Boss_Ground_Crystals(Clone)").GetComponentsInChildren<Animator>();
		Assert.All(crystals, c => Assert.True(c.GetBool("EnableParts")));
		// Each crystal raised counts among the exit's summonings (the boss may have raised a set before).
		Assert.All(crystals, c => Assert.Contains(c.gameObject, Exit.MyExit.Summonings));
		// The strong Blaster aimed at it kills it, a shot a second (the button let go now and then, as a player who died meanwhile must press it again).
		for (int i = 0; i < 12000 && boss.CurHealth > 0; i++, Frames(1))
		{
			Aim(boss.transform.position);
			Input.SetKey(KeyCode.Mouse0, i % 120 != 0);
		}
		Input.SetKey(KeyCode.Mouse0, false);
		Assert.True(boss.CurHealth <= 0, "the boss kept " + boss.CurHealth);
		// Its crystals go up in bursts, and five seconds on the run's results show.
		Frames(360);
		Assert.True(PointSystem.Points.FinalUIDungeon.activeInHierarchy);
	}

	// The mission with its menu closed (the camera flies back to the player, who can aim), the left hand holding a strong Blaster (primary 3000) the server lists, worn from the lobby's PROFILE.
	private GameObject Play(string exitEvent = null)
	{
		Inventory inv = Lobby(("RefreshItems", Item("3001", "Blaster", "Weapon", "30100").Replace("\"item_primary\":\"10\"", "\"item_primary\":\"3000\"")));
		Scenes.Find("PROFILE").GetComponent<Button>().Press();
		Frames(40);
		EventSystem.Click(Scenes.Find("WeaponL"));
		Frames(1);
		EventSystem.Click(inv.AllButtons[1][0][0]);
		Scenes.Find("EQUIP").GetComponent<Button>().Press();
		Reply("UpdateProfile", "[{" + string.Join(",", new[] { "id", "name", "head", "body", "rhand", "lhand", "ohand1", "ohand2", "ohand3", "ohand4" }.Select((key, i) => "\"profile_" + key + "\":\"" + player.chara.EquipedProfileUIDs[0][i] + "\""))
			+ ",\"profile_effects\":\"300,300,300,300,300,300\"}]");
		Scenes.Find("BACK").GetComponent<Button>().Press();
		// The play map asks for the player and then the maps.
		Scenes.Find("PLAY").GetComponent<Button>().Press();
		Reply("RefreshPlayer", "[{\"user_guildrole\":\"Member\",\"guild_points\":\"0\",\"guild_name\":\"null\",\"user_experience\":\"120\",\"user_level\":\"5\",\"user_seasonthesis\":\"1\",\"user_alltimethesis\":\"1\",\"xp_to_next_level\":\"1000\"}]");
		Reply("GetMaps", "[]");
		GameObject hero = Mission(exitEvent);
		Scenes.Find("CLOSE").GetComponent<Button>().Press();
		Frames(60);
		return hero;
	}

	// Aims the mouse at the nearest enemy but the boss within its reach and holds the left button while there is one (the player turns to where the mouse points on the ground, and its shots fly there).
	private static void Shoot(GameObject hero)
	{
		Vector3 at = hero.transform.position;
		GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").Where(e => !e.GetComponent<BossSpecials>() && Vector3.Distance(e.transform.position, at) < 15).OrderBy(e => Vector3.Distance(e.transform.position, at)).FirstOrDefault();
		if (enemy && Camera.main)
			Aim(new Vector3(enemy.transform.position.x, at.y, enemy.transform.position.z));
		Input.SetKey(KeyCode.Mouse0, enemy && Camera.main);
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
