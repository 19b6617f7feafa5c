/*
 * Displays a crafted item's details. ShowCraftedItem writes the icon, name, stats and slot counts,
 * and colours the name by rarity. It shows only the preview objects whose parallel id matches the
 * item's base id. OnEnable registers the static instance and makes the backdrop and window
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftedItemWindow : MonoBehaviour {

    public static CraftedItemWindow MyCraft;
    public Image Icon;
    public Text ItemName;
    public Text ItemPrimary;
    public Text ItemSecondary;
    /// <summary>
    /// Needs at least six entries, because ShowCraftedItem writes Stat1 to Stat6 into indices 0 to
    /// 5.
    /// </summary>
    public Text[] RestOfTexts;
    public Text CrystalSlots;
    public Text SkillSlots;
    public GameObject Window;
    public GameObject[] Armours;
    public GameObject[] Weapons;
    public GameObject[] Heads;
    /// <summary>
    /// These id arrays are index-aligned with Armours, Weapons and Heads; a preview object with no
    /// id entry at its index is always hidden.
    /// </summary>
    public string[] ArmoursIds;
    public string[] WeaponsIds;
    public string[] HeadsIds;
    /// <summary>
    /// Kept as a field, so a rarity string that matches none of the four names reuses the previous
    /// colour. For example, after "Rare", an unknown value stays green.
    /// </summary>
    Color RarityColor = Color.white;

    void OnEnable()
    {
        MyCraft = this.GetComponent<CraftedItemWindow>();
        this.gameObject.GetComponent<Image>().enabled = true;
        Window.SetActive(true);
    }

	public void ShowCraftedItem (Sprite TheIcon, string theName, string Primary, string Secondary, string Stat1, string Stat2, string Stat3, string Stat4, string Stat5, string Stat6, int slots, string ItemRarity, string ItemType, string ItemBaseId, string SkillSlotsText = "") {
        Icon.sprite = TheIcon;
        ItemName.text = theName;
        ItemName.color = Rarity(ItemRarity);
        ItemPrimary.text = Primary;
        ItemSecondary.text = Secondary;
        RestOfTexts[0].text = Stat1;
        RestOfTexts[1].text = Stat2;
        RestOfTexts[2].text = Stat3;
        RestOfTexts[3].text = Stat4;
        RestOfTexts[4].text = Stat5;
        RestOfTexts[5].text = Stat6;

        // Only the armour, head or weapon preview whose id matches the base id is shown, and the
        // skill slot panel is shown only when skill slot text is given.
        for (int j = 0; j < Armours.Length; j++)
        {
            Armours[j].SetActive(j < ArmoursIds.Length && ArmoursIds[j] == ItemBaseId);
        }
        for (int j = 0; j < Heads.Length; j++)
        {
            Heads[j].SetActive(j < HeadsIds.Length && HeadsIds[j] == ItemBaseId);
        }
        for (int j = 0; j < Weapons.Length; j++)
        {
            Weapons[j].SetActive(j < WeaponsIds.Length && WeaponsIds[j] == ItemBaseId);
        }
        CrystalSlots.text = slots.ToString();
        SkillSlots.text = SkillSlotsText;
        SkillSlots.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(SkillSlotsText));
        SkillSlots.gameObject.SetActive(!string.IsNullOrEmpty(SkillSlotsText));
	}
    Color Rarity(string rarity)
    {
        // Surrounding whitespace is ignored, but the comparison is case-sensitive. The rarity must
        // not be null, because Trim is called on it.
        if (rarity.Trim() == "Common")
        {
            RarityColor = Color.white;
        }
        if (rarity.Trim() == "Rare")
        {
            RarityColor = Color.green;
        }
        if (rarity.Trim() == "Unique")
        {
            RarityColor = Color.cyan;
        }
        if (rarity.Trim() == "Legendary")
        {
            RarityColor = Color.yellow;
        }
        return RarityColor;
    }
}
