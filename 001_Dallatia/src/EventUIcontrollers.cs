/*
 * Shows or hides event UI panels by ID: 0 maps to BridgeMiner, 1 maps to FreeMiners, and any other
 * ID does nothing. RandomMainEvent opens FreeMiners only when its roll is 0.
 */
using UnityEngine;
public class EventUIcontrollers : MonoBehaviour
{
    public GameObject FreeMiners;

    public GameObject BridgeMiner;

    public int MainEvents;



    public void UIEnable(int ID)
    {
        if (ID == 0)
        {
            BridgeMiner.SetActive(true);
        }
        if (ID == 1)
        {
            FreeMiners.SetActive(true);
        }

    }

    public void UIDisable(int ID)
    {
        if (ID == 0)
        {
            BridgeMiner.SetActive(false);
        }
        if (ID == 1)
        {
            FreeMiners.SetActive(false);
        }
    }

    private void OnEnable()
    {
        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    private void RandomMainEvent()
    {

        // Example: MainEvents 3 rolls 0, 1 or 2, so FreeMiners opens one time in three; with
        // MainEvents 1 it always opens.
        int num = Random.Range(0, MainEvents);
        if (num == 0)
        {
            FreeMiners.SetActive(true);
        }
    }
    private void Awake()
    {
    }
}
