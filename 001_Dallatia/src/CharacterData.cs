/*
 * Keeps the local player's character record in a single persistent component and applies named
 * stat codes to it. Codes arrive as strings such as "DEF10" or "SK05-0.1" through AddBase, AddMod,
 * RemoveBase and RemoveMod, which are also Photon RPC targets. Each one changes a flat base or a
 * percentage modifier in chara and redraws the matching line of the stats panel. The component
 * also owns the craft recipe list and rebuilds its buttons in a sorted order. It reconciles friend
 * requests and guild-area ownership, and it removes inventory entries. Awake must register the
 * static Data instance before Start resets chara, because the speed code reads its numbers through
 * Data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Audio;
using System;

public class CharacterData : MonoBehaviour
{
    public string[] OffhandsIds;
    public string[] OffhandsDescription;
    public string[] ActiveOffhandsDescription;
    /// <summary>
    /// Inventory held as parallel lists in InventoryItems; every list is indexed by the same
    /// position, so RemoveItem has to remove the entry at one index from all of them together.
    /// </summary>
    public InventoryItems Inv_Items;
    /// <summary>
    /// Character record that every stat method reads and writes. Start replaces it with a fresh
    /// instance and carries over only the game version and five modifiers.
    /// </summary>
    public CharacterDataClass chara;
    public GameObject RecipeButton;
    public UI_NEW_CONTROLLER Ui_Control;
    public CraftManager Craft;
    /// <summary>
    /// When true, every speed calculation in this class drops the computed speed to a fixed 0.4
    /// before any heavy-armor reduction is applied.
    /// </summary>
    public bool isOverWeight = false;
    public bool usesNewSystem = false;
    /// <summary>
    /// Socket manager taken from its static instance in Start; CrystalsAdd and CrystalsRemove send
    /// their amounts through it, so neither may be called before Start has run.
    /// </summary>
    private SocketManagerV2 Sockets;
    /// <summary>
    /// Stats panel root. Each stat method fills it in lazily by finding the "CharacterStatsDetail"
    /// object by name; its children "Player Stat1" to "Player Stat9" hold the text fields those
    /// methods rewrite.
    /// </summary>
    public GameObject Stats;
    public AudioMixer MasterAudio;
    /// <summary>
    /// Instance registered by Awake. The speed branches read the character record through this
    /// field rather than through this, so they see the registered instance's values.
    /// </summary>
    public static CharacterData Data;
    public List<string> GlobalMessages = new List<string>();
    public List<string> GuildMessages = new List<string>();
    public List<string> SpecialAbilitiesIds = new List<string>();
    public List<string> SpecialAbilitiesNames = new List<string>();
    public List<string> SpecialAbilitiesDesc = new List<string>();
    /// <summary>
    /// Names collected across successive AddPendingFriend calls until the call marked last; after
    /// that reconciliation the list is emptied again.
    /// </summary>
    private List<string> PendingNicknames = new List<string>();
    /// <summary>
    /// GuildAreas, GuildAreasOwners and GuildAreasRewards are parallel lists: one index gives an
    /// area's name, its current owning guild, and its comma-split reward codes.
    /// </summary>
    public List<string> GuildAreas = new List<string>();
    public List<string> GuildAreasOwners = new List<string>();
    public List<List<string>> GuildAreasRewards = new List<List<string>>();
    /// <summary>
    /// Start refills this with 40 entries, one for each level from 1 to 40.
    /// </summary>
    public List<int> LevelUpExpsPoints = new List<int>();
    public List<int> LevelUpGuildExpsPoints = new List<int>();
    /// <summary>
    /// MaterialNames, MaterialAmmount and MaterialIcons are filled by LoadMaterials and share a
    /// position per material. Every amount starts at 0.
    /// </summary>
    public List<string> MaterialNames = new List<string>();
    public List<int> MaterialAmmount = new List<int>();
    public List<Sprite> MaterialIcons = new List<Sprite>();
    /// <summary>
    /// Only names in this list are accepted by AddRecipe.
    /// </summary>
    public List<string> RecipeNames = new List<string>();
    /// <summary>
    /// AvailableRecipes and the four recipe lists after it are parallel. SortRecipes swaps all five
    /// together so that an index always names one recipe's name, base id, type, level and crystal
    /// list.
    /// </summary>
    public List<string> AvailableRecipes = new List<string>();
    private List<string> AvailableRecipesBaseId = new List<string>();
    public List<string> AvailableRecipesType = new List<string>();
    public List<string> AvailableRecipesLevel = new List<string>();
    private List<List<int>> AvailableRecipesCrystals = new List<List<int>>();
    /// <summary>
    /// Buttons that SortRecipes built last time; they are destroyed before every rebuild.
    /// </summary>
    public List<GameObject> RecipesButtons = new List<GameObject>();
    /// <summary>
    /// Icons chosen by recipe type: 0 for heads, 1 for both body types, 2 for weapons, and 3 for
    /// gems and off-hand items.
    /// </summary>
    public List<Sprite> RecipesItemTypeIcons = new List<Sprite>();
    public List<float> DifficultyMods = new List<float>();
    /// <summary>
    /// ButtonHeads and the four lists after it hold the same button objects as RecipesButtons,
    /// grouped by type so that the Enable*Recipes methods can show or hide one category.
    /// </summary>
    public List<GameObject> ButtonHeads = new List<GameObject>();
    public List<GameObject> ButtonBodies = new List<GameObject>();
    public List<GameObject> ButtonWeapons = new List<GameObject>();
    public List<GameObject> ButtonGems = new List<GameObject>();
    public List<GameObject> ButtonOffhands = new List<GameObject>();
    /// <summary>
    /// AllItemIcons and AllItemIconsName are loaded once from Resources and match by index; RetIcon
    /// looks an icon up by its sprite name.
    /// </summary>
    public List<Sprite> AllItemIcons = new List<Sprite>();
    public List<string> AllItemIconsName = new List<string>();

    /// <summary>
    /// Adds a friend name to the character record only when it is not already there, so calling it
    /// twice with the same name leaves one entry.
    /// </summary>
    public void AddFriend(string FriendNickname)
    {
        if (!chara.FriendsNicknames.Contains(FriendNickname))
        {
            chara.FriendsNicknames.Add(FriendNickname);
        }
    }

    /// <summary>
    /// Friend requests arrive as a batch of calls. Names are gathered into PendingNicknames until
    /// isLastOne is true, and only then is the stored list made to match the batch.
    /// </summary>
    public void AddPendingFriend(string FriendNickname, bool isLastOne)
    {
        // A name repeated within one batch is kept once.
        if (!PendingNicknames.Contains(FriendNickname))
        {
            PendingNicknames.Add(FriendNickname);
        }
        // Reconciliation runs in two steps. Stored requests that are missing from the batch are
        // dropped, and batch names that are not yet stored are added. Example: stored [A, B] with
        // batch [B, C] ends as [B, C], and the UI gets "RemoveReq" for A.
        if (isLastOne)
        {
            for (int i = 0; i < chara.PendingFriendsNicknames.Count; i++)
            {
                // Each dropped name is sent to the UI before removal so that its request entry can
                // be taken down there.
                if (!PendingNicknames.Contains(chara.PendingFriendsNicknames[i]))
                {
                    UI_NEW_CONTROLLER.MyUI.SendMessage("RemoveReq", chara.PendingFriendsNicknames[i]);
                    chara.PendingFriendsNicknames.RemoveAt(i);
                    // Steps back one index after RemoveAt so the element that moved into slot i is
                    // checked rather than skipped.
                    i--;
                }
            }

            // Existing order is kept and new names are appended at the end.
            for (int j = 0; j < PendingNicknames.Count; j++)
            {
                if (!chara.PendingFriendsNicknames.Contains(PendingNicknames[j]))
                {
                    chara.PendingFriendsNicknames.Add(PendingNicknames[j]);
                }
            }
            // The UI refresh only happens when the UI controller exists; the lists are updated
            // either way.
            if (UI_NEW_CONTROLLER.MyUI)
            {
                UI_NEW_CONTROLLER.MyUI.SendMessage("CheckPendingFriends");
            }
            // The batch starts empty again, so the next series of calls is treated as a new full
            // list.
            PendingNicknames = new List<string>();
        }
    }

    /// <summary>
    /// Records who owns a guild area and its rewards, a comma-separated list of stat codes such as
    /// "DEF10,HEA20". Modifiers are applied or taken off only when ownership changes to or from the
    /// player's guild. A player with an empty GuildName never gets area modifiers.
    /// </summary>
    public void AddGuildArea(string AreaName, string AreaOwner, string Rewards)
    {
        // For an area already known, the stored owner is compared with the new owner before it is
        // overwritten. The owner update therefore has to stay after the loop, or no change would
        // ever be detected.
        if (GuildAreas.Contains(AreaName))
        {
            int index = GuildAreas.IndexOf(AreaName);
            List<string> rewardlist = new List<string>();
            string[] rew = Rewards.Split(',');
            for (int i = 0; i < rew.Length; i++)
            {
                rewardlist.Add(rew[i]);
                if (chara.GuildName != string.Empty)
                {
                    // Ownership passed to the player's guild from some other guild, so each reward
                    // is applied as a permanent modifier (a delay of 0 means no timed removal).
                    if (AreaOwner == chara.GuildName && GuildAreasOwners[index] != AreaOwner)
                    {
                        AddMod(rew[i], 0f);
                    }

                    // The player's guild held the area and has lost it, so each reward modifier is
                    // removed.
                    if (AreaOwner != chara.GuildName && GuildAreasOwners[index] == chara.GuildName)
                    {
                        RemoveMod(rew[i]);
                    }
                }
            }
            // Owner and rewards are written only after the loop; the rewards list is replaced, not
            // merged.
            GuildAreasOwners[index] = AreaOwner;
            GuildAreasRewards[index] = rewardlist;
        }
        else
        {
            // A newly seen area has no previous owner, so its rewards are applied only if the
            // player's guild already owns it.
            GuildAreas.Add(AreaName);
            List<string> currentrewards = new List<string>();
            string[] rew = Rewards.Split(',');
            for (int i = 0; i < rew.Length; i++)
            {
                currentrewards.Add(rew[i]);
                if (chara.GuildName != string.Empty)
                {
                    if (AreaOwner == chara.GuildName)
                    {
                        AddMod(rew[i], 0f);
                    }
                }
            }
            GuildAreasOwners.Add(AreaOwner);
            GuildAreasRewards.Add(currentrewards);
        }
    }
    /// <summary>
    /// Sends "Start" to this object's first child so it re-initialises. The method then either
    /// loads scene index 2 or, when that scene is already loaded, reruns the UI controller's Start
    /// after two seconds.
    /// </summary>
    public void ResetInventory()
    {
        Transform Tr = gameObject.transform.GetChild(0);
        Tr.SendMessage("Start");
        // Outside scene 2 the scene load rebuilds the UI; inside it a delayed Start call is used
        // instead.
        if (Application.loadedLevel != 2)
        {
            Application.LoadLevel(2);
        }
        else
        {
            UI_NEW_CONTROLLER.MyUI.Invoke("Start", 2f);
        }
    }

    /// <summary>
    /// Sorting also rebuilds every recipe button, so this is the one step that brings the craft
    /// window in line with AvailableRecipes.
    /// </summary>
    private void ShowRecipes()
    {
        SortRecipes();
    }
    /// <summary>
    /// The Enable*Recipes filters show one category's buttons and hide the four others;
    /// EnableAllRecipes shows every category. Buttons whose type fits none of the five categories
    /// sit in no list and are never toggled by these filters.
    /// </summary>
    public void EnableHeadsRecipes()
    {
        for (int i = 0; i < ButtonHeads.Count; i++)
        {
            ButtonHeads[i].SetActive(true);
        }

        for (int i = 0; i < ButtonBodies.Count; i++)
        {
            ButtonBodies[i].SetActive(false);
        }

        for (int i = 0; i < ButtonWeapons.Count; i++)
        {
            ButtonWeapons[i].SetActive(false);
        }

        for (int i = 0; i < ButtonGems.Count; i++)
        {
            ButtonGems[i].SetActive(false);
        }
        for (int i = 0; i < ButtonOffhands.Count; i++)
        {
            ButtonOffhands[i].SetActive(false);
        }
    }
    public void EnableBodiesRecipes()
    {
        for (int i = 0; i < ButtonHeads.Count; i++)
        {
            ButtonHeads[i].SetActive(false);
        }

        for (int i = 0; i < ButtonBodies.Count; i++)
        {
            ButtonBodies[i].SetActive(true);
        }

        for (int i = 0; i < ButtonWeapons.Count; i++)
        {
            ButtonWeapons[i].SetActive(false);
        }

        for (int i = 0; i < ButtonGems.Count; i++)
        {
            ButtonGems[i].SetActive(false);
        }
        for (int i = 0; i < ButtonOffhands.Count; i++)
        {
            ButtonOffhands[i].SetActive(false);
        }
    }
    public void EnableWeaponsRecipes()
    {
        for (int i = 0; i < ButtonHeads.Count; i++)
        {
            ButtonHeads[i].SetActive(false);
        }

        for (int i = 0; i < ButtonBodies.Count; i++)
        {
            ButtonBodies[i].SetActive(false);
        }

        for (int i = 0; i < ButtonWeapons.Count; i++)
        {
            ButtonWeapons[i].SetActive(true);
        }

        for (int i = 0; i < ButtonGems.Count; i++)
        {
            ButtonGems[i].SetActive(false);
        }
        for (int i = 0; i < ButtonOffhands.Count; i++)
        {
            ButtonOffhands[i].SetActive(false);
        }
    }
    public void EnableGemsRecipes()
    {
        for (int i = 0; i < ButtonHeads.Count; i++)
        {
            ButtonHeads[i].SetActive(false);
        }

        for (int i = 0; i < ButtonBodies.Count; i++)
        {
            ButtonBodies[i].SetActive(false);
        }

        for (int i = 0; i < ButtonWeapons.Count; i++)
        {
            ButtonWeapons[i].SetActive(false);
        }

        for (int i = 0; i < ButtonGems.Count; i++)
        {
            ButtonGems[i].SetActive(true);
        }
        for (int i = 0; i < ButtonOffhands.Count; i++)
        {
            ButtonOffhands[i].SetActive(false);
        }
    }
    public void EnableOffhandsRecipes()
    {
        for (int i = 0; i < ButtonHeads.Count; i++)
        {
            ButtonHeads[i].SetActive(false);
        }

        for (int i = 0; i < ButtonBodies.Count; i++)
        {
            ButtonBodies[i].SetActive(false);
        }

        for (int i = 0; i < ButtonWeapons.Count; i++)
        {
            ButtonWeapons[i].SetActive(false);
        }

        for (int i = 0; i < ButtonGems.Count; i++)
        {
            ButtonGems[i].SetActive(false);
        }
        for (int i = 0; i < ButtonOffhands.Count; i++)
        {
            ButtonOffhands[i].SetActive(true);
        }
    }
    public void EnableAllRecipes()
    {
        for (int i = 0; i < ButtonHeads.Count; i++)
        {
            ButtonHeads[i].SetActive(true);
        }

        for (int i = 0; i < ButtonBodies.Count; i++)
        {
            ButtonBodies[i].SetActive(true);
        }

        for (int i = 0; i < ButtonWeapons.Count; i++)
        {
            ButtonWeapons[i].SetActive(true);
        }

        for (int i = 0; i < ButtonGems.Count; i++)
        {
            ButtonGems[i].SetActive(true);
        }
        for (int i = 0; i < ButtonOffhands.Count; i++)
        {
            ButtonOffhands[i].SetActive(true);
        }
    }
    /// <summary>
    /// Bubble-sorts the five parallel recipe lists by level, ascending, with levels read through
    /// int.Parse, then destroys and rebuilds the craft buttons in that order. A level that is not
    /// an integer throws here. Within one level the type order is Armor_Head, Armor_Body,
    /// Armor_Body_Heavy, Weapon, Gem, OffHandItem.
    /// </summary>
    private void SortRecipes()
    {
        int times = 0;
        // Passes repeat until one pass makes no swap. Example: levels 3, 1, 2 become 1, 3, 2 on
        // the first pass and 1, 2, 3 on the second, and a third pass with no swaps ends the loop.
        do
        {
            times = 0;
            for (int i = 0; i < AvailableRecipes.Count - 1; i++)
            {
                // Lower level goes first. All five lists must be swapped together, or names, ids,
                // types, levels and crystals would stop matching.
                if (int.Parse(AvailableRecipesLevel[i]) > int.Parse(AvailableRecipesLevel[i + 1]))
                {
                    string temp = AvailableRecipes[i];
                    AvailableRecipes[i] = AvailableRecipes[i + 1];
                    AvailableRecipes[i + 1] = temp;

                    string temp1 = AvailableRecipesBaseId[i];
                    AvailableRecipesBaseId[i] = AvailableRecipesBaseId[i + 1];
                    AvailableRecipesBaseId[i + 1] = temp1;

                    string temp2 = AvailableRecipesLevel[i];
                    AvailableRecipesLevel[i] = AvailableRecipesLevel[i + 1];
                    AvailableRecipesLevel[i + 1] = temp2;

                    string temp3 = AvailableRecipesType[i];
                    AvailableRecipesType[i] = AvailableRecipesType[i + 1];
                    AvailableRecipesType[i + 1] = temp3;

                    List<int> temp4 = AvailableRecipesCrystals[i];
                    AvailableRecipesCrystals[i] = AvailableRecipesCrystals[i + 1];
                    AvailableRecipesCrystals[i + 1] = temp4;
                    times++;
                }
                else if (int.Parse(AvailableRecipesLevel[i]) == int.Parse(AvailableRecipesLevel[i + 1]))
                {
                    // The condition swaps when the later entry's type ranks before the earlier
                    // one's in the order Armor_Head, Armor_Body, Armor_Body_Heavy, Weapon, Gem,
                    // OffHandItem. Example: Weapon at i and Armor_Head at i+1 are swapped.
                    if (AvailableRecipesType[i + 1] == "Armor_Head" && AvailableRecipesType[i] == "Armor_Body" || AvailableRecipesType[i + 1] == "Armor_Head" && AvailableRecipesType[i] == "Armor_Body_Heavy" || AvailableRecipesType[i + 1] == "Armor_Head" && AvailableRecipesType[i] == "Weapon" || AvailableRecipesType[i + 1] == "Armor_Head" && AvailableRecipesType[i] == "Gem" || AvailableRecipesType[i + 1] == "Armor_Head" && AvailableRecipesType[i] == "OffHandItem" || AvailableRecipesType[i + 1] == "Armor_Body" && AvailableRecipesType[i] == "Armor_Body_Heavy" || AvailableRecipesType[i + 1] == "Armor_Body" && AvailableRecipesType[i] == "Weapon" || AvailableRecipesType[i + 1] == "Armor_Body" && AvailableRecipesType[i] == "Gem" || AvailableRecipesType[i + 1] == "Armor_Body" && AvailableRecipesType[i] == "OffHandItem" || AvailableRecipesType[i + 1] == "Armor_Body_Heavy" && AvailableRecipesType[i] == "Gem" || AvailableRecipesType[i + 1] == "Armor_Body_Heavy" && AvailableRecipesType[i] == "OffHandItem" || AvailableRecipesType[i + 1] == "Armor_Body_Heavy" && AvailableRecipesType[i] == "Weapon" || AvailableRecipesType[i + 1] == "Weapon" && AvailableRecipesType[i] == "Gem" || AvailableRecipesType[i + 1] == "Weapon" && AvailableRecipesType[i] == "OffHandItem" || AvailableRecipesType[i + 1] == "Gem" && AvailableRecipesType[i] == "OffHandItem")
                    {
                        // SWAP THEM
                        string temp = AvailableRecipes[i];
                        AvailableRecipes[i] = AvailableRecipes[i + 1];
                        AvailableRecipes[i + 1] = temp;

                        string temp1 = AvailableRecipesBaseId[i];
                        AvailableRecipesBaseId[i] = AvailableRecipesBaseId[i + 1];
                        AvailableRecipesBaseId[i + 1] = temp1;

                        string temp2 = AvailableRecipesLevel[i];
                        AvailableRecipesLevel[i] = AvailableRecipesLevel[i + 1];
                        AvailableRecipesLevel[i + 1] = temp2;

                        string temp3 = AvailableRecipesType[i];
                        AvailableRecipesType[i] = AvailableRecipesType[i + 1];
                        AvailableRecipesType[i + 1] = temp3;

                        List<int> temp4 = AvailableRecipesCrystals[i];
                        AvailableRecipesCrystals[i] = AvailableRecipesCrystals[i + 1];
                        AvailableRecipesCrystals[i + 1] = temp4;
                        // Every swap counts, so the do-while makes another pass.
                        times++;
                    }
                }
            }
        } while (times != 0);
        // Old buttons are destroyed and the category lists are replaced. The filters must not keep
        // references to destroyed objects.
        if (RecipesButtons.Count != 0)
        {
            for (int i = 0; i < RecipesButtons.Count; i++)
            {
                Destroy(RecipesButtons[i]);
            }
            ButtonHeads = new List<GameObject>();
            ButtonBodies = new List<GameObject>();
            ButtonWeapons = new List<GameObject>();
            ButtonGems = new List<GameObject>();
            ButtonOffhands = new List<GameObject>();

        }
        // CraftManager.AllCrafts is cleared before the rebuild, so it ends holding exactly the
        // buttons created below.
        if (UI_NEW_CONTROLLER.MyUI)
        {
            UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().AllCrafts = new List<CraftButton>();
        }
        // Reset even when there is no UI; in that case no buttons are built and the list stays
        // empty.
        RecipesButtons = new List<GameObject>();
        for (int i = 0; i < AvailableRecipes.Count; i++)
        {
            // Buttons are only instantiated while the UI controller exists; without it the sorted
            // lists remain but nothing is shown.
            if (UI_NEW_CONTROLLER.MyUI)
            {
                GameObject TempButton = Instantiate(RecipeButton);
                TempButton.GetComponent<Toggle>().group = UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<ToggleGroup>();
                TempButton.transform.Find("Text").GetComponent<Text>().text = AvailableRecipes[i];
                TempButton.GetComponent<CraftButton>().CraftName = AvailableRecipes[i];
                TempButton.GetComponent<CraftButton>().CraftLevel = AvailableRecipesLevel[i];
                TempButton.GetComponent<CraftButton>().CraftBaseId = AvailableRecipesBaseId[i];
                TempButton.GetComponent<CraftButton>().Manager = Craft;

                TempButton.GetComponent<CraftButton>().PlayerData = GetComponent<CharacterData>();

                // RetIcon returns null when no equipment sprite has this base id as its name.
                TempButton.GetComponent<CraftButton>().Icon.sprite = RetIcon(AvailableRecipesBaseId[i]);
                TempButton.GetComponent<CraftButton>().RquiredLevel.text = "REQUIRED CRAFTER LEVEL: " + AvailableRecipesLevel[i];
                // Passes this recipe's crystal list to the button's CheckIt handler.
                TempButton.SendMessage("CheckIt", AvailableRecipesCrystals[i]);
                // Parented under the craft window's Items_CRAFT_Parent with worldPositionStays
                // false, so the localPosition set below is relative to that container.
                TempButton.transform.SetParent(UI_NEW_CONTROLLER.MyUI.CraftWindow.transform.FindChild("Craftv02").FindChild("Window").FindChild("Group").FindChild("Items_CRAFT_Parent"), false);
                // Type picks both the small type icon and the category list that the
                // Enable*Recipes filters act on.
                if (AvailableRecipesType[i] == "Armor_Head")
                {
                    TempButton.GetComponent<CraftButton>().IconType.sprite = RecipesItemTypeIcons[0];
                    ButtonHeads.Add(TempButton);
                }
                else if (AvailableRecipesType[i] == "Armor_Body" || AvailableRecipesType[i] == "Armor_Body_Heavy")
                {
                    // Armor_Body and Armor_Body_Heavy share one icon and one filter list.
                    TempButton.GetComponent<CraftButton>().IconType.sprite = RecipesItemTypeIcons[1];
                    ButtonBodies.Add(TempButton);
                }
                else if (AvailableRecipesType[i] == "Weapon")
                {
                    TempButton.GetComponent<CraftButton>().IconType.sprite = RecipesItemTypeIcons[2];
                    ButtonWeapons.Add(TempButton);
                }
                else if (AvailableRecipesType[i] == "Gem")
                {
                    TempButton.GetComponent<CraftButton>().IconType.sprite = RecipesItemTypeIcons[3];
                    ButtonGems.Add(TempButton);
                }
                else if (AvailableRecipesType[i] == "OffHandItem")
                {
                    TempButton.GetComponent<CraftButton>().IconType.sprite = RecipesItemTypeIcons[3];
                    ButtonOffhands.Add(TempButton);
                }
                // Registered with the craft window's CraftManager so it can reach every button.
                UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().AllCrafts.Add(TempButton.GetComponent<CraftButton>());
                // Buttons stack downward 60 units apart from y 254.1; the count is read before
                // this button is added, so the third button (count 2) sits at 254.1 - 120 = 134.1.
                TempButton.transform.localPosition = new Vector3(-319.4f, 254.1f - ((RecipesButtons.Count) * 60), 0f);
                RecipesButtons.Add(TempButton);
            }
        }
    }

    /// <summary>
    /// Adds a recipe only if its name is listed in RecipeNames and is not already available, so
    /// repeated calls cannot add duplicates. The five lists grow together to stay parallel. Nothing
    /// is displayed until SortRecipes rebuilds the buttons.
    /// </summary>
    public void AddRecipe(string name, string baseid, List<int> Crystals, string Type, string Level)
    {
        if (RecipeNames.Contains(name) && !AvailableRecipes.Contains(name))
        {
            AvailableRecipes.Add(name);
            AvailableRecipesBaseId.Add(baseid);
            AvailableRecipesCrystals.Add(Crystals);
            AvailableRecipesLevel.Add(Level);
            AvailableRecipesType.Add(Type);
        }
    }
    /// <summary>
    /// Reads the material list from the XMLData/CraftMaterials text resource. A root child named
    /// "Name" supplies one material per sub-node, and one named "ImagesIcon" supplies a sprite name
    /// per sub-node, loaded from PNGSprites/. The two lists line up by position.
    /// </summary>
    public void LoadMaterials()
    {
        XmlDocument MaterialsDoc = new XmlDocument();
        UnityEngine.Object MaterialsFileResource = Resources.Load("XMLData/CraftMaterials");
        TextAsset MaterialsTextAsset = MaterialsFileResource as TextAsset;
        MaterialsDoc.LoadXml(MaterialsTextAsset.text);
        for (int i = 0; i < MaterialsDoc.DocumentElement.ChildNodes.Count; i++)
        {
            // Names and amounts are replaced together, so every listed material starts at an
            // amount of 0.
            if (MaterialsDoc.DocumentElement.ChildNodes[i].Name == "Name")
            {
                MaterialNames = new List<string>();
                MaterialAmmount = new List<int>();
                for (int j = 0; j < MaterialsDoc.DocumentElement.ChildNodes[i].ChildNodes.Count; j++)
                {
                    MaterialNames.Add(MaterialsDoc.DocumentElement.ChildNodes[i].ChildNodes[j].InnerText);
                    MaterialAmmount.Add(0);
                }
            }

            // Icons are matched to names by position only; an icon list shorter than the name list
            // leaves the last materials without an icon.
            if (MaterialsDoc.DocumentElement.ChildNodes[i].Name == "ImagesIcon")
            {
                MaterialIcons = new List<Sprite>();
                for (int j = 0; j < MaterialsDoc.DocumentElement.ChildNodes[i].ChildNodes.Count; j++)
                {
                    MaterialIcons.Add(Resources.Load<Sprite>("PNGSprites/" + MaterialsDoc.DocumentElement.ChildNodes[i].ChildNodes[j].InnerText));
                }
            }
        }
    }
    /// <summary>
    /// Restores audio settings from PlayerPrefs, then resets the character record and loads the
    /// materials and equipment icons that the rest of the class indexes into. It runs after Awake,
    /// which has already decided whether this instance is the registered Data.
    /// </summary>
    private void Start()
    {
        // On the first run no mute flag is saved yet, so defaults are written: the flag is "false"
        // and the music volume is 1.5, and the mixer's Master is set to 1.
        if (!PlayerPrefs.HasKey("ZENRELOR_SOUNDMUTE"))
        {
            AudioListener.pause = true;
            PlayerPrefs.SetString("ZENRELOR_SOUNDMUTE", "false");
            PlayerPrefs.SetFloat("ZENRELOR_MUSICVOLUME", 1.5f);
            MasterAudio.SetFloat("Master", 1f);
        }
        else
        {
            // A saved flag of "true", compared ignoring case, and a flag of "false" or empty lead
            // to opposite listener-pause and Master values. Both apply the saved music and SFX
            // volumes to the mixer.
            if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "true")
            {
                AudioListener.pause = false;
                MasterAudio.SetFloat("Master", 0f);
                MasterAudio.SetFloat("MusicVol", (float)PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME"));
                MasterAudio.SetFloat("SFXVol", (float)PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME"));
            }
            else if (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == "false" || PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE").ToLower() == string.Empty)
            {
                AudioListener.pause = true;
                MasterAudio.SetFloat("Master", 1f);
                MasterAudio.SetFloat("MusicVol", (float)PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME"));
                MasterAudio.SetFloat("SFXVol", (float)PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME"));
            }

        }
        // These values survive the reset below; every other field of chara starts again from the
        // defaults of CharacterDataClass.
        string currentVersion = chara.GameVersion;
        float oldSlow = chara.PlayerSlowModifier;
        float oldDrain = chara.PlayerDrainModifier;
        float oldFlame = chara.PlayerFlameModifier;
        float oldPush = chara.PlayerPushModifier;
        float oldSpecialChance = chara.SpecialChance;
        chara = new CharacterDataClass();
        chara.GameVersion = currentVersion;
        chara.PlayerSlowModifier = oldSlow;
        chara.PlayerDrainModifier = oldDrain;
        chara.PlayerFlameModifier = oldFlame;
        chara.PlayerPushModifier = oldPush;
        chara.SpecialChance = oldSpecialChance;
        // Nineteen skill modifier slots, indices 0 to 18, matching the two-digit index read from
        // "SK" codes. A code such as "SK19..." would index past the end.
        for (int i = 0; i < 19; i++)
        {
            chara.PlayerSkillsMods.Add(0);
        }
        // The inventory starts empty, so any item lookup before it is filled finds nothing.
        Inv_Items = new InventoryItems();
        LevelUpExpsPoints = new List<int>();
        int Currentpoints = 0;
        Sockets = SocketManagerV2.ZENRELORSockets;
        for (int i = 1; i <= 40; i++)
        {
            LevelUpExpsPoints.Add(Currentpoints);
        }
        // Materials are loaded only while the amounts list is empty, so a second Start keeps any
        // amounts already gathered.
        if (MaterialAmmount.Count == 0)
        {
            LoadMaterials();
        }
        // Equipment icons are loaded from Resources once. The sprite name becomes the key that
        // RetIcon and the recipe buttons look up by base id.
        if (AllItemIcons.Count == 0)
        {
            AllItemIcons = new List<Sprite>();
            AllItemIconsName = new List<string>();
            var all = Resources.LoadAll("EquipmentIcons", typeof(Sprite));
            for (int i = 0; i < all.Length; i++)
            {
                AllItemIcons.Add(all[i] as Sprite);
                AllItemIconsName.Add(all[i].name);
            }
        }
    }
    /// <summary>
    /// Looks up an equipment sprite by its name. It returns null for an unknown name and for the
    /// default empty string unless a sprite happens to have that name.
    /// </summary>
    public Sprite RetIcon(string IconBaseId = "")
    {
        Sprite ReturnSprite = null;
        if (AllItemIconsName.Contains(IconBaseId))
        {
            ReturnSprite = AllItemIcons[AllItemIconsName.IndexOf(IconBaseId)];
        }
        return ReturnSprite;
    }
    /// <summary>
    /// Removes one item from every parallel inventory list at the same index so that all lists stay
    /// aligned. The uid must be present: IndexOf gives -1 otherwise, and RemoveAt(-1) throws before
    /// any list has changed.
    /// </summary>
    public void RemoveItem(string Uid)
    {
        int index = Inv_Items.Item_Unigue_ID.IndexOf(Uid);
        Inv_Items.Item_Unigue_ID.RemoveAt(index);
        Inv_Items.Item_Base_ID.RemoveAt(index);
        Inv_Items.Icon_Name.RemoveAt(index);
        Inv_Items.Item_Name.RemoveAt(index);
        Inv_Items.Item_Type.RemoveAt(index);
        Inv_Items.Item_Rarity.RemoveAt(index);
        Inv_Items.Item_Level.RemoveAt(index);
        Inv_Items.Item_Base_Primary.RemoveAt(index);
        Inv_Items.Item_Base_Secondary.RemoveAt(index);
        Inv_Items.Item_Base_Rate.RemoveAt(index);
        Inv_Items.Item_Base_Energy.RemoveAt(index);
        Inv_Items.Item_Total_Slots.RemoveAt(index);
        Inv_Items.Item_Slot_1.RemoveAt(index);
        Inv_Items.Item_Slot_2.RemoveAt(index);
        Inv_Items.Item_Slot_3.RemoveAt(index);
        Inv_Items.Item_Slot_4.RemoveAt(index);
        Inv_Items.Item_Total_Extra_Stats.RemoveAt(index);
        Inv_Items.Item_Extra_1.RemoveAt(index);
        Inv_Items.Item_Extra_2.RemoveAt(index);
        Inv_Items.Item_Extra_3.RemoveAt(index);
        Inv_Items.Item_Extra_4.RemoveAt(index);
        Inv_Items.Item_Trade.RemoveAt(index);
        Inv_Items.Item_Picked_Up_Lvl.RemoveAt(index);
    }
    /// <summary>
    /// Puts the flat base stats back to their starting values: zero for most, 1 for speed, 100 for
    /// regeneration and luck. Revive starts at the skill points assigned in slot 14 times that
    /// slot's per-point amount, for example 3 points × 5 = 15.
    /// </summary>
    public void ResetBases()
    {
        chara.PlayerAttackBaseLeft = 0f;
        chara.PlayerAttackBaseRight = 0f;
        chara.PlayerDefenceBase = 0f;
        chara.PlayerSpeedBase = 1f;
        chara.PlayerHealthBase = 0f;
        chara.PlayerEnergyBase = 0f;
        chara.PlayerRegenerationBase = 100f;
        chara.PlayerExpBoostBase = 0f;
        chara.PlayerLuckyBoostBase = 100f;
        chara.PlayerReviveBoostBase = SkillManagerV2.Skills.PointsAssigned[14] * SkillManagerV2.Skills.AddsAssigned[14];
        chara.PlayerResistanceBoostBase = 0f;
    }
    /// <summary>
    /// Sets every percentage modifier to zero. The skill modifiers in PlayerSkillsMods and all base
    /// values stay as they are.
    /// </summary>
    public void ResetMods()
    {
        chara.PlayerSpeedMod = 0f;
        chara.PlayerRegenerationMod = 0f;
        chara.PlayerExpBoostMod = 0f;
        chara.PlayerResistanceBoostMod = 0f;
        chara.PlayerAttackMod = 0f;
        chara.PlayerDefenceMod = 0f;
        chara.PlayerLuckyBoostMod = 0f;
        chara.PlayerHealthMod = 0f;
        chara.PlayerFirerateMod = 0f;
        chara.PlayerEnergyMod = 0f;
    }
    /// <summary>
    /// Adds zero to each main modifier. The values do not change, but each call runs its branch's
    /// display code, so the stats panel is redrawn from the current numbers.
    /// </summary>
    public void ReloadStats()
    {
        AddMod("ATT0");
        AddMod("DEF0");
        AddMod("HEA0");
        AddMod("ENE0");
        AddMod("REG0");
        AddMod("LUC0");
        AddMod("SPE0");
    }
    /// <summary>
    /// Subtracts a flat base value given as a three-letter prefix followed by a number, for example
    /// "DEF10" lowers PlayerDefenceBase by 10, and then redraws the affected panel line. It mirrors
    /// AddBase; a prefix that matches no branch changes nothing.
    /// </summary>
    [PunRPC]
    public void RemoveBase(string Attr)
    {
        // Codes shorter than three characters, and codes with '_' right after the prefix, are
        // ignored. Any other code must have a number after the prefix, since float.Parse is
        // applied to the rest of the string.
        if (Attr.Length < 3 || (Attr.Length > 3 && Attr[3] == '_'))
        {
            return;
        }
        // The panel is found by name only while it is not cached. When it is absent the numbers
        // still change but no text is written.
        if (Stats == null && GameObject.Find("CharacterStatsDetail"))
        {
            Stats = GameObject.Find("CharacterStatsDetail");
        }
        if (Attr.Substring(0, 3) == "RES")
        {
            chara.PlayerResistanceBoostBase -= float.Parse(Attr.Substring(3));
        }
        if (Attr.Substring(0, 3) == "REV")
        {
            chara.PlayerReviveBoostBase -= float.Parse(Attr.Substring(3));
        }

        // Left-weapon attack is shown on "Player Stat2" and right-weapon attack on "Player Stat1".
        // The shown value comes from the equipped item's primary stat rather than from the base
        // just changed.
        if (Attr.Substring(0, 3) == "ATL")
        {
            chara.PlayerAttackBaseLeft -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                // The equipped left weapon's uid must be in the inventory; otherwise L is -1 and
                // the list lookup below throws.
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                // The weapon's health option picks the formula. PlayerDamage shows a percentage of
                // a quarter of the primary value scaled by skill 3. Option 0 shows the primary
                // value scaled by the attack modifier and skill 1. Any other option shows the
                // primary value scaled by skill 3.
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    // Example for PlayerDamage: primary 40 and skill 3 at 0.5 give round(10) +
                    // round(5) = 15, shown as "15%".
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4 * chara.PlayerSkillsMods[1])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {
                    // Example for option 0: primary 40, attack modifier 25 and skill 1 at 0 give
                    // 40 + round(40 × 0.25) = 50.
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "ATR")
        {
            chara.PlayerAttackBaseRight -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "DEF")
        {
            chara.PlayerDefenceBase -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                // Shown defence is round(base) + round(base × (mod/100 + skill 5)). Example: base
                // 50, mod 20 and skill 0.1 give 50 + round(15) = 65.
                Stats.transform.FindChild("Player Stat3").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerDefenceBase) + Mathf.RoundToInt(chara.PlayerDefenceBase * (chara.PlayerDefenceMod / 100 + chara.PlayerSkillsMods[5]))).ToString() + "</color>";
            }
        }
        // Speed changes affect two things. During a Photon room the live player's movement and
        // animation speed are updated. While the panel exists its speed line is rewritten.
        if (Attr.Substring(0, 3) == "SPE")
        {
            chara.PlayerSpeedBase -= float.Parse(Attr.Substring(3));
            if (PhotonNetwork.room != null)
            {
                // Effective speed is base × (1 + mod/100 + skill 17). Example: base 1, mod 10 and
                // skill 0.05 give 1.15. Being overweight replaces it with 0.4, and heavy armor
                // later takes another 0.2 off, so 0.95 or 0.2.
                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                // The OVERWEIGHT marker's first child is shown or hidden to match isOverWeight
                // each time speed is recomputed.
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (PlayerScript.LocalPlayerScript)
                {
                    if (PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                    {
                        // ModifySpeed is delivered with SendMessage, and the Animator speed is set
                        // to the same number so movement and animation stay in step.
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed - 0.2f);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed - 0.2f;
                    }
                    else
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed;
                    }
                }
            }
            if (Stats)
            {
                // This text is replaced a few lines below by the value that includes the
                // overweight and heavy-armor adjustments.
                Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.Round(chara.PlayerSpeedBase) + chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17])).ToString() + "</color>";

                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                // The panel reads heavy armor from the inventory's player object, while the live
                // branch above reads it from the local player's own component.
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (speed - 0.2f).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + speed.ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "HEA")
        {
            chara.PlayerHealthBase -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat5").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerHealthBase) + Mathf.RoundToInt(chara.PlayerHealthBase * (chara.PlayerHealthMod / 100 + chara.PlayerSkillsMods[10]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "ENE")
        {
            chara.PlayerEnergyBase -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat7").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerEnergyBase) + Mathf.RoundToInt(chara.PlayerEnergyBase * (chara.PlayerEnergyMod / 100 + chara.PlayerSkillsMods[12]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "REG")
        {
            chara.PlayerRegenerationBase -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                // Regeneration appears on two lines built from the same base. Stat6 uses skill 11
                // and divides by 40, and Stat8 uses skill 13 and divides by 20, both rounded to
                // one decimal. Example: base 100 with no modifiers shows "2.5/sec" and "5/sec".
                Stats.transform.FindChild("Player Stat6").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[11])) / 40, 1).ToString() + "/sec</color>";
                Stats.transform.FindChild("Player Stat8").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[13])) / 20, 1).ToString() + "/sec</color>";
            }
        }
        if (Attr.Substring(0, 3) == "EXP")
        {
            chara.PlayerExpBoostBase -= float.Parse(Attr.Substring(3));
        }
        if (Attr.Substring(0, 3) == "LUC")
        {
            chara.PlayerLuckyBoostBase -= float.Parse(Attr.Substring(3));
            // Critical chance is the total luck divided by 30. Example: base 100, mod 20 and skill
            // 0 give 120 / 30 = 4.
            chara.CriticalChance = (chara.PlayerLuckyBoostBase + (chara.PlayerLuckyBoostBase * ((chara.PlayerLuckyBoostMod / 100) + chara.PlayerSkillsMods[18]))) / 30;
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat4").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerLuckyBoostBase) + Mathf.RoundToInt(chara.PlayerLuckyBoostBase * (chara.PlayerLuckyBoostMod / 100 + chara.PlayerSkillsMods[18]))).ToString() + "</color>";
            }
        }
    }
    /// <summary>
    /// Takes off a percentage modifier or a skill modifier that AddMod applied, with the same code
    /// format, and redraws the affected panel line. DelayedRemoveMod calls it when a timed modifier
    /// ends, and AddGuildArea calls it when an area is lost.
    /// </summary>
    [PunRPC]
    public void RemoveMod(string Attr)
    {
        if (Attr.Length < 3 || (Attr.Length > 3 && Attr[3] == '_'))
        {
            return;
        }
        if (Stats == null && GameObject.Find("CharacterStatsDetail"))
        {
            Stats = GameObject.Find("CharacterStatsDetail");
        }
        if (Attr.Substring(0, 3) == "FIR")
        {
            chara.PlayerFirerateMod -= float.Parse(Attr.Substring(3));
        }
        // Skill codes are "SK", a two-digit slot, then either a number or '-' and a number.
        // Example: "SK05-0.1" undoes an AddMod that subtracted 0.1 from slot 5.
        if (Attr.Substring(0, 2) == "SK")
        {
            float value = 0;
            // The slot is read from characters 2 and 3, so single-digit slots need a leading zero
            // ("SK05"); the result must lie between 0 and 18.
            int index = int.Parse(Attr[2].ToString() + Attr[3].ToString());
            // A '-' code was subtracted by AddMod, so undoing it adds the value back.
            if (Attr[4] == '-')
            {
                value = float.Parse(Attr.Substring(5));
                // When the stored slot prints exactly as the negated value, the slot is set to 0
                // instead of having the value added, so removing the only modifier leaves an exact
                // zero. Example: the slot prints "-0.1" and the code is "SK05-0.1", so it becomes
                // 0.
                if (chara.PlayerSkillsMods[index].ToString() == "-" + value.ToString())
                {
                    chara.PlayerSkillsMods[index] = 0;
                }
                else
                {
                    chara.PlayerSkillsMods[index] += value;
                }
            }
            else
            {
                // The positive case works the same way: a slot printing "0.1" under "SK050.1" is
                // set to 0, and any other stored value has 0.1 subtracted.
                value = float.Parse(Attr.Substring(4));
                if (chara.PlayerSkillsMods[index].ToString() == value.ToString())
                {
                    chara.PlayerSkillsMods[index] = 0;
                }
                else
                {
                    chara.PlayerSkillsMods[index] -= value;
                }
            }
            // Only slots that feed a panel line trigger a redraw: 1 and 3 for weapons, 5 defence,
            // 10 health, 11 and 13 regeneration, 12 energy, 17 speed and 18 luck. Any other slot
            // changes silently.
            if (index == 1 && Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
            }
            // For slot 3 a weapon with option 0 leaves its line untouched, because that option's
            // formula uses skill 1 rather than skill 3.
            if (index == 3 && Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {

                }
                else
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {

                }
                else
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
            }
            if (index == 5 && Stats)
            {
                Stats.transform.FindChild("Player Stat3").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerDefenceBase) + Mathf.RoundToInt(chara.PlayerDefenceBase * (chara.PlayerDefenceMod / 100 + chara.PlayerSkillsMods[5]))).ToString() + "</color>";
            }
            if (index == 10 && Stats)
            {
                Stats.transform.FindChild("Player Stat5").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerHealthBase) + Mathf.RoundToInt(chara.PlayerHealthBase * (chara.PlayerHealthMod / 100 + chara.PlayerSkillsMods[10]))).ToString() + "</color>";
            }

            // The skill-driven regeneration lines round to two decimals, where the REG branches
            // round to one.
            if (index == 11 && Stats)
            {
                Stats.transform.FindChild("Player Stat6").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[11])) / 40, 2).ToString() + "/sec</color>";
            }
            if (index == 12 && Stats)
            {
                Stats.transform.FindChild("Player Stat7").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Mathf.RoundToInt(chara.PlayerEnergyBase + Mathf.RoundToInt(chara.PlayerEnergyBase * (chara.PlayerEnergyMod / 100 + chara.PlayerSkillsMods[12]))).ToString() + "</color>";
            }
            if (index == 13 && Stats)
            {
                Stats.transform.FindChild("Player Stat8").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[13])) / 20, 2).ToString() + "/sec</color>";
            }
            // Slot 17 redraws only the panel; the live player's speed is updated only through the
            // SPE branches.
            if (index == 17 && Stats)
            {
                Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.Round(chara.PlayerSpeedBase) + chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17])).ToString() + "</color>";

                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (speed - 0.2f).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + speed.ToString() + "</color>";
                }
            }
            if (index == 18 && Stats)
            {
                Stats.transform.FindChild("Player Stat4").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerLuckyBoostBase) + Mathf.RoundToInt(chara.PlayerLuckyBoostBase * (chara.PlayerLuckyBoostMod / 100 + chara.PlayerSkillsMods[18]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "RES")
        {
            chara.PlayerResistanceBoostMod -= float.Parse(Attr.Substring(3));
        }
        // A weapon with the PlayerDamage option keeps its line, because that option's formula
        // ignores the attack modifier.
        if (Attr.Substring(0, 3) == "ATT")
        {
            chara.PlayerAttackMod -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {

                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {

                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "DEF")
        {
            chara.PlayerDefenceMod -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat3").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerDefenceBase) + Mathf.RoundToInt(chara.PlayerDefenceBase * (chara.PlayerDefenceMod / 100 + chara.PlayerSkillsMods[5]))).ToString() + "</color>";
            }
        }
        // Same speed pipeline as in RemoveBase, recomputed after the modifier has been lowered.
        if (Attr.Substring(0, 3) == "SPE")
        {
            chara.PlayerSpeedMod -= float.Parse(Attr.Substring(3));

            if (PhotonNetwork.room != null)
            {
                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (PlayerScript.LocalPlayerScript)
                {
                    if (PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed - 0.2f);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed - 0.2f;
                    }
                    else
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed;
                    }
                }
            }
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.Round(chara.PlayerSpeedBase) + chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17])).ToString() + "</color>";

                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (speed - 0.2f).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + speed.ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "HEA")
        {
            chara.PlayerHealthMod -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat5").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerHealthBase) + Mathf.RoundToInt(chara.PlayerHealthBase * (chara.PlayerHealthMod / 100 + chara.PlayerSkillsMods[10]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "ENE")
        {
            chara.PlayerEnergyMod -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat7").FindChild("Text").GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerEnergyBase) + Mathf.RoundToInt(chara.PlayerEnergyBase * (chara.PlayerEnergyMod / 100 + chara.PlayerSkillsMods[12]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "REG")
        {
            chara.PlayerRegenerationMod -= float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat6").FindChild("Text").GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[11])) / 40, 1).ToString() + "/sec</color>";
                Stats.transform.FindChild("Player Stat8").FindChild("Text").GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[13])) / 20, 1).ToString() + "/sec</color>";
            }
        }
        if (Attr.Substring(0, 3) == "EXP")
        {
            chara.PlayerExpBoostMod -= float.Parse(Attr.Substring(3));
        }
        // Critical chance is recomputed from the new luck total before the panel is redrawn.
        if (Attr.Substring(0, 3) == "LUC")
        {
            chara.PlayerLuckyBoostMod -= float.Parse(Attr.Substring(3));
            chara.CriticalChance = (chara.PlayerLuckyBoostBase + (chara.PlayerLuckyBoostBase * ((chara.PlayerLuckyBoostMod / 100) + chara.PlayerSkillsMods[18]))) / 30;
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat4").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerLuckyBoostBase) + Mathf.RoundToInt(chara.PlayerLuckyBoostBase * (chara.PlayerLuckyBoostMod / 100 + chara.PlayerSkillsMods[18]))).ToString() + "</color>";
            }
        }
    }
    /// <summary>
    /// Adds a flat base value from a code such as "HEA50", raising PlayerHealthBase by 50, and
    /// redraws the affected line. It is the exact inverse of RemoveBase, so equipping and
    /// unequipping with the same code brings the base back to where it was.
    /// </summary>
    [PunRPC]
    public void AddBase(string Attr)
    {
        if (Attr.Length < 3 || (Attr.Length > 3 && Attr[3] == '_'))
        {
            return;
        }
        if (Stats == null && GameObject.Find("CharacterStatsDetail"))
        {
            Stats = GameObject.Find("CharacterStatsDetail");
        }
        if (Attr.Substring(0, 3) == "RES")
        {
            chara.PlayerResistanceBoostBase += float.Parse(Attr.Substring(3));
        }
        if (Attr.Substring(0, 3) == "REV")
        {
            chara.PlayerReviveBoostBase += float.Parse(Attr.Substring(3));
        }
        // The left-weapon line is drawn from the equipped item's primary value, chosen by the
        // weapon's health option as in RemoveBase.
        if (Attr.Substring(0, 3) == "ATL")
        {
            chara.PlayerAttackBaseLeft += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "ATR")
        {
            chara.PlayerAttackBaseRight += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "DEF")
        {
            chara.PlayerDefenceBase += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat3").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerDefenceBase) + Mathf.RoundToInt(chara.PlayerDefenceBase * (chara.PlayerDefenceMod / 100 + chara.PlayerSkillsMods[5]))).ToString() + "</color>";
            }
        }
        // Same speed pipeline as RemoveBase's SPE branch, run after the base has been raised.
        if (Attr.Substring(0, 3) == "SPE")
        {
            chara.PlayerSpeedBase += float.Parse(Attr.Substring(3));

            if (PhotonNetwork.room != null)
            {
                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (PlayerScript.LocalPlayerScript)
                {
                    if (PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed - 0.2f);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed - 0.2f;
                    }
                    else
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed;
                    }
                }
            }
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.Round(chara.PlayerSpeedBase) + chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17])).ToString() + "</color>";

                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (speed - 0.2f).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + speed.ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "HEA")
        {
            chara.PlayerHealthBase += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat5").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerHealthBase) + Mathf.RoundToInt(chara.PlayerHealthBase * (chara.PlayerHealthMod / 100 + chara.PlayerSkillsMods[10]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "ENE")
        {
            chara.PlayerEnergyBase += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat7").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerEnergyBase) + Mathf.RoundToInt(chara.PlayerEnergyBase * (chara.PlayerEnergyMod / 100 + chara.PlayerSkillsMods[12]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "REG")
        {
            chara.PlayerRegenerationBase += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat6").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[11])) / 40, 1).ToString() + "/sec</color>";
                Stats.transform.FindChild("Player Stat8").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[13])) / 20, 1).ToString() + "/sec</color>";
            }
        }
        if (Attr.Substring(0, 3) == "EXP")
        {
            chara.PlayerExpBoostBase += float.Parse(Attr.Substring(3));
        }
        // Luck changes also update CriticalChance, which is the luck total over 30.
        if (Attr.Substring(0, 3) == "LUC")
        {
            chara.PlayerLuckyBoostBase += float.Parse(Attr.Substring(3));
            chara.CriticalChance = (chara.PlayerLuckyBoostBase + (chara.PlayerLuckyBoostBase * ((chara.PlayerLuckyBoostMod / 100) + chara.PlayerSkillsMods[18]))) / 30;
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat4").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerLuckyBoostBase) + Mathf.RoundToInt(chara.PlayerLuckyBoostBase * (chara.PlayerLuckyBoostMod / 100 + chara.PlayerSkillsMods[18]))).ToString() + "</color>";
            }
        }
    }
    /// <summary>
    /// Waits the given number of seconds and then removes a modifier. The first four characters of
    /// the string are taken as the modifier code and the characters from index 5 on as the delay,
    /// so the string has to follow that layout.
    /// </summary>
    IEnumerator DelayedRemoveMod(string valueanddelay)
    {
        float delay = 0f;
        string value = string.Empty;
        delay = float.Parse(valueanddelay.Substring(5));
        value = valueanddelay.Substring(0, 4);
        // Nothing is removed if the component's coroutines are stopped before the wait ends.
        yield return new WaitForSeconds(delay);
        RemoveMod(value);
    }
    /// <summary>
    /// Adds a percentage modifier from a code such as "ATT25", or a skill modifier from a code such
    /// as "SK0310", and redraws the affected panel line. A non-zero RemoveDelay also schedules the
    /// matching RemoveMod. ReloadStats calls it with zero amounts only to refresh the panel.
    /// </summary>
    [PunRPC]
    public void AddMod(string Attr, float RemoveDelay = 0f)
    {
        if (Attr.Length < 3 || (Attr.Length > 3 && Attr[3] == '_'))
        {
            return;
        }
        if (Stats == null && GameObject.Find("CharacterStatsDetail"))
        {
            Stats = GameObject.Find("CharacterStatsDetail");
        }
        // The coroutine is started by name, which lets it be stopped by name later. The modifier
        // itself is still applied below right away.
        if (RemoveDelay != 0)
        {
            StartCoroutine("DelayedRemoveMod", Attr + RemoveDelay.ToString());
        }
        if (Attr.Substring(0, 3) == "RES")
        {
            chara.PlayerResistanceBoostMod += float.Parse(Attr.Substring(3));
        }
        if (Attr.Substring(0, 3) == "FIR")
        {
            chara.PlayerFirerateMod += float.Parse(Attr.Substring(3));
        }
        // The slot comes from characters 2 and 3 and the amount from index 4, or from index 5
        // after a '-'. Example: "SK0310" adds 10 to slot 3, and "SK17-0.05" subtracts 0.05 from
        // slot 17.
        if (Attr.Substring(0, 2) == "SK")
        {
            int index = int.Parse(Attr[2].ToString() + Attr[3].ToString());
            if (Attr[4] == '-')
            {
                chara.PlayerSkillsMods[index] -= float.Parse(Attr.Substring(5));
            }
            else
            {
                chara.PlayerSkillsMods[index] += float.Parse(Attr.Substring(4));
            }
            // Slot 1 redraws only weapons whose health option is 0, because only that formula uses
            // skill 1.
            if (index == 1 && Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
            }
            if (index == 3 && Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {

                }
                else
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) / 4 * chara.PlayerSkillsMods[3])).ToString() + "%</color>";
                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {

                }
                else
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * chara.PlayerSkillsMods[3])).ToString() + "</color>";
                }
            }
            if (index == 5 && Stats)
            {
                Stats.transform.FindChild("Player Stat3").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerDefenceBase) + Mathf.RoundToInt(chara.PlayerDefenceBase * (chara.PlayerDefenceMod / 100 + chara.PlayerSkillsMods[5]))).ToString() + "</color>";
            }
            if (index == 10 && Stats)
            {
                Stats.transform.FindChild("Player Stat5").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerHealthBase) + Mathf.RoundToInt(chara.PlayerHealthBase * (chara.PlayerHealthMod / 100 + chara.PlayerSkillsMods[10]))).ToString() + "</color>";
            }
            if (index == 11 && Stats)
            {
                Stats.transform.FindChild("Player Stat6").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[11])) / 40, 2).ToString() + "/sec</color>";
            }
            if (index == 12 && Stats)
            {
                Stats.transform.FindChild("Player Stat7").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerEnergyBase) + Mathf.RoundToInt(chara.PlayerEnergyBase * (chara.PlayerEnergyMod / 100 + chara.PlayerSkillsMods[12]))).ToString() + "</color>";
            }
            if (index == 13 && Stats)
            {
                Stats.transform.FindChild("Player Stat8").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[13])) / 20, 2).ToString() + "/sec</color>";
            }
            if (index == 17 && Stats)
            {
                Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.Round(chara.PlayerSpeedBase) + chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17])).ToString() + "</color>";

                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (speed - 0.2f).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + speed.ToString() + "</color>";
                }
            }
            if (index == 18 && Stats)
            {
                Stats.transform.FindChild("Player Stat4").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerLuckyBoostBase) + Mathf.RoundToInt(chara.PlayerLuckyBoostBase * (chara.PlayerLuckyBoostMod / 100 + chara.PlayerSkillsMods[18]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "ATT")
        {
            chara.PlayerAttackMod += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                int L = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_L_Weapon_Item_UID);
                int R = Inv_Items.Item_Unigue_ID.IndexOf(chara.Equiped_R_Weapon_Item_UID);
                // PlayerDamage weapons are left as they are, since their shown value does not use
                // the attack modifier.
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {

                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[L]) == 0)
                {
                    Stats.transform.FindChild("Player Stat2").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[L]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
                {

                }
                else if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(Inv_Items.Item_Base_ID[R]) == 0)
                {
                    Stats.transform.FindChild("Player Stat1").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R])) + Mathf.RoundToInt(float.Parse(Inv_Items.Item_Base_Primary[R]) * (chara.PlayerAttackMod / 100 + chara.PlayerSkillsMods[1]))).ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "DEF")
        {
            chara.PlayerDefenceMod += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat3").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerDefenceBase) + Mathf.RoundToInt(chara.PlayerDefenceBase * (chara.PlayerDefenceMod / 100 + chara.PlayerSkillsMods[5]))).ToString() + "</color>";
            }
        }
        // In a Photon room the new speed is pushed to the local player at once.
        // DontRequireReceiver keeps the message from raising an error when no component handles
        // ModifySpeed.
        if (Attr.Substring(0, 3) == "SPE")
        {
            chara.PlayerSpeedMod += float.Parse(Attr.Substring(3));

            if (PhotonNetwork.room != null)
            {
                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (PlayerScript.LocalPlayerScript)
                {
                    if (PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed - 0.2f, SendMessageOptions.DontRequireReceiver);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed - 0.2f;
                    }
                    else
                    {
                        PlayerScript.LocalPlayerScript.gameObject.SendMessage("ModifySpeed", speed, SendMessageOptions.DontRequireReceiver);
                        PlayerScript.LocalPlayerScript.gameObject.GetComponent<Animator>().speed = speed;
                    }
                }
            }
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.Round(chara.PlayerSpeedBase) + chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17])).ToString() + "</color>";

                float speed = (Data.chara.PlayerSpeedBase) + (Data.chara.PlayerSpeedBase * ((Data.chara.PlayerSpeedMod / 100) + Data.chara.PlayerSkillsMods[17]));
                if (Data.isOverWeight)
                {
                    speed = 0.4f;
                }
                if (GameObject.Find("OVERWEIGHT"))
                {
                    GameObject.Find("OVERWEIGHT").transform.GetChild(0).gameObject.SetActive(Data.isOverWeight);
                }
                if (Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeavyArmor)
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (speed - 0.2f).ToString() + "</color>";
                }
                else
                {
                    Stats.transform.FindChild("Player Stat9").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + speed.ToString() + "</color>";
                }
            }
        }
        if (Attr.Substring(0, 3) == "HEA")
        {
            chara.PlayerHealthMod += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat5").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerHealthBase) + Mathf.RoundToInt(chara.PlayerHealthBase * (chara.PlayerHealthMod / 100 + chara.PlayerSkillsMods[10]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "ENE")
        {
            chara.PlayerEnergyMod += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat7").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerEnergyBase) + Mathf.RoundToInt(chara.PlayerEnergyBase * (chara.PlayerEnergyMod / 100 + chara.PlayerSkillsMods[12]))).ToString() + "</color>";
            }
        }
        if (Attr.Substring(0, 3) == "REG")
        {
            chara.PlayerRegenerationMod += float.Parse(Attr.Substring(3));
            if (Stats)
            {
                Stats.transform.FindChild("Player Stat6").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[11])) / 40, 1).ToString() + "/sec</color>";
                Stats.transform.FindChild("Player Stat8").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + Math.Round((chara.PlayerRegenerationBase + chara.PlayerRegenerationBase * (chara.PlayerRegenerationMod / 100 + chara.PlayerSkillsMods[13])) / 20, 1).ToString() + "/sec</color>";
            }
        }
        // EXP and LUC use TryParse, so a code with an unreadable number is skipped instead of
        // throwing as the other branches would.
        if (Attr.Substring(0, 3) == "EXP")
        {
            float charvalue;
            if (float.TryParse(Attr.Substring(3), out charvalue))
            {
                chara.PlayerExpBoostMod += charvalue;
            }
        }
        if (Attr.Substring(0, 3) == "LUC")
        {
            float charvalue;
            if (float.TryParse(Attr.Substring(3), out charvalue))
            {
                chara.PlayerLuckyBoostMod += charvalue;
                // Example: luck base 100, mod 50 and skill 18 at 0.1 give (100 + 100 × 0.6) / 30 ≈
                // 5.33.
                chara.CriticalChance = (chara.PlayerLuckyBoostBase + (chara.PlayerLuckyBoostBase * ((chara.PlayerLuckyBoostMod / 100) + chara.PlayerSkillsMods[18]))) / 30;
                if (Stats)
                {
                    Stats.transform.FindChild("Player Stat4").FindChild("Text").gameObject.GetComponent<Text>().text = "<color=lime>" + (Mathf.RoundToInt(chara.PlayerLuckyBoostBase) + Mathf.RoundToInt(chara.PlayerLuckyBoostBase * (chara.PlayerLuckyBoostMod / 100 + chara.PlayerSkillsMods[18]))).ToString() + "</color>";
                }
            }
        }
    }
    /// <summary>
    /// Maps an item's unique id to its base id through the parallel inventory lists. An unknown uid
    /// gives an empty string instead of throwing.
    /// </summary>
    public string ReturnItemId(string ItemUid)
    {
        string ReturnString = string.Empty;
        if (Inv_Items.Item_Unigue_ID.Contains(ItemUid))
        {
            ReturnString = Inv_Items.Item_Base_ID[Inv_Items.Item_Unigue_ID.IndexOf(ItemUid)];
        }
        return ReturnString;
    }
    /// <summary>
    /// Adds crystals in the local game stats under "Crystals" and sends the same amount to the
    /// server. The stat name sent is "pure_crystals" when no material name is given, and the
    /// material name otherwise.
    /// </summary>
    public void CrystalsAdd(int Num, string materialname = "")
    {
        if (materialname == string.Empty)
        {
            GameStats.AllTheStats.IncreaseStat("Crystals", Num);
            Sockets.UpdateStatPlayer("pure_crystals", Num.ToString());
        }
        else
        {
            GameStats.AllTheStats.IncreaseStat("Crystals", Num);
            Sockets.UpdateStatPlayer(materialname, Num.ToString());
        }
    }
    /// <summary>
    /// Succeeds only when the character's crystal count covers Num. Example: 10 crystals with Num
    /// 12 returns false and sends nothing, while Num 10 returns true and sends "-10". The check
    /// always uses chara.Crystals, even when a material name is given.
    /// </summary>
    public bool CrystalsRemove(int Num, string materialname = "")
    {
        bool success = false;
        if (chara.Crystals - Num < 0)
        {
            success = false;
        }
        else
        {
            success = true;
            if (materialname == string.Empty)
            {
                // The removal is sent as a negative amount through the same update call that
                // CrystalsAdd uses.
                Sockets.UpdateStatPlayer("pure_crystals", (-Num).ToString());
            }
            else
            {
                Sockets.UpdateStatPlayer(materialname, (-Num).ToString());
            }
        }
        return success;
    }
    /// <summary>
    /// Runs before Start, so chara still holds its serialized values when Player_Name is tested.
    /// </summary>
    private void Awake()
    {
        // Only the object named "_CharacterLocalData", and only when its player name is not null,
        // is kept across scene loads and becomes Data. Any other copy stays scene-bound and leaves
        // Data unchanged.
        if (GameObject.Find("_CharacterLocalData") == this.gameObject && chara.Player_Name != null)
        {
            DontDestroyOnLoad(transform.gameObject);
            Data = this;
        }
        else
        {
        }
    }
}
