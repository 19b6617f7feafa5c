using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The trade house window: UI_NEW_CONTROLLER sends SendSetupTrade, its buttons (TradehouseButton) load a category and show an item.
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
		new GameObject("EventSystem").AddComponent<EventSystem>();
		trade = Make<TradeHouse>("Tradehouse", t =>
		{
			t.CategoriesMenu = new GameObject("Categories");
			t.TradeItems = new GameObject("Items");
			t.TradeItemsButCat = Button("CategoryButton", true, "Text");
			t.TradeItemsButItem = Button("ItemButton", false, "Image/ImageIcon");
			t.SelectedItemIcon = Button("Selected", false, "Image/ImageIcon", "ImageRarity");
			t.ItemName = new GameObject("Name").AddComponent<Text>();
			t.LevelText = new GameObject("Level").AddComponent<Text>();
			t.StatsText = Enumerable.Range(0, 4).Select(i => new GameObject("Stat" + i).AddComponent<Text>()).ToArray();
		});
	}

	public override void Dispose()
	{
		files.Dispose();
		Globals.StaticFilesURL = oldUrl;
		base.Dispose();
	}

	// A button prefab with the children named by each path, the last of each holding the graphic.
	private static GameObject Button(string name, bool category, params string[] paths)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		go.AddComponent<TradehouseButton>().Category = category;
		foreach (string path in paths)
		{
			Transform at = go.transform;
			foreach (string part in path.Split('/'))
			{
				Transform child = at.FindChild(part) ?? new GameObject(part).transform;
				child.SetParent(at, false);
				at = child;
			}
			if (at.gameObject.GetComponent<Graphic>() == null)
			{
				at.gameObject.AddComponent(at.name == "Text" ? typeof(Text) : typeof(Image));
			}
		}
		return go;
	}

	private static void Until(System.Func<bool> done, int frames = 400)
	{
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
		if (trade.CategoriesMenu.transform.childCount == 0)
		{
			trade.SendMessage("SendSetupTrade");
			Until(() => trade.CategoriesMenu.transform.childCount > 0);
		}
		EventSystem.Click(trade.CategoriesMenu.transform.FindChild(category).gameObject);
		Until(() => trade.ItemNames.FirstOrDefault() == first, first == null ? 60 : 400);
		Engine.Frame();
	}

	private string[] Shown(string tile)
	{
		EventSystem.Click(trade.TradeItems.transform.FindChild(tile).gameObject);
		return new[] { trade.ItemName.text, trade.LevelText.text }.Concat(trade.StatsText.Select(t => t.text)).ToArray();
	}

	[Fact]
	public void ACategoryFromTheListingShowsItsItemsAndAnItemItsStats()
	{
		Open("heads", "Helm");
		Assert.Equal(new[] { "heads", "miniguns" }, Names(trade.CategoriesMenu));
		Assert.Equal(new[] { "0", "1" }, Names(trade.TradeItems));
		Assert.Equal(new[] { "Visor", "5", "Base Defense : 30", "Defense :+12", "Speed :+4", "" }, Shown("1"));
	}

	[Fact]
	public void AnotherCategoryReplacesTheTilesAndShowsWeaponStats()
	{
		Open("heads", "Helm");
		Open("miniguns", "Gun");
		Assert.Equal(new[] { "0" }, Names(trade.TradeItems));
		Assert.Equal(new[] { "Gun", "1", "Base Power : 9", "Fire Rate : 0.2", "", "" }, Shown("0"));
	}

	[Fact]
	public void AFailedDownloadKeepsTheShownCategory()
	{
		Open("heads", "Helm");
		files.Dispose();
		Open("miniguns", null);
		Assert.Equal(new[] { "0", "1" }, Names(trade.TradeItems));
		Assert.Equal("Helm", Shown("0")[0]);
	}
}
