/*
 * Finds Steam leaderboards and uploads scores, holding a score back until its board's handle is
 * known. UploadScore sends at once when FoundLeaderboards has the name. Otherwise it parks the
 * score in PendingScores and starts a find. OnFindLeaderboard then stores the returned handle and
 * replays the parked score through UploadScore. Awake must run before any find or upload, because
 * it creates the call results those calls use.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Finds Steam leaderboards by name and uploads scores to them. A score for a board not found yet
/// waits until the find returns.
/// </summary>
public class SteamLeaderboard : MonoBehaviour
{
    public List<string> LeaderboardNames = new List<string> { "CurrentSeason", "Seasons" };

    /// <summary>
    /// Keyed by the name Steam reports for the returned handle, not by the name that was asked for.
    /// </summary>
    private Dictionary<string, SteamLeaderboard_t> FoundLeaderboards = new Dictionary<string, SteamLeaderboard_t>();
    private Dictionary<string, int> PendingScores = new Dictionary<string, int>();

    private CallResult<LeaderboardFindResult_t> m_callResultFindLeaderboard;
    private CallResult<LeaderboardScoreUploaded_t> m_callResultUploadScore;

    void Awake()
    {
        m_callResultFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create(OnFindLeaderboard);
        m_callResultUploadScore = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);
    }

    public void FindLeaderboards(int index)
    {
        if (SteamManager.Initialized && index >= 0 && index < LeaderboardNames.Count)
            Find(LeaderboardNames[index]);
    }

    private void Find(string leaderboardName)
    {
        m_callResultFindLeaderboard.Set(SteamUserStats.FindLeaderboard(leaderboardName));
    }

    public void UploadScore(string leaderboardName, int score)
    {
        if (!SteamManager.Initialized)
            return;
        if (FoundLeaderboards.ContainsKey(leaderboardName))
        {
            // ForceUpdate stores the score sent even when the board holds a higher one.
            m_callResultUploadScore.Set(SteamUserStats.UploadLeaderboardScore(FoundLeaderboards[leaderboardName], ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, null, 0));
        }
        else
        {
            // Only the latest score per name is kept, so a second upload made before the find
            // returns overwrites the first.
            PendingScores[leaderboardName] = score;
            Find(leaderboardName);
        }
    }

    void OnFindLeaderboard(LeaderboardFindResult_t pFindLeaderboardResult, bool bIOFailure)
    {
        // A failed or unfound find leaves any parked score for that name in PendingScores until a
        // later find succeeds.
        if (bIOFailure || pFindLeaderboardResult.m_bLeaderboardFound == 0)
            return;
        string leaderboardName = SteamUserStats.GetLeaderboardName(pFindLeaderboardResult.m_hSteamLeaderboard);
        FoundLeaderboards[leaderboardName] = pFindLeaderboardResult.m_hSteamLeaderboard;
        if (PendingScores.ContainsKey(leaderboardName))
        {
            int score = PendingScores[leaderboardName];
            PendingScores.Remove(leaderboardName);
            // The handle was stored above, so this call takes the sending branch instead of
            // parking the score again.
            UploadScore(leaderboardName, score);
        }
    }

    void OnScoreUploaded(LeaderboardScoreUploaded_t pScoreUploadedResult, bool bIOFailure)
    {
        if (Application.isEditor)
            Debug.Log("OnScoreUploaded " + pScoreUploadedResult.m_nScore + " - " + pScoreUploadedResult.m_bScoreChanged + " " + bIOFailure);
    }
}
