/*
 * Holds the serializable data records for a player character and for an inventory of items.
 * CharacterDataClass keeps identity, equipment, stat, friend and guild values as public fields
 * with initial values, and XmlSerializer writes it under the root element CharacterData.
 * InventoryItems keeps one separate list per item property, most of them strings and two of them
 * typed by F3DFXController. Neither class has methods, so parsing, filling and keeping fields
 * consistent happen wherever these objects are used.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer reads and writes only public fields and properties, and it needs a parameterless
/// constructor, which the compiler supplies here because none is declared.
/// </summary>
[Serializable]
[XmlRoot("CharacterData")]
public class CharacterDataClass
{
	public string Player_ID = string.Empty;

	public string Player_Name = string.Empty;

	public string Player_Email = string.Empty;

	public string Player_Password = string.Empty;

	public string Player_NickName = string.Empty;

	/// <summary>
	/// Level and XP are stored as text rather than numbers, so any arithmetic on them needs a parse
	/// first, and the empty default makes int.Parse throw.
	/// </summary>
	public string Player_Level = string.Empty;

	public string Player_XP = string.Empty;

	public string Player_gUUID = string.Empty;

	/// <summary>
	/// The same eleven slots appear twice, once as *_Item_ID fields and again as *_Item_UID fields
	/// further down, so adding a slot means adding a field to each set.
	/// </summary>
	public string Equiped_Head_Item_ID = string.Empty;

	public string Equiped_Body_Item_ID = string.Empty;

	public string Equiped_Legs_Item_ID = string.Empty;

	public string Equiped_R_Shoulder_Item_ID = string.Empty;

	public string Equiped_L_Shoulder_Item_ID = string.Empty;

	public string Equiped_R_Weapon_Item_ID = string.Empty;

	public string Equiped_L_Weapon_Item_ID = string.Empty;

	public string Equiped_Offhand_1_Item_ID = string.Empty;

	public string Equiped_Offhand_2_Item_ID = string.Empty;

	public string Equiped_Offhand_3_Item_ID = string.Empty;

	public string Equiped_Offhand_4_Item_ID = string.Empty;

	public string Equiped_Head_Item_UID = string.Empty;

	public string Equiped_Body_Item_UID = string.Empty;

	public string Equiped_Legs_Item_UID = string.Empty;

	public string Equiped_R_Shoulder_Item_UID = string.Empty;

	public string Equiped_L_Shoulder_Item_UID = string.Empty;

	public string Equiped_R_Weapon_Item_UID = string.Empty;

	public string Equiped_L_Weapon_Item_UID = string.Empty;

	public string Equiped_Offhand_1_Item_UID = string.Empty;

	public string Equiped_Offhand_2_Item_UID = string.Empty;

	public string Equiped_Offhand_3_Item_UID = string.Empty;

	public string Equiped_Offhand_4_Item_UID = string.Empty;

	/// <summary>
	/// These six nested lists are independent fields, and nothing in this class makes their outer
	/// or inner lists the same length.
	/// </summary>
	public List<List<string>> EquipedProfileUIDs = new List<List<string>>();

	public List<List<float>> EquipedProfileR = new List<List<float>>();

	public List<List<float>> EquipedProfileB = new List<List<float>>();

	public List<List<float>> EquipedProfileG = new List<List<float>>();

	public List<List<float>> EquipedProfileREm = new List<List<float>>();

	public List<List<float>> EquipedProfileBEm = new List<List<float>>();

	public List<List<float>> EquipedProfileGEm = new List<List<float>>();

	/// <summary>
	/// RoomName and GameVersion have no initializer and start as null, unlike the other strings,
	/// and XmlSerializer writes no element for a null string.
	/// </summary>
	public string RoomName;

	public int Crystals;

	public int Player_Rank_Points;

	public int Player_Rank_PointsTotal;

	public int Coop_First_Place_In_Row;

	public int Pvp_First_Place_In_Row;

	public int Player_Rank;

	public int Player_World_Rank;

	public int SelectedProfile;

	public float PlayerAttackMod;

	public float PlayerAttackBaseLeft;

	public float PlayerAttackBaseRight;

	public float PlayerDefenceMod;

	public float PlayerDefenceBase;

	public float PlayerSpeedMod;

	/// <summary>
	/// XmlSerializer creates the object first, so these initializers run before any data is read,
	/// and a field whose element is missing keeps its value here instead of zero.
	/// </summary>
	public float PlayerSpeedBase = 1f;

	public float PlayerHealthMod;

	public float PlayerHealthBase;

	public float PlayerEnergyMod;

	public float PlayerEnergyBase;

	public float PlayerRegenerationMod;

	public float PlayerRegenerationBase;

	public float PlayerExpBoostMod;

	public float PlayerExpBoostBase;

	public float PlayerLuckyBoostMod;

	public float PlayerLuckyBoostBase;

	public float PlayerFirerateMod;

	public float PlayerResistanceBoostMod;

	public float PlayerResistanceBoostBase;

	public float PlayerReviveBoostBase;

	public float PlayerSlowModifier = 0.15f;

	public float PlayerDrainModifier = 0.05f;

	public float PlayerFlameModifier = 0.1f;

	public float PlayerStunModifier;

	public float PlayerPushModifier = 25f;

	public float PlayerRegenModifier = 0.05f;

	public float SpecialChance = 60f;

	public List<float> PlayerSkillsMods = new List<float>();

	public List<string> FriendsNicknames = new List<string>();

	public List<string> PendingFriendsNicknames = new List<string>();

	/// <summary>
	/// GuildId, GuildRole and GuildMaxMembers start at -1, "Member" and 10, and a document without
	/// those elements keeps these values when it is loaded.
	/// </summary>
	public int GuildId = -1;

	public string GuildIcon = string.Empty;

	public string GuildName = string.Empty;

	public string GuildPoints = string.Empty;

	public string GuildRole = "Member";

	public int GuildCrystals;

	public int GuildMaxMembers = 10;

	public string GameVersion;

	public bool Radar;

	public bool CanDash = false;

	public float CriticalChance = 3f;
}

[Serializable]
public class InventoryItems
{
	/// <summary>
	/// Each item property lives in its own list, and nothing here keeps the lists the same length,
	/// so code that adds or removes an item has to update every list.
	/// </summary>
	public List<string> Item_Unigue_ID = new List<string>();

	public List<string> Item_Base_ID = new List<string>();

	public List<string> Icon_Name = new List<string>();

	public List<string> Item_Name = new List<string>();

	public List<string> Item_Type = new List<string>();

	public List<string> Item_Rarity = new List<string>();

	public List<string> Item_Level = new List<string>();

	public List<string> Item_Base_Primary = new List<string>();

	public List<string> Item_Base_Secondary = new List<string>();

	public List<string> Item_Base_Rate = new List<string>();

	public List<string> Item_Base_Energy = new List<string>();

	public List<string> Item_Total_Slots = new List<string>();

	public List<string> Item_Slot_1 = new List<string>();

	public List<string> Item_Slot_2 = new List<string>();

	public List<string> Item_Slot_3 = new List<string>();

	public List<string> Item_Slot_4 = new List<string>();

	public List<string> Item_Total_Extra_Stats = new List<string>();

	public List<string> Item_Extra_1 = new List<string>();

	public List<string> Item_Extra_2 = new List<string>();

	public List<string> Item_Extra_3 = new List<string>();

	public List<string> Item_Extra_4 = new List<string>();

	public List<string> Item_Trade = new List<string>();

	public List<string> Item_Picked_Up_Lvl = new List<string>();

	public List<string> Item_Weight = new List<string>();

	/// <summary>
	/// These two lists hold values of types declared in F3DFXController, so serializing this class
	/// also depends on how those types serialize.
	/// </summary>
	public List<F3DFXController.SpecialEffects> Item_Effects = new List<F3DFXController.SpecialEffects>();

	public List<F3DFXController.ValueTypes> Item_Bullets_Values = new List<F3DFXController.ValueTypes>();

}
