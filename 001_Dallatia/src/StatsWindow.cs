/*
 * Shows three groups of game statistics as UI rows, each a copy of the "Stat" resource with Name
 * and Points text children. Start builds one row per stat code name, parents it under its panel
 * and keeps it in a parallel label list. ReLoadStats later rewrites those rows from
 * GameStats.AllTheStats and, when a UI_NEW_CONTROLLER instance exists, refreshes the crafter level
 * and experience bar, so it needs Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsWindow : MonoBehaviour
{

    public GameObject WeaponStatsParent;
    public GameObject DungeonStatsParent;
    public GameObject OtherStatsParent;

	/// <summary>
	/// Stat code names set in the Inspector; their order fixes the row order, and each is passed to
	/// RetName and RetValue for the label text.
	/// </summary>
	public List<string> WeaponStats = new List<string>();
	public List<string> DungeonStats = new List<string>();
	public List<string> OtherStats = new List<string>();

	/// <summary>
	/// Rows made in Start, kept index-for-index with the matching code name list so ReLoadStats can
	/// pair label i with stat i.
	/// </summary>
	List<GameObject> WeaponStatsLabels = new List<GameObject>();
	List<GameObject> DungeonStatsLabels = new List<GameObject>();
	List<GameObject> OtherStatsLabels = new List<GameObject>();

	void ReLoadStats()
	{
		// Loops over the label count, not the code name list, so only rows created in Start are
		// refreshed.
		for (int i = 0; i < WeaponStatsLabels.Count; i++)
		{
			WeaponStatsLabels[i].transform.FindChild("Name").GetComponent<Text>().text = GameStats.AllTheStats.RetName(WeaponStats[i]) + " : ";
			WeaponStatsLabels[i].transform.FindChild("Points").GetComponent<Text>().text = GameStats.AllTheStats.RetValue(WeaponStats[i]);
		}
		for (int i = 0; i < DungeonStatsLabels.Count; i++)
		{
			DungeonStatsLabels[i].transform.FindChild("Name").GetComponent<Text>().text = GameStats.AllTheStats.RetName(DungeonStats[i]) + " : ";
			DungeonStatsLabels[i].transform.FindChild("Points").GetComponent<Text>().text = GameStats.AllTheStats.RetValue(DungeonStats[i]);
		}
		for (int i = 0; i < OtherStatsLabels.Count; i++)
		{
			OtherStatsLabels[i].transform.FindChild("Name").GetComponent<Text>().text = GameStats.AllTheStats.RetName(OtherStats[i]) + " : ";
			OtherStatsLabels[i].transform.FindChild("Points").GetComponent<Text>().text = GameStats.AllTheStats.RetValue(OtherStats[i]);
		}

        if (UI_NEW_CONTROLLER.MyUI)
        {
            // Every 15 crafts is one crafter level, using integer division: 37 crafts gives 37 /
            // 15 + 1 = 3, and the bar below fills (37 - 30) / 15 ≈ 0.47.
            int lvl = (GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] / 15) + 1;
            UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().CrafterLvl.text = lvl.ToString();
            UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().CrafterExp.fillAmount = ((GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] - ((lvl - 1) * 15)) * 1.0f) / 15.0f;
        }
	}
	// Use this for initialization
	void Start()
    {
		for (int i = 0; i < WeaponStats.Count; i++)
		{
			GameObject Folder = Instantiate(Resources.Load("Stat")) as GameObject;
			Folder.transform.FindChild("Name").GetComponent<Text>().text = GameStats.AllTheStats.RetName(WeaponStats[i]) + " : ";
			Folder.transform.FindChild("Points").GetComponent<Text>().text = GameStats.AllTheStats.RetValue(WeaponStats[i]);
			// Passing false keeps the prefab's local position and scale, so the row takes its
			// layout from the panel instead of keeping its world placement.
			Folder.transform.SetParent(WeaponStatsParent.transform, false);
			WeaponStatsLabels.Add(Folder);
		}
		for (int i = 0; i < DungeonStats.Count; i++)
		{
			GameObject Folder = Instantiate(Resources.Load("Stat")) as GameObject;
			Folder.transform.FindChild("Name").GetComponent<Text>().text = GameStats.AllTheStats.RetName(DungeonStats[i]) + " : ";
			Folder.transform.FindChild("Points").GetComponent<Text>().text = GameStats.AllTheStats.RetValue(DungeonStats[i]);
			Folder.transform.SetParent(DungeonStatsParent.transform, false);
			DungeonStatsLabels.Add(Folder);
		}
		for (int i = 0; i < OtherStats.Count; i++)
		{
			GameObject Folder = Instantiate(Resources.Load("Stat")) as GameObject;
			Folder.transform.FindChild("Name").GetComponent<Text>().text = GameStats.AllTheStats.RetName(OtherStats[i]) + " : ";
			Folder.transform.FindChild("Points").GetComponent<Text>().text = GameStats.AllTheStats.RetValue(OtherStats[i]);
			Folder.transform.SetParent(OtherStatsParent.transform, false);
			OtherStatsLabels.Add(Folder);
		}
	}
}
