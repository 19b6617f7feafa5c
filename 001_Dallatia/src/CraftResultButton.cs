/*
 * Shows a craft or purify result when the pointer is released over it. The two flags choose
 * whether the stored strings fill the crafted item window or the inventory's purify result panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CraftResultButton : UIBehaviour, IPointerUpHandler {

    public Sprite Icon;
    public string CraftName;
    public string CraftPrimary;
    public string CraftSecondary;
    public string CraftStat1;
    public string CraftStat2;
    public string CraftStat3;
    public string CraftStat4;
    public string CraftStat5;
    public string CraftStat6;
    public string CraftSlots;
    public string CraftRarity;
    public string CraftType;
    public string CraftBaseId;
    public string CraftSkillSlot;
    public bool isCraft;
    public bool isPurifiy;

	public virtual void OnPointerUp (PointerEventData eventData) {
        // The two flags are checked independently, so a button with both set fills both panels.
        // CraftSlots must hold an integer, because int.Parse throws otherwise.
        if (isCraft)
        {
            CraftManager.CarftMan.MyCraft.ShowCraftedItem(Icon, CraftName, CraftPrimary, CraftSecondary, CraftStat1, CraftStat2, CraftStat3, CraftStat4, CraftStat5, CraftStat6, int.Parse(CraftSlots), CraftRarity, CraftType, CraftBaseId, CraftSkillSlot);
        }
        if (isPurifiy)
        {
            Inventory.MyItemInventory.PurifyResults.Icon.sprite = Icon;
            Inventory.MyItemInventory.PurifyResults.Name.text = CraftName;
            Inventory.MyItemInventory.PurifyResults.Stat.text = CraftPrimary;
            Inventory.MyItemInventory.PurifyResults.value.text = CraftSecondary;
        }
	}
}
