/*
 * Item actions for the inventory screen: deleting items, putting crystals into an item's slots,
 * and rebuilding the item list panel for a category. They share parallel nested lists indexed
 * [category][subcategory][item] (ItemsUniqueIds, AllButtons, ItemsBaseIds, ItemsName,
 * ItemsIconName), which must stay aligned entry for entry, plus the selection fields
 * SelectedCategory, SelectedSubCategory and SelectedItem. SelectedCrystal shows a preview of a
 * crystal's stat; AssignCrystal then sends the equip request, applies the stat and removes the
 * crystal from every list. DeleteSelectItem sends deletes through the socket manager and then
 * calls Inv_Items_Setup, which hides the buttons of whatever SelectedCategory still holds before
 * showing the new category.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class Inventory : MonoBehaviour {
	
	#region Item Actions
	/// <summary>
	/// Deletes the selected item, or, while PurifyIds holds ids, each id in PurifyIds instead. An
	/// id found in any of the five equipment profiles (indices 0 to 4) is skipped. The panel is
	/// then rebuilt and the selection cleared.
	/// </summary>
	public void DeleteSelectItem()
	{
		// With no ids in PurifyIds, only the item at the current category, subcategory and item
		// position is a candidate.
		if(PurifyIds.Count < 1 )
		{
			if(!CharacterData.Data.chara.EquipedProfileUIDs[0].Contains(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem])
			   && !CharacterData.Data.chara.EquipedProfileUIDs[1].Contains(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem])
			   && !CharacterData.Data.chara.EquipedProfileUIDs[2].Contains(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem])
			   && !CharacterData.Data.chara.EquipedProfileUIDs[3].Contains(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem])
			   && !CharacterData.Data.chara.EquipedProfileUIDs[4].Contains(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem]) )
			{
				SocketManagerV2.ZENRELORSockets.DeleteItem(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem]);	
			}
		}
		else
		{
			// Each id is checked on its own, so equipped ones are skipped while the rest are still
			// deleted.
			for(int i = 0; i < PurifyIds.Count; i++)
			{
				if(!CharacterData.Data.chara.EquipedProfileUIDs[0].Contains(PurifyIds[i])
				   && !CharacterData.Data.chara.EquipedProfileUIDs[1].Contains(PurifyIds[i])
				   && !CharacterData.Data.chara.EquipedProfileUIDs[2].Contains(PurifyIds[i])
				   && !CharacterData.Data.chara.EquipedProfileUIDs[3].Contains(PurifyIds[i])
				   && !CharacterData.Data.chara.EquipedProfileUIDs[4].Contains(PurifyIds[i]) )
				{
					SocketManagerV2.ZENRELORSockets.DeleteItem(PurifyIds[i]);
				}
			}
		}
		// Rebuilds the list for the same category and subcategory. Because they are unchanged,
		// Inv_Items_Setup does not send ReadPurifies again.
		Inv_Items_Setup(SelectedCategory,SelectedSubCategory,SelectedButton.name);
		// The stats panel is blanked and SelectedItem set to -1, so no item stays selected after
		// the list changes.
		SetStats(string.Empty);
		SelectedItem = - 1;
	}
	public void TradeSelectItem()
	{

			
	}

	/// <summary>
	/// Previews the crystal whose button is named name. Names have the form "C" plus an index into
	/// ItemsUniqueIds[2][0]; AssignCrystal renumbers them after each removal so the index stays
	/// valid.
	/// </summary>
	public void SelectedCrystal(string name)
	{
		CrystalName = name;
		// The counter is 1-based. For example, the third of five crystal buttons reads "3/5".
		GameObject.Find("CrystalCounter").GetComponent<Text>().text = (_CrystalsButtons.IndexOf(GameObject.Find(name))+1) + "/" +_CrystalsButtons.Count.ToString();
		
		// Substring(1) drops the leading "C", so "C2" maps to entry 2 of the crystal list. That
		// unique id is then located in the full item data.
		int itemIndex = Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][int.Parse(CrystalName.Substring(1))]);
		
		// A crystal with no entry in Inv_Items leaves the preview unchanged.
		if(itemIndex == -1)
			return;
		
		// Builds the stat line from the crystal's base id, through CrystalsStats.RetStat and
		// AttributeChange, followed by its primary value as a percentage.
		CryStalAssign.transform.Find("Window").Find("Item_NAME (5)").GetComponent<Text>().text = AttributeChange(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Base_ID[itemIndex])) + " : + " + Inv.Inv_Items.Item_Base_Primary[itemIndex]+ "% ";
		
		CryStalAssign.transform.Find("Window").Find("Item_NAME (4)").GetComponent<Text>().text = Inv.Inv_Items.Item_Name[itemIndex];
		// The preview is copied into the stat line at CrystalLastExtraId in blue. AssignCrystal
		// later turns the same line green once the crystal is committed.
		Crystaltats[CrystalLastExtraId].text = CryStalAssign.transform.Find("Window").Find("Item_NAME (5)").GetComponent<Text>().text;
		Crystaltats[CrystalLastExtraId].color = UnityEngine.Color.blue;
	}
	
	/// <summary>
	/// Puts the previewed crystal (CrystalName) into the first free slot of the item chosen for
	/// crystal assignment, then drops the crystal from the crystal lists. A slot counts as free
	/// when its value is "--" and Item_Total_Slots is greater than the slot number minus one, so
	/// slots fill in order 1 to 4.
	/// </summary>
	public void AssignCrystal()
	{
		int result = 0;
		// Stops when no crystal is previewed or its button no longer exists in the scene.
		if(CrystalName == string.Empty || !GameObject.Find(CrystalName))
			return;
		Debug.Log("SendForCrystalAssign"+ CrystalName);
		// result is the crystal's index in the category 2, subcategory 0 lists, taken from the "C"
		// name. A name that does not parse skips every step except the text clearing at the end.
		if(int.TryParse(CrystalName.Substring(1),out result))
		{
			// buttonNum is the target item's row in Inv.Inv_Items, the table whose slot and
			// slot-count columns decide which branch runs.
			int buttonNum = Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[SelectedAssignCrystalCategory][SelectedAssignCrystalSubCategory][SelectedAssignCrystalItem].ToString());
			if(Inv.Inv_Items.Item_Slot_1[buttonNum] == "--" 
			   && int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum])> 0)
			{	
				
				// The request uses the slot key "item_slot1" and the crystal's unique id. The id
				// must be read here, before the RemoveAt calls below shift the crystal list.
				DataSend.EquipCrystal(ItemsUniqueIds[SelectedAssignCrystalCategory][SelectedAssignCrystalSubCategory][SelectedAssignCrystalItem],"item_slot1",ItemsUniqueIds[2][0][result]);
				
				// Marks slot S1 as filled in the upgrade window.
				ButtonUpgradeWin.transform.Find("S1").GetComponent<Image>().sprite = SlotOn;
				// The stat bonus is added only when the item is equipped in the current profile.
				if(CharacterData.Data.chara.EquipedProfileUIDs[SelectedProfile].Contains(Inv.Inv_Items.Item_Unigue_ID[buttonNum]))
				{
					// Looks up the crystal again by unique id in Inv_Items to get its RetStat
					// result and Item_Base_Primary value for Inv.AddMod. This also depends on
					// ItemsUniqueIds[2][0][result] not yet being removed.
					Inv.AddMod(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])]) + Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])],0);
				}
				// Turns the previewed stat line green, showing it is now assigned.
				Crystaltats[CrystalLastExtraId].text = CryStalAssign.transform.Find("Window").Find("Item_NAME (5)").GetComponent<Text>().text;
				Crystaltats[CrystalLastExtraId].color = UnityEngine.Color.green;
				
				// The crystal's button objects are destroyed before their list entries are removed
				// at the same index.
				Destroy(AllButtons[2][0][result]);
				Destroy(_CrystalsButtons[result]);
				if(result != -1)
				{
			
					// Every parallel crystal list loses the entry at result, keeping the lists
					// aligned with each other.
					_CrystalsButtons.RemoveAt(result);
					Destroy(AllButtons[2][0][result]);
					AllButtons[2][0].RemoveAt(result);
					ItemsUniqueIds[2][0].RemoveAt(result);
					ItemsBaseIds[2][0].RemoveAt(result);
					ItemsName[2][0].RemoveAt(result);
					ItemsIconName[2][0].RemoveAt(result);
				}
				// Renumbers the remaining buttons "C0", "C1", and so on, so the names again equal
				// list indices. For example, removing C1 out of C0 to C2 turns C2 into C1.
				for(int i = 0;i < _CrystalsButtons.Count;i++)
				{
					_CrystalsButtons[i].name = "C" + i.ToString();
				}
				// The window stays open only while the item has more slots. With 2 total slots,
				// filling slot 1 gives 2 > 1, so CrystalLastExtraId moves to the next stat line.
				// With 1 slot, the window closes.
				if(int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum]) > 1)
				{
					CrystalLastExtraId++;
				}
				else
				{
					CloseCrystalAssign();
				}
			}
			else if(Inv.Inv_Items.Item_Slot_2[buttonNum] == "--" 
			   		&& int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum])> 1)
			{
				// Same sequence for the second slot, reached only when slot 1 is taken and the
				// item has at least 2 slots.
				DataSend.EquipCrystal(ItemsUniqueIds[SelectedAssignCrystalCategory][SelectedAssignCrystalSubCategory][SelectedAssignCrystalItem],"item_slot2",ItemsUniqueIds[2][0][result]);
				ButtonUpgradeWin.transform.Find("S2").GetComponent<Image>().sprite = SlotOn;
				
				if(CharacterData.Data.chara.EquipedProfileUIDs[SelectedProfile].Contains(Inv.Inv_Items.Item_Unigue_ID[buttonNum]))
					Inv.AddMod(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])]) + Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])],0);
				Crystaltats[CrystalLastExtraId].text = CryStalAssign.transform.Find("Window").Find("Item_NAME (5)").GetComponent<Text>().text;
				Crystaltats[CrystalLastExtraId].color = UnityEngine.Color.green;
				
				Destroy(AllButtons[2][0][result]);
				Destroy(_CrystalsButtons[result]);
				if(result != -1)
				{
					
					_CrystalsButtons.RemoveAt(result);
					AllButtons[2][0].RemoveAt(result);
					ItemsUniqueIds[2][0].RemoveAt(result);
					ItemsBaseIds[2][0].RemoveAt(result);
					ItemsName[2][0].RemoveAt(result);
					ItemsIconName[2][0].RemoveAt(result);
				}
				for(int i = 0;i < _CrystalsButtons.Count;i++)
				{
					_CrystalsButtons[i].name = "C" + i.ToString();
				}
				
				// With exactly 2 slots, 2 > 2 is false, so filling slot 2 closes the window.
				if(int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum]) > 2)
				{
					CrystalLastExtraId++;
				}
				else
				{
					CloseCrystalAssign();
				}
			}
			else if(Inv.Inv_Items.Item_Slot_3[buttonNum] == "--" 
			   		&& int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum])> 2)
			{
				// Third slot, reached when slots 1 and 2 are taken and the item has at least 3
				// slots.
				DataSend.EquipCrystal(ItemsUniqueIds[SelectedAssignCrystalCategory][SelectedAssignCrystalSubCategory][SelectedAssignCrystalItem],"item_slot3",ItemsUniqueIds[2][0][result]);
				ButtonUpgradeWin.transform.Find("S3").GetComponent<Image>().sprite = SlotOn;
				
				if(CharacterData.Data.chara.EquipedProfileUIDs[SelectedProfile].Contains(Inv.Inv_Items.Item_Unigue_ID[buttonNum]))
					Inv.AddMod(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])]) + Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])],0);
				Crystaltats[CrystalLastExtraId].text = CryStalAssign.transform.Find("Window").Find("Item_NAME (5)").GetComponent<Text>().text;
				Crystaltats[CrystalLastExtraId].color = UnityEngine.Color.green;
				
				Destroy(AllButtons[2][0][result]);
				Destroy(_CrystalsButtons[result]);
				if(result != -1)
				{
					
					_CrystalsButtons.RemoveAt(result);
					AllButtons[2][0].RemoveAt(result);
					ItemsUniqueIds[2][0].RemoveAt(result);
					ItemsBaseIds[2][0].RemoveAt(result);
					ItemsName[2][0].RemoveAt(result);
					ItemsIconName[2][0].RemoveAt(result);
				}
				for(int i = 0;i < _CrystalsButtons.Count;i++)
				{
					_CrystalsButtons[i].name = "C" + i.ToString();
				}
				// The window stays open only for items with 4 slots.
				if(int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum]) > 3)
				{
					CrystalLastExtraId++;
				}
				else
				{
					CloseCrystalAssign();
				}
			}
			else if(Inv.Inv_Items.Item_Slot_4[buttonNum] == "--" 
			   		&& int.Parse(Inv.Inv_Items.Item_Total_Slots[buttonNum]) > 3)
			{
				// Fourth slot is the last one, so this branch always closes the window.
				DataSend.EquipCrystal(ItemsUniqueIds[SelectedAssignCrystalCategory][SelectedAssignCrystalSubCategory][SelectedAssignCrystalItem],"item_slot4",ItemsUniqueIds[2][0][result]);
				ButtonUpgradeWin.transform.Find("S4").GetComponent<Image>().sprite = SlotOn;
				if(CharacterData.Data.chara.EquipedProfileUIDs[SelectedProfile].Contains(Inv.Inv_Items.Item_Unigue_ID[buttonNum]))
					Inv.AddMod(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])]) + Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[2][0][result])],0);
				
				
				Destroy(AllButtons[2][0][result]);
				Destroy(_CrystalsButtons[result]);
				if(result != -1)
				{
					
					_CrystalsButtons.RemoveAt(result);
					AllButtons[2][0].RemoveAt(result);
					ItemsUniqueIds[2][0].RemoveAt(result);
					ItemsBaseIds[2][0].RemoveAt(result);
					ItemsName[2][0].RemoveAt(result);
					ItemsIconName[2][0].RemoveAt(result);
				}
				for(int i = 0;i < _CrystalsButtons.Count;i++)
				{
					_CrystalsButtons[i].name = "C" + i.ToString();
				}
				CloseCrystalAssign();
			}
		}
		// Clears the preview texts on every path past the early return, including when no slot was
		// free.
		CryStalAssign.transform.Find("Window").Find("Item_NAME (5)").GetComponent<Text>().text = string.Empty;
		CryStalAssign.transform.Find("Window").Find("Item_NAME (4)").GetComponent<Text>().text = string.Empty;
	}
	
	
	
	
	
	#endregion
	
	/// <summary>
	/// Fills the item info panel with a special ability instead of an item. The ability id must be
	/// present in CharacterData.Data.SpecialAbilitiesIds, because its index is used to read the
	/// matching name and description lists.
	/// </summary>
	private void ShowSpecialAbility(string SpecialAbilityId)
	{
		// Hides the equipped-item comparison and blanks every stat, crystal and rarity text. Gem
		// slots are made fully transparent, so nothing left over from a previously shown item
		// remains visible.
		ItemInfosEquiped.gameObject.SetActive(false);
		for(int j = 0; j < SelectedItemInfos.BasicStats.Length ;j++)
		{
			SelectedItemInfos.BasicStats[j].text = string.Empty;	
		}
		for(int j = 0; j < SelectedItemInfos.CrystalSlots.Length ;j++)
		{
			SelectedItemInfos.CrystalSlots[j].text = string.Empty;	
		}
		for(int j = 0; j < SelectedItemInfos.RarityStats.Length ;j++)
		{
			SelectedItemInfos.RarityStats[j].text = string.Empty;	
		}
		for(int j = 0; j < SelectedItemInfos.GemSlots.Length ;j++)
		{
			SelectedItemInfos.GemSlots[j].color = new Color(0,0,0,0);
		}
		
		
		int index = CharacterData.Data.SpecialAbilitiesIds.IndexOf(SpecialAbilityId);
		
		// Hides the rows that apply only to items: rarity, equipped marker, level, crystal slots,
		// pickup level and skill slots. Inv_Items_Setup shows the rarity and OTHER rows again when
		// it shows an item.
		SelectedItemInfos.Rarity.transform.parent.gameObject.SetActive(false);
		SelectedItemInfos.EquipedIcon.SetActive(false);
		SelectedItemInfos.ItemName.text = CharacterData.Data.SpecialAbilitiesNames[index];	
		SelectedItemInfos.ItemLevel.transform.parent.gameObject.SetActive(false);
		SelectedItemInfos.CrystalSlotsNum.transform.parent.gameObject.SetActive(false);
		SelectedItemInfos.PickUpLvl.transform.parent.gameObject.SetActive(false);
		SelectedItemInfos.SkillSlots.transform.parent.gameObject.SetActive(false);
		
		SelectedItemInfos.transform.Find("SpecialDesc").GetComponent<Text>().text = CharacterData.Data.SpecialAbilitiesDesc[index];	
		
		SelectedItemInfos.transform.Find("OTHER").gameObject.SetActive(false);
		
		// Reuses the special button's own sprite as the panel icon.
		SelectedItemInfos.Icon.sprite = SpecialButton.GetComponent<Image>().sprite;
	}
		
	
	/// <summary>
	/// Shows the item buttons for category ID and subcategory ID2 and updates the selection and
	/// character preview. buttonName picks SelectedButton among Buttons, and its last character
	/// picks the offhand slot or equipped item when ChangeStats is true. Category 4 is the special
	/// ability view and returns early.
	/// </summary>
	public void Inv_Items_Setup(int ID,int ID2,string buttonName,bool ChangeStats = false)
	{
		// The special ability id is the first three characters of the equipped body item id.
		if(ID == 4)
		{
			//special
			ShowSpecialAbility(Inv.chara.Equiped_Body_Item_ID.Substring(0,3));
			SelectedItemInfos.gameObject.SetActive(true);
			// For the special view, the selected button is the parent object of SpecialButton.
			SelectedButton = SpecialButton.transform.parent.gameObject;
			// Buttons of the category being left are hidden; when already on category 4, or with a
			// negative selection, there is none to hide.
			if(SelectedCategory != 4 && SelectedCategory >= 0 && SelectedSubCategory >= 0)
			{
				for(int i = 0; i < AllButtons[SelectedCategory][SelectedSubCategory].Count; i++)
				{
					AllButtons[SelectedCategory][SelectedSubCategory][i].SetActive(false);
				}
			}
			// Category 4 becomes the current selection with subcategory 0. A later call then hides
			// no buttons for it in the second "Buttons of the category" step, since category 4 has
			// no list to hide.
			EmptyButton.SetActive(false);
			SelectedCategory = 4;
			SelectedSubCategory = 0;
			
			SelectedItemInfos.transform.Find("Actions").gameObject.SetActive(false);
			SelectedItemInfos.transform.Find("OTHER").gameObject.SetActive(false);
			SelectedItemInfos.transform.Find("OffhandsDesc").GetComponent<Text>().text = string.Empty;
			return;
		}
		// Shows again the panels that the special view hid and clears its description text.
		SelectedItemInfos.transform.Find("Actions").gameObject.SetActive(true);
		SelectedItemInfos.Rarity.transform.parent.gameObject.SetActive(true);
		SelectedItemInfos.transform.Find("SpecialDesc").GetComponent<Text>().text = string.Empty;
		SelectedItemInfos.transform.Find("OTHER").gameObject.SetActive(true);
		// Only a button whose name equals buttonName becomes SelectedButton. Otherwise the
		// previous SelectedButton stays.
		for( int i = 0; i < Buttons.Length; i++)
		{
			
			if(Buttons[i] != null)
			{
				if(Buttons[i].name == buttonName)
				{
					
					SelectedButton = Buttons[i];
					
				}
			}
			
		}
		
		// Hides the buttons of the category shown until now. SelectedCategory must still hold the
		// old value here, so it is only updated afterwards.
		if(SelectedCategory >= 0 && SelectedSubCategory >= 0)
		{
			for(int i = 0; i < AllButtons[SelectedCategory][SelectedSubCategory].Count; i++)
			{
				AllButtons[SelectedCategory][SelectedSubCategory][i].SetActive(false);
			}
		}
		// Sends "ReadPurifies" through Unity's SendMessage only when the category or subcategory
		// actually changes. Refreshing the same list does not send it.
		if(ID != SelectedCategory || ID2 != SelectedSubCategory)
		{
			SocketManagerV2.ZENRELORSockets.SendMessage("ReadPurifies");
		}
		
		SelectedCategory = ID;
		SelectedSubCategory = ID2;
		
		// The character preview is adjusted only when the previous menu id is 2.
		if(UI_NEW_CONTROLLER.MyUI.previousMenuId == 2 )
		{
			// For category 3 the last character of buttonName, '1' to '4', picks which equipped
			// offhand to preview.
			if(ID == 3)
			{
				EmptyButton.SetActive(true);
				if(buttonName[buttonName.Length-1] == '1')
				{
					int index = -1;
					if(Inv.chara.Equiped_Offhand_1_Item_ID != string.Empty)
					{
						// The first three characters of the offhand id are looked up in OffHandID.
						// Only the Offhands entry at that index is shown, and null entries are
						// skipped. An id not found gives -1, which hides them all.
						index = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID,Inv.chara.Equiped_Offhand_1_Item_ID.Substring(0,3));
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								if(i == index)
								{
								
									Offhands[i].SetActive(true);
								}
								else
								{
									Offhands[i].SetActive(false);	
								}
							}
						}
						// The fifth character of the offhand id decides whether the character
						// model stays visible. '1' shows it; any other character hides it.
						if(Inv.chara.Equiped_Offhand_1_Item_ID[4].ToString() == "1")
						{
							Player.SetActive(true);
						}
						else
						{
							Player.SetActive(false);
						}
					}
					else
					{
						// An empty offhand slot hides every offhand model and shows the character.
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								Offhands[i].SetActive(false);
							}
						}
						Player.SetActive(true);
					}
				}
				else if(buttonName[buttonName.Length-1] == '2')
				{
					int index = -1;
					if(Inv.chara.Equiped_Offhand_2_Item_ID != string.Empty)
					{
						index = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID,Inv.chara.Equiped_Offhand_2_Item_ID.Substring(0,3));
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								if(i == index)
								{
								
									Offhands[i].SetActive(true);
								}
								else
								{
									Offhands[i].SetActive(false);	
								}
							}
						}
						if(Inv.chara.Equiped_Offhand_2_Item_ID[4].ToString() == "1")
						{
							Player.SetActive(true);
						}
						else
						{
							Player.SetActive(false);
						}
					}
					else
					{
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								Offhands[i].SetActive(false);
							}
						}
						Player.SetActive(true);
					}
				}
				else if(buttonName[buttonName.Length-1] == '3')
				{
					int index = -1;
					if(Inv.chara.Equiped_Offhand_3_Item_ID != string.Empty)
					{
						index = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID,Inv.chara.Equiped_Offhand_3_Item_ID.Substring(0,3));
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								if(i == index)
								{
								
									Offhands[i].SetActive(true);
								}
								else
								{
									Offhands[i].SetActive(false);	
								}
							}
						}
						if(Inv.chara.Equiped_Offhand_3_Item_ID[4].ToString() == "1")
						{
							Player.SetActive(true);
						}
						else
						{
							Player.SetActive(false);
						}
					}
					else
					{
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								Offhands[i].SetActive(false);
							}
						}
						Player.SetActive(true);
					}
				}
				else if(buttonName[buttonName.Length-1] == '4')
				{
					int index = -1;
					if(Inv.chara.Equiped_Offhand_4_Item_ID != string.Empty)
					{
						index = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID,Inv.chara.Equiped_Offhand_4_Item_ID.Substring(0,3));
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								if(i == index)
								{
								
									Offhands[i].SetActive(true);
								}
								else
								{
									Offhands[i].SetActive(false);	
								}
							}
						}
						if(Inv.chara.Equiped_Offhand_4_Item_ID[4].ToString() == "1")
						{
							Player.SetActive(true);
						}
						else
						{
							Player.SetActive(false);
						}
					}
					else
					{
						for(int i = 0 ; i < Offhands.Length; i++   )
						{
							if(Offhands[i])
							{
								Offhands[i].SetActive(false);
							}
						}
						Player.SetActive(true);
					}
				}
			}
			else
			{
				// Any other category hides the empty button and all offhands, leaving only the
				// character visible.
				EmptyButton.SetActive(false);
				for(int i = 0 ; i < Offhands.Length; i++   )
				{
					if(Offhands[i])
					{
						Offhands[i].SetActive(false);
					}
				}
				Player.SetActive(true);	
			}
		}
		
		// Shows every item of the new list. The loop runs over ItemsUniqueIds[ID][ID2], so
		// AllButtons, ItemsBaseIds and ItemsName must have at least as many entries.
		for(int i = 0; i < ItemsUniqueIds[ID][ID2].Count ; i++)
		{
			AllButtons[ID][ID2][i].SetActive(true);
			GameObject currentGameObject = AllButtons[ID][ID2][i];
			// The ProfileEquip marker is shown when the item's unique id is in any of the five
			// equipment profiles.
			if(Inv.chara.EquipedProfileUIDs[0].Contains(ItemsUniqueIds[ID][ID2][i].ToString()) ||
				Inv.chara.EquipedProfileUIDs[1].Contains(ItemsUniqueIds[ID][ID2][i].ToString()) ||
				Inv.chara.EquipedProfileUIDs[2].Contains(ItemsUniqueIds[ID][ID2][i].ToString()) ||
				Inv.chara.EquipedProfileUIDs[3].Contains(ItemsUniqueIds[ID][ID2][i].ToString()) ||
				Inv.chara.EquipedProfileUIDs[4].Contains(ItemsUniqueIds[ID][ID2][i].ToString()) )
			{
				currentGameObject.transform.Find("ProfileEquip").gameObject.SetActive(true);
			}
			else
			{
				currentGameObject.transform.Find("ProfileEquip").gameObject.SetActive(false);	
			}
			// Rarity must run first, because it sets RarityColor, which is read a few lines below.
			// The item's rarity is found by its unique id in Inv_Items.
			Rarity(Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[ID][ID2][i].ToString())]);
			currentGameObject.transform.Find("Image").Find("ImageIcon").GetComponent<Image>().sprite = Inv.RetIcon(ItemsBaseIds[ID][ID2][i]);	
			
			currentGameObject.transform.Find("RARITY").GetComponent<Image>().color = RarityColor;
			currentGameObject.transform.Find("Name").GetComponent<Text>().text = ItemsName[ID][ID2][i];
			
			
			// This block runs on every pass of the item loop, so with an empty list nothing is
			// selected. The selected index is passed as a string to ChangeSelected and SetStats.
			if(ChangeStats)
			{
				// 'R' and 'L' select the equipped right and left weapon, stored in
				// _EquipedUniqueId[1][1] and [1][0], within list [1][0].
				if(buttonName[buttonName.Length-1] == 'R')
				{
					ChangeSelected(ItemsUniqueIds[1][0].IndexOf(_EquipedUniqueId[1][1]).ToString());
					SetStats(ItemsUniqueIds[1][0].IndexOf(_EquipedUniqueId[1][1]).ToString());
					
				}
				else if(buttonName[buttonName.Length-1] == 'L')
				{
					ChangeSelected(ItemsUniqueIds[1][0].IndexOf(_EquipedUniqueId[1][0]).ToString());
					SetStats(ItemsUniqueIds[1][0].IndexOf(_EquipedUniqueId[1][0]).ToString());
				}
				else if(buttonName[buttonName.Length-1] == '1')
				{
					// Digits 1 to 4 select the equipped offhand in list [3][0]. The value "-1"
					// marks an empty offhand slot, and then no selection is made.
					if(_EquipedUniqueId[3][0] != "-1")
					{
						ChangeSelected(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][0]).ToString());
						SetStats(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][0]).ToString());
					}
				}
				else if(buttonName[buttonName.Length-1] == '2')
				{
					if(_EquipedUniqueId[3][1] != "-1")
					{
						ChangeSelected(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][1]).ToString());
						SetStats(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][1]).ToString());
					}
				}
				else if(buttonName[buttonName.Length-1] == '3')
				{
					if(_EquipedUniqueId[3][2] != "-1")
					{
						ChangeSelected(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][2]).ToString());
						SetStats(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][2]).ToString());
					}
				}
				else if(buttonName[buttonName.Length-1] == '4')
				{
					if(_EquipedUniqueId[3][3] != "-1")
					{
						ChangeSelected(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][3]).ToString());
						SetStats(ItemsUniqueIds[3][0].IndexOf(_EquipedUniqueId[3][3]).ToString());
					}
				}
				else
				{
					// Any other button selects the equipped item stored for this same category and
					// subcategory. IndexOf gives -1 when that id is not in the list.
					ChangeSelected(ItemsUniqueIds[ID][ID2].IndexOf(_EquipedUniqueId[ID][ID2]).ToString());
					SetStats(ItemsUniqueIds[ID][ID2].IndexOf(_EquipedUniqueId[ID][ID2]).ToString());
				}
				
				
			}
		}
		
		
	}
	
	/// <summary>
	/// Restores the character model and the profiles panel and hides the crystal assignment window.
	/// CrystalLastExtraId and CrystalName keep their values.
	/// </summary>
	public void CloseCrystalAssign()
	{
		Player.SetActive(true);
		CryStalAssign.SetActive(false);
		UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(true);
	}
}
