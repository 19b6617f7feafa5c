using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Crafting in the lobby: the server's craftable items become recipe buttons (CraftButton) by category, the craft window (CraftManager) shows a recipe's costs, sends CraftItem and shows the server's result (CraftedItemWindow).
[Collection("Launchie")]
public class CraftTests : GameTest
{
	private CraftManager craft;

	public CraftTests()
	{
		SteamUserStats.Reset();
	}

	// A craftable catalogue row: crystals, iron and gold it costs and the crafter level it needs (the player has 100, 3 and 1).
	private static (string, string) Recipe(string name, string type, string id, int crystals, int iron, int gold, int level)
	{
		return ("GetDroppableItemList", "{\"item_name\":\"" + name + "\",\"item_type\":\"" + type + "\",\"item_baseid\":\"" + id + "\",\"item_primary\":\"12\",\"item_rate\":\"1\",\"item_energy\":\"5\",\"item_weight\":\"8\",\"item_rarity\":\"Common\",\"icon_name\":\"i\",\"droppable\":\"true\",\"boss_dropable\":\"false\",\"item_craftable\":\"true\",\"pure_crystals\":\""
			+ crystals + "\",\"iron\":\"" + iron + "\",\"gold\":\"" + gold + "\",\"item_craftlevel\":\"" + level + "\"}");
	}

	// The lobby with a rifle, a ruby, a golden rifle and a helm the crafter is too low for; the craft window opened from the main menu.
	private GameObject[] Open()
	{
		Lobby(Recipe("Rifle", "Weapon", "30200", 50, 2, 0, 1), Recipe("Ruby", "Gem", "50100", 10, 0, 0, 1), Recipe("Golden Rifle", "Weapon", "30300", 50, 0, 2, 1), Recipe("Visor", "Armor_Head", "10200", 10, 0, 0, 3));
		Press("CRAFT");
		craft = CraftManager.CarftMan;
		return new[] { "Rifle", "Ruby", "Golden Rifle", "Visor" }.Select(n => player.RecipesButtons.Single(b => b.GetComponent<CraftButton>().CraftName == n)).ToArray();
	}

	private static void Press(string button)
	{
		Scenes.Find(button).GetComponent<Button>().Press();
		Frames(1);
	}

	[Fact]
	public void RecipesAreLockedBelowTheirLevelAndRedWhenShort()
	{
		GameObject[] recipes = Open();
		Assert.Equal(new[] { false, false, false, true }, recipes.Select(r => r.transform.Find("Locked").gameObject.activeSelf));
		Assert.Equal(new[] { Color.white, Color.white, Color.red, Color.white }, recipes.Select(r => r.GetComponentInChildren<Text>().color));
	}

	[Theory]
	[InlineData("CatWeapon", "Rifle,Golden Rifle")]
	[InlineData("CatGem", "Ruby")]
	public void ACategoryButtonShowsOnlyItsRecipes(string category, string shown)
	{
		GameObject[] recipes = Open();
		Press(category);
		Assert.Equal(shown.Split(','), recipes.Where(r => r.activeSelf).Select(r => r.GetComponent<CraftButton>().CraftName));
	}

	[Fact]
	public void ARecipeShowsItsCostsThenCraftingSendsTheRequestAndShowsTheServersItem()
	{
		GameObject[] recipes = Open();
		EventSystem.Click(recipes[2]);
		Assert.False(craft.CraftButton.interactable);
		EventSystem.Click(recipes[0]);
		Assert.Equal(new[] { "50", "2", "" }, craft.CrystalsTexts.Select(t => t.text));
		Assert.True(craft.CraftButton.interactable);
		int sent = Requests().Count;
		Press("CraftButton");
		Frames(200);
		JSONObject request = new JSONObject(Requests().Skip(sent).Single());
		Assert.Equal(("CraftItem", "Rifle"), (request[0].str, request[3].str));
		Assert.InRange(int.Parse(request[4].str), 1, 4);
		Assert.False(craft.gameObject.activeSelf);
		Assert.Equal("1", GameStats.AllTheStats.RetValue("NumOfCrafts"));

		Reply("CraftItem", "[" + Item("1010", "Rifle", "Weapon", "30200").Replace("}", ",\"pure_crystals\":\"50\",\"iron\":\"1\",\"gold\":\"1\"}") + "]");
		Assert.Contains("1010", player.Inv_Items.Item_Unigue_ID);
		Assert.Equal((50, 1), (player.chara.Crystals, player.MaterialAmmount[1]));
		Assert.True(craft.MyCraft.gameObject.activeInHierarchy);
		Assert.Equal("Rifle", craft.MyCraft.ItemName.text);
	}

	[Fact]
	public void TwoCraftsAskTwiceAndEachResultButtonShowsItsItem()
	{
		GameObject rifle = Open()[0];
		Press("Plus");
		EventSystem.Click(rifle);
		Assert.Equal(new[] { "100", "4", "" }, craft.CrystalsTexts.Select(t => t.text));
		int sent = Requests().Count;
		Press("CraftButton");
		Frames(300);
		foreach ((string id, string rarity) in new[] { ("1010", "Common"), ("1011", "Rare") })
		{
			Assert.Contains("\"CraftItem\",\"76561197960265729\",\"1234\",\"Rifle\"", Requests().Last());
			Reply("CraftItem", "[" + Item(id, "Rifle", "Weapon", "30200", rarity).Replace("}", ",\"pure_crystals\":\"50\",\"iron\":\"1\",\"gold\":\"1\"}") + "]");
		}
		Assert.Equal(sent + 2, Requests().Count);
		Assert.Equal(Color.white, craft.MyCraft.ItemName.color);
		Transform results = craft.MyCraft.transform.Find("Craftedbuttons/Items_INV_Parent");
		Assert.Equal(2, results.childCount);
		EventSystem.Click(results.GetChild(1).gameObject);
		Assert.Equal(Color.green, craft.MyCraft.ItemName.color);
	}

	// Five rubies crafted in one go are five crafts; the crafter level the window shows as they are counted stays 1 (one level per 15 crafts).
	[Fact]
	public void FiveCraftsLeaveTheCrafterAtLevelOne()
	{
		GameObject ruby = Open()[1];
		for (int i = 0; i < 4; i++)
			Press("Plus");
		EventSystem.Click(ruby);
		Press("CraftButton");
		for (int i = 0; i < 600 && GameStats.AllTheStats.RetValue("NumOfCrafts") == "0"; i++)
			Frames(1);
		Assert.Equal("5", GameStats.AllTheStats.RetValue("NumOfCrafts"));
		Assert.Equal("1", craft.CrafterLvl.text);
	}

	// The crafts counted are those started: Plus pressed while the bar runs does not add to them.
	[Fact]
	public void PlusDuringTheBarDoesNotChangeTheCraftsCounted()
	{
		GameObject rifle = Open()[0];
		EventSystem.Click(rifle);
		Press("CraftButton");
		Press("Plus");
		Frames(200);
		Assert.Equal("1", GameStats.AllTheStats.RetValue("NumOfCrafts"));
	}
}
