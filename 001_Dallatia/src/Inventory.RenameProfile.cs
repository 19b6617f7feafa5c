/*
 * Pushes offhand and profile edits to DataSend.SendProfile. RenameProfile sends the selected
 * profile's eleven equipped item UIDs with the typed name. EmptySelected clears one offhand slot
 * on Inv.chara, hides that item's Equip marker, sends the updated loadout, then resets the slot
 * button and refreshes the item list.
 */
using UnityEngine;


public partial class Inventory : MonoBehaviour 
{
	public void RenameProfile()
	{
		// Assigning name renames the Unity object this component sits on, using the second entry
		// stored for the selected profile.
		this.name = Inv.chara.EquipedProfileUIDs[SelectedProfile][1];

		// The slot order here (head, body, right and left shoulder, legs, left and right weapon,
		// offhands 1–4) matches the call in EmptySelected.
		DataSend.SendProfile(SelectedProfile, ProfileName.text,
		                     Inv.chara.Equiped_Head_Item_UID,            			
		                     Inv.chara.Equiped_Body_Item_UID,            		
		                     Inv.chara.Equiped_R_Shoulder_Item_UID,      		
		                     Inv.chara.Equiped_L_Shoulder_Item_UID,      		
		                     Inv.chara.Equiped_Legs_Item_UID,            		
		                     Inv.chara.Equiped_L_Weapon_Item_UID,        		
		                     Inv.chara.Equiped_R_Weapon_Item_UID,        		
		                     Inv.chara.Equiped_Offhand_1_Item_UID,       		
		                     Inv.chara.Equiped_Offhand_2_Item_UID,       		
		                     Inv.chara.Equiped_Offhand_3_Item_UID,       		
		                     Inv.chara.Equiped_Offhand_4_Item_UID);     		
	}

	/// <summary>
	/// The last character of the selected button's name picks the offhand slot. For example, a name
	/// ending in "3" picks slot 3. A slot whose UID is already the string "null" is left as it is.
	/// </summary>
	void EmptySelected()
	{
		if(SelectedButton.name[SelectedButton.name.Length-1].ToString() == "1" && Inv.chara.Equiped_Offhand_1_Item_UID != "null")
		{
			// The item's position in ItemsUniqueIds[3][0] is used to find its button in
			// AllButtons[3][0], where the Equip child is hidden.
			AllButtons[3][0][ItemsUniqueIds[3][0].IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)].transform.FindChild("Equip").gameObject.SetActive(false);
			// "null" marks the slot as empty, which the checks above rely on.
			Inv.chara.Equiped_Offhand_1_Item_UID = "null";
			Inv.chara.Equiped_Offhand_1_Item_ID = string.Empty;
		} else
		if(SelectedButton.name[SelectedButton.name.Length-1].ToString() == "2" && Inv.chara.Equiped_Offhand_2_Item_UID != "null")
		{
			AllButtons[3][0][ItemsUniqueIds[3][0].IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)].transform.FindChild("Equip").gameObject.SetActive(false);
			Inv.chara.Equiped_Offhand_2_Item_UID = "null";
			Inv.chara.Equiped_Offhand_2_Item_ID = string.Empty;
		} else
		if(SelectedButton.name[SelectedButton.name.Length-1].ToString() == "3" && Inv.chara.Equiped_Offhand_3_Item_UID != "null")
		{
			AllButtons[3][0][ItemsUniqueIds[3][0].IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)].transform.FindChild("Equip").gameObject.SetActive(false);
			Inv.chara.Equiped_Offhand_3_Item_UID = "null";
			Inv.chara.Equiped_Offhand_3_Item_ID = string.Empty;
		} else
		if(SelectedButton.name[SelectedButton.name.Length-1].ToString() == "4" && Inv.chara.Equiped_Offhand_4_Item_UID != "null")
		{
			AllButtons[3][0][ItemsUniqueIds[3][0].IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)].transform.FindChild("Equip").gameObject.SetActive(false);
			Inv.chara.Equiped_Offhand_4_Item_UID = "null";
			Inv.chara.Equiped_Offhand_4_Item_ID = string.Empty;
		}
			
	    	string profilename = string.Empty;
		// The profile is sent with an empty name, even when no slot was cleared.
		DataSend.SendProfile(SelectedProfile, profilename,
		                     Inv.chara.Equiped_Head_Item_UID,            	
		                     Inv.chara.Equiped_Body_Item_UID,            		
		                     Inv.chara.Equiped_R_Shoulder_Item_UID,      		
		                     Inv.chara.Equiped_L_Shoulder_Item_UID,      		
		                     Inv.chara.Equiped_Legs_Item_UID,            		
		                     Inv.chara.Equiped_L_Weapon_Item_UID,        		
		                     Inv.chara.Equiped_R_Weapon_Item_UID,        		
		                     Inv.chara.Equiped_Offhand_1_Item_UID,       		
		                     Inv.chara.Equiped_Offhand_2_Item_UID,       		
		                     Inv.chara.Equiped_Offhand_3_Item_UID,       		
		                     Inv.chara.Equiped_Offhand_4_Item_UID);    		
			
		EmptyEquipButton(SelectedButton);
		// Rebuilds the current category's item list for the selected button so the change shows.
		Inv_Items_Setup(SelectedCategory, SelectedSubCategory, SelectedButton.name, false);

	}
}
