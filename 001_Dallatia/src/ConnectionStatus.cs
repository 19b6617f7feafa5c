/*
 * Keeps one object alive across scenes that reacts to Photon network callbacks. It shows
 * connection failures on the loading screen and, after a disconnect, polls a web address until it
 * answers. On the first answer it reloads the login level and re-runs the socket objects' startup.
 * CheckingInternet and SecondChecking work as a pair: each poll starts a 4-second watchdog, and if
 * the request outlasts it, the watchdog restarts the poll loop and counts a try. InternetActive
 * stays false from the disconnect until the first successful poll.
 */
using UnityEngine;
using System.Collections;

public class ConnectionStatus : MonoBehaviour
{
    private WWW InternetChecker;
    public static string ProbeUrl = "google.com";    //  The address polled to see whether the internet is reachable
    private bool InternetActive = true;
    private int tries;

    void Awake()
    {
        // The poll loop loads level 1 itself, so this object has to survive that scene change to
        // finish the reconnect.
        DontDestroyOnLoad(this.gameObject);
    }

    void OnDisconnectedFromPhoton()
    {
        // Marked offline first, so HasInternetConnection reports false for the whole time polling
        // runs.
        InternetActive = false;
        if(PhotonNetwork.room != null)
            PhotonNetwork.LeaveRoom();

        Loading.LoadingScreen.PutCertainText("No internet connection. Check it to get back in the game", Color.red);
        if(Loading.LoadingScreen.RestartPanel)
            Loading.LoadingScreen.RestartPanel.SetActive(false);

        // Started by name so that the string-based StopCoroutine calls in both coroutines can stop
        // it.
        StartCoroutine("CheckingInternet");
    }

    void OnFailedToConnectToPhoton(DisconnectCause cause) {
        Debug.LogWarning("Failed to connect to Photon because " + cause.ToString());
        // Only the listed causes change the loading-screen text; any other cause is just logged.
        if (cause == DisconnectCause.TimeoutDisconnect)
        {
            Loading.LoadingScreen.PutCertainText("Couldn't connect because client time out", Color.red);
        }
        else if (cause == DisconnectCause.DisconnectByServer)
        {
            Loading.LoadingScreen.PutCertainText("Couldn't connect because server time out", Color.red);
        }
        else if (cause == DisconnectCause.DisconnectByServerLogic)
        {
            Loading.LoadingScreen.PutCertainText("Couldn't connect because server logic", Color.red);
        }
        else if (cause == DisconnectCause.DisconnectByServerUserLimit)
        {
            Loading.LoadingScreen.PutCertainText("Couldn't connect because server user limit reached", Color.red);
        }
        else if (cause == DisconnectCause.TimeoutDisconnect)
        {
            Loading.LoadingScreen.PutCertainText("Couldn't connect because of timeout", Color.red);
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
    }

    void OnLeftRoom() {
        if (Application.isEditor)
            Debug.LogWarning("You Left room");
    }

    /// <summary>
    /// Each element of codeAndMsg is logged as its own error line.
    /// </summary>
    void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
        for (int i = 0; i < codeAndMsg.Length; ++i)
        {
            Debug.LogError("Didn't create room because " + codeAndMsg[i].ToString());
        }
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
        for (int i = 0; i < codeAndMsg.Length; ++i)
        {
            Debug.LogError("Didn't join room because " + codeAndMsg[i].ToString());
        }
    }

    public bool HasInternetConnection()
    {
        return (InternetActive);
    }

    IEnumerator CheckingInternet()
    {
        while (true)
        {
            InternetChecker = new WWW(ProbeUrl);
            // Watchdog for this request: if the request is still pending after 4 seconds,
            // SecondChecking abandons it and starts the loop over.
            StartCoroutine("SecondChecking");
            yield return InternetChecker;
            // Reached only when the request finished within the 4 seconds, so the watchdog is
            // cancelled before it can restart the loop.
            StopCoroutine("SecondChecking");

            if (InternetChecker.error != null)
            {

            }
            else
            {
                tries = 0;
                // Only the first successful poll after a disconnect reconnects; while
                // InternetActive is already true, a success just resets tries.
                if (InternetActive == false)
                {
                    InternetActive = true;

                    Loading.LoadingScreen.PutCertainText("Internet Connection Found", Color.green);
                    // The login level holds the game while the restarted data object logs in again on
                    // the link, set up afresh and connected before SocketManagerV2 registers on it; the
                    // login's answers refill the player's data and then load the lobby.
                    Application.LoadLevel(1);
                    // Waits one frame so the level load has taken place before the socket objects
                    // are messaged.
                    yield return null;
                    // Unity does not call Awake and Start again on an object that already exists,
                    // so they are invoked by name through SendMessage.
                    SocketManagerV2.ZENRELORSockets.transform.GetChild(0).gameObject.SendMessage("Awake");
                    SocketManagerV2.ZENRELORSockets.transform.GetChild(0).gameObject.SendMessage("Start");
                    SocketManagerV2.ZENRELORSockets.gameObject.SendMessage("Start");
                    yield return new WaitForSeconds(0.5f);

                    if(Loading.LoadingScreen != null)
                        Loading.LoadingScreen.StopLoading();

                    // Ends polling once the reconnect is done.
                    StopCoroutine("CheckingInternet");
                    
                }
            }
            // A failed poll changes nothing and is retried after this 5-second gap.
            yield return new WaitForSeconds(5f);
        }
    }

    IEnumerator SecondChecking()
    {
        yield return new WaitForSeconds(4f);
        tries++;
        // Example: a request sent at 0 s with no reply by 4 s raises tries to 1, and a fresh
        // request starts at once.
        StopCoroutine("CheckingInternet");
        StartCoroutine("CheckingInternet");
    }
}
