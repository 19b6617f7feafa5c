/*
 * The server's item list reaches LootV2 as a GetDroppableItemList reply. Reward messages or
 * GemReward then make it send PickItem requests, which Picks decodes into item and rarity. Each
 * reward must be answered before the next request goes out. PickUp drops roll from the same list
 * when DatabasePickUpSystem is on, and from Loot's XML files otherwise.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The loot roll: the server's item list fills LootV2 through SocketManagerV2; Exit and PointSystem send the reward messages.
[Collection("Launchie")]
public class LootTests : GameTest
{
	private readonly LootV2 loot;

	public LootTests()
	{
		Server();
		player.Inv_Items.Item_Name.Add("owned");
		loot = Make<LootV2>("Loot");
	}

	private static string Row(string name, string id, string type, string rarity, bool droppable)
	{
		// Every item gets a primary of 2, read back as ItemsDamageMod 2, plus a weight of 40 and
		// no boss drop. The droppable flag decides whether the item may be rolled.
		return "{\"item_name\":\"" + name + "\",\"item_baseid\":\"" + id + "\",\"item_type\":\"" + type + "\",\"item_rarity\":\"" + rarity
			+ "\",\"icon_name\":\"i\",\"item_primary\":\"2\",\"item_secondary\":\"1\",\"item_rate\":\"1\",\"item_energy\":\"1\",\"item_weight\":\"40\",\"item_craftable\":\"false\",\"boss_dropable\":\"false\",\"droppable\":\"" + (droppable ? "true" : "false") + "\"}";
	}

	private void Items(params string[] rows)
	{
		Reply("GetDroppableItemList", "[" + string.Join(",", rows) + "]");
	}

	// The item and rarity of each PickItem request sent for a reward.
	private (string item, string rarity)[] Picks()
	{
		// Each request is a JSON array whose first element names the method. For PickItem, the
		// fourth and fifth elements hold the item and the rarity.
		return Requests().Select(r => new JSONObject(r)).Where(j => j[0].str == "PickItem").Select(j => (j[3].str, j[4].str)).ToArray();
	}

	[Fact]
	public void MissionRewardAsksTheServerForADroppableItem()
	{
		Items(Row("Blaster", "101", "Weapon", "_Random", true), Row("Hammer", "102", "Weapon", "_Random", false));
		// Hammer is not droppable, so the single pick must be Blaster with a rarity from 1 to 4.
		// RetName still finds Hammer by its base id.
		loot.SendMessage("MainMissionReward");
		Frames(2);
		var pick = Assert.Single(Picks());
		Assert.Equal("Blaster", pick.item);
		Assert.InRange(int.Parse(pick.rarity), 1, 4);
		Assert.Equal("Hammer", loot.RetName("102"));
		Assert.Equal(2f, loot.RetItem("Blaster").ItemsDamageMod);
	}

	// Rewards sent one by one, each answered by the server so the next request goes out.
	private (string item, string rarity)[] Rewards(string message, int times)
	{
		for (int i = 0; i < times; i++)
		{
			loot.SendMessage(message);
			Frames(2);
			Reply("Done", "\"ok\"");
		}
		return Picks();
	}

	[Theory]
	[InlineData("Rare,Common,_Random", "Common,_Random")]
	[InlineData("Rare,Legendary", "Rare,Legendary")]
	public void TheLosingTeamGetsACommonRollOfTheItemsThatFitIt(string rarities, string fitting)
	{
		// A losing-team reward always rolls rarity 1 and picks among the items whose rarity is
		// Common or _Random. When none fit, as with Rare and Legendary, every item is used. Thirty
		// rolls make each fitting item likely to appear, and ordering by position in fitting
		// compares the distinct picks as a set.
		Items(rarities.Split(',').Select((r, i) => Row(r, i.ToString(), "Weapon", r, true)).ToArray());
		var picks = Rewards("LostTeamPvpReward", 30);
		Assert.Equal(30, picks.Length);
		Assert.All(picks, p => Assert.Equal("1", p.rarity));
		Assert.Equal(fitting.Split(','), picks.Select(p => p.item).Distinct().OrderBy(n => fitting.IndexOf(n)));
	}

	[Fact]
	public void APurifyGemRewardIsAlwaysAGem()
	{
		// Only Ruby has the type Gem, so all ten rewards must pick it.
		Items(Row("Ruby", "g1", "Gem", "_Random", true), Row("Blaster", "101", "Weapon", "_Random", true));
		Assert.Equal("Ruby", loot.RetName("g1"));
		for (int i = 0; i < 10; i++)
		{
			loot.GemReward();
			Frames(2);
			Reply("Done", "\"ok\"");
		}
		Assert.All(Picks(), p => Assert.Equal("Ruby", p.item));
		Assert.Equal(10, Picks().Length);
	}

	[Fact]
	public void NothingToDropAsksForNothing()
	{
		// No item list was sent, so neither kind of reward sends a PickItem.
		Assert.Empty(Rewards("MainMissionReward", 1));
		loot.GemReward();
		Frames(2);
		Assert.Empty(Picks());
	}

	// A drop as the dungeon spawns it once the server manager has started: it rolls its item on Start.
	private PickUp Drop(bool elite = false)
	{
		// Started is set before the PickUp so that it rolls in Start. ItemsTypeIcon holds five
		// inactive icons, and RarityColours holds one colour per rarity from 1 to 4, indexed by
		// RarityId - 1.
		Make<PhotonServerManager>("ServerManager", m => m.Started = true);
		return Make<PickUp>("PickUp", p =>
		{
			p.isElitePickUp = elite;
			p.ItemsTypeIcon = Enumerable.Range(0, 5).Select(i => new GameObject("Icon" + i)).ToArray();
			System.Array.ForEach(p.ItemsTypeIcon, g => g.SetActive(false));
			p.RarityColours = new[] { Color.white, Color.blue, Color.magenta, Color.yellow };
			p.EffectsParent = p.gameObject.AddComponent<ParticleSystem>();
			p.EffectsChild = new GameObject("Child").AddComponent<ParticleSystem>();
		});
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ADropRollsAnItemOfTheServerTableAndShowsItsTypeAndRarity(bool elite)
	{
		// With DatabasePickUpSystem on, the drop rolls from the server list.
		SocketManagerV2.ZENRELORSockets.DatabasePickUpSystem = true;
		Items(Row("Helm", "201", "Armor_Head", "Common", true));
		PickUp drop = Drop(elite);
		Frames(1);
		Assert.Equal("Helm", drop.ItemName);
		// Armor_Head is shown by icon 1. An elite drop rolls rarity 3 or 4, and a normal drop 1 to
		// 4.
		Assert.True(drop.ItemsTypeIcon[1].activeSelf);
		Assert.InRange(drop.RarityId, elite ? 3 : 1, 4);
		Assert.Equal(drop.RarityColours[drop.RarityId - 1], drop.EffectsChild.startColor);
	}

	// A tutorial drop set to auto-pickup is claimed from the server when the player walks into it, as pressing F claims it.
	[Fact]
	public void AnAutoPickUpDropThePlayerTouchesIsClaimedFromTheServer()
	{
		SocketManagerV2.ZENRELORSockets.DatabasePickUpSystem = true;
		Items(Row("Helm", "201", "Armor_Head", "Common", true));
		PickUp drop = Drop();
		(drop.AutoPickUp, drop.TutorialPickUp) = (true, true);
		drop.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		Frames(1);
		GameObject hero = new GameObject("Hero", typeof(SphereCollider), typeof(PhotonView)) { tag = "Player" };
		hero.AddComponent<PlayerScript>().enabled = false;
		// ReportTrigger stands for the hero entering the drop's trigger. The PickItem request
		// carries the rarity the drop rolled.
		Physics.ReportTrigger(drop.GetComponent<Collider>(), hero.GetComponent<Collider>());
		Frames(2);
		Assert.Equal(("Helm", drop.RarityId.ToString()), Assert.Single(Picks()));
	}

	private static string Xml(string enabled, params string[] names)
	{
		// Each column holds one <i> entry per name, so the n-th entry of every column describes
		// the n-th item. Enabled is the same for every item in a file.
		string Col(string tag, System.Func<string, string> v) => "<" + tag + ">" + string.Concat(names.Select(n => "<i>" + v(n) + "</i>")) + "</" + tag + ">";
		return "<Items>" + Col("ItemID", n => n + "_id") + Col("Name", n => n) + Col("ImagesIcon", n => n + "_icon") + Col("Enabled", n => enabled) + Col("RarityType", n => "_Random") + "</Items>";
	}

	[Fact]
	public void WithoutTheServerTableADropComesFromTheItemFilesOfTypesThatHaveItems()
	{
		// Only the weapons file is enabled, so the drop's RandomType and RandomItem must index
		// Blaster in Loot's Name table.
		Resources.Register("XMLData/Armors", new TextAsset(Xml("false", "Helm")));
		Resources.Register("XMLData/Weapons", new TextAsset(Xml("true", "Blaster")));
		Resources.Register("XMLData/Gems", new TextAsset(Xml("false", "Ruby")));
		Resources.Register("XMLData/Offhand", new TextAsset(Xml("false", "Turret")));
		Loot files = Make<Loot>(null, null, player.gameObject);
		PickUp drop = Drop();
		Frames(1);
		Assert.Equal("Blaster", files.Name[drop.RandomType][drop.RandomItem]);
		Assert.Equal("Blaster_icon", files.RetIcon("Blaster"));
	}
}
