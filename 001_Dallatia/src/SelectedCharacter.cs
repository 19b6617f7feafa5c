/*
 * Cycles through a slot's character models, hiding the current one before showing the next or
 * previous. EnabledId stays -1 until the first step, and Begin sets it back to -1.
 */
using UnityEngine;

public class SelectedCharacter : Photon.MonoBehaviour
{
    public GameObject[] Characters;
    private int EnabledId = -1;

    void Start()
    {
    }
    public int RetPlayerId()
    {
        return EnabledId;
    }

    void Begin()
    {
        EnabledId = -1;
    }

    void NextCharacter()
    {
        if (EnabledId >= 0)
            Characters[EnabledId].SetActive(false);
        EnabledId++;
        // Both directions wrap around. With three models, a first PreviousCharacter goes from -1
        // to 2, and NextCharacter from 2 goes to 0.
        if (EnabledId > Characters.Length - 1)
            EnabledId = 0;
        Characters[EnabledId].SetActive(true);


    }

    void PreviousCharacter()
    {
        if (EnabledId >= 0)
            Characters[EnabledId].SetActive(false);
        EnabledId--;
        if (EnabledId < 0)
            EnabledId = Characters.Length - 1;
        Characters[EnabledId].SetActive(true);

    }
}
