/*
 * Drives GameStats from crafting, IncreaseStat and a server reply, then checks values, stats-page
 * rows, Steam stats and unlocked achievements. Setup builds a server of the given platform with
 * two integer stats and two float stats. Kills and Distance carry comma-separated thresholds, and
 * the armour-time pair carries none. AchievementList holds KillsAch1, KillsAch2 and DistanceAch1
 * in that order, which is the order Unlocked returns by reading the private AchievementsUnLocked
 * list through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

// GameStats as the game feeds it (crafting in the lobby, IncreaseStat from play, the server's GetPlayerStats reply), the stats page and the achievements its thresholds unlock.
[Collection("Launchie")]
public class StatsTests : GameTest
{
	private GameStats stats;
	private AchievementList achievements;

	private void Setup(SocketManagerV2.GamePlatforms platform, string killThresholds = "10,50")
	{
		Server(platform).NewGameStat = true;
		Make<ZENRELORSteamStats>("SteamStats");
		achievements = Make<AchievementList>("Achievements", a => a.AchievementsCodeNames.AddRange(new[] { "KillsAch1", "KillsAch2", "DistanceAch1" }));
		stats = Make<GameStats>("Stats", s =>
		{
			s.StatsCodeNames.AddRange(new[] { "Kills", "PlayWithLightArmourTime" });
			s.AchievementStat.AddRange(new[] { true, false });
			s.AchievementStatAmmount.AddRange(new[] { killThresholds, "" });
			s.FloatStatsCodeNames.AddRange(new[] { "Distance", "PlayWithLightArmourTimeHours" });
			s.FloatAchievementStat.AddRange(new[] { true, false });
			s.FloatAchievementStatAmmount.AddRange(new[] { "2", "" });
		});
	}

	private List<bool> Unlocked()
	{
		return (List<bool>)typeof(AchievementList).GetField("AchievementsUnLocked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(achievements);
	}

	// The stats page's row for a stat: its name and value.
	private static string Row(string stat)
	{
		// Pairs each Text named "Name" whose text is the stat plus " : " with its sibling "Points"
		// text, giving e.g. "NumOfCrafts : 2"; no match yields an empty string.
		return string.Join(" ", Object.FindObjectsOfType<Text>().Where(t => t.name == "Name" && t.text == stat + " : ").Select(t => t.text + t.transform.parent.Find("Points").GetComponent<Text>().text));
	}

	private static void Press(string button)
	{
		Scenes.Find(button).GetComponent<Button>().Press();
		Frames(1);
	}

	[Fact]
	public void StatsListsTheStatsTwoCraftsRaiseNumOfCraftsOnSteamAndTheNextStartUnlocksItsAchievement()
	{
		SteamUserStats.Reset();
		Lobby(("GetDroppableItemList", "{\"item_name\":\"Ruby\",\"item_type\":\"Gem\",\"item_baseid\":\"50100\",\"item_primary\":\"12\",\"item_rate\":\"1\",\"item_energy\":\"5\",\"item_weight\":\"8\",\"item_rarity\":\"Common\",\"icon_name\":\"i\",\"droppable\":\"true\",\"boss_dropable\":\"false\",\"item_craftable\":\"true\",\"pure_crystals\":\"10\",\"iron\":\"0\",\"gold\":\"0\",\"item_craftlevel\":\"1\"}"));
		Frames(300);
		Press("STATS");
		Assert.Equal(new[] { "Criticals : 0", "DunCompleted : 0", "NumOfCrafts : 0" }, new[] { "Criticals", "DunCompleted", "NumOfCrafts" }.Select(Row));
		for (int i = 0; i < 2; i++)
		{
			Press("BACK");
			Press("CRAFT");
			EventSystem.Click(player.RecipesButtons.Single());
			Press("CraftButton");
			Frames(200);
			// Each craft reply reports the crafted item with pure crystals down by ten per loop:
			// 90, then 80.
			Reply("CraftItem", "[" + Item("101" + i, "Ruby", "Gem", "50100").Replace("}", ",\"pure_crystals\":\"" + (90 - 10 * i) + "\",\"iron\":\"3\",\"gold\":\"1\"}") + "]");
			Frames(10);
		}
		Assert.True(SteamUserStats.GetStat("NumOfCrafts", out int crafts));
		// Two crafts give 2 both in the Steam stat and in the game's own value.
		Assert.Equal((2, "2"), (crafts, GameStats.AllTheStats.RetValue("NumOfCrafts")));
		Press("BACK");
		Press("STATS");
		Assert.Equal("NumOfCrafts : 2", Row("NumOfCrafts"));
		Assert.False(SteamUserStats.GetAchievement("NumOfCraftsAch1", out bool achieved) && achieved);

		// The next start reads the stats back from Steam and unlocks what they reach.
		Engine.Reset();
		PhotonNetwork.Reset();
		Lobby();
		Frames(300);
		Assert.True(SteamUserStats.GetAchievement("NumOfCraftsAch1", out achieved) && achieved);
		// A count of 2 reaches the first NumOfCrafts threshold only.
		Assert.False(SteamUserStats.GetAchievement("NumOfCraftsAch2", out achieved) && achieved);
	}

	[Fact]
	public void KillsCountUpUnlockTheirThresholdsAndReachTheServer()
	{
		Setup(SocketManagerV2.GamePlatforms.NonSteam);
		stats.IncreaseStat("Kills", 7);
		// 7 then 5 makes 12: past the threshold 10, short of 50, so only KillsAch1 unlocks.
		stats.IncreaseStat("Kills", 5);
		Assert.Equal("12", stats.RetValue("Kills"));
		Assert.Equal(new[] { true, false, false }, Unlocked());
		Frames(2);
		// The single request expected carries 7, the first increment, not the running 12.
		Assert.Equal("[\"UpdatePlayerStats\",\"p1\",\"pw\",\"Kills\",\"7\"]", Requests().Single());
	}

	[Theory]
	[InlineData(SocketManagerV2.GamePlatforms.Steam, "359,1", 0.1f)]
	[InlineData(SocketManagerV2.GamePlatforms.NonSteam, "540", 0.15f)]
	public void ArmourTimeRollsOverIntoHours(SocketManagerV2.GamePlatforms platform, string seconds, float hours)
	{
		Setup(platform);
		foreach (string s in seconds.Split(','))
		{
			// Seconds roll into hours: on Steam 359 then 1 make 360, giving 0.1; without Steam 540
			// gives 0.15; both leave the seconds counter at 0.
			stats.IncreaseStat("PlayWithLightArmourTime", int.Parse(s));
		}
		Assert.Equal(0, stats.StatsCurValues[1]);
		Assert.Equal(hours, stats.FloatStatsCurValues[1], 4);
	}

	[Fact]
	public void StatsReadFromTheServerAreRoundedAndUnlockWhatTheyReach()
	{
		Setup(SocketManagerV2.GamePlatforms.NonSteam);
		// Values arrive as strings; 55 kills passes 10 and 50, and distance 2.36 passes 2, so all
		// three achievements unlock, and distance reads back rounded to one decimal as "2.4".
		Reply("GetPlayerStats", "[{\"Kills\":\"55\",\"PlayWithLightArmourTime\":\"0\",\"Distance\":\"2.36\",\"PlayWithLightArmourTimeHours\":\"0\"}]");
		Assert.Equal(55, stats.StatsCurValues[0]);
		Assert.Equal("2.4", stats.RetValue("Distance"));
		Assert.Equal(new[] { true, true, true }, Unlocked());
	}

	[Fact]
	public void ABadThresholdIsLoggedAndTheCountKept()
	{
		Setup(SocketManagerV2.GamePlatforms.NonSteam, "10,lots");
		List<string> logged = new List<string>();
		// The handler is removed in finally so it stays off later tests even if IncreaseStat
		// throws.
		Engine.Logged += Log;
		try
		{
			// 12 passes the valid threshold 10; parsing "lots" raises a logged FormatException,
			// yet the count becomes 12 and KillsAch1 still unlocks.
			stats.IncreaseStat("Kills", 12);
		}
		finally
		{
			Engine.Logged -= Log;
		}
		Assert.Equal(12, stats.StatsCurValues[0]);
		Assert.Equal(new[] { true, false, false }, Unlocked());
		Assert.Contains(logged, l => l.Contains("FormatException"));

		void Log(string text, LogType type) => logged.Add(text);
	}
}
