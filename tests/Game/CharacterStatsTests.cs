/*
 * Checks the stats two ways: through the lobby's profile panel after helms are equipped by
 * clicking, and on a server player by adding and removing mods in code.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// CharacterData's stats: the bases the worn items add (shown in the lobby's stats panel) and the mods effects add and take off.
[Collection("Launchie")]
public class CharacterStatsTests : GameTest
{
	[Fact]
	public void TheWornHelmsDefenceCountsOnceAndSwapsWithTheHelm()
	{
		// Before the test equips anything, the defence base reads 10 and the third stat row shows
		// it in lime.
		Inventory inv = Lobby(("RefreshItems", Item("1007", "Helmet", "Armor_Head", "10100", "Rare")));
		Scenes.Find("PROFILE").GetComponent<Button>().Press();
		Frames(40);
		Text shown = GameObject.Find("CharacterStatsDetail").transform.Find("Player Stat3/Text").GetComponent<Text>();
		Assert.Equal((10f, "<color=lime>10</color>"), (player.chara.PlayerDefenceBase, shown.text));
		// Equipping the first item shows 15 and the second brings back 10, so the new helm's
		// defence replaces the old one rather than adding to it.
		foreach ((int item, string defence) in new[] { (0, "15"), (1, "10") })
		{
			EventSystem.Click(Scenes.Find("Head"));
			Frames(1);
			EventSystem.Click(inv.AllButtons[0][0][item]);
			inv.SelectedItemInfos.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().Press();
			Assert.Equal("<color=lime>" + defence + "</color>", shown.text);
		}
	}

	[Fact]
	public void ModsAddAndComeOffSkillModsKeepTheirSignAndLuckSetsTheCriticalChance()
	{
		Server();
		// Every skill mod starts at zero, so slot 5 reading -0.25 shows that the SK05 mod kept its
		// minus sign.
		player.chara.PlayerSkillsMods = Enumerable.Repeat(0f, 19).ToList();
		player.chara.PlayerLuckyBoostBase = 90;
		player.AddMod("LUC20");
		player.AddMod("SK05-0.25");
		player.AddMod("DEF_5");
		Assert.Equal(3.6f, player.chara.CriticalChance, 3);
		Assert.Equal((-0.25f, 0f), (player.chara.PlayerSkillsMods[5], player.chara.PlayerDefenceMod));
		player.RemoveMod("LUC20");
		Assert.Equal(3f, player.chara.CriticalChance, 3);
	}
}
