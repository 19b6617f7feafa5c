/*
 * Keeps fixed-size pools of inactive effect and audio-source copies and hands out the first
 * inactive copy on request. StartSpanwing has to run before Spawn or SpawnAudio, since it sets the
 * static instance and fills both dictionaries. Spawn places the copy. When this pool's parent
 * carries PlayerScript, Spawn also checks the animator's shooting flag for the active weapon side,
 * works out damage and energy cost from the equipped weapon, and passes them to the copy through
 * SendMessage. Despawn notifies the copy's hierarchy and deactivates it, which is what frees it
 * for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class F3DPool : MonoBehaviour {
	/// <summary>
	/// Set by StartSpanwing; if several pools run it, the last one wins.
	/// </summary>
	public static F3DPool instance;
	[Header("VFX Pool")]
	public Transform[] poolItems;
	/// <summary>
	/// poolLength[i] is the number of copies made of poolItems[i], so it needs at least as many
	/// entries as poolItems.
	/// </summary>
	public int[] poolLength;
	
	[Header("Audio Pool")]
	public Transform audioSourcePrefab;//used only for placeholder and reference to the audio source settings
	public AudioClip[] audioPoolItems;
	/// <summary>
	/// Paired by index with audioPoolItems, like poolLength.
	/// </summary>
	public int[] audioPoolLength;		
	
	/// <summary>
	/// Keyed by prefab, so Spawn throws KeyNotFoundException for a prefab not in poolItems; a
	/// prefab listed twice makes pool.Add throw ArgumentException.
	/// </summary>
	Dictionary <Transform, Transform[]> pool;
	Dictionary <AudioClip, AudioSource[]> audioPool;
	
	float time;
	/// <summary>
	/// Selects which weapon side Spawn and SpawnAudio use: true reads the left equipment and the
	/// ShootingLeft flag, false the right.
	/// </summary>
	public bool LeftWeaponPressed;
	public GameObject Player;
	/// <summary>
	/// Damage sent with OnSpawned when the parent has no PlayerScript.
	/// </summary>
	public float CertainDamage = 10f;
	private CharacterData Data;

	void Update()
	{
		time += Time.deltaTime * 1f;
	}
	
	void StartSpanwing() 
	{
		instance = this;
		
		//VFX
		if (poolItems.Length > 0){
			pool = new Dictionary<Transform,Transform[]>();
			for (int i=0; i<poolItems.Length;i++){
				Transform[] objs = new Transform[poolLength[i]];
				for (int j=0; j<poolLength[i]; j++){
					// Created at the origin and inactive; Spawn sets the real position, rotation
					// and parent.
					Transform obj = Instantiate(poolItems[i], Vector3.zero, Quaternion.identity) as Transform;
					obj.gameObject.SetActive(false);
					obj.parent = this.transform;
					objs[j]=obj;
				}
				pool.Add(poolItems[i],objs);
			}
		}
		
		//Audio
		if (audioPoolItems.Length > 0){
			audioPool = new Dictionary<AudioClip, AudioSource[]>();
			for (int i=0; i<audioPoolItems.Length;i++){
				AudioSource[] objs = new AudioSource[audioPoolLength[i]];
				for (int j=0; j<audioPoolLength[i]; j++){
					AudioSource aud = (Instantiate(audioSourcePrefab, Vector3.zero, Quaternion.identity) as Transform).GetComponent<AudioSource>();
					aud.clip = audioPoolItems[i];
					aud.gameObject.SetActive(false);
					aud.transform.parent = this.transform;
					// A clip name ending in "loop", for example "fire_loop", loses its F3DDespawn
					// component; names shorter than four characters make Substring throw.
					if (audioPoolItems[i].name.Substring(audioPoolItems[i].name.Length-4,4) == "loop"){
						Destroy(aud.GetComponent<F3DDespawn>());
					}
					objs[j]=aud;
				}
				audioPool.Add(audioPoolItems[i],objs);
			}
		}
		
		Data = CharacterData.Data;
	}
	
	void AssignDamage(float Damage)
	{

	}

	/// <summary>
	/// Only the first inactive copy is used; if every copy is active, the loop ends and nothing
	/// spawns.
	/// </summary>
	public void Spawn(Transform obj, Vector3 pos, Quaternion rot, Transform parent, float modifier = 1f)
	{
		float energyCost = 0;
		for (int i=0; i<pool[obj].Length; i++)
		{
			// activeSelf is the only free-slot marker, and Despawn is what clears it.
			if (!pool[obj][i].gameObject.activeSelf)
			{
				float damage = CertainDamage;

				Transform o = pool[obj][i];
				o.position = pos;
				o.rotation = rot;
				o.parent = parent;
				if(o.gameObject.GetComponent<F3DBeam>() == null && o.GetComponent<F3DFlameThrower>() == null)
				{
					o.transform.localScale = new Vector3(0.1591187f,0.1591187f,0.1591187f);
				}

				if (o.GetComponent<F3DProjectile>())
				{
					o.GetComponent<F3DProjectile> ().Controller = gameObject.GetComponent<F3DFXController>();
				}
				if (o.GetComponent<F3DFlameThrower>())
				{
					o.GetComponent<F3DFlameThrower> ().Controller = gameObject.GetComponent<F3DFXController>();
					o.parent = parent;
				}
				if (o.GetComponent<F3DBeam>())
				{
					o.GetComponent<F3DBeam> ().Controller = gameObject.GetComponent<F3DFXController>();
				}
				if (o.GetComponent<F3DDespawn>())
				{
					o.GetComponent<F3DDespawn>().MyPool = this;
				}
				// Requires this pool to have a parent, or this line throws.
				if(transform.parent.GetComponent<PlayerScript>() != null)
				{
					if (LeftWeaponPressed)
					{
						// When the animator's flag is off, the method returns before activation,
						// so the copy stays free even though it was already moved and reparented.
						if(Player.GetComponent<Animator>() && !Player.GetComponent<Animator>().GetBool("ShootingLeft")) return;
					}
					else
					{
						if(Player.GetComponent<Animator>() && !Player.GetComponent<Animator>().GetBool("ShootingRight")) return;
					}
					o.gameObject.SetActive(true);
					// A nonzero SpecialEffect adds or updates SpecialWeaponAbility, and zero
					// removes it, so a reused copy never keeps an earlier effect.
					if (o.GetComponent<F3DProjectile>() || o.GetComponent<F3DBeam>() || o.GetComponent<F3DFlameThrower>() || o.GetComponent<AreaDamage>()){
						if((int)gameObject.GetComponent<F3DFXController>().SpecialEffect != 0)
						{
							if (o.GetComponent<SpecialWeaponAbility>() == null)
							{
								o.gameObject.AddComponent<SpecialWeaponAbility>();	
							}
							o.GetComponent<SpecialWeaponAbility>().CurEffect = gameObject.GetComponent<F3DFXController>().SpecialEffect;
						}
						else
						{
							if (o.GetComponent<SpecialWeaponAbility>() != null)
							{
								Destroy(o.gameObject.GetComponent<SpecialWeaponAbility>());	
							}
						}
					}
					if (LeftWeaponPressed)
					{
						if (o.GetComponent<F3DFlameThrower>())
						{
							o.GetComponent<F3DFlameThrower>().isRight = false;
						}
						// The equipped UID's position in Item_Unigue_ID picks matching entries in
						// Item_Base_Primary and Item_Base_Energy; an unknown UID gives IndexOf -1
						// and the indexing throws.
						damage = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
						energyCost = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_L_Weapon_Item_UID)]);
						if(Player.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft == MainCharacterSetupEquipment.HealOptions.None)
						{
							// Example: base 20, PlayerAttackMod 50, PlayerSkillsMods[1] 0.1 gives
							// 20 + 20 × (0.5 + 0.1) = 32; heal weapons use mods 3 and 2 instead.
							damage += (damage*((CharacterData.Data.chara.PlayerAttackMod/100f)+CharacterData.Data.chara.PlayerSkillsMods[1]));
							
							energyCost += energyCost * CharacterData.Data.chara.PlayerSkillsMods[0];				
						}
						else
						{
							damage += damage * (CharacterData.Data.chara.PlayerSkillsMods[3]);
							energyCost += energyCost * CharacterData.Data.chara.PlayerSkillsMods[2];
						}
						
						// Example: 32 with modifier 1 stays 32, with modifier 3 it becomes 10.67
						// and rounds to 11.
						damage = Mathf.RoundToInt (damage / modifier);
						
						// The first three characters of the item ID; a shorter ID makes Substring
						// throw.
						o.SendMessage ("AssignWeaponId", CharacterData.Data.chara.Equiped_L_Weapon_Item_ID.Substring (0, 3), SendMessageOptions.DontRequireReceiver);			
						o.SendMessage ("AssignPlayer", Player, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("AssignCost", energyCost, SendMessageOptions.DontRequireReceiver);
						// AssignDamage receives a third of the rounded damage, while OnSpawned
						// below receives the full value.
						o.SendMessage ("AssignDamage", (damage/3f), SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("OnSpawnedDespawn", gameObject.GetComponent<F3DTime>(), SendMessageOptions.DontRequireReceiver);
						// Delay minus its PlayerFirerateMod percent minus the boost, for example
						// 0.5 − 0.5 × 0.2 − 0.05 = 0.35.
						o.SendMessage ("AssignFirerate", ((Player.GetComponent<PlayerScript> ().ShootingDelaySpeedLeft)-(Player.GetComponent<PlayerScript> ().ShootingDelaySpeedLeft * (CharacterData.Data.chara.PlayerFirerateMod/100f))) - Player.GetComponent<PlayerScript> ().ShootingFireRateBoostLeft, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("OnSpawned", damage, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("AssignHealOption", Player.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsLeft, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
							// Mirrors the left branch using the right-side equipment, heal option
							// and fire-rate fields.
							if (o.GetComponent<F3DFlameThrower>())
						{
							o.GetComponent<F3DFlameThrower>().isRight = true;
						}
						damage = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Primary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
						energyCost = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf (CharacterData.Data.chara.Equiped_R_Weapon_Item_UID)]);
						if(Player.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight == MainCharacterSetupEquipment.HealOptions.None)
						{
							damage += (damage*((CharacterData.Data.chara.PlayerAttackMod/100f)+CharacterData.Data.chara.PlayerSkillsMods[1]));
							
							energyCost += energyCost * CharacterData.Data.chara.PlayerSkillsMods[0];				
						}
						else
						{
							damage += damage * (CharacterData.Data.chara.PlayerSkillsMods[3]);
							energyCost += energyCost * CharacterData.Data.chara.PlayerSkillsMods[2];
						}
						
						damage = Mathf.RoundToInt (damage / modifier);
						
						o.SendMessage ("AssignWeaponId", CharacterData.Data.chara.Equiped_R_Weapon_Item_ID.Substring (0, 3), SendMessageOptions.DontRequireReceiver);			
						o.SendMessage ("AssignPlayer", Player, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("AssignCost", energyCost, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("AssignDamage", (damage/3f), SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("OnSpawnedDespawn", gameObject.GetComponent<F3DTime>(), SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("AssignFirerate", ((Player.GetComponent<PlayerScript> ().ShootingDelaySpeedRight)-(Player.GetComponent<PlayerScript> ().ShootingDelaySpeedRight * (CharacterData.Data.chara.PlayerFirerateMod/100f))) - Player.GetComponent<PlayerScript> ().ShootingFireRateBoostRight, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("OnSpawned", damage, SendMessageOptions.DontRequireReceiver);
						o.SendMessage ("AssignHealOption", Player.GetComponent<MainCharacterSetupEquipment>().MyHealWeaponOptionsRight, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					// Without PlayerScript there is no shooting-flag check or weapon lookup, and
					// CertainDamage is sent as the damage.
					o.gameObject.SetActive(true);

					o.SendMessage ("OnSpawnedDespawn", gameObject.GetComponent<F3DTime>(), SendMessageOptions.DontRequireReceiver);

					if (Player.GetComponent<Equipment>())
					{
						// With an Equipment component, AssignPlayer is sent only when RetPlayer
						// returns something.
						if (Player.GetComponent<Equipment>().RetPlayer())
						{
							o.SendMessage ("AssignPlayer", Player.GetComponent<Equipment>().RetPlayer().gameObject, SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						o.SendMessage ("AssignPlayer", Player, SendMessageOptions.DontRequireReceiver);
					}
					o.SendMessage ("OnSpawned", damage, SendMessageOptions.DontRequireReceiver);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the activated source, or null when every source for the clip is busy or the shooting
	/// flag blocks it.
	/// </summary>
	public AudioSource SpawnAudio(AudioClip clip, Vector3 pos, Transform parent)
	{
		// Stays 0 and is passed with OnSpawned.
		float IorL = 0;
		for (int i=0; i<audioPool[clip].Length; i++)
		{
			if (!audioPool[clip][i].gameObject.activeSelf)
			{
				AudioSource aud = audioPool[clip][i];
				// Any value other than "False" mutes. ZENRELOR_MUSICVOLUME is on a 0 to 100 scale, so
				// 80 becomes a volume of 0.8.
				if(PlayerPrefs.GetString ("ZENRELOR_SOUNDMUTE") ==  "False")
				{
					aud.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME")/100;
				}
				else
				{
					aud.GetComponent<AudioSource>().volume = 0;
				}
				// Uses the same shooting-flag check as Spawn; on a null return the source stays
				// free, but its volume has already been changed.
				if(transform.parent.GetComponent<PlayerScript>() != null)
				{

					if (LeftWeaponPressed)
					{
						if(Player.GetComponent<Animator>() && !Player.GetComponent<Animator>().GetBool("ShootingLeft")) return null;
					}
					else
					{
						if(Player.GetComponent<Animator>() && !Player.GetComponent<Animator>().GetBool("ShootingRight")) return null;
					}
				}
				aud.transform.parent = parent;
				aud.transform.position = pos;
				aud.gameObject.SetActive(true);
				aud.SendMessage ("OnSpawnedDespawn", gameObject.GetComponent<F3DTime>(), SendMessageOptions.DontRequireReceiver);
				aud.SendMessage ("OnSpawned", IorL, SendMessageOptions.DontRequireReceiver);
				return aud;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// BroadcastMessage reaches obj and all its children; the copy keeps the parent Spawn gave it.
	/// </summary>
	public void Despawn(Transform obj)
	{
		obj.BroadcastMessage("OnDespawned",SendMessageOptions.DontRequireReceiver);
		obj.gameObject.SetActive(false);
	}
}
