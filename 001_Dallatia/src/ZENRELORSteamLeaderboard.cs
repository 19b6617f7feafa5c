/*
 * Links the player's season and all-time Steam leaderboards to the character data and the game UI
 * through a static instance. Start waits for SocketManagerV2 and, on Steam, for SteamManager
 * before creating the three call results, so the public methods must not run before that. The two
 * check methods look a board up by name and reschedule themselves every 5 seconds; the find
 * callback keeps the board handle and uploads the character's points. The download callback fills
 * name, rank and points lists, re-uploads the player's score when it differs and stops the
 * polling, and SpawnLeaderTable turns those lists into UI rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class ZENRELORSteamLeaderboard : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach through this
    /// field.
    /// </summary>
    public static ZENRELORSteamLeaderboard SteamLeaderboards;

    // Leaderboard object references
    public SteamLeaderboard_t PlayerLeaderboardSeason;
    /// <summary>
    /// Both handles keep their default value until OnFindLeaderboard stores the handle returned by
    /// a find request, so uploads issued earlier carry that default handle.
    /// </summary>
    public SteamLeaderboard_t PlayerLeaderboardGlobal;
    /// <summary>
    /// Callbacks compare GetLeaderboardName against these two names to tell which board a result
    /// belongs to, because both boards share the same call results.
    /// </summary>
    public string GlobalLeaderboardName = "Seasons";
    public string SeasonLeaderboardName = "CurrentSeason";

    /// <summary>
    /// Parallel lists where one index is one entry; LeaderIDSeasson holds the entry's global rank,
    /// and points are kept as strings that are parsed with int.Parse when sorting.
    /// </summary>
    public List<string> LeaderNameSeasson = new List<string>();
    public List<string> LeaderPointsSeasson = new List<string>();
    public List<string> LeaderIDSeasson = new List<string>();

    public List<string> LeaderNameGlobal = new List<string>();
    public List<string> LeaderPointsGlobal = new List<string>();
    public List<string> LeaderIDGlobal = new List<string>();

    /// <summary>
    /// Parallel guild lists, kept in descending order of points by AddGuild, so a guild's rank is
    /// its index plus one.
    /// </summary>
    public List<string> GuildNameSeasson = new List<string>();
    public List<string> GuildPointsSeasson = new List<string>();

    /// <summary>
    /// Rows spawned by SpawnLeaderTable; the next call destroys them before spawning new ones.
    /// </summary>
    public List<GameObject> SpawnedSeassonleaderboard = new List<GameObject>();
    public List<GameObject> SpawnedGloballeaderboard = new List<GameObject>();
    public List<GameObject> SpawnedGuildleaderboard = new List<GameObject>();


    private CallResult<LeaderboardFindResult_t> m_callResultFindLeaderboard;
    private CallResult<LeaderboardScoreUploaded_t> m_callResultUploadScore;
    private CallResult<LeaderboardScoresDownloaded_t> m_callResultEntryScore;

    bool needToReset;

    void Awake()
    {
        SteamLeaderboards = this;
    }

    /// <summary>
    /// Ranks taken from the last downloaded board entry that matched the local player.
    /// </summary>
    private int GlobalRank;
    private int SeasonRank;

    /// <summary>
    /// Runs as a coroutine: polls every 0.01 seconds until the socket manager exists, then every
    /// frame until Steam is initialized; on other platforms the call results stay null, and the
    /// methods that call Set on them throw a NullReferenceException.
    /// </summary>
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

            // cache the found leaderboard since we want to update it
            m_callResultFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create(OnFindLeaderboard);

            // cache the upload score result, so we can display a text message
            m_callResultUploadScore = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);

            m_callResultEntryScore = CallResult<LeaderboardScoresDownloaded_t>.Create(OnDownloadScore);
        }
        yield return null;
    }

    /// <summary>
    /// Requests the season board by name and reschedules itself every 5 seconds, so it keeps
    /// polling until OnDownloadScore cancels the invoke.
    /// </summary>
    public void CheckMainLeaderboard()
    {
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(SeasonLeaderboardName);
        m_callResultFindLeaderboard.Set(hSteamAPICall);
        Invoke("CheckMainLeaderboard", 5);
    }
    /// <summary>
    /// Same as CheckMainLeaderboard for the all-time board, with its own 5-second invoke that
    /// OnDownloadScore cancels.
    /// </summary>
    public void CheckGlobalnLeaderboard()
    {
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(GlobalLeaderboardName);
        m_callResultFindLeaderboard.Set(hSteamAPICall);
        Invoke("CheckGlobalnLeaderboard", 5);
    }

    /// <summary>
    /// Forces the player's season score to 0 through the same upload path as UploadPoints.
    /// </summary>
    public void ResetMainPoints()
    {
        needToReset = true;
        needToReset = false;
        int newscore = 0;
        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(PlayerLeaderboardSeason, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, newscore, null, 0);
        m_callResultUploadScore.Set(hSteamAPICall);

    }

    /// <summary>
    /// ForceUpdate replaces the stored season score even with a lower value, whereas the global
    /// upload below uses KeepBest: with 120 stored, uploading 90 leaves the season board at 90 but
    /// the global board at 120.
    /// </summary>
    public void UploadPoints(int newscore)
    {
        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(PlayerLeaderboardSeason, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, newscore, null, 0);
        m_callResultUploadScore.Set(hSteamAPICall);
    }

    public void UploadPointsGlobal(int newscore)
    {
          SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(PlayerLeaderboardGlobal, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, newscore, null, 0);
        m_callResultUploadScore.Set(hSteamAPICall);
    }

    /// <summary>
    /// Returns without any action on an I/O failure or when m_bLeaderboardFound is 0; otherwise the
    /// two name checks are independent, and a match stores the handle and uploads
    /// Player_Rank_Points for the season board or Player_Rank_PointsTotal for the global board.
    /// </summary>
    void OnFindLeaderboard(LeaderboardFindResult_t pFindLeaderboardResult, bool bIOFailure)
    {
        // see if we encountered an error during the call
        if (bIOFailure)
            return;

        // stop if the leaderboard was not found
        if (pFindLeaderboardResult.m_bLeaderboardFound == 0)
            return;

        if (SteamUserStats.GetLeaderboardName(pFindLeaderboardResult.m_hSteamLeaderboard) == SeasonLeaderboardName)
        {
            // store the leaderboard handle we want
            PlayerLeaderboardSeason = pFindLeaderboardResult.m_hSteamLeaderboard;
            SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(PlayerLeaderboardSeason, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, CharacterData.Data.chara.Player_Rank_Points, null, 0);
            m_callResultUploadScore.Set(hSteamAPICall);

        }

        if (SteamUserStats.GetLeaderboardName(pFindLeaderboardResult.m_hSteamLeaderboard) == GlobalLeaderboardName)
        {
            // store the leaderboard handle we want
            PlayerLeaderboardGlobal = pFindLeaderboardResult.m_hSteamLeaderboard;
            SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(PlayerLeaderboardGlobal, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, CharacterData.Data.chara.Player_Rank_PointsTotal, null, 0);
            m_callResultUploadScore.Set(hSteamAPICall);

        }

    }

    /// <summary>
    /// Bubble sort in descending order of parsed points, swapping name and points together and
    /// repeating passes until a pass makes no swap; for example, ["5","9","7"] takes two swaps in
    /// the first pass to become ["9","7","5"], and the second pass finds nothing to swap and ends
    /// the loop.
    /// </summary>
    void SortSeasonPoints()
    {
        int iterations = 0;
        do
        {
            iterations = 0; // otherwise the loop would never stop
            for (int i = 0; i < LeaderNameSeasson.Count - 1; i++)
                if (int.Parse(LeaderPointsSeasson[i]) < int.Parse(LeaderPointsSeasson[i + 1]))
                {
                    // swap
                    string temp = LeaderNameSeasson[i];
                    string temp2 = LeaderPointsSeasson[i];
                    LeaderNameSeasson[i] = LeaderNameSeasson[i + 1];
                    LeaderPointsSeasson[i] = LeaderPointsSeasson[i + 1];
                    LeaderNameSeasson[i + 1] = temp;
                    LeaderPointsSeasson[i + 1] = temp2;

                    iterations++; // count swap
                }
        } while (iterations != 0); // is it necessary a second iteration
        
        // SeasonRank comes from the last season download, so the player's rank shown here is that
        // value, not the position in this sorted list.
        if (LeaderNameSeasson.Contains(CharacterData.Data.chara.Player_NickName))
        {
            CharacterData.Data.chara.Player_Rank = SeasonRank;
            if (UI_NEW_CONTROLLER.MyUI)
            {
                UI_NEW_CONTROLLER.MyUI.PlayerPoints.text = CharacterData.Data.chara.Player_Rank_Points.ToString();
                UI_NEW_CONTROLLER.MyUI.PlayerRank.text =  CharacterData.Data.chara.Player_Rank.ToString();
            }
        }
    }

    /// <summary>
    /// Ignores an empty name, updates the points of a guild that is already listed, or appends a
    /// new one, then re-sorts in descending order; a non-numeric points string makes int.Parse
    /// throw during the sort.
    /// </summary>
    public void AddGuild(string Name, string Points)
    {
        if (Name == string.Empty)
            return;
        if (!GuildNameSeasson.Contains(Name))
        {
            GuildNameSeasson.Add(Name);
            GuildPointsSeasson.Add(Points);
        }
        else
        {           
            int Index = GuildNameSeasson.IndexOf(Name);
            GuildPointsSeasson[Index] = Points;
        }

        int iterations = 0;
        do
        {
            iterations = 0; // otherwise the loop would never stop
            for (int i = 0; i < GuildNameSeasson.Count - 1; i++)
                if (int.Parse(GuildPointsSeasson[i]) < int.Parse(GuildPointsSeasson[i + 1]))
                {
                    // swap
                    string temp = GuildPointsSeasson[i];
                    string temp2 = GuildNameSeasson[i];
                    GuildPointsSeasson[i] = GuildPointsSeasson[i + 1];
                    GuildNameSeasson[i] = GuildNameSeasson[i + 1];
                    GuildPointsSeasson[i + 1] = temp;
                    GuildNameSeasson[i + 1] = temp2;

                    iterations++; // count swap
                }
        } while (iterations > 0); // is it necessary a second iteration
        // With guild A at 10 and guild B at 30, sorting puts B first, so a player in guild A gets
        // rank 2 from IndexOf plus one.
        if (GuildNameSeasson.Contains(CharacterData.Data.chara.GuildName))
        {
            int Rank =  GuildNameSeasson.IndexOf(CharacterData.Data.chara.GuildName)+1;
            UI_NEW_CONTROLLER.MyUI.GuildRank.text = Rank.ToString();
        }
    }



    /// <summary>
    /// Handles a downloaded set of entries, branching on the board's name; each branch rebuilds its
    /// rows and reconciles the local player's score with the one on the board.
    /// </summary>
    void OnDownloadScore(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {

        if (SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard) == SeasonLeaderboardName)
        {
            // A download for this board has arrived, so the 5-second re-check is stopped.
            if (IsInvoking("CheckMainLeaderboard"))
                CancelInvoke("CheckMainLeaderboard");
            LeaderNameSeasson.Clear();
            LeaderPointsSeasson.Clear();
            LeaderIDSeasson.Clear();

            // New lists are assigned after clearing, so any other holder of the old list
            // references sees them emptied but not refilled.
            LeaderNameSeasson = new List<string>();
            LeaderPointsSeasson = new List<string>();
            LeaderIDSeasson = new List<string>();
            // Only the first 26 entries are listed, but every downloaded entry is checked for the
            // local player.
            int count = Mathf.Min(pCallback.m_cEntryCount, 26);
            // Sized for every downloaded entry, because the player search below walks past the 26
            // listed rows.
            LeaderboardEntry_t[] leaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];




            bool found = false;
            for (int i = 0; i < pCallback.m_cEntryCount; i++)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out leaderboardEntries[i], null, 0);

                if (i < count)
                {
                    // The rank list receives m_nGlobalRank, the entry's position on the whole
                    // board, rather than its index in this download.
                    LeaderNameSeasson.Add(SteamFriends.GetFriendPersonaName(leaderboardEntries[i].m_steamIDUser).ToString());
                    LeaderIDSeasson.Add(leaderboardEntries[i].m_nGlobalRank.ToString());
                    LeaderPointsSeasson.Add(leaderboardEntries[i].m_nScore.ToString());
                }

                // The player is matched by comparing the entry's SteamID, as text, with
                // Player_Name.
                if (leaderboardEntries[i].m_steamIDUser.ToString() == CharacterData.Data.chara.Player_Name)
                {
                    SeasonRank = leaderboardEntries[i].m_nGlobalRank;
                    CharacterData.Data.chara.Player_Rank = leaderboardEntries[i].m_nGlobalRank;
                    UI_NEW_CONTROLLER.MyUI.PlayerPoints.text = CharacterData.Data.chara.Player_Rank_Points.ToString();
                    UI_NEW_CONTROLLER.MyUI.PlayerRank.text = CharacterData.Data.chara.Player_Rank.ToString();
                    // When the board's score differs from the local points, the local value is
                    // force-uploaded and polling restarts so the board is fetched again; for
                    // example, with 80 on the board and 95 locally, 95 is uploaded.
                    if (CharacterData.Data.chara.Player_Rank_Points != leaderboardEntries[i].m_nScore)
                    {
                        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(pCallback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, CharacterData.Data.chara.Player_Rank_Points,null, 0);
                        m_callResultUploadScore.Set(hSteamAPICall);
                        CheckMainLeaderboard();
                    }
                    found = true;
                }
            }
        // Asks the socket manager for the current season board after every season download.
        SocketManagerV2.ZENRELORSockets.RequestCurrentSeasonLeaderBoard();
       

        // A player who is absent from the downloaded entries gets their local points uploaded, and
        // polling restarts to fetch the board again.
        if (!found)
        {
            SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(pCallback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, CharacterData.Data.chara.Player_Rank_Points,null, 0);
            m_callResultUploadScore.Set(hSteamAPICall);
            CheckMainLeaderboard();
        }
        }

        //Global
     if (SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard) == GlobalLeaderboardName)
        {
            if (IsInvoking("CheckGlobalnLeaderboard"))
                CancelInvoke("CheckGlobalnLeaderboard");
            LeaderNameGlobal.Clear();
            LeaderPointsGlobal.Clear();
            LeaderIDGlobal.Clear();

            LeaderNameGlobal = new List<string>();
            LeaderPointsGlobal = new List<string>();
            LeaderIDGlobal = new List<string>();
            // The same 26-entry list applies to the all-time board, and every downloaded entry is
            // checked for the local player.
            int count = Mathf.Min(pCallback.m_cEntryCount, 26);
            LeaderboardEntry_t[] leaderboardEntries = new LeaderboardEntry_t[pCallback.m_cEntryCount];

           
           

            bool found = false;
            for (int i = 0; i < pCallback.m_cEntryCount; i++)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out leaderboardEntries[i], null, 0);

                if (i < count)
                    Leaderboards.AllLeaderBoards.AddGlobalPlayer(SteamFriends.GetFriendPersonaName(leaderboardEntries[i].m_steamIDUser).ToString(), leaderboardEntries[i].m_nScore);

                if (leaderboardEntries[i].m_steamIDUser.ToString() == CharacterData.Data.chara.Player_Name)
                {
                    GlobalRank = leaderboardEntries[i].m_nGlobalRank;
                    // The global rank is shown only in WorldRank; Player_Rank stays tied to the
                    // season board.
                    UI_NEW_CONTROLLER.MyUI.WorldRank.text = GlobalRank.ToString();
                    if (CharacterData.Data.chara.Player_Rank_PointsTotal != leaderboardEntries[i].m_nScore)
                    {
                        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(pCallback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, CharacterData.Data.chara.Player_Rank_PointsTotal,null, 0);
                        m_callResultUploadScore.Set(hSteamAPICall);
                        CheckGlobalnLeaderboard();
                    }
                    found = true;
                }
            }
                
          // SendMessage calls SortGlobal by name, and with the default options it logs an error if
          // no receiver exists.
          Leaderboards.AllLeaderBoards.SendMessage("SortGlobal");
           


            if (!found)
            {
                SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(pCallback.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, CharacterData.Data.chara.Player_Rank_PointsTotal, null, 0);
                m_callResultUploadScore.Set(hSteamAPICall);
                CheckGlobalnLeaderboard();
            }
        }
    }


    /// <summary>
    /// Destroys the rows from the previous call, which Unity removes at the end of the frame, then
    /// builds one row from the SeassonRankLeaderboard prefab per list entry, filling child 0 with
    /// the rank, child 1 with the name and child 2 with the points, and tints the local player's
    /// row green at 70% alpha.
    /// </summary>
    public void SpawnLeaderTable()
    {
        if (SpawnedSeassonleaderboard.Count>0)
        {
            for (int i = 0; i < SpawnedSeassonleaderboard.Count; i++)
                Destroy(SpawnedSeassonleaderboard[i]);
        }

        if (SpawnedGloballeaderboard.Count > 0)
        {
            for (int i = 0; i < SpawnedGloballeaderboard.Count; i++)
                Destroy(SpawnedGloballeaderboard[i]);
        }

        if (SpawnedGuildleaderboard.Count > 0)
        {
            for (int i = 0; i < SpawnedGuildleaderboard.Count; i++)
                Destroy(SpawnedGuildleaderboard[i]);
        }

        // Fresh lists replace the old ones, whose objects have just been queued for destruction.
        SpawnedSeassonleaderboard = new List<GameObject>();
        SpawnedGloballeaderboard = new List<GameObject>();
        SpawnedGuildleaderboard = new List<GameObject>();
        for (int i = 0; i < LeaderNameSeasson.Count; i++)
        {
            GameObject newWep = Instantiate(Resources.Load("SeassonRankLeaderboard")) as GameObject;
            // Passing false to SetParent keeps the row's local layout values under the UI parent
            // instead of preserving its world position.
            newWep.transform.SetParent(UI_NEW_CONTROLLER.MyUI.SeasonParent.transform, false);
            SpawnedSeassonleaderboard.Add(newWep);
            newWep.transform.GetChild(0).GetComponent<Text>().text = LeaderIDSeasson[i];
            newWep.transform.GetChild(1).GetComponent<Text>().text = LeaderNameSeasson[i];
            newWep.transform.GetChild(2).GetComponent<Text>().text = LeaderPointsSeasson[i];
            if (LeaderNameSeasson[i] == CharacterData.Data.chara.Player_NickName)
            {
                newWep.GetComponent<Image>().color = new Color(0f, 0.8f, 0f, 0.7f);
            }
        }

        for (int i = 0; i < LeaderNameGlobal.Count; i++)
        {
            GameObject newWep = Instantiate(Resources.Load("SeassonRankLeaderboard")) as GameObject;
            newWep.transform.SetParent(UI_NEW_CONTROLLER.MyUI.GlobalParent.transform, false);
            SpawnedSeassonleaderboard.Add(newWep);
            newWep.transform.GetChild(0).GetComponent<Text>().text = LeaderIDGlobal[i];
            newWep.transform.GetChild(1).GetComponent<Text>().text = LeaderNameGlobal[i];
            newWep.transform.GetChild(2).GetComponent<Text>().text = LeaderPointsGlobal[i];
            if (LeaderNameGlobal[i] == CharacterData.Data.chara.Player_NickName)
            {
                newWep.GetComponent<Image>().color = new Color(0f, 0.8f, 0f, 0.7f);
            }
        }

        for (int i = 0; i < GuildNameSeasson.Count; i++)
        {
            GameObject newWep = Instantiate(Resources.Load("SeassonRankLeaderboard")) as GameObject;
            newWep.transform.SetParent(UI_NEW_CONTROLLER.MyUI.GuildParent.transform, false);
            SpawnedGuildleaderboard.Add(newWep);
            // The guild list is kept sorted by AddGuild, so the displayed rank is just the index
            // plus one, and the player's guild row also refreshes GuildRank.
            newWep.transform.GetChild(0).GetComponent<Text>().text = (i+1).ToString();
            newWep.transform.GetChild(1).GetComponent<Text>().text = GuildNameSeasson[i];
            newWep.transform.GetChild(2).GetComponent<Text>().text = GuildPointsSeasson[i];
            if (GuildNameSeasson[i] == CharacterData.Data.chara.GuildName)
            {
                newWep.GetComponent<Image>().color = new Color(0f, 0.8f, 0f, 0.7f);
                UI_NEW_CONTROLLER.MyUI.GuildRank.text = (i + 1).ToString();
            }
        }
    }

    /// <summary>
    /// Only logs the uploaded score, whether it changed, and the failure flag, and does so only in
    /// the editor.
    /// </summary>
    void OnScoreUploaded(LeaderboardScoreUploaded_t pScoreUploadedResult, bool bIOFailure)
    {
         if (Application.isEditor)
             Debug.Log("OnScoreUploaded " + pScoreUploadedResult.m_nScore + " - " + pScoreUploadedResult.m_bScoreChanged + " " + bIOFailure);
    }
}
