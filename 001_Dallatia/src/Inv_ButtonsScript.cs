using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On inventory item buttons (named by their index in the shown list) and crystal buttons (named
/// C0, C1, ...): a click selects the item or crystal in Inv, or in mass purify mode marks the item
/// for purifying. The SelectedItemInfos panel carries it only to hold its action buttons.
/// </summary>
public class Inv_ButtonsScript : MonoBehaviour {

	public Inventory Inv;
	public GameObject EquipButton;
	public GameObject PurifyButton;
	public GameObject AssignButton;
	public GameObject UpgradeButton;

	void Start () {
		if (GetComponent<Toggle> ())
			GetComponent<Toggle> ().onValueChanged.AddListener (OnValueChanged);
		else if (GetComponent<Button> ())
			GetComponent<Button> ().onClick.AddListener (SelectThis);
	}

	// CustomMouse sends this instead of flipping the toggle; a Button has already run its onClick.
	void SendOnClick () {
		Toggle toggle = GetComponent<Toggle> ();
		if (toggle == null || !enabled)
			return;
		if (MassPurify ())
			toggle.isOn = !toggle.isOn;
		else if (toggle.isOn)
			SelectThis ();
		else
			toggle.isOn = true;
	}

	bool MassPurify () {
		int index;
		return FindInventory () && Inv.PurifyMode != null && Inv.PurifyMode.isOn && int.TryParse (gameObject.name, out index);
	}

	bool FindInventory () {
		if (Inv == null)
			Inv = Inventory.MyItemInventory;
		return Inv != null;
	}

	void OnValueChanged (bool isOn) {
		if (!enabled || !FindInventory ())
			return;
		// Inventory.Update rebuilds the toggles from PurifyIds every frame, so a click must change PurifyIds.
		if (MassPurify ()) {
			string UniqueId = Inv.ItemsUniqueIds[Inv.SelectedCategory][Inv.SelectedSubCategory][int.Parse (gameObject.name)];
			if (isOn)
				Inv.AddPurifyId (UniqueId);
			else
				Inv.RemovePurifyId (UniqueId);
		} else if (isOn) {
			SelectThis ();
		}
	}

	void SelectThis () {
		if (!enabled || !FindInventory ())
			return;
		int index;
		if (gameObject.name.Length > 1 && gameObject.name[0] == 'C' && int.TryParse (gameObject.name.Substring (1), out index)) {
			Inv.SelectedCrystal (gameObject.name);
		} else if (int.TryParse (gameObject.name, out index)) {
			Inv.ChangeSelected (gameObject.name);
			Inv.SetStats (gameObject.name);
		}
	}
}
