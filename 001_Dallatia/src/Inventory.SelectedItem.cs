/*
 * Handles the currently selected inventory item: equipping it, recording its index and icon,
 * mapping rarity names to colors and attribute codes to display labels, and loading the player's
 * Steam avatar into a sprite. EquipSelectedItem and SetStats use SelectedCategory,
 * SelectedSubCategory and SelectedItem to index the nested ItemsUniqueIds and ItemsBaseIds lists,
 * so those must point at a valid item first. SetStats is what sets SelectedItem from a string.
 * GetSteamIcon is a coroutine that fills IconPlayer before it assigns SteamIcon's sprite.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public partial class Inventory : MonoBehaviour
{
    public void EquipSelectedItem()
    {
        int EquipedIndex = ItemsUniqueIds[SelectedCategory][SelectedSubCategory].IndexOf (_EquipedUniqueId[SelectedCategory][SelectedSubCategory]);
        // Returns early when the selected item's unique id is already in the active profile's
        // equipped list, so the button, equipped icon and sound are left unchanged.
        if (Inv.chara.EquipedProfileUIDs[SelectedProfile].Contains (ItemsUniqueIds[SelectedCategory][SelectedSubCategory][SelectedItem]))
            return;
        SelectedItemInfos.GetComponent<Inv_ButtonsScript>().EquipButton.GetComponent<Button>().interactable = false;
        // EquipItem receives the index as a string and the sprite currently shown; the two -1
        // values and true are passed as they are.
        EquipItem (SelectedItem.ToString(), SelectedItemInfos.Icon.sprite, -1, -1, true);
        SelectedItemInfos.EquipedIcon.SetActive (true);
        // Son
        if (SelectedItem != -1)
            ChangeSelected (SelectedItem.ToString());
        if (EquipSound != null)
            AudioSource.PlayClipAtPoint(EquipSound, transform.position);
    }

    //Sets the Selected item and changes its icon's sprite
    public void SetStats(string Stat)
    {
        int Selected = SelectedItem;
        // Non-numeric input shows EmptyIcon and leaves SelectedItem unchanged. Numeric input, e.g.
        // "3", stores 3 in SelectedItem before the -1 check, so "-1" also stores -1 and then shows
        // EmptyIcon.
        if (Int32.TryParse(Stat, out _))
        {
            Selected = System.Convert.ToInt32(Stat);
            SelectedItem = Selected;
        }
        else
        {
            TheSelectedItemIcon = EmptyIcon;
            return;
        }
        if (Selected == -1)
        {
            TheSelectedItemIcon = EmptyIcon;
            return;
        }

        string UniqueId = ItemsUniqueIds[SelectedCategory][SelectedSubCategory][Selected];

        // The icon is looked up by the item's base id, not its unique id.
        TheSelectedItemIcon = Inv.RetIcon(ItemsBaseIds[SelectedCategory][SelectedSubCategory][Selected]);

    }
    //Returns the color of the rarity
    private Color Rarity(string rarity)
    {
        // Matching trims whitespace but is case-sensitive; any other string, e.g. "Epic", returns
        // whatever RarityColor last held.
        if (rarity.Trim() == "Common")
            RarityColor = Color.white;
        if (rarity.Trim() == "Rare")
            RarityColor = Color.green;
        if (rarity.Trim() == "Unique")
            RarityColor = Color.cyan;
        if (rarity.Trim() == "Legendary")
            RarityColor = Color.yellow;

        return RarityColor;
    }
    //Changes the Attribute name
    public string AttributeChange(string attr)
    {
        // Unknown codes come back unchanged, e.g. "XYZ" stays "XYZ"; both "HEA" and "Hp" become
        // HEALTH.
        if (attr == "ATT")
            attr = "DAMAGE";
        else if (attr == "DEF")
            attr = "DEFENSE";
        else if (attr == "ENE")
            attr = "ENERGY";
        else if (attr == "HEA" || attr == "Hp")
            attr = "HEALTH";
        else if (attr == "SPE")
            attr = "SPEED";
        else if (attr == "REG")
            attr = "REGEN";
        else if (attr == "EXP")
            attr = "EXPERIENCE";
        else if (attr == "FIR")
            attr = "ATTACK SPEED";
        else if (attr == "LUC")
            attr = "LUCKY";

        return attr;
    }

    IEnumerator GetSteamIcon()
    {
        uint ImageWidth;
        uint ImageHeight;
        // The width and height from image handle 1 size the RGBA buffer at 4 bytes per pixel, e.g.
        // 64 by 64 gives 16384 bytes.
        bool IsValid = SteamUtils.GetImageSize (1, out ImageWidth, out ImageHeight);

        if (ImageWidth > 0 && ImageHeight > 0)
        {
            byte[] Image = new byte[ImageWidth * ImageHeight * 4];

            IsValid = SteamUtils.GetImageRGBA (SteamFriends.GetLargeFriendAvatar (SteamUser.GetSteamID ()), Image, (int) (ImageWidth * ImageHeight * 4));
            print("SteamUtils.GetImageRGBA(1, " + Image + ", " + ImageWidth * ImageHeight * 4 + ") - " + IsValid + " -- " + ImageWidth + " -- " + ImageHeight);
            if (IsValid)
            {
                IconPlayer = new Texture2D ((int) ImageWidth, (int) ImageHeight, TextureFormat.RGBA32, false, true);
                IconPlayer.LoadRawTextureData (Image);
                IconPlayer.Apply ();
            }
        }
        // If either size is zero, IsValid keeps the GetImageSize result, and the sprite is
        // assigned only after the 15-second wait.
        yield return new WaitForSeconds(15f);
        
        if(IsValid)
        {
            // The sprite covers the whole texture, with a centered pivot and 100 pixels per unit.
            Sprite SteamIconSprite = Sprite.Create(IconPlayer, new Rect(0, 0, IconPlayer.width, IconPlayer.height), new Vector2(0.5f,0.5f), 100.0f);
            SteamIcon.sprite = SteamIconSprite;
        }
    }
}
