// The lobby's trade house, leaderboards and stats page as the saved scene holds them, and the achievements the kept objects of level 1 know.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The stats that unlock achievements and their thresholds (threshold n unlocks <stat>Ach<n>).
	static readonly (string stat, string thresholds)[] Thresholds = { ("NumOfCrafts", "2,15,150"), ("DunCompleted", "1,10,100"), ("PickUps", "50,500"), ("Purifies", "10,100"), ("Criticals", "100,1000") };

	/// <summary>
	/// Marks each threshold stat as an achievement stat, then registers one achievement per
	/// threshold. For example, NumOfCrafts with "2,15,150" yields NumOfCraftsAch1 through
	/// NumOfCraftsAch3. The names in NamedAchievements are added after all the threshold ones.
	/// </summary>
	static void Achievements(GameStats stats, GameObject steam)
	{
		AchievementList list = steam.GetComponent<AchievementList>();
		ZENRELORSteamAchievements achievements = steam.GetComponent<ZENRELORSteamAchievements>();
		foreach ((string stat, string thresholds) in Thresholds)
		{
			// The stat's position in StatsCodeNames is the index used into AchievementStat and
			// AchievementStatAmmount.
			int i = stats.StatsCodeNames.IndexOf(stat);
			stats.AchievementStat[i] = true;
			stats.AchievementStatAmmount[i] = thresholds;
			for (int n = 1; n <= thresholds.Split(',').Length; n++)
				Achievement(list, achievements, stat + "Ach" + n);
		}
		foreach (string name in NamedAchievements)
			Achievement(list, achievements, name);
	}

	/// <summary>
	/// Appends to six lists together, so one index names the same achievement in both
	/// AchievementList and ZENRELORSteamAchievements. Each achievement starts unachieved, with an
	/// empty description and its code name as its display name.
	/// </summary>
	static void Achievement(AchievementList list, ZENRELORSteamAchievements achievements, string name)
	{
		list.AchievementsCodeNames.Add(name);
		list.AchievementsNames.Add(name);
		list.AchievementsDescriptions.Add(string.Empty);
		achievements.AchievementNames.Add(name);
		achievements.AchievementAchieved.Add(false);
		achievements.AchievementDesc.Add(string.Empty);
	}

	static void LobbyBoards(UI_NEW_CONTROLLER ui, Inventory inventory)
	{
		Press(ui.MainMenu, "TRADE HOUSE", "TRADE HOUSE", () => ui.SwitchMenu(4));
		TradeHouse trade = ui.Tradehouse.GetComponent<TradeHouse>();
		trade.CategoriesMenu = Child(ui.Tradehouse, "Categories");
		trade.TradeItems = Child(ui.Tradehouse, "TradeItems");
		trade.TradeItemsButCat = Prefab("host/TradeCategory", go => Label(go, "Text"), typeof(Image), typeof(Button), typeof(TradehouseButton));
		// Category tiles and item tiles share TradehouseButton, and this flag marks the category
		// prefab.
		trade.TradeItemsButCat.GetComponent<TradehouseButton>().Category = true;
		trade.TradeItemsButItem = Prefab("host/TradeItem", TradeIcon, typeof(Image), typeof(Button), typeof(TradehouseButton));
		trade.SelectedItemIcon = Child(ui.Tradehouse, "SelectedItem");
		// The selected-item panel gets the same icon children as an item tile, plus a rarity image
		// beneath it.
		TradeIcon(trade.SelectedItemIcon);
		Child(trade.SelectedItemIcon, "ImageRarity", typeof(Image));
		trade.ItemName = Label(ui.Tradehouse, "ItemName");
		trade.LevelText = Label(ui.Tradehouse, "LevelText");
		// Four stat labels, TradeStat0 to TradeStat3.
		trade.StatsText = Enumerable.Range(0, 4).Select(i => Label(ui.Tradehouse, "TradeStat" + i)).ToArray();
		// The item tiles are named by index like the inventory's, whose list belongs to the profile window.
		inventory.ParentInvList.transform.SetParent(ui.Profiles.transform, false);

		// Each name is both the child object's name and the public field on UI_NEW_CONTROLLER that
		// it is assigned to by reflection.
		foreach (string board in new[] { "SeasonParent", "GlobalParent", "GuildParent" })
			typeof(UI_NEW_CONTROLLER).GetField(board).SetValue(ui, Child(ui.Leaderboard, board));
		// Row prefab for the season leaderboard, with Rank, Name and Points labels.
		Prefab("SeassonRankLeaderboard", go => { Label(go, "Rank"); Label(go, "Name"); Label(go, "Points"); }, typeof(Image));

		// The stats page listens on the canvas, where GameStats sends ReLoadStats; its rows go into the stats window.
		StatsWindow page = ui.gameObject.AddComponent<StatsWindow>();
		page.WeaponStatsParent = Child(ui.TheGameStats, "WeaponStats");
		page.DungeonStatsParent = Child(ui.TheGameStats, "DungeonStats");
		page.OtherStatsParent = Child(ui.TheGameStats, "OtherStats");
		// The three lists pick which stat code names go under each parent.
		page.WeaponStats.AddRange(new[] { "Criticals", "EnergyMissileKill", "EnergyMissileDmg", "Immortals", "Untouchable" });
		page.DungeonStats.AddRange(new[] { "DunCompleted", "DungeonsFinInRow", "PickUps", "Crystals", "SelfSupportItemsUsed", "MassSupportItemsUsed" });
		page.OtherStats.AddRange(new[] { "NumOfCrafts", "Purifies", "BadgeSuppporter", "BadgePlayerOverall", "BadgeKiller", "BadgeDestroyer", "BadgeDefender", "PlayWithLightArmourTime", "PlayWithMedicArmourTime", "PlayWithHeavyArmourTime" });
		Prefab("Stat", go => { Label(go, "Name"); Label(go, "Points"); });
	}

	static void TradeIcon(GameObject go)
	{
		// The nesting runs from go to Image to ImageIcon, and both children carry an Image
		// component.
		Child(Child(go, "Image", typeof(Image)), "ImageIcon", typeof(Image));
	}
}
