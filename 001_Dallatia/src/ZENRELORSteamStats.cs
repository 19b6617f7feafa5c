/*
 * Keeps Steam user stats and GameStats.AllTheStats in step through a static instance. Start waits
 * for the socket manager and, on Steam, for SteamManager, then after one more second registers the
 * two stat callbacks, requests the current stats and stores them 3 seconds later. Receiving stats
 * copies every named int and float stat into GameStats and checks achievements; a successful store
 * copies them again, a validation failure replays the received handler, and other failures retry
 * the store once. UpdateStat sets and stores a single stat immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Steamworks;

public class ZENRELORSteamStats : MonoBehaviour
{

    private SteamAPICall_t StatsRecieved;
    /// <summary>
    /// Allows a single immediate retry after a store failure; it is cleared only when a store
    /// succeeds.
    /// </summary>
    private bool storeRetried;
    static public ZENRELORSteamStats SteamStats;

    void Awake()
    {
        SteamStats = this;
    }

   
    /// <summary>
    /// Created in Start only when the platform is Steam; until then no stat callbacks arrive here.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;


    // Use this for initialization
    IEnumerator Start()
    {
        while (!SocketManagerV2.ZENRELORSockets)
        {
            yield return new WaitForSeconds(0.01f);
        }

        if (SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam)
        {
            while (!SteamManager.Initialized)
                yield return null;

            yield return new WaitForSeconds(1f);
            m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            bool StartRequest = SteamUserStats.RequestCurrentStats();
            yield return new WaitForSeconds(3f);
            // Runs 3 seconds after the request whether or not the stats have arrived by then.
            SteamUserStats.StoreStats();
        }
        yield return null;
    }




    /// <summary>
    /// Does nothing off Steam or before Steam is initialized; each call stores at once, so every
    /// update sends a separate store.
    /// </summary>
    public void UpdateStat(string StatName, int newStaValue)
    {
        if (SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam)
        {
            if (!SteamManager.Initialized) { return; }
            SteamUserStats.SetStat(StatName, newStaValue);
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Float overload with the same platform and initialization checks and the same immediate
    /// store.
    /// </summary>
    public void UpdateStat(string StatName, float newStaValue)
    {
        if (SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam)
        {
            if (!SteamManager.Initialized) { return; }
            SteamUserStats.SetStat(StatName, newStaValue);
            SteamUserStats.StoreStats();
        }
    }


    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {

        if (SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam)
            if (!SteamManager.Initialized) { return; }
        // Results for any other game ID are ignored.
        if ((ulong)pCallback.m_nGameID == 386650)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                storeRetried = false;
                int tmpInt = 0;
                for (int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
                {
                    if (SteamUserStats.GetStat(GameStats.AllTheStats.StatsCodeNames[i], out tmpInt))
                    {
                        GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], tmpInt);
                    }
                }
                float tmpFloat = 0;
                for (int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
                {
                    if (SteamUserStats.GetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], out tmpFloat))
                    {
                        GameStats.AllTheStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], tmpFloat);
                    }
                }

            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // Builds a received result with an OK status and the same game ID and passes it to
                // OnUserStatsReceived, which reloads the local copies from Steam's values and runs
                // the achievement check.
                Debug.Log("StoreStats - some failed to validate");
                UserStatsReceived_t userStatsReceive;
                userStatsReceive = new UserStatsReceived_t();
                userStatsReceive.m_eResult = EResult.k_EResultOK;
                userStatsReceive.m_nGameID = 386650;
                OnUserStatsReceived(userStatsReceive);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
                // Any other failure retries the store right away, once until a store succeeds.
                if (!storeRetried)
                {
                    storeRetried = true;
                    SteamUserStats.StoreStats();
                }
            }
        }
    }


    /// <summary>
    /// Zeroes every named int and float stat both in Steam and locally, then issues one store;
    /// unlike UpdateStat, it checks neither the platform nor Steam's initialization.
    /// </summary>
    public void ResetStats()
    {
        for (int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
        {
                SteamUserStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], 0);
            GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], 0);
        }
        for (int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
        {
               SteamUserStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], 0f);
            GameStats.AllTheStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], 0f);
        }
        SteamUserStats.StoreStats();
    }



    /// <summary>
    /// A stat for which GetStat returns false keeps its previous local value; achievements are
    /// checked only after both loops have run.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if ((ulong)pCallback.m_nGameID == 386650)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                int tmpInt = 0;
                for (int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
                {
                    if (SteamUserStats.GetStat(GameStats.AllTheStats.StatsCodeNames[i], out tmpInt))
                    {
                        GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], tmpInt);
                    }
                }

                float tmpFloat = 0;
                for (int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
                {
                    if (SteamUserStats.GetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], out tmpFloat))
                    {
                        GameStats.AllTheStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], tmpFloat);
                    }
                }
                   

                GameStats.AllTheStats.CheckSteamAchievements();

            }
        }
    }


    private void OnUnloadScore(UserStatsUnloaded_t pCallback, bool bIOFailure)
    {
        Debug.LogWarning(pCallback.m_steamIDUser.ToString());
    }
}
