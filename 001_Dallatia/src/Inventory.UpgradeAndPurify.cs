/*
 * Runs the upgrade and purify flows for the selected inventory item. SelectedCategory,
 * SelectedSubCategory and SelectedItem pick a unique id from ItemsUniqueIds, and its position in
 * Inv.Inv_Items.Item_Unigue_ID indexes every parallel Inv_Items list. EnableWeaponUpdate either
 * marks a level-10 item as maxed or fills a current/next-level preview and stores CrystalCost,
 * which UpdateItem then charges before it raises the level. For purifying, PurifySelected totals
 * earnCrystals over PurifyIds (or the single selected item when that list is empty), and
 * AcceptPurify pays it out and sends one socket message per item. FinishedPurify(string) then
 * counts PurifyIds down and reveals the results, waiting first if gem rewards are still pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Opens the upgrade preview for the selected item, or handles a maxed item. The selected id
    /// must be present in Item_Unigue_ID, because the index found here is used unchecked by all
    /// later reads.
    /// </summary>
    public void EnableWeaponUpdate()
    {
        int index = this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem].ToString());
        // Levels are stored as strings, so the cap is an exact text match on "10". Maxed items get
        // no preview; the profiles panel is shown instead.
        if (this.Inv.Inv_Items.Item_Level[index] == "10")
        {
            this.WeaponUpdate.SetActive(false);
            // This is called every time a level-10 item reaches this branch, not only the first
            // time.
            AchievementList.Achievements.UnlockAchievement("CareTaker");
            // Checks each of the five equip profiles that contains the selected item, to see
            // whether enough of its entries are also at level 10.
            for (int j = 0; j < 5; j++)
            {
                if (this.Inv.chara.EquipedProfileUIDs[j].Contains(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem]))
                {
                    int maxedCount = 0;
                    // Skips the first two and last five entries of the profile list. For a list of
                    // 11 entries, k runs over 2, 3, 4 and 5, so four entries are checked.
                    for (int k = 2; k < (this.Inv.chara.EquipedProfileUIDs[j].Count - 5); k++)
                    {
                        int itemIndex = this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.Inv.chara.EquipedProfileUIDs[j][k]);
                        // Ids that are not found in the inventory give -1 and are passed over
                        // rather than counted.
                        if ((itemIndex >= 0) && (this.Inv.Inv_Items.Item_Level[itemIndex] == "10"))
                        {
                            maxedCount++;
                        }
                    }
                    // The test is for exactly four maxed entries, so the achievement needs that
                    // many entries in the checked range.
                    if (maxedCount == 4)
                    {
                        AchievementList.Achievements.UnlockAchievement("Uniform");
                    }
                }
            }
            UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(true);
        }
        else
        {
            this.WeaponUpdate.SetActive(true);
            UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(false);
            // Sets how many of the slot icons S1 to S4 are shown. Only those four children are
            // looked up, so the value is expected to be 0 to 4.
            int totalSlots = int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]);
            // Cost is (level + 1) × rarity factor × 5. Only the first letter of the rarity is
            // read: R gives 2, U gives 3, L gives 4, and anything else gives 1. For example, a
            // Rare item at level 3 costs 4 × 2 × 5 = 40. A Legendary item at level 9 costs 10 × 4
            // × 5 = 200. UpdateItem charges this stored value, so it must be called after this
            // method for the same selection.
            this.CrystalCost = int.Parse(this.Inv.Inv_Items.Item_Level[index]) + 1;
            if (this.Inv.Inv_Items.Item_Rarity[index][0] == 'R')
            {
                this.CrystalCost *= 2;
            }
            else if (this.Inv.Inv_Items.Item_Rarity[index][0] == 'U')
            {
                this.CrystalCost *= 3;
            }
            else if (this.Inv.Inv_Items.Item_Rarity[index][0] == 'L')
            {
                this.CrystalCost *= 4;
            }
            this.CrystalCost *= 5;
            // Shows the cost against the player's current crystal balance.
            GameObject.Find("Item_COST").GetComponent<Text>().text = this.CrystalCost.ToString() + "/" + this.Inv.chara.Crystals.ToString();
            // Both panels get the same icon, rarity colour, slots and extra attributes. Only the
            // level text and the first stat line differ between them.
            GameObject currentPanel = GameObject.Find("Level_Upgrade1");
            GameObject nextPanel = GameObject.Find("Level_Upgrade2");
            // Rarity sets RarityColor from the rarity text, so it has to run before the colour
            // assignments below.
            this.Rarity(this.Inv.Inv_Items.Item_Rarity[this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem].ToString())]);
            currentPanel.transform.FindChild("Image").FindChild("IconItem").GetComponent<Image>().sprite = this.Inv.RetIcon(this.ItemsBaseIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem]);
            currentPanel.transform.FindChild("Rarity1").GetComponent<Image>().color = this.RarityColor;
            currentPanel.transform.FindChild("S1").GetComponent<Image>().color = this.RarityColor;
            currentPanel.transform.FindChild("S2").GetComponent<Image>().color = this.RarityColor;
            currentPanel.transform.FindChild("S3").GetComponent<Image>().color = this.RarityColor;
            currentPanel.transform.FindChild("S4").GetComponent<Image>().color = this.RarityColor;
            nextPanel.transform.FindChild("Image").FindChild("IconItem").GetComponent<Image>().sprite = this.Inv.RetIcon(this.ItemsBaseIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem]);
            nextPanel.transform.FindChild("Rarity1").GetComponent<Image>().color = this.RarityColor;
            nextPanel.transform.FindChild("S1").GetComponent<Image>().color = this.RarityColor;
            nextPanel.transform.FindChild("S2").GetComponent<Image>().color = this.RarityColor;
            nextPanel.transform.FindChild("S3").GetComponent<Image>().color = this.RarityColor;
            nextPanel.transform.FindChild("S4").GetComponent<Image>().color = this.RarityColor;
            // All four slot icons are hidden first, so slots left over from a previously viewed
            // item with more slots don't stay visible.
            for (int i = 0; i < 4; i++)
            {
                currentPanel.transform.FindChild("S" + (i + 1)).gameObject.SetActive(false);
                nextPanel.transform.FindChild("S" + (i + 1)).gameObject.SetActive(false);
            }
            // Re-enables the first totalSlots icons as empty. The filled checks below then switch
            // some of them to SlotOn.
            for (int m = 0; m < totalSlots; m++)
            {
                currentPanel.transform.FindChild("S" + (m + 1)).gameObject.SetActive(true);
                currentPanel.transform.FindChild("S" + (m + 1)).GetComponent<Image>().sprite = this.SlotOff;
                nextPanel.transform.FindChild("S" + (m + 1)).gameObject.SetActive(true);
                nextPanel.transform.FindChild("S" + (m + 1)).GetComponent<Image>().sprite = this.SlotOff;
            }
            // Any value other than "--" counts as a filled slot. The check does not look at
            // totalSlots, so a filled slot beyond that count gets the SlotOn sprite but stays
            // hidden.
            if (this.Inv.Inv_Items.Item_Slot_1[index] != "--")
            {
                currentPanel.transform.FindChild("S1").GetComponent<Image>().sprite = this.SlotOn;
                nextPanel.transform.FindChild("S1").GetComponent<Image>().sprite = this.SlotOn;
            }
            if (this.Inv.Inv_Items.Item_Slot_2[index] != "--")
            {
                currentPanel.transform.FindChild("S2").GetComponent<Image>().sprite = this.SlotOn;
                nextPanel.transform.FindChild("S2").GetComponent<Image>().sprite = this.SlotOn;
            }
            if (this.Inv.Inv_Items.Item_Slot_3[index] != "--")
            {
                currentPanel.transform.FindChild("S3").GetComponent<Image>().sprite = this.SlotOn;
                nextPanel.transform.FindChild("S3").GetComponent<Image>().sprite = this.SlotOn;
            }
            if (this.Inv.Inv_Items.Item_Slot_4[index] != "--")
            {
                currentPanel.transform.FindChild("S4").GetComponent<Image>().sprite = this.SlotOn;
                nextPanel.transform.FindChild("S4").GetComponent<Image>().sprite = this.SlotOn;
            }
            currentPanel.transform.FindChild("Level").GetComponent<Text>().text = "LEVEL " + this.Inv.Inv_Items.Item_Level[index];
            // The next-level label is the stored level plus one, parsed as an integer.
            nextPanel.transform.FindChild("Level").GetComponent<Text>().text = "LEVEL " + (int.Parse(this.Inv.Inv_Items.Item_Level[index]) + 1);
            // All six stat lines on both panels are cleared first, so lines this category doesn't
            // fill don't keep text from an earlier item.
            currentPanel.transform.FindChild("Stat1").GetComponent<Text>().text = string.Empty;
            nextPanel.transform.FindChild("Stat1").GetComponent<Text>().text = string.Empty;
            currentPanel.transform.FindChild("Stat2").GetComponent<Text>().text = string.Empty;
            nextPanel.transform.FindChild("Stat2").GetComponent<Text>().text = string.Empty;
            currentPanel.transform.FindChild("Stat3").GetComponent<Text>().text = string.Empty;
            nextPanel.transform.FindChild("Stat3").GetComponent<Text>().text = string.Empty;
            currentPanel.transform.FindChild("Stat4").GetComponent<Text>().text = string.Empty;
            nextPanel.transform.FindChild("Stat4").GetComponent<Text>().text = string.Empty;
            currentPanel.transform.FindChild("Stat5").GetComponent<Text>().text = string.Empty;
            nextPanel.transform.FindChild("Stat5").GetComponent<Text>().text = string.Empty;
            currentPanel.transform.FindChild("Stat6").GetComponent<Text>().text = string.Empty;
            nextPanel.transform.FindChild("Stat6").GetComponent<Text>().text = string.Empty;
            // Armour preview. The value is round(base) + round(base × (PlayerDefenceMod/100 +
            // PlayerSkillsMods[5])). For example, base 40 with DefenceMod 10 and skill 0.05 gives
            // 40 + round(6) = 46.
            if (this.SelectedCategory == 0)
            {
                float defense = Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index])) + Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) * ((this.Inv.chara.PlayerDefenceMod / 100f) + this.Inv.chara.PlayerSkillsMods[5]));
                currentPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Base Defense : " + defense.ToString();
                // The next level adds 5% with a floor of 1. For example, 46 becomes round(46 +
                // 2.3) = 48, while 12 would gain only 0.6, which is raised to 1, giving 13.
                float defenseGain = defense * 0.05f;
                if (defenseGain < 1f)
                {
                    defenseGain = 1f;
                }
                nextPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Base Defense : " + Mathf.Round(defense + defenseGain).ToString();
                // Each extra attribute is a three-character code followed by its value. Entries of
                // three characters or fewer are treated as empty. The code is turned into a label
                // by AttributeChange and shown the same on both panels. Armour uses Stat2 to Stat5
                // for these.
                if (this.Inv.Inv_Items.Item_Extra_1[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat2").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_1[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_1[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat2").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_1[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_1[index].Substring(3) + "%";
                }
                if (this.Inv.Inv_Items.Item_Extra_2[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat3").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_2[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_2[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat3").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_2[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_2[index].Substring(3) + "%";
                }
                if (this.Inv.Inv_Items.Item_Extra_3[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat4").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_3[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_3[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat4").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_3[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_3[index].Substring(3) + "%";
                }
                if (this.Inv.Inv_Items.Item_Extra_4[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat5").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_4[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_4[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat5").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_4[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_4[index].Substring(3) + "%";
                }
            }
            // Weapon preview. The heal option for the first three characters of the base id picks
            // one of three formulas for the first stat line.
            if (this.SelectedCategory == 1)
            {
                // Every branch below overwrites this value, so the zero is only a starting value.
                float num10 = 0f;
                if (this.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(this.Inv.Inv_Items.Item_Base_ID[index].Substring(0, 3)) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    // Boost is round(base / 2000 × 100) + round(that × PlayerSkillsMods[3]). For
                    // example, base 600 with skill 0.1 gives 30 + 3 = 33, and the next level shows
                    // round(33 + 1.65) = 35.
                    num10 = Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) / 2000f * 100f) + Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) / 2000f * 100f * this.Inv.chara.PlayerSkillsMods[3]);
                    currentPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Boost : " + num10.ToString();
                    float num11 = num10 * 0.05f;
                    if (num11 < 1f)
                    {
                        num11 = 1f;
                    }
                    nextPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Boost : " + Mathf.Round(num10 + num11).ToString();
                }
                else if (this.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(this.Inv.Inv_Items.Item_Base_ID[index].Substring(0, 3)) == MainCharacterSetupEquipment.HealOptions.None)
                {
                    // Same form as the armour value, but using PlayerAttackMod and
                    // PlayerSkillsMods[1].
                    num10 = Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index])) + Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) * ((this.Inv.chara.PlayerAttackMod / 100f) + this.Inv.chara.PlayerSkillsMods[1]));
                    currentPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Damage : " + num10.ToString();
                    float num12 = num10 * 0.05f;
                    if (num12 < 1f)
                    {
                        num12 = 1f;
                    }
                    nextPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Damage : " + Mathf.Round(num10 + num12).ToString();
                }
                else
                {
                    // Restore adds only the PlayerSkillsMods[3] share, with no percentage
                    // modifier. It uses the same skill entry as the Boost branch.
                    num10 = Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index])) + Mathf.RoundToInt(float.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) * this.Inv.chara.PlayerSkillsMods[3]);
                    currentPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Restore : " + num10.ToString();
                    float num13 = num10 * 0.05f;
                    if (num13 < 1f)
                    {
                        num13 = 1f;
                    }
                    nextPanel.transform.FindChild("Stat1").GetComponent<Text>().text = "Restore : " + Mathf.Round(num10 + num13).ToString();
                }
                // Fire rate is shown as stored text and is the same on both panels. Because it
                // takes Stat2, the extra attributes shift down to Stat3 to Stat6 in this category.
                string str = this.Inv.Inv_Items.Item_Base_Rate[index];
                currentPanel.transform.FindChild("Stat2").GetComponent<Text>().text = "Fire Rate : " + str;
                nextPanel.transform.FindChild("Stat2").GetComponent<Text>().text = "Fire Rate : " + str;
                if (this.Inv.Inv_Items.Item_Extra_1[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat3").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_1[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_1[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat3").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_1[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_1[index].Substring(3) + "%";
                }
                if (this.Inv.Inv_Items.Item_Extra_2[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat4").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_2[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_2[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat4").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_2[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_2[index].Substring(3) + "%";
                }
                if (this.Inv.Inv_Items.Item_Extra_3[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat5").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_3[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_3[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat5").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_3[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_3[index].Substring(3) + "%";
                }
                if (this.Inv.Inv_Items.Item_Extra_4[index].Length > 3)
                {
                    currentPanel.transform.FindChild("Stat6").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_4[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_4[index].Substring(3) + "%";
                    nextPanel.transform.FindChild("Stat6").GetComponent<Text>().text = this.AttributeChange(this.Inv.Inv_Items.Item_Extra_4[index].Substring(0, 3)) + " : + " + this.Inv.Inv_Items.Item_Extra_4[index].Substring(3) + "%";
                }
            }
        }
    }

    /// <summary>
    /// Upgrades the selected item by one level. CrystalsRemove is evaluated first, and then the
    /// level must be below 10. If either check fails, the upgrade window is closed instead.
    /// </summary>
    public void UpdateItem()
    {
        int index = this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem].ToString());
        if (this.Inv.CrystalsRemove(this.CrystalCost, string.Empty) && (int.Parse(this.Inv.Inv_Items.Item_Level[index]) < 10))
        {
            // Relabels and disables the upgrade button. Nothing in this method turns it back on.
            this.WeaponUpdateButton.transform.FindChild("Text").GetComponent<Text>().text = "UPGRADING";
            this.WeaponUpdateButton.GetComponent<Button>().interactable = false;
            // For head (subcategory 0) or body (subcategory 1) armour that is currently equipped,
            // AddBase receives "DEF" plus 10% of the base primary value, truncated. For example,
            // base 45 gives "DEF4". Item_Base_Primary must parse as an integer here.
            if (this.SelectedCategory == 0)
            {
                if (this.SelectedSubCategory == 0)
                {
                    if (this.Inv.Inv_Items.Item_Unigue_ID[index] == this.Inv.chara.Equiped_Head_Item_UID)
                    {
                        this.Inv.AddBase("DEF" + ((int) ((int.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) * 10f) / 100f)));
                    }
                }
                else if ((this.SelectedSubCategory == 1) && (this.Inv.Inv_Items.Item_Unigue_ID[index] == this.Inv.chara.Equiped_Body_Item_UID))
                {
                    this.Inv.AddBase("DEF" + ((int) ((int.Parse(this.Inv.Inv_Items.Item_Base_Primary[index]) * 10f) / 100f)));
                }
            }
            // Sends the new level to DataSend, computed from the level currently held in the list.
            // The stats, crystal label and item list are then refreshed in that order.
            this.DataSend.EditItem(this.Inv.Inv_Items.Item_Unigue_ID[index], "item_level", (int.Parse(this.Inv.Inv_Items.Item_Level[index]) + 1).ToString());
            this.SetStats(this.SelectedItem.ToString());
            GameObject.Find("PlayerCrystals").transform.FindChild("Text").GetComponent<Text>().text = this.Inv.chara.Crystals.ToString();
            this.Inv_Items_Setup(this.SelectedCategory, this.SelectedSubCategory, this.SelectedButton.name, false);
        }
        else
        {
            this.CloseWeaponUpdate();
        }
    }

    /// <summary>
    /// Hides the upgrade window, shows the profiles panel, reloads character stats and reactivates
    /// the player object.
    /// </summary>
    public void CloseWeaponUpdate()
    {
        this.WeaponUpdate.SetActive(false);
        UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(true);
        CharacterData.Data.ReloadStats();
        this.Player.SetActive(true);
    }

    /// <summary>
    /// Keeps PurifyIds free of duplicates, so each item is counted once in the reward and sends one
    /// message in AcceptPurify.
    /// </summary>
    public void AddPurifyId(string id)
    {
        if (!this.PurifyIds.Contains(id))
        {
            this.PurifyIds.Add(id);
        }
    }

    /// <summary>
    /// Because AddPurifyId never adds duplicates, one removal clears the id completely.
    /// </summary>
    public void RemovePurifyId(string id)
    {
        if (this.PurifyIds.Contains(id))
        {
            this.PurifyIds.Remove(id);
        }
    }

    /// <summary>
    /// Replaces the list with a new empty one, dropping every queued id.
    /// </summary>
    private void RefreshPurifiesIds()
    {
        this.PurifyIds = new List<string>();
    }

    /// <summary>
    /// Works out the purify reward and opens the confirmation window. Crystals are only paid out
    /// later, in AcceptPurify.
    /// </summary>
    public void PurifySelected()
    {
        UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(false);
        // In batch mode the current selection joins the queued ids. When no ids are queued,
        // PurifyIds stays empty, and the single-item path here and in AcceptPurify is used.
        if (this.PurifyIds.Count >= 1)
        {
            this.AddPurifyId(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem]);
        }
        int index = 0;
        // Reset so that opening the window again doesn't add to an earlier total.
        this.earnCrystals = 0;
        if (this.PurifyIds.Count < 1)
        {
            index = this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem]);
            // The base reward by rarity is Common 5, Rare 7, Unique 10 and Legendary 15. Any
            // other text gives 0. The match is exact and case-sensitive.
            if (this.Inv.Inv_Items.Item_Rarity[index] == "Common")
            {
                this.earnCrystals = 5;
            }
            else if (this.Inv.Inv_Items.Item_Rarity[index] == "Rare")
            {
                this.earnCrystals = 7;
            }
            else if (this.Inv.Inv_Items.Item_Rarity[index] == "Unique")
            {
                this.earnCrystals = 10;
            }
            else if (this.Inv.Inv_Items.Item_Rarity[index] == "Legendary")
            {
                this.earnCrystals = 15;
            }
            // Each filled slot adds 2, but only when it lies within Item_Total_Slots; slot n
            // counts only if the total is above n − 1.
            if ((this.Inv.Inv_Items.Item_Slot_1[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 0))
            {
                this.earnCrystals += 2;
            }
            if ((this.Inv.Inv_Items.Item_Slot_2[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 1))
            {
                this.earnCrystals += 2;
            }
            if ((this.Inv.Inv_Items.Item_Slot_3[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 2))
            {
                this.earnCrystals += 2;
            }
            if ((this.Inv.Inv_Items.Item_Slot_4[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 3))
            {
                this.earnCrystals += 2;
            }
            // Integer division gives 2 crystals per full 4 levels. Example: a Rare item (7) with
            // two counted slots (+4), level 9 (+4) and pick-up level 13 (+6) earns 21.
            this.earnCrystals += int.Parse(this.Inv.Inv_Items.Item_Level[index]) / 4 * 2;
            this.earnCrystals += int.Parse(this.Inv.Inv_Items.Item_Picked_Up_Lvl[index]) / 4 * 2;
        }
        else
        {
            // Batch mode adds the same per-item formula for every queued id. Each id must exist in
            // Item_Unigue_ID.
            for (int i = 0; i < this.PurifyIds.Count; i++)
            {
                index = this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.PurifyIds[i]);
                if (Inv.Inv_Items.Item_Rarity[index] == "Common")
                {
                    this.earnCrystals += 5;
                }
                else if (Inv.Inv_Items.Item_Rarity[index] == "Rare")
                {
                    this.earnCrystals += 7;
                }
                else if (Inv.Inv_Items.Item_Rarity[index] == "Unique")
                {
                    this.earnCrystals += 10;
                }
                else if (Inv.Inv_Items.Item_Rarity[index] == "Legendary")
                {
                    this.earnCrystals += 15;
                }
                if ((this.Inv.Inv_Items.Item_Slot_1[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 0))
                {
                    this.earnCrystals += 2;
                }
                if ((this.Inv.Inv_Items.Item_Slot_2[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 1))
                {
                    this.earnCrystals += 2;
                }
                if ((this.Inv.Inv_Items.Item_Slot_3[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 2))
                {
                    this.earnCrystals += 2;
                }
                if ((this.Inv.Inv_Items.Item_Slot_4[index] != "--") && (int.Parse(this.Inv.Inv_Items.Item_Total_Slots[index]) > 3))
                {
                    this.earnCrystals += 2;
                }
                this.earnCrystals += int.Parse(this.Inv.Inv_Items.Item_Level[index]) / 4 * 2;
                this.earnCrystals += int.Parse(this.Inv.Inv_Items.Item_Picked_Up_Lvl[index]) / 4 * 2;
            }
        }
        // Creates one result button per call, adds it to the socket manager's
        // RewardPurifiesButtons, and places it under purifiesParent using local coordinates.
        GameObject item = UnityEngine.Object.Instantiate(Resources.Load("INV_Button_Cratf_Result")) as GameObject;
        SocketManagerV2.ZENRELORSockets.RewardPurifiesButtons.Add(item);
        item.transform.SetParent(this.PurifyResults.purifiesParent, false);
        item.GetComponent<CraftResultButton>().isPurifiy = true;
        // Joining the parent's ToggleGroup lets only one result be selected at a time.
        item.GetComponent<Toggle>().group = item.transform.parent.GetComponent<ToggleGroup>();
        item.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = CharacterData.Data.MaterialIcons[0];
        item.transform.FindChild("Name").GetComponent<Text>().text = "Pure Crystal x " + this.earnCrystals;
        item.GetComponent<CraftResultButton>().Icon = CharacterData.Data.MaterialIcons[0];
        item.GetComponent<CraftResultButton>().CraftName = "Pure Crystal";
        item.GetComponent<CraftResultButton>().CraftPrimary = string.Empty;
        item.GetComponent<CraftResultButton>().CraftSecondary = "x " + this.earnCrystals;
        // The summary panel shows the same total as the button.
        this.PurifyResults.Icon.sprite = CharacterData.Data.MaterialIcons[0];
        this.PurifyResults.Name.text = "Pure Crystal";
        this.PurifyResults.Stat.text = string.Empty;
        this.PurifyResults.value.text = "x " + this.earnCrystals;
        this.PurifyWindow.SetActive(true);
    }

    /// <summary>
    /// Pays out the earnCrystals computed by PurifySelected, so it must run after that method. The
    /// close and purify buttons are hidden and the loading text is shown while purifies are in
    /// progress.
    /// </summary>
    private void AcceptPurify()
    {
        int index = this.Inv.Inv_Items.Item_Unigue_ID.IndexOf(this.ItemsUniqueIds[this.SelectedCategory][this.SelectedSubCategory][this.SelectedItem]);
        this.ClosePurifyWindow.interactable = false;
        this.ClosePurifyWindow.enabled = false;
        this.ClosePurifyWindow.gameObject.SetActive(false);
        this.PurifyButton.gameObject.SetActive(false);
        this.LoadingPurifyText.gameObject.SetActive(true);
        this.Inv.CrystalsAdd(this.earnCrystals, string.Empty);
        // Single-item mode records one purify and sends one message. Batch mode sends one message
        // per queued id and raises the stat by the queue length.
        if (this.PurifyIds.Count < 1)
        {
            GameStats.AllTheStats.IncreaseStat("Purifies", 1);
            SocketManagerV2.ZENRELORSockets.SendMessage("PurifySecondReward");
            this.LoadingPurifyText.text = "PURIFIES LEFT : 1";
        }
        else
        {
            for (int i = 0; i < this.PurifyIds.Count; i++)
            {
                SocketManagerV2.ZENRELORSockets.SendMessage("PurifySecondReward");
            }
            GameStats.AllTheStats.IncreaseStat("Purifies", this.PurifyIds.Count);
            this.LoadingPurifyText.text = "PURIFIES LEFT : " + this.PurifyIds.Count;
        }
        // DeleteSelectItem runs by name after half a second, so the method name must match
        // exactly.
        base.Invoke("DeleteSelectItem", 0.5f);
        this.SelectedItemInfos.gameObject.SetActive(false);
        this.ItemInfosEquiped.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the purify window controls and sends "ReadPurifies". PurifyResults is switched on and
    /// then off within the same call, so it ends hidden.
    /// </summary>
    public void FinishedPurify()
    {
        this.ClosePurifyWindow.interactable = true;
        this.ClosePurifyWindow.enabled = true;
        this.ClosePurifyWindow.gameObject.SetActive(true);
        this.PurifyButton.gameObject.SetActive(true);
        this.LoadingPurifyText.gameObject.SetActive(false);
        this.LoadingPurifyText.text = "LOADING";
        this.PurifyWindow.SetActive(false);
        this.PurifyResults.gameObject.SetActive(true);
        UI_NEW_CONTROLLER.MyUI.Profiles.SetActive(true);
        this.Player.SetActive(true);
        this.PurifyResults.gameObject.SetActive(false);
        SocketManagerV2.ZENRELORSockets.SendMessage("ReadPurifies");
    }

    /// <summary>
    /// Removes one finished id and updates the remaining count. In single-item mode PurifyIds is
    /// already empty, so the first call goes straight to the completion branch.
    /// </summary>
    public void FinishedPurify(string PurifyId)
    {
        if (this.PurifyIds.Contains(PurifyId))
        {
            this.PurifyIds.Remove(PurifyId);
        }
        this.LoadingPurifyText.text = "PURIFIES LEFT : " + this.PurifyIds.Count;
        // Once every id is done, the window controls come back. If gem reward names are still
        // pending, results are held back and WaitingForGems is polled every 0.1 seconds.
        if (this.PurifyIds.Count == 0)
        {
            this.ClosePurifyWindow.interactable = true;
            this.ClosePurifyWindow.enabled = true;
            this.ClosePurifyWindow.gameObject.SetActive(true);
            this.PurifyButton.gameObject.SetActive(true);
            this.LoadingPurifyText.gameObject.SetActive(false);
            this.PurifyWindow.SetActive(false);
            if (SocketManagerV2.ZENRELORSockets.GemsRewardsName.Count > 0)
            {
                base.InvokeRepeating("WaitingForGems", 0.1f, 0.1f);
            }
            else
            {
                this.PurifyResults.gameObject.SetActive(true);
                this.LoadingPurifyText.text = "LOADING";
            }
        }
    }

    /// <summary>
    /// Does nothing until GemsRewardsName is empty. It then shows the results, stops its own
    /// repeating invoke and resets the loading text.
    /// </summary>
    private void WaitingForGems()
    {
        if (SocketManagerV2.ZENRELORSockets.GemsRewardsName.Count == 0)
        {
            this.PurifyResults.gameObject.SetActive(true);
            base.CancelInvoke("WaitingForGems");
            this.LoadingPurifyText.text = "LOADING";
        }
    }
}
