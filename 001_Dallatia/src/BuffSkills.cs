/*
 * Applies buffs to a character from a table of Active entries keyed by ID. EnableBuff (local) and
 * the EnableBuffNet RPC look up an entry, spawn its particle prefab under SpawnPosition and, for
 * the owning view, add an icon under BuffsUIHolder. Each applied buff is appended at the same
 * index to five parallel lists (effect, icon, Active, buff ID, caster name). DisableBuffNet
 * removes entries at a shared index from all five lists. For the owner, EnableBuff also starts the
 * SupportItem stat coroutine with a rarity read from the equipped offhand item, and starts
 * StartCounting. StartCounting fills the slot's cooldown bar and then clears the slot's
 * ItemEnabled flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class BuffSkills : Photon.MonoBehaviour
{
	
	/// <summary>
	/// Inspector-configured buff definitions. They are searched linearly by ID, and the first match
	/// wins.
	/// </summary>
	[SerializeField]
	private Active[] Actives;

	public GameObject BuffsUIHolder;
	public GameObject BuffsUIImageInstatiate;

	public bool Test;

	[System.Serializable]
	public class Active
	{
		public enum Targets 
		{
			Self,
			Allies,
			Enemies,
		}
		public enum TimeSpendings
		{
			Once,
			Repeat,
			WhileIn,
		}
		public enum StatTargets
		{
			Health,
			HealthRegen,
			
			Energy,
			EnergyRegen,
			
			Defense,
			Damage,
			
			FireSpeed,
			Speed,
		
		}

		public string Name;
		public int ID;
		public Sprite Icon;

		public bool ByPercent;

		public Targets BuffTarget;
		public TimeSpendings TimeSpend;
		public StatTargets StatTarget;

		public float[] ChangeValues;
		
		public float Range;
		public float TimeLasts;
		public float Break;

		public int Cooldown;

		public GameObject ParticleSpawn;
		public Vector3 Position;
	}

	public GameObject SpawnPosition;

	/// <summary>
	/// These five lists are index-aligned: entry i in each describes the same applied buff, so any
	/// add or remove must touch all five together.
	/// </summary>
	List<GameObject> BuffsByOthers = new List<GameObject>();
	List<GameObject> BuffsByOthersIcon = new List<GameObject>();

	List<Active> ActivesOfOthers = new List<Active>();

	List<string> CasterOfBuff = new List<string>();
	List<int> CasterOfBuffIds = new List<int>();

	void Awake ()
	{
		// The holder is emptied on start. Children are gathered into a list first and then
		// destroyed, so the loop never walks a child list that is being changed.
		if(BuffsUIHolder == null && GameObject.Find("BoostsHolder"))
		{
			BuffsUIHolder = GameObject.Find("BoostsHolder");
			List<GameObject> InstaSlots = new List<GameObject>();
			for(int i = 0; i < BuffsUIHolder.transform.childCount; i++)
			{
				InstaSlots.Add(BuffsUIHolder.transform.GetChild(i).gameObject);
			}
			for(int i = 0; i < InstaSlots.Count; i++)
			{
				Destroy(InstaSlots[i]);
			}
			InstaSlots = new List<GameObject>();
		}
		if(SpawnPosition == null)
		{
			// If no spawn point is assigned, a child named EffectsPosition must exist, or this
			// line throws.
			SpawnPosition = transform.FindChild("EffectsPosition").gameObject;
		}
	}

	/// <summary>
	/// Returns null on copies this client does not own, so callers must handle a missing icon.
	/// </summary>
	public GameObject AddBuffIcon (Sprite Icon)
	{
		GameObject Buff = null;
		if(photonView.isMine)
		{
			Buff = (GameObject)Instantiate(BuffsUIImageInstatiate);
			Buff.GetComponent<Image>().sprite = Icon;
			Buff.transform.SetParent(BuffsUIHolder.transform, false);
		}
		return Buff;
	}

	public Active ReturnActive (int IDBUFF)
	{
		for(int i = 0; i < Actives.Length; i++)
		{
			if(IDBUFF == Actives[i].ID)
			{
				return Actives[i];
			}
		}
		// If no ID matches, a fresh default Active is returned rather than null. Its ID is 0 and
		// its reference fields are null.
		return new Active();
	}

	void DisableAll ()
	{
		for(int i = 0; i < BuffsByOthers.Count; i++)
		{
		}
	}

	[PunRPC]
	public void EnableBuffNet (int IDBUFF, string User)
	{
		if(BuffsUIHolder)
		{
			for(int i = 0; i < Actives.Length; i++)
			{
				if(IDBUFF == Actives[i].ID)
				{
					// If the same caster has already applied this buff ID, the call returns early.
					// A repeated RPC therefore neither stacks a second effect nor creates a second
					// icon.
					if(CasterOfBuffIds.Contains(IDBUFF))
					{
						bool HolderID = false;
						for(int j = 0; j < CasterOfBuffIds.Count; j++)
						{
							if(CasterOfBuffIds[j] == IDBUFF && CasterOfBuff[j] == User)
							{
								HolderID = true;
							}
						}
						if(HolderID)
						{
							return;
						}
					}
					GameObject Buff = null;
					Buff = (GameObject)Instantiate(Actives[i].ParticleSpawn);
					// The effect is parented with worldPositionStays false and then placed at the
					// Active's Position offset, relative to SpawnPosition.
					Buff.transform.localPosition = new Vector3(0,0,0);
					Buff.transform.SetParent(SpawnPosition.transform, false);
					Buff.transform.localPosition = Actives[i].Position;

					GameObject Holder = null;
					if(Actives[i].Icon != null && photonView.isMine)
					{
						Holder = (GameObject)Instantiate(BuffsUIImageInstatiate);

						// The icon sprite comes from CharacterData by a key built from the ID, for
						// example ID 7 gives "7-1". Icon itself only gates whether an icon is
						// made.
						Holder.GetComponent<Image>().sprite = CharacterData.Data.RetIcon(Actives[i].ID + "-1");
						Holder.transform.SetParent(BuffsUIHolder.transform, false);
					}
					BuffsByOthers.Add(Buff);
					BuffsByOthersIcon.Add(Holder);
					ActivesOfOthers.Add(Actives[i]);
					CasterOfBuffIds.Add(IDBUFF);
					CasterOfBuff.Add(User);
					// Setting i to Actives.Length ends the loop, so only the first matching Active
					// is applied.
					i = Actives.Length;
				}
			}
		}
	}

	[PunRPC]
	void DisableBuffNet (int IDBUFF, string user)
	{
		if(BuffsUIHolder)
		{
			for(int i = 0; i < BuffsByOthers.Count; i++)
			{
				// An entry matches only when both the buff ID and the caster name are equal. All
				// five lists are trimmed at that index.
				if(IDBUFF == CasterOfBuffIds[i] && CasterOfBuff[i] == user)
				{
					Destroy(BuffsByOthers[i]);
					if(BuffsByOthersIcon != null)
					{
						Destroy(BuffsByOthersIcon[i]);
					}
					BuffsByOthersIcon.RemoveAt(i);
					BuffsByOthers.RemoveAt(i);
					CasterOfBuffIds.RemoveAt(i);
					ActivesOfOthers.RemoveAt(i);
					CasterOfBuff.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Local activation from an item slot. Unlike the RPC path, it has no duplicate guard, and it
	/// records this client's player name as the caster.
	/// </summary>
	public void EnableBuff (int IDBUFF, EnergyBar Slot)
	{
		if(BuffsUIHolder)
		{
			for(int i = 0; i < Actives.Length; i++)
			{
				if(IDBUFF == Actives[i].ID)
				{
					GameObject Buff = null;

					Buff = (GameObject)Instantiate(Actives[i].ParticleSpawn);
					Buff.transform.localPosition = new Vector3(0,0,0);
					Buff.transform.SetParent(SpawnPosition.transform, false);
					Buff.transform.localPosition = Actives[i].Position;

					GameObject Holder = null;
					if(Actives[i].Icon != null && photonView.isMine)
					{
						Holder = (GameObject)Instantiate(BuffsUIImageInstatiate);
						
						Holder.GetComponent<Image>().sprite = Actives[i].Icon;
						Holder.transform.SetParent(BuffsUIHolder.transform, false);
					}
					BuffsByOthers.Add(Buff);
					BuffsByOthersIcon.Add(Holder);
					ActivesOfOthers.Add(Actives[i]);
					CasterOfBuffIds.Add(IDBUFF);
					CasterOfBuff.Add(PhotonNetwork.playerName);

					// Stats and cooldown run only on the owning client, or when the view has ID 0.
					if(photonView.isMine || photonView.viewID == 0)
					{
						if(Buff.GetComponent<SupportItem>())
						{
							int RarityPocition = 0;
							// The last character of the slot name picks offhand slot 1 to 4. That
							// slot's item UID is located in Item_Unigue_ID, and the same index is
							// read from Item_Rarity. Common gives 0, Rare 1, Unique 2 and
							// Legendary 3. Any other rarity text or slot suffix leaves 0; for
							// example slot "Slot3" holding a Rare item gives 1.
							if(Slot.name[Slot.name.Length-1].ToString() == "1")
							{
								if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)] == "Common")
								{
									RarityPocition = 0;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)] == "Rare")
								{
									RarityPocition = 1;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)] == "Unique")
								{
									RarityPocition = 2;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_1_Item_UID)] == "Legendary")
								{
									RarityPocition = 3;
								}
							}
							else if(Slot.name[Slot.name.Length-1].ToString() == "2")
							{
								if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)] == "Common")
								{
									RarityPocition = 0;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)] == "Rare")
								{
									RarityPocition = 1;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)] == "Unique")
								{
									RarityPocition = 2;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_2_Item_UID)] == "Legendary")
								{
									RarityPocition = 3;
								}
							}
							else if(Slot.name[Slot.name.Length-1].ToString() == "3")
							{
								if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)] == "Common")
								{
									RarityPocition = 0;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)] == "Rare")
								{
									RarityPocition = 1;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)] == "Unique")
								{
									RarityPocition = 2;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_3_Item_UID)] == "Legendary")
								{
									RarityPocition = 3;
								}
							}
							else if(Slot.name[Slot.name.Length-1].ToString() == "4")
							{
								if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)] == "Common")
								{
									RarityPocition = 0;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)] == "Rare")
								{
									RarityPocition = 1;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)] == "Unique")
								{
									RarityPocition = 2;
								}
								else if(CharacterData.Data.Inv_Items.Item_Rarity[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf( CharacterData.Data.chara.Equiped_Offhand_4_Item_UID)] == "Legendary")
								{
									RarityPocition = 3;
								}
							}
							// The stat coroutine runs on the spawned SupportItem, so it is tied to
							// that effect object's lifetime.
							Buff.GetComponent<SupportItem>().StartCoroutine(Buff.GetComponent<SupportItem>().AssignStats(Actives[i], Holder, RarityPocition));
						}
						StartCoroutine(StartCounting(Slot, Actives[i]));
					}
					i = Actives.Length;
				}
			}
		}
	}

	/// <summary>
	/// The cooldown starts only after the buff's TimeLasts has passed.
	/// </summary>
	IEnumerator StartCounting (EnergyBar ItemSlot, Active Infos)
	{
		yield return new WaitForSeconds(Infos.TimeLasts);
		float TimePassed = 0;
		ItemSlot.valueCurrent = 0;
		ItemSlot.valueMin = 0;
		ItemSlot.valueMax = Infos.Cooldown;
		// The bar ticks every 0.1 seconds. If valueMax still equals Cooldown, valueCurrent shows
		// whole seconds elapsed. Otherwise the elapsed share is scaled: with Cooldown 10 and
		// valueMax 100, after 2.5 seconds (2.5 / 10) * 100 gives 25. As a do-while, it runs at
		// least one tick even when Cooldown is 0.
		do
		{
			yield return new WaitForSeconds(0.1f);
			TimePassed += 0.1f;
			if(ItemSlot.valueMax != Infos.Cooldown)
			{
				ItemSlot.valueCurrent = (int)((TimePassed / Infos.Cooldown) * (ItemSlot.valueMax));
			}
			else
			{
				ItemSlot.valueCurrent = (int)(TimePassed);
			}
		}
		while(TimePassed < Infos.Cooldown);
		// The slot's final digit, minus one, indexes ItemEnabled, so a slot name ending in "2"
		// clears index 1 and lets the item be used again.
		PlayerScript.LocalPlayerScript.ItemEnabled[int.Parse(ItemSlot.name[ItemSlot.name.Length-1].ToString())-1] = false;

	}

	void Update ()
	{
		// Keeps looking for the holder each frame until one exists. Buffs are only applied once it
		// is found.
		if(BuffsUIHolder == null && GameObject.Find("BoostsHolder"))
		{
			BuffsUIHolder = GameObject.Find("BoostsHolder");
		}
	}
}
