/*
 * Switches the character between stored equipment profiles and reapplies the stats of whatever
 * each profile holds. Each profile is a list of inventory UIDs in CharacterData; the equipped
 * items are rows in the parallel Inv_Items lists, found by UID. EquipProfile and ReEquipProfile
 * share one sequence: strip the base and mod stats of the items still named in the Equiped_*
 * fields, total the new profile's weight, copy the profile's UIDs into those fields, and add the
 * new items' stats. They then tell the local player to recheck its equipment and announce it over
 * Photon by RPC. A static reference set in Awake and a UI panel with one toggle per profile tie
 * this to the rest of the game.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Scene component that owns the profile menu and is reached from other scripts through the static
/// ProfilerChange reference set in Awake.
/// </summary>
public class ChangeProfiles : MonoBehaviour {

	/// <summary>
	/// Root of the profile menu. It must contain GENERIC/MenuProfiles/ProfileN toggles, where N is
	/// SelectedProfile + 1, and its first child is the panel that opens and closes. Only Awake
	/// checks it for null; the other methods use it directly.
	/// </summary>
	public GameObject ProfileUiHolder;
	/// <summary>
	/// Optional player object; every use below is guarded by a null test. When set, it is expected
	/// to carry PlayerScript (with PlayerAnim) and Health, and it receives the StartCheckEquipment
	/// message.
	/// </summary>
	public GameObject LocalPlayer;
	/// <summary>
	/// Prefab spawned by EquipProfile at SpawnPos when the profile actually changes.
	/// </summary>
	public GameObject ProfileChangeParticle;
	/// <summary>
	/// Set only by EnabledProfileholder and never cleared, so it stays null until the panel has
	/// been opened once, and no particle spawns before then.
	/// </summary>
	private GameObject SpawnPos;
	/// <summary>
	/// Static handle to this component, overwritten by every Awake, so the last instance to wake is
	/// the one other scripts reach.
	/// </summary>
	public static ChangeProfiles ProfilerChange;
	// Use this for initialization
	public void Awake () {

		// Registered before the UI lookups, so the static handle exists even if one of the
		// FindChild chains below throws.
		ProfilerChange = this;

		// The holder is optional here, so a scene without the menu still registers the static
		// handle.
		if(ProfileUiHolder) {
	// The menu root is shown only while the server manager's SelectionRoom object is active. It
	// reads MyServerManager, so that singleton must be set before this Awake runs.
	ProfileUiHolder.SetActive(PhotonServerManager.MyServerManager.SelectionRoom.activeSelf);
	// The toggle name is one-based while SelectedProfile is zero-based: profile 0 turns on
	// "Profile1", profile 2 turns on "Profile3". A missing child makes FindChild return null and
	// the GetComponent call throw.
	ProfileUiHolder.transform.FindChild("GENERIC").FindChild("MenuProfiles").FindChild("Profile" + (CharacterData.Data.chara.SelectedProfile + 1)).GetComponent<Toggle>().isOn = true;
	// The panel starts closed; EnabledProfileholder is what opens it.
	ProfileUiHolder.transform.GetChild(0).gameObject.SetActive(false);
		}


		// Assigns the same instance again after the UI setup; the value does not change.
		ProfilerChange = this;
	}

	/// <summary>
	/// Opens the panel and remembers SpawnParticleObj as the place where EquipProfile spawns its
	/// particle.
	/// </summary>
	public void EnabledProfileholder (GameObject SpawnParticleObj) {
		
		SpawnPos = SpawnParticleObj;
	// The toggle is set again on every open because SelectedProfile may have changed, for example
	// through ReEquipProfile or other code, since the menu was last shown.
	ProfileUiHolder.transform.FindChild("GENERIC").FindChild("MenuProfiles").FindChild("Profile" + (CharacterData.Data.chara.SelectedProfile + 1)).GetComponent<Toggle>().isOn = true;
	ProfileUiHolder.transform.GetChild(0).gameObject.SetActive(true);
	}
	/// <summary>
	/// Hides only the panel. SpawnPos is kept, so a later EquipProfile still spawns the particle at
	/// the last opened position.
	/// </summary>
	public void DisabledProfileholder () {
		ProfileUiHolder.transform.GetChild(0).gameObject.SetActive(false);
	}
	//profile stuffs
	public void ReEquipProfile () {
		// MLand is the selected profile, so this method reloads whatever SelectedProfile holds.
		int MLand = CharacterData.Data.chara.SelectedProfile;
		{
			//starts current profile examinasion breaks into different sections Removing current stat 
			CharacterData.Data.RemoveBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID)]);
			// These removals look items up by the Equiped_* UIDs before the copy step further down
			// overwrites them, so they subtract the outgoing items. Moving this block below the
			// copy would subtract the new items instead. Body armor contributes to three base
			// stats (primary, secondary and energy), while head armor contributes only its
			// primary.
			CharacterData.Data.RemoveBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.RemoveBase("HEA" + CharacterData.Data.Inv_Items.Item_Base_Secondary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.RemoveBase("ENE" + CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			// The attack values removed here come from PlayerAttackBaseLeft/Right stored on chara.
			// The add step further down builds ATL/ATR from the weapons' Item_Base_Primary
			// instead.
			CharacterData.Data.RemoveBase("ATL" + CharacterData.Data.chara.PlayerAttackBaseLeft);
			CharacterData.Data.RemoveBase("ATR" + CharacterData.Data.chara.PlayerAttackBaseRight);
		}
		{
			//Checks for Current Profile Armor Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID);
			// MyVal is the head item's row. Every Inv_Items list used in this block is indexed by
			// that same row, so the lists must stay the same length and order, and the UID must
			// exist. A -1 from IndexOf is not checked before indexing.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			// A socket counts only if it is not "--" and lies within the item's Item_Total_Slots.
			// For example, with Total_Slots "2", slots 1 and 2 are removed if filled, and slots 3
			// and 4 are skipped whatever they hold. int.Parse throws if Total_Slots is not a whole
			// number.
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Armor Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID);
			// Same removal pattern for the body item: four Extra mods always, then sockets gated
			// by "--" and the slot count.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			// The same slot-count gate as the head block; index 0 in Total_Slots means no sockets
			// are read at all.
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Left Hand Weapon Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
			// The left-hand weapon row is looked up by Equiped_L_Weapon_Item_UID, which still
			// holds the outgoing weapon at this point.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Right Hand Weapon Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
			// The right-hand weapon is handled last, by the same pattern. Offhand items are not
			// part of the mod removal or addition.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			// Computes the weight of the profile being loaded, not the outgoing one. It reads
			// EquipedProfileUIDs directly rather than the Equiped_* fields.
			float MaxWeight = 0;
			float MyEquipedItemWeight = 0;
			int MyEquipedWeight = -1;
			// The loop covers the entries from index 2 up to Count - 3. With a 12-entry profile, z
			// runs 2..9: head, body, right weapon, left weapon and four offhands. The last two
			// entries are left out, and the last one is written below.
			for(int z = 2; z < CharacterData.Data.chara.EquipedProfileUIDs[MLand].Count - 2; z++) {
				MyEquipedWeight = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][z]);
				// The body slot at z == 3 is not added to the carried total; it sets the capacity
				// instead. It is read without the -1 check the other slots get, so its UID must
				// resolve to an inventory row. If the list has fewer than 6 entries, z never
				// reaches 3, MaxWeight stays 0 and any positive load counts as overweight.
				if(z == 3) {
					// Capacity is the body weight scaled by one plus the skill modifier at index
					// 4. For example, body weight "10" and a modifier of 0.5 give 10 + 10 × 0.5 =
					// 15.
					MaxWeight = float.Parse(CharacterData.Data.Inv_Items.Item_Weight[MyEquipedWeight]) + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[MyEquipedWeight]) * CharacterData.Data.chara.PlayerSkillsMods[4];
				} else if(MyEquipedWeight != -1) {
					// UIDs not found in the inventory, such as "null" offhands, return -1 and add
					// nothing. For example, head 2, right 4, left 3 and one offhand 5 give a total
					// of 14.
					MyEquipedItemWeight = MyEquipedItemWeight + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[MyEquipedWeight]);
				}
			}
			// The carried total is stored as text in the profile's last entry. In the example
			// above, "14" goes into index 11 of a 12-entry list.
			CharacterData.Data.chara.EquipedProfileUIDs[MLand][CharacterData.Data.chara.EquipedProfileUIDs[MLand].Count - 1] = MyEquipedItemWeight.ToString();
			// Strictly greater counts as overweight. A load of 14 against a capacity of 15 passes,
			// and a load equal to the capacity also passes.
			if(MaxWeight < MyEquipedItemWeight) {
				CharacterData.Data.isOverWeight = true;
				if(LocalPlayer) {
					// The animator float IdleId switches between 1 (overweight) and 0 (not
					// overweight).
					LocalPlayer.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId", 1);
				}
			} else {
				CharacterData.Data.isOverWeight = false;
				if(LocalPlayer) {
					LocalPlayer.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId", 0);
				}
			}
			// The OVERWEIGHT indicator is optional; when it is found, its first child mirrors
			// isOverWeight.
			if(GameObject.Find("OVERWEIGHT")) {
				GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(CharacterData.Data.isOverWeight);
			}
		}
		{
			// Profile layout by index: 2 head, 3 body, 4 right weapon, 5 left weapon, 6–9 offhands
			// 1–4. From here on, the Equiped_* fields name the new profile's items.
			CharacterData.Data.chara.Equiped_Head_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][2];
			CharacterData.Data.chara.Equiped_Body_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][3];
			CharacterData.Data.chara.Equiped_R_Weapon_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][4];
			CharacterData.Data.chara.Equiped_L_Weapon_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][5];
			CharacterData.Data.chara.Equiped_Offhand_1_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][6];
			CharacterData.Data.chara.Equiped_Offhand_2_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][7];
			CharacterData.Data.chara.Equiped_Offhand_3_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][8];
			CharacterData.Data.chara.Equiped_Offhand_4_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[MLand][9];

			// Head, body and both weapons are looked up without a "NULL" test, so these four
			// profile entries must always hold UIDs that exist in the inventory.
			CharacterData.Data.chara.Equiped_Head_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][2])];
			CharacterData.Data.chara.Equiped_Body_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][3])];
			CharacterData.Data.chara.Equiped_R_Weapon_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][4])];
			CharacterData.Data.chara.Equiped_L_Weapon_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][5])];

			// Offhands may be empty. Any casing of "null" gives an empty Item_ID, and other values
			// are looked up as inventory UIDs.
			if(CharacterData.Data.chara.EquipedProfileUIDs[MLand][6].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_1_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_1_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][6])];
			}
			if(CharacterData.Data.chara.EquipedProfileUIDs[MLand][7].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_2_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_2_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][7])];
			}
			if(CharacterData.Data.chara.EquipedProfileUIDs[MLand][8].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_3_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_3_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][8])];
			}
			if(CharacterData.Data.chara.EquipedProfileUIDs[MLand][9].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_4_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_4_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[MLand][9])];
			}
		}



		{
			//equips our loaded profile Add the Base Stats to the active Profile 
			CharacterData.Data.AddBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID)]);
			// Base stats are added back from the UIDs assigned just above, which mirrors the
			// removal step with the new items.
			CharacterData.Data.AddBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.AddBase("HEA" + CharacterData.Data.Inv_Items.Item_Base_Secondary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.AddBase("ENE" + CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			// ATL and ATR come from each weapon's Item_Base_Primary, not from the PlayerAttackBase
			// values that the removal step used.
			CharacterData.Data.AddBase("ATL" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
			CharacterData.Data.AddBase("ATR" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
		}

		{
			//Checks for Current Profile Armor Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID);
			// Adds the new head item's four Extra mods and its filled sockets, with the same "--"
			// and slot-count gates as the removal. The two steps therefore stay symmetric as long
			// as an item's data does not change while it is equipped.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Armor Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID);
			// Body mods are added by the same rules, so a socket beyond Item_Total_Slots is never
			// applied even if it holds a value.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Left Hand Weapon Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
			// Left-hand weapon mods are applied from the row of the newly assigned
			// Equiped_L_Weapon_Item_UID.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Right Hand Weapon Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
			// Right-hand weapon mods finish the stat application; offhands again contribute no
			// mods.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}

		if(LocalPlayer) {
			// Sent only after every stat change, so the player's handler sees the new equipment
			// and totals.
			LocalPlayer.SendMessage("StartCheckEquipment");
		}
		{
			//checks if what shields are active if any then calls update on everyone else so they can see our equipment
			string Shield1 = string.Empty;
			// The four icon names stay empty unless the matching offhand holds an item.
			string Shield2 = string.Empty;
			string Shield3 = string.Empty;
			string Shield4 = string.Empty;
			// Only the exact lowercase text "null" counts as an empty offhand here, while the
			// Item_ID step above accepts any casing.
			if(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID != "null") {
				Shield1 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
			}
			if(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID != "null") {
				Shield2 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
			}
			if(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID != "null") {
				Shield3 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
			}
			if(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID != "null") {
				Shield4 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
			}

			// The announcement runs only while the player's PlayerScript is enabled.
			if(LocalPlayer && LocalPlayer.GetComponent<PlayerScript>().enabled) {
				// Health.Start is called directly after all AddBase and AddMod calls, so whatever
				// it reads from CharacterData already reflects the new profile.
				LocalPlayer.GetComponent<Health>().Start();
				// Offline play skips the RPC entirely in this method.
				if(PhotonNetwork.connected) {
					// Rooms whose GameType property is "2" use AddPvpPlayer. It carries the team
					// from PlayerPrefs and sends empty strings in place of the four shield icons.
					if(PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
						GetComponent<PhotonView>().RPC("AddPvpPlayer", PhotonTargets.All, LocalPlayer.name, PlayerPrefs.GetString("PlayerName"), PlayerPrefs.GetInt("PlayerTeam"), PhotonNetwork.player, CharacterData.Data.chara.Player_Level, string.Empty, string.Empty, string.Empty, string.Empty, CharacterData.Data.chara.GuildName);
					} else {
						// Every other case uses AddPlayer with the shield icon names.
						// PhotonTargets.All also runs it on this client, and the call needs a
						// PhotonView on this same object.
						GetComponent<PhotonView>().RPC("AddPlayer", PhotonTargets.All, LocalPlayer.name, PlayerPrefs.GetString("PlayerName"), PhotonNetwork.player, CharacterData.Data.chara.Player_Level, Shield1, Shield2, Shield3, Shield4, CharacterData.Data.chara.GuildName);
					}
				}
			}
			}
	}
	/// <summary>
	/// Switches to ProfileId and then does what ReEquipProfile does for the selected profile, plus
	/// the menu toggle sync and the particle spawn.
	/// </summary>
	public void EquipProfile (int ProfileId) {
		// The secondary-event counter is updated before the same-profile check. A click on the
		// already active profile still adds 1 when the event is SameProfile, the room's GameType
		// is not "2" and the server manager has started.
		if(PhotonNetwork.room != null)
		{
		if (PhotonNetwork.room.customProperties["GameType"].ToString() != "2")
		{
			if (PhotonServerManager.MyServerManager.Started)
			{
				if(EventsController.Events.MySecondaryEvent == EventsController.SecondaryEvents.SameProfile)
					EventsController.Events.AddToSecondaryEvent(1);
			}
		}
		}

		// Re-selecting the current profile stops here, with no particle and no stat changes.
		if(CharacterData.Data.chara.SelectedProfile == ProfileId) {
			return;
		}
		// SelectedProfile changes first, but the Equiped_* fields still name the old items until
		// the copy step, which the removal below depends on.
		CharacterData.Data.chara.SelectedProfile = ProfileId;

		// Keeps the menu in line with the new selection; ProfileId 1 turns on "Profile2".
		ProfileUiHolder.transform.FindChild("GENERIC").FindChild("MenuProfiles").FindChild("Profile" + (CharacterData.Data.chara.SelectedProfile + 1)).GetComponent<Toggle>().isOn = true;
		// The particle appears only once EnabledProfileholder has supplied a position.
		if(SpawnPos != null) {
			Instantiate(ProfileChangeParticle, SpawnPos.transform.position, Quaternion.identity);
		}

		{
			//starts current profile examinasion breaks into different sections Removing current stat 
			CharacterData.Data.RemoveBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID)]);
			// The old body item's primary, secondary and energy are removed; each is matched by an
			// add step after the swap.
			CharacterData.Data.RemoveBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.RemoveBase("HEA" + CharacterData.Data.Inv_Items.Item_Base_Secondary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.RemoveBase("ENE" + CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			// As in ReEquipProfile, attack removal uses the values stored on chara rather than the
			// weapon rows.
			CharacterData.Data.RemoveBase("ATL" + CharacterData.Data.chara.PlayerAttackBaseLeft);
			CharacterData.Data.RemoveBase("ATR" + CharacterData.Data.chara.PlayerAttackBaseRight);
		}
		{
			//Checks for Current Profile Armor Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID);
			// Removes the old head item's mods; MyVal indexes all the parallel Inv_Items lists and
			// must not be -1.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			// The socket gate works as before: socket k counts only when it is not "--" and
			// Item_Total_Slots is at least k.
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Armor Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID);
			// Old body item mods, by the same pattern as the head.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Left Hand Weapon Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
			// Old left-hand weapon mods; the UID still refers to the outgoing profile here.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Right Hand Weapon Items and Removes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
			// Old right-hand weapon mods, the last removal before the weight pass.
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]); 
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.RemoveMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			// The weight pass reads the incoming profile through ProfileId, which now equals
			// SelectedProfile, so it matches the MLand path in ReEquipProfile.
			float MaxWeight = 0;
			float MyEquipedItemWeight = 0;
			int MyEquipedWeight = -1;
			// The same index range as before: 2 up to Count - 3, with the body at z == 3 setting
			// the capacity.
			for(int z = 2; z < CharacterData.Data.chara.EquipedProfileUIDs[ProfileId].Count - 2; z++) {
				MyEquipedWeight = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][z]);
				if(z == 3) {
					// The same capacity rule: body weight × (1 + skill modifier at index 4).
					MaxWeight = float.Parse(CharacterData.Data.Inv_Items.Item_Weight[MyEquipedWeight]) + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[MyEquipedWeight]) * CharacterData.Data.chara.PlayerSkillsMods[4];
				} else if(MyEquipedWeight != -1) {
					MyEquipedItemWeight = MyEquipedItemWeight + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[MyEquipedWeight]);
				}
			}
			// The carried total is written back into the last entry of the incoming profile.
			CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][CharacterData.Data.chara.EquipedProfileUIDs[ProfileId].Count - 1] = MyEquipedItemWeight.ToString();
			// isOverWeight is set from a strict comparison; equal values count as not overweight.
			if(MaxWeight < MyEquipedItemWeight) {
				CharacterData.Data.isOverWeight = true;
				if(LocalPlayer) {
					LocalPlayer.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId", 1);
				}
			} else {
				CharacterData.Data.isOverWeight = false;
				if(LocalPlayer) {
					LocalPlayer.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId", 0);
				}
			}
			// The indicator is found by name on each call, and only if it exists.
			if(GameObject.Find("OVERWEIGHT")) {
				GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(CharacterData.Data.isOverWeight);
			}
		}
		{
			// The new profile's UIDs replace the equipped ones, using the same 2–9 index layout as
			// ReEquipProfile.
			CharacterData.Data.chara.Equiped_Head_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][2];
			CharacterData.Data.chara.Equiped_Body_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][3];
			CharacterData.Data.chara.Equiped_R_Weapon_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][4];
			CharacterData.Data.chara.Equiped_L_Weapon_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][5];
			CharacterData.Data.chara.Equiped_Offhand_1_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][6];
			CharacterData.Data.chara.Equiped_Offhand_2_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][7];
			CharacterData.Data.chara.Equiped_Offhand_3_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][8];
			CharacterData.Data.chara.Equiped_Offhand_4_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][9];

			// The four core slots need valid UIDs, because IndexOf returning -1 would break the
			// Item_Base_ID lookup.
			CharacterData.Data.chara.Equiped_Head_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][2])];
			CharacterData.Data.chara.Equiped_Body_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][3])];
			CharacterData.Data.chara.Equiped_R_Weapon_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][4])];
			CharacterData.Data.chara.Equiped_L_Weapon_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][5])];

			// An empty offhand in any casing of "null" clears its Item_ID.
			if(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][6].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_1_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_1_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][6])];
			}
			if(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][7].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_2_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_2_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][7])];
			}
			if(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][8].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_3_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_3_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][8])];
			}
			if(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][9].ToUpper() == "NULL") {
				CharacterData.Data.chara.Equiped_Offhand_4_Item_ID = string.Empty;
			} else {
				CharacterData.Data.chara.Equiped_Offhand_4_Item_ID = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ProfileId][9])];
			}
		}

		{
			//equips our loaded profile Add the Base Stats to the active Profile 
			CharacterData.Data.AddBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID)]);
			// Base stats of the incoming head and body are added to match the earlier removals.
			CharacterData.Data.AddBase("DEF" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.AddBase("HEA" + CharacterData.Data.Inv_Items.Item_Base_Secondary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			CharacterData.Data.AddBase("ENE" + CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]);
			// Weapon attack bases come from each weapon's primary value.
			CharacterData.Data.AddBase("ATL" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
			CharacterData.Data.AddBase("ATR" + CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
		}

		{
			//Checks for Current Profile Armor Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Head_Item_UID);
			// New head mods are applied under the same gates as the removal.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Armor Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID);
			// New body mods.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Left Hand Weapon Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
			// New left-hand weapon mods.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}
		{
			//Checks for Current Profile Right Hand Weapon Items and Addes Stats
			int MyVal = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
			// New right-hand weapon mods.
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_1[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_2[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_3[MyVal]);
			CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Extra_4[MyVal]);
			if(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal] != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 0) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_1[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 1) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_2[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]  != "--" && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 2) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_3[MyVal]);
			}
			if(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal] != "--"  && int.Parse(CharacterData.Data.Inv_Items.Item_Total_Slots[MyVal]) > 3) {
				CharacterData.Data.AddMod(CharacterData.Data.Inv_Items.Item_Slot_4[MyVal]);
			}
		}

		if(LocalPlayer) {
			// Tells the player object to recheck its equipment after the stats are settled.
			LocalPlayer.SendMessage("StartCheckEquipment");
		}
		{
			//checks if what shields are active if any then calls update on everyone else so they can see our equipment
			string Shield1 = string.Empty;
			string Shield2 = string.Empty;
			string Shield3 = string.Empty;
			string Shield4 = string.Empty;
			// Shield icons are gathered only for offhands that do not hold exactly "null".
			if(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID != "null") {
				Shield1 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)];
			}
			if(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID != "null") {
				Shield2 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)];
			}
			if(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID != "null") {
				Shield3 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)];
			}
			if(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID != "null") {
				Shield4 = CharacterData.Data.Inv_Items.Icon_Name[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)];
			}

			// The announcement is made only while PlayerScript is enabled; Health.Start runs first
			// with the new stats.
			if(LocalPlayer && LocalPlayer.GetComponent<PlayerScript>().enabled) {
				LocalPlayer.GetComponent<Health>().Start();
				// Unlike ReEquipProfile, this path sends the RPC without testing
				// PhotonNetwork.connected, and with no room it takes the AddPlayer branch.
				// GameType "2" sends the team and blank shield icons.
				if(PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2") {
					GetComponent<PhotonView>().RPC("AddPvpPlayer", PhotonTargets.All, LocalPlayer.name, PlayerPrefs.GetString("PlayerName"), PlayerPrefs.GetInt("PlayerTeam"), PhotonNetwork.player, CharacterData.Data.chara.Player_Level, string.Empty, string.Empty, string.Empty, string.Empty, CharacterData.Data.chara.GuildName);
				} else {
					// Non-PvP rooms receive the four shield icon names, so other clients can show
					// this player's offhands.
					GetComponent<PhotonView>().RPC("AddPlayer", PhotonTargets.All, LocalPlayer.name, PlayerPrefs.GetString("PlayerName"), PhotonNetwork.player, CharacterData.Data.chara.Player_Level, Shield1, Shield2, Shield3, Shield4, CharacterData.Data.chara.GuildName);
				}
			}
		}
	}
}
