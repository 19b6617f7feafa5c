/*
 * Shows a full-screen modal window for browsing loot by equipment type. Start groups loot names
 * from a new LootStats by their ItemSelected type, and TypesOfLoots gives each group's index. Each
 * GUI pass draws the type buttons and rebuilds the item array only when the chosen type changes.
 * It then lays the items out seven per row and prints the selected item's stats from the LootStats
 * lists, which share one index per item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeEquipment : MonoBehaviour {
	
	LootStats Loots;
	Rect windowRect;
	int SelectionTypeId = 0;
	string[] SelectionTypesOfEquip = new string[] {"Weapon", "Armor", "Gem", "OffHandItem", "Decoration"};
	/// <summary>
	/// Starts at -1 so the first GUI pass differs from SelectionTypeId 0 and loads the first type's
	/// items.
	/// </summary>
	int PreviousSelectionTypeId = -1;
	/// <summary>
	/// Index into TypesOfLoots for the shown type, or -1 when no loot has that type, which hides
	/// the item list.
	/// </summary>
	int SelectedTypeLine = -1;
	string[] SelectedItems;
	int SelectedItemid = 0;
	int SelectedLoootId = 0;
	List<string> TypesOfLoots = new List<string>();
	/// <summary>
	/// Parallel to TypesOfLoots: entry k holds, in source order, the names of every loot whose type
	/// is TypesOfLoots[k].
	/// </summary>
	List<List<string>> LootsNamesByType = new List<List<string>>();
	
	// Use this for initialization
	void Start () {
		Loots = new LootStats();
		for (int i = 0; i < Loots.ItemSelected.Count; i++) {
			if(!TypesOfLoots.Contains(Loots.ItemSelected[i])){
				TypesOfLoots.Add(Loots.ItemSelected[i]);
				List<string> NewLootLine = new List<string>();
				LootsNamesByType.Add (NewLootLine);
			}
			// Example: types Weapon, Armor, Weapon give TypesOfLoots [Weapon, Armor] and name
			// groups [[n0, n2], [n1]].
			LootsNamesByType[TypesOfLoots.IndexOf(Loots.ItemSelected[i])].Add(Loots.Name[i]);
		}
	}
	
	void OnGUI() {
		windowRect = new Rect (0, 0, Screen.width, Screen.height);
		// The rect is rebuilt every frame, so the window always fills the current screen whatever
		// ModalWindow returned.
		windowRect = GUI.ModalWindow(10, windowRect, EquipmentWin, string.Empty);
	}
	
	void EquipmentWin(int windowId) {
		GUILayout.Label(SelectionTypesOfEquip[SelectionTypeId], new GUILayoutOption[]{});
		GUILayout.BeginHorizontal(); 
		for( int i = 0; i < SelectionTypesOfEquip.Length; i++ ){
			if( GUILayout.Button(SelectionTypesOfEquip[i], new GUILayoutOption[]{GUILayout.Width(40), GUILayout.Height(40), } )) {
				SelectionTypeId = i;
			}
		}
		GUILayout.EndHorizontal();
		
		// Resets the selection to the first item of the new type, so SelectedItemid cannot point
		// past the new array.
		if(PreviousSelectionTypeId != SelectionTypeId){
			if(TypesOfLoots.Contains(SelectionTypesOfEquip[SelectionTypeId])){
				SelectedTypeLine = TypesOfLoots.IndexOf(SelectionTypesOfEquip[SelectionTypeId]);
				SelectedItemid = 0;
				SelectedItems = LootsNamesByType[SelectedTypeLine].ToArray();
			}else{
				SelectedTypeLine = -1;
			}
			PreviousSelectionTypeId = SelectionTypeId;
		}

		if(SelectedTypeLine >= 0){
			// Rows of seven: with 10 items, i is 0 and then 7, and the inner check stops the
			// second row after items 7 to 9.
			for( int i = 0; i < SelectedItems.Length; i+=7 ){
				GUILayout.BeginHorizontal();
				for(int j = i; j < i+7; j++){
					if( j < SelectedItems.Length ){
						if( GUILayout.Button(SelectedItems[j], new GUILayoutOption[]{GUILayout.Width(50), GUILayout.Height(50), } )) {
							SelectedItemid = j;
						}
					}
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.FlexibleSpace();
			GUILayout.Label(SelectedItems[SelectedItemid]);
			// Maps the shown name back to its LootStats index. With duplicate names, IndexOf gives
			// the first match.
			SelectedLoootId = Loots.Name.IndexOf(SelectedItems[SelectedItemid]);
			if(Loots.ItemSelected[SelectedLoootId] == "Armor"){
				GUILayout.Label("ARMOR:"+Loots.Name[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (200)});
				GUILayout.Label("ARMOR TYPE:"+Loots.ArmorType[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (255)});
				GUILayout.Label("DEF:"+Loots.Primary[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (170)});
				// An empty first extra-stat entry means the item has no extra stats, so none are
				// listed.
				if(Loots.ExtraStatAddItem[SelectedLoootId][0]!= string.Empty){
					for(int i = 0; i < Loots.ExtraStatAddItem[SelectedLoootId].Count; i++){
						GUILayout.Label("EXTRA STAT("+Loots.ExtraStatAddItem[SelectedLoootId][i]+") :"+Loots.ExtraStatAddPower[SelectedLoootId][i], 
							new GUILayoutOption[]{GUILayout.Width (170)});
					}
				}
				GUILayout.Label("RARITY:"+Loots.RarityType[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (170)});
				GUILayout.Label("SLOTS:"+Loots.Slots[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (150)});
			}
			if(Loots.ItemSelected[SelectedLoootId] == "Weapon"){
				GUILayout.Label("WEAPON:"+Loots.Name[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (200)});
				GUILayout.Label("DMG:"+Loots.Primary[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (100)});
				if(Loots.ExtraStatAddItem[SelectedLoootId][0]!= string.Empty){
					for(int i = 0; i < Loots.ExtraStatAddItem[SelectedLoootId].Count; i++){
						GUILayout.Label("EXTRA STAT("+Loots.ExtraStatAddItem[SelectedLoootId][i]+") :"+Loots.ExtraStatAddPower[SelectedLoootId][i], 
							new GUILayoutOption[]{GUILayout.Width (170)});
					}
				}
				GUILayout.Label("RARITY:"+Loots.RarityType[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (150)});
				GUILayout.Label("SLOTS:"+Loots.Slots[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (150)});
			}
			if(Loots.ItemSelected[SelectedLoootId] == "Gem"){
				GUILayout.Label("GEM:"+Loots.Name[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (200)});
				GUILayout.Label("ELEM:"+Loots.ItemElementSelected[SelectedLoootId], new GUILayoutOption[]{GUILayout.Width (100)});
				if(Loots.ExtraStatAddItem[SelectedLoootId][0]!= string.Empty){
					for(int i = 0; i < Loots.ExtraStatAddItem[SelectedLoootId].Count; i++){
						GUILayout.Label("EXTRA STAT("+Loots.ExtraStatAddItem[SelectedLoootId][i]+") :"+Loots.ExtraStatAddPower[SelectedLoootId][i], 
							new GUILayoutOption[]{GUILayout.Width (170)});
					}
				}
			}
		}
		GUILayout.FlexibleSpace();
	}
	// Update is called once per frame
	void Update () {
		
	}
}
