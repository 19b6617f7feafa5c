// The lobby's profile and inventory window as the saved scene hooks it: slot buttons and profile toggles, renaming, the item actions, the upgrade, crystal and purify windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Which list each equipment slot opens: category, sub-category (Armor 0: Head, Body; Weapon 1; special 4; OffHandItem 3).
	static readonly int[,] SlotLists = { { 0, 0 }, { 0, 1 }, { 1, 0 }, { 1, 0 }, { 4, 0 }, { 3, 0 }, { 3, 0 }, { 3, 0 }, { 3, 0 } };

	static void LobbyInventory(UI_NEW_CONTROLLER ui, Inventory inventory)
	{
		for (int i = 0; i < inventory.Buttons.Length; i++)
		{
			int category = SlotLists[i, 0], sub = SlotLists[i, 1];
			string slot = inventory.Buttons[i].name;
			inventory.Buttons[i].GetComponent<Button>().onClick.AddListener(() => inventory.Inv_Items_Setup(category, sub, slot, true));
		}
		ToggleGroup profiles = inventory.gameObject.AddComponent<ToggleGroup>();
		for (int i = 0; i < inventory.Profiles.Length; i++)
		{
			int id = i;
			Toggle toggle = inventory.Profiles[i].GetComponent<Toggle>();
			toggle.group = profiles;
			toggle.onValueChanged.AddListener(on => { if (on) inventory.ChangeToProfile(id); });
		}
		inventory.ProfileName = Field(inventory.gameObject, "ProfileName");
		Press(inventory.gameObject, "Rename", "RENAME", inventory.RenameProfile);
		GameObject bar = inventory.SelectedItemInfos.transform.Find("Actions").gameObject;
		Press(bar, "Delete", "DELETE", inventory.DeleteSelectItem);
		// The off-hands' descriptions as the character data holds them (the equipped slots 2-4 and the fallback read the inventory's own).
		inventory.OffhandsDescription = CharacterData.Data.OffhandsDescription;
		inventory.ActiveOffhandsDescription = CharacterData.Data.ActiveOffhandsDescription;
		inventory.EmptyButton = Press(inventory.gameObject, "EmptyButton", "EMPTY", () => inventory.SendMessage("EmptySelected")).gameObject;
		// The crystal count stays shown beside the profile window, where an upgrade writes it.
		ui.MainMenu.transform.Find("PlayerCrystals").SetParent(ui.PlayerRightInfo.transform, false);

		GameObject canvas = ui.gameObject;
		inventory.WeaponUpdate = Child(canvas, "WeaponUpdate");
		Label(inventory.WeaponUpdate, "Item_COST");
		foreach (string side in new[] { "Level_Upgrade1", "Level_Upgrade2" })
		{
			GameObject level = UpgradeIcon(Child(inventory.WeaponUpdate, side));
			Label(level, "Level");
			for (int i = 1; i <= 6; i++)
				Label(level, "Stat" + i);
		}
		inventory.WeaponUpdateButton = Press(inventory.WeaponUpdate, "WeaponUpdateButton", "UPGRADE", inventory.UpdateItem).gameObject;
		Press(inventory.WeaponUpdate, "CloseUpgrade", "CLOSE", inventory.CloseWeaponUpdate);
		inventory.WeaponUpdate.SetActive(false);

		inventory.CryStalAssign = Child(canvas, "CryStalAssign");
		GameObject window = Child(inventory.CryStalAssign, "Window");
		Label(window, "Item_NAME (4)");
		Label(window, "Item_NAME (5)");
		Label(inventory.CryStalAssign, "CrystalCounter");
		inventory.ButtonUpgradeWin = UpgradeIcon(Child(inventory.CryStalAssign, "ButtonUpgradeWin"));
		Label(inventory.ButtonUpgradeWin, "Item_BEFORE");
		// A base line, four extras and four slots.
		inventory.Crystaltats = new Text[9];
		for (int i = 0; i < inventory.Crystaltats.Length; i++)
			inventory.Crystaltats[i] = Label(inventory.CryStalAssign, "CrystalStat" + i);
		Press(inventory.CryStalAssign, "AssignCrystal", "ASSIGN CRYSTAL", inventory.AssignCrystal);
		Press(inventory.CryStalAssign, "CloseCrystals", "CLOSE", inventory.CloseCrystalAssign);
		inventory.CryStalAssign.SetActive(false);

		inventory.PurifyWindow = ui.PurifyWindow;
		inventory.PurifyMessage = Label(ui.PurifyWindow, "PurifyMessage");
		inventory.LoadingPurifyText = Label(ui.PurifyWindow, "LoadingPurifyText", "LOADING");
		inventory.LoadingPurifyText.gameObject.SetActive(false);
		inventory.PurifyButton = Press(ui.PurifyWindow, "PurifyButton", "CONFIRM", () => inventory.SendMessage("AcceptPurify"));
		inventory.ClosePurifyWindow = Press(ui.PurifyWindow, "ClosePurifyWindow", "CLOSE", inventory.FinishedPurify);
		// The results panel, shown once a purify's answers are in; its close goes back to the profile window.
		Press(inventory.PurifyResults.gameObject, "ClosePurifyResults", "CLOSE", inventory.FinishedPurify);
		inventory.PurifyResults.gameObject.SetActive(false);
	}

	// An item picture with its rarity frame and four slot marks.
	static GameObject UpgradeIcon(GameObject go)
	{
		Child(Child(go, "Image", typeof(Image)), "IconItem", typeof(Image));
		Child(go, "Rarity1", typeof(Image));
		for (int i = 1; i <= 4; i++)
			Child(go, "S" + i, typeof(Image));
		return go;
	}
}
