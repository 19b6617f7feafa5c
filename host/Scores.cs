// The mission's score board (Tab) and radar: a row per player slot of both teams with the columns the point system fills, the team counters and win banners, and the 2D radar drawn on the HUD with a blip for enemies, summons and the other players.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] ScoreColumns = { "name", "points", "kills", "deaths", "damage", "healthRestored", "healthlost" };

	// The point system keeps two teams of four: rows User1..User4 are the blue team, User5..User8 the red one.
	static void Scores(GameObject canvas)
	{
		PointSystem points = roots.Find(r => r.name == "_PointSystem").GetComponent<PointSystem>();
		Transform holder = points.UIScoresEnabled.transform.Find("UserHolder");
		for (int i = 1; i <= 8; i++)
		{
			GameObject row = Child(holder.gameObject, "User" + i);
			foreach (string column in ScoreColumns)
				Label(row, column, column == "name" ? string.Empty : "0");
			row.SetActive(false);
		}
		Label(points.UIScoresEnabled, "status", "Dungeon finished").gameObject.SetActive(false);
		points.UIScoresEnabled.SetActive(false);
		points.UiPVP = Child(canvas, "ScoresPvp");
		Label(points.UiPVP, "BlueTeamText", "0");
		Label(points.UiPVP, "RedTeamText", "0");
		foreach (string banner in new[] { "WINBlue", "WINrED" })
			Label(Child(points.UiPVP, banner, typeof(Image)), "Text");
		points.UiPVP.SetActive(false);
		Child(canvas, "TargetEnemyUI", typeof(Image));
	}

	static Sprite RadarSprite(string name)
	{
		return Sprite.Create(new Texture2D(16, 16) { name = name }, new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 100);
	}

	// The radar is centred on the view: the local player's camera rig, or the main camera until the player is there.
	static void Radar(GameObject canvas)
	{
		_2DRadar radar = Child(canvas, "Radar", typeof(_2DRadar)).GetComponent<_2DRadar>();
		radar._TwoDimentionalRadar.PlayerTag = "MainCamera";
		radar._TwoDimentionalRadar.RadarTexture = RadarSprite("RadarDisc");
		radar._TwoDimentionalRadar.RadarCenterTexture = RadarSprite("RadarPlayer");
		radar._TwoDimentionalRadar.RadarZoom = 2;
		foreach (string tag in new[] { "Enemy", "EnemySummon", "Player" })
			radar._RadarBlips.Add(new DaiMangou.TwoDimentionalRadarBlips { Tag = tag, icon = RadarSprite("Blip" + tag) });
		roots.Find(r => r.name == "_DungeonCreator").GetComponent<DungeonStats>().Radar = radar.gameObject;
	}
}
