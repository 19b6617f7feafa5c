/*
 * Debug keys for the SteamLeaderboard component on the same object: releasing B calls
 * FindLeaderboards(0), and releasing V uploads amount to the leaderboard named nameleader.
 */
using UnityEngine;
using Steamworks;

public class SteamLeaderSendTest : MonoBehaviour {

    public string nameleader;
    public int amount;
    void call()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.B))
        {
            GetComponent<SteamLeaderboard>().FindLeaderboards(0);
            Debug.Log("Send");
        }
        if (Input.GetKeyUp(KeyCode.V))
        {
            GetComponent<SteamLeaderboard>().UploadScore(nameleader,amount);
            Debug.Log("Send2");
        }
	}
}
