// The tutorial's course: what the lesson's steps look for (the crystals, the target, the pickup), its completion panel and the hints of its steps.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Ahead of the spawn: the crystals to shoot (one breaking is enough), the target behind them (shown at step 4: hit to 1000, then killed) and the pickup (shown at step 7, taken with F); the rig turns with Q and E.
	static void TutorialScene(Tutorial lesson, GameObject canvas)
	{
		lesson.TutorialStepsDescription.AddRange(new[] { "Walk a few meters with W, A, S, D", "Turn the camera with Q or E", "Dash with LeftShift while moving", "Shoot the crystals to break them", "Shoot the target", "Press 1 to use your off-hand item", "Kill the target", "Walk to the item and pick it up with F", "Tutorial complete" });
		lesson.SpawnPlace = Child(lesson.gameObject, "SpawnPlace");
		lesson.PlayerUI = lesson.TheUI.gameObject;
		GameObject course = Root("TutorialCourse");
		// The course's floor, from behind the spawn to past the target, which the player walks on and the placement ghost looks for (layer 25).
		GameObject ground = Child(course, "Ground", typeof(BoxCollider));
		ground.layer = 25;
		ground.GetComponent<BoxCollider>().size = new Vector3(30, 0.1f, 50);
		ground.transform.localPosition = new Vector3(0, -0.1f, 20);
		lesson.Crystals = new GameObject[3];
		for (int i = 0; i < lesson.Crystals.Length; i++)
		{
			lesson.Crystals[i] = Target(course, "Crystal" + i, new Vector3((i - 1) * 4, 0, 25), 30);
		}
		lesson.EnemyTarget = Target(course, "EnemyTarget", new Vector3(0, 0, 35), 1100);
		lesson.EnemyTarget.tag = "Enemy";
		// A training target: its low defence lets the player's first Blaster shots bring it down in a few seconds.
		lesson.EnemyTarget.GetComponent<Health>().Defense = 0.05f;
		lesson.EnemyTarget.SetActive(false);
		GameObject drop = Child(course, "PickUp", typeof(BoxCollider), typeof(ParticleSystem), typeof(PickUp));
		drop.transform.position = new Vector3(0, 0, 30);
		drop.GetComponent<BoxCollider>().isTrigger = true;
		drop.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		PickUp pickUp = drop.GetComponent<PickUp>();
		pickUp.TutorialPickUp = true;
		pickUp.EffectsParent = drop.GetComponent<ParticleSystem>();
		pickUp.EffectsChild = Child(drop, "Effects", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		pickUp.RarityColours = new[] { Color.white, Color.blue, Color.magenta, Color.yellow };
		pickUp.ItemsTypeIcon = new GameObject[5];
		string[] types = { "Weapon", "Armor_Head", "Armor_Body", "OffHandItem", "Gem" };
		for (int i = 0; i < types.Length; i++)
		{
			pickUp.ItemsTypeIcon[i] = Child(drop, types[i] + "Icon");
			pickUp.ItemsTypeIcon[i].SetActive(false);
		}
		lesson.PickUp = drop;
		// The drop asks whether the server manager has started (in the tutorial it never does).
		Root("_Server", typeof(PhotonView), typeof(PhotonServerManager)).GetComponent<PhotonServerManager>().SelectionRoom = roots.Find(r => r.name == "_SelectRoom");

		// The relay the player's stopped shots and moves are announced through.
		Root("_RPCManager", typeof(PhotonView), typeof(RPCManager));

		lesson.TutorialComplete = Child(canvas, "TutorialComplete");
		lesson.RewardIcon = Child(lesson.TutorialComplete, "Reward", typeof(Image)).GetComponent<Image>();
		Press(lesson.TutorialComplete, "ContinueButton", "CONTINUE", () => lesson.SendMessage("CompletedTutorial2"));
		lesson.TutorialComplete.SetActive(false);
		// The action prompt a player in reach of the pickup gets (PlayerScript's EnableReactButton).
		UI_Elements elements = Root("_UI_Elements", typeof(UI_Elements)).GetComponent<UI_Elements>();
		elements.ReactUI = Child(canvas, "ReactUI");
		Label(elements.ReactUI, "Text");
		lesson.ReactUI = elements.ReactUI;
		GameObject hint = Child(canvas, "TutorialHint", typeof(Image));
		lesson.TutorialCompleteImage = hint.GetComponent<Image>();
		lesson.TutorialText = Label(hint, "TutorialText");
		roots.Find(r => r.name == "Camera Rig").AddComponent<UserRotateCamera>().speed = 2;
	}

	// Something to shoot: a body with health, destroyed when it dies (no network view: the tutorial plays unconnected, where a scene view is nobody's).
	static GameObject Target(GameObject parent, string name, Vector3 position, float health)
	{
		GameObject go = Child(parent, name, typeof(BoxCollider), typeof(Health));
		go.transform.position = position;
		go.GetComponent<BoxCollider>().size = new Vector3(2, 4, 2);
		Health life = go.GetComponent<Health>();
		life.MaxHealth = health;
		life.CurHealth = health;
		life.DestroyAtDeath = true;
		return go;
	}
}
