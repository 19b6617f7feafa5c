using System;
using Xunit;

// The season countdown: the server's GetCurrentSeason reply starts SeasonScript (on the socket manager) ticking into the lobby menu's label.
[Collection("Launchie")]
public class SeasonTests : GameTest
{
	[Theory]
	[InlineData(95430, "OPEN: - 1 DAYS 02:30 HOURS")]
	[InlineData(-60, "CLOSED")]
	// Ten hours or more with minutes under ten.
	[InlineData(36330, "OPEN: - 0 DAYS 10:05 HOURS")]
	public void TheSeasonEndFromTheServerCountsDownInTheMenu(int secondsLeft, string shown)
	{
		Lobby();
		string end = DateTime.UtcNow.AddSeconds(secondsLeft).ToString("yyyy-MM-dd HH:mm:ss");
		Reply("GetCurrentSeason", "[{\"season_num\":\"4\",\"season_enddate\":\"" + end + "\"}]");
		Frames(70);
		Assert.Equal("4", UI_NEW_CONTROLLER.MyUI.CurrentSeasonText.text);
		Assert.Equal(shown, UI_NEW_CONTROLLER.MyUI.SeasonTimeLeft.text);
	}
}
