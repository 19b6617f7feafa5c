// The mission's enemies: the spawner groups of the dungeon's corridors and rooms, the enemy prefabs the spawner loads by element and kind (Fire/Light, Fire/Heavy, Fire/Flying) and the boss the exit brings, with the bars and targeting the scripts find in the level.
using UnityEngine;

public static partial class Scenes
{
	// The serialized references the enemies, their bars and the boss's crystals leave empty: an enemy's target, floor and part are found at run time, its bars come from the level's bar holder, the big bar follows whom the player hits, the crystals are their own children.
	static readonly string[] EnemyUnset = { "EnemyController.MyTarget", "EnemyController.HittingFloor", "EnemyController.PartOfDungeonEnemyIn", "EnemyController.SpawnEffect", "EnemyController.ParticleDeath", "EnemyController.UIBar", "EnemyController.SecondUIBar", "RobotEnemyAi.MyTarget", "RobotEnemyAi.HolderBigBar", "DroneAi.HolderBigBar", "DroneAi.HittingFloor", "DroneAi.HttingObejct", "Health.UIBar", "Health.SecUIBar", "Health.DeathEffect", "Health.HitParticle", "Health.HitObj", "Health.HitImage", "EnableGroundCrystals.ParentObj", "BIGBARSET.Target", "BIGBARSET.HealthBarMain", "BIGBARSET.EnergyBarMain", "FlaotingPoints.PointPrefab" };

	// The canvas's holder of the health bars of the enemies and the placed gear (a Turret's energy), and the bar they take.
	static void HealthBars(GameObject canvas)
	{
		Child(canvas, "EnemiesHealthBars");
		Prefab("HealthBars/Bar", go =>
		{
			Bar(go, "SpellTime");
			Child(go, "FloatingPoints", typeof(RectTransform), typeof(FlaotingPoints));
			Child(go, "ICONS");
		}, typeof(RectTransform), typeof(EnergyBar), typeof(EnergyBarToolkit.FilledRendererUGUI), typeof(EnergyBarToolkit.EnergyBarFollowObject));
	}

	static void Enemies()
	{
		Unset.UnionWith(EnemyUnset);
		Loot();
		GameObject canvas = roots.Find(r => r.name == "Canvas");
		GameObject creator = roots.Find(r => r.name == "_DungeonCreator");
		creator.AddComponent<RandomTarget>();
		EnemiesStatsController stats = creator.GetComponent<EnemiesStatsController>();
		stats.HealthMod = new[] { 0.8f, 1f, 1.5f, 2f, 3f };
		stats.DamageMod = new[] { 0.8f, 1f, 1.5f, 2f, 3f };
		stats.XPMod = new[] { 1f, 1f, 1f, 1f, 1f };
		stats.PlayerMods = new[] { 1f, 1.2f, 1.4f, 1.6f };
		HealthBars(canvas);
		BIGBARSET big = Child(canvas, "IngameGenericBar", typeof(BIGBARSET)).GetComponent<BIGBARSET>();
		big.ActiveHolder = Child(big.gameObject, "ActiveHolder");
		big.HealthBar = Bar(big.ActiveHolder, "HealthBar");
		big.EnergyBar = Bar(big.ActiveHolder, "EnergyBar");
		big.Name = Label(big.ActiveHolder, "Name");
		big.Level = Label(big.ActiveHolder, "Level");

		// Each corridor and room holds a group of spawn points; the spawner keeps some of each group and fills them when a player comes near.
		SpawnGroup("Collidors", "Corridor", SpawnTypes.TypesOfSpawning.OnlyLight, SpawnTypes.TypesOfSpawning.OnlyLight, SpawnTypes.TypesOfSpawning.OnlyFlying);
		SpawnGroup("Rooms", "RoomA", SpawnTypes.TypesOfSpawning.OnlyLight, SpawnTypes.TypesOfSpawning.OnlyLight, SpawnTypes.TypesOfSpawning.OnlyHeavy);
		SpawnGroup("Rooms", "RoomB", SpawnTypes.TypesOfSpawning.OnlyLight, SpawnTypes.TypesOfSpawning.OnlyHeavy, SpawnTypes.TypesOfSpawning.All);

		Prefab("Fire/Light/FireImp", go => Melee(go, "Fire Imp", EnemyController.EnemyType.Light, EnemyController.EnemyAttackType.Melee, 10, 100), typeof(PhotonView), typeof(Rigidbody), typeof(CapsuleCollider), typeof(EnemyController), typeof(Pathfinding2), typeof(DropEnemyController)).tag = "Enemy";
		Prefab("Fire/Heavy/FireRobot", Robot, typeof(PhotonView), typeof(Rigidbody), typeof(CapsuleCollider), typeof(Health), typeof(Pathfinding2), typeof(RobotEnemyAi), typeof(DropEnemyController)).tag = "Enemy";
		Prefab("Fire/Flying/FireDrone", Drone, typeof(PhotonView), typeof(Rigidbody), typeof(SphereCollider), typeof(Health), typeof(Pathfinding2), typeof(DroneAi), typeof(DropEnemyController)).tag = "Enemy";
		// The boss the exit's list names ("Bosses/" is cut off for its shown name): a heavy fighter that uses its special in reach.
		Prefab("Bosses/Boss", go =>
		{
			Melee(go, "Fire Lord", EnemyController.EnemyType.Boss, EnemyController.EnemyAttackType.Special, 6, 400);
			go.GetComponent<BossSpecials>().MySpecial = new[] { BossSpecials.SpecialOptions.SpawnGroundCrystals };
		}, typeof(PhotonView), typeof(Rigidbody), typeof(CapsuleCollider), typeof(EnemyController), typeof(Pathfinding2), typeof(DropEnemyController), typeof(BossSpecials)).tag = "Enemy";
		// Its special: the crystals that rise where the exit room marks them, counted by the exit as the boss's summonings.
		Child(Resources.Load("Dungeon/Exits/Exit") as GameObject, "Boss_Ground_Crystals").transform.localPosition = new Vector3(0, 0, 14);
		Prefab("Boss_Ground_Crystals", go =>
		{
			go.GetComponent<EnableGroundCrystals>().AutoStart = true;
			go.GetComponent<EnableGroundCrystals>().BossSpawning = true;
			for (int i = 0; i < 3; i++)
				Child(go, "Crystal" + i, typeof(Animator)).transform.localPosition = new Vector3(2 * i - 2, 0, 0);
		}, typeof(PhotonView), typeof(EnableGroundCrystals));
		Explosion();
	}

