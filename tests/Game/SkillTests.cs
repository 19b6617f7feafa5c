using System.Linq;
using UnityEngine.UI;
using Xunit;

// The skill tree in the lobby: each row's + stages a point (SkillManagerV2.AddPointAt), SAVE SKILLS sends them, RESET SKILLS asks the server to clear the tree.
[Collection("Launchie")]
public class SkillTests : GameTest
{
	private static void Press(string button)
	{
		Scenes.Find(button).GetComponent<Button>().Press();
		Frames(1);
	}

	[Fact]
	public void PointsStopAtTheMaxTheLockAndTheBudgetThenSaveAndResetReachTheServer()
	{
		Lobby();
		Press("SKILLS");
		SkillManagerV2 skills = SkillManagerV2.Skills;
		// The level 5 player has 10 points; rows 8 on open at level 8.
		foreach (string row in new[] { "+0", "+0", "+0", "+0", "+0", "+0", "+8", "+1", "+1", "+1", "+1", "+1", "+2" })
			Press(row);
		Assert.Equal(new[] { "5/5", "5/5", "" }, skills.SkillsTexts.Take(3).Select(t => t.text));
		Assert.Equal(("", "0"), (skills.SkillsTexts[8].text, skills.AvailablePointsText.text));

		int sent = Requests().Count;
		Press("SAVE SKILLS");
		for (int i = 0; i < 10; i++)
		{
			Frames(2);
			Reply("AddSkill", "[]");
		}
		Assert.Equal(Enumerable.Repeat("skill0", 5).Concat(Enumerable.Repeat("skill1", 5)), Requests().Skip(sent).Select(r => new JSONObject(r)).Where(r => r[0].str == "AddSkill").Select(r => r[3].str));
		Assert.Equal(("+25%", 0.25f), (skills.SkillsAddTexts[1].text, player.chara.PlayerSkillsMods[1]));

		Press("RESET SKILLS");
		Frames(2);
		Assert.Contains("ResetSkillTree", Requests().Last());
		Reply("ResetSkillTree", "[]");
		Assert.Equal(new[] { "-0%", "+0%" }, skills.SkillsAddTexts.Take(2).Select(t => t.text));
		Assert.Equal(0f, player.chara.PlayerSkillsMods[0], 4);
		Assert.Equal(0f, player.chara.PlayerSkillsMods[1], 4);
		Assert.Equal("10", skills.AvailablePointsText.text);
	}
}
