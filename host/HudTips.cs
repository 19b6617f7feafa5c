// The mission HUD's tooltips as the saved scene holds them: the off-hand slots (ITEM 1-4), the dash bar and the special's slot (ITEM 5) tell what they hold in one panel while the pointer lies over them; and what the player's buffs list for the placed off-hands (Turret, Regenerator), which the tooltips read.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void HudTips(GameObject hud)
	{
		GameObject panel = Child(hud, "DescHolder");
		Image icon = Child(panel, "DescImage", typeof(Image)).GetComponent<Image>();
		Text header = Label(panel, "Header"), description = Label(panel, "Description"), buff = Label(panel, "Description2"), cooldown = Label(panel, "Description3");
		// The dash bar is drawn as the item slots are.
		hud.transform.Find("DashBar").gameObject.AddComponent<EnergyBarToolkit.FilledRendererUGUI>();
		string[] slots = { "ITEM 1", "ITEM 2", "ITEM 3", "ITEM 4", "DashBar", "ITEM 5" };
		for (int i = 0; i < slots.Length; i++)
		{
			HoverInfo tip = hud.transform.Find(slots[i]).gameObject.AddComponent<HoverInfo>();
			tip.HoverType = (HoverInfo.HoverTypes)i;
			tip.DescHolder = panel;
			tip.Desc_Image = icon;
			tip.HeaderT = header;
			tip.Description = description;
			tip.Description2 = buff;
			tip.Description3 = cooldown;
		}
	}

	// The placed off-hands' entries in the player's buffs: their strength by rarity (the catalogue's primary value times the rarity modifiers) and their cooldown (its secondary value).
	static BuffSkills.Active TurretTip() => new BuffSkills.Active { Name = "Turret", ID = 401, ChangeValues = new[] { 10f, 12f, 15f, 20f }, Cooldown = 60 };

	static BuffSkills.Active RegeneratorTip() => new BuffSkills.Active { Name = "Regenerator", ID = 403, ChangeValues = new[] { 5f, 6f, 7.5f, 10f }, Cooldown = 60 };
}
