/*
 * Fills and shows a shared tooltip panel when the pointer, or a controller-driven call, enters a
 * HUD element, and hides it on exit. The component decides which sprite to copy: an EnergyBar's
 * bar sprite wins over a plain Image's sprite. HoverType then picks the text: fixed Dash text, the
 * special ability tied to the equipped body item, or one of four equipped offhand items. The
 * offhand text is built from parallel lists in CharacterData.Data and from a BuffSkills component
 * on the local player object. The enter methods only write to the assigned UI fields and read
 * global game data, so all the referenced objects must exist before the first hover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Handles uGUI pointer enter/exit through the EventSystem interfaces and offers parameterless XBox
/// entry points that do the same work without PointerEventData. Both enter paths rebuild every
/// visible field on each hover rather than caching, so the panel always reflects what is equipped
/// at that moment.
/// </summary>
public class HoverInfo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler{

    /// <summary>
    /// Root object of the tooltip panel. Start and both exit methods deactivate it, and the enter
    /// methods activate it only on branches that found something to show.
    /// </summary>
    public GameObject DescHolder;
    /// <summary>
    /// Title line of the tooltip, filled with "Dash", a special ability name, an inventory item
    /// name, or "Nothing equiped".
    /// </summary>
    public Text HeaderT;
    /// <summary>
    /// Main body text, taken from a description list in CharacterData.Data or from a fixed string.
    /// It is cleared when an offhand slot is empty.
    /// </summary>
    public Text Description;
    /// <summary>
    /// Buff line. It is written only when an offhand item is resolved against a player object, and
    /// it is blanked at the start of every enter call.
    /// </summary>
    public Text Description2;
    /// <summary>
    /// Cooldown line, with the same lifetime as Description2: blanked on every enter and filled
    /// only alongside the buff line.
    /// </summary>
    public Text Description3;
    /// <summary>
    /// Receives a copy of the hovered element's sprite, so the tooltip shows the same icon as the
    /// element under the pointer.
    /// </summary>
    public Image Desc_Image;
    /// <summary>
    /// Selects which branch of the enter methods runs. The four ActiveSkill values map one-to-one
    /// to the Equiped_Offhand_1..4 fields of the character data.
    /// </summary>
    public enum HoverTypes {ActiveSkill1,ActiveSkill2,ActiveSkill3,ActiveSkill4,Dash,SpecialAbility};
    /// <summary>
    /// Set per instance in the Inspector. One HoverInfo on each HUD slot tells the shared panel
    /// which kind of entry it represents.
    /// </summary>
    public HoverTypes HoverType;


	// Use this for initialization
	public void Start () {
        // Hides the panel once at startup so it only appears after the first enter call. Without
        // this, an enabled panel would show stale design-time text.
        DescHolder.SetActive(false);
	}

    /// <summary>
    /// Same logic as OnPointerEnter, but takes no event data, so code outside the EventSystem can
    /// trigger the tooltip for the currently selected element.
    /// </summary>
    public void XBoxPointerEnter()
    {
        // The two extra lines are cleared first because the Dash, SpecialAbility, empty-slot and
        // no-player branches never write them; otherwise buff text from a previously hovered slot
        // would remain visible.
        Description2.text = string.Empty;
        Description3.text = string.Empty;
        // EnergyBar is tested before Image, so an object carrying both uses the energy-bar path,
        // including its valueMax check. An object with neither only gets the two lines cleared
        // above.
        if (GetComponent<EnergyBar>() != null)
        {
            // The icon comes from the FilledRendererUGUI on this same object, so this path assumes
            // the EnergyBar is paired with that renderer.
            Desc_Image.sprite = GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBar;
            // A maximum of 0 is treated as an empty slot for every HoverType. The header changes,
            // but DescHolder.SetActive is not called, so the panel keeps whatever visibility it
            // already had.
            if (GetComponent<EnergyBar>().valueMax == 0)
            {
                Description.text = string.Empty;
                HeaderT.text = "Nothing equiped";
            }
            else
            {
                // Dash needs no character data; it writes fixed text and shows the panel.
                if (HoverType == HoverTypes.Dash)
                {
                    HeaderT.text = "Dash";
                    Description.text = "Slide towards the direction you are moving";
                    DescHolder.SetActive(true);
                }
                else if (HoverType == HoverTypes.SpecialAbility)
                {
                    // Takes the first three characters of the equipped body item ID (for example
                    // "105abc" gives "105") and finds that code in SpecialAbilitiesIds. The
                    // resulting index then reads SpecialAbilitiesNames and SpecialAbilitiesDesc,
                    // so those three lists must stay in the same order and length.
                    int index = CharacterData.Data.SpecialAbilitiesIds.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0, 3));
                    HeaderT.text = CharacterData.Data.SpecialAbilitiesNames[index];
                    Description.text = CharacterData.Data.SpecialAbilitiesDesc[index];
                    DescHolder.SetActive(true);
                }
                else if (HoverType == HoverTypes.ActiveSkill1)
                {
                    // A slot counts as filled whenever its item ID differs from the empty string.
                    // Only then are the UID-based inventory lookups below attempted.
                    if (CharacterData.Data.chara.Equiped_Offhand_1_Item_ID != string.Empty)
                    {
                        // This index comes from the item ID's three-character prefix searched in
                        // the OffhandsIds array. It is used only later to pick the description,
                        // and stays -1 when the prefix is absent.
                        int chara1 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_1_Item_ID.Substring(0, 3)));
                        // The header uses a different key than the description: the equipped UID
                        // is looked up in Item_Unigue_ID, and that position reads the parallel
                        // Item_Name list.
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
                        // The player object is needed only for its BuffSkills component.
                        // Inventory.MyItemInventory is preferred, and
                        // PlayerScript.LocalPlayerScript is the fallback; both tests use Unity's
                        // object-to-bool conversion, so destroyed objects count as absent.
                        GameObject Target = null;
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        // With no player found, the buff and cooldown lines stay empty, but
                        // header, description and panel visibility are still set below.
                        if (Target != null)
                        {
                            // Repeats the UID search from the header line to get the row shared by
                            // the Item_Rarity and Item_Base_ID lists.
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID);
                            int Rarity = 0;

                            // Converts the rarity name into a column of ChangeValues: Common 0,
                            // Rare 1, Unique 2, Legendary 3. Any other string keeps the initial 0,
                            // so it reads like Common.
                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if(CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;
                            // The base ID's first three characters are parsed as an integer (for
                            // example "012sword" gives "012", which gives 12) and passed to
                            // ReturnActive on the player's BuffSkills.
                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0,3)));
                            // For example, ByPercent true with ChangeValues[1] = 15 on a Rare item
                            // gives "Buff : 15 %"; false gives "Buff : 15".
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            // Cooldown is appended as-is in seconds; its numeric formatting
                            // follows default string concatenation.
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }
                        // On a missing prefix, slot 1 on the energy-bar path also replaces the
                        // header with "Nothing equiped", overwriting the item name set earlier.
                        // Slots 2 to 4 keep the name.
                        if (chara1 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[chara1];
                        else
                        {
                            Description.text = "No description";
                            HeaderT.text = "Nothing equiped";
                        }
                        // Shown even when the description lookup failed, so the fallback text is
                        // visible.
                        DescHolder.SetActive(true);
                    }
                    else 
                    {
                        // An empty slot hides the panel and clears the description. The header
                        // keeps its previous text, but it is hidden with the panel.
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
                else if (HoverType == HoverTypes.ActiveSkill2)
                {
                    // Slot 2 repeats slot 1's steps on the Equiped_Offhand_2 ID and UID fields.
                    if (CharacterData.Data.chara.Equiped_Offhand_2_Item_ID != string.Empty)
                    {
                        // An index of -1 here only switches the description to "No description"
                        // below; the header is left as the item name.
                        int step2 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_2_Item_ID.Substring(0, 3)));
                        // The header name resolves from the slot 2 UID regardless of whether the
                        // item-ID prefix exists in OffhandsIds.
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
                        GameObject Target = null;
                        // Same player lookup order as slot 1: the inventory's player reference
                        // first, then the local PlayerScript's object.
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        if (Target != null)
                        {
                            // The row in the inventory lists for slot 2's UID, shared by the
                            // rarity and base ID reads that follow.
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID);
                            int Rarity = 0;

                            // The rarity string picks the ChangeValues column, so ChangeValues
                            // needs at least four entries for a Legendary item.
                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;

                            // The skill data is fetched fresh from the player's BuffSkills on each
                            // hover instead of being stored on this component.
                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            // The percent sign is added only for percentage-based buffs; flat
                            // buffs show the bare number.
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            // Written on the same condition as the buff line, so the two lines are
                            // either both filled or both empty.
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }
                        // Description index from slot 2's item-ID prefix; -1 means the prefix is
                        // not among OffhandsIds.
                        if (step2 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[step2];
                        else
                            Description.text = "No description";
                        // The panel is activated after all the text is written, so it appears
                        // already filled.
                        DescHolder.SetActive(true);
                    }
                    else 
                    {
                        // Same empty-slot handling as slot 1: description cleared and panel
                        // hidden.
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
                else if (HoverType == HoverTypes.ActiveSkill3)
                {
                    // Slot 3 runs the same sequence using the Equiped_Offhand_3 fields.
                    if (CharacterData.Data.chara.Equiped_Offhand_3_Item_ID != string.Empty)
                    {
                        // The prefix of the slot 3 item ID keys the OffhandsDescription lookup
                        // through OffhandsIds.
                        int step3 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_3_Item_ID.Substring(0, 3)));
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
                        GameObject Target = null;
                        // If MyItemInventory exists, its Player field is used even when the local
                        // PlayerScript also exists.
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        if (Target != null)
                        {
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID);
                            int Rarity = 0;

                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;

                            // The three-digit prefix of the base ID is the key ReturnActive
                            // receives; int.Parse requires those three characters to be digits.
                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }

                        // The fallback in slots 3 and 4 of this path reads "No Description" with a
                        // capital D, unlike the "No description" in slots 1 and 2.
                        if (step3 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[step3];
                        else
                            Description.text = "No Description";
                        DescHolder.SetActive(true);
                    }
                    else 
                    {
                        Description.text = string.Empty;
                        // Hiding here undoes any earlier activation, for example from the previous
                        // hover on another slot.
                        DescHolder.SetActive(false);
                    }
                }
                else if (HoverType == HoverTypes.ActiveSkill4)
                {
                    // Slot 4 repeats the pattern with the Equiped_Offhand_4 fields.
                    if (CharacterData.Data.chara.Equiped_Offhand_4_Item_ID != string.Empty)
                    {
                        // Slot 4's description index, from the four-slot offhand set's last item
                        // ID.
                        int step4 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_4_Item_ID.Substring(0, 3)));
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
                        GameObject Target = null;
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        // Without a player object the buff and cooldown lines stay blank from the
                        // reset at the top of the method.
                        if (Target != null)
                        {
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID);
                            int Rarity = 0;

                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;
                            // ReturnActive receives the parsed base-ID prefix of the slot 4 item;
                            // the returned Active supplies ByPercent, ChangeValues and Cooldown.
                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }

                        // Picks the shared offhand description for the item's type, or the
                        // capitalised fallback.
                        if (step4 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[step4];
                        else
                            Description.text = "No Description";
                        DescHolder.SetActive(true);
                    }
                    else 
                    {
                        // Clears the slot 4 description and hides the panel when nothing is
                        // equipped there.
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
            }
        }
        else if (GetComponent<Image>() != null)
        {
            // Plain-image path: the icon is the Image's own sprite. There is no valueMax gate, so
            // each HoverType is handled directly.
            Desc_Image.sprite = GetComponent<Image>().sprite;
            // Same fixed Dash text as the energy-bar path.
            if (HoverType == HoverTypes.Dash)
            {
                HeaderT.text = "Dash";
                Description.text = "Slide towards the direction you are moving";
                DescHolder.SetActive(true);
            }
            else if(HoverType == HoverTypes.SpecialAbility)
            {
                // Special-ability lookup identical to the energy-bar path: the body item prefix
                // indexes the parallel names and descriptions lists.
                int index = CharacterData.Data.SpecialAbilitiesIds.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0, 3));
                HeaderT.text = CharacterData.Data.SpecialAbilitiesNames[index];
                Description.text = CharacterData.Data.SpecialAbilitiesDesc[index];
                DescHolder.SetActive(true);
            }
            else if (HoverType == HoverTypes.ActiveSkill1)
            {
                // In this Image path slot 1 does not rewrite the header on a missing prefix; only
                // the description falls back.
                if (CharacterData.Data.chara.Equiped_Offhand_1_Item_ID != string.Empty)
                {
                    // Prefix search of slot 1's item ID among OffhandsIds, used for the
                    // description.
                    int chara1 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_1_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    // Buff details need the player's BuffSkills, so this block runs only when a
                    // player object was located.
                    if (Target != null)
                    {
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID);
                        int Rarity = 0;

                        // Rarity-to-column mapping, matching the energy-bar path.
                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;
                        // Combines the player's BuffSkills with the item's base ID to look up the
                        // active skill data.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }
                    // Slot 1 here ends with "No description" and keeps the item name as the
                    // header.
                    if (chara1 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[chara1];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else 
                {
                    Description.text = string.Empty;
                    // Empty slot 1 on the Image path hides the panel.
                    DescHolder.SetActive(false);
                }
            }
            else if (HoverType == HoverTypes.ActiveSkill2)
            {
                // Slot 2 on the Image path checks its own item-ID field before any inventory
                // lookups.
                if (CharacterData.Data.chara.Equiped_Offhand_2_Item_ID != string.Empty)
                {
                    int step2 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_2_Item_ID.Substring(0, 3)));
                    // Item name from the UID, same as the other slot 2 branch.
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        // Inventory row for slot 2 that feeds rarity and base ID.
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID);
                        int Rarity = 0;

                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;

                        // Skill data for slot 2's item from the player's BuffSkills.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }
                    // Description for slot 2 from the shared offhand table.
                    if (step2 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[step2];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else 
                {
                    Description.text = string.Empty;
                    DescHolder.SetActive(false);
                }
            }
            else if (HoverType == HoverTypes.ActiveSkill3)
            {
                // Slot 3 on the Image path; unlike the energy-bar path, its fallback text is
                // lower-case "No description".
                if (CharacterData.Data.chara.Equiped_Offhand_3_Item_ID != string.Empty)
                {
                    int step3 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_3_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        // Row index for slot 3's UID in the inventory lists.
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID);
                        int Rarity = 0;

                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;

                        // Base-ID prefix parsed to an integer for the skill lookup of slot 3.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }

                    // Slot 3 description choice, or the fallback.
                    if (step3 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[step3];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else 
                {
                    Description.text = string.Empty;
                    DescHolder.SetActive(false);
                }
            }
            else if (HoverType == HoverTypes.ActiveSkill4)
            {
                // Slot 4 on the Image path, the last HoverType handled. Any enum value added later
                // would fall through and only get the cleared lines.
                if (CharacterData.Data.chara.Equiped_Offhand_4_Item_ID != string.Empty)
                {
                    int step4 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_4_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        // Row index for slot 4's UID.
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID);
                        int Rarity = 0;

                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;
                        // Active skill data for slot 4.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }

                    // Slot 4 description or lower-case fallback.
                    if (step4 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[step4];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else
                {
                    Description.text = string.Empty;
                    // Empty slot 4 hides the panel on the Image path.
                    DescHolder.SetActive(false);
                }
            }
          
        }
    }

    /// <summary>
    /// Hides the panel without touching its text, so the next enter call overwrites everything it
    /// needs.
    /// </summary>
    public void XBoxPointerExit()
    {
        DescHolder.SetActive(false);
    }

    /// <summary>
    /// Called by the EventSystem when the pointer enters this element's raycast area. The event
    /// data is not read, and the body runs the same steps as XBoxPointerEnter.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The reset happens before the component checks, so even an object with neither EnergyBar
        // nor Image gets blank buff and cooldown lines.
        Description2.text = string.Empty;
        Description3.text = string.Empty;
        // Energy-bar path, taken before the Image check.
        if (GetComponent<EnergyBar>() != null)
        {
            // The icon comes from the bar renderer's spriteBar, not from any Image.
            Desc_Image.sprite = GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBar;
            // A zero maximum marks the slot as empty for all hover types on this path.
            if (GetComponent<EnergyBar>().valueMax == 0)
            {
                Description.text = string.Empty;
                HeaderT.text = "Nothing equiped";
            }
            else
            {
                // Dash text is constant and needs no lookups.
                if (HoverType == HoverTypes.Dash)
                {
                    HeaderT.text = "Dash";
                    Description.text = "Slide towards the direction you are moving";
                    DescHolder.SetActive(true);
                }
                else if (HoverType == HoverTypes.SpecialAbility)
                {
                    // Body item prefix lookup; the same index reads both the name and the
                    // description lists.
                    int index = CharacterData.Data.SpecialAbilitiesIds.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0, 3));
                    HeaderT.text = CharacterData.Data.SpecialAbilitiesNames[index];
                    Description.text = CharacterData.Data.SpecialAbilitiesDesc[index];
                    DescHolder.SetActive(true);
                }
                else if (HoverType == HoverTypes.ActiveSkill1)
                {
                    // Slot 1 on the pointer path begins with the empty-ID check.
                    if (CharacterData.Data.chara.Equiped_Offhand_1_Item_ID != string.Empty)
                    {
                        // Index into OffhandsIds for slot 1's description.
                        int chara1 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_1_Item_ID.Substring(0, 3)));
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
                        GameObject Target = null;
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        // Buff lines only when a player object with BuffSkills was found.
                        if (Target != null)
                        {
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID);
                            int Rarity = 0;

                            // Example: "Unique" selects column 2 of ChangeValues, and "Epic" (not
                            // in the list) keeps column 0.
                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;
                            // Active skill data looked up by the parsed base-ID prefix.
                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }
                        // A missing prefix also replaces the header here, matching slot 1 in
                        // XBoxPointerEnter's energy-bar path.
                        if (chara1 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[chara1];
                        else
                        {
                            // Both lines are overwritten, so the item name written earlier does
                            // not survive this case.
                            Description.text = "No description";
                            HeaderT.text = "Nothing equiped";
                        }
                        DescHolder.SetActive(true);
                    }
                    else
                    {
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
                else if (HoverType == HoverTypes.ActiveSkill2)
                {
                    // Slot 2 on the pointer path.
                    if (CharacterData.Data.chara.Equiped_Offhand_2_Item_ID != string.Empty)
                    {
                        int step2 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_2_Item_ID.Substring(0, 3)));
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
                        GameObject Target = null;
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        if (Target != null)
                        {
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID);
                            int Rarity = 0;

                            // Rarity column for slot 2's item.
                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;

                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }
                        // Slot 2 description or "No description"; the header keeps the item name.
                        if (step2 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[step2];
                        else
                            Description.text = "No description";
                        DescHolder.SetActive(true);
                    }
                    else
                    {
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
                else if (HoverType == HoverTypes.ActiveSkill3)
                {
                    // Slot 3 on the pointer path.
                    if (CharacterData.Data.chara.Equiped_Offhand_3_Item_ID != string.Empty)
                    {
                        int step3 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_3_Item_ID.Substring(0, 3)));
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
                        GameObject Target = null;
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        if (Target != null)
                        {
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID);
                            int Rarity = 0;

                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;

                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }

                        // Capitalised fallback, as in the matching XBox branch.
                        if (step3 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[step3];
                        else
                            Description.text = "No Description";
                        DescHolder.SetActive(true);
                    }
                    else
                    {
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
                else if (HoverType == HoverTypes.ActiveSkill4)
                {
                    // Slot 4 on the pointer path.
                    if (CharacterData.Data.chara.Equiped_Offhand_4_Item_ID != string.Empty)
                    {
                        int step4 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_4_Item_ID.Substring(0, 3)));
                        HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
                        GameObject Target = null;
                        if (Inventory.MyItemInventory)
                            Target = Inventory.MyItemInventory.Player;
                        else if (PlayerScript.LocalPlayerScript)
                            Target = PlayerScript.LocalPlayerScript.gameObject;

                        if (Target != null)
                        {
                            int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID);
                            int Rarity = 0;

                            // Rarity column for slot 4.
                            if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                                Rarity = 0;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                                Rarity = 1;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                                Rarity = 2;
                            else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                                Rarity = 3;
                            BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                            if (ac.ByPercent == true)
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                            else
                                Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                            Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                        }

                        // Slot 4 description or "No Description".
                        if (step4 != -1)
                            Description.text = CharacterData.Data.OffhandsDescription[step4];
                        else
                            Description.text = "No Description";
                        DescHolder.SetActive(true);
                    }
                    else
                    {
                        Description.text = string.Empty;
                        DescHolder.SetActive(false);
                    }
                }
            }

        }
        else if (GetComponent<Image>() != null)
        {
            // Image path for pointer events: the element's own sprite becomes the tooltip icon.
            Desc_Image.sprite = GetComponent<Image>().sprite;
            // Dash on the Image path.
            if (HoverType == HoverTypes.Dash)
            {
                HeaderT.text = "Dash";
                Description.text = "Slide towards the direction you are moving";
                DescHolder.SetActive(true);
            }
            else if (HoverType == HoverTypes.SpecialAbility)
            {
                // Special ability looked up from the body item prefix.
                int index = CharacterData.Data.SpecialAbilitiesIds.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_ID.Substring(0, 3));
                HeaderT.text = CharacterData.Data.SpecialAbilitiesNames[index];
                Description.text = CharacterData.Data.SpecialAbilitiesDesc[index];
                DescHolder.SetActive(true);
            }
            else if (HoverType == HoverTypes.ActiveSkill1)
            {
                // Slot 1 on the pointer Image path; the header is not reset on a missing prefix.
                if (CharacterData.Data.chara.Equiped_Offhand_1_Item_ID != string.Empty)
                {
                    int chara1 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_1_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        // Inventory row for slot 1's UID.
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID);
                        int Rarity = 0;

                        // Rarity text to column index, with 0 for unrecognised names.
                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;
                        // Parses the base-ID prefix for ReturnActive.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }
                    // Description or lower-case fallback for slot 1.
                    if (chara1 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[chara1];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else
                {
                    Description.text = string.Empty;
                    DescHolder.SetActive(false);
                }
            }
            else if (HoverType == HoverTypes.ActiveSkill2)
            {
                // Slot 2 on the pointer Image path.
                if (CharacterData.Data.chara.Equiped_Offhand_2_Item_ID != string.Empty)
                {
                    int step2 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_2_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID);
                        int Rarity = 0;

                        // Rarity column for slot 2.
                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;

                        // Active skill data for slot 2.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }
                    if (step2 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[step2];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else
                {
                    Description.text = string.Empty;
                    DescHolder.SetActive(false);
                }
            }
            else if (HoverType == HoverTypes.ActiveSkill3)
            {
                // Slot 3 on the pointer Image path.
                if (CharacterData.Data.chara.Equiped_Offhand_3_Item_ID != string.Empty)
                {
                    int step3 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_3_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID);
                        int Rarity = 0;

                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;

                        // Active skill data for slot 3.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }

                    if (step3 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[step3];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else
                {
                    Description.text = string.Empty;
                    DescHolder.SetActive(false);
                }
            }
            else if (HoverType == HoverTypes.ActiveSkill4)
            {
                // Slot 4 on the pointer Image path.
                if (CharacterData.Data.chara.Equiped_Offhand_4_Item_ID != string.Empty)
                {
                    int step4 = (System.Array.IndexOf(CharacterData.Data.OffhandsIds, CharacterData.Data.chara.Equiped_Offhand_4_Item_ID.Substring(0, 3)));
                    HeaderT.text = CharacterData.Data.Inv_Items.Item_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
                    GameObject Target = null;
                    if (Inventory.MyItemInventory)
                        Target = Inventory.MyItemInventory.Player;
                    else if (PlayerScript.LocalPlayerScript)
                        Target = PlayerScript.LocalPlayerScript.gameObject;

                    if (Target != null)
                    {
                        // Inventory row for slot 4's UID.
                        int itemdata = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID);
                        int Rarity = 0;

                        if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Common")
                            Rarity = 0;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Rare")
                            Rarity = 1;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Unique")
                            Rarity = 2;
                        else if (CharacterData.Data.Inv_Items.Item_Rarity[itemdata] == "Legendary")
                            Rarity = 3;
                        // Active skill data for slot 4.
                        BuffSkills.Active ac = Target.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[itemdata].Substring(0, 3)));
                        if (ac.ByPercent == true)
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity] + " %";
                        else
                            Description2.text = "Buff : " + ac.ChangeValues[Rarity];
                        Description3.text = "Cooldown : " + ac.Cooldown + " secs";
                    }

                    // Description or lower-case fallback for slot 4.
                    if (step4 != -1)
                        Description.text = CharacterData.Data.OffhandsDescription[step4];
                    else
                        Description.text = "No description";
                    DescHolder.SetActive(true);
                }
                else
                {
                    // Clears and hides for an empty slot 4.
                    Description.text = string.Empty;
                    DescHolder.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Called by the EventSystem when the pointer leaves. It only hides the panel and leaves the
    /// text for the next enter to replace.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        DescHolder.SetActive(false);
    }
}
