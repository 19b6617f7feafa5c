/*
 * Forwards profile and item edits to the server through the SocketManagerV2 on the same
 * GameObject, and keeps the character's cached equipped profiles in step. SendProfile compares
 * each passed value with the cached entry for that profile and sends only values that differ and
 * are not "-1". It then writes each new value into the cache, so a repeated identical call sends
 * nothing. EquipCrystal and EditItem both become an item-attribute update, and AddItem forwards
 * the item fields to an insert.
 */
using UnityEngine;

public class SendToAccount : MonoBehaviour 
{
	private CharacterData PlayerData;
	private SocketManagerV2 Sockets;
	private Inventory Inv;

	/// <summary>
	/// Both components come from this GameObject, and the public methods expect Start to have run
	/// and both to be present.
	/// </summary>
	void Start()
	{
		PlayerData = gameObject.GetComponent<CharacterData>();
		Sockets = gameObject.GetComponent<SocketManagerV2>();
	}

	/// <summary>
	/// Entry 0 of a cached profile row is the id sent with every update, and entries 1 to 9 hold
	/// the name and slot values; "-1" leaves a value untouched. Example: with cached head "12",
	/// passing head "15" sends profile_head 15 and caches "15".
	/// </summary>
	public void SendProfile(int ProfileId, string profilename, string head, string body, string Rshoulder, string Lshoulder, string legs, string Rhand, string Lhand, string offHand1, string offHand2, string offHand3, string offHand4)
	{
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][1] != profilename && profilename != "-1")
		{
			Sockets.UpdateProfile("profile_name", profilename, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			// The cache is updated straight after sending, without waiting for any server reply.
			PlayerData.chara.EquipedProfileUIDs[ProfileId][1] = profilename;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][2] != head && head != "-1")
		{
			Sockets.UpdateProfile("profile_head", head, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][2] = head;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][3] != body && body != "-1")
		{
			Sockets.UpdateProfile("profile_body", body, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][3] = body;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][5] != Rhand && Rhand != "-1")
		{
			Sockets.UpdateProfile("profile_lhand", Rhand, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][5] = Rhand;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][4] != Lhand && Lhand != "-1")
		{
			Sockets.UpdateProfile("profile_rhand", Lhand, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][4] = Lhand;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][6] != offHand1 && offHand1 != "-1")
		{
			Sockets.UpdateProfile("profile_ohand1", offHand1, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][6] = offHand1;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][7] != offHand2 && offHand2 != "-1")
		{
			Sockets.UpdateProfile("profile_ohand2", offHand2, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][7] = offHand2;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][8] != offHand3 && offHand3 != "-1")
		{
			Sockets.UpdateProfile("profile_ohand3", offHand3, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][8] = offHand3;
		}
		if (PlayerData.chara.EquipedProfileUIDs[ProfileId][9] != offHand4 && offHand4 != "-1")
		{
			Sockets.UpdateProfile("profile_ohand4", offHand4, PlayerData.chara.EquipedProfileUIDs[ProfileId][0]);
			PlayerData.chara.EquipedProfileUIDs[ProfileId][9] = offHand4;
		}
	}

	public void EquipCrystal(string itemunigueid, string slotid, string crystaluid)
	{
		// The slot id is sent as the attribute name and the crystal's uid as its value.
		Sockets.UpdateItemAttr(slotid, crystaluid, itemunigueid);
	}

	public void EditItem(string itemunigueid, string stat, string value)
	{
		Sockets.UpdateItemAttr(stat, value, itemunigueid);
	}

	public void AddItem(string userId, string password, string gUUID, string icon_name, string name, string type, string rarity, string level, string base_defence, string base_attack, string base_firerate, string base_energycost, string total_slots, string slot_1, string slot_2, string slot_3, string slot_4, string extra_stats_total, string extra_stat_1, string extra_stat_2, string extra_stat_3, string extra_stat_4, string base_id)
	{
		Sockets.InsertItems(icon_name, name, type, rarity, level, base_defence, base_attack, base_firerate, base_energycost, total_slots, slot_1, slot_2, slot_3, slot_4, extra_stats_total, extra_stat_1, extra_stat_2, extra_stat_3, extra_stat_4, base_id);
	}
}
