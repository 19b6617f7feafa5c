using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The season, global (all-time) and guild rankings. The server's pages add entries (an entry
/// already listed gets the new points); the Sort messages order each list by points, highest first,
/// and draw it as rows in its table.
/// </summary>
public class Leaderboards : MonoBehaviour {

	public static Leaderboards AllLeaderBoards;

	public class Entry {
		public string Name;
		public int Points;
		public string Icon;
	}

	public List<Entry> SeasonPlayers = new List<Entry>();
	public List<Entry> GlobalPlayers = new List<Entry>();
	public List<Entry> Guilds = new List<Entry>();

	void Awake () {
		AllLeaderBoards = this;
	}

	public void AddSeasonPlayer (string name, int points) {
		Add (SeasonPlayers, name, points, null);
	}

	public void AddGlobalPlayer (string name, int points) {
		Add (GlobalPlayers, name, points, null);
	}

	public void AddGuild (string name, int points, string icon) {
		Add (Guilds, name, points, icon);
	}

	/// <summary>
	/// The icon name of a listed guild; an unlisted guild gets an empty name.
	/// </summary>
	public string RetIconName (string guild) {
		Entry entry = Guilds.Find (g => g.Name == guild);
		return entry != null ? entry.Icon : string.Empty;
	}

	void Add (List<Entry> list, string name, int points, string icon) {
		Entry entry = list.Find (e => e.Name == name);
		if (entry == null) {
			entry = new Entry { Name = name };
			list.Add (entry);
		}
		entry.Points = points;
		if (icon != null)
			entry.Icon = icon;
	}

	void SortSeason () {
		Sort (SeasonPlayers);
		Draw (SeasonPlayers, UI_NEW_CONTROLLER.MyUI.SeasonParent, CharacterData.Data.chara.Player_NickName);
	}

	void SortGlobal () {
		Sort (GlobalPlayers);
		Draw (GlobalPlayers, UI_NEW_CONTROLLER.MyUI.GlobalParent, CharacterData.Data.chara.Player_NickName);
	}

	void SortGuild () {
		Sort (Guilds);
		Draw (Guilds, UI_NEW_CONTROLLER.MyUI.GuildParent, CharacterData.Data.chara.GuildName);
	}

	/// <summary>
	/// Replaces the table's rows with one rank/name/points row per entry, as
	/// ZENRELORSteamLeaderboard.SpawnLeaderTable does; the player's own row is tinted green.
	/// </summary>
	void Draw (List<Entry> list, GameObject table, string own) {
		foreach (Transform row in table.transform)
			Destroy (row.gameObject);
		for (int i = 0; i < list.Count; i++) {
			GameObject row = Instantiate (Resources.Load ("SeassonRankLeaderboard")) as GameObject;
			row.transform.SetParent (table.transform, false);
			row.transform.GetChild (0).GetComponent<Text> ().text = (i + 1).ToString ();
			row.transform.GetChild (1).GetComponent<Text> ().text = list [i].Name;
			row.transform.GetChild (2).GetComponent<Text> ().text = list [i].Points.ToString ();
			if (list [i].Name == own)
				row.GetComponent<Image> ().color = new Color (0f, 0.8f, 0f, 0.7f);
		}
	}

	void Sort (List<Entry> list) {
		// A stable sort keeps equal points in the order the server sent them.
		List<Entry> sorted = list.OrderByDescending (e => e.Points).ToList ();
		list.Clear ();
		list.AddRange (sorted);
	}

	void ResetLeaderBoards () {
		SeasonPlayers.Clear ();
		GlobalPlayers.Clear ();
		Guilds.Clear ();
	}

	void RemoveGuildLeaderboard (string guild) {
		Guilds.RemoveAll (g => g.Name == guild);
	}
}
