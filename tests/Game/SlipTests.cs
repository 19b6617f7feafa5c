/*
 * Covers separate game behaviours, each driven through a real scene or a component built by hand.
 * Lobby tests press scene buttons by name and answer the requests those presses cause. Component
 * tests call Server, build the objects a component expects, then raise trigger contacts or
 * messages directly. Press waits one frame after each click, so the handlers have run before the
 * next step.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// Slips on the jobs' paths: in the start program's lobby the skill tree's modifiers and their reset, the options window's SFX volume and picked size, a renamed profile; on their components (the scenes don't hold them yet) the trade house's weapon stats, a reused pooled bullet, a dropped crystal, the player's party line, gear placed beside the player, the exit portal for a dead player and the droid left by timed gear.
[Collection("Launchie")]
public class SlipTests : GameTest
{
	private static void Press(string button)
	{
		Scenes.Find(button).GetComponent<Button>().Press();
		Frames(1);
	}

	/// <summary>
	/// Returns the current modifier of each given skill index from the player's character, in
	/// argument order.
	/// </summary>
	private float[] Mods(params int[] skills)
	{
		return skills.Select(s => player.chara.PlayerSkillsMods[s]).ToArray();
	}

	[Fact]
	public void SavedPointsOfSkillsSixteenToEighteenRaiseTheirModifiersAndTheResetClearsThem()
	{
		Lobby();
		// The last group of rows opens at level 16.
		player.chara.Player_Level = "16";
		Press("SKILLS");
		// One point in row 16, two in row 17 and one in row 18; at 0.05 per point that gives the
		// expected 0.05, 0.1 and 0.05.
		foreach (string row in new[] { "+16", "+17", "+17", "+18" })
			Press(row);
		Press("SAVE SKILLS");
		// Four points were saved, so four AddSkill replies are fed before the modifiers are read.
		for (int i = 0; i < 4; i++)
			Reply("AddSkill", "[]");
		Assert.Equal(new[] { 0.05f, 0.1f, 0.05f }, Mods(16, 17, 18));
		Press("RESET SKILLS");
		Frames(2);
		Assert.Contains("[\"ResetSkillTree\",\"76561197960265729\",\"1234\"]", Requests());
		Reply("ResetSkillTree", "[]");
		// Once ResetSkillTree is answered, all three modifiers must be back to zero.
		Assert.Equal(new[] { 0f, 0f, 0f }, Mods(16, 17, 18));
	}

	[Fact]
	public void APickedScreenSizeIsShownUntilSavedAndTheSavedSfxVolumeIsAppliedAndReadBack()
	{
		Lobby();
		GameOptionsSetup options = GameOptionsSetup.MyOptions;
		string applied = options.ResolutionText.text;
		options.nextResolution();
		string picked = options.ResolutionText.text;
		Frames(2);
		// nextResolution changes only the shown text; two frames later it must still show the
		// pick, not the applied size.
		Assert.NotEqual(applied, picked);
		Assert.Equal(picked, options.ResolutionText.text);
		options.SfxSlider.value = 0.5f;
		options.SendMessage("SaveChanges");
		Frames(1);
		// After saving, the text shown is the picked size with its spaces removed.
		Assert.Equal(picked.Replace(" ", ""), options.ResolutionText.text);
		options.MasterAudio.GetFloat("SFXVol", out float sfx);
		Assert.Equal(0.5f, sfx);
		options.SfxSlider.value = 0;
		options.SendMessage("CancelChanges");
		// Cancelling restores the slider to the saved 0.5 instead of keeping the unsaved 0.
		Assert.Equal(0.5f, options.SfxSlider.value);
	}

	[Fact]
	public void ARenamedProfileSendsItsNewName()
	{
		Inventory inventory = Lobby();
		inventory.ProfileName.text = "Tank";
		inventory.RenameProfile();
		Frames(2);
		Assert.Contains("[\"UpdateProfile\",\"1\",\"76561197960265729\",\"1234\",\"profile_name\",\"Tank\"]", Requests());
	}

	// A button prefab with a child at each path.
	private static GameObject Tile(string name, params string[] paths)
	{
		GameObject go = new GameObject(name, typeof(Image));
		foreach (string path in paths)
		{
			Transform at = go.transform;
			foreach (string part in path.Split('/'))
			{
				// An existing segment is reused, so "Image/ImageIcon" builds Image then ImageIcon
				// below it, and a second path starting with "Image" would add under the same
				// child.
				Transform child = at.Find(part) ?? new GameObject(part, typeof(Image)).transform;
				child.SetParent(at, false);
				at = child;
			}
		}
		return go;
	}

	[Fact]
	public void ATradeHouseWeaponShowsItsBasePowerAndItsExtraStats()
	{
		using LocalServer files = new LocalServer();
		// The global static files URL is pointed at the local server only while the listing loads
		// and is put back afterwards.
		string oldUrl = Globals.StaticFilesURL;
		Globals.StaticFilesURL = files.Url + "/";
		files.Add("/1/XML/tradehouse.xml", "<tradehouse><miniguns><i icon_name=\"gun\" name=\"Gun\" level=\"4\" base_attack=\"40\" base_firerate=\"0.2\" extra_stats_total=\"2\" extra_stat_1=\"ATT12\" extra_stat_2=\"SPE4\" base_id=\"2001\"/></miniguns></tradehouse>");
		TradeHouse trade = Make<TradeHouse>("Tradehouse", t =>
		{
			t.TradeItems = new GameObject("Items");
			t.TradeItemsButItem = Tile("ItemButton", "Image/ImageIcon");
			t.SelectedItemIcon = Tile("Selected", "Image/ImageIcon", "ImageRarity");
			t.ItemName = new GameObject("Name").AddComponent<Text>();
			t.LevelText = new GameObject("Level").AddComponent<Text>();
			t.StatsText = Enumerable.Range(0, 5).Select(i => new GameObject("Stat" + i).AddComponent<Text>()).ToArray();
		});
		trade.StartCoroutine(trade.AddItems("miniguns"));
		// Runs frames with 5 ms sleeps until ItemNames fills, stopping after 400 tries (about two
		// seconds of sleep).
		for (int i = 0; i < 400 && trade.ItemNames.Count == 0; i++)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
		Globals.StaticFilesURL = oldUrl;
		trade.SetStats("0");
		// Base attack and fire rate come first, then each extra stat with its code turned into a
		// label (ATT12 as "Damage :+12", SPE4 as "Speed :+4"); with two extras the fifth line
		// stays empty.
		Assert.Equal(new[] { "Base Power : 40", "Fire Rate : 0.2", "Damage :+12", "Speed :+4", "" }, trade.StatsText.Select(t => t.text));
	}

	[Fact]
	public void APooledBulletHurtsAgainOnceReused()
	{
		Server();
		GameObject body = new GameObject("Body", typeof(SphereCollider), typeof(PhotonView)) { tag = "Enemy" };
		Health health = Make<Health>(null, h => (h.MaxHealth, h.CurHealth) = (100, 100), body);
		DealsDamage bullet = Make<DealsDamage>(null, d => d.Damage = 20, new GameObject("Bullet", typeof(SphereCollider)));
		// Each shot touches the target, then the bullet is disabled and re-enabled as a pool
		// would; from 100 health at 20 damage, the expected 80 equals one hit.
		for (int shot = 0; shot < 2; shot++)
		{
			Physics.ReportTrigger(bullet.GetComponent<Collider>(), body.GetComponent<Collider>());
			bullet.gameObject.SetActive(false);
			bullet.gameObject.SetActive(true);
		}
		Assert.Equal(80, health.CurHealth);
	}

	[Fact]
	public void ADroppedCrystalIsCreditedOnce()
	{
		Server();
		// The crystal's name is in the player's material list; one contact must raise the first
		// material counter to exactly 1.
		player.MaterialNames.Add("Ruby");
		Make<PointSystem>("_PointSystem", null, new GameObject("_PointSystem", typeof(PhotonView)));
		Make<EventsController>("_Events");
		GameObject hero = new GameObject("Hero", typeof(SphereCollider)) { tag = "Player" };
		// The PlayerScript is present but disabled, so Unity never calls its Start or Update.
		hero.AddComponent<PlayerScript>().enabled = false;
		CollectItem crystal = Make<CollectItem>(null, c => (c.KindOfCollectItem_Selected, c.CrystalName, c.AutoPickUp) = (CollectItem.KindOfCollectItem.DroppedCrystal, "Ruby", true), new GameObject("Crystal", typeof(SphereCollider)));
		Physics.ReportTrigger(crystal.GetComponent<Collider>(), hero.GetComponent<Collider>());
		Assert.Equal(1, PointSystem.Points.MaterialCrystalAdded[0]);
	}

	[Fact]
	public void ThePlayersOwnPartyLineIsHiddenInTheGlobalTab()
	{
		Server();
		player.chara.Player_NickName = "Ann";
		GameObject line = new GameObject("Line", typeof(Text));
		ChatController chat = Make<ChatController>(null, c =>
		{
			// One Text object serves as the line prefab for all four chat tabs.
			c.PartyChatP = c.GlobalChatP = c.GuildChatP = c.InfoChatP = line;
			Scenes.Wire(c);
		}, new GameObject("Chat", typeof(PhotonView), typeof(AudioSource)));
		chat.PartyChatB.isOn = true;
		Frames(1);
		chat.TextToAdd.text = "hi";
		chat.SendMessage();
		(chat.PartyChatB.isOn, chat.GlobalChatB.isOn) = (false, true);
		Frames(1);
		GameObject shown = chat.TextHolder.transform.GetChild(0).gameObject;
		// In the global tab the line keeps its party colour and text but is inactive.
		Assert.Equal(("<color=lime>Ann (Party) : </color>hi", false), (shown.GetComponent<Text>().text, shown.activeSelf));
	}

	[Fact]
	public void GearIsPlacedBesideThePlayerButNotOnAWall()
	{
		Server();
		PlaceScript ghost = Make<PlaceScript>(null, null, new GameObject("Ghost", typeof(PhotonView), typeof(BoxCollider)));
		GameObject hero = new GameObject("Hero", typeof(SphereCollider)) { tag = "Player" };
		Physics.ReportTrigger(ghost.GetComponent<Collider>(), hero.GetComponent<Collider>());
		// Touching the player leaves the ghost active; touching an untagged wall collider then
		// makes it inactive.
		Assert.True(ghost.IsActive());
		Physics.ReportTrigger(ghost.GetComponent<Collider>(), new GameObject("Wall", typeof(BoxCollider)).GetComponent<Collider>());
		Assert.False(ghost.IsActive());
	}

	[Fact]
	public void ADeadPlayerEndsTheLevelWhenAnotherPlayerReachesTheExitPortal()
	{
		Server();
		Make<PointSystem>("_PointSystem", null, new GameObject("_PointSystem", typeof(PhotonView)));
		// The local player is inactive and tagged "Dead"; its object also holds the static
		// PlayerScript, PhotonServerManager and Exit instances.
		GameObject hero = new GameObject("Player1") { tag = "Dead" };
		hero.SetActive(false);
		PlayerScript.LocalPlayerScript = hero.AddComponent<PlayerScript>();
		PhotonServerManager.MyServerManager = hero.AddComponent<PhotonServerManager>();
		Exit.MyExit = hero.AddComponent<Exit>();
		EndPortal portal = Make<EndPortal>("Portal", null, new GameObject("Portal", typeof(MeshRenderer)));
		portal.SendMessage("SendEndToOthersDead");
		Assert.True(portal.SendEnding);
	}

	[Fact]
	public void GearThatTimesOutLeavesADroidFollowingItsPlayer()
	{
		Server();
		// Offline mode and a one-player room let network instantiation of the droid run locally.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("Room", new RoomOptions { maxPlayers = 1 }, null);
		GameObject droid = new GameObject("Droid", typeof(PhotonView), typeof(DroidInfos));
		// Registered under "Droid", so the copy made when the gear times out is found as
		// "Droid(Clone)".
		Resources.Register("Droid", droid);
		GameObject hero = new GameObject("Hero");
		// LifeTime 0.1 with DestroyAfterTime set; after 60 frames the droid's Master must be the
		// hero that AssignThePlayer gave the gear.
		Equipment gear = Make<Equipment>(null, e => (e.DestroyAfterTime, e.LifeTime, e.AfterDestrObj) = (true, 0.1f, droid), new GameObject("Gear", typeof(PhotonView)));
		gear.SendMessage("AssignThePlayer", hero);
		Frames(60);
		Assert.Equal(hero, GameObject.Find("Droid(Clone)").GetComponent<DroidInfos>().Master);
	}
}
