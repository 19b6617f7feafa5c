using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Purifying items from the lobby's inventory: the crystals their rarity, slots and levels are worth, then the server's answers delete them and show the rewards.
[Collection("Launchie")]
public class PurifyTests : GameTest
{
	private Inventory inv;

	private static void Press(string label)
	{
		EventSystem.Click(Scenes.Find(label));
	}

	// The lobby with the item to purify (1006) and what the test adds, the weapons listed in the profile window.
	private void Open(string rarity, string level, string picked, int slots, string[] filled, params (string, string)[] rows)
	{
		inv = Lobby(rows.Prepend(("RefreshItems", Item("1006", "Blaster", "Weapon", "30100", rarity, level, picked, slots, filled))).ToArray());
		Press("PROFILE");
		Frames(40);
		Press("WeaponL");
		Frames(1);
	}

	// 1006 picked in its list and purified.
	private void Pick(string rarity, string level, string picked, int slots, params string[] filled)
	{
		Open(rarity, level, picked, slots, filled);
		EventSystem.Click(inv.AllButtons[1][0][0]);
		Press("PURIFY");
	}

	[Theory]
	[InlineData("Common", "1", "1", 0, 5)]
	[InlineData("Unique", "9", "6", 3, 20)]
	public void TheRewardCountsRaritySocketedSlotsAndLevels(string rarity, string level, string picked, int slots, int crystals)
	{
		Pick(rarity, level, picked, slots, "A_5", "A_5");
		Assert.True(inv.PurifyWindow.activeSelf);
		Assert.Equal("x " + crystals, inv.PurifyResults.value.text);
		Assert.Equal("Pure Crystal x " + crystals, inv.PurifyResults.purifiesParent.GetComponentInChildren<Text>(true).text);
	}

	[Fact]
	public void AcceptingCreditsTheCrystalsAndTheServersAnswersDeleteTheItemAndShowTheRewards()
	{
		Pick("Common", "1", "1", 0);
		Assert.False(inv.PurifyResults.gameObject.activeSelf);
		int sent = Requests().Count;
		Press("PurifyButton");
		Assert.Equal("PURIFIES LEFT : 1", inv.LoadingPurifyText.text);
		Assert.False(inv.ClosePurifyWindow.gameObject.activeSelf);
		Frames(2);
		Assert.Equal("[\"AddCrystal\",\"76561197960265729\",\"1234\",\"pure_crystals\",\"5\"]", Requests()[sent]);
		while (!Requests().Last().Contains("DeleteItem"))
		{
			Reply("AddCrystal", "[{\"pure_crystals\":\"105\",\"iron\":\"3\",\"gold\":\"1\"}]");
			Frames(40);
		}
		Reply("DeleteItem", "[]");
		Assert.Equal(105, player.chara.Crystals);
		Assert.DoesNotContain("1006", inv.ItemsUniqueIds[1][0]);
		Assert.True(inv.PurifyResults.gameObject.activeSelf);
		Assert.True(inv.ClosePurifyWindow.gameObject.activeSelf);
		Assert.False(inv.PurifyWindow.activeSelf);
	}

	// A purify whose roll asks a gem (above 89, one in ten; the test makes that roll's call): the server's Ruby shows in the results and, after their CLOSE, joins the crystal list with its icon.
	[Fact]
	public void AGemFromAPurifyShowsInTheResultsAndJoinsTheCrystalList()
	{
		Open("Common", "1", "1", 0, new string[0], ("GetDroppableItemList", RubyRow));
		EventSystem.Click(inv.AllButtons[1][0][0]);
		Press("PURIFY");
		Press("PurifyButton");
		if (SocketManagerV2.ZENRELORSockets.GemsRewardsName.Count == 0)
			LootV2.TheLootSystem.GemReward();
		Frames(2);
		while (!Requests().Last().Contains("DeleteItem"))
		{
			if (Requests().Last().Contains("PickItem"))
				Reply("PickItem", "[" + Item("1010", "Ruby", "Gem", "50100") + "]");
			else
				Reply("AddCrystal", "[{\"pure_crystals\":\"105\",\"iron\":\"3\",\"gold\":\"1\"}]");
			Frames(40);
		}
		Reply("DeleteItem", "[]");
		Frames(2);
		Assert.True(inv.PurifyResults.gameObject.activeSelf);
		Assert.Contains("Ruby", inv.PurifyResults.purifiesParent.GetComponentsInChildren<Text>().Select(t => t.text));
		Press("ClosePurifyResults");
		Assert.Equal("50100", Assert.Single(inv._CrystalsButtons).transform.Find("Image/ImageIcon").GetComponent<Image>().sprite.name);
	}

	// Mass purify with the Rare 1006 shown, the Common 1007 and the worn 1004 picked: the worn one is dropped, the other two are paid in one total and deleted.
	[Fact]
	public void MassPurifyPaysTheUnwornPicksInOneTotalAndDeletesThem()
	{
		Open("Rare", "1", "1", 0, new string[0], ("RefreshItems", Item("1007", "Blaster", "Weapon", "30100")));
		EventSystem.Click(inv.AllButtons[1][0][1]);
		Press("ENABLE MASS PURIFY");
		Frames(1);
		EventSystem.Click(inv.AllButtons[1][0][0]);
		EventSystem.Click(inv.AllButtons[1][0][2]);
		Frames(2);
		Press("PURIFY SELECTED : 1 ITEMS");
		Assert.Equal("x 12", inv.PurifyResults.value.text);
		int sent = Requests().Count;
		Press("PurifyButton");
		Frames(2);
		Assert.Equal("PURIFIES LEFT : 2", inv.LoadingPurifyText.text);
		while (!Requests().Last().Contains("DeleteItem"))
		{
			Reply("AddCrystal", "[{\"pure_crystals\":\"112\",\"iron\":\"3\",\"gold\":\"1\"}]");
			Frames(40);
		}
		Assert.Equal("[\"AddCrystal\",\"76561197960265729\",\"1234\",\"pure_crystals\",\"12\"]", Assert.Single(Requests().Skip(sent), r => r.Contains("pure_crystals")));
		for (int i = 0; i < 2; i++)
		{
			Reply("DeleteItem", "[]");
			Frames(40);
		}
		Assert.Equal(new[] { "1007", "1006" }, Requests().Skip(sent).Where(r => r.Contains("DeleteItem")).Select(r => r.Split('"')[7]));
		Assert.Equal(new[] { "1004", "1003" }, inv.ItemsUniqueIds[1][0]);
	}
}
