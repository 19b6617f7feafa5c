using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The lobby's inventory (start program level 2 after the example login): lists built from the server's items, item buttons, equipping, profiles, deleting and crystals.
[Collection("Launchie")]
public class InventoryTests : GameTest
{
	private Inventory inv;

	// The lobby with one more Blaster (1006, not equipped) and what the test adds, the profile window opened from the main menu.
	private void Open(params (string, string)[] rows)
	{
		inv = Lobby(rows.Prepend(("RefreshItems", Item("1006", "Blaster", "Weapon", "30100", "Rare"))).ToArray());
		Scenes.Find("PROFILE").GetComponent<Button>().Press();
		Frames(40);
	}

	// An equipment slot pressed (its scene hook opens its category), then an item button of the list clicked.
	private void Pick(int category, int sub, string slot, int item)
	{
		inv.Inv_Items_Setup(category, sub, slot, true);
		Frames(1);
		EventSystem.Click(inv.AllButtons[category][sub][item]);
	}

	private bool Marked(int item) => inv.AllButtons[1][0][item].transform.Find("Equip").gameObject.activeSelf;

	[Fact]
	public void TheServersItemsFillTheCategoriesAndTheProfileIsWorn()
	{
		Open();
		Assert.Equal(new[] { "1001", "1002", "1006,1004,1003", "", "1005", "" }, inv.ItemsUniqueIds.SelectMany(c => c).Select(s => string.Join(",", s)).ToArray());
		Assert.Equal(new[] { "0", "1", "2" }, inv.AllButtons[1][0].Select(b => b.name));
		Assert.Equal(new[] { false, true, true }, new[] { 0, 1, 2 }.Select(Marked));
		Assert.Equal((40, 21), (inv.WeightMax, inv.CurrentWeight));
		Assert.True(inv.Profiles[0].GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void AClickedItemIsShownAndEquippingItThenEmptyingAnOffhandSavesTheProfile()
	{
		Open();
		Pick(1, 0, "WeaponL", 0);
		Assert.Equal((0, "Blaster", "Rare"), (inv.SelectedItem, inv.SelectedItemInfos.ItemName.text, inv.SelectedItemInfos.Rarity.text));
		Button equip = inv.SelectedItemInfos.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>();
		Assert.True(equip.interactable);
		equip.Press();
		Assert.Equal(("1006", "1003"), (player.chara.Equiped_L_Weapon_Item_UID, player.chara.Equiped_R_Weapon_Item_UID));
		Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(Marked));

		int sent = Requests().Count;
		inv.Inv_Items_Setup(3, 0, "Offhand1", true);
		inv.SendMessage("EmptySelected");
		Frames(2);
		Assert.Equal("[\"UpdateProfile\",\"1\",\"76561197960265729\",\"1234\",\"profile_lhand\",\"1006\"]", Requests().Skip(sent).Single());
		Assert.Equal(new[] { "1006", "null" }, player.chara.EquipedProfileUIDs[0].GetRange(5, 2));
		Assert.False(inv.AllButtons[3][0][0].transform.Find("Equip").gameObject.activeSelf);
	}
}
