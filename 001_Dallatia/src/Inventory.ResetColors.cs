/*
 * Resets every colour value in the selected equipment profile to 300, for all five slots and for
 * both the base and emissive channels. It then sends the values to the server and asks the player
 * object to refresh its look. The colour arrays on CharacterData.Data.chara are indexed first by
 * profile (SelectedProfile) and then by slot 0 to 4. The values are written before they are read
 * back, so the sent string carries the reset values.
 */
using UnityEngine;

public partial class Inventory : MonoBehaviour {
	public void ReadProfilesAgain() {
	}

	/// <summary>
	/// Assumes SelectedProfile is a valid index into each profile array and that each inner array
	/// has at least five entries; otherwise the writes throw IndexOutOfRangeException.
	/// </summary>
	void ResetColors() {
		// Base colour channels are set slot by slot, R then G then B, each to 300.
		CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] = 300f;
		CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] = 300f;
		CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0] = 300f;
		CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1] = 300f;
		CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1] = 300f;
		CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1] = 300f;
		CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2] = 300f;
		CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2] = 300f;
		CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2] = 300f;
		CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] = 300f;
		CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] = 300f;
		CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3] = 300f;
		CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] = 300f;
		CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] = 300f;
		CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4] = 300f;

		// The emissive channels get the same value in the same slot order.
		CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] = 300f;
		CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] = 300f;
		CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0] = 300f;
		CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1] = 300f;
		CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1] = 300f;
		CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1] = 300f;
		CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2] = 300f;
		CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2] = 300f;
		CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2] = 300f;
		CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] = 300f;
		CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] = 300f;
		CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3] = 300f;
		CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] = 300f;
		CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] = 300f;
		CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][4] = 300f;

		// Each slot becomes six comma-separated numbers (base R,G,B then emissive R,G,B), and the
		// slots are joined with "|" in order 0 to 4. With every value 300, the result is
		// "300,300,300,300,300,300" five times with "|" between, because float 300 converts to
		// "300".
		string ColorString = CharacterData.Data.chara.EquipedProfileR[SelectedProfile][0] + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][0] + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][0]+"," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][0] + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][0] + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][0];
		ColorString = ColorString + "|" +CharacterData.Data.chara.EquipedProfileR[SelectedProfile][1] + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][1] + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][1]+"," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][1] + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][1] + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][1];
		ColorString = ColorString + "|" +CharacterData.Data.chara.EquipedProfileR[SelectedProfile][2] + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][2] + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][2]+"," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][2] + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][2] + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][2];
		ColorString = ColorString + "|" +CharacterData.Data.chara.EquipedProfileR[SelectedProfile][3] + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][3] + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][3]+"," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][3] + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][3] + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3];
		ColorString = ColorString + "|" +CharacterData.Data.chara.EquipedProfileR[SelectedProfile][4] + "," + CharacterData.Data.chara.EquipedProfileG[SelectedProfile][4] + "," + CharacterData.Data.chara.EquipedProfileB[SelectedProfile][4]+"," + CharacterData.Data.chara.EquipedProfileREm[SelectedProfile][4] + "," + CharacterData.Data.chara.EquipedProfileGEm[SelectedProfile][4] + "," + CharacterData.Data.chara.EquipedProfileBEm[SelectedProfile][3];

		// The string is sent under the "profile_effects" key, and the first UID entry of the
		// selected profile identifies which profile to update.
		SocketManagerV2.ZENRELORSockets.UpdateProfile("profile_effects", ColorString, CharacterData.Data.chara.EquipedProfileUIDs[SelectedProfile][0]);
		// Now to get 3D To Update in the look itself....
		if(Player) { // No error checking here, since this is more of a ClientSide thing.
			// SendMessage calls any StartCheckEquipment method, by name, on the components of the
			// player's GameObject.
			Player.SendMessage("StartCheckEquipment");
		}
	}
}
