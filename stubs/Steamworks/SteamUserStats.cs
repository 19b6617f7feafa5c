// Stand-in for Steamworks.NET: stats, achievements and leaderboards of the local user, kept in memory.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static class SteamUserStats
	{
		class Board
		{
			public string Name;
			public List<LeaderboardEntry_t> Entries = new List<LeaderboardEntry_t>();
		}

		static readonly Dictionary<string, int> intStats = new Dictionary<string, int>();
		static readonly Dictionary<string, float> floatStats = new Dictionary<string, float>();
		static readonly List<string> achievementNames = new List<string>();
		static readonly HashSet<string> achieved = new HashSet<string>();
		static readonly List<string> unlockedSinceStore = new List<string>();
		static readonly List<Board> boards = new List<Board>();
		static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();
		static bool statsReceived;

		public static bool RequestCurrentStats()
		{
			SteamAPI.Enqueue(() => statsReceived = true);
			Callback<UserStatsReceived_t>.Post(new UserStatsReceived_t { m_nGameID = SteamAPI.AppID, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool StoreStats()
		{
			if (!statsReceived)
				return false;
			Callback<UserStatsStored_t>.Post(new UserStatsStored_t { m_nGameID = SteamAPI.AppID, m_eResult = EResult.k_EResultOK });
			foreach (string name in unlockedSinceStore)
				Callback<UserAchievementStored_t>.Post(new UserAchievementStored_t { m_nGameID = SteamAPI.AppID, m_rgchAchievementName = name });
			unlockedSinceStore.Clear();
			return true;
		}

		// The app defines the stats the game reads: one never set reads as its default, of the type it is first read or set as.
		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			if (statsReceived && !floatStats.ContainsKey(pchName))
				intStats.TryAdd(pchName, 0);
			return statsReceived && intStats.TryGetValue(pchName, out pData);
		}

		public static bool GetStat(string pchName, out float pData)
		{
			pData = 0;
			if (statsReceived && !intStats.ContainsKey(pchName))
				floatStats.TryAdd(pchName, 0);
			return statsReceived && floatStats.TryGetValue(pchName, out pData);
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (!statsReceived || floatStats.ContainsKey(pchName))
				return false;
			intStats[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			if (!statsReceived || intStats.ContainsKey(pchName))
				return false;
			floatStats[pchName] = fData;
			return true;
		}

		public static uint GetNumAchievements() { return (uint)achievementNames.Count; }

		public static string GetAchievementName(uint iAchievement)
		{
			return iAchievement < achievementNames.Count ? achievementNames[(int)iAchievement] : string.Empty;
		}

		/// <summary>
		/// Always empty here, where Steam gives the achievement's display name, description or
		/// hidden flag for the keys name, desc and hidden.
		/// </summary>
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey) { return string.Empty; }

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = achieved.Contains(pchName);
			return statsReceived && achievementNames.Contains(pchName);
		}

		/// <summary>
		/// Any name is taken as an achievement here and added to the list GetNumAchievements
		/// counts, where Steam returns false for a name not defined for the app.
		/// </summary>
		public static bool SetAchievement(string pchName)
		{
			if (!statsReceived)
				return false;
			if (!achievementNames.Contains(pchName))
				achievementNames.Add(pchName);
			if (achieved.Add(pchName))
				unlockedSinceStore.Add(pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			if (!statsReceived || !achievementNames.Contains(pchName))
				return false;
			achieved.Remove(pchName);
			unlockedSinceStore.Remove(pchName);
			return true;
		}

		static Board BoardOf(SteamLeaderboard_t h)
		{
			ulong i = h.m_SteamLeaderboard;
			return i > 0 && i <= (ulong)boards.Count ? boards[(int)i - 1] : null;
		}

		/// <summary>
		/// A board not yet known is made and reported as found here, where Steam's FindLeaderboard
		/// reports it not found and only FindOrCreateLeaderboard makes one.
		/// </summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			int i = boards.FindIndex(b => b.Name == pchLeaderboardName);
			if (i < 0) {
				boards.Add(new Board { Name = pchLeaderboardName });
				i = boards.Count - 1;
			}
			return CallResult<LeaderboardFindResult_t>.Post(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			Board board = BoardOf(hSteamLeaderboard);
			return board == null ? string.Empty : board.Name;
		}

		/// <summary>
		/// The score details are ignored here and never stored with the entry.
		/// </summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			Board board = BoardOf(hSteamLeaderboard);
			if (board == null)
				return new SteamAPICall_t();
			int i = board.Entries.FindIndex(e => e.m_steamIDUser.m_SteamID == SteamAPI.LocalSteamID);
			bool changed = i < 0 || (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
				? nScore > board.Entries[i].m_nScore : nScore != board.Entries[i].m_nScore);
			if (changed) {
				if (i >= 0)
					board.Entries.RemoveAt(i);
				board.Entries.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(SteamAPI.LocalSteamID), m_nScore = nScore });
				board.Entries = board.Entries.OrderByDescending(e => e.m_nScore).ToList();
			}
			return CallResult<LeaderboardScoreUploaded_t>.Post(new LeaderboardScoreUploaded_t { m_nScore = nScore, m_bScoreChanged = (byte)(changed ? 1 : 0) });
		}

		/// <summary>
		/// The request type is ignored here: the range is always taken around the local user's
		/// entry, where Steam also honours global and friends requests.
		/// </summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			Board board = BoardOf(hSteamLeaderboard);
			if (board == null)
				return new SteamAPICall_t();
			int user = board.Entries.FindIndex(e => e.m_steamIDUser.m_SteamID == SteamAPI.LocalSteamID);
			List<LeaderboardEntry_t> got = new List<LeaderboardEntry_t>();
			if (user >= 0) {
				for (int i = System.Math.Max(0, user + nRangeStart); i <= user + nRangeEnd && i < board.Entries.Count; i++) {
					LeaderboardEntry_t e = board.Entries[i];
					e.m_nGlobalRank = i + 1;
					got.Add(e);
				}
			}
			downloads.Add(got.ToArray());
			return CallResult<LeaderboardScoresDownloaded_t>.Post(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count), m_cEntryCount = got.Count });
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = new LeaderboardEntry_t();
			ulong h = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
			if (h == 0 || h > (ulong)downloads.Count || index < 0 || index >= downloads[(int)h - 1].Length)
				return false;
			pLeaderboardEntry = downloads[(int)h - 1][index];
			return true;
		}

		// Host entry (tests): the local user starts again with no stats, achievements or boards.
		public static void Reset()
		{
			intStats.Clear();
			floatStats.Clear();
			achievementNames.Clear();
			achieved.Clear();
			unlockedSinceStore.Clear();
			boards.Clear();
			downloads.Clear();
			statsReceived = false;
		}
	}
}
