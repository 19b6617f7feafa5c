using Steamworks;
using UnityEngine;
using Xunit;

// The Steam build: SteamManager pumps the callbacks each frame; stats, achievements and leaderboards go through the Steam client.
[Collection("Launchie")]
public class SteamTests : GameTest
{
	public SteamTests()
	{
		Make<SteamManager>("SteamManager");
		Server(SocketManagerV2.GamePlatforms.Steam);
	}

	[Fact]
	public void StatsFromSteamUnlockReachedAchievementsAndPlayIsStoredBack()
	{
		ZENRELORSteamAchievements steam = Make<ZENRELORSteamAchievements>("SteamAchievements", a =>
		{
			a.AchievementNames.AddRange(new[] { "KillsAch1", "KillsAch2" });
			a.AchievementAchieved.AddRange(new[] { false, false });
			a.AchievementDesc.AddRange(new[] { "", "" });
		});
		Make<AchievementList>("Achievements", a => a.AchievementsCodeNames.AddRange(steam.AchievementNames));
		GameStats stats = Make<GameStats>("Stats", s =>
		{
			s.StatsCodeNames.Add("Kills");
			s.StatsCurValues.Add(12);
			s.AchievementStat.Add(true);
			s.AchievementStatAmmount.Add("10,50");
		});
		Make<ZENRELORSteamStats>("SteamStats");
		Frames(90);
		Assert.Equal(new[] { true, false }, steam.AchievementAchieved);
		Assert.True(SteamUserStats.GetAchievement("KillsAch1", out bool achieved) && achieved);
		stats.IncreaseStat("Kills", 40);
		Frames(2);
		Assert.True(SteamUserStats.GetStat("Kills", out int kills));
		Assert.Equal(52, kills);
		Assert.Equal(52, stats.StatsCurValues[0]);
	}

	[Theory]
	[InlineData(350, "350")]
	[InlineData(250, "300")]
	public void AllTimePointsUploadedKeepTheBestAndAreReadBackByTheAdminPanel(int total, string shown)
	{
		player.chara.Player_Rank_PointsTotal = 300;
		ZENRELORSteamLeaderboard boards = Make<ZENRELORSteamLeaderboard>("SteamLeaderboards");
		Frames(2);
		boards.CheckGlobalnLeaderboard();
		Frames(2);
		Reply("AddSeasonPoints", "[{\"user_seasonpts\":\"40\",\"user_totalspts\":\"" + total + "\",\"user_seasonthesis\":\"3\",\"user_alltimethesis\":\"9\"}]");
		Assert.Equal(40, player.chara.Player_Rank_Points);
		AdminManagerNew admin = Make<AdminManagerNew>("Admin", a => a.socket = socket);
		Frames(130);
		Assert.Equal(new[] { SteamAPI.PersonaName }, admin.SteamUserNickNames);
		Assert.Equal(new[] { shown }, admin.SteamUserPoints);
	}
}
