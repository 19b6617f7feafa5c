// Stand-in for Steamworks.NET: ids, handles, result codes and the callback structs the game reads.
namespace Steamworks
{
	/// <summary>
	/// Only these two of Steamworks' result codes exist here; their numbers match the library's.
	/// </summary>
	public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }
	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobalAroundUser = 1 }
	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }
	public enum EVoiceResult { k_EVoiceResultOK = 0, k_EVoiceResultNoData = 3 }

	/// <summary>
	/// Unlike Steamworks.NET, this CSteamID defines no == or != operator and no conversion to or
	/// from ulong, so ids compare only through m_SteamID.
	/// </summary>
	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(ulong id) { m_SteamID = id; }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint id) { m_AppId = id; }
		public static explicit operator AppId_t(uint id) { return new AppId_t(id); }
		public override string ToString() { return m_AppId.ToString(); }
	}

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong id) { m_SteamAPICall = id; }
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong id) { m_SteamLeaderboard = id; }
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong id) { m_SteamLeaderboardEntries = id; }
	}

	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsUnloaded_t
	{
		public CSteamID m_steamIDUser;
	}

	public struct UserAchievementStored_t
	{
		public const int k_iCallback = 1103;
		public ulong m_nGameID;
		public bool m_bGroupAchievement;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	/// <summary>
	/// Steamworks.NET's struct also carries m_bSuccess, the leaderboard handle and the new and
	/// previous global ranks; this stub keeps only the score and the changed flag.
	/// </summary>
	public struct LeaderboardScoreUploaded_t
	{
		public int m_nScore;
		public byte m_bScoreChanged;
	}
}
