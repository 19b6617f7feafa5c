using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Purifying an item from the lobby's inventory: the crystals its rarity, slots and levels are worth, then the server's answers delete it and show the rewards.
[Collection("Launchie")]
public class PurifyTests : GameTest
{
	private Inventory inv;

	// The lobby with the item to purify (1006) picked in its list and purified.
	private void Pick(string rarity, string level, string picked, int slots, params string[] filled)
	{
		inv = Lobby(("RefreshItems", Item("1006", "Blaster", "Weapon", "30100", rarity, level, picked, slots, filled)));
		Scenes.Find("PROFILE").GetComponent<Button>().Press();
		Frames(40);
		inv.Inv_Items_Setup(1, 0, "WeaponL", true);
		Frames(1);
		EventSystem.Click(inv.AllButtons[1][0][0]);
		inv.PurifySelected();
	}

	[Theory]
	[InlineData("Common", "1", "1", 0, 5)]
	[InlineData("Unique", "9", "6", 3, 20)]
	public void TheRewardCountsRaritySocketedSlotsAndLevels(string rarity, string level, string picked, int slots, int crystals)
	{
		Pick(rarity, level, picked, slots, "A_5", "A_5");
		Assert.True(inv.PurifyWindow.activeSelf);
		Assert.Equal("x " + crystals, inv.PurifyResults.value.text);
		Assert.Equal("Pure Crystal x " + crystals, inv.PurifyResults.purifiesParent.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void AcceptingCreditsTheCrystalsAndTheServersAnswersDeleteTheItemAndShowTheRewards()
	{
		Pick("Common", "1", "1", 0);
		int sent = Requests().Count;
		inv.SendMessage("AcceptPurify");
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
}
