/*
 * Builds slightly enlarged, hidden copies of each left and right, light and heavy weapon model at
 * startup, gives each copy the aura material, and later shows one copy with its shader tuned from
 * the equipped weapon's slot data. EnableAuraLight and EnableAuraHeavy read the inventory through
 * CharacterData.Data, pick the slot with the highest rarity, map that rarity to one of four
 * brightness tiers and the slot's leading digit to a texture and color, then switch on the copy at
 * the given index. When a Photon room is joined, they first tell other clients to hide that hand's
 * auras through DisableAll, then send the final brightness and color through EnableAuraLightAtNet
 * or EnableAuraHeavyAtNet. Awake must run before any Enable call, since it fills the object and
 * material lists those calls index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Photon.MonoBehaviour supplies the photonView used for every RPC call here, so the GameObject
/// needs a PhotonView for the network paths to work. The RPC targets are found by their string
/// names, so renaming those methods breaks the sends.
/// </summary>
public class WeaponAura : Photon.MonoBehaviour
{   
    [Separator("Aura Texture")]
    public Texture[] Auras; /// Material Texture with RGB gradient Top - Under - Heat (for Flavor Aura, Light Color should be Magenta / 0,1,0; Black)
    /// <summary>
    /// Parallel to Auras: the same digit-minus-one index picks the _Solid_Color for the aura, so
    /// both arrays must keep the same length and order.
    /// </summary>
    public Color[] AuraWeaponsColor;
    /// <summary>
    /// Needs at least four entries: index 0 serves rarity 1 to 4, index 1 serves 5 to 7, index 2
    /// serves 8 and 9, and index 3 serves exactly 10. The int is passed to SetFloat as a float, and
    /// it is negated when the slot's leading digit is 3.
    /// </summary>
    public int[] BrightnessAuraRarity;
    /// <summary>
    /// Assigned in Awake to every cloned weapon renderer; the shader properties set later
    /// (_Brightness, _Gradient_Color, _Solid_Color) are written through each clone's renderer
    /// material.
    /// </summary>
    public Material AuraMaterial;

    [Separator("Light GameObject")]
    public List<GameObject> WeaponsAurasLeftLight = new List<GameObject>();
    public List<GameObject> WeaponsAurasRightLight = new List<GameObject>();

    [Separator("Heavy GameObject")]
    public List<GameObject> WeaponsAurasLeftHeavy = new List<GameObject>();
    public List<GameObject> WeaponsAurasRightHeavy = new List<GameObject>();
    
    [Separator("Light Material")]
    private List<Material> WeaponsAurasLeftLightMat = new List<Material>(); /// Material and techniques for getting shader parameter
    private List<Material> WeaponsAurasRightLightMat = new List<Material>(); /// Material and techniques for getting shader parameter

    [Separator("Heavy Material")]
    private List<Material> WeaponsAurasLeftHeavyMat = new List<Material>(); /// Material and techniques for getting shader parameter
    private List<Material> WeaponsAurasRightHeavyMat = new List<Material>(); /// Material and techniques for getting shader parameter

    /// <summary>
    /// Uniform factor applied to each copy's local scale so the aura shell is slightly larger than
    /// the weapon it covers; at 1.005, a local scale of 1 becomes 1.005, half a percent larger on
    /// each axis.
    /// </summary>
    public float ScaleMod = 1.005f;
    
    /// <summary>
    /// Runs on the other clients when the owner calls EnableAuraLight in a room. It hides every
    /// light and heavy copy on the chosen hand, shows copy Aura, and writes the sender's final
    /// _Brightness, which already includes the tier choice and any sign flip.
    /// </summary>
    [PunRPC]
    private void EnableAuraLightAtNet(int Aura, bool Left, string AuraStat, float colorR, float colorB, float colorG, float colorA, float Brightness)
    {
        /// LEFT Weapon Aura
        if (Left == true)
        {
            // Hiding both the light and the heavy lists, not only the light one, keeps a heavy
            // aura shown earlier from staying visible next to the new light one.
            for (int i = 0; i < WeaponsAurasLeftLight.Count; i++) {
                    WeaponsAurasLeftLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasLeftHeavy.Count; i++) {
                WeaponsAurasLeftHeavy[i].SetActive(false);
            }

            // Aura must be a valid index into both WeaponsAurasLeftLight and
            // WeaponsAurasLeftLightMat on this client, which holds when every client built the
            // same lists in Awake from the same equipment arrays.
            WeaponsAurasLeftLight[Aura].SetActive(true);
            WeaponsAurasLeftLightMat[Aura].SetFloat("_Brightness", Brightness);
        }
        else
        {
            // Right-hand path: the same steps against the right-hand lists, leaving the left
            // hand's auras untouched.
            for (int i = 0; i < WeaponsAurasRightLight.Count; i++) {
                    WeaponsAurasRightLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasRightHeavy.Count; i++) {
                WeaponsAurasRightHeavy[i].SetActive(false);
            }

            WeaponsAurasRightLight[Aura].SetActive(true);
            // The brightness value is the sender's final one, so it may be negative when the
            // chosen slot's leading digit was 3.
            WeaponsAurasRightLightMat[Aura].SetFloat("_Brightness", Brightness);
        }
    }

    /// <summary>
    /// Heavy counterpart of EnableAuraLightAtNet, called on other clients by EnableAuraHeavy.
    /// Besides brightness, it rebuilds the solid color from the four floats received.
    /// </summary>
    [PunRPC]
    private void EnableAuraHeavyAtNet(int Aura, bool Left, string AuraStat, float colorR, float colorB, float colorG, float colorA, float Brightness)
    {
        /// LEFT Weapon Aura
        if (Left == true)
        {
            for (int i = 0; i < WeaponsAurasLeftLight.Count; i++) {
                WeaponsAurasLeftLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasLeftHeavy.Count; i++) {
                WeaponsAurasLeftHeavy[i].SetActive(false);
            }

            WeaponsAurasLeftHeavy[Aura].SetActive(true);
            WeaponsAurasLeftHeavyMat[Aura].SetFloat("_Brightness", Brightness);
            // The floats arrive in r, b, g, a order to match the sender's argument order and are
            // reassembled into Unity's r, g, b, a Color constructor. For example, a color (1, 0.5,
            // 0.2, 1) is sent as 1, 0.2, 0.5, 1, lands in colorR, colorB, colorG and colorA, and
            // rebuilds as Color(1, 0.5, 0.2, 1).
            WeaponsAurasLeftHeavyMat[Aura].SetColor("_Solid_Color", new Color (colorR, colorG, colorB, colorA));
        }
        else
        {
            for (int i = 0; i < WeaponsAurasRightLight.Count; i++) {
                WeaponsAurasRightLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasRightHeavy.Count; i++) {
                WeaponsAurasRightHeavy[i].SetActive(false);
            }

            WeaponsAurasRightHeavy[Aura].SetActive(true);
            WeaponsAurasRightHeavyMat[Aura].SetFloat("_Brightness", Brightness);
            WeaponsAurasRightHeavyMat[Aura].SetColor("_Solid_Color", new Color (colorR, colorG, colorB, colorA));
        }
    }
    
    /// <summary>
    /// Sent to other clients at the start of each Enable call, so a hand whose weapon ends up with
    /// no qualifying rarity shows no aura there either. It only deactivates objects and never
    /// touches materials.
    /// </summary>
    [PunRPC]
    private void DisableAll(bool Left)
    {
        if (Left == true)
        {
            // Left hand: hides every light and heavy copy; calling it when nothing is shown
            // changes nothing.
            for (int i = 0; i < WeaponsAurasLeftLight.Count; i++) {
                WeaponsAurasLeftLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasLeftHeavy.Count; i++) {
                WeaponsAurasLeftHeavy[i].SetActive(false);
            }
        }
        else
        {
            // Right hand only; the left hand's copies keep their current state.
            for (int i = 0; i < WeaponsAurasRightLight.Count; i++) {
                WeaponsAurasRightLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasRightHeavy.Count; i++) {
                WeaponsAurasRightHeavy[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the light aura copy at index id on the chosen hand, styled from the equipped weapon in
    /// that hand. Left selects Equiped_L_Weapon_Item_UID and the left lists, otherwise the right
    /// ones. If the weapon reports zero slots, or no slot has a rarity from 1 to 10, every aura on
    /// that hand stays hidden locally and remotely.
    /// </summary>
    public void EnableAuraLight(int id, bool Left)
    {
        /// LEFT Weapon Aura
        if (Left == true)
        {
            // Clearing the whole hand first means a call that ends without enabling anything still
            // removes the previous aura.
            for (int i = 0; i < WeaponsAurasLeftLight.Count; i++) {
                WeaponsAurasLeftLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasLeftHeavy.Count; i++) {
                WeaponsAurasLeftHeavy[i].SetActive(false);
            }

            // Finds the equipped item's position in the inventory by UID. The same position then
            // indexes Item_Total_Slots and the four Item_Slot lists, so those lists must run
            // parallel to Item_Unigue_ID. If the UID is absent, IndexOf returns -1 and the next
            // indexing throws.
            int Weapon = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
            // Sent before the rarity checks, so remote clients always hide this hand's auras even
            // when no enable message follows.
            if (PhotonNetwork.room != null)
                photonView.RPC ("DisableAll", PhotonTargets.Others, Left);
            // A total-slot value of the string "0" skips all slot reading and leaves the hand with
            // no aura.
            if (CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon] != "0")
            {
                var HighTotalSlot = int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon]);
                // Starting at 0 means only slots whose parsed rarity is above zero can be chosen;
                // HighestWeaponStat stays empty when none are.
                var HighWeaponStatRarity = 0;
                var HighestWeaponStat = string.Empty;
                // A slot value of "--" marks it empty and is skipped before parsing. Otherwise the
                // text from the third character onward must parse as an integer, the rarity, while
                // the first character is the digit read later. For example, a value starting with
                // "2" whose remainder is "9" yields rarity 9 and later selects index 1.
                if (CharacterData.Data.Inv_Items.Item_Slot_1[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_1[Weapon];
                }
                // Strict greater-than means that on equal rarity the earlier slot keeps its place;
                // slot 1 beats slot 2 when both have rarity 7.
                if (CharacterData.Data.Inv_Items.Item_Slot_2[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_2[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_3[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_3[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_4[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_4[Weapon];
                }
                // Tiers: 10 uses BrightnessAuraRarity[3], 8 and 9 use [2], 5 to 7 use [1], and 1
                // to 4 use [0]. A rarity above 10 matches no branch, so nothing is shown.
                if (HighWeaponStatRarity == 10)
                {
                    WeaponsAurasLeftLight[id].SetActive(true);
                    // Only the first character of the chosen slot decides the sign: when it is
                    // "3", brightness is the negated tier value, so a tier value of 4 becomes -4.
                    if (HighestWeaponStat.Substring(0,1) == "3")
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[3]);
                    else
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[3]);
                    // The leading digit minus one selects both texture and color; a digit of 1
                    // picks Auras[0] and AuraWeaponsColor[0]. A digit of 0 would give index -1 and
                    // throw.
                    WeaponsAurasLeftLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0,1))-1]);
                    WeaponsAurasLeftLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    // After styling, the values are read back from the material and sent to the
                    // other clients, so the remote brightness includes the tier and sign already
                    // applied here. The color goes out in r, b, g, a order.
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftLightMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 10 && HighWeaponStatRarity > 7)
                {
                    // Rarity 8 or 9: the same steps as the top tier, using
                    // BrightnessAuraRarity[2].
                    WeaponsAurasLeftLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[2]);
                    else
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[2]);
                    WeaponsAurasLeftLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftLightMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 8 && HighWeaponStatRarity > 4)
                {
                    // Rarity 5 to 7, using BrightnessAuraRarity[1].
                    WeaponsAurasLeftLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[1]);
                    else
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[1]);
                    WeaponsAurasLeftLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftLightMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 5 && HighWeaponStatRarity > 0)
                {
                    // Rarity 1 to 4, using BrightnessAuraRarity[0]; the lower bound of 1 is
                    // already ensured by choosing only rarities above zero.
                    WeaponsAurasLeftLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[0]);
                    else
                        WeaponsAurasLeftLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[0]);
                    WeaponsAurasLeftLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftLightMat[id].GetFloat("_Brightness"));
                }
            }
        }
        /// RIGHT Weapon Aura
        else
        {
            // Right-hand path: identical to the left one, but it reads Equiped_R_Weapon_Item_UID
            // and writes only the right-hand lists.
            for (int i = 0; i < WeaponsAurasRightLight.Count; i++) {
                WeaponsAurasRightLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasRightHeavy.Count; i++) {
                WeaponsAurasRightHeavy[i].SetActive(false);
            }

            // The right weapon's inventory position; the same presence and parallel-list rules
            // apply as on the left.
            int Weapon = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
            if (PhotonNetwork.room != null)
                photonView.RPC ("DisableAll", PhotonTargets.Others, Left);
            if (CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon] != "0")
            {
                var HighTotalSlot = int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon]);
                var HighWeaponStatRarity = 0;
                var HighestWeaponStat = string.Empty;
                if (CharacterData.Data.Inv_Items.Item_Slot_1[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_1[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_2[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_2[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_3[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_3[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_4[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_4[Weapon];
                }
                // Same tier mapping as the left hand, applied to the right-hand light copy and
                // material.
                if (HighWeaponStatRarity == 10)
                {
                    WeaponsAurasRightLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[3]);
                    else
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[3]);
                    WeaponsAurasRightLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    // Remote clients receive EnableAuraLightAtNet with Left false, so they change
                    // only their right-hand copies.
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightLightMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 10 && HighWeaponStatRarity > 7)
                {
                    WeaponsAurasRightLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[2]);
                    else
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[2]);
                    WeaponsAurasRightLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightLightMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 8 && HighWeaponStatRarity > 4)
                {
                    WeaponsAurasRightLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[1]);
                    else
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[1]);
                    WeaponsAurasRightLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightLightMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 5 && HighWeaponStatRarity > 0)
                {
                    WeaponsAurasRightLight[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[0]);
                    else
                        WeaponsAurasRightLightMat[id].SetFloat("_Brightness", BrightnessAuraRarity[0]);
                    WeaponsAurasRightLightMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightLightMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    // Each of the four branches ends with its own send, so exactly one enable
                    // message follows the DisableAll when a tier matches.
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraLightAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightLightMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightLightMat[id].GetFloat("_Brightness"));
                }
            }
        }
    }

    /// <summary>
    /// Heavy-aura version of EnableAuraLight. The slot selection, tiers, sign rule and texture and
    /// color lookup are the same, but it shows a copy from the heavy lists and sends
    /// EnableAuraHeavyAtNet, which also carries the solid color to the other clients.
    /// </summary>
    public void EnableAuraHeavy(int id, bool Left)
    {
        /// LEFT Weapon Aura
        if (Left == true)
        {
            for (int i = 0; i < WeaponsAurasLeftLight.Count; i++) {
                WeaponsAurasLeftLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasLeftHeavy.Count; i++) {
                WeaponsAurasLeftHeavy[i].SetActive(false);
            }

            // Left weapon lookup by the same inventory position logic as in EnableAuraLight, so
            // both methods agree on which item a hand holds.
            int Weapon = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
            if (PhotonNetwork.room != null)
                photonView.RPC ("DisableAll", PhotonTargets.Others, Left);
            if (CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon] != "0")
            {
                var HighTotalSlot = int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon]);
                var HighWeaponStatRarity = 0;
                var HighestWeaponStat = string.Empty;
                if (CharacterData.Data.Inv_Items.Item_Slot_1[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_1[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_2[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_2[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_3[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_3[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_4[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_4[Weapon];
                }
                // Heavy tiers use the same BrightnessAuraRarity entries as the light ones: 10,
                // then 8 to 9, then 5 to 7, then 1 to 4.
                if (HighWeaponStatRarity == 10)
                {
                    WeaponsAurasLeftHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[3]);
                    else
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[3]);
                    WeaponsAurasLeftHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    // EnableAuraHeavyAtNet on the receiver rebuilds the color from these four
                    // floats and applies it together with the brightness.
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftHeavyMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 10 && HighWeaponStatRarity > 7)
                {
                    WeaponsAurasLeftHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[2]);
                    else
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[2]);
                    WeaponsAurasLeftHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftHeavyMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 8 && HighWeaponStatRarity > 4)
                {
                    WeaponsAurasLeftHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[1]);
                    else
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[1]);
                    WeaponsAurasLeftHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftHeavyMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 5 && HighWeaponStatRarity > 0)
                {
                    WeaponsAurasLeftHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[0]);
                    else
                        WeaponsAurasLeftHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[0]);
                    WeaponsAurasLeftHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasLeftHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasLeftHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasLeftHeavyMat[id].GetFloat("_Brightness"));
                }
            }
        }
        /// RIGHT Weapon Aura
        else
        {
            for (int i = 0; i < WeaponsAurasRightLight.Count; i++) {
                WeaponsAurasRightLight[i].SetActive(false);
            }

            for (int i = 0; i < WeaponsAurasRightHeavy.Count; i++) {
                WeaponsAurasRightHeavy[i].SetActive(false);
            }

            // Right weapon lookup for the heavy path, under the same presence and parallel-list
            // rules.
            int Weapon = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
            if (PhotonNetwork.room != null)
                photonView.RPC ("DisableAll", PhotonTargets.Others, Left);
            if (CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon] != "0")
            {
                var HighTotalSlot = int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[Weapon]);
                var HighWeaponStatRarity = 0;
                var HighestWeaponStat = string.Empty;
                if (CharacterData.Data.Inv_Items.Item_Slot_1[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_1[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_1[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_2[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_2[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_2[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_3[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_3[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_3[Weapon];
                }
                if (CharacterData.Data.Inv_Items.Item_Slot_4[Weapon] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2)) > HighWeaponStatRarity)
                {
                    HighWeaponStatRarity = int.Parse(CharacterData.Data.Inv_Items.Item_Slot_4[Weapon].Substring(2));
                    HighestWeaponStat = CharacterData.Data.Inv_Items.Item_Slot_4[Weapon];
                }
                // Right-hand heavy tiers mirror the left-hand ones, using the right-hand heavy
                // lists.
                if (HighWeaponStatRarity == 10)
                {
                    WeaponsAurasRightHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[3]);
                    else
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[3]);
                    WeaponsAurasRightHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightHeavyMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 10 && HighWeaponStatRarity > 7)
                {
                    WeaponsAurasRightHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[2]);
                    else
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[2]);
                    WeaponsAurasRightHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightHeavyMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 8 && HighWeaponStatRarity > 4)
                {
                    WeaponsAurasRightHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[1]);
                    else
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[1]);
                    WeaponsAurasRightHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightHeavyMat[id].GetFloat("_Brightness"));
                }
                else if (HighWeaponStatRarity < 5 && HighWeaponStatRarity > 0)
                {
                    WeaponsAurasRightHeavy[id].SetActive(true);
                    if (HighestWeaponStat.Substring(0, 1) == "3")
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", -BrightnessAuraRarity[0]);
                    else
                        WeaponsAurasRightHeavyMat[id].SetFloat("_Brightness", BrightnessAuraRarity[0]);
                    WeaponsAurasRightHeavyMat[id].SetTexture("_Gradient_Color", Auras[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    WeaponsAurasRightHeavyMat[id].SetColor("_Solid_Color", AuraWeaponsColor[int.Parse(HighestWeaponStat.Substring(0, 1)) - 1]);
                    if (PhotonNetwork.room != null)
                        photonView.RPC ("EnableAuraHeavyAtNet", PhotonTargets.Others, id, Left, HighestWeaponStat, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").r, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").b, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").g, WeaponsAurasRightHeavyMat[id].GetColor("_Solid_Color").a, WeaponsAurasRightHeavyMat[id].GetFloat("_Brightness"));
                }
            }
        }
    }

    /// <summary>
    /// Must run before any Enable call or RPC, because it builds all four copy lists and their
    /// material lists. For each weapon object in the four MainCharacterSetupEquipment arrays, it
    /// makes one hidden, slightly enlarged copy under the same parent, using the aura material.
    /// </summary>
    void Awake()
    {
        // The equipment component must be on the same GameObject; without it, GetComponent returns
        // null and the first array access throws.
        var MCS = GetComponent<MainCharacterSetupEquipment>();
        //Set Weapon Auras
        for (int i = 0; i < MCS.WeaponsLeftLight.Length; i++)
        {
            // Instantiate copies the weapon object with its children and components, so the copy
            // has the same mesh and renderer type as the original.
            GameObject Aura = Instantiate(MCS.WeaponsLeftLight[i] as GameObject, MCS.WeaponsLeftLight[i].transform.position, MCS.WeaponsLeftLight[i].transform.rotation) as GameObject;
            // Passing false keeps the copy's local values rather than its world placement, so the
            // world position and rotation given to Instantiate do not place it; the local position
            // and rotation set below do.
            Aura.transform.SetParent(MCS.WeaponsLeftLight[i].transform.parent, false);
            // Scales relative to the copy's own local scale; for example, a weapon at local scale
            // 0.8 gives a copy at 0.804.
            Aura.transform.localScale = Aura.transform.localScale * ScaleMod;
            // The copy sits where the weapon sits, so the shell wraps it.
            Aura.transform.localPosition = MCS.WeaponsLeftLight[i].transform.localPosition;
            Aura.transform.localRotation = MCS.WeaponsLeftLight[i].transform.localRotation;
            // Copies start hidden; only the Enable methods and their RPCs switch one on.
            Aura.SetActive(false);
            // back up material
            if (Aura.GetComponent<MeshRenderer>()){
                // Gives the copy AuraMaterial so it draws as an aura, while the original weapon's
                // renderer keeps its own material.
                Aura.GetComponent<MeshRenderer>().material = AuraMaterial;
                // Stores the material as read back from the renderer. Later SetFloat, SetTexture
                // and SetColor calls go to this stored entry, at the same index as the copy.
                WeaponsAurasLeftLightMat.Add(Aura.GetComponent<MeshRenderer>().material);
            }else if (Aura.GetComponent<SkinnedMeshRenderer>()){
                // Skinned weapons take the same path through SkinnedMeshRenderer; a copy with
                // neither renderer gets no material entry.
                Aura.GetComponent<SkinnedMeshRenderer>().material = AuraMaterial;
                WeaponsAurasLeftLightMat.Add(Aura.GetComponent<SkinnedMeshRenderer>().material);
            }
            // Added in every case, so alignment with the material list holds only when one of the
            // renderer branches above ran.
            WeaponsAurasLeftLight.Add(Aura);
        }
        // Right light weapons, handled with the same steps as the left light loop.
        for (int i = 0; i < MCS.WeaponsRightLight.Length; i++)
        {
            GameObject Aura = Instantiate(MCS.WeaponsRightLight[i] as GameObject, MCS.WeaponsRightLight[i].transform.position, MCS.WeaponsRightLight[i].transform.rotation) as GameObject;
            Aura.transform.SetParent(MCS.WeaponsRightLight[i].transform.parent, false);
            Aura.transform.localScale = Aura.transform.localScale * ScaleMod;
            Aura.transform.localPosition = MCS.WeaponsRightLight[i].transform.localPosition;
            Aura.transform.localRotation = MCS.WeaponsRightLight[i].transform.localRotation;
            Aura.SetActive(false);
            // back up material
            if (Aura.GetComponent<MeshRenderer>()){
                Aura.GetComponent<MeshRenderer>().material = AuraMaterial;
                WeaponsAurasRightLightMat.Add(Aura.GetComponent<MeshRenderer>().material);
            }else if (Aura.GetComponent<SkinnedMeshRenderer>()){
                Aura.GetComponent<SkinnedMeshRenderer>().material = AuraMaterial;
                WeaponsAurasRightLightMat.Add(Aura.GetComponent<SkinnedMeshRenderer>().material);
            }
            WeaponsAurasRightLight.Add(Aura);
        }
        // Left heavy weapons, handled with the same steps, filling the heavy lists that
        // EnableAuraHeavy and EnableAuraHeavyAtNet index.
        for (int i = 0; i < MCS.WeaponsLeftHeavy.Length; i++)
        {
            GameObject Aura = Instantiate(MCS.WeaponsLeftHeavy[i] as GameObject, MCS.WeaponsLeftHeavy[i].transform.position, MCS.WeaponsLeftHeavy[i].transform.rotation) as GameObject;
            Aura.transform.SetParent(MCS.WeaponsLeftHeavy[i].transform.parent, false);
            Aura.transform.localScale = Aura.transform.localScale * ScaleMod;
            Aura.transform.localPosition = MCS.WeaponsLeftHeavy[i].transform.localPosition;
            Aura.transform.localRotation = MCS.WeaponsLeftHeavy[i].transform.localRotation;
            Aura.SetActive(false);
            // back up material
            if (Aura.GetComponent<MeshRenderer>()){
                Aura.GetComponent<MeshRenderer>().material = AuraMaterial;
                WeaponsAurasLeftHeavyMat.Add(Aura.GetComponent<MeshRenderer>().material);
            }else if (Aura.GetComponent<SkinnedMeshRenderer>()){
                Aura.GetComponent<SkinnedMeshRenderer>().material = AuraMaterial;
                WeaponsAurasLeftHeavyMat.Add(Aura.GetComponent<SkinnedMeshRenderer>().material);
            }
            WeaponsAurasLeftHeavy.Add(Aura);
        }
        // Right heavy weapons, handled with the same steps as the other three loops.
        for (int i = 0; i < MCS.WeaponsRightHeavy.Length; i++)
        {
            GameObject Aura = Instantiate(MCS.WeaponsRightHeavy[i] as GameObject, MCS.WeaponsRightHeavy[i].transform.position, MCS.WeaponsRightHeavy[i].transform.rotation) as GameObject;
            Aura.transform.SetParent(MCS.WeaponsRightHeavy[i].transform.parent, false);
            Aura.transform.localScale = Aura.transform.localScale * ScaleMod;
            Aura.transform.localPosition = MCS.WeaponsRightHeavy[i].transform.localPosition;
            Aura.transform.localRotation = MCS.WeaponsRightHeavy[i].transform.localRotation;
            Aura.SetActive(false);
            // back up material
            if (Aura.GetComponent<MeshRenderer>()){
                Aura.GetComponent<MeshRenderer>().material = AuraMaterial;
                WeaponsAurasRightHeavyMat.Add(Aura.GetComponent<MeshRenderer>().material);
            }else if (Aura.GetComponent<SkinnedMeshRenderer>()){
                Aura.GetComponent<SkinnedMeshRenderer>().material = AuraMaterial;
                WeaponsAurasRightHeavyMat.Add(Aura.GetComponent<SkinnedMeshRenderer>().material);
            }
            WeaponsAurasRightHeavy.Add(Aura);
        }
    }
}
