using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The player in a mission from the start program's lobby (SOLO GAME), driven by keys and buttons: once the mission menu is closed it shoots with both weapons, dashes and uses its armour's special; it places its off-hand Turret, which fires at an enemy in range; worn in the lobby, the Shield guards it for a while and the placed Regenerator heals it; it dies and respawns.
[Collection("Launchie")]
public class PlayerTests : GameTest
{
	private readonly List<string> exceptions = new List<string>();

	public PlayerTests()
	{
		Engine.Logged += Log;
	}

	public override void Dispose()
	{
		Engine.Logged -= Log;
		Engine.Reset();
		base.Dispose();
	}

	private void Log(string text, LogType type)
	{
		if (type == LogType.Exception)
			exceptions.Add(text);
	}

	// The mission with its menu closed (the camera flies back to the player), after the lobby's profile window has put the given off-hand items (slot, id, name, base id) into their slots.
	private PlayerScript Play(params (string slot, string id, string name, string baseId)[] gear)
	{
		Inventory inv = Lobby(gear.Select(g => ("RefreshItems", Item(g.id, g.name, "OffHandItem", g.baseId))).ToArray());
		if (gear.Length > 0)
		{
			Scenes.Find("PROFILE").GetComponent<Button>().Press();
			Frames(40);
			foreach (var item in gear)
			{
				EventSystem.Click(Scenes.Find(item.slot));
				Frames(1);
				EventSystem.Click(inv.AllButtons[3][0][inv.ItemsUniqueIds[3][0].IndexOf(item.id)]);
				Scenes.Find("EQUIP").GetComponent<Button>().Press();
				// The server answers with the worn profile as it saved it.
				Reply("UpdateProfile", "[{" + string.Join(",", new[] { "id", "name", "head", "body", "rhand", "lhand", "ohand1", "ohand2", "ohand3", "ohand4" }.Select((key, i) => "\"profile_" + key + "\":\"" + player.chara.EquipedProfileUIDs[0][i] + "\""))
					+ ",\"profile_effects\":\"300,300,300,300,300,300\"}]");
			}
			Scenes.Find("BACK").GetComponent<Button>().Press();
			Scenes.Find("PLAY").GetComponent<Button>().Press();
			Frames(2);
			// The lobby's figure wears them and nothing throws.
			Assert.Empty(exceptions);
		}
		GameObject hero = Mission();
		Assert.Null(Camera.main);
		Scenes.Find("CLOSE").GetComponent<Button>().Press();
		Frames(60);
		Assert.NotNull(Camera.main);
		return hero.GetComponent<PlayerScript>();
	}

	// A plain enemy as the game's scripts find one (its tag and Health), since the enemy prefabs are not part of this branch.
	private static Health Enemy(Vector3 position)
	{
		GameObject go = new GameObject("Enemy", typeof(BoxCollider), typeof(PhotonView)) { tag = "Enemy" };
		go.GetComponent<BoxCollider>().size = new Vector3(4, 4, 1);
		go.transform.position = position;
		return Make<Health>(null, h => (h.MaxHealth, h.CurHealth) = (100, 100), go);
	}

	[Fact]
	public void ThePlayerShootsWithBothButtonsDashesAndTurnsInvisibleWithItsArmour()
	{
		PlayerScript hero = Play();
		Health enemy = Enemy(hero.transform.position + hero.transform.forward * 6);
		Aim(enemy.transform.position);
		// Each button fires its weapon at once, once a second (the Blaster's rate), which costs its 5 energy, and the shot hits the enemy ahead, where the mouse points.
		Assert.Equal((1.0, 1.0), (hero.ShootingDelaySpeedLeft, hero.ShootingDelaySpeedRight));
		foreach (KeyCode button in new[] { KeyCode.Mouse0, KeyCode.Mouse1 })
		{
			float full = hero.CurEnergy, low = full, health = enemy.CurHealth;
			Input.SetKey(button, true);
			for (int i = 0; i < 10; i++, Frames(1))
				low = System.Math.Min(low, hero.CurEnergy);
			Input.SetKey(button, false);
			Frames(50);
			Assert.Equal(full - 5, low);
			Assert.True(enemy.CurHealth < health, "enemy health " + enemy.CurHealth);
		}

		EnergyBar dash = PlayerUI.TheLocalUi.transform.Find("DashBar").GetComponent<EnergyBar>();
		Input.SetKey(KeyCode.W, true);
		Frames(10);
		Press(KeyCode.LeftShift, 40);
		Input.SetKey(KeyCode.W, false);
		Assert.True(dash.valueCurrent < dash.valueMax, "dash bar " + dash.valueCurrent);
		Frames(90);
		Assert.Equal(dash.valueMax, dash.valueCurrent);

		Press(KeyCode.Alpha5);
		Assert.Equal("Invisible", hero.tag);
		Frames(330);
		Assert.Equal("Player", hero.tag);
		EnergyBar special = GameObject.Find("ITEM 5").GetComponent<EnergyBar>();
		Assert.True(special.valueCurrent < special.valueMax, "special bar " + special.valueCurrent);
	}