	// The burst the exit sets off where the boss's summonings stand when it dies (and at a broken pillar): it hurts what is in it, locally, then its collider goes.
	static void Explosion()
	{
		Prefab("ExplosionMagma", go =>
		{
			go.GetComponent<SphereCollider>().isTrigger = true;
			go.GetComponent<SphereCollider>().radius = 2;
			go.GetComponent<DealsDamage>().AutoDestroy = true;
			go.GetComponent<DealsDamage>().DestroyAfterTime = 0.5f;
		}, typeof(PhotonView), typeof(SphereCollider), typeof(DealsDamage));
	}

	static void SpawnGroup(string folder, string part, params SpawnTypes.TypesOfSpawning[] kinds)
	{
		GameObject group = Child(Resources.Load("Dungeon/" + folder + "/" + part) as GameObject, "EnemySpawner");
		group.tag = "EnemySpawner";
		for (int i = 0; i < kinds.Length; i++)
		{
			GameObject point = Child(group, "SpawnPoint" + i, typeof(SpawnTypes));
			point.transform.localPosition = new Vector3(2 * i - kinds.Length + 1, 0, 2);
			point.GetComponent<SpawnTypes>().TypeOfSpawn = kinds[i];
		}
	}

	// An enemy bar: the bar and its fill.
	static EnergyBar Bar(GameObject parent, string name)
	{
		return Child(parent, name, typeof(RectTransform), typeof(EnergyBar), typeof(EnergyBarToolkit.FilledRendererUGUI)).GetComponent<EnergyBar>();
	}

	// A fighter of EnemyController: its model's animator runs the death and attack states (the attack lands at the end of its swing), it drops loot.
	static void Melee(GameObject go, string name, EnemyController.EnemyType type, EnemyController.EnemyAttackType attack, float damage, float health)
	{
		EnemyController enemy = go.GetComponent<EnemyController>();
		enemy.enemyType = type;
		enemy.enemyAttackType = attack;
		enemy.enemyFamilyType = EnemyController.EnemyFamilyType.Fire;
		enemy.EnemyName = name;
		enemy.Damage = damage;
		enemy.MaxHealth = health;
		enemy.CurHealth = health;
		enemy.Defense = 1;
		enemy.VisionDistance = 15;
		enemy.anim = Child(go, "Model", typeof(Animator)).GetComponent<Animator>();
		EnemyStates(enemy.anim);
		go.GetComponent<Pathfinding2>().MoveSpeed = 3;
		Drops(go);
	}

	// A robot of two guns on a health body: the turrets' shoot points fire the pool of their controllers.
	static void Robot(GameObject go)
	{
		RobotEnemyAi robot = go.GetComponent<RobotEnemyAi>();
		robot.RobotType = RobotEnemyAi.RobotTypes.Heavy;
		robot.EnemyName = "Fire Robot";
		robot.RobotAnim = Child(go, "Model", typeof(Animator)).GetComponent<Animator>();
		robot.LeftWeapon = Child(go, "LeftWeapon");
		robot.RightWeapon = Child(go, "RightWeapon");
		robot.LeftShootPoint = Gun(robot.LeftWeapon);
		robot.RightShootPoint = Gun(robot.RightWeapon);
		robot.LeftWeaponFirerate = robot.RightWeaponFirerate = 0.5f;
		robot.LeftWeaponDmgMod = robot.RightWeaponDmgMod = 0.5f;
		robot.mask = 0;
		go.GetComponent<Health>().MaxHealth = 200;
		go.GetComponent<Pathfinding2>().MoveSpeed = 2;
		Drops(go);
	}

	static void Drone(GameObject go)
	{
		DroneAi drone = go.GetComponent<DroneAi>();
		drone.EnemyName = "Fire Drone";
		drone.DroneAnim = Child(go, "Model", typeof(Animator)).GetComponent<Animator>();
		drone.ShootPoint = Gun(drone.DroneAnim.gameObject);
		drone.ThePath = go.GetComponent<Pathfinding2>();
		drone.mask = 0;
		go.GetComponent<Health>().MaxHealth = 80;
		go.GetComponent<Pathfinding2>().MoveSpeed = 4;
		Drops(go);
	}

	// A gun's shoot point: the effects controller with its pool and one turret socket.
	static GameObject Gun(GameObject weapon)
	{
		GameObject point = Child(weapon, "ShootPoint", typeof(F3DFXController), typeof(F3DPool));
		point.GetComponent<F3DFXController>().TurretSocket = new[] { Child(point, "Socket").transform };
		return point;
	}

	// What an enemy can drop: the common pickup (first), the better ones by index 1-4, the elite's (6) and the boss's (7).
	static void Drops(GameObject go)
	{
		GameObject pickUp = Resources.Load("PickUp") as GameObject, elite = Resources.Load("PickUpElite") as GameObject;
		go.GetComponent<DropEnemyController>().possibleDropItems = new[] { pickUp, pickUp, pickUp, pickUp, pickUp, elite, elite };
	}
}
