/*
 * Rebuilds the inventory screen from the character's stored item data when the component starts.
 * After a half-second delay, LoadInv reads CharacterData.Data, destroys the item and crystal
 * buttons built earlier, and rebuilds parallel nested lists indexed as
 * [category][sub-category][position]. Index n in one sub-category list refers to the same item in
 * every other list. Each item whose type starts with A, W, G, O or D gets a hidden toggle button,
 * and each gem also gets a crystal toggle. The routine then derives weight values from equipped
 * items, locks off-hand slots the body item does not allow, wires the stat buttons, calls
 * InitialSetup and turns on the selected profile's toggle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class Inventory : MonoBehaviour {

    /// <summary>
    /// Caches the first Inventory component on this GameObject. When it is the only one there, that
    /// component is this instance.
    /// </summary>
    void Awake()
    {
        MyItemInventory = GetComponent<Inventory>();
    }

    /// <summary>
    /// LoadInv is started by its name as a string, so renaming that method means changing this
    /// string too. The string form also lets StopCoroutine("LoadInv") stop it.
    /// </summary>
    public void Start()
    {
        StartCoroutine("LoadInv");
    }

    /// <summary>
    /// Every item-list field below is rebuilt from scratch here, and buttons created by an earlier
    /// run are destroyed first, so running it again replaces the UI rather than adding to it.
    /// </summary>
    IEnumerator LoadInv()
    {
        // Waits half a second of scaled game time before reading CharacterData.Data; while
        // Time.timeScale is 0 this wait does not finish.
        yield return new WaitForSeconds(.5f);

        if (Player == null)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }

        // Reference to character data equips
        Inv = CharacterData.Data;
        // DataSend is used further down to push the equipment profile whenever an off-hand slot is
        // cleared.
        DataSend = CharacterData.Data.GetComponent<SendToAccount>();
        // These AddMod calls happen before StartCheckEquipment is sent below, and SendMessage runs
        // its receiver at once, so the player's check sees them already applied.
        Inv.AddMod("ATT0", 0);
        Inv.AddMod("DEF0", 0);
        Inv.AddMod("ENE0", 0);
        Inv.AddMod("SPE0", 0);
        Inv.AddMod("HEA0", 0);
        Inv.AddMod("REG0", 0);
        Inv.AddMod("LUC0", 0);

        // The Unity null check also covers the case where no object tagged Player was found above.
        if (Player && Player.activeSelf)
        {
            Player.SendMessage("StartCheckEquipment");
        }

            // ItemsIcon is replaced here alongside the others, but the item loop below fills only
            // the id, base id, name and icon-name lists.
            SubCategories = new List<List<string>>();
            ItemsUniqueIds = new List<List<List<string>>>();
            ItemsBaseIds = new List<List<List<string>>>();
            ItemsName = new List<List<List<string>>>();
            ItemsIcon = new List<List<List<Texture>>>();
            ItemsIconName = new List<List<List<string>>>();
            // Destroy is deferred to the end of the frame, so old buttons stay in the scene
            // briefly but are dropped from the lists right away.
            for (int i = 0; i < AllButtons.Count; i++)
            {
                for (int j = 0; j < AllButtons[i].Count; j++)
                {

                    for (int k = 0; k < AllButtons[i][j].Count; k++)
                    {
                        Destroy(AllButtons[i][j][k]);
                    }
                }
            }
            for (int i = 0; i < _CrystalsButtons.Count; i++)
            {
                Destroy(_CrystalsButtons[i]);
            }
            _CrystalsButtons = new List<GameObject>();
            // The button lists are replaced only after their contents were queued for destruction,
            // otherwise the old objects would be lost without being destroyed.
            AllButtons = new List<List<List<GameObject>>>();
            // Create three-dimension list of Inventory section
            // Sections [Category] [Sub Categoty] [Items] {unique id, item obj}
            int cnt;
            // Adds one empty outer list per category to each parallel structure. The fixed indices
            // 0 to 4 used below need Categories to have at least five entries.
            for (cnt = 0; cnt < Categories.Count; cnt++)
            {
                List<List<string>> newLineIds = new List<List<string>>();
                ItemsUniqueIds.Add(newLineIds);
                List<List<GameObject>> ButtonLine = new List<List<GameObject>>();
                AllButtons.Add(ButtonLine);

                List<List<string>> newLine2 = new List<List<string>>();
                ItemsName.Add(newLine2);
                List<List<string>> newLine5 = new List<List<string>>();
                ItemsBaseIds.Add(newLine5);
                List<List<string>> newLine = new List<List<string>>();
                ItemsIconName.Add(newLine);
                List<string> newLine3 = new List<string>();
                // List of equiped items, prevent them from duplicate check loop
                for (int cnt1 = 0; cnt1 < MaxEquiped[cnt]; cnt1++)
                {
                    // Each category gets MaxEquiped[cnt] "-1" placeholders; for example, a value
                    // of 3 adds three "-1" entries. MaxEquiped needs at least as many entries as
                    // Categories.
                    newLine3.Add("-1");
                }
                _EquipedUniqueId.Add(newLine3);
            }

            // Armor
            SubCategories.Add(ArmorSubCategories);
            // SubCategories gets the armor list first, so SubCategories[0] is the list the armor
            // branch of the item loop searches. One empty inner list is added per armor
            // sub-category.
            for (cnt = 0; cnt < ArmorSubCategories.Count; cnt++)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[0].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[0].Add(ButtonLine);
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[0].Add(newLineBaseIds);
                List<string> newLine2 = new List<string>();
                ItemsName[0].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[0].Add(newLine);
            }
            // With no sub-categories configured, one inner list is still added so that index
            // [0][0] exists.
            if (ArmorSubCategories.Count == 0)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[0].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[0].Add(ButtonLine);
                List<string> newLine2 = new List<string>();
                ItemsName[0].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[0].Add(newLine);
            }

            // Weapons
            SubCategories.Add(WeaponSubCategories);
            // Weapon items are all placed in sub-category 0 below, so extra weapon sub-categories
            // only add inner lists that stay empty.
            for (cnt = 0; cnt < WeaponSubCategories.Count; cnt++)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[1].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[1].Add(ButtonLine);
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[1].Add(newLineBaseIds);
                List<string> newLine2 = new List<string>();
                ItemsName[1].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[1].Add(newLine);
            }
            if (WeaponSubCategories.Count == 0)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[1].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[1].Add(ButtonLine);
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[1].Add(newLineBaseIds);
                List<string> newLine2 = new List<string>();
                ItemsName[1].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[1].Add(newLine);
            }

            // Gems
            SubCategories.Add(GemSubCategories);
            // Gems also go only to sub-category 0; the crystal buttons are kept in a separate flat
            // list rather than in these nested ones.
            for (cnt = 0; cnt < GemSubCategories.Count; cnt++)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[2].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[2].Add(ButtonLine);
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[2].Add(newLineBaseIds);
                List<string> newLine2 = new List<string>();
                ItemsName[2].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[2].Add(newLine);
            }
            // The empty-list fallback guarantees [2][0] exists for the gem branch below.
            if (GemSubCategories.Count == 0)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[2].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[2].Add(ButtonLine);
                List<string> newLine2 = new List<string>();
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[2].Add(newLineBaseIds);
                ItemsName[2].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[2].Add(newLine);
            }

            // Off Hand
            SubCategories.Add(OffHandSubCategories);
            for (cnt = 0; cnt < OffHandSubCategories.Count; cnt++)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[3].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[3].Add(ButtonLine);
                List<string> newLine2 = new List<string>();
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[3].Add(newLineBaseIds);
                ItemsName[3].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[3].Add(newLine);
            }
            if (OffHandSubCategories.Count == 0)
            {
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[3].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[3].Add(ButtonLine);
                List<string> newLine2 = new List<string>();
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[3].Add(newLineBaseIds);
                ItemsName[3].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[3].Add(newLine);
            }

            // Decoration
			SubCategories.Add(DecorationSubCategories);
            // Decoration uses index 4, the last of the five fixed category slots.
            for (cnt = 0; cnt < DecorationSubCategories.Count; cnt++)
			{
                List<string> newLineIds = new List<string>();
                ItemsUniqueIds[4].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[4].Add(ButtonLine);
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[4].Add(newLineBaseIds);
                List<string> newLine2 = new List<string>();
                ItemsName[4].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[4].Add(newLine);
            }
            if (DecorationSubCategories.Count == 0)
            {
				List<string> newLineIds = new List<string>();
                ItemsUniqueIds[4].Add(newLineIds);
                List<GameObject> ButtonLine = new List<GameObject>();
                AllButtons[4].Add(ButtonLine);
                List<string> newLineBaseIds = new List<string>();
                ItemsBaseIds[4].Add(newLineBaseIds);
                List<string> newLine2 = new List<string>();
                ItemsName[4].Add(newLine2);
                List<string> newLine = new List<string>();
                ItemsIconName[4].Add(newLine);
            }

            // Crystals counts gem buttons from zero, so crystal names C0, C1 and so on line up
            // with positions 0, 1 and so on in the gem lists at [2][0].
            Crystals = 0;
            // Walks Inv_Items from last to first, so position 0 in each sub-category list holds
            // the last matching item in Inv_Items. The first letter of the type picks the
            // category, and any other letter matches no branch, so that item gets no entry or
            // button.
            for (cnt = Inv.Inv_Items.Item_Name.Count - 1; cnt >= 0; cnt--)
            {
                // Blank or whitespace-only types are skipped before the first character is read.
                if (Inv.Inv_Items.Item_Type[cnt].Trim() == string.Empty)
                {
                    continue;
                }
                // Armor
                if (Inv.Inv_Items.Item_Type[cnt][0] == 'A')
                {
                    // Characters 6 to 9 of the type name the armor sub-category. The type must be
                    // at least ten characters long, and that code must appear in
                    // ArmorSubCategories, or IndexOf gives -1 and the indexing below throws.
                    SubCategoryId = SubCategories[0].IndexOf(Inv.Inv_Items.Item_Type[cnt].Substring(6, 4));
                    ItemsUniqueIds[0][SubCategoryId].Add(Inv.Inv_Items.Item_Unigue_ID[cnt]);
                    GameObject clone;
                    clone = Instantiate(Button_inv) as GameObject;
                    clone.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                    clone.GetComponent<Toggle>().group = ParentInvList.GetComponent<ToggleGroup>();
                    // The button's name is its position in its sub-category list, taken before the
                    // Add. For example, the fourth armor of a sub-category is named "3", matching
                    // its index in the id, base id, name and icon lists.
                    clone.name = AllButtons[0][SubCategoryId].Count.ToString();
                    clone.transform.SetParent(ParentInvList.transform, false);
                    AllButtons[0][SubCategoryId].Add(clone);
                    // Buttons start hidden, and SetParent with false keeps the prefab's local
                    // layout under ParentInvList.
                    clone.SetActive(false);

                    ItemsBaseIds[0][SubCategoryId].Add(Inv.Inv_Items.Item_Base_ID[cnt]);
                    ItemsName[0][SubCategoryId].Add(LootV2.TheLootSystem.RetName(Inv.Inv_Items.Item_Base_ID[cnt]));
                    ItemsIconName[0][SubCategoryId].Add(Inv.Inv_Items.Icon_Name[cnt]);
                }
                // Weapons
                else if (Inv.Inv_Items.Item_Type[cnt][0] == 'W')
                {
                    // Every weapon goes to sub-category 0, whatever WeaponSubCategories holds.
                    ItemsUniqueIds[1][0].Add(Inv.Inv_Items.Item_Unigue_ID[cnt]);
                    ItemsBaseIds[1][0].Add(Inv.Inv_Items.Item_Base_ID[cnt]);
                    GameObject clone;
                    clone = Instantiate(Button_inv) as GameObject;
                    clone.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                    clone.GetComponent<Toggle>().group = ParentInvList.GetComponent<ToggleGroup>();
                    clone.name = AllButtons[1][0].Count.ToString();
                    clone.transform.SetParent(ParentInvList.transform, false);
                    AllButtons[1][0].Add(clone);
                    clone.SetActive(false);

                    ItemsName[1][0].Add(LootV2.TheLootSystem.RetName(Inv.Inv_Items.Item_Base_ID[cnt]));
                    ItemsIconName[1][0].Add(Inv.Inv_Items.Icon_Name[cnt]);
                }
                // Gems
                else if (Inv.Inv_Items.Item_Type[cnt][0] == 'G')
                {

                    // The gem's data lists are filled before its buttons are made, which is what
                    // lets the icon lookup below use Count - 1.
                    ItemsUniqueIds[2][0].Add(Inv.Inv_Items.Item_Unigue_ID[cnt]);
                    ItemsBaseIds[2][0].Add(Inv.Inv_Items.Item_Base_ID[cnt]);
                    ItemsName[2][0].Add(LootV2.TheLootSystem.RetName(Inv.Inv_Items.Item_Base_ID[cnt]));
                    ItemsIconName[2][0].Add(Inv.Inv_Items.Icon_Name[cnt]);
                    GameObject clone;
                    clone = Instantiate(Button_inv) as GameObject;
                    clone.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                    clone.GetComponent<Toggle>().group = ParentInvList.GetComponent<ToggleGroup>();
                    clone.name = AllButtons[2][0].Count.ToString();
                    clone.transform.SetParent(ParentInvList.transform, false);
                    AllButtons[2][0].Add(clone);
                    clone.SetActive(false);

                    //Crystal Creation
                    clone.transform.SetParent(ParentInvList.transform, false);
                    GameObject Crystal;
                    // Each gem also gets a crystal toggle under CrystalContainer, kept in
                    // _CrystalsButtons so the next load can destroy it.
                    Crystal = Instantiate(Button_crystal) as GameObject;
                    _CrystalsButtons.Add(Crystal);
                    // Names the crystal button by the crystal counter; for example, the first gem
                    // found gives "C0", after which Crystals becomes 1.
                    Crystal.name = "C" + Crystals.ToString();
                    Crystals++;
                    // Crystal toggles share the ToggleGroup on CrystalContainer's parent, separate
                    // from the group used by the item buttons.
                    Crystal.GetComponent<Toggle>().group = CrystalContainer.transform.parent.GetComponent<ToggleGroup>();
                    Crystal.transform.SetParent(CrystalContainer.transform, false);
                    Crystal.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                    // ItemsName[2][0].Count - 1 is the position of the gem just added; for
                    // example, a third gem gives Count 3 and reads base id index 2 for its icon.
                    Crystal.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = Inv.RetIcon(ItemsBaseIds[2][0][ItemsName[2][0].Count - 1]);
                }
                // Other Offhand
                else if (Inv.Inv_Items.Item_Type[cnt][0] == 'O')
                {

                    // Off-hand items all go to sub-category 0, and the same five lists receive one
                    // entry each to keep positions aligned.
                    ItemsUniqueIds[3][0].Add(Inv.Inv_Items.Item_Unigue_ID[cnt]);
                    GameObject clone;
                    clone = Instantiate(Button_inv) as GameObject;
                    clone.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                    clone.GetComponent<Toggle>().group = ParentInvList.GetComponent<ToggleGroup>();
                    clone.name = AllButtons[3][0].Count.ToString();
                    clone.transform.SetParent(ParentInvList.transform, false);
                    AllButtons[3][0].Add(clone);
                    clone.SetActive(false);

                    ItemsBaseIds[3][0].Add(Inv.Inv_Items.Item_Base_ID[cnt]);
                    ItemsName[3][0].Add(LootV2.TheLootSystem.RetName(Inv.Inv_Items.Item_Base_ID[cnt]));
                    ItemsIconName[3][0].Add(Inv.Inv_Items.Icon_Name[cnt]);
                }
				else if (Inv.Inv_Items.Item_Type[cnt][0] == 'D')
                {

                    // Decoration items follow the same pattern in category 4, sub-category 0.
                    GameObject clone;
                    clone = Instantiate(Button_inv) as GameObject;
                    clone.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                    clone.GetComponent<Toggle>().group = ParentInvList.GetComponent<ToggleGroup>();
                    clone.name = AllButtons[4][0].Count.ToString();
                    clone.transform.SetParent(ParentInvList.transform, false);
                    AllButtons[4][0].Add(clone);
                    clone.SetActive(false);

                    ItemsUniqueIds[4][0].Add(Inv.Inv_Items.Item_Unigue_ID[cnt]);
                    ItemsBaseIds[4][0].Add(Inv.Inv_Items.Item_Base_ID[cnt]);
                    ItemsName[4][0].Add(LootV2.TheLootSystem.RetName(Inv.Inv_Items.Item_Base_ID[cnt]));
                    ItemsIconName[4][0].Add(Inv.Inv_Items.Icon_Name[cnt]);
                }
            }

            // WeightMax = MaxWeightBody + (Strength multiply by body wight)
            WeightMax = Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) +
                            Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * Inv.chara.PlayerSkillsMods[4]);

            // Calculate character weight
            CurrentWeight = 0;
            // WeightMax above adds the body item's rounded weight to its rounded weight times
            // PlayerSkillsMods[4]; for example, weight "20" and a modifier of 2 give 20 + 40 = 60.
            // CurrentWeight sums only head, right weapon and left weapon, for example "3" + "5" +
            // "2" = 10. int.Parse here throws on a value such as "2.5", which float.Parse above
            // accepts. An equipped UID missing from Item_Unigue_ID gives index -1 and throws,
            // ending the coroutine before InitialSetup runs.
            CurrentWeight = int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)]);
            CurrentWeight += int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]);
            CurrentWeight += int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]);


            // The body item's Item_Base_Rate sets how many of the last four Buttons stay usable,
            // and the loop starts at Buttons.Length minus the number to lock. For example, with 10
            // buttons and a rate of 1, it starts at 7 and locks buttons 7, 8 and 9. A rate of 4
            // locks none.
            int SelectedLoootId = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID);
            SelectedProfile = CharacterData.Data.chara.SelectedProfile;
            // Lock OffHand buttons the body item does not allow
            for (cnt = Buttons.Length - (4 - int.Parse(Inv.Inv_Items.Item_Base_Rate[SelectedLoootId])); cnt < Buttons.Length; cnt++)
            {
                // A disabled Inv_ButtonsScript marks a slot as already locked, so it is skipped.
                // Nothing in this routine enables it again.
                if (Buttons[cnt].GetComponent<Inv_ButtonsScript>().enabled)
                {
                    LockEquipButton(Buttons[cnt]);
                    Buttons[cnt].GetComponent<Inv_ButtonsScript>().enabled = false;
                    Buttons[cnt].GetComponent<Button>().interactable = false;
                    
                    // The distance from the end picks the slot: 4 means off-hand 1, and 3, 2 and 1
                    // mean off-hand 2, 3 and 4. This assumes the last four Buttons are those slots
                    // in that order. Only one branch can match per pass.
                    if (Buttons.Length - cnt == 4 && Inv.chara.Equiped_Offhand_1_Item_ID != string.Empty)
                    {
                        // A slot is cleared only if it holds an item: its ID becomes empty and its
                        // UID becomes the literal string "null".
                        Inv.chara.Equiped_Offhand_1_Item_ID = string.Empty;
                        Inv.chara.Equiped_Offhand_1_Item_UID = "null";
                    // Sends the profile number, this GameObject's name and the eleven equipment
                    // UIDs in a fixed order. It is sent once per cleared slot, so clearing three
                    // slots sends three times, each carrying the clears made so far.
                    DataSend.SendProfile(SelectedProfile,
                        this.name,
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
                        Inv.chara.Equiped_Offhand_4_Item_UID
                        );
                }

                    else if (Buttons.Length - cnt == 3 && Inv.chara.Equiped_Offhand_2_Item_ID != string.Empty)
                    {
                        Inv.chara.Equiped_Offhand_2_Item_ID = string.Empty;
                        Inv.chara.Equiped_Offhand_2_Item_UID = "null";
                    DataSend.SendProfile(SelectedProfile,
                        this.name,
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
                        Inv.chara.Equiped_Offhand_4_Item_UID
                        );
                }
                    else if (Buttons.Length - cnt == 2 && Inv.chara.Equiped_Offhand_3_Item_ID != string.Empty)
                    {
                        Inv.chara.Equiped_Offhand_3_Item_ID = string.Empty;
                        Inv.chara.Equiped_Offhand_3_Item_UID = "null";
                    DataSend.SendProfile(SelectedProfile,
                        this.name,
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
                        Inv.chara.Equiped_Offhand_4_Item_UID
                        );
                }
                    else if (Buttons.Length - cnt == 1 && Inv.chara.Equiped_Offhand_4_Item_ID != string.Empty)
                    {
                        Inv.chara.Equiped_Offhand_4_Item_ID = string.Empty;
                        Inv.chara.Equiped_Offhand_4_Item_UID = "null";
                    DataSend.SendProfile(SelectedProfile,
                        this.name,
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
                        Inv.chara.Equiped_Offhand_4_Item_UID
                        );
                }

            }
                


        }
        // Runs after the locking pass, so locked buttons also get the Inv reference even though
        // their script is disabled.
        for (cnt = 0; cnt < Buttons.Length; cnt++) // Stat Buttons
        {
            if (Buttons[cnt] != null)
            {
                if (Buttons[cnt].GetComponent<Inv_ButtonsScript>())
                {
                    Buttons[cnt].GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
                }
            }
        }

            // Called only after every list is rebuilt and each button has its Inv reference.
            InitialSetup();

        SelectedProfile = CharacterData.Data.chara.SelectedProfile;
        // Every profile toggle is turned off first so that only the selected one ends up on.
        for (cnt = 0; cnt < Profiles.Length; cnt++)
        {
            Profiles[cnt].GetComponent<Toggle>().isOn = false;
        }

        // SelectedProfile must be a valid index into Profiles, or this throws.
        Profiles[SelectedProfile].GetComponent<Toggle>().isOn = true;
    }

    IEnumerator LoadIconFromSteam(){

        yield return null;

    }

}
