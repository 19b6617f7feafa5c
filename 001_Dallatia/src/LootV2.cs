using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The item table the server sends (GetBaseValues, GetDroppableItemList) and the loot roller that
/// picks drops and mission/PvP rewards from its droppable items, then asks the server for them.
/// </summary>
public class LootV2 : MonoBehaviour {

	public static LootV2 TheLootSystem;

	[System.Serializable]
	public class Item {
		public string ItemsName;
		public string ItemBaseId;
		public float ItemsDamageMod;
		public float ItemsDefenseMod;
		public float ItemsHealthMod;
		public float ItemsFirerate;
		public float ItemsEnergy;
		public float OtherMode;
		public int ItemsWeight;
	}

	public float BaseAttack;
	public float BaseEnergy;
	public float BaseHealth;
	// Indexed by rarity - 1: common, rare, unique, legendary.
	public List<float> RarityMods = new List<float>();

	public List<string> WeaponsItemsNames = new List<string>();
	public List<float> WeaponsItemsRates = new List<float>();

	// Droppable items, parallel lists.
	public List<string> DropItemName = new List<string>();
	public List<string> DropItemId = new List<string>();
	public List<string> BossDropItemName = new List<string>();
	List<string> DropItemRarity = new List<string>();
	List<string> DropItemType = new List<string>();
	List<string> DropItemIcon = new List<string>();

	List<Item> AllItems = new List<Item>();
	string[] ItemsRarityTypeArray = new string[] {"Common", "Rare", "Unique", "Legendary"};

	void Awake () {
		TheLootSystem = this;
	}

	public void AddItem (Item newItem) {
		int index = AllItems.FindIndex (x => x.ItemsName == newItem.ItemsName);
		if (index >= 0)
			AllItems[index] = newItem;
		else
			AllItems.Add (newItem);
	}

	// Primary, Secondary and Rate are sent as 0; the server rolls an item's stats when it is picked.
	public void AddItem (string Name, string Rarity, string Type, string Icon, string BaseId, int Primary, int Secondary, int Rate) {
		int index = DropItemName.IndexOf (Name);
		if (index < 0) {
			DropItemName.Add (Name);
			DropItemId.Add (BaseId);
			DropItemRarity.Add (Rarity);
			DropItemType.Add (Type);
			DropItemIcon.Add (Icon);
		} else {
			DropItemId[index] = BaseId;
			DropItemRarity[index] = Rarity;
			DropItemType[index] = Type;
			DropItemIcon[index] = Icon;
		}
	}

	public Item RetItem (string name) {
		return AllItems.Find (x => x.ItemsName == name);
	}

	// Gems carry no base id in the item table, so the droppable list is searched too.
	public string RetName (string BaseId) {
		Item found = AllItems.Find (x => x.ItemBaseId == BaseId);
		if (found != null)
			return found.ItemsName;
		int index = DropItemId.IndexOf (BaseId);
		return index < 0 ? string.Empty : DropItemName[index];
	}

	// A weapon's fire rate from the item table (WeaponsItemsRates holds the weights, its drop rates).
	public float RetRate (string name) {
		Item found = RetItem (name);
		return found == null ? 0 : found.ItemsFirerate;
	}

	// Same chances as Loot: 59% common, 30% rare, 8% unique, 3% legendary.
	int RollRarity () {
		int Rarityx = Random.Range (0, 101);
		if (Rarityx > 40)
			return 1;
		if (Rarityx > 10)
			return 2;
		if (Rarityx > 2)
			return 3;
		return 4;
	}

	// A rarity of 1 to 4 given by the caller is kept, anything else is rolled. Items listed with one
	// of the four rarities drop only at that rarity; other items (e.g. "_Random") drop at any. If no
	// item fits the rarity, all are possible. As in Loot, a type is chosen first, then an item of it.
	int PickDrop (ref int RarityId, bool GemsOnly) {
		if (RarityId < 1 || RarityId > 4)
			RarityId = RollRarity ();
		List<int> Possible = new List<int> ();
		List<int> Fitting = new List<int> ();
		for (int i = 0; i < DropItemName.Count; i++) {
			if (GemsOnly && !DropItemType[i].StartsWith ("Gem"))
				continue;
			Possible.Add (i);
			int ItemRarity = System.Array.IndexOf (ItemsRarityTypeArray, DropItemRarity[i].Trim ()) + 1;
			if (ItemRarity == 0 || ItemRarity == RarityId)
				Fitting.Add (i);
		}
		if (Fitting.Count > 0)
			Possible = Fitting;
		if (Possible.Count == 0)
			return -1;
		List<string> Types = new List<string> ();
		for (int i = 0; i < Possible.Count; i++) {
			if (!Types.Contains (DropItemType[Possible[i]]))
				Types.Add (DropItemType[Possible[i]]);
		}
		string RandomType = Types[Random.Range (0, Types.Count)];
		Possible.RemoveAll (x => DropItemType[x] != RandomType);
		return Possible[Random.Range (0, Possible.Count)];
	}

	public void DecideLoot (ref int RarityId, ref string ItemName, ref string ItemType, ref string ItemIcon) {
		int index = PickDrop (ref RarityId, false);
		ItemName = index < 0 ? string.Empty : DropItemName[index];
		ItemType = index < 0 ? string.Empty : DropItemType[index];
		ItemIcon = index < 0 ? string.Empty : DropItemIcon[index];
	}

	// A purify's bonus gem: the reply is matched by name against GemsRewardsName.
	public void GemReward () {
		int RarityId = 0;
		int index = PickDrop (ref RarityId, true);
		if (index >= 0)
			SocketManagerV2.ZENRELORSockets.PickUpItemGem (DropItemName[index], RarityId);
	}

	void Reward (int RarityId, bool Second) {
		string ItemName = string.Empty;
		string ItemType = string.Empty;
		string ItemIcon = string.Empty;
		DecideLoot (ref RarityId, ref ItemName, ref ItemType, ref ItemIcon);
		if (ItemName == string.Empty)
			return;
		// The replies fill FinalReward / secFinalReward, shown in the results screens.
		if (Second)
			SocketManagerV2.ZENRELORSockets.PickUpItemRewardSec (ItemName, RarityId);
		else
			SocketManagerV2.ZENRELORSockets.PickUpItemReward (ItemName, RarityId);
	}

	void MainMissionReward () {
		Reward (0, false);
	}

	void ChallengeMissionReward () {
		Reward (0, true);
	}

	void WinTeamPvpReward () {
		Reward (0, false);
	}

	// The losing team still gets an item, always common.
	void LostTeamPvpReward () {
		Reward (1, false);
	}
}
