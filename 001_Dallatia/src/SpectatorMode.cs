/*
 * Keeps a spectator following one player: once a second it refreshes the list of objects tagged
 * Player and, when there is no current player, picks the first and sends AssignTarget to this
 * GameObject. NextPlayer and PreviousPlayer cycle through that list with wraparound.
 */
using UnityEngine;

public class SpectatorMode : MonoBehaviour {

    GameObject[] Players;
    GameObject CurPlayer;
	// Use this for initialization
	void Start () 
    {
        InvokeRepeating("CheckThePlayers", 0, 1);
	}
	
    private void CheckThePlayers()
    {
        Players = GameObject.FindGameObjectsWithTag("Player");
        
        if (CurPlayer == null && Players.Length > 0)
        {
            CurPlayer = Players[0];
            gameObject.SendMessage("AssignTarget", CurPlayer);
        }
    }

    public void NextPlayer()
    {
        if (CurPlayer == null)
        {
            return;
        }
        // With three players, index 2 becomes 3 and wraps to 0; if CurPlayer is absent from the
        // list, IndexOf gives -1 and the first player is chosen.
        int index = System.Array.IndexOf(Players, CurPlayer); index++;
        if (index > Players.Length - 1)
        {
            index = 0;
        }
        if (index < Players.Length)
        {
            CurPlayer = Players[index];
            gameObject.SendMessage("AssignTarget", CurPlayer);
        }
    }

    public void PreviousPlayer()
    {
        if (CurPlayer == null)
        {
            return;
        }
        int index = System.Array.IndexOf(Players, CurPlayer); index--;
        if (index < 0)
        {
            index = Players.Length - 1;
        }
        if (index < Players.Length)
        {
            CurPlayer = Players[index];
            gameObject.SendMessage("AssignTarget", CurPlayer);
        }
    }

}
