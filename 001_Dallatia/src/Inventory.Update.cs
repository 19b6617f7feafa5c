/*
 * Refreshes the inventory screen every frame. It keeps the mass-purify multi-selection in step
 * with the item toggles, copies the colors of the player's active equipment meshes into UI
 * swatches, and updates the weight bar, overweight state and guild icon. The purify part walks the
 * nested AllButtons grid by category, subcategory and item, with PurifyIds as the shared selection
 * and the ToggleGroup on ParentInvList providing single selection. A switch into or out of purify
 * mode is noticed by whether a button still has a group, so it takes effect over the following
 * frames rather than through an event. The swatch and weight parts read CharacterData.Data and the
 * Player's equipment component and write mostly to UI, except the overweight flag, which they also
 * store back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Launchie;
using MadCommons;
public partial class Inventory : MonoBehaviour
{

    /// <summary>
    /// Unity calls this once per frame while the component is enabled, so every step here polls. It
    /// works out the UI state again each time from the toggles, lists and character data rather
    /// than reacting to changes.
    /// </summary>
    public  void Update()
    {
        // One set of counters serves every loop below. z, x and i index category, subcategory and
        // item in the button grid, and i is reused as the index into each equipment array in the
        // color section.
        int z, x, i;
        // The bulk purify button appears only when there is a selection. With PurifyMode on and 3
        // ids chosen it is shown; with 0 ids it stays hidden even while the mode is on.
        if (PurifyIds.Count > 0)
        {
            MassPurifyMode.SetActive(PurifyMode.isOn);
        }
        else
        {
            // With no ids selected the bulk button is hidden regardless of the mode toggle.
            MassPurifyMode.SetActive(false);
        }

        // In purify mode the per-item action buttons are hidden and the item toggles become
        // independent checkboxes whose on state mirrors PurifyIds.
        if (PurifyMode.isOn)
        {
            // The mode toggle's label is found through its child named Text, so that child must
            // exist and carry a Text component or this lookup fails every frame.
            PurifyMode.transform.transform.FindChild("Text").GetComponent<Text>().text = "DISABLE MASS PURIFY";
            // The count is read from PurifyIds on every frame, so the label changes as soon as
            // RemovePurifyId or a new selection changes the list.
            MassPurifyMode.transform.FindChild("Text").GetComponent<Text>().text = "PURIFY SELECTED : " + PurifyIds.Count + " ITEMS";

            // Equip, purify, assign and upgrade act on a single selected item, so they are hidden
            // while a multi-selection is being built and shown again in the else branch.
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().EquipButton.SetActive(false);
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().PurifyButton.SetActive(false);
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().AssignButton.SetActive(false);
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().UpgradeButton.SetActive(false);
            for ( z = 0; z < AllButtons.Count; z++)
            {
                for ( x = 0; x < AllButtons[z].Count; x++)
                {
                    for ( i = 0; i < AllButtons[z][x].Count; i++)
                    {
                        // A toggle that still has a group marks the first frame after purify mode
                        // was switched on. Detaching it lets several toggles be on at once, and it
                        // is switched off so the old single selection does not count as a purify
                        // choice. The mirroring step below still runs in that same frame.
                        if (AllButtons[z][x][i].GetComponent<Toggle>().group != null)
                        {
                            AllButtons[z][x][i].GetComponent<Toggle>().group = null;
                            // Clearing isOn here lets the purify frame start from the list alone;
                            // any id already in PurifyIds is turned back on a few lines below.
                            AllButtons[z][x][i].GetComponent<Toggle>().isOn = false;
                        }
                        else
                        {
                            // From the frame after detaching onward, an item whose unique id is
                            // found in any of the five equipment profile entries is unchecked and
                            // dropped from the selection, so equipped gear cannot stay in the
                            // purify list. Example: if a picked item is listed in profile 2, it is
                            // removed here and the next step shows it unchecked.
                            if (CharacterData.Data.chara.EquipedProfileUIDs[0].Contains(MyItemInventory.ItemsUniqueIds[z][x][i].ToString()) || CharacterData.Data.chara.EquipedProfileUIDs[1].Contains(MyItemInventory.ItemsUniqueIds[z][x][i].ToString()) || CharacterData.Data.chara.EquipedProfileUIDs[2].Contains(MyItemInventory.ItemsUniqueIds[z][x][i].ToString()) || CharacterData.Data.chara.EquipedProfileUIDs[3].Contains(MyItemInventory.ItemsUniqueIds[z][x][i].ToString()) || CharacterData.Data.chara.EquipedProfileUIDs[4].Contains(MyItemInventory.ItemsUniqueIds[z][x][i].ToString()))
                            {
                                AllButtons[z][x][i].GetComponent<Toggle>().isOn = false;
                                // The same id taken from MyItemInventory.ItemsUniqueIds is used
                                // for both the profile check and the removal, so both refer to one
                                // entry.
                                RemovePurifyId(MyItemInventory.ItemsUniqueIds[z][x][i]);
                            }
                        }
                        // The toggle is then set to match membership in PurifyIds, which makes the
                        // list decide what is checked. If a click changes isOn but the list is not
                        // updated, the click is undone here on the next frame.
                        if (PurifyIds.Contains(ItemsUniqueIds[z][x][i]))
                        {
                            AllButtons[z][x][i].GetComponent<Toggle>().isOn = true;
                        }
                        else
                        {
                            AllButtons[z][x][i].GetComponent<Toggle>().isOn = false;
                        }

                    }
                }
            }
        }
        else
        {
              // Leaving purify mode discards the whole selection. A new list is made only when
              // there is something to drop, so an already empty list is left as it is.
              if (PurifyIds.Count>0)
                 PurifyIds = new List<string>();
            // The label is set back to the enabling text as soon as the toggle is off.
            PurifyMode.transform.transform.FindChild("Text").GetComponent<Text>().text = "ENABLE MASS PURIFY";

            // The single-item actions come back once the mode is off.
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().EquipButton.SetActive(true);
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().PurifyButton.SetActive(true);
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().AssignButton.SetActive(true);
            SelectedItemInfos.GetComponent<Inv_ButtonsScript>().UpgradeButton.SetActive(true);

            for ( z = 0; z < AllButtons.Count; z++)
            {
                for ( x = 0; x < AllButtons[z].Count; x++)
                {
                    for ( i = 0; i < AllButtons[z][x].Count; i++)
                    {
                        // Only toggles without a group are touched, such as those detached in
                        // purify mode. Once reattached they are skipped on later frames, so the
                        // ToggleGroup alone governs the normal selection.
                        if (AllButtons[z][x][i].GetComponent<Toggle>().group == null)
                        {
                            

                             // The group is reattached before any isOn is written, so the
                             // following assignment already runs under one-at-a-time selection.
                             AllButtons[z][x][i].GetComponent<Toggle>().group = ParentInvList.GetComponent<ToggleGroup>();
                    

							                      // The stored selection is restored: that item is
							                      // turned on and every other detached one off.
							                      // Example: with SelectedCategory 1,
							                      // SelectedSubCategory 0 and SelectedItem 3, only
							                      // AllButtons[1][0][3] ends up on.
							                      if (z == SelectedCategory && x == SelectedSubCategory && i == SelectedItem)
                          {
                            AllButtons[z][x][i].GetComponent<Toggle>().isOn = true;
                          }
                          else
                          {
                            AllButtons[z][x][i].GetComponent<Toggle>().isOn=false;
                          }
                        }
                    }
                }
            }
        }
        // Swatches are refreshed only when a Player is assigned, and each one only if its UI image
        // exists. Each block scans one or two equipment arrays and acts on entries whose
        // GameObject is active. When several entries are active, the last one scanned decides
        // color and visibility.
        if (Player)
        {
            // The head main swatch looks at light and then heavy head models. Because the heavy
            // loop runs second, an active heavy model overrides whatever an active light model
            // set.
            if (HeadMain)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadLight.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].active)
                    {
                        // The color comes from the model's SkinnedMeshRenderer if it has one,
                        // otherwise from a MeshRenderer. With neither, the swatch keeps the color
                        // from an earlier frame, but its visibility is still updated below.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            HeadMain.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>())
                        {
                            HeadMain.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

           

                        // isMainColor receives the equipped head item UID and this model. A true
                        // result hides the swatch and false shows it, and this is re-evaluated
                        // every frame.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i]))
                        {
                            HeadMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            HeadMain.gameObject.SetActive(true);
                        }
                    }
                }
                // Heavy head models go through the same renderer and visibility steps after the
                // light ones.
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].active)
                    {

                        if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            HeadMain.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>())
                        {
                            HeadMain.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        // The same equipped head UID is used for heavy models, so the light and
                        // heavy loops share one item key.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i]))
                        {
                            HeadMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            HeadMain.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // The emissive swatches use the same scan but read the material's _EmissionColor
            // property and decide visibility with isEmmisiveColor.
            if (HeadEmissive)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadLight.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            HeadEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>())
                        {
                            HeadEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }

                        // Emissive visibility follows isEmmisiveColor for the equipped head item
                        // and the current model, independent of the main swatch's result.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i]))
                        {
                            HeadEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            HeadEmissive.gameObject.SetActive(true);
                        }
                    }
                }
                // As with the main swatch, an active heavy head model is processed last and wins
                // over a light one.
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            HeadEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>())
                        {
                            HeadEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i]))
                        {
                            HeadEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            HeadEmissive.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Body swatches read the active Armor model itself and check it against the equipped
            // body item UID. There is no light or heavy split here.
            if (BodyMain)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            BodyMain.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>())
                        {
                            BodyMain.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Body_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().Armor[i]))
                        {
                            BodyMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            BodyMain.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Body emissive repeats the Armor scan, reading _EmissionColor instead of _Color.
            if (BodyEmissive)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            BodyEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>())
                        {
                            BodyEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Body_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().Armor[i]))
                        {
                            BodyEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            BodyEmissive.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Shoulder swatches use the same active Armor entry but its first child. Each active
            // Armor model must therefore have at least one child, which holds the shoulder mesh
            // read here.
            if (ShoulderMain)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>())
                        {
                            ShoulderMain.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>())
                        {
                            ShoulderMain.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        // The body UID with "Sh" appended is passed so the shoulder part is
                        // checked under its own key, separate from the body's. For a body UID of
                        // A1 the key is A1Sh.
                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Body_Item_UID + "Sh", Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject))
                        {
                            ShoulderMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShoulderMain.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Shoulder emissive reads _EmissionColor from the same first child and uses the same
            // Sh-suffixed key with isEmmisiveColor.
            if (ShoulderEmissive)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>())
                        {
                            ShoulderEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>())
                        {
                            ShoulderEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Body_Item_UID + "Sh", Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject))
                        {
                            ShoulderEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShoulderEmissive.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Left weapon swatches scan light then heavy left-hand weapons against the left weapon
            // UID. As with the head, an active heavy model is processed last and takes precedence.
            if (LWeaponMain)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            LWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>())
                        {
                            LWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i]))
                        {
                            LWeaponMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            LWeaponMain.gameObject.SetActive(true);
                        }
                    }
                }
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            LWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>())
                        {
                            LWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i]))
                        {
                            LWeaponMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            LWeaponMain.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // The left emissive swatch repeats both left-hand scans with _EmissionColor and
            // isEmmisiveColor.
            if (LWeaponEmissive)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            LWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>())
                        {
                            LWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }


                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i]))
                        {
                            LWeaponEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            LWeaponEmissive.gameObject.SetActive(true);
                        }
                    }
                }
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            LWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>())
                        {
                            LWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }


                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i]))
                        {
                            LWeaponEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            LWeaponEmissive.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // Right weapon swatches mirror the left ones, using the right-hand arrays and the
            // right weapon UID.
            if (RWeaponMain)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            RWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>())
                        {
                            RWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i]))
                        {
                            RWeaponMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            RWeaponMain.gameObject.SetActive(true);
                        }
                    }
                }
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            RWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>())
                        {
                            RWeaponMain.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i]))
                        {
                            RWeaponMain.gameObject.SetActive(false);
                        }
                        else
                        {
                            RWeaponMain.gameObject.SetActive(true);
                        }
                    }
                }
            }

            // The right emissive swatch follows the same light-then-heavy order, so a heavy
            // right-hand model decides its final state.
            if (RWeaponEmissive)
            {
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            RWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>())
                        {
                            RWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }

                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i]))
                        {
                            RWeaponEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            RWeaponEmissive.gameObject.SetActive(true);
                        }
                    }
                }
                for ( i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy.Length; i++)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].active)
                    {
                        if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>())
                        {
                            RWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor");
                        }
                        else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>())
                        {
                            RWeaponEmissive.color = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
                        }


                        if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i]))
                        {
                            RWeaponEmissive.gameObject.SetActive(false);
                        }
                        else
                        {
                            RWeaponEmissive.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        // The weight bar and its label are refreshed every frame from CurrentWeight and WeightMax.
        // With 42 and 100 the label reads 42/100.
        Weight.valueCurrent = CurrentWeight;
        Weight.valueMax = WeightMax;

        WeightText.text = CurrentWeight.ToString() + "/" + WeightMax.ToString();

        // Overweight handling runs only while the player object itself is active. Otherwise the
        // flag and the animator value keep their last state.
        if (Player.activeSelf)
        {
            // Only a weight strictly above the maximum counts as overweight, and exactly WeightMax
            // does not. With WeightMax 100, a weight of 101 sets the flag and 100 clears it.
            if (CurrentWeight > WeightMax)
            {
                // The flag makes the AddBase call fire once per crossing rather than every frame.
                // Going from 100 to 101 calls it once as the flag turns true, and a later drop to
                // 100 or below calls it once more as the flag turns back.
                if (CharacterData.Data.isOverWeight == false)
                {
                    CharacterData.Data.isOverWeight = true;
                    Inv.AddBase("SPE0");
                }
                // IdleId is rewritten on every frame, 1 while overweight and 0 otherwise, so the
                // animator value always tracks the current weight state.
                Player.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId",1);

            }
            else
            {
                // Clearing uses the same guard as setting, so AddBase("SPE0") runs only on the
                // frame the flag actually changes.
                if (CharacterData.Data.isOverWeight == true)
                {
                    CharacterData.Data.isOverWeight = false;
                    Inv.AddBase("SPE0");
                }
                Player.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId", 0);
            }
        }

        // The OVERWEIGHT indicator is looked up by name each frame. Its first child mirrors the
        // stored flag, even on frames where the block above was skipped because the player was
        // inactive.
        if (GameObject.Find("OVERWEIGHT"))
        {
            GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(CharacterData.Data.isOverWeight);
        }

        // The guild icon object is also found by name every frame, and its sprite is reloaded each
        // time it is found.
        if (GameObject.Find("GUILD_ICON"))
        {
            if (CharacterData.Data.chara.GuildIcon != string.Empty)
            {
              // The resource path joins the folder and the icon name. An icon named Wolf loads
              // GUILDICONS/Wolf.
              GameObject.Find("GUILD_ICON").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUILDICONS/" + CharacterData.Data.chara.GuildIcon);
            }
            else
            {
              // An empty guild icon name falls back to the NoGuild sprite.
              GameObject.Find("GUILD_ICON").GetComponent<Image>().sprite = Resources.Load<Sprite>("NoGuild");
            }
        }

    }

}
