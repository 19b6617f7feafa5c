// The lobby's craft and skill windows as the saved scene hooks them: recipe toggles, categories, the craft count, the craft button; each skill's add button, saving and resetting the tree.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void LobbyCraft(UI_NEW_CONTROLLER ui, CraftManager craft, SkillManagerV2 skills)
	{
		craft.CraftButton = Press(ui.CraftWindow, "CraftButton", "CRAFT", () => craft.SendMessage("CraftSelected"));
		Press(ui.CraftWindow, "Plus", "+", craft.IncreaseMultiNumber);
		Press(ui.CraftWindow, "Minus", "-", craft.DereaseMultiNumber);
		foreach (string category in new[] { "Head", "Body", "Weapon", "Gem", "Offhand", "All" })
		{
			Button button = Press(ui.CraftWindow, "Cat" + category, category.ToUpper(), () => { });
			CraftCategoryButton filter = button.gameObject.AddComponent<CraftCategoryButton>();
			typeof(CraftCategoryButton).GetField(category).SetValue(filter, true);
			button.onClick.AddListener(filter.EnableCategory);
		}

		for (int i = 0; i < skills.SkillsTexts.Length; i++)
		{
			int id = i;
			Press(skills.SkillsTexts[i].transform.parent.gameObject, "+" + i, "+", () => skills.AddPointAt(id));
		}
		Press(ui.SkillWindow, "SaveSkills", "SAVE SKILLS", () => skills.SendMessage("AddAllUnsavedPoints"));
		Press(ui.SkillWindow, "ResetSkills", "RESET SKILLS", skills.ResetSkills);
	}
}
