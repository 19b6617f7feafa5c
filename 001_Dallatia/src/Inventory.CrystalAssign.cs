/*
 * Opens the crystal-assign window for the item currently selected in the inventory, unless that
 * item has no free crystal slot. Its selection indices find the item's row in the parallel string
 * lists of Inv.Inv_Items, and every value shown is read from that one row. The method copies the
 * selection into the SelectedAssignCrystal fields, fills the upgrade panel's level, icon, rarity
 * colour and slot markers, and writes the item's stat lines into Crystaltats.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public partial class Inventory : MonoBehaviour
{
    #region FUNCTIONS
    public void EnableCrystalAssign()
    {
        CryStalAssign.transform.FindChild("Window").FindChild("Item_NAME (5)").GetComponent<Text>().text = string.Empty;
        CryStalAssign.transform.FindChild("Window").FindChild("Item_NAME (4)").GetComponent<Text>().text = string.Empty;
        // CrystalName is cleared here, before the counter text is built below, so the counter
        // starts from an empty name.
        CrystalName = string.Empty;
        // Row lookup for the selected item. Its unique id must be present in Item_Unigue_ID,
        // because a missing id gives -1 and every later list access with it throws.
        int Index = Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem].ToString());
        // The early returns leave the window closed when there is nothing to fill. That happens
        // with zero slots, or when every slot up to the total is set to something other than "--".
        // For example, with 2 total slots, Slot_1 "x" and Slot_2 "--", the method goes on.
        if (int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) == 0) return;
        if (int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) == 1 && Inv.Inv_Items.Item_Slot_1[Index] != "--") return;
        if (int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) == 2 && Inv.Inv_Items.Item_Slot_1[Index] != "--" && Inv.Inv_Items.Item_Slot_2[Index] != "--") return;
        if (int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) == 3 && Inv.Inv_Items.Item_Slot_1[Index] != "--" && Inv.Inv_Items.Item_Slot_2[Index] != "--" && Inv.Inv_Items.Item_Slot_3[Index] != "--") return;
        if (int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) == 4 && Inv.Inv_Items.Item_Slot_1[Index] != "--" && Inv.Inv_Items.Item_Slot_2[Index] != "--" && Inv.Inv_Items.Item_Slot_3[Index] != "--" && Inv.Inv_Items.Item_Slot_4[Index] != "--") return;
        CryStalAssign.SetActive(true);
        UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(false);
        // These copies keep the item being assigned to while the inventory selection changes
        // later.
        SelectedAssignCrystalCategory = SelectedCategory;
        SelectedAssignCrystalSubCategory = SelectedSubCategory;
        SelectedAssignCrystalItem = SelectedItem;
        // The counter reads as used over Crystals, so with no crystal name it shows "0/12" when
        // Crystals is 12.
        if (CrystalName == string.Empty || !GameObject.Find(CrystalName)) GameObject.Find("CrystalCounter").GetComponent<Text>().text = "0/" + Crystals.ToString();
        else GameObject.Find("CrystalCounter").GetComponent<Text>().text = CrystalName.Substring(1) + "/" + Crystals.ToString();
        ButtonUpgradeWin.transform.FindChild("Item_BEFORE").GetComponent<Text>().text = "LEVEL " + Inv.Inv_Items.Item_Level[Index];
        ButtonUpgradeWin.transform.FindChild("Image").FindChild("IconItem").GetComponent<Image>().sprite = Inv.RetIcon(ItemsBaseIds[SelectedCategory][SelectedSubCategory][SelectedItem]);
        // RarityColor is read right after Rarity is called with this item's rarity, and the frame
        // and all four slot images take it.
        Rarity(Inv.Inv_Items.Item_Rarity[Index]);
        ButtonUpgradeWin.transform.FindChild("Rarity1").GetComponent<Image>().color = RarityColor;
        ButtonUpgradeWin.transform.FindChild("S1").GetComponent<Image>().color = RarityColor;
        ButtonUpgradeWin.transform.FindChild("S2").GetComponent<Image>().color = RarityColor;
        ButtonUpgradeWin.transform.FindChild("S3").GetComponent<Image>().color = RarityColor;
        ButtonUpgradeWin.transform.FindChild("S4").GetComponent<Image>().color = RarityColor;
        int ST = int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]);
        // All four markers are hidden first so markers from a previously shown item do not remain.
        // Then only the first ST markers are shown. With ST = 2, S1 and S2 are visible and S3 and
        // S4 stay hidden.
        for (int x = 0; x < 4; x++) ButtonUpgradeWin.transform.FindChild("S" + (x + 1)).gameObject.SetActive(false);
        for (int x = 0; x < ST; x++)
        {
            ButtonUpgradeWin.transform.FindChild("S" + (x + 1)).gameObject.SetActive(true);
            ButtonUpgradeWin.transform.FindChild("S" + (x + 1)).GetComponent<Image>().sprite = SlotOff;
        }
        // Filled slots, meaning any value other than "--", switch from SlotOff to SlotOn.
        if (Inv.Inv_Items.Item_Slot_1[Index] != "--") ButtonUpgradeWin.transform.FindChild("S1").GetComponent<Image>().sprite = SlotOn;
        if (Inv.Inv_Items.Item_Slot_2[Index] != "--") ButtonUpgradeWin.transform.FindChild("S2").GetComponent<Image>().sprite = SlotOn;
        if (Inv.Inv_Items.Item_Slot_3[Index] != "--") ButtonUpgradeWin.transform.FindChild("S3").GetComponent<Image>().sprite = SlotOn;
        if (Inv.Inv_Items.Item_Slot_4[Index] != "--") ButtonUpgradeWin.transform.FindChild("S4").GetComponent<Image>().sprite = SlotOn;
        // CrystalLastExtraId is the index of the next free stat line, and all lines are reset to
        // white before being refilled.
        for (int x = 0; x < Crystaltats.Length; x++) Crystaltats[x].color = Color.white;
        CrystalLastExtraId = 0;
        if (SelectedCategory == 0)
        {
            Crystaltats[0].text = "Base Defense : " + Inv.Inv_Items.Item_Base_Primary[Index];
            CrystalLastExtraId = 1;
        }
        if (SelectedCategory == 1)
        {
            Crystaltats[0].text = "Base Power : " + Inv.Inv_Items.Item_Base_Primary[Index];
            CrystalLastExtraId = 1;
        }
        if (SelectedCategory == 3)
        {
            // The cooldown text is the base id with its first four characters removed.
            Crystaltats[0].text = "Cooldown: " + Inv.Inv_Items.Item_Base_ID[Index].Substring(4);
            CrystalLastExtraId = 1;
        }
        // An extra counts only when it is longer than three characters. The first three characters
        // are the code given to AttributeChange, and the rest is the percentage. For example,
        // "XYZ15" becomes the attribute name followed by " : +  15%".
        if (Inv.Inv_Items.Item_Extra_1[Index].Length > 3)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.Inv_Items.Item_Extra_1[Index].Substring(0, 3)) + " : +  " + Inv.Inv_Items.Item_Extra_1[Index].Substring(3) + "%";
            CrystalLastExtraId++;
        }
        if (Inv.Inv_Items.Item_Extra_2[Index].Length > 3)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.Inv_Items.Item_Extra_2[Index].Substring(0, 3)) + " : +  " + Inv.Inv_Items.Item_Extra_2[Index].Substring(3) + "%";
            CrystalLastExtraId++;
        }
        if (Inv.Inv_Items.Item_Extra_3[Index].Length > 3)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.Inv_Items.Item_Extra_3[Index].Substring(0, 3)) + " : +  " + Inv.Inv_Items.Item_Extra_3[Index].Substring(3) + "%";
            CrystalLastExtraId++;
        }
        if (Inv.Inv_Items.Item_Extra_4[Index].Length > 3)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.Inv_Items.Item_Extra_4[Index].Substring(0, 3)) + " : +  " + Inv.Inv_Items.Item_Extra_4[Index].Substring(3) + "%";
            CrystalLastExtraId++;
        }
        // A crystal line is written only for a slot inside the item's total. The slot's first
        // character is mapped through CrystalsStats.RetStat, and the character at index 1 is
        // skipped before the percentage. These lines are coloured green to set them apart from the
        // item's own stats.
        if (Inv.Inv_Items.Item_Slot_1[Index] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) > 0)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Slot_1[Index].Substring(0, 1))) + " : + " + Inv.Inv_Items.Item_Slot_1[Index].Substring(2) + "%";
            Crystaltats[CrystalLastExtraId].color = Color.green;
            CrystalLastExtraId++;
        }
        if (Inv.Inv_Items.Item_Slot_2[Index] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) > 1)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Slot_2[Index].Substring(0, 1))) + " : + " + Inv.Inv_Items.Item_Slot_2[Index].Substring(2) + "%";
            Crystaltats[CrystalLastExtraId].color = Color.green;
            CrystalLastExtraId++;
        }
        if (Inv.Inv_Items.Item_Slot_3[Index] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) > 2)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Slot_3[Index].Substring(0, 1))) + " : + " + Inv.Inv_Items.Item_Slot_3[Index].Substring(2) + "%";
            Crystaltats[CrystalLastExtraId].color = Color.green;
            CrystalLastExtraId++;
        }
        if (Inv.Inv_Items.Item_Slot_4[Index] != "--" && int.Parse(Inv.Inv_Items.Item_Total_Slots[Index]) > 3)
        {
            Crystaltats[CrystalLastExtraId].text = AttributeChange(Inv.gameObject.GetComponent<CrystalsStats>().RetStat(Inv.Inv_Items.Item_Slot_4[Index].Substring(0, 1))) + " : + " + Inv.Inv_Items.Item_Slot_4[Index].Substring(2) + "%";
            Crystaltats[CrystalLastExtraId].color = Color.green;
            CrystalLastExtraId++;
        }
        // Lines left over from a previous item are blanked. Up to nine lines can be written (one
        // base, four extras, four slots), so Crystaltats needs that many entries.
        for (int x = CrystalLastExtraId; x < Crystaltats.Length; x++)
        {
            Crystaltats[x].text = string.Empty;
        }
    }
    #endregion
}
