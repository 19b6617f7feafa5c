/*
 * Each test builds its own bodies, enemies and damagers, applies damage directly through
 * GetDamaged, by SendMessage, or by stepping frames so physics contact does it, and then checks
 * the remaining CurHealth, the tags and what a Hitter was sent. Body and Enemy fix the defense and
 * resistance values that the expected numbers depend on. Room puts Photon into a one-player
 * offline room for the tests that read a difficulty.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// Combat: Health taking hits and dying, DealsDamage on contact, EnemyController's blows (with its special ability) and kills, AreaDamage's blast (the player's shots are in PlayerTests).
[Collection("Launchie")]
public class CombatTests : GameTest
{
	public CombatTests()
	{
		// Server() runs before every test, because xUnit creates a new instance of the class for
		// each test.
		Server();
	}

	// What a hitter is told: damage dealt and kill points.
	private class Hitter : MonoBehaviour
	{
		/// <summary>
		/// The entries arrive in order. The private receivers are never called from the test code,
		/// so each entry comes from a message sent to the hitter's GameObject.
		/// </summary>
		public readonly List<string> Told = new List<string>();
		void GiveDam(int damage) => Told.Add("dam " + damage);
		void GivePoint(int points) => Told.Add("point " + points);
	}

	// A body with 100 health, defense 2 and half fire resistance.
	private static Health Body(string tag = "Enemy", float x = 0)
	{
		// The SphereCollider lets shots and blasts reach the body through physics. The tag decides
		// whether a damager treats it as an enemy or as a player, which the IgnoreEnemy and blast
		// cases rely on.
		GameObject go = new GameObject("Body", typeof(SphereCollider), typeof(PhotonView)) { tag = tag };
		go.transform.position = new Vector3(x, 0, 0);
		// These stats produce the expected numbers below: defense 2 halves every hit, and a fire
		// resistance of 0.5 halves a fire hit again.
		return Make<Health>(null, h => (h.MaxHealth, h.CurHealth, h.Defense, h.FireResistance) = (100, 100, 2, 0.5f), go);
	}

	/// <summary>
	/// Worked through Body's stats: Normal 41 / 2 = 20.5 is cut to 20 and leaves 80. Fire 40 / 2 =
	/// 20 is halved to 10 and leaves 90. Ice 1 / 2 = 0.5 is raised to the minimum of 1 and leaves
	/// 99.
	/// </summary>
	[Theory]
	[InlineData(DealsDamage.AttackTypesElement.Normal, 41, 80)]
	[InlineData(DealsDamage.AttackTypesElement.Fire, 40, 90)]
	[InlineData(DealsDamage.AttackTypesElement.Ice, 1, 99)]
	public void AHitIsCutByDefenseAndResistanceToWholePointsOfAtLeastOne(DealsDamage.AttackTypesElement element, float damage, float left)
	{
		Health body = Body();
		body.GetDamaged(damage, false, null, element);
		Assert.Equal(left, body.CurHealth);
	}

	[Fact]
	public void AKillingHitTellsTheHitterWhatWasLeftAndMarksTheBodyDead()
	{
		Health body = Body();
		Hitter droid = Make<Hitter>("Droid");
		// The hitter is tagged Droid rather than Player.
		droid.tag = "Droid";
		// 140 becomes 70 after defense and leaves 30. The 400 hit would be 200, but the hitter is
		// told only the 30 that remained, and health stops at 0.
		body.GetDamaged(140, false, droid.gameObject);
		body.GetDamaged(400, false, droid.gameObject);
		Assert.Equal(new[] { "dam 70", "dam 30" }, droid.Told);
		Assert.Equal((0f, "Dead"), (body.CurHealth, body.tag));
	}

	/// <summary>
	/// A solid shot (collision true) and a trigger shot both deal 40 / 2 = 20 once and leave 80,
	/// even though the overlap lasts ten frames. IgnoreEnemy on an Enemy-tagged body leaves it at
	/// 100.
	/// </summary>
	[Theory]
	[InlineData(false, false, 80)]
	[InlineData(true, false, 80)]
	[InlineData(false, true, 100)]
	public void AShotHurtsWhatItReachesOnceUnlessItIgnoresItsKind(bool collision, bool ignoreEnemy, float left)
	{
		Health body = Body();
		// Unity reports contacts only when one collider of the pair has a Rigidbody, so the shot
		// carries one.
		GameObject bullet = new GameObject("Shot", typeof(SphereCollider), typeof(Rigidbody));
		bullet.GetComponent<Collider>().isTrigger = !collision;
		// The default sphere radius is 0.5. At x = -3 the centres are 3 apart, so the spheres
		// cannot touch during these five frames.
		bullet.transform.position = new Vector3(-3, 0, 0);
		Make<DealsDamage>(null, d => (d.Damage, d.collisionDamage, d.IgnoreEnemy) = (40, collision, ignoreEnemy), bullet);
		Frames(5);
		Assert.Equal(100, body.CurHealth);
		// At -0.8 the centres are closer than the summed radii of 1, so the shot now overlaps the
		// body.
		bullet.transform.position = new Vector3(-0.8f, 0, 0);
		Frames(10);
		Assert.Equal(left, body.CurHealth);
	}

	[Fact]
	public void ARepeatingDamagerHurtsEachTickWhileTheBodyStaysInside()
	{
		Health body = Body();
		// The fire has no Rigidbody, so the body gets one for trigger events to happen at all.
		body.gameObject.AddComponent<Rigidbody>();
		DealsDamage fire = Make<DealsDamage>("Fire", d => (d.Damage, d.AttackTypeStyle, d.DamageRepeatDelay, d.DamageRepeatTime) = (20, DealsDamage.AttackTypesStyle.Repeat, 0.5f, 1), new GameObject("Fire", typeof(SphereCollider)));
		fire.GetComponent<Collider>().isTrigger = true;
		// The fire sits at the origin. After 100 frames the body has lost 20 in total. Moving it 3
		// units away puts it outside the fire's sphere, so 120 more frames must change nothing.
		Frames(100);
		Assert.Equal(80, body.CurHealth);
		body.transform.position = new Vector3(3, 0, 0);
		Frames(120);
		Assert.Equal(80, body.CurHealth);
	}

	// An enemy with 100 health and defense 1.
	private static EnemyController Enemy(EnemyController.EnemyType type = EnemyController.EnemyType.Heavy)
	{
		// Defense 1 leaves damage unchanged, so 60 leaves 40 and 100 kills. Damage 30 is the blow
		// strength the blow test uses.
		return Make<EnemyController>("Enemy", e => (e.MaxHealth, e.CurHealth, e.Defense, e.enemyType, e.Damage) = (100, 100, 1, type, 30), new GameObject("Enemy", typeof(PhotonView), typeof(SphereCollider)) { tag = "Enemy" });
	}

	/// <summary>
	/// Only the killing hit sends points: a Heavy enemy gives 3 to a Player-tagged killer, and the
	/// 60 hit sends nothing.
	/// </summary>
	[Theory]
	[InlineData(60, 40, new string[0])]
	[InlineData(100, 0, new[] { "point 3" })]
	public void AnEnemyLosesHealthAndItsKillerGetsItsTypesPoints(float damage, float left, string[] points)
	{
		EnemyController enemy = Enemy();
		Hitter hero = Make<Hitter>("Hero");
		hero.tag = "Player";
		enemy.GetDamaged(damage, hero.gameObject);
		Assert.Equal(left, enemy.CurHealth);
		Assert.Equal(points, hero.Told);
	}

	// A solo room of the given difficulty.
	private static void Room(string difficulty)
	{
		// Offline mode lets CreateRoom run without a server. The Diff room property carries the
		// difficulty as a string.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("Room", new RoomOptions { maxPlayers = 1, customRoomProperties = new Hashtable { { "Diff", difficulty } } }, null);
	}

	[Fact]
	public void AnEnemysBlowHitsThePlayerInFrontWhoBleedsUntilItStops()
	{
		// Targets is created and one frame runs before the enemy exists. The hero stands in front
		// on +z and the second player behind on -z. The hero's PlayerScript is attached but
		// disabled.
		Room("1");
		Make<RandomTarget>("Targets");
		Frames(1);
		EnemyController enemy = Enemy();
		enemy.gameObject.AddComponent<EnemySpecialAbility>().value = 2;
		enemy.GetComponent<EnemySpecialAbility>().SpecialEnemyAbility = EnemySpecialAbility.SpecialEnemyAbilities.Bleed;
		enemy.GetComponent<EnemySpecialAbility>().difficultValue = new float[] { 100, 100, 100 };
		Health hero = Body("Player"), behind = Body("Player");
		(hero.transform.position, behind.transform.position) = (new Vector3(0, 0, 2), new Vector3(0, 0, -2));
		hero.gameObject.AddComponent<PlayerScript>().enabled = false;
		// The blow of 30 is halved by the hero's defense of 2, giving 15 and leaving 85. The body
		// behind stays at 100, so only the side in front is struck.
		enemy.SendMessage("MadeDamage");
		Assert.Equal((85f, 100f), (hero.CurHealth, behind.CurHealth));
		// With these special-ability settings the hero gets a Bleeding component dealing 12.
		Assert.Equal(12, hero.GetComponent<Bleeding>().damage);
		Frames(90);
		// 90 frames of bleeding take 6 more, down to 79. The Bleeding component then removes
		// itself, and health must hold still from that point.
		Assert.Equal(79, hero.CurHealth);
		Frames(120);
		float left = hero.CurHealth;
		Assert.Null(hero.GetComponent<Bleeding>());
		Frames(120);
		Assert.Equal(left, hero.CurHealth);
	}

	[Fact]
	public void ABlastHurtsTheEnemiesInItsRangeButNotThePlayers()
	{
		// The blast is at the origin. The enemy 1 away loses 40 / 2 = 20. The enemy 5 away is
		// outside its range, and the Player-tagged body 1 away is spared.
		Health near = Body("Enemy", 1), far = Body("Enemy", 5), ally = Body("Player", -1);
		AreaDamage blast = new GameObject("Blast").AddComponent<AreaDamage>();
		blast.AssignDamage(40);
		// The caster is given by message after AssignDamage. The assertions follow at once,
		// without stepping a frame.
		blast.SendMessage("AssignPlayer", new GameObject("Caster"));
		Assert.Equal(new[] { 80f, 100f, 100f }, new[] { near.CurHealth, far.CurHealth, ally.CurHealth });
	}

	[Fact]
	public void AShieldPillarRisesWithHealthForTheLevelAndDifficultyAndFallsWhenDestroyed()
	{
		Room("2");
		player.DifficultyMods.AddRange(new[] { 1f, 2f, 3f });
		Make<EnemiesStatsController>("EnemiesStats", e => e.LevelId = 2);
		Make<LootV2>("Loot", l => l.BaseHealth = 100);
		Resources.Register("ExplosionMagma", new GameObject("ExplosionMagma"));
		GameObject crystal = new GameObject("Crystal");
		// The crystal starts inactive, so finding it active afterwards shows the pillar switched
		// it on.
		crystal.SetActive(false);
		ShieldPillar pillar = Make<ShieldPillar>(null, p => (p.LineRedererSource, p.Crystal) = (new GameObject("Source"), crystal),
			new GameObject("Pillar", typeof(PhotonView), typeof(LineRenderer), typeof(MeshRenderer), typeof(Health)));
		Health health = pillar.GetComponent<Health>();
		pillar.SetRendererPositions(new Vector3(0, 0, 5));
		// The bounds are 2 * (1.6 * 4 + 100) = 212.8 and 2 * (1.6 * 25 + 100) = 280, so the rolled
		// health for level 2 on difficulty 2 must fall between them.
		Assert.InRange(health.MaxHealth, 2 * (1.6f * 4 + 100), 2 * (1.6f * 25 + 100));
		Assert.Equal((health.MaxHealth, "Enemy", true), (health.CurHealth, pillar.tag, crystal.activeSelf));
		// A hit far beyond the pillar's health destroys it, after which the pillar and its crystal
		// are both inactive.
		health.GetDamaged(10000);
		Assert.False(pillar.gameObject.activeSelf || crystal.activeSelf);
	}
}
