/*
 * Exercises the lobby trade house against a listing served by a local static-files server. The
 * constructor points Globals.StaticFilesURL at the server, opens the lobby, presses PROFILE, BACK
 * and TRADE HOUSE, then waits until category buttons appear. Dispose stops the server and restores
 * the URL. Open clicks a category and waits for its first item name, and Shown clicks a tile and
 * returns name, level and stat lines.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The lobby's trade house: TRADE HOUSE lists the categories of the static files' listing (TradeHouse), its buttons (TradehouseButton) load a category and show an item.
[Collection("Launchie")]
public class TradeTests : GameTest
{
	private readonly LocalServer files = new LocalServer();
	private readonly string oldUrl = Globals.StaticFilesURL;
	private readonly TradeHouse trade;

	private const string Listing = "<tradehouse><heads><i icon_name=\"helm\" name=\"Helm\" level=\"3\" base_defence=\"20\" extra_stats_total=\"0000\" extra_stat_1=\"--\" extra_stat_2=\"--\" base_id=\"1001\"/>"
		+ "<i icon_name=\"visor\" name=\"Visor\" level=\"5\" base_defence=\"30\" extra_stats_total=\"0002\" extra_stat_1=\"DEF12\" extra_stat_2=\"SPE4\" base_id=\"1002\"/></heads>"
		+ "<miniguns><i icon_name=\"gun\" name=\"Gun\" level=\"1\" base_attack=\"9\" base_firerate=\"0.2\" extra_stats_total=\"0000\" base_id=\"2001\"/></miniguns><bodies>0</bodies></tradehouse>";

	public TradeTests()
	{
		Globals.StaticFilesURL = files.Url + "/";
		files.Add("/1/XML/tradehouse.xml", Listing);
		Lobby();
		// The inventory's tiles, named 0..n like the trade house's, exist once the profile window has been shown.
		foreach (string button in new[] { "PROFILE", "BACK", "TRADE HOUSE" })
			Scenes.Find(button).GetComponent<Button>().Press();
		trade = UI_NEW_CONTROLLER.MyUI.Tradehouse.GetComponent<TradeHouse>();
		Until(() => trade.CategoriesMenu.transform.childCount > 0);
	}

	public override void Dispose()
	{
		files.Dispose();
		Globals.StaticFilesURL = oldUrl;
		base.Dispose();
	}

	private static void Until(System.Func<bool> done, int frames = 400)
	{
		// Runs frames with 5 ms sleeps until the condition holds or the limit is reached; it never
		// fails on timeout, so callers assert afterwards.
		for (int i = 0; i < frames && !done(); i++)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
	}

	private static string[] Names(GameObject parent)
	{
		return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).name).ToArray();
	}

	private void Open(string category, string first)
	{
		EventSystem.Click(Scenes.Find(category));
		// When no item is expected to load, the wait is capped at 60 frames instead of 400.
		Until(() => trade.ItemNames.FirstOrDefault() == first, first == null ? 60 : 400);
		Engine.Frame();
	}

	private string[] Shown(string tile)
	{
		EventSystem.Click(Scenes.Find(tile));
		return new[] { trade.ItemName.text, trade.LevelText.text }.Concat(trade.StatsText.Select(t => t.text)).ToArray();
	}

	[Fact]
	public void ACategoryFromTheListingShowsItsItemsAndAnItemItsStats()
	{
		Open("heads", "Helm");
		Assert.Equal(new[] { "heads", "miniguns" }, Names(trade.CategoriesMenu));
		Assert.Equal(new[] { "0", "1" }, Names(trade.TradeItems));
		// Tile "1" is the second head; its extras DEF12 and SPE4 become two lines after the base
		// defence, leaving the last line empty.
		Assert.Equal(new[] { "Visor", "5", "Base Defense : 30", "Defense :+12", "Speed :+4", "" }, Shown("1"));
	}

	[Fact]
	public void AFailedDownloadKeepsTheShownCategory()
	{
		Open("heads", "Helm");
		// With the server stopped the miniguns download fails, and the heads tiles and their item
		// data must stay shown.
		files.Dispose();
		Open("miniguns", null);
		Assert.Equal(new[] { "0", "1" }, Names(trade.TradeItems));
		Assert.Equal("Helm", Shown("0")[0]);
	}
}
