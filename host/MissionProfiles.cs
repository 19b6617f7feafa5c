// A mission's profile menu: the panel ChangeProfiles opens and closes (the holder's first child) with the toggles of the five profiles, and the button that opens it.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MissionProfiles(GameObject canvas)
	{
		GameObject server = roots.Find(r => r.name == "_Server");
		GameObject creator = roots.Find(r => r.name == "_DungeonCreator");
		// The server manager wakes first: ChangeProfiles reads its selection room when it wakes.
		roots.Remove(server);
		roots.Insert(roots.IndexOf(creator), server);
		ChangeProfiles profiles = creator.GetComponent<ChangeProfiles>();
		profiles.ProfileUiHolder = Child(canvas, "ProfileUiHolder");
		GameObject panel = Child(profiles.ProfileUiHolder, "GENERIC");
		GameObject menu = Child(panel, "MenuProfiles", typeof(ToggleGroup));
		for (int i = 1; i <= 5; i++)
		{
			int id = i - 1;
			Toggle toggle = OptionToggle(menu, "Profile" + i, "PROFILE " + i);
			toggle.group = menu.GetComponent<ToggleGroup>();
			toggle.onValueChanged.AddListener(on => { if (on) profiles.EquipProfile(id); });
		}
		Press(panel, "CloseProfiles", "CLOSE", profiles.DisabledProfileholder);
		Press(profiles.ProfileUiHolder, "OpenProfiles", "PROFILES", () => profiles.EnabledProfileholder(profiles.LocalPlayer));
	}
}
