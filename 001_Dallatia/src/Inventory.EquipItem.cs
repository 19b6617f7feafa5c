/*
 * Equips one item into the equipment slot held by SelectedButton, then keeps the stat totals,
 * carried weight and equipped markers in step with the change. It locates the item through
 * parallel lists in Inv.Inv_Items, where each index across Item_Type, Item_Base_Primary,
 * Item_Weight, Item_Slot_n and the other lists describes one item. First it strips the base stats
 * and mods of the item currently in the slot. This runs while the character's Equiped_* fields
 * still hold the old unique ids, because they are the only way the code finds the old item. Then
 * it applies the new item's image, rarity, extras, crystal slots and per-type base stats, and
 * rewrites those fields and _EquipedUniqueId. It finishes with an optional profile send, the
 * Uniform achievement check, a button refresh through Inv_Items_Setup and
 * CharacterData.Data.ReloadStats.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Inventory : MonoBehaviour {
	/// <summary>
	/// Two calling modes share this method. When Cat and Sub are both -1, the call comes from the
	/// inventory list: Stat is a button index into the lists of the current SelectedCategory and
	/// SelectedSubCategory. Otherwise Cat and Sub pick the list, and Stat is already an index into
	/// the master Inv.Inv_Items lists. Some branches below test only Cat, so passing Cat = -1 with
	/// a real Sub still takes the inventory path. ChangeProfile, when true, sends every slot's
	/// unique id through DataSend after the swap.
	/// </summary>
	public void EquipItem( string Stat , Sprite image, int Cat = -1, int Sub = -1 ,bool ChangeProfile = false){

		// Validate Legit Button
		if((Cat == 4 || (Cat == -1 && SelectedCategory == 4) ) ){
			// Category 4 returns before any state is touched, whether it is passed in Cat or comes
			// from SelectedCategory when Cat is -1.
			return;
		}

		// Convert Stat to Int From the InventoryOrder numbers
		int ButtonID = System.Convert.ToInt32(Stat);

		// Turn off already Equiped Icon(Heart)
		SelectedItemInfos.EquipedIcon.SetActive(false);

		// Store The Index for the new item here
		int NEW;

		// Set it Depending on the Type of equip method
		if ( Cat == -1 && Sub == -1 ) {
			// The button index is mapped to a master index by its unique id. For example, if
			// ItemsUniqueIds[1][0][3] is "U42" and "U42" sits at position 17 of Item_Unigue_ID,
			// NEW becomes 17. If the id is not in the master list, IndexOf gives -1, and every
			// later NEW lookup indexes out of range.
			NEW = Inv.Inv_Items.Item_Unigue_ID.IndexOf( ItemsUniqueIds[ SelectedCategory ][ SelectedSubCategory ][ ButtonID ].ToString() );
		} else {
			// In slot mode the caller has already resolved the master index, so Stat is used
			// directly.
			NEW = ButtonID;
		}

		// Check and Remove the Equiped Boost
		if( SelectedButton.transform.FindChild ("Image").GetComponent<Image>().sprite != EmptyIcon ){
			// Store the Index for the OLD item here
			int OLD = -1;
			
			// Remove already Equiped Items
			// Armor
			if(Inv.Inv_Items.Item_Type[ NEW ][ 0 ] == 'A'){
				// If changing from the inventory to equipment panel
				if ( Cat == -1 ){
					// In inventory mode the armor slot comes from SelectedSubCategory: 0 is the
					// head and 1 is the body. Any other subcategory leaves OLD at -1, so no base
					// stat or mod is removed.
					if( SelectedSubCategory == 0 ){ // Helm
						if( Inv.chara.Equiped_Head_Item_UID != "-1" || Inv.chara.Equiped_Head_Item_UID != string.Empty ){
							OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Head_Item_UID );
							// A helm contributes only defence. The removal string is the prefix
							// plus the stored primary value, for example "DEF" + "12" gives
							// "DEF12". It must match the string AddBase received when that helm
							// was equipped.
							Inv.RemoveBase( "DEF" + Inv.Inv_Items.Item_Base_Primary[ OLD ] );
						}
					}
					if( SelectedSubCategory == 1 ){ // Body
						if( Inv.chara.Equiped_Body_Item_UID != "-1" || Inv.chara.Equiped_Body_Item_UID != string.Empty ){
							OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Body_Item_UID );
							// The old body item's type is checked again, so only an armor entry
							// loses DEF, HEA and ENE here.
							if(Inv.Inv_Items.Item_Type[ OLD ][ 0 ] == 'A'){
								Inv.RemoveBase( "DEF" + Inv.Inv_Items.Item_Base_Primary[ OLD ] );
								// Character 6 of Item_Type set to 'B' marks the items that also
								// carry health and energy. The type string therefore needs at
								// least seven characters.
								if( Inv.Inv_Items.Item_Type[ OLD ][ 6 ] == 'B' ){
									Inv.RemoveBase( "HEA" + Inv.Inv_Items.Item_Base_Secondary[ OLD ] );
									Inv.RemoveBase( "ENE" + Inv.Inv_Items.Item_Base_Energy[ OLD ] );
								}
							}
						}
					}
				} else { // If changing from an UnEquiped Equipment Slot
					// Slot mode makes the same head/body choice, but from Sub instead of
					// SelectedSubCategory.
					if( Sub == 0 ){ // Helm
						if( Inv.chara.Equiped_Head_Item_UID != "-1" || Inv.chara.Equiped_Head_Item_UID != string.Empty ){
							OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Head_Item_UID );
							Inv.RemoveBase( "DEF" + Inv.Inv_Items.Item_Base_Primary[ OLD ] );
						}
					}
					if( Sub == 1 ){ // Body
						if( Inv.chara.Equiped_Body_Item_UID != "-1" || Inv.chara.Equiped_Body_Item_UID != string.Empty ){
							OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Body_Item_UID );
							if(Inv.Inv_Items.Item_Type[ OLD ][ 0 ] == 'A'){
								Inv.RemoveBase( "DEF" + Inv.Inv_Items.Item_Base_Primary[ OLD ] );
								if( Inv.Inv_Items.Item_Type[ OLD ][ 6 ] == 'B' ){
									Inv.RemoveBase( "HEA" + Inv.Inv_Items.Item_Base_Secondary[ OLD ] );
									Inv.RemoveBase( "ENE" + Inv.Inv_Items.Item_Base_Energy[ OLD ] );
								}
							}
						}
					}
				}
			}

			// Weapon
			if(Inv.Inv_Items.Item_Type[ NEW ][ 0 ] == 'W'){
				// The hand comes from the last character of the selected button's name, 'L' or
				// 'R'. Any other ending removes nothing for a weapon.
				if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == 'L' ){
					if( Inv.chara.Equiped_L_Weapon_Item_UID != "-1" || Inv.chara.Equiped_L_Weapon_Item_UID != string.Empty ){
						OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_L_Weapon_Item_UID );
						// The old weapon's heal option decides how its attack value was written.
						// For PlayerDamage the primary is rescaled and rounded, for example "500"
						// becomes 500/2000*100 = 25, giving "ATL25". Otherwise the raw primary
						// string is used. This must mirror the add step further down so RemoveBase
						// receives the same string.
						if ( Player.GetComponent<MainCharacterSetupEquipment> ().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[OLD]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage){
							Inv.RemoveBase( "ATL" + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[ OLD ])/2000f*100f).ToString() );
						} else {
							Inv.RemoveBase( "ATL" + Inv.Inv_Items.Item_Base_Primary[ OLD ] ); 
						}
					}
				} else if ( SelectedButton.name[ SelectedButton.name.Length - 1 ] == 'R' ) {
					if( Inv.chara.Equiped_R_Weapon_Item_UID != "-1" || Inv.chara.Equiped_R_Weapon_Item_UID != string.Empty ){
						OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_R_Weapon_Item_UID );
						// The right hand uses the same two forms under the "ATR" prefix.
						if ( Player.GetComponent<MainCharacterSetupEquipment> ().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[OLD]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage){
							Inv.RemoveBase( "ATR" + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[ OLD ])/2000f*100f).ToString() );
						} else {
							Inv.RemoveBase( "ATR" + Inv.Inv_Items.Item_Base_Primary[ OLD ] );
						}
					}
				}
			}

			// Offhands
			if(Inv.Inv_Items.Item_Type[ NEW ][ 0 ] == 'O'){
				// Offhands have no base stat, so this block only sets OLD for the slot named by
				// the button's final digit 1–4. Only that item's extras and crystal slots are
				// stripped below.
				if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '1' ){
					if( Inv.chara.Equiped_Offhand_1_Item_UID != "-1" || Inv.chara.Equiped_Offhand_1_Item_UID != string.Empty ){
						OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Offhand_1_Item_UID );
					}
				}
				if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '2' ){
					if( Inv.chara.Equiped_Offhand_2_Item_UID != "-1" || Inv.chara.Equiped_Offhand_2_Item_UID != string.Empty ){
						OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Offhand_2_Item_UID );
					}
				}
				if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '3' ){
					if( Inv.chara.Equiped_Offhand_3_Item_UID != "-1" || Inv.chara.Equiped_Offhand_3_Item_UID != string.Empty ){
						OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Offhand_3_Item_UID );
					}
				}
				if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '4' ){
					if( Inv.chara.Equiped_Offhand_4_Item_UID != "-1" || Inv.chara.Equiped_Offhand_4_Item_UID != string.Empty ){
						OLD = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.Equiped_Offhand_4_Item_UID );
					}
				}
			}

			// If OLD item is set, remove mods to it
			if( OLD != -1 ){
				// Remove Extras
				if( Inv.Inv_Items.Item_Extra_1[ OLD ].Length > 3 ){
					// Only extras longer than three characters are treated as mod strings and
					// passed to RemoveMod. Shorter entries are skipped.
					Inv.RemoveMod( Inv.Inv_Items.Item_Extra_1[ OLD ] );
				}
				if( Inv.Inv_Items.Item_Extra_2[ OLD ].Length > 3 ){
					Inv.RemoveMod( Inv.Inv_Items.Item_Extra_2[ OLD ] );
				}
				if( Inv.Inv_Items.Item_Extra_3[ OLD ].Length > 3 ){
					Inv.RemoveMod( Inv.Inv_Items.Item_Extra_3[ OLD ] );
				}
				if( Inv.Inv_Items.Item_Extra_4[ OLD ].Length > 3 ){
					Inv.RemoveMod( Inv.Inv_Items.Item_Extra_4[ OLD ] );
				}	
				// Remove Slots
				if( Inv.Inv_Items.Item_Slot_1[ OLD ] != "--"){
					// A crystal slot entry of "--" is empty. Otherwise its first character goes to
					// CrystalsStats.RetStat to get a stat prefix, character 1 is skipped, and
					// everything from index 2 on is appended as the value. The entry needs at
					// least two characters for Substring(2) to succeed.
					Inv.RemoveMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_1[ OLD ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_1[ OLD ].Substring(2) );
				}
				if( Inv.Inv_Items.Item_Slot_2[ OLD ] != "--"){
					Inv.RemoveMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_2[ OLD ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_2[ OLD ].Substring(2) );
				}
				if( Inv.Inv_Items.Item_Slot_3[ OLD ] != "--"){
					Inv.RemoveMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_3[ OLD ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_3[ OLD ].Substring(2) );
				}
				if( Inv.Inv_Items.Item_Slot_4[ OLD ] != "--"){
					Inv.RemoveMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_4[ OLD ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_4[ OLD ].Substring(2) );
				}
			}
		}

		// Set new equipment Image
		SelectedButton.transform.FindChild ("Image").GetComponent<Image>().enabled = true;
		// The new sprite is applied before any type check, so every item type shows its image in
		// the slot.
		SelectedButton.transform.FindChild ("Image").GetComponent<Image>().sprite = image;

		// Set Rarity Frame and triggers rarity mod
		Rarity(Inv.Inv_Items.Item_Rarity[NEW]);
		// Rarity() sets RarityColor as a side effect, so it must run before this line reads the
		// colour for the frame.
		SelectedButton.transform.FindChild ("RARITY").GetComponent<Image>().color = RarityColor;

		// Add Extras
		if( Inv.Inv_Items.Item_Extra_1[ NEW ].Length > 3  && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[NEW])>0){
			// Extras are gated by the item's extra count as well as by length. A count of "2"
			// applies extras 1 and 2 and skips 3 and 4 even if they hold text. int.Parse throws if
			// the count field is not numeric.
			Inv.AddMod( Inv.Inv_Items.Item_Extra_1[ NEW ] ,0f );
		}
		if( Inv.Inv_Items.Item_Extra_2[ NEW ].Length > 3  && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[NEW])>1){
			Inv.AddMod( Inv.Inv_Items.Item_Extra_2[ NEW ] ,0f );
		}
		if( Inv.Inv_Items.Item_Extra_3[ NEW ].Length > 3  && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[NEW])>2){
			Inv.AddMod( Inv.Inv_Items.Item_Extra_3[ NEW ] ,0f );
		}
		if( Inv.Inv_Items.Item_Extra_4[ NEW ].Length > 3  && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[NEW])>3){
			Inv.AddMod( Inv.Inv_Items.Item_Extra_4[ NEW ] ,0f );
		}

		int FinalSlots = int.Parse(Inv.Inv_Items.Item_Total_Slots[NEW]);

		// Add Slots
		if( Inv.Inv_Items.Item_Slot_1[ NEW ] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[NEW])>0){
			// Crystal slots are gated the same way by Item_Total_Slots. Slot n is applied only
			// when the count exceeds n-1 and the entry is not "--". The mod string is built as in
			// the removal step.
			Inv.AddMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_1[ NEW ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_1[ NEW ].Substring(2) ,0f);
		}
		if( Inv.Inv_Items.Item_Slot_2[ NEW ] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[NEW])>1){
			Inv.AddMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_2[ NEW ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_2[ NEW ].Substring(2) ,0f);
		}
		if( Inv.Inv_Items.Item_Slot_3[ NEW ] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[NEW])>2){
			Inv.AddMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_3[ NEW ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_3[ NEW ].Substring(2) ,0f);
		}
		if( Inv.Inv_Items.Item_Slot_4[ NEW ] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[NEW])>3){
			Inv.AddMod( Inv.gameObject.GetComponent<CrystalsStats>().RetStat( Inv.Inv_Items.Item_Slot_4[ NEW ].Substring(0,1) )+Inv.Inv_Items.Item_Slot_4[ NEW ].Substring(2) ,0f);
		}

		// Changes Equipment Stat and Visuals
		// Armor
		if(Inv.Inv_Items.Item_Type[ NEW ][ 0 ] == 'A'){
			// It Changed from the Inventory to Equipment Panel
			if ( Cat == -1 ){
				// The head's equipped marker moves: the currently equipped head's unique id is
				// searched in the visible list and its "Equip" child is hidden. Then the chosen
				// button's marker is shown. A TurnOff of -1 means the old head is not in this
				// list, so nothing is hidden.
				if( SelectedSubCategory == 0 ){ // Helm
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_Head_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[SelectedCategory][ SelectedSubCategory ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					AllButtons[SelectedCategory][ SelectedSubCategory ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					// Weight is swapped in two steps around the id change. The old head's rounded
					// weight is subtracted while the UID still names it, and the new one is added
					// after. For example, 30 - round(4.6) + round(7.2) = 32.
					CurrentWeight -= Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID) ] ) );
					Inv.chara.Equiped_Head_Item_ID = ItemsBaseIds[SelectedCategory][SelectedSubCategory][ ButtonID ];
					Inv.chara.Equiped_Head_Item_UID = ItemsUniqueIds[SelectedCategory][SelectedSubCategory][ ButtonID ];
					CurrentWeight += Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID) ] ) );
					// Being exactly at WeightMax still counts as not overweight.
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					// DontRequireReceiver lets the message pass silently if nothing on Player
					// handles StartCheckEquipment.
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					// _EquipedUniqueId rows are grouped by slot kind. Row 0 holds the head [0][0]
					// and body [0][1]. Row 1 holds the left [1][0] and right [1][1] weapons. Row 3
					// holds the four offhands.
					_EquipedUniqueId[0][0] = ItemsUniqueIds[SelectedCategory][SelectedSubCategory][ ButtonID ];
				}
				if( SelectedSubCategory == 1 ){ // Body
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_Body_Item_UID );
					if ( TurnOff != -1 ){	
						AllButtons[SelectedCategory][ SelectedSubCategory ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					AllButtons[SelectedCategory][ SelectedSubCategory ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					Inv.chara.Equiped_Body_Item_ID = ItemsBaseIds[SelectedCategory][SelectedSubCategory][ ButtonID ];
					Inv.chara.Equiped_Body_Item_UID = ItemsUniqueIds[SelectedCategory][SelectedSubCategory][ ButtonID ];

					// A body item does not change CurrentWeight. It sets the carry limit instead:
					// round(weight) + round(weight * PlayerSkillsMods[4]). For example, weight 20
					// with a modifier of 0.5 gives 20 + 10 = 30.
					WeightMax = Mathf.RoundToInt(float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID) ])) +
					Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID) ] ) *Inv.chara.PlayerSkillsMods[4]);

					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[0][1] = ItemsUniqueIds[SelectedCategory][SelectedSubCategory][ ButtonID ];
				}
			} else { // It Changed from an UnEquiped Equipment to Equiped Equipment
				// Slot mode repeats the head swap, with Cat/Sub picking the button lists and NEW
				// supplying the base and unique ids.
				if( Sub == 0 ){ // Helm
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_Head_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[Cat][ Sub ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					int ChangeTo;
					// Here the new button index is not given, so it is found by searching the new
					// item's unique id in the slot's list.
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ Sub ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					CurrentWeight -= Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID) ] ) );
					Inv.chara.Equiped_Head_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_Head_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					CurrentWeight += Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID) ] ) );
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[0][0] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
				if( Sub == 1 ){ // Body
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_Body_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[Cat][ Sub ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ Sub ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					Inv.chara.Equiped_Body_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_Body_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					// The limit is recomputed from the new body exactly as in inventory mode, then
					// the overweight flag is refreshed against it.
					WeightMax = Mathf.RoundToInt(float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID) ])) +
								Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID) ] ) *Inv.chara.PlayerSkillsMods[4]);
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[0][1] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			}
			// Defence is added after the slot ids are rewritten, and it applies to both helms and
			// bodies.
			Inv.AddBase( "DEF" + Inv.Inv_Items.Item_Base_Primary[NEW] );
			if( Inv.Inv_Items.Item_Type[ NEW ][ 6 ] == 'B' ){ // Counts only the body items here
				Inv.AddBase( "HEA" + Inv.Inv_Items.Item_Base_Secondary[NEW] );
				Inv.AddBase( "ENE" + Inv.Inv_Items.Item_Base_Energy[NEW] );
				// Unlock Offhand Equip Buttons
				for( int i = Buttons.Length-4 ; i < Buttons.Length-(4-int.Parse(Inv.Inv_Items.Item_Base_Rate[NEW])) ; i ++ ){
					if( Buttons[ i ].transform.FindChild("Image").GetComponent<Image>().sprite == LockIcon ){
						// A button still showing LockIcon is reset to the empty look before it is
						// re-enabled. A button that already shows an item keeps its image.
						EmptyEquipButton( Buttons[ i ] );
					}
					// Turn on Touch Script
					Buttons[ i ].GetComponent<Inv_ButtonsScript>().enabled = true;
					// Turn on button
					Buttons[ i ].GetComponent<Button>().enabled = true;
					// Both the touch script and the Button component are switched on, so the slot
					// responds to taps and can be selected.
					Buttons[ i ].GetComponent<Button>().interactable = true;
				}
				// Lock Smaller Offhand Buttons
				for( int i = Buttons.Length-(4-int.Parse(Inv.Inv_Items.Item_Base_Rate[NEW])) ; i < Buttons.Length ; i ++ ){
					// Double-check if locked is no already unlocked (old item)
					if( Buttons[ i ].GetComponent<Inv_ButtonsScript>().enabled == true ){
						// Lock Buttons
						LockEquipButton( Buttons[ i ] );

						// Turn off Touch Script
						Buttons[ i ].GetComponent<Inv_ButtonsScript>().enabled = false;
						// Turn off button
						Buttons[ i ].GetComponent<Button>().interactable = false;

						// Unequip Items
						if(Buttons.Length - i == 4 && Inv.chara.Equiped_Offhand_1_Item_ID != string.Empty ){
							// Buttons.Length - i maps the locked button to its offhand: 4 is
							// offhand 1, 3 is offhand 2, 2 is offhand 3, and 1 is offhand 4. The
							// id is cleared and the UID set to "null", which the offhand branches
							// below read as an empty slot.
							Inv.chara.Equiped_Offhand_1_Item_ID = string.Empty;
							Inv.chara.Equiped_Offhand_1_Item_UID = "null";
						}else if(Buttons.Length - i == 3 && Inv.chara.Equiped_Offhand_2_Item_ID != string.Empty ){
							Inv.chara.Equiped_Offhand_2_Item_ID = string.Empty;
							Inv.chara.Equiped_Offhand_2_Item_UID = "null";
						}else if(Buttons.Length - i == 2 && Inv.chara.Equiped_Offhand_3_Item_ID != string.Empty ){
							Inv.chara.Equiped_Offhand_3_Item_ID = string.Empty;
							Inv.chara.Equiped_Offhand_3_Item_UID = "null";
						}else if(Buttons.Length - i == 1 && Inv.chara.Equiped_Offhand_4_Item_ID != string.Empty ){
							Inv.chara.Equiped_Offhand_4_Item_ID = string.Empty;
							Inv.chara.Equiped_Offhand_4_Item_UID = "null";
						}
					}
				}
			}
		}

		// Weapon
		if(Inv.Inv_Items.Item_Type[ NEW ][ 0 ] == 'W'){
			// Weapon buttons always live in subcategory 0 of their category, so the marker and id
			// reads use index 0 there. The right hand writes _EquipedUniqueId[1][1].
			if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == 'R' ){
				if ( Cat == -1 ){
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_R_Weapon_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[SelectedCategory][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					AllButtons[SelectedCategory][ 0 ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					// The right weapon's weight is swapped the same way as the helm's: subtract
					// the old one while its UID is still stored, then add the new one.
					CurrentWeight -= Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID) ] ) );
					Inv.chara.Equiped_R_Weapon_Item_ID = ItemsBaseIds[SelectedCategory][0][ ButtonID ];
					Inv.chara.Equiped_R_Weapon_Item_UID = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
					CurrentWeight += Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID) ] ) );
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[1][1] = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
				} else {
					// Turn off the equiped indicators
					int TurnOff;
					// In slot mode the old right weapon is searched in subcategory 0 of Cat, and
					// the new button position comes from ItemsUniqueIds[Cat][Sub].
					TurnOff = ItemsUniqueIds[Cat][0].IndexOf( Inv.chara.Equiped_R_Weapon_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[Cat][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ 0 ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					CurrentWeight -= Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID) ] ) );
					Inv.chara.Equiped_R_Weapon_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_R_Weapon_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					CurrentWeight += Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID) ] ) );
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[1][1] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			} else if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == 'L' ){
				// The left hand mirrors the right-hand branch, writing _EquipedUniqueId[1][0].
				if ( Cat == -1 ){
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_L_Weapon_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[SelectedCategory][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					AllButtons[SelectedCategory][ 0 ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					// The left weapon's weight is swapped with the same subtract-then-add order
					// around the id change.
					CurrentWeight -= Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID) ] ) );
					Inv.chara.Equiped_L_Weapon_Item_ID = ItemsBaseIds[SelectedCategory][0][ ButtonID ];
					Inv.chara.Equiped_L_Weapon_Item_UID = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
					CurrentWeight += Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID) ] ) );
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[1][0] = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
				} else {
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_L_Weapon_Item_UID );
					if ( TurnOff != -1 ){
						AllButtons[Cat][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ 0 ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					CurrentWeight -= Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID) ] ) );
					Inv.chara.Equiped_L_Weapon_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_L_Weapon_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					CurrentWeight += Mathf.RoundToInt( float.Parse( Inv.Inv_Items.Item_Weight[ Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID) ] ) );
					if ( CurrentWeight <= WeightMax ){
						CharacterData.Data.isOverWeight = false;
					}else{
						CharacterData.Data.isOverWeight = true;
					}
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[1][0] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			}
			// Apply new Attack value
			if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == 'L' ){
				// The attack is added only after the UID field names the new weapon, so looking up
				// that UID yields the new item. The PlayerDamage rescaling matches the removal
				// step, which keeps the later removal string identical to this one.
				if ( Player.GetComponent<MainCharacterSetupEquipment> ().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage){
					Inv.AddBase( "ATL" + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])/2000f*100f).ToString() );
				} else {
					Inv.AddBase( "ATL" + Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)] );
				}
			} else if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == 'R' ){
				// The right-hand attack is added the same way under "ATR".
				if ( Player.GetComponent<MainCharacterSetupEquipment> ().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage){
					Inv.AddBase( "ATR" + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])/2000f*100f).ToString() );
				} else {
					Inv.AddBase( "ATR" + Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)] );
				}
			}
		}

		// OffHands
		if(Inv.Inv_Items.Item_Type[ NEW ][ 0 ] == 'O'){
			// Offhands carry no weight and no base stat, so only markers, ids and
			// _EquipedUniqueId[3][0..3] change. "null" marks an empty offhand, and its marker is
			// not searched for hiding.
			if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '1' ){
				if ( Cat == -1 ){
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_Offhand_1_Item_UID );
					if ( Inv.chara.Equiped_Offhand_1_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[SelectedCategory][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					// Inventory mode copies both ids from the visible lists at ButtonID, then
					// shows that button's marker.
					Inv.chara.Equiped_Offhand_1_Item_ID = ItemsBaseIds[SelectedCategory][0][ ButtonID ];
					Inv.chara.Equiped_Offhand_1_Item_UID = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
					AllButtons[SelectedCategory][ 0 ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][0] = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
				} else {
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_Offhand_1_Item_UID );
					if ( Inv.chara.Equiped_Offhand_1_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[Cat][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					// Slot mode takes the ids from the master entry NEW, then locates its button
					// in the Cat/Sub list by unique id.
					Inv.chara.Equiped_Offhand_1_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_Offhand_1_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ 0 ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][0] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			}
			// Offhand 2 follows the same steps and writes _EquipedUniqueId[3][1].
			if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '2' ){
				if ( Cat == -1 ){
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_Offhand_2_Item_UID );
					if ( Inv.chara.Equiped_Offhand_2_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[SelectedCategory][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					Inv.chara.Equiped_Offhand_2_Item_ID = ItemsBaseIds[SelectedCategory][0][ ButtonID ];
					Inv.chara.Equiped_Offhand_2_Item_UID = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
					AllButtons[SelectedCategory][ 0 ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][1] = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
				} else {
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_Offhand_2_Item_UID );
					if ( Inv.chara.Equiped_Offhand_2_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[Cat][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					Inv.chara.Equiped_Offhand_2_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_Offhand_2_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ 0 ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][1] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			}
			// Offhand 3 follows the same steps and writes _EquipedUniqueId[3][2].
			if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '3' ){
				if ( Cat == -1 ){
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_Offhand_3_Item_UID );
					if ( Inv.chara.Equiped_Offhand_3_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[SelectedCategory][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					Inv.chara.Equiped_Offhand_3_Item_ID = ItemsBaseIds[SelectedCategory][0][ ButtonID ];
					Inv.chara.Equiped_Offhand_3_Item_UID = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
					AllButtons[SelectedCategory][ 0 ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][2] = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
				} else {
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_Offhand_3_Item_UID );
					if ( Inv.chara.Equiped_Offhand_3_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[Cat][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					Inv.chara.Equiped_Offhand_3_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_Offhand_3_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ 0 ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][2] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			}
			// Offhand 4 follows the same steps and writes _EquipedUniqueId[3][3].
			if( SelectedButton.name[ SelectedButton.name.Length - 1 ] == '4' ){
				if ( Cat == -1 ){
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf( Inv.chara.Equiped_Offhand_4_Item_UID );
					if ( Inv.chara.Equiped_Offhand_4_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[SelectedCategory][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					Inv.chara.Equiped_Offhand_4_Item_ID = ItemsBaseIds[SelectedCategory][0][ ButtonID ];
					Inv.chara.Equiped_Offhand_4_Item_UID = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
					AllButtons[SelectedCategory][ 0 ][ ButtonID ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][3] = ItemsUniqueIds[SelectedCategory][0][ ButtonID ];
				} else {
					// Turn off the equiped indicators
					int TurnOff;
					TurnOff = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.chara.Equiped_Offhand_4_Item_UID );
					if ( Inv.chara.Equiped_Offhand_4_Item_UID != "null" && TurnOff != -1 ){
						AllButtons[Cat][ 0 ][ TurnOff ].transform.FindChild("Equip").gameObject.SetActive(false);
					}
					Inv.chara.Equiped_Offhand_4_Item_ID = Inv.Inv_Items.Item_Base_ID[ NEW ];
					Inv.chara.Equiped_Offhand_4_Item_UID = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
					int ChangeTo;
					ChangeTo = ItemsUniqueIds[Cat][Sub].IndexOf( Inv.Inv_Items.Item_Unigue_ID[ NEW ] );
					AllButtons[Cat][ 0 ][ ChangeTo ].transform.FindChild("Equip").gameObject.SetActive(true);
					Player.SendMessage("StartCheckEquipment",SendMessageOptions.DontRequireReceiver); 
					_EquipedUniqueId[3][3] = Inv.Inv_Items.Item_Unigue_ID[ NEW ];
				}
			}
		}

		if ( ChangeProfile ){
			string OldSprite = string.Empty;
			// Element 1 of the selected profile's stored list is sent as the previous value, next
			// to the slot UIDs as they stand after this equip.
			OldSprite = Inv.chara.EquipedProfileUIDs[SelectedProfile][1];
			// The UIDs go in a fixed order: head, body, right and left shoulder, legs, left
			// weapon, right weapon, then offhands 1–4. Shoulders and legs are not changed by this
			// method, so their current values are sent as they are.
			DataSend.SendProfile(SelectedProfile,OldSprite,Inv.chara.Equiped_Head_Item_UID,Inv.chara.Equiped_Body_Item_UID,Inv.chara.Equiped_R_Shoulder_Item_UID,Inv.chara.Equiped_L_Shoulder_Item_UID,Inv.chara.Equiped_Legs_Item_UID,Inv.chara.Equiped_L_Weapon_Item_UID
			                     ,Inv.chara.Equiped_R_Weapon_Item_UID,Inv.chara.Equiped_Offhand_1_Item_UID,Inv.chara.Equiped_Offhand_2_Item_UID,Inv.chara.Equiped_Offhand_3_Item_UID,Inv.chara.Equiped_Offhand_4_Item_UID);
		}

		// Achievement Uniform
		if ( SelectedItem != -1 ){
			// Count number of lv 10 items on Armor Sets
			for ( int i2 = 0 ; i2 <= 4 ; i2++ ){
				// Each of the five profiles 0–4 is checked. A profile is examined only if the
				// selected item's index fits the current visible list and that profile's stored
				// list contains its unique id.
				if ( ItemsUniqueIds[SelectedCategory][SelectedSubCategory].Count > SelectedItem && Inv.chara.EquipedProfileUIDs[i2].Contains( ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem] ) ){
					int LevelTenCount = 0;
					// Entries are counted from index 2 up to, but not including, Count-5. A list
					// of 11 entries therefore checks indices 2 to 5. Ids not found in the master
					// list are skipped, and the level must equal the string "10".
					for ( int i3 = 2 ; i3 < Inv.chara.EquipedProfileUIDs[i2].Count -5 ; i3++ ){
						int ItemIndex = Inv.Inv_Items.Item_Unigue_ID.IndexOf( Inv.chara.EquipedProfileUIDs[i2][i3] );
						if ( ItemIndex != -1 && Inv.Inv_Items.Item_Level[ ItemIndex ] == "10" ){
							LevelTenCount += 1;
						}
					}
					// If all 4 items are level 10, Unluck Achievement
					if ( LevelTenCount == 4){
						// The achievement unlock runs once for every matching profile that has
						// exactly four level-10 items.
						AchievementList.Achievements.UnlockAchievement("Uniform");
					}
				}
			}
		}

		// Update Button Visuals and Stats
		Inv_Items_Setup(SelectedCategory,SelectedSubCategory,SelectedButton.name,false);

		// Reload Stats
		CharacterData.Data.ReloadStats();
	}
}
