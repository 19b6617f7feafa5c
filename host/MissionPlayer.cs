// The player in a mission: what the player prefab holds for fighting, gear and death (the weapons' shot pools at their sockets, the armour's ability and invisibility, the off-hand slots with their placement ghost, the Turret, the Shield's support effect and the Regenerator, the death screen), and what the mission's canvas holds for it (the mission menu's close button, the maps, the place window, the gear's health bars, the holder of the buffs' icons).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The off-hand items with a prefab of their own, by the first three digits of their base id (the catalogue's Turret is 40100, its Shield 40201, its Regenerator 40300); a base id whose fifth digit is 1 is a support item, which the player's buffs (BuffSkills) start by that number instead of placing it.
	static readonly string[] OffHandIDs = { "401", "402", "403" };

	// The player prefab's parts: each weapon shoots pooled Blaster shots from its socket; the light armour (201) turns the player invisible for a while; four off-hand slots and the ghost that places their items; the death screen with its respawn.
	static void PlayerGear(GameObject go)
	{
		PlayerScript player = go.GetComponent<PlayerScript>();
		GameObject shot = Prefab("host/BlasterShot", s =>
		{
			s.GetComponent<SphereCollider>().isTrigger = true;
			s.GetComponent<Rigidbody>().isKinematic = true;
			s.GetComponent<DealsDamage>().IgnorePlayer = true;
		}, typeof(SphereCollider), typeof(Rigidbody), typeof(F3DProjectile), typeof(F3DDespawn), typeof(DealsDamage));
		foreach (GameObject weapon in new[] { player.LeftWeapon, player.RightWeapon })
		{
			F3DPool pool = weapon.AddComponent<F3DPool>();
			pool.poolItems = new[] { shot.transform };
			pool.poolLength = new[] { 10 };
			pool.Player = go;
			pool.LeftWeaponPressed = weapon == player.LeftWeapon;
			weapon.GetComponent<F3DFXController>().TurretSocket = new[] { Child(weapon, "Socket").transform };
			weapon.transform.localPosition = new Vector3(weapon == player.LeftWeapon ? -0.5f : 0.5f, 1, 0.5f);
		}

		MainCharacterSetupEquipment setup = go.GetComponent<MainCharacterSetupEquipment>();
		GameObject ability = Child(go, "LightArmorAbility", typeof(DisableObjectAfterTime));
		DisableObjectAfterTime time = ability.GetComponent<DisableObjectAfterTime>();
		time.TimeOfAbility = 5;
		time.MessageReciever = go;
		time.MessageOnEnable = "InvisibleOn";
		ability.SetActive(false);
		setup.ArmorAbilities = new[] { ability };
		go.AddComponent<Invisibility_Switch_Light>().LightParts.AddRange(setup.Armor);

		player.ItemEnabled = new bool[4];
		player.PlaceEquipObj = Child(go, "PlaceEquipObj", typeof(PhotonView), typeof(BoxCollider), typeof(PlaceScript));
		player.PlaceEquipObj.GetComponent<BoxCollider>().isTrigger = true;
		player.PlaceEquipObj.transform.localPosition = new Vector3(0, 0, 3);
		player.PlaceEquipObj.GetComponent<PlaceScript>().Player = go;
		setup.OffHandID = OffHandIDs;
		setup.OffHand = new[] { Turret(), Shield(go.GetComponent<BuffSkills>()), Regenerator() };

		go.AddComponent<DeathScreenWIndow>();
	}

	// The Turret: once placed and enabled it lobs missiles ("MissileLauncher 2") at the enemies in its range, spending its energy, shown on a health bar.
	static GameObject Turret()
	{
		Prefab("MissileLauncher 2", null, typeof(LobMissile));
		return Prefab("Turret", go =>
		{
			AreaMultiRocketLaucnher launcher = go.GetComponent<AreaMultiRocketLaucnher>();
			launcher.TargetTag = "Enemy";
			launcher.MaxDistance = 15;
		}, typeof(PhotonView), typeof(BoxCollider), typeof(Equipment), typeof(AreaMultiRocketLaucnher));
	}

	// The Shield (402), a support item: for 10 seconds it lowers the damage its user takes (a quarter of its defence more for a common one, up to three quarters for a legendary one), shown by an icon among the HUD's buffs; its slot then cools down for 30 seconds.
	static GameObject Shield(BuffSkills buffs)
	{
		buffs.BuffsUIImageInstatiate = Prefab("host/BuffIcon", null, typeof(Image));
		GameObject effect = Prefab("Shield", null, typeof(SupportItem));
		BuffSkills.Active shield = new BuffSkills.Active
		{
			Name = "Shield",
			ID = 402,
			Icon = new Sprite(),
			ByPercent = true,
			BuffTarget = BuffSkills.Active.Targets.Self,
			TimeSpend = BuffSkills.Active.TimeSpendings.Once,
			StatTarget = BuffSkills.Active.StatTargets.Defense,
			ChangeValues = new[] { 25f, 35f, 50f, 75f },
			TimeLasts = 10,
			Cooldown = 30,
			ParticleSpawn = effect,
			Position = new Vector3(0, 1, 0),
		};
		typeof(BuffSkills).GetField("Actives", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(buffs, new[] { shield, TurretTip(), RegeneratorTip() });
		return effect;
	}

	// The Regenerator (403): once placed its model unfolds, its lights come on, and every hurt player of its team in its field is healed (its item's primary value each time its rate says), out of its energy; hit, its defence lessens the damage; empty, it folds back and goes.
	static GameObject Regenerator()
	{
		return Prefab("Regenerator", go =>
		{
			GameObject model = Child(go, "Model", typeof(Animation));
			model.GetComponent<Animation>().clip = new AnimationClip { name = "Take 001", length = 1 };
			GameObject field = Child(go, "HealField", typeof(PhotonView), typeof(SphereCollider), typeof(Regenerator));
			field.GetComponent<SphereCollider>().isTrigger = true;
			field.transform.localScale = Vector3.one * 12;
			Regenerator regenerator = field.GetComponent<Regenerator>();
			regenerator.HealthRegenerator = true;
			regenerator.AnimationHolder = model;
			regenerator.LightsObj = Child(go, "Lights");
			go.GetComponent<EnableObjectAfterTIME>().Obs = new[] { regenerator.LightsObj };
		}, typeof(PhotonView), typeof(BoxCollider), typeof(Equipment), typeof(EnableObjectAfterTIME));
	}

	// The mission's canvas for the player: the mission menu (shown when the player spawns) whose close button lets the player play and flies the event camera back to the player's camera, as the pad's B does; the mini map shown and the world map closed; the place window; the holder of the gear's health bars; the HUD's holder of the buffs' icons, which the player's buffs find.
	static void MissionPlayer(GameObject canvas)
	{
		DungeonStats dungeon = roots.Find(r => r.name == "_DungeonCreator").GetComponent<DungeonStats>();
		dungeon.MissionMenu = Child(canvas, "MissionMenu");
		Press(dungeon.MissionMenu, "CloseButton", "CLOSE", () =>
		{
			dungeon.SendMessage("CloseMissionMenu");
			EventCameraController.CameraController.StartDungeonMovement();
		});
		dungeon.MissionMenu.SetActive(false);
		EventCameraController events = roots.Find(r => r.name == "EventCamera").GetComponent<EventCameraController>();
		events.SpeedMovement = 40;
		events.PosOffsetFromInitialSpawn = new Vector3(0, 10, -10);
		ZenreLorMap map = roots.Find(r => r.name == "MapCamera").GetComponent<ZenreLorMap>();
		map.MinimapoBJ = Child(canvas, "Minimap");
		map.WorldMap = Child(canvas, "WorldMap");
		map.WorldMap.SetActive(false);
		GameObject place = Child(canvas, "PlaceWindow");
		dungeon.PlaceWindowPc = Label(place, "PlaceWindowPc", "LEFT CLICK: PLACE  RIGHT CLICK: CANCEL").gameObject;
		dungeon.PlaceWindowXbox = Label(place, "PlaceWindowXbox", "LT: PLACE  RT: CANCEL").gameObject;
		place.SetActive(false);
		Child(canvas.transform.Find("PlayerUI").gameObject, "BoostsHolder");
		// The sections' floors (the dungeon's, the guild's entrance, the protect arenas), which the walkers stand on and the placement ghost looks for below it (layer 25), each under the whole of its part's floor.
		foreach (GameObject section in new[] { "Dungeon", "GuildDungeon", "DungeonProtect" }.SelectMany(Resources.LoadAll<GameObject>).Distinct())
		{
			if (!section.GetComponent<Checking>())
				continue;
			Transform floor = section.transform.Find("Ground");
			GameObject ground = Child(section, "Ground", typeof(BoxCollider));
			ground.layer = 25;
			ground.GetComponent<BoxCollider>().size = floor.localScale;
			ground.transform.localPosition = floor.localPosition + new Vector3(0, -0.1f, 0);
		}
	}
}
