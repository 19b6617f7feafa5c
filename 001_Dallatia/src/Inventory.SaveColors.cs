/*
 * Copies the colors of the player's visible equipment into the selected color profile, and sends
 * that profile onward when a change is flagged. Five slots are filled: head 0, body 1, shoulder 2,
 * left weapon 3 and right weapon 4, each with a main and an emissive toggle on Inventory. Each
 * enabled pass walks candidate objects held by the player's MainCharacterSetupEquipment and skips
 * inactive ones. It then stores either the fixed value 300f or the renderer's material color into
 * the CharacterData.Data.chara arrays indexed by SelectedProfile. DifferenceMade then gates a call
 * to SocketManagerV2.ZENRELORSockets.UpdateProfile, and Player is finally messaged to re-check its
 * equipment.
 */
using com.ootii.Messages;
using UnityEngine;
using System.Globalization;

public partial class Inventory : MonoBehaviour
{
    /// <summary>
    /// Takes no arguments and returns nothing. All input comes from Inventory fields (the ten
    /// toggles, SelectedProfile, DifferenceMade, Player) and from CharacterData.Data.chara, and all
    /// output goes back into the six jagged profile arrays of that shared record. Whenever any
    /// toggle is set, Player must be assigned and carry a MainCharacterSetupEquipment. Each profile
    /// array needs an entry at SelectedProfile with room for indices 0 to 4. A slot whose toggles
    /// are off keeps whatever values it already held.
    /// </summary>
    private void SaveColors ()
    {
        // Slot 0 takes its main color from whichever head object is visible. HeadLight is searched
        // first and HeadHeavy second, both with Equiped_Head_Item_UID. Every active object that
        // has a renderer overwrites slot 0, so the value kept comes from the last such object
        // visited. For example, if HeadLight[1] and HeadHeavy[0] are both active, HeadHeavy[0]
        // decides. If no active object has either renderer type, slot 0 stays as it was.
        if (HeadMain)
        {
            // Visits every entry of HeadLight by index. An empty array runs no passes and leaves
            // the slot untouched. Each entry is read as a GameObject, so entries are expected to
            // be assigned, because the active check below reads through each one.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadLight.Length; i++)
            {
                // Only switched-on objects count, so hidden alternatives in the same array never
                // affect the saved color. Without this check, the last entry that has a renderer
                // would decide the slot even while it is invisible.
                if (!Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].active)
                    continue;

                // The skinned renderer is tested first. An object carrying both a
                // SkinnedMeshRenderer and a MeshRenderer is therefore read through the skinned
                // one. The else branch runs only when no SkinnedMeshRenderer is found, and both
                // branches store the same kind of values.
                if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>() != null)
                {

                    // isMainColor gets the equipped head UID together with this exact object. Its
                    // answer picks how the slot is filled: true stores the fixed 300f, and false
                    // copies the material color.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i]))
                    {
                        // The same constant goes into all three channel arrays, so the slot reads
                        // 300, 300, 300 whatever the material currently shows.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        // The color comes from the material property "_Color", fetched once per
                        // channel. Only r, g and b are kept and alpha is dropped. For example, a
                        // material color of (0.8, 0.2, 0.1, 1) stores R 0.8, G 0.2 and B 0.1.
                        // Renderer.material is the renderer's own material instance, not
                        // sharedMaterial.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;
                    }

                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>() != null)
                {

                    // This is the same decision as the skinned branch, applied to objects drawn by
                    // a plain MeshRenderer.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        // Reads the same "_Color" channels as the skinned branch. An object with
                        // neither renderer type falls through both branches and contributes
                        // nothing to the slot.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;
                    }

                }
            }

            // HeadHeavy is walked after HeadLight and writes into the same slot 0, so a visible
            // heavy helmet replaces anything a light one stored. If HeadHeavy has no active object
            // with a renderer, the HeadLight result survives.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy.Length; i++)
            {
                // The same visibility filter as the light loop, so an inactive heavy variant
                // cannot override a visible light one.
                if (!Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The heavy variants are checked against the same Equiped_Head_Item_UID, so
                    // one head UID serves both arrays.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        // The heavy helmet's "_Color" is read the same way, alpha again left out.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>() != null)
                {
                    // Static-mesh heavy helmets go through the same predicate and the same
                    // 300f-or-material choice.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }
        }

        // The emissive pass for the head repeats the main pass over the same two arrays but fills
        // the Em arrays at slot 0. It depends only on HeadEmissive, so main and emissive colors
        // can be saved together or separately. Each pass writes its own arrays, so running one
        // leaves the other's values as they were.
        if (HeadEmissive)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadLight.Length; i++)
            {
                // Inactive head objects are skipped here too, so the glow saved matches the helmet
                // actually shown.
                if (!Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].active)
                    continue;
                
                if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>() != null)
                {

                    // isEmmisiveColor is a separate predicate from isMainColor. The same object
                    // can therefore get 300f for its glow while its main color is copied from the
                    // material, or the reverse.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        // Reads "_EmissionColor" instead of "_Color". Nothing clamps the result,
                        // so whatever the material holds, including channel values above 1, is
                        // stored as it is.
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;
                    }

                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>() != null)
                {
                    // Emissive check for static-mesh light helmets, using the same head UID.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        // The same unclamped "_EmissionColor" read, through the MeshRenderer.
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
            }

            // Heavy head objects run last in this pass as well. As with the main colors, a visible
            // heavy variant decides the emissive slot 0.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The emissive predicate is asked about the heavy object with the head UID,
                    // just as the main pass asks isMainColor.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        // Heavy helmet glow from its skinned renderer's material, r, g and b only.
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;
                    }

                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Head_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;
                    }
                }
            }
            
        }

        // Slot 1 draws on the single Armor array with Equiped_Body_Item_UID. There is no
        // light/heavy split here, but the overwrite rule still holds: with two active Armor
        // entries, the later index decides.
        if (BodyMain)
        {
            // The same Armor array is walked again by the shoulder passes below, which look one
            // level down at each object's first child.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The body item UID is paired with the Armor object itself; the shoulder
                    // passes pair a suffixed UID with the child instead.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Body_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().Armor[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1] = 300f;
                    }
                    else
                    {
                        // Body color read with alpha dropped. For example, a material color of
                        // (0.3, 0.3, 0.35, 1) stores 0.3, 0.3 and 0.35 in slot 1.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>() != null)
                {
                    // Static-mesh armor follows the same choice between 300f and the material
                    // color.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Body_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().Armor[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }
        }

        // The body emissive pass runs the same Armor walk as the body main pass. It writes slot 1
        // of the Em arrays using isEmmisiveColor and "_EmissionColor".
        if (BodyEmissive)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
            {
                // The active test is the same as in the main pass, so main and emissive values for
                // slot 1 come from the same visible Armor entry.
                if (!Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Body_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().Armor[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1] = 300f;
                    }
                    else
                    {
                        // Body glow from the skinned armor material, left unclamped like the other
                        // emissive reads.
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;
                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Body_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().Armor[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;
                    }
                }
            }
            
        }

        // Slot 2 has no array of its own. Each active Armor object serves as the owner, and its
        // first child is the object whose renderer and color are used. Both the choice of child
        // and the UID suffix tie shoulder data to the equipped body item.
        if (ShoulderMain)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
            {
                // Visibility is tested on the Armor object, not on its child, so a shown parent
                // with a hidden shoulder child is still read.
                if (!Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    continue;

                // GetChild(0) requires every active Armor object to have at least one child,
                // because Unity throws for an out-of-range child index. Only the first child is
                // examined, even when there are several.
                if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The UID passed in is the body UID with "Sh" appended, so a body item "A12"
                    // is checked as "A12Sh". The object passed is the child's GameObject, matching
                    // the renderer that is read.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Body_Item_UID + "Sh", Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2] = 300f;
                    }
                    else
                    {
                        // Shoulder main color comes from the child's material. A later active
                        // Armor entry replaces an earlier one, as in the body pass.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>() != null)
                {
                    // The same suffixed UID and child object are used when the child carries a
                    // plain MeshRenderer.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_Body_Item_UID + "Sh", Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }
        }

        // The shoulder emissive pass uses the same child lookup and "Sh" UID as the shoulder main
        // pass, writing slot 2 of the Em arrays.
        if (ShoulderEmissive)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active)
                    continue;

                // Again the child, not the Armor object, must have the renderer; a renderer on the
                // parent alone is ignored for slot 2.
                if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The emissive predicate receives the suffixed UID, so shoulder glow can be
                    // flagged apart from body glow.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Body_Item_UID + "Sh", Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2] = 300f;
                    }
                    else
                    {
                        // Shoulder glow read from the child's "_EmissionColor", r, g and b only.
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;
                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_Body_Item_UID + "Sh", Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2] = Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;
                    }
                }
            }
            
        }

        // Slot 3 follows the head pattern. WeaponsLeftLight is walked before WeaponsLeftHeavy,
        // both checked with Equiped_L_Weapon_Item_UID, and the heavy array is written last so its
        // active object wins.
        if (LWeaponMain)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The left weapon UID is paired with each visible light weapon object to pick
                    // 300f or the material color.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        // Left light weapon color from its skinned renderer; the alpha channel is
                        // not stored.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }

            // Left heavy weapons come next. If both a light and a heavy left weapon are active,
            // slot 3 ends up with the heavy one's color.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // The heavy left weapons use the same Equiped_L_Weapon_Item_UID as the light
                    // ones.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }
        }

        // The left weapon emissive pass fills slot 3 of the Em arrays, walking the same two arrays
        // in the same order as the main pass.
        if (LWeaponEmissive)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // Glow flag for a visible light left weapon, from isEmmisiveColor with the
                    // left weapon UID.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        // Unclamped "_EmissionColor" channels of the light left weapon.
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
            }

            // The heavy left weapons are written last here too, so a visible heavy weapon decides
            // emissive slot 3.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
            }
        }

        // Slot 4, the right hand, mirrors slot 3 using WeaponsRightLight, WeaponsRightHeavy and
        // Equiped_R_Weapon_Item_UID.
        if (RWeaponMain)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // Right weapon UID paired with the visible light right weapon.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        // Right light weapon "_Color", r, g and b into slot 4.
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }

            // Heavy right weapons overwrite slot 4 after the light ones, so a visible heavy weapon
            // decides it.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isMainColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").r;
                        CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").g;
                        CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_Color").b;

                    }
                }
            }
        }

        // The right weapon emissive pass fills slot 4 of the Em arrays, with the same
        // light-then-heavy order.
        if (RWeaponEmissive)
        {
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    // Glow predicate for the light right weapon with the right weapon UID.
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
            }

            // The heavy right weapons are visited last, so among all passes this loop is the final
            // writer of emissive slot 4.
            for (int i = 0; i < Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy.Length; i++)
            {
                if (!Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].active)
                    continue;

                if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
                else if (Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>() != null)
                {
                    if (Player.GetComponent<MainCharacterSetupEquipment>().isEmmisiveColor(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID, Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i]))
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = 300f;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = 300f;
                    }
                    else
                    {
                        CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r;
                        CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").g;
                        CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").b;

                    }
                }
            }
        }
        
        // Every enabled pass above has already updated CharacterData in memory. DifferenceMade
        // decides only whether the result is also handed to UpdateProfile. When it is false, the
        // updated arrays stay unsent until a later call finds the flag set.
        if (DifferenceMade)
        {
            // The flag is cleared before the string is built and sent, so a following call with no
            // new change does not send the same profile again.
            DifferenceMade = false;
            // The string carries all five slots in the order head, body, shoulder, left weapon,
            // right weapon, separated by "|". Each slot holds six comma-separated values:
            // R,G,B,REm,GEm,BEm. For example, a red head with its glow set to 300 starts with
            // "1,0,0,300,300,300|". All five slots are always sent, including slots whose toggles
            // were off and that still hold older values. Each float is written in the invariant
            // culture, so a decimal comma never collides with the separator, and there is no
            // trailing separator.
            string ColorData = CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0].ToString(CultureInfo.InvariantCulture) + "|" + CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1].ToString(CultureInfo.InvariantCulture) + "|" + CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2].ToString(CultureInfo.InvariantCulture) + "|" + CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3].ToString(CultureInfo.InvariantCulture) + "|" + CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4].ToString(CultureInfo.InvariantCulture) + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4].ToString(CultureInfo.InvariantCulture);
            // UpdateProfile receives three arguments: the key "profile_effects", the packed
            // string, and the first element of EquipedProfileUIDs for the selected profile. That
            // UID array therefore needs an entry at SelectedProfile holding at least one element
            // whenever DifferenceMade is set.
            SocketManagerV2.ZENRELORSockets.UpdateProfile("profile_effects", ColorData, CharacterData.Data.chara.EquipedProfileUIDs[SelectedProfile][0]);
        }

        // The cast uses UnityEngine.Object's bool conversion, which is false both for a null
        // reference and for an object that has been destroyed.
        if ((bool)Player)
        {
            // SendMessage calls a method named StartCheckEquipment on every MonoBehaviour attached
            // to Player. It runs after the save and the optional upload, on each call whether or
            // not anything was sent. With the default options, Unity logs an error if no component
            // on Player has that method.
            Player.SendMessage("StartCheckEquipment");
        }
    }
}
