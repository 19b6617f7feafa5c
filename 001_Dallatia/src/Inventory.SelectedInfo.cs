/*
 * Fills the two item detail panels of the inventory screen from an index within the current
 * category lists. SelectedItemInfos shows the chosen item, and ItemInfosEquiped shows the item
 * worn in the matching slot. Every stat is read from the parallel string lists in Inv.Inv_Items,
 * found through the item's unique ID and parsed as it is needed. The method reads selection state
 * that callers must set first (SelectedCategory, SelectedSubCategory, SelectedButton,
 * SelectedProfile). It writes SelectedItem, TheSelectedItemIcon, CrystalCost and RarityColor back
 * to the class. Stat lines are colored with rich text tags, and the Upgrade, Assign, Equip and
 * Purify buttons follow item level, slots, crystals and equip state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class Inventory : MonoBehaviour {

    //Shows the infos of the selected item and compares them with the equipped one
    public void ChangeSelected(string Stat)
    {
        // Category 4 keeps the panel exactly as it was.
        if (SelectedCategory == 4)
        {
            // Returning here, before anything is written, means SelectedItem, TheSelectedItemIcon
            // and both panels all keep their values from the previous call when category 4 is
            // active.
            return;
        }

        // ParsedItem is copied into SelectedItem only when the parse succeeds. A failed parse
        // therefore leaves the earlier selection index in the field, and only the icon is reset.
        int ParsedItem;
        // Stat must be the item's index within the current category and subcategory lists. Text
        // that does not parse only resets the selected icon to EmptyIcon.
        if (int.TryParse(Stat, out ParsedItem))
        {
            // The selected panel is switched on before its fields are filled. Nothing later in
            // this method switches it off again, even when a branch below hides the equipped
            // panel.
            SelectedItemInfos.gameObject.SetActive(true);

            // The empty button appears only for offhands (category 3).
            if (SelectedCategory == 3)
                EmptyButton.SetActive(true);
            else
                EmptyButton.SetActive(false);

            // SelectedItem is stored first because every later
            // [SelectedCategory][SelectedSubCategory][SelectedItem] lookup, and the nI, nS and nII
            // copies, read this field. The three index levels must all be in range for the
            // per-category lists, or the lookup throws.
            SelectedItem = ParsedItem;

            // XX is the item's position in the parallel item lists, where every Item_* list is
            // indexed alike. IndexOf gives -1 if the UID is missing.
            int XX = Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem]);

            // Level is stored as text, and "10" is the cap. For categories other than 3 this is
            // rechecked later together with the crystal cost.
            if (Inv.Inv_Items.Item_Level[XX] == "10")
            {
                // For offhands the later block forces Upgrade off. For every other category it is
                // set again from the level together with the crystal cost. The state chosen here
                // is therefore always replaced before the method ends.
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().UpgradeButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().UpgradeButton.GetComponent<Button>().interactable = true;
            }

            // Assign stays enabled only while the item has slots and its highest slot still holds
            // "--". Only the slot numbered by Item_Total_Slots is checked. Example: with 2 total
            // slots and slot 2 filled, Assign is disabled even if slot 1 is empty.
            if (Inv.Inv_Items.Item_Total_Slots[XX] == "0" || (Inv.Inv_Items.Item_Total_Slots[XX] == "1" && Inv.Inv_Items.Item_Slot_1[XX] != "--") || (Inv.Inv_Items.Item_Total_Slots[XX] == "2" && Inv.Inv_Items.Item_Slot_2[XX] != "--") || (Inv.Inv_Items.Item_Total_Slots[XX] == "3" && Inv.Inv_Items.Item_Slot_3[XX] != "--") || (Inv.Inv_Items.Item_Total_Slots[XX] == "4" && Inv.Inv_Items.Item_Slot_4[XX] != "--"))

            {
                // The slot count and slot values are compared as strings. Example:
                // Item_Total_Slots "3" with Item_Slot_3 "--" leaves Assign enabled, and "0" always
                // disables it. A count outside "0" to "4" matches no clause, so it also leaves
                // Assign enabled.
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().AssignButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().AssignButton.GetComponent<Button>().interactable = true;
            }

            //If the item is equipped show the equipped icon
            if (Inv.chara.EquipedProfileUIDs[SelectedProfile].Contains(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem]))
            {
                // Only the current profile is checked here. The UID must appear in
                // EquipedProfileUIDs[SelectedProfile] exactly as it is stored in ItemsUniqueIds,
                // because Contains compares whole strings.
                SelectedItemInfos.EquipedIcon.SetActive(true);
            }
            else
            {
                SelectedItemInfos.EquipedIcon.SetActive(false);
            }

            //If the equipped items icon is active disable the equip button else enable it
            if (SelectedItemInfos.EquipedIcon.activeSelf)
            {
                // Reading activeSelf right after it was set ties Equip to the icon's condition. An
                // item already worn in this profile cannot be equipped again, while any other item
                // starts enabled and may be disabled by the slot checks that follow.
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = true;
            }

            // The last character of the selected slot button's name (1 to 4) is compared with
            // Item_Base_Rate of the item at position 3 of the current profile's equipped UIDs. If
            // that rate is lower than the digit, Equip is disabled. Example: button ending in '3'
            // with a rate of 2 disables Equip. These checks only ever disable, so they must stay
            // after the equipped-icon block that may enable the button.
            if (SelectedButton.name[SelectedButton.name.Length - 1] == '1')
            {
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[SelectedProfile][3])]) < 1)
                {
                    SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;
                }
            }
            // All four checks test the same final character of SelectedButton.name, so at most one
            // of them can match. A button ending in anything other than '1' to '4', such as 'L' or
            // 'R', skips them all and keeps the Equip state set above.
            if (SelectedButton.name[SelectedButton.name.Length - 1] == '2')
            {
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[SelectedProfile][3])]) < 2)
                {
                    SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;

                }
            }
            if (SelectedButton.name[SelectedButton.name.Length - 1] == '3')
            {
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[SelectedProfile][3])]) < 3)
                {
                    SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;
                }
            }
            if (SelectedButton.name[SelectedButton.name.Length - 1] == '4')
            {
                if (int.Parse(Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.EquipedProfileUIDs[SelectedProfile][3])]) < 4)
                {
                    SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;
                }
            }

            // Name, base ID and unique ID come from three separate per-category lists that share
            // the same [category][subcategory][item] indexing. They must stay aligned with each
            // other, or the panel would mix data from different items.
            SelectedItemInfos.ItemName.text = ItemsName[SelectedCategory][SelectedSubCategory][SelectedItem];
            // Inv.RetIcon turns a base ID, not a UID, into a sprite. The result is also stored in
            // TheSelectedItemIcon, which is the field the failed-parse branch at the end resets to
            // EmptyIcon.
            SelectedItemInfos.Icon.sprite = Inv.RetIcon(ItemsBaseIds[SelectedCategory][SelectedSubCategory][SelectedItem]);
            TheSelectedItemIcon = SelectedItemInfos.Icon.sprite;

            // nI, nS and nII are short local copies of the three selection fields used by the long
            // lookups below. They hold the same values as the fields for the rest of the call.
            int nI = SelectedCategory;
            int nS = SelectedSubCategory;
            int nII = SelectedItem;

            // Purify is blocked while the item is equipped in any of the five profiles 0 to 4, not
            // only the current one.
            if (Inv.chara.EquipedProfileUIDs[0].Contains(ItemsUniqueIds[nI][nS][nII].ToString()) ||
                Inv.chara.EquipedProfileUIDs[1].Contains(ItemsUniqueIds[nI][nS][nII].ToString()) ||
                Inv.chara.EquipedProfileUIDs[2].Contains(ItemsUniqueIds[nI][nS][nII].ToString()) ||
                Inv.chara.EquipedProfileUIDs[3].Contains(ItemsUniqueIds[nI][nS][nII].ToString()) ||
                Inv.chara.EquipedProfileUIDs[4].Contains(ItemsUniqueIds[nI][nS][nII].ToString()))
            {
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().PurifyButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().PurifyButton.GetComponent<Button>().interactable = true;

            }

            // The rarity text goes on the selected panel first. Rarity() then sets RarityColor for
            // this item, and it is called again for the equipped item in the branches below, so
            // RarityColor ends the call holding the color of whichever item was passed last.
            SelectedItemInfos.Rarity.text = Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
            // Rarity() sets RarityColor, which the next line reads, so the call has to come first.
            Rarity(Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]);
            SelectedItemInfos.RarityColorObj.GetComponent<Image>().color = RarityColor;
            // Skill slot rows start hidden and are shown again only for body armour.
            SelectedItemInfos.SkillSlots.transform.parent.gameObject.SetActive(false);
            // Both panels' skill slot rows are turned off here, so a previous body armour
            // selection cannot leave them visible. Only the body armour block turns them back on.
            ItemInfosEquiped.SkillSlots.transform.parent.gameObject.SetActive(false);

            // Item_Base_Rate is written into the skill slot text for every category, even when its
            // row stays hidden. For weapons the same column is shown as FIRE RATE.
            SelectedItemInfos.SkillSlots.text = Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];

            // The colors are Unity rich text names placed inside <color=...> tags.
            string ColorTest = "lime";
            // EnergyColor gets no starting value. Only the two weapon branches assign it, and only
            // the weapon stat lines that follow them read it, so the compiler accepts the reads.
            string EnergyColor;
            // In every comparison below red means worse, lime better and white equal. Which
            // direction counts as better is chosen per stat: for defense, health and energy a
            // higher value is better, and for weight and weapon fire cost a lower value is better.
            string RedMeans = "red";
            string GreenMeans = "lime";
            string WhiteMeans = "white";

            // Category 0 is armour. Subcategory 0 is compared against the worn head item, and any
            // other subcategory against the worn body item, with defense in row 0 for both.
            if (SelectedCategory == 0)
            {
                if (SelectedSubCategory == 0)
                {
                    // The equipped panel is hidden when the selected item is the one already worn
                    // in that slot.
                    if (ItemsUniqueIds[nI][nS][nII] != Inv.chara.Equiped_Head_Item_UID)
                    {
                        // Every field written in this block belongs to the head item currently
                        // worn, looked up by Equiped_Head_Item_UID. The panel is switched on
                        // first, and the texts are then overwritten one by one.
                        ItemInfosEquiped.gameObject.SetActive(true);
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)];
                        ItemInfosEquiped.ItemLevel.text = Inv.Inv_Items.Item_Level[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)];
                        ItemInfosEquiped.PickUpLvl.text = Inv.Inv_Items.Item_Picked_Up_Lvl[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)];
                        ItemInfosEquiped.CrystalSlotsNum.text = Inv.Inv_Items.Item_Total_Slots[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)];
                        // The icon uses Equiped_Head_Item_ID, a base ID, because RetIcon works
                        // from base IDs, while the text lookups above use the worn item's UID.
                        ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_Head_Item_ID);
                        // RarityColor is recomputed for the worn item and applied to its panel
                        // right away. This must happen before any later Rarity() call changes the
                        // shared field again.
                        Rarity(Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)]);
                        ItemInfosEquiped.RarityColorObj.GetComponent<Image>().color = RarityColor;
                        ItemInfosEquiped.Rarity.text = Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)];
                        // Shown defense is base + round(base * (PlayerDefenceMod / 100 +
                        // PlayerSkillsMods[5])). Example: base 40 with a total bonus of 0.15 gives
                        // 40 + 6 = 46. The two parts are rounded separately.
                        ItemInfosEquiped.BasicStats[0].text = "<color=grey>DEFENSE</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)]) * ((Inv.chara.PlayerDefenceMod / 100) + Inv.chara.PlayerSkillsMods[5] )) ).ToString() + "</color>";
                        // Head items show only defense and weight. The two lower equipped rows are
                        // cleared here, and row 1 receives the weight later in the head branch.
                        ItemInfosEquiped.BasicStats[2].text = string.Empty;
                        ItemInfosEquiped.BasicStats[3].text = string.Empty;
                    }
                    else
                    {
                        // When the selection is the worn head item, the panel is hidden but its
                        // old texts stay. The comparison below then measures the item against
                        // itself, so the result is always white.
                        ItemInfosEquiped.gameObject.SetActive(false);
                    }
                    // The color compares only the rounded base values of the two items, not the
                    // modified values that are displayed. Lime means the selected item is higher.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)])))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)])))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                }
                else
                {
                    // The body branch mirrors the head branch but compares against the worn body
                    // item. It also turns on the equipped skill slot row and fills it from the
                    // worn item's Item_Base_Rate.
                    if (ItemsUniqueIds[nI][nS][nII] != Inv.chara.Equiped_Body_Item_UID)
                    {
                        ItemInfosEquiped.gameObject.SetActive(true);
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                        ItemInfosEquiped.ItemLevel.text = Inv.Inv_Items.Item_Level[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                        ItemInfosEquiped.PickUpLvl.text = Inv.Inv_Items.Item_Picked_Up_Lvl[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                        ItemInfosEquiped.CrystalSlotsNum.text = Inv.Inv_Items.Item_Total_Slots[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                        ItemInfosEquiped.SkillSlots.transform.parent.gameObject.SetActive(true);
                        ItemInfosEquiped.SkillSlots.text = Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                        ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_Body_Item_ID);
                        Rarity(Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]);
                        ItemInfosEquiped.RarityColorObj.GetComponent<Image>().color = RarityColor;
                        ItemInfosEquiped.Rarity.text = Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                        // PlayerDefenceMod is divided by 100 before PlayerSkillsMods[5] is added,
                        // so the defense formula here is the same one used for the head item.
                        ItemInfosEquiped.BasicStats[0].text = "<color=grey>DEFENSE</color> : <color=white>" +(Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * ((Inv.chara.PlayerDefenceMod / 100) + Inv.chara.PlayerSkillsMods[5]))).ToString() + "</color>";
                    }
                    else
                    {
                        ItemInfosEquiped.gameObject.SetActive(false);
                    }
                    // The same comparison as for head items, made against the body item's
                    // Item_Base_Primary. Only the rounded base values are compared, not the values
                    // with modifiers that are shown.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                }
                // The selected item's defense uses the same formula as the equipped one. Example:
                // base 25 with a total bonus of 0.2 gives 25 + round(5) = 30. Equal bases
                // therefore always show equal numbers, and only the tag color tells them apart.
                SelectedItemInfos.BasicStats[0].text = "<color=grey>DEFENSE</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * ((Inv.chara.PlayerDefenceMod / 100) + Inv.chara.PlayerSkillsMods[5]))).ToString() + "</color>";
                
                // Body armour also shows health, energy and max weight, and re-shows the skill
                // slot rows hidden earlier. A higher max weight counts as better (lime).
                if (SelectedSubCategory == 1)
                {
                    // These rows were hidden at the start of the call. Body selections show them
                    // again on both panels, even when the equipped panel itself is inactive
                    // because the item is the one being worn.
                    SelectedItemInfos.SkillSlots.transform.parent.gameObject.SetActive(true);
                    ItemInfosEquiped.SkillSlots.transform.parent.gameObject.SetActive(true);
                    // The equipped skill text is written here whether or not the equipped panel
                    // was filled above, always from the worn body item.
                    ItemInfosEquiped.SkillSlots.text = Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)];
                    // Health comes from Item_Base_Secondary. A higher rounded base than the worn
                    // body item is lime, an equal one white, and a lower one red.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                    // Health is base + round(base * (PlayerHealthMod / 100 +
                    // PlayerSkillsMods[10])). Example: base 200 with a total bonus of 0.1 gives
                    // 200 + 20 = 220.
                    SelectedItemInfos.BasicStats[1].text = "<color=grey>HEALTH</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * ((Inv.chara.PlayerHealthMod / 100) +Inv.chara.PlayerSkillsMods[10]))).ToString() + "</color>";
                    // This line is written whether or not the equipped panel is active. It uses
                    // the same health formula, applied to the worn body item.
                    ItemInfosEquiped.BasicStats[1].text = "<color=grey>HEALTH</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * ((Inv.chara.PlayerHealthMod / 100) + Inv.chara.PlayerSkillsMods[10]))).ToString() + "</color>";

                    // Energy compares Item_Base_Energy. Here a higher base counts as better and is
                    // lime, unlike weapon fire cost, where a higher value is red.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                    // Energy is base + round(base * (PlayerEnergyMod / 100 +
                    // PlayerSkillsMods[12])). Example: base 50 with a total bonus of 0.3 gives 50
                    // + 15 = 65.
                    SelectedItemInfos.BasicStats[2].text = "<color=grey>ENERGY</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII])])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * ((Inv.chara.PlayerEnergyMod / 100) + Inv.chara.PlayerSkillsMods[12]))).ToString() + "</color>";
                    ItemInfosEquiped.BasicStats[2].text = "<color=grey>ENERGY</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * ((Inv.chara.PlayerEnergyMod / 100) + Inv.chara.PlayerSkillsMods[12]))).ToString() + "</color>";

                    // Reset so the color from the energy comparison does not carry over.
                    ColorTest = WhiteMeans;
                    // Max weight is base + round(base * PlayerSkillsMods[4]). Here larger is lime,
                    // the opposite of the plain weight lines for head and weapons.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[4]) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * Inv.chara.PlayerSkillsMods[4]))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[4]) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * Inv.chara.PlayerSkillsMods[4]))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                    // Example: Item_Weight 100 with PlayerSkillsMods[4] = 0.25 shows 100 + 25 =
                    // 125 as max weight. The comparison above uses the same modified sums, not the
                    // raw weights.
                    SelectedItemInfos.BasicStats[3].text = "<color=grey>MAX WEIGHT</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[4])).ToString() + "</color>";
                    ItemInfosEquiped.BasicStats[3].text = "<color=grey>MAX WEIGHT</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID)]) * Inv.chara.PlayerSkillsMods[4])).ToString() + "</color>";
                }
                else
                {
                    //Calculate Weight              
                    if (int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) < int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)]))
                        ColorTest = GreenMeans;
                    else if (int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) == int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)]))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                    // Head weight is printed exactly as stored, with no modifier. The comparison
                    // above parses it as an int, so a lighter head item than the one worn is lime.
                    SelectedItemInfos.BasicStats[1].text = "<color=grey>WEIGHT</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
                    ItemInfosEquiped.BasicStats[1].text = "<color=grey>WEIGHT</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID)] + "</color>";
                    // Head items leave rows 2 and 3 of the selected panel empty, matching the
                    // equipped rows cleared earlier in this branch.
                    SelectedItemInfos.BasicStats[2].text = string.Empty;
                    SelectedItemInfos.BasicStats[3].text = string.Empty;
                }
            }
            else if (nI == 1)
            {

                // Only a button name ending in 'L' uses the left weapon. Any other ending falls
                // through to the right weapon.
                if (SelectedButton.name[SelectedButton.name.Length - 1] == 'L')
                {
                    // Weight is parsed with int.Parse, so Item_Weight must hold a plain integer
                    // string for both weapons. A lighter weapon than the worn left weapon is lime.
                    if (int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) < int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]))
                        ColorTest = GreenMeans;
                    else if (int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) == int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                    // Weapons use a fixed row layout: row 0 holds the primary stat, row 1 the fire
                    // cost, row 2 the fire rate and row 3 the weight.
                    SelectedItemInfos.BasicStats[3].text = "<color=grey>WEIGHT</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
                    
                    // The equipped panel is filled from the worn left weapon only when the
                    // selection is a different item. Otherwise the panel is hidden, and the
                    // comparisons below measure the item against itself.
                    if (ItemsUniqueIds[nI][nS][nII] != Inv.chara.Equiped_L_Weapon_Item_UID)
                    {
                        ItemInfosEquiped.gameObject.SetActive(true);
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)];
                        ItemInfosEquiped.ItemLevel.text = Inv.Inv_Items.Item_Level[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)];
                        ItemInfosEquiped.PickUpLvl.text = Inv.Inv_Items.Item_Picked_Up_Lvl[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)];
                        ItemInfosEquiped.CrystalSlotsNum.text = Inv.Inv_Items.Item_Total_Slots[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)];
                        Rarity(Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]);
                        ItemInfosEquiped.RarityColorObj.GetComponent<Image>().color = RarityColor;
                        ItemInfosEquiped.Rarity.text = Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)];
                        ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_L_Weapon_Item_ID);

                        // The equipped weapon's heal option picks which stat lines it gets:
                        // DAMAGE, BOOST or RESTORE.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.chara.Equiped_L_Weapon_Item_ID) == MainCharacterSetupEquipment.HealOptions.None)
                        {
                            // DAMAGE is base + round(base * (PlayerAttackMod / 100 +
                            // PlayerSkillsMods[1])). Example: base 80 with a total bonus of 0.25
                            // gives 80 + 20 = 100.
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) * ((Inv.chara.PlayerAttackMod / 100) + Inv.chara.PlayerSkillsMods[1]) ) ).ToString() + "</color>";
                            // A weapon whose heal option is None uses PlayerSkillsMods[0] for its
                            // fire cost. Both heal kinds below use PlayerSkillsMods[2] instead.
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[0])).ToString() + "</color>";
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.chara.Equiped_L_Weapon_Item_ID) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                        {
                            // BOOST is shown as a percentage of 2000. Example: a primary of 300
                            // gives 300 / 2000 * 100 = 15, and PlayerSkillsMods[3] = 0.2 adds
                            // round(15 * 0.2) = 3, so the text shows 18%.
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>BOOST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) / 2000 * 100) + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) / 2000) * 100 * Inv.chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[2])).ToString() + "</color>";
                        }
                        else
                        {
                            // RESTORE adds only PlayerSkillsMods[3], with no attack modifier.
                            // Example: base 60 with 0.5 gives 60 + 30 = 90.
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>RESTORE</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[3])).ToString() + "</color>";
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[2])).ToString() + "</color>";
                        }
                        // Fire rate and weight are copied as stored, without parsing or modifiers,
                        // so whatever text the lists hold appears on the panel.
                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>FIRE RATE</color> : <color=white>" + Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)] + "</color>";
                        ItemInfosEquiped.BasicStats[3].text = "<color=grey>WEIGHT</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)] + "</color>";
                    }
                    else
                    {
                        ItemInfosEquiped.gameObject.SetActive(false);
                    }

                    // The primary comparison uses raw rounded bases, before the code knows whether
                    // the two weapons share a heal option. The heal-option check at the end of
                    // this branch may still reset the color to white.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;

                    // For energy (fire cost) the colors are reversed: a higher cost than the
                    // equipped weapon is red, a lower one lime.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])))
                        EnergyColor = RedMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)])))
                        EnergyColor = WhiteMeans;
                    else
                        EnergyColor = GreenMeans;

                    // When the two weapons have different heal options, their primary values
                    // measure different things, so the damage line falls back to white.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) != Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID)]))
                        ColorTest = WhiteMeans;

                }                    
                else
                {
                    //Calculate Weight              
                    if (int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) < int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]))
                        ColorTest = GreenMeans;
                    else if (int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) == int.Parse(Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;
                    // The right weapon branch follows the same rules as the left one, with
                    // Equiped_R_Weapon_Item_UID used for every lookup of the worn item.
                    SelectedItemInfos.BasicStats[3].text = "<color=grey>WEIGHT</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";

                    // As in the left branch, the equipped panel is hidden when the selection is
                    // the worn right weapon itself.
                    if (ItemsUniqueIds[nI][nS][nII] != Inv.chara.Equiped_R_Weapon_Item_UID)
                    {
                        ItemInfosEquiped.gameObject.SetActive(true);
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)];
                        ItemInfosEquiped.ItemLevel.text = Inv.Inv_Items.Item_Level[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)];
                        ItemInfosEquiped.PickUpLvl.text = Inv.Inv_Items.Item_Picked_Up_Lvl[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)];
                        ItemInfosEquiped.CrystalSlotsNum.text = Inv.Inv_Items.Item_Total_Slots[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)];
                        Rarity(Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]);
                        ItemInfosEquiped.RarityColorObj.GetComponent<Image>().color = RarityColor;
                        ItemInfosEquiped.Rarity.text = Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)];
                        ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_R_Weapon_Item_ID);

                        // The worn right weapon's heal option is read from its base ID,
                        // Equiped_R_Weapon_Item_ID. That option alone decides which labels and
                        // formulas this panel uses.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.chara.Equiped_R_Weapon_Item_ID) == MainCharacterSetupEquipment.HealOptions.None)
                        {
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) * ((Inv.chara.PlayerAttackMod / 100) + Inv.chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[0])).ToString() + "</color>";
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.chara.Equiped_R_Weapon_Item_ID) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                        {
                            // BOOST uses the same 2000-based percentage as the left weapon. The
                            // base percentage and the skill share are rounded separately before
                            // they are added.
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>BOOST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) / 2000 * 100) + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) / 2000) * 100 * Inv.chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[2])).ToString() + "</color>";
                        }
                        else
                        {
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>RESTORE</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[3])).ToString() + "</color>";
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=white>" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]) * Inv.chara.PlayerSkillsMods[2])).ToString() + "</color>";
                        }


                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>FIRE RATE</color> : <color=white>" + Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)] + "</color>" ;
                        ItemInfosEquiped.BasicStats[3].text = "<color=grey>WEIGHT</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)] + "</color>";
                    }
                    else
                    {
                        ItemInfosEquiped.gameObject.SetActive(false);
                    }
                    // Primary and fire cost colors against the right weapon are decided the same
                    // way as for the left one. Fire cost is reversed, so a cheaper weapon is lime.
                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])))
                        ColorTest = GreenMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])))
                        ColorTest = WhiteMeans;
                    else
                        ColorTest = RedMeans;

                    if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) > Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])))
                        EnergyColor = RedMeans;
                    else if (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) == Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)])))
                        EnergyColor = WhiteMeans;
                    else
                        EnergyColor = GreenMeans;

                    // These checks pass base IDs found through Item_Base_ID, while the
                    // equipped-panel checks above pass Equiped_R_Weapon_Item_ID directly. Both are
                    // base IDs given to ReturnHealthOption.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) != Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID)]))
                        ColorTest = WhiteMeans;
                }

                // The selected weapon's own heal option picks its label and formula. The colors
                // come from the comparisons above.
                if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) == MainCharacterSetupEquipment.HealOptions.None)
                {
                    // At this point ColorTest holds the primary comparison, or white when the heal
                    // options differ, and EnergyColor holds the fire cost comparison.
                    SelectedItemInfos.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * ((Inv.chara.PlayerAttackMod / 100) + Inv.chara.PlayerSkillsMods[1]) ) ).ToString() + "</color>";
                    SelectedItemInfos.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=" + EnergyColor + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[0])).ToString() + "</color>";
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    // The selected weapon's BOOST uses the same formula as the equipped panel.
                    // Example: a primary of 400 gives 400 / 2000 * 100 = 20, and
                    // PlayerSkillsMods[3] = 0.5 adds round(10) = 10, so 30% is shown.
                    SelectedItemInfos.BasicStats[0].text = "<color=grey>BOOST</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) / 2000 * 100) + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) / 2000) * 100 * Inv.chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                    SelectedItemInfos.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=" + EnergyColor + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[2])).ToString() + "</color>";
                }
                else
                {
                    // RESTORE for the selected weapon matches the equipped one: base + round(base
                    // * PlayerSkillsMods[3]), with fire cost modified by PlayerSkillsMods[2].
                    SelectedItemInfos.BasicStats[0].text = "<color=grey>RESTORE</color> : <color=" + ColorTest + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[3])).ToString() + "</color>";
                    SelectedItemInfos.BasicStats[1].text = "<color=grey>FIRE COST</color> : <color=" + EnergyColor + ">" + (Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())])) + Mathf.RoundToInt(float.Parse(Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())]) * Inv.chara.PlayerSkillsMods[2])).ToString() + "</color>";
                }

                // Fire rate is never compared and is always white.
                ColorTest = WhiteMeans;
                // The fire rate row is written from the raw Item_Base_Rate string for both left
                // and right selections, after both branches have finished.
                SelectedItemInfos.BasicStats[2].text = "<color=grey>FIRE RATE</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Base_Rate[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
            }
            else if (nI == 3)
            {
                // EQII holds the index of the equipped offhand in the item lists. It is set to -1
                // when there is nothing to compare, and then the equipped panel is hidden.
                int EQII = 0;
                // The equipped panel's crystal and rarity titles are hidden for every offhand
                // selection. The non-offhand branch at the end of the method turns them back on.
                ItemInfosEquiped.transform.FindChild("OTHER").FindChild("CrystalLine").gameObject.SetActive(false);
                ItemInfosEquiped.transform.FindChild("OTHER").FindChild("CrystalTitle").gameObject.SetActive(false);
                ItemInfosEquiped.transform.FindChild("OTHER").FindChild("RarityTitle").gameObject.SetActive(false);

                // The final character of the selected slot button, '1' to '4', picks which worn
                // offhand slot is read. Each slot branch repeats the same steps with its own
                // Equiped_Offhand_n fields.
                if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "1")
                {
                    // EQII is found first so that the description lookup below can check it before
                    // indexing Item_Base_ID.
                    EQII = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID);

                    // "null" is the text stored for an empty offhand slot. The name is only looked
                    // up for a filled slot.
                    if (Inv.chara.Equiped_Offhand_1_Item_UID != "null")
                         ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)];
                    
                    // An offhand's description is found by the first three characters of its base
                    // ID in OffhandsIds. If that lookup fails, the code falls back to
                    // ActiveOffhandsDescription, indexed by the slot UID's prefix in OffHandID.
                    if (EQII != -1 && Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)].Substring(0,3)) != -1)
                        ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = CharacterData.Data.OffhandsDescription[Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)].Substring(0, 3))]; 
                    else
                    {
                        // StopIndexOutOfBounds stays -1 for an empty slot, which clears the
                        // description text instead of indexing ActiveOffhandsDescription.
                        int StopIndexOutOfBounds = -1;
                        if (Inv.chara.Equiped_Offhand_1_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_1_Item_UID.Substring(0, 3));

                        // The fallback index is used only when it was found and lies within
                        // ActiveOffhandsDescription; otherwise the text is cleared.
                        if (StopIndexOutOfBounds == -1 || StopIndexOutOfBounds > ActiveOffhandsDescription.Length - 1)
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                        else
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = ActiveOffhandsDescription[StopIndexOutOfBounds];
                    }

                    // The icon is set even when the slot is empty or holds the selected item. The
                    // panel may still be hidden afterwards, depending on EQII.
                    ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_Offhand_1_Item_ID);

                    // The character at index 4 of the base ID selects the offhand kind: '1' is a
                    // buff active read from BuffSkills, '0' shows MAX REGEN, and any other
                    // character shows DAMAGE. The base ID therefore needs at least five
                    // characters. EQII is forced to -1 when this slot is empty ("null") or already
                    // holds the selected item, which hides the equipped panel further down.
                    if (Inv.chara.Equiped_Offhand_1_Item_UID == ItemsUniqueIds[nI][nS][nII].ToString() || Inv.chara.Equiped_Offhand_1_Item_UID == "null")
                        EQII = -1;
                    else if (Inv.Inv_Items.Item_Base_ID[EQII][4] != '1')
                    {
                        // Non-buff offhands show COOLDOWN from Item_Base_Secondary and clear row
                        // 3. The damage kind fills row 3 again below, while the regen kind leaves
                        // it empty.
                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=white>" + Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)] + "</color>";
                        ItemInfosEquiped.BasicStats[3].text = string.Empty;

                        if (Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)][4] == '0')
                        {
                            // MAX REGEN rounds the whole sum once: round(primary + primary *
                            // PlayerSkillsMods[9]). Example: primary 40 with 0.5 gives round(60) =
                            // 60.
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>MAX REGEN.</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)]) * Inv.chara.PlayerSkillsMods[9]))).ToString() + "</color>" ;
                        }
                        else
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)] + "</color>";
                            // Offhand DAMAGE is round(primary + primary * PlayerSkillsMods[7]),
                            // rounded once, unlike weapons, which round the base and the bonus
                            // separately. Example: 33 with 0.1 gives round(36.3) = 36.
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)]) * Inv.chara.PlayerSkillsMods[7]))).ToString() + "</color>";

                            // Substring(4) requires the base ID after index 4 to parse as a float,
                            // otherwise float.Parse throws.
                            float LoopCount1 = float.Parse(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)].Substring(4));
                            LoopCount1 -= (LoopCount1 * CharacterData.Data.chara.PlayerSkillsMods[8]);
                            // The FIRECOST row shows the Item_Weight column as stored, not
                            // Item_Base_Energy, which is already shown as ENERGY.
                            ItemInfosEquiped.BasicStats[3].text = "<color=grey>FIRECOST</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_1_Item_UID)] + "</color>";
                        }
                    }
                }
                else if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "2")
                {
                    // Here the name is set before EQII is found. Both steps only read data, so the
                    // order has no effect on the result.
                    if (Inv.chara.Equiped_Offhand_2_Item_UID != "null")
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)];

                    EQII = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID);
                    // Slots 2 to 4 read the class's own OffhandsDescription, while slot 1 reads
                    // CharacterData.Data.OffhandsDescription. Both are indexed by the position in
                    // CharacterData.Data.OffhandsIds.
                    if (EQII != -1 && Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)].Substring(0, 3)) != -1)
                        ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = OffhandsDescription[Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)].Substring(0, 3))];
                    else
                    {
                        int StopIndexOutOfBounds = -1;
                        if (Inv.chara.Equiped_Offhand_2_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_2_Item_UID.Substring(0, 3));

                        if (StopIndexOutOfBounds == -1 || StopIndexOutOfBounds > ActiveOffhandsDescription.Length - 1)
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                        else
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = ActiveOffhandsDescription[StopIndexOutOfBounds];
                    }

                    ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_Offhand_2_Item_ID);

                    // The same rule as slot 1: an empty slot or the selected item itself gives -1.
                    // Otherwise non-buff stats are written here and buff stats after the slot
                    // branches.
                    if (Inv.chara.Equiped_Offhand_2_Item_UID == ItemsUniqueIds[nI][nS][nII].ToString() || Inv.chara.Equiped_Offhand_2_Item_UID == "null")
                        EQII = -1;
                    else if (Inv.Inv_Items.Item_Base_ID[EQII][4] != '1')
                    {
                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=white>" + Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)] + "</color>";
                        ItemInfosEquiped.BasicStats[3].text = string.Empty;

                        if (Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)][4] == '0')
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>MAX REGEN.</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)]) * Inv.chara.PlayerSkillsMods[9]))).ToString() + "</color>";
                        }
                        else
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)]) * Inv.chara.PlayerSkillsMods[7]))).ToString() + "</color>";

                            float LoopCount1 = float.Parse(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)].Substring(4));
                            LoopCount1 -= (LoopCount1 * CharacterData.Data.chara.PlayerSkillsMods[8]);
                            ItemInfosEquiped.BasicStats[3].text = "<color=grey>FIRECOST</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_2_Item_UID)] + "</color>";
                        }
                    }
                }
                else if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "3")
                {
                    if (Inv.chara.Equiped_Offhand_3_Item_UID != "null")
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)];

                    EQII = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID);

                    if (EQII != -1 && Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)].Substring(0, 3)) != -1)
                        ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = OffhandsDescription[Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)].Substring(0, 3))];
                    else
                    {
                        int StopIndexOutOfBounds = -1;
                        if (Inv.chara.Equiped_Offhand_3_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_3_Item_UID.Substring(0, 3));

                        if (StopIndexOutOfBounds == -1 || StopIndexOutOfBounds > ActiveOffhandsDescription.Length - 1)
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                        else
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = ActiveOffhandsDescription[StopIndexOutOfBounds];
                    }

                    ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_Offhand_3_Item_ID);

                    // Slot 3 follows the same empty-or-selected rule before its non-buff stats are
                    // written.
                    if (Inv.chara.Equiped_Offhand_3_Item_UID == ItemsUniqueIds[nI][nS][nII].ToString() || Inv.chara.Equiped_Offhand_3_Item_UID == "null")
                        EQII = -1;
                    else if (Inv.Inv_Items.Item_Base_ID[EQII][4] != '1')
                    {
                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=white>" + Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)] + "</color>";
                        ItemInfosEquiped.BasicStats[3].text = string.Empty;

                        if (Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)][4] == '0')
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>MAX REGEN.</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)]) * Inv.chara.PlayerSkillsMods[9]))).ToString() + "</color>";
                        }
                        else
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)]) * Inv.chara.PlayerSkillsMods[7]))).ToString() + "</color>";

                            float LoopCount1 = float.Parse(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)].Substring(4));
                            LoopCount1 -= (LoopCount1 * CharacterData.Data.chara.PlayerSkillsMods[8]);
                            ItemInfosEquiped.BasicStats[3].text = "<color=grey>FIRECOST</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_3_Item_UID)] + "</color>";
                        }
                    }
                }
                else if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "4")
                {
                    if (Inv.chara.Equiped_Offhand_4_Item_UID != "null")
                        ItemInfosEquiped.ItemName.text = Inv.Inv_Items.Item_Name[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)];

                    EQII = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID);
                    if (EQII != -1 && Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)].Substring(0, 3)) != -1)
                        ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = OffhandsDescription[Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)].Substring(0, 3))];
                    else
                    {
                        int StopIndexOutOfBounds = -1;
                        if (Inv.chara.Equiped_Offhand_4_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_4_Item_UID.Substring(0, 3));

                        if (StopIndexOutOfBounds == -1 || StopIndexOutOfBounds > ActiveOffhandsDescription.Length - 1)
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                        else
                            ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = ActiveOffhandsDescription[StopIndexOutOfBounds];
                    }

                    ItemInfosEquiped.Icon.sprite = Inv.RetIcon(Inv.chara.Equiped_Offhand_4_Item_ID);

                    // Slot 4 follows the same empty-or-selected rule before its non-buff stats are
                    // written.
                    if (Inv.chara.Equiped_Offhand_4_Item_UID == ItemsUniqueIds[nI][nS][nII].ToString() || Inv.chara.Equiped_Offhand_4_Item_UID == "null")
                        EQII = -1;
                    else if (Inv.Inv_Items.Item_Base_ID[EQII][4] != '1')
                    {
                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=white>" + Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)] + "</color>";
                        ItemInfosEquiped.BasicStats[3].text = string.Empty;

                        if (Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)][4] == '0')
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>MAX REGEN.</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)]) * Inv.chara.PlayerSkillsMods[9]))).ToString() + "</color>";
                        }
                        else
                        {
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=white>" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)] + "</color>";
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=white>" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)]) * Inv.chara.PlayerSkillsMods[7]))).ToString() + "</color>";
                            float LoopCount1 = float.Parse(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)].Substring(4));
                            LoopCount1 -= (LoopCount1 * CharacterData.Data.chara.PlayerSkillsMods[8]);
                            ItemInfosEquiped.BasicStats[3].text = "<color=grey>FIRECOST</color> : <color=white>" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Offhand_4_Item_UID)] + "</color>";
                        }
                    }
                }
                // Rarity and panel visibility for the equipped offhand are set once here, after
                // the per-slot branches have chosen EQII.
                if (EQII == -1)
                    ItemInfosEquiped.gameObject.SetActive(false);
                else
                {
                    // Rarity() runs for the worn offhand only when EQII is valid. When the panel
                    // is hidden, RarityColor keeps the selected item's color from earlier in the
                    // call.
                    Rarity(Inv.Inv_Items.Item_Rarity[EQII]);
                    ItemInfosEquiped.RarityColorObj.GetComponent<Image>().color = RarityColor;
                    ItemInfosEquiped.Rarity.text = Inv.Inv_Items.Item_Rarity[EQII];
                    // The panel is switched on only after its rarity fields are set. The slot
                    // branch texts above were written while it might still have been inactive.
                    ItemInfosEquiped.gameObject.SetActive(true);

                    // Buff actives take their stats from BuffSkills instead of the item's own
                    // columns.
                    if (Inv.Inv_Items.Item_Base_ID[EQII][4] == '1')
                    {
                        int Rarity1 = 0;

                        // Rarity names map to indexes 0 to 3 of ChangeValues. Any other name keeps
                        // index 0, the Common value.
                        if (Inv.Inv_Items.Item_Rarity[EQII] == "Common")
                            Rarity1 = 0;
                        else if (Inv.Inv_Items.Item_Rarity[EQII] == "Rare")
                            Rarity1 = 1;
                        else if (Inv.Inv_Items.Item_Rarity[EQII] == "Unique")
                            Rarity1 = 2;
                        else if (Inv.Inv_Items.Item_Rarity[EQII] == "Legendary")
                            Rarity1 = 3;

                        // The first three characters of the base ID are parsed as an int skill id,
                        // so they must be digits.
                        BuffSkills.Active SA2 = Player.GetComponent<BuffSkills>().ReturnActive(int.Parse(Inv.Inv_Items.Item_Base_ID[EQII].Substring(0, 3)));
                        // ByPercent changes only the suffix. A ChangeValues entry of 15 prints as
                        // "15 %" when it is set and as "15" when it is not.
                        if (SA2.ByPercent)
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>BUFF</color> : <color=white>" + SA2.ChangeValues[Rarity1] + " %</color>";
                        else
                            ItemInfosEquiped.BasicStats[0].text = "<color=grey>BUFF</color> : <color=white>" + SA2.ChangeValues[Rarity1] + "</color>";

                        // A TimeLasts of 0 is shown as "Instant" instead of "0 secs".
                        if (SA2.TimeLasts != 0)
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>DURATION</color> : <color=white>" + SA2.TimeLasts + " secs</color>";
                        else
                            ItemInfosEquiped.BasicStats[1].text = "<color=grey>DURATION</color> : <color=white> Instant</color>";

                        // Cooldown always shows its value followed by " secs", with no Instant
                        // case like the duration has.
                        ItemInfosEquiped.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=white>" + SA2.Cooldown + " secs</color>";

                        // Buff actives use only rows 0 to 2, so row 3 is cleared to remove any
                        // text from an earlier non-buff selection.
                        ItemInfosEquiped.BasicStats[3].text = string.Empty;
                    }
                }

                // Reset for the offhand lines, which are always white.
                ColorTest = WhiteMeans;
                // The selected offhand is always shown in white because offhands are not compared
                // with the equipped one.
                if (Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())][4] != '1')
                {
                    // The selected offhand uses the same layout as the worn one: cooldown in row
                    // 2, energy in row 1 and the primary stat in row 0. Row 3 is cleared, and only
                    // the damage kind fills it.
                    SelectedItemInfos.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Base_Secondary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
                    SelectedItemInfos.BasicStats[3].text = string.Empty;

                    if (Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())][4] == '0')
                    {
                        SelectedItemInfos.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
                        // Example for the selected item: primary 20 with PlayerSkillsMods[9] =
                        // 0.25 gives round(25) = 25 as MAX REGEN.
                        SelectedItemInfos.BasicStats[0].text = "<color=grey>MAX REGEN.</color> : <color=" + ColorTest + ">" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII])]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII])]) * Inv.chara.PlayerSkillsMods[9]))).ToString() + "</color>";
                    }
                    else
                    {
                        SelectedItemInfos.BasicStats[1].text = "<color=grey>ENERGY</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Base_Energy[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
                        SelectedItemInfos.BasicStats[0].text = "<color=grey>DAMAGE</color> : <color=" + ColorTest + ">" + Mathf.RoundToInt((float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII])]) + (float.Parse(Inv.Inv_Items.Item_Base_Primary[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII])]) * Inv.chara.PlayerSkillsMods[7]))).ToString() + "</color>";
                        float LoopCount1 = float.Parse(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())].Substring(4));
                        LoopCount1 -= (LoopCount1 * CharacterData.Data.chara.PlayerSkillsMods[8]);
                        // Row 3 is labelled FIRE COST here but FIRECOST on the equipped panel.
                        // Both show the Item_Weight column.
                        SelectedItemInfos.BasicStats[3].text = "<color=grey>FIRE COST</color> : <color=" + ColorTest + ">" + Inv.Inv_Items.Item_Weight[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] + "</color>";
                    }
                }
                else
                {
                    // Rarity1 picks the ChangeValues entry for this item's rarity. Example: a
                    // "Legendary" buff shows ChangeValues[3], and an unknown rarity name shows
                    // ChangeValues[0].
                    int Rarity1 = 0;

                    if (Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] == "Common")
                        Rarity1 = 0;
                    else if (Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] == "Rare")
                        Rarity1 = 1;
                    else if (Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] == "Unique")
                        Rarity1 = 2;
                    else if (Inv.Inv_Items.Item_Rarity[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())] == "Legendary")
                        Rarity1 = 3;

                    // The selected buff active uses the same rarity index mapping as the equipped
                    // one above.
                    BuffSkills.Active SA = Player.GetComponent<BuffSkills>().ReturnActive(int.Parse(Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())].Substring(0, 3)));
                    if (SA.ByPercent)
                        SelectedItemInfos.BasicStats[0].text = "<color=grey>BUFF</color> : <color=" + ColorTest + ">" + SA.ChangeValues[Rarity1] + " %</color>";
                    else
                        SelectedItemInfos.BasicStats[0].text = "<color=grey>BUFF</color> : <color=" + ColorTest + ">" + SA.ChangeValues[Rarity1] + "</color>";

                    // As on the equipped panel, a TimeLasts of 0 prints "Instant". Any other value
                    // prints as seconds.
                    if (SA.TimeLasts != 0)
                        SelectedItemInfos.BasicStats[1].text = "<color=grey>DURATION</color> : <color=" + ColorTest + ">" + SA.TimeLasts + " secs</color>";
                    else
                        SelectedItemInfos.BasicStats[1].text = "<color=grey>DURATION</color> : <color=" + ColorTest + "> Instant</color>";

                    SelectedItemInfos.BasicStats[2].text = "<color=grey>COOLDOWN</color> : <color=" + ColorTest + ">" + SA.Cooldown + " secs</color>";

                    SelectedItemInfos.BasicStats[3].text = string.Empty;
                }
            }

            // csd indexes the selected item for the level, extra stat and gem rows below.
            int csd = Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII]);

            // Offhands have no level, pick-up level, skill or crystal rows, and cannot be
            // upgraded, so those rows are hidden and their equipped texts cleared.
            if (SelectedCategory == 3)
            {
                // Rows are hidden through their parent objects, so each label and its value
                // disappear together.
                SelectedItemInfos.ItemLevel.transform.parent.gameObject.SetActive(false);
                SelectedItemInfos.PickUpLvl.transform.parent.gameObject.SetActive(false);
                SelectedItemInfos.SkillSlots.transform.parent.gameObject.SetActive(false);
                SelectedItemInfos.CrystalSlotsNum.transform.parent.gameObject.SetActive(false);

                // The equipped rarity, gem and crystal texts are cleared here because the later
                // equipped-item block leaves csd at -1 for offhands and never reaches them.
                for (int I1 = 0; I1 < ItemInfosEquiped.RarityStats.Length; I1++)
                {
                    ItemInfosEquiped.RarityStats[I1].text = string.Empty;
                }

                // A fully transparent color hides the gem slot image without disabling its object.
                for (int I2 = 0; I2 < ItemInfosEquiped.GemSlots.Length; I2++)
                {
                    ItemInfosEquiped.GemSlots[I2].color = new Color(0, 0, 0, 0);
                }

                for (int I3 = 0; I3 < ItemInfosEquiped.CrystalSlots.Length; I3++)
                {
                    ItemInfosEquiped.CrystalSlots[I3].text = string.Empty;
                }

                // The same four rows are hidden on the equipped panel, so neither panel shows
                // level, pick-up level, skill or crystal rows for an offhand.
                ItemInfosEquiped.ItemLevel.transform.parent.gameObject.SetActive(false);
                ItemInfosEquiped.PickUpLvl.transform.parent.gameObject.SetActive(false);
                ItemInfosEquiped.SkillSlots.transform.parent.gameObject.SetActive(false);
                ItemInfosEquiped.CrystalSlotsNum.transform.parent.gameObject.SetActive(false);

                // This is the final Upgrade state for offhands. Nothing later in the method
                // changes it.
                SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().UpgradeButton.GetComponent<Button>().interactable = false;

            }
            else
            {
                // Non-offhand categories show the level, pick-up level and crystal rows again on
                // both panels. Skill rows stay as set earlier, visible only for body armour.
                SelectedItemInfos.ItemLevel.transform.parent.gameObject.SetActive(true);
                SelectedItemInfos.PickUpLvl.transform.parent.gameObject.SetActive(true);
                SelectedItemInfos.CrystalSlotsNum.transform.parent.gameObject.SetActive(true);
                ItemInfosEquiped.ItemLevel.transform.parent.gameObject.SetActive(true);
                ItemInfosEquiped.PickUpLvl.transform.parent.gameObject.SetActive(true);
                ItemInfosEquiped.CrystalSlotsNum.transform.parent.gameObject.SetActive(true);

                // int.Parse on level and slot count requires plain integer strings, otherwise it
                // throws.
                int totalSlots = int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]);
                // Upgrade cost in crystals is (level + 1) times a rarity multiplier times 5. The
                // multiplier is 2 for a rarity starting with 'R', 3 for 'U', 4 for 'L', and 1
                // otherwise. Example: a level 3 "Unique" item costs (3 + 1) * 3 * 5 = 60.
                CrystalCost = int.Parse(Inv.Inv_Items.Item_Level[csd]) +1;

                // Only the first character of the rarity is tested, so "Common" and any other
                // first letter keep a multiplier of 1. Example: a level 0 "Rare" item costs (0 +
                // 1) * 2 * 5 = 10.
                if (Inv.Inv_Items.Item_Rarity[csd][0] == 'R') CrystalCost = CrystalCost * 2;
                else if (Inv.Inv_Items.Item_Rarity[csd][0] == 'U') CrystalCost = CrystalCost * 3;
                else if (Inv.Inv_Items.Item_Rarity[csd][0] == 'L') CrystalCost = CrystalCost * 4;

                CrystalCost = CrystalCost * 5;

                // This overrides the upgrade state set near the top of the method: the button
                // needs both a level below "10" and enough crystals. The level is compared as
                // text, so only the exact string "10" counts as the cap.
                if (Inv.Inv_Items.Item_Level[csd] == "10" || Inv.chara.Crystals < CrystalCost)
                {
                    // The crystal check reads Inv.chara.Crystals at the moment of selection. A
                    // change in crystals afterwards does not update the button until this method
                    // runs again.
                    SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().UpgradeButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    SelectedItemInfos.gameObject.GetComponent<Inv_ButtonsScript>().UpgradeButton.GetComponent<Button>().interactable = true;
                }

                // These texts are set only in the non-offhand branch, so for offhands the hidden
                // rows keep whatever values they held before.
                SelectedItemInfos.ItemLevel.text = Inv.Inv_Items.Item_Level[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
                SelectedItemInfos.PickUpLvl.text = Inv.Inv_Items.Item_Picked_Up_Lvl[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
            }

            // Extra stats need both a value other than "--" and a positive Item_Total_Extra_Stats.
            // Their text is a three-character code, which AttributeChange turns into a label,
            // followed by the value shown as "+value%".
            if (Inv.Inv_Items.Item_Extra_1[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
            {
                // From here on the parameter Stat is reused as a scratch string for each extra and
                // slot value. Its original text is no longer needed once it has been parsed into
                // SelectedItem.
                Stat = Inv.Inv_Items.Item_Extra_1[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
                // Example: an extra value "XYZ12" gives AttributeChange("XYZ") as the grey label,
                // followed by " : +12%".
                SelectedItemInfos.RarityStats[0].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
            }
            else
            {
                SelectedItemInfos.RarityStats[0].text = string.Empty;
            }

            // All four extra rows use the same Item_Total_Extra_Stats test. A positive total shows
            // every row whose value is not "--", and the count itself does not limit how many rows
            // appear.
            if (Inv.Inv_Items.Item_Extra_2[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
            {
                Stat = Inv.Inv_Items.Item_Extra_2[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
                SelectedItemInfos.RarityStats[1].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
            }
            else
            {
                SelectedItemInfos.RarityStats[1].text = string.Empty;
            }

            if (Inv.Inv_Items.Item_Extra_3[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
            {
                Stat = Inv.Inv_Items.Item_Extra_3[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
                SelectedItemInfos.RarityStats[2].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
            }
            else
            {
                SelectedItemInfos.RarityStats[2].text = string.Empty;
            }

            if (Inv.Inv_Items.Item_Extra_4[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
            {
                Stat = Inv.Inv_Items.Item_Extra_4[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())];
                SelectedItemInfos.RarityStats[3].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
            }
            else
            {
                SelectedItemInfos.RarityStats[3].text = string.Empty;
            }

            // The slot count text is written for every category, even offhands, whose crystal
            // count row was hidden above.
            SelectedItemInfos.CrystalSlotsNum.text = Inv.Inv_Items.Item_Total_Slots[csd];

            // Each gem slot shows filled, "EMPTY" or hidden. A slot n counts only while
            // Item_Total_Slots is greater than n - 1. The crystal code is the first character, and
            // the value starts at index 2, so index 1 is skipped.
            if (Inv.Inv_Items.Item_Slot_1[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 0)
            {
                // UnAvailableSlotColor marks a filled slot and AvailableSlotColor an open one.
                // Both colors come from SelectedItemInfos, and the equipped panel uses the same
                // pair.
                Stat = Inv.Inv_Items.Item_Slot_1[csd];
                SelectedItemInfos.GemSlots[0].color = SelectedItemInfos.UnAvailableSlotColor;
                // Example: a slot value "Q:7" uses RetStat("Q") from CrystalsStats, then
                // AttributeChange, for the label, and "7" for the number, giving " : +7%".
                SelectedItemInfos.CrystalSlots[0].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + " : +" + Stat.Substring(2) + "%";
            }
            else if (Inv.Inv_Items.Item_Slot_1[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 0)
            {
                SelectedItemInfos.GemSlots[0].color = SelectedItemInfos.AvailableSlotColor;
                SelectedItemInfos.CrystalSlots[0].text = "EMPTY";
            }
            else
            {
                // Slots beyond the item's count are blanked and given a fully transparent color,
                // so they vanish without their objects being disabled.
                SelectedItemInfos.CrystalSlots[0].text = string.Empty;
                SelectedItemInfos.GemSlots[0].color = new Color(0,0,0,0);
            }

            // Slot 2 needs a count above 1, and slots 3 and 4 need counts above 2 and 3. Example:
            // with Item_Total_Slots "2", slots 3 and 4 are always hidden whatever they hold.
            if (Inv.Inv_Items.Item_Slot_2[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 1)
            {
                Stat = Inv.Inv_Items.Item_Slot_2[csd];
                SelectedItemInfos.GemSlots[1].color = SelectedItemInfos.UnAvailableSlotColor;
                SelectedItemInfos.CrystalSlots[1].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + " : +" + Stat.Substring(2) + "%";
            }
            else if (Inv.Inv_Items.Item_Slot_2[csd] == "--"  && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 1)
            {
                SelectedItemInfos.CrystalSlots[1].text = "EMPTY";
                SelectedItemInfos.GemSlots[1].color = SelectedItemInfos.AvailableSlotColor;
            }
            else
            {
                SelectedItemInfos.CrystalSlots[1].GetComponent<Text>().text = string.Empty;
                SelectedItemInfos.GemSlots[1].color = new Color(0, 0, 0, 0);
            }

            if (Inv.Inv_Items.Item_Slot_3[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 2)
            {
                Stat = Inv.Inv_Items.Item_Slot_3[csd];
                SelectedItemInfos.GemSlots[2].color = SelectedItemInfos.UnAvailableSlotColor;
                SelectedItemInfos.CrystalSlots[2].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + " : +" + Stat.Substring(2) + "%";
            }
            else if (Inv.Inv_Items.Item_Slot_3[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 2)
            {
                SelectedItemInfos.CrystalSlots[2].text = "EMPTY";
                SelectedItemInfos.GemSlots[2].color = SelectedItemInfos.AvailableSlotColor;
            }
            else
            {
                SelectedItemInfos.CrystalSlots[2].text = string.Empty;
                SelectedItemInfos.GemSlots[2].color = new Color(0, 0, 0, 0);
            }

            if (Inv.Inv_Items.Item_Slot_4[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 3)
            {
                Stat = Inv.Inv_Items.Item_Slot_4[csd];
                SelectedItemInfos.GemSlots[3].color = SelectedItemInfos.UnAvailableSlotColor;
                SelectedItemInfos.CrystalSlots[3].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + " : +" + Stat.Substring(2) + "%";
            }
            else if (Inv.Inv_Items.Item_Slot_4[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 3)
            {
                SelectedItemInfos.CrystalSlots[3].text = "EMPTY";
                SelectedItemInfos.GemSlots[3].color = SelectedItemInfos.AvailableSlotColor;
            }
            else
            {
                SelectedItemInfos.CrystalSlots[3].text = string.Empty;
                SelectedItemInfos.GemSlots[3].color = new Color(0, 0, 0, 0);
            }


           // csd is reused for the equipped item's index in the current category. Offhands match
           // none of these branches and keep -1, so the equipped rarity and gem rows below are not
           // rewritten for them.
           csd = -1;

            // Armour picks the worn head or body item by subcategory, the same split used for the
            // stat comparisons earlier.
            if (SelectedCategory == 0)
            {
                if (SelectedSubCategory == 0)
                {
                    csd = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Head_Item_UID);
                }
                else
                {
                    csd = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_Body_Item_UID);
                }
            }
            else if (SelectedButton.name[SelectedButton.name.Length - 1] == 'L')
            {
                csd = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_L_Weapon_Item_UID);
            }
            else if (SelectedButton.name[SelectedButton.name.Length - 1] == 'R')
            {
                // Unlike the weapon stat branch, only an exact 'R' ending picks the right weapon
                // here. Any other ending, including the offhand slot digits, leaves csd at -1.
                csd = Inv.Inv_Items.Item_Unigue_ID.IndexOf(Inv.chara.Equiped_R_Weapon_Item_UID);
            }

            // IndexOf gives -1 when no equipped UID matches, and then the equipped rows keep their
            // previous text.
            if (csd != -1)
            {

                // The equipped rows follow the same rules as the selected rows above, reading the
                // worn item's columns through csd.
                if (Inv.Inv_Items.Item_Extra_1[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
                {
                    Stat = Inv.Inv_Items.Item_Extra_1[csd];
                    ItemInfosEquiped.RarityStats[0].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3)+"%";
                }
                else
                {
                    ItemInfosEquiped.RarityStats[0].text = string.Empty;
                }

                if (Inv.Inv_Items.Item_Extra_2[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
                {
                    Stat = Inv.Inv_Items.Item_Extra_2[csd];
                    ItemInfosEquiped.RarityStats[1].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
                }
                else
                {
                    ItemInfosEquiped.RarityStats[1].text = string.Empty;
                }

                if (Inv.Inv_Items.Item_Extra_3[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
                {
                    Stat = Inv.Inv_Items.Item_Extra_3[csd];
                    ItemInfosEquiped.RarityStats[2].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
                }
                else
                {
                    ItemInfosEquiped.RarityStats[2].text = string.Empty;
                }

                if (Inv.Inv_Items.Item_Extra_4[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Extra_Stats[csd]) > 0)
                {
                    Stat = Inv.Inv_Items.Item_Extra_4[csd];
                    ItemInfosEquiped.RarityStats[3].text = "<color=grey>" + AttributeChange(Stat.Substring(0, 3)) + "</color>" + " : +" + Stat.Substring(3) + "%";
                }
                else
                {
                    ItemInfosEquiped.RarityStats[3].text = string.Empty;
                }

                // Gem slot colors for the equipped panel come from SelectedItemInfos, so both
                // panels always share one pair of slot colors.
                if (Inv.Inv_Items.Item_Slot_1[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 0)
                {
                    Stat = Inv.Inv_Items.Item_Slot_1[csd];
                    ItemInfosEquiped.GemSlots[0].color = SelectedItemInfos.UnAvailableSlotColor;
                    // The equipped crystal texts use two spaces before the colon, while the
                    // selected panel uses one.
                    ItemInfosEquiped.CrystalSlots[0].text = "<color=grey>" + AttributeChange ( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) )+ "</color>" + "  : +" + Stat.Substring(2) + "%";
                }
                else if (Inv.Inv_Items.Item_Slot_1[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 0)
                {
                    ItemInfosEquiped.GemSlots[0].color = SelectedItemInfos.AvailableSlotColor;
                    ItemInfosEquiped.CrystalSlots[0].text = "EMPTY";
                }
                else
                {
                    ItemInfosEquiped.CrystalSlots[0].text = string.Empty;
                    ItemInfosEquiped.GemSlots[0].color = new Color(0, 0, 0, 0);
                }

                if (Inv.Inv_Items.Item_Slot_2[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 1)
                {
                    Stat = Inv.Inv_Items.Item_Slot_2[csd];
                    ItemInfosEquiped.GemSlots[1].color = SelectedItemInfos.UnAvailableSlotColor;
                    ItemInfosEquiped.CrystalSlots[1].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + "  : +" + Stat.Substring(2) + "%";
                }
                else if (Inv.Inv_Items.Item_Slot_2[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 1)
                {
                    ItemInfosEquiped.CrystalSlots[1].text = "EMPTY";
                    ItemInfosEquiped.GemSlots[1].color = SelectedItemInfos.AvailableSlotColor;
                }
                else
                {
                    ItemInfosEquiped.CrystalSlots[1].GetComponent<Text>().text = string.Empty;
                    ItemInfosEquiped.GemSlots[1].color = new Color(0, 0, 0, 0);
                }

                if (Inv.Inv_Items.Item_Slot_3[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 2)
                {
                    Stat = Inv.Inv_Items.Item_Slot_3[csd];
                    ItemInfosEquiped.GemSlots[2].color = SelectedItemInfos.UnAvailableSlotColor;
                    ItemInfosEquiped.CrystalSlots[2].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + "  : +" + Stat.Substring(2) + "%";
                }
                else if (Inv.Inv_Items.Item_Slot_3[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 2)
                {
                    ItemInfosEquiped.CrystalSlots[2].text = "EMPTY";
                    ItemInfosEquiped.GemSlots[2].color = SelectedItemInfos.AvailableSlotColor;
                }
                else
                {
                    ItemInfosEquiped.CrystalSlots[2].text = string.Empty;
                    ItemInfosEquiped.GemSlots[2].color = new Color(0, 0, 0, 0);
                }


                if (Inv.Inv_Items.Item_Slot_4[csd] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 3)
                {
                    Stat = Inv.Inv_Items.Item_Slot_4[csd];
                    ItemInfosEquiped.GemSlots[3].color = SelectedItemInfos.UnAvailableSlotColor;
                    ItemInfosEquiped.CrystalSlots[3].text = "<color=grey>" + AttributeChange( Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Stat.Substring(0, 1)) ) + "</color>" + "  : +" + Stat.Substring(2) + "%";
                }
                else if (Inv.Inv_Items.Item_Slot_4[csd] == "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[csd]) > 3)
                {
                    ItemInfosEquiped.CrystalSlots[3].text = "EMPTY";
                    ItemInfosEquiped.GemSlots[3].color = SelectedItemInfos.AvailableSlotColor;
                }
                else
                {
                    ItemInfosEquiped.CrystalSlots[3].text = string.Empty;
                    ItemInfosEquiped.GemSlots[3].color = new Color(0, 0, 0, 0);
                }
            }

            // Offhands have no crystal or rarity sections, so those titles are hidden on the
            // selected panel as well.
            if (SelectedCategory == 3)
            {
                // The selected offhand's description is looked up by the first three characters of
                // its own base ID in OffhandsIds. If that fails, the code falls back to the worn
                // slot's UID.
                if (Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())].Substring(0, 3)) != -1)
                {
                    SelectedItemInfos.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = CharacterData.Data.OffhandsDescription[Array.IndexOf(CharacterData.Data.OffhandsIds, Inv.Inv_Items.Item_Base_ID[Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[nI][nS][nII].ToString())].Substring(0, 3))];
                    SelectedItemInfos.transform.FindChild("OTHER").FindChild("CrystalLine").gameObject.SetActive(false);
                    SelectedItemInfos.transform.FindChild("OTHER").FindChild("CrystalTitle").gameObject.SetActive(false);
                    SelectedItemInfos.transform.FindChild("OTHER").FindChild("RarityTitle").gameObject.SetActive(false);
                }
                else
                {
                    int StopIndexOutOfBounds = -1;

                    // The fallback description uses the UID of the equipped offhand in the same
                    // slot, not the selected item.
                    if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "1")
                    {
                        if (Inv.chara.Equiped_Offhand_1_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_1_Item_UID.Substring(0, 3));
                    }
                    else if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "2")
                    {
                        if (Inv.chara.Equiped_Offhand_2_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_2_Item_UID.Substring(0, 3));
                    }
                    else if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "3")
                    {
                        if (Inv.chara.Equiped_Offhand_3_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_3_Item_UID.Substring(0, 3));
                    }
                    else if (SelectedButton.name[SelectedButton.name.Length - 1].ToString() == "4")
                    {
                        if (Inv.chara.Equiped_Offhand_4_Item_UID != "null")
                            StopIndexOutOfBounds = Array.IndexOf(Player.GetComponent<MainCharacterSetupEquipment>().OffHandID, Inv.chara.Equiped_Offhand_4_Item_UID.Substring(0, 3));
                    }

                    // Comparing with ActiveOffhandsDescription.Length means an OffHandID position
                    // past the end of that array clears the text instead of throwing.
                    if (StopIndexOutOfBounds == -1 || StopIndexOutOfBounds > ActiveOffhandsDescription.Length -1)
                         SelectedItemInfos.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                    else
                         SelectedItemInfos.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = ActiveOffhandsDescription[StopIndexOutOfBounds];

                    // The crystal and rarity titles are hidden whether the description came from
                    // OffhandsIds or from the fallback.
                    SelectedItemInfos.transform.FindChild("OTHER").FindChild("CrystalLine").gameObject.SetActive(false);
                    SelectedItemInfos.transform.FindChild("OTHER").FindChild("CrystalTitle").gameObject.SetActive(false);
                    SelectedItemInfos.transform.FindChild("OTHER").FindChild("RarityTitle").gameObject.SetActive(false);
                }
            }
            else
            {
                // Other categories restore the titles and clear the descriptions that offhands hid
                // or filled, because the panels are reused between selections.
                SelectedItemInfos.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                SelectedItemInfos.transform.FindChild("OTHER").FindChild("CrystalLine").gameObject.SetActive(true);
                SelectedItemInfos.transform.FindChild("OTHER").FindChild("CrystalTitle").gameObject.SetActive(true);
                SelectedItemInfos.transform.FindChild("OTHER").FindChild("RarityTitle").gameObject.SetActive(true);

                // The equipped panel's offhand description is cleared as well, because an earlier
                // offhand selection may have written it.
                ItemInfosEquiped.transform.FindChild("OffhandsDesc").GetComponent<Text>().text = string.Empty;
                ItemInfosEquiped.transform.FindChild("OTHER").FindChild("CrystalLine").gameObject.SetActive(true);
                ItemInfosEquiped.transform.FindChild("OTHER").FindChild("CrystalTitle").gameObject.SetActive(true);
                ItemInfosEquiped.transform.FindChild("OTHER").FindChild("RarityTitle").gameObject.SetActive(true);
            }

        }
        else
        {
            // Only the icon is cleared. The other panel contents are left as they were.
            TheSelectedItemIcon = EmptyIcon;
        }
    }
}
