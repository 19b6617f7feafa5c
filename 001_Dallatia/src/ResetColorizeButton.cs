/*
 * Resets one equipment slot of the selected profile by writing 300 into all six of its stored
 * channel arrays: R, G and B plus their Em variants. The first flag that is true, checked in the
 * order Head, Body, Shoulder, LWeapon, RWeapon, selects slot index 0 through 4. If no flag is set,
 * only the inventory messages are sent.
 */
using UnityEngine;

public class ResetColorizeButton : MonoBehaviour
{
    public bool Head;
    public bool Body;
    public bool Shoulder;
    public bool LWeapon;
    public bool RWeapon;

    public void ResetSelectedColor()
    {
        // SelPro is read once and used as the outer index into every per-profile array, so all six
        // writes target the same profile.
        int SelPro = CharacterData.Data.chara.SelectedProfile;

        if (Inventory.MyItemInventory)
        {
            // MakeDifference is sent before any value changes, and only when an item inventory
            // exists.
            Inventory.MyItemInventory.SendMessage("MakeDifference");
        }

        if (Head)
        {
            // Each channel array is indexed by profile and then by slot, and slot 0 belongs to
            // Head.
            CharacterData.Data.chara.EquipedProfileR[SelPro][0] = 300;
            CharacterData.Data.chara.EquipedProfileG[SelPro][0] = 300;
            CharacterData.Data.chara.EquipedProfileB[SelPro][0] = 300;
            CharacterData.Data.chara.EquipedProfileREm[SelPro][0] = 300;
            CharacterData.Data.chara.EquipedProfileGEm[SelPro][0] = 300;
            CharacterData.Data.chara.EquipedProfileBEm[SelPro][0] = 300;
        }
        else if (Body)
        {
            CharacterData.Data.chara.EquipedProfileR[SelPro][1] = 300;
            CharacterData.Data.chara.EquipedProfileG[SelPro][1] = 300;
            CharacterData.Data.chara.EquipedProfileB[SelPro][1] = 300;
            CharacterData.Data.chara.EquipedProfileREm[SelPro][1] = 300;
            CharacterData.Data.chara.EquipedProfileGEm[SelPro][1] = 300;
            CharacterData.Data.chara.EquipedProfileBEm[SelPro][1] = 300;
        }
        else if(Shoulder)
        {
            CharacterData.Data.chara.EquipedProfileR[SelPro][2] = 300;
            CharacterData.Data.chara.EquipedProfileG[SelPro][2] = 300;
            CharacterData.Data.chara.EquipedProfileB[SelPro][2] = 300;
            CharacterData.Data.chara.EquipedProfileREm[SelPro][2] = 300;
            CharacterData.Data.chara.EquipedProfileGEm[SelPro][2] = 300;
            CharacterData.Data.chara.EquipedProfileBEm[SelPro][2] = 300;
        }
        else if(LWeapon)
        {
            CharacterData.Data.chara.EquipedProfileR[SelPro][3] = 300;
            CharacterData.Data.chara.EquipedProfileG[SelPro][3] = 300;
            CharacterData.Data.chara.EquipedProfileB[SelPro][3] = 300;
            CharacterData.Data.chara.EquipedProfileREm[SelPro][3] = 300;
            CharacterData.Data.chara.EquipedProfileGEm[SelPro][3] = 300;
            CharacterData.Data.chara.EquipedProfileBEm[SelPro][3] = 300;
        }
        else if (RWeapon)
        {
            CharacterData.Data.chara.EquipedProfileR[SelPro][4] = 300;
            CharacterData.Data.chara.EquipedProfileG[SelPro][4] = 300;
            CharacterData.Data.chara.EquipedProfileB[SelPro][4] = 300;
            CharacterData.Data.chara.EquipedProfileREm[SelPro][4] = 300;
            CharacterData.Data.chara.EquipedProfileGEm[SelPro][4] = 300;
            CharacterData.Data.chara.EquipedProfileBEm[SelPro][4] = 300;
        }

        if (Inventory.MyItemInventory)
        {
            // StartCheckEquipment goes to the inventory's Player after the writes. Without an
            // inventory the data still changes, but neither message is sent.
            Inventory.MyItemInventory.Player.SendMessage("StartCheckEquipment");
        }
    }
}
