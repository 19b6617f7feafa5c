/*
 * Runs a minutes:seconds countdown on the master client and mirrors the text to other players by
 * RPC. After 00:00 it calls EndIt on every client; EndIt asks PointSystem to finish the round for
 * game types "2" and "4" and hides the player UI. If the master changes, the new master parses the
 * last text shown and counts on from there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class Countdown : Photon.MonoBehaviour {

    public Text CountdownText;
    public int minutes;
    public int seconds;
    public int maxMin;
    public int maxSec;

    [PunRPC]
    void SendCountDown(string Text)
    {
        // Empty text or "00:00" hides the label on receiving clients.
        if (Text != string.Empty && Text != "00:00")
            CountdownText.gameObject.SetActive(true);
        else
            CountdownText.gameObject.SetActive(false);
        
        CountdownText.text = Text;
    }

    public void StartCoundtown(int mins, int secs)
    {
        // Only the master counts; other clients receive the text through SendCountDown.
        if (!PhotonNetwork.isMasterClient)
            return;

        minutes = mins;
        seconds = secs;
        StopCoroutine("StartCounting");
        StartCoroutine("StartCounting");
    }

    void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (newMasterClient.isLocal)
        {
            char[] delimiter = { ':' };
            // Example: "03:07" splits into "03" and "07", which restart the count at 3 minutes 7
            // seconds. Empty text gives one part and is skipped.
            string[] split = CountdownText.text.Split(delimiter);

            if(split.Length > 1)
                StartCoundtown(int.Parse(split[0]), int.Parse(split[1]));
        }
    }

    public void StopCoundtown()
    {
        StopCoroutine("StartCounting");
    }

    IEnumerator StartCounting()
    {
        yield return new WaitForSeconds(1);

        CountdownText.gameObject.SetActive(true);

        // Pads each part below 10 with a zero: 3 min 7 s shows "03:07", and 12 min 5 s shows
        // "12:05".
        if (minutes > 9 && seconds > 9)
            CountdownText.text = minutes + ":" + seconds;
        else if (minutes < 10 && seconds > 9)
            CountdownText.text = "0" + minutes + ":" + seconds;
        else if (minutes > 9 && seconds < 10)
            CountdownText.text = minutes + ":0" + seconds;
        else if (minutes < 10 && seconds < 10)
            CountdownText.text = "0" + minutes + ":0" + seconds;

        // The first value goes straight through photonView.RPC; later ticks are queued through
        // RPCManager by this object's name.
        photonView.RPC("SendCountDown", PhotonTargets.Others, CountdownText.text);

        while (true)
        {
            yield return new WaitForSeconds(1);
            // Example: at 1:00, seconds goes to -1, so minutes becomes 0 and seconds 59, giving
            // "00:59". At 0:00 both go negative and the loop ends, so "00:00" stays up for a full
            // second first.
            seconds -= 1;
            if (seconds < 0)
            {
                minutes -= 1;
                if (minutes >= 0)
                    seconds = 59;
                else
                    break;
            }

            if (minutes > 9 && seconds > 9)
                CountdownText.text = minutes + ":" + seconds;
            else if (minutes < 10 && seconds > 9)
                CountdownText.text = "0" + minutes + ":" + seconds;
            else if (minutes > 9 && seconds < 10)
                CountdownText.text = minutes + ":0"+ seconds;
            else if (minutes < 10 && seconds < 10)
                CountdownText.text = "0" + minutes + ":0" + seconds;

            RPCManager.RPCS.AddRPC(gameObject.name, PhotonTargets.Others, "SendCountDown", CountdownText.text);


        }

        CountdownText.text = string.Empty;
        // The empty string hides the label on the other clients.
        photonView.RPC("SendCountDown", PhotonTargets.Others, CountdownText.text);
        // All includes the master, so EndIt also runs locally.
        photonView.RPC("EndIt", PhotonTargets.All);
    }

    [PunRPC]
    void EndIt()
    {
        if (Application.isEditor)
            Debug.LogWarning("End it");

        // GameType is compared as a string. DontRequireReceiver avoids an error when no
        // FinishItByTime method exists.
        if (PointSystem.Points && PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
        {
            PointSystem.Points.SendMessage("FinishItByTime", SendMessageOptions.DontRequireReceiver);
        }
        
        if (PointSystem.Points && PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "4")
        {
            PointSystem.Points.SendMessage("FinishItByTime", SendMessageOptions.DontRequireReceiver);
        }

        if (GameObject.Find("PlayerUI"))
            GameObject.Find("PlayerUI").SetActive(false);
    }
}
