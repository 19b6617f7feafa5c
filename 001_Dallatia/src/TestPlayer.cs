using UnityEngine;

/// <summary>
/// The player of the test mode. Once the profiles are read it asks the server for every weapon of
/// the item table the account does not hold yet, so each weapon can be tried.
/// </summary>
public class TestPlayer : MonoBehaviour {

	public static TestPlayer TheTestPlayer;

	void Awake () {
		TheTestPlayer = this;
	}

	void GetAllWeapons () {
		LootV2 Loots = LootV2.TheLootSystem;
		for (int i = 0; i < Loots.WeaponsItemsNames.Count; i++) {
			LootV2.Item Weapon = Loots.RetItem (Loots.WeaponsItemsNames[i]);
			if (Weapon != null && CharacterData.Data.Inv_Items.Item_Base_ID.Contains (Weapon.ItemBaseId))
				continue;
			SocketManagerV2.ZENRELORSockets.PickUpItem (Loots.WeaponsItemsNames[i], 1);
		}
	}
}
