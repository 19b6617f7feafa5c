/*
 * Rebuilds the inventory screen's equipment slot buttons from saved equipment: InitialSetup reads
 * the character's currently equipped unique IDs, and ChangeToProfile reads one stored equipment
 * profile and makes it the active one. For each slot, a unique ID that is set and found in that
 * slot category's list of owned items is shown through EquipItem, with SelectedButton pointed at
 * the slot's button first. Otherwise the slot is drawn empty or locked, and its _EquipedUniqueId
 * entry is set to "-1". Offhand slots 2 to 4 are unlocked only when the body item's base rate is
 * high enough, so the body slot must resolve before them. SelectedButton and the category
 * highlights are saved and restored around the slot loop, and FinishedUpdate returns the upgrade
 * button to its idle state after its animation.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Inventory : MonoBehaviour
{
	//Setups when you reopen the inventory
	public void InitialSetup ()
	{
		// SelectedButton is reassigned for every equipped slot below, so the selection the player
		// had is kept here and put back at the end.
		GameObject SelectedButtonBU = null; //backup for the variable 
		if (SelectedButton) {
			SelectedButtonBU = SelectedButton;
		}
		//	HEAD
		if (Inv.chara.Equiped_Head_Item_UID != string.Empty && Inv.chara.Equiped_Head_Item_UID != "-1" 
			&& (ItemsUniqueIds [0] [0].Contains (Inv.chara.Equiped_Head_Item_UID))) {
			SelectedButton = Buttons [0];
			// The first argument is the item's position in the global Item_Unigue_ID list, as a
			// string. The icon comes from the base ID stored at the same position in
			// ItemsBaseIds[0][0] as the unique ID holds in ItemsUniqueIds[0][0]. The two ints pick
			// the category pair [0][0].
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Head_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [0] [0] [ItemsUniqueIds [0] [0].IndexOf (Inv.chara.Equiped_Head_Item_UID)]), 0, 0, false);
		} else { 
			EmptyEquipButton (Buttons [0]); //clear head slot
			// "-1" is the marker for an empty slot, the same value the equipped-ID check above
			// treats as unset.
			this._EquipedUniqueId [0] [0] = "-1";
		}
		//	BODY
		if (Inv.chara.Equiped_Body_Item_UID != string.Empty && Inv.chara.Equiped_Body_Item_UID != "-1" 
			&& (ItemsUniqueIds [0] [1].Contains (Inv.chara.Equiped_Body_Item_UID))) {
			SelectedButton = Buttons [1];
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Body_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [0] [1] [ItemsUniqueIds [0] [1].IndexOf (Inv.chara.Equiped_Body_Item_UID)]), 0, 1, false);
		} else { 
			EmptyEquipButton (Buttons [1]); //clear body slot
			this._EquipedUniqueId [0] [1] = "-1";
		}
		//	L. WEAPON
		if (Inv.chara.Equiped_L_Weapon_Item_UID != string.Empty && Inv.chara.Equiped_L_Weapon_Item_UID != "-1" 
			&& (ItemsUniqueIds [1] [0].Contains (Inv.chara.Equiped_L_Weapon_Item_UID))) {
			SelectedButton = Buttons [2];
			// The left weapon is looked up in the weapon list ItemsUniqueIds[1][0] and passed with
			// category pair 1, 0.
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_L_Weapon_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [1] [0] [ItemsUniqueIds [1] [0].IndexOf (Inv.chara.Equiped_L_Weapon_Item_UID)]), 1, 0, false);
		} else { 
			EmptyEquipButton (Buttons [2]); //clear L_weapon slot
			this._EquipedUniqueId [1] [0] = "-1";
		}
		//	R. WEAPON
		if (Inv.chara.Equiped_R_Weapon_Item_UID != string.Empty && Inv.chara.Equiped_R_Weapon_Item_UID != "-1" 
			&& (ItemsUniqueIds [1] [0].Contains (Inv.chara.Equiped_R_Weapon_Item_UID))) {
			SelectedButton = Buttons [3];
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_R_Weapon_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [1] [0] [ItemsUniqueIds [1] [0].IndexOf (Inv.chara.Equiped_R_Weapon_Item_UID)]), 1, 0, false);
		} else { 
			EmptyEquipButton (Buttons [3]); //clear R_weapon slot
			this._EquipedUniqueId [1] [1] = "-1";
		}
		//	OFFHAND 1 (first slot doesnt require a body item)
		if (Inv.chara.Equiped_Offhand_1_Item_UID != string.Empty && Inv.chara.Equiped_Offhand_1_Item_UID != "NULL" 
			&& (ItemsUniqueIds [3] [0].Contains (Inv.chara.Equiped_Offhand_1_Item_UID))) {
			// Buttons[4] is not touched here. The offhand slots use Buttons 5 to 8, and their
			// unset value is compared against "NULL" rather than "-1".
			SelectedButton = Buttons [5];
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Offhand_1_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [3] [0] [ItemsUniqueIds [3] [0].IndexOf (Inv.chara.Equiped_Offhand_1_Item_UID)]), 3, 0, false);
		} else { 
			EmptyEquipButton (Buttons [5]); //clear offhand 1 slot
			this._EquipedUniqueId [3] [0] = "-1";
		}
		//	OFFHAND 2
		if (Inv.chara.Equiped_Offhand_2_Item_UID != string.Empty && Inv.chara.Equiped_Offhand_2_Item_ID != "NULL" 
			&& (ItemsUniqueIds [3] [0].Contains (Inv.chara.Equiped_Offhand_2_Item_UID))) {
			SelectedButton = Buttons [6];
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Offhand_2_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [3] [0] [ItemsUniqueIds [3] [0].IndexOf (Inv.chara.Equiped_Offhand_2_Item_UID)]), 3, 0, false);
		} else { 
			// The number of usable offhand slots comes from the body item's Item_Base_Rate, parsed
			// as an int. That requires the equipped body unique ID to be in Item_Unigue_ID,
			// because its index selects the rate. Example: a rate of 2 leaves slot 2 empty and
			// open (2 > 1), but locks slots 3 and 4.
			if (int.Parse (Inv.Inv_Items.Item_Base_Rate [(Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Body_Item_UID))]) > 1) {
				EmptyEquipButton (Buttons [6]); //clear offhand
			} else {
				LockEquipButton (Buttons [6]); //lock offhand
			}
			this._EquipedUniqueId [3] [1] = "-1";
		}
		//	OFFHAND 3
		if (Inv.chara.Equiped_Offhand_3_Item_UID != string.Empty && Inv.chara.Equiped_Offhand_3_Item_UID != "NULL" 
			&& (ItemsUniqueIds [3] [0].Contains (Inv.chara.Equiped_Offhand_3_Item_UID))) {
			SelectedButton = Buttons [7];
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Offhand_3_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [3] [0] [ItemsUniqueIds [3] [0].IndexOf (Inv.chara.Equiped_Offhand_3_Item_UID)]), 3, 0, false);
		} else { 
			if (int.Parse (Inv.Inv_Items.Item_Base_Rate [(Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Body_Item_UID))]) > 2) {
				EmptyEquipButton (Buttons [7]); //clear offhand
			} else {
				LockEquipButton (Buttons [7]); //lock offhand
			}
			this._EquipedUniqueId [3] [2] = "-1";
		}
		//	OFFHAND 4
		if (Inv.chara.Equiped_Offhand_4_Item_UID != string.Empty && Inv.chara.Equiped_Offhand_4_Item_UID != "NULL" 
			&& (ItemsUniqueIds [3] [0].Contains (Inv.chara.Equiped_Offhand_4_Item_UID))) {
			SelectedButton = Buttons [8];
			EquipItem (Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Offhand_4_Item_UID).ToString (), Inv.RetIcon (ItemsBaseIds [3] [0] [ItemsUniqueIds [3] [0].IndexOf (Inv.chara.Equiped_Offhand_4_Item_UID)]), 3, 0, false);
		} else { 
			if (int.Parse (Inv.Inv_Items.Item_Base_Rate [(Inv.Inv_Items.Item_Unigue_ID.IndexOf (Inv.chara.Equiped_Body_Item_UID))]) > 3) {
				EmptyEquipButton (Buttons [8]); //clear offhand
			} else {
				LockEquipButton (Buttons [8]); //lock offhand
			}
			this._EquipedUniqueId [3] [3] = "-1";
		}

		// With no earlier selection, the body button becomes the selected category.
		if (SelectedButtonBU == null) { //restore the variable
			SelectedButton = Buttons [1];
			CategoriesSelected [1].SetActive (true);
			for (int i = 0; i < Buttons.Length; i++) { // Apply the pressed category animation (buttons, left side)
				if (CategoriesSelected [i]) {
					CategoriesSelected [i].SetActive (false);
				}
			}
		} else { //restore the variable
			SelectedButton = SelectedButtonBU;
			for (int i = 0; i < Buttons.Length; i++) { // Apply the pressed category animation (buttons, left side)
				if (SelectedButton == Buttons [i]) {
					CategoriesSelected [i].SetActive (true);
				} else if (CategoriesSelected [i]) {
					CategoriesSelected [i].SetActive (false);
				}
			}
		}

		// Opening the inventory always highlights profile icon 0, whichever profile was in use.
		CloseSelectedProfileIcons ();
		SelectedProfileIcons [0].SetActive (true);
	}

	/// <summary>
	/// Hides the five profile highlight icons, so SelectedProfileIcons needs at least five entries.
	/// </summary>
	public void CloseSelectedProfileIcons ()
	{
		SelectedProfileIcons [0].SetActive (false);
		SelectedProfileIcons [1].SetActive (false);
		SelectedProfileIcons [2].SetActive (false);
		SelectedProfileIcons [3].SetActive (false);
		SelectedProfileIcons [4].SetActive (false);
	}

	/// <summary>
	/// Shows EmptyIcon on both the button's own Image and its child "Image". If a "RARITY" child
	/// exists, its tint is made fully transparent so no rarity colour remains.
	/// </summary>
	void EmptyEquipButton (GameObject Button)
	{ //clear weapon slot
		(Button.transform.GetComponent <Image> ()).sprite = EmptyIcon;
		(Button.transform.FindChild ("Image").GetComponent <Image> ()).sprite = EmptyIcon;
		(Button.transform.GetComponent <Image> ()).enabled = true;
		if ((Button.transform.FindChild ("RARITY"))) {
			(Button.transform.FindChild ("RARITY").GetComponent <Image> ()).color = new Color (1, 1, 1, 0);
		}
	}

	/// <summary>
	/// Same as EmptyEquipButton but with LockIcon, marking an offhand slot that the body item does
	/// not allow.
	/// </summary>
	void LockEquipButton (GameObject Button)
	{ //lock weapon slot
		(Button.transform.GetComponent <Image> ()).sprite = LockIcon;
		(Button.transform.FindChild ("Image").GetComponent <Image> ()).sprite = LockIcon;
		(Button.transform.GetComponent <Image> ()).enabled = true;
		if ((Button.transform.FindChild ("RARITY"))) {
			(Button.transform.FindChild ("RARITY").GetComponent <Image> ()).color = new Color (1, 1, 1, 0);
		}
	}

    /// <summary>
    /// Switches the highlighted profile icon, stores the outgoing profile's weight totals, and
    /// hides equip markers for offhands the new profile lacks. If the profile really changes, it
    /// reloads every slot from the new profile's list. Stats are reloaded in all cases.
    /// </summary>
    public void ChangeToProfile(int ProfileId)
    {
        CloseSelectedProfileIcons();
        this.SelectedProfileIcons[ProfileId].SetActive(true);
        this.SelectedProfileIcons[ProfileId].GetComponent<Image>().enabled = true;
        // A profile list ends with four offhand IDs followed by WeightMax and CurrentWeight.
        // Example: with Count 12, index 10 holds WeightMax, index 11 holds CurrentWeight, and the
        // loop reads offhands at indices 6 to 9.
        int weightsFromEnd = 2;
        int offhandsFromEnd = 6;
        // The weights are written into the profile being left, SelectedProfile, before
        // SelectedProfile is changed further down.
        Inv.chara.EquipedProfileUIDs[SelectedProfile][Inv.chara.EquipedProfileUIDs[SelectedProfile].Count - weightsFromEnd] = this.WeightMax.ToString();
        Inv.chara.EquipedProfileUIDs[SelectedProfile][Inv.chara.EquipedProfileUIDs[SelectedProfile].Count - 1] = this.CurrentWeight.ToString();
        int i = Inv.chara.EquipedProfileUIDs[SelectedProfile].Count - offhandsFromEnd;
        while (i < Inv.chara.EquipedProfileUIDs[SelectedProfile].Count - weightsFromEnd)
        {
            // An offhand from the old profile that is not anywhere in the new profile's list has
            // the "Equip" marker hidden on its button in AllButtons[3][0]. This relies on the ID
            // being present in ItemsUniqueIds[3][0], since its index picks the button.
            if (Inv.chara.EquipedProfileUIDs[SelectedProfile][i] != "null" && !Inv.chara.EquipedProfileUIDs[ProfileId].Contains(Inv.chara.EquipedProfileUIDs[SelectedProfile][i]))
            {
                int index = this.ItemsUniqueIds[3][0].IndexOf(Inv.chara.EquipedProfileUIDs[SelectedProfile][i]);
                this.AllButtons[3][0][index].transform.FindChild("Equip").gameObject.SetActive(false);
            }
            i++;
        }
        // Choosing the profile that is already active skips the whole reload and only runs the
        // stats refresh at the end.
        if (ProfileId != this.SelectedProfile)
        {
            // Colour edits are saved while the colorize window is open, before the profile they
            // belong to is replaced.
            if (this.ColorizeWindow.activeSelf)
            {
                this.SaveColors();
            }
            // The new profile is recorded in three places: the shared character data, this
            // component, and PlayerPrefs under "ProfileSetUp".
            CharacterData.Data.chara.SelectedProfile = ProfileId;
            this.SelectedProfile = ProfileId;
            PlayerPrefs.SetInt("ProfileSetUp", ProfileId);
            // dButton keeps the category button selected before the reload, because each equipped
            // slot below overwrites SelectedButton.
            GameObject dButton = this.SelectedButton;
            //begin HEAD
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.HeadId] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.HeadId] != "-1" && this.ItemsUniqueIds[0][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.HeadId]))
            {
                this.SelectedButton = this.Buttons[0];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.HeadId]).ToString(), Inv.RetIcon(this.ItemsBaseIds[0][0][this.ItemsUniqueIds[0][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.HeadId])]), 0, 0, false);
            }
            else
            {
                this.EmptyEquipButton(this.Buttons[0]);
                this._EquipedUniqueId[0][0] = "-1";
            }
            // end Head
            // begin Body
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId] != "-1" && this.ItemsUniqueIds[0][1].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId]))
            {
                this.SelectedButton = this.Buttons[1];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId]).ToString(), Inv.RetIcon(this.ItemsBaseIds[0][1][this.ItemsUniqueIds[0][1].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId])]), 0, 1, false);
            }
            else
            {
                this.EmptyEquipButton(this.Buttons[1]);
                this._EquipedUniqueId[0][1] = "-1";
            }
            // end Body
            // begin L_WEP
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.LWeaponId] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.LWeaponId] != "-1" && this.ItemsUniqueIds[1][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.LWeaponId]))
            {
                this.SelectedButton = this.Buttons[2];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.LWeaponId]).ToString(), Inv.RetIcon(this.ItemsBaseIds[1][0][this.ItemsUniqueIds[1][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.LWeaponId])]), 1, 0, false);
            }
            else
            {
                this.EmptyEquipButton(this.Buttons[2]);
                this._EquipedUniqueId[1][0] = "-1";
            }
            // end L_WEP
            // begin R_WEP
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.RWeaponId] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.RWeaponId] != "-1" && this.ItemsUniqueIds[1][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.RWeaponId]))
            {
                this.SelectedButton = this.Buttons[3];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.RWeaponId]).ToString(), Inv.RetIcon(this.ItemsBaseIds[1][0][this.ItemsUniqueIds[1][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.RWeaponId])]), 1, 0, false);
            }
            else
            {
                this.EmptyEquipButton(this.Buttons[3]);
                this._EquipedUniqueId[1][1] = "-1";
            }
            // end R_WEP
            // begin Offhand 1
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.Off1Id] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.Off1Id] != "NULL" && this.ItemsUniqueIds[3][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off1Id]))
            {
                this.SelectedButton = this.Buttons[5];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off1Id]).ToString(), Inv.RetIcon(this.ItemsBaseIds[3][0][this.ItemsUniqueIds[3][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off1Id])]), 3, 0, false);
            }
            else
            {
                // The last character of the selected button's name gives its offhand number. If
                // the slot being cleared is the one on display, its info panel is hidden and
                // SelectedItem becomes -1 so it is not reselected later.
                if (dButton.name[dButton.name.Length - 1].ToString() == "1")
                {
                    this.ItemInfosEquiped.gameObject.SetActive(false);
                    this.SelectedItem = -1;
                }
                // The character's live offhand fields are cleared too, with the UID set to "null"
                // and the ID to empty. That keeps them matched to the profile that has no item in
                // this slot.
                Inv.chara.Equiped_Offhand_1_Item_UID = "null";
                Inv.chara.Equiped_Offhand_1_Item_ID = string.Empty;
                this.EmptyEquipButton(this.Buttons[5]);
                this._EquipedUniqueId[3][0] = "-1";
            }
            // end Offhand 1
            // begin Offhand 2
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.Off2Id] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.Off2Id] != "NULL" && this.ItemsUniqueIds[3][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off2Id]))
            {
                this.SelectedButton = this.Buttons[6];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off2Id]).ToString(), Inv.RetIcon(this.ItemsBaseIds[3][0][this.ItemsUniqueIds[3][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off2Id])]), 3, 0, false);
            }
            else
            {
                if (dButton.name[dButton.name.Length - 1].ToString() == "2")
                {
                    this.ItemInfosEquiped.gameObject.SetActive(false);
                    this.SelectedItem = -1;
                }
                Inv.chara.Equiped_Offhand_2_Item_UID = "null";
                Inv.chara.Equiped_Offhand_2_Item_ID = string.Empty;
                // The lock rule from InitialSetup is applied again, but the body item is read from
                // the new profile's BodyId entry instead of the currently equipped body.
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId])]) > 1)
                {
                    this.EmptyEquipButton(this.Buttons[6]);
                }
                else
                {
                    this.LockEquipButton(this.Buttons[6]);
                }
                this._EquipedUniqueId[3][1] = "-1";
            }
            // end Offhand 2
            // begin Offhand 3
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.Off3Id] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.Off3Id] != "NULL" && this.ItemsUniqueIds[3][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off3Id]))
            {
                this.SelectedButton = this.Buttons[7];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off3Id]).ToString(), Inv.RetIcon(this.ItemsBaseIds[3][0][this.ItemsUniqueIds[3][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off3Id])]), 3, 0, false);
            }
            else
            {
                if (dButton.name[dButton.name.Length - 1].ToString() == "3")
                {
                    this.ItemInfosEquiped.gameObject.SetActive(false);
                    this.SelectedItem = -1;
                }
                Inv.chara.Equiped_Offhand_3_Item_UID = "null";
                Inv.chara.Equiped_Offhand_3_Item_ID = string.Empty;
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId])]) > 2)
                {
                    this.EmptyEquipButton(this.Buttons[7]);
                }
                else
                {
                    this.LockEquipButton(this.Buttons[7]);
                }
                this._EquipedUniqueId[3][2] = "-1";
            }
            // end Offhand 3
            // begin Offhand 4
            if (Inv.chara.EquipedProfileUIDs[ProfileId][this.Off4Id] != string.Empty && Inv.chara.EquipedProfileUIDs[ProfileId][this.Off4Id] != "NULL" && this.ItemsUniqueIds[3][0].Contains(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off4Id]))
            {
                this.SelectedButton = this.Buttons[8];
                this.EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off4Id]).ToString(), Inv.RetIcon(this.ItemsBaseIds[3][0][this.ItemsUniqueIds[3][0].IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.Off4Id])]), 3, 0, false);
            }
            else
            {
                if (dButton.name[dButton.name.Length - 1].ToString() == "4")
                {
                    this.ItemInfosEquiped.gameObject.SetActive(false);
                    this.SelectedItem = -1;
                }
                Inv.chara.Equiped_Offhand_4_Item_UID = "null";
                Inv.chara.Equiped_Offhand_4_Item_ID = string.Empty;
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[ProfileId][this.BodyId])]) > 3)
                {
                    this.EmptyEquipButton(this.Buttons[8]);
                }
                else
                {
                    this.LockEquipButton(this.Buttons[8]);
                }
                this._EquipedUniqueId[3][3] = "-1";
            }

            // Rebuilds the item details for the item still selected, which no cleared offhand slot
            // above reset to -1.
            if (this.SelectedItem != -1)
            {
                this.ChangeSelected(this.SelectedItem.ToString());
            }

            // The saved category button is put back and its highlight reapplied. All highlights
            // are turned off when it is null.
            this.SelectedButton = dButton; //restore the selected category
            if (this.SelectedButton != null)
            {
                for (int k = 0; k < this.Buttons.Length; k++)
                { // Apply the pressed category animation (buttons, left side)
                    if (this.SelectedButton == this.Buttons[k])
                        this.CategoriesSelected[k].SetActive(true);
                    else if (this.CategoriesSelected[k])
                        this.CategoriesSelected[k].SetActive(false);
                }
                // an offhand slot beyond what the body item allows can't be equipped
                string lastChar = this.SelectedButton.name[this.SelectedButton.name.Length - 1].ToString();
                // When the restored selection is an offhand button whose number is above the body
                // item's base rate, the Equip button in the item details is made non-interactable.
                // Example: a name ending in "3" with a rate of 2 gives 2 < 3, so the button is
                // disabled. The body item's ID is read from index 3 of the now-active profile's
                // list.
                for (int slot = 1; slot <= 4; slot++)
                {
                    if (lastChar == slot.ToString() && int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[SelectedProfile][3])]) < slot)
                    {
                        this.SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;
                    }
                }
            }
            else
            {
                for (int k = 0; k < this.Buttons.Length; k++)
                {
                    this.CategoriesSelected[k].SetActive(false);
                }
            }
        }
        // Runs on every call, including when the profile did not change, so the character's stats
        // match whatever the slots now show.
        CharacterData.Data.ReloadStats();
    }

	/// <summary>
	/// Restores the upgrade button's label and makes it usable again. It then calls
	/// EnableWeaponUpdate and refreshes the details of the selected item, which may have changed
	/// during the upgrade.
	/// </summary>
	void FinishedUpdate ()
	{ //code called after an animation event to give back the button its normal state
		(WeaponUpdateButton.transform.FindChild ("Text").GetComponent <Text> ()).text = "UPGRADE";
		(WeaponUpdateButton.GetComponent <Button> ()).interactable = true;
		(WeaponUpdateButton.GetComponent <Button> ()).enabled = true;
		EnableWeaponUpdate ();
		ChangeSelected (SelectedItem.ToString ());
	}
}
