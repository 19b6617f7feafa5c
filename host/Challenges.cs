// The events controller's data as the scene holds it: which mission events count their targets ("x/y"), and the challenges (secondary events), listed from Criticals on as the controller reads them (at the enum's value - 1) with their amounts: a counted challenge ("Over") is done when its count reaches the amount plus the amount per player level; the others start full and fail when they run out.
using System.Collections.Generic;

public static partial class Scenes
{
	static readonly HashSet<string> CountedEvents = new HashSet<string> { "DestroyTheField", "SaveMiners", "CollectRobotParts", "CollectCrystals", "EnableGenerators", "DestroyGenerators", "DataCollector" };

	// Title, description with a comma where the amount goes when it grows with the level, amount, amount per level, counted up.
	static readonly (string title, string description, int amount, int byLevel, bool over)[] ChallengeRows =
	{
		("Criticals", "Land , critical hits", 10, 1, true),
		("DealsDamage", "Deal , damage", 500, 100, true),
		("GetDamage", "Lose less than , health", 300, 20, false),
		("CollectCrystals", "Collect , crystals", 10, 1, true),
		("CollectGreen_Crystal", "Collect 3 green crystals", 3, 0, true),
		("CollectRed_Crystal", "Collect 3 red crystals", 3, 0, true),
		("CollectOrange_Crystal", "Collect 3 orange crystals", 3, 0, true),
		("CollectBlue_Crystal", "Collect 3 blue crystals", 3, 0, true),
		("Untouchable", "Finish the dungeon without being hit", 1, 0, false),
		("SameProfile", "Finish the dungeon without changing profile", 1, 0, false),
		("NoSkillUse", "Finish the dungeon without using a skill", 1, 0, false),
	};

	static void Challenges(EventsController events)
	{
		foreach ((string title, string description, int amount, int byLevel, bool over) in ChallengeRows)
		{
			events.SecEventTitle.Add(title);
			events.SecEventBigDesc.Add(description);
			events.SecEventDesc.Add(title);
			events.SecEventDescEnd.Add(title + " done");
			events.SecEventIcons.Add(null);
			events.SecEventAmmount.Add(amount);
			events.SecEventAmmountByLevel.Add(byLevel);
			events.SecEventOver.Add(over);
		}
	}
}
