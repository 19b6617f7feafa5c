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

	private static void Press(string label)
	{
		EventSystem.Click(Scenes.Find(label));
	}

	// An equipment slot pressed (its scene hook opens its category), then an item button of the list clicked.
	private void Pick(int category, int sub, string slot, int item)
	{
		Press(slot);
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
	public void AClickedItemIsShownAndEquippingItOrEmptyingAnOffhandSavesTheProfile()
	{
		Open();
		Pick(1, 0, "WeaponL", 0);
		Assert.Equal((0, "Blaster", "Rare"), (inv.SelectedItem, inv.SelectedItemInfos.ItemName.text, inv.SelectedItemInfos.Rarity.text));
		Button equip = inv.SelectedItemInfos.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>();
		Assert.True(equip.interactable);
		int sent = Requests().Count;
		equip.Press();
		Frames(2);
		Assert.Equal(("1006", "1003"), (player.chara.Equiped_L_Weapon_Item_UID, player.chara.Equiped_R_Weapon_Item_UID));
		Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(Marked));
		Assert.Equal("[\"UpdateProfile\",\"1\",\"76561197960265729\",\"1234\",\"profile_lhand\",\"1006\"]", Requests().Skip(sent).Single());
		Assert.False(equip.interactable);

		Press("Offhand1");
		Press("EMPTY");
		Assert.Equal("null", player.chara.EquipedProfileUIDs[0][6]);
		Assert.False(inv.AllButtons[3][0][0].transform.Find("Equip").gameObject.activeSelf);

		// The special slot shows the worn Vest's ability.
		Press("Special");
		Assert.Equal(("INVISIBILITY", "The enemies lose sight of you for 5 seconds."), (inv.SelectedItemInfos.ItemName.text, inv.SelectedItemInfos.transform.Find("SpecialDesc").GetComponent<Text>().text));
	}

	[Fact]
	public void MassPurifyKeepsOnlyUnwornPicksAndLeavingItDropsThem()
	{
		Open();
		Press("WeaponL");
		Press("ENABLE MASS PURIFY");
		Frames(1);
		EventSystem.Click(inv.AllButtons[1][0][0]);
		EventSystem.Click(inv.AllButtons[1][0][1]);
		Frames(2);
		Assert.Equal(new[] { "1006" }, inv.PurifyIds);
		Assert.True(inv.MassPurifyMode.activeSelf);
		Assert.Equal("PURIFY SELECTED : 1 ITEMS", inv.MassPurifyMode.GetComponentInChildren<Text>().text);
		Press("DISABLE MASS PURIFY");
		Frames(1);
		Assert.Empty(inv.PurifyIds);
		Assert.False(inv.MassPurifyMode.activeSelf);
	}

	[Fact]
	public void DeletingAnUnwornItemAsksTheServerWhoseAnswerRenumbersTheButtons()
	{
		Open();
		Pick(1, 0, "WeaponL", 0);
		int sent = Requests().Count;
		Press("DELETE");
		Frames(2);
		Assert.Equal("[\"DeleteItem\",\"76561197960265729\",\"1234\",\"1006\"]", Requests().Skip(sent).Single());
		Reply("DeleteItem", "[]");
		Assert.Equal(new[] { "1004", "1003" }, inv.ItemsUniqueIds[1][0]);
		Assert.Equal(new[] { "0", "1" }, inv.AllButtons[1][0].Select(b => b.name));
		Assert.DoesNotContain("1006", player.Inv_Items.Item_Unigue_ID);

		Pick(1, 0, "WeaponL", 0);
		Press("DELETE");
		Frames(2);
		Assert.Equal(sent + 1, Requests().Count);
	}

	// The second profile wears another helm and the Blaster: its toggle switches to it, the stats panel follows, and RENAME names it.
	[Fact]
	public void AnotherProfileIsWornShownRenamedAndRemembered()
	{
		Open(("RefreshItems", Item("1007", "Helmet", "Armor_Head", "10100", "Rare")));
		player.chara.EquipedProfileUIDs[1][2] = "1007";
		player.chara.EquipedProfileUIDs[1][5] = "1006";
		player.chara.EquipedProfileUIDs[1][6] = "null";
		Press("Profile1");
		Assert.Equal(("1007", "1006", "null"), (player.chara.Equiped_Head_Item_UID, player.chara.Equiped_L_Weapon_Item_UID, player.chara.Equiped_Offhand_1_Item_UID));
		Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(Marked));
		Assert.False(inv.AllButtons[3][0][0].transform.Find("Equip").gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("ProfileSetUp"));
		Assert.True(inv.SelectedProfileIcons[1].activeSelf);
		Assert.Equal("<color=lime>15</color>", GameObject.Find("CharacterStatsDetail").transform.Find("Player Stat3/Text").GetComponent<Text>().text);
		Scenes.Find("ProfileName").GetComponent<InputField>().text = "Tank";
		Press("RENAME");
		Assert.Equal("Tank", player.chara.EquipedProfileUIDs[1][1]);
	}

	// The colour window (COLORS): a swatch tints the worn helm, whose swatch image shows it; switching the profile with the window open sends the profile's colours, switching back wears them again; the helm's reset puts back its own colour and CLOSE sends that.
	[Fact]
	public void TheColourWindowTintsTheWornHelmAndSendsTheProfilesColours()
	{
		Open();
		Renderer helm = inv.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[0].GetComponent<Renderer>();
		string rest = string.Concat(Enumerable.Repeat("|300,300,300,300,300,300", 4)), request = "[\"UpdateProfile\",\"1\",\"76561197960265729\",\"1234\",\"profile_effects\",\"";
		Press("COLORS");
		Press("HeadRed");
		Frames(1);
		Assert.Equal((Color.red, Color.red, true), (helm.material.GetColor("_Color"), inv.HeadMain.color, inv.HeadMain.gameObject.activeInHierarchy));
		string[] sent = Requests().ToArray();
		Press("Profile1");
		Frames(2);
		Assert.Equal(request + "1,0,0,300,300,300" + rest + "\"]", Requests().Except(sent).Single());
		Reply("UpdateProfile", "[{\"profile_id\":\"1\",\"profile_name\":\"Profile 1\",\"profile_head\":\"1001\",\"profile_body\":\"1002\",\"profile_rhand\":\"1003\",\"profile_lhand\":\"1004\",\"profile_ohand1\":\"1005\",\"profile_ohand2\":\"null\",\"profile_ohand3\":\"null\",\"profile_ohand4\":\"null\",\"profile_effects\":\"1,0,0,300,300,300" + rest + "\"}]");
		Assert.Equal(Color.white, helm.material.GetColor("_Color"));
		Press("Profile0");
		Assert.Equal(Color.red, helm.material.GetColor("_Color"));
		Press("HeadReset");
		Frames(1);
		Assert.Equal((Color.white, false), (helm.material.GetColor("_Color"), inv.HeadMain.gameObject.activeInHierarchy));
		sent = Requests().ToArray();
		Press("CloseColorize");
		Frames(2);
		Assert.Equal(request + "300,300,300,300,300,300" + rest + "\"]", Requests().Except(sent).Single());
		Assert.False(inv.ColorizeWindow.activeSelf);
	}

	// Under a locale with a decimal comma (de-DE) a yellow helm's fractional channels still go out with decimal points between the commas that part them, and the server's answer, worn again after switching the profile, reads back as the same yellow.
	[Fact]
	public void UnderADecimalCommaLocaleTheColoursGoOutAndComeBackWhole()
	{
		Open();
		Renderer helm = inv.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[0].GetComponent<Renderer>();
		string effects = "1,0.92156863,0.015686275,300,300,300" + string.Concat(Enumerable.Repeat("|300,300,300,300,300,300", 4));
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Press("COLORS");
			Press("HeadYellow");
			Frames(1);
			string[] sent = Requests().ToArray();
			Press("CloseColorize");
			Frames(2);
			Assert.EndsWith("\"profile_effects\",\"" + effects + "\"]", Requests().Except(sent).Single());
			Reply("UpdateProfile", "[{\"profile_id\":\"1\",\"profile_name\":\"Profile 1\",\"profile_head\":\"1001\",\"profile_body\":\"1002\",\"profile_rhand\":\"1003\",\"profile_lhand\":\"1004\",\"profile_ohand1\":\"1005\",\"profile_ohand2\":\"null\",\"profile_ohand3\":\"null\",\"profile_ohand4\":\"null\",\"profile_effects\":\"" + effects + "\"}]");
			Press("Profile1");
			Press("Profile0");
			Assert.Equal(Color.yellow, helm.material.GetColor("_Color"));
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	// In a mission PROFILES opens the profile menu, where the number keys switch the profile.
	[Fact]
	public void InAMissionTheOpenedProfileMenuTakesTheNumberKeys()
	{
		Mission();
		Press("PROFILES");
		Input.SetKey(KeyCode.Alpha2, true);
		Frames(1);
		Input.SetKey(KeyCode.Alpha2, false);
		Assert.Equal(1, player.chara.SelectedProfile);
		Assert.True(Scenes.Find("Profile2").GetComponent<Toggle>().isOn);
	}

	// UPGRADE on the Rare Blaster at level 1 costs (1 + 1) x 2 x 5 = 20 of the 100 crystals and shows both levels; the window's button pays and raises the level.
	[Fact]
	public void UpgradingAWeaponShowsItsCostAndBothLevelsThenPaysAndRaisesIt()
	{
		Open();
		Pick(1, 0, "WeaponL", 0);
		Press("UPGRADE");
		Assert.Equal("20/100", GameObject.Find("Item_COST").GetComponent<Text>().text);
		Assert.Equal(new[] { "LEVEL 1", "Damage : 10", "LEVEL 2", "Damage : 11" },
			new[] { "Level_Upgrade1", "Level_Upgrade2" }.SelectMany(side => new[] { "Level", "Stat1" }.Select(n => GameObject.Find(side).transform.Find(n).GetComponent<Text>().text)));
		int sent = Requests().Count;
		Press("WeaponUpdateButton");
		// The count shown beside the window is written at once, before the server takes the crystals.
		Assert.Equal("100", GameObject.Find("PlayerCrystals").GetComponentInChildren<Text>().text);
		Frames(2);
		Reply("AddCrystal", "[{\"pure_crystals\":\"80\",\"iron\":\"3\",\"gold\":\"1\"}]");
		Frames(40);
		Assert.Equal(new[] { "[\"AddCrystal\",\"76561197960265729\",\"1234\",\"pure_crystals\",\"-20\"]", "[\"ChangeItemLevel\",\"76561197960265729\",\"1234\",\"1006\",\"2\"]" }, Requests().Skip(sent));
		Assert.Equal(("UPGRADING", 80), (inv.WeaponUpdateButton.GetComponentInChildren<Text>().text, player.chara.Crystals));
	}

	[Theory]
	[InlineData(0, "1")]
	[InlineData(1, "2")]
	[InlineData(2, null)]
	public void ACrystalGoesIntoTheFirstFreeSlotAndLeavesTheStatsOfAnUnwornItemAndAFullItemRefusesIt(int filled, string slot)
	{
		Open(("GetDroppableItemList", RubyRow), ("RefreshItems", Item("1007", "Ruby", "Gem", "50100")), ("RefreshItems", Item("1008", "Ruby", "Gem", "50100")),
			("RefreshItems", Item("1009", "Blaster", "Weapon", "30100", slots: 2, filled: Enumerable.Repeat("A_5", filled).ToArray())));
		Pick(1, 0, "WeaponL", 0);
		float attack = player.chara.PlayerAttackMod;
		int sent = Requests().Count;
		Press("ASSIGN");
		Assert.Equal(slot != null, inv.CryStalAssign.activeSelf);
		if (slot == null)
			return;
		EventSystem.Click(inv._CrystalsButtons[1]);
		Assert.Equal("DAMAGE : + 10% ", inv.CryStalAssign.transform.Find("Window/Item_NAME (5)").GetComponent<Text>().text);
		Press("ASSIGN CRYSTAL");
		Frames(2);
		Assert.Equal("[\"ChangeItemSlotNr\",\"76561197960265729\",\"1234\",\"1009\",\"" + slot + "\",\"1007\"]", Requests().Skip(sent).Single());
		Assert.Equal(new[] { "1008" }, inv.ItemsUniqueIds[2][0]);
		Assert.Equal("C0", Assert.Single(inv._CrystalsButtons).name);
		Assert.Equal(attack, player.chara.PlayerAttackMod);
	}
}
