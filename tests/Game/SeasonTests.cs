using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The season countdown: the server's GetCurrentSeason reply starts SeasonScript (on the socket manager) ticking into the menu's label.
[Collection("Launchie")]
public class SeasonTests : GameTest
{
	private static T New<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	[Theory]
	[InlineData(95430, "OPEN: - 1 DAYS 02:30 HOURS")]
	[InlineData(-60, "CLOSED")]
	public void TheSeasonEndFromTheServerCountsDownInTheMenu(int secondsLeft, string shown)
	{
		SocketManagerV2 server = Server();
		Make<SeasonScript>(null, null, server.gameObject);
		UI_NEW_CONTROLLER ui = Make<UI_NEW_CONTROLLER>("Canvas", u =>
		{
			u.MusicTextSlider = New<Slider>();
			u.FxTextSlider = New<Slider>();
			u.MusicText = New<Text>();
			u.FxText = New<Text>();
			u.MusicOff = New<Toggle>();
			u.SeasonTimeLeft = New<Text>();
			u.CurrentSeasonText = New<Text>();
		});
		string end = DateTime.UtcNow.AddSeconds(secondsLeft).ToString("yyyy-MM-dd HH:mm:ss");
		Reply("GetCurrentSeason", "[{\"season_num\":\"4\",\"season_enddate\":\"" + end + "\"}]");
		Frames(70);
		Assert.Equal("4", ui.CurrentSeasonText.text);
		Assert.Equal(shown, ui.SeasonTimeLeft.text);
	}
}
