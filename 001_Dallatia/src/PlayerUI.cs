/*
 * Fills one player's on-screen panel with their name, level, guild badge, health bar and offhand
 * item slots, all in a single AssignPlayer call that finds child objects by name. For the main
 * player, the level and item slots come from CharacterData.Data; each slot's EnergyBar range and
 * icon are set from the equipped offhand IDs and the equipped body item's rate. For other players,
 * the level and offhand icons come from the string arguments. It then gives the HealthBar to the
 * player's Health component and the EnergyBar to its PlayerScript, which update those bars
 * afterwards. The static TheLocalUi points at the main player's panel.
 */
using UnityEngine;
using UnityEngine.UI;
using EnergyBarToolkit;
using DarkTonic.MasterAudio;
using UE = UnityEngine;

public class PlayerUI : MonoBehaviour
{
    /// <summary>
    /// Set only by AssignPlayer, so Start sees true only if AssignPlayer ran before it.
    /// </summary>
    bool isMainPlayer;
	public GameObject ReadPlayer;
	private EnergyBar HealthBar;
	private EnergyBar EnergyBars;
	private EnergyBar XpBar;
	public Health PlayerHealth;
	Exps PlayerXp;
    CharacterData Data;
	/// <summary>
	/// Static reference to the main player's panel, set in Start and in AssignPlayer; the last
	/// main-player panel assigned wins.
	/// </summary>
	public static PlayerUI TheLocalUi;
	/// <summary>
	/// Becomes true once any offhand slot is filled with an item; nothing here sets it back to
	/// false.
	/// </summary>
	public bool EquipedSlot;
    /// <summary>
    /// Makes the ITEM 5 range of 180 be applied only on the first main-player assignment of this
    /// panel.
    /// </summary>
    bool AssignedOnce;
    /// <summary>
    /// Shown on unfilled slots that are open; LockedIcon is shown on slots 2 to 4 when the body
    /// item's rate is too low to open them.
    /// </summary>
    public UE.Sprite EmptyIcon;
    public UE.Sprite LockedIcon;
    void Start()
    {
        if (isMainPlayer)
        {
            TheLocalUi = this;
        }
    }
	/// <summary>
	/// Needs CharacterData.Data loaded and a Health component on Player, and expects children named
	/// "HealthBar", "Name", "LEVEL", "GuildName" and "GuildIcon". Level and Off1 to Off4 are read
	/// only when MainPlayer is false; Off1 to Off4 are item IDs passed to RetIcon.
	/// </summary>
	public void AssignPlayer (GameObject Player,bool MainPlayer,string PlayerName,string Level,string Off1,string Off2,string Off3,string Off4,string GUILDNAME) {
		Data = CharacterData.Data;
		isMainPlayer = MainPlayer;
		if(isMainPlayer) {
			TheLocalUi = this;
            // ITEM 5 gets a fixed range of 180, full at 180, except in the scene named "Tutorial".
            if(transform.FindChild ("ITEM 5")&&Application.loadedLevelName!="Tutorial"&&!AssignedOnce) {
                AssignedOnce = true;
                transform.FindChild("ITEM 5").GetComponent<EnergyBar>().valueMax = 180;
                transform.FindChild("ITEM 5").GetComponent<EnergyBar>().valueCurrent = 180;
            }
		}
		HealthBar = transform.FindChild ("HealthBar").GetComponent<EnergyBar> ();
		if(isMainPlayer) {
			transform.FindChild ("Name").GetComponent<Text> ().text = PlayerName;
			// The main player's level is read from CharacterData, so the Level argument is ignored
			// in this branch.
			transform.FindChild ("LEVEL").GetComponent<Text> ().text = Data.chara.Player_Level.ToString ();
		} else {
			transform.FindChild ("Name").GetComponent<Text> ().text = PlayerName;
			transform.FindChild ("LEVEL").GetComponent<Text> ().text = Level.ToString ();
		}
        transform.FindChild("GuildName").GetComponent<Text>().text = GUILDNAME;
        // A non-empty guild name shows the icon loaded from Resources under "GUILDICONS/", using
        // the name that Leaderboards.RetIconName returns; an empty name hides the icon.
        if(GUILDNAME != string.Empty) {
            transform.FindChild("GuildIcon").gameObject.SetActive(true);
            transform.FindChild("GuildIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("GUILDICONS/"+Leaderboards.AllLeaderBoards.RetIconName(GUILDNAME));
        } else {
            transform.FindChild("GuildIcon").gameObject.SetActive(false);
        }

		// The energy bar child is optional; when present, PlayerScript receives it so energy
		// changes show on this panel.
		if (transform.FindChild ("EnergyBar")) {
			Player.GetComponent<PlayerScript>().EnergyUIBar = transform.FindChild ("EnergyBar").GetComponent<EnergyBar> ();
		}

		PlayerHealth = Player.GetComponent<Health> ();
	
		if (MainPlayer) {
			// SendMessage calls any method named FullEnergy on the player's components, so the bar
			// starts full.
			Player.SendMessage ("FullEnergy");

			// A slot is filled only when its child exists and the equipped ID is neither "-1" nor
			// blank. The ID must also appear in Item_Base_ID, because IndexOf returns -1 otherwise
			// and the indexing below would throw.
			if(transform.FindChild("ITEM 1")&&Data.chara.Equiped_Offhand_1_Item_ID!="-1"&&Data.chara.Equiped_Offhand_1_Item_ID.Trim()!=string.Empty) {
                string RE1 = Data.chara.Equiped_Offhand_1_Item_ID;
				int Inc = Data.Inv_Items.Item_Base_ID.IndexOf (RE1);
				Sprite BaseIcon = Data.RetIcon(Data.Inv_Items.Item_Base_ID[Inc]);
                transform.FindChild("ITEM 1").GetComponent<FilledRendererUGUI>().spriteBar = BaseIcon;
                // Clears the first background sprite so only the item icon shows in the filled
                // slot.
                transform.FindChild("ITEM 1").GetComponent<FilledRendererUGUI>().spritesBackground[0].sprite = null;
                transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueMin = 0;
				// When the text after the first four characters of the ID is exactly "1", the
				// range is 0 to 1. Otherwise the maximum is parsed from Item_Base_Secondary at the
				// same index, for example "5" gives a slot that is full at 5.
				if(RE1.Substring(4)=="1") {
					transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueMax = int.Parse(RE1.Substring(4));
					transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueCurrent = int.Parse(RE1.Substring(4));
				} else {
					transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueMax = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
					transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueCurrent = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
				}
                EquipedSlot = true;
			} else if(transform.FindChild("ITEM 1")) {
				// An unfilled slot gets min -1 and max 0 with current 0, and ITEM 1 always shows
				// EmptyIcon; it is never locked.
				transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueMin = -1;
				transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueMax = 0;
				transform.FindChild("ITEM 1").GetComponent<EnergyBar>().valueCurrent = 0;
                transform.FindChild("ITEM 1").GetComponent<FilledRendererUGUI>().spriteBar = EmptyIcon;
			}
			if(transform.FindChild("ITEM 2")&&Data.chara.Equiped_Offhand_2_Item_ID!="-1"&&Data.chara.Equiped_Offhand_2_Item_ID.Trim()!=string.Empty) {
                string RE1 = Data.chara.Equiped_Offhand_2_Item_ID;
				int Inc = Data.Inv_Items.Item_Base_ID.IndexOf (RE1);
				Sprite BaseIcon = Data.RetIcon (Data.Inv_Items.Item_Base_ID [Inc]);
                transform.FindChild("ITEM 2").GetComponent<FilledRendererUGUI>().spriteBar = BaseIcon;
                transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueMin = 0;
                transform.FindChild("ITEM 2").GetComponent<FilledRendererUGUI>().spritesBackground[0].sprite = null;
				if(RE1.Substring(4)=="1") {
					transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueMax = int.Parse(RE1.Substring(4));
					transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueCurrent = int.Parse(RE1.Substring(4));
				} else {
					transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueMax = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
					transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueCurrent = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
				}
				EquipedSlot = true;
			} else if(transform.FindChild("ITEM 2")) {
				transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueMin = -1;
				transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueMax = 0;
				transform.FindChild("ITEM 2").GetComponent<EnergyBar>().valueCurrent = 0;
				// Looks up the equipped body item by its unique ID in Item_Unigue_ID and parses
				// its Item_Base_Rate. ITEM 2 is open when the rate is above 1, ITEM 3 above 2 and
				// ITEM 4 above 3. For a rate of 2, ITEM 2 shows EmptyIcon while ITEM 3 and ITEM 4
				// show LockedIcon.
				if(float.Parse(CharacterData.Data.Inv_Items.Item_Base_Rate[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)])>1) {
                    transform.FindChild("ITEM 2").GetComponent<FilledRendererUGUI>().spriteBar = EmptyIcon;
				} else {
                    transform.FindChild("ITEM 2").GetComponent<FilledRendererUGUI>().spriteBar = LockedIcon;
				}
			}
			if(transform.FindChild("ITEM 3")&&Data.chara.Equiped_Offhand_3_Item_ID!="-1"&&Data.chara.Equiped_Offhand_3_Item_ID.Trim()!=string.Empty) {
                string RE1 = Data.chara.Equiped_Offhand_3_Item_ID;
				int Inc = Data.Inv_Items.Item_Base_ID.IndexOf (RE1);
				Sprite BaseIcon = Data.RetIcon (Data.Inv_Items.Item_Base_ID [Inc]);
                transform.FindChild("ITEM 3").GetComponent<FilledRendererUGUI>().spriteBar = BaseIcon;
                transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueMin = 0;
                transform.FindChild("ITEM 3").GetComponent<FilledRendererUGUI>().spritesBackground[0].sprite = null;
				if(RE1.Substring(4)=="1") {
					transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueMax = int.Parse(RE1.Substring(4));
					transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueCurrent = int.Parse(RE1.Substring(4));
				} else {
					transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueMax = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
					transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueCurrent = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
				}
                EquipedSlot = true;
            } else if(transform.FindChild("ITEM 3")) {
				transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueMin = -1;
				transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueMax = 0;
				transform.FindChild("ITEM 3").GetComponent<EnergyBar>().valueCurrent = 0;
				if(float.Parse(CharacterData.Data.Inv_Items.Item_Base_Rate[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)])>2) {
                    transform.FindChild("ITEM 3").GetComponent<FilledRendererUGUI>().spriteBar = EmptyIcon;
				} else {
                    transform.FindChild("ITEM 3").GetComponent<FilledRendererUGUI>().spriteBar = LockedIcon;
				}
			}
			if(transform.FindChild("ITEM 4")&&Data.chara.Equiped_Offhand_4_Item_ID!="-1"&&Data.chara.Equiped_Offhand_4_Item_ID.Trim()!=string.Empty) {
                string RE1 = Data.chara.Equiped_Offhand_4_Item_ID;
				int Inc = Data.Inv_Items.Item_Base_ID.IndexOf (RE1);
				Sprite BaseIcon = Data.RetIcon (Data.Inv_Items.Item_Base_ID [Inc]);
                transform.FindChild("ITEM 4").GetComponent<FilledRendererUGUI>().spriteBar = BaseIcon;
                transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueMin = 0;
                transform.FindChild("ITEM 4").GetComponent<FilledRendererUGUI>().spritesBackground[0].sprite = null;
				if(RE1.Substring(4)=="1") {
					transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueMax = int.Parse(RE1.Substring(4));
					transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueCurrent = int.Parse(RE1.Substring(4));
				} else {
					transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueMax = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
					transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueCurrent = int.Parse(Data.Inv_Items.Item_Base_Secondary[Inc]);
				}
                EquipedSlot = true;
            } else if(transform.FindChild("ITEM 4")) {
				transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueMin = -1;
				transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueMax = 0;
				transform.FindChild("ITEM 4").GetComponent<EnergyBar>().valueCurrent = 0;
				if(float.Parse(CharacterData.Data.Inv_Items.Item_Base_Rate[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)])>3) {
                    transform.FindChild("ITEM 4").GetComponent<FilledRendererUGUI>().spriteBar = EmptyIcon;
				} else {
                    transform.FindChild("ITEM 4").GetComponent<FilledRendererUGUI>().spriteBar = LockedIcon;
				}
			}
			
		} else {

            // Other players' panels use "Image (n)" children instead of ITEM slots. A non-empty
            // Off string sets the icon on the inner "IMAGE" child, and an empty one hides the
            // whole "Image (n)" object.
            if(transform.FindChild("Image (1)")) {
				if(Off1!=string.Empty) {
					transform.FindChild("Image (1)").transform.FindChild("IMAGE").GetComponent<Image>().sprite = Data.RetIcon(Off1);
				} else {
					transform.FindChild("Image (1)").gameObject.SetActive(false);	
				}
			}
			if(transform.FindChild("Image (2)")) {
				if(Off2!=string.Empty) {
					transform.FindChild("Image (2)").transform.FindChild("IMAGE").GetComponent<Image>().sprite = Data.RetIcon(Off2);
				} else {
					transform.FindChild("Image (2)").gameObject.SetActive(false);	
				}
			}
			if(transform.FindChild("Image (3)")) {
				if(Off3!=string.Empty) {
					transform.FindChild("Image (3)").transform.FindChild("IMAGE").GetComponent<Image>().sprite = Data.RetIcon(Off3);
				} else {
					transform.FindChild("Image (3)").gameObject.SetActive(false);	
				}
			}
			if(transform.FindChild("Image (4)")) {
				if(Off4!=string.Empty) {
					transform.FindChild("Image (4)").transform.FindChild("IMAGE").GetComponent<Image>().sprite = Data.RetIcon(Off4);
				} else {
					transform.FindChild("Image (4)").gameObject.SetActive(false);	
				}
			}
		}
		// From here on, Health drives this bar; ReadPlayer keeps the player object this panel now
		// shows.
		PlayerHealth.UIBar = HealthBar;
		ReadPlayer = Player;
	}
}
