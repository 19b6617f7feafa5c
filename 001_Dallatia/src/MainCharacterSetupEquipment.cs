/*
 * Builds the visible loadout of a networked player character. It shows the head, body armor and
 * weapon meshes that match the equipped items, gives them materials loaded from Resources plus
 * per-profile color overrides, picks the light or heavy animator, and sets speed, resistances and
 * PvP points. On the owning client, Awake schedules StartCheckEquipment, which reads CharacterData
 * and then sends CheckEquipmentNet, buffered, to the other clients so their copy mirrors it by
 * array index and material name. Armor abilities run ActivateArmorAbility locally and
 * ActivateArmorAbilityNet remotely. Timed Invoke calls then end them, and ReloadAbility refills
 * the ITEM 5 bar before another use is allowed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// There is one of these components per player object. The Inspector arrays are read as parallel
/// tables: an index found in WeaponsID, HeadID or ArmorID selects the matching entry in the mesh,
/// ability, icon and option arrays. CheckEquipmentNet sends those indices across the network, so
/// every client's copy of the prefab must list the same items in the same order.
/// </summary>
public class MainCharacterSetupEquipment : Photon.MonoBehaviour {

	/// <summary>
	/// Character record of the local player, used for the equipped item IDs and UIDs. Awake takes
	/// the CharacterData.Data static and falls back to the component on the _CharacterLocalData
	/// object when that static is still null. Remote copies never build their look from this
	/// record; they get it through CheckEquipmentNet instead.
	/// </summary>
	private CharacterData Data;
	/// <summary>
	/// Holds -1 until StartCheckEquipment runs with a left weapon equipped. It then stores the
	/// numeric three-digit prefix of the weapon ID (for example 123 for an ID starting with "123"),
	/// not the array index used to pick the meshes.
	/// </summary>
	public int CurrentSelectionLeftWeapon = -1;
	/// <summary>
	/// Follows the same rule as the left selection, set from the right weapon ID prefix in
	/// StartCheckEquipment.
	/// </summary>
	public int CurrentSelectionRightWeapon = -1;
	
	/// <summary>
	/// Four weapon mesh tables share one index. StartCheckEquipment finds the weapon prefix in
	/// WeaponsID and uses that position in whichever left or right table matches the armor weight,
	/// so a weapon must sit at the same position in all four tables.
	/// </summary>
	public GameObject[] WeaponsLeftLight;
	public GameObject[] WeaponsRightLight;
	public GameObject[] WeaponsLeftHeavy;
	public GameObject[] WeaponsRightHeavy;
	/// <summary>
	/// Heal behaviour per weapon, indexed like WeaponsID and the weapon mesh tables.
	/// CheckEquipmentNet rejects a weapon index that is not below this array's length, because it
	/// reads the entry at that index once the weapon is shown.
	/// </summary>
	public HealOptions[] MyHealWeaponOptions;
	/// <summary>
	/// Options of the currently equipped left and right weapons. They are copied from
	/// MyHealWeaponOptions whenever a weapon is put on locally or received through
	/// CheckEquipmentNet, and they keep their old values when a slot is skipped.
	/// </summary>
	public HealOptions MyHealWeaponOptionsLeft;
	public HealOptions MyHealWeaponOptionsRight;

	/// <summary>
	/// None is also the value ReturnHealthOption returns when a weapon prefix is not listed in
	/// WeaponsID.
	/// </summary>
	public enum HealOptions{
		None,
		PlayerHealth,
		PlayerEnergy,
		PlayerDamage
	}

	/// <summary>
	/// Body armor meshes, indexed like ArmorID. An armor object may have a first child that is the
	/// shoulder piece; that child gets its own material, named after the armor's material with
	/// "_Sh" appended.
	/// </summary>
	public GameObject[] Armor;
	/// <summary>
	/// Armor family keys compared against the equipped body ID. ActivateArmorAbility matches the
	/// raw three-character prefix, while StartCheckEquipment matches the prefix after a round trip
	/// through int, so an entry has to match both forms to work in both places.
	/// </summary>
	public string[] ArmorID;
	public float[] ArmorDashRegen;
	/// <summary>
	/// Ability objects per armor index. ActivateArmorAbility switches the matching one on and reads
	/// its DisableObjectAfterTime.TimeOfAbility to time the end of the ability. The SetActive call
	/// is skipped for a null entry.
	/// </summary>
	public GameObject[] ArmorAbilities;
	/// <summary>
	/// Icons per armor index. StartCheckEquipment shows the matching icon on the ITEM 5 ability bar
	/// and on the inventory special button when it puts the armor on.
	/// </summary>
	public Sprite[] ArmorAbilitiesIcons;
	/// <summary>
	/// True from activation until ReloadAbility has refilled the bar. While it is true,
	/// ActivateArmorAbility returns at once, so a second activation cannot start during the ability
	/// or its cooldown.
	/// </summary>
	public bool AbilityInUse;
	
	public GameObject[] BulletsType;
	
	public float FireRateL;
	public float FireRateR;

	/// <summary>
	/// Weapon family keys. StartCheckEquipment compares them with the first three digits of the
	/// equipped weapon ID after those pass through int, so a prefix such as "045" is looked up as
	/// "45". ReturnHealthOption compares them with the raw three characters.
	/// </summary>
	public string[] WeaponsID;
	
	public GameObject[] Head;
	/// <summary>
	/// Head meshes for the light and heavy bodies, indexed by the position of the head prefix in
	/// HeadID. Both sets are switched off before one entry is switched on, so only one head is ever
	/// visible.
	/// </summary>
	public GameObject[] HeadLight;
	public GameObject[] HeadHeavy;
	public string[] HeadID;
	
	public GameObject[] OffHand;
	public string[] OffHandID;
	
	int CurrentSelectionOffHand1;
	int CurrentSelectionOffHand2;
	int CurrentSelectionOffHand3;
	int CurrentSelectionOffHand4;
	

	/// <summary>
	/// Controller and avatar are swapped as a pair together with HeavyArmor. Heavy armor gets
	/// HeavyController with HeavyControllerAvatar; light armor gets the light pair.
	/// </summary>
	public RuntimeAnimatorController LightController;
	public RuntimeAnimatorController HeavyController;

	public Avatar LightControllerAvatar;
	public Avatar HeavyControllerAvatar;
	
	/// <summary>
	/// Awake sets this to the instance owned by this client, or to a scene-owned one, which gives
	/// other scripts a static handle to the local player's setup. Copies that belong to remote
	/// players do not overwrite it.
	/// </summary>
	public static MainCharacterSetupEquipment MySetup;
	
	/// <summary>
	/// Cached in StartCheckEquipment just before the resistance boosts are added to it.
	/// </summary>
	Health myHealth;
	
	/// <summary>
	/// PvP points per armor index. An armor index beyond the end of this array leaves selPvpPoints
	/// unchanged.
	/// </summary>
	public int[] ArmourPvpPoints;
	/// <summary>
	/// These four lists stay index-aligned. Awake appends one entry to each for every loaded
	/// material, so position i in MaterialNames gives the material and its original main and
	/// emission colors. Every lookup in this class goes through MaterialNames.IndexOf and then
	/// reads the other lists at that position.
	/// </summary>
	public List<Material> AllEquipementMaterials = new List<Material>();
	public List<Color> AllEquipementMaterialsColorMain = new List<Color>();
	public List<Color> AllEquipementMaterialsColorEmissive = new List<Color>();
	public List<string> MaterialNames = new List<string>();
	/// <summary>
	/// Starts at 5 and is replaced from ArmourPvpPoints whenever an armor is applied with an index
	/// that table covers.
	/// </summary>
	public int selPvpPoints=5;
	/// <summary>
	/// Records which mesh set is showing. The body block of StartCheckEquipment rebuilds weapons
	/// and head only when this flag disagrees with the armor type. Its head block later chooses
	/// heavy or light from this flag.
	/// </summary>
	public bool HeavyArmor;
	
	/// <summary>
	/// On the owning client, starts the ability of the equipped body armor, records a usage stat,
	/// tells the other clients and schedules the end of the ability.
	/// </summary>
	void ActivateArmorAbility()
	{
		// Ignored while a previous activation is still running or reloading.
		if (AbilityInUse) {
			return;
		}
		// Only the owner drives activation; other clients learn of it through
		// ActivateArmorAbilityNet.
		if (photonView.isMine) {
			AbilityInUse = true;
			string local_digit;
			// The armor family is the first three characters of the body ID, for example "401"
			// from an ID that begins with those digits. IDs shorter than three characters are used
			// whole. Usage stats are counted only in the three-or-more branch.
			if (Data.chara.Equiped_Body_Item_ID.Length >= 3) {
				local_digit = Data.chara.Equiped_Body_Item_ID.Substring (0, 3);

				// Prefixes 401, 402 and 403 each increment their own usage stat. Any other prefix
				// records nothing but still activates. These reads go through CharacterData.Data
				// rather than the cached Data field.
				if (CharacterData.Data.chara.Equiped_Body_Item_ID.Substring (0, 3) == "401") {
					GameStats.AllTheStats.IncreaseStat ("LightArmourAbilityUsed", 1);
				} else if (CharacterData.Data.chara.Equiped_Body_Item_ID.Substring (0, 3) == "402") {
					GameStats.AllTheStats.IncreaseStat ("MedicArmourAbilityUsed", 1);
				} else if (CharacterData.Data.chara.Equiped_Body_Item_ID.Substring (0, 3) == "403") {
					GameStats.AllTheStats.IncreaseStat ("HeavyArmourAbilityUsed", 1);
				}
			} else {
				local_digit = Data.chara.Equiped_Body_Item_ID;
			}
			// Array.IndexOf gives -1 when the family is not listed in ArmorID.
			int index = System.Array.IndexOf (ArmorID, local_digit); 
			if (index != -1 && ArmorAbilities [index] != null) {
				ArmorAbilities [index].SetActive (true);
			}
			// Other clients treat index 0 as invisibility, because ActivateArmorAbilityNet sends
			// InvisibleOn for it. Its end is scheduled as SendDisableInv, which broadcasts
			// InvisibleOff. Every other ability ends through DisableActivity, which starts the
			// reload. Both wait the ability object's TimeOfAbility seconds.
			if (index == 0) {
				Invoke ("SendDisableInv", ArmorAbilities [index].GetComponent<DisableObjectAfterTime> ().TimeOfAbility);
			} else {
				Invoke ("DisableActivity", ArmorAbilities [index].GetComponent<DisableObjectAfterTime> ().TimeOfAbility);

			}
			// The full body ID is sent, not the prefix, so receivers repeat the same prefix rule.
			// Targets are Others only and the call is not buffered, so a player who joins later
			// does not replay it.
			photonView.RPC ("ActivateArmorAbilityNet", PhotonTargets.Others, Data.chara.Equiped_Body_Item_ID);
		}
	}
	
	/// <summary>
	/// Remote side of an activation. It repeats the prefix lookup on this client's ArmorID, shows
	/// the ability object and, for index 0, sends InvisibleOn to the components on this object. It
	/// touches neither AbilityInUse nor any timer; the owner's later InvisibleOff broadcast is what
	/// ends the invisibility.
	/// </summary>
	[PunRPC]
	void ActivateArmorAbilityNet(string BodyId)
	{
		string local_digit;
		if (BodyId.Length >= 3) {
			local_digit =BodyId.Substring (0, 3);
		} else {
			local_digit = BodyId;
		}
		// Looks the prefix up in this client's own ArmorID; a family that is not listed does
		// nothing at all.
		int index = System.Array.IndexOf (ArmorID, local_digit);
		if (index != -1) {
			if (ArmorAbilities [index] != null) {
				
				ArmorAbilities [index].SetActive (true);
			}
			if (index == 0) {
				// SendMessage uses the default RequireReceiver option here, so Unity logs an error
				// if no component on this object has an InvisibleOn method.
				gameObject.SendMessage ("InvisibleOn");
			}
        }
	}
	
	/// <summary>
	/// Queues an InvisibleOff call for all clients through RPCManager, addressed by this object's
	/// name, so the owner also becomes visible again.
	/// </summary>
	void SendDisableInv()
	{
		RPCManager.RPCS.AddRPC (transform.name, PhotonTargets.All, "InvisibleOff");

	}
	
	/// <summary>
	/// Ends a non-invisibility ability on the owner. Any pending SendDisableInv is cancelled, the
	/// ITEM 5 bar is emptied and ReloadAbility starts refilling it.
	/// </summary>
	void DisableActivity()
	{
		if (photonView.isMine) { 
			if (IsInvoking ("SendDisableInv")) {
				CancelInvoke ("SendDisableInv");
			}
			// GameObject.Find searches by name on every call, so the ability bar must exist in the
			// scene under the name ITEM 5.
			GameObject.Find("ITEM 5").GetComponent<EnergyBar> ().valueCurrent = 0;
			StartCoroutine("ReloadAbility");
		}

	}
	
	/// <summary>
	/// Refills the ability bar by one unit per second and clears AbilityInUse when it is full. With
	/// valueMax at 180, times reaches 180 after 180 one-second waits. The check 180 &lt; 180 then
	/// fails and the loop ends, so the cooldown lasts about three minutes.
	/// </summary>
	IEnumerator ReloadAbility()
	{
		if (photonView.isMine) {
			EnergyBar AbilityBar= GameObject.Find("ITEM 5").GetComponent<EnergyBar> ();
			int times = 0;
			AbilityBar.valueMax = 180;
			// A do-while, so at least one wait happens even if the bar already shows full.
			// valueCurrent is overwritten from the counter rather than incremented, so a value
			// written to the bar by other code during the reload does not shorten it.
			do {
				times++;
				yield return new WaitForSeconds (1);
				AbilityBar.valueCurrent = times;
			} while(AbilityBar.valueCurrent < AbilityBar.valueMax);
			// ActivateArmorAbility can run again only after this line.
			AbilityInUse = false;
		}
	}

	/// <summary>
	/// Runs on every copy of the player. It resolves the character record, registers the local
	/// instance, makes sure every recolorable mesh has a TextureConvertGrayscale component, and
	/// loads the equipment materials. Only the owner then schedules StartCheckEquipment.
	/// </summary>
	void Awake()
	{
		// Falls back to a scene search when the CharacterData static is not assigned yet.
		Data = CharacterData.Data;
		if (Data== null) {
			Data = GameObject.Find("_CharacterLocalData").GetComponent<CharacterData>();
		}
		if (photonView.isMine || photonView.isSceneView) {
			MySetup = this;
		}
		// Every recolor path calls GetComponent<TextureConvertGrayscale>().SetTextureAtGrey()
		// without a null check. The component is therefore added here for heads, armor, shoulder
		// children and all weapons, before any equipment code can run.
		for (int i = 0; i < HeadLight.Length; i++) {
			if (HeadLight [i].GetComponent<TextureConvertGrayscale> () == null) {
				HeadLight [i].AddComponent<TextureConvertGrayscale> ();
				
			}
		}
		for (int i = 0; i < HeadHeavy.Length; i++) {
			if (HeadHeavy [i].GetComponent<TextureConvertGrayscale> () == null) {
				HeadHeavy [i].AddComponent<TextureConvertGrayscale> ();
				
			}
		}
		for (int i = 0; i < Armor.Length; i++) {
			if (Armor [i].GetComponent<TextureConvertGrayscale> () == null) {
				Armor [i].AddComponent<TextureConvertGrayscale> ();
				
			}
			// Only the first child of an armor counts as its shoulder piece, matching the
			// GetChild(0) used when shoulder materials are applied.
			if (Armor [i].transform.childCount > 0) {
				if (Armor [i].transform.GetChild (0).GetComponent<TextureConvertGrayscale> () == null) {
					Armor [i].transform.GetChild (0).gameObject.AddComponent<TextureConvertGrayscale> ();
					
				}
			}
			
		}
		for (int i = 0; i < WeaponsLeftHeavy.Length; i++) {
			if (WeaponsLeftHeavy [i].GetComponent<TextureConvertGrayscale> () == null) {
				WeaponsLeftHeavy [i].AddComponent<TextureConvertGrayscale> ();
			}
		}
		for (int i = 0; i < WeaponsLeftLight.Length; i++) {
			if (WeaponsLeftLight [i].GetComponent<TextureConvertGrayscale> () == null) {
				WeaponsLeftLight [i].AddComponent<TextureConvertGrayscale> ();
				
			}
		}
		for (int i = 0; i < WeaponsRightHeavy.Length; i++) {
			if (WeaponsRightHeavy [i].GetComponent<TextureConvertGrayscale> () == null) {
				WeaponsRightHeavy [i].AddComponent<TextureConvertGrayscale> ();
			}
		}
		for (int i = 0; i < WeaponsRightLight.Length; i++) {
			if (WeaponsRightLight [i].GetComponent<TextureConvertGrayscale> () == null) {
				WeaponsRightLight [i].AddComponent<TextureConvertGrayscale> ();
				
			}
		}
		// Only MaterialNames is recreated here. The material and color lists keep their initial
		// empty contents, and all four lists grow together in the loop below.
		MaterialNames = new List<string> ();
		// Loads every Material under a Resources/EquipmentMaterials folder. The asset's own _Color
		// and _EmissionColor are captured here so later code can reset a renderer's material to
		// these originals before it applies a custom tint.
		Object[] objs = Resources.LoadAll ("EquipmentMaterials",typeof(Material));
		for (int i = 0; i < objs.Length; i++) {
			Material mat =objs[i] as Material;
			AllEquipementMaterials.Add(mat);
			AllEquipementMaterialsColorMain.Add(mat.GetColor("_Color"));
			AllEquipementMaterialsColorEmissive.Add(mat.GetColor("_EmissionColor"));
			// Reads back the entry just appended. That entry is at position i only because
			// AllEquipementMaterials is empty when the loop starts. Item base IDs are matched
			// against this name.
			MaterialNames.Add(AllEquipementMaterials[i].name);
		}
		// The local equipment pass runs only for the owner, and only when the socket manager
		// exists and is not in test mode. It runs half a second after Awake, by which time Start
		// has run and set up the ITEM 5 bar.
		if (SocketManagerV2.ZENRELORSockets && !SocketManagerV2.ZENRELORSockets.isTestMode && photonView.isMine) {
			Invoke ("StartCheckEquipment", .5f);
		}
	}
	
	/// <summary>
	/// For the local or scene player, fills the ability bar to its full 180, except in the Tutorial
	/// level or when no ITEM 5 object exists. The first armor ability is therefore available at
	/// once.
	/// </summary>
	void Start () {
		if (photonView.isMine || photonView.isSceneView) {
			if (GameObject.Find ("ITEM 5") && Application.loadedLevelName!="Tutorial") {
				GameObject.Find("ITEM 5").GetComponent<EnergyBar> ().valueMax = 180;
				GameObject.Find("ITEM 5").GetComponent<EnergyBar> ().valueCurrent = 180;
			}
		}
	}
	
	/// <summary>
	/// Adds one second of play time to the stat of the equipped armor family. The first call sets
	/// up a one-second InvokeRepeating of itself. Once there is no local player or no room, a call
	/// cancels the repeat.
	/// </summary>
	void StartCountingPlayTime()
	{
		// Counting happens only while both a local player script and a joined room exist.
		if (PlayerScript.LocalPlayerScript && PhotonNetwork.room != null) {
			if (CharacterData.Data.chara.Equiped_Body_Item_ID.Substring (0, 3) == "401") {
				GameStats.AllTheStats.IncreaseStat ("PlayWithLightArmourTime", 1);
			} else if (CharacterData.Data.chara.Equiped_Body_Item_ID.Substring (0, 3) == "402") {
				GameStats.AllTheStats.IncreaseStat ("PlayWithMedicArmourTime", 1);
			} else if (CharacterData.Data.chara.Equiped_Body_Item_ID.Substring (0, 3) == "403") {
				GameStats.AllTheStats.IncreaseStat ("PlayWithHeavyArmourTime", 1);
			}
			// The IsInvoking check keeps a single repeater. Without it, every tick would start
			// another one and the count would grow faster each second.
			if (!IsInvoking ("StartCountingPlayTime")) {
				InvokeRepeating ("StartCountingPlayTime", 1, 1);
			}
		} else if (IsInvoking ("StartCountingPlayTime")){
			CancelInvoke ("StartCountingPlayTime");
		}
	}
	
	/// <summary>
	/// Runs on the other clients, including ones that join later since the owner sends it buffered,
	/// to mirror the owner's loadout. Indices refer to this prefab's arrays, names are entries in
	/// MaterialNames, and colors are "r,g,b" strings. An invalid value disables only its own slot,
	/// and a disabled slot keeps whatever was showing before.
	/// </summary>
	[PunRPC]
	void CheckEquipmentNet(int HeadId,int LWeaponId, int RWeaponId, int ArmorId,bool HeavyOrNot, bool OverWeight, float SpeedMod, string HeadName, string LWeaponName, string RWeaponName, string ArmorName,string HeadColorText, string HeadColorEmText, string BodyColorText, string BodyColorEmText, string ShoulderColorText, string ShoulderColorEmText, string LWeaponColorText, string LWeaponColorEmText, string RWeaponColorText, string RWeaponColorEmText,int LeftWeaponSpecialEffectId,int LeftWeaponBulletValueId,int RightWeaponSpecialEffectId,int RightWeaponBulletValueId)
	{
		// Set before anything else because the overweight speed choice below depends on it.
		HeavyArmor = HeavyOrNot;

		// Normalizes every color string, so the later float.Parse calls see either three parseable
		// parts or the "300,300,300" marker, which means keep the material's own color. A null
		// becomes the marker, and so does "1,0.5", which has only two parts; "1,0.5,0" passes
		// through unchanged.
		HeadColorText = ColorTextOrDefault (HeadColorText);
		HeadColorEmText = ColorTextOrDefault (HeadColorEmText);
		BodyColorText = ColorTextOrDefault (BodyColorText);
		BodyColorEmText = ColorTextOrDefault (BodyColorEmText);
		ShoulderColorText = ColorTextOrDefault (ShoulderColorText);
		ShoulderColorEmText = ColorTextOrDefault (ShoulderColorEmText);
		LWeaponColorText = ColorTextOrDefault (LWeaponColorText);
		LWeaponColorEmText = ColorTextOrDefault (LWeaponColorEmText);
		RWeaponColorText = ColorTextOrDefault (RWeaponColorText);
		RWeaponColorEmText = ColorTextOrDefault (RWeaponColorEmText);

		// Each index is checked against the set it will index, heavy or light as chosen by
		// HeavyOrNot, and its material name against the loaded names. A failure turns the index
		// into -1 and that slot is skipped. Example: with four heavy heads, HeadId 4 becomes -1.
		GameObject[] headSet = HeavyOrNot ? HeadHeavy : HeadLight;
		if (HeadId < 0 || HeadId >= headSet.Length || !MaterialNames.Contains (HeadName)) {
			HeadId = -1;
		}
		if (ArmorId < 0 || ArmorId >= Armor.Length || !MaterialNames.Contains (ArmorName)) {
			ArmorId = -1;
		}
		GameObject[] leftSet = HeavyOrNot ? WeaponsLeftHeavy : WeaponsLeftLight;
		// Weapon indices are also bounded by MyHealWeaponOptions, because the heal option at the
		// same index is read once the weapon is shown.
		if (LWeaponId < 0 || LWeaponId >= leftSet.Length || LWeaponId >= MyHealWeaponOptions.Length || !MaterialNames.Contains (LWeaponName)) {
			LWeaponId = -1;
		}
		GameObject[] rightSet = HeavyOrNot ? WeaponsRightHeavy : WeaponsRightLight;
		if (RWeaponId < 0 || RWeaponId >= rightSet.Length || RWeaponId >= MyHealWeaponOptions.Length || !MaterialNames.Contains (RWeaponName)) {
			RWeaponId = -1;
		}

		// An overweight owner is slowed to a fixed animator speed: 0.4 in heavy armor, 0.6 in
		// light. Otherwise the sender's SpeedMod is used as it is. The owner reaches the same 0.4
		// as 0.6 minus its 0.2 heavy penalty.
		if (OverWeight) {
			if (HeavyArmor) {
				GetComponent<Animator> ().speed = 0.4f;
			} else {
				GetComponent<Animator> ().speed = 0.6f;
			}
		} else {
			GetComponent<Animator> ().speed = SpeedMod;
		}
		// Scratch buffer reused by every color parse below.
		char[] delimiterChars = { ',' };
		string[] words = new string[0];
		// The effect and bullet-value enums travel as ints and are cast back here. Both weapons
		// are updated even when their mesh index was rejected.
		GetComponent<PlayerScript> ().LeftWeapon.GetComponent<F3DFXController> ().SpecialEffect = (F3DFXController.SpecialEffects)LeftWeaponSpecialEffectId;
		GetComponent<PlayerScript> ().LeftWeapon.GetComponent<F3DFXController> ().SpecialValueType = (F3DFXController.ValueTypes)LeftWeaponBulletValueId;
		
		GetComponent<PlayerScript> ().RightWeapon.GetComponent<F3DFXController> ().SpecialEffect = (F3DFXController.SpecialEffects)RightWeaponSpecialEffectId;
		GetComponent<PlayerScript> ().RightWeapon.GetComponent<F3DFXController> ().SpecialValueType = (F3DFXController.ValueTypes)RightWeaponBulletValueId;

		// The animator controller and avatar swap happens inside the head branch, so it only
		// happens when a valid head index arrives.
		if (HeadId != -1) {
			if (HeavyOrNot) {
				GetComponent<Animator>().runtimeAnimatorController = HeavyController;
				GetComponent<Animator> ().avatar = HeavyControllerAvatar;
				// Both head sets are cleared before one head is enabled, so switching between
				// light and heavy leaves a single head visible.
				for (int i = 0; i < HeadHeavy.Length; i++) {
					HeadHeavy [i].SetActive (false);
				}
				for (int i = 0; i < HeadLight.Length; i++) {
					HeadLight [i].SetActive (false);
				}
				HeadHeavy [HeadId].SetActive (true);
				// Skinned and plain meshes go through the same steps on different renderer types;
				// the else branch expects a MeshRenderer.
				if (HeadHeavy [HeadId].GetComponent<SkinnedMeshRenderer> ()) {
					// Order matters here. The material is assigned first, then its colors are
					// reset to the originals captured in Awake, and only then is a custom tint
					// applied, so the item always starts from the stored asset colors. The
					// validation above has already confirmed that the name is in MaterialNames.
					HeadHeavy [HeadId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (HeadName)];
					HeadHeavy [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (HeadName)]);
					HeadHeavy [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (HeadName)]);


					// The marker string means keep the reset color. For a custom tint,
					// SetTextureAtGrey is called on the item before _Color is set; the emission
					// override below does not call it.
					if (HeadColorText != "300,300,300") {
						words = HeadColorText.Split (delimiterChars);
						// Each part becomes one channel of the float Color constructor, with alpha
						// 1; "1,0.5,0" gives Color(1, 0.5, 0). Any parts after the third are
						// ignored.
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadHeavy [HeadId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						HeadHeavy [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (HeadColorEmText != "300,300,300") {
						words = HeadColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadHeavy [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					// MeshRenderer path, with the same steps as the skinned one above.
					HeadHeavy [HeadId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (HeadName)];
					HeadHeavy [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (HeadName)]);
					HeadHeavy [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (HeadName)]);
					if (HeadColorText != "300,300,300") {
						words = HeadColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadHeavy [HeadId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey();
						HeadHeavy [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (HeadColorEmText != "300,300,300") {
						words = HeadColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadHeavy [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
			} else {
				// Light-armor branch: the same order of steps, using HeadLight and the light
				// controller pair.
				GetComponent<Animator>().runtimeAnimatorController = LightController;
				GetComponent<Animator> ().avatar = LightControllerAvatar;
				for (int i = 0; i < HeadHeavy.Length; i++) {
					HeadHeavy [i].SetActive (false);
				}
				for (int i = 0; i < HeadLight.Length; i++) {
					HeadLight [i].SetActive (false);
				}
				// Exactly one light head is active after this line.
				HeadLight [HeadId].SetActive (true);
				if (HeadLight [HeadId].GetComponent<SkinnedMeshRenderer> ()) {
					HeadLight [HeadId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (HeadName)];
					HeadLight [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (HeadName)]);
					HeadLight [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (HeadName)]);

					if (HeadColorText != "300,300,300") {
						words = HeadColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadLight [HeadId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						HeadLight [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (HeadColorEmText != "300,300,300") {
						words = HeadColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadLight [HeadId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					HeadLight [HeadId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (HeadName)];
					HeadLight [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (HeadName)]);
					HeadLight [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (HeadName)]);
					if (HeadColorText != "300,300,300") {
						words = HeadColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadLight [HeadId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						HeadLight [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (HeadColorEmText != "300,300,300") {
						words = HeadColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						HeadLight [HeadId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
				
			}
		}
		// Only one armor mesh is left active. Its material and tint follow the same
		// reset-then-tint order as the head.
		if (ArmorId != -1) {
			for (int i = 0; i < Armor.Length; i++) {
				Armor [i].SetActive (false);
			}
			// The validation above keeps ArmorId inside the Armor array here.
			Armor [ArmorId].SetActive (true);
			if (Armor [ArmorId].GetComponent<SkinnedMeshRenderer> ()) {
				Armor [ArmorId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (ArmorName)];
				Armor [ArmorId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (ArmorName)]);
				Armor [ArmorId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (ArmorName)]);

				if (BodyColorText != "300,300,300") {
					words = BodyColorText.Split (delimiterChars);
					Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
					Armor [ArmorId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
					Armor [ArmorId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
				}
				if (BodyColorEmText != "300,300,300") {
					words = BodyColorEmText.Split (delimiterChars);
					Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
					Armor [ArmorId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
				}
			} else {
				Armor [ArmorId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (ArmorName)];
				Armor [ArmorId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (ArmorName)]);
				Armor [ArmorId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (ArmorName)]);
				if (BodyColorText != "300,300,300") {
					words = BodyColorText.Split (delimiterChars);
					Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
					Armor [ArmorId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
					Armor [ArmorId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
				}
				if (BodyColorEmText != "300,300,300") {
					words = BodyColorEmText.Split (delimiterChars);
					Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
					Armor [ArmorId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
				}
			}
			// The shoulder child is recolored only when it exists and a material named after the
			// armor material plus "_Sh" was loaded; for an armor material named "X" that is
			// "X_Sh". Otherwise the child keeps its current material.
			if (Armor [ArmorId].transform.childCount > 0 && MaterialNames.Contains (ArmorName + "_Sh")) {
				if (Armor [ArmorId].transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ()) {
					Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (ArmorName + "_Sh")];
					Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (ArmorName + "_Sh")]);
					Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (ArmorName + "_Sh")]);
					if (ShoulderColorText != "300,300,300") {
						words = ShoulderColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (ShoulderColorEmText != "300,300,300") {
						words = ShoulderColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (ArmorName + "_Sh")];
					Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (ArmorName + "_Sh")]);
					Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (ArmorName + "_Sh")]);
					if (ShoulderColorText != "300,300,300") {
						words = ShoulderColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (ShoulderColorEmText != "300,300,300") {
						words = ShoulderColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						Armor [ArmorId].transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
			}

			// PvP points follow the received armor index when the table covers it.
			if (ArmorId<ArmourPvpPoints.Length) {
				selPvpPoints = ArmourPvpPoints[ArmorId];
			}
		}
		// Left weapon: both left sets are cleared, so a switch of weight class leaves one weapon
		// visible. The chosen mesh then gets its material, reset colors and tint in the same way
		// as the head.
		if (LWeaponId != -1) {
			if (HeavyOrNot) {
				for (int i = 0; i < WeaponsLeftHeavy.Length; i++) {
					WeaponsLeftHeavy [i].SetActive (false);
				}
				for (int i = 0; i < WeaponsLeftLight.Length; i++) {
					WeaponsLeftLight [i].SetActive (false);
				}
				
				// The validated index is within the heavy left table, because the check above used
				// the set chosen by the same HeavyOrNot.
				WeaponsLeftHeavy [LWeaponId].SetActive (true);
				if (WeaponsLeftHeavy [LWeaponId].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsLeftHeavy [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (LWeaponName)];
					WeaponsLeftHeavy [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (LWeaponName)]);
					WeaponsLeftHeavy [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (LWeaponName)]);
					if (LWeaponColorText != "300,300,300") {
						words = LWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftHeavy [LWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftHeavy [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (LWeaponColorEmText != "300,300,300") {
						words = LWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftHeavy [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					WeaponsLeftHeavy [LWeaponId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (LWeaponName)];
					WeaponsLeftHeavy [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (LWeaponName)]);
					WeaponsLeftHeavy [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (LWeaponName)]);
					if (LWeaponColorText != "300,300,300") {
						words = LWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftHeavy [LWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftHeavy [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (LWeaponColorEmText != "300,300,300") {
						words = LWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftHeavy [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
				// Heal option of the shown left weapon. The bounds check against
				// MyHealWeaponOptions above keeps this index in range.
				MyHealWeaponOptionsLeft = MyHealWeaponOptions [LWeaponId];
			} else {
				for (int i = 0; i < WeaponsLeftHeavy.Length; i++) {
					WeaponsLeftHeavy [i].SetActive (false);
				}
				for (int i = 0; i < WeaponsLeftLight.Length; i++) {
					WeaponsLeftLight [i].SetActive (false);
				}
				WeaponsLeftLight [LWeaponId].SetActive (true);
				if (WeaponsLeftLight [LWeaponId].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsLeftLight [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (LWeaponName)];
					WeaponsLeftLight [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (LWeaponName)]);
					WeaponsLeftLight [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (LWeaponName)]);
					if (LWeaponColorText != "300,300,300") {
						words = LWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftLight [LWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftLight [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (LWeaponColorEmText != "300,300,300") {
						words = LWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftLight [LWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					WeaponsLeftLight [LWeaponId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (LWeaponName)];
					WeaponsLeftLight [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (LWeaponName)]);
					WeaponsLeftLight [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (LWeaponName)]);
					if (LWeaponColorText != "300,300,300") {
						words = LWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftLight [LWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftLight [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (LWeaponColorEmText != "300,300,300") {
						words = LWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsLeftLight [LWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
				MyHealWeaponOptionsLeft = MyHealWeaponOptions [LWeaponId];
				
			}
		}
		// Right weapon, with the same steps as the left one but using the right tables and the
		// right weapon's color strings.
		if (RWeaponId != -1) {
			if (HeavyOrNot) {
				for (int i = 0; i < WeaponsRightHeavy.Length; i++) {
					WeaponsRightHeavy [i].SetActive (false);
				}
				for (int i = 0; i < WeaponsRightLight.Length; i++) {
					WeaponsRightLight [i].SetActive (false);
				}
				
				WeaponsRightHeavy [RWeaponId].SetActive (true);
				if (WeaponsRightHeavy [RWeaponId].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsRightHeavy [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (RWeaponName)];
					WeaponsRightHeavy [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (RWeaponName)]);
					WeaponsRightHeavy [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (RWeaponName)]);
					if (RWeaponColorText != "300,300,300") {
						words = RWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightHeavy [RWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightHeavy [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (RWeaponColorEmText != "300,300,300") {
						words = RWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightHeavy [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					WeaponsRightHeavy [RWeaponId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (RWeaponName)];
					WeaponsRightHeavy [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (RWeaponName)]);
					WeaponsRightHeavy [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (RWeaponName)]);
					if (RWeaponColorText != "300,300,300") {
						words = RWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightHeavy [RWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightHeavy [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (RWeaponColorEmText != "300,300,300") {
						words = RWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightHeavy [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
				// Heal option of the shown right weapon, kept in range by the same bounds check.
				MyHealWeaponOptionsRight = MyHealWeaponOptions [RWeaponId];
			} else {
				for (int i = 0; i < WeaponsRightHeavy.Length; i++) {
					WeaponsRightHeavy [i].SetActive (false);
				}
				for (int i = 0; i < WeaponsRightLight.Length; i++) {
					WeaponsRightLight [i].SetActive (false);
				}
				WeaponsRightLight [RWeaponId].SetActive (true);
				int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);					if (WeaponsRightLight [RWeaponId].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsRightLight [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (RWeaponName)];
					WeaponsRightLight [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (RWeaponName)]);
					WeaponsRightLight [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (RWeaponName)]);
					if (RWeaponColorText != "300,300,300") {
						words = RWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightLight [RWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightLight [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (RWeaponColorEmText != "300,300,300") {
						words = RWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightLight [RWeaponId].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				} else {
					WeaponsRightLight [RWeaponId].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (RWeaponName)];
					WeaponsRightLight [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (RWeaponName)]);
					WeaponsRightLight [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (RWeaponName)]);
					if (RWeaponColorText != "300,300,300") {
						words = RWeaponColorText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightLight [RWeaponId].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightLight [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_Color", tempColor);
					}
					if (RWeaponColorEmText != "300,300,300") {
						words = RWeaponColorEmText.Split (delimiterChars);
						Color tempColor = new Color (float.Parse (words [0]), float.Parse (words [1]), float.Parse (words [2]));
						WeaponsRightLight [RWeaponId].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", tempColor);
					}
				}
				MyHealWeaponOptionsRight = MyHealWeaponOptions [RWeaponId];
				
			}
			
			
			
		}
	}

	/// <summary>
	/// Returns the text unchanged when it has at least three comma-separated parts and the first
	/// three parse as floats; otherwise returns the "300,300,300" marker. "a,1,2" fails on its
	/// first part. "1,2,3,4" is kept, and only its first three parts are used later.
	/// </summary>
	private static string ColorTextOrDefault(string text)
	{
		if (text == null) {
			return "300,300,300";
		}
		string[] parts = text.Split (',');
		float value;
		// TryParse here and the later float.Parse both use the current culture, so a string that
		// passes this check parses the same way in CheckEquipmentNet.
		if (parts.Length < 3 || !float.TryParse (parts [0], out value) || !float.TryParse (parts [1], out value) || !float.TryParse (parts [2], out value)) {
			return "300,300,300";
		}
		return text;
	}

	/// <summary>
	/// Looks up the heal option for a weapon ID by its first three characters in WeaponsID, without
	/// the int round trip used elsewhere, and returns None when the prefix is not found. The ID
	/// must be at least three characters long.
	/// </summary>
	public HealOptions ReturnHealthOption(string WeaponId){
		int index = System.Array.IndexOf (WeaponsID, WeaponId.Substring (0, 3));
		HealOptions tempOpt = HealOptions.None;
		if (index != -1) {
			tempOpt = MyHealWeaponOptions [index];
		}
		return tempOpt;
	}

	/// <summary>
	/// Tells whether the item's current _Color still equals the original color of its material,
	/// which means no custom tint is on it. A UID ending in "Sh" stands for a shoulder piece: the
	/// last two characters are dropped to find the armor item, and that item's base ID plus "_Sh"
	/// names the material.
	/// </summary>
	public bool isMainColor(string UID, GameObject Item)
	{
		bool Checker = false;
		if (UID.Substring (UID.Length - 2, 2) == "Sh") {
			int ShoulderItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (UID.Substring (0, UID.Length - 2));
			if (Item.GetComponent<SkinnedMeshRenderer> ()) {
				// Colors are compared through ToString, which rounds each channel to three
				// decimals, so values that differ only beyond that rounding count as equal.
				if (Item.GetComponent<SkinnedMeshRenderer> ().material.GetColor ("_Color").ToString() == AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [ShoulderItemInt] + "_Sh")].ToString()) {
					Checker = true;
				}
			} else if (Item.GetComponent<MeshRenderer> ()) {
				if (Item.GetComponent<MeshRenderer> ().material.GetColor ("_Color").ToString() == AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [ShoulderItemInt] + "_Sh")].ToString()) {
					Checker = true;
				}
			}
		} else {
			// Any other UID names the item directly, and the item's base ID is the material name.
			int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (UID);
			if (Item.GetComponent<SkinnedMeshRenderer> ()) {
				if (Item.GetComponent<SkinnedMeshRenderer> ().material.GetColor ("_Color").ToString() == AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])].ToString()) {
					Checker = true;
				}
			} else if (Item.GetComponent<MeshRenderer> ()) {
				if (Item.GetComponent<MeshRenderer> ().material.GetColor ("_Color").ToString() == AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])].ToString()) {
					Checker = true;
				}
			}
		}
		return Checker;
	}
	
	/// <summary>
	/// Same check as isMainColor but for _EmissionColor. Returns true when the emission still
	/// equals the material's original value.
	/// </summary>
	public bool isEmmisiveColor(string UID, GameObject Item)
	{
		bool Checker =  false;
		if (UID.Substring (UID.Length - 2, 2) == "Sh") {
			int ShoulderItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (UID.Substring (0, UID.Length - 2));
			if (Item.GetComponent<SkinnedMeshRenderer> ()) {
				if (Item.GetComponent<SkinnedMeshRenderer> ().material.GetColor ("_EmissionColor").ToString() == AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [ShoulderItemInt] + "_Sh")].ToString()) {
					Checker = true;
				}
			} else if (Item.GetComponent<MeshRenderer> ()) {
				if (Item.GetComponent<MeshRenderer> ().material.GetColor ("_EmissionColor").ToString() == AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [ShoulderItemInt] + "_Sh")].ToString()) {
					Checker = true;
				}
			}
		} else {
			int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (UID);
			if (Item.GetComponent<SkinnedMeshRenderer> ()) {
				if (Item.GetComponent<SkinnedMeshRenderer> ().material.GetColor ("_EmissionColor").ToString() == AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])].ToString()) {
					Checker = true;
				}
			} else if (Item.GetComponent<MeshRenderer> ()) {
				// This branch compares the Color values with == instead of comparing their
				// strings.
				if (Item.GetComponent<MeshRenderer> ().material.GetColor ("_EmissionColor") == AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]) {
					Checker = true;
				}
			}
		}
		
		return Checker;
	}
	
	

	
	/// <summary>
	/// The owner's local equipment pass. It reads the equipped item IDs and UIDs, then shows and
	/// tints the matching meshes in body, left weapon, right weapon, head order. It applies
	/// resistances and speed and finally sends the result to the other clients. The A_ indices and
	/// base-ID strings gathered on the way are exactly what CheckEquipmentNet receives.
	/// </summary>
	void StartCheckEquipment()
	{
		// A slot that is not equipped stays at -1, so receivers skip it.
		int A_Head = -1;
		int A_LeftWeapon = -1;
		int A_RightWeapon = -1;
		int A_Armor = -1;
		// These hold item base IDs, which the receiving side uses as material names.
		string HeadColor = string.Empty;
		string BodyColor = string.Empty;
		string LWeaponeColor = string.Empty;
		string RWeaponeColor = string.Empty;
		// The body block runs only when a body item is equipped. Every armor mesh is hidden first,
		// so only the matched one shows.
		if (Data.chara.Equiped_Body_Item_ID != string.Empty) {
			for (int i = 0; i < Armor.Length; i++) {
				Armor [i].SetActive (false);
			}
			int local_digit;
			// The prefix goes through Convert.ToInt32 and back to a string before matching, which
			// drops leading zeros: "045" is matched as "45". A non-numeric prefix makes
			// Convert.ToInt32 throw a FormatException.
			if (Data.chara.Equiped_Body_Item_ID.Length >= 3) {
				local_digit = System.Convert.ToInt32 (Data.chara.Equiped_Body_Item_ID.Substring (0, 3));
			}  else {
				local_digit = System.Convert.ToInt32 (Data.chara.Equiped_Body_Item_ID);
			}
			// The loop finds a matching entry, and IndexOf then returns the first matching
			// position, which is the armor that gets applied.
			for (int i = 0; i < ArmorID.Length; i++) {
				if (ArmorID [i] == local_digit.ToString ()) {
					int index = System.Array.IndexOf (ArmorID, local_digit.ToString ());
					A_Armor = index;
					// Shown before its material changes; all the other armor meshes were hidden
					// above.
					Armor [index].SetActive (true);
					// The ability icons on the bar update only on the owner and outside the
					// Tutorial level. The inventory button is updated whenever an inventory with a
					// special button exists.
					if (GameObject.Find ("ITEM 5") && photonView.isMine && Application.loadedLevelName!="Tutorial") {
						GameObject.Find ("ITEM 5").GetComponent<EnergyBarToolkit.FilledRendererUGUI> ().spritesBackground [0].sprite = ArmorAbilitiesIcons [index];
						GameObject.Find ("ITEM 5").GetComponent<EnergyBarToolkit.FilledRendererUGUI> ().spriteBar = ArmorAbilitiesIcons [index];
					}
					if (Inventory.MyItemInventory && Inventory.MyItemInventory.SpecialButton != null) {
						Inventory.MyItemInventory.SpecialButton.GetComponent<UnityEngine.UI.Image> ().sprite = ArmorAbilitiesIcons [index];
					}
					// Position of the equipped body UID in the inventory lists. Item_Base_ID at
					// that position is the material name to look up.
					int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Body_Item_UID);
					// In this pass, the armor and its shoulder child are handled only through
					// SkinnedMeshRenderer. The material is reset to its stored colors before any
					// profile tint is applied.
					Armor [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					Armor [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					Armor [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					// The selected profile holds per-slot color arrays. Slot 1 is the body here;
					// across this method, slot 0 is the head, 2 the shoulder, 3 the left weapon
					// and 4 the right weapon. A channel value of 300 means not customized, and the
					// tint is applied when any of R, G or B differs from it.
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [1] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [1] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [1] != 300) {
						Armor[index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						Armor [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [1], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [1], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [1]));
					}
					// The emission override uses the Em arrays with the same 300 rule and no
					// greyscale call.
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [1] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [1] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [1] != 300) {
						Armor [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [1], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [1], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [1]));
					}
					// Sent as ArmorName so that receivers can find the same material.
					BodyColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];

					// The shoulder is handled only when the armor has a child and a "_Sh" material
					// exists for the base ID. It uses profile slot 2.
					if (Armor [index].transform.childCount > 0) {
						if (MaterialNames.Contains (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt] + "_Sh")) {
							Armor [index].transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt] + "_Sh")];
							Armor [index].transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt] + "_Sh")]);
							Armor [index].transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt] + "_Sh")]);
							if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [2] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [2] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [2] != 300) {
								Armor [index].transform.GetChild (0).GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
								Armor [index].transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [2], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [2], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [2]));
							}
							if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [2] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [2] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [2] != 300) {
								Armor [index].transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [2], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [2], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [2]));
							}
						}
					}

				}
			}
			// Weight class switch. When the equipped body type is "Armor_Body_Heavy" but the light
			// set is showing, weapons and head move to the heavy meshes and the heavy controller
			// is set; the else branch does the reverse. When HeavyArmor already matches the armor,
			// this block does nothing, and the weapon and head blocks below still run.
			if (Data.Inv_Items.Item_Type [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_Body_Item_UID)] == "Armor_Body_Heavy") {
				if (!HeavyArmor) {
					for (int i = 0; i < WeaponsLeftHeavy.Length; i++) {
						WeaponsLeftHeavy [i].SetActive (false);
					}
					for (int i = 0; i < WeaponsLeftLight.Length; i++) {
						WeaponsLeftLight [i].SetActive (false);
					}
					// The weapon lookup uses the same int round trip as the armor, this time
					// against WeaponsID.
					int digit = System.Convert.ToInt32 (Data.chara.Equiped_L_Weapon_Item_ID.Substring (0, 3));
					int index = System.Array.IndexOf (WeaponsID, digit.ToString ()); 
					A_LeftWeapon = index;

					WeaponsLeftHeavy [index].SetActive (true);
					// WeaponAura is told the weapon index and a flag: judging by the call sites
					// here, true for the left hand and false for the right.
					GetComponent<WeaponAura> ().EnableAuraHeavy (index, true);
					int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
					if (WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ()) {
						WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
							WeaponsLeftHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
							WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
						}
						
					} else {
						WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
							WeaponsLeftHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
							WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
						}
					}
					// Kept for the network call as the left weapon's material name.
					LWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];


					for (int i = 0; i < WeaponsRightHeavy.Length; i++) {
						WeaponsRightHeavy [i].SetActive (false);
					}
					for (int i = 0; i < WeaponsRightLight.Length; i++) {
						WeaponsRightLight [i].SetActive (false);
					}
					digit = System.Convert.ToInt32 (Data.chara.Equiped_R_Weapon_Item_ID.Substring (0, 3));
					index = System.Array.IndexOf (WeaponsID, digit.ToString ()); 
					A_RightWeapon = index;

					// The right weapon gets the same heavy treatment as the left one, using
					// profile slot 4.
					WeaponsRightHeavy [index].SetActive (true);
					GetComponent<WeaponAura> ().EnableAuraHeavy (index, false);
					tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
					if (WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ()) {
						WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
							WeaponsRightHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
							WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
						}
					} else {
						WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
							WeaponsRightHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
							WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
						}
					}
					RWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];

					for (int i = 0; i < HeadLight.Length; i++) {
						HeadLight [i].SetActive (false);
					}
					for (int i = 0; i < HeadHeavy.Length; i++) {
						HeadHeavy [i].SetActive (false);
					}
					digit = System.Convert.ToInt32 (Data.chara.Equiped_Head_Item_ID.Substring (0, 3));
					index = System.Array.IndexOf (HeadID, digit.ToString ()); 
					A_Head = index;

					
					// The heavy head at the matched HeadID index is tinted from profile slot 0.
					HeadHeavy [index].SetActive (true);
					tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Head_Item_UID);
					if (HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ()) {
						HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
							HeadHeavy [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300) {
							HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
						}
					} else {
						HeadHeavy [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
							HeadHeavy [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300) {
							HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
						}
					}
					HeadColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];

					// The heavy controller pair goes with the heavy meshes.
					GetComponent<Animator>().runtimeAnimatorController = HeavyController;
					GetComponent<Animator> ().avatar = HeavyControllerAvatar;
					// Updated here so the head block further down, which chooses heavy or light
					// from this flag, agrees with the armor.
					HeavyArmor = true;
				}
			} else {
				// Reverse case: a non-heavy body while the heavy set is showing moves everything
				// back to the light meshes and the light controller.
				if (HeavyArmor) {
					for (int i = 0; i < WeaponsLeftHeavy.Length; i++) {
						WeaponsLeftHeavy [i].SetActive (false);
					}
					for (int i = 0; i < WeaponsLeftLight.Length; i++) {
						WeaponsLeftLight [i].SetActive (false);
					}
					int digit = System.Convert.ToInt32 (Data.chara.Equiped_L_Weapon_Item_ID.Substring (0, 3));
					int index = System.Array.IndexOf (WeaponsID, digit.ToString ()); 
					A_LeftWeapon = index;

					WeaponsLeftLight [index].SetActive (true);
					GetComponent<WeaponAura> ().EnableAuraLight (index, true);
					int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
					if (WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ()) {
						WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);

						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						Debug.Log (WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.color.ToString ());
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
							WeaponsLeftLight [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
							
							WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
						}
						
						Debug.Log (WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.color.ToString ());
					} else {
						WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
							WeaponsLeftLight [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
							WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
						}
					}
					LWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];

					for (int i = 0; i < WeaponsRightHeavy.Length; i++) {
						WeaponsRightHeavy [i].SetActive (false);
					}
					for (int i = 0; i < WeaponsRightLight.Length; i++) {
						WeaponsRightLight [i].SetActive (false);
					}
					digit = System.Convert.ToInt32 (Data.chara.Equiped_R_Weapon_Item_ID.Substring (0, 3));
					index = System.Array.IndexOf (WeaponsID, digit.ToString ()); 
					A_RightWeapon = index;

					WeaponsRightLight [index].SetActive (true);
					GetComponent<WeaponAura> ().EnableAuraLight (index, false);
					tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
					if (WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ()) {
						WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
							WeaponsRightLight [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
							WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
						}
					} else {
						WeaponsRightLight [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);

						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
							WeaponsRightLight [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
							WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
						}
					}
					RWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
					
					for (int i = 0; i < HeadLight.Length; i++) {
						HeadLight [i].SetActive (false);
					}
					for (int i = 0; i < HeadHeavy.Length; i++) {
						HeadHeavy [i].SetActive (false);
					}
					digit = System.Convert.ToInt32 (Data.chara.Equiped_Head_Item_ID.Substring (0, 3));
					index = System.Array.IndexOf (HeadID, digit.ToString ()); 
					A_Head = index;

					HeadLight [index].SetActive (true);
					 tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Head_Item_UID);
					if (HeadLight [index].GetComponent<SkinnedMeshRenderer> ()) {
						HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
							HeadLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300) {
							HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
						}
					} else {
						HeadLight [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
						HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
						int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
						if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
							HeadLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
							HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
						}
						if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300) {
							HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
						}
					}
					HeadColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];

					// The light controller pair and the flag reset mirror the heavy branch.
					GetComponent<Animator>().runtimeAnimatorController = LightController;
					GetComponent<Animator> ().avatar = LightControllerAvatar;
					HeavyArmor = false;
					
				}
			}
		}
		// The left weapon block runs whenever a left weapon is equipped, independent of the body
		// block, and always hides both left sets first.
		if (Data.chara.Equiped_L_Weapon_Item_ID != string.Empty) {
			for (int i = 0; i < WeaponsLeftHeavy.Length; i++) {
				WeaponsLeftHeavy [i].SetActive (false);
			}
			for (int i = 0; i < WeaponsLeftLight.Length; i++) {
				WeaponsLeftLight [i].SetActive (false);
			}
			int digit = System.Convert.ToInt32 (Data.chara.Equiped_L_Weapon_Item_ID.Substring (0, 3));
			int index = System.Array.IndexOf (WeaponsID, digit.ToString ()); 
			A_LeftWeapon = index;
			// The bullet value and special effect come from the inventory entry of the equipped
			// left weapon and are later read back to fill the network call. This happens only when
			// a PlayerScript is present.
			if (GetComponent<PlayerScript>()) {
				GetComponent<PlayerScript> ().LeftWeapon.GetComponent<F3DFXController> ().SpecialValueType = Data.Inv_Items.Item_Bullets_Values [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_L_Weapon_Item_UID)];
				GetComponent<PlayerScript> ().LeftWeapon.GetComponent<F3DFXController> ().SpecialEffect = Data.Inv_Items.Item_Effects [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_L_Weapon_Item_UID)];
			}

			// Heavy or light is decided here from the body item's type. The Contains test comes
			// first, so a missing body UID picks the light set instead of indexing Item_Type with
			// -1.
			if (Data.Inv_Items.Item_Unigue_ID.Contains (Data.chara.Equiped_Body_Item_UID) && Data.Inv_Items.Item_Type [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_Body_Item_UID)] == "Armor_Body_Heavy") {
				
				// The aura follows the mesh set chosen here.
				WeaponsLeftHeavy [index].SetActive (true);
				GetComponent<WeaponAura> ().EnableAuraHeavy (index, true);
				int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
				if (WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
						WeaponsLeftHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
						WeaponsLeftHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
					}
				} else {
					WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
						WeaponsLeftHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
						WeaponsLeftHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
					}
				}
				LWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
				
			} else {
				WeaponsLeftLight [index].SetActive (true);
				GetComponent<WeaponAura> ().EnableAuraLight (index, true);
				int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_L_Weapon_Item_UID);
				if (WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
						WeaponsLeftLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
						WeaponsLeftLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
					}
				} else {
					WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] != 300) {
						WeaponsLeftLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] != 300) {
						WeaponsLeftLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]));
					}
				}
				LWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
			}
			// Stores the numeric prefix, not the mesh index.
			CurrentSelectionLeftWeapon = digit;
			// The heal option is read at the mesh index, so MyHealWeaponOptions must be at least
			// as long as the matched WeaponsID position.
			MyHealWeaponOptionsLeft = MyHealWeaponOptions [index];
		}
		// The right weapon block mirrors the left one, using the right tables, profile slot 4 and
		// the aura flag false.
		if (Data.chara.Equiped_R_Weapon_Item_ID != string.Empty) {
			for (int i = 0; i < WeaponsRightHeavy.Length; i++) {
				WeaponsRightHeavy [i].SetActive (false);
			}
			for (int i = 0; i < WeaponsRightLight.Length; i++) {
				WeaponsRightLight [i].SetActive (false);
			}
			int digit = System.Convert.ToInt32 (Data.chara.Equiped_R_Weapon_Item_ID.Substring (0, 3));
			int index = System.Array.IndexOf (WeaponsID, digit.ToString ()); 
			A_RightWeapon = index;
			if (GetComponent<PlayerScript>()) {
				GetComponent<PlayerScript> ().RightWeapon.GetComponent<F3DFXController> ().SpecialValueType = Data.Inv_Items.Item_Bullets_Values [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_R_Weapon_Item_UID)];
				GetComponent<PlayerScript> ().RightWeapon.GetComponent<F3DFXController> ().SpecialEffect = Data.Inv_Items.Item_Effects [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_R_Weapon_Item_UID)];
			}
			if (Data.Inv_Items.Item_Unigue_ID.Contains (Data.chara.Equiped_Body_Item_UID) && Data.Inv_Items.Item_Type [Data.Inv_Items.Item_Unigue_ID.IndexOf (Data.chara.Equiped_Body_Item_UID)] == "Armor_Body_Heavy") {
				WeaponsRightHeavy [index].SetActive (true);
				GetComponent<WeaponAura> ().EnableAuraHeavy (index, false);
				int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
				if (WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
						WeaponsRightHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
						WeaponsRightHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
					}
				} else {
					WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
						WeaponsRightHeavy [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
						WeaponsRightHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
					}
				}
				RWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
			} else {
				WeaponsRightLight [index].SetActive (true);
				GetComponent<WeaponAura> ().EnableAuraLight (index, false);
				int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID);
				if (WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ()) {
					WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
						WeaponsRightLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
						WeaponsRightLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
					}
				} else {
					WeaponsRightLight [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
					WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
					int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
					if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] != 300) {
						WeaponsRightLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
						WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]));
					}
					if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] != 300) {
						WeaponsRightLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]));
					}
				}
				RWeaponeColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
			}
			CurrentSelectionRightWeapon = digit;
			MyHealWeaponOptionsRight = MyHealWeaponOptions [index];
		}
		// The head block chooses heavy or light from HeavyArmor rather than from the body type,
		// which is why the body block must update that flag first.
		if (Data.chara.Equiped_Head_Item_ID != string.Empty) {
			for (int i = 0; i < HeadHeavy.Length; i++) {
				HeadHeavy [i].SetActive (false);
			}
			for (int i = 0; i < HeadLight.Length; i++) {
				HeadLight [i].SetActive (false);
			}
			// Same int round trip as the other slots; the loop and IndexOf work as in the armor
			// block.
			int digit = System.Convert.ToInt32 (Data.chara.Equiped_Head_Item_ID.Substring (0, 3));
			for (int i = 0; i < HeadID.Length; i++) {
				if (HeadID [i] == digit.ToString ()) {
					int index = System.Array.IndexOf (HeadID, digit.ToString ());
					A_Head = index;

					if (HeavyArmor) {
						// The heavy head at the matched index, tinted from profile slot 0.
						HeadHeavy [System.Array.IndexOf (HeadID, digit.ToString ())].SetActive (true);
						int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Head_Item_UID);
						if (HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ()) {
							HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
							HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
							if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
								HeadHeavy [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
								HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
							}
							if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300) {
								HeadHeavy [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
							}
						} else {
							HeadHeavy [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
							HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
							if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
								HeadHeavy [index].gameObject.GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
								HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
							}
							if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300) {
								HeadHeavy [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
							}
						}
						HeadColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
					} else {
						HeadLight [System.Array.IndexOf (HeadID, digit.ToString ())].SetActive (true);
						int tempItemInt = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_Head_Item_UID);
						if (HeadLight [index].GetComponent<SkinnedMeshRenderer> ()) {
							HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
							HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
							if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
								HeadLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
								HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
							}
							if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300) {
								HeadLight [index].GetComponent<SkinnedMeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
							}
						} else {
							HeadLight [index].GetComponent<MeshRenderer> ().material = AllEquipementMaterials [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])];
							HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", AllEquipementMaterialsColorMain [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", AllEquipementMaterialsColorEmissive [MaterialNames.IndexOf (CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt])]);
							int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
							if (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] != 300) {
								HeadLight [index].GetComponent<TextureConvertGrayscale> ().SetTextureAtGrey ();
								HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_Color", new Color (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]));
							}
							if (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0] != 300 || CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] != 300) {
								HeadLight [index].GetComponent<MeshRenderer> ().material.SetColor ("_EmissionColor", new Color (CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0], CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]));
							}
						}
						HeadColor = CharacterData.Data.Inv_Items.Item_Base_ID [tempItemInt];
					}
				}
			}
		}
		
		// Every elemental resistance gets base plus base times mod percent added to it; base 10
		// with mod 50 adds 10 + 5 = 15. The values are added to, not set, so each run of this
		// method adds the boost again.
		myHealth = gameObject.GetComponent<Health>();
		myHealth.FireResistance  += Data.chara.PlayerResistanceBoostBase + (Data.chara.PlayerResistanceBoostBase*(Data.chara.PlayerResistanceBoostMod/100f)) ;
		myHealth.EarthResistance += Data.chara.PlayerResistanceBoostBase + (Data.chara.PlayerResistanceBoostBase*(Data.chara.PlayerResistanceBoostMod/100f)) ;
		myHealth.ElectrcityResistance += Data.chara.PlayerResistanceBoostBase + (Data.chara.PlayerResistanceBoostBase*(Data.chara.PlayerResistanceBoostMod/100f)) ;
		myHealth.IceResistance += Data.chara.PlayerResistanceBoostBase + (Data.chara.PlayerResistanceBoostBase*(Data.chara.PlayerResistanceBoostMod/100f)) ;
		myHealth.PoisonResistance += Data.chara.PlayerResistanceBoostBase + (Data.chara.PlayerResistanceBoostBase*(Data.chara.PlayerResistanceBoostMod/100f)) ;
		
		// Speed is base plus base times (mod percent plus skill modifier 17): base 1, mod 20 and
		// skill 0.1 give 1 + 1 × 0.3 = 1.3. Being overweight replaces this with 0.6 and switches
		// the idle animation through the IdleId parameter.
		float NewPlayerSpeedMod = Data.chara.PlayerSpeedBase + (Data.chara.PlayerSpeedBase * (Data.chara.PlayerSpeedMod/100f + Data.chara.PlayerSkillsMods[17]));
		if (CharacterData.Data.isOverWeight) {
			gameObject.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId",1f);
			NewPlayerSpeedMod = 0.6f;
		} else {
			gameObject.GetComponent<PlayerScript>().PlayerAnim.SetFloat("IdleId",0f);
		}
		// Shows or hides the first child of the overweight indicator when that UI object exists.
		if (GameObject.Find("OVERWEIGHT")) {
			GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(CharacterData.Data.isOverWeight);
		}
		// Heavy armor costs another 0.2: 1.3 becomes 1.1, and the overweight 0.6 becomes 0.4.
		// ModifySpeed goes to any component on this object that has it; no receiver is required.
		if (HeavyArmor) {
			gameObject.SendMessage("ModifySpeed", (NewPlayerSpeedMod - 0.2f),SendMessageOptions.DontRequireReceiver);
			gameObject.GetComponent<Animator>().speed =(NewPlayerSpeedMod - 0.2f);
		}else{
			gameObject.SendMessage("ModifySpeed", (NewPlayerSpeedMod),SendMessageOptions.DontRequireReceiver);
			gameObject.GetComponent<Animator>().speed = NewPlayerSpeedMod;
		}
		// Only a matched armor sets the PvP points; A_Armor stays -1 otherwise.
		if (A_Armor >= 0 && A_Armor<ArmourPvpPoints.Length) {
			selPvpPoints = ArmourPvpPoints[A_Armor];
		}
		// Lets other components on the player pick bullets now that the weapons and their effects
		// are set.
		gameObject.SendMessage ("DecideWeaponsBullets", SendMessageOptions.DontRequireReceiver);

		// Only multiplayer rooms get the sync call. Each color string joins the R, G and B of one
		// profile slot with commas, so an untouched slot becomes "300,300,300", the marker that
		// receivers treat as keep the material color.
		if (PhotonNetwork.room != null && PhotonNetwork.room.maxPlayers > 1) {
			int TempProfileIndex = CharacterData.Data.chara.SelectedProfile;
			string MainColorC =(CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [0] + "," + CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [0] + "," + CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [0]); 
			string EmisionColorC =(CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [0] + "," + CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [0] + "," + CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [0]); 
			string MainColorBody = (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [1] + "," + CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [1] + "," + CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [1]); 
			string EmisionColorBody =(CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [1] + "," + CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [1] + "," + CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [1]); 
			string MainColorShoulder =(CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [2] + "," + CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [2] + "," + CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [2]); 
			string EmisionColorShoulder =(CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [2] + "," + CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [2] + "," + CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [2]); 
			string MainLeftWeapon = (CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [3] + "," + CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [3] + "," + CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [3]); 
			string EmisionColorLeftWeapon =(CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [3] + "," + CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [3] + "," + CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [3]); 
			string MainRightWeapon =(CharacterData.Data.chara.EquipedProfileR [TempProfileIndex] [4] + "," + CharacterData.Data.chara.EquipedProfileG [TempProfileIndex] [4] + "," + CharacterData.Data.chara.EquipedProfileB [TempProfileIndex] [4]); 
			string EmisionColorRightWeapon =(CharacterData.Data.chara.EquipedProfileREm [TempProfileIndex] [4] + "," + CharacterData.Data.chara.EquipedProfileGEm [TempProfileIndex] [4] + "," + CharacterData.Data.chara.EquipedProfileBEm [TempProfileIndex] [4]); 
			// Sent OthersBuffered so that players who join later replay it. The argument order
			// must match CheckEquipmentNet, and NewPlayerSpeedMod goes out before the 0.2 heavy
			// reduction. Indices refer to array positions, so all clients need the same prefab
			// arrays.
			photonView.RPC ("CheckEquipmentNet", PhotonTargets.OthersBuffered, A_Head, A_LeftWeapon, A_RightWeapon,A_Armor, HeavyArmor, Data.isOverWeight, NewPlayerSpeedMod, HeadColor, LWeaponeColor, RWeaponeColor,BodyColor,MainColorC,EmisionColorC,MainColorBody,EmisionColorBody,MainColorShoulder,EmisionColorShoulder,MainLeftWeapon,EmisionColorLeftWeapon,MainRightWeapon,EmisionColorRightWeapon,(int)GetComponent<PlayerScript> ().LeftWeapon.GetComponent<F3DFXController> ().SpecialEffect,(int)GetComponent<PlayerScript> ().LeftWeapon.GetComponent<F3DFXController> ().SpecialValueType,(int)GetComponent<PlayerScript> ().RightWeapon.GetComponent<F3DFXController> ().SpecialEffect,(int)GetComponent<PlayerScript> ().RightWeapon.GetComponent<F3DFXController> ().SpecialValueType);
		}
		
	}
}
