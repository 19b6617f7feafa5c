using Steamworks;
using Xunit;

// The Steam build's leaderboards: ZENRELORSteamLeaderboard (kept from level 1) finds the boards and uploads the player's points through the Steam client.
[Collection("Launchie")]
public class SteamTests : GameTest
{
	[Theory]
	[InlineData(350, "350")]
	[InlineData(250, "300")]
	public void AllTimePointsUploadedKeepTheBestAndAreReadBackByTheAdminPanel(int total, string shown)
	{
		SteamUserStats.Reset();
		Lobby();
		player.chara.Player_Rank_PointsTotal = 300;
		ZENRELORSteamLeaderboard.SteamLeaderboards.CheckGlobalnLeaderboard();
		Frames(2);
		Reply("AddSeasonPoints", "[{\"user_seasonpts\":\"40\",\"user_totalspts\":\"" + total + "\",\"user_seasonthesis\":\"3\",\"user_alltimethesis\":\"9\"}]");
		Assert.Equal(40, player.chara.Player_Rank_Points);
		AdminManagerNew admin = Make<AdminManagerNew>("Admin", a => a.socket = socket);
		Frames(130);
		Assert.Equal(new[] { SteamAPI.PersonaName }, admin.SteamUserNickNames);
		Assert.Equal(new[] { shown }, admin.SteamUserPoints);
	}
}
