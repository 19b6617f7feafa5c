/*
 * Downloads tradehouse.xml from a URL built from Globals.StaticFilesURL and the first character of
 * Globals.ClientVersion, then drives a trade screen from it. SetupTrade adds one category button
 * for each child element of "tradehouse" whose text is not "0". AddItems takes a tag name,
 * rebuilds the parallel item lists from that tag's elements and creates one item button per
 * icon_name, named with its list index. SetStats takes such an index as a string and fills the
 * detail panel, reading SelectedType, which only a successful AddItems sets, so AddItems must
 * finish before SetStats is useful.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Launchie;
using DMReality;
using UnityEngine;
using UnityEngine.UI;

public class TradeHouse : MonoBehaviour {

    /// <summary>
    /// Category buttons made by SetupTrade; the count sets the vertical offset of the next button,
    /// and nothing here ever clears the list.
    /// </summary>
    private List<GameObject> Categories = new List<GameObject>();
    /// <summary>
    /// Item buttons from the last successful AddItems; each button's name is its index in this
    /// list.
    /// </summary>
    private List<GameObject> TradeItemsObj = new List<GameObject>();
    /// <summary>
    /// These lists are parallel: entry i of each one belongs to the i-th item, which holds only
    /// while every item element carries every attribute, since a missing attribute shifts that list
    /// against the rest.
    /// </summary>
    public List<string> ItemNames = new List<string>();
    public List<string> IconNames = new List<string>();
    public List<string> ItemType = new List<string>();
    public List<string> ItemRarity = new List<string>();
    public List<string> ItemLvl = new List<string>();
    public List<string> ItemAttack = new List<string>();
    public List<string> ItemDefence = new List<string>();
    public List<string> ItemFirerate = new List<string>();
    public List<string> ItemEnergyCost = new List<string>();
    public List<string> ItemTotalStats = new List<string>();
    public List<string> ItemExtraStat1 = new List<string>();
    public List<string> ItemExtraStat2 = new List<string>();
    public List<string> ItemExtraStat3 = new List<string>();
    public List<string> ItemExtraStat4 = new List<string>();
    public List<string> ItemBaseId = new List<string>();
    /// <summary>
    /// TradeItems is the parent for item buttons; TradeItemsButCat and TradeItemsButItem are
    /// templates that get instantiated.
    /// </summary>
    public GameObject TradeItems;
    public GameObject TradeItemsButCat;
    public GameObject TradeItemsButItem;
    public GameObject CategoriesMenu;
    /// <summary>
    /// The tag name last passed to AddItems; SetStats checks it for "heads", "bodies", "miniguns",
    /// "missile_launchers" or "offhands" to choose the base stat lines.
    /// </summary>
    private string SelectedType = string.Empty;

    public CharacterData PlayerData;

    public Text ItemName;
    public GameObject SelectedItemIcon;
    public Text LevelText;
    public Text[] StatsText;
    public Sprite EmptyIcon;

    // Use this for initialization
    void Start() {
        // SendSetupTrade reads this again if it is still null when called.
        PlayerData = CharacterData.Data;
    }

    /// <summary>
    /// Turns a three-letter stat code into a display label, with "Hp" also mapped to Health;
    /// unknown codes come back unchanged, so "ATT" gives "Damage" and "XYZ" stays "XYZ".
    /// </summary>
    private string AttributeChange(string attr) {
        if (attr == "ATT")
            attr = "Damage";
        else if (attr == "DEF")
            attr = "Defense";
        else if (attr == "ENE")
            attr = "Energy";
        else if (attr == "HEA" || attr == "Hp")
            attr = "Health";
        else if (attr == "SPE")
            attr = "Speed";
        else if (attr == "REG")
            attr = "Regeneration";
        else if (attr == "EXP")
            attr = "Experience";
        else if (attr == "LUC")
            attr = "Lucky";

        return attr;
    }

    /// <summary>
    /// Stat is an item index as text, such as an item button's name; the panel is cleared first, so
    /// text that is not a number, or "-1", leaves it blank.
    /// </summary>
    public void SetStats(string Stat) {

        int i = 0;
        SelectedItemIcon.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = EmptyIcon;
        SelectedItemIcon.transform.FindChild("ImageRarity").GetComponent<Image>().color = Color.white;
        ItemName.text = string.Empty;
        LevelText.text = string.Empty;
        for (int j = 0; j < StatsText.Length; j++)
            StatsText[j].text = string.Empty;

        //Si la variable es parseable de string a int, parseala, sino coto todo
        if (int.TryParse(Stat, out i))
            i = Convert.ToInt32(Stat);
        else return;

        //Si es -1 coto todo
        if (i == -1) return;

        // Icons load from Resources under PNGSprites using the stored icon name; i must be below
        // the list counts or the indexing throws.
        SelectedItemIcon.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("PNGSprites/" + IconNames[i]);
        ItemName.text = ItemNames[i];
        LevelText.text = ItemLvl[i];
        for (int j = 0; j < StatsText.Length; j++)
            StatsText[j].color = Color.white;

        // Next free StatsText slot: base lines take slots 0 to count-1 and extra stats follow, so
        // a minigun with two extras fills slots 0 to 3 and the rest are cleared below; StatsText
        // needs enough entries for every line written.
        int count = 0;
        /* El primer valor que se maneja
         * Para armadura es DEF
         * Para Armas es ATT y FIRERATE
         * Para Offhand es "Cooldown" y el base id del item
         * */
        if (SelectedType == "heads" || SelectedType == "bodies") {
            StatsText[0].text = "Base Defense : " + ItemDefence[i];
            count = 1;
        }
        if (SelectedType == "miniguns" || SelectedType == "missile_launchers") {
            StatsText[0].text = "Base Power : " + ItemAttack[i];
            string FireRate = ItemFirerate[i];
            StatsText[1].text = "Fire Rate : " + FireRate;
            count = 2;
        }
        if (SelectedType == "offhands") {
            // Shows the base id from its fifth character on; an id of exactly four characters
            // gives an empty value, and a shorter one makes Substring throw.
            StatsText[0].text = "Cooldown: " + ItemBaseId[i].Substring(4);
            count = 1;
        }


        //Si stats es diferente de 0, toma los primeros 3 caracteres y luego el resto
        if (int.Parse(ItemTotalStats[i]) > 0 && ItemExtraStat1[i].Length > 3) {
            StatsText[count].text = AttributeChange(ItemExtraStat1[i].Substring(0, 3)) + " :+" + ItemExtraStat1[i].Substring(3);
            count++;
        }
        if (int.Parse(ItemTotalStats[i]) > 1 && ItemExtraStat2[i].Length > 3) {            
            StatsText[count].text = AttributeChange(ItemExtraStat2[i].Substring(0, 3)) + " :+" + ItemExtraStat2[i].Substring(3);
            count++;
        }
        if (int.Parse(ItemTotalStats[i]) > 2 && ItemExtraStat3[i].Length > 3) {            
            StatsText[count].text = AttributeChange(ItemExtraStat3[i].Substring(0, 3)) + " :+" + ItemExtraStat3[i].Substring(3);
            count++;
        }
        if (int.Parse(ItemTotalStats[i]) > 3 && ItemExtraStat4[i].Length > 3) {            
            StatsText[count].text = AttributeChange(ItemExtraStat4[i].Substring(0, 3)) + " :+" + ItemExtraStat4[i].Substring(3);
            count++;
        }

        //Cuando llegue aca limpia el resto
        for (int j = count; j < StatsText.Length; j++)
            StatsText[j].text = string.Empty;

    }

    /// <summary>
    /// Coroutine that downloads the whole file on every call; on a download error nothing changes,
    /// so the old buttons, lists and SelectedType stay.
    /// </summary>
    public IEnumerator AddItems(string Type) {

        // Start a download of the given URL
        WWW www = new WWW(Globals.StaticFilesURL + Globals.ClientVersion.Substring(0,1) + "/XML/" + "tradehouse.xml");

        yield return www;
        if (www.error == null) {
            // Set only after a successful download, keeping SetStats in step with the lists it
            // indexes.
            SelectedType = Type;
            // Old buttons are destroyed and every list is replaced, so indexes restart at zero for
            // the new category.
            for (int i = 0; i < TradeItemsObj.Count; i++) {
                Destroy(TradeItemsObj[i]);
            }
            TradeItemsObj = new List<GameObject>();
            ItemNames = new List<string>();
            IconNames = new List<string>();
            ItemType = new List<string>();
            ItemRarity = new List<string>();
            ItemLvl = new List<string>();
            ItemAttack = new List<string>();
            ItemDefence = new List<string>();
            ItemFirerate = new List<string>();
            ItemEnergyCost = new List<string>();
            ItemTotalStats = new List<string>();
            ItemExtraStat1 = new List<string>();
            ItemExtraStat2 = new List<string>();
            ItemExtraStat3 = new List<string>();
            ItemExtraStat4 = new List<string>();
            ItemBaseId = new List<string>();



            var xmlDoc = new XmlDocument();
            // With no resolver, external resources named in the document are not fetched while
            // parsing.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);
            // GetElementsByTagName matches elements of this name at any depth; each child node of
            // a match is treated as one item, and its attributes are sorted into the lists by
            // name.
            XmlNodeList TradesList = xmlDoc.GetElementsByTagName(Type);
            foreach (XmlNode tradeInfo in TradesList) {
                XmlNodeList tradecontent = tradeInfo.ChildNodes;
                foreach (XmlNode tradeItems in tradecontent) {
                    foreach (XmlAttribute tradeattr in tradeItems.Attributes) {
                        
                        // The button name is the count before the add, so the third icon_name gets
                        // "2", the same index its data has in the lists.
                        if (tradeattr.Name == "icon_name") {
                            GameObject Items = Instantiate(TradeItemsButItem) as GameObject;
                            Items.transform.SetParent(TradeItems.transform, false);
                            Items.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("PNGSprites/" + tradeattr.Value);
                            Items.name = TradeItemsObj.Count.ToString();
                            TradeItemsObj.Add(Items);
                            IconNames.Add(tradeattr.Value);
                        }
                        else if (tradeattr.Name == "name")
                            ItemNames.Add(tradeattr.Value);
                        else if (tradeattr.Name == "type")
                            ItemType.Add(tradeattr.Value);
                        else if (tradeattr.Name == "rarity")
                            ItemRarity.Add(tradeattr.Value);
                        else if (tradeattr.Name == "level")
                            ItemLvl.Add(tradeattr.Value);
                        else if (tradeattr.Name == "base_defence")
                            ItemDefence.Add(tradeattr.Value);
                        else if (tradeattr.Name == "base_attack")
                            ItemAttack.Add(tradeattr.Value);
                        else if (tradeattr.Name == "base_firerate")
                            ItemFirerate.Add(tradeattr.Value);
                        else if (tradeattr.Name == "base_energycost")
                            ItemEnergyCost.Add(tradeattr.Value);
                        else if (tradeattr.Name == "extra_stats_total")
                            ItemTotalStats.Add(tradeattr.Value);
                        else if (tradeattr.Name == "extra_stat_1") {              
                            ItemExtraStat1.Add(tradeattr.Value);
                            
                        }
                        else if (tradeattr.Name == "extra_stat_2") {           
                            ItemExtraStat2.Add(tradeattr.Value);
                        }
                        else if (tradeattr.Name == "extra_stat_3") {   
                            ItemExtraStat3.Add(tradeattr.Value);
                            
                        }
                        else if (tradeattr.Name == "extra_stat_4") {
                            ItemExtraStat4.Add(tradeattr.Value);
                        }
                        else if (tradeattr.Name == "base_id") {
                            ItemBaseId.Add(tradeattr.Value);
                        }
                            

                    }
                }
            }


        }
    }

    /// <summary>
    /// Makes sure PlayerData is set, then starts SetupTrade as a coroutine by its name.
    /// </summary>
    void SendSetupTrade() {

        if (PlayerData == null) {
            PlayerData = CharacterData.Data;
        }
        StartCoroutine("SetupTrade");
    }

    /// <summary>
    /// Each child element of a "tradehouse" element becomes a category; if a button with that name
    /// already exists under CategoriesMenu it is skipped, so calling this again adds only new
    /// categories.
    /// </summary>
    IEnumerator SetupTrade() {
        WWW www = new WWW(Globals.StaticFilesURL + Globals.ClientVersion.Substring(0,1) + "/XML/" + "tradehouse.xml");

        yield return www;
        if (www.error == null) {

            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);
            XmlNodeList TradesList = xmlDoc.GetElementsByTagName("tradehouse");
            foreach (XmlNode tradeInfo in TradesList) {
                XmlNodeList tradecontent = tradeInfo.ChildNodes;
                foreach (XmlNode tradeItems in tradecontent) {
                    // "#text" skips whitespace text nodes, and an inner text of "0" hides that
                    // category.
                    if (tradeItems.Name != "#text" && tradeItems.InnerText != "0") {
                        if (!CategoriesMenu.transform.FindChild(tradeItems.Name)) {
                            GameObject clone = Instantiate(TradeItemsButCat) as GameObject;
                            RectTransform RTclone = clone.GetComponent<RectTransform>();
                            // Each new button moves 80 units lower per existing category, so the
                            // third one (Count 2) sits 160 below the template's local position;
                            // SetParent with false keeps this local offset under the menu.
                            RTclone.localPosition = RTclone.localPosition - new Vector3(0, Categories.Count * 80f, 0);
                            
                            clone.transform.SetParent(CategoriesMenu.transform, false);
                            clone.transform.FindChild("Text").GetComponent<Text>().text = tradeItems.Name;
                            // The button takes the element name, which is what the FindChild check
                            // above looks for.
                            clone.name = tradeItems.Name;
                            clone.SetActive(true);
                            Categories.Add(clone);
                        }
                    }
                }
            }
        }
    }
}
