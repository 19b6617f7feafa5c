/*
 * One recipe entry in the crafting list. CheckIt takes the cost list, in which index 0 is the
 * crystal cost and each later index is the amount of the material at that index. It removes the
 * button for an empty list, locks it when the craft level is below CraftLevel, and turns the label
 * red when crystals or materials fall short. CraftThis repeats these checks and passes the cost,
 * name, level, this button and the result to CraftManager.ShowCraftCrystals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CraftButton : MonoBehaviour
{
    public string CraftName;
    public string CraftLevel = "1";
    public string CraftBaseId;
    public List<int> Crystals = new List<int>();
    private Loot Loots;
    public CharacterData PlayerData;
    public CraftManager Manager;
    public Image Icon;
    public Image IconType;
    public Text RquiredLevel;
    private bool ItIsOk = true;

    void Start()
    {
        Loots = PlayerData.gameObject.GetComponent<Loot>();
    }

    void CheckIt(List<int> CrystalsMaterials)
    {
        Crystals = CrystalsMaterials;
        if (Crystals.Count == 0)
        {
            Destroy(gameObject);
            return;
        }

        ItIsOk = true;
        transform.FindChild("Text").GetComponent<Text>().color = Color.white;

        // Craft level is NumOfCrafts / 15 + 1, capped at 40. Example: 44 crafts gives 2 + 1 = 3,
        // and 600 crafts gives 41, capped to 40.
        int playerLV = (GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] / 15) + 1;
        if (playerLV > 40)
            playerLV = 40;


        // A locked recipe returns before the cost checks, so its label stays white.
        if (playerLV < int.Parse(CraftLevel))
        {
            ItIsOk = false;
            transform.FindChild("Locked").gameObject.SetActive(true);
            return;
        }
        else
        {
            transform.FindChild("Locked").gameObject.SetActive(false);
        }

        if (PlayerData.chara.Crystals < Crystals[0])
            ItIsOk = false;

        // Starts at 1 because index 0 is the crystal cost; zero costs are skipped. Crystals needs
        // at least as many entries as MaterialAmmount.
        for(int i = 1; i < PlayerData.MaterialAmmount.Count;i++)
        {
            if (Crystals[i] != 0 && PlayerData.MaterialAmmount[i] < Crystals[i])
            {
                ItIsOk = false;
                break;
            }
        }

        if (!ItIsOk)
        {
            transform.FindChild("Text").GetComponent<Text>().color = Color.red;
        }
        else
        {
            transform.FindChild("Text").GetComponent<Text>().color = Color.white;
        }
    }

    public void CraftThis()
    {
        bool itOk = true;

        int playerLV = (GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] / 15) + 1;
        if (playerLV > 40)
            playerLV = 40;

        // A level shortfall makes itOk false here without turning the label red.
        if (playerLV < int.Parse(CraftLevel))
            itOk = false;

        if (PlayerData.chara.Crystals < Crystals[0])
        {
            itOk = false;
            transform.FindChild("Text").GetComponent<Text>().color = Color.red;
        }

        for (int i = 1; i < PlayerData.MaterialAmmount.Count; i++)
        {
            if (Crystals[i] != 0 && PlayerData.MaterialAmmount[i] < Crystals[i])
            {
                itOk = false;
                transform.FindChild("Text").GetComponent<Text>().color = Color.red;
                break;
            }
        }

        // The preview shows this recipe's icon even when the checks failed.
        Manager.SelectedItemCraft.sprite = Icon.sprite;
        Manager.SelectedItemCraft.enabled = true;

        Manager.ShowCraftCrystals(Crystals, CraftName, CraftLevel, gameObject,itOk);
    }
}
