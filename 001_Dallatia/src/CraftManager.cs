/*
 * Drives the crafting panel. A recipe button passes its requirement list to ShowCraftCrystals,
 * which fills the icon slots and restarts CheckingCrystals. That loop runs every half second,
 * rechecks the player's crystals and materials against the requirement times the multi-craft
 * count, and enables the craft button only when all of them suffice. CraftSelected then starts
 * Crafting, which locks the recipe toggles and buttons, sends one CraftItem request per unit and
 * animates the progress bar. When the bar fills it records the craft count, opens the crafted item
 * window and hides the panel. The multi-craft count is always read back from MultiCraftNumberTxt,
 * which IncreaseMultiNumber and DereaseMultiNumber keep between 1 and 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CraftManager : MonoBehaviour {
    /// <summary>
    /// Parallel to CrystalsTexts. Slot 0 always shows pure crystals, and later slots show only the
    /// materials a recipe needs, packed without gaps.
    /// </summary>
    public Image[] CrystalIcons;
    public Text[] CrystalsTexts;
    public Text RequiredLvl;
    public GameObject CraftBar;
    public Button CraftButton;
    public Button CloseButton;
    public Sprite EmptyIcon;
    public Text[] MaterialsTexts;
    public Text PureCrystals;
    /// <summary>
    /// Recipe buttons that CheckingCrystals rechecks and Crafting locks; null entries are skipped
    /// in both places.
    /// </summary>
    public List<CraftButton> AllCrafts = new List<CraftButton>();
    public CraftedItemWindow MyCraft;
    public Image SelectedItemCraft;
    Loot Loots;

    public Text CrafterLvl;
    public Image CrafterExp;

    /// <summary>
    /// Set in Start; CraftResultButton reaches the crafted item window through this instance.
    /// </summary>
    public static CraftManager CarftMan;
    GameObject SelectedCraft;
    string CraftName = string.Empty;
    /// <summary>
    /// Unmultiplied requirement of the selected recipe, index-aligned with the material tables:
    /// index 0 is pure crystals and index j is material j, zeros included. An empty list ends the
    /// CheckingCrystals loop.
    /// </summary>
    List<int> Crystals = new List<int>();
    /// <summary>
    /// True while Crafting runs, so CheckingCrystals does not re-enable the craft button in the
    /// middle of a craft.
    /// </summary>
    bool CurrentlyCrafting;
    public Text MultiCraftNumberTxt;
    /// <summary>
    /// Parsed from MultiCraftNumberTxt before each use; int.TryParse sets it to 0 when the text is
    /// not a number.
    /// </summary>
    int MultiCraftNumber = 1;
	// Use this for initialization
	void Start () {
        Loots = CharacterData.Data.gameObject.GetComponent<Loot>();
        CarftMan = this;
	}
    void OnEnable()
    {
        // Crafter level rises by one per 15 crafts, starts at 1 and is capped at 40. For example,
        // 44 crafts give 44 / 15 + 1 = 3, and 600 crafts give 41, which is clamped to 40.
        int PlayerNumOfCraft = GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")];
        int CraftLevel = (PlayerNumOfCraft / 15) + 1;
        if (CraftLevel > 40)
        {
            CraftLevel = 40;
        }
        CrafterLvl.text = CraftLevel.ToString();
        // The button stays off until a recipe is selected and its requirements are checked.
        CraftButton.interactable = false;
        CraftButton.enabled = false;
        for (int j = 0; j < CharacterData.Data.RecipesButtons.Count; j++)
        {
            CharacterData.Data.RecipesButtons[j].SendMessage("CheckIt", CharacterData.Data.RecipesButtons[j].GetComponent<CraftButton>().Crystals, SendMessageOptions.DontRequireReceiver);
        }

        // Clearing the selection and every slot (alpha 0 hides the empty sprite) makes a reopened
        // panel start blank. The CraftThis pass below then lets a recipe whose toggle is still on
        // fill it again.
        CraftName = string.Empty;
        Crystals = new List<int>();
        SelectedCraft = null;
        for (int j = 0; j < CrystalIcons.Length; j++)
        {
            CrystalIcons[j].sprite = EmptyIcon;
            CrystalIcons[j].color = new Color(1, 1, 1, 0);
            CrystalsTexts[j].text = string.Empty;
        }
        for (int j = 0; j < AllCrafts.Count; j++)
        {
            AllCrafts[j].gameObject.GetComponent<Toggle>().interactable = true;
        }
        for (int j = 0; j < CharacterData.Data.RecipesButtons.Count; j++)
        {
            if (CharacterData.Data.RecipesButtons[j].activeSelf && CharacterData.Data.RecipesButtons[j].GetComponent<Toggle>().isOn)
            {
                CharacterData.Data.RecipesButtons[j].SendMessage("CraftThis", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    void OnDisable()
    {
        // Stopping by name works because the loop is always started with the string overload.
        StopCoroutine("CheckingCrystals");
        SelectedItemCraft.enabled = false;
    }
    /// <summary>
    /// Materials needs at least one entry, and its non-zero entries after the first must fit in the
    /// remaining icon slots. Example with Materials {20, 0, 5} and a count of 2: slot 0 shows 40
    /// pure crystals, index 1 is not displayed, slot 1 shows material 2 as 10, and later slots are
    /// cleared.
    /// </summary>
    public void ShowCraftCrystals(List<int> Materials, string name,string Lvl,GameObject Button, bool Show)
    {
        SelectedItemCraft.enabled = true;
        RequiredLvl.text = Lvl;
        CraftButton.interactable = Show;
        CraftButton.enabled = Show;
        int k = 0;
        SelectedCraft = Button;
        Crystals = new List<int>();
        CraftName = name;
        int.TryParse(MultiCraftNumberTxt.text, out MultiCraftNumber);
        CrystalIcons[k].sprite = CharacterData.Data.MaterialIcons[0];
        CrystalIcons[k].color = new Color(1, 1, 1, 1);
        CrystalsTexts[k].text = (Materials[0] * MultiCraftNumber).ToString();
        Crystals.Add(Materials[0]);
        // Red marks a requirement the player cannot cover at the current multiplier.
        if (CharacterData.Data.chara.Crystals < Materials[0]* MultiCraftNumber)
        {
            CrystalsTexts[k].color = Color.red;
        }
        else
        {
            CrystalsTexts[k].color = Color.white;
        }
            k++;
        for (int j = 1; j < Materials.Count; j++)
        {
            if (Materials[j] != 0)
            {
                CrystalIcons[k].sprite = CharacterData.Data.MaterialIcons[j];
                CrystalIcons[k].color = new Color(1, 1, 1, 1);
                CrystalsTexts[k].text = (Materials[j] * MultiCraftNumber).ToString();
                if (CharacterData.Data.MaterialAmmount[j] < Materials[j] * MultiCraftNumber)
                {
                    CrystalsTexts[k].color = Color.red;
                }
                else
                {
                    CrystalsTexts[k].color = Color.white;
                }
                k++;
            }
            // Zero entries are still stored, so Crystals keeps the same indices as MaterialAmmount
            // and MaterialIcons.
            Crystals.Add(Materials[j]);
        }
        for (int j = k; j < CrystalIcons.Length; j++)
        {
            CrystalIcons[j].sprite = EmptyIcon;
            CrystalIcons[j].color = new Color(1, 1, 1, 0);
            CrystalsTexts[j].text = string.Empty;
        }
        // Restarting ensures only one check loop runs, and it runs for the newly selected recipe.
        StopCoroutine("CheckingCrystals");
        StartCoroutine("CheckingCrystals");
    }
    /// <summary>
    /// Runs until Crystals is empty or the panel is disabled. This keeps the counts, colours and
    /// button in step with inventory changes and multiplier edits while the panel is open.
    /// </summary>
    IEnumerator CheckingCrystals()
    {
        while (Crystals.Count > 0)
        {
            int.TryParse(MultiCraftNumberTxt.text, out MultiCraftNumber);
            bool EnableCraft = true;
            if (CharacterData.Data.chara.Crystals < Crystals[0] * MultiCraftNumber)
            {
                EnableCraft = false;
                CrystalsTexts[0].color = Color.red;
            }
            else
            {
                CrystalsTexts[0].color = Color.white;
            }
            int k = 1;
            // Every slot is blanked and refilled on each pass, so a changed recipe or multiplier
            // leaves no stale numbers.
            for (int j = 0; j < CrystalsTexts.Length; j++)
            {
                CrystalsTexts[j].text = string.Empty;
            }
            CrystalsTexts[0].text = (Crystals[0] * MultiCraftNumber).ToString();
            for (int j = 1; j < Crystals.Count; j++)
            {
                // Shows the owned amount for every material index, including materials this recipe
                // does not need.
                MaterialsTexts[j-1].text = CharacterData.Data.MaterialAmmount[j].ToString();
                if (Crystals[j] != 0)
                {
                    CrystalsTexts[k].text = (Crystals[j] * MultiCraftNumber).ToString();
                    if (CharacterData.Data.MaterialAmmount[j] < Crystals[j] * MultiCraftNumber)
                    {
                        CrystalsTexts[k].color = Color.red;
                        EnableCraft = false;
                    }
                    else
                    {
                        CrystalsTexts[k].color = Color.white;
                    }
                    k++;
                }
            }
            PureCrystals.text = CharacterData.Data.chara.Crystals.ToString();
            // Also reruns each active recipe button's own availability check.
            for (int j = 0; j < AllCrafts.Count; j++)
            {
                if (AllCrafts[j] != null && AllCrafts[j].gameObject.activeSelf)
                {
                    AllCrafts[j].SendMessage("CheckIt", AllCrafts[j].GetComponent<CraftButton>().Crystals, SendMessageOptions.DontRequireReceiver);
                }
            }
            yield return new WaitForSeconds(0.5f);
            // The button state is applied after the wait, and is skipped while a craft is in
            // progress.
            if (!CurrentlyCrafting)
            {
                CraftButton.interactable = EnableCraft;
                CraftButton.enabled = EnableCraft;
            }
        }
    }
    /// <summary>
    /// Blocks recipe switching and closing until the bar fills. CraftCount keeps the number of
    /// requests sent, so the stat increase matches them.
    /// </summary>
    IEnumerator Crafting()
    {
        for (int j = 0; j < AllCrafts.Count; j++)
        {
            if (AllCrafts[j] != null)
            {
                AllCrafts[j].gameObject.GetComponent<Toggle>().interactable = false;
            }
        }
        CurrentlyCrafting = true;
        CraftButton.interactable = false;
        CraftButton.enabled = false;
        CloseButton.interactable = false;
        CloseButton.enabled = false;
        float Load = 0;
        float WaitTime = 2;
        int CraftCount = MultiCraftNumber;
        bool EnableCraft = true;
        // Each unit is a separate CraftItem request; the flag is true for every request of a batch
        // larger than one.
        for (int j = 0; j < MultiCraftNumber; j++)
        {
            if (MultiCraftNumber > 1)
            {
                SocketManagerV2.ZENRELORSockets.CraftItem(CraftName, true);
            }
            else
            {
                SocketManagerV2.ZENRELORSockets.CraftItem(CraftName, false);
            }
        }
        // The bar takes two seconds per unit for up to four units and is then capped: 1 unit takes
        // 2 s, 3 units take 6 s, and 5 or more take 8 s.
        if(MultiCraftNumber < 5)
        {
            WaitTime = MultiCraftNumber * 2;
        }
        else
        {
            WaitTime = 8;
        }
        CraftBar.GetComponent<EnergyBar>().valueCurrent = 100;
        do
        {
            Load += 1 * Time.deltaTime;
            // 50 / (WaitTime / 2) equals 100 / WaitTime, so the bar reaches 100 when Load reaches
            // WaitTime. With WaitTime 6 it shows 50 after 3 s.
            CraftBar.GetComponent<EnergyBar>().valueCurrent = (int)(Load * (50 / (WaitTime/2)));
            yield return new WaitForSeconds(1 * Time.deltaTime);
        } while (Load < WaitTime);
        CraftBar.transform.FindChild("Text").GetComponent<Text>().text = "100%";
        for (int j = 0; j < AllCrafts.Count; j++)
        {
            if (AllCrafts[j] != null)
            {
                AllCrafts[j].gameObject.GetComponent<Toggle>().interactable = true;
            }
        }
        yield return new WaitForSeconds(0.25f);
        GameStats.AllTheStats.IncreaseStat("NumOfCrafts", CraftCount);
        MyCraft.gameObject.SetActive(true);
        PureCrystals.text = CharacterData.Data.chara.Crystals.ToString();
        if (CharacterData.Data.chara.Crystals < Crystals[0] * MultiCraftNumber)
        {
            EnableCraft = false;
        }
        SelectedCraft.SendMessage("CheckIt", SelectedCraft.GetComponent<CraftButton>().Crystals);
        CraftBar.GetComponent<EnergyBar>().valueCurrent = 0;
        CraftBar.transform.FindChild("Text").GetComponent<Text>().text = "0%";
        for (int j = 2; j < Crystals.Count; j++)
        {
            if (Crystals[j] != 0)
            {
                if (CharacterData.Data.MaterialAmmount[j-1] < Crystals[j] * MultiCraftNumber)
                {
                    EnableCraft = false;
                }
            }
        }
        CraftButton.interactable = EnableCraft;
        CraftButton.enabled = EnableCraft;
        CloseButton.interactable = true;
        CloseButton.enabled = true;
        CurrentlyCrafting = false;
        SelectedItemCraft.enabled = false;
        // Deactivating the panel runs OnDisable, which stops CheckingCrystals and hides the
        // selection image.
        this.gameObject.SetActive(false);
    }
    public void IncreaseMultiNumber()
    {
        int.TryParse(MultiCraftNumberTxt.text, out MultiCraftNumber);
        // The count is capped at 10. Unparseable text reads as 0, so it is replaced by 1.
        if (MultiCraftNumber < 10)
        {
            MultiCraftNumberTxt.text = (MultiCraftNumber + 1).ToString();
        }
    }
    public void DereaseMultiNumber()
    {
        int.TryParse(MultiCraftNumberTxt.text, out MultiCraftNumber);
        // The count never drops below 1. Unparseable text reads as 0 and is left unchanged.
        if(MultiCraftNumber > 1)
        {
            MultiCraftNumberTxt.text = (MultiCraftNumber - 1).ToString();
        }
    }
    private void CraftSelected()
    {
        // Does nothing until ShowCraftCrystals has stored a recipe name.
        if (CraftName == string.Empty)
        {
            return;
        }
        int.TryParse(MultiCraftNumberTxt.text, out MultiCraftNumber);
        SocketManagerV2.ZENRELORSockets.SendMessage("ReadCrafts");
        StartCoroutine("Crafting");
    }
}
