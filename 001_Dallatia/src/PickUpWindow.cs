/*
 * Queues picked-up items and shows them one at a time as a timed popup. AddItem or AddItemShow
 * append to three parallel lists, and LateUpdate starts DisableWin whenever nothing is showing.
 * DisableWin builds the popup, waits about 7.1 seconds, destroys it and pops the head of every
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PickUpWindow : MonoBehaviour
{
    /// <summary>
    /// Empty means idle. LateUpdate uses it as the busy flag, and DisableWin clears it when the
    /// popup is gone.
    /// </summary>
    private string CurName = string.Empty;
    private int CurRarity;
    private string CurIcon;

    //  Audio
    public AudioClip PickUpAudio;

    //  Net
    public GameObject ParentPickUp;
    public GameObject PickUpPrefab;
    private GameObject SpawnedPickUp;

    //  Added to
    private List<string> PickUpItemName = new List<string>();
    private List<int> PickUpItemRarity = new List<int>();
    private List<string> PickUpItemIcon = new List<string>();

    public void AddItem(string Name, int RarityId, string Icon)
    {
        PickUpItemName.Add(Name);
        PickUpItemRarity.Add(RarityId);
        PickUpItemIcon.Add(Icon);
    }

    /// <summary>
    /// Has the same effect as AddItem.
    /// </summary>
    public void AddItemShow(string Name, int RarityId, string Icon)
    {
        PickUpItemName.Add(Name);
        PickUpItemRarity.Add(RarityId);
        PickUpItemIcon.Add(Icon);
    }

    IEnumerator DisableWin()
    {
        //  Play Audio
        if (PickUpAudio)
        {
            AudioSource.PlayClipAtPoint(PickUpAudio, transform.position);
        }

        //  Get Pick Up
        GameObject clonePickUp;
        clonePickUp = Instantiate(PickUpPrefab);

        if (!ParentPickUp)
        {
            ParentPickUp = GameObject.Find("Canvas");
        }
        // Passing false for worldPositionStays makes the clone keep its prefab layout inside the
        // canvas.
        clonePickUp.transform.SetParent(ParentPickUp.transform, false);

        //  Assign Colour
        clonePickUp.transform.FindChild("Text").GetComponent<Text>().text = CurName;
        Color Rar = Color.white;
        string RarityString = string.Empty;

        // Rarity 2 shows green, 3 blue and 4 yellow. Any other value stays white.
        if (CurRarity == 2)
        {
            Rar = Color.green;
            RarityString = "REAR";
        }
        else if (CurRarity == 3)
        {
            Rar = Color.blue;
            RarityString = "UNIQUE";
        }
        else if (CurRarity == 4)
        {
            Rar = Color.yellow;
            RarityString = "LEGENDARY";
        }
        else
        {
            RarityString = "COMMON";
        }
        clonePickUp.transform.FindChild("Text").GetComponent<Text>().color = Rar;

        // The prefab must contain the path React (1)/React_Button/Image/ImageIcon for this lookup
        // to reach its Image.
        clonePickUp.transform.FindChild("React (1)").FindChild("React_Button").FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = CharacterData.Data.RetIcon(CurIcon);

        SpawnedPickUp = clonePickUp;
        yield return new WaitForSeconds(7);
        yield return new WaitForSeconds(0.1f);
        Destroy(SpawnedPickUp);
        SpawnedPickUp = null;

        // Popping only after the wait keeps index 0 equal to the shown item for the whole display.
        PickUpItemName.RemoveAt(0);
        PickUpItemRarity.RemoveAt(0);
        PickUpItemIcon.RemoveAt(0);

        CurName = string.Empty;
    }

    void LateUpdate()
    {
        if (CurName == string.Empty)
        {
            if (PickUpItemName.Count > 0)
            {
                CurName = PickUpItemName[0];
                CurRarity = PickUpItemRarity[0];
                CurIcon = PickUpItemIcon[0];
                // CurName is set before the coroutine starts, so later frames see a busy window
                // and start nothing more until DisableWin clears it.
                StartCoroutine("DisableWin");
            }
        }
    }
}