	[Fact]
	public void KeyOnePlacesTheTurretWithAClickAndItFiresAtAnEnemyInRange()
	{
		PlayerScript hero = Play();
		Press(KeyCode.Alpha2);
		Assert.False(hero.NoShootPlaceMode);
		Press(KeyCode.Alpha1);
		Assert.True(hero.NoShootPlaceMode);
		Assert.True(DungeonStats.DunStats.PlaceWindowPc.activeInHierarchy);
		Press(KeyCode.Mouse0);
		AreaMultiRocketLaucnher turret = Object.FindObjectOfType<AreaMultiRocketLaucnher>();
		Assert.Equal((false, "Player"), (hero.NoShootPlaceMode, turret.tag));
		Assert.Equal(hero.PlaceEquipObj.transform.position, turret.transform.position);

		float energy = turret.CurEnegy;
		Frames(120);
		Assert.Equal(energy, turret.CurEnegy);
		Enemy(turret.transform.position + new Vector3(0, 0, -8));
		Frames(100);
		Assert.True(turret.CurEnegy < energy, "turret energy " + turret.CurEnegy);
		Assert.NotNull(Object.FindObjectOfType<LobMissile>());
	}

	// The pointer on the HUD's first slot shows the worn Turret's buff and cooldown in the tooltip panel, an empty slot's header says so, and off the slots the panel hides.
	[Fact]
	public void TheHudsSlotsTellWhatTheyHoldWhileThePointerIsOnThem()
	{
		Play();
		Transform panel = PlayerUI.TheLocalUi.transform.Find("DescHolder");
		EventSystem.PointerOver(Scenes.Find("ITEM 2"));
		Assert.Equal("Nothing equiped", panel.Find("Header").GetComponent<Text>().text);
		EventSystem.PointerOver(Scenes.Find("ITEM 1"));
		Assert.True(panel.gameObject.activeInHierarchy);
		Assert.Equal(("Turret", "Buff : 10", "Cooldown : 60 secs"), (panel.Find("Header").GetComponent<Text>().text, panel.Find("Description2").GetComponent<Text>().text, panel.Find("Description3").GetComponent<Text>().text));
		EventSystem.PointerOver(null);
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void KeyTwoShieldsThePlayerForAWhileAndKeyThreePlacesARegeneratorThatHealsIt()
	{
		PlayerScript hero = Play(("Offhand2", "1006", "Shield", "40201"), ("Offhand3", "1007", "Regenerator", "40300"));
		Health health = hero.GetComponent<Health>();
		Transform icons = GameObject.Find("BoostsHolder").transform;
		// The common Shield takes a quarter of the player's defence off its penalty for 10 seconds, its icon shown meanwhile.
		Press(KeyCode.Alpha2);
		Assert.Equal((-health.Defense / 4, 1), (health.DefensePenalty, icons.childCount));
		Frames(600);
		Assert.Equal((0f, 0), (health.DefensePenalty, icons.childCount));

		health.CurHealth = health.MaxHealth - 30;
		Press(KeyCode.Alpha3);
		Assert.True(hero.NoShootPlaceMode);
		Press(KeyCode.Mouse0);
		Regenerator regenerator = Object.FindObjectOfType<Regenerator>();
		Assert.Equal(hero.PlaceEquipObj.transform.position, regenerator.transform.position);
		// Once unfolded (a second), it heals 10 (the item's primary) out of its 5 energy in one go, beside the player's own slow regeneration, then goes.
		var heals = new List<float>();
		for (int i = 0; i < 180; i++)
		{
			float before = health.CurHealth;
			Frames(1);
			if (health.CurHealth - before > 5)
				heals.Add(health.CurHealth - before);
		}
		Assert.Equal(new[] { 10f }, heals);
		Assert.Null(Object.FindObjectOfType<Regenerator>());
	}

	[Fact]
	public void ThePlayerWhoLosesAllHealthOrFallsBelowTheFloorSeesTheDeathScreenAndRespawns()
	{
		PlayerScript hero = Play();
		GameObject panel = DungeonStats.DunStats.MyDeathPanel;
		Health health = hero.GetComponent<Health>();
		health.GetDamaged(1000, false, Enemy(hero.transform.position + hero.transform.forward * 2).gameObject);
		Frames(2);
		Assert.Equal(("Dead", true), (hero.tag, panel.activeSelf));
		Frames(330);
		Assert.Equal((false, health.MaxHealth), (panel.activeSelf, health.CurHealth));
		Frames(300);
		Assert.Equal("Player", hero.tag);

		// A player who walks off the floor's side falls below the game's fall line.
		Input.SetKey(KeyCode.D, true);
		for (int i = 0; i < 600 && hero.tag != "Dead"; i++)
			Frames(1);
		Input.SetKey(KeyCode.D, false);
		Assert.Equal(("Dead", true), (hero.tag, panel.activeSelf));
		Assert.True(hero.transform.position.y < -15, "died at " + hero.transform.position);
		Frames(330);
		Assert.False(panel.activeSelf);
		Assert.True(hero.transform.position.y > -15, "respawned at " + hero.transform.position);
		// It respawns on a floor and stays alive there.
		Frames(300);
		Assert.Equal(("Player", false), (hero.tag, panel.activeSelf));
	}
}
