/*
 * Builds randomized equipment for a character from four XML tables (armors, weapons, gems and
 * off-hand items) and sends each finished item to the player's account. LoadAll runs in Awake and
 * caches every enabled row as parallel string lists indexed by item type (0 armor, 1 weapon, 2
 * gem, 3 off-hand) and then by row. DecideLoot picks a type, row and rarity. FindItem resolves a
 * name to a type and row. AddSpecificItem then appends the item to the parallel lists in AllStats,
 * rolls slots and extra stats, scales the values by player level and rarity, shows the result in
 * the crafted-item and pick-up windows, and passes it to SendToAccount. When the cache is not
 * loaded, every lookup reads the XML again, and in that path row numbers are raw XML positions
 * rather than cache positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;

public class Loot : MonoBehaviour {

	/// <summary>
	/// Parallel per-item lists for everything this component has generated; one AddSpecificItem
	/// call appends one entry per list, and CurItems/ItemCurrentSelect index into them.
	/// </summary>
	LootStats AllStats;
	public bool _Armors = true;
	public bool _Weapons = true;
	public bool _Gems = true;
	public bool _Offhand = true;
	string[] ItemsTypeArray = new string[] {"Armor", "Weapon", "Gem", "OffHandItem", "Decoration"};
	string[] ItemsArmorTypeArray = new string[] {"Head", "ShoulderLeft", "ShoulderRight", "Body", "Legs", "Shield", "Droid"};
	/// <summary>
	/// Extra-stat codes; rolls use Random.Range(0, Length - 1), whose upper bound is exclusive, so
	/// only indices 0 to 6 are drawn and "_Random" is never picked.
	/// </summary>
	string[] StatsCharacterAddArray = new string[] {"ATT", "DEF", "ENE", "HEA", "SPE", "REG", "EXP", "_Random"};
	/// <summary>
	/// Same exclusive bound as above, so a "_Random" element resolves to one of the first five
	/// entries and never to "_Random" itself.
	/// </summary>
	string[] ItemsElementTypeArray = new string[] {"Fire", "Electricity", "Ice", "Poison", "None", "_Random"};
	/// <summary>
	/// Rarity ids used throughout are 1-based: id 1 maps to index 0 ("Common"), and id 4 maps to
	/// "Legendary".
	/// </summary>
	string[] ItemsRarityTypeArray = new string[] {"Common", "Rare", "Unique", "Legendary"};
	/// <summary>
	/// Matched against an XML row's RarityType text in DecideLoot; an entry's position plus one is
	/// the rarity id it accepts, so "Only_Rear" matches id 2.
	/// </summary>
	string[] ItemsRarityTypeName = new string[] {"Base_Common", "Only_Rear", "Only_Uniue", "Only_Legentary", "_Random"};
	string[] ItemsslotsTypeArray = new string[] {"None", "One", "Two", "Three", "Four", "_Random"};
	string[] ItemsDamageTypeArray = new string[] {"one", "two", "three", "four", "five", "six", "seven", "eight", "nine","ten"};
	/// <summary>
	/// Character whose level scales item values and whose SendToAccount component receives the
	/// finished item; it is resolved in Start and again in AddSpecificItem if still null.
	/// </summary>
	CharacterData Inv;
	string errorshow;
	bool LoadedAll;
	int Itemsin;
	/// <summary>
	/// Number of entries in AllStats.ItemID before the current AddSpecificItem call, which is
	/// therefore the index the new item occupies; the back-fill checks compare list counts against
	/// it to see which lists were not filled.
	/// </summary>
	int CurItems;
	XmlDocument XmlData;
	/// <summary>
	/// Outer index is item type 0 to 3, in the order LoadAll reads the files; inner index is the
	/// position among that file's enabled rows. Every list below has the same shape, so one
	/// [type][row] pair addresses one item across all of them.
	/// </summary>
	public List<List<string>> ItemID= new List<List<string>>();
	public List<List<string>> Name= new List<List<string>>();
	public List<List<string>> Primary= new List<List<string>>();
	public List<List<string>> Secondary= new List<List<string>>();
	public List<List<string>> ArmorType= new List<List<string>>();
	public List<List<string>> ItemSelected= new List<List<string>>();
	public List<List<string>> ItemDamageSelected= new List<List<string>>();
	public List<List<string>> IconName= new List<List<string>>();
	public List<List<string>> EnergyCost= new List<List<string>>();
	public List<List<string>> FireRates= new List<List<string>>();
	public List<List<string>> Weights = new List<List<string>> ();

	/// <summary>
	/// Rebuilt on every DecideLoot call; it holds the item types that may drop.
	/// </summary>
	List<int> PossiblePickUps = new List<int>();

	/// <summary>
	/// Loading in Awake fills the cache before any Start runs, so DecideLoot and FindItem normally
	/// take their cached branches.
	/// </summary>
	void Awake() {
		LoadAll ();
	}	

	void Start () {
		// On the object named "_CharacterLocalData", the CharacterData on the same object is used;
		// everywhere else the shared CharacterData.Data instance is used.
		if (gameObject.name != "_CharacterLocalData") {	
			Inv = CharacterData.Data;
		} else
			Inv = gameObject.GetComponent<CharacterData>();
		// AllStats begins empty here, so UniqueItemID numbering starts at 1 for the first
		// generated item.
		AllStats = new LootStats ();
	}

	/// <summary>
	/// id is a list position, not a UniqueItemID value; each listed AllStats list loses its entry
	/// at that position, and later entries shift down by one.
	/// </summary>
	void RemoveItem(int id) {
		AllStats.UniqueItemID.RemoveAt(id);
		AllStats.ItemID.RemoveAt(id);
		AllStats.Name.RemoveAt(id);
		AllStats.Primary.RemoveAt(id);
		AllStats.ArmorType.RemoveAt(id);
		AllStats.RarityType.RemoveAt(id);
		AllStats.Slots.RemoveAt(id);
		AllStats.ItemSelected.RemoveAt(id);
		AllStats.StatAddItem.RemoveAt(id);
		AllStats.ExtraStatAddItem.RemoveAt(id);
		AllStats.ExtraStatAddPower.RemoveAt(id);
		AllStats.ItemElementSelected.RemoveAt(id);
		AllStats.ItemDamageSelected.RemoveAt(id);
		AllStats.Secondary.RemoveAt(id);
		AllStats.IconName.RemoveAt(id);
		AllStats.Weight.RemoveAt(id);
	}
	/// <summary>
	/// Scans every type and row for a matching ItemID; there is no break, so the last match wins.
	/// "75" is returned when nothing matches, including when the cache is empty.
	/// </summary>
	public string RetWeight(string BaseId) {
		string tReturn = "75";
		int t = 0; 
		int y = 0;
		for (t = 0; t < Name.Count; t++) {
			for ( y = 0; y < Name [t].Count; y++) {
				if (ItemID[t][y] == BaseId) {
					tReturn = Weights[t][y];
				}
			}
		}
		
		return tReturn;
	}
	/// <summary>
	/// Name-to-ItemID lookup over the cache; the last matching row wins, and "201" is returned when
	/// no row has that name.
	/// </summary>
	public string RetBaseId(string name) {
		string tReturn = "201";
		int t = 0; 
		int y = 0;
		for (t = 0; t < Name.Count; t++) {
			for ( y = 0; y < Name [t].Count; y++) {
				if (Name [t][y] == name) {
					
					tReturn = ItemID[t][y];
				}
			}
		}
		
		return tReturn;
	}

	/// <summary>
	/// Same scan as RetBaseId but returns the icon name, or an empty string when the name is not
	/// cached.
	/// </summary>
	public string RetIcon(string name) {
		string tReturn = string.Empty;
		int t = 0; 
		int y = 0;
		for (t = 0; t < Name.Count; t++) {
			for ( y = 0; y < Name [t].Count; y++) {
				if (Name [t][y] == name) {
					
					tReturn = IconName[t][y];
				}
			}
		}

		return tReturn;
	}
	/// <summary>
	/// Each XML file holds one child element per column (ItemID, Name and so on), and each column's
	/// children are the per-item values, so row s of an item is the s-th child of every column.
	/// </summary>
	void LoadAll(){
		Object ArmorFile = Resources.Load ("XMLData/Armors");
		Object WeaponFile = Resources.Load ("XMLData/Weapons");
		Object GemFile = Resources.Load ("XMLData/Gems");
		Object OffHandFile = Resources.Load ("XMLData/Offhand");
		// Get selects the file; the lists built in each pass are appended in Get order, which
		// fixes type indices 0 to 3.
		for(int Get = 0; Get<4; Get++){
			
			//Reset All Values
			Itemsin=0;
			List<string> ItemIDa = new List<string> ();
			List<string> Namea= new List<string>();
			List<string> Primarya= new List<string>();
			List<string> Secondarya= new List<string>();
			List<string> ArmorTypea= new List<string>();
			List<string> ItemSeleceda= new List<string>();
			List<string> ItemDamageSeleceda= new List<string>();
			List<string> IconNamea= new List<string>();
			List<string> EnergyCosta= new List<string>();
			List<string> FireRatesa= new List<string>();
			List<string> Weightsa = new List<string>();
			//If Object Is Added It Will Parse Each Value IF All Of Them Add "True" They Will All Be In List.
			XmlData = new XmlDocument ();
			if (Get == 0) {
				XmlData.LoadXml (ArmorFile.ToString ());
			} else if (Get == 1) {
				XmlData.LoadXml (WeaponFile.ToString ());
			} else if (Get == 2) {
				XmlData.LoadXml (GemFile.ToString ());
			} else if (Get == 3) {
				XmlData.LoadXml (OffHandFile.ToString ());
			}
			// The row count comes from the first column, so columns with fewer children yield null
			// at index s and are skipped by the null check below.
			for(int s = 0; s < XmlData.DocumentElement.ChildNodes[0].ChildNodes.Count; s++) {
				// The second-to-last column acts as an enable flag; only rows whose text trims and
				// lowercases to "true" are cached. Disabled rows are skipped, so cache positions
				// can differ from XML row positions. For example, if row 1 is disabled, XML row 2
				// becomes cached row 1.
				if(XmlData.DocumentElement.ChildNodes[XmlData.DocumentElement.ChildNodes.Count-2].ChildNodes[s].InnerText.Trim().ToLower() == "true") {
				// Placeholders are appended first so that every list gets exactly one entry per
				// enabled row, even when a column is absent; the column loop below overwrites them
				// at index Itemsin.
				ItemIDa.Add("-");
					Namea.Add("-");
					
					Primarya.Add("0");
					Secondarya.Add("0");
					ArmorTypea.Add("-");
					ItemSeleceda.Add("-");
					ItemDamageSeleceda.Add("-");
					IconNamea.Add("-");
					EnergyCosta.Add("0");
					FireRatesa.Add("0");
					Weightsa.Add ("0");
				// Columns are matched by element name, so their order in the file does not matter
				// here; unrecognized columns are ignored.
				for(int p = 0; p < (XmlData.DocumentElement.ChildNodes.Count); p++) {
					//Load Each Value
						if(XmlData.DocumentElement.ChildNodes[p].ChildNodes[s] != null && XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText != null) {
							if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemID") {
								ItemIDa[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "Name") {
								Namea[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "PrimaryValue") {
								// Numeric text is reformatted through int, so " 12" would fail to
								// parse and become "0", while "012" becomes "12".
								int PrimaryValue = 0;
								if(int.TryParse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText, out PrimaryValue) == true) {
									Primarya[Itemsin] = PrimaryValue.ToString();
								} else
									Primarya[Itemsin] = "0";
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "ArmorType") {
								ArmorTypea[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemSelected") {
								ItemSeleceda[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemDamageSelected") {
								ItemDamageSeleceda[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "SecondaryValue") {
								// A secondary value that fails to parse defaults to "10", not "0"
								// as the primary value does.
								int SecondaryValue = 0;
								if(int.TryParse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText, out SecondaryValue) == true) {
									Secondarya[Itemsin] = SecondaryValue.ToString();
								} else
									Secondarya[Itemsin] = "10";
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "ImagesIcon") {
								IconNamea[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "Base_EnergyCost") {
								// Parsed as float and written back, so "2.50" is stored as "2.5";
								// failures become "0".
								float EnergyCost;
								if(float.TryParse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText, out EnergyCost) == true) {
									EnergyCosta[Itemsin] = EnergyCost.ToString();
								} else
									EnergyCosta[Itemsin] = "0";
							}
							else if(XmlData.DocumentElement.ChildNodes[p].Name == "Base_FireRate") {
								string FireRate = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;
								FireRatesa[Itemsin] = FireRate;
							}else if(XmlData.DocumentElement.ChildNodes[p].Name == "Base_Weight") {
								Weightsa[Itemsin] = XmlData.DocumentElement.ChildNodes[p].ChildNodes[s].InnerText;;
							}
						}
					}
					// Only advanced for accepted rows, so Itemsin always equals the number of rows
					// cached so far for this file.
					Itemsin +=1;
				}
				
			}
		ItemID.Add(ItemIDa);
		Name.Add(Namea);
		Primary.Add(Primarya);
		Secondary.Add(Secondarya);
		ArmorType.Add(ArmorTypea);
		ItemSelected.Add(ItemSeleceda);
		ItemDamageSelected.Add(ItemDamageSeleceda);
		IconName.Add(IconNamea);
		EnergyCost.Add(EnergyCosta);
		FireRates.Add(FireRatesa);
		Weights.Add(Weightsa);
		}
		LoadedAll = true;
	}
	/// <summary>
	/// itemType is 0 to 3. With the cache loaded, itemId is a cache position; otherwise it is a raw
	/// XML row. Rarity is a 1-based id, and 0 means roll one here.
	/// </summary>
	public void AddSpecificItem(int itemType, int itemId, int Rarity = 0){
		Object ArmorFile;
		bool isOffHand = false;
		bool isWeapon = false;
		bool isArmor = false;
		bool isGem = false;
		//************* Create New Item For Character ******************
		CurItems = AllStats.ItemID.Count;
		if (LoadedAll == true) {
			// Cached path: values are copied directly from the [itemType][itemId] lists filled by
			// LoadAll.
			AllStats.Name.Add (Name [itemType] [itemId]);
			AllStats.ItemID.Add (ItemID [itemType] [itemId]);
			AllStats.Primary.Add (Primary [itemType] [itemId]);
			AllStats.Secondary.Add (Secondary [itemType] [itemId]);
			if (itemType == 0) {
				// Armor types are stored with a leading underscore (e.g. "_Body"), which the body
				// checks later and the account type string rely on; other types store an empty
				// string.
				AllStats.ArmorType.Add ("_" + ArmorType [itemType] [itemId]); 
			} else {
				AllStats.ArmorType.Add (string.Empty);
			}
			int Rarityx = Rarity;
			// The roll is 0 to 100 inclusive: 100 gives Legendary (4), 91 to 99 Unique (3), 61 to
			// 90 Rare (2), and 0 to 60 Common (1).
			if (Rarity == 0) {
			int Raritchance = Random.Range (0, 101);
			if (Raritchance == 100) {
				Rarityx = 4;
			} else if (Raritchance > 90) {
				Rarityx = 3;
			} else if (Raritchance > 60) {
				Rarityx = 2;
			} else
				Rarityx = 1;
			AllStats.RarityType.Add (ItemsRarityTypeArray [Rarityx - 1]);
			} else {
				AllStats.RarityType.Add (ItemsRarityTypeArray [Rarityx - 1]);
			}
		
			// Integer Random.Range excludes its maximum, so Common gives 0 or 1, Rare 1 or 2,
			// Unique 2 or 3, and Legendary 3 or 4, for both slots and extra-stat count.
			int Slots = 0;
			int AddItems = 0;
			if (Rarityx == 1) {
				Slots = Random.Range (0, 2);
				AddItems = Random.Range (0, 2);
			} else if (Rarityx == 2) {
				Slots = Random.Range (1, 3);
				AddItems = Random.Range (1, 3);
			} else if (Rarityx == 3) {
				Slots = Random.Range (2, 4);
				AddItems = Random.Range (2, 4);
			} else if (Rarityx == 4) {
				Slots = Random.Range (3, 5);
				AddItems = Random.Range (3, 5);
			}
			// Only the assignment depends on the type test; the Slots.Add call below runs for
			// every type, so gems and off-hands always get "0" slots.
			if (itemType == 3 || itemType == 2)
				Slots = 0;
				AllStats.Slots.Add (Slots.ToString ());
		
			AllStats.ItemSelected.Add (ItemSelected [itemType] [itemId]);

			// Off-hands get no extra stats and gems always get exactly one, whatever the rarity
			// rolled.
			if (itemType == 3)
				AddItems = 0;
			else if (itemType == 2)
				AddItems = 1;

			List<string> StatAdd = new List<string> ();
			List<string> StatAddV = new List<string> ();
			int StatInc = 0;
			for(int f = 0; f < AddItems; f++) {
				int AddType = Random.Range (0, StatsCharacterAddArray.Length - 1);
					StatAdd.Add (StatsCharacterAddArray [AddType]);
				// The value range widens with rarity: Rarityx 2 draws 5 to 13, and Rarityx 4 draws
				// 5 to 17.
				StatAddV.Add (Random.Range (5, 10 + (Rarityx * 2)).ToString ());
			}
			// Pads each list to exactly four entries with "-", which the free-slot search and the
			// four-way display and account code index directly.
			for(int p = AddItems; p < 4; p++) {
				StatAdd.Add ("-");
				StatAddV.Add ("-");
			}
			AllStats.ExtraStatAddItem.Add(StatAdd);
			AllStats.ExtraStatAddPower.Add (StatAddV);
			AllStats.IconName.Add(IconName [itemType] [itemId]);
			AllStats.EnergyCost.Add(EnergyCost [itemType] [itemId]);
			AllStats.FireRate.Add(FireRates [itemType] [itemId]);
		
		} else {
			// XML path: the whole file for the type is reparsed into the shared XmlData and values
			// are read from row itemId, appending to AllStats in column order.
			if (itemType == 0) {
				isArmor = true;
				ArmorFile = Resources.Load ("XMLData/Armors");
				TextAsset XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				
			} else if (itemType == 1) {
				isWeapon = true;
				ArmorFile = Resources.Load ("XMLData/Weapons");
				TextAsset XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				
			} else if (itemType == 2) {
				isGem = true;
				ArmorFile = Resources.Load ("XMLData/Gems");
				TextAsset XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				
			} else if (itemType == 3) {
				isOffHand = true;
				ArmorFile = Resources.Load ("XMLData/Offhand");
				TextAsset XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				
			}
			// Unlike LoadAll, here column order matters: Slots and StatAddItem read
			// AllStats.RarityType[CurItems], so the RarityType column must come before them in the
			// file.
			for(int p = 0; p < (XmlData.DocumentElement.ChildNodes.Count); p++) {
				//Load Each Value
				if(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId] != null && XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText != null) {
					if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemID") {
						AllStats.ItemID.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "Name") {
						AllStats.Name.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "Defence") {
						int Defence = 0;
						// A parsed defence is added to itself, so "12" is stored as "24"; text
						// that does not parse is stored unchanged as the secondary value.
						if(int.TryParse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText, out Defence) == true) {
							//Rebalance Scale
							Defence += int.Parse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
							AllStats.Secondary.Add(Defence.ToString());
						} else
							AllStats.Secondary.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "ArmorType") {
						if(isArmor)
							AllStats.ArmorType.Add("_"+XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
						else
							AllStats.ArmorType.Add(string.Empty);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "RarityType") {
						// This roll is different from the cached path: 41 to 100 gives Common, 11
						// to 40 Rare, 2 to 10 Unique, and 0 or 1 Legendary. It indexes
						// ItemsRarityTypeArray directly with 0 to 3, while a given Rarity is
						// 1-based.
						if(Rarity == 0) {
						int RarityRate = Random.Range (0, 101);
						int Rarityx = 0;
						if (RarityRate > 40) {
							Rarityx = 0;
						} else if (RarityRate > 10) {
							Rarityx = 1;
						} else if (RarityRate > 1) {
							Rarityx = 2;
						} else {
							Rarityx = 3;
						}
							AllStats.RarityType.Add (ItemsRarityTypeArray [Rarityx]);
					} else {
						AllStats.RarityType.Add (ItemsRarityTypeArray [Rarity - 1]);
					}
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "Slots") {
						// Slot ranges follow the same per-rarity table as the cached path, decided
						// from the rarity just appended for this item.
						int Slot = 0;
						if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [0]) {
							Slot = Random.Range (0, 2);
						} else if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [1]) {
							Slot = Random.Range (1, 3);
						} else if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [2]) {
							Slot = Random.Range (2, 4);
						} else if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [3]) {
							Slot = Random.Range (3, 5);
						}
						if (isOffHand == true || isGem == true)
							Slot = 0;
						AllStats.Slots.Add (Slot.ToString ());
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemSelected") {
						AllStats.ItemSelected.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "StatAddItem") {
						int AddItems = 0;
						if(isOffHand == true) {
							AllStats.StatAddItem.Add("-");
						} else if(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText == "_Random") {
							// "_Random" is replaced by one of the first seven stat codes;
							// off-hands always record "-".
							int classChance = Random.Range(0, StatsCharacterAddArray.Length-1);
							AllStats.StatAddItem.Add(StatsCharacterAddArray[classChance]);
						}
						else {
							AllStats.StatAddItem.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
						}							
						if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [0]) {
							AddItems = Random.Range (0, 2);
						} else if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [1]) {
							AddItems = Random.Range (1, 3);
						} else if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [2]) {
							AddItems = Random.Range (2, 4);
						} else if (AllStats.RarityType [CurItems] == ItemsRarityTypeArray [3]) {
							AddItems = Random.Range (3, 5);
						}
						if (isOffHand == true)
							AddItems = 0;
						if (isGem == true)
							AddItems = 1;
						List<string> StatAdd = new List<string> ();
						List<string> StatAddV = new List<string> ();
						int StatInc = 0;
						for(int f = 0; f < AddItems; f++) {
							int AddType = Random.Range (0, StatsCharacterAddArray.Length - 1);
								StatAdd.Add (StatsCharacterAddArray [AddType]);
							// This range uses the Rarity parameter rather than the rolled rarity,
							// so with Rarity 0 the values fall between 5 and 9.
							StatAddV.Add (Random.Range (5, 10 + (Rarity * 2)).ToString ());
						}
						for(int p2 = AddItems; p2 < 4; p2++) {
							StatAdd.Add ("-");
							StatAddV.Add ("-");
						}
						AllStats.ExtraStatAddItem.Add(StatAdd);
						AllStats.ExtraStatAddPower.Add (StatAddV);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemElementSelected") {
						if(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText == "_Random") {
							// Picks from indices 0 to 4, so the result is an element from Fire
							// through None.
							int classChance = Random.Range(0, ItemsElementTypeArray.Length-1);
							AllStats.ItemElementSelected.Add(ItemsElementTypeArray[classChance]);
						}
						else {
							AllStats.ItemElementSelected.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
						}		
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "ItemDamageSelected") {
						AllStats.ItemDamageSelected.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "Damage") {
						// A damage value that does not parse becomes "10".
						int Damage = 0;
						if(int.TryParse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText, out Damage) == true) {
							Damage = int.Parse(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
							AllStats.Primary.Add(Damage.ToString());
						} else
							AllStats.Primary.Add("10");
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "ImagesIcon") {
						AllStats.IconName.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "Base_EnergyCost") {
						AllStats.EnergyCost.Add(XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText);
					}
					else if(XmlData.DocumentElement.ChildNodes[p].Name == "Base_FireRate") {
						string FireRate = XmlData.DocumentElement.ChildNodes[p].ChildNodes[itemId].InnerText;
						AllStats.FireRate.Add(FireRate);
					}
				}
			}
		//Hacky for fixing things :/
		if (AllStats.UniqueItemID.Count == 0) {
			// New ids continue from the last id in the list plus one, starting at 1 when the list
			// is empty.
			AllStats.UniqueItemID.Add (1);
		} else
			AllStats.UniqueItemID.Add (AllStats.UniqueItemID [AllStats.UniqueItemID.Count - 1] + 1);
		// A count still equal to CurItems means this call appended nothing to that list because
		// the column was missing, so a default is added to keep the lists aligned. This back-fill
		// and the blank-value fixes below run only on the XML path.
		if (AllStats.Slots.Count == CurItems) {
			AllStats.Slots.Add("0");
		}
		if (AllStats.RarityType.Count == CurItems) {
			AllStats.RarityType.Add("Common");
		}
		// A missing StatAddItem column yields empty extra-stat lists rather than four "-" entries.
		if (AllStats.StatAddItem.Count == CurItems) {
			AllStats.StatAddItem.Add("-");
			List<string> StatAdd = new List<string> ();
			AllStats.ExtraStatAddItem.Add(StatAdd);
			List<string> StatAddV = new List<string> ();
			AllStats.ExtraStatAddPower.Add(StatAddV);
			}
		if (AllStats.ItemElementSelected.Count == CurItems)
			AllStats.ItemElementSelected.Add ("_");
		if (AllStats.Primary.Count == CurItems)
			AllStats.Primary.Add ("0");
		if (AllStats.Secondary.Count == CurItems)
			AllStats.Secondary.Add ("0");
		if (AllStats.IconName.Count == CurItems)
			AllStats.IconName.Add ("_");
		if (AllStats.EnergyCost.Count == CurItems)
			AllStats.EnergyCost.Add ("0");
		if (AllStats.FireRate.Count == CurItems)
			AllStats.FireRate.Add ("0");


		// Blank (" ") or "-" cells in the new item are replaced with numeric or named defaults so
		// the int.Parse calls further down can read them.
		if(AllStats.Secondary[AllStats.Secondary.Count-1] == " " || AllStats.Secondary[AllStats.Secondary.Count-1] == "-")
			AllStats.Secondary[AllStats.Secondary.Count-1] = "0";
		if(AllStats.Slots[AllStats.Slots.Count-1] == " " || AllStats.Slots[AllStats.Slots.Count-1] == "-")
			AllStats.Slots[AllStats.Slots.Count-1] = "0";
		if(AllStats.RarityType[AllStats.RarityType.Count-1] == " " || AllStats.RarityType[AllStats.RarityType.Count-1] == "-")
			AllStats.RarityType[AllStats.RarityType.Count-1] = "Common";
		if(AllStats.ItemElementSelected[AllStats.ItemElementSelected.Count-1] == " ")
			AllStats.ItemElementSelected[AllStats.ItemElementSelected.Count-1] = "-";
		if(AllStats.Primary[AllStats.Primary.Count-1] == " " || AllStats.Primary[AllStats.Primary.Count-1] == "-")
			AllStats.Primary[AllStats.Primary.Count-1] = "0";
		if(AllStats.IconName[AllStats.IconName.Count-1] == " " )
			AllStats.IconName[AllStats.IconName.Count-1] = "-";
		if(AllStats.EnergyCost[AllStats.EnergyCost.Count-1] == " " || AllStats.EnergyCost[AllStats.EnergyCost.Count-1] == "-")
			AllStats.EnergyCost[AllStats.EnergyCost.Count-1] = "0";
		if(AllStats.FireRate[AllStats.FireRate.Count-1] == " " || AllStats.FireRate[AllStats.FireRate.Count-1] == "-")
			AllStats.FireRate[AllStats.FireRate.Count-1] = "0";
		}
		//Change Raw Values to Player Values
		//For Player.
		float RarityAdd = 0.1f;
		// Rarity modifiers: Common adds 10% and a random bonus of 0 to 30%; Rare adds 15% and 10
		// to 30%; Unique adds 25% and 20 to 30%; Legendary adds 40% and 25 to 30%. facvalue is the
		// 0 to 3 rarity tier passed to the pick-up window.
		int facvalue = 0;
		int facvalue2 = 0;
		if(AllStats.RarityType[AllStats.RarityType.Count-1] == "Rare") {
			facvalue = 1;
			RarityAdd = 0.15f;
			facvalue2 = 10;


		}
		else if(AllStats.RarityType[AllStats.RarityType.Count-1] == "Unique") {
			facvalue = 2;
			RarityAdd = 0.25f;
			facvalue2 = 20;
		}
		else if(AllStats.RarityType[AllStats.RarityType.Count-1] == "Legendary") {
			facvalue = 3;
			RarityAdd = 0.4f;
			facvalue2 = 25;
		} 
		// Index of the item just appended; this equals CurItems when ItemID gained exactly one
		// entry.
		int ItemCurrentSelect = AllStats.ItemID.Count-1;
		//Lets Go Find The Free Slots!
		int CurUnocupied = -1;
		// The first "-" position among the four extra stats is sent to the account as
		// CurUnocupied; 0 is sent when all four are filled.
		for (int p = 0; p < 4; p++) {
			if (AllStats.ExtraStatAddItem [CurItems] [p] == "-") {
				CurUnocupied = p;
				break;
			}
		}
		if (CurUnocupied == -1)
			CurUnocupied = 0;
		// Resolved here as well as in Start, so this method can run before Start has executed; on
		// the local-data object it also reruns LoadAll.
		if (Inv == null) {
			if (gameObject.name != "_CharacterLocalData") {
				Inv = CharacterData.Data;
			} else {
				Inv = gameObject.GetComponent<CharacterData>();
				LoadAll();
			}
		}
		// Without a character the method stops here, after the item has been appended to AllStats
		// but before it is displayed or sent to the account.
		if (Inv == null)
			return;
		
		float damage = 0;
		float PrimaryStat = 0;
		
		if (itemType == 3) {
			// The scan finds the item name when it contains "health" or "energy" anywhere,
			// case-insensitively; such items are shown with a "Regen:" label instead of "Damage:".
			int k = 0;
			string n;
			string h = AllStats.Name[ItemCurrentSelect].ToLower();
			bool CanAdd = true;
			for(k = 0; k < h.Length -0; k++) {
				if(h[k] == 'h' && h.Length >= k+6) {
					n = h.Substring(k, 6);
					if(n == "health") {
						CanAdd = false;
						break;
					}
				}
				if(h[k] == 'e' && h.Length >= k+6) {
					n = h.Substring(k, 6);
					if(n == "energy") {
						CanAdd = false;
						break;
					}
				}
			}
			// Off-hand items with a primary value of 0 skip all scaling and only go to the display
			// branches below.
			PrimaryStat = int.Parse(AllStats.Primary[ItemCurrentSelect]);
			if(PrimaryStat != 0) {
				// The base is added twice, plus 5 per level above 1. For example, base 10 at level
				// 3 as Rare: 10 + 10 + 10 = 30, then ×1.15 = 34.5, then +20% from the roll = 41.4,
				// which rounds to 41.
				PrimaryStat += int.Parse(AllStats.Primary[ItemCurrentSelect]) + ((int.Parse(Inv.chara.Player_Level)-1)*5);
				PrimaryStat += (PrimaryStat * RarityAdd );
				PrimaryStat += PrimaryStat * ((Random.Range(facvalue2, 31) * 1f)/100);
				AllStats.Primary[ItemCurrentSelect] = Mathf.Round(PrimaryStat).ToString();
				
				//EnergyCost
				float ItemEnergyCost = int.Parse(AllStats.EnergyCost[ItemCurrentSelect]) + ((int.Parse(Inv.chara.Player_Level)-1)*5);
				ItemEnergyCost += (ItemEnergyCost * RarityAdd );
				ItemEnergyCost += ItemEnergyCost * ((Random.Range(facvalue2, 31) * 1f)/100);
				// A stored base cost of exactly "1" is kept at 1, so the level and rarity scaling
				// above are discarded for it.
				if(AllStats.EnergyCost[ItemCurrentSelect] == "1")
					ItemEnergyCost = 1;
				AllStats.EnergyCost[ItemCurrentSelect] = Mathf.Round(ItemEnergyCost).ToString();
				
				// The crafted-item window is shown only if its static instance exists; the pick-up
				// notice is shown only if a PickUpWindow is on this object and a Photon room is
				// joined.
				if(CanAdd == true) {
					if(CraftedItemWindow.MyCraft) {
						Sprite ItemIcon = Resources.Load<Sprite>("PNGSprites/"+AllStats.IconName[ItemCurrentSelect]);
								CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], "Damage:"+AllStats.Primary[ItemCurrentSelect], "Energy:"+AllStats.EnergyCost[ItemCurrentSelect], string.Empty, string.Empty,string.Empty, string.Empty,string.Empty,string.Empty, 0, AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
					}
					if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
						gameObject.GetComponent<PickUpWindow>().GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
					
					
					}
				} else {
					
					if(CraftedItemWindow.MyCraft) {
						Sprite ItemIcon = Resources.Load<Sprite>("PNGSprites/"+AllStats.IconName[ItemCurrentSelect]);	
								CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], "Regen:"+AllStats.Primary[ItemCurrentSelect], "Energy:"+AllStats.EnergyCost[ItemCurrentSelect], string.Empty, string.Empty, string.Empty, string.Empty,string.Empty, string.Empty, 0, AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
					}
					if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
						gameObject.GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
					}
				}
			} else if(int.Parse(AllStats.ItemID[ItemCurrentSelect].Substring(4)) == 0) {
				if(CraftedItemWindow.MyCraft) {
					Sprite ItemIcon = Resources.Load<Sprite>("PNGSprites/"+AllStats.IconName[ItemCurrentSelect]);	
						CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,string.Empty, string.Empty, 0, AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
				}
				if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
					gameObject.GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
				}
			} else   {
				if(CraftedItemWindow.MyCraft) {
					Sprite ItemIcon = Resources.Load<Sprite>("PNGSprites/"+AllStats.IconName[ItemCurrentSelect]);	
						CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], string.Empty, string.Empty,  string.Empty, string.Empty, string.Empty,string.Empty, string.Empty,string.Empty, 0, AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
				}
				if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
					gameObject.GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
				}
			}	
		} else if (itemType == 0) {
			// For armor, the primary value is defence, scaled the same way as weapon damage: base
			// plus 5 per level above 1, then rarity and random percentages.
			damage = int.Parse(AllStats.Primary[ItemCurrentSelect]) + ((int.Parse(Inv.chara.Player_Level)-1)*5);
			damage += (damage * RarityAdd );
			damage += damage * ((Random.Range(facvalue2, 31) * 1f)/100);
			AllStats.Primary[ItemCurrentSelect] = Mathf.Round(damage).ToString();
			if(AllStats.ArmorType[ItemCurrentSelect] == "_Body" || AllStats.ArmorType[ItemCurrentSelect] == "_Body_Heavy") {
				// Health and energy cost on body armor get the rarity and random scaling but no
				// level term.
				float health = int.Parse(AllStats.Secondary[ItemCurrentSelect]);
				float EnergyCost = int.Parse(AllStats.EnergyCost[ItemCurrentSelect]);
				health += (health * RarityAdd);
				health += health * ((Random.Range(facvalue2, 31) * 1f)/100);
				AllStats.Secondary[ItemCurrentSelect] = Mathf.Round(health).ToString();
				EnergyCost += (EnergyCost * RarityAdd);
				EnergyCost += EnergyCost * ((Random.Range(facvalue2, 31) * 1f)/100);
				AllStats.EnergyCost[ItemCurrentSelect] = Mathf.Round(EnergyCost).ToString();
				// For body armor FireRate holds the number of off-hand slots, shown as "Offhands
				// Slots:". On "_Body", tiers 0 and 1 give 1; Legendary gives 1 or 2 and a separate
				// 2% roll (98 or 99 out of 0 to 99) raises it to 3; Unique always gets 2 because
				// Range(2,3) excludes 3.
				if(AllStats.ArmorType[ItemCurrentSelect] == "_Body") {
					if(facvalue == 0) {
						AllStats.FireRate[ItemCurrentSelect] = "1";
					} else if(facvalue == 1) {
						AllStats.FireRate[ItemCurrentSelect] = "1";
					} else if(facvalue == 3) {
						AllStats.FireRate[ItemCurrentSelect] = Random.Range(1,3).ToString();
						int TryW = Random.Range(0,100);
						if(TryW >= 98)
							AllStats.FireRate[ItemCurrentSelect] = "3";
					} else {
						AllStats.FireRate[ItemCurrentSelect] = Random.Range(2,3).ToString();
					}
				} else {
					// On "_Body_Heavy": Common and Rare give 1 or 2, Legendary gives 2 or 3, and
					// Unique gives 3 or 4.
					if(facvalue == 0) {
							AllStats.FireRate[ItemCurrentSelect] = Random.Range(1,3).ToString();
					} else if(facvalue == 1) {
							AllStats.FireRate[ItemCurrentSelect] = Random.Range(1,3).ToString();
					} else if(facvalue == 3) {
							AllStats.FireRate[ItemCurrentSelect] = Random.Range(2,4).ToString();
					} else {
							AllStats.FireRate[ItemCurrentSelect] = Random.Range(3,5).ToString();
					}
				}
			}
				if(CraftedItemWindow.MyCraft) {
					Sprite ItemIcon = Resources.Load<Sprite>("PNGSprites/"+AllStats.IconName[ItemCurrentSelect]);
					string one = string.Empty;
					string two = string.Empty;
					string three = string.Empty;
					string four = string.Empty;
					// Extra stats are shown as display name, colon, value and percent sign, e.g.
					// "ATT" with "12" becomes "Damage:12%"; "-" entries stay blank.
					if(AllStats.ExtraStatAddItem[ItemCurrentSelect][0] != "-") {
						one = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][0])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][0]+"%";
					}
					if(AllStats.ExtraStatAddItem[ItemCurrentSelect][1] != "-") {
						two = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][1])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][1]+"%";
					}
					if(AllStats.ExtraStatAddItem[ItemCurrentSelect][2] != "-") {
						three = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][2])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][2]+"%";
					}
					if(AllStats.ExtraStatAddItem[ItemCurrentSelect][3] != "-") {
						four = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][3])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][3]+"%";
					}
					// Body armor shows defense, health, energy and off-hand slots before the extra
					// stats; other armor shows defense followed by the extra stats.
					if(AllStats.ArmorType[ItemCurrentSelect] == "_Body" || AllStats.ArmorType[ItemCurrentSelect] == "_Body_Heavy") {
							CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], "Defense:"+AllStats.Primary[ItemCurrentSelect], "Health:"+AllStats.Secondary[ItemCurrentSelect], "Energy:"+AllStats.EnergyCost[ItemCurrentSelect], "Offhands Slots:"+AllStats.FireRate[ItemCurrentSelect],one ,two,three,four, int.Parse(AllStats.Slots[ItemCurrentSelect]), AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
					} else {
							CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], "Defense:"+AllStats.Primary[ItemCurrentSelect], one, two, three,four, string.Empty, string.Empty, string.Empty, int.Parse(AllStats.Slots[ItemCurrentSelect]), AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
					}
				}
				if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
					gameObject.GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
				}
		}
			
		else if(itemType == 1) {
			// Weapons use the same level and rarity scaling as armor defence, and FireRate and
			// EnergyCost are shown unscaled.
			PrimaryStat = int.Parse(AllStats.Primary[ItemCurrentSelect]) + ((int.Parse(Inv.chara.Player_Level)-1)*5);
					PrimaryStat += (PrimaryStat * RarityAdd );
					PrimaryStat += PrimaryStat * ((Random.Range(facvalue2, 31) * 1f)/100);
					AllStats.Primary[ItemCurrentSelect] = Mathf.Round(PrimaryStat).ToString();
				
					if(CraftedItemWindow.MyCraft) {
						Sprite ItemIcon = Resources.Load<Sprite>("PNGSprites/"+AllStats.IconName[ItemCurrentSelect]);
						string one = string.Empty;
						string two = string.Empty;
						string three = string.Empty;
						string four = string.Empty;
						if(AllStats.ExtraStatAddItem[ItemCurrentSelect][0] != "-") {
							one = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][0])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][0]+"%";
						}
						if(AllStats.ExtraStatAddItem[ItemCurrentSelect][1] != "-") {
							two = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][1])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][1]+"%";
						}
						if(AllStats.ExtraStatAddItem[ItemCurrentSelect][2] != "-") {
							three = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][2])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][2]+"%";
						}
						if(AllStats.ExtraStatAddItem[ItemCurrentSelect][3] != "-") {
							four = AttributeChange(AllStats.ExtraStatAddItem[ItemCurrentSelect][3])+":"+AllStats.ExtraStatAddPower[ItemCurrentSelect][3]+"%";
						}


							CraftedItemWindow.MyCraft.ShowCraftedItem(ItemIcon, AllStats.Name[ItemCurrentSelect], "Damage:"+AllStats.Primary[ItemCurrentSelect], "Firerate:"+AllStats.FireRate[ItemCurrentSelect], "Fire Cost:"+AllStats.EnergyCost[ItemCurrentSelect], one, two,three,four, string.Empty, int.Parse(AllStats.Slots[ItemCurrentSelect]), AllStats.RarityType[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect], AllStats.ItemID[ItemCurrentSelect], string.Empty);
					}
					if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
						gameObject.GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
					}
		}else if(itemType == 2) {
			// Gems replace their single extra-stat value with a tier range: Common 1 to 5, Rare 6
			// to 10, Unique 11 to 15, Legendary 16 to 20. No crafted-item window is shown for
			// gems.
			if(facvalue == 0) {
				AllStats.ExtraStatAddPower[ItemCurrentSelect][0] = Random.Range (1, 6).ToString();
			} else if(facvalue == 1) {
				AllStats.ExtraStatAddPower[ItemCurrentSelect][0] = Random.Range (6, 11).ToString();
			} else if(facvalue == 2) {
				AllStats.ExtraStatAddPower[ItemCurrentSelect][0] = Random.Range (11, 16).ToString();
			} else if(facvalue == 3) {
				AllStats.ExtraStatAddPower[ItemCurrentSelect][0] = Random.Range (16, 21).ToString();
			}
			if(gameObject.GetComponent<PickUpWindow>() && PhotonNetwork.room != null) {
				gameObject.GetComponent<PickUpWindow>().AddItemShow(AllStats.Name[ItemCurrentSelect], facvalue, AllStats.IconName[ItemCurrentSelect]);
			}
			
		}
		int isQ = 1;
		// Sends the finished item with the player id and the PlayerPrefs values stored under
		// "Password" and "gUUID". The type string joins ItemSelected with the armor suffix, and
		// each extra stat is sent as code plus value, so an unused one arrives as "--".
		Inv.gameObject.GetComponent<SendToAccount>().AddItem(Inv.chara.Player_ID, PlayerPrefs.GetString("Password"), PlayerPrefs.GetString("gUUID"), AllStats.IconName[ItemCurrentSelect], AllStats.Name[ItemCurrentSelect], AllStats.ItemSelected[ItemCurrentSelect]+AllStats.ArmorType[ItemCurrentSelect], AllStats.RarityType[ItemCurrentSelect], isQ.ToString(), AllStats.Primary[ItemCurrentSelect], AllStats.Secondary[ItemCurrentSelect], AllStats.FireRate[ItemCurrentSelect], AllStats.EnergyCost[ItemCurrentSelect], AllStats.Slots[ItemCurrentSelect], "--","--","--","--", CurUnocupied.ToString(), AllStats.ExtraStatAddItem[ItemCurrentSelect][0]+AllStats.ExtraStatAddPower[ItemCurrentSelect][0], AllStats.ExtraStatAddItem[ItemCurrentSelect][1]+AllStats.ExtraStatAddPower[ItemCurrentSelect][1], AllStats.ExtraStatAddItem[ItemCurrentSelect][2]+AllStats.ExtraStatAddPower[ItemCurrentSelect][2], AllStats.ExtraStatAddItem[ItemCurrentSelect][3]+AllStats.ExtraStatAddPower[ItemCurrentSelect][3], AllStats.ItemID[ItemCurrentSelect]);
	}
	/// <summary>
	/// Maps a stat code to its display name; "Hp" is treated like "HEA", and unknown codes are
	/// returned unchanged.
	/// </summary>
	string AttributeChange(string attr) {
		if (attr == "ATT") {
			attr = "Damage";
		} else if (attr == "DEF") {
			attr = "Defense";
		} else if (attr == "ENE") {
			attr = "Energy";
		} else if (attr == "HEA" || attr == "Hp") {
			attr = "Health";
		} else if (attr == "SPE") {
			attr = "Speed";
		} else if (attr == "REG") {
			attr = "Regeneration";
		} else if (attr == "EXP") {
			attr = "Experience";
		} else if (attr == "LUC") {
			attr = "Lucky";
		}
		return attr;
	}
	/// <summary>
	/// rarityId follows the 1-based convention, with 0 meaning roll one.
	/// </summary>
	public void FindItem(string name, int rarityId) {
		if (LoadedAll == true) {
			for (int l = 0; l<Name.Count; l++) {
				if (Name [l].Contains (name)) {
					// This roll uses inclusive thresholds, unlike AddSpecificItem: 100 gives
					// Legendary, 90 to 99 Unique, 60 to 89 Rare, and 0 to 59 Common. The rolled id
					// is non-zero, so AddSpecificItem does not roll again.
					if (rarityId == 0) {
						int Raritchance = Random.Range (0, 101);
						if (Raritchance == 100) {
							rarityId = 4;
						} else if (Raritchance >= 90) {
							rarityId = 3;
						} else if (Raritchance >= 60) {
							rarityId = 2;
						} else
							rarityId = 1;
					}
					// The first type list containing the name wins, and IndexOf gives that name's
					// first cache position; when no list contains the name, nothing is added.
					AddSpecificItem (l, Name [l].IndexOf (name), rarityId);
					break;
				}
			}
		} else {
			XmlData = new XmlDocument ();
			// The id is raised by one before use, so 0 reaches AddSpecificItem as 1 (Common) and 2
			// as 3 (Unique).
			rarityId++;
			Object ArmorFile;
			bool Found = false;
			// The files are searched in type order: armors, weapons, gems, then off-hands. Names
			// are compared after trimming both sides, and the raw XML row is passed, which matches
			// the XML path of AddSpecificItem.
			ArmorFile = Resources.Load ("XMLData/Armors");
			TextAsset XArmorData = (ArmorFile as TextAsset);
			XmlData.LoadXml (XArmorData.text);
			for (int Get = 0; Get < XmlData.DocumentElement.ChildNodes.Count; Get++) {
				if (XmlData.DocumentElement.ChildNodes [Get].Name == "Name") {
					for (int Get2 = 0; Get2 < XmlData.DocumentElement.ChildNodes [Get].ChildNodes.Count; Get2++) {
						if (XmlData.DocumentElement.ChildNodes [Get].ChildNodes [Get2].InnerText.Trim () == name.Trim ()) {
							AddSpecificItem (0, Get2, rarityId);
							Found = true;
							break;
						}
					}
				}
			}
			// Found stops the later files from being searched once an earlier file has matched.
			if (!Found) {
				ArmorFile = Resources.Load ("XMLData/Weapons");
				XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				for (int Get = 0; Get < XmlData.DocumentElement.ChildNodes.Count; Get++) {
					if (XmlData.DocumentElement.ChildNodes [Get].Name == "Name") {
						for (int Get2 = 0; Get2 < XmlData.DocumentElement.ChildNodes [Get].ChildNodes.Count; Get2++) {
							if (XmlData.DocumentElement.ChildNodes [Get].ChildNodes [Get2].InnerText.Trim () == name.Trim ()) {
								AddSpecificItem (1, Get2, rarityId);
								Found = true;
								break;
							}
						}
					}
				}
			}
			if (!Found) {
				ArmorFile = Resources.Load ("XMLData/Gems");
				XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				for (int Get = 0; Get < XmlData.DocumentElement.ChildNodes.Count; Get++) {
					if (XmlData.DocumentElement.ChildNodes [Get].Name == "Name") {
						for (int Get2 = 0; Get2 < XmlData.DocumentElement.ChildNodes [Get].ChildNodes.Count; Get2++) {
							if (XmlData.DocumentElement.ChildNodes [Get].ChildNodes [Get2].InnerText.Trim () == name.Trim ()) {
								AddSpecificItem (2, Get2, rarityId);
								Found = true;
								break;
							}
						}
					}
				}
			}
			if (!Found) {
				ArmorFile = Resources.Load ("XMLData/Offhand");
				XArmorData = (ArmorFile as TextAsset);
				XmlData.LoadXml (XArmorData.text);
				for (int Get = 0; Get < XmlData.DocumentElement.ChildNodes.Count; Get++) {
					if (XmlData.DocumentElement.ChildNodes [Get].Name == "Name") {
						for (int Get2 = 0; Get2 < XmlData.DocumentElement.ChildNodes [Get].ChildNodes.Count; Get2++) {
							if (XmlData.DocumentElement.ChildNodes [Get].ChildNodes [Get2].InnerText.Trim () == name.Trim ()) {
								AddSpecificItem (3, Get2, rarityId);
								Found = true;
								break;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Outputs a 1-based rarity, a type and a row through ref. With the cache loaded, the row is a
	/// cache position; otherwise it is a raw XML row.
	/// </summary>
	public void DecideLoot(ref int RarityId, ref int RandomItem, ref int RandomType) {
		// RandomItem stays -1 when no type is possible in the uncached branch.
		RandomItem = -1;
		PossiblePickUps = new List<int>();
		// Only types enabled by their flag and with at least one cached row are candidates; if
		// none remain, the pick below indexes an empty list and throws.
		if (LoadedAll) {	if (_Armors && Name [0].Count > 0)
			PossiblePickUps.Add(0);
			if (_Weapons && Name [1].Count > 0)
				PossiblePickUps.Add(1);
			if (_Gems && Name [2].Count > 0)
				PossiblePickUps.Add(2);
			if (_Offhand && Name [3].Count > 0)
				PossiblePickUps.Add(3);
			//Location Of Drop
			int Rarityx = Random.Range (0, 101);
			// 41 to 100 gives rarity 1, 11 to 40 rarity 2, 3 to 10 rarity 3, and 0 to 2 rarity 4
			// (3 chances in 101).
			RarityId = 0;
			if (Rarityx > 40) {
				RarityId = 1;
			} else if (Rarityx > 10) {
				RarityId = 2;
			} else if (Rarityx > 2) {
				RarityId = 3;
			} else {
				RarityId = 4;
			}
			RandomType = PossiblePickUps [Random.Range (0, PossiblePickUps.Count)];
			// The item is drawn uniformly from the chosen type's cached rows, independently of the
			// rarity.
			RandomItem = Random.Range (0, Name [RandomType].Count);
		} else {
			// Here the candidates depend only on the flags, since no cache is available to check
			// for empty files.
			if (_Armors)
				PossiblePickUps.Add (0);
			if (_Weapons)
				PossiblePickUps.Add (1);
			if (_Gems)
				PossiblePickUps.Add (2);
			if (_Offhand)
				PossiblePickUps.Add (3);
			//Location Of Drop
			RandomType = Random.Range (0, PossiblePickUps.Count);
			if (PossiblePickUps.Count > 0) {
				List<string> ChangSet = new List<string> ();
				ChangSet = ItemsRarityTypeName.ToList ();
				bool Found = false;
				// Rarity and row are redrawn until the row's RarityType is "_Random" or its
				// ItemsRarityTypeName position plus one equals the rarity. Unknown text gives
				// IndexOf -1, i.e. 0, which never matches, so the loop only ends when such a row
				// is drawn.
				do {
					XmlData = new XmlDocument ();
					// A null resolver means external references inside the document are not
					// resolved while it is loaded.
					XmlData.XmlResolver = null;
					string Filepath = Path.Combine (Application.dataPath, "Resources/XMLData/Armors.xml");
					// In the editor the file is read from the project's Assets folder on disk; in
					// builds it comes from Resources as a TextAsset.
					if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
						if (PossiblePickUps [RandomType] == 0) {
							Filepath = Path.Combine (Application.dataPath, "Resources/XMLData/Armors.xml");
						} else if (PossiblePickUps [RandomType] == 1) {
							Filepath = Path.Combine (Application.dataPath, "Resources/XMLData/Weapons.xml");
						} else if (PossiblePickUps [RandomType] == 2) {
							Filepath = Path.Combine (Application.dataPath, "Resources/XMLData/Gems.xml");
						} else if (PossiblePickUps [RandomType] == 3) {
							Filepath = Path.Combine (Application.dataPath, "Resources/XMLData/Offhand.xml");
						}
						
						XmlData.Load (Filepath);
					} else {
						Object ArmorFile;
						if (PossiblePickUps [RandomType] == 0) {
							ArmorFile = Resources.Load ("XMLData/Armors");
							TextAsset XArmorData = (ArmorFile as TextAsset);
							XmlData.LoadXml (XArmorData.text);
						} else if (PossiblePickUps [RandomType] == 1) {
							ArmorFile = Resources.Load ("XMLData/Weapons");
							TextAsset XArmorData = (ArmorFile as TextAsset);
							XmlData.LoadXml (XArmorData.text);
						} else if (PossiblePickUps [RandomType] == 2) {
							ArmorFile = Resources.Load ("XMLData/Gems");
							TextAsset XArmorData = (ArmorFile as TextAsset);
							XmlData.LoadXml (XArmorData.text);
						} else if (PossiblePickUps [RandomType] == 3) {
							ArmorFile = Resources.Load ("XMLData/Offhand");
							TextAsset XArmorData = (ArmorFile as TextAsset);
							XmlData.LoadXml (XArmorData.text);
						}
					}
				//Location Of Drop
				int Rarityx = Random.Range (0, 101);
				RarityId = 0;
				if (Rarityx > 40) {
					RarityId = 1;
				} else if (Rarityx > 10) {
					RarityId = 2;
				} else if (Rarityx > 2) {
					RarityId = 3;
				} else {
					RarityId = 4;
				}
				// The row is drawn from the first column's child count, like the row count in
				// LoadAll.
				RandomItem = Random.Range (0, XmlData.DocumentElement.ChildNodes [0].ChildNodes.Count);
					for (int i = 0; i < XmlData.DocumentElement.ChildNodes.Count; i++) {
					if (XmlData.DocumentElement.ChildNodes [i].Name == "RarityType") {
						if (XmlData.DocumentElement.ChildNodes [i].ChildNodes [RandomItem].InnerText == "_Random" || ChangSet.IndexOf (XmlData.DocumentElement.ChildNodes [i].ChildNodes [RandomItem].InnerText) + 1 == RarityId) {
							Found = true;
						}
					}
				}
			} while(Found == false);
			// Converts the chosen candidate position into the actual item type before returning.
			RandomType = PossiblePickUps [RandomType];
			}
		}
	}
}
