/*
 * Holds the state of a Unity inventory screen. Item data is kept as nested lists indexed by
 * category, subcategory and item. The class also keeps slot images, purify and crystal UI
 * references, and profile and weight values. RandomEquipment draws random entries from the first
 * two subcategories of category 0 and from subcategory 0 of category 1. For each one it sets
 * SelectedButton to the matching Buttons entry, then calls EquipItem with the item's position in
 * Inv's unique id list and its icon. MakeDifference only raises the DifferenceMade flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public partial class Inventory : MonoBehaviour
{
    public AudioClip EquipSound;
    public AudioClip UpgradeSound;
    public AudioClip AttachCrystal;
    LootStats Loots;
    private int SubCategoryId;
    CharacterData Inv;
    SendToAccount DataSend;
    public int Crystals;
    public List<string> Categories = new List<string>();
    public List<string> ArmorSubCategories = new List<string>();
    public List<string> WeaponSubCategories = new List<string>();
    public List<string> GemSubCategories = new List<string>();
    public List<string> OffHandSubCategories = new List<string>();
    public List<string> DecorationSubCategories = new List<string>();
    List<List<string>> SubCategories = new List<List<string>>();
    /// <summary>
    /// ItemsUniqueIds, ItemsBaseIds, ItemsName, ItemsIcon and ItemsIconName are parallel lists
    /// indexed [category][subcategory][item]. RandomEquipment reads ItemsUniqueIds and ItemsBaseIds
    /// with the same index, so both must hold the same item at the same position.
    /// </summary>
    public List<List<List<string>>> ItemsUniqueIds = new List<List<List<string>>>();
    public List<List<List<string>>> ItemsBaseIds = new List<List<List<string>>>();
    public List<List<List<string>>> ItemsName = new List<List<List<string>>>();
    public List<List<List<Texture>>> ItemsIcon = new List<List<List<Texture>>>();
    public List<List<List<string>>> ItemsIconName = new List<List<List<string>>>();
    public List<GameObject> _CrystalsButtons = new List<GameObject>();
    public List<List<List<GameObject>>> AllButtons = new List<List<List<GameObject>>>();
    public float RandomEquipWaitTime = 1f;

    public GameObject[] SelectedProfileIcons;

    public Image SteamIcon;

    public static Inventory MyItemInventory;

    public Image HeadMain;
    public Image HeadEmissive;

    public Image BodyMain;
    public Image BodyEmissive;

    public Image ShoulderMain;
    public Image ShoulderEmissive;

    public Image LWeaponMain;
    public Image LWeaponEmissive;

    public Image RWeaponMain;
    public Image RWeaponEmissive;

    int HeadId = 2;
    int BodyId =3;
    int LWeaponId = 5;
    int RWeaponId = 4;

    int Off1Id = 6;
    int Off2Id = 7;
    int Off3Id = 8;
    int Off4Id = 9;

    /// <summary>
    /// Starts at -1, which lies outside every valid list index.
    /// </summary>
    public int SelectedItem = -1;

    /// <summary>
    /// Starts false, and in this code it is set true only by MakeDifference; nothing here clears
    /// it.
    /// </summary>
    private bool DifferenceMade = false;

    public Toggle PurifyMode;

    public GameObject MassPurifyMode;



    public GameObject[] Buttons;
    public GameObject[] Profiles;
    public GameObject[] CategoriesSelected;

    public GameObject SpecialButton;


    private Texture2D IconPlayer;
    public int SelectedProfile = 0;

    public InputField ProfileName;
    public GameObject ColorizeWindow;
    public int SelectedCategory;
    public int SelectedSubCategory;
    public GameObject Button_inv;
    public GameObject ParentInvList;

    public GameObject WeaponUpdate;
    public GameObject CryStalAssign;

    public GameObject ButtonUpgradeWin;
    public GameObject WeaponUpdateButton;
    GameObject SelectedButton;

    int CrystalCost;

    public GameObject PurifyWindow;

    public Text PurifyMessage;
    public Button PurifyButton;
    public Button ClosePurifyWindow;

    public Text LoadingPurifyText;

    public List<string> PurifyIds = new List<string>();

	int earnCrystals;

    string CrystalName = string.Empty;

    public PurifyWindowsResults PurifyResults;

    public GameObject CrystalContainer;
    public GameObject Button_crystal;

    public int WeightMax;
    public int CurrentWeight;
    public EnergyBar Weight;
    public Text WeightText;

    public int SelectedAssignCrystalCategory;
    public int SelectedAssignCrystalSubCategory;
    public int SelectedAssignCrystalItem;

    public int CatSelected;

    public Text[] Crystaltats;
    int CrystalLastExtraId = 0;


    public Sprite SlotOn;
    public Sprite SlotOff;

    public GameObject Player;
    public GameObject[] Offhands;
    public string[] ActiveOffhandsDescription;

    public string[] OffhandsIds;
    public string[] OffhandsDescription;
    public ItemInfos SelectedItemInfos;

    public ItemInfos ItemInfosEquiped;

    public GameObject SelectedItemButton;
    public GameObject EmptyButton;

    public Sprite TheSelectedItemIcon;
    public Sprite EmptyIcon;
    public Sprite LockIcon;

    public List<string> SpecialAbilitiesIds = new List<string>();
    public List<string> SpecialAbilitiesNames = new List<string>();
    public List<string> SpecialAbilitiesDesc = new List<string>();

    Color RarityColor;

    List<List<string>> _EquipedUniqueId = new List<List<string>>();

    public List<int> MaxEquiped = new List<int>();

    /// <summary>
    /// Needs Buttons to have at least four entries, Inv to be assigned and the lists it reads to be
    /// filled. On an empty list, Random.Range(0, 0) returns 0 and the following index throws. Range
    /// with ints excludes the upper bound, so a list of 5 items gives an index from 0 to 4.
    /// </summary>
    void RandomEquipment()
    {
        // SelectedButton is set to the slot's button just before each EquipItem call, so the field
        // holds that slot's button while the call runs.
        SelectedButton = Buttons[0];

        int Index = UnityEngine.Random.Range(0, ItemsUniqueIds[0][0].Count);

        // The first argument is the item's position in Inv.Inv_Items.Item_Unigue_ID, turned into a
        // string. If the unique id sits at position 7, "7" is passed; if the id is absent, IndexOf
        // gives -1 and "-1" is passed. The two ints that follow are the category and subcategory
        // the item was drawn from.
        EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[0][0][Index]).ToString(), Inv.RetIcon(ItemsBaseIds[0][0][Index]), 0, 0, false);

        int Index2 = UnityEngine.Random.Range(0, ItemsUniqueIds[0][1].Count);

        SelectedButton = Buttons[1];

        EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[0][1][Index2]).ToString(), Inv.RetIcon(ItemsBaseIds[0][1][Index2]), 0, 1, false);


        int Index3 = UnityEngine.Random.Range(0, ItemsUniqueIds[1][0].Count);

        SelectedButton = Buttons[2];

        EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[1][0][Index3]).ToString(), Inv.RetIcon(ItemsBaseIds[1][0][Index3]), 1, 0, false);

        int Index4 = UnityEngine.Random.Range(0, ItemsUniqueIds[1][0].Count);

        SelectedButton = Buttons[3];

        EquipItem(Inv.Inv_Items.Item_Unigue_ID.IndexOf(ItemsUniqueIds[1][0][Index4]).ToString(), Inv.RetIcon(ItemsBaseIds[1][0][Index4]), 1, 0, false);
    }

    /// <summary>
    /// Sets the DifferenceMade flag and never resets it.
    /// </summary>
    void MakeDifference()
    {
        DifferenceMade = true;
    }
}
